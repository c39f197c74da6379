/*
 * Fetches one invoice query response as XML text through QBCommonUtilities, turns it into
 * InvoicesList records and appends them to this collection. Control runs from the query call,
 * through one pass over the InvoiceRet elements, into an inner pass over each invoice's direct
 * children, where each child's name is tested against a fixed set of field names. Top-level lines,
 * groups and lines nested inside groups are written into per-line members of the record, each at
 * its own running index. Between invoices the loader worker of the open TransactionImporter form
 * is polled for cancellation. The raw response text is left in XmlFileData.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using BriveVel;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Streams
{
    /// <summary>
    /// Collection of invoice records built from one accounting-system invoice query. Each call adds
    /// records to this same instance, so a second call on one object appends to the records from
    /// the first.
    /// </summary>
    public partial class QBInvoicesListCollection : Collection<InvoicesList>
    {

        /// <summary>
        /// Queries invoices for the given file, date range, reference range and entity filter, and
        /// turns every returned InvoiceRet element into one InvoicesList record. Returns this
        /// collection when the load completes. Returns null as soon as cancellation is seen. An
        /// empty query result returns the collection with nothing added.
        /// </summary>
        public Collection<InvoicesList> ModifiedPopulateInvoicesList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum, string entityFilter, bool flag)
        {
            string XmlString = string.Empty;
            // The request name InvoiceQueryRq, the file name, the date pair, the reference pair
            // and the entity filter are all handed to this one call. This method applies no date,
            // reference or entity test of its own, so every InvoiceRet in the returned text
            // becomes a record.
            XmlString = QBCommonUtilities.ModifiedGetListFromQuickBook("InvoiceQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum, entityFilter);
            // A single local is reused for every invoice, but it gets a new object at the start of
            // each one, so no field value carries over from one record to the next. It shares its
            // name with its type. C# resolves new InvoicesList() to the type and the member
            // accesses to this local.
            InvoicesList InvoicesList;
            // Requires an open form registered under the name "TransactionImporter". If it is
            // absent, the lookup yields null and the next line throws. The cancellation flag is
            // read from that form's loader worker.
            TransactionImporter.TransactionImporter frmTransactionManager = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker reference is taken once, so this call polls the same worker's flag for
            // every invoice it reads.
            BackgroundWorker bckWorkerJobManager = frmTransactionManager.backgroundWorkerQBItemLoader;

            // The document is created even when the response turns out empty. In that case it is
            // never loaded and is simply discarded when the method returns.
            XmlDocument outputXMLDoc = new XmlDocument();
            string cultureName = string.Empty;
            // This is read once per call, so every date in the result uses the same month or day
            // order.
            cultureName = RegionInfo.CurrentRegion.EnglishName;

            // An empty response skips parsing completely. XmlFileData then keeps the value from
            // any earlier call.
            if (XmlString != String.Empty)
            {
                // Malformed XML makes LoadXml throw. The exception leaves the method before
                // XmlFileData is assigned and before any record from this call is added.
                outputXMLDoc.LoadXml(XmlString);
                // The raw response text is kept on the instance after it has loaded as XML.
                XmlFileData = XmlString;
                // Every InvoiceRet element anywhere in the response is matched, in document order.
                // The record order follows the order of the response.
                XmlNodeList InvoicesNodeList = outputXMLDoc.GetElementsByTagName(BriveVel.QBInvoicesList.InvoiceRet.ToString());
                // The node list comes from the loaded document, which is not changed while this
                // loop runs, so the list keeps every matched InvoiceRet for the whole pass.
                foreach (XmlNode InvoiceNode in InvoicesNodeList)
                {
                    // Cancellation is checked once per invoice, before that invoice is parsed. An
                    // invoice that has started parsing is always finished and added.
                    if (!bckWorkerJobManager.CancellationPending)
                    {
                        // Item lines and groups are numbered separately, per invoice, in document
                        // order. Both counters restart at zero for every invoice.
                        int intItemNo = 0;
                        // intGroupNo counts InvoiceLineGroupRet elements. It is the index into the
                        // Group-prefixed members and the value copied into GroupLineGroupIndex for
                        // each nested line.
                        int intGroupNo = 0;
                        // intGroupLine counts every InvoiceLineRet found inside any group of this
                        // invoice. It is the index into the GroupLine-prefixed members.
                        int intGroupLine = 0;
                        // The record is created before its children are read, so a field whose
                        // element is absent from this invoice keeps whatever value a new
                        // InvoicesList starts with.
                        InvoicesList = new InvoicesList();
                        // Only direct children of InvoiceRet are visited here. The tests below are
                        // separate if statements rather than an else-if chain, so each child is
                        // compared with every name in turn. The Equals checks are ordinal and
                        // case-sensitive, so an element whose name differs only in case is
                        // ignored. Text and comment nodes carry names such as #text, which match
                        // none of the tests.
                        foreach (XmlNode Node in InvoiceNode.ChildNodes)
                        {
                            // Only a TxnID that is a direct child of InvoiceRet fills the record's
                            // own ID. The TxnID inside LinkedTxn is a grandchild and is handled
                            // further down, where it goes into LinkTxnID.
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                                InvoicesList.TxnID = Node.InnerText;
                            // This uses EndsWith, not Equals. Any child element whose name ends in
                            // TxnNumber fills this field, and the last such element in the invoice
                            // wins.
                            if (Node.Name.EndsWith(QBInvoicesList.TxnNumber.ToString()))
                                InvoicesList.TxnNumber = Node.InnerText;
                            // A CustomerRef that has neither a ListID nor a FullName child leaves
                            // both customer fields unchanged, and no error is raised.
                            if (Node.Name.Equals(QBInvoicesList.CustomerRef.ToString()))
                            {
                                // Only ListID and FullName are read from the customer reference.
                                // If either appears more than once, the last one wins.
                                foreach (XmlNode ChildNode in Node.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals(QBInvoicesList.ListID.ToString()))
                                        InvoicesList.CustomerListID = ChildNode.InnerText;
                                    if (ChildNode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        InvoicesList.CustomerFullName = ChildNode.InnerText;
                                }
                            }
                            // From the class reference only the FullName child is read. Any ListID
                            // under ClassRef is passed over, and if FullName repeats, the last one
                            // is stored.
                            if (Node.Name.Equals(QBInvoicesList.ClassRef.ToString()))
                            {
                                foreach (XmlNode ChildNode in Node.ChildNodes)
                                {

                                    if (ChildNode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        InvoicesList.ClassFullName = ChildNode.InnerText;
                                }
                            }
                            // The receivables account reference follows the same FullName-only
                            // rule, and the value goes into ARAccountFullName.
                            if (Node.Name.Equals(QBInvoicesList.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode ChildNode in Node.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        InvoicesList.ARAccountFullName = ChildNode.InnerText;
                                }
                            }
                            // The template reference also contributes just its FullName, which
                            // goes into TemplateFullName.
                            if (Node.Name.Equals(QBInvoicesList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode ChildNode in Node.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        InvoicesList.TemplateFullName = ChildNode.InnerText;
                                }
                            }
                            // TxnDate receives text, not a DateTime. Any time of day in the source
                            // is dropped by the format. Text carrying a time zone offset is
                            // converted to local time by the parse, which can move the day before
                            // formatting.
                            if (Node.Name.Equals(QBInvoicesList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. If the
                                    // text cannot be read as a date, the catch below stores the
                                    // raw text instead, so this field can hold either a formatted
                                    // date or the original string.
                                    DateTime dttest = Convert.ToDateTime(Node.InnerText);

                                    // Only a region English name exactly equal to "United States"
                                    // gets month-first output. Every other region gets day-first,
                                    // so 2024-03-07 becomes 03/07/2024 or 07/03/2024.
                                    if (cultureName == "United States")
                                    {
                                        // In a .NET custom format the slash stands for the current
                                        // culture's date separator, so this output uses that
                                        // separator rather than always a literal slash.
                                        InvoicesList.TxnDate = dttest.ToString(@"MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // Day-first layout. With a culture whose date separator is
                                        // a period, 2024-03-07 comes out as 07.03.2024.
                                        InvoicesList.TxnDate = dttest.ToString(@"dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // This is reached when Convert.ToDateTime throws, for example
                                    // on empty text or a word that is not a date. The text is
                                    // stored exactly as it was received.
                                    InvoicesList.TxnDate = Node.InnerText;
                                }
                            }
                            // The reference number is copied verbatim. It is not compared here
                            // with the FromRefnum or ToRefnum values passed in.
                            if (Node.Name.Equals(QBInvoicesList.RefNumber.ToString()))
                                InvoicesList.RefNumber = Node.InnerText;
                            // Billing and shipping addresses share the same child names. Only the
                            // parent element decides which set of fields is filled.
                            if (Node.Name.Equals(QBInvoicesList.BillAddress.ToString()))
                            {
                                // Only six named children of BillAddress are read: Addr1, Addr2,
                                // City, State, PostalCode and Country. Any other child is ignored,
                                // and a repeated child overwrites the earlier one.
                                foreach (XmlNode ChildNode in Node.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals(QBInvoicesList.Addr1.ToString()))
                                        InvoicesList.Addr1 = ChildNode.InnerText;
                                    if (ChildNode.Name.Equals(QBInvoicesList.Addr2.ToString()))
                                        InvoicesList.Addr2 = ChildNode.InnerText;
                                    if (ChildNode.Name.Equals(QBInvoicesList.City.ToString()))
                                        InvoicesList.City = ChildNode.InnerText;
                                    if (ChildNode.Name.Equals(QBInvoicesList.State.ToString()))
                                        InvoicesList.State = ChildNode.InnerText;
                                    if (ChildNode.Name.Equals(QBInvoicesList.PostalCode.ToString()))
                                        InvoicesList.PostalCode = ChildNode.InnerText;
                                    if (ChildNode.Name.Equals(QBInvoicesList.Country.ToString()))
                                        InvoicesList.Country = ChildNode.InnerText;
                                }
                            }
                            if (Node.Name.Equals(QBInvoicesList.ShipAddress.ToString()))
                            {
                                // The shipping address fills the Ship-prefixed members. The first
                                // of these is named shipAddr1, with a lower-case first letter,
                                // unlike the rest.
                                foreach (XmlNode ChildNode in Node.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals(QBInvoicesList.Addr1.ToString()))
                                        InvoicesList.shipAddr1 = ChildNode.InnerText;
                                    if (ChildNode.Name.Equals(QBInvoicesList.Addr2.ToString()))
                                        InvoicesList.ShipAddr2 = ChildNode.InnerText;
                                    if (ChildNode.Name.Equals(QBInvoicesList.City.ToString()))
                                        InvoicesList.ShipCity = ChildNode.InnerText;
                                    if (ChildNode.Name.Equals(QBInvoicesList.State.ToString()))
                                        InvoicesList.ShipState = ChildNode.InnerText;
                                    if (ChildNode.Name.Equals(QBInvoicesList.PostalCode.ToString()))
                                        InvoicesList.ShipPostalCode = ChildNode.InnerText;
                                    if (ChildNode.Name.Equals(QBInvoicesList.Country.ToString()))
                                        InvoicesList.ShipCountry = ChildNode.InnerText;
                                }
                            }
                            // Flag values are stored as the response text, without conversion to
                            // bool.
                            if (Node.Name.Equals(QBInvoicesList.IsPending.ToString()))
                                InvoicesList.ISPending = Node.InnerText;

                            // The finance-charge flag is also kept as the response text.
                            if (Node.Name.Equals(QBInvoicesList.IsFinanceCharge.ToString()))
                                InvoicesList.IsFinanceCharge = Node.InnerText;

                            // The purchase order number is copied as text with no length cut,
                            // unlike the line IDs and item names further down.
                            if (Node.Name.Equals(QBInvoicesList.PONumber.ToString()))
                                InvoicesList.PONumber = Node.InnerText;
                            // The terms reference contributes only its FullName, and the last one
                            // wins if it repeats.
                            if (Node.Name.Equals(QBInvoicesList.TermsRef.ToString()))
                            {
                                foreach (XmlNode ChildNode in Node.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        InvoicesList.TermsFullName = ChildNode.InnerText;
                                }
                            }
                            // The due date goes through the same parse, regional layout and
                            // raw-text fallback as TxnDate. It reads the region name that was
                            // captured once at the start of the call.
                            if (Node.Name.Equals(QBInvoicesList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime dttest = Convert.ToDateTime(Node.InnerText);

                                    if (cultureName == "United States")
                                    {
                                        InvoicesList.DueDate = dttest.ToString(@"MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        InvoicesList.DueDate = dttest.ToString(@"dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    InvoicesList.DueDate = Node.InnerText;
                                }
                            }
                            // The sales representative is taken from the FullName child of
                            // SalesRepRef only.
                            if (Node.Name.Equals(QBInvoicesList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode ChildNode in Node.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        InvoicesList.SalesRepFullName = ChildNode.InnerText;
                                }
                            }
                            // FOB is stored as the raw element text.
                            if (Node.Name.Equals(QBInvoicesList.FOB.ToString()))
                                InvoicesList.FOB = Node.InnerText;
                            // The ship date uses the same date rules as TxnDate and DueDate. An
                            // unparseable value is kept as the raw text.
                            if (Node.Name.Equals(QBInvoicesList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime dttest = Convert.ToDateTime(Node.InnerText);

                                    if (cultureName == "United States")
                                    {
                                        InvoicesList.ShipDate = dttest.ToString(@"MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        InvoicesList.ShipDate = dttest.ToString(@"dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    InvoicesList.ShipDate = Node.InnerText;
                                }
                            }
                            // The shipping method contributes only its FullName.
                            if (Node.Name.Equals(QBInvoicesList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode ChildNode in Node.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        InvoicesList.ShipMethodFullName = ChildNode.InnerText;
                                }
                            }
                            // The memo text is copied whole, including any line breaks it
                            // contains.
                            if (Node.Name.Equals(QBInvoicesList.Memo.ToString()))
                                InvoicesList.Memo = Node.InnerText;
                            // The header sales tax item is read by FullName only, into
                            // ItemSalesTaxFullName. Line-level tax codes are read separately per
                            // line.
                            if (Node.Name.Equals(QBInvoicesList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode ChildNode in Node.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        InvoicesList.ItemSalesTaxFullName = ChildNode.InnerText;
                                }
                            }
                            // The percentage is kept as text, while the balance and exchange
                            // fields below are converted to decimal.
                            if (Node.Name.Equals(QBInvoicesList.SalesTaxPercentage.ToString()))
                                InvoicesList.SalesTaxPercentage = Node.InnerText;
                            // This is converted without a guard, unlike the line amounts.
                            // Non-numeric text throws out of the method, and the invoice being
                            // parsed is not added.
                            if (Node.Name.Equals(QBInvoicesList.AppliedAmount.ToString()))
                                InvoicesList.AppliedAmount = Convert.ToDecimal(Node.InnerText, CultureInfo.InvariantCulture);
                            // This is unguarded, like AppliedAmount. InvariantCulture makes the
                            // period the decimal point on every machine, so 125.50 is read as one
                            // hundred twenty-five and a half even where the comma is the local
                            // decimal mark.
                            if (Node.Name.Equals(QBInvoicesList.BalanceRemaining.ToString()))
                                InvoicesList.BalanceRemaining = Convert.ToDecimal(Node.InnerText, CultureInfo.InvariantCulture);
                            // The currency is identified only by the FullName of CurrencyRef.
                            if (Node.Name.Equals(QBInvoicesList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode ChildNode in Node.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        InvoicesList.CurrencyFullName = ChildNode.InnerText;
                                }
                            }

                            // The exchange rate uses the same unguarded invariant conversion. Text
                            // such as an empty element throws, and the invoice being parsed is not
                            // added.
                            if (Node.Name.Equals(QBInvoicesList.ExchangeRate.ToString()))
                                InvoicesList.ExchangeRate = Convert.ToDecimal(Node.InnerText, CultureInfo.InvariantCulture);
                            // The home-currency balance is converted in the same unguarded way as
                            // BalanceRemaining.
                            if (Node.Name.Equals(QBInvoicesList.BalanceRemainingInHomeCurrency.ToString()))
                                InvoicesList.BalanceRemainingInHomeCurrency = Convert.ToDecimal(Node.InnerText, CultureInfo.InvariantCulture);
                            // The paid flag is stored as the response text.
                            if (Node.Name.Equals(QBInvoicesList.IsPaid.ToString()))
                                InvoicesList.IsPaid = Node.InnerText;
                            // The customer message is read by the FullName of CustomerMsgRef only.
                            if (Node.Name.Equals(QBInvoicesList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode ChildNode in Node.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        InvoicesList.CustomerMsgFullName = ChildNode.InnerText;
                                }
                            }
                            // The print, email and tax-included flags below are all copied as
                            // text, without conversion.
                            if (Node.Name.Equals(QBInvoicesList.IsToBePrinted.ToString()))
                                InvoicesList.IsToBePrinted = Node.InnerText;
                            if (Node.Name.Equals(QBInvoicesList.IsToBeEmailed.ToString()))
                                InvoicesList.IsToBeEmailed = Node.InnerText;
                            if (Node.Name.Equals(QBInvoicesList.IsTaxIncluded.ToString()))
                                InvoicesList.IsTaxIncluded = Node.InnerText;
                            // The customer's tax code reference contributes only its FullName.
                            if (Node.Name.Equals(QBInvoicesList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode ChildNode in Node.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        InvoicesList.CustomerSalesTaxCodeFullName = ChildNode.InnerText;
                                }
                            }

                            // The suggested discount amount is also converted without a guard.
                            // Non-numeric text throws out of the method.
                            if (Node.Name.Equals(QBInvoicesList.SuggestedDiscountAmount.ToString()))
                                InvoicesList.SuggestedDiscountAmount = Convert.ToDecimal(Node.InnerText, CultureInfo.InvariantCulture);
                            // The suggested discount date follows the same parse, regional layout
                            // and raw-text fallback as the other header dates.
                            if (Node.Name.Equals(QBInvoicesList.SuggestedDiscountDate.ToString()))
                            {
                                try
                                {
                                    DateTime dttest = Convert.ToDateTime(Node.InnerText);

                                    if (cultureName == "United States")
                                    {
                                        InvoicesList.SuggestedDiscountDate = dttest.ToString(@"MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        InvoicesList.SuggestedDiscountDate = dttest.ToString(@"dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    InvoicesList.SuggestedDiscountDate = Node.InnerText;
                                }
                            }
                            // Other is copied as raw text.
                            if (Node.Name.Equals(QBInvoicesList.Other.ToString()))
                                InvoicesList.Other = Node.InnerText;

                            // If an invoice has several LinkedTxn elements, each one overwrites
                            // the previous. Only the last linked transaction ID is kept.
                            if (Node.Name.Equals(QBInvoicesList.LinkedTxn.ToString()))
                            {
                                // Only the TxnID child of LinkedTxn is read. Any other child, such
                                // as a type or amount, is passed over.
                                foreach (XmlNode ChildNode in Node.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals(QBInvoicesList.TxnID.ToString()))
                                        InvoicesList.LinkTxnID = ChildNode.InnerText;

                                }
                            }
                            // Every member written for a top-level line uses the index intItemNo,
                            // so the per-line members stay aligned by line position: slot 2 of
                            // ItemFullName, Quantity and Amount all describe the third line. A
                            // member that a line lacks keeps its slot as the new record had it.
                            if (Node.Name.Equals(QBInvoicesList.InvoiceLineRet.ToString()))
                            {
                                foreach (XmlNode ChildNode in Node.ChildNodes)
                                {
                                    // The line ID goes into TxnLineID at the current item index.
                                    if (ChildNode.Name.Equals(QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters are cut to their
                                        // first 36 and trimmed. A 40-character ID keeps characters
                                        // 0 to 35. IDs of 36 characters or fewer are kept as they
                                        // are, untrimmed.
                                        if (ChildNode.InnerText.Length > 36)
                                        {
                                            // Remove(36, Length - 36) keeps the first 36
                                            // characters, the same as Substring(0, 36). The trim
                                            // that follows can make the result shorter, for
                                            // example 35 characters when the 36th character kept
                                            // is a space.
                                            InvoicesList.TxnLineID[intItemNo] = ChildNode.InnerText.Remove(36, ChildNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            InvoicesList.TxnLineID[intItemNo] = ChildNode.InnerText;
                                        }
                                    }
                                    // Only FullName is read from the item reference. Its ListID is
                                    // passed over.
                                    if (ChildNode.Name.Equals(QBInvoicesList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode item in ChildNode.ChildNodes)
                                        {
                                            if (item.Name.Equals(QBInvoicesList.FullName.ToString()))
                                            {
                                                // Item full names longer than 159 characters are cut
                                                // to the first 159 and trimmed. A 200-character name
                                                // keeps 159. Shorter names are stored unchanged.
                                                if (item.InnerText.Length > 159)
                                                {
                                                    // For a 200-character name, Remove(159, 41) drops
                                                    // the last 41 characters, and Trim may then remove
                                                    // trailing spaces from the 159 that remain.
                                                    InvoicesList.ItemFullName[intItemNo] = item.InnerText.Remove(159, item.InnerText.Length - 159).Trim();
                                                }
                                                else
                                                {
                                                    InvoicesList.ItemFullName[intItemNo] = item.InnerText;
                                                }
                                            }
                                        }
                                    }

                                    // The description is stored whole, with no length cut.
                                    if (ChildNode.Name.Equals(QBInvoicesList.Desc.ToString()))
                                        InvoicesList.Desc[intItemNo] = ChildNode.InnerText;

                                    // When the conversion succeeds, the cast to decimal? always
                                    // wraps a real value, so a readable quantity never leaves the
                                    // slot null.
                                    if (ChildNode.Name.Equals(QBInvoicesList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // A quantity that cannot be converted is skipped
                                            // silently. The slot keeps whatever value the array
                                            // held before.
                                            InvoicesList.Quantity[intItemNo] = Convert.ToDecimal(ChildNode.InnerText, CultureInfo.InvariantCulture) as decimal?;
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    // The unit of measure text goes into the member named UOM at
                                    // the same index.
                                    if (ChildNode.Name.Equals(QBInvoicesList.UnitOfMeasure.ToString()))
                                        InvoicesList.UOM[intItemNo] = ChildNode.InnerText;

                                    // If several FullName children appear, the last one wins, as
                                    // for the other references.
                                    if (ChildNode.Name.Equals(QBInvoicesList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode item in ChildNode.ChildNodes)
                                        {
                                            if (item.Name.Equals(QBInvoicesList.FullName.ToString()))
                                            {
                                                InvoicesList.OverrideUOMFullName[intItemNo] = item.InnerText;
                                            }
                                        }
                                    }
                                    // The rate is converted with InvariantCulture, so a period is
                                    // the decimal point whatever the machine's culture.
                                    if (ChildNode.Name.Equals(QBInvoicesList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            // An unreadable rate is ignored, and the slot keeps
                                            // its previous value.
                                            InvoicesList.Rate[intItemNo] = Convert.ToDecimal(ChildNode.InnerText, CultureInfo.InvariantCulture) as decimal?;
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    // The amount is stored as sent. It is not recomputed from
                                    // quantity and rate.
                                    if (ChildNode.Name.Equals(QBInvoicesList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            // An unreadable amount is ignored in the same way as
                                            // quantity and rate.
                                            InvoicesList.Amount[intItemNo] = Convert.ToDecimal(ChildNode.InnerText, CultureInfo.InvariantCulture) as decimal?;
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // The inventory site is read by FullName only, into
                                    // InventorySiteRefFullName at the current line.
                                    if (ChildNode.Name.Equals(QBInvoicesList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode item in ChildNode.ChildNodes)
                                        {
                                            if (item.Name.Equals(QBInvoicesList.FullName.ToString()))
                                            {
                                                InvoicesList.InventorySiteRefFullName[intItemNo] = item.InnerText;
                                            }
                                        }
                                    }

                                    // The service date is written at intItemNo, so it lines up
                                    // with the other members of the same line.
                                    if (ChildNode.Name.Equals(QBInvoicesList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            // Service dates use the same parse, regional format
                                            // and raw-text fallback as the header dates, stored
                                            // per item line.
                                            DateTime dttest = Convert.ToDateTime(ChildNode.InnerText);

                                            if (cultureName == "United States")
                                            {
                                                InvoicesList.ServiceDate[intItemNo] = dttest.ToString(@"MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                InvoicesList.ServiceDate[intItemNo] = dttest.ToString(@"dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            InvoicesList.ServiceDate[intItemNo] = ChildNode.InnerText;
                                        }
                                    }
                                    // Each line's tax code FullName is stored per line, separately
                                    // from the header tax fields.
                                    if (ChildNode.Name.Equals(QBInvoicesList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode item in ChildNode.ChildNodes)
                                        {
                                            if (item.Name.Equals(QBInvoicesList.FullName.ToString()))
                                            {
                                                InvoicesList.SalesTaxCodeFullName[intItemNo] = item.InnerText;
                                            }
                                        }
                                    }

                                    // The two custom text fields are copied as raw text into the
                                    // line's slot.
                                    if (ChildNode.Name.Equals(QBInvoicesList.Other1.ToString()))
                                        InvoicesList.Other1[intItemNo] = ChildNode.InnerText;
                                    if (ChildNode.Name.Equals(QBInvoicesList.Other2.ToString()))
                                        InvoicesList.Other2[intItemNo] = ChildNode.InnerText;
                                }
                                // The item index moves on after each InvoiceLineRet, whether or
                                // not it held any recognised child. Three item lines fill slots 0,
                                // 1 and 2 of every per-line array.
                                intItemNo += 1;
                            }
                            if (Node.Name.Equals(QBInvoicesList.InvoiceLineGroupRet.ToString()))
                            {
                                // The group-line index carries on across the InvoiceLineGroupRet
                                // elements. Group-line arrays are therefore indexed across the
                                // whole invoice, so a later group does not overwrite an earlier
                                // one.
                                foreach (XmlNode ChildNode in Node.ChildNodes)
                                {
                                    // intGroupNo moves only after this loop ends. So the group's
                                    // own line ID, item name, description, quantity, unit and
                                    // print flag land in the same slot whether they come before or
                                    // after its nested lines.
                                    if (ChildNode.Name.Equals(QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        // This is the same 36-character cut as for item line IDs,
                                        // applied to the group's own line ID.
                                        if (ChildNode.InnerText.Length > 36)
                                        {
                                            InvoicesList.GroupTxnLineID[intGroupNo] = ChildNode.InnerText.Remove(36, ChildNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            InvoicesList.GroupTxnLineID[intGroupNo] = ChildNode.InnerText;
                                        }
                                    }

                                    // Group item names are stored whole. The 159-character cut is
                                    // applied only to top-level item names.
                                    if (ChildNode.Name.Equals(QBInvoicesList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode item in ChildNode.ChildNodes)
                                        {
                                            if (item.Name.Equals(QBInvoicesList.FullName.ToString()))
                                            {
                                                InvoicesList.ItemGroupFullName[intGroupNo] = item.InnerText;
                                            }
                                        }
                                    }

                                    // A Desc that is a direct child of the group fills GroupDesc.
                                    // A Desc inside a nested line fills GroupLineDesc instead.
                                    if (ChildNode.Name.Equals(QBInvoicesList.Desc.ToString()))
                                        InvoicesList.GroupDesc[intGroupNo] = ChildNode.InnerText;

                                    // A group quantity that cannot be read is skipped, and the
                                    // slot keeps its earlier value.
                                    if (ChildNode.Name.Equals(QBInvoicesList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            InvoicesList.GroupQuantity[intGroupNo] = Convert.ToDecimal(ChildNode.InnerText, CultureInfo.InvariantCulture) as decimal?;
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    // The group's unit of measure is stored at the group index.
                                    if (ChildNode.Name.Equals(QBInvoicesList.UnitOfMeasure.ToString()))
                                        InvoicesList.GroupUOM[intGroupNo] = ChildNode.InnerText;

                                    // The print-items flag is kept as text at the group index.
                                    if (ChildNode.Name.Equals(QBInvoicesList.IsPrintItemsInGroup.ToString()))
                                        InvoicesList.IsPrintItemsInGroup[intGroupNo] = ChildNode.InnerText;

                                    // A line nested inside a group fills the GroupLine arrays, not
                                    // the item-line arrays used for top-level lines.
                                    if (ChildNode.Name.Equals(QBInvoicesList.InvoiceLineRet.ToString()))
                                    {
                                        // Each child of the nested line is written at
                                        // intGroupLine, which counts lines across all groups of
                                        // the invoice rather than within this group.
                                        foreach (XmlNode item in ChildNode.ChildNodes)
                                        {
                                            if (item.Name.Equals(QBInvoicesList.TxnLineID.ToString()))
                                            {
                                                // This is the same 36-character cut, applied to a
                                                // line inside a group.
                                                if (item.InnerText.Length > 36)
                                                {
                                                    // This is the same 36-character cut as for top-level
                                                    // line IDs, stored in GroupLineTxnLineID.
                                                    InvoicesList.GroupLineTxnLineID[intGroupLine] = item.InnerText.Remove(36, item.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    InvoicesList.GroupLineTxnLineID[intGroupLine] = item.InnerText;
                                                }
                                            }

                                            if (item.Name.Equals(QBInvoicesList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode item1 in item.ChildNodes)
                                                {
                                                    if (item1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                    {
                                                        // Item names on lines inside a group are stored
                                                        // without the 159-character cut used for top-level
                                                        // lines.
                                                        InvoicesList.GroupLineItemFullName[intGroupLine] = item1.InnerText;
                                                    }
                                                }
                                            }

                                            if (item.Name.Equals(QBInvoicesList.Desc.ToString()))
                                                InvoicesList.GroupLineDesc[intGroupLine] = item.InnerText;

                                            // A nested line's quantity that cannot be read is
                                            // ignored silently.
                                            if (item.Name.Equals(QBInvoicesList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    InvoicesList.GroupLineQuantity[intGroupLine] = Convert.ToDecimal(item.InnerText, CultureInfo.InvariantCulture) as decimal?;
                                                }
                                                catch
                                                {
                                                }
                                            }

                                            if (item.Name.Equals(QBInvoicesList.UnitOfMeasure.ToString()))
                                                InvoicesList.GroupLineUOM[intGroupLine] = item.InnerText;

                                            // A nested line's override unit set goes into
                                            // GroupLineOverrideUOM by FullName.
                                            if (item.Name.Equals(QBInvoicesList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode item1 in item.ChildNodes)
                                                {
                                                    if (item1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                    {
                                                        InvoicesList.GroupLineOverrideUOM[intGroupLine] = item1.InnerText;
                                                    }
                                                }
                                            }

                                            // An unreadable rate on a nested line is skipped, and
                                            // its slot keeps its value.
                                            if (item.Name.Equals(QBInvoicesList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    InvoicesList.GroupLineRate[intGroupLine] = Convert.ToDecimal(item.InnerText, CultureInfo.InvariantCulture) as decimal?;
                                                }
                                                catch
                                                {
                                                }
                                            }

                                            // An unreadable amount on a nested line is skipped in
                                            // the same way.
                                            if (item.Name.Equals(QBInvoicesList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    InvoicesList.GroupLineAmount[intGroupLine] = Convert.ToDecimal(item.InnerText, CultureInfo.InvariantCulture) as decimal?;
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            if (item.Name.Equals(QBInvoicesList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    // Group-line service dates follow the same rule,
                                                    // stored at the group-line index.
                                                    DateTime dttest = Convert.ToDateTime(item.InnerText);

                                                    if (cultureName == "United States")
                                                    {
                                                        InvoicesList.GroupLineServiceDate[intGroupLine] = dttest.ToString(@"MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        InvoicesList.GroupLineServiceDate[intGroupLine] = dttest.ToString(@"dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    InvoicesList.GroupLineServiceDate[intGroupLine] = item.InnerText;
                                                }
                                            }
                                            // A nested line's tax code FullName is stored at the
                                            // group-line index.
                                            if (item.Name.Equals(QBInvoicesList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode item1 in item.ChildNodes)
                                                {
                                                    if (item1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                    {
                                                        InvoicesList.GroupLineSalesTaxCodeFullName[intGroupLine] = item1.InnerText;
                                                    }
                                                }
                                            }

                                            // The custom text fields of nested lines are copied as
                                            // raw text.
                                            if (item.Name.Equals(QBInvoicesList.Other1.ToString()))
                                                InvoicesList.GroupLineOther1[intGroupLine] = item.InnerText;
                                            if (item.Name.Equals(QBInvoicesList.Other2.ToString()))
                                                InvoicesList.GroupLineOther2[intGroupLine] = item.InnerText;
                                        }
                                        // This links each nested line back to the group that holds
                                        // it. With a first group of two lines and a second group
                                        // of one line, the three lines get group-line indexes 0, 1
                                        // and 2, and GroupLineGroupIndex holds 0, 0 and 1.
                                        InvoicesList.GroupLineGroupIndex[intGroupLine] = intGroupNo;
                                        // Only InvoiceLineRet elements nested in the group advance
                                        // the group-line index. Other group children such as Desc
                                        // or Quantity do not move it.
                                        intGroupLine += 1;
                                    }
                                }
                                // The group index moves on once per InvoiceLineGroupRet, after all
                                // of that group's own lines are read.
                                intGroupNo += 1;
                            }
                        }
                        // Each record is added only after all of its child elements are read, so a
                        // partly built invoice is never in the collection unless an exception
                        // escapes.
                        Add(InvoicesList);
                    }
                    else
                    {
                        // On cancellation the method returns null instead of the collection.
                        // Invoices added before this point stay in the instance, but the caller
                        // does not receive them through the return value.
                        return null;
                    }

                }
                // This clears the parsed document once all invoices are read. It runs only when
                // the loop completes without cancellation.
                outputXMLDoc.RemoveAll();
            }
            // The collection is returned with every record it holds, including any records added
            // by earlier calls on this instance. When the response was empty, it is returned
            // unchanged.
            return this;

        }
    }
}
