/*
 * Turns the XML response to a CreditMemoQueryRq request into CreditMemoList objects and adds them
 * to this collection. PopulateCreditMemoList gets the response text from QBCommonUtilities and
 * stores it in XmlFileData. It then walks each CreditMemoRet element: header fields are copied by
 * tag name into scalar properties, and direct lines and grouped lines go into parallel arrays
 * indexed by counters that restart for each memo. Dates are rewritten month-first or day-first by
 * the current region, and numbers are read with the invariant culture. The loader BackgroundWorker
 * on the open TransactionImporter form is checked before each memo, and a cancel makes the method
 * return null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using System.Globalization;
using TransactionImporter;
using BriveVel;

namespace Streams
{
    public partial class QBCreditMemoListCollection : Collection<CreditMemoList>
    {

        /// <summary>
        /// Fetches credit memos for the given file, date range and entity filter, parses them,
        /// appends one CreditMemoList per CreditMemoRet element to this collection, and returns the
        /// collection itself. Nothing here clears the collection first, so calling it twice on one
        /// instance returns memos from both calls. It returns null only when cancellation is seen
        /// while memos remain. An empty response skips all parsing and returns the collection
        /// unchanged.
        /// </summary>
        public Collection<CreditMemoList> PopulateCreditMemoList(string QBFileName, DateTime FromDate, DateTime ToDate, string entityFilter)
        {
            // Starts empty so that the empty-response check below still works if the fetch yields
            // an empty string.
            string QBResponse = string.Empty;
            // The request name, file name, date range and filter are handed to QBCommonUtilities
            // unchanged. All filtering by date or entity happens there, not in this method.
            QBResponse = QBCommonUtilities.GetListFromQuickBook("CreditMemoQueryRq", QBFileName, FromDate, ToDate, entityFilter);
            // Declared once and assigned a new instance per memo inside the loop, so each memo
            // added to the collection is a separate object.
            CreditMemoList creditMemoList;
            // Looks up the open form by its name and casts it. The form must be open under that
            // name, because its loader BackgroundWorker is read on the next line and polled for
            // cancellation later.
            TransactionImporter.TransactionImporter TransactionImpObj = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Only CancellationPending is read from this worker. The method never reports progress
            // through it or changes its state.
            BackgroundWorker bkgroundWorkerQBItemLoaderObj = TransactionImpObj.backgroundWorkerQBItemLoader;
            // One document is used for the whole response. It is emptied with RemoveAll only after
            // every memo has been read.
            XmlDocument QBResponseXmldoc = new XmlDocument();

            //To Get Local Settings Information
            string regionName = string.Empty;
            // This is the region's English name, which is the country name in English, not in the framework's
            // display language. Date formatting below is chosen by an exact match with "United
            // States", so any other region gets day-first dates.
            regionName = RegionInfo.CurrentRegion.EnglishName;

            //Parse QBResponse
            if (QBResponse != string.Empty)
            {
                // LoadXml throws on text that isn't well-formed XML, and that exception leaves the
                // method before any memo is added.
                QBResponseXmldoc.LoadXml(QBResponse);

                //Take the Response into Xml string
                XmlFileData = QBResponse;

                //Get List of Nodes starting with CreditMemoRet
                XmlNodeList CreditMemoRetNodeList = QBResponseXmldoc.GetElementsByTagName(QBCreditMemoList.CreditMemoRet.ToString());

                //Go through each single CreditMemoRet Node
                foreach (XmlNode CreditMemoRetNodeItem in CreditMemoRetNodeList)
                {
                    // Cancellation is checked once per memo, before parsing it. A memo already
                    // being parsed is always finished and added. Memos added before the cancel
                    // stay in this collection even though null is returned.
                    if (!bkgroundWorkerQBItemLoaderObj.CancellationPending)
                    {
                        // indexAssignCM counts direct CreditMemoLineRet children of this memo. It
                        // gives each line its slot in Amount, Desc, Quantity, Rate, TxnLineID and
                        // the other per-line arrays.
                        int indexAssignCM = 0;
                        // indexAssignCMLG counts CreditMemoLineGroupRet children of this memo. It
                        // gives each group its slot in GroupTxnLineID and GroupItemRefFullName,
                        // and it is the group number stored in GroupLineGroupIndex.
                        int indexAssignCMLG = 0;
                        // CreditMemoLineRetCnt_3 counts lines nested inside groups across all
                        // groups of this memo. It indexes the GroupLine* arrays, so grouped lines
                        // from different groups are stored one after another.
                        int CreditMemoLineRetCnt_3 = 0;
                        // The XPath is relative to the memo and selects every CreditMemoLineRet
                        // that sits directly inside one of its CreditMemoLineGroupRet children.
                        // Taking the larger of that count and the child count covers memos whose
                        // groups hold many lines. For example, 12 children with two groups of 8
                        // and 7 lines gives Max(12, 15) = 15.
                        int groupLineSize = Math.Max(CreditMemoRetNodeItem.ChildNodes.Count, CreditMemoRetNodeItem.SelectNodes(QBCreditMemoList.CreditMemoLineGroupRet.ToString() + "/" + QBCreditMemoList.CreditMemoLineRet.ToString()).Count);

                        //Create a new instance of Class CreditmemoList
                        creditMemoList = new CreditMemoList();

                        //Set the size of various variables co count Number of CreditMemo lines
                        creditMemoList.Amount = new decimal?[CreditMemoRetNodeItem.ChildNodes.Count];
                        // Every line array gets one slot per direct child of the memo. Each line
                        // or line group is itself a direct child, so the count always covers them.
                        // For example, a memo with 30 children gets 30 slots even if only 3 are
                        // lines. Unused slots stay null. The GroupLine* arrays get groupLineSize
                        // slots, enough for every line nested in the memo's groups.
                        creditMemoList.Desc = new string[CreditMemoRetNodeItem.ChildNodes.Count];
                        // Group-level values are stored one per group, and each group is a direct
                        // child of the memo, so the child count also bounds the number of groups.
                        creditMemoList.GroupItemRefFullName = new string[CreditMemoRetNodeItem.ChildNodes.Count];
                        creditMemoList.GroupLineRate = new decimal?[groupLineSize];
                        creditMemoList.GroupLineSalesTaxCodeRefFullName = new string[groupLineSize];
                        creditMemoList.GroupLineServiceDate = new string[groupLineSize];
                        creditMemoList.GroupLineAmount = new decimal?[groupLineSize];
                        creditMemoList.GroupLineDesc = new string[groupLineSize];
                        creditMemoList.GroupLineItemRefFullName = new string[groupLineSize];
                        creditMemoList.GroupLineQuantity = new decimal?[groupLineSize];
                        creditMemoList.GroupLineTxnLineID = new string[groupLineSize];
                        creditMemoList.GroupLineUOM = new string[groupLineSize];
                        // Holds, for each grouped line, the value of indexAssignCMLG at the time
                        // it was read. This lets a caller tell which group a line in the
                        // GroupLine* arrays came from.
                        creditMemoList.GroupLineGroupIndex = new int?[groupLineSize];
                        // Indexed by the group counter, not the line counter, so entry n is the
                        // TxnLineID of the n-th group in this memo.
                        creditMemoList.GroupTxnLineID = new string[CreditMemoRetNodeItem.ChildNodes.Count];
                        creditMemoList.ItemRefFullName = new string[CreditMemoRetNodeItem.ChildNodes.Count];
                        creditMemoList.Rate = new decimal?[CreditMemoRetNodeItem.ChildNodes.Count];
                        creditMemoList.InventorySiteRefFullName = new string[CreditMemoRetNodeItem.ChildNodes.Count];
                        creditMemoList.SalesTaxCodeRefFullName = new string[CreditMemoRetNodeItem.ChildNodes.Count];
                        creditMemoList.ServiceDate = new string[CreditMemoRetNodeItem.ChildNodes.Count];
                        creditMemoList.TxnLineID = new string[CreditMemoRetNodeItem.ChildNodes.Count];
                        creditMemoList.Quantity = new decimal?[CreditMemoRetNodeItem.ChildNodes.Count];
                        creditMemoList.UOM = new string[CreditMemoRetNodeItem.ChildNodes.Count];

                        //Get value of TxnID
                        foreach (XmlNode XmlNodeChild in CreditMemoRetNodeItem.ChildNodes)
                        {
                            // To Stroe TxnID into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.TxnID.ToString()))
                            {
                                // Stored as read, with no trimming or length limit, unlike the
                                // line-level TxnLineID values below.
                                creditMemoList.TxnID = XmlNodeChild.InnerText;
                            }

                            // To Stroe Customer Reference FullName into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.CustomerRef.ToString()))
                            {
                                // Only the FullName child of the reference is kept. Any other
                                // children of the reference are not stored. If the reference has
                                // no FullName, CustomerRefFullName keeps its earlier value.
                                foreach (XmlNode XmlNodeChildItems in XmlNodeChild.ChildNodes)
                                {
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        creditMemoList.CustomerRefFullName = XmlNodeChildItems.InnerText;
                                    }
                                }
                            }

                            // To Stroe Class Reference FullName into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.ClassRef.ToString()))
                            {
                                // Same pattern as CustomerRef: the FullName child's text is
                                // copied, and nothing is stored when it is absent.
                                foreach (XmlNode XmlNodeChildItems in XmlNodeChild.ChildNodes)
                                {
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        creditMemoList.ClassRefFullName = XmlNodeChildItems.InnerText;
                                    }
                                }
                            }

                            // To Stroe AR Account Reference FullName into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.ARAccountRef.ToString()))
                            {
                                // The accounts-receivable account reference is reduced to its
                                // FullName text in the same way.
                                foreach (XmlNode XmlNodeChildItems in XmlNodeChild.ChildNodes)
                                {
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        creditMemoList.ARAccountRefFullName = XmlNodeChildItems.InnerText;
                                    }
                                }
                            }

                            // To Stroe Template Reference FullName into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.TemplateRef.ToString()))
                            {
                                // The template reference keeps only its FullName text. Other
                                // children of the reference are not stored.
                                foreach (XmlNode XmlNodeChildItems in XmlNodeChild.ChildNodes)
                                {
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        creditMemoList.TemplateRefFullName = XmlNodeChildItems.InnerText;
                                    }
                                }
                            }

                            // To Stroe TxnDate into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.TxnDate.ToString()))
                            {
                                // Parsed with Convert.ToDateTime, which reads the text under the
                                // current culture. It is then written back in the region's order,
                                // or kept as raw text if parsing throws.
                                DateTime OrderDate;
                                try
                                {
                                    OrderDate = Convert.ToDateTime(XmlNodeChild.InnerText);
                                    // An exact, case-sensitive match on the region's English name.
                                    // For example, day 4 of month 5 is written 05/04/yyyy here and
                                    // 04/05/yyyy in every other region.
                                    if (regionName == "United States")
                                    {
                                        creditMemoList.TxnDate = OrderDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        creditMemoList.TxnDate = OrderDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // Any failure to parse keeps the original text, so TxnDate may
                                    // hold either a reformatted date or the response's own text.
                                    creditMemoList.TxnDate = XmlNodeChild.InnerText;
                                }
                            }

                            // To Stroe RefNumber into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.RefNumber.ToString()))
                            {
                                // The reference number is copied as text, so leading zeros and any
                                // non-digit characters are kept.
                                creditMemoList.RefNumber = XmlNodeChild.InnerText;
                            }

                            // To Stroe Bill Address into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.BillAddress.ToString()))
                            {
                                // Each address part is matched by tag name and the rest are
                                // ignored. A part missing from the response leaves its property at
                                // whatever the new CreditMemoList set it to.
                                foreach (XmlNode XmlNodeChildItems in XmlNodeChild.ChildNodes)
                                {
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.Addr1.ToString()))
                                    {
                                        // Bill-to parts go to the unprefixed properties Addr1,
                                        // Addr2, City, State, PostalCode and Country. The ship-to
                                        // branch below uses the same tag names but writes the
                                        // Ship-prefixed properties.
                                        creditMemoList.Addr1 = XmlNodeChildItems.InnerText;
                                    }
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.Addr2.ToString()))
                                    {
                                        creditMemoList.Addr2 = XmlNodeChildItems.InnerText;
                                    }
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.City.ToString()))
                                    {
                                        creditMemoList.City = XmlNodeChildItems.InnerText;
                                    }
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.State.ToString()))
                                    {
                                        creditMemoList.State = XmlNodeChildItems.InnerText;
                                    }
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.PostalCode.ToString()))
                                    {
                                        creditMemoList.PostalCode = XmlNodeChildItems.InnerText;
                                    }
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.Country.ToString()))
                                    {
                                        creditMemoList.Country = XmlNodeChildItems.InnerText;
                                    }
                                }

                            }

                            // To Stroe Ship Address into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.ShipAddress.ToString()))
                            {
                                // Matches the same tag names as the bill address but writes
                                // ShipAddr1, ShipAddr2, ShipCity, ShipState, ShipPostalCode and
                                // ShipCountry. The two addresses never overwrite each other.
                                foreach (XmlNode XmlNodeChildItems in XmlNodeChild.ChildNodes)
                                {
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.Addr1.ToString()))
                                    {
                                        creditMemoList.ShipAddr1 = XmlNodeChildItems.InnerText;
                                    }
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.Addr2.ToString()))
                                    {
                                        creditMemoList.ShipAddr2 = XmlNodeChildItems.InnerText;
                                    }
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.City.ToString()))
                                    {
                                        creditMemoList.ShipCity = XmlNodeChildItems.InnerText;
                                    }
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.State.ToString()))
                                    {
                                        creditMemoList.ShipState = XmlNodeChildItems.InnerText;
                                    }
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.PostalCode.ToString()))
                                    {
                                        creditMemoList.ShipPostalCode = XmlNodeChildItems.InnerText;
                                    }
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.Country.ToString()))
                                    {
                                        creditMemoList.ShipCountry = XmlNodeChildItems.InnerText;
                                    }
                                }
                            }

                            // To Stroe IsPending into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.IsPending.ToString()))
                            {
                                // Boolean-like flags such as IsPending are kept as their raw text,
                                // not converted to bool, so any value in the response is passed
                                // through.
                                creditMemoList.IsPending = XmlNodeChild.InnerText;
                            }
                            // To Stroe PONumber into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.PONumber.ToString()))
                            {
                                // The purchase-order number is copied as text without changes.
                                creditMemoList.PONumber = XmlNodeChild.InnerText;
                            }
                            // To Stroe Terms Reference FullName into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.TermsRef.ToString()))
                            {
                                // The terms reference keeps only its FullName text.
                                foreach (XmlNode XmlNodeChildItems in XmlNodeChild.ChildNodes)
                                {
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        creditMemoList.TermsRefFullName = XmlNodeChildItems.InnerText;
                                    }
                                }
                            }

                            // To Stroe DueDate into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.DueDate.ToString()))
                            {
                                // Same parse-and-reformat rule as TxnDate. An unparsable due date
                                // is stored as the raw text.
                                DateTime InvoiceDueDate;
                                try
                                {
                                    InvoiceDueDate = Convert.ToDateTime(XmlNodeChild.InnerText);
                                    if (regionName == "United States")
                                    {
                                        creditMemoList.DueDate = InvoiceDueDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        creditMemoList.DueDate = InvoiceDueDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    creditMemoList.DueDate = XmlNodeChild.InnerText;
                                }
                            }

                            // To Stroe SalesRep Reference FullName into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.SalesRepRef.ToString()))
                            {
                                // The FullName test here uses the FullName member of
                                // QBSalesReceiptList rather than QBCreditMemoList. Changing either
                                // enum's member text changes which child is matched.
                                foreach (XmlNode XmlNodeChildItems in XmlNodeChild.ChildNodes)
                                {
                                    if (XmlNodeChildItems.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        creditMemoList.SalesRepRefFullName = XmlNodeChildItems.InnerText;
                                    }
                                }
                            }
                            // To Stroe FOB into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.FOB.ToString()))
                            {
                                // FOB is a plain text field copied as it stands.
                                creditMemoList.FOB = XmlNodeChild.InnerText;
                            }

                            // To Stroe ShipDate into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.ShipDate.ToString()))
                            {
                                // ShipDate follows the same parse, region-order and raw-text
                                // fallback as TxnDate and DueDate.
                                DateTime OrderShipDate;
                                try
                                {
                                    OrderShipDate = Convert.ToDateTime(XmlNodeChild.InnerText);
                                    if (regionName == "United States")
                                    {
                                        creditMemoList.ShipDate = OrderShipDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        creditMemoList.ShipDate = OrderShipDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    creditMemoList.ShipDate = XmlNodeChild.InnerText;
                                }
                            }

                            // To Stroe ShipMethod Reference FullName into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.ShipMethodRef.ToString()))
                            {
                                // The shipping method reference keeps only its FullName text.
                                foreach (XmlNode XmlNodeChildItems in XmlNodeChild.ChildNodes)
                                {
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        creditMemoList.ShipMethodRefFullName = XmlNodeChildItems.InnerText;
                                    }
                                }
                            }

                            // To Stroe ItemSalesTaxRef FullName into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.ItemSalesTaxRef.ToString()))
                            {
                                // The sales tax item reference keeps only its FullName text.
                                foreach (XmlNode XmlNodeChildItems in XmlNodeChild.ChildNodes)
                                {
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        creditMemoList.ItemSalesTaxRefFullName = XmlNodeChildItems.InnerText;
                                    }
                                }
                            }

                            // To Stroe SalesTaxPercentage into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.SalesTaxPercentage.ToString()))
                            {
                                // Kept as the response's text, unlike TotalAmount below, so a
                                // percentage like "8.25" is never parsed here and can't throw.
                                creditMemoList.SalesTaxPercentage = XmlNodeChild.InnerText;
                            }
                            // To Stroe TotalAmount into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.TotalAmount.ToString()))
                            {
                                // Header amounts are converted with the invariant culture and have
                                // no try/catch. Text that doesn't convert throws out of the whole
                                // method, and no memo after it is added.
                                creditMemoList.TotalAmount = Convert.ToDecimal(XmlNodeChild.InnerText, CultureInfo.InvariantCulture);
                            }
                            // To Stroe CreditRemaining into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.CreditRemaining.ToString()))
                            {
                                // Same rule as TotalAmount. Invariant parsing reads "12.50" as
                                // 12.50 whatever the machine's decimal separator, and text that
                                // fails to convert throws out of the method.
                                creditMemoList.CreditRemaining = Convert.ToDecimal(XmlNodeChild.InnerText, CultureInfo.InvariantCulture);
                            }

                            // To Stroe CurrencyRef FullName into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.CurrencyRef.ToString()))
                            {
                                // The currency reference keeps only its FullName text.
                                foreach (XmlNode XmlNodeChildItems in XmlNodeChild.ChildNodes)
                                {
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        creditMemoList.CurrencyRefFullName = XmlNodeChildItems.InnerText;
                                    }
                                }
                            }

                            // To Stroe ExchangeRate into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.ExchangeRate.ToString()))
                            {
                                // Parsed with the invariant culture and no try/catch, like the
                                // other header amounts. A value such as "1.25" becomes 1.25m.
                                creditMemoList.ExchangeRate = Convert.ToDecimal(XmlNodeChild.InnerText, CultureInfo.InvariantCulture);
                            }

                            // To Stroe CreditRemainingInHomeCurrency into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.CreditRemainingInHomeCurrency.ToString()))
                            {
                                // The home-currency remaining credit uses the same invariant,
                                // unguarded conversion as CreditRemaining.
                                creditMemoList.CreditRemainingInHomeCurrency = Convert.ToDecimal(XmlNodeChild.InnerText, CultureInfo.InvariantCulture);
                            }

                            // To Stroe Memo into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.Memo.ToString()))
                            {
                                // The memo text is copied whole, including any line breaks inside
                                // the element.
                                creditMemoList.Memo = XmlNodeChild.InnerText;
                            }

                            // To Stroe CustomerMsgRef FullName into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.CustomerMsgRef.ToString()))
                            {
                                // The customer message reference keeps only its FullName text.
                                foreach (XmlNode XmlNodeChildItems in XmlNodeChild.ChildNodes)
                                {
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        creditMemoList.CustomerMsgRefFullName = XmlNodeChildItems.InnerText;
                                    }
                                }
                            }

                            // To Stroe IsToBePrinted into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.IsToBePrinted.ToString()))
                            {
                                // Stored as raw text, like IsPending and the other flag fields.
                                creditMemoList.IsToBePrinted = XmlNodeChild.InnerText;
                            }

                            // To Stroe IsToBeEmailed into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.IsToBeEmailed.ToString()))
                            {
                                // IsToBeEmailed is likewise kept as text, not converted to bool.
                                creditMemoList.IsToBeEmailed = XmlNodeChild.InnerText;
                            }

                            // To Stroe IsTaxIncluded into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.IsTaxIncluded.ToString()))
                            {
                                // IsTaxIncluded is kept as text as well.
                                creditMemoList.IsTaxIncluded = XmlNodeChild.InnerText;
                            }

                            // To Stroe CustomerSalesTaxCodeRef FullName into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                // The customer's sales tax code reference keeps only its FullName
                                // text.
                                foreach (XmlNode XmlNodeChildItems in XmlNodeChild.ChildNodes)
                                {
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        creditMemoList.CustomerSalesTaxCodeRefFullName = XmlNodeChildItems.InnerText;
                                    }
                                }
                            }

                            // To Stroe LinkedTxn TxnID into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.LinkedTxn.ToString()))
                            {
                                // LinkedTxnID is a single value. When a memo has several LinkedTxn
                                // elements, each one overwrites it, and only the TxnID of the last
                                // is kept.
                                foreach (XmlNode XmlNodeChildItems in XmlNodeChild.ChildNodes)
                                {
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.TxnID.ToString()))
                                    {
                                        creditMemoList.LinkedTxnID = XmlNodeChildItems.InnerText;
                                    }
                                }
                            }
                            #region TxnLineAllItems
                       
                            // To Stroe CreditMemoLineRet Items into object.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.CreditMemoLineRet.ToString()))
                            {
                                // Each child of a direct line is written into slot indexAssignCM
                                // of the matching per-line array. Children of one line all land in
                                // the same slot, because the counter only advances after the loop.
                                foreach (XmlNode XmlNodeChildItems in XmlNodeChild.ChildNodes)
                                {
                                    //To Stroe TxnLineID into object.
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.TxnLineID.ToString()))
                                    {
                                        // TxnLineID values longer than 36 characters are cut to
                                        // their first 36.
                                        if (XmlNodeChildItems.InnerText.Length > 36)
                                        {
                                            // Remove(36, Length - 36) keeps characters 0 to 35.
                                            // For example, a 40-character ID loses its last 4.
                                            // Trim then drops any whitespace at either end of what
                                            // is left.
                                            creditMemoList.TxnLineID[indexAssignCM] = XmlNodeChildItems.InnerText.Remove(36, XmlNodeChildItems.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            creditMemoList.TxnLineID[indexAssignCM] = XmlNodeChildItems.InnerText;
                                        }
                                    }

                                    // To Stroe Item Reference FullName into object.
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode XmlNodeChildItems_1 in XmlNodeChildItems.ChildNodes)
                                        {
                                            if (XmlNodeChildItems_1.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                            {
                                                // Item names longer than 25 characters are
                                                // shortened. Names up to 25 are stored unchanged.
                                                if (XmlNodeChildItems_1.InnerText.Length > 25)
                                                {
                                                    // For a 30-character name, Remove(25, 5) keeps the
                                                    // first 25 characters. Trim then drops a trailing
                                                    // space if the cut falls just after one, so the
                                                    // stored name can be shorter than 25.
                                                    creditMemoList.ItemRefFullName[indexAssignCM] = XmlNodeChildItems_1.InnerText.Remove(25, XmlNodeChildItems_1.InnerText.Length - 25).Trim();
                                                }
                                                else
                                                {
                                                    creditMemoList.ItemRefFullName[indexAssignCM] = XmlNodeChildItems_1.InnerText;
                                                }
                                            }
                                        }
                                    }

                                    // To Stroe Item reference desc into object.
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.Desc.ToString()))
                                    {
                                        // The description is stored whole, with no length limit,
                                        // unlike the item name and line ID.
                                        creditMemoList.Desc[indexAssignCM] = XmlNodeChildItems.InnerText;
                                    }

                                    // To Stroe Quantity into object.
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.Quantity.ToString()))
                                    {
                                        // A quantity that won't convert is swallowed by the empty
                                        // catch, leaving the slot null, and parsing of the line
                                        // goes on.
                                        try
                                        {
                                            creditMemoList.Quantity[indexAssignCM] = Convert.ToDecimal(XmlNodeChildItems.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    // To Stroe UnitOfMeasure into object.
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.UnitOfMeasure.ToString()))
                                    {
                                        // The unit of measure is copied as text into the same slot
                                        // as the line's other values.
                                        creditMemoList.UOM[indexAssignCM] = XmlNodeChildItems.InnerText;
                                    }
                                    // To Stroe Rate into object.
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.Rate.ToString()))
                                    {
                                        // Same rule as Quantity: invariant parsing, and a failure
                                        // leaves Rate for this line null.
                                        try
                                        {
                                            creditMemoList.Rate[indexAssignCM] = Convert.ToDecimal(XmlNodeChildItems.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }

                                    // To Stroe Amount into object.
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            // For example, "-15.00" is stored as -15.00m. Text
                                            // such as "15,00" throws under the invariant culture,
                                            // is caught, and leaves the slot null.
                                            creditMemoList.Amount[indexAssignCM] = Convert.ToDecimal(XmlNodeChildItems.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }

                                    // To Stroe InventorySite Reference FullName into object.
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode XmlNodeChildItems_3 in XmlNodeChildItems.ChildNodes)
                                        {
                                            if (XmlNodeChildItems_3.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                            {
                                                // The inventory site's FullName is stored per line
                                                // in the line's slot.
                                                creditMemoList.InventorySiteRefFullName[indexAssignCM] = XmlNodeChildItems_3.InnerText;
                                            }
                                        }
                                    }

                                    // To Stroe ServiceDate into object.
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.ServiceDate.ToString()))
                                    {
                                        DateTime ServiceDateObj;
                                        try
                                        {
                                            // Line service dates use the same current-culture
                                            // parse and region-ordered output as the header dates.
                                            ServiceDateObj = Convert.ToDateTime(XmlNodeChildItems.InnerText);
                                            if (regionName == "United States")
                                            {
                                                creditMemoList.ServiceDate[indexAssignCM] = ServiceDateObj.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                creditMemoList.ServiceDate[indexAssignCM] = ServiceDateObj.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            // On a parse failure the raw text goes into this
                                            // line's slot, so the ServiceDate array can mix
                                            // formatted and raw values.
                                            creditMemoList.ServiceDate[indexAssignCM] = XmlNodeChildItems.InnerText;
                                        }
                                    }

                                    // To Stroe SalesTaxCode Reference FullName into object.
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode XmlNodeChildItems_4 in XmlNodeChildItems.ChildNodes)
                                        {
                                            if (XmlNodeChildItems_4.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                            {
                                                // The line's sales tax code FullName is stored per
                                                // line, alongside its amount and rate.
                                                creditMemoList.SalesTaxCodeRefFullName[indexAssignCM] = XmlNodeChildItems_4.InnerText;
                                            }
                                        }
                                    }
                                }
                                // Advances once per CreditMemoLineRet, even if the line had none
                                // of the expected children. Slot n therefore always belongs to the
                                // n-th direct line, and empty lines leave all-null slots.
                                indexAssignCM++;
                            }
                            #endregion

                            #region TxnLineAllItemGroup
                            // A group element holds its own TxnLineID and ItemGroupRef plus any
                            // number of nested lines. Group-level values go to slot
                            // indexAssignCMLG, and nested lines go to the running grouped-line
                            // counter.
                            if (XmlNodeChild.Name.Equals(QBCreditMemoList.CreditMemoLineGroupRet.ToString()))
                            {
                                // Counter for lines inside the groups. It carries on from the
                                // previous group element.
                                foreach (XmlNode XmlNodeChildItems in XmlNodeChild.ChildNodes)
                                {
                                    // To Stroe TxnLineID into object.
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.TxnLineID.ToString()))
                                    {
                                        if (XmlNodeChildItems.InnerText.Length > 36)
                                        {
                                            // Cut to 36 characters and trimmed, like direct line
                                            // IDs, but stored in the per-group array.
                                            creditMemoList.GroupTxnLineID[indexAssignCMLG] = XmlNodeChildItems.InnerText.Remove(36, XmlNodeChildItems.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            creditMemoList.GroupTxnLineID[indexAssignCMLG] = XmlNodeChildItems.InnerText;
                                        }
                                    }

                                    // To Stroe ItemGroupRef FullName into object.
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode XmlNodeChildItems_1 in XmlNodeChildItems.ChildNodes)
                                        {
                                            if (XmlNodeChildItems_1.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                            {
                                                // The group item's FullName is stored per group
                                                // without truncation, unlike ItemRefFullName on
                                                // direct lines.
                                                creditMemoList.GroupItemRefFullName[indexAssignCMLG] = XmlNodeChildItems_1.InnerText;
                                            }
                                        }
                                    }

                                    // To Stroe CreditMemoLineRet Items into object.
                                    if (XmlNodeChildItems.Name.Equals(QBCreditMemoList.CreditMemoLineRet.ToString()))
                                    {
                                        // Each nested line writes into slot CreditMemoLineRetCnt_3
                                        // of the GroupLine* arrays. That counter carries on across
                                        // groups, so with two groups of 2 and 1 lines the slots
                                        // used are 0, 1 and then 2.
                                        foreach (XmlNode XmlNodeChildItemsInItemGroup in XmlNodeChildItems.ChildNodes)
                                        {
                                            // To Stroe TxnLineID into object.
                                            if (XmlNodeChildItemsInItemGroup.Name.Equals(QBCreditMemoList.TxnLineID.ToString()))
                                            {
                                                if (XmlNodeChildItemsInItemGroup.InnerText.Length > 36)
                                                {
                                                    // Same 36-character cut and trim as the other
                                                    // TxnLineID values.
                                                    creditMemoList.GroupLineTxnLineID[CreditMemoLineRetCnt_3] = XmlNodeChildItemsInItemGroup.InnerText.Remove(36, XmlNodeChildItemsInItemGroup.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    creditMemoList.GroupLineTxnLineID[CreditMemoLineRetCnt_3] = XmlNodeChildItemsInItemGroup.InnerText;
                                                }
                                            }

                                            // To Stroe  Item Reference FullName into object.
                                            if (XmlNodeChildItemsInItemGroup.Name.Equals(QBCreditMemoList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode XmlNodeChildItems_1 in XmlNodeChildItemsInItemGroup.ChildNodes)
                                                {
                                                    // The tag name matched here comes from
                                                    // QBInvoicesList.FullName, not
                                                    // QBCreditMemoList.FullName, so it depends on that
                                                    // enum member's text.
                                                    if (XmlNodeChildItems_1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                    {
                                                        // Grouped item names are stored whole. The
                                                        // 25-character limit applies only to direct lines.
                                                        creditMemoList.GroupLineItemRefFullName[CreditMemoLineRetCnt_3] = XmlNodeChildItems_1.InnerText;
                                                    }
                                                }
                                            }

                                            // To Stroe Item reference desc into object.
                                            if (XmlNodeChildItemsInItemGroup.Name.Equals(QBCreditMemoList.Desc.ToString()))
                                            {
                                                creditMemoList.GroupLineDesc[CreditMemoLineRetCnt_3] = XmlNodeChildItemsInItemGroup.InnerText;
                                            }

                                            // To Stroe Quantity into object.
                                            if (XmlNodeChildItemsInItemGroup.Name.Equals(QBCreditMemoList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    // A quantity that fails to convert is swallowed, and
                                                    // the slot stays null.
                                                    creditMemoList.GroupLineQuantity[CreditMemoLineRetCnt_3] = Convert.ToDecimal(XmlNodeChildItemsInItemGroup.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                { }
                                            }
                                            // To Stroe UnitOfMeasure into object.
                                            if (XmlNodeChildItemsInItemGroup.Name.Equals(QBCreditMemoList.UnitOfMeasure.ToString()))
                                            {
                                                // The grouped line's unit of measure is copied as
                                                // text.
                                                creditMemoList.GroupLineUOM[CreditMemoLineRetCnt_3] = XmlNodeChildItemsInItemGroup.InnerText;
                                            }
                                            // To Stroe Rate into object.
                                            if (XmlNodeChildItemsInItemGroup.Name.Equals(QBCreditMemoList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    // Invariant parsing. A failure leaves GroupLineRate
                                                    // for this line null.
                                                    creditMemoList.GroupLineRate[CreditMemoLineRetCnt_3] = Convert.ToDecimal(XmlNodeChildItemsInItemGroup.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                { }
                                            }

                                            // To Stroe Amount into object.
                                            if (XmlNodeChildItemsInItemGroup.Name.Equals(QBCreditMemoList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    // Same invariant parse with a swallowed failure as
                                                    // the direct-line Amount.
                                                    creditMemoList.GroupLineAmount[CreditMemoLineRetCnt_3] = Convert.ToDecimal(XmlNodeChildItemsInItemGroup.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                { }
                                            }

                                            // To Stroe ServiceDate into object.
                                            if (XmlNodeChildItemsInItemGroup.Name.Equals(QBCreditMemoList.ServiceDate.ToString()))
                                            {
                                                DateTime ItemGroupLineServiceDate;
                                                try
                                                {
                                                    // Same region-dependent reformatting as the other
                                                    // dates. An unparsable value is stored as raw text
                                                    // by the catch below.
                                                    ItemGroupLineServiceDate = Convert.ToDateTime(XmlNodeChildItemsInItemGroup.InnerText);
                                                    if (regionName == "United States")
                                                    {
                                                        creditMemoList.GroupLineServiceDate[CreditMemoLineRetCnt_3] = ItemGroupLineServiceDate.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        creditMemoList.GroupLineServiceDate[CreditMemoLineRetCnt_3] = ItemGroupLineServiceDate.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    creditMemoList.GroupLineServiceDate[CreditMemoLineRetCnt_3] = XmlNodeChildItemsInItemGroup.InnerText;
                                                }
                                            }

                                            // To Stroe SalesTaxCode Reference FullName into object.
                                            if (XmlNodeChildItemsInItemGroup.Name.Equals(QBCreditMemoList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode XmlNodeChildItems_1 in XmlNodeChildItemsInItemGroup.ChildNodes)
                                                {
                                                    if (XmlNodeChildItems_1.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                                    {
                                                        // The grouped line's sales tax code FullName goes
                                                        // into its running slot.
                                                        creditMemoList.GroupLineSalesTaxCodeRefFullName[CreditMemoLineRetCnt_3] = XmlNodeChildItems_1.InnerText;
                                                    }
                                                }
                                            }
                                        }
                                        // Records which group this line belongs to. With groups of
                                        // 2 and 1 lines, GroupLineGroupIndex becomes [0, 0, 1] and
                                        // the counter ends at 3.
                                        creditMemoList.GroupLineGroupIndex[CreditMemoLineRetCnt_3] = indexAssignCMLG;
                                        // Advances only after all of the line's fields are stored.
                                        // Every field of one grouped line therefore shares one
                                        // slot, even when the line carries none of the known tags.
                                        CreditMemoLineRetCnt_3++;
                                    }
                                }
                                // Advances once per group element, whether or not it held any
                                // lines. This keeps GroupTxnLineID and GroupItemRefFullName
                                // aligned with group order.
                                indexAssignCMLG++;
                            }
                            #endregion
                        }

                        // The memo is added only after all its children are read. A memo whose
                        // header amount fails to convert throws before this point and is never
                        // added.
                        this.Add(creditMemoList);
                    }
                    else
                    {
                        // Returning here skips RemoveAll below, and the caller gets null instead
                        // of the partly filled collection.
                        return null;
                    }
                }
                // Empties the parsed document once all memos are read. The memo objects already
                // built keep their own string values.
                QBResponseXmldoc.RemoveAll();
            }

            // Returns this instance, which is the same object the caller used, holding every memo
            // added so far.
            return this;
        }
    }
}
