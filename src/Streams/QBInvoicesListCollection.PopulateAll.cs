/*
 * Turns an invoice query response into InvoicesList entries that are appended to this collection.
 * PopulateInvoicesList fetches the response text for an "InvoiceQueryRq" request against the named
 * file and parses it as XML. It then walks each InvoiceRet element, matching child element names
 * against the BriveVel.QBInvoicesList enum names to fill header fields, plain invoice lines and
 * grouped lines. Plain lines, groups and lines inside groups each have their own running index,
 * and every grouped line records the index of its group so the parallel arrays can be joined
 * later. Between invoices it polls a background worker owned by the open TransactionImporter form
 * and returns null once cancellation is requested. Dates are rewritten month-first or day-first
 * depending on the machine's region, while decimal values are parsed with the invariant culture.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Windows.Forms;
using BriveVel;
using TransactionImporter;
using System.ComponentModel;  
#endregion

namespace Streams
{
    public partial class QBInvoicesListCollection : Collection<InvoicesList>
    {
        /// <summary>
        /// Returns this collection with one entry appended for each InvoiceRet element in the
        /// response, or null when the worker is cancelled part way through. Entries appended before
        /// a cancel stay in the collection. Nothing here clears entries left by earlier calls, so a
        /// second call appends to the results of the first. An empty response adds nothing and
        /// returns the collection as it stands.
        /// </summary>
        public Collection<InvoicesList> PopulateInvoicesList(string QBFileName)
        {
            string resString = string.Empty;
            // The request name selects the invoice query. The returned text is the raw XML
            // response, and an empty string is treated below as nothing to load.
            resString = QBCommonUtilities.GetListFromQuickBook("InvoiceQueryRq", QBFileName);
            // One entry is created for each invoice inside the loop, so this variable is
            // reassigned for every InvoiceRet and never carries state from one invoice to the
            // next.
            InvoicesList InvoicesListItem;
            // Application.OpenForms is searched by form name, so the TransactionImporter form must
            // be open when this method runs. If it is not open, the cast yields null and reading
            // the worker on the next line throws.
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Only CancellationPending is read from this worker; the method reports no progress
            // through it.
            System.ComponentModel.BackgroundWorker worker = transactionImporter.backgroundWorkerQBItemLoader;

            // The document is filled only when the response is non-empty, and its nodes are
            // cleared again after the last invoice has been read.
            XmlDocument inXmlDoc = new XmlDocument();
            // The region is read once for each call, so every date field of every invoice in one
            // load uses the same day and month order.
            string regionalSetting = string.Empty;
            // The English name is compared below against the exact text "United States". Only that
            // value gives month-first dates, and every other region gives day-first dates.
            regionalSetting = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            // With an empty response the XML document stays unused, and control falls straight
            // through to return the collection unchanged.
            if (resString != string.Empty)
            {
                // LoadXml throws on text that is not well-formed XML. Nothing here catches that
                // exception, so such a response ends the call before XmlFileData is set and before
                // any entry is added.
                inXmlDoc.LoadXml(resString);
                // The raw response text is stored on the collection before any invoice is read, so
                // XmlFileData is set even if the loop is cancelled afterwards.
                XmlFileData = resString;
                // GetElementsByTagName searches the whole document at any depth, in document
                // order. As a result, every InvoiceRet element in the response becomes exactly one
                // InvoicesList entry unless a cancel stops the loop first.
                XmlNodeList CustMsgNodeList = inXmlDoc.GetElementsByTagName(BriveVel.QBInvoicesList.InvoiceRet.ToString());
      
                foreach (XmlNode CustomerMsgNodes in CustMsgNodeList)
                {
                    // CHECK FOR CANCEL 
                    if (worker.CancellationPending)
                    {
                        // Cancellation is checked once for each invoice, before that invoice is
                        // built. An invoice already being parsed when cancellation is requested is
                        // finished and added, and the check stops the loop at the next one.
                        // Returning null does not remove entries already added to the collection.
                        return null;
                    }
                    else
                    {
                        // i indexes plain invoice lines, j indexes line groups and k indexes lines
                        // inside groups. All three restart at zero for each invoice because they
                        // address that invoice's own arrays.
                        int i = 0;
                        int j = 0;
                        int k = 0;
                        // Each field whose element is absent from this invoice keeps whatever
                        // value InvoicesList gives it on construction.
                        InvoicesListItem = new InvoicesList();

                        // Each child element is tested against every name in a chain of
                        // independent if statements, so the order of the tests does not matter. An
                        // element whose name matches none of them is skipped without error. When
                        // the same element name appears twice, the later one overwrites the
                        // earlier value.
                        foreach (XmlNode resNode in CustomerMsgNodes.ChildNodes)
                        {

                            // The same TxnID name is matched again inside LinkedTxn below. That
                            // match only reads children of LinkedTxn and writes them to a separate
                            // field, so it never touches this one.
                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                            {
                                InvoicesListItem.TxnID = resNode.InnerText;
                            }

                            // This test uses EndsWith rather than Equals, so any child whose name
                            // ends in the TxnNumber enum name is taken. If several children match,
                            // the last one read wins.
                            if (resNode.Name.EndsWith(BriveVel.QBInvoicesList.TxnNumber.ToString()))
                            {
                                InvoicesListItem.TxnNumber = resNode.InnerText;
                            }
                            // Only the ListID and FullName children of the customer reference are
                            // read. The other reference blocks below read FullName alone.
                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode nestedNode in resNode.ChildNodes)
                                {
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.ListID.ToString()))
                                    {
                                        InvoicesListItem.CustomerListID = nestedNode.InnerText;
                                    }
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesListItem.CustomerFullName = nestedNode.InnerText;
                                    }
                                }
                            }
                            // The class, AR account, template and later reference blocks each keep
                            // only their FullName child. Any ListID they carry is not read.
                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.ClassRef.ToString()))
                            {
                                foreach (XmlNode nestedNode in resNode.ChildNodes)
                                {
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesListItem.ClassFullName = nestedNode.InnerText;
                                    }

                                }
                            }

                            // The AR account is read the same way, so only its FullName reaches
                            // the entry.
                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode nestedNode in resNode.ChildNodes)
                                {
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesListItem.ARAccountFullName = nestedNode.InnerText;
                                    }

                                }
                            }

                            // The template is recorded by FullName only, and other children of
                            // TemplateRef are ignored.
                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode nestedNode in resNode.ChildNodes)
                                {
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesListItem.TemplateFullName = nestedNode.InnerText;
                                    }
                                }
                            }

                            // The date is parsed with Convert.ToDateTime, which uses the current
                            // culture, and then written back in the order chosen by region. Day 5
                            // of month 4 becomes 04/05 plus the year in the United States branch
                            // and 05/04 plus the year in every other region. In these custom
                            // formats the '/' stands for the culture's date separator, so the
                            // output may show another separator. Text that fails to parse is
                            // stored exactly as received.
                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.TxnDate.ToString()))
                            {
                              
                                try
                                {
                                    System.DateTime dt = System.Convert.ToDateTime(resNode.InnerText);
                                    if (regionalSetting == "United States")
                                    {
                                        InvoicesListItem.TxnDate = dt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        InvoicesListItem.TxnDate = dt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch 
                                {
                                    InvoicesListItem.TxnDate = resNode.InnerText;
                                }
                            }

                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.RefNumber.ToString()))
                            {
                                InvoicesListItem.RefNumber = resNode.InnerText;
                            }

                            // Only Addr1 and Addr2 plus City, State, PostalCode and Country are
                            // copied. Any other child element of the billing address is ignored.
                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.BillAddress.ToString()))
                            {
                                foreach (XmlNode nestedNode in resNode.ChildNodes)
                                {
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
                                    {
                                        InvoicesListItem.Addr1 = nestedNode.InnerText;
                                    }
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
                                    {
                                        InvoicesListItem.Addr2 = nestedNode.InnerText;
                                    }
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
                                    {
                                        InvoicesListItem.City = nestedNode.InnerText;
                                    }
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
                                    {
                                        InvoicesListItem.State = nestedNode.InnerText;
                                    }
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
                                    {
                                        InvoicesListItem.PostalCode = nestedNode.InnerText;
                                    }
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
                                    {
                                        InvoicesListItem.Country = nestedNode.InnerText;
                                    }
                                }
                            }

                            // The shipping address is read with the same six parts as the billing
                            // address and written to the Ship-prefixed fields of the entry.
                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode nestedNode in resNode.ChildNodes)
                                {
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
                                    {
                                        InvoicesListItem.shipAddr1 = nestedNode.InnerText;
                                    }
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
                                    {
                                        InvoicesListItem.ShipAddr2 = nestedNode.InnerText;
                                    }
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
                                    {
                                        InvoicesListItem.ShipCity = nestedNode.InnerText;
                                    }
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
                                    {
                                        InvoicesListItem.ShipState = nestedNode.InnerText;
                                    }
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
                                    {
                                        InvoicesListItem.ShipPostalCode = nestedNode.InnerText;
                                    }
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
                                    {
                                        InvoicesListItem.ShipCountry = nestedNode.InnerText;
                                    }
                                }
                            }

                            // Flag values such as this one are stored as the element's raw text
                            // and are not converted to bool.
                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.IsPending.ToString()))
                            {
                                InvoicesListItem.ISPending = resNode.InnerText;
                            }

                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.IsFinanceCharge.ToString()))
                            {
                                InvoicesListItem.IsFinanceCharge = resNode.InnerText;
                            }

                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.PONumber.ToString()))
                            {
                                InvoicesListItem.PONumber = resNode.InnerText;
                            }


                            // The terms reference is read by FullName only, like the other
                            // reference blocks.
                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.TermsRef.ToString()))
                            {
                                foreach (XmlNode nestedNode in resNode.ChildNodes)
                                {
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesListItem.TermsFullName = nestedNode.InnerText;
                                    }

                                }
                            }

                            // The due date is converted like TxnDate, including the fallback to
                            // the raw text when parsing fails.
                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.DueDate.ToString()))
                            {
                                try
                                {
                                    System.DateTime dt = System.Convert.ToDateTime(resNode.InnerText);
                                    if (regionalSetting == "United States")
                                    {
                                        InvoicesListItem.DueDate = dt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        InvoicesListItem.DueDate = dt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    InvoicesListItem.DueDate = resNode.InnerText;
                                }
                            }

                           
                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode nestedNode in resNode.ChildNodes)
                                {
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesListItem.SalesRepFullName = nestedNode.InnerText;
                                    }

                                }
                            }


                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.FOB.ToString()))
                            {
                                InvoicesListItem.FOB = resNode.InnerText;
                            }

                            // The ship date uses the same region-dependent format and raw-text
                            // fallback as TxnDate.
                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.ShipDate.ToString()))
                            {
                                try
                                {
                                    System.DateTime dt = System.Convert.ToDateTime(resNode.InnerText);
                                    if (regionalSetting == "United States")
                                    {
                                        InvoicesListItem.ShipDate = dt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        InvoicesListItem.ShipDate = dt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    InvoicesListItem.ShipDate = resNode.InnerText;
                                }
                            }

                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode nestedNode in resNode.ChildNodes)
                                {
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesListItem.ShipMethodFullName = nestedNode.InnerText;
                                    }

                                }
                            }

                            // The memo is copied as text without any length limit. The line-level
                            // caps further down apply only to line IDs and plain-line item names.
                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.Memo.ToString()))
                            {
                                InvoicesListItem.Memo = resNode.InnerText;
                            }

                            // The sales tax item is read through its reference by FullName only.
                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode nestedNode in resNode.ChildNodes)
                                {
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesListItem.ItemSalesTaxFullName = nestedNode.InnerText;
                                    }

                                }
                            }

                            // SalesTaxPercentage is kept as text. The amount fields that follow
                            // are converted to decimal instead.
                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxPercentage.ToString()))
                            {
                                InvoicesListItem.SalesTaxPercentage = resNode.InnerText;
                            }

                            // Header amounts are parsed with the invariant culture, so '.' is read
                            // as the decimal separator whatever the machine's culture; for
                            // example, "12.50" gives 12.50m. These header conversions have no
                            // try/catch, so text that fails to parse throws out of the method, and
                            // the invoice being read is not added.
                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.AppliedAmount.ToString()))
                            {
                                InvoicesListItem.AppliedAmount = System.Convert.ToDecimal(resNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }

                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.BalanceRemaining.ToString()))
                            {
                                InvoicesListItem.BalanceRemaining = System.Convert.ToDecimal(resNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }

                            // The currency is read through its reference by FullName only.
                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode nestedNode in resNode.ChildNodes)
                                {
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesListItem.CurrencyFullName = nestedNode.InnerText;
                                    }

                                }
                            }

                            // The exchange rate is parsed like the header amounts above, with the
                            // same invariant-culture rule and no catch.
                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.ExchangeRate.ToString()))
                            {
                                InvoicesListItem.ExchangeRate = System.Convert.ToDecimal(resNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }

                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.BalanceRemainingInHomeCurrency.ToString()))
                            {
                                InvoicesListItem.BalanceRemainingInHomeCurrency = System.Convert.ToDecimal(resNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }

                            // IsPaid is kept as raw text, like the other flag elements.
                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.IsPaid.ToString()))
                            {
                                InvoicesListItem.IsPaid = resNode.InnerText;
                            }

                            // The customer message is recorded by FullName only.
                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode nestedNode in resNode.ChildNodes)
                                {
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesListItem.CustomerMsgFullName = nestedNode.InnerText;
                                    }

                                }
                            }

                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.IsToBePrinted.ToString()))
                            {
                                InvoicesListItem.IsToBePrinted = resNode.InnerText;
                            }

                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.IsToBeEmailed.ToString()))
                            {
                                InvoicesListItem.IsToBeEmailed = resNode.InnerText;
                            }

                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.IsTaxIncluded.ToString()))
                            {
                                InvoicesListItem.IsTaxIncluded = resNode.InnerText;
                            }

                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode nestedNode in resNode.ChildNodes)
                                {
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesListItem.CustomerSalesTaxCodeFullName = nestedNode.InnerText;
                                    }

                                }
                            }

                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountAmount.ToString()))
                            {
                                InvoicesListItem.SuggestedDiscountAmount = System.Convert.ToDecimal(resNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }

                            // The suggested discount date is converted like TxnDate, with the same
                            // raw-text fallback.
                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountDate.ToString()))
                            {
                                try
                                {
                                    System.DateTime dt = System.Convert.ToDateTime(resNode.InnerText);
                                    if (regionalSetting == "United States")
                                    {
                                        InvoicesListItem.SuggestedDiscountDate = dt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        InvoicesListItem.SuggestedDiscountDate = dt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    InvoicesListItem.SuggestedDiscountDate = resNode.InnerText;
                                }
                            }

                            // Other is kept as raw text.
                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.Other.ToString()))
                            {
                                InvoicesListItem.Other = resNode.InnerText;
                            }

                            // Only the TxnID of a linked transaction is kept, and it goes into a
                            // single field. When an invoice has several LinkedTxn elements, each
                            // one overwrites the last, so the final one read is what remains.
                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode nestedNode in resNode.ChildNodes)
                                {
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                                    {
                                        InvoicesListItem.LinkTxnID = nestedNode.InnerText;
                                    }

                                }
                            }


                            // Invoice Items
                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
                            {

                                // Each InvoiceLineRet fills slot i of the per-line arrays on the
                                // entry. Those arrays are indexed directly, so slot i must exist
                                // in every array written here; otherwise the write throws.
                                foreach (XmlNode nestedNode in resNode.ChildNodes)
                                {
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters are cut to their
                                        // first 36 characters and trimmed. For example, a
                                        // 40-character ID loses its last 4 characters, while an ID
                                        // of 36 or fewer is stored unchanged.
                                        if (nestedNode.InnerText.Length > 36)
                                        {
                                            InvoicesListItem.TxnLineID[i] = nestedNode.InnerText.Remove(36, nestedNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            InvoicesListItem.TxnLineID[i] = nestedNode.InnerText;
                                        }
                                    }


                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode nestedNode1 in nestedNode.ChildNodes)
                                        {
                                            if (nestedNode1.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                // Item names are capped the same way at 159
                                                // characters. Remove(159, length - 159) keeps
                                                // characters 0 through 158, then Trim drops any
                                                // trailing spaces left at the cut.
                                                if (nestedNode1.InnerText.Length > 159)
                                                {
                                                    InvoicesListItem.ItemFullName[i] = nestedNode1.InnerText.Remove(159, nestedNode1.InnerText.Length - 159).Trim();
                                                }
                                                else
                                                {
                                                    InvoicesListItem.ItemFullName[i] = nestedNode1.InnerText;
                                                }
                                            }
                                        }
                                    }

                                    // The description, unit of measure, and the Other1 and Other2
                                    // values are copied as text into slot i without length limits.
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                    {
                                        InvoicesListItem.Desc[i] = nestedNode.InnerText;
                                    }

                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                    {
                                        // A quantity that fails to parse is swallowed, so its slot
                                        // keeps its earlier value. Unlike the header amounts, a
                                        // bad line value never stops the load.
                                        try
                                        {
                                            InvoicesListItem.Quantity[i] = Convert.ToDecimal(nestedNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { 
                                        }
                                    }

                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                    {
                                        InvoicesListItem.UOM[i] = nestedNode.InnerText;
                                    }

                                    // When a line overrides its unit-of-measure set, the FullName
                                    // of that set is written to OverrideUOMFullName at slot i.
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode nestedNode1 in nestedNode.ChildNodes)
                                        {
                                            if (nestedNode1.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                InvoicesListItem.OverrideUOMFullName[i] = nestedNode1.InnerText;
                                            }
                                        }
                                    }


                                    // Rate and Amount follow the same parse-or-skip rule as
                                    // Quantity, with invariant-culture parsing.
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            InvoicesListItem.Rate[i] = Convert.ToDecimal(nestedNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            InvoicesListItem.Amount[i] = Convert.ToDecimal(nestedNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }


                                    // Invoice items - Inventory site ref & Service date
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.InventorySiteRef.ToString()))
                                    {
                                        // The inventory site and, below, the sales tax code are
                                        // each taken from their reference's FullName and written
                                        // to slot i.
                                        foreach (XmlNode nestedNode1 in nestedNode.ChildNodes)
                                        {
                                            if (nestedNode1.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                InvoicesListItem.InventorySiteRefFullName[i] = nestedNode1.InnerText;
                                            }
                                        }
                                    }

                                    // Line service dates use the same region-dependent format and
                                    // raw-text fallback as the header dates, and are stored per
                                    // line at index i.
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            System.DateTime dt = System.Convert.ToDateTime(nestedNode.InnerText);
                                            if (regionalSetting == "United States")
                                            {
                                                InvoicesListItem.ServiceDate[i] = dt.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                InvoicesListItem.ServiceDate[i] = dt.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch 
                                        {
                                            InvoicesListItem.ServiceDate[i] = nestedNode.InnerText;
                                        }

                                    }
                                    


                                    // This block writes the per-line sales tax code, not the
                                    // customer-level code read in the header section.
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode nestedNode1 in nestedNode.ChildNodes)
                                        {
                                            if (nestedNode1.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                InvoicesListItem.SalesTaxCodeFullName[i] = nestedNode1.InnerText;
                                            }
                                        }
                                    }

                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
                                    {
                                        InvoicesListItem.Other1[i] = nestedNode.InnerText;
                                    }

                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
                                    {
                                        InvoicesListItem.Other2[i] = nestedNode.InnerText;
                                    }

                                }
                                // i advances once for each InvoiceLineRet after all its children
                                // are read, even when none of them matched. This keeps the line
                                // slots in step with the order of lines in the response.
                                i++;
                            }



                            // Each InvoiceLineGroupRet fills slot j of the Group arrays with the
                            // group's own fields. Its nested InvoiceLineRet children fill the
                            // GroupLine arrays instead and leave the plain-line index i unchanged.
                            if (resNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineGroupRet.ToString()))
                            {

                                // k counts the grouped lines inside the groups and carries on from
                                // the previous group. Lines from a later group therefore follow the
                                // GroupLine slots used by the earlier group.

                                foreach (XmlNode nestedNode in resNode.ChildNodes)
                                {
                                    // A group's line ID is truncated at 36 characters in the same
                                    // way as a plain line's ID.
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        if (nestedNode.InnerText.Length > 36)
                                        {
                                            InvoicesListItem.GroupTxnLineID[j] = nestedNode.InnerText.Remove(36, nestedNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            InvoicesListItem.GroupTxnLineID[j] = nestedNode.InnerText;
                                        }
                                    }

                                    // The group's item reference is read by FullName. At the group
                                    // level only the ID, item, description, quantity, unit of
                                    // measure and IsPrintItemsInGroup are read; there is no rate
                                    // or amount handling here.
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode nestedNode1 in nestedNode.ChildNodes)
                                        {
                                            if (nestedNode1.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                InvoicesListItem.ItemGroupFullName[j] = nestedNode1.InnerText;
                                            }

                                        }
                                    }

                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                    {
                                        InvoicesListItem.GroupDesc[j] = nestedNode.InnerText;
                                    }

                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            InvoicesListItem.GroupQuantity[j] = Convert.ToDecimal(nestedNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                    {
                                        InvoicesListItem.GroupUOM[j] = nestedNode.InnerText;
                                    }



                                    // IsPrintItemsInGroup is stored as raw text, like the header
                                    // flags.
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.IsPrintItemsInGroup.ToString()))
                                    {
                                        InvoicesListItem.IsPrintItemsInGroup[j] = nestedNode.InnerText;
                                    }

                                    // A line inside a group writes to slot k of the GroupLine
                                    // arrays. It never uses the plain-line arrays indexed by i.
                                    if (nestedNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
                                    {
                                        foreach (XmlNode nestedNode1 in nestedNode.ChildNodes)
                                        {
                                            if (nestedNode1.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                            {
                                                // Grouped line IDs get the same 36-character cut as
                                                // the other line IDs.
                                                if (nestedNode1.InnerText.Length > 36)
                                                {
                                                    InvoicesListItem.GroupLineTxnLineID[k] = nestedNode1.InnerText.Remove(36, nestedNode1.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    InvoicesListItem.GroupLineTxnLineID[k] = nestedNode1.InnerText;
                                                }
                                            }


                                            // Grouped lines store the item FullName without the
                                            // 159-character cap applied to plain lines.
                                            if (nestedNode1.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode nestedNode2 in nestedNode1.ChildNodes)
                                                {
                                                    if (nestedNode2.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        InvoicesListItem.GroupLineItemFullName[k] = nestedNode2.InnerText;
                                                    }
                                                }
                                            }

                                            if (nestedNode1.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                            {
                                                InvoicesListItem.GroupLineDesc[k] = nestedNode1.InnerText;
                                            }

                                            // Parse failures for grouped-line Quantity, Rate and
                                            // Amount are swallowed, just as for plain lines.
                                            if (nestedNode1.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    InvoicesListItem.GroupLineQuantity[k] = Convert.ToDecimal(nestedNode1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }

                                            if (nestedNode1.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                            {
                                                InvoicesListItem.GroupLineUOM[k] = nestedNode1.InnerText;
                                            }


                                            // An override unit-of-measure set on a grouped line
                                            // goes to GroupLineOverrideUOM at slot k.
                                            if (nestedNode1.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode nestedNode2 in nestedNode1.ChildNodes)
                                                {
                                                    if (nestedNode2.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        InvoicesListItem.GroupLineOverrideUOM[k] = nestedNode2.InnerText;
                                                    }
                                                }
                                            }



                                            if (nestedNode1.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    InvoicesListItem.GroupLineRate[k] = Convert.ToDecimal(nestedNode1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }

                                            if (nestedNode1.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    InvoicesListItem.GroupLineAmount[k] = Convert.ToDecimal(nestedNode1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }


                                            // Grouped-line service dates use the same
                                            // region-dependent format and raw-text fallback as the
                                            // plain-line ServiceDate, stored at index k.
                                            if (nestedNode1.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    System.DateTime dt = System.Convert.ToDateTime(nestedNode1.InnerText);
                                                    if (regionalSetting == "United States")
                                                    {
                                                        InvoicesListItem.GroupLineServiceDate[k] = dt.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        InvoicesListItem.GroupLineServiceDate[k] = dt.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    InvoicesListItem.GroupLineServiceDate[k] = nestedNode1.InnerText;
                                                }
                                                
                                            }

                                            // The grouped-line sales tax code is read by FullName
                                            // into slot k.
                                            if (nestedNode1.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode nestedNode2 in nestedNode1.ChildNodes)
                                                {
                                                    if (nestedNode2.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        InvoicesListItem.GroupLineSalesTaxCodeFullName[k] = nestedNode2.InnerText;
                                                    }
                                                }
                                            }

                                            // These write at the grouped-line index k, into the
                                            // GroupLine Other1 and Other2 arrays.
                                            if (nestedNode1.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
                                            {
                                                InvoicesListItem.GroupLineOther1[k] = nestedNode1.InnerText;
                                            }

                                            if (nestedNode1.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
                                            {
                                                InvoicesListItem.GroupLineOther2[k] = nestedNode1.InnerText;
                                            }


                                        }
                                        // Tags grouped line k with the index of the group it
                                        // belongs to, so the nesting can be rebuilt from the flat
                                        // arrays. For example, a first group with two lines and a
                                        // second group with one line give GroupLineGroupIndex[0] =
                                        // 0, [1] = 0 and [2] = 1.
                                        InvoicesListItem.GroupLineGroupIndex[k] = j;
                                        // k advances only after a nested line is complete, because
                                        // the tag above must be written while k still names this
                                        // line.
                                        k++;
                                    }
                                }
                                // j advances once for each group, after all its nested lines have
                                // been tagged with the current value of j.
                                j++;
                            }
                        }

                        // Collection<T>.Add appends the finished entry, so entries keep the order
                        // of the InvoiceRet elements in the response.
                        Add(InvoicesListItem);
                    }
                }

                // RemoveAll clears the parsed nodes once every invoice has been read. This line is
                // not reached after a cancel, which returns earlier.
                inXmlDoc.RemoveAll();
            }
            // Returns the collection itself, typed as its base Collection<InvoicesList>. It holds
            // both the entries added by this call and any entries left by earlier calls.
            return this;
        }
    }
}
