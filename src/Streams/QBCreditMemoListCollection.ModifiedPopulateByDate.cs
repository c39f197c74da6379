/*
 * Runs one credit memo query against a QuickBooks company file for a date range and turns each
 * CreditMemoRet element in the XML reply into a CreditMemoList, which it appends to this
 * collection. The reply comes back from QBCommonUtilities as one string. Each memo is read in two
 * passes over its direct children. The first pass reads header fields: references, addresses,
 * dates, flags and amounts. The second fills parallel arrays for detail lines and line groups, by
 * position. Dates are reformatted by the machine's region, decimals are read with the invariant
 * culture, and between memos the TransactionImporter form's background worker is polled so the
 * load can stop with null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;
using System.ComponentModel;
using TransactionImporter;
using BriveVel;
 
namespace Streams
{
    public partial class QBCreditMemoListCollection : Collection<CreditMemoList>
    {

        /// <summary>
        /// Fills this collection from one QuickBooks query and returns it. The file name and the
        /// date range go straight to ModifiedGetListFromQuickBook with the request name
        /// CreditMemoQueryRq. Memos are appended with Add and nothing is cleared first, so entries
        /// already in the collection stay ahead of the new ones. The result is this same instance,
        /// or null if the background worker asks to cancel part-way through. Memos added before
        /// that point remain in the collection.
        /// </summary>
        public Collection<CreditMemoList> ModifiedPopulateCreditMemoList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            string creditMemoData = string.Empty;
            // The whole reply arrives as a single XML string. An empty string skips all parsing
            // below, and the method returns the collection unchanged.
            creditMemoData = QBCommonUtilities.ModifiedGetListFromQuickBook("CreditMemoQueryRq", QBFileName, FromDate, ToDate);

            // The form is found by name in Application.OpenForms, so it must be open while this
            // runs. The name lookup returns null otherwise, and reading its worker field on the
            // next line would then throw.
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker is used only to poll CancellationPending before each memo. This method
            // never reports progress through it.
            BackgroundWorker backGroundWorker = transactionImporter.backgroundWorkerQBItemLoader;

            

            CreditMemoList objCreditMemoList;
            // Holds the parsed reply until every memo has been read. It is emptied after the loop,
            // except on cancellation.
            XmlDocument creditMemoDoc = new XmlDocument();
            string dateFormat = string.Empty;
            // The region's English name is the only thing that picks the date layout below. Only
            // an exact match with "United States" gives month-first dates.
            dateFormat = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            if (creditMemoData != String.Empty)
            {
                // LoadXml throws on text that is not well-formed XML, and nothing here catches it.
                // A bad reply therefore ends the method with an exception before any memo is
                // added.
                creditMemoDoc.LoadXml(creditMemoData);
                // The raw reply is kept on the collection's XmlFileData member before any memo is
                // parsed. It holds the text even if a later conversion throws.
                XmlFileData = creditMemoData;

                // GetElementsByTagName matches CreditMemoRet elements at any depth, in document
                // order, so memos are added in the order the reply lists them.
                XmlNodeList creditMemoItems = creditMemoDoc.GetElementsByTagName(BriveVel.QBCreditMemoList.CreditMemoRet.ToString());

                foreach (XmlNode creditMemoNode in creditMemoItems)
                {
                    // Cancellation is checked once per memo and never inside one. A memo that has
                    // started is always finished and added before the next check.
                    if (!backGroundWorker.CancellationPending)
                    {
                        // Three counters, reset for each memo. i is the slot for the next plain
                        // detail line, groupIndex the slot for the next line group, and j the slot
                        // for the next line nested inside any group.
                        int i = 0, groupIndex = 0, j = 0;
                        // The nested-line arrays must hold every line inside the memo's groups,
                        // and that total can exceed the number of direct children. The relative
                        // path selects CreditMemoLineRet elements that sit directly under a
                        // CreditMemoLineGroupRet child of this memo. For example, a memo with 10
                        // children, two of them groups with 8 lines each, gives max(10, 16) = 16
                        // slots.
                        int groupLineSize = Math.Max(creditMemoNode.ChildNodes.Count, creditMemoNode.SelectNodes(BriveVel.QBCreditMemoList.CreditMemoLineGroupRet.ToString() + "/" + BriveVel.QBCreditMemoList.CreditMemoLineRet.ToString()).Count);
                        
                        // A new object for each memo. Its arrays are filled by position in the
                        // second pass, and slots that no line reaches stay null.
                        objCreditMemoList = new CreditMemoList();
                        // Every parallel array is sized by the number of direct children of this
                        // CreditMemoRet. Each detail line and each group takes up one of those
                        // children, so i and groupIndex can never pass that count. For example, a
                        // memo with 12 child elements, 3 of them lines, gets arrays of 12 slots,
                        // and only slots 0 to 2 are filled. The GroupLine arrays get groupLineSize
                        // slots, enough for every line nested in the memo's groups.
                        objCreditMemoList.Amount = new decimal?[creditMemoNode.ChildNodes.Count];
                        objCreditMemoList.Desc = new string[creditMemoNode.ChildNodes.Count];
                        // GroupItemRefFullName and GroupTxnLineID are indexed by groupIndex, one
                        // slot per group. Every group is itself a direct child, so the child count
                        // is always enough for them.
                        objCreditMemoList.GroupItemRefFullName = new string[creditMemoNode.ChildNodes.Count];
                        objCreditMemoList.GroupLineRate = new decimal?[groupLineSize];
                        objCreditMemoList.GroupLineSalesTaxCodeRefFullName = new string[groupLineSize];
                        objCreditMemoList.GroupLineServiceDate = new string[groupLineSize];
                        objCreditMemoList.GroupLineAmount = new decimal?[groupLineSize];
                        objCreditMemoList.GroupLineDesc = new string[groupLineSize];
                        objCreditMemoList.GroupLineItemRefFullName = new string[groupLineSize];
                        objCreditMemoList.GroupLineQuantity = new decimal?[groupLineSize];
                        objCreditMemoList.GroupLineTxnLineID = new string[groupLineSize];
                        objCreditMemoList.GroupLineUOM = new string[groupLineSize];
                        // For each nested-line slot, GroupLineGroupIndex records which group the
                        // line came from. It is written once that nested line has been fully read.
                        objCreditMemoList.GroupLineGroupIndex = new int?[groupLineSize];
                        objCreditMemoList.GroupTxnLineID = new string[creditMemoNode.ChildNodes.Count];
                        objCreditMemoList.ItemRefFullName = new string[creditMemoNode.ChildNodes.Count];
                        objCreditMemoList.Rate = new decimal?[creditMemoNode.ChildNodes.Count];
                        objCreditMemoList.InventorySiteRefFullName = new string[creditMemoNode.ChildNodes.Count];
                        objCreditMemoList.SalesTaxCodeRefFullName = new string[creditMemoNode.ChildNodes.Count];
                        objCreditMemoList.ServiceDate = new string[creditMemoNode.ChildNodes.Count];
                        objCreditMemoList.TxnLineID = new string[creditMemoNode.ChildNodes.Count];
                        objCreditMemoList.Quantity = new decimal?[creditMemoNode.ChildNodes.Count];
                        objCreditMemoList.UOM = new string[creditMemoNode.ChildNodes.Count];
                        // First pass: header fields only. Each test is a separate if rather than
                        // else-if, so every child is compared with every name. When an element
                        // repeats, the later one overwrites the earlier value. Line and group
                        // elements match nothing here and are left for the second pass.
                        foreach (XmlNode creditMemoChildNode in creditMemoNode.ChildNodes)
                        {

                            // The memo's TxnID is copied as text. If the element is absent, the
                            // field is not set by this loop.
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.TxnID.ToString()))
                            {
                                objCreditMemoList.TxnID = creditMemoChildNode.InnerText;
                            }
                            // For reference elements, only the FullName child is read and any
                            // other children are skipped. If FullName is missing, the matching
                            // field is not set.
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode customerRefChildNode in creditMemoChildNode.ChildNodes)
                                {
                                    if (customerRefChildNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        objCreditMemoList.CustomerRefFullName = customerRefChildNode.InnerText;
                                    }
                                }
                            }
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.ClassRef.ToString()))
                            {
                                foreach (XmlNode classRefChildNode in creditMemoChildNode.ChildNodes)
                                {
                                    if (classRefChildNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        objCreditMemoList.ClassRefFullName = classRefChildNode.InnerText;
                                    }
                                }
                            }
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode arAcoountChildNode in creditMemoChildNode.ChildNodes)
                                {
                                    if (arAcoountChildNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        objCreditMemoList.ARAccountRefFullName = arAcoountChildNode.InnerText;
                                    }
                                }
                            }
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode templateRefNode in creditMemoChildNode.ChildNodes)
                                {
                                    if (templateRefNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        objCreditMemoList.TemplateRefFullName = templateRefNode.InnerText;
                                    }
                                }
                            }
                            // Dates are parsed with Convert.ToDateTime, which follows the current
                            // culture's rules, and are written back as text. For example, the
                            // seventh day of the third month comes out as 03/07 plus the year when
                            // the region is United States, and as 07/03 plus the year elsewhere.
                            // The slash in these patterns stands for the current culture's date
                            // separator, so a culture that uses dots gives 07.03 plus the year.
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime txnDate = Convert.ToDateTime(creditMemoChildNode.InnerText);
                                    if (dateFormat == "United States")
                                        objCreditMemoList.TxnDate = txnDate.ToString("MM/dd/yyyy");
                                    else
                                        objCreditMemoList.TxnDate = txnDate.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    // Any parse failure is swallowed and the element's text is
                                    // kept as it is. TxnDate can therefore hold either the
                                    // reformatted date or the raw value from the reply.
                                    objCreditMemoList.TxnDate = creditMemoChildNode.InnerText;
                                }
                            }
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.RefNumber.ToString()))
                            {
                                objCreditMemoList.RefNumber = creditMemoChildNode.InnerText;
                            }
                            // Only Addr1, Addr2, City, State, PostalCode and Country are copied
                            // from the billing address. Any further address lines under it are
                            // dropped.
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.BillAddress.ToString()))
                            {
                                foreach (XmlNode billAddressChildNode in creditMemoChildNode.ChildNodes)
                                {
                                    if (billAddressChildNode.Name.Equals(BriveVel.QBCreditMemoList.Addr1.ToString()))
                                    {
                                        objCreditMemoList.Addr1 = billAddressChildNode.InnerText;
                                    }
                                    if (billAddressChildNode.Name.Equals(BriveVel.QBCreditMemoList.Addr2.ToString()))
                                    {
                                        objCreditMemoList.Addr2 = billAddressChildNode.InnerText;
                                    }
                                    if (billAddressChildNode.Name.Equals(BriveVel.QBCreditMemoList.City.ToString()))
                                    {
                                        objCreditMemoList.City = billAddressChildNode.InnerText;
                                    }
                                    if (billAddressChildNode.Name.Equals(BriveVel.QBCreditMemoList.State.ToString()))
                                    {
                                        objCreditMemoList.State = billAddressChildNode.InnerText;
                                    }
                                    if (billAddressChildNode.Name.Equals(BriveVel.QBCreditMemoList.PostalCode.ToString()))
                                    {
                                        objCreditMemoList.PostalCode = billAddressChildNode.InnerText;
                                    }
                                    if (billAddressChildNode.Name.Equals(BriveVel.QBCreditMemoList.Country.ToString()))
                                    {
                                        objCreditMemoList.Country = billAddressChildNode.InnerText;
                                    }
                                }
                            }
                            // The shipping address reads the same six sub-elements as the billing
                            // address but stores them in the Ship-prefixed fields.
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode billAddressChildNode in creditMemoChildNode.ChildNodes)
                                {
                                    if (billAddressChildNode.Name.Equals(BriveVel.QBCreditMemoList.Addr1.ToString()))
                                    {
                                        objCreditMemoList.ShipAddr1 = billAddressChildNode.InnerText;
                                    }
                                    if (billAddressChildNode.Name.Equals(BriveVel.QBCreditMemoList.Addr2.ToString()))
                                    {
                                        objCreditMemoList.ShipAddr2 = billAddressChildNode.InnerText;
                                    }
                                    if (billAddressChildNode.Name.Equals(BriveVel.QBCreditMemoList.City.ToString()))
                                    {
                                        objCreditMemoList.ShipCity = billAddressChildNode.InnerText;
                                    }
                                    if (billAddressChildNode.Name.Equals(BriveVel.QBCreditMemoList.State.ToString()))
                                    {
                                        objCreditMemoList.ShipState = billAddressChildNode.InnerText;
                                    }
                                    if (billAddressChildNode.Name.Equals(BriveVel.QBCreditMemoList.PostalCode.ToString()))
                                    {
                                        objCreditMemoList.ShipPostalCode = billAddressChildNode.InnerText;
                                    }
                                    if (billAddressChildNode.Name.Equals(BriveVel.QBCreditMemoList.Country.ToString()))
                                    {
                                        objCreditMemoList.ShipCountry = billAddressChildNode.InnerText;
                                    }
                                }
                            }
                            // Flags such as IsPending are stored as the element's text, with no
                            // conversion to bool.
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.IsPending.ToString()))
                            {
                                objCreditMemoList.IsPending = creditMemoChildNode.InnerText;
                            }
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.PONumber.ToString()))
                            {
                                objCreditMemoList.PONumber = creditMemoChildNode.InnerText;
                            }
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.TermsRef.ToString()))
                            {
                                foreach (XmlNode termRefChildNode in creditMemoChildNode.ChildNodes)
                                {
                                    if (termRefChildNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        objCreditMemoList.TermsRefFullName = termRefChildNode.InnerText;
                                    }
                                }
                            }
                            // DueDate follows the same parse-and-reformat rule as TxnDate and
                            // falls back to the raw text when parsing fails.
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime dueDate = Convert.ToDateTime(creditMemoChildNode.InnerText);
                                    if (dateFormat == "United States")
                                        objCreditMemoList.DueDate = dueDate.ToString("MM/dd/yyyy");
                                    else
                                        objCreditMemoList.DueDate = dueDate.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    objCreditMemoList.DueDate = creditMemoChildNode.InnerText;
                                }
                            }
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode salesRepRefChildNode in creditMemoChildNode.ChildNodes)
                                {
                                    if (salesRepRefChildNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        objCreditMemoList.SalesRepRefFullName = salesRepRefChildNode.InnerText;
                                    }
                                }
                            }
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.FOB.ToString()))
                            {
                                objCreditMemoList.FOB = creditMemoChildNode.InnerText;
                            }
                            // ShipDate uses the same rule. Every date field in this method relies
                            // on the single region check made before the loop.
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime shipDate = Convert.ToDateTime(creditMemoChildNode.InnerText);
                                    if (dateFormat == "United States")
                                        objCreditMemoList.ShipDate = shipDate.ToString("MM/dd/yyyy");
                                    else
                                        objCreditMemoList.ShipDate = shipDate.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    objCreditMemoList.ShipDate = creditMemoChildNode.InnerText;
                                }
                            }
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode shipMethodRefChildNode in creditMemoChildNode.ChildNodes)
                                {
                                    if (shipMethodRefChildNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        objCreditMemoList.ShipMethodRefFullName = shipMethodRefChildNode.InnerText;
                                    }
                                }
                            }
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode itemSalesTaxrefChildNode in creditMemoChildNode.ChildNodes)
                                {
                                    if (itemSalesTaxrefChildNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        objCreditMemoList.ItemSalesTaxRefFullName = itemSalesTaxrefChildNode.InnerText;
                                    }
                                }
                            }
                            // SalesTaxPercentage stays as text, unlike the amounts that follow,
                            // which are converted to decimal.
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.SalesTaxPercentage.ToString()))
                            {
                                objCreditMemoList.SalesTaxPercentage = creditMemoChildNode.InnerText;
                            }
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.TotalAmount.ToString()))
                            {
                                // Header amounts are read with the invariant culture, so a period
                                // is always the decimal point: 12.50 becomes 12.50 whatever the
                                // machine's region. Unlike the line amounts, this conversion has
                                // no try block. Text that is not a number throws out of the method
                                // and stops the whole load.
                                objCreditMemoList.TotalAmount = Convert.ToDecimal(creditMemoChildNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.CreditRemaining.ToString()))
                            {
                                // CreditRemaining uses the same invariant conversion, and a
                                // failure here propagates out of the method the same way.
                                objCreditMemoList.CreditRemaining = Convert.ToDecimal(creditMemoChildNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // The currency reference keeps only its FullName, like the other
                            // references.
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode creditRefChild in creditMemoChildNode.ChildNodes)
                                {
                                    if (creditRefChild.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        objCreditMemoList.CurrencyRefFullName = creditRefChild.InnerText;
                                    }
                                }
                            }
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.ExchangeRate.ToString()))
                            {
                                // ExchangeRate is converted the same way, so a value such as 1.25
                                // is read identically on every machine.
                                objCreditMemoList.ExchangeRate = Convert.ToDecimal(creditMemoChildNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.CreditRemainingInHomeCurrency.ToString()))
                            {
                                // CreditRemainingInHomeCurrency uses the same conversion. Like
                                // ExchangeRate and CurrencyRef, it is set only when the reply
                                // contains the element.
                                objCreditMemoList.CreditRemainingInHomeCurrency = Convert.ToDecimal(creditMemoChildNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.Memo.ToString()))
                            {
                                objCreditMemoList.Memo = creditMemoChildNode.InnerText;
                            }
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode customRefMsgChildNode in creditMemoChildNode.ChildNodes)
                                {
                                    if (customRefMsgChildNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        objCreditMemoList.CustomerMsgRefFullName = customRefMsgChildNode.InnerText;
                                    }
                                }
                            }
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.IsToBePrinted.ToString()))
                            {
                                objCreditMemoList.IsToBePrinted = creditMemoChildNode.InnerText;
                            }
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.IsToBeEmailed.ToString()))
                            {
                                objCreditMemoList.IsToBeEmailed = creditMemoChildNode.InnerText;
                            }
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.IsTaxIncluded.ToString()))
                            {
                                objCreditMemoList.IsTaxIncluded = creditMemoChildNode.InnerText;
                            }
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode customerSalesChildRef in creditMemoChildNode.ChildNodes)
                                {
                                    if (customerSalesChildRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        objCreditMemoList.CustomerSalesTaxCodeRefFullName = customerSalesChildRef.InnerText;
                                    }
                                }
                            }
                            // Only the TxnID of a linked transaction is kept, in a single field.
                            // When a memo has several LinkedTxn elements, the last one in document
                            // order wins.
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode LinkedTxnChildNode in creditMemoChildNode.ChildNodes)
                                {
                                    if (LinkedTxnChildNode.Name.Equals(BriveVel.QBCreditMemoList.TxnID.ToString()))
                                    {
                                        objCreditMemoList.LinkedTxnID = LinkedTxnChildNode.InnerText;
                                    }
                                }
                            }
                        }

                        // Second pass: detail lines and line groups. It runs after every header
                        // field is set and walks the same children again, so i, groupIndex and j
                        // advance in the order lines and groups appear in the reply.
                        foreach (XmlNode creditMemoChildNode in creditMemoNode.ChildNodes)
                        {
                            // A plain detail line fills slot i of each per-line array.
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.CreditMemoLineRet.ToString()))
                            {
                                foreach (XmlNode CreditMemoLineChildNode in creditMemoChildNode.ChildNodes)
                                {
                                    if (CreditMemoLineChildNode.Name.Equals(BriveVel.QBCreditMemoList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters keep only their first
                                        // 36, and then surrounding spaces are trimmed. A
                                        // 40-character ID becomes its first 36 characters. Shorter
                                        // IDs are stored as they are.
                                        if (CreditMemoLineChildNode.InnerText.Length > 36)
                                        {
                                            objCreditMemoList.TxnLineID[i] = CreditMemoLineChildNode.InnerText.Remove(36, CreditMemoLineChildNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            objCreditMemoList.TxnLineID[i] = CreditMemoLineChildNode.InnerText;
                                        }
                                    }
                                    if (CreditMemoLineChildNode.Name.Equals(BriveVel.QBCreditMemoList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode itemRefChildNode in CreditMemoLineChildNode.ChildNodes)
                                        {
                                            if (itemRefChildNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                            {
                                                // Item names are cut to 25 characters and then
                                                // trimmed. A 30-character name keeps its first 25,
                                                // and if that cut ends in spaces the result is
                                                // shorter still. Names of 25 characters or fewer are
                                                // stored untouched.
                                                if (itemRefChildNode.InnerText.Length > 25)
                                                {
                                                    objCreditMemoList.ItemRefFullName[i] = itemRefChildNode.InnerText.Remove(25, itemRefChildNode.InnerText.Length - 25).Trim();
                                                }
                                                else
                                                {
                                                    objCreditMemoList.ItemRefFullName[i] = itemRefChildNode.InnerText;
                                                }                                                
                                            }
                                        }
                                    }
                                    if (CreditMemoLineChildNode.Name.Equals(BriveVel.QBCreditMemoList.Desc.ToString()))
                                    {
                                        objCreditMemoList.Desc[i] = CreditMemoLineChildNode.InnerText;
                                    }
                                    // A Quantity that fails to convert is skipped silently,
                                    // leaving that slot null. The line itself is still kept.
                                    if (CreditMemoLineChildNode.Name.Equals(BriveVel.QBCreditMemoList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            objCreditMemoList.Quantity[i] = Convert.ToDecimal(CreditMemoLineChildNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // The reply's UnitOfMeasure element is stored in the UOM
                                    // array.
                                    if (CreditMemoLineChildNode.Name.Equals(BriveVel.QBCreditMemoList.UnitOfMeasure.ToString()))
                                    {
                                        objCreditMemoList.UOM[i] = CreditMemoLineChildNode.InnerText;
                                    }
                                    // Rate follows the Quantity rule: an invariant-culture
                                    // conversion, with any failure leaving the slot null.
                                    if (CreditMemoLineChildNode.Name.Equals(BriveVel.QBCreditMemoList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            objCreditMemoList.Rate[i] = Convert.ToDecimal(CreditMemoLineChildNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    // Amount is handled the same way. A bad value leaves null in
                                    // this line's slot without affecting the other lines.
                                    if (CreditMemoLineChildNode.Name.Equals(BriveVel.QBCreditMemoList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            objCreditMemoList.Amount[i] = Convert.ToDecimal(CreditMemoLineChildNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    // The inventory site, like the other line references, stores
                                    // only its FullName child.
                                    if (CreditMemoLineChildNode.Name.Equals(BriveVel.QBCreditMemoList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode inventorSiteRef in CreditMemoLineChildNode.ChildNodes)
                                        {
                                            if (inventorSiteRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                            {
                                                objCreditMemoList.InventorySiteRefFullName[i] = inventorSiteRef.InnerText;
                                            }
                                        }
                                    }
                                    if (CreditMemoLineChildNode.Name.Equals(BriveVel.QBCreditMemoList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            // Service dates use the same region-based reformat as
                                            // the header dates and fall back to the raw text when
                                            // parsing fails.
                                            DateTime serviceDate = Convert.ToDateTime(CreditMemoLineChildNode.InnerText);
                                            if (dateFormat == "United States")
                                                objCreditMemoList.ServiceDate[i] = serviceDate.ToString("MM/dd/yyyy");
                                            else
                                                objCreditMemoList.ServiceDate[i] = serviceDate.ToString("dd/MM/yyyy");
                                        }
                                        catch
                                        {
                                            objCreditMemoList.ServiceDate[i] = CreditMemoLineChildNode.InnerText;
                                        }
                                    }
                                    if (CreditMemoLineChildNode.Name.Equals(BriveVel.QBCreditMemoList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode salesTaxCodeRef in CreditMemoLineChildNode.ChildNodes)
                                        {
                                            if (salesTaxCodeRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                            {
                                                objCreditMemoList.SalesTaxCodeRefFullName[i] = salesTaxCodeRef.InnerText;
                                            }
                                        }
                                    }
                                }
                                // i advances once per line element, whatever that element
                                // contained, so slot numbers stay in line order even when a line
                                // lacks some fields. With 3 lines, slots 0, 1 and 2 are used and i
                                // ends at 3.
                                i++;
                            }
                            // A line group writes its own fields to slot groupIndex of the Group
                            // arrays. Its nested lines go to the GroupLine arrays, starting at the
                            // current j.
                            if (creditMemoChildNode.Name.Equals(BriveVel.QBCreditMemoList.CreditMemoLineGroupRet.ToString()))
                            {
                                // j carries on from the previous group, so group-line slots are
                                // numbered across the whole memo, just as groupIndex counts groups
                                // across the whole memo.
                                foreach (XmlNode CreditMemoGroupLineChildNode in creditMemoChildNode.ChildNodes)
                                {
                                    // The group's own TxnLineID gets the same 36-character cut as
                                    // a plain line's ID.
                                    if (CreditMemoGroupLineChildNode.Name.Equals(BriveVel.QBCreditMemoList.TxnLineID.ToString()))
                                    {
                                        if (CreditMemoGroupLineChildNode.InnerText.Length > 36)
                                        {
                                            objCreditMemoList.GroupTxnLineID[groupIndex] = CreditMemoGroupLineChildNode.InnerText.Remove(36, CreditMemoGroupLineChildNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            objCreditMemoList.GroupTxnLineID[groupIndex] = CreditMemoGroupLineChildNode.InnerText;
                                        }
                                    }
                                    // The group's item name is stored in full. It is not cut to 25
                                    // characters the way a plain line's item name is.
                                    if (CreditMemoGroupLineChildNode.Name.Equals(BriveVel.QBCreditMemoList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode itemGroupRefChild in CreditMemoGroupLineChildNode.ChildNodes)
                                        {
                                            if (itemGroupRefChild.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                            {
                                                objCreditMemoList.GroupItemRefFullName[groupIndex] = itemGroupRefChild.InnerText;
                                            }
                                        }
                                    }
                                    // Each nested line takes the next GroupLine slot, j, and is
                                    // read field by field much like a plain line.
                                    if (CreditMemoGroupLineChildNode.Name.Equals(BriveVel.QBCreditMemoList.CreditMemoLineRet.ToString()))
                                    {
                                        foreach (XmlNode CreditMemoGroupLineChild in CreditMemoGroupLineChildNode.ChildNodes)
                                        {
                                            if (CreditMemoGroupLineChild.Name.Equals(BriveVel.QBCreditMemoList.TxnLineID.ToString()))
                                            {
                                                if (CreditMemoGroupLineChild.InnerText.Length > 36)
                                                {
                                                    // Nested line IDs are cut to 36 characters and
                                                    // trimmed, the same as plain line IDs.
                                                    objCreditMemoList.GroupLineTxnLineID[j] = CreditMemoGroupLineChild.InnerText.Remove(36, CreditMemoGroupLineChild.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    objCreditMemoList.GroupLineTxnLineID[j] = CreditMemoGroupLineChild.InnerText;
                                                }
                                            }
                                            if (CreditMemoGroupLineChild.Name.Equals(BriveVel.QBCreditMemoList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode itemRefChild in CreditMemoGroupLineChild.ChildNodes)
                                                {
                                                    // Nested line item names are stored without the
                                                    // 25-character cut that plain line item names get.
                                                    if (itemRefChild.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        objCreditMemoList.GroupLineItemRefFullName[j] = itemRefChild.InnerText;
                                                    }
                                                }
                                            }
                                            if (CreditMemoGroupLineChild.Name.Equals(BriveVel.QBCreditMemoList.Desc.ToString()))
                                            {
                                                objCreditMemoList.GroupLineDesc[j] = CreditMemoGroupLineChild.InnerText;
                                            }
                                            if (CreditMemoGroupLineChild.Name.Equals(BriveVel.QBCreditMemoList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    // As with plain lines, a quantity, rate or amount
                                                    // that fails to convert leaves this nested slot
                                                    // null.
                                                    objCreditMemoList.GroupLineQuantity[j] = Convert.ToDecimal(CreditMemoGroupLineChild.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            if (CreditMemoGroupLineChild.Name.Equals(BriveVel.QBCreditMemoList.UnitOfMeasure.ToString()))
                                            {
                                                objCreditMemoList.GroupLineUOM[j] = CreditMemoGroupLineChild.InnerText;
                                            }
                                            if (CreditMemoGroupLineChild.Name.Equals(BriveVel.QBCreditMemoList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    objCreditMemoList.GroupLineRate[j] = Convert.ToDecimal(CreditMemoGroupLineChild.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                { }
                                            }
                                            if (CreditMemoGroupLineChild.Name.Equals(BriveVel.QBCreditMemoList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    objCreditMemoList.GroupLineAmount[j] = Convert.ToDecimal(CreditMemoGroupLineChild.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                { }
                                            }
                                            if (CreditMemoGroupLineChild.Name.Equals(BriveVel.QBCreditMemoList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    // The same region-based reformat applies here, with
                                                    // the raw text kept when parsing fails.
                                                    DateTime serviceDate = Convert.ToDateTime(CreditMemoGroupLineChild.InnerText);
                                                    if (dateFormat == "United States")
                                                        objCreditMemoList.GroupLineServiceDate[j] = serviceDate.ToString("MM/dd/yyyy");
                                                    else
                                                        objCreditMemoList.GroupLineServiceDate[j] = serviceDate.ToString("dd/MM/yyyy");
                                                }
                                                catch
                                                {
                                                    objCreditMemoList.GroupLineServiceDate[j] = CreditMemoGroupLineChild.InnerText;
                                                }
                                            }
                                            if (CreditMemoGroupLineChild.Name.Equals(BriveVel.QBCreditMemoList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode salesTaxCodeRef in CreditMemoGroupLineChild.ChildNodes)
                                                {
                                                    if (salesTaxCodeRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                                    {
                                                        objCreditMemoList.GroupLineSalesTaxCodeRefFullName[j] = salesTaxCodeRef.InnerText;
                                                    }
                                                }
                                            }
                                        }
                                        // The GroupLine arrays are flat across the whole memo, so
                                        // this records which group each nested line belongs to.
                                        // With a first group of 2 lines and a second of 3,
                                        // GroupLineGroupIndex reads 0, 0, 1, 1, 1 and j ends at 5.
                                        objCreditMemoList.GroupLineGroupIndex[j] = groupIndex;
                                        j++;
                                    }
                                }
                                // groupIndex moves on after the group's nested lines, whether or
                                // not the group had a TxnLineID or ItemGroupRef, so group slots
                                // follow the group order.
                                groupIndex++;
                            }
                        }

                        // A memo joins the collection only after both passes. A header conversion
                        // that throws leaves it out along with every later memo.
                        Add(objCreditMemoList);
                    }
                    else
                    {
                        // Cancellation returns null at once. Memos already added remain in this
                        // collection, and the document is not emptied.
                        return null;
                    }
                }
                // Clears the parsed nodes once every memo has been read. The objects built above
                // hold strings taken from the nodes, not the nodes themselves.
                creditMemoDoc.RemoveAll();
            }
            // Returns the instance the method was called on, with the new memos at the end.
            return this;
        }
    }
}
