/*
 * Runs a credit memo query against a company file, filtered by date range, reference-number range
 * and entity. It parses the XML response and appends one CreditMemoList per CreditMemoRet element
 * to this collection. Header fields come from each memo's direct child elements. Plain lines fill
 * the per-line arrays at index I, group headers fill the Group arrays at index J, and lines nested
 * inside groups fill the GroupLine arrays at index K, with GroupLineGroupIndex tying each nested
 * line back to its group's J slot. The importer form's background worker is checked before each
 * memo, so a cancelled load returns null, while a finished load returns this same collection.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Collections.ObjectModel;
using BriveVel;
using TransactionImporter;
using System.Globalization;
namespace Streams
{
    public partial class QBCreditMemoListCollection : Collection<CreditMemoList>
    {
        /// <summary>
        /// The TransactionImporter form must be open when this runs, because its background worker
        /// is read below. The collection is never cleared here, so a second call appends its memos
        /// after those of the first. The method returns null on cancellation and otherwise returns
        /// this instance, which holds any earlier items plus the new ones.
        /// </summary>
        public Collection<CreditMemoList> PopulateCreditMemoList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum,string entityFilter)
        {
            string strOutput = string.Empty;
            // The request name and all five filters go to the shared query helper. The rest of the
            // method only uses the returned XML text, and an empty string skips parsing
            // altogether, so the collection comes back unchanged.
            strOutput = QBCommonUtilities.GetListFromQuickBook("CreditMemoQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum, entityFilter);
            CreditMemoList ObjQBCreditMemoListCollection;
            // The form is looked up by name. If no form called TransactionImporter is open, the
            // cast gives null and reading its worker on the next line throws a
            // NullReferenceException before any parsing starts.
            TransactionImporter.TransactionImporter callingForm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Only CancellationPending is read from this worker. Nothing in this method reports
            // progress to it.
            BackgroundWorker bWorker = callingForm.backgroundWorkerQBItemLoader;
            XmlDocument outputXMLDoc = new XmlDocument();
            string TimeDateFormate = string.Empty;
            // The region's English name decides the output date layout below. Only the exact text
            // "United States" gives month-first dates; every other region gives day-first.
            TimeDateFormate = RegionInfo.CurrentRegion.EnglishName;
            if (strOutput != string.Empty)
            {
                // LoadXml throws an XmlException on malformed text. It is not caught here, so it
                // leaves the method before any memo from this response is added.
                outputXMLDoc.LoadXml(strOutput);
                // The raw response text is stored before any element is read, so XmlFileData holds
                // the whole response even if a later parse step throws.
                XmlFileData = strOutput;
                // GetElementsByTagName matches CreditMemoRet at any depth, in document order, so
                // memos are added in the order the response lists them.
                XmlNodeList creditMemoNodeList = outputXMLDoc.GetElementsByTagName(QBCreditMemoList.CreditMemoRet.ToString());

                foreach (XmlNode node in creditMemoNodeList)
                {
                    // Cancellation is checked once per memo, not once per line. A cancel request
                    // that arrives mid-memo takes effect only when the next memo starts.
                    if (!bWorker.CancellationPending)
                    {
                        int I = 0;
                        int J=0;
                        int K = 0;
                        // The XPath is relative to this memo and counts only CreditMemoLineRet
                        // elements that sit directly under its CreditMemoLineGroupRet children.
                        // Example: a memo with 10 child elements, whose groups hold 12 nested
                        // lines in total, gives Math.Max(10, 12) = 12 slots.
                        int groupLineSize = Math.Max(node.ChildNodes.Count, node.SelectNodes(QBCreditMemoList.CreditMemoLineGroupRet.ToString() + "/" + QBCreditMemoList.CreditMemoLineRet.ToString()).Count);
                        // A new object is made for each memo. Any property whose element is absent
                        // from the XML keeps whatever value the new object starts with.
                        ObjQBCreditMemoListCollection = new CreditMemoList();
                        // Every per-line array is sized to the number of child elements of this
                        // memo. Each line or group is itself one of those children, so there is
                        // always at least one slot for every line; unused slots stay null. The
                        // GroupLine arrays get groupLineSize slots, enough for every line nested
                        // in the memo's groups.
                        ObjQBCreditMemoListCollection.Amount = new decimal?[node.ChildNodes.Count];
                        ObjQBCreditMemoListCollection.Desc = new string[node.ChildNodes.Count];
                        ObjQBCreditMemoListCollection.GroupItemRefFullName = new string[node.ChildNodes.Count];
                        ObjQBCreditMemoListCollection.GroupLineRate = new decimal?[groupLineSize];
                        ObjQBCreditMemoListCollection.GroupLineSalesTaxCodeRefFullName = new string[groupLineSize];
                        ObjQBCreditMemoListCollection.GroupLineServiceDate = new string[groupLineSize];
                        ObjQBCreditMemoListCollection.GroupLineAmount = new decimal?[groupLineSize];
                        ObjQBCreditMemoListCollection.GroupLineDesc = new string[groupLineSize];
                        ObjQBCreditMemoListCollection.GroupLineItemRefFullName = new string[groupLineSize];
                        ObjQBCreditMemoListCollection.GroupLineQuantity = new decimal?[groupLineSize];
                        ObjQBCreditMemoListCollection.GroupLineTxnLineID = new string[groupLineSize];
                        ObjQBCreditMemoListCollection.GroupLineUOM = new string[groupLineSize];
                        ObjQBCreditMemoListCollection.GroupLineGroupIndex = new int?[groupLineSize];
                        ObjQBCreditMemoListCollection.GroupTxnLineID = new string[node.ChildNodes.Count];
                        ObjQBCreditMemoListCollection.ItemRefFullName = new string[node.ChildNodes.Count];
                        ObjQBCreditMemoListCollection.Rate = new decimal?[node.ChildNodes.Count];
                        ObjQBCreditMemoListCollection.InventorySiteRefFullName = new string[node.ChildNodes.Count];
                        ObjQBCreditMemoListCollection.SalesTaxCodeRefFullName = new string[node.ChildNodes.Count];
                        ObjQBCreditMemoListCollection.ServiceDate = new string[node.ChildNodes.Count];
                        ObjQBCreditMemoListCollection.TxnLineID = new string[node.ChildNodes.Count];
                        ObjQBCreditMemoListCollection.Quantity = new decimal?[node.ChildNodes.Count];
                        ObjQBCreditMemoListCollection.UOM = new string[node.ChildNodes.Count];
                        // Each child is tested against every name in turn rather than through
                        // else-if. Since an element has only one name, at most one branch acts on
                        // it. If a single-valued element appears twice, the later value overwrites
                        // the earlier one.
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            if (childNode.Name.Equals(QBCreditMemoList.TxnID.ToString()))
                                ObjQBCreditMemoListCollection.TxnID = childNode.InnerText;
                            // Only the FullName child of the reference is read, and any other
                            // children of the reference are passed over. The same pattern is used
                            // for each Ref element below.
                            if (childNode.Name.Equals(QBCreditMemoList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode FullNameNode in childNode.ChildNodes)
                                {
                                    if (FullNameNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        ObjQBCreditMemoListCollection.CustomerRefFullName = FullNameNode.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.ClassRef.ToString()))
                            {
                                foreach (XmlNode FullNameNode in childNode.ChildNodes)
                                {
                                    if (FullNameNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        ObjQBCreditMemoListCollection.ClassRefFullName = FullNameNode.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode FullNameNode in childNode.ChildNodes)
                                {
                                    if (FullNameNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        ObjQBCreditMemoListCollection.ARAccountRefFullName = FullNameNode.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode FullNameNode in childNode.ChildNodes)
                                {
                                    if (FullNameNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        ObjQBCreditMemoListCollection.TemplateRefFullName = FullNameNode.InnerText;
                                    }
                                }
                            }
                            // Convert.ToDateTime parses with the current culture. If parsing
                            // fails, the catch stores the element text exactly as received, so
                            // TxnDate may hold either a reformatted date or the raw value.
                            if (childNode.Name.Equals(QBCreditMemoList.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime dt = Convert.ToDateTime(childNode.InnerText);
                                    // The comparison is exact and case-sensitive. Example: month
                                    // 3, day 5 is written as "03/05/..." when the region is the
                                    // United States and "05/03/..." for any other region. In a
                                    // .NET custom format the "/" becomes the current culture's
                                    // date separator.
                                    if (TimeDateFormate == "United States")
                                    {
                                        ObjQBCreditMemoListCollection.TxnDate = dt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        ObjQBCreditMemoListCollection.TxnDate = dt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    ObjQBCreditMemoListCollection.TxnDate = childNode.InnerText;
                                }
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.RefNumber.ToString()))
                                ObjQBCreditMemoListCollection.RefNumber = childNode.InnerText;
                            // Only Addr1, Addr2, City, State, PostalCode and Country are read from
                            // the bill address. Any other address children are not stored.
                            if (childNode.Name.Equals(QBCreditMemoList.BillAddress.ToString()))
                            {
                                foreach (XmlNode FullNameNode in childNode.ChildNodes)
                                {
                                    if (FullNameNode.Name.Equals(QBCreditMemoList.Addr1.ToString()))
                                        ObjQBCreditMemoListCollection.Addr1 = FullNameNode.InnerText;
                                    if (FullNameNode.Name.Equals(QBCreditMemoList.Addr2.ToString()))
                                        ObjQBCreditMemoListCollection.Addr2 = FullNameNode.InnerText;
                                    if (FullNameNode.Name.Equals(QBCreditMemoList.City.ToString()))
                                        ObjQBCreditMemoListCollection.City = FullNameNode.InnerText;
                                    if (FullNameNode.Name.Equals(QBCreditMemoList.State.ToString()))
                                        ObjQBCreditMemoListCollection.State = FullNameNode.InnerText;
                                    if (FullNameNode.Name.Equals(QBCreditMemoList.PostalCode.ToString()))
                                        ObjQBCreditMemoListCollection.PostalCode = FullNameNode.InnerText;
                                    if (FullNameNode.Name.Equals(QBCreditMemoList.Country.ToString()))
                                        ObjQBCreditMemoListCollection.Country = FullNameNode.InnerText;
                                }
                            }

                            // The shipping address is matched with the same child names as the
                            // bill address, but its values go into the Ship-prefixed properties.
                            if (childNode.Name.Equals(QBCreditMemoList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode FullNameNode in childNode.ChildNodes)
                                {
                                    if (FullNameNode.Name.Equals(QBCreditMemoList.Addr1.ToString()))
                                        ObjQBCreditMemoListCollection.ShipAddr1 = FullNameNode.InnerText;
                                    if (FullNameNode.Name.Equals(QBCreditMemoList.Addr2.ToString()))
                                        ObjQBCreditMemoListCollection.ShipAddr2 = FullNameNode.InnerText;
                                    if (FullNameNode.Name.Equals(QBCreditMemoList.City.ToString()))
                                        ObjQBCreditMemoListCollection.ShipCity = FullNameNode.InnerText;
                                    if (FullNameNode.Name.Equals(QBCreditMemoList.State.ToString()))
                                        ObjQBCreditMemoListCollection.ShipState = FullNameNode.InnerText;
                                    if (FullNameNode.Name.Equals(QBCreditMemoList.PostalCode.ToString()))
                                        ObjQBCreditMemoListCollection.ShipPostalCode = FullNameNode.InnerText;
                                    if (FullNameNode.Name.Equals(QBCreditMemoList.Country.ToString()))
                                        ObjQBCreditMemoListCollection.ShipCountry = FullNameNode.InnerText;
                                }
                            }
                            // IsPending is kept as the element's text and is not converted to a
                            // boolean.
                            if (childNode.Name.Equals(QBCreditMemoList.IsPending.ToString()))
                            {
                                ObjQBCreditMemoListCollection.IsPending = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.PONumber.ToString()))
                            {
                                ObjQBCreditMemoListCollection.PONumber = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.TermsRef.ToString()))
                            {
                                foreach (XmlNode FullNameNode in childNode.ChildNodes)
                                {
                                    if (FullNameNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        ObjQBCreditMemoListCollection.TermsRefFullName = FullNameNode.InnerText;
                                    }
                                }
                            }
                            // The due date follows the same parse-then-format rule as TxnDate, and
                            // text that cannot be parsed is stored unchanged.
                            if (childNode.Name.Equals(QBCreditMemoList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime dt = Convert.ToDateTime(childNode.InnerText);
                                    if (TimeDateFormate == "United States")
                                    {
                                        ObjQBCreditMemoListCollection.DueDate = dt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        ObjQBCreditMemoListCollection.DueDate = dt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    ObjQBCreditMemoListCollection.DueDate = childNode.InnerText;
                                }
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode FullNameNode in childNode.ChildNodes)
                                {
                                    if (FullNameNode.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        ObjQBCreditMemoListCollection.SalesRepRefFullName = FullNameNode.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.FOB.ToString()))
                            {
                                ObjQBCreditMemoListCollection.FOB = childNode.InnerText;
                            }
                            // The ship date is handled the same way as TxnDate and DueDate, using
                            // the region check made before the loop.
                            if (childNode.Name.Equals(QBCreditMemoList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime dt = Convert.ToDateTime(childNode.InnerText);
                                    if (TimeDateFormate == "United States")
                                    {
                                        ObjQBCreditMemoListCollection.ShipDate = dt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        ObjQBCreditMemoListCollection.ShipDate = dt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    ObjQBCreditMemoListCollection.ShipDate = childNode.InnerText;
                                }
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode FullNameNode in childNode.ChildNodes)
                                {
                                    if (FullNameNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        ObjQBCreditMemoListCollection.ShipMethodRefFullName = FullNameNode.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode FullNameNode in childNode.ChildNodes)
                                {
                                    if (FullNameNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        ObjQBCreditMemoListCollection.ItemSalesTaxRefFullName = FullNameNode.InnerText;
                                    }
                                }
                            }
                            // The sales tax percentage is stored as text with no numeric parsing,
                            // unlike the amounts that follow.
                            if (childNode.Name.Equals(QBCreditMemoList.SalesTaxPercentage.ToString()))
                                ObjQBCreditMemoListCollection.SalesTaxPercentage = childNode.InnerText;
                            // The amount is parsed with the invariant culture, so "1234.50" reads
                            // as 1234.50 even on a machine that uses a decimal comma. This parse
                            // is not inside a try block: a non-numeric value throws out of the
                            // method, the current memo is not added, and memos added earlier stay
                            // in the collection.
                            if (childNode.Name.Equals(QBCreditMemoList.TotalAmount.ToString()))
                                ObjQBCreditMemoListCollection.TotalAmount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            if (childNode.Name.Equals(QBCreditMemoList.CreditRemaining.ToString()))
                                ObjQBCreditMemoListCollection.CreditRemaining = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            if (childNode.Name.Equals(QBCreditMemoList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode FullNameNode in childNode.ChildNodes)
                                {
                                    if (FullNameNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        ObjQBCreditMemoListCollection.CurrencyRefFullName = FullNameNode.InnerText;
                                    }
                                }
                            }
                            // The exchange rate and the home-currency credit below use the same
                            // invariant parse with no try block, so a bad value in either one also
                            // ends the whole call.
                            if (childNode.Name.Equals(QBCreditMemoList.ExchangeRate.ToString()))
                                ObjQBCreditMemoListCollection.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            if (childNode.Name.Equals(QBCreditMemoList.CreditRemainingInHomeCurrency.ToString()))
                                ObjQBCreditMemoListCollection.CreditRemainingInHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            if (childNode.Name.Equals(QBCreditMemoList.Memo.ToString()))
                                ObjQBCreditMemoListCollection.Memo = childNode.InnerText;
                            if (childNode.Name.Equals(QBCreditMemoList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode FullNameNode in childNode.ChildNodes)
                                {
                                    if (FullNameNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        ObjQBCreditMemoListCollection.CustomerMsgRefFullName = FullNameNode.InnerText;
                                    }
                                }
                            }
                            // The three Is* flags are kept as the element text, not converted.
                            if (childNode.Name.Equals(QBCreditMemoList.IsToBePrinted.ToString()))
                                ObjQBCreditMemoListCollection.IsToBePrinted = childNode.InnerText;
                            if (childNode.Name.Equals(QBCreditMemoList.IsToBeEmailed.ToString()))
                                ObjQBCreditMemoListCollection.IsToBeEmailed = childNode.InnerText;
                            if (childNode.Name.Equals(QBCreditMemoList.IsTaxIncluded.ToString()))
                                ObjQBCreditMemoListCollection.IsTaxIncluded = childNode.InnerText;
                            if (childNode.Name.Equals(QBCreditMemoList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode FullNameNode in childNode.ChildNodes)
                                {
                                    if (FullNameNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        ObjQBCreditMemoListCollection.CustomerSalesTaxCodeRefFullName = FullNameNode.InnerText;
                                    }
                                }
                            }
                            // Only the TxnID child of each LinkedTxn is read. Because LinkedTxnID
                            // is a single value, a memo with several LinkedTxn elements keeps only
                            // the last one's TxnID.
                            if (childNode.Name.Equals(QBCreditMemoList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode TxnIDNode in childNode.ChildNodes)
                                {
                                    if (TxnIDNode.Name.Equals(QBCreditMemoList.TxnID.ToString()))
                                    {
                                        ObjQBCreditMemoListCollection.LinkedTxnID = TxnIDNode.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.CreditMemoLineRet.ToString()))
                            {
                                foreach (XmlNode LineRetNode in childNode.ChildNodes)
                                {
                                    if (LineRetNode.Name.Equals(QBCreditMemoList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters keep only their first
                                        // 36, with surrounding whitespace trimmed. Example: a
                                        // 40-character ID keeps characters 0 to 35. IDs of 36
                                        // characters or fewer are stored as they are.
                                        if (LineRetNode.InnerText.Length > 36)
                                        {
                                            ObjQBCreditMemoListCollection.TxnLineID[I] = LineRetNode.InnerText.Remove(36,
                                                LineRetNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                            ObjQBCreditMemoListCollection.TxnLineID[I] = LineRetNode.InnerText;
                                    }
                                    if (LineRetNode.Name.Equals(QBCreditMemoList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode FullNameNode in LineRetNode.ChildNodes)
                                        {
                                            if (FullNameNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                            {
                                                // Item names longer than 25 characters are cut to
                                                // their first 25 and trimmed. Example: a
                                                // 30-character name keeps its first 25 characters.
                                                // Shorter names are stored unchanged.
                                                if (FullNameNode.InnerText.Length > 25)
                                                {
                                                    ObjQBCreditMemoListCollection.ItemRefFullName[I] = FullNameNode.InnerText.Remove(25,
                                                        FullNameNode.InnerText.Length - 25).Trim();
                                                }
                                                else
                                                    ObjQBCreditMemoListCollection.ItemRefFullName[I] = FullNameNode.InnerText;
                                            }
                                        }
                                    }
                                    if (LineRetNode.Name.Equals(QBCreditMemoList.Desc.ToString()))
                                        ObjQBCreditMemoListCollection.Desc[I] = LineRetNode.InnerText;
                                    // Parse errors are swallowed, so the slot stays null. A
                                    // quantity that cannot be parsed therefore looks the same as
                                    // one that was never sent. Rate and Amount below behave the
                                    // same way.
                                    if (LineRetNode.Name.Equals(QBCreditMemoList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            ObjQBCreditMemoListCollection.Quantity[I] = Convert.ToDecimal(LineRetNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    if (LineRetNode.Name.Equals(QBCreditMemoList.UnitOfMeasure.ToString()))
                                        ObjQBCreditMemoListCollection.UOM[I] = LineRetNode.InnerText;
                                    if (LineRetNode.Name.Equals(QBCreditMemoList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            ObjQBCreditMemoListCollection.Rate[I] = Convert.ToDecimal(LineRetNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    if (LineRetNode.Name.Equals(QBCreditMemoList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            ObjQBCreditMemoListCollection.Amount[I] = Convert.ToDecimal(LineRetNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    // The inventory site name is taken from the FullName child of
                                    // the line's InventorySiteRef and is not truncated.
                                    if (LineRetNode.Name.Equals(QBCreditMemoList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode FullNameNode in LineRetNode.ChildNodes)
                                        {
                                            if (FullNameNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                            {
                                                ObjQBCreditMemoListCollection.InventorySiteRefFullName[I] = FullNameNode.InnerText;
                                            }
                                        }
                                    }
                                    // Each line's service date uses the same region-based format,
                                    // and unparseable text is stored unchanged in slot I.
                                    if (LineRetNode.Name.Equals(QBCreditMemoList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            DateTime dt = Convert.ToDateTime(LineRetNode.InnerText);
                                            if (TimeDateFormate == "United States")
                                            {
                                                ObjQBCreditMemoListCollection.ServiceDate[I] = dt.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                ObjQBCreditMemoListCollection.ServiceDate[I] = dt.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            ObjQBCreditMemoListCollection.ServiceDate[I] = LineRetNode.InnerText;
                                        }
                                    }
                                    if (LineRetNode.Name.Equals(QBCreditMemoList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode FullNameNode in LineRetNode.ChildNodes)
                                        {
                                            if (FullNameNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                            {
                                                ObjQBCreditMemoListCollection.SalesTaxCodeRefFullName[I] = FullNameNode.InnerText;
                                            }
                                        }
                                    }
                                }
                                I++;
                            }
                            // A group line writes its own header into slot J, and its nested lines
                            // into the GroupLine arrays at slot K. K carries on from the previous
                            // group, so nested lines follow those of the earlier groups.
                            if (childNode.Name.Equals(QBCreditMemoList.CreditMemoLineGroupRet.ToString()))
                            {
                                // K runs across the groups, like J, which counts groups across the
                                // whole memo.
                                foreach (XmlNode LineRetNode in childNode.ChildNodes)
                                {
                                    // The group header's own line ID is cut to 36 characters by
                                    // the same rule as plain lines, but it is written to
                                    // GroupTxnLineID at slot J.
                                    if (LineRetNode.Name.Equals(QBCreditMemoList.TxnLineID.ToString()))
                                    {
                                        if (LineRetNode.InnerText.Length > 36)
                                        {
                                            ObjQBCreditMemoListCollection.GroupTxnLineID[J] = LineRetNode.InnerText.Remove(36,
                                                LineRetNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                            ObjQBCreditMemoListCollection.GroupTxnLineID[J] = LineRetNode.InnerText;
                                    }
                                    // The group's item name goes to slot J and, unlike a plain
                                    // line's item name, is not cut to 25 characters.
                                    if (LineRetNode.Name.Equals(QBCreditMemoList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode FullNameNode in LineRetNode.ChildNodes)
                                        {
                                            if (FullNameNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                            {
                                                ObjQBCreditMemoListCollection.GroupItemRefFullName[J] = FullNameNode.InnerText;
                                            }
                                        }
                                    }
                                    // Each nested line inside the group writes its fields into
                                    // slot K of the GroupLine arrays. Header children of the
                                    // group, such as its TxnLineID or ItemGroupRef, do not move K.
                                    if (LineRetNode.Name.Equals(QBCreditMemoList.CreditMemoLineRet.ToString()))
                                    {
                                        foreach (XmlNode GroupLineRetNode in LineRetNode.ChildNodes)
                                        {
                                            if (GroupLineRetNode.Name.Equals(QBCreditMemoList.TxnLineID.ToString()))
                                            {
                                                if (GroupLineRetNode.InnerText.Length > 36)
                                                {
                                                    ObjQBCreditMemoListCollection.GroupLineTxnLineID[K] = GroupLineRetNode.InnerText.Remove(36,
                                                        GroupLineRetNode.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                    ObjQBCreditMemoListCollection.GroupLineTxnLineID[K] = GroupLineRetNode.InnerText;
                                            }
                                            // The item name of a nested line is stored in full,
                                            // with no 25-character limit.
                                            if (GroupLineRetNode.Name.Equals(QBCreditMemoList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode FullNameNode in GroupLineRetNode.ChildNodes)
                                                {
                                                    if (FullNameNode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                    {
                                                        ObjQBCreditMemoListCollection.GroupLineItemRefFullName[K] = FullNameNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (GroupLineRetNode.Name.Equals(QBCreditMemoList.Desc.ToString()))
                                                ObjQBCreditMemoListCollection.GroupLineDesc[K] = GroupLineRetNode.InnerText;
                                            // As with plain lines, a quantity, rate or amount that
                                            // fails to parse is swallowed and leaves the GroupLine
                                            // slot at null.
                                            if (GroupLineRetNode.Name.Equals(QBCreditMemoList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    ObjQBCreditMemoListCollection.GroupLineQuantity[K] = Convert.ToDecimal(GroupLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            if (GroupLineRetNode.Name.Equals(QBCreditMemoList.UnitOfMeasure.ToString()))
                                                ObjQBCreditMemoListCollection.GroupLineUOM[K] = GroupLineRetNode.InnerText;
                                            if (GroupLineRetNode.Name.Equals(QBCreditMemoList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    ObjQBCreditMemoListCollection.GroupLineRate[K] = Convert.ToDecimal(GroupLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            if (GroupLineRetNode.Name.Equals(QBCreditMemoList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    ObjQBCreditMemoListCollection.GroupLineAmount[K] = Convert.ToDecimal(GroupLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            // Nested service dates use the same region-based
                                            // format as the memo dates, and unparseable text is
                                            // stored raw at slot K.
                                            if (GroupLineRetNode.Name.Equals(QBCreditMemoList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    DateTime dt = Convert.ToDateTime(GroupLineRetNode.InnerText);
                                                    if (TimeDateFormate == "United States")
                                                    {
                                                        ObjQBCreditMemoListCollection.GroupLineServiceDate[K] = dt.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        ObjQBCreditMemoListCollection.GroupLineServiceDate[K] = dt.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    ObjQBCreditMemoListCollection.GroupLineServiceDate[K] = GroupLineRetNode.InnerText;
                                                }
                                            }
                                            if (GroupLineRetNode.Name.Equals(QBCreditMemoList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode FullNameNode in GroupLineRetNode.ChildNodes)
                                                {
                                                    if (FullNameNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                                    {
                                                        ObjQBCreditMemoListCollection.GroupLineSalesTaxCodeRefFullName[K] = FullNameNode.InnerText;
                                                    }
                                                }
                                            }
                                        }
                                        // This records which group the nested line belongs to.
                                        // Example: if the first group holds two lines and the
                                        // second group holds three, slots 0 and 1 get index 0, and
                                        // slots 2, 3 and 4 get index 1.
                                        ObjQBCreditMemoListCollection.GroupLineGroupIndex[K] = J;
                                        // K advances once per nested line and is not reset between
                                        // groups. This keeps every nested line in the memo in its
                                        // own slot.
                                        K++;
                                    }
                                }
                                // J advances once per group element, whether or not the group
                                // carried a TxnLineID or an ItemGroupRef, so group slots follow
                                // the order of the groups.
                                J++;
                            }
                        }
                        // The memo is added only after all of its children have been read. If a
                        // parse throws partway through a memo, that memo is not added.
                        this.Add(ObjQBCreditMemoListCollection);
                    }
                    else
                    {
                        // Returning null ends the call without adding this memo or any memo after
                        // it. Memos already added by this call or by earlier calls stay in the
                        // collection, and the RemoveAll below is not reached.
                        return null;
                    }
                }
                // The parsed document's nodes are cleared once every memo has been read. The data
                // already copied into the collection is not affected.
                outputXMLDoc.RemoveAll();
            }
            // This returns the same instance the method was called on, not a new collection.
            // Callers that keep a reference to it see the added memos either way.
            return this;
        }
    }
}
