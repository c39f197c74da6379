/*
 * Requests bills by passing the query name BillQueryRq, the file name, the reference-number range
 * and the entity filter to QBCommonUtilities.GetListFromQuickBook, then turns each BillRet element
 * of the returned XML into a BillList appended to this collection. Header fields are copied from
 * the bill's direct child elements, with dates re-laid out by region and amounts parsed with the
 * invariant culture. Expense, item and item-group lines are stored column-wise: each field has its
 * own array on BillList, and one running index per line kind ties the arrays together, so slot n
 * across those arrays describes one line. Lines nested inside a group go to the GroupLine arrays
 * and record the zero-based index of their group. Before each bill the loader worker of the open
 * TransactionImporter form is checked; a pending cancel returns null, and otherwise the collection
 * itself is returned.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using BriveVel;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using TransactionImporter;

namespace Streams
{
    /// <summary>
    /// Collection of BillList  
    /// </summary>
    public partial class QBBillListCollection : Collection<BillList>
    {

        /// <summary>
        /// Populate the BillList 
        /// </summary>
        public Collection<BillList> PopulateBillList(string QBFileName, string FromRefnum, string ToRefnum, string entityFilter, bool flag)
        {
            string responseXml = string.Empty;
            // The reply for the whole reference range comes back as one string. When it is empty,
            // all parsing is skipped and the method returns the collection without adding
            // anything.
            responseXml = QBCommonUtilities.GetListFromQuickBook("BillQueryRq", QBFileName, FromRefnum, ToRefnum, entityFilter);
      
            BillList objBillList;
            // The main form is found by name in Application.OpenForms and cast to
            // TransactionImporter.TransactionImporter, so whatever form is registered under that
            // name must be of that type for the cast to succeed.
            TransactionImporter.TransactionImporter mdiForm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Only this worker's CancellationPending flag is read, once per BillRet, so a cancel
            // request takes effect between bills and never in the middle of one.
            BackgroundWorker qbbilllistloader = mdiForm.backgroundWorkerQBItemLoader;


            XmlDocument pxmldoc = new XmlDocument();
            // With no resolver, LoadXml does not fetch DTDs or external entities that the reply
            // might reference, so the document is built only from the reply text itself.
            pxmldoc.XmlResolver = null;
            string strDateFormat = string.Empty;

            // The region's English name, not the culture, decides the date layout further down.
            // Only the exact text "United States" selects month-first output.
            strDateFormat = RegionInfo.CurrentRegion.EnglishName;

            // Only a non-empty reply is parsed; an empty one falls straight through to the final
            // return.
            if (responseXml != string.Empty)
            {
                // Malformed reply text makes LoadXml throw an XmlException, which nothing in this
                // method catches, so it reaches the caller before any bill is added.
                pxmldoc.LoadXml(responseXml);
                // XmlFileData keeps the raw reply and is set before any bill is parsed, so it
                // still holds the reply when a later cancel makes the method return null.
                XmlFileData = responseXml;
                XmlNodeList objXmlNodeList;
                // GetElementsByTagName matches BillRet elements at any depth, in document order,
                // so bills are added in the same order the reply lists them.
                objXmlNodeList = pxmldoc.GetElementsByTagName(BriveVel.QBBillList.BillRet.ToString());
                foreach (XmlNode objXmlNode in objXmlNodeList)
                {
                    // The check runs at the top of each bill. Bills already added before a cancel
                    // stay in the collection even though the caller then receives null.
                    if (!qbbilllistloader.CancellationPending)
                    {
                        // Four counters restart at zero for every bill: expCount indexes
                        // expense-line arrays, itemCount indexes top-level item-line arrays,
                        // grpCount indexes group headers, and InvoiceLineCount indexes lines
                        // nested inside groups.
                        int expCount = 0;
                        int itemCount = 0;
                        int grpCount = 0;
                        int InvoiceLineCount = 0;
                        // For example, a bill with 10 direct children, two of them
                        // ItemGroupLineRet holding 7 and 6 ItemLineRet, gives Max(10, 13) = 13.
                        // The ".//" path searches all descendants, so ItemLineRet elements that
                        // are direct children of the bill are counted as well.
                        int groupLineSize = Math.Max(objXmlNode.ChildNodes.Count, objXmlNode.SelectNodes(".//" + BriveVel.QBBillList.ItemLineRet.ToString()).Count);
                        // A new BillList is built for each BillRet; any field whose element is
                        // absent from the bill keeps the default BillList gives it.
                        objBillList = new BillList();

                        // Every line array is sized to at least the number of direct children of
                        // BillRet, and the GroupLine arrays also fit every nested ItemLineRet.
                        // Each ExpenseLineRet, ItemLineRet or ItemGroupLineRet is itself one of
                        // those children, so expCount, itemCount and grpCount cannot pass this
                        // length. For example, a bill with 12 child elements, 3 of them expense
                        // lines, fills ExpAmount[0..2] and leaves slots 3 to 11 as null.
                        objBillList.TxnLineID = new string[objXmlNode.ChildNodes.Count];
                        objBillList.AccountRefFullName = new string[objXmlNode.ChildNodes.Count];
                        objBillList.ExpAmount = new decimal?[objXmlNode.ChildNodes.Count];
                        objBillList.ExpBillableStatus = new string[objXmlNode.ChildNodes.Count];
                        objBillList.ExpclassRefFullName = new string[objXmlNode.ChildNodes.Count];
                        objBillList.ExpCustomerRefFullName = new string[objXmlNode.ChildNodes.Count];
                        objBillList.ExpMemo = new string[objXmlNode.ChildNodes.Count];
                        objBillList.ExpSalesTaxFullName = new string[objXmlNode.ChildNodes.Count];
                        objBillList.ItemTxnLineID = new string[objXmlNode.ChildNodes.Count];
                        objBillList.ItemRefFullName = new string[objXmlNode.ChildNodes.Count];
                        objBillList.Desc = new string[objXmlNode.ChildNodes.Count];
                        objBillList.Cost = new decimal?[objXmlNode.ChildNodes.Count];
                        // The GroupLine arrays, through GroupLineUOM, are indexed by
                        // InvoiceLineCount, the running count of nested lines, and not by
                        // grpCount.
                        objBillList.GroupLineAmount = new decimal?[groupLineSize];
                        objBillList.GroupLineBillableStatus = new string[groupLineSize];
                        objBillList.GroupLineClassRefFullName = new string[groupLineSize];
                        objBillList.GroupLineCost = new decimal?[groupLineSize];
                        objBillList.GroupLineCustomerRefFullName = new string[groupLineSize];
                        objBillList.GroupLineDesc = new string[groupLineSize];
                        objBillList.GroupLineItemRefFullName = new string[groupLineSize];
                        objBillList.GroupLineQuantity = new decimal?[groupLineSize];
                        objBillList.GroupLineSalesTaxFullName = new string[groupLineSize];
                        objBillList.GroupLineTxnLineID = new string[groupLineSize];
                        objBillList.GroupLineGroupIndex = new int?[groupLineSize];
                        objBillList.GroupLineUOM = new string[groupLineSize];
                        // GroupTxnLineID and ItemGroupRefFullName hold one slot per group header,
                        // indexed by grpCount, so the direct child count is enough for them, as
                        // for the expense and item arrays.
                        objBillList.GroupTxnLineID = new string[objXmlNode.ChildNodes.Count];
                        objBillList.ItemAmount = new decimal?[objXmlNode.ChildNodes.Count];
                        objBillList.ItemBillableStatus = new string[objXmlNode.ChildNodes.Count];
                        objBillList.ItemClassRefFullName = new string[objXmlNode.ChildNodes.Count];
                        objBillList.ItemCustomerRefFullName = new string[objXmlNode.ChildNodes.Count];
                        objBillList.ItemGroupRefFullName = new string[objXmlNode.ChildNodes.Count];
                        objBillList.ItemSalesTaxFullName = new string[objXmlNode.ChildNodes.Count];
                        objBillList.Quantity = new decimal?[objXmlNode.ChildNodes.Count];
                        // Each child is tested against every tag name through separate if
                        // statements. A child matches at most one name, so the order of the tests
                        // does not change the result. The comparisons are ordinal and
                        // case-sensitive.
                        foreach (XmlNode objCurrentNode in objXmlNode.ChildNodes)
                        {
                            // Only the bill's own TxnID is read here. The TxnID inside LinkedTxn
                            // sits one level deeper and is handled in the LinkedTxn branch.
                            if (objCurrentNode.Name.Equals(BriveVel.QBBillList.TxnID.ToString()))
                            {
                                objBillList.TxnID = objCurrentNode.InnerText;
                            }
                            // For reference elements such as VendorRef only the FullName child is
                            // kept and the reference's other children are ignored; if FullName
                            // appeared twice, the last one would win.
                            if (objCurrentNode.Name.Equals(BriveVel.QBBillList.VendorRef.ToString()))
                            {
                                foreach (XmlNode childNode in objCurrentNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                    {
                                        objBillList.VendorRefFullName = childNode.InnerText;
                                    }
                                }
                            }
                            if (objCurrentNode.Name.Equals(BriveVel.QBBillList.APAccountRef.ToString()))
                            {
                                foreach (XmlNode childNode in objCurrentNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                    {
                                        objBillList.APAccountRefFullName = childNode.InnerText;
                                    }
                                }
                            }
                            // TxnDate is stored as formatted text, not as a DateTime, so its
                            // layout depends on the region read above.
                            if (objCurrentNode.Name.Equals(BriveVel.QBBillList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. Text it
                                    // cannot read throws and is handled by the catch below.
                                    DateTime dt = Convert.ToDateTime(objCurrentNode.InnerText);
                                    
                                    // For a parsed date with month 3 and day 5, United States
                                    // gives "03/05/" followed by the four-digit year, and any
                                    // other region gives "05/03/" followed by the year. Any time
                                    // of day is dropped.
                                    if (strDateFormat == "United States")
                                    {
                                        objBillList.TxnDate = dt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        objBillList.TxnDate = dt.ToString("dd/MM/yyyy");
                                    }

                                }
                                catch
                                {
                                    // When parsing fails, the element's original text is kept
                                    // unchanged. TxnDate can therefore hold either layout or the
                                    // raw reply text.
                                    objBillList.TxnDate = objCurrentNode.InnerText;
                                }
                            }
                            // DueDate follows the same parse, region layout and raw-text fallback
                            // as TxnDate.
                            if (objCurrentNode.Name.Equals(BriveVel.QBBillList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime dt = Convert.ToDateTime(objCurrentNode.InnerText);
                                    
                                    if (strDateFormat == "United States")
                                    {
                                        objBillList.DueDate = dt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        objBillList.DueDate = dt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    objBillList.DueDate = objCurrentNode.InnerText;
                                }
                            }
                            if (objCurrentNode.Name.Equals(BriveVel.QBBillList.AmountDue.ToString()))
                            {
                                // With the invariant culture, "." is always the decimal separator,
                                // so "1234.50" gives 1234.50 even on a machine whose own separator
                                // is ",". Text that is not a number throws FormatException, which
                                // nothing here catches, so it ends the whole call.
                                objBillList.AmountDue = Convert.ToDecimal(objCurrentNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (objCurrentNode.Name.Equals(BriveVel.QBBillList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode childNode in objCurrentNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                    {
                                        objBillList.CurrencyRefFullName = childNode.InnerText;
                                    }
                                }
                            }
                            if (objCurrentNode.Name.Equals(BriveVel.QBBillList.ExchangeRate.ToString()))
                            {
                                // ExchangeRate uses the same invariant parsing and has the same
                                // exception behaviour as AmountDue.
                                objBillList.ExchangeRate = Convert.ToDecimal(objCurrentNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (objCurrentNode.Name.Equals(BriveVel.QBBillList.AmountDueInHomeCurrency.ToString()))
                            {
                                // The home-currency amount is parsed the same way and is stored
                                // independently of the exchange rate; nothing here computes one
                                // from the other.
                                objBillList.AmountDueInHomecurrency = Convert.ToDecimal(objCurrentNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (objCurrentNode.Name.Equals(BriveVel.QBBillList.RefNumber.ToString()))
                            {
                                // RefNumber is kept exactly as sent, without trimming or
                                // conversion.
                                objBillList.RefNumber = objCurrentNode.InnerText;
                            }
                            if (objCurrentNode.Name.Equals(BriveVel.QBBillList.TermsRef.ToString()))
                            {
                                foreach (XmlNode childNode in objCurrentNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        objBillList.TermsRefFullName = childNode.InnerText;
                                    }
                                }
                            }
                            if (objCurrentNode.Name.Equals(BriveVel.QBBillList.Memo.ToString()))
                            {
                                objBillList.Memo= objCurrentNode.InnerText;
                            }
                            if (objCurrentNode.Name.Equals(BriveVel.QBBillList.IsTaxIncluded.ToString()))
                            {
                                // IsTaxIncluded is kept as the element's text, not converted to a
                                // bool, so callers compare strings.
                                objBillList.IsTaxIncluded = objCurrentNode.InnerText;
                            }
                            if (objCurrentNode.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode childNode in objCurrentNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                    {
                                        objBillList.SalesTaxCodeRefFullName = childNode.InnerText;
                                    }
                                }
                            }
                            if (objCurrentNode.Name.Equals(BriveVel.QBBillList.IsPaid.ToString()))
                            {
                                // IsPaid is also stored as raw text, like IsTaxIncluded.
                                objBillList.IsPaid = objCurrentNode.InnerText;
                            }
                            // When a bill has several LinkedTxn elements, each one overwrites
                            // LinkedTxnID, so only the TxnID of the last linked transaction
                            // remains.
                            if (objCurrentNode.Name.Equals(BriveVel.QBBillList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode childNode in objCurrentNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBBillList.TxnID.ToString()))
                                    {
                                        objBillList.LinkedTxnID = childNode.InnerText;
                                    }
                                }
                            }
                            if (objCurrentNode.Name.Equals(BriveVel.QBBillList.OpenAmount.ToString()))
                            {
                                // OpenAmount is parsed the same way as AmountDue.
                                objBillList.OpenAmount = Convert.ToDecimal(objCurrentNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Every value from one expense line is written at the same index
                            // expCount. That index advances once per ExpenseLineRet even when none
                            // of its children match, so slot n always belongs to the n-th expense
                            // line of the bill.
                            if (objCurrentNode.Name.Equals(BriveVel.QBBillList.ExpenseLineRet.ToString()))
                            {
                                foreach (XmlNode childNode in objCurrentNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters keep only their first
                                        // 36 characters, which are then trimmed. A 40-character ID
                                        // loses its last 4 characters plus any trailing spaces in
                                        // the first 36. IDs of 36 characters or fewer are stored
                                        // untouched, without Trim.
                                        if (childNode.InnerText.Length > 36)
                                        {
                                            objBillList.TxnLineID[expCount] = childNode.InnerText.Remove(36, childNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            objBillList.TxnLineID[expCount] = childNode.InnerText;
                                        }
                                    }
                                    // Inside an expense line the account's FullName goes to
                                    // AccountRefFullName, indexed in step with ExpAmount and the
                                    // other expense arrays.
                                    if (childNode.Name.Equals(BriveVel.QBBillList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode innerChildNode in childNode.ChildNodes)
                                        {
                                            if (innerChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                objBillList.AccountRefFullName[expCount] = innerChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBBillList.Amount.ToString()))
                                    {
                                        // The shared Amount tag lands in ExpAmount here and in
                                        // ItemAmount or GroupLineAmount in the other branches.
                                        // Which array receives it depends only on the line element
                                        // that encloses it.
                                        objBillList.ExpAmount[expCount] = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBBillList.Memo.ToString()))
                                    {
                                        objBillList.ExpMemo[expCount] = childNode.InnerText;
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode innerChildNode in childNode.ChildNodes)
                                        {
                                            if (innerChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                objBillList.ExpCustomerRefFullName[expCount] = innerChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode innerChildNode in childNode.ChildNodes)
                                        {
                                            if (innerChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                objBillList.ExpclassRefFullName[expCount] = innerChildNode.InnerText;
                                            }
                                        }
                                    }
                                    // A SalesTaxCodeRef inside an expense line fills
                                    // ExpSalesTaxFullName. The bill-level SalesTaxCodeRef is a
                                    // direct child of the bill and is read in its own branch
                                    // above.
                                    if (childNode.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode innerChildNode in childNode.ChildNodes)
                                        {
                                            if (innerChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                objBillList.ExpSalesTaxFullName[expCount] = innerChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBBillList.BillableStatus.ToString()))
                                    {
                                        // BillableStatus is kept as text per expense line; a line
                                        // without it leaves its slot null.
                                        objBillList.ExpBillableStatus[expCount] = childNode.InnerText;
                                    }

                                }
                                // expCount advances only after all children of the line are read,
                                // so every field of one line shares one index.
                                expCount++;
                            }
                            // Only ItemLineRet elements that are direct children of the bill reach
                            // this branch. Lines nested in a group are handled by the
                            // ItemGroupLineRet branch and stored in the GroupLine arrays.
                            if (objCurrentNode.Name.Equals(BriveVel.QBBillList.ItemLineRet.ToString()))
                            {
                                foreach (XmlNode childNode in objCurrentNode.ChildNodes)
                                {
                                    // Item line IDs follow the same 36-character rule as expense
                                    // line IDs.
                                    if (childNode.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                    {
                                        if (childNode.InnerText.Length > 36)
                                        {
                                            objBillList.ItemTxnLineID[itemCount] = childNode.InnerText.Remove(36, childNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            objBillList.ItemTxnLineID[itemCount] = childNode.InnerText;
                                        }
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBBillList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode innerChildNode in childNode.ChildNodes)
                                        {
                                            if (innerChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                objBillList.ItemRefFullName[itemCount] = innerChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBBillList.Desc.ToString()))
                                    {
                                        objBillList.Desc[itemCount] = childNode.InnerText;
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBBillList.Quantity.ToString()))
                                    {
                                        // A line without a Quantity element leaves its slot null,
                                        // so an item line can carry a cost or amount and still
                                        // have no quantity.
                                        objBillList.Quantity[itemCount] = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBBillList.UnitOfMeasure.ToString()))
                                    {
                                        objBillList.UOM[itemCount] = childNode.InnerText;
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBBillList.Cost.ToString()))
                                    {
                                        // Cost and Amount for item lines use invariant parsing,
                                        // and each is written only when its element is present.
                                        objBillList.Cost[itemCount] = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBBillList.Amount.ToString()))
                                    {
                                        objBillList.ItemAmount[itemCount] = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode innerChildNode in childNode.ChildNodes)
                                        {
                                            if (innerChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                objBillList.ItemCustomerRefFullName[itemCount] = innerChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode innerChildNode in childNode.ChildNodes)
                                        {
                                            if (innerChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                objBillList.ItemClassRefFullName[itemCount] = innerChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode innerChildNode in childNode.ChildNodes)
                                        {
                                            if (innerChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                objBillList.ItemSalesTaxFullName[itemCount] = innerChildNode.InnerText;
                                            }
                                        }
                                    }
                                    // Item-line BillableStatus goes to ItemBillableStatus at the
                                    // same itemCount slot as the line's other fields.
                                    if (childNode.Name.Equals(BriveVel.QBBillList.BillableStatus.ToString()))
                                    {
                                        objBillList.ItemBillableStatus[itemCount] = childNode.InnerText;
                                    }

                                }
                                // itemCount advances once per top-level item line, in the same way
                                // as expCount.
                                itemCount++;
                            }

                            // The group header itself is stored at grpCount, and each line nested
                            // in it is stored at InvoiceLineCount.
                            if (objCurrentNode.Name.Equals(BriveVel.QBBillList.ItemGroupLineRet.ToString()))
                            {

                                // The index for lines nested in a group continues across every
                                // ItemGroupLineRet of the bill, so a later group's lines follow
                                // the earlier groups' lines in the GroupLine arrays.
                                foreach (XmlNode childNode in objCurrentNode.ChildNodes)
                                {
                                    // The group's own line ID goes to GroupTxnLineID[grpCount],
                                    // and the IDs of its nested lines go to GroupLineTxnLineID
                                    // below. Both follow the same 36-character rule.
                                    if (childNode.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                    {
                                        if (childNode.InnerText.Length > 36)
                                        {
                                            objBillList.GroupTxnLineID[grpCount] = childNode.InnerText.Remove(36, childNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            objBillList.GroupTxnLineID[grpCount] = childNode.InnerText;
                                        }
                                    }
                                    // ItemGroupRefFullName shares the grpCount index with
                                    // GroupTxnLineID, so one index describes one group header.
                                    if (childNode.Name.Equals(BriveVel.QBBillList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode innerChildNode in childNode.ChildNodes)
                                        {
                                            if (innerChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                objBillList.ItemGroupRefFullName[grpCount] = innerChildNode.InnerText;
                                            }
                                        }
                                    }
                                    // Each nested ItemLineRet fills one slot, at InvoiceLineCount,
                                    // in every GroupLine array for which it has a matching
                                    // element.
                                    if (childNode.Name.Equals(BriveVel.QBBillList.ItemLineRet.ToString()))
                                    {
                                        foreach (XmlNode _childNode in childNode.ChildNodes)
                                        {
                                            if (_childNode.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                            {
                                                if (_childNode.InnerText.Length > 36)
                                                {
                                                    objBillList.GroupLineTxnLineID[InvoiceLineCount] = _childNode.InnerText.Remove(36, _childNode.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    objBillList.GroupLineTxnLineID[InvoiceLineCount] = _childNode.InnerText;
                                                }
                                            }
                                            if (_childNode.Name.Equals(BriveVel.QBBillList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode innerChildNode in _childNode.ChildNodes)
                                                {
                                                    if (innerChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                    {
                                                        objBillList.GroupLineItemRefFullName[InvoiceLineCount] = innerChildNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (_childNode.Name.Equals(BriveVel.QBBillList.Desc.ToString()))
                                            {
                                                objBillList.GroupLineDesc[InvoiceLineCount] = _childNode.InnerText;
                                            }
                                            if (_childNode.Name.Equals(BriveVel.QBBillList.Quantity.ToString()))
                                            {
                                                // Nested quantities, costs and amounts are parsed
                                                // with the invariant culture like top-level ones. A
                                                // missing element leaves that GroupLine slot null.
                                                objBillList.GroupLineQuantity[InvoiceLineCount] = Convert.ToDecimal(_childNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (_childNode.Name.Equals(BriveVel.QBBillList.UnitOfMeasure.ToString()))
                                            {
                                                objBillList.GroupLineUOM[InvoiceLineCount] = _childNode.InnerText;
                                            }
                                            if (_childNode.Name.Equals(BriveVel.QBBillList.Cost.ToString()))
                                            {
                                                objBillList.GroupLineCost[InvoiceLineCount] = Convert.ToDecimal(_childNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (_childNode.Name.Equals(BriveVel.QBBillList.Amount.ToString()))
                                            {
                                                objBillList.GroupLineAmount[InvoiceLineCount] = Convert.ToDecimal(_childNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (_childNode.Name.Equals(BriveVel.QBBillList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode innerChildNode in _childNode.ChildNodes)
                                                {
                                                    if (innerChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                    {
                                                        objBillList.GroupLineCustomerRefFullName[InvoiceLineCount] = innerChildNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (_childNode.Name.Equals(BriveVel.QBBillList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode innerChildNode in _childNode.ChildNodes)
                                                {
                                                    if (innerChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                    {
                                                        objBillList.GroupLineClassRefFullName[InvoiceLineCount] = innerChildNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (_childNode.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode innerChildNode in _childNode.ChildNodes)
                                                {
                                                    if (innerChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                    {
                                                        objBillList.GroupLineSalesTaxFullName[InvoiceLineCount] = innerChildNode.InnerText;
                                                    }
                                                }
                                            }
                                            // GroupLineBillableStatus is written at the nested
                                            // line's slot, in the same way as ItemBillableStatus
                                            // for top-level lines.
                                            if (_childNode.Name.Equals(BriveVel.QBBillList.BillableStatus.ToString()))
                                            {
                                                objBillList.GroupLineBillableStatus[InvoiceLineCount] = _childNode.InnerText;
                                            }

                                        }
                                        // This links each nested line to its group header. For
                                        // example, a first group with 2 lines and a second with 3
                                        // gives GroupLineGroupIndex[0..4] = 0, 0, 1, 1, 1, and
                                        // these match the indexes of GroupTxnLineID and
                                        // ItemGroupRefFullName.
                                        objBillList.GroupLineGroupIndex[InvoiceLineCount] = grpCount;
                                        // InvoiceLineCount is not reset between groups, so it
                                        // counts every nested line of the bill.
                                        InvoiceLineCount++;
                                    }
                                }
                                // grpCount advances only after the whole group is read, so the
                                // nested lines of a group record that group's own index.
                                grpCount++;
                            }
                        }
                        // Add appends to this collection. Nothing in this method clears the
                        // collection first, so the bills from this call follow whatever it already
                        // held.
                        Add(objBillList);
                    }
                    else
                    {
                        // A cancel stops at once: the remaining BillRet elements are not read,
                        // RemoveAll is not reached, and the bills added so far stay in this
                        // collection.
                        return null;
                    }
                }
                // Once every bill is read, RemoveAll empties the document. The parsed values
                // already live in the BillList objects and do not depend on the XML nodes.
                pxmldoc.RemoveAll();
            }
            // The collection itself is returned, not a copy, so the caller sees any later changes
            // made to it.
            return this;
        }
    }
}
