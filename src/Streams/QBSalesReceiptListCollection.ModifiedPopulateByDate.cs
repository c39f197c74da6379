/*
 * Asks a query helper for sales receipts between two dates, parses each receipt element of the XML
 * reply into a new SalesReceiptList and appends it to this collection. Header values become single
 * fields, stand-alone lines fill per-line arrays indexed by Counter, and line groups and their
 * nested lines fill group arrays indexed by GroupCounter and LineCounter. The raw reply is stored
 * in XmlFileData, which GetXmlFileData returns, and the ISIS writers read the parsed fields back
 * from each record. Between receipts the importer form's background worker is polled, and a
 * pending cancel makes the method return null.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using BriveVel;
using QuickBookEntities;
using System.Xml;
using System.Globalization;
using System.ComponentModel;
using System.Windows.Forms;

namespace Streams
{
    public partial class QBSalesReceiptListCollection : Collection<SalesReceiptList>
    {
        /// <summary>
        /// FromDate and ToDate are passed on unchanged, with no check here that FromDate is not
        /// after ToDate. The result is this same instance, or null when the load is cancelled
        /// partway.
        /// </summary>
        public Collection<SalesReceiptList> ModifiedPopulateSalesReceiptList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            string resultXMLStr = string.Empty;
            // The request name selects the query type, and the two dates go to the helper as
            // given. The returned text is the only input the rest of the method parses.
            resultXMLStr = QBCommonUtilities.ModifiedGetListFromQuickBook("SalesReceiptQueryRq", QBFileName, FromDate, ToDate);
            // Declared once outside the loop but given a fresh instance for each receipt, so no
            // two records share arrays or field values.
            SalesReceiptList objSalesReceiptList;
            // The background worker is taken from the open TransactionImporter form so the parse
            // can watch its cancellation flag. The form must be open under that name, otherwise
            // the cast gives null and reading the worker throws.
            TransactionImporter.TransactionImporter frmTransactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker reference is read once per call. Only its CancellationPending flag is
            // used below, and nothing here reports progress through it.
            BackgroundWorker bgQBItemLoader = frmTransactionImporter.backgroundWorkerQBItemLoader;
            // One document per call holds the whole reply while the receipts are walked. It is
            // emptied at the end of a completed run.
            XmlDocument docQBItem = new XmlDocument();
            // Starts empty and is set on the next step. Every date conversion in the parse reads
            // this one value rather than querying the region again.
            String RegionQBConnection = string.Empty;
            // The region's English name is read once per call and decides the text format of every
            // date below. It is compared as a plain string with "United States", so any other
            // region gets the day-first format.
            RegionQBConnection = RegionInfo.CurrentRegion.EnglishName;
            // An empty reply means no request result, and the collection is returned unchanged
            // without touching the XML document.
            if (resultXMLStr != string.Empty)
            {
                // LoadXml throws on text that is not well-formed XML. Nothing here catches that,
                // so the caller gets the exception, no record is added and XmlFileData keeps its
                // earlier value, because it is assigned only after the load succeeds.
                docQBItem.LoadXml(resultXMLStr);
                // The raw reply text is kept on the collection alongside the parsed records.
                this.XmlFileData = resultXMLStr;
                // Only the receipt elements are walked. GetElementsByTagName matches at any depth,
                // and each match becomes one record.
                XmlNodeList QBItemNodeList = docQBItem.GetElementsByTagName(Convert.ToString(QBSalesReceiptList.SalesReceiptRet));

                // Receipts are visited in document order, so they are appended to the collection
                // in the order the reply lists them.
                foreach (XmlNode QBItemNode in QBItemNodeList)
                {
                    // The cancellation flag is checked once per receipt before parsing starts. A
                    // receipt already being parsed always finishes, and cancellation is noticed at
                    // the next receipt.
                    if (!bgQBItemLoader.CancellationPending)
                    {
                        // Counter indexes the receipt's stand-alone lines and GroupCounter indexes
                        // its line groups. Both restart at zero for every receipt, so index 0 in
                        // each per-line array always belongs to the first line or group of this
                        // receipt.
                        int Counter = 0;
                        // Line groups are counted separately from stand-alone lines, so the first
                        // group is at group slot 0 even when three stand-alone lines came before
                        // it.
                        int GroupCounter = 0;
                        // LineCounter also restarts per receipt, so the GroupLine arrays of each
                        // record only hold lines from that receipt's own groups.
                        int LineCounter = 0;
                        // The relative path counts only lines nested one level inside groups that
                        // are direct children of the receipt. For example, 10 direct children with
                        // two groups of 8 lines each give 16 nested lines, and the maximum is 16.
                        // With 23 children and 3 nested lines it is 23.
                        int groupLineSize = Math.Max(QBItemNode.ChildNodes.Count, QBItemNode.SelectNodes(Convert.ToString(QBSalesReceiptList.SalesReceiptLineGroupRet) + "/" + Convert.ToString(QBSalesReceiptList.SalesReceiptLineRet)).Count);
                        // The new record has no values yet. Any header field whose element is
                        // missing from the reply stays null.
                        objSalesReceiptList = new SalesReceiptList();
                        // Every per-line array is sized to the receipt's direct child count. Each
                        // line or group is itself one direct child, so the number of lines or
                        // groups can never exceed this length. Three lines plus twenty header
                        // fields give 23 slots, of which only slots 0 to 2 are filled and the rest
                        // stay null. The GroupLine arrays get groupLineSize slots, enough for
                        // every line nested in the receipt's groups.
                        objSalesReceiptList.Amount = new Nullable<decimal>[QBItemNode.ChildNodes.Count];
                        // Desc, like every array sized by the direct child count, is indexed by
                        // Counter and holds stand-alone lines only.
                        objSalesReceiptList.Desc = new string[QBItemNode.ChildNodes.Count];
                        // GroupDesc is indexed by GroupCounter, so slot N describes the Nth group
                        // of the receipt.
                        objSalesReceiptList.GroupDesc = new string[QBItemNode.ChildNodes.Count];
                        // The GroupLine arrays are indexed by LineCounter, and a nested line
                        // stores its amount here, not in Amount.
                        objSalesReceiptList.GroupLineAmount = new Nullable<decimal>[groupLineSize];
                        objSalesReceiptList.GroupLineDesc = new string[groupLineSize];
                        objSalesReceiptList.GroupLineQuantity = new Nullable<decimal>[groupLineSize];
                        objSalesReceiptList.GroupLineTxnLineID = new string[groupLineSize];
                        objSalesReceiptList.GroupLineUOM = new string[groupLineSize];
                        // GroupTxnLineID holds the group's own line ID per group slot. The IDs of
                        // the lines inside a group go to GroupLineTxnLineID.
                        objSalesReceiptList.GroupTxnLineID = new string[QBItemNode.ChildNodes.Count];

                        objSalesReceiptList.GroupLineItemFullName = new string[groupLineSize];
                        objSalesReceiptList.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        objSalesReceiptList.GroupLineOther1 = new string[groupLineSize];
                        objSalesReceiptList.GroupLineOther2 = new string[groupLineSize];
                        // GroupLineGroupIndex records, for each nested line, the group slot it
                        // came from. It is nullable so that unused slots stay null.
                        objSalesReceiptList.GroupLineGroupIndex = new int?[groupLineSize];
                        objSalesReceiptList.GroupLineOverrideUOM = new string[groupLineSize];
                        objSalesReceiptList.GroupLineRate = new Nullable<decimal>[groupLineSize];
                        objSalesReceiptList.GroupLineServiceDate = new string[groupLineSize];
                        // GroupLineTxnLineID was already given an array of the same size a few
                        // steps earlier. This second assignment just replaces that empty array
                        // with another empty one.
                        objSalesReceiptList.GroupLineTxnLineID = new string[groupLineSize];

                        // Group quantities are per group slot and nullable, so a group with no
                        // quantity element leaves its slot null.
                        objSalesReceiptList.GroupQuantity = new Nullable<decimal>[QBItemNode.ChildNodes.Count];
                        objSalesReceiptList.IsPrintItemsInGroup = new string[QBItemNode.ChildNodes.Count];
                        objSalesReceiptList.Other1 = new string[QBItemNode.ChildNodes.Count];
                        objSalesReceiptList.Other2 = new string[QBItemNode.ChildNodes.Count];
                        objSalesReceiptList.OverrideUOMFullName = new string[QBItemNode.ChildNodes.Count];
                        // ItemFullName is what both ISIS writers walk to emit OR2 lines. They also
                        // pass each name on to GetItemList, so item lookups there use the name as
                        // cut to 25 characters below.
                        objSalesReceiptList.ItemFullName = new string[QBItemNode.ChildNodes.Count];
                        objSalesReceiptList.ItemGroupFullName = new string[QBItemNode.ChildNodes.Count];
                        // Quantity gets the same length as ItemFullName. The file writers read
                        // Quantity[index] for every ItemFullName index, so this equal length is
                        // what keeps those reads in range.
                        objSalesReceiptList.Quantity = new Nullable<decimal>[QBItemNode.ChildNodes.Count];
                        objSalesReceiptList.Rate = new Nullable<decimal>[QBItemNode.ChildNodes.Count];
                        objSalesReceiptList.LineClassRefFullName = new string[QBItemNode.ChildNodes.Count];
                        objSalesReceiptList.InventorySiteRefFullName = new string[QBItemNode.ChildNodes.Count];
                        objSalesReceiptList.SalesTaxCodeFullName = new string[QBItemNode.ChildNodes.Count];
                        objSalesReceiptList.ServiceDate = new string[QBItemNode.ChildNodes.Count];
                        objSalesReceiptList.TxnLineID = new string[QBItemNode.ChildNodes.Count];
                        objSalesReceiptList.UOM = new string[QBItemNode.ChildNodes.Count];

                        // Each child is tested against every known element name in turn, and
                        // unrecognised elements are skipped. If a tag appears more than once, the
                        // last occurrence wins for single-valued fields.
                        foreach (XmlNode ChildNode in QBItemNode.ChildNodes)
                        {
                            // TxnID is kept as raw text. GenerateISISFileFormatEDI_OUTBOX writes
                            // it into each OR1 order line.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.TxnID)))
                                objSalesReceiptList.TxnID = ChildNode.InnerText;
                            // The transaction number is stored as text and is not converted to a
                            // number.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.TxnNumber)))
                                objSalesReceiptList.TxnNumber = ChildNode.InnerText;

                            #region CustomerRef
                            // Reference elements are unpacked by their ListID and FullName
                            // children. Other children of the reference are ignored.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.CustomerRef)))
                            {
                                // The reference children are scanned in order, so if a child name
                                // repeats, its last value is the one kept.
                                foreach (XmlNode TempNode in ChildNode.ChildNodes)
                                {
                                    // CustomerListID is the customer field written into the OR1
                                    // line by GenerateISISFileFormatEDI_OUTBOX.
                                    if (TempNode.Name.Equals(QBSalesReceiptList.ListID.ToString()))
                                        objSalesReceiptList.CustomerListID = TempNode.InnerText;
                                    // CustomerRefFullName controls customer handling in both ISIS
                                    // writers. When it stays null they write no customer record
                                    // for this receipt.
                                    if (TempNode.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                        objSalesReceiptList.CustomerRefFullName = TempNode.InnerText;
                                }
                            }
                            #endregion

                            #region ClassRef
                            // Only a ClassRef that is a direct child of the receipt lands here. A
                            // ClassRef inside a line is matched in the line loop and goes to
                            // LineClassRefFullName instead.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.ClassRef)))
                            {
                                foreach (XmlNode TempNode in ChildNode.ChildNodes)
                                {
                                    // Only the full name is kept, and any ListID in the reference
                                    // is ignored.
                                    if (TempNode.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                        objSalesReceiptList.ClassRefFullName = TempNode.InnerText;
                                }
                            }
                            #endregion

                            #region TemplateRef
                            // The template reference is reduced to its full name, like the other
                            // header references.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.TemplateRef)))
                            {
                                foreach (XmlNode TempNode in ChildNode.ChildNodes)
                                {
                                    if (TempNode.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                        objSalesReceiptList.TemplateRefFullName = TempNode.InnerText;
                                }
                            }
                            #endregion
                            // TxnDate ends up as a formatted string, not a DateTime.
                            // GenerateISISFileFormatEDI_OUTBOX converts it back with
                            // Convert.ToDateTime, so it is parsed twice on its way out.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.TxnDate)))
                            {
                                // Convert.ToDateTime throws on text the current culture cannot
                                // read as a date, and the catch below turns that into the raw-text
                                // fallback.
                                try
                                {
                                    // Dates are parsed with the current culture and rewritten
                                    // month-first for the United States and day-first elsewhere.
                                    // For example, 2014-03-05 becomes 03/05/2014 or 05/03/2014.
                                    DateTime txnDate = Convert.ToDateTime(ChildNode.InnerText);
                                    // Exactly one of the two format strings is chosen, and the
                                    // choice depends only on the region name read at the start.
                                    if (RegionQBConnection == "United States")
                                    {
                                        objSalesReceiptList.TxnDate = txnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                        objSalesReceiptList.TxnDate = txnDate.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    // On failure the element's text is stored exactly as received.
                                    // TxnDate can therefore hold either a reformatted date or the
                                    // original string.
                                    objSalesReceiptList.TxnDate = ChildNode.InnerText;
                                }
                            }

                            // RefNumber is the key that both ISIS writers repeat on every OR1, OR2
                            // and OR4 line of a receipt.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.RefNumber)))
                                objSalesReceiptList.RefNumber = ChildNode.InnerText;

                            #region BillAddress
                            // Only the first two billing address lines and the city, state, postal
                            // code and country are kept, and all are stored as text.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.BillAddress)))
                            {
                                // Each address child is matched by name. Address lines other than
                                // the first two match no test and are dropped.
                                foreach (XmlNode TempNode in ChildNode.ChildNodes)
                                {
                                    // Addr1 through Country feed the billing part of the OR1 line
                                    // in GenerateISISFileFormatEDI_OUTBOX.
                                    if (TempNode.Name.Equals(QBSalesReceiptList.Addr1.ToString()))
                                        objSalesReceiptList.Addr1 = TempNode.InnerText;
                                    if (TempNode.Name.Equals(QBSalesReceiptList.Addr2.ToString()))
                                        objSalesReceiptList.Addr2 = TempNode.InnerText;
                                    if (TempNode.Name.Equals(QBSalesReceiptList.City.ToString()))
                                        objSalesReceiptList.City = TempNode.InnerText;
                                    if (TempNode.Name.Equals(QBSalesReceiptList.State.ToString()))
                                        objSalesReceiptList.State = TempNode.InnerText;
                                    if (TempNode.Name.Equals(QBSalesReceiptList.PostalCode.ToString()))
                                        objSalesReceiptList.PostalCode = TempNode.InnerText;
                                    // If Country is absent it stays null, and string concatenation
                                    // in the writers then adds nothing for it.
                                    if (TempNode.Name.Equals(QBSalesReceiptList.Country.ToString()))
                                        objSalesReceiptList.Country = TempNode.InnerText;
                                }
                            }
                            #endregion

                            #region ShipAddress
                            // The shipping address uses the same child names as the billing
                            // address but fills the Ship-prefixed fields.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.ShipAddress)))
                            {
                                // These Ship-prefixed fields are the address that
                                // GenerateISISFileFormat puts into its OR1 order data.
                                foreach (XmlNode TempNode in ChildNode.ChildNodes)
                                {
                                    if (TempNode.Name.Equals(QBSalesReceiptList.Addr1.ToString()))
                                        objSalesReceiptList.ShipAddr1 = TempNode.InnerText;
                                    if (TempNode.Name.Equals(QBSalesReceiptList.Addr2.ToString()))
                                        objSalesReceiptList.ShipAddr2 = TempNode.InnerText;
                                    if (TempNode.Name.Equals(QBSalesReceiptList.City.ToString()))
                                        objSalesReceiptList.ShipCity = TempNode.InnerText;
                                    if (TempNode.Name.Equals(QBSalesReceiptList.State.ToString()))
                                        objSalesReceiptList.ShipState = TempNode.InnerText;
                                    if (TempNode.Name.Equals(QBSalesReceiptList.PostalCode.ToString()))
                                        objSalesReceiptList.ShipPostalCode = TempNode.InnerText;
                                    // ShipCountry is the last field of that OR1 data before its
                                    // closing separator.
                                    if (TempNode.Name.Equals(QBSalesReceiptList.Country.ToString()))
                                        objSalesReceiptList.ShipCountry = TempNode.InnerText;
                                }
                            }

                            #endregion

                            // IsPending is kept as the element's text rather than a bool, like the
                            // other flag fields.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.IsPending)))
                                objSalesReceiptList.IsPending = ChildNode.InnerText;
                            // The check number is stored as text, so any leading zeros are kept.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.CheckNumber)))
                                objSalesReceiptList.CheckNumber = ChildNode.InnerText;

                            #region PaymentMethodRef
                            // Only the payment method's full name is taken from its reference.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.PaymentMethodRef)))
                            {
                                foreach (XmlNode TempNode in ChildNode.ChildNodes)
                                {
                                    if (TempNode.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                        objSalesReceiptList.PaymentMethodRefFullName = TempNode.InnerText;
                                }
                            }
                            #endregion

                            // The due date follows the same regional formatting and raw-text
                            // fallback as the transaction date.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.DueDate)))
                            {
                                try
                                {
                                    // The local reuses the name txnDate, but it holds the due
                                    // date.
                                    DateTime txnDate = Convert.ToDateTime(ChildNode.InnerText);
                                    if (RegionQBConnection == "United States")
                                    {
                                        objSalesReceiptList.DueDate = txnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                        objSalesReceiptList.DueDate = txnDate.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    // As with the transaction date, an unreadable due date keeps
                                    // its raw text.
                                    objSalesReceiptList.DueDate = ChildNode.InnerText;
                                }
                            }

                            #region SalesRepRef
                            // The sales rep is reduced to the full name of its reference.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.SalesRepRef)))
                            {
                                foreach (XmlNode TempNode in ChildNode.ChildNodes)
                                {
                                    if (TempNode.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                        objSalesReceiptList.SalesRepRefFullName = TempNode.InnerText;
                                }
                            }
                            #endregion

                            // The ship date follows the same regional formatting and raw-text
                            // fallback as the transaction date.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.ShipDate)))
                            {
                                // GenerateISISFileFormatEDI_OUTBOX converts ShipDate back to a
                                // DateTime twice per order line. A missing ship date stays null,
                                // and Convert.ToDateTime turns null into DateTime.MinValue there.
                                try
                                {
                                    DateTime txnDate = Convert.ToDateTime(ChildNode.InnerText);
                                    if (RegionQBConnection == "United States")
                                    {
                                        objSalesReceiptList.ShipDate = txnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                        objSalesReceiptList.ShipDate = txnDate.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    // The raw-text fallback also reaches that writer, which must
                                    // then parse the unconverted text.
                                    objSalesReceiptList.ShipDate = ChildNode.InnerText;
                                }
                            }

                            #region ShipMethodRef
                            // The ship method's full name is written into the OR1 line by
                            // GenerateISISFileFormatEDI_OUTBOX.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.ShipMethodRef)))
                            {
                                foreach (XmlNode TempNode in ChildNode.ChildNodes)
                                {
                                    if (TempNode.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                        objSalesReceiptList.ShipMethodRefFullName = TempNode.InnerText;
                                }
                            }
                            #endregion

                            // FOB is copied as text with no conversion.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.FOB)))
                                objSalesReceiptList.FOB = ChildNode.InnerText;

                            #region ItemSalesTaxRef
                            // The item sales tax reference keeps only its full name.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.ItemSalesTaxRef)))
                            {
                                foreach (XmlNode TempNode in ChildNode.ChildNodes)
                                {
                                    if (TempNode.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                        objSalesReceiptList.ItemSalesTaxFullName = TempNode.InnerText;
                                }
                            }
                            #endregion

                            // Unlike TotalAmount, the tax percentage stays text and is never
                            // parsed, so odd values cannot stop the load here.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.SalesTaxPercentage)))
                                objSalesReceiptList.SalesTaxPercentage = ChildNode.InnerText;

                            // TotalAmount is converted without a try block, so a non-numeric total
                            // throws and ends the whole load.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.TotalAmount)))
                                objSalesReceiptList.TotalAmount = Convert.ToDecimal(ChildNode.InnerText, CultureInfo.InvariantCulture);

                            #region CurrencyRef
                            // The currency is stored by full name only.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.CurrencyRef)))
                            {
                                foreach (XmlNode TempNode in ChildNode.ChildNodes)
                                {
                                    if (TempNode.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                        objSalesReceiptList.CurrencyFullName = TempNode.InnerText;
                                }
                            }
                            #endregion

                            // Memo is written twice by GenerateISISFileFormatEDI_OUTBOX, at the
                            // end of the OR1 line and in the OR4 line.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.Memo)))
                                objSalesReceiptList.Memo = ChildNode.InnerText;

                            #region CustomerMsgRef
                            // The customer message reference keeps only its full name.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.CustomerMsgRef)))
                            {
                                foreach (XmlNode TempNode in ChildNode.ChildNodes)
                                {
                                    if (TempNode.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                        objSalesReceiptList.CustomerMsgFullName = TempNode.InnerText;
                                }
                            }
                            #endregion

                            // IsToBePrinted is kept as text, like the other flags.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.IsToBePrinted)))
                                objSalesReceiptList.IsToBePrinted = ChildNode.InnerText;
                            // IsToBeEmailed follows the same text-only rule.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.IsToBeEmailed)))
                                objSalesReceiptList.IsToBeEmailed = ChildNode.InnerText;
                            // IsTaxIncluded is text as well, so callers compare strings, not
                            // booleans.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.IsTaxIncluded)))
                                objSalesReceiptList.IsTaxIncluded = ChildNode.InnerText;

                            #region CustomerSalesTaxCodeRef
                            // The customer sales tax code keeps only its full name.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.CustomerSalesTaxCodeRef)))
                            {
                                foreach (XmlNode TempNode in ChildNode.ChildNodes)
                                {
                                    if (TempNode.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                        objSalesReceiptList.CustomerSalesTaxFullName = TempNode.InnerText;
                                }
                            }
                            #endregion

                            #region DepositToAccountRef
                            // The deposit account keeps only its full name.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.DepositToAccountRef)))
                            {
                                foreach (XmlNode TempNode in ChildNode.ChildNodes)
                                {
                                    if (TempNode.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                        objSalesReceiptList.DepositToAccountFullName = TempNode.InnerText;
                                }
                            }
                            #endregion

                            // Other is a single header value, separate from the per-line Other1
                            // and Other2 arrays.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.Other)))
                                objSalesReceiptList.Other = ChildNode.InnerText;

                            #region SalesReceiptLineRet
                            // A stand-alone line fills slot Counter of each line array. Fields
                            // missing from this line leave that slot null.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.SalesReceiptLineRet)))
                            {
                                // Each child of the line is tested against every line field name,
                                // and unrecognised children are skipped.
                                foreach (XmlNode TempNode in ChildNode.ChildNodes)
                                {
                                    // A repeated TxnLineID inside one line overwrites the same
                                    // Counter slot, so the last one wins.
                                    if (TempNode.Name.Equals(Convert.ToString(QBSalesReceiptList.TxnLineID)))
                                    {
                                        // Line IDs longer than 36 characters are cut to their
                                        // first 36 and trimmed, so a stored ID is never longer
                                        // than 36 characters. A 40-character ID keeps characters 0
                                        // to 35, and shorter IDs pass through unchanged.
                                        if (TempNode.InnerText.Length > 36)
                                            objSalesReceiptList.TxnLineID[Counter] = TempNode.InnerText.Remove(36, TempNode.InnerText.Length - 36).Trim();
                                        else
                                            objSalesReceiptList.TxnLineID[Counter] = TempNode.InnerText;
                                    }

                                    // Only the item's full name is read from ItemRef. A ListID in
                                    // the reference is not kept.
                                    if (TempNode.Name.Equals(Convert.ToString(QBSalesReceiptList.ItemRef)))
                                    {
                                        foreach (XmlNode TempNode1 in TempNode.ChildNodes)
                                        {
                                            if (TempNode1.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // Item full names are capped at 25 characters the
                                                // same way. A 30-character name keeps its first 25
                                                // characters, and Trim then drops any trailing space
                                                // left at the cut.
                                                if (TempNode1.InnerText.Length > 25)
                                                    objSalesReceiptList.ItemFullName[Counter] = TempNode1.InnerText.Remove(25, TempNode1.InnerText.Length - 25).Trim();
                                                else
                                                    objSalesReceiptList.ItemFullName[Counter] = TempNode1.InnerText;
                                            }
                                        }
                                    }

                                    // The line description is stored uncut, unlike the line ID and
                                    // item name.
                                    if (TempNode.Name.Equals(Convert.ToString(QBSalesReceiptList.Desc)))
                                        objSalesReceiptList.Desc[Counter] = TempNode.InnerText;
                                    // Quantity shares its slot with ItemFullName. The writers
                                    // print an empty field for a null slot because they test
                                    // HasValue first.
                                    if (TempNode.Name.Equals(Convert.ToString(QBSalesReceiptList.Quantity)))
                                    {
                                        try
                                        {
                                            // A quantity that is not a valid decimal is ignored
                                            // and the slot stays null, so null means either
                                            // "absent" or "unparsable".
                                            objSalesReceiptList.Quantity[Counter] = Convert.ToDecimal(TempNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }

                                    // The unit of measure is copied as text into the same slot.
                                    if (TempNode.Name.Equals(Convert.ToString(QBSalesReceiptList.UnitOfMeasure)))
                                        objSalesReceiptList.UOM[Counter] = TempNode.InnerText;

                                    #region OverrideUOMSetRef
                                    // Only the override unit set's full name is kept for the line.
                                    if (TempNode.Name.Equals(Convert.ToString(QBSalesReceiptList.OverrideUOMSetRef)))
                                    {
                                        foreach (XmlNode TempNode1 in TempNode.ChildNodes)
                                        {
                                            if (TempNode1.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                                objSalesReceiptList.OverrideUOMFullName[Counter] = TempNode1.InnerText;
                                        }
                                    }
                                    #endregion

                                    // The invariant culture applies here as well, so "2.5" is read
                                    // as two and a half on any machine.
                                    if (TempNode.Name.Equals(Convert.ToString(QBSalesReceiptList.Rate)))
                                    {
                                        try
                                        {
                                            // Unparsable rates are dropped silently, leaving the
                                            // slot null.
                                            objSalesReceiptList.Rate[Counter] = Convert.ToDecimal(TempNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }

                                    #region ClassRef
                                    // This is the line-level class, stored per slot and separate
                                    // from the header ClassRefFullName.
                                    if (TempNode.Name.Equals(Convert.ToString(QBSalesReceiptList.ClassRef)))
                                    {
                                        foreach (XmlNode TempNode1 in TempNode.ChildNodes)
                                        {
                                            if (TempNode1.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                                objSalesReceiptList.LineClassRefFullName[Counter] = TempNode1.InnerText;
                                        }
                                    }
                                    #endregion

                                    // The line amount is parsed, not computed, so it is not
                                    // checked against quantity times rate.
                                    if (TempNode.Name.Equals(Convert.ToString(QBSalesReceiptList.Amount)))
                                    {
                                        try
                                        {
                                            // Unparsable amounts are dropped silently, leaving the
                                            // slot null.
                                            objSalesReceiptList.Amount[Counter] = Convert.ToDecimal(TempNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }

                                    #region InventorySiteRef
                                    // The inventory site is kept per line by full name.
                                    if (TempNode.Name.Equals(Convert.ToString(QBSalesReceiptList.InventorySiteRef)))
                                    {
                                        foreach (XmlNode TempNode1 in TempNode.ChildNodes)
                                        {
                                            if (TempNode1.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                                objSalesReceiptList.InventorySiteRefFullName[Counter] = TempNode1.InnerText;
                                        }
                                    }
                                    #endregion

                                    // Service dates use the regional format and fall back to the
                                    // raw text when they cannot be parsed.
                                    if (TempNode.Name.Equals(Convert.ToString(QBSalesReceiptList.ServiceDate)))
                                    {
                                        try
                                        {
                                            // Service dates are parsed with the current culture,
                                            // like the header dates, before the regional reformat.
                                            DateTime txnDate = Convert.ToDateTime(TempNode.InnerText);
                                            if (RegionQBConnection == "United States")
                                            {
                                                objSalesReceiptList.ServiceDate[Counter] = txnDate.ToString("MM/dd/yyyy");
                                            }
                                            else
                                                objSalesReceiptList.ServiceDate[Counter] = txnDate.ToString("dd/MM/yyyy");
                                        }
                                        catch
                                        {
                                            // A service date that cannot be parsed keeps its
                                            // original text in the slot.
                                            objSalesReceiptList.ServiceDate[Counter] = TempNode.InnerText;
                                        }
                                    }

                                    #region SalesTaxCodeRef
                                    // The line's sales tax code is stored per slot by full name.
                                    if (TempNode.Name.Equals(Convert.ToString(QBSalesReceiptList.SalesTaxCodeRef)))
                                    {
                                        foreach (XmlNode TempNode1 in TempNode.ChildNodes)
                                        {
                                            if (TempNode1.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                                objSalesReceiptList.SalesTaxCodeFullName[Counter] = TempNode1.InnerText;
                                        }
                                    }
                                    #endregion

                                    // Other1 and Other2 are copied as text into the line's slot.
                                    if (TempNode.Name.Equals(Convert.ToString(QBSalesReceiptList.Other1)))
                                        objSalesReceiptList.Other1[Counter] = TempNode.InnerText;
                                    if (TempNode.Name.Equals(Convert.ToString(QBSalesReceiptList.Other2)))
                                        objSalesReceiptList.Other2[Counter] = TempNode.InnerText;
                                }
                                // Counter advances once per stand-alone line element, whether or
                                // not any field in it matched. Slot positions therefore follow the
                                // order of lines in the receipt.
                                Counter++;
                            }
                            #endregion

                            #region SalesReceiptLineGroupRet
                            // A line group fills slot GroupCounter of the group arrays, and its
                            // nested lines fill the GroupLine arrays.
                            if (ChildNode.Name.Equals(Convert.ToString(QBSalesReceiptList.SalesReceiptLineGroupRet)))
                            {
                                // LineCounter carries on from the previous group, so the lines of
                                // every group follow those of the earlier groups in the shared
                                // GroupLine arrays.
                                foreach (XmlNode TempNode in ChildNode.ChildNodes)
                                {
                                    // Only a TxnLineID that is a direct child of the group sets
                                    // the group's ID. IDs inside nested lines are read in the
                                    // inner loop.
                                    if (TempNode.Name.Equals(Convert.ToString(QBSalesReceiptList.TxnLineID)))
                                    {
                                        // Group line IDs are capped at 36 characters, the same way
                                        // as stand-alone line IDs.
                                        if (TempNode.InnerText.Length > 36)
                                            objSalesReceiptList.GroupTxnLineID[GroupCounter] = TempNode.InnerText.Remove(36, TempNode.InnerText.Length - 36).Trim();
                                        else
                                            objSalesReceiptList.GroupTxnLineID[GroupCounter] = TempNode.InnerText;
                                    }

                                    // The item group name is stored as received, with no
                                    // 25-character cut like the one applied to item names.
                                    if (TempNode.Name.Equals(Convert.ToString(QBSalesReceiptList.ItemGroupRef)))
                                    {
                                        foreach (XmlNode TempNode1 in TempNode.ChildNodes)
                                        {
                                            if (TempNode1.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                                objSalesReceiptList.ItemGroupFullName[GroupCounter] = TempNode1.InnerText;
                                        }
                                    }

                                    // A Desc directly under the group describes the group itself,
                                    // while a nested line's Desc goes to GroupLineDesc.
                                    if (TempNode.Name.Equals(Convert.ToString(QBSalesReceiptList.Desc)))
                                        objSalesReceiptList.GroupDesc[GroupCounter] = TempNode.InnerText;
                                    if (TempNode.Name.Equals(Convert.ToString(QBSalesReceiptList.Quantity)))
                                    {
                                        try
                                        {
                                            // An unparsable group quantity leaves the slot null.
                                            objSalesReceiptList.GroupQuantity[GroupCounter] = Convert.ToDecimal(TempNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }

                                    // The print flag is stored as text per group slot.
                                    if (TempNode.Name.Equals(Convert.ToString(QBSalesReceiptList.IsPrintItemsInGroup)))
                                        objSalesReceiptList.IsPrintItemsInGroup[GroupCounter] = TempNode.InnerText;

                                    #region SalesReceiptLineRet
                                    // Lines nested in a group are stored in the GroupLine arrays,
                                    // not in the stand-alone line arrays.
                                    if (TempNode.Name.Equals(Convert.ToString(QBSalesReceiptList.SalesReceiptLineRet)))
                                    {
                                        // Each nested line fills slot LineCounter of every
                                        // GroupLine array, and fields missing from it leave that
                                        // slot null.
                                        foreach (XmlNode TempNode1 in TempNode.ChildNodes)
                                        {
                                            if (TempNode1.Name.Equals(Convert.ToString(QBSalesReceiptList.TxnLineID)))
                                            {
                                                // Nested line IDs are capped at 36 characters, the
                                                // same way as stand-alone line IDs.
                                                if (TempNode1.InnerText.Length > 36)
                                                    objSalesReceiptList.GroupLineTxnLineID[LineCounter] = TempNode1.InnerText.Remove(36, TempNode1.InnerText.Length - 36).Trim();
                                                else
                                                    objSalesReceiptList.GroupLineTxnLineID[LineCounter] = TempNode1.InnerText;
                                            }

                                            if (TempNode1.Name.Equals(Convert.ToString(QBSalesReceiptList.ItemRef)))
                                            {
                                                foreach (XmlNode TempNode2 in TempNode1.ChildNodes)
                                                {
                                                    if (TempNode2.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        // Nested item names are capped at 25 characters, the
                                                        // same way as stand-alone item names.
                                                        if (TempNode2.InnerText.Length > 25)
                                                            objSalesReceiptList.GroupLineItemFullName[LineCounter] = TempNode2.InnerText.Remove(25, TempNode2.InnerText.Length - 25).Trim();
                                                        else
                                                            objSalesReceiptList.GroupLineItemFullName[LineCounter] = TempNode2.InnerText;
                                                    }
                                                }
                                            }

                                            // Nested line descriptions are stored uncut.
                                            if (TempNode1.Name.Equals(Convert.ToString(QBSalesReceiptList.Desc)))
                                                objSalesReceiptList.GroupLineDesc[LineCounter] = TempNode1.InnerText;
                                            if (TempNode1.Name.Equals(Convert.ToString(QBSalesReceiptList.Quantity)))
                                            {
                                                try
                                                {
                                                    // An unparsable nested quantity is dropped, leaving
                                                    // the slot null.
                                                    objSalesReceiptList.GroupLineQuantity[LineCounter] = Convert.ToDecimal(TempNode1.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                { }
                                            }

                                            // The unit of measure for a nested line is copied as
                                            // text.
                                            if (TempNode1.Name.Equals(Convert.ToString(QBSalesReceiptList.UnitOfMeasure)))
                                                objSalesReceiptList.GroupLineUOM[LineCounter] = TempNode1.InnerText;

                                            #region OverrideUOMSetRef
                                            // Only the full name of a nested line's override unit
                                            // set is kept.
                                            if (TempNode1.Name.Equals(Convert.ToString(QBSalesReceiptList.OverrideUOMSetRef)))
                                            {
                                                foreach (XmlNode TempNode2 in TempNode1.ChildNodes)
                                                {
                                                    if (TempNode2.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                                        objSalesReceiptList.GroupLineOverrideUOM[LineCounter] = TempNode2.InnerText;
                                                }
                                            }
                                            #endregion

                                            if (TempNode1.Name.Equals(Convert.ToString(QBSalesReceiptList.Rate)))
                                            {
                                                try
                                                {
                                                    // Nested rates use the invariant culture, and
                                                    // unreadable ones leave the slot null.
                                                    objSalesReceiptList.GroupLineRate[LineCounter] = Convert.ToDecimal(TempNode1.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }

                                            if (TempNode1.Name.Equals(Convert.ToString(QBSalesReceiptList.Amount)))
                                            {
                                                try
                                                {
                                                    // Nested amounts are parsed with the invariant
                                                    // culture, and failures leave the slot null.
                                                    objSalesReceiptList.GroupLineAmount[LineCounter] = Convert.ToDecimal(TempNode1.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }

                                            if (TempNode1.Name.Equals(Convert.ToString(QBSalesReceiptList.ServiceDate)))
                                            {
                                                try
                                                {
                                                    // Nested service dates use the same regional
                                                    // formatting and fallback as other dates.
                                                    DateTime txnDate = Convert.ToDateTime(TempNode1.InnerText);
                                                    // The same region string chosen at the start decides
                                                    // the format here too.
                                                    if (RegionQBConnection == "United States")
                                                    {
                                                        objSalesReceiptList.GroupLineServiceDate[LineCounter] = txnDate.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                        objSalesReceiptList.GroupLineServiceDate[LineCounter] = txnDate.ToString("dd/MM/yyyy");
                                                }
                                                catch
                                                {
                                                    // An unreadable nested service date is kept as raw
                                                    // text.
                                                    objSalesReceiptList.GroupLineServiceDate[LineCounter] = TempNode1.InnerText;
                                                }
                                            }

                                            #region SalesTaxCodeRef
                                            // A nested line's tax code is stored by full name in
                                            // its GroupLine slot.
                                            if (TempNode1.Name.Equals(Convert.ToString(QBSalesReceiptList.SalesTaxCodeRef)))
                                            {
                                                foreach (XmlNode TempNode2 in TempNode1.ChildNodes)
                                                {
                                                    if (TempNode2.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                                        objSalesReceiptList.GroupLineSalesTaxCodeFullName[LineCounter] = TempNode2.InnerText;
                                                }
                                            }
                                            #endregion

                                            // Other1 and Other2 of nested lines go to the
                                            // GroupLine arrays, not the stand-alone ones.
                                            if (TempNode1.Name.Equals(Convert.ToString(QBSalesReceiptList.Other1)))
                                                objSalesReceiptList.GroupLineOther1[LineCounter] = TempNode1.InnerText;
                                            if (TempNode1.Name.Equals(Convert.ToString(QBSalesReceiptList.Other2)))
                                                objSalesReceiptList.GroupLineOther2[LineCounter] = TempNode1.InnerText;
                                        }
                                        // This link is set after all of the line's fields are
                                        // read. For two groups with 2 and 3 lines it gives
                                        // [0,0,1,1,1], and LineCounter ends at 5.
                                        objSalesReceiptList.GroupLineGroupIndex[LineCounter] = GroupCounter;
                                        // LineCounter advances once per line inside the group,
                                        // keeping group-line slots in document order.
                                        LineCounter++;
                                    }
                                    #endregion
                                }
                                // GroupCounter advances once per group element, so group slot N
                                // holds the Nth group in this receipt.
                                GroupCounter++;
                            }
                            #endregion
                        }
                        // The record is added only after all of its children have been read, so a
                        // record is never added half-parsed.
                        this.Add(objSalesReceiptList);
                    }
                    else
                    {
                        // On cancel the method returns null instead of this collection. Callers
                        // must treat null as "cancelled". Receipts added before the cancel stay in
                        // the instance but are not handed back through this return.
                        return null;
                    }
                }
                // The parsed document is cleared once every receipt has been handled, which frees
                // its nodes. This is skipped on cancel, because that path returns earlier.
                docQBItem.RemoveAll();
            }
            // The instance itself is returned, so records from earlier calls on the same
            // collection stay in it together with the new ones.
            return this;
        }
    }
}
