/*
 * Runs an invoice query through QBCommonUtilities, passing a date range, a reference-number range,
 * a paid status and an entity filter. It then turns each InvoiceRet element of the XML reply into
 * an InvoicesList and appends it to this collection. Before parsing, ModifiedPopulateInvoicesList
 * takes the background worker of the open TransactionImporter form, so a cancellation request
 * stops the walk between invoices and makes the method return null. Header fields are copied by
 * element name, and dates are rewritten in an order set by the machine's region. Detail lines fill
 * parallel indexed slots: plain lines by counter, groups by Grpcounter, and lines inside groups by
 * innerCounter with a group index. The method returns the same collection instance and does not
 * clear it first, so repeated calls append.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Windows.Forms;
using System.Globalization;
using System.ComponentModel;

namespace Streams
{
    public partial class QBInvoicesListCollection : Collection<InvoicesList>
    {
    


        /// <summary>
        /// Sends the query and parses the reply into this collection. FromDate, ToDate, FromRefnum,
        /// ToRefnum, PaidStatus and entityFilter go straight to QBCommonUtilities without any check
        /// here, so their meaning and how empty values are handled belong to that call. The result
        /// is this same collection after a full parse or an empty reply, and null when the loader's
        /// cancellation is requested while invoices are being read.
        /// </summary>
        public Collection<InvoicesList> ModifiedPopulateInvoicesList(string QBFileName,DateTime FromDate, DateTime ToDate,
            string FromRefnum, string ToRefnum ,string PaidStatus,string entityFilter)
        {
            string resp = string.Empty;
            // The request type is passed as the name text of the enum member. An empty string back
            // means there is nothing to parse: the method then goes straight to returning the
            // collection unchanged, and XmlFileData keeps its earlier value.
            resp = QBCommonUtilities.ModifiedGetListFromQuickBookPaidStatus(MessageSetRequests.InvoiceQueryRq.ToString(), QBFileName, FromDate, ToDate, FromRefnum, ToRefnum, PaidStatus,entityFilter);

            InvoicesList data;
            // Needs a form named TransactionImporter to be open. Application.OpenForms returns
            // null for a name it does not hold, and reading backgroundWorkerQBItemLoader from null
            // would throw before any parsing starts. The worker is read only for its
            // CancellationPending flag.
            TransactionImporter.TransactionImporter TI = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker bgQBLoader = TI.backgroundWorkerQBItemLoader;
            XmlDocument xmldoc = new XmlDocument();
            string culture = string.Empty;
            // The region's English name is compared to a fixed English text for every date below. If
            // the region is not the United States, the comparison fails and every date uses
            // day-first order.
            culture = RegionInfo.CurrentRegion.EnglishName;
            // The whole parse is skipped on an empty reply. A reply that holds no InvoiceRet
            // elements is still loaded, adds nothing, and the method still returns this.
            if (resp != string.Empty)
            {
                // LoadXml throws on text that is not well-formed XML. Nothing here catches that,
                // so the exception reaches the caller and no invoice from this reply is added.
                xmldoc.LoadXml(resp);
                // The raw reply is stored in XmlFileData before any record is read, so it holds
                // the whole response even if parsing later stops or throws.
                XmlFileData = resp;
                // GetElementsByTagName finds InvoiceRet elements at any depth and in document
                // order, so invoices are added in the order the reply lists them.
                XmlNodeList RecordList = xmldoc.GetElementsByTagName(BriveVel.QBInvoicesList.InvoiceRet.ToString());

                foreach (XmlNode node in RecordList)
                {
                    // Cancellation is checked once per invoice, before that invoice is built. A
                    // request raised while an invoice is being parsed takes effect at the next
                    // InvoiceRet, after the current one has been added.
                    if (!bgQBLoader.CancellationPending)
                    {
                        // The three slot counters restart at zero for each invoice, so line, group
                        // and group-line slots are numbered within each InvoicesList and not
                        // across the reply.
                        int counter = 0, Grpcounter = 0;
                        int innerCounter = 0;
                        // A fresh InvoicesList per InvoiceRet keeps values from one invoice out of
                        // the next.
                        data = new InvoicesList();
                        // Only direct children of InvoiceRet are examined, and each child is
                        // tested against every field name in turn. When a name repeats within one
                        // invoice, a plain field keeps the last value seen.
                        foreach (XmlNode childNode in node.ChildNodes)
                        {

                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString())) data.TxnID = childNode.InnerText;
                            // Matched by suffix, unlike the other fields: any direct child whose
                            // name ends with the TxnNumber text sets this field.
                            if (childNode.Name.EndsWith(BriveVel.QBInvoicesList.TxnNumber.ToString())) data.TxnNumber = childNode.InnerText;
                            // Reference elements are read through their own children. CustomerRef
                            // is the only one here that also keeps ListID next to FullName.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode innerSubNode in childNode.ChildNodes)
                                {
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.ListID.ToString())) data.CustomerListID = innerSubNode.InnerText;
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString())) data.CustomerFullName = innerSubNode.InnerText;
                                }
                            }
                            // ClassRef, ARAccountRef and TemplateRef each give only the FullName
                            // of the referenced record; a Ref with no FullName child leaves the
                            // field unset.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.ClassRef.ToString()))
                            {
                                foreach (XmlNode innerSubNode in childNode.ChildNodes)
                                {
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString())) data.ClassFullName = innerSubNode.InnerText;
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode innerSubNode in childNode.ChildNodes)
                                {
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString())) data.ARAccountFullName = innerSubNode.InnerText;
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode innerSubNode in childNode.ChildNodes)
                                {
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString())) data.TemplateFullName = innerSubNode.InnerText;
                                }
                            }
                            // The date text is parsed by Convert.ToDateTime in the current culture
                            // and then written back month-first or day-first. The slash in the
                            // format becomes the culture's date separator, so 5 March 2024 turns
                            // into 03/05/2024 in the United States and into 05.03.2024 under a
                            // culture whose separator is a dot. When parsing fails, the original
                            // text is stored unchanged.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime dateconvertor = Convert.ToDateTime(childNode.InnerText);
                                    if (culture == "United States")
                                    {
                                        data.TxnDate = dateconvertor.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        data.TxnDate = dateconvertor.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    data.TxnDate = childNode.InnerText;
                                }
                            }
                            
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.RefNumber.ToString())) data.RefNumber = childNode.InnerText;
                            // BillAddress and ShipAddress share the same child names. Which parent
                            // matched decides whether Addr1, City and the rest go into the billing
                            // fields or the shipping fields.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.BillAddress.ToString()))
                            {
                                foreach (XmlNode innerSubNode in childNode.ChildNodes)
                                {
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString())) data.Addr1 = innerSubNode.InnerText;
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString())) data.Addr2 = innerSubNode.InnerText;
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.City.ToString())) data.City = innerSubNode.InnerText;
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.State.ToString())) data.State = innerSubNode.InnerText;
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString())) data.PostalCode = innerSubNode.InnerText;
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.Country.ToString())) data.Country = innerSubNode.InnerText;
                                }
                            }

                            // Same children as BillAddress, written to the ship-prefixed fields. A
                            // child missing from one address leaves only that field unset.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode innerSubNode in childNode.ChildNodes)
                                {
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString())) data.shipAddr1 = innerSubNode.InnerText;
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString())) data.ShipAddr2 = innerSubNode.InnerText;
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.City.ToString())) data.ShipCity = innerSubNode.InnerText;
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.State.ToString())) data.ShipState = innerSubNode.InnerText;
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString())) data.ShipPostalCode = innerSubNode.InnerText;
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.Country.ToString())) data.ShipCountry = innerSubNode.InnerText;
                                }
                            }
                            // These flags are stored as the raw element text, not as booleans, so
                            // callers get exactly what the reply wrote.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.IsPending.ToString())) data.ISPending = childNode.InnerText;
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.IsFinanceCharge.ToString())) data.IsFinanceCharge = childNode.InnerText;
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.PONumber.ToString())) data.PONumber = childNode.InnerText;
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.TermsRef.ToString()))
                            {
                                foreach (XmlNode innerSubNode in childNode.ChildNodes)
                                {
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString())) data.TermsFullName = innerSubNode.InnerText;
                                }
                            }
                            // DueDate follows the TxnDate rules: it is parsed, put into region
                            // order, and falls back to the raw text when it cannot be read as a
                            // date.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime dateconvertor = Convert.ToDateTime(childNode.InnerText);
                                    if (culture == "United States")
                                    {
                                        data.DueDate = dateconvertor.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        data.DueDate = dateconvertor.ToString("dd/MM/yyyy");
                                    } 
                                }
                                catch
                                {
                                    data.DueDate = childNode.InnerText;
                                }
                            }
                            // SalesRepRef, ShipMethodRef, ItemSalesTaxRef and the later Ref blocks
                            // keep only FullName. Their ListID children, if present, are ignored.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode innerSubNode in childNode.ChildNodes)
                                {
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString())) data.SalesRepFullName = innerSubNode.InnerText;
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.FOB.ToString())) data.FOB = childNode.InnerText;
                            // ShipDate uses the same rules. culture is read once per call, so
                            // every date of every invoice in one reply is written in the same
                            // order.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime dateconvertor = Convert.ToDateTime(childNode.InnerText);
                                    if (culture == "United States")
                                    {
                                        data.ShipDate = dateconvertor.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        data.ShipDate = dateconvertor.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    data.ShipDate = childNode.InnerText;
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode innerSubNode in childNode.ChildNodes)
                                {
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString())) data.ShipMethodFullName = innerSubNode.InnerText;
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.Memo.ToString())) data.Memo = childNode.InnerText;
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode innerSubNode in childNode.ChildNodes)
                                {
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString())) data.ItemSalesTaxFullName = innerSubNode.InnerText;
                                }
                            }
                            // SalesTaxPercentage is kept as text. No parse is attempted, so an odd
                            // value here cannot end the call.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxPercentage.ToString())) data.SalesTaxPercentage = childNode.InnerText;
                            // Unlike the line amounts, these decimal conversions have no try
                            // block. Text that does not parse as a decimal in the invariant culture
                            // throws, ends the whole call, and discards the invoice being built.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.AppliedAmount.ToString())) data.AppliedAmount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.BalanceRemaining.ToString())) data.BalanceRemaining = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            // Only the currency's FullName is kept.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode innerSubNode in childNode.ChildNodes)
                                {
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString())) data.CurrencyFullName = innerSubNode.InnerText;
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.ExchangeRate.ToString())) data.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.BalanceRemainingInHomeCurrency.ToString())) data.BalanceRemainingInHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            // IsPaid is stored as text. This loop does no filtering of its own on
                            // IsPaid or any other field, so every InvoiceRet in the reply is
                            // added.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.IsPaid.ToString())) data.IsPaid = childNode.InnerText;
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode innerSubNode in childNode.ChildNodes)
                                {
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString())) data.CustomerMsgFullName = innerSubNode.InnerText;
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.IsToBePrinted.ToString())) data.IsToBePrinted = childNode.InnerText;
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.IsToBeEmailed.ToString())) data.IsToBeEmailed = childNode.InnerText;
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.IsTaxIncluded.ToString())) data.IsTaxIncluded = childNode.InnerText;
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode innerSubNode in childNode.ChildNodes)
                                {
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString())) data.CustomerSalesTaxCodeFullName = innerSubNode.InnerText;
                                }
                            }
                            // SuggestedDiscountAmount is the last of the unguarded decimal reads.
                            // Text that cannot be read in the invariant culture ends the call here
                            // too.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountAmount.ToString())) data.SuggestedDiscountAmount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            // SuggestedDiscountDate is handled like TxnDate, falling back to the
                            // raw text.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountDate.ToString()))
                            {
                                try
                                {
                                    DateTime dateconvertor = Convert.ToDateTime(childNode.InnerText);
                                    if (culture == "United States")
                                    {
                                        data.SuggestedDiscountDate = dateconvertor.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        data.SuggestedDiscountDate = dateconvertor.ToString("dd/MM/yyyy");
                                    }   
                                }
                                catch
                                {
                                    data.SuggestedDiscountDate = childNode.InnerText;
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.Other.ToString())) data.Other = childNode.InnerText;
                            // Only the TxnID of a LinkedTxn is read. An invoice with several
                            // LinkedTxn children ends with the last one's TxnID in LinkTxnID.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode innerSubNode in childNode.ChildNodes)
                                {
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString())) data.LinkTxnID = innerSubNode.InnerText;
                                }
                            }
                        
                            // Each top-level InvoiceLineRet fills slot counter of the parallel
                            // line fields, so TxnLineID[0], ItemFullName[0], Desc[0], Quantity[0]
                            // and the rest all describe the first line. A field absent from a line
                            // leaves its slot as it was.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
                            {
                                foreach (XmlNode innerSubNode in childNode.ChildNodes)
                                {
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        // IDs longer than 36 characters keep only their first 36,
                                        // which are then trimmed; a 40-character value keeps
                                        // characters 0 to 35. IDs of 36 characters or fewer are
                                        // stored as they are, without trimming.
                                        if (innerSubNode.InnerText.Length > 36)
                                        {
                                            data.TxnLineID[counter] = (innerSubNode.InnerText.Remove(36, innerSubNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            data.TxnLineID[counter] = innerSubNode.InnerText;
                                        }
                                    }
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode innerSubNode1 in innerSubNode.ChildNodes)
                                        {
                                            if (innerSubNode1.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                // Item names are cut the same way at 159 characters.
                                                // Remove drops everything from index 159 on, and the
                                                // rest is trimmed, so a 170-character name keeps its
                                                // first 159.
                                                if (innerSubNode1.InnerText.Length > 159)
                                                {
                                                    data.ItemFullName[counter] = (innerSubNode1.InnerText.Remove(159, innerSubNode1.InnerText.Length - 159)).Trim();
                                                }
                                                else
                                                {
                                                    data.ItemFullName[counter] = innerSubNode1.InnerText;
                                                }
                                                
                                            }
                                        }
                                    }
                                    // Desc is copied as it stands, with no length cap like the one
                                    // on IDs and item names.
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString())) data.Desc[counter] = innerSubNode.InnerText;
                                    // Line numbers are parsed in the invariant culture, so 12.50
                                    // reads as 12.50 on any machine. A value that fails to parse
                                    // is skipped without notice, its slot keeps what it held, and
                                    // the rest of the invoice is still read.
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            data.Quantity[counter] = Convert.ToDecimal(innerSubNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    
                                    // UnitOfMeasure is a plain text child, while OverrideUOMSetRef
                                    // is read through its FullName.
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString())) data.UOM[counter] = innerSubNode.InnerText;
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode innerSubNode1 in innerSubNode.ChildNodes)
                                        {
                                            if (innerSubNode1.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                data.OverrideUOMFullName[counter] = innerSubNode1.InnerText;
                                        }
                                    }
                                    // Rate and then Amount use the same guarded invariant-culture
                                    // parse as Quantity.
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            data.Rate[counter] = Convert.ToDecimal(innerSubNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {

                                        }
                                       
                                    }
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            data.Amount[counter] = Convert.ToDecimal(innerSubNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {

                                        }
                                       
                                    }
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode innerSubNode1 in innerSubNode.ChildNodes)
                                        {
                                            if (innerSubNode1.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                data.InventorySiteRefFullName[counter] = innerSubNode1.InnerText;
                                        }
                                    }
                                    // Each line's service date follows the TxnDate rules and lands
                                    // in slot counter.
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            DateTime dateconvertor = Convert.ToDateTime(innerSubNode.InnerText);
                                            if (culture == "United States")
                                            {
                                                data.ServiceDate[counter] = dateconvertor.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                data.ServiceDate[counter] = dateconvertor.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            data.ServiceDate[counter] = innerSubNode.InnerText;
                                        }
                                    }
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode innerSubNode1 in innerSubNode.ChildNodes)
                                        {
                                            if (innerSubNode1.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                data.SalesTaxCodeFullName[counter] = innerSubNode1.InnerText;
                                        }
                                    }
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString())) data.Other1[counter] = innerSubNode.InnerText;
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString())) data.Other2[counter] = innerSubNode.InnerText;
                                }
                                // counter moves on once per InvoiceLineRet, after all its children
                                // are read and whether or not any field matched, so the next line
                                // starts in a new slot. For an invoice with three lines it ends at
                                // 3, one past the last slot used.
                                counter++;
                            }
                            // Each InvoiceLineGroupRet fills slot Grpcounter of the Group fields
                            // with its own header values: TxnLineID, ItemGroupRef, Desc, Quantity,
                            // UnitOfMeasure and IsPrintItemsInGroup. The lines it contains go to
                            // the GroupLine fields instead.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineGroupRet.ToString()))
                            {
                                // innerCounter carries on across the InvoiceLineGroupRet elements,
                                // so the lines of a later group follow those of the earlier groups
                                // in the GroupLine arrays.
                                foreach (XmlNode innerSubNode in childNode.ChildNodes)
                                {
                                    // Group IDs are cut to 36 characters the same way as line IDs.
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        if (innerSubNode.InnerText.Length>36)
                                        {
                                            data.GroupTxnLineID[Grpcounter] = (innerSubNode.InnerText.Remove(36, innerSubNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            data.GroupTxnLineID[Grpcounter] = innerSubNode.InnerText;
                                        }

                                    }
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode innerSubNode1 in innerSubNode.ChildNodes)
                                        {
                                            if (innerSubNode1.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                data.ItemGroupFullName[Grpcounter] = innerSubNode1.InnerText;
                                        }
                                    }
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString())) data.GroupDesc[Grpcounter] = innerSubNode.InnerText;
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            data.GroupQuantity[Grpcounter] = Convert.ToDecimal(innerSubNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                        
                                    }
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString())) data.GroupUOM[Grpcounter] = innerSubNode.InnerText;
                                    // IsPrintItemsInGroup is stored as raw text, like the invoice
                                    // flags.
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.IsPrintItemsInGroup.ToString())) data.IsPrintItemsInGroup[Grpcounter] = innerSubNode.InnerText;
                                    
                                    // Lines nested in a group never touch counter, so they do not
                                    // take up top-level line slots; each one is written at
                                    // innerCounter.
                                    if (innerSubNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
                                    {
                                        foreach (XmlNode innerSubNode1 in innerSubNode.ChildNodes)
                                        {
                                            // Nested line IDs also keep at most their first 36
                                            // characters, trimmed only when cut.
                                            if (innerSubNode1.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                            {
                                                if (innerSubNode1.InnerText.Length > 36)
                                                {
                                                    data.GroupLineTxnLineID[innerCounter] = (innerSubNode1.InnerText.Remove(36, innerSubNode1.InnerText.Length - 36)).Trim();
                                                }
                                                else
                                                {
                                                    data.GroupLineTxnLineID[innerCounter] = innerSubNode1.InnerText;
                                                }
                                            }
                                            // Unlike top-level lines, a nested line's item name is
                                            // stored at full length, with no 159-character cap.
                                            if (innerSubNode1.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode innerSubNode2 in innerSubNode1.ChildNodes)
                                                {
                                                    if (innerSubNode2.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                        data.GroupLineItemFullName[innerCounter] = innerSubNode2.InnerText;
                                                }
                                            }
                                            if (innerSubNode1.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString())) data.GroupLineDesc[innerCounter] = innerSubNode1.InnerText;
                                            // Quantity, Rate and Amount of nested lines are parsed
                                            // in the invariant culture; a failure is ignored and
                                            // leaves the slot unchanged.
                                            if (innerSubNode1.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    data.GroupLineQuantity[innerCounter] = Convert.ToDecimal(innerSubNode1.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            
                                            if (innerSubNode1.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString())) data.GroupLineUOM[innerCounter] = innerSubNode1.InnerText;
                                            if (innerSubNode1.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode innerSubNode2 in innerSubNode1.ChildNodes)
                                                {
                                                    if (innerSubNode2.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                        data.GroupLineOverrideUOM[innerCounter] = innerSubNode2.InnerText;
                                                }
                                            }
                                            if (innerSubNode1.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    data.GroupLineRate[innerCounter] = Convert.ToDecimal(innerSubNode1.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            
                                            if (innerSubNode1.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    data.GroupLineAmount[innerCounter] = Convert.ToDecimal(innerSubNode1.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            
                                            // Service dates of nested lines use the TxnDate rules,
                                            // including the raw-text fallback.
                                            if (innerSubNode1.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    DateTime dateconvertor = Convert.ToDateTime(innerSubNode1.InnerText);
                                                    if (culture == "United States")
                                                    {
                                                        data.GroupLineServiceDate[innerCounter] = dateconvertor.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        data.GroupLineServiceDate[innerCounter] = dateconvertor.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    data.GroupLineServiceDate[innerCounter] = innerSubNode1.InnerText;
                                                }
                                            }
                                            if (innerSubNode1.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode innerSubNode2 in innerSubNode1.ChildNodes)
                                                {
                                                    if (innerSubNode2.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                        data.GroupLineSalesTaxCodeFullName[innerCounter] = innerSubNode2.InnerText;
                                                }
                                            }
                                            if (innerSubNode1.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString())) data.GroupLineOther1[innerCounter] = innerSubNode1.InnerText;
                                            if (innerSubNode1.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString())) data.GroupLineOther2[innerCounter] = innerSubNode1.InnerText;
                                        }
                                        // Records which group owns the nested line. Grpcounter
                                        // still holds the current group's slot because it advances
                                        // only after the group ends. With two lines in the first
                                        // group and one in the second, GroupLineGroupIndex reads
                                        // 0, 0, 1.
                                        data.GroupLineGroupIndex[innerCounter] = Grpcounter;
                                        // Advances once per nested line, so each nested line keeps
                                        // its own slot across the groups of the invoice.
                                        innerCounter++;
                                    }
                                }
                                // Grpcounter advances once per group, after its nested lines have
                                // been tagged, so the next group starts at the following slot.
                                Grpcounter++;
                            }

                        }
                        // The invoice is appended whether or not any field matched, so an
                        // InvoiceRet with no recognised children still adds an InvoicesList
                        // holding only its default values.
                        Add(data);
                    }
                    else
                    {
                        // Returning here leaves in the collection every invoice added before the
                        // cancellation. The caller gets null instead of the partial collection,
                        // and the XML document is not cleared.
                        return null;
                    }
                }
                // Reached only after every InvoiceRet has been processed; RemoveAll drops the
                // parsed nodes from the document.
                xmldoc.RemoveAll();
            }
            // Returns the collection itself, including any items it held before this call, both
            // after a full parse and when the reply was empty.
            return this;
        }
    }
}
