/*
 * Fetches invoice XML by passing an invoice query request name, the file name, a From/To
 * reference-number pair and a paid-status value to a shared helper, then turns each invoice
 * element of the reply into one InvoicesList appended to this collection. Header values are copied
 * as text, some are parsed as invariant-culture decimals, and dates are rewritten month-first or
 * day-first depending on the machine's region. Plain invoice lines fill parallel arrays through a
 * per-invoice line counter. Grouped lines fill separate group arrays, and each nested line records
 * the index of its group. Before each invoice the loop checks a background worker on the open
 * importer form for cancellation.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using TransactionImporter;
using EDI.Constant;
using Streams;
using System.Collections.ObjectModel;
using System.Globalization;
using System.ComponentModel;
using QBInvoicesList = BriveVel.QBInvoicesList;

namespace Streams
{
    public partial class QBInvoicesListCollection : Collection<InvoicesList>
    {

        /// <summary>
        /// Returns this same collection once every invoice is parsed, or null if cancellation is
        /// seen before an invoice starts. Nothing here clears the collection, so items added by
        /// earlier calls stay, and so do invoices added before a cancellation.
        /// </summary>
        public Collection<InvoicesList> PopulateInvoicesList(String QBFileName, string FromRefnum, string ToRefnum, string PaidStatus)
        {
            String FullXmlContent = string.Empty;
            // All four arguments go to the helper unchanged. This method reads only the string
            // that comes back, and an empty string means no invoices are parsed.
            FullXmlContent = QBCommonUtilities.GetListFromQuickBookRefPaid(QBXmlMsgsRs.InvoiceQueryRq.ToString(), QBFileName, FromRefnum, ToRefnum, PaidStatus);
            InvoicesList objInvoicesList;
            // A form named "TransactionImporter" must be open. If there is none, the indexer
            // yields null and the next line throws when it reads the worker from it.
            TransactionImporter.TransactionImporter frm = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // Only the worker's CancellationPending flag is read. No progress is reported from
            // here.
            BackgroundWorker worker = frm.backgroundWorkerQBItemLoader;
            XmlDocument objXmlDocument = new XmlDocument();

            string Country = string.Empty;

            // The date format below is picked by comparing this English name with the exact text
            // "United States". Any other name gets day-first dates.
            Country = RegionInfo.CurrentRegion.EnglishName;

            // An empty reply skips parsing and XmlFileData is left untouched, so the method
            // returns the collection as it was.
            if (FullXmlContent != String.Empty)
            {
                // LoadXml throws on malformed text, and nothing here catches that, so the
                // exception leaves the method before any invoice is added.
                objXmlDocument.LoadXml(FullXmlContent);
                // The raw reply is stored before parsing, so XmlFileData holds it even if parsing
                // later throws or is cancelled.
                XmlFileData = FullXmlContent;
                // GetElementsByTagName finds matching elements at any depth, in document order, so
                // each invoice element becomes one entry in the order the reply lists them.
                XmlNodeList nodelist = objXmlDocument.GetElementsByTagName(QBInvoicesList.InvoiceRet.ToString());

                foreach (XmlNode node in nodelist)
                {
                    // Cancellation is checked only between invoices. An invoice already being
                    // parsed is always finished and added before the next check.
                    if (!worker.CancellationPending)
                    {

                        // The three counters restart at zero for each invoice. QtyIndex counts
                        // plain lines, GrpIndex counts line groups, and LineIndex counts lines
                        // nested in groups across all groups of the invoice.
                        int QtyIndex = 0;
                        int GrpIndex = 0;
                        int LineIndex = 0;

                        // A fresh object per invoice, so values from one invoice never carry over
                        // to the next.
                        objInvoicesList = new InvoicesList();

                        // Each child is tested against every known name in turn, with no else
                        // between the tests. A child matching none of them is ignored, and when a
                        // name repeats, the later element overwrites the earlier value.
                        foreach (XmlNode childnode in node.ChildNodes)
                        {
                            if (childnode.Name.Equals(QBInvoicesList.TxnID.ToString()))
                            { objInvoicesList.TxnID = childnode.InnerText; }

                            // Unlike its neighbours this test uses EndsWith, so any child whose
                            // name ends with the TxnNumber text also fills this field.
                            if (childnode.Name.EndsWith(QBInvoicesList.TxnNumber.ToString()))
                            { objInvoicesList.TxnNumber = childnode.InnerText; }
                           
                            // Reference elements are read through their children. For the
                            // customer, both the ListID and the FullName are kept, while the other
                            // references below keep only FullName.
                            if (childnode.Name.Equals(QBInvoicesList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode subnode in childnode.ChildNodes)
                                {
                                    if (subnode.Name.Equals(QBInvoicesList.ListID.ToString()))
                                    { objInvoicesList.CustomerListID = subnode.InnerText; }

                                    if (subnode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    { objInvoicesList.CustomerFullName = subnode.InnerText; }
                                }
                            }

                            if (childnode.Name.Equals(QBInvoicesList.ClassRef.ToString()))
                            {

                                foreach (XmlNode subnode in childnode.ChildNodes)
                                {
                                    if (subnode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    { objInvoicesList.ClassFullName = subnode.InnerText; }
                                }
                            }

                            if (childnode.Name.Equals(QBInvoicesList.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode subnode in childnode.ChildNodes)
                                {
                                    if (subnode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    { objInvoicesList.ARAccountFullName = subnode.InnerText; }
                                }
                            }

                            if (childnode.Name.Equals(QBInvoicesList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode subnode in childnode.ChildNodes)
                                {
                                    if (subnode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    { objInvoicesList.TemplateFullName = subnode.InnerText; }
                                }
                            }

                            // Convert.ToDateTime parses with the current culture. If it fails, the
                            // raw element text is stored unchanged, so the field can hold either
                            // the reformatted form or the original text.
                            if (childnode.Name.Equals(QBInvoicesList.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime dt = Convert.ToDateTime(childnode.InnerText);
                                    // For a value in month 5, day 7, the US branch writes 05/07
                                    // followed by the year and the other branch writes 07/05, so
                                    // the same stored string means different dates depending on
                                    // the machine that produced it.
                                    if (Country == "United States")
                                        objInvoicesList.TxnDate = dt.ToString("MM/dd/yyyy");
                                    else
                                        objInvoicesList.TxnDate = dt.ToString("dd/MM/yyyy");
                                }
                                catch { objInvoicesList.TxnDate = childnode.InnerText; ; }                                
                            }

                            if (childnode.Name.Equals(QBInvoicesList.RefNumber.ToString()))
                            { objInvoicesList.RefNumber = childnode.InnerText; }

                            // Billing address parts go to the unprefixed address fields. The
                            // shipping block below reads the same child names into the
                            // Ship-prefixed fields.
                            if (childnode.Name.Equals(QBInvoicesList.BillAddress.ToString()))
                            {
                                foreach (XmlNode subnode in childnode.ChildNodes)
                                {
                                    if (subnode.Name.Equals(QBInvoicesList.Addr1.ToString()))
                                    { objInvoicesList.Addr1 = subnode.InnerText; }

                                    if (subnode.Name.Equals(QBInvoicesList.Addr2.ToString()))
                                    { objInvoicesList.Addr2 = subnode.InnerText; }

                                    if (subnode.Name.Equals(QBInvoicesList.City.ToString()))
                                    { objInvoicesList.City = subnode.InnerText; }

                                    if (subnode.Name.Equals(QBInvoicesList.State.ToString()))
                                    { objInvoicesList.State = subnode.InnerText; }

                                    if (subnode.Name.Equals(QBInvoicesList.PostalCode.ToString()))
                                    { objInvoicesList.PostalCode = subnode.InnerText; }

                                    if (subnode.Name.Equals(QBInvoicesList.Country.ToString()))
                                    { objInvoicesList.Country = subnode.InnerText; }                                    

                                }

                                
                            }

                            if (childnode.Name.Equals(QBInvoicesList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode subnode in childnode.ChildNodes)
                                {
                                    if (subnode.Name.Equals(QBInvoicesList.Addr1.ToString()))
                                    { objInvoicesList.shipAddr1 = subnode.InnerText; }

                                    if (subnode.Name.Equals(QBInvoicesList.Addr2.ToString()))
                                    { objInvoicesList.ShipAddr2 = subnode.InnerText; }

                                    if (subnode.Name.Equals(QBInvoicesList.City.ToString()))
                                    { objInvoicesList.ShipCity = subnode.InnerText; }

                                    if (subnode.Name.Equals(QBInvoicesList.State.ToString()))
                                    { objInvoicesList.ShipState = subnode.InnerText; }

                                    if (subnode.Name.Equals(QBInvoicesList.PostalCode.ToString()))
                                    { objInvoicesList.ShipPostalCode = subnode.InnerText; }

                                    if (subnode.Name.Equals(QBInvoicesList.Country.ToString()))
                                    { objInvoicesList.ShipCountry = subnode.InnerText; }
                                }


                            }

                            if (childnode.Name.Equals(QBInvoicesList.IsPending.ToString()))
                            { objInvoicesList.ISPending = childnode.InnerText; }

                            if (childnode.Name.Equals(QBInvoicesList.IsFinanceCharge.ToString()))
                            { objInvoicesList.IsFinanceCharge = childnode.InnerText; }

                            if (childnode.Name.Equals(QBInvoicesList.PONumber.ToString()))
                            { objInvoicesList.PONumber = childnode.InnerText; }

                            if (childnode.Name.Equals(QBInvoicesList.TermsRef.ToString()))
                            {
                                foreach (XmlNode subnode in childnode.ChildNodes)
                                {
                                    if (subnode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    { objInvoicesList.TermsFullName = subnode.InnerText; }
                                }
                            }

                            // Same parse-and-reformat rule as the transaction date, with the raw
                            // text kept when parsing fails.
                            if (childnode.Name.Equals(QBInvoicesList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime dt = Convert.ToDateTime(childnode.InnerText);
                                    if (Country == "United States")
                                        objInvoicesList.DueDate = dt.ToString("MM/dd/yyyy");
                                    else
                                        objInvoicesList.DueDate = dt.ToString("dd/MM/yyyy");
                                }
                                catch { objInvoicesList.DueDate = childnode.InnerText; }

                            }

                            if (childnode.Name.Equals(QBInvoicesList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode subnode in childnode.ChildNodes)
                                {
                                    if (subnode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    { objInvoicesList.SalesRepFullName = subnode.InnerText; }
                                }
                            }

                            if (childnode.Name.Equals(QBInvoicesList.FOB.ToString()))
                            { objInvoicesList.FOB = childnode.InnerText; }

                            // The ship date follows the same pattern and region rule.
                            if (childnode.Name.Equals(QBInvoicesList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime dt = Convert.ToDateTime(childnode.InnerText);
                                    if (Country == "United States")
                                        objInvoicesList.ShipDate = dt.ToString("MM/dd/yyyy");
                                    else
                                        objInvoicesList.ShipDate = dt.ToString("dd/MM/yyyy");
                                }
                                catch { objInvoicesList.ShipDate = childnode.InnerText; }
                            }

                            if (childnode.Name.Equals(QBInvoicesList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode subnode in childnode.ChildNodes)
                                {
                                    if (subnode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    { objInvoicesList.ShipMethodFullName = subnode.InnerText; }
                                }
                            }

                            if (childnode.Name.Equals(QBInvoicesList.Memo.ToString()))
                            { objInvoicesList.Memo = childnode.InnerText; }

                            if (childnode.Name.Equals(QBInvoicesList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode subnode in childnode.ChildNodes)
                                {
                                    if (subnode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    { objInvoicesList.ItemSalesTaxFullName = subnode.InnerText; }
                                }
                            }

                            if (childnode.Name.Equals(QBInvoicesList.SalesTaxPercentage.ToString()))
                            { objInvoicesList.SalesTaxPercentage = childnode.InnerText; }

                            // Header amounts are parsed with the invariant culture, so a dot is
                            // the decimal separator whatever the machine's locale. There is no try
                            // around these, so a non-numeric value throws out of the whole method,
                            // unlike the line amounts below, which are wrapped.
                            if (childnode.Name.Equals(QBInvoicesList.AppliedAmount.ToString()))
                            { objInvoicesList.AppliedAmount = Convert.ToDecimal(childnode.InnerText, CultureInfo.InvariantCulture); }

                            // The balance remaining is parsed the same way and fails the same way
                            // on bad input.
                            if (childnode.Name.Equals(QBInvoicesList.BalanceRemaining.ToString()))
                            { objInvoicesList.BalanceRemaining = Convert.ToDecimal(childnode.InnerText, CultureInfo.InvariantCulture); ; }

                            if (childnode.Name.Equals(QBInvoicesList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode subnode in childnode.ChildNodes)
                                {
                                    if (subnode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    { objInvoicesList.CurrencyFullName = subnode.InnerText; }
                                }
                            }

                            // The exchange rate is parsed the same way, without a try, like the
                            // other header decimals.
                            if (childnode.Name.Equals(QBInvoicesList.ExchangeRate.ToString()))
                            { objInvoicesList.ExchangeRate = Convert.ToDecimal(childnode.InnerText, CultureInfo.InvariantCulture); }

                            // The home-currency balance is also parsed with the invariant culture
                            // and no try.
                            if (childnode.Name.Equals(QBInvoicesList.BalanceRemainingInHomeCurrency.ToString()))
                            { objInvoicesList.BalanceRemainingInHomeCurrency = Convert.ToDecimal(childnode.InnerText, CultureInfo.InvariantCulture); }

                            // IsPaid is stored as text exactly as received, with no conversion to
                            // a boolean.
                            if (childnode.Name.Equals(QBInvoicesList.IsPaid.ToString()))
                            { objInvoicesList.IsPaid = childnode.InnerText; }
                            
                            if (childnode.Name.Equals(QBInvoicesList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode subnode in childnode.ChildNodes)
                                {
                                    if (subnode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    { objInvoicesList.CustomerMsgFullName = subnode.InnerText; }
                                }
                            }

                            if (childnode.Name.Equals(QBInvoicesList.IsToBePrinted.ToString()))
                            { objInvoicesList.IsToBePrinted = childnode.InnerText; }

                            if (childnode.Name.Equals(QBInvoicesList.IsToBeEmailed.ToString()))
                            { objInvoicesList.IsToBeEmailed = childnode.InnerText; }

                            if (childnode.Name.Equals(QBInvoicesList.IsTaxIncluded.ToString()))
                            { objInvoicesList.IsTaxIncluded = childnode.InnerText; }

                            if (childnode.Name.Equals(QBInvoicesList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode subnode in childnode.ChildNodes)
                                {
                                    if (subnode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    { objInvoicesList.CustomerSalesTaxCodeFullName = subnode.InnerText; }
                                }
                            }

                            // The suggested discount amount is another unwrapped invariant-culture
                            // decimal parse.
                            if (childnode.Name.Equals(QBInvoicesList.SuggestedDiscountAmount.ToString()))
                            { objInvoicesList.SuggestedDiscountAmount = Convert.ToDecimal(childnode.InnerText, CultureInfo.InvariantCulture); }

                            // The discount date uses the same region-based reformatting, with the
                            // raw text kept when parsing fails.
                            if (childnode.Name.Equals(QBInvoicesList.SuggestedDiscountDate.ToString()))
                            {
                                try
                                {
                                    DateTime dt = Convert.ToDateTime(childnode.InnerText);
                                    if (Country == "United States")
                                        objInvoicesList.SuggestedDiscountDate = dt.ToString("MM/dd/yyyy");
                                    else
                                        objInvoicesList.SuggestedDiscountDate = dt.ToString("dd/MM/yyyy");
                                }
                                catch { objInvoicesList.SuggestedDiscountDate = childnode.InnerText; }
                            }

                            if (childnode.Name.Equals(QBInvoicesList.Other.ToString()))
                            { objInvoicesList.Other = childnode.InnerText; }


                            // Only the TxnID of a linked transaction is read. With several
                            // LinkedTxn elements, each one overwrites LinkTxnID, so the last one
                            // in the reply is the one kept.
                            if (childnode.Name.Equals(QBInvoicesList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode subnode in childnode.ChildNodes)
                                {
                                    if (subnode.Name.Equals(QBInvoicesList.TxnID.ToString()))
                                    { objInvoicesList.LinkTxnID = subnode.InnerText; }

                                }
                            }

                            #region InvoiceLineRet
                            // Each plain line writes into slot QtyIndex of the line arrays. For
                            // example, the third InvoiceLineRet of an invoice uses slot 2, and the
                            // counter moves on only after all of that line's children are read.
                            if (childnode.Name.Equals(QBInvoicesList.InvoiceLineRet.ToString()))
                            {
                                foreach (XmlNode subnode in childnode.ChildNodes)
                                {
                                    if (subnode.Name.Equals(QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        // An ID longer than 36 characters keeps its first 36
                                        // characters, and trailing spaces are then trimmed. A
                                        // 40-character ID becomes its 36-character prefix, while
                                        // an ID of 36 characters or fewer is stored as is.
                                        if (subnode.InnerText.Length > 36)
                                        { objInvoicesList.TxnLineID[QtyIndex] = subnode.InnerText.Remove(36, subnode.InnerText.Length - 36).Trim(); }
                                        else
                                        { objInvoicesList.TxnLineID[QtyIndex] = subnode.InnerText; }
                                    }

                                    if (subnode.Name.Equals(QBInvoicesList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode node1 in subnode.ChildNodes)
                                        {
                                            if (node1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                            {
                                                // Item names are cut to their first 159 characters
                                                // the same way. Group line item names further down
                                                // are not cut.
                                                if (node1.InnerText.Length > 159)
                                                { objInvoicesList.ItemFullName[QtyIndex] = node1.InnerText.Remove(159, node1.InnerText.Length - 159).Trim(); }
                                                else
                                                { objInvoicesList.ItemFullName[QtyIndex] = node1.InnerText; }
                                            }
                                        }
                                    }

                                    if (subnode.Name.Equals(QBInvoicesList.Desc.ToString()))
                                    { objInvoicesList.Desc[QtyIndex] = subnode.InnerText; }

                                    // A quantity that fails to parse is ignored, so the slot keeps
                                    // whatever value it already had and the rest of the line is
                                    // still read.
                                    if (subnode.Name.Equals(QBInvoicesList.Quantity.ToString()))
                                    { try { objInvoicesList.Quantity[QtyIndex] = Convert.ToDecimal(subnode.InnerText, CultureInfo.InvariantCulture); } catch { } }

                                    if (subnode.Name.Equals(QBInvoicesList.UnitOfMeasure.ToString()))
                                    { objInvoicesList.UOM[QtyIndex] = subnode.InnerText; }

                                    if (subnode.Name.Equals(QBInvoicesList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode node1 in subnode.ChildNodes)
                                        {
                                            if (node1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                            { objInvoicesList.OverrideUOMFullName[QtyIndex] = node1.InnerText; }
                                        }
                                    }

                                    // Rate and amount follow the same rule: an unparsable value
                                    // leaves its slot untouched.
                                    if (subnode.Name.Equals(QBInvoicesList.Rate.ToString()))
                                    { try { objInvoicesList.Rate[QtyIndex] = Convert.ToDecimal(subnode.InnerText, CultureInfo.InvariantCulture); } catch { } }

                                    if (subnode.Name.Equals(QBInvoicesList.Amount.ToString()))
                                    { try { objInvoicesList.Amount[QtyIndex] = Convert.ToDecimal(subnode.InnerText, CultureInfo.InvariantCulture); } catch { } }

                                    if (subnode.Name.Equals(QBInvoicesList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode node1 in subnode.ChildNodes)
                                        {
                                            if (node1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                            { objInvoicesList.InventorySiteRefFullName[QtyIndex] = node1.InnerText; }
                                        }
                                    }

                                    // Line service dates use the same region-based format, with
                                    // the raw text kept on failure, stored in the line's slot.
                                    if (subnode.Name.Equals(QBInvoicesList.ServiceDate.ToString()))
                                    {
                                        try 
                                        { 
                                            DateTime dt = Convert.ToDateTime(subnode.InnerText);
                                            if (Country == "United States")
                                                objInvoicesList.ServiceDate[QtyIndex] = dt.ToString("MM/dd/yyyy");
                                            else
                                                objInvoicesList.ServiceDate[QtyIndex] = dt.ToString("dd/MM/yyyy");
                                        }
                                        catch 
                                        { 
                                            objInvoicesList.ServiceDate[QtyIndex] = subnode.InnerText;
                                        }
                                    }

                                    if (subnode.Name.Equals(QBInvoicesList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode node1 in subnode.ChildNodes)
                                        {
                                            if (node1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                            { objInvoicesList.SalesTaxCodeFullName[QtyIndex] = node1.InnerText; }
                                        }
                                    }

                                    if (subnode.Name.Equals(QBInvoicesList.Other1.ToString()))
                                    { objInvoicesList.Other1[QtyIndex] = subnode.InnerText; }

                                    if (subnode.Name.Equals(QBInvoicesList.Other2.ToString()))
                                    { objInvoicesList.Other2[QtyIndex] = subnode.InnerText; }
                                }
                                // The counter moves on once per InvoiceLineRet, even one with no
                                // recognised children, so slot numbers always match the order of
                                // lines in the reply.
                                ++QtyIndex;
                            }
                            #endregion

                            #region InvoiceLineGroupRet
                            if (childnode.Name.Equals(QBInvoicesList.InvoiceLineGroupRet.ToString()))
                            {
                                // Carries on across the group elements. Nested lines of every group
                                // follow those of the earlier groups in the GroupLine arrays.
                                foreach (XmlNode subnode in childnode.ChildNodes)
                                {
                                    // Group-level values go into slot GrpIndex of the group
                                    // arrays, using the same 36-character cut for the ID as plain
                                    // lines.
                                    if (subnode.Name.Equals(QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        if (subnode.InnerText.Length > 36)
                                        { objInvoicesList.GroupTxnLineID[GrpIndex] = subnode.InnerText.Remove(36, subnode.InnerText.Length - 36).Trim(); }
                                        else
                                        { objInvoicesList.GroupTxnLineID[GrpIndex] = subnode.InnerText; }
                                    }

                                    // The group's item reference keeps only its FullName, with no
                                    // length cut.
                                    if (subnode.Name.Equals(QBInvoicesList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode node1 in subnode.ChildNodes)
                                        {
                                            if (node1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                            { objInvoicesList.ItemGroupFullName[GrpIndex] = node1.InnerText; }
                                        }
                                    }

                                    if (subnode.Name.Equals(QBInvoicesList.Desc.ToString()))
                                    { objInvoicesList.GroupDesc[GrpIndex] = subnode.InnerText; }

                                    // As with plain lines, a group quantity that fails to parse
                                    // leaves its slot unchanged.
                                    if (subnode.Name.Equals(QBInvoicesList.Quantity.ToString()))
                                    { try { objInvoicesList.GroupQuantity[GrpIndex] = Convert.ToDecimal(subnode.InnerText, CultureInfo.InvariantCulture); } catch { } }

                                    if (subnode.Name.Equals(QBInvoicesList.UnitOfMeasure.ToString()))
                                    { objInvoicesList.GroupUOM[GrpIndex] = subnode.InnerText; }

                                    if (subnode.Name.Equals(QBInvoicesList.IsPrintItemsInGroup.ToString()))
                                    { objInvoicesList.IsPrintItemsInGroup[GrpIndex] = subnode.InnerText; }


                                    // Each nested line writes into slot LineIndex of the GroupLine
                                    // arrays, not slot QtyIndex, so lines inside groups never
                                    // occupy plain-line slots.
                                    if (subnode.Name.Equals(QBInvoicesList.InvoiceLineRet.ToString()))
                                    {
                                        foreach (XmlNode childnode1 in subnode.ChildNodes)
                                        {
                                            if (childnode1.Name.Equals(QBInvoicesList.TxnLineID.ToString()))
                                            {
                                                // The nested line ID gets the same 36-character cut
                                                // and trim as the other line IDs.
                                                if (childnode1.InnerText.Length > 36)
                                                { objInvoicesList.GroupLineTxnLineID[LineIndex] = childnode1.InnerText.Remove(36, childnode1.InnerText.Length - 36).Trim(); }
                                                else
                                                { objInvoicesList.GroupLineTxnLineID[LineIndex] = childnode1.InnerText; }
                                            }

                                            if (childnode1.Name.Equals(QBInvoicesList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode node1 in childnode1.ChildNodes)
                                                {
                                                    // No length cut is applied here, unlike the
                                                    // 159-character cut on plain line item names.
                                                    if (node1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                    { objInvoicesList.GroupLineItemFullName[LineIndex] = node1.InnerText; }
                                                }
                                            }

                                            if (childnode1.Name.Equals(QBInvoicesList.Desc.ToString()))
                                            { objInvoicesList.GroupLineDesc[LineIndex] = childnode1.InnerText; }

                                            if (childnode1.Name.Equals(QBInvoicesList.Quantity.ToString()))
                                            { try { objInvoicesList.GroupLineQuantity[LineIndex] = Convert.ToDecimal(childnode1.InnerText, CultureInfo.InvariantCulture); } catch { } }

                                            if (childnode1.Name.Equals(QBInvoicesList.UnitOfMeasure.ToString()))
                                            { objInvoicesList.GroupLineUOM[LineIndex] = childnode1.InnerText; }

                                            if (childnode1.Name.Equals(QBInvoicesList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode node1 in childnode1.ChildNodes)
                                                {
                                                    if (node1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                    { objInvoicesList.GroupLineOverrideUOM[LineIndex] = node1.InnerText; }
                                                }
                                            }

                                            // Nested rate and amount skip values that fail to
                                            // parse, the same as on plain lines.
                                            if (childnode1.Name.Equals(QBInvoicesList.Rate.ToString()))
                                            { try { objInvoicesList.GroupLineRate[LineIndex] = Convert.ToDecimal(childnode1.InnerText, CultureInfo.InvariantCulture); } catch { } }

                                            if (childnode1.Name.Equals(QBInvoicesList.Amount.ToString()))
                                            { try { objInvoicesList.GroupLineAmount[LineIndex] = Convert.ToDecimal(childnode1.InnerText, CultureInfo.InvariantCulture); } catch { } }

                                            // Nested service dates follow the same region rule,
                                            // with the raw text kept on failure.
                                            if (childnode1.Name.Equals(QBInvoicesList.ServiceDate.ToString()))
                                            {
                                                try 
                                                { 
                                                    DateTime dt = Convert.ToDateTime(childnode1.InnerText);
                                                    if (Country == "United States")
                                                        objInvoicesList.GroupLineServiceDate[LineIndex] = dt.ToString("MM/dd/yyyy");
                                                    else
                                                        objInvoicesList.GroupLineServiceDate[LineIndex] = dt.ToString("dd/MM/yyyy");
                                                }
                                                catch 
                                                { 
                                                    objInvoicesList.GroupLineServiceDate[LineIndex] = childnode1.InnerText;
                                                }
                                            }

                                            if (childnode1.Name.Equals(QBInvoicesList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode node1 in childnode1.ChildNodes)
                                                {
                                                    if (node1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                    { objInvoicesList.GroupLineSalesTaxCodeFullName[LineIndex] = node1.InnerText; }
                                                }
                                            }

                                            if (childnode1.Name.Equals(QBInvoicesList.Other1.ToString()))
                                            { objInvoicesList.GroupLineOther1[LineIndex] = childnode1.InnerText; }

                                            if (childnode1.Name.Equals(QBInvoicesList.Other2.ToString()))
                                            { objInvoicesList.GroupLineOther2[LineIndex] = childnode1.InnerText; }
                                        }
                                        // Each nested line records which group it belongs to. If
                                        // group 0 holds two lines and group 1 holds one, LineIndex
                                        // values 0 and 1 get group 0 and LineIndex 2 gets group 1,
                                        // which is how a reader can rebuild the groups from the
                                        // flat arrays.
                                        objInvoicesList.GroupLineGroupIndex[LineIndex] = GrpIndex;
                                        // This counter is not reset per group, which keeps the
                                        // nested lines of different groups in separate slots.
                                        ++LineIndex;
                                    }
                                }
                                // This moves on once per InvoiceLineGroupRet, after its nested
                                // lines are tagged with the current value.
                                ++GrpIndex;
                            }
                            #endregion
                        }
                        // The invoice is added only after all of its children are read, so a
                        // cancellation never leaves a half-filled invoice in the collection.
                        Add((objInvoicesList));
                    }
                    else
                        return null;
                }

                // This runs only after a full pass with no cancellation. It empties the parsed
                // document, and the stored XmlFileData string is not affected.
                objXmlDocument.RemoveAll();
            }
            // The same instance is returned, whether or not anything was parsed.
            return this;
        }
    }
}
