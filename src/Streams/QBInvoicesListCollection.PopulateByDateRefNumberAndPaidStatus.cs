/*
 * Fetches invoices from QuickBooks, filtered by date range, reference-number range and paid
 * status, and turns the returned XML into InvoicesList objects that are appended to this
 * collection. One call to QBCommonUtilities returns the whole response as a single string. The
 * method loads that string into an XmlDocument, walks every InvoiceRet element, and copies header
 * fields, bill and ship addresses, plain invoice lines and grouped lines into one InvoicesList per
 * invoice. Per-line and per-group values go into parallel indexed fields, and counters tie nested
 * group lines back to their group. The loop polls the importer form's background worker between
 * invoices, so a cancel request stops the parse before the next invoice is read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BriveVel;



namespace Streams
{
    public partial class QBInvoicesListCollection : System.Collections.ObjectModel.Collection<InvoicesList>
    {

        /// <summary>
        /// Returns this collection after appending one InvoicesList per InvoiceRet in the response.
        /// It returns null instead when the background worker reports a pending cancellation before
        /// an invoice is read. The range and status arguments are passed unchanged to the query
        /// helper, and this method does no filtering of its own. An empty response adds nothing and
        /// returns the collection as it was. Nothing here clears the collection first, so earlier
        /// contents stay. Invoices added before a cancellation also stay, even though null is
        /// returned.
        /// </summary>
        public System.Collections.ObjectModel.Collection<InvoicesList> PopulateInvoicesList(String QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum, string PaidStatus)
        {

            String strInvoice = String.Empty;
            // The query name "InvoiceQueryRq" and every filter travel in this one call. The result
            // is the raw response text, and the code below treats String.Empty as nothing to
            // parse.
            strInvoice = QBCommonUtilities.GetListFromQuickBookPaidStatus("InvoiceQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum, PaidStatus);



            // Reassigned to a new object for each InvoiceRet and handed to Add at the end of that
            // same iteration, so no field values carry over from one invoice to the next.
            InvoicesList InvoiceLst;


            // The form is looked up by the name "TransactionImporter" among the open forms, so it
            // must be open when this runs. If it is not open, CurrentForm is null and reading its
            // worker on the next line throws a NullReferenceException.
            TransactionImporter.TransactionImporter CurrentForm = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // Only CancellationPending is read from this worker. This method reports no progress
            // through it.
            System.ComponentModel.BackgroundWorker UIUpdater = CurrentForm.backgroundWorkerQBItemLoader;
     

            // Holds the parsed response only for the duration of this call. It is emptied again
            // after all invoices have been read.
            System.Xml.XmlDocument InvoicexmlDoc = new System.Xml.XmlDocument();
            // With no resolver set, loading the response does not fetch external resources such as
            // DTDs that the XML might reference.
            InvoicexmlDoc.XmlResolver = null;
            String CurrentCountry = String.Empty;
            // Read once per call, so every date in one response uses the same format.
            // RegionInfo.CurrentRegion follows the machine's current region settings. Its
            // EnglishName is compared below with the literal "United States".
            CurrentCountry = System.Globalization.RegionInfo.CurrentRegion.EnglishName;

            // An empty response skips parsing entirely, and XmlFileData keeps whatever it held
            // before. Control then falls straight through to the final return.
            if (strInvoice != string.Empty)
            {
            // Text that is not well-formed XML makes LoadXml throw an XmlException. It is not
            // caught here, so the method exits without adding any invoice.
            InvoicexmlDoc.LoadXml(strInvoice);


            // GetElementsByTagName finds InvoiceRet elements at any depth, in document order.
            // Invoices are therefore added in the order the response lists them.
            System.Xml.XmlNodeList InvoicexmlNodeLst1 = InvoicexmlDoc.GetElementsByTagName(BriveVel.QBInvoicesList.InvoiceRet.ToString());

            // Keeps the raw response text on the collection before any invoice is parsed, so it is
            // still set if the parse later stops on cancellation.
            XmlFileData = strInvoice;
            // Each pass yields at most one InvoicesList. With zero InvoiceRet elements the loop
            // does nothing and the collection is returned unchanged.
            foreach (System.Xml.XmlNode node in InvoicexmlNodeLst1)
            {
                // Checked once before each invoice and never inside the line loops. An invoice
                // that has started is therefore always finished and added before a cancellation is
                // noticed.
                if (!UIUpdater.CancellationPending)
                {

                    // `i`, `k` and `j` are declared inside the invoice loop, so each invoice's
                    // line, group and group-line arrays are filled from index 0.
                    int i = 0;
                    int k = 0;
                    int j = 0;

                    // A fresh object per invoice. Fields for elements absent from this InvoiceRet
                    // keep whatever InvoicesList starts them with.
                    InvoiceLst = new InvoicesList();

                    // Each child is tested against every known element name in turn, with no
                    // else-if chain. Unrecognised children are skipped. When a single-valued
                    // element appears more than once, the last occurrence wins.
                    foreach (System.Xml.XmlNode SubNode in node.ChildNodes)
                    {
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                            InvoiceLst.TxnID = SubNode.InnerText;
                        // Unlike the other header tests, this one uses EndsWith. Any child whose
                        // name ends with the TxnNumber text is stored here, and with several such
                        // children the last one wins.
                        if (SubNode.Name.EndsWith(BriveVel.QBInvoicesList.TxnNumber.ToString()))
                            InvoiceLst.TxnNumber = SubNode.InnerText;

                        // References are read one level deeper. From CustomerRef both the ListID
                        // and FullName children are kept, while the other references below keep
                        // only FullName.
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.CustomerRef.ToString()))
                        {
                            foreach (System.Xml.XmlNode ChildNode in SubNode.ChildNodes)
                            {
                                if (ChildNode.Name.Equals(BriveVel.QBInvoicesList.ListID.ToString()))
                                    InvoiceLst.CustomerListID = ChildNode.InnerText;
                                if (ChildNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    InvoiceLst.CustomerFullName = ChildNode.InnerText;
                            }
                        }
                        // For ClassRef, and for every reference handled the same way further down,
                        // a ListID child is ignored and only FullName is stored.
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.ClassRef.ToString()))
                        {
                            foreach (System.Xml.XmlNode ClassRefNode in SubNode.ChildNodes)
                            {
                                if (ClassRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    InvoiceLst.ClassFullName = ClassRefNode.InnerText;
                            }
                        }
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.ARAccountRef.ToString()))
                        {
                            foreach (System.Xml.XmlNode AccountRefNode in SubNode.ChildNodes)
                            {
                                if (AccountRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    InvoiceLst.ARAccountFullName = AccountRefNode.InnerText;
                            }
                        }
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.TemplateRef.ToString()))
                        {
                            foreach (System.Xml.XmlNode TemplateRefNode in SubNode.ChildNodes)
                            {
                                if (TemplateRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    InvoiceLst.TemplateFullName = TemplateRefNode.InnerText;
                            }
                        }
                        // Every date element in this method follows the same steps: parse the
                        // text, re-format it by region, or keep the raw text when parsing fails.
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.TxnDate.ToString()))
                        {
                            try
                            {
                                // Convert.ToDateTime parses using the current culture. Text it
                                // cannot read throws, and the catch below stores the element text
                                // unchanged.
                                DateTime TDate = Convert.ToDateTime(SubNode.InnerText);
                                // Month-first format is used only when the region's English name is
                                // exactly "United States". Every other value, including an empty
                                // one, gets day-first. For example, the fifth of March is written
                                // as 03/05/yyyy in the first case and 05/03/yyyy in the second.
                                if (CurrentCountry == "United States")
                                {
                                    InvoiceLst.TxnDate = TDate.ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    InvoiceLst.TxnDate = TDate.ToString("dd/MM/yyyy");
                                }
                            }
                            catch
                            {
                                // Because of this fallback, TxnDate can hold either a re-formatted
                                // date or the response's own date string, and code reading it must
                                // accept both.
                                InvoiceLst.TxnDate = SubNode.InnerText;
                            }
                        }
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.RefNumber.ToString()))
                            InvoiceLst.RefNumber = SubNode.InnerText;

                        // Only Addr1, Addr2, City, State, PostalCode and Country are copied from
                        // the bill address. Any other address children are skipped.
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.BillAddress.ToString()))
                        {
                            foreach (System.Xml.XmlNode BillAddressNode in SubNode.ChildNodes)
                            {
                                if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
                                    InvoiceLst.Addr1 = BillAddressNode.InnerText;
                                if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
                                    InvoiceLst.Addr2 = BillAddressNode.InnerText;
                                if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
                                    InvoiceLst.City = BillAddressNode.InnerText;
                                if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
                                    InvoiceLst.State = BillAddressNode.InnerText;
                                if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
                                    InvoiceLst.PostalCode = BillAddressNode.InnerText;
                                if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
                                    InvoiceLst.Country = BillAddressNode.InnerText;
                            }
                        }
                        // Reads the same six children as the bill address and writes them to the
                        // Ship-prefixed fields.
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.ShipAddress.ToString()))
                        {
                            foreach (System.Xml.XmlNode ShipAddressNode in SubNode.ChildNodes)
                            {
                                if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
                                    InvoiceLst.shipAddr1 = ShipAddressNode.InnerText;
                                if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
                                    InvoiceLst.ShipAddr2 = ShipAddressNode.InnerText;
                                if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
                                    InvoiceLst.ShipCity = ShipAddressNode.InnerText;
                                if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
                                    InvoiceLst.ShipState = ShipAddressNode.InnerText;
                                if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
                                    InvoiceLst.ShipPostalCode = ShipAddressNode.InnerText;
                                if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
                                    InvoiceLst.ShipCountry = ShipAddressNode.InnerText;
                            }
                        }
                        // Flags such as IsPending, IsFinanceCharge, IsPaid and the print and email
                        // flags are stored as the raw element text, not converted to bool.
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.IsPending.ToString()))
                            InvoiceLst.ISPending = SubNode.InnerText;
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.IsFinanceCharge.ToString()))
                            InvoiceLst.IsFinanceCharge = SubNode.InnerText;
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.PONumber.ToString()))
                            InvoiceLst.PONumber = SubNode.InnerText;
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.TermsRef.ToString()))
                        {
                            foreach (System.Xml.XmlNode TermsRefNode in SubNode.ChildNodes)
                            {
                                if (TermsRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    InvoiceLst.TermsFullName = TermsRefNode.InnerText;
                            }
                        }
                        // Follows the same parse-or-keep-raw rule and region-dependent format as
                        // TxnDate.
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.DueDate.ToString()))
                        {
                            try
                            {
                                DateTime DDate = Convert.ToDateTime(SubNode.InnerText);
                                if (CurrentCountry == "United States")
                                {
                                    InvoiceLst.DueDate = DDate.ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    InvoiceLst.DueDate = DDate.ToString("dd/MM/yyyy");
                                }
                            }
                            catch
                            {
                                InvoiceLst.DueDate = SubNode.InnerText;
                            }
                        }
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.SalesRepRef.ToString()))
                        {
                            foreach (System.Xml.XmlNode SalesRepRefNode in SubNode.ChildNodes)
                            {
                                if (SalesRepRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    InvoiceLst.SalesRepFullName = SalesRepRefNode.InnerText;
                            }
                        }
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.FOB.ToString()))
                            InvoiceLst.FOB = SubNode.InnerText;
                        // ShipDate follows the same date rule as TxnDate.
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.ShipDate.ToString()))
                        {
                            try
                            {
                                DateTime ShDate = Convert.ToDateTime(SubNode.InnerText);
                                if (CurrentCountry == "United States")
                                {
                                    InvoiceLst.ShipDate = ShDate.ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    InvoiceLst.ShipDate = ShDate.ToString("dd/MM/yyyy");
                                }
                            }
                            catch
                            {
                                InvoiceLst.ShipDate = SubNode.InnerText;
                            }
                        }
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.ShipMethodRef.ToString()))
                        {
                            foreach (System.Xml.XmlNode ShipMethodRefNode in SubNode.ChildNodes)
                            {
                                if (ShipMethodRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    InvoiceLst.ShipMethodFullName = ShipMethodRefNode.InnerText;
                            }
                        }
                        // The memo is stored as the element's full inner text, with no length
                        // limit applied.
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.Memo.ToString()))
                            InvoiceLst.Memo = SubNode.InnerText;
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.ItemSalesTaxRef.ToString()))
                        {
                            foreach (System.Xml.XmlNode ItemSalesTaxRefNode in SubNode.ChildNodes)
                            {
                                if (ItemSalesTaxRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    InvoiceLst.ItemSalesTaxFullName = ItemSalesTaxRefNode.InnerText;
                            }
                        }
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxPercentage.ToString()))
                            InvoiceLst.SalesTaxPercentage = SubNode.InnerText;
                        // Header amounts are parsed with the invariant culture, so a decimal point
                        // is expected whatever the machine's locale; for example "1234.50" becomes
                        // 1234.50m. These conversions have no try/catch. Text that does not parse
                        // throws out of the method, the current invoice is not added, and invoices
                        // added earlier remain.
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.AppliedAmount.ToString()))
                            InvoiceLst.AppliedAmount = Convert.ToDecimal(SubNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.BalanceRemaining.ToString()))
                            InvoiceLst.BalanceRemaining = Convert.ToDecimal(SubNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.CurrencyRef.ToString()))
                        {
                            foreach (System.Xml.XmlNode CurrencyRefNode in SubNode.ChildNodes)
                            {
                                if (CurrencyRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    InvoiceLst.CurrencyFullName = CurrencyRefNode.InnerText;
                            }
                        }
                        // ExchangeRate, and BalanceRemainingInHomeCurrency just below, use the
                        // same unguarded invariant-culture conversion as the other header amounts.
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.ExchangeRate.ToString()))
                            InvoiceLst.ExchangeRate = Convert.ToDecimal(SubNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.BalanceRemainingInHomeCurrency.ToString()))
                            InvoiceLst.BalanceRemainingInHomeCurrency = Convert.ToDecimal(SubNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        // Stored as text, so the paid state is kept exactly as the response spells
                        // it.
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.IsPaid.ToString()))
                            InvoiceLst.IsPaid = SubNode.InnerText;
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.CustomerMsgRef.ToString()))
                        {
                            foreach (System.Xml.XmlNode CustomerRefNode in SubNode.ChildNodes)
                            {
                                if (CustomerRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    InvoiceLst.CustomerMsgFullName = CustomerRefNode.InnerText;
                            }
                        }
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.IsToBePrinted.ToString()))
                            InvoiceLst.IsToBePrinted = SubNode.InnerText;
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.IsToBeEmailed.ToString()))
                            InvoiceLst.IsToBeEmailed = SubNode.InnerText;
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.IsTaxIncluded.ToString()))
                            InvoiceLst.IsTaxIncluded = SubNode.InnerText;
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.CustomerSalesTaxCodeRef.ToString()))
                        {
                            foreach (System.Xml.XmlNode CustomerSalesTaxCodeRefNode in SubNode.ChildNodes)
                            {
                                if (CustomerSalesTaxCodeRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    InvoiceLst.CustomerSalesTaxCodeFullName = CustomerSalesTaxCodeRefNode.InnerText;
                            }
                        }
                        // Uses the same unguarded invariant-culture conversion as the other header
                        // amounts.
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountAmount.ToString()))
                            InvoiceLst.SuggestedDiscountAmount = Convert.ToDecimal(SubNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        // Follows the same parse-or-keep-raw date rule as the other header dates.
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountDate.ToString()))
                        {
                            try
                            {
                                DateTime SDate = Convert.ToDateTime(SubNode.InnerText);
                                if (CurrentCountry == "United States")
                                {
                                    InvoiceLst.SuggestedDiscountDate = SDate.ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    InvoiceLst.SuggestedDiscountDate = SDate.ToString("dd/MM/yyyy");
                                }
                            }
                            catch
                            {
                                InvoiceLst.SuggestedDiscountDate = SubNode.InnerText;
                            }
                        }
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.Other.ToString()))
                            InvoiceLst.Other = SubNode.InnerText;
                        // Only the TxnID child of a LinkedTxn element is kept. When an invoice has
                        // several LinkedTxn elements, each one overwrites LinkTxnID, so the last
                        // one stays.
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.LinkedTxn.ToString()))
                        {
                            foreach (System.Xml.XmlNode LinkedTxnNode in SubNode.ChildNodes)
                            {
                                if (LinkedTxnNode.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                                    InvoiceLst.LinkTxnID = LinkedTxnNode.InnerText;
                            }
                        }
                        // Each InvoiceLineRet fills slot i of the per-line fields, and i advances
                        // only after the whole element has been read, so every value from one line
                        // shares an index. For example, plain lines A and B are stored at indexes
                        // 0 and 1. A group element between them does not advance i.
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
                        {
                            foreach (System.Xml.XmlNode LineRetNode in SubNode.ChildNodes)
                            {
                                // An ID longer than 36 characters is cut to its first 36 and then
                                // trimmed; shorter IDs are stored as they are. For a 40-character
                                // ID, Remove(36, 4) drops the last four characters.
                                if (LineRetNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))

                                    if (LineRetNode.InnerText.Length > 36)
                                    {
                                        InvoiceLst.TxnLineID[i] = LineRetNode.InnerText.Remove(36, LineRetNode.InnerText.Length - 36).Trim();
                                    }
                                    else
                                    {
                                        InvoiceLst.TxnLineID[i] = LineRetNode.InnerText;
                                    }
                                if (LineRetNode.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                {
                                    foreach (System.Xml.XmlNode ItemRefNode in LineRetNode.ChildNodes)
                                    {
                                        if (ItemRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        {
                                            // Item names longer than 159 characters are cut to the
                                            // first 159 and trimmed. For example, a 170-character
                                            // name loses its last 11 characters.
                                            if (ItemRefNode.InnerText.Length > 159)
                                            {
                                                InvoiceLst.ItemFullName[i] = ItemRefNode.InnerText.Remove(159, ItemRefNode.InnerText.Length - 159).Trim();
                                            }
                                            else
                                            {
                                                InvoiceLst.ItemFullName[i] = ItemRefNode.InnerText;
                                            }
                                        }
                                    }
                                }
                                if (LineRetNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                    InvoiceLst.Desc[i] = LineRetNode.InnerText;
                                // Quantity, Rate and Amount on a line are guarded. Text that fails
                                // to parse is ignored and the slot keeps its earlier value,
                                // instead of stopping the whole call as a bad header amount does.
                                if (LineRetNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                    try
                                    {
                                        InvoiceLst.Quantity[i] = Convert.ToDecimal(LineRetNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    catch { }
                                if (LineRetNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                    InvoiceLst.UOM[i] = LineRetNode.InnerText;
                                // Only the FullName of the override unit-of-measure set is kept,
                                // in the same slot as the rest of the line.
                                if (LineRetNode.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                {
                                    foreach (System.Xml.XmlNode OverUOMRefNode in LineRetNode.ChildNodes)
                                    {
                                        if (OverUOMRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            InvoiceLst.OverrideUOMFullName[i] = OverUOMRefNode.InnerText;
                                    }
                                }
                                if (LineRetNode.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                    try
                                    {
                                        InvoiceLst.Rate[i] = Convert.ToDecimal(LineRetNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    catch { }
                                if (LineRetNode.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                    try
                                    {
                                        InvoiceLst.Amount[i] = Convert.ToDecimal(LineRetNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    catch { }
                                if (LineRetNode.Name.Equals(BriveVel.QBInvoicesList.InventorySiteRef.ToString()))
                                {
                                    foreach (System.Xml.XmlNode InventorySiteRefNode in LineRetNode.ChildNodes)
                                    {
                                        if (InventorySiteRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        {
                                            InvoiceLst.InventorySiteRefFullName[i] = InventorySiteRefNode.InnerText;
                                        }
                                    }

                                }
                                // Applies the same parse-or-keep-raw date rule as the header
                                // dates, to this line's slot only.
                                if (LineRetNode.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                {
                                    try
                                    {
                                        DateTime SerDate = Convert.ToDateTime(LineRetNode.InnerText);
                                        if (CurrentCountry == "United States")
                                        {
                                            InvoiceLst.ServiceDate[i] = SerDate.ToString("MM/dd/yyyy");
                                        }
                                        else
                                        {
                                            InvoiceLst.ServiceDate[i] = SerDate.ToString("dd/MM/yyyy");
                                        }
                                    }
                                    catch
                                    {
                                        InvoiceLst.ServiceDate[i] = LineRetNode.InnerText;
                                    }
                                }

                                // Only the tax code's FullName is stored for the line, at index i.
                                if (LineRetNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                {
                                    foreach (System.Xml.XmlNode SalesTaxCodeRefNode in LineRetNode.ChildNodes)
                                    {
                                        if (SalesTaxCodeRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            InvoiceLst.SalesTaxCodeFullName[i] = SalesTaxCodeRefNode.InnerText;
                                    }
                                }
                                if (LineRetNode.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
                                    InvoiceLst.Other1[i] = LineRetNode.InnerText;
                                if (LineRetNode.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
                                    InvoiceLst.Other2[i] = LineRetNode.InnerText;

                            }
                            // Advances even when a line had none of the recognised children. The
                            // slot number therefore always matches the line's position among the
                            // invoice's direct InvoiceLineRet children.
                            i++;
                        }

                        // A group element fills slot k of the group header fields from its own
                        // direct children. Each InvoiceLineRet nested inside it fills slot j of
                        // the group-line fields.
                        if (SubNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineGroupRet.ToString()))
                        {
                            // `j` carries on across the groups, so lines nested in a later group
                            // follow those of the earlier groups. `k` counts the groups themselves
                            // across the whole invoice. If the first group has two nested lines,
                            // the second group's first nested line therefore lands at
                            // GroupLineTxnLineID[2], while its header lands at GroupTxnLineID[1].
                            foreach (System.Xml.XmlNode LineRetNode in SubNode.ChildNodes)
                            {
                                // Group header IDs get the same 36-character cut and trim as plain
                                // line IDs.
                                if (LineRetNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                    if (LineRetNode.InnerText.Length > 36)
                                    {
                                        InvoiceLst.GroupTxnLineID[k] = LineRetNode.InnerText.Remove(36, LineRetNode.InnerText.Length - 36).Trim();
                                    }
                                    else
                                    {
                                        InvoiceLst.GroupTxnLineID[k] = LineRetNode.InnerText;
                                    }
                                // The group's item name is stored in full, with no length cut.
                                if (LineRetNode.Name.Equals(BriveVel.QBInvoicesList.ItemGroupRef.ToString()))
                                {
                                    foreach (System.Xml.XmlNode ItemGroupRefNode in LineRetNode.ChildNodes)
                                    {
                                        if (ItemGroupRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        {
                                            InvoiceLst.ItemGroupFullName[k] = ItemGroupRefNode.InnerText;
                                        }
                                    }

                                }
                                if (LineRetNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                    InvoiceLst.GroupDesc[k] = LineRetNode.InnerText;
                                // Uses the same guarded conversion as line quantities, so bad text
                                // leaves GroupQuantity[k] unchanged.
                                if (LineRetNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                    try
                                    {
                                        InvoiceLst.GroupQuantity[k] = Convert.ToDecimal(LineRetNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    catch { }
                                if (LineRetNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                    InvoiceLst.GroupUOM[k] = LineRetNode.InnerText;
                                // Kept as raw text, like the header flags.
                                if (LineRetNode.Name.Equals(BriveVel.QBInvoicesList.IsPrintItemsInGroup.ToString()))
                                    InvoiceLst.IsPrintItemsInGroup[k] = LineRetNode.InnerText;
                                // Nested lines reuse the element name InvoiceLineRet. They are
                                // read only here, because the plain-line branch looks only at
                                // direct children of the invoice.
                                if (LineRetNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
                                {
                                    foreach (System.Xml.XmlNode GroupLineRetNode in LineRetNode.ChildNodes)
                                    {
                                        if (GroupLineRetNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                            if (GroupLineRetNode.InnerText.Length > 36)
                                            {
                                                InvoiceLst.GroupLineTxnLineID[j] = GroupLineRetNode.InnerText.Remove(36, GroupLineRetNode.InnerText.Length - 36).Trim();
                                            }
                                            else
                                            {
                                                InvoiceLst.GroupLineTxnLineID[j] = GroupLineRetNode.InnerText;
                                            }
                                        // Unlike plain lines, the nested item name is stored in
                                        // full, without the 159-character cut.
                                        if (GroupLineRetNode.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                        {
                                            foreach (System.Xml.XmlNode GLineItemRefNode in GroupLineRetNode.ChildNodes)
                                            {
                                                if (GLineItemRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    InvoiceLst.GroupLineItemFullName[j] = GLineItemRefNode.InnerText;
                                            }
                                        }
                                        if (GroupLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                            InvoiceLst.GroupLineDesc[j] = GroupLineRetNode.InnerText;
                                        // Quantity, Rate and Amount on nested lines are guarded in
                                        // the same way as on plain lines.
                                        if (GroupLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                            try
                                            {
                                                InvoiceLst.GroupLineQuantity[j] = Convert.ToDecimal(GroupLineRetNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            catch { }
                                        if (GroupLineRetNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                            InvoiceLst.GroupLineUOM[j] = GroupLineRetNode.InnerText;
                                        if (GroupLineRetNode.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                        {
                                            foreach (System.Xml.XmlNode GOverUOMRefNode in GroupLineRetNode.ChildNodes)
                                            {
                                                if (GOverUOMRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    InvoiceLst.GroupLineOverrideUOM[j] = GOverUOMRefNode.InnerText;
                                            }
                                        }
                                        if (GroupLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                            try
                                            {
                                                InvoiceLst.GroupLineRate[j] = Convert.ToDecimal(GroupLineRetNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            catch { }
                                        if (GroupLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                            try
                                            {
                                                InvoiceLst.GroupLineAmount[j] = Convert.ToDecimal(GroupLineRetNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            catch { }
                                        // Applies the same parse-or-keep-raw date rule, to slot j.
                                        if (GroupLineRetNode.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                        {
                                            try
                                            {
                                                DateTime GSerDate = Convert.ToDateTime(GroupLineRetNode.InnerText);
                                                if (CurrentCountry == "United States")
                                                {
                                                    InvoiceLst.GroupLineServiceDate[j] = GSerDate.ToString("MM/dd/yyyy");
                                                }
                                                else
                                                {
                                                    InvoiceLst.GroupLineServiceDate[j] = GSerDate.ToString("dd/MM/yyyy");
                                                }
                                            }
                                            catch
                                            {
                                                InvoiceLst.GroupLineServiceDate[j] = GroupLineRetNode.InnerText;
                                            }
                                        }
                                        // Only the tax code's FullName is stored, in the nested
                                        // line's slot j.
                                        if (GroupLineRetNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                        {
                                            foreach (System.Xml.XmlNode GLineTaxCodeNode in GroupLineRetNode.ChildNodes)
                                            {
                                                if (GLineTaxCodeNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    InvoiceLst.GroupLineSalesTaxCodeFullName[j] = GLineTaxCodeNode.InnerText;
                                            }
                                        }
                                        if (GroupLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
                                            InvoiceLst.GroupLineOther1[j] = GroupLineRetNode.InnerText;
                                        if (GroupLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
                                            InvoiceLst.GroupLineOther2[j] = GroupLineRetNode.InnerText;
                                    }
                                    // Records which group this nested line belongs to, so callers
                                    // can match lines with their group headers. With two lines in
                                    // the first group and one in the second, GroupLineGroupIndex
                                    // holds 0, 0 and 1 at j = 0, 1 and 2.
                                    InvoiceLst.GroupLineGroupIndex[j] = k;
                                    // Advances once per nested line, after its group index is
                                    // recorded, and is never reset between groups of the same
                                    // invoice.
                                    j++;
                                }
                            }

                            // Advances only after the whole group, nested lines included, has been
                            // read. Every nested line of one group therefore sees the same k.
                            k++;
                        }
                    }
                    // Reached only after every child of the invoice has been read, so each added
                    // object holds everything its XML supplied.
                    Add(InvoiceLst);
                    }
                    else
                    {
                        // Returning here skips the RemoveAll call below and keeps every invoice
                        // already added. The caller receives null while the collection and
                        // XmlFileData still hold the partial result.
                        return null; 
                    }

                   
                }
                // Empties the loaded document once every invoice has been processed. It runs only
                // when the loop completes without a cancellation.
                InvoicexmlDoc.RemoveAll();
            }
            // Returns this same instance, so the caller can use either the return value or the
            // collection the method was called on.
            return this;
        }

    }
}
