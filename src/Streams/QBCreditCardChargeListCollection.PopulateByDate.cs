/*
 * Fetches credit card charges for a date range from a company file and turns each charge element
 * of the XML reply into a CreditCardChargeList object, which is appended to this collection.
 * PopulateCreditCardChargeList sends the query through QBCommonUtilities and loads the reply into
 * an XmlDocument. It then walks each charge's direct children, copying header fields into
 * single-value properties and copying expense, item and item-group lines into parallel arrays
 * indexed by line position. A background worker on the open TransactionImporter form is polled
 * before each charge, so the load can stop between charges. The method returns the collection
 * itself, or null once cancellation is seen.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using BriveVel;
using System.Xml;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

namespace Streams
{
    /// <summary>
    /// This Class holds a List of QBCreditCardChargeList
    /// </summary>
    public partial class QBCreditCardChargeListCollection : Collection<CreditCardChargeList>
    {

        /// <summary>
        /// This method will populate the CreditCardChargeList List.
        /// The Data will be filtered by FromDate and ToDate and QBFile name.
        /// This filtering will to be handled from QuckBooks.
        /// </summary>
        /// <param name="QBFileName"></param>
        /// <param name="FromDate"></param>
        /// <param name="ToDate"></param>
        public Collection<CreditCardChargeList> PopulateCreditCardChargeList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            string responseData = string.Empty;
            // The request name, file name and both dates are passed to GetListFromQuickBook, which
            // returns the reply as XML text; everything below works only on that text.
            responseData = QBCommonUtilities.GetListFromQuickBook("CreditCardChargeQueryRq", QBFileName, FromDate, ToDate);
            CreditCardChargeList creditCardChargeList;
            // The form is looked up among open forms by the key TransactionImporter. If no such
            // form is open, the cast yields null and reading its worker field on the next line
            // throws, so this method needs that form to be open before it is called.
            TransactionImporter.TransactionImporter TransactionImporterForm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Only the worker's CancellationPending flag is read below; this method does not
            // report progress or completion through the worker.
            BackgroundWorker worker = TransactionImporterForm.backgroundWorkerQBItemLoader;
            // One XmlDocument holds the whole reply for the duration of the loop; it is emptied at
            // the end only when every charge has been read without cancellation.
            XmlDocument outputXMLDoc = new XmlDocument();
            string currencyFormat = string.Empty;
            // This holds the English name of the current Windows region, not a currency. It is
            // read only to choose the date layout used further down.
            currencyFormat = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            // An empty reply skips all parsing, and the method returns this collection as it was,
            // including any charges added by earlier calls, because nothing here clears it first.
            if (responseData != string.Empty)
            {
                // LoadXml throws on malformed text, and that exception leaves the method before
                // any charge from this reply is added.
                outputXMLDoc.LoadXml(responseData);
                // The raw reply text is kept on the instance in XmlFileData before any charge is
                // parsed, so it is set even if a later charge throws.
                XmlFileData = responseData;
                // GetElementsByTagName matches elements with this name at any depth in the reply,
                // in document order, so charges are added in the order the reply lists them.
                XmlNodeList CreditCardChargeRetNodeList = outputXMLDoc.GetElementsByTagName(QBCreditCardChargeList.CreditCardChargeRet.ToString());

                foreach (XmlNode creditCardChargeNode in CreditCardChargeRetNodeList)
                {
                    // Cancellation is checked once per charge, before that charge is built. A
                    // charge already being parsed is finished and added; the flag is not read
                    // inside the line loops.
                    if (!worker.CancellationPending)
                    {
                        // These counters restart for every charge. Expense, item and group
                        // lines are stored by their position within the current charge only, so
                        // index 0 is the first line of that kind on this charge.
                        int Expindex = 0, Itemindex = 0, ItemGrouplineindex = 0, itemGroupLineIndex = 0;
                        // groupLineSize is the larger of the charge's direct child count and the
                        // number of item lines nested inside its group lines, found with a
                        // relative XPath. Nested lines are not direct children, so they can
                        // outnumber them. For example, 8 direct children with two groups holding 5
                        // and 6 item lines give max(8, 11) = 11.
                        int groupLineSize = Math.Max(creditCardChargeNode.ChildNodes.Count, creditCardChargeNode.SelectNodes(QBCreditCardChargeList.ItemGroupLineRet.ToString() + "/" + QBCreditCardChargeList.ItemLineRet.ToString()).Count);

                        // A new object is built for every charge; no line data carries over from
                        // one charge to the next.
                        creditCardChargeList = new CreditCardChargeList();
                        // Every per-line array is sized to the number of direct children of the
                        // charge element. Each expense, item or group line is one of those
                        // children, so no kind of line can outnumber it. For example, a charge
                        // with 6 header fields and 3 expense lines gets arrays of length 9, and
                        // only slots 0 to 2 of the expense arrays are filled. Unused slots stay
                        // null, and readers must expect trailing nulls. The GroupLine arrays get
                        // groupLineSize slots, enough for every item line nested in the charge's
                        // groups.
                        creditCardChargeList.Cost = new decimal?[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.Desc = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.ExpAmount = new decimal?[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.ExpBillableStatus = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.ExpMemo = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.GroupLineAmount = new decimal?[groupLineSize];
                        creditCardChargeList.GroupLineBillableStatus = new string[groupLineSize];
                        creditCardChargeList.GroupLineCost = new decimal?[groupLineSize];
                        creditCardChargeList.GroupLineDesc = new string[groupLineSize];
                        creditCardChargeList.GroupLineQuantity = new decimal?[groupLineSize];
                        creditCardChargeList.GroupLineTxnLineID = new string[groupLineSize];
                        creditCardChargeList.GroupLineGroupIndex = new int?[groupLineSize];
                        creditCardChargeList.GroupLineUOM = new string[groupLineSize];
                        // GroupTxnLineID and ItemGroupFullName are indexed by group number, and
                        // each group is one direct child, so the direct child count is enough for
                        // them, unlike the nested-line arrays sized with groupLineSize.
                        creditCardChargeList.GroupTxnLineID = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.ItemAmount = new decimal?[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.ItemBillableStatus = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.ItemTxnLineID = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.Quantity = new decimal?[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.ExpAccountfullName = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.ExpClassName = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.ExpCustomerFullName = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.ExpSalesTaxCodefullName = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.ExpTxnLineID = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.GroupLineClassFullName = new string[groupLineSize];
                        creditCardChargeList.GroupLineCustomerFullName = new string[groupLineSize];
                        creditCardChargeList.GroupLineItemFullName = new string[groupLineSize];
                        creditCardChargeList.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        creditCardChargeList.ItemClassFullName = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.ItemCustomerFullName = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.ItemFullName = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.ItemGroupFullName = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.ItemSalesTaxCodeFullName = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.UOM = new string[creditCardChargeNode.ChildNodes.Count];

                        // Each child is tested against every field name in turn rather than with
                        // else-if, so the order of the branches does not matter. If an element
                        // name appears twice for a single-value field, the later value overwrites
                        // the earlier one.
                        foreach (XmlNode creditCardChargeChildNode in creditCardChargeNode.ChildNodes)
                        {
                            // TxnID is copied as plain text with no length limit, unlike the line
                            // IDs further down, which are cut to 36 characters.
                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.TxnID.ToString()))
                            {
                                creditCardChargeList.TxnID = creditCardChargeChildNode.InnerText;
                            }
                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.AccountRef.ToString()))
                            {
                                // Only the FullName child of a reference element is read; any
                                // other children of the reference are ignored. If several FullName
                                // children occur, the last one wins.
                                foreach (XmlNode creditCardChargeAccountRefChildNode in creditCardChargeChildNode.ChildNodes)
                                {
                                    if (creditCardChargeAccountRefChildNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        creditCardChargeList.AccountFullName = creditCardChargeAccountRefChildNode.InnerText;
                                    }
                                }
                            }
                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode creditCardChargePayeeEntityChildNode in creditCardChargeChildNode.ChildNodes)
                                {
                                    if (creditCardChargePayeeEntityChildNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        creditCardChargeList.PayeeEntityFullName = creditCardChargePayeeEntityChildNode.InnerText;
                                    }
                                }
                            }
                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. The
                                    // result is written month-first or day-first depending on the
                                    // region name read above, so the same parsed date shows its
                                    // month and day in swapped order on the two paths.
                                    DateTime date = Convert.ToDateTime(creditCardChargeChildNode.InnerText);
                                    // The comparison is with the exact English name. A
                                    // region whose English name is worded differently
                                    // falls through to day-first.
                                    if (currencyFormat == "United States")
                                        creditCardChargeList.TxnDate = date.ToString("MM/dd/yyyy");
                                    else
                                        creditCardChargeList.TxnDate = date.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    // Any exception from parsing or formatting ends up here, and
                                    // the reply's original text is stored instead, so TxnDate
                                    // holds either a reformatted date or the raw text, and the
                                    // charge is not dropped.
                                    creditCardChargeList.TxnDate = creditCardChargeChildNode.InnerText;
                                }

                            }
                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                            {
                                // Numeric fields use Convert.ToDecimal with the invariant culture
                                // and are not guarded. Text that does not parse throws out of this
                                // method, and the charge being built is not added. Charges already
                                // added stay in the collection.
                                creditCardChargeList.Amount = Convert.ToDecimal(creditCardChargeChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode creditCardChargePayeeEntityChildNode in creditCardChargeChildNode.ChildNodes)
                                {
                                    if (creditCardChargePayeeEntityChildNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        creditCardChargeList.CurrencyFullName = creditCardChargePayeeEntityChildNode.InnerText;
                                    }
                                }
                            }
                            // Parsing with the invariant culture means a period is always the
                            // decimal separator, whatever the Windows region. For example, the
                            // text 1.25 becomes 1.25 even where the region uses a comma for
                            // decimals.
                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.ExchangeRate.ToString()))
                            {
                                creditCardChargeList.ExchangeRate = Convert.ToDecimal(creditCardChargeChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.AmountInHomeCurrency.ToString()))
                            {
                                creditCardChargeList.AmountInHomeCurrency = Convert.ToDecimal(creditCardChargeChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.RefNumber.ToString()))
                            {
                                creditCardChargeList.RefNumber = creditCardChargeChildNode.InnerText;
                            }
                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.Memo.ToString()))
                            {
                                creditCardChargeList.Memo = creditCardChargeChildNode.InnerText;
                            }
                            // IsTaxIncluded is kept as the element's text and is not converted to
                            // a boolean.
                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.IsTaxIncluded.ToString()))
                            {
                                creditCardChargeList.IsTaxIncluded = creditCardChargeChildNode.InnerText;
                            }
                            // This header-level tax code is separate from the SalesTaxCodeRef read
                            // inside expense and item lines, which goes into per-line arrays
                            // instead.
                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode accountRefChildNode in creditCardChargeChildNode.ChildNodes)
                                {
                                    if (accountRefChildNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        creditCardChargeList.SalesTaxCodeFullName = accountRefChildNode.InnerText;
                                    }
                                }
                            }
                            // Each ExpenseLineRet fills slot Expindex of every expense array; any
                            // field missing from that line leaves its slot null.
                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.ExpenseLineRet.ToString()))
                            {
                                foreach (XmlNode creditCardChargeLineChildNode in creditCardChargeChildNode.ChildNodes)
                                {
                                    if (creditCardChargeLineChildNode.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters are cut to their
                                        // first 36 and then trimmed, because Remove(36, Length -
                                        // 36) drops everything from position 36 on. For example, a
                                        // 40-character ID keeps characters 0 to 35. Shorter IDs
                                        // are stored as they are, without trimming.
                                        if (creditCardChargeLineChildNode.InnerText.Length > 36)
                                            creditCardChargeList.ExpTxnLineID[Expindex] = creditCardChargeLineChildNode.InnerText.Remove(36, creditCardChargeLineChildNode.InnerText.Length - 36).Trim();
                                        else
                                            creditCardChargeList.ExpTxnLineID[Expindex] = creditCardChargeLineChildNode.InnerText;
                                    }
                                    if (creditCardChargeLineChildNode.Name.Equals(QBCreditCardChargeList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode accountRefChildNode in creditCardChargeLineChildNode.ChildNodes)
                                        {
                                            if (accountRefChildNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ExpAccountfullName[Expindex] = accountRefChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (creditCardChargeLineChildNode.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                    {
                                        // An expense amount follows the same unguarded
                                        // invariant-culture parse as the header amount, so text
                                        // that does not parse throws out of the method.
                                        creditCardChargeList.ExpAmount[Expindex] = Convert.ToDecimal(creditCardChargeLineChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (creditCardChargeLineChildNode.Name.Equals(QBCreditCardChargeList.Memo.ToString()))
                                    {
                                        creditCardChargeList.ExpMemo[Expindex] = creditCardChargeLineChildNode.InnerText;
                                    }
                                    if (creditCardChargeLineChildNode.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode checkFillChildNode in creditCardChargeLineChildNode.ChildNodes)
                                        {
                                            if (checkFillChildNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ExpCustomerFullName[Expindex] = checkFillChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (creditCardChargeLineChildNode.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode classRefChildNode in creditCardChargeLineChildNode.ChildNodes)
                                        {
                                            if (classRefChildNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ExpClassName[Expindex] = classRefChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (creditCardChargeLineChildNode.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode salesTaxCodeChildNode in creditCardChargeLineChildNode.ChildNodes)
                                        {
                                            if (salesTaxCodeChildNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ExpSalesTaxCodefullName[Expindex] = salesTaxCodeChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (creditCardChargeLineChildNode.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                    {
                                        creditCardChargeList.ExpBillableStatus[Expindex] = creditCardChargeLineChildNode.InnerText;
                                    }
                                }
                                // Expindex advances once per ExpenseLineRet, after all of its
                                // fields are read, so the next expense line writes the next slot.
                                Expindex++;
                            }
                            // Charge-level item lines use Itemindex, which is kept apart from
                            // Expindex. For example, a charge with two expense lines followed by
                            // one item line stores that item at index 0 of the item arrays, not
                            // index 2.
                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.ItemLineRet.ToString()))
                            {
                                foreach (XmlNode creditCardChargeLineChildNode in creditCardChargeChildNode.ChildNodes)
                                {

                                    if (creditCardChargeLineChildNode.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        // Item line IDs get the same 36-character cut as expense
                                        // line IDs.
                                        if (creditCardChargeLineChildNode.InnerText.Length > 36)
                                            creditCardChargeList.ItemTxnLineID[Itemindex] = creditCardChargeLineChildNode.InnerText.Remove(36, creditCardChargeLineChildNode.InnerText.Length - 36).Trim();
                                        else
                                            creditCardChargeList.ItemTxnLineID[Itemindex] = creditCardChargeLineChildNode.InnerText;
                                    }
                                    if (creditCardChargeLineChildNode.Name.Equals(QBCreditCardChargeList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode itemRefChildNode in creditCardChargeLineChildNode.ChildNodes)
                                        {
                                            if (itemRefChildNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ItemFullName[Itemindex] = itemRefChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (creditCardChargeLineChildNode.Name.Equals(QBCreditCardChargeList.Desc.ToString()))
                                    {
                                        // Desc, Quantity, UOM and Cost carry no Item prefix, but
                                        // they are indexed by Itemindex and hold only charge-level
                                        // item line values; grouped lines use the GroupLine
                                        // arrays.
                                        creditCardChargeList.Desc[Itemindex] = creditCardChargeLineChildNode.InnerText;
                                    }
                                    if (creditCardChargeLineChildNode.Name.Equals(QBCreditCardChargeList.Quantity.ToString()))
                                    {
                                        // A line without a Quantity element leaves its slot null
                                        // rather than zero.
                                        creditCardChargeList.Quantity[Itemindex] = Convert.ToDecimal(creditCardChargeLineChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (creditCardChargeLineChildNode.Name.Equals(QBCreditCardChargeList.UnitOfMeasure.ToString()))
                                    {
                                        creditCardChargeList.UOM[Itemindex] = creditCardChargeLineChildNode.InnerText;
                                    }
                                    if (creditCardChargeLineChildNode.Name.Equals(QBCreditCardChargeList.Cost.ToString()))
                                    {
                                        creditCardChargeList.Cost[Itemindex] = Convert.ToDecimal(creditCardChargeLineChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (creditCardChargeLineChildNode.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                    {
                                        creditCardChargeList.ItemAmount[Itemindex] = Convert.ToDecimal(creditCardChargeLineChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (creditCardChargeLineChildNode.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode customerRefChildNode in creditCardChargeLineChildNode.ChildNodes)
                                        {
                                            if (customerRefChildNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ItemCustomerFullName[Itemindex] = customerRefChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (creditCardChargeLineChildNode.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode classRefChildNode in creditCardChargeLineChildNode.ChildNodes)
                                        {
                                            if (classRefChildNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ItemClassFullName[Itemindex] = classRefChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (creditCardChargeLineChildNode.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode salesTaxCodeRefChildNode in creditCardChargeLineChildNode.ChildNodes)
                                        {
                                            if (salesTaxCodeRefChildNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ItemSalesTaxCodeFullName[Itemindex] = salesTaxCodeRefChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (creditCardChargeLineChildNode.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                    {
                                        creditCardChargeList.ItemBillableStatus[Itemindex] = creditCardChargeLineChildNode.InnerText;
                                    }
                                }

                                // Itemindex counts only direct ItemLineRet children of the charge.
                                // Item lines inside groups are not counted here and go to the
                                // GroupLine arrays.
                                Itemindex++;
                            }
                            #region ItemGroupLine List
                            // Each ItemGroupLineRet is one group. ItemGrouplineindex numbers the
                            // groups within the charge, and the group's own TxnLineID and
                            // ItemGroupRef are stored at that number. Each nested ItemLineRet
                            // takes the next slot of the GroupLine arrays.
                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.ItemGroupLineRet.ToString()))
                            {

                                // This nested-line counter carries on from the previous group.
                                // Lines of a later group follow the slots of an earlier group.
                                foreach (XmlNode creditCardChargeLineChildNode in creditCardChargeChildNode.ChildNodes)
                                {

                                    if (creditCardChargeLineChildNode.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        // The group's own TxnLineID gets the same 36-character cut
                                        // as the other line IDs and is stored by group number.
                                        if (creditCardChargeLineChildNode.InnerText.Length > 36)
                                            creditCardChargeList.GroupTxnLineID[ItemGrouplineindex] = creditCardChargeLineChildNode.InnerText.Remove(36, creditCardChargeLineChildNode.InnerText.Length - 36).Trim();
                                        else
                                            creditCardChargeList.GroupTxnLineID[ItemGrouplineindex] = creditCardChargeLineChildNode.InnerText;
                                    }
                                    if (creditCardChargeLineChildNode.Name.Equals(QBCreditCardChargeList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode itemRefChildNode in creditCardChargeLineChildNode.ChildNodes)
                                        {
                                            if (itemRefChildNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ItemGroupFullName[ItemGrouplineindex] = itemRefChildNode.InnerText;
                                            }
                                        }
                                    }

                                    // A nested item line's fields are written at
                                    // itemGroupLineIndex, the running count of nested lines across
                                    // all groups of this charge.
                                    if (creditCardChargeLineChildNode.Name.Equals(QBCreditCardChargeList.ItemLineRet.ToString()))
                                    {
                                        foreach (XmlNode creditCardChargeItemLineChildNode in creditCardChargeLineChildNode.ChildNodes)
                                        {

                                            if (creditCardChargeItemLineChildNode.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                            {
                                                if (creditCardChargeItemLineChildNode.InnerText.Length > 36)
                                                    creditCardChargeList.GroupLineTxnLineID[itemGroupLineIndex] = creditCardChargeItemLineChildNode.InnerText.Remove(36, creditCardChargeItemLineChildNode.InnerText.Length - 36).Trim();
                                                else
                                                    creditCardChargeList.GroupLineTxnLineID[itemGroupLineIndex] = creditCardChargeItemLineChildNode.InnerText;
                                            }
                                            // Nested item names go to GroupLineItemFullName, not
                                            // ItemFullName, so charge-level and grouped item lines
                                            // never share a slot.
                                            if (creditCardChargeItemLineChildNode.Name.Equals(QBCreditCardChargeList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode itemRefChildNode in creditCardChargeItemLineChildNode.ChildNodes)
                                                {
                                                    if (itemRefChildNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        creditCardChargeList.GroupLineItemFullName[itemGroupLineIndex] = itemRefChildNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (creditCardChargeItemLineChildNode.Name.Equals(QBCreditCardChargeList.Desc.ToString()))
                                            {
                                                creditCardChargeList.GroupLineDesc[itemGroupLineIndex] = creditCardChargeItemLineChildNode.InnerText;
                                            }
                                            if (creditCardChargeItemLineChildNode.Name.Equals(QBCreditCardChargeList.Quantity.ToString()))
                                            {
                                                creditCardChargeList.GroupLineQuantity[itemGroupLineIndex] = Convert.ToDecimal(creditCardChargeItemLineChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            if (creditCardChargeItemLineChildNode.Name.Equals(QBCreditCardChargeList.UnitOfMeasure.ToString()))
                                            {
                                                creditCardChargeList.GroupLineUOM[itemGroupLineIndex] = creditCardChargeItemLineChildNode.InnerText;
                                            }
                                            if (creditCardChargeItemLineChildNode.Name.Equals(QBCreditCardChargeList.Cost.ToString()))
                                            {
                                                creditCardChargeList.GroupLineCost[itemGroupLineIndex] = Convert.ToDecimal(creditCardChargeItemLineChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            if (creditCardChargeItemLineChildNode.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                            {
                                                creditCardChargeList.GroupLineAmount[itemGroupLineIndex] = Convert.ToDecimal(creditCardChargeItemLineChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            if (creditCardChargeItemLineChildNode.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode customerRefChildNode in creditCardChargeItemLineChildNode.ChildNodes)
                                                {
                                                    if (customerRefChildNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        creditCardChargeList.GroupLineCustomerFullName[itemGroupLineIndex] = customerRefChildNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (creditCardChargeItemLineChildNode.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode classRefChildNode in creditCardChargeItemLineChildNode.ChildNodes)
                                                {
                                                    if (classRefChildNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        creditCardChargeList.GroupLineClassFullName[itemGroupLineIndex] = classRefChildNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (creditCardChargeItemLineChildNode.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode salesTaxCodeRefChildNode in creditCardChargeItemLineChildNode.ChildNodes)
                                                {
                                                    if (salesTaxCodeRefChildNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        creditCardChargeList.GroupLineSalesTaxCodeFullName[itemGroupLineIndex] = salesTaxCodeRefChildNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (creditCardChargeItemLineChildNode.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                            {
                                                creditCardChargeList.GroupLineBillableStatus[itemGroupLineIndex] = creditCardChargeItemLineChildNode.InnerText;
                                            }
                                        }
                                        // GroupLineGroupIndex links each nested line back to its
                                        // group number. For example, two groups holding 2 and 3
                                        // lines give nested slots 0 to 4 the group numbers 0, 0,
                                        // 1, 1, 1.
                                        creditCardChargeList.GroupLineGroupIndex[itemGroupLineIndex] = ItemGrouplineindex;
                                        // The index advances once per nested ItemLineRet, after
                                        // its fields are stored. groupLineSize is at least the
                                        // number of nested item lines, so this index stays within
                                        // the GroupLine arrays.
                                        itemGroupLineIndex++;
                                    }

                                }
                                // The group number advances only after the group's own fields and
                                // all of its nested lines are stored.
                                ItemGrouplineindex++;

                            }
                            #endregion

                        }
                        // The charge is added only after all of its children are read, so an
                        // exception in the loop above leaves it out of the collection.
                        this.Add(creditCardChargeList);
                    }
                    else
                    {
                        // On cancellation the method returns null without reaching RemoveAll.
                        // Charges added before the flag was seen remain in this collection.
                        return null;
                    }
                }

                // RemoveAll empties the parsed document once every charge has been read; the node
                // lists taken from it are not used after this point.
                outputXMLDoc.RemoveAll();
            }
            // The collection instance itself is returned, holding this call's charges after any
            // that were already present.
            return this;
        }
    }
}
