/*
 * Turns an invoice query response into InvoicesList objects and appends them to this collection.
 * PopulateInvoicesList asks QBCommonUtilities.GetListFromQuickBookPaidStatus for an InvoiceQueryRq
 * response built from the file name, paid status and entity filter. It then looks up the open
 * TransactionImporter form to reach its loader BackgroundWorker, so that form must be open even
 * when the response is empty. Each InvoiceRet is read child by child. Header text, reference
 * names, addresses, region-formatted dates and invariant-culture decimals go to single fields,
 * while line data goes to parallel arrays indexed by f for plain lines, g for groups and gg for
 * lines nested in groups.
 */
#region USING DIRECTIVES

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using TransactionImporter;
using System.ComponentModel;

#endregion USING DIRECTIVES

namespace Streams
{
    /// <summary>
    /// Collection of invoices built from one invoice query response. Each call to
    /// PopulateInvoicesList appends to this same instance and never clears it, so items from
    /// earlier calls stay in it.
    /// </summary>
    public partial class QBInvoicesListCollection : Collection<InvoicesList>
    {

        #region PUBLIC METHODS

        /// <summary>
        /// This function populates the Collection with the given List of InvoicesList.
        /// </summary>
        /// <param name="QBFileName"></param>
        /// <param name="PaidStatus"></param>
        /// <param name="entityFilter"></param>
        /// <returns></returns>


        /// <summary>
        /// Builds an InvoicesList for every InvoiceRet in the query response and adds it to this
        /// collection. Returns this collection when the walk finishes. Returns null when the loader
        /// BackgroundWorker reports a cancel, but invoices already added stay in the collection.
        /// The flag argument is not read here.
        /// </summary>
        public Collection<InvoicesList> PopulateInvoicesList(string QBFileName, string PaidStatus, string entityFilter, bool flag)
        {            
                        
                // An empty string from the query helper skips all parsing, so the method returns
                // this collection unchanged.
                string strQueryListXml = string.Empty;

                //Create Invoice query xml string 
                strQueryListXml =QBCommonUtilities.GetListFromQuickBookPaidStatus("InvoiceQueryRq", QBFileName, PaidStatus, entityFilter);

                // call the Backgroundworker loader to start the loading process
                TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];

                // Only CancellationPending is read from this worker. No progress is reported from
                // here.
                BackgroundWorker backgroundWorkerLoader = transactionImporter.backgroundWorkerQBItemLoader;

                //Get the response for the Query from QuickBooks

                if (strQueryListXml != string.Empty)
                {
                    // The document is created fresh on each call and only inside this branch, so
                    // an empty response never reaches the parser. It is a local, so it is released
                    // when the method returns, apart from the raw text kept in XmlFileData.
                    XmlDocument ResponseXmlDoc = new XmlDocument();
                    // LoadXml throws on a response that is not well-formed XML, and nothing here
                    // catches it.
                    ResponseXmlDoc.LoadXml(strQueryListXml);
                    // Keeps the raw response text on the instance. It is overwritten on every call
                    // that gets a non-empty response.
                    XmlFileData = strQueryListXml;
                    // f indexes plain InvoiceLineRet entries and g indexes InvoiceLineGroupRet
                    // entries within the current invoice. Both are reset for each invoice.
                    int f, g;
                    // The region name is read once per call, before the invoice loop. Every date
                    // field in every invoice of this call is therefore formatted against the same
                    // region, even if the machine's region setting changes while the loop runs.
                    string currentCulture = string.Empty;
                    // The date fields below compare this English name with the exact text "United
                    // States". Only that match gives month-first output, and every other region
                    // gets day-first output.
                    currentCulture=System.Globalization.RegionInfo.CurrentRegion.EnglishName;

                    // GetElementsByTagName searches the whole document, so InvoiceRet elements at
                    // any depth are included, in document order.
                    XmlNodeList InvoiceRetNodeList = ResponseXmlDoc.GetElementsByTagName(BriveVel.QBInvoicesList.InvoiceRet.ToString());
                    // Cancellation is checked once per invoice, before it is parsed. An invoice
                    // already being parsed is always finished and added first.
                    foreach (XmlNode InvoiceRetNode in InvoiceRetNodeList)
                    {
                        // add the list to the collection until the BackgroundWorker.CancellationPending is not true
                        if (!backgroundWorkerLoader.CancellationPending)
                        {
                            // The line counters start at zero for each invoice, so an invoice's
                            // line arrays are filled from index 0 in the order the lines appear.
                            f = 0;  //adding rows one by one
                            // Because g restarts at zero for each invoice, each InvoicesList
                            // numbers its groups from 0. For example, an invoice with two
                            // InvoiceLineGroupRet elements fills Group index 0 and 1, however many
                            // groups earlier invoices had.
                            g = 0;
                            // Unlike f and g, gg is declared inside the invoice loop, so it is a
                            // new variable for each invoice and starts at 0. For example, an
                            // invoice whose two groups hold two and three nested lines uses gg
                            // values 0 through 4.
                            int gg = 0;
                            // One new object is built per InvoiceRet. Any field whose element is
                            // missing from this InvoiceRet keeps whatever value the InvoicesList
                            // constructor gives it, since nothing here writes a default.
                            InvoicesList objQBInvoicesList = new InvoicesList();
                            // Every child element is tested against every known name. A name that
                            // matches none of them is ignored. A repeated single-value element
                            // overwrites the earlier value, so the last one wins.
                            foreach (XmlNode InvoiceRetChildNode in InvoiceRetNode.ChildNodes)
                            {
                                //TxnID

                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                                {
                                    // Names are compared with string.Equals, which is ordinal and
                                    // case-sensitive, so an element named txnid in lower case
                                    // would not match. Every test in this method works this way,
                                    // except the TxnNumber test below.
                                    objQBInvoicesList.TxnID = InvoiceRetChildNode.InnerText;
                                }
                                //TxnNumber

                                if (InvoiceRetChildNode.Name.EndsWith(BriveVel.QBInvoicesList.TxnNumber.ToString()))
                                {
                                    // This test uses EndsWith rather than Equals, so any child
                                    // whose name ends with the TxnNumber text is stored here too,
                                    // and the last such child wins. EndsWith with a single string
                                    // argument compares using the current culture.
                                    objQBInvoicesList.TxnNumber = InvoiceRetChildNode.InnerText;
                                }
                                //CustomerRef

                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.CustomerRef.ToString()))
                                {
                                    // Only ListID and FullName are taken from the customer
                                    // reference. Other children are ignored.
                                    foreach (XmlNode CustomerRefNode in InvoiceRetChildNode.ChildNodes)
                                    {
                                        // ListID and FullName are tested separately inside the
                                        // customer reference, so a reference carrying both fills
                                        // both fields, and a reference carrying only one leaves
                                        // the other field unchanged.
                                        if (CustomerRefNode.Name.Equals(BriveVel.QBInvoicesList.ListID.ToString()))
                                        {
                                            // The customer ListID is copied as plain text, with no
                                            // length cut and no trim.
                                            objQBInvoicesList.CustomerListID = CustomerRefNode.InnerText;
                                        }
                                        // FullName is the same child name that every reference
                                        // block below tests for. Each block writes that name to
                                        // its own field.
                                        if (CustomerRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        {
                                            // If the customer reference has no FullName child,
                                            // CustomerFullName keeps its constructor value.
                                            objQBInvoicesList.CustomerFullName = CustomerRefNode.InnerText;
                                        }
                                    }
                                }
                                //ClassRef

                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.ClassRef.ToString()))
                                {
                                    // Only FullName is read from the class reference. Any ListID
                                    // child it has is ignored, so the class is kept by name alone.
                                    foreach (XmlNode ClassRefNode in InvoiceRetChildNode.ChildNodes)
                                    {
                                        if (ClassRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        {
                                            // With several ClassRef elements in one invoice, the
                                            // last FullName read is the one stored.
                                            objQBInvoicesList.ClassFullName = ClassRefNode.InnerText;
                                        }
                                    }
                                }
                                //ARAccountRef

                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.ARAccountRef.ToString()))
                                {
                                    // The ARAccountRef reference follows the same FullName-only
                                    // pattern.
                                    foreach (XmlNode ARAccountRefNode in InvoiceRetChildNode.ChildNodes)
                                    {
                                        if (ARAccountRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        {
                                            // The account is stored by name only. No ListID is
                                            // kept for it.
                                            objQBInvoicesList.ARAccountFullName = ARAccountRefNode.InnerText;
                                        }
                                    }
                                }
                                //TemplateRef

                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.TemplateRef.ToString()))
                                {
                                    // TemplateRef also yields only its FullName.
                                    foreach (XmlNode TemplateRefNode in InvoiceRetChildNode.ChildNodes)
                                    {
                                        if (TemplateRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        {
                                            // Stored as plain text, untrimmed.
                                            objQBInvoicesList.TemplateFullName = TemplateRefNode.InnerText;
                                        }
                                    }
                                }
                                //TxnDate

                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.TxnDate.ToString()))
                                {
                                    // The catch is bare, so any exception from the parse, and not
                                    // only a format error, leads to the raw-text fallback below.
                                    try
                                    {
                                        // Convert.ToDateTime parses with the current culture. Any
                                        // text it cannot parse goes to the catch, which keeps the
                                        // raw text.
                                        DateTime txdate = Convert.ToDateTime(InvoiceRetChildNode.InnerText);
                                        // The slash in these custom format strings stands for the
                                        // culture's date separator, not a literal slash. On a
                                        // machine whose culture uses a dot, the output therefore
                                        // reads like 03.05.yyyy or 05.03.yyyy.
                                        if (currentCulture == "United States")
                                        {
                                            // For example, the fifth of March becomes "03/05/yyyy"
                                            // here and "05/03/yyyy" in the other branch. The
                                            // display string therefore depends on the machine's
                                            // region.
                                            objQBInvoicesList.TxnDate = txdate.ToString("MM/dd/yyyy");
                                        }
                                        else
                                        {
                                            // Every region other than the exact match takes this
                                            // day-first branch, including other English-speaking
                                            // regions.
                                            objQBInvoicesList.TxnDate = txdate.ToString("dd/MM/yyyy");
                                        }

                                    }
                                    catch
                                    {
                                        // On a parse failure the date is stored exactly as it came
                                        // from the response, so this field may not follow either
                                        // display format.
                                        objQBInvoicesList.TxnDate = InvoiceRetChildNode.InnerText;
                                    }
                                }
                                //RefNumber

                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.RefNumber.ToString()))
                                {
                                    // RefNumber is stored as raw text, so a number-like value
                                    // keeps any leading zeros and is never parsed.
                                    objQBInvoicesList.RefNumber = InvoiceRetChildNode.InnerText;
                                }
                                //BillAddress

                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.BillAddress.ToString()))
                                {
                                    // Only Addr1, Addr2, City, State, PostalCode and Country are
                                    // taken from the billing address. Any other address lines in
                                    // the response are dropped.
                                    foreach (XmlNode BillAddressNode in InvoiceRetChildNode.ChildNodes)
                                    {
                                        // Each address part is tested on its own within
                                        // BillAddress. A part missing from the response leaves its
                                        // field at the constructor value.
                                        if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
                                        {
                                            objQBInvoicesList.Addr1 = BillAddressNode.InnerText;
                                        }
                                        // Addr2 is checked independently of Addr1, so an address
                                        // that has only an Addr2 child still fills Addr2.
                                        if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
                                        {
                                            objQBInvoicesList.Addr2 = BillAddressNode.InnerText;
                                        }
                                        // City, State and the other parts are copied as InnerText,
                                        // which joins any nested text into one string.
                                        if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
                                        {
                                            objQBInvoicesList.City = BillAddressNode.InnerText;
                                        }
                                        if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
                                        {
                                            objQBInvoicesList.State = BillAddressNode.InnerText;
                                        }
                                        if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
                                        {
                                            // PostalCode stays text, so codes with letters or
                                            // leading zeros are kept exactly as sent.
                                            objQBInvoicesList.PostalCode = BillAddressNode.InnerText;
                                        }
                                        // Country is the last billing part read. Element order
                                        // inside BillAddress does not matter, since each child is
                                        // tested against every part name.
                                        if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
                                        {
                                            objQBInvoicesList.Country = BillAddressNode.InnerText;
                                        }
                                    }
                                }

                                //ShipAddress

                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.ShipAddress.ToString()))
                                {
                                    // Same field set as the billing address, written to the Ship
                                    // fields.
                                    foreach (XmlNode ShipAddressNode in InvoiceRetChildNode.ChildNodes)
                                    {
                                        // ShipAddress is matched with the same part names as
                                        // BillAddress, so the two blocks differ only in which
                                        // fields they fill.
                                        if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
                                        {
                                            // The first shipping line goes to shipAddr1, whose
                                            // name starts with a lower-case letter, unlike the
                                            // other Ship fields.
                                            objQBInvoicesList.shipAddr1 = ShipAddressNode.InnerText;
                                        }
                                        if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
                                        {
                                            objQBInvoicesList.ShipAddr2 = ShipAddressNode.InnerText;
                                        }
                                        if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
                                        {
                                            // As with billing, each shipping part is independent,
                                            // and a missing part leaves its field unchanged.
                                            objQBInvoicesList.ShipCity = ShipAddressNode.InnerText;
                                        }
                                        if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
                                        {
                                            objQBInvoicesList.ShipState = ShipAddressNode.InnerText;
                                        }
                                        if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
                                        {
                                            objQBInvoicesList.ShipPostalCode = ShipAddressNode.InnerText;
                                        }
                                        if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
                                        {
                                            objQBInvoicesList.ShipCountry = ShipAddressNode.InnerText;
                                        }
                                    }
                                }
                                // IsPending is stored as the element's raw text, not converted to
                                // a bool. Callers see whatever text the response used. The other
                                // Is flags below are handled the same way.
                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.IsPending.ToString()))
                                {
                                    objQBInvoicesList.ISPending = InvoiceRetChildNode.InnerText;
                                }
                                // IsFinanceCharge follows the same text-only rule.
                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.IsFinanceCharge.ToString()))
                                {
                                    objQBInvoicesList.IsFinanceCharge = InvoiceRetChildNode.InnerText;
                                }
                                // PONumber is copied as text without parsing.
                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.PONumber.ToString()))
                                {
                                    objQBInvoicesList.PONumber = InvoiceRetChildNode.InnerText;
                                }
                                // Only the FullName of TermsRef is kept.
                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.TermsRef.ToString()))
                                {
                                    foreach (XmlNode TermsRefNode in InvoiceRetChildNode.ChildNodes)
                                    {
                                        if (TermsRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        {
                                            objQBInvoicesList.TermsFullName = TermsRefNode.InnerText;
                                        }
                                    }
                                }
                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.DueDate.ToString()))
                                {
                                    // DueDate uses the same region-based formatting and raw-text
                                    // fallback as TxnDate.
                                    try
                                    {
                                        // The due date is parsed with the current culture, exactly
                                        // as TxnDate is, before the region test picks the output
                                        // order.
                                        DateTime duedate = Convert.ToDateTime(InvoiceRetChildNode.InnerText);
                                        if (currentCulture == "United States")
                                        {
                                            objQBInvoicesList.DueDate = duedate.ToString("MM/dd/yyyy");
                                        }
                                        else
                                        {
                                            objQBInvoicesList.DueDate = duedate.ToString("dd/MM/yyyy");
                                        }
                                    }
                                    catch
                                    {
                                        objQBInvoicesList.DueDate = InvoiceRetChildNode.InnerText;
                                    }
                                }
                                // The loop variable is named SalesRefNode, but it walks the
                                // SalesRepRef children. Only their FullName is kept.
                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.SalesRepRef.ToString()))
                                {
                                    foreach (XmlNode SalesRefNode in InvoiceRetChildNode.ChildNodes)
                                    {
                                        if (SalesRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        {
                                            objQBInvoicesList.SalesRepFullName = SalesRefNode.InnerText;
                                        }
                                    }
                                }
                                // FOB is stored as text.
                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.FOB.ToString()))
                                {
                                    objQBInvoicesList.FOB = InvoiceRetChildNode.InnerText;
                                }
                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.ShipDate.ToString()))
                                {
                                    // ShipDate uses the same region-based formatting and raw-text
                                    // fallback as TxnDate.
                                    try
                                    {
                                        // Parsed with the current culture, and the bare catch
                                        // below keeps the raw text on any failure.
                                        DateTime shipdate = Convert.ToDateTime(InvoiceRetChildNode.InnerText);
                                        if (currentCulture == "United States")
                                        {
                                            objQBInvoicesList.ShipDate = shipdate.ToString("MM/dd/yyyy");
                                        }
                                        else
                                        {
                                            objQBInvoicesList.ShipDate = shipdate.ToString("dd/MM/yyyy");
                                        }
                                    }
                                    catch
                                    {
                                        objQBInvoicesList.ShipDate = InvoiceRetChildNode.InnerText;
                                    }
                                }
                                // Only the FullName of ShipMethodRef is kept.
                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.ShipMethodRef.ToString()))
                                {
                                    foreach (XmlNode ShipMethodRefNode in InvoiceRetChildNode.ChildNodes)
                                    {
                                        if (ShipMethodRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        {
                                            objQBInvoicesList.ShipMethodFullName = ShipMethodRefNode.InnerText;
                                        }
                                    }
                                }
                                // Memo is copied whole through InnerText, with no length cut.
                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.Memo.ToString()))
                                {
                                    objQBInvoicesList.Memo = InvoiceRetChildNode.InnerText;
                                }
                                //ItemSalesTaxRef

                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.ItemSalesTaxRef.ToString()))
                                {
                                    // Only the FullName of ItemSalesTaxRef is kept.
                                    foreach (XmlNode ItemSalesTaxRefNode in InvoiceRetChildNode.ChildNodes)
                                    {
                                        if (ItemSalesTaxRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        {
                                            objQBInvoicesList.ItemSalesTaxFullName = ItemSalesTaxRefNode.InnerText;
                                        }
                                    }
                                }
                                // SalesTaxPercentage is kept as text rather than parsed, unlike
                                // the amount fields that follow, so no parse can fail here.
                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxPercentage.ToString()))
                                {
                                    objQBInvoicesList.SalesTaxPercentage = InvoiceRetChildNode.InnerText;
                                }

                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.AppliedAmount.ToString()))
                                {
                                    // Unlike the line amounts, the header decimal fields have no
                                    // try/catch. Text that Convert.ToDecimal cannot parse throws
                                    // out of the whole method, and the invoices added so far stay
                                    // in the collection. Parsing uses the invariant culture's
                                    // decimal separator.
                                    objQBInvoicesList.AppliedAmount = Convert.ToDecimal(InvoiceRetChildNode.InnerText, CultureInfo.InvariantCulture);
                                }
                                // BalanceRemaining is parsed like AppliedAmount. For example, the
                                // text 12.50 becomes 12.50m on every machine, because the
                                // invariant culture fixes the dot as the decimal mark.
                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.BalanceRemaining.ToString()))
                                {
                                    objQBInvoicesList.BalanceRemaining = Convert.ToDecimal(InvoiceRetChildNode.InnerText, CultureInfo.InvariantCulture);
                                }
                                //CurrencyRef
                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.CurrencyRef.ToString()))
                                {
                                    // CurrencyRef contributes only its FullName.
                                    foreach (XmlNode CurrencyRefNode in InvoiceRetChildNode.ChildNodes)
                                    {
                                        if (CurrencyRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        {
                                            objQBInvoicesList.CurrencyFullName = CurrencyRefNode.InnerText;
                                        }
                                    }
                                }
                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.ExchangeRate.ToString()))
                                {
                                    // Same invariant-culture decimal parsing as AppliedAmount,
                                    // with no fallback.
                                    objQBInvoicesList.ExchangeRate = Convert.ToDecimal(InvoiceRetChildNode.InnerText, CultureInfo.InvariantCulture);
                                }
                                // The home-currency balance also uses invariant-culture parsing
                                // with no fallback, so bad text here aborts the call just as it
                                // does for AppliedAmount.
                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.BalanceRemainingInHomeCurrency.ToString()))
                                {
                                    objQBInvoicesList.BalanceRemainingInHomeCurrency = Convert.ToDecimal(InvoiceRetChildNode.InnerText, CultureInfo.InvariantCulture);
                                }
                                // IsPaid is kept as text. This method does not filter on it, so
                                // every InvoiceRet in the response is added whatever its value.
                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.IsPaid.ToString()))
                                {
                                    objQBInvoicesList.IsPaid = InvoiceRetChildNode.InnerText;
                                }
                                //CustomerMsgRef

                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.CustomerMsgRef.ToString()))
                                {
                                    // CustomerMsgRef contributes only its FullName.
                                    foreach (XmlNode CustomerMsgRefNode in InvoiceRetChildNode.ChildNodes)
                                    {
                                        if (CustomerMsgRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        {
                                            objQBInvoicesList.CustomerMsgFullName = CustomerMsgRefNode.InnerText;
                                        }
                                    }
                                }
                                // IsToBePrinted, and IsToBeEmailed after it, are stored as raw
                                // text.
                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.IsToBePrinted.ToString()))
                                {
                                    objQBInvoicesList.IsToBePrinted = InvoiceRetChildNode.InnerText;
                                }
                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.IsToBeEmailed.ToString()))
                                {
                                    objQBInvoicesList.IsToBeEmailed = InvoiceRetChildNode.InnerText;
                                }
                                // IsTaxIncluded is also raw text.
                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.IsTaxIncluded.ToString()))
                                {
                                    objQBInvoicesList.IsTaxIncluded = InvoiceRetChildNode.InnerText;
                                }
                                //CustomerSalesTaxCodeRef

                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.CustomerSalesTaxCodeRef.ToString()))
                                {
                                    // CustomerSalesTaxCodeRef contributes only its FullName.
                                    foreach (XmlNode CustomerSalesTaxCodeRefNode in InvoiceRetChildNode.ChildNodes)
                                    {
                                        if (CustomerSalesTaxCodeRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        {
                                            objQBInvoicesList.CustomerSalesTaxCodeFullName = CustomerSalesTaxCodeRefNode.InnerText;
                                        }
                                    }
                                }
                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountAmount.ToString()))
                                {
                                    // Same invariant-culture decimal parsing as AppliedAmount,
                                    // with no fallback.
                                    objQBInvoicesList.SuggestedDiscountAmount = Convert.ToDecimal(InvoiceRetChildNode.InnerText, CultureInfo.InvariantCulture);
                                }
                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountDate.ToString()))
                                {
                                    // SuggestedDiscountDate uses the same region-based formatting
                                    // and raw-text fallback as TxnDate.
                                    try
                                    {
                                        // Parsed with the current culture, like the other dates.
                                        DateTime suggesteddiscountdate = Convert.ToDateTime(InvoiceRetChildNode.InnerText);
                                        if (currentCulture == "United States")
                                        {
                                            objQBInvoicesList.SuggestedDiscountDate = suggesteddiscountdate.ToString("MM/dd/yyyy");
                                        }
                                        else
                                        {
                                            objQBInvoicesList.SuggestedDiscountDate = suggesteddiscountdate.ToString("dd/MM/yyyy");
                                        }
                                    }

                                    catch
                                    {
                                        objQBInvoicesList.SuggestedDiscountDate = InvoiceRetChildNode.InnerText;
                                    }
                                }
                                // Other is a header-level text field, separate from the per-line
                                // Other1 and Other2 arrays.
                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.Other.ToString()))
                                {
                                    objQBInvoicesList.Other = InvoiceRetChildNode.InnerText;
                                }
                                //LinkedTxn

                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.LinkedTxn.ToString()))
                                {
                                    // Only the TxnID of a linked transaction is kept. With several
                                    // LinkedTxn elements, the last one read wins.
                                    foreach (XmlNode LinkedTxnNode in InvoiceRetChildNode.ChildNodes)
                                    {
                                        // Any other children of LinkedTxn are ignored.
                                        if (LinkedTxnNode.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                                        {
                                            objQBInvoicesList.LinkTxnID = LinkedTxnNode.InnerText;
                                        }
                                    }
                                }

                                #region InvoiceLineRet

                                //InvoiceLineRet

                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
                                {
                                    // The children of one InvoiceLineRet are written into slot f
                                    // of each per-line array. The arrays are assumed to be already
                                    // allocated and large enough; an index beyond their length
                                    // throws.
                                    foreach (XmlNode InvoiceLineRetNode in InvoiceRetChildNode.ChildNodes)
                                    {
                                        //txnlineid

                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                        {


                                            // Keeps at most the first 36 characters, then trims.
                                            // For example, a 40-character ID keeps characters 0 to
                                            // 35, and a 36-character ID is stored as is.
                                            if (InvoiceLineRetNode.InnerText.Length > 36)
                                            {
                                                // Remove(36, Length - 36) drops everything from
                                                // index 36 onward, which keeps the same text as
                                                // Substring(0, 36). Trim then strips whitespace at
                                                // both ends of the kept part, so the stored ID can
                                                // be shorter than 36.
                                                objQBInvoicesList.TxnLineID[f] = InvoiceLineRetNode.InnerText.Remove(36, InvoiceLineRetNode.InnerText.Length - 36).Trim();
                                            }
                                            else
                                            {
                                                // IDs of 36 characters or fewer are stored
                                                // untrimmed, so surrounding whitespace is removed
                                                // only from values that were cut.
                                                objQBInvoicesList.TxnLineID[f] = InvoiceLineRetNode.InnerText;
                                            }
                                        }
                                        //itemRef

                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                        {
                                            // Only FullName is read from a line's ItemRef. The
                                            // item's ListID is not kept for lines.
                                            foreach (XmlNode ItemRefNode in InvoiceLineRetNode.ChildNodes)
                                            {
                                                if (ItemRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                {

                                                    // Keeps at most the first 159 characters of the
                                                    // item's full name, then trims. For example, a
                                                    // 200-character name is cut to 159 characters.
                                                    // Shorter names are stored untrimmed.
                                                    if (ItemRefNode.InnerText.Length > 159)
                                                    {
                                                        // Remove(159, Length - 159) keeps indexes 0 through
                                                        // 158. Trim can then shorten the result below 159 if
                                                        // the cut lands just after spaces.
                                                        objQBInvoicesList.ItemFullName[f] = ItemRefNode.InnerText.Remove(159, ItemRefNode.InnerText.Length - 159).Trim();
                                                    }
                                                    else
                                                    {
                                                        objQBInvoicesList.ItemFullName[f] = ItemRefNode.InnerText;
                                                    }

                                                }

                                            }
                                        }

                                        // Description
                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                        {
                                            // Line descriptions are stored in full, with no length
                                            // cut.
                                            objQBInvoicesList.Desc[f] = InvoiceLineRetNode.InnerText;
                                        }
                                        //Quantity
                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                        {
                                            // A quantity that does not parse is skipped silently,
                                            // so the slot keeps whatever the InvoicesList
                                            // constructor left in it.
                                            try
                                            {
                                                // The invariant culture fixes the decimal mark, so
                                                // 2.5 parses as 2.5 on every machine. An empty
                                                // Quantity element throws inside this try and is
                                                // swallowed.
                                                objQBInvoicesList.Quantity[f] = Convert.ToDecimal(InvoiceLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        //UOM
                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                        {
                                            // The UnitOfMeasure element is stored in the UOM array
                                            // at slot f, as text.
                                            objQBInvoicesList.UOM[f] = InvoiceLineRetNode.InnerText;
                                        }
                                        //OverrideUOMSetRef
                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                        {
                                            // Only the FullName of OverrideUOMSetRef is kept, at
                                            // the same slot f as the rest of this line.
                                            foreach (XmlNode OverrideUOMSetRefNode in InvoiceLineRetNode.ChildNodes)
                                            {
                                                if (OverrideUOMSetRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                {
                                                    objQBInvoicesList.OverrideUOMFullName[f] = OverrideUOMSetRefNode.InnerText;
                                                }
                                            }
                                        }
                                        //Rate
                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                        {
                                            // A rate that does not parse is skipped silently and
                                            // the slot keeps its prior value.
                                            try
                                            {
                                                // Rate uses the same invariant-culture parse as
                                                // Quantity.
                                                objQBInvoicesList.Rate[f] = Convert.ToDecimal(InvoiceLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        //Amount
                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                        {
                                            // An amount that does not parse is skipped silently
                                            // and the slot keeps its prior value.
                                            try
                                            {
                                                // An empty Amount element also throws here and is
                                                // swallowed, leaving the slot at its constructor
                                                // value.
                                                objQBInvoicesList.Amount[f] = Convert.ToDecimal(InvoiceLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            catch
                                            {
                                            }
                                        }

                                        //InventorySiteRef
                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.InventorySiteRef.ToString()))
                                        {
                                            // InventorySiteRef is read only for plain lines. The
                                            // nested group-line block below has no inventory site
                                            // field.
                                            foreach (XmlNode InventorySiteRefNode in InvoiceLineRetNode.ChildNodes)
                                            {
                                                if (InventorySiteRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                {
                                                    objQBInvoicesList.InventorySiteRefFullName[f] = InventorySiteRefNode.InnerText;
                                                }
                                            }
                                        }

                                        //ServiceDate

                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                        {
                                            // ServiceDate uses the same region-based formatting
                                            // and raw-text fallback as the header dates, stored
                                            // per line.
                                            try
                                            {
                                                // A per-line date uses the same region name read
                                                // once before the invoice loop.
                                                DateTime servicedate = Convert.ToDateTime(InvoiceLineRetNode.InnerText);
                                                if (currentCulture == "United States")
                                                {
                                                    objQBInvoicesList.ServiceDate[f] = servicedate.ToString("MM/dd/yyyy");
                                                }
                                                else
                                                {
                                                    objQBInvoicesList.ServiceDate[f] = servicedate.ToString("dd/MM/yyyy");
                                                }
                                            }
                                            catch
                                            {
                                                // On a parse failure, the raw text is kept in this
                                                // line's slot.
                                                objQBInvoicesList.ServiceDate[f] = InvoiceLineRetNode.InnerText;
                                            }
                                        }
                                        //SalesTaxCodeRef
                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                        {
                                            // SalesTaxCodeRef contributes its FullName to slot f.
                                            foreach (XmlNode SalesTaxCodeRefNode in InvoiceLineRetNode.ChildNodes)
                                            {
                                                if (SalesTaxCodeRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                {
                                                    objQBInvoicesList.SalesTaxCodeFullName[f] = SalesTaxCodeRefNode.InnerText;
                                                }
                                            }
                                        }
                                        //Other1

                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
                                        {
                                            // Other1 and Other2 are stored per line as plain text.
                                            objQBInvoicesList.Other1[f] = InvoiceLineRetNode.InnerText;
                                        }
                                        //Other2

                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
                                        {
                                            objQBInvoicesList.Other2[f] = InvoiceLineRetNode.InnerText;
                                        }

                                    }
                                    // f moves on once per InvoiceLineRet element, even when none
                                    // of its children matched. This keeps every per-line array
                                    // aligned on the same index. For example, a third line writes
                                    // to index 2.
                                    f++;
                                }

                                #endregion InvoiceLineRet

                                #region InvoiceLineGroupRet

                                //InvoiceLineGroupRet

                                if (InvoiceRetChildNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineGroupRet.ToString()))
                                {
                                    // gg counts the lines inside the groups of this invoice and
                                    // carries on from the previous group, so a later group does not
                                    // overwrite the GroupLine entries of an earlier one.
                                    // The group's own fields go into slot g of the Group arrays.
                                    // Its nested lines go into the GroupLine arrays at index gg.
                                    foreach (XmlNode InvoiceLineGroupRetNode in InvoiceRetChildNode.ChildNodes)
                                    {
                                        //txnlineid

                                        if (InvoiceLineGroupRetNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                        {


                                            // The same 36-character cut as plain line IDs.
                                            if (InvoiceLineGroupRetNode.InnerText.Length > 36)
                                            {
                                                // The group's own ID goes to GroupTxnLineID at index
                                                // g. The IDs of lines nested inside the group go to
                                                // GroupLineTxnLineID at index gg instead.
                                                objQBInvoicesList.GroupTxnLineID[g] = InvoiceLineGroupRetNode.InnerText.Remove(36, InvoiceLineGroupRetNode.InnerText.Length - 36).Trim();
                                            }
                                            else
                                            {
                                                // Group IDs of 36 characters or fewer are stored as
                                                // is, untrimmed.
                                                objQBInvoicesList.GroupTxnLineID[g] = InvoiceLineGroupRetNode.InnerText;
                                            }
                                        }
                                        //ItemGroupRef

                                        if (InvoiceLineGroupRetNode.Name.Equals(BriveVel.QBInvoicesList.ItemGroupRef.ToString()))
                                        {
                                            // Only FullName is read from ItemGroupRef.
                                            foreach (XmlNode ItemGroupRefNode in InvoiceLineGroupRetNode.ChildNodes)
                                            {
                                                if (ItemGroupRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                {
                                                    // Unlike plain line item names, the group's item
                                                    // name has no 159-character cut.
                                                    objQBInvoicesList.ItemGroupFullName[g] = ItemGroupRefNode.InnerText;
                                                }

                                            }
                                        }

                                        // Description
                                        if (InvoiceLineGroupRetNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                        {
                                            // The group's description goes to GroupDesc.
                                            // Descriptions of nested lines go to GroupLineDesc.
                                            objQBInvoicesList.GroupDesc[g] = InvoiceLineGroupRetNode.InnerText;
                                        }
                                        //Quantity
                                        if (InvoiceLineGroupRetNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                        {
                                            // A group quantity that fails to parse is skipped
                                            // silently, leaving the slot as it was.
                                            try
                                            {
                                                // Parsed with the invariant culture, like line
                                                // quantities.
                                                objQBInvoicesList.GroupQuantity[g] = Convert.ToDecimal(InvoiceLineGroupRetNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        //UOM
                                        if (InvoiceLineGroupRetNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                        {
                                            // The group's unit of measure is stored as text.
                                            objQBInvoicesList.GroupUOM[g] = InvoiceLineGroupRetNode.InnerText;
                                        }

                                        // IsPrintItemsInGroup
                                        if (InvoiceLineGroupRetNode.Name.Equals(BriveVel.QBInvoicesList.IsPrintItemsInGroup.ToString()))
                                        {
                                            // IsPrintItemsInGroup is kept as raw text, one entry
                                            // per group.
                                            objQBInvoicesList.IsPrintItemsInGroup[g] = InvoiceLineGroupRetNode.InnerText;
                                        }

                                        #region InvoiceLineRet

                                        // A nested InvoiceLineRet is handled inside the group, so
                                        // it never advances f and never lands in the plain line
                                        // arrays.
                                        if (InvoiceLineGroupRetNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
                                        {
                                            // The children of one nested line are all written into
                                            // slot gg of the GroupLine arrays.
                                            foreach (XmlNode InvoiceLineRetNode in InvoiceLineGroupRetNode.ChildNodes)
                                            {
                                                //txnlineid

                                                if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                                {


                                                    // The same 36-character cut and trim as for plain
                                                    // line IDs, written to GroupLineTxnLineID.
                                                    if (InvoiceLineRetNode.InnerText.Length > 36)
                                                    {
                                                        objQBInvoicesList.GroupLineTxnLineID[gg] = InvoiceLineRetNode.InnerText.Remove(36, InvoiceLineRetNode.InnerText.Length - 36).Trim();
                                                    }
                                                    else
                                                    {
                                                        objQBInvoicesList.GroupLineTxnLineID[gg] = InvoiceLineRetNode.InnerText;
                                                    }
                                                }
                                                //itemRef

                                                if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                                {
                                                    // Only FullName is read from a nested line's
                                                    // ItemRef.
                                                    foreach (XmlNode ItemRefNode in InvoiceLineRetNode.ChildNodes)
                                                    {
                                                        if (ItemRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                        {
                                                            // Unlike plain lines, the group line's item name is
                                                            // stored without the 159-character cut.
                                                            objQBInvoicesList.GroupLineItemFullName[gg] = ItemRefNode.InnerText;


                                                        }

                                                    }
                                                }

                                                // Description
                                                if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                                {
                                                    // Nested line descriptions are copied in full.
                                                    objQBInvoicesList.GroupLineDesc[gg] = InvoiceLineRetNode.InnerText;
                                                }
                                                //Quantity
                                                if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                                {
                                                    // A quantity that does not parse is skipped
                                                    // silently, leaving the slot as it was.
                                                    try
                                                    {
                                                        // Parsed with the invariant culture, like the plain
                                                        // line quantity.
                                                        objQBInvoicesList.GroupLineQuantity[gg] = Convert.ToDecimal(InvoiceLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                                //UOM
                                                if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                                {
                                                    // Stored as text in GroupLineUOM.
                                                    objQBInvoicesList.GroupLineUOM[gg] = InvoiceLineRetNode.InnerText;
                                                }
                                                //OverrideUOMSetRef
                                                if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                                {
                                                    // The override unit set name goes to
                                                    // GroupLineOverrideUOM, which is named differently
                                                    // from the plain lines' OverrideUOMFullName.
                                                    foreach (XmlNode OverrideUOMSetRefNode in InvoiceLineRetNode.ChildNodes)
                                                    {
                                                        if (OverrideUOMSetRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                        {
                                                            objQBInvoicesList.GroupLineOverrideUOM[gg] = OverrideUOMSetRefNode.InnerText;
                                                        }
                                                    }
                                                }
                                                //Rate
                                                if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                                {
                                                    try
                                                    {
                                                        // A rate that fails to parse is swallowed, leaving
                                                        // the slot as it was.
                                                        objQBInvoicesList.GroupLineRate[gg] = Convert.ToDecimal(InvoiceLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                                //Amount
                                                if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                                {
                                                    try
                                                    {
                                                        // An amount that fails to parse is swallowed in the
                                                        // same way.
                                                        objQBInvoicesList.GroupLineAmount[gg] = Convert.ToDecimal(InvoiceLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }


                                                //ServiceDate

                                                if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                                {
                                                    // Uses the same region-based date format and
                                                    // raw-text fallback as the plain line service date.
                                                    try
                                                    {
                                                        // Parsed with the current culture, then formatted by
                                                        // the same region test.
                                                        DateTime servicedate = Convert.ToDateTime(InvoiceLineRetNode.InnerText);
                                                        if (currentCulture == "United States")
                                                        {
                                                            objQBInvoicesList.GroupLineServiceDate[gg] = servicedate.ToString("MM/dd/yyyy");
                                                        }
                                                        else
                                                        {
                                                            objQBInvoicesList.GroupLineServiceDate[gg] = servicedate.ToString("dd/MM/yyyy");
                                                        }
                                                    }
                                                    catch
                                                    {
                                                        // The raw text is kept on any parse failure.
                                                        objQBInvoicesList.GroupLineServiceDate[gg] = InvoiceLineRetNode.InnerText;
                                                    }
                                                }

                                                //SalesTaxCodeRef
                                                if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                                {
                                                    // The tax code FullName goes to
                                                    // GroupLineSalesTaxCodeFullName at gg.
                                                    foreach (XmlNode SalesTaxCodeRefNode in InvoiceLineRetNode.ChildNodes)
                                                    {
                                                        if (SalesTaxCodeRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                        {
                                                            objQBInvoicesList.GroupLineSalesTaxCodeFullName[gg] = SalesTaxCodeRefNode.InnerText;
                                                        }
                                                    }
                                                }
                                                //Other1

                                                if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
                                                {
                                                    // Other1 and Other2 of nested lines are stored as
                                                    // plain text.
                                                    objQBInvoicesList.GroupLineOther1[gg] = InvoiceLineRetNode.InnerText;
                                                }
                                                //Other2

                                                if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
                                                {
                                                    objQBInvoicesList.GroupLineOther2[gg] = InvoiceLineRetNode.InnerText;
                                                }

                                            }
                                            // Links this nested line back to its group. It is
                                            // written after the line's children, while g still
                                            // points at the enclosing group, because g advances
                                            // only after the whole group is read. For example, a
                                            // first group with two lines and a second with one
                                            // give entries 0, 0 and 1 at gg 0, 1 and 2.
                                            objQBInvoicesList.GroupLineGroupIndex[gg] = g;
                                            // gg moves on once per nested line element, keeping
                                            // all GroupLine arrays aligned for this group.
                                            gg++;
                                        }

                                        #endregion InvoiceLineRet

                                    }
                                    // g moves on once per InvoiceLineGroupRet element, so a second
                                    // group writes to index 1 of the Group arrays.
                                    g++;
                                }

                                #endregion InvoiceLineGroupRet


                            }
                             // The invoice is added only after all its children are read, so a
                             // cancel never leaves a half-filled item in the collection.
                             Add(objQBInvoicesList);
                        }
                        else
                        {
                            // Stops at the first invoice seen after a cancel request. The invoices
                            // added before it are not removed.
                            return null;
                        }

                    }
                    
                    // Clears the parsed document's nodes once all invoices have been copied into
                    // the collection.
                    ResponseXmlDoc.RemoveAll();
                }

                // Returns the collection itself, including anything added by earlier calls.
                return this;
                      
               
        }

        #endregion PUBlIC METHODS
        

    }
}
