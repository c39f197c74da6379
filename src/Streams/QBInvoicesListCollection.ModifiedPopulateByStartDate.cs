/*
 * Turns the XML reply of an invoice query for a date window into InvoicesList records that are
 * appended to this collection. The reply text comes from
 * QBCommonUtilities.ModifiedGetListFromQuickBook, is stored in XmlFileData, and is parsed once.
 * Each InvoiceRet element is then walked child by child, and each child's name is matched against
 * a QBInvoicesList enum name to choose the field it fills. Header values become single fields,
 * while invoice lines, line groups and the lines inside groups go into parallel arrays at
 * per-invoice counters. Before each invoice, the background worker of the open TransactionImporter
 * form is checked, so a cancel stops the load and yields null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Windows.Forms;
using System.Globalization;
using System.ComponentModel;
using BriveVel;
namespace Streams
{
    public partial class QBInvoicesListCollection : Collection<InvoicesList>
    {
        /// <summary>
        /// Returns this same collection, not a new one, with one record added per InvoiceRet.
        /// Records already in the collection stay in it, because nothing here clears it first. When
        /// the query text is empty, nothing is parsed and the collection comes back unchanged. On
        /// cancellation it returns null, and the invoices added before the cancel are kept.
        /// FromDate and ToDate are only passed through to the query helper, so any meaning of the
        /// string ToDate is decided there.
        /// </summary>
        public Collection<InvoicesList> ModifiedPopulateInvoicesList(string QBFileName, DateTime FromDate, string ToDate)
        {
            string InvoicesQueryString = String.Empty;
            // The helper gets the request name "InvoiceQueryRq", the file name and the date range,
            // and returns the reply as XML text. An empty string is treated as "nothing to read"
            // by the check below.
            InvoicesQueryString = QBCommonUtilities.ModifiedGetListFromQuickBook("InvoiceQueryRq", QBFileName, FromDate, ToDate);
            // Declared once, but a fresh instance is created for each invoice, so no field carries
            // over from one invoice to the next.
            InvoicesList PassInvList;
                
            // Application.OpenForms returns null when no form has this name, so this method
            // depends on that form being open. Its worker is used here only for its cancellation
            // flag.
            TransactionImporter.TransactionImporter form = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The method reads CancellationPending and never sets it, so a cancel requested
            // elsewhere is seen at the next invoice boundary.
            BackgroundWorker worker = form.backgroundWorkerQBItemLoader;
            if (InvoicesQueryString != String.Empty)
            {
                XmlDocument xmlOutput = new XmlDocument();
                // LoadXml has no catch around it, so reply text that is not well-formed XML throws
                // out of the method before any invoice is added.
                xmlOutput.LoadXml(InvoicesQueryString);
                //Assigning XmlFileData as QuickBooksData to use it for exporting XML files
                XmlFileData = InvoicesQueryString;

                string regioninfo = string.Empty;
                // Read once so that every date in the reply uses the same layout. The comparisons
                // below match only this exact English-name text.
                regioninfo = RegionInfo.CurrentRegion.EnglishName;




                // GetElementsByTagName finds matching elements at any depth, in document order.
                // The tag text is the enum member's name from ToString, which also holds for every
                // other name match below.
                XmlNodeList nodeLst = xmlOutput.GetElementsByTagName(QBInvoicesList.InvoiceRet.ToString());
                foreach (XmlNode node in nodeLst)
                {
                    // The flag is checked only between invoices, so one invoice is always either
                    // parsed completely or not at all.
                    if (worker.CancellationPending == false)
                    {
                        // i indexes top-level lines, k indexes line groups, and j indexes lines
                        // nested inside groups. All three restart at zero for each invoice, so
                        // each invoice's arrays fill from slot 0.
                        int i = 0;
                        int k = 0;
                        int j = 0;
                        PassInvList = new InvoicesList();
                        // Each direct child is compared against every name with separate if blocks
                        // rather than else-if. A repeated element therefore overwrites a
                        // single-value field, and the last one wins. Children whose names match
                        // nothing are skipped without error.
                        foreach (XmlNode node4 in node.ChildNodes)
                        {

                            // Equals on a string is an ordinal, case-sensitive comparison, so a
                            // tag that differs only in letter case is not matched.
                            if (node4.Name.Equals(QBInvoicesList.TxnID.ToString()))
                            {
                                PassInvList.TxnID = node4.InnerText;
                                

                            }
                            // Unlike the other matches, this one uses EndsWith, so any child name
                            // that finishes with the TxnNumber text is also copied into TxnNumber.
                            if (node4.Name.EndsWith(QBInvoicesList.TxnNumber.ToString()))
                            {
                                PassInvList.TxnNumber = node4.InnerText;
                            }
                            // Both the ListID and the FullName under the customer reference are
                            // kept. Other children of the reference are ignored.
                            if (node4.Name.Equals(QBInvoicesList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode node5 in node4.ChildNodes)
                                {
                                    if (node5.Name.Equals(QBInvoicesList.ListID.ToString()))
                                    {
                                        PassInvList.CustomerListID = node5.InnerText;
                                    }

                                    if (node5.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        PassInvList.CustomerFullName = node5.InnerText;
                                    }

                                }
                            }
                            // This and the other reference blocks that follow copy only the
                            // FullName child and ignore ListID.
                            if (node4.Name.Equals(QBInvoicesList.ClassRef.ToString()))
                            {
                                foreach (XmlNode node5 in node4.ChildNodes)
                                {

                                    if (node5.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        PassInvList.ClassFullName = node5.InnerText;
                                    }

                                }
                            }
                            if (node4.Name.Equals(QBInvoicesList.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode node5 in node4.ChildNodes)
                                {

                                    if (node5.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        PassInvList.ARAccountFullName = node5.InnerText;
                                    }

                                }
                            }
                            if (node4.Name.Equals(QBInvoicesList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode node5 in node4.ChildNodes)
                                {

                                    if (node5.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        PassInvList.TemplateFullName = node5.InnerText;
                                    }

                                }
                            }
                            // Date pattern used here and for every other date: parse with the
                            // current culture, then re-emit as month-first only for the United
                            // States English name and day-first otherwise. For example, 2014-03-07
                            // becomes 03/07/2014 or 07/03/2014. If the parse fails, the raw text
                            // is kept as it is, so a field can hold either layout.
                            if (node4.Name.Equals(QBInvoicesList.TxnDate.ToString()))
                            {
                                DateTime DT;
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture, and any
                                    // failure, whatever its kind, falls to the catch below, which
                                    // keeps the raw text.
                                    DT = Convert.ToDateTime(node4.InnerText);

                                    // This string comparison is exact and case-sensitive, so every
                                    // other region name, including a misspelled one, gets the
                                    // day-first layout.
                                    if (regioninfo == "United States")
                                    {
                                        PassInvList.TxnDate = DT.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        PassInvList.TxnDate = DT.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    PassInvList.TxnDate = node4.InnerText;
                                }
                            }
                            // RefNumber and the other plain text fields are copied as they are,
                            // without trimming or length checks.
                            if (node4.Name.Equals(QBInvoicesList.RefNumber.ToString()))
                            {
                                PassInvList.RefNumber = node4.InnerText;
                            }
                            
                            // Only the six named address parts are copied. Any other child of the
                            // address element has no matching branch and is dropped.
                            if (node4.Name.Equals(QBInvoicesList.BillAddress.ToString()))
                            {

                                foreach (XmlNode node5 in node4.ChildNodes)
                                {
                                    if (node5.Name.Equals(QBInvoicesList.Addr1.ToString()))
                                    {
                                        PassInvList.Addr1 = node5.InnerText;
                                    }
                                    if (node5.Name.Equals(QBInvoicesList.Addr2.ToString()))
                                    {
                                        PassInvList.Addr2 = node5.InnerText;
                                    }
                                    if (node5.Name.Equals(QBInvoicesList.City.ToString()))
                                    {
                                        PassInvList.City = node5.InnerText;
                                    }
                                    if (node5.Name.Equals(QBInvoicesList.State.ToString()))
                                    {
                                        PassInvList.State = node5.InnerText;
                                    }
                                    if (node5.Name.Equals(QBInvoicesList.PostalCode.ToString()))
                                    {
                                        PassInvList.PostalCode = node5.InnerText;
                                    }
                                    if (node5.Name.Equals(QBInvoicesList.Country.ToString()))
                                    {
                                        PassInvList.Country = node5.InnerText;
                                    }

                                }
                            }
                            // The same child names as the billing address are used here, but each
                            // goes to its ship-side field; shipAddr1 is the member name as
                            // written.
                            if (node4.Name.Equals(QBInvoicesList.ShipAddress.ToString()))
                            {

                                foreach (XmlNode node5 in node4.ChildNodes)
                                {
                                    if (node5.Name.Equals(QBInvoicesList.Addr1.ToString()))
                                    {
                                        PassInvList.shipAddr1 = node5.InnerText;
                                    }
                                    if (node5.Name.Equals(QBInvoicesList.Addr2.ToString()))
                                    {
                                        PassInvList.ShipAddr2 = node5.InnerText;
                                    }
                                    if (node5.Name.Equals(QBInvoicesList.City.ToString()))
                                    {
                                        PassInvList.ShipCity = node5.InnerText;
                                    }
                                    if (node5.Name.Equals(QBInvoicesList.State.ToString()))
                                    {
                                        PassInvList.ShipState = node5.InnerText;
                                    }
                                    if (node5.Name.Equals(QBInvoicesList.PostalCode.ToString()))
                                    {
                                        PassInvList.ShipPostalCode = node5.InnerText;
                                    }
                                    if (node5.Name.Equals(QBInvoicesList.Country.ToString()))
                                    {
                                        PassInvList.ShipCountry = node5.InnerText;
                                    }

                                }
                            }
                            // Flag values such as this one are stored as the reply's raw text and
                            // not converted to bool, so later code compares strings.
                            if (node4.Name.Equals(QBInvoicesList.IsPending.ToString()))
                            {
                                PassInvList.ISPending = node4.InnerText;
                            }
                            if (node4.Name.Equals(QBInvoicesList.IsFinanceCharge.ToString()))
                            {
                                PassInvList.IsFinanceCharge = node4.InnerText;
                            }
                            if (node4.Name.Equals(QBInvoicesList.PONumber.ToString()))
                            {
                                PassInvList.PONumber = node4.InnerText;
                            }
                            if (node4.Name.Equals(QBInvoicesList.TermsRef.ToString()))
                            {
                                foreach (XmlNode node5 in node4.ChildNodes)
                                {

                                    if (node5.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        PassInvList.TermsFullName = node5.InnerText;
                                    }

                                }
                            }
                            // DueDate, ShipDate and SuggestedDiscountDate follow the same parse,
                            // region choice and raw-text fallback as TxnDate, so a change to one
                            // format should be made to all of them.
                            if (node4.Name.Equals(QBInvoicesList.DueDate.ToString()))
                            {
                                DateTime DT;
                                try
                                {
                                    DT = Convert.ToDateTime(node4.InnerText);

                                    if (regioninfo == "United States")
                                    {
                                        PassInvList.DueDate = DT.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        PassInvList.DueDate = DT.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    PassInvList.DueDate = node4.InnerText;
                                }
                            }
                            if (node4.Name.Equals(QBInvoicesList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode node5 in node4.ChildNodes)
                                {

                                    if (node5.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        PassInvList.SalesRepFullName = node5.InnerText;
                                    }

                                }
                            }
                            if (node4.Name.Equals(QBInvoicesList.FOB.ToString()))
                            {
                                PassInvList.FOB = node4.InnerText;
                            }
                            if (node4.Name.Equals(QBInvoicesList.ShipDate.ToString()))
                            {
                                DateTime DT;
                                try
                                {
                                    DT = Convert.ToDateTime(node4.InnerText);

                                    if (regioninfo == "United States")
                                    {
                                        PassInvList.ShipDate = DT.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        PassInvList.ShipDate = DT.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    PassInvList.ShipDate = node4.InnerText;
                                }
                            }
                            if (node4.Name.Equals(QBInvoicesList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode node5 in node4.ChildNodes)
                                {

                                    if (node5.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        PassInvList.ShipMethodFullName = node5.InnerText;
                                    }

                                }
                            }
                            
                            if (node4.Name.Equals(QBInvoicesList.Memo.ToString()))
                            {
                                PassInvList.Memo = node4.InnerText;
                            }
                            if (node4.Name.Equals(QBInvoicesList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode node5 in node4.ChildNodes)
                                {

                                    if (node5.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        PassInvList.ItemSalesTaxFullName = node5.InnerText;
                                    }

                                }
                            }
                            // The percentage is kept as text, unlike the amount fields below, so
                            // it has no parse step that can fail.
                            if (node4.Name.Equals(QBInvoicesList.SalesTaxPercentage.ToString()))
                            {
                                PassInvList.SalesTaxPercentage = node4.InnerText;
                            }


                            
                            // The header amounts here and below have no try block. A value that
                            // Convert.ToDecimal rejects under the invariant culture throws out of
                            // the method and ends the whole load, not just this invoice.
                            if (node4.Name.Equals(QBInvoicesList.AppliedAmount.ToString()))
                            {
                                // Parsing with the invariant culture means "1234.50" gives 1234.50
                                // whatever the machine's regional settings are, so the decimal
                                // separator must be a dot.
                                PassInvList.AppliedAmount = Convert.ToDecimal(node4.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (node4.Name.Equals(QBInvoicesList.BalanceRemaining.ToString()))
                            {
                                PassInvList.BalanceRemaining = Convert.ToDecimal(node4.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (node4.Name.Equals(QBInvoicesList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode node5 in node4.ChildNodes)
                                {

                                    if (node5.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        PassInvList.CurrencyFullName = node5.InnerText;
                                    }

                                }
                            }
                            if (node4.Name.Equals(QBInvoicesList.ExchangeRate.ToString()))
                            {
                                // ExchangeRate uses the same invariant parse as the amounts, so a
                                // rate sent as text with a comma separator does not read as
                                // intended.
                                PassInvList.ExchangeRate = Convert.ToDecimal(node4.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (node4.Name.Equals(QBInvoicesList.BalanceRemainingInHomeCurrency.ToString()))
                            {
                                PassInvList.BalanceRemainingInHomeCurrency = Convert.ToDecimal(node4.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (node4.Name.Equals(QBInvoicesList.IsPaid.ToString()))
                            {
                                PassInvList.IsPaid = node4.InnerText;
                            }
                            if (node4.Name.Equals(QBInvoicesList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode node5 in node4.ChildNodes)
                                {

                                    if (node5.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        PassInvList.CustomerMsgFullName = node5.InnerText;
                                    }

                                }
                            }
                            if (node4.Name.Equals(QBInvoicesList.IsToBePrinted.ToString()))
                            {
                                PassInvList.IsToBePrinted = node4.InnerText;
                            }
                            if (node4.Name.Equals(QBInvoicesList.IsToBeEmailed.ToString()))
                            {
                                PassInvList.IsToBeEmailed = node4.InnerText;
                            }
                            if (node4.Name.Equals(QBInvoicesList.IsTaxIncluded.ToString()))
                            {
                                PassInvList.IsTaxIncluded = node4.InnerText;
                            }
                            if (node4.Name.Equals(QBInvoicesList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode node5 in node4.ChildNodes)
                                {

                                    if (node5.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        PassInvList.CustomerSalesTaxCodeFullName = node5.InnerText;
                                    }

                                }
                            }
                            if (node4.Name.Equals(QBInvoicesList.SuggestedDiscountAmount.ToString()))
                            {
                                PassInvList.SuggestedDiscountAmount = Convert.ToDecimal(node4.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (node4.Name.Equals(QBInvoicesList.SuggestedDiscountDate.ToString()))
                            {
                                DateTime DT;
                                try
                                {
                                    DT = Convert.ToDateTime(node4.InnerText);

                                    if (regioninfo == "United States")
                                    {
                                        PassInvList.SuggestedDiscountDate = DT.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        PassInvList.SuggestedDiscountDate = DT.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    PassInvList.SuggestedDiscountDate = node4.InnerText;
                                }
                            }
                            if (node4.Name.Equals(QBInvoicesList.Other.ToString()))
                            {
                                PassInvList.Other = node4.InnerText;
                            }
                            // LinkTxnID holds a single value, so when an invoice has several
                            // LinkedTxn elements, only the TxnID of the last one is kept.
                            if (node4.Name.Equals(QBInvoicesList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode node5 in node4.ChildNodes)
                                {

                                    if (node5.Name.Equals(QBInvoicesList.TxnID.ToString()))
                                    {
                                        PassInvList.LinkTxnID = node5.InnerText;
                                    }


                                }
                            }
                            // Each top-level line writes its values at slot i across the parallel
                            // arrays. For example, the first line fills slot 0 of TxnLineID,
                            // ItemFullName, Desc and the rest, and the second line fills slot 1.
                            if (node4.Name.Equals(QBInvoicesList.InvoiceLineRet.ToString()))
                            {
                                foreach (XmlNode node6 in node4.ChildNodes)
                                {

                                    if (node6.Name.Equals(QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        // Identifiers longer than 36 characters keep only their
                                        // first 36 characters. For example, a 40-character value
                                        // loses its last 4 characters, and only this shortened
                                        // branch is trimmed.
                                        if (node6.InnerText.Length > 36)
                                        {
                                            PassInvList.TxnLineID[i] = node6.InnerText.Remove(36, (node6.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            PassInvList.TxnLineID[i] = node6.InnerText;
                                        }
                                    }
                                    if (node6.Name.Equals(QBInvoicesList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode node7 in node6.ChildNodes)
                                        {
                                            if (node7.Name.Equals(QBInvoicesList.FullName.ToString()))
                                            {
                                                // Item names are cut to 159 characters in the same
                                                // way. The nested group lines further down apply no
                                                // such cap.
                                                if (node7.InnerText.Length > 159)
                                                {
                                                    PassInvList.ItemFullName[i] = node7.InnerText.Remove(159, (node7.InnerText.Length - 159)).Trim();
                                                }
                                                else
                                                {
                                                    PassInvList.ItemFullName[i] = node7.InnerText;
                                                }
                                            }
                                        }
                                    }
                                    if (node6.Name.Equals(QBInvoicesList.Desc.ToString()))
                                    {
                                        PassInvList.Desc[i] = node6.InnerText;
                                    }
                                    if (node6.Name.Equals(QBInvoicesList.Quantity.ToString()))
                                    {
                                        // Here, unlike at the header amounts, a bad number is
                                        // swallowed. The slot is simply not written and the
                                        // invoice is still added.
                                        try
                                        {
                                            PassInvList.Quantity[i] = Convert.ToDecimal(node6.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    // The UnitOfMeasure element is stored in the UOM array at the
                                    // same slot as the line's other values.
                                    if (node6.Name.Equals(QBInvoicesList.UnitOfMeasure.ToString()))
                                    {
                                        PassInvList.UOM[i] = node6.InnerText;
                                    }
                                    if (node6.Name.Equals(QBInvoicesList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode node7 in node6.ChildNodes)
                                        {
                                            if (node7.Name.Equals(QBInvoicesList.FullName.ToString()))
                                            {
                                                PassInvList.OverrideUOMFullName[i] = node7.InnerText;
                                            }
                                        }
                                    }
                                    if (node6.Name.Equals(QBInvoicesList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            PassInvList.Rate[i] = Convert.ToDecimal(node6.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    if (node6.Name.Equals(QBInvoicesList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            PassInvList.Amount[i] = Convert.ToDecimal(node6.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    if (node6.Name.Equals(QBInvoicesList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode node7 in node6.ChildNodes)
                                        {
                                            if (node7.Name.Equals(QBInvoicesList.FullName.ToString()))
                                            {
                                                PassInvList.InventorySiteRefFullName[i] = node7.InnerText;
                                            }
                                        }
                                    }
                                    // Line service dates use the same reformatting as the header
                                    // dates, but the result goes into slot i.
                                    if (node6.Name.Equals(QBInvoicesList.ServiceDate.ToString()))
                                    {
                                        DateTime DT;
                                        try
                                        {
                                            DT = Convert.ToDateTime(node6.InnerText);

                                            if (regioninfo == "United States")
                                            {
                                                PassInvList.ServiceDate[i] = DT.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                PassInvList.ServiceDate[i] = DT.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            PassInvList.ServiceDate[i] = node6.InnerText;
                                        }
                                    }
                                    if (node6.Name.Equals(QBInvoicesList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode node7 in node6.ChildNodes)
                                        {
                                            if (node7.Name.Equals(QBInvoicesList.FullName.ToString()))
                                            {
                                                PassInvList.SalesTaxCodeFullName[i] = node7.InnerText;
                                            }
                                        }
                                    }
                                    if (node6.Name.Equals(QBInvoicesList.Other1.ToString()))
                                    {
                                        PassInvList.Other1[i] = node6.InnerText;
                                    }
                                    if (node6.Name.Equals(QBInvoicesList.Other2.ToString()))
                                    {
                                        PassInvList.Other2[i] = node6.InnerText;
                                    }
                                }
                                // i advances once per line even when some fields were missing,
                                // which keeps slot i pointing at the same line in every array.
                                i++;
                            }
                            // Group-level values go into the Group arrays at slot k; the group's
                            // nested lines use j instead.
                            if (node4.Name.Equals(QBInvoicesList.InvoiceLineGroupRet.ToString()))
                            {
                                // j carries on across the groups of this invoice, so the GroupLine
                                // arrays hold the lines of every group, each group's after those of
                                // the earlier ones.
                                foreach (XmlNode node6 in node4.ChildNodes)
                                {
                                    if (node6.Name.Equals(QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        if (node6.InnerText.Length > 36)
                                        {
                                            PassInvList.GroupTxnLineID[k] = node6.InnerText.Remove(36, (node6.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            PassInvList.GroupTxnLineID[k] = node6.InnerText;
                                        }
                                    }
                                    // The group item name is stored without the 159-character cut
                                    // that is applied to top-level item names.
                                    if (node6.Name.Equals(QBInvoicesList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode node7 in node6.ChildNodes)
                                        {
                                            if (node7.Name.Equals(QBInvoicesList.FullName.ToString()))
                                            {
                                                PassInvList.ItemGroupFullName[k] = node7.InnerText;
                                            }

                                        }
                                    }
                                    if (node6.Name.Equals(QBInvoicesList.Desc.ToString()))
                                    {
                                        PassInvList.GroupDesc[k] = node6.InnerText;
                                    }
                                    if (node6.Name.Equals(QBInvoicesList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            PassInvList.GroupQuantity[k] = Convert.ToDecimal(node6.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    if (node6.Name.Equals(QBInvoicesList.UnitOfMeasure.ToString()))
                                    {
                                        PassInvList.GroupUOM[k] = node6.InnerText;
                                    }
                                    // The print flag is kept as raw text per group, in the same
                                    // way as the header flags.
                                    if (node6.Name.Equals(QBInvoicesList.IsPrintItemsInGroup.ToString()))
                                    {
                                        PassInvList.IsPrintItemsInGroup[k] = node6.InnerText;
                                    }
                                    // A line nested in a group fills the GroupLine arrays at slot
                                    // j and not the top-level arrays, so it is not counted in i.
                                    if (node6.Name.Equals(QBInvoicesList.InvoiceLineRet.ToString()))
                                    {
                                        foreach (XmlNode node7 in node6.ChildNodes)
                                        {

                                            // The 36-character cut for identifiers applies here as
                                            // well, matching the top-level and group identifiers.
                                            if (node7.Name.Equals(QBInvoicesList.TxnLineID.ToString()))
                                            {
                                                if (node7.InnerText.Length > 36)
                                                {
                                                    PassInvList.GroupLineTxnLineID[j] = node7.InnerText.Remove(36, (node7.InnerText.Length - 36)).Trim();
                                                }
                                                else
                                                {
                                                    PassInvList.GroupLineTxnLineID[j] = node7.InnerText;
                                                }
                                            }
                                            if (node7.Name.Equals(QBInvoicesList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode node8 in node7.ChildNodes)
                                                {
                                                    if (node8.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                    {
                                                        PassInvList.GroupLineItemFullName[j] = node8.InnerText;
                                                    }
                                                }
                                            }

                                            if (node7.Name.Equals(QBInvoicesList.Desc.ToString()))
                                            {
                                                PassInvList.GroupLineDesc[j] = node7.InnerText;
                                            }
                                            if (node7.Name.Equals(QBInvoicesList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    // As with top-level lines, a value that fails to
                                                    // parse leaves this slot unwritten, with no error.
                                                    PassInvList.GroupLineQuantity[j] = Convert.ToDecimal(node7.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            if (node7.Name.Equals(QBInvoicesList.UnitOfMeasure.ToString()))
                                            {
                                                PassInvList.GroupLineUOM[j] = node7.InnerText;
                                            }
                                            if (node7.Name.Equals(QBInvoicesList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode node8 in node7.ChildNodes)
                                                {
                                                    if (node8.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                    {
                                                        PassInvList.GroupLineOverrideUOM[j] = node8.InnerText;
                                                    }
                                                }
                                            }
                                            if (node7.Name.Equals(QBInvoicesList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    PassInvList.GroupLineRate[j] = Convert.ToDecimal(node7.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            if (node7.Name.Equals(QBInvoicesList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    PassInvList.GroupLineAmount[j] = Convert.ToDecimal(node7.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            if (node7.Name.Equals(QBInvoicesList.ServiceDate.ToString()))
                                            {
                                                DateTime DT;
                                                try
                                                {
                                                    // Nested service dates follow the same region-based
                                                    // layout and the same raw-text fallback as the other
                                                    // dates.
                                                    DT = Convert.ToDateTime(node7.InnerText);

                                                    if (regioninfo == "United States")
                                                    {
                                                        PassInvList.GroupLineServiceDate[j] = DT.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        PassInvList.GroupLineServiceDate[j] = DT.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    PassInvList.GroupLineServiceDate[j] = node7.InnerText;
                                                }
                                            }
                                            if (node7.Name.Equals(QBInvoicesList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode node8 in node7.ChildNodes)
                                                {
                                                    if (node8.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                    {
                                                        PassInvList.GroupLineSalesTaxCodeFullName[j] = node8.InnerText;
                                                    }
                                                }
                                            }
                                            // These write the GroupLine Other1 and Other2 arrays
                                            // at j, like the nested line's other fields.
                                            if (node7.Name.Equals(QBInvoicesList.Other1.ToString()))
                                            {
                                                PassInvList.GroupLineOther1[j] = node7.InnerText;
                                            }
                                            if (node7.Name.Equals(QBInvoicesList.Other2.ToString()))
                                            {
                                                PassInvList.GroupLineOther2[j] = node7.InnerText;
                                            }
                                        }
                                        // Records which group owns nested line j. For example, a
                                        // first group with two lines and a second with one give
                                        // the entries 0, 0 and 1 for j = 0, 1 and 2.
                                        PassInvList.GroupLineGroupIndex[j] = k;
                                        j++;
                                    }

                                }
                                // k advances once per group after its nested lines are read. That
                                // is why GroupLineGroupIndex above can use the current k for every
                                // line of this group.
                                k++;
                            }
                        }
                        // The record is added only after all of its children are read, so a header
                        // amount that throws leaves this invoice out of the collection.
                        this.Add(PassInvList);
                    }
                    else
                    {
                        // The caller must handle null here. XmlFileData has already been set to
                        // the full reply, and invoices added before the cancel remain in the
                        // collection.
                        return null;
                    }
                }
                // Clears the parsed document's nodes once every invoice has been read. XmlFileData
                // still holds the reply text, and this step does not run on the cancel path.
                xmlOutput.RemoveAll();
                
            }
            // The same instance is returned whether or not any invoice was found, so an empty
            // reply leaves the collection as it was.
            return this;
        }
    }
}
