/*
 * Queries bills for a date range and a reference-number range through QBCommonUtilities, parses
 * each BillRet element of the XML reply into a BillList, and appends it to this collection. Header
 * fields are stored as text, decimals or reformatted dates. Expense lines, item lines and
 * item-group lines go into parallel arrays on the BillList, and each kind has its own position
 * counter, so entry i of every array of one kind belongs to the same line. Item lines nested in
 * groups go into the GroupLine arrays and record the position of their group. The background
 * worker of the open TransactionImporter form is polled before each bill, and a cancel request
 * makes the method return null.
 */
namespace Streams
{
    using System;
    using System.Collections.ObjectModel;
    using BriveVel;
    using System.Xml;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Globalization;

    /// <summary>
    /// It is the collection class, inherits the collection class
    /// </summary>
    public partial class QBBillListCollection : Collection<BillList>
    {
        /// <summary>
        /// Passes the company file name and the date and reference-number bounds unchanged, with
        /// the request name BillQueryRq, to QBCommonUtilities.GetListFromQuickBook. Parsed bills
        /// are appended to this instance, which is also the return value. This method does not
        /// clear the collection first, so a second call on the same instance leaves the first
        /// call's bills ahead of the new ones. A cancellation returns null instead.
        /// </summary>
        public Collection<BillList> PopulateBillList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum)
        {
            string strXml = string.Empty;
            // An empty reply skips all parsing. No bill is added, and the method returns this
            // collection as it stood.
            strXml = QBCommonUtilities.GetListFromQuickBook("BillQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum);
            BillList objBillList;
            // The cancel flag comes from the worker owned by the open form registered under the
            // name TransactionImporter. That form must be open when this runs. If OpenForms has no
            // entry by that name, the lookup gives null and reading the worker on the next line
            // throws.
            TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // The worker is fetched once, before any bill is read, and its CancellationPending
            // flag is then polled once per bill.
            BackgroundWorker objBackGroundWorker = objTransactionImporter.backgroundWorkerQBItemLoader;

            // One XmlDocument holds the whole reply and is emptied after the last bill is parsed.
            XmlDocument objQBItemXmlDoc = new XmlDocument();
            string strRegionalSetting = string.Empty;
            // The region's English name is read once per call and used for every date on every
            // bill.
            strRegionalSetting = RegionInfo.CurrentRegion.EnglishName;
            // Only a non-empty reply is loaded. LoadXml throws on text that is not well-formed
            // XML, and this method does not catch that.
            if (strXml != string.Empty)
            {
                objQBItemXmlDoc.LoadXml(strXml);
                // The raw reply text is stored in XmlFileData before any bill is parsed. It is
                // therefore set even if a later bill fails to convert or the load is cancelled.
                XmlFileData = strXml;
                // GetElementsByTagName matches BillRet elements at any depth and returns them in
                // document order, which is the order the bills are added.
                XmlNodeList objXMLNodeList = objQBItemXmlDoc.GetElementsByTagName(Convert.ToString(QBBillList.BillRet));
                foreach (XmlNode objXMLNode in objXMLNodeList)
                {
                    // Cancellation is checked once per bill, before its fields are read, so a bill
                    // already being parsed always finishes. On cancel the loop exits by returning
                    // null, and bills added before that stay in this collection.
                    if (!objBackGroundWorker.CancellationPending)
                    {
                        // These counters restart at zero for every bill. expPos, itemPos and
                        // groupPos count expense, item and group lines. GroupLine counts item
                        // lines nested in groups.
                        int expPos = 0;
                        int itemPos = 0;
                        int groupPos = 0;
                        int GroupLine = 0;
                        // Each bill gets its own BillList, so the line arrays never carry values
                        // over from a previous bill.
                        objBillList = new BillList();
                        // Every line array but the GroupLine ones is sized to the number of child
                        // elements of the bill. Each expense, item or group line is its own child
                        // element, so none of their counters can run past this size. For example,
                        // a bill with 12 child elements, 3 of them ExpenseLineRet, gets arrays of
                        // length 12 with entries 0 to 2 filled and the rest left null.
                        objBillList.TxnLineID = new string[objXMLNode.ChildNodes.Count];
                        objBillList.AccountRefFullName = new string[objXMLNode.ChildNodes.Count];
                        objBillList.ExpAmount = new decimal?[objXMLNode.ChildNodes.Count];
                        objBillList.ExpBillableStatus = new string[objXMLNode.ChildNodes.Count];
                        objBillList.ExpclassRefFullName = new string[objXMLNode.ChildNodes.Count];
                        objBillList.ExpCustomerRefFullName = new string[objXMLNode.ChildNodes.Count];
                        objBillList.ExpMemo = new string[objXMLNode.ChildNodes.Count];
                        objBillList.ExpSalesTaxFullName = new string[objXMLNode.ChildNodes.Count];
                        objBillList.ItemTxnLineID = new string[objXMLNode.ChildNodes.Count];
                        objBillList.ItemRefFullName = new string[objXMLNode.ChildNodes.Count];
                        objBillList.Desc = new string[objXMLNode.ChildNodes.Count];
                        objBillList.Cost = new decimal?[objXMLNode.ChildNodes.Count];

                        // Item lines nested inside groups are not direct children of the bill, so
                        // their arrays are sized to hold every nested line across all groups.
                        int groupLineCount = Math.Max(objXMLNode.ChildNodes.Count, objXMLNode.SelectNodes(Convert.ToString(QBBillList.ItemGroupLineRet) + "/" + Convert.ToString(QBBillList.ItemLineRet)).Count);
                        objBillList.GroupLineAmount = new decimal?[groupLineCount];
                        objBillList.GroupLineBillableStatus = new string[groupLineCount];
                        objBillList.GroupLineClassRefFullName = new string[groupLineCount];
                        objBillList.GroupLineCost = new decimal?[groupLineCount];
                        objBillList.GroupLineCustomerRefFullName = new string[groupLineCount];
                        objBillList.GroupLineDesc = new string[groupLineCount];
                        objBillList.GroupLineItemRefFullName = new string[groupLineCount];
                        objBillList.GroupLineQuantity = new decimal?[groupLineCount];
                        objBillList.GroupLineSalesTaxFullName = new string[groupLineCount];
                        objBillList.GroupLineTxnLineID = new string[groupLineCount];
                        objBillList.GroupLineGroupIndex = new int?[groupLineCount];
                        objBillList.GroupLineUOM = new string[groupLineCount];
                        // GroupTxnLineID and ItemGroupRefFullName are indexed by groupPos, with
                        // one entry per ItemGroupLineRet, which is a direct child. They are
                        // therefore sized to the bill's child count like the expense and item
                        // arrays.
                        objBillList.GroupTxnLineID = new string[objXMLNode.ChildNodes.Count];

                        objBillList.ItemAmount = new decimal?[objXMLNode.ChildNodes.Count];
                        objBillList.ItemBillableStatus = new string[objXMLNode.ChildNodes.Count];
                        objBillList.ItemClassRefFullName = new string[objXMLNode.ChildNodes.Count];
                        objBillList.ItemCustomerRefFullName = new string[objXMLNode.ChildNodes.Count];
                        objBillList.ItemGroupRefFullName = new string[objXMLNode.ChildNodes.Count];
                        objBillList.ItemSalesTaxFullName = new string[objXMLNode.ChildNodes.Count];
                        objBillList.Quantity = new decimal?[objXMLNode.ChildNodes.Count];

                        // Each child of the bill is matched by name against the QBBillList enum
                        // values. The checks are separate ifs, not else-ifs, and a child whose
                        // name matches none of them is ignored.
                        foreach (XmlNode childNode in objXMLNode.ChildNodes)
                        {
                            // Bill Parameters
                            if (childNode.Name.Equals((QBBillList.TxnID).ToString()))
                            {
                                // This is the bill's own transaction ID. The TxnID inside
                                // LinkedTxn is read separately below, because it is matched only
                                // among that element's children.
                                objBillList.TxnID = childNode.InnerText;
                            }
                            // Reference elements are read only through their FullName child, and
                            // any other child of the reference is skipped. If a reference has no
                            // FullName, the field keeps its previous value. If it has more than
                            // one, the last one wins.
                            if (childNode.Name.Equals((QBBillList.VendorRef).ToString()))
                            {
                                foreach (XmlNode grandChildNode in childNode.ChildNodes)
                                {
                                    if (grandChildNode.Name.Equals((QBBillList.FullName).ToString()))
                                    {
                                        objBillList.VendorRefFullName = grandChildNode.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals((QBBillList.APAccountRef).ToString()))
                            {
                                foreach (XmlNode grandChildNode in childNode.ChildNodes)
                                {
                                    if (grandChildNode.Name.Equals((QBBillList.FullName).ToString()))
                                    {
                                        objBillList.APAccountRefFullName = grandChildNode.InnerText;
                                    }
                                }
                            }
                            // The transaction date is parsed with Convert.ToDateTime under the
                            // current culture and written back as text. It is month first when the
                            // region name is United States and day first otherwise. For example,
                            // day 7 of month 3 becomes 03/07 plus the year in the first form and
                            // 07/03 plus the year in the second. Text that does not parse is kept
                            // as received, since the catch takes any exception.
                            if (childNode.Name.Equals((QBBillList.TxnDate).ToString()))
                            {
                                try
                                {
                                    DateTime dtConvert = Convert.ToDateTime(childNode.InnerText);
                                    // The region name is compared exactly, so any other name,
                                    // including other English-speaking regions, takes the
                                    // day-first branch. The slash in both formats is the current
                                    // culture's date separator, so the separator in the output
                                    // follows the culture.
                                    if (strRegionalSetting == "United States")
                                    {
                                        objBillList.TxnDate = dtConvert.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        objBillList.TxnDate = dtConvert.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    objBillList.TxnDate = childNode.InnerText;
                                }
                            }
                            // The due date uses the same parse, the same regional format choice
                            // and the same raw-text fallback as the transaction date.
                            if (childNode.Name.Equals((QBBillList.DueDate).ToString()))
                            {
                                try
                                {
                                    DateTime dtConvert = Convert.ToDateTime(childNode.InnerText);
                                    if (strRegionalSetting == "United States")
                                    {
                                        objBillList.DueDate = dtConvert.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        objBillList.DueDate = dtConvert.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    objBillList.DueDate = childNode.InnerText;
                                }
                            }
                            if (childNode.Name.Equals((QBBillList.AmountDue).ToString()))
                            {
                                // Decimal fields use Convert.ToDecimal with the invariant culture
                                // and are not wrapped in a try. Text that does not parse throws
                                // and ends the whole load.
                                objBillList.AmountDue = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }

                            if (childNode.Name.Equals((QBBillList.CurrencyRef).ToString()))
                            {
                                foreach (XmlNode grandChildNode in childNode.ChildNodes)
                                {
                                    if (grandChildNode.Name.Equals((QBBillList.FullName).ToString()))
                                    {
                                        objBillList.CurrencyRefFullName = grandChildNode.InnerText;
                                    }
                                }
                            }
                            // ExchangeRate and the home-currency amount are parsed with the
                            // invariant culture, so a period is read as the decimal point whatever
                            // the machine's regional settings are.
                            if (childNode.Name.Equals((QBBillList.ExchangeRate).ToString()))
                            {
                                objBillList.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (childNode.Name.Equals((QBBillList.AmountDueInHomeCurrency).ToString()))
                            {
                                objBillList.AmountDueInHomecurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // RefNumber is kept as the element's text with no trimming or parsing.
                            if (childNode.Name.Equals((QBBillList.RefNumber).ToString()))
                            {
                                objBillList.RefNumber = childNode.InnerText;
                            }
                            if (childNode.Name.Equals((QBBillList.TermsRef).ToString()))
                            {
                                foreach (XmlNode grandChildNode in childNode.ChildNodes)
                                {
                                    if (grandChildNode.Name.Equals((QBInvoicesList.FullName).ToString()))//FullName
                                    {
                                        objBillList.TermsRefFullName = grandChildNode.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals((QBBillList.Memo).ToString()))
                            {
                                objBillList.Memo = childNode.InnerText;
                            }
                            // IsTaxIncluded and IsPaid are stored as the raw element text, with no
                            // conversion to a boolean.
                            if (childNode.Name.Equals((QBBillList.IsTaxIncluded).ToString()))
                            {
                                objBillList.IsTaxIncluded = childNode.InnerText;
                            }
                            if (childNode.Name.Equals((QBBillList.SalesTaxCodeRef).ToString()))
                            {
                                foreach (XmlNode grandChildNode in childNode.ChildNodes)
                                {
                                    if (grandChildNode.Name.Equals((QBBillList.FullName).ToString()))
                                    {
                                        objBillList.SalesTaxCodeRefFullName = grandChildNode.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals((QBBillList.IsPaid).ToString()))
                            {
                                objBillList.IsPaid = childNode.InnerText;
                            }
                            // Only the TxnID child of a linked transaction is kept, in a single
                            // field. When a bill has several LinkedTxn elements, each one
                            // overwrites the previous and the last in document order remains.
                            if (childNode.Name.Equals((QBBillList.LinkedTxn).ToString()))
                            {
                                foreach (XmlNode grandChildNode in childNode.ChildNodes)
                                {
                                    if (grandChildNode.Name.Equals((QBBillList.TxnID).ToString()))
                                    {
                                        objBillList.LinkedTxnID = grandChildNode.InnerText;
                                    }
                                }
                            }
                            // OpenAmount is parsed like AmountDue. An element with empty text
                            // throws FormatException and ends the load.
                            if (childNode.Name.Equals((QBBillList.OpenAmount).ToString()))
                            {
                                objBillList.OpenAmount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            //for Expense
                            if (childNode.Name.Equals((QBBillList.ExpenseLineRet).ToString()))
                            {
                                // Each ExpenseLineRet fills slot expPos of every Exp array from
                                // its own children. Fields the line lacks stay null in that slot.
                                foreach (XmlNode grandChildNode in childNode.ChildNodes)
                                {
                                    if (grandChildNode.Name.Equals((QBBillList.TxnLineID).ToString()))
                                    {
                                        // Line IDs longer than 36 characters are cut. Remove(36,
                                        // length - 36) keeps the first 36 characters, and Trim
                                        // then drops white space at their ends. A 40-character ID
                                        // keeps characters 0 to 35. An ID of 36 characters or
                                        // fewer is stored whole and untrimmed.
                                        if (grandChildNode.InnerText.Length > 36)
                                        {
                                            objBillList.TxnLineID[expPos] = grandChildNode.InnerText.Remove(36, grandChildNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            objBillList.TxnLineID[expPos] = grandChildNode.InnerText;
                                        }
                                    }
                                    if (grandChildNode.Name.Equals((QBBillList.AccountRef).ToString()))
                                    {
                                        foreach (XmlNode greatGrandChildNode in grandChildNode.ChildNodes)
                                        {
                                            if (greatGrandChildNode.Name.Equals((QBBillList.FullName).ToString()))
                                            {
                                                objBillList.AccountRefFullName[expPos] = greatGrandChildNode.InnerText;
                                            }
                                        }
                                    }
                                    // An Amount inside an expense line goes to ExpAmount, while
                                    // the same element name inside an item line goes to
                                    // ItemAmount. The parent element decides which array is
                                    // written.
                                    if (grandChildNode.Name.Equals((QBBillList.Amount).ToString()))
                                    {
                                        objBillList.ExpAmount[expPos] = Convert.ToDecimal(grandChildNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (grandChildNode.Name.Equals((QBBillList.Memo).ToString()))
                                    {
                                        objBillList.ExpMemo[expPos] = grandChildNode.InnerText;
                                    }
                                    // CustomerRef, ClassRef and SalesTaxCodeRef of a line are each
                                    // read only through FullName. Item lines and nested group
                                    // lines handle the same three names the same way.
                                    if (grandChildNode.Name.Equals((QBBillList.CustomerRef).ToString()))
                                    {
                                        foreach (XmlNode greatGrandChildNode in grandChildNode.ChildNodes)
                                        {
                                            if (greatGrandChildNode.Name.Equals((QBBillList.FullName).ToString()))
                                            {
                                                objBillList.ExpCustomerRefFullName[expPos] = greatGrandChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (grandChildNode.Name.Equals((QBBillList.ClassRef).ToString()))
                                    {
                                        foreach (XmlNode greatGrandChildNode in grandChildNode.ChildNodes)
                                        {
                                            if (greatGrandChildNode.Name.Equals((QBBillList.FullName).ToString()))
                                            {
                                                objBillList.ExpclassRefFullName[expPos] = greatGrandChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (grandChildNode.Name.Equals((QBBillList.SalesTaxCodeRef).ToString()))
                                    {
                                        foreach (XmlNode greatGrandChildNode in grandChildNode.ChildNodes)
                                        {
                                            if (greatGrandChildNode.Name.Equals((QBBillList.FullName).ToString()))
                                            {
                                                objBillList.ExpSalesTaxFullName[expPos] = greatGrandChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (grandChildNode.Name.Equals((QBBillList.BillableStatus).ToString()))
                                    {
                                        objBillList.ExpBillableStatus[expPos] = grandChildNode.InnerText;
                                    }
                                }
                                // expPos moves on once per expense element, even when the line had
                                // none of the expected children. So slot i of every Exp array
                                // belongs to the i-th expense line.
                                expPos++;
                            }
                            //for ItemLine
                            if (childNode.Name.Equals((QBBillList.ItemLineRet).ToString()))
                            {
                                // Item lines use itemPos, which counts separately from expPos. For
                                // a bill whose children run expense, item, expense, the expenses
                                // land in slots 0 and 1 of the Exp arrays and the item in slot 0
                                // of the item arrays.
                                foreach (XmlNode grandChildNode in childNode.ChildNodes)
                                {
                                    if (grandChildNode.Name.Equals((QBBillList.TxnLineID).ToString()))
                                    {
                                        if (grandChildNode.InnerText.Length > 36)
                                        {
                                            objBillList.ItemTxnLineID[itemPos] = grandChildNode.InnerText.Remove(36, grandChildNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            objBillList.ItemTxnLineID[itemPos] = grandChildNode.InnerText;
                                        }
                                    }
                                    if (grandChildNode.Name.Equals((QBBillList.ItemRef).ToString()))
                                    {
                                        foreach (XmlNode greatGrandChildNode in grandChildNode.ChildNodes)
                                        {
                                            if (greatGrandChildNode.Name.Equals((QBBillList.FullName).ToString()))
                                            {
                                                objBillList.ItemRefFullName[itemPos] = greatGrandChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (grandChildNode.Name.Equals((QBBillList.Desc).ToString()))
                                    {
                                        objBillList.Desc[itemPos] = grandChildNode.InnerText;
                                    }
                                    if (grandChildNode.Name.Equals((QBBillList.Quantity).ToString()))
                                    {
                                        objBillList.Quantity[itemPos] = Convert.ToDecimal(grandChildNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (grandChildNode.Name.Equals((QBBillList.UnitOfMeasure).ToString()))
                                    {
                                        objBillList.UOM[itemPos] = grandChildNode.InnerText;
                                    }
                                    if (grandChildNode.Name.Equals((QBBillList.Cost).ToString()))
                                    {
                                        objBillList.Cost[itemPos] = Convert.ToDecimal(grandChildNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (grandChildNode.Name.Equals((QBBillList.Amount).ToString()))
                                    {
                                        objBillList.ItemAmount[itemPos] = Convert.ToDecimal(grandChildNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (grandChildNode.Name.Equals((QBBillList.CustomerRef).ToString()))
                                    {
                                        foreach (XmlNode greatGrandChildNode in grandChildNode.ChildNodes)
                                        {
                                            if (greatGrandChildNode.Name.Equals((QBBillList.FullName).ToString()))
                                            {
                                                objBillList.ItemCustomerRefFullName[itemPos] = greatGrandChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (grandChildNode.Name.Equals((QBBillList.ClassRef).ToString()))
                                    {
                                        foreach (XmlNode greatGrandChildNode in grandChildNode.ChildNodes)
                                        {
                                            if (greatGrandChildNode.Name.Equals((QBBillList.FullName).ToString()))
                                            {
                                                objBillList.ItemClassRefFullName[itemPos] = greatGrandChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (grandChildNode.Name.Equals((QBBillList.SalesTaxCodeRef).ToString()))
                                    {
                                        foreach (XmlNode greatGrandChildNode in grandChildNode.ChildNodes)
                                        {
                                            if (greatGrandChildNode.Name.Equals((QBBillList.FullName).ToString()))
                                            {
                                                objBillList.ItemSalesTaxFullName[itemPos] = greatGrandChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (grandChildNode.Name.Equals((QBBillList.BillableStatus).ToString()))
                                    {
                                        objBillList.ItemBillableStatus[itemPos] = grandChildNode.InnerText;
                                    }
                                }
                                // itemPos advances after each item line, which keeps slot i of
                                // every item array tied to the i-th direct ItemLineRet of the
                                // bill. Item lines inside groups do not move it.
                                itemPos++;
                            }
                            //for GroupLine
                            if (childNode.Name.Equals((QBBillList.ItemGroupLineRet).ToString()))//ItemGroupLineRet
                            {
                                // GroupLine counts the item lines inside all groups of the bill.
                                // It carries on across each ItemGroupLineRet, so the GroupLine
                                // arrays are indexed across the whole bill.
                                foreach (XmlNode grandChildNode in childNode.ChildNodes)
                                {
                                    // The group's own line ID goes to slot groupPos of
                                    // GroupTxnLineID, with the same 36-character cut for long IDs
                                    // as direct lines.
                                    if (grandChildNode.Name.Equals((QBBillList.TxnLineID).ToString()))
                                    {
                                        if (grandChildNode.InnerText.Length > 36)
                                        {
                                            objBillList.GroupTxnLineID[groupPos] = grandChildNode.InnerText.Remove(36, grandChildNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            objBillList.GroupTxnLineID[groupPos] = grandChildNode.InnerText;
                                        }
                                    }
                                    if (grandChildNode.Name.Equals((QBBillList.ItemGroupRef).ToString()))// ItemGroupRef
                                    {
                                        foreach (XmlNode greatGrandChildNode in grandChildNode.ChildNodes)
                                        {
                                            if (greatGrandChildNode.Name.Equals((QBBillList.FullName).ToString()))
                                            {
                                                objBillList.ItemGroupRefFullName[groupPos] = greatGrandChildNode.InnerText;
                                            }
                                        }
                                    }

                                    // Each ItemLineRet inside the group fills slot GroupLine of
                                    // the GroupLine arrays. It follows the same field-by-field
                                    // rules as a direct item line, but its Amount goes to
                                    // GroupLineAmount.
                                    if (grandChildNode.Name.Equals((QBBillList.ItemLineRet).ToString()))
                                    {

                                        foreach (XmlNode greatGrandChildNode in grandChildNode.ChildNodes)
                                        {
                                            if (greatGrandChildNode.Name.Equals((QBBillList.TxnLineID).ToString()))
                                            {
                                                if (greatGrandChildNode.InnerText.Length > 36)
                                                {
                                                    objBillList.GroupLineTxnLineID[GroupLine] = greatGrandChildNode.InnerText.Remove(36, greatGrandChildNode.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    objBillList.GroupLineTxnLineID[GroupLine] = greatGrandChildNode.InnerText;
                                                }
                                            }
                                            if (greatGrandChildNode.Name.Equals((QBBillList.ItemRef).ToString()))
                                            {
                                                foreach (XmlNode GrandGreatGrandChildNode in greatGrandChildNode.ChildNodes)
                                                {
                                                    if (GrandGreatGrandChildNode.Name.Equals((QBBillList.FullName).ToString()))
                                                    {
                                                        objBillList.GroupLineItemRefFullName[GroupLine] = GrandGreatGrandChildNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (greatGrandChildNode.Name.Equals((QBBillList.Desc).ToString()))
                                            {
                                                objBillList.GroupLineDesc[GroupLine] = greatGrandChildNode.InnerText;
                                            }
                                            if (greatGrandChildNode.Name.Equals((QBBillList.Quantity).ToString()))
                                            {
                                                objBillList.GroupLineQuantity[GroupLine] = Convert.ToDecimal(greatGrandChildNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (greatGrandChildNode.Name.Equals((QBBillList.UnitOfMeasure).ToString()))
                                            {
                                                objBillList.GroupLineUOM[GroupLine] = greatGrandChildNode.InnerText;
                                            }
                                            if (greatGrandChildNode.Name.Equals((QBBillList.Cost).ToString()))
                                            {
                                                objBillList.GroupLineCost[GroupLine] = Convert.ToDecimal(greatGrandChildNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (greatGrandChildNode.Name.Equals((QBBillList.Amount).ToString()))
                                            {
                                                objBillList.GroupLineAmount[GroupLine] = Convert.ToDecimal(greatGrandChildNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (greatGrandChildNode.Name.Equals((QBBillList.CustomerRef).ToString()))
                                            {
                                                foreach (XmlNode GrandGreatGrandChildNode in greatGrandChildNode.ChildNodes)
                                                {
                                                    if (GrandGreatGrandChildNode.Name.Equals((QBBillList.FullName).ToString()))
                                                    {
                                                        objBillList.GroupLineCustomerRefFullName[GroupLine] = GrandGreatGrandChildNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (greatGrandChildNode.Name.Equals((QBBillList.ClassRef).ToString()))
                                            {
                                                foreach (XmlNode GrandGreatGrandChildNode in greatGrandChildNode.ChildNodes)
                                                {
                                                    if (GrandGreatGrandChildNode.Name.Equals((QBBillList.FullName).ToString()))
                                                    {
                                                        objBillList.GroupLineClassRefFullName[GroupLine] = GrandGreatGrandChildNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (greatGrandChildNode.Name.Equals((QBBillList.SalesTaxCodeRef).ToString()))
                                            {
                                                foreach (XmlNode GrandGreatGrandChildNode in greatGrandChildNode.ChildNodes)
                                                {
                                                    if (GrandGreatGrandChildNode.Name.Equals((QBBillList.FullName).ToString()))
                                                    {
                                                        objBillList.GroupLineSalesTaxFullName[GroupLine] = GrandGreatGrandChildNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (greatGrandChildNode.Name.Equals((QBBillList.BillableStatus).ToString()))
                                            {
                                                objBillList.GroupLineBillableStatus[GroupLine] = greatGrandChildNode.InnerText;
                                            }
                                        }
                                        // Each nested line records the position of its group,
                                        // which links it back to GroupTxnLineID and
                                        // ItemGroupRefFullName. With two groups holding 2 and 3
                                        // lines, GroupLine runs from 0 to 4 and
                                        // GroupLineGroupIndex reads 0, 0, 1, 1, 1.
                                        objBillList.GroupLineGroupIndex[GroupLine] = groupPos;
                                        GroupLine++;
                                    }
                                }
                                // groupPos moves on only after every nested line of the group has
                                // been stored with the current value.
                                groupPos++;
                            }
                        }
                        // A bill is added only after all its child elements are read. A conversion
                        // that throws partway leaves that bill out, and the exception leaves the
                        // method, while bills added earlier remain.
                        this.Add(objBillList);
                    }
                    else
                    {
                        // Returning null here skips the RemoveAll below and removes nothing from
                        // this collection. Callers see null even though some bills may already be
                        // in it.
                        return null;
                    }
                }
                // RemoveAll empties the parsed document once every bill has been added. The
                // BillList objects hold InnerText strings and parsed values, not references to
                // nodes.
                objQBItemXmlDoc.RemoveAll();
            }
            // Returns this same collection, so the result and the instance are one object. An
            // empty reply returns it unchanged.
            return this;
        }
    }
}
