/*
 * Reads every bill returned for a BillQueryRq request into BillList records and appends them to
 * this collection. The response string is loaded into one XmlDocument, and each BillRet element is
 * walked child by child. Header elements fill single properties, while ExpenseLineRet, ItemLineRet
 * and ItemGroupLineRet children fill parallel arrays, each through its own counter. Item lines
 * nested in a group go to the GroupLine arrays and are tied back to their group through
 * GroupLineGroupIndex. A background worker taken from the open TransactionImporter form is polled
 * between bills, and a pending cancellation ends the method early.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Xml;
using BriveVel;
using System.Globalization;

namespace Streams
{
    /// <summary>
    /// A BillList Collection used to create the BillList input Xml file to be imported into QuickBooks for creation of Bills
    /// </summary>
    public partial class QBBillListCollection : Collection<BillList>
    {
        #region Public Methods

        /// <summary>
        /// Queries all bills from the given company file and appends one BillList per BillRet node.
        /// Header fields become single values, and expense, item and group lines become
        /// position-aligned arrays.
        /// </summary>
        public Collection<BillList> PopulateBillList(string QBFileName)
        {
            string resXmlOut = string.Empty;
            // The request name "BillQueryRq" and the company file name are passed on unchanged.
            // The string that comes back is the only input to everything below, and it decides
            // whether the parsing block runs at all.
            resXmlOut = QBCommonUtilities.GetListFromQuickBook("BillQueryRq", QBFileName);
            // This variable is declared once outside the bill loop but gets a fresh BillList for
            // every BillRet. Each record added to the collection is therefore a separate object,
            // and no line array is shared between two bills.
            BillList BillListRel;
            // The background worker is found through the open TransactionImporter form, so this
            // method needs that form to be open under that name.
            TransactionImporter.TransactionImporter oTransactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Only the worker's CancellationPending flag is read in this method, and no progress
            // is reported through the worker. The form lookup happens before the response is
            // checked, so it runs even when the response is empty.
            System.ComponentModel.BackgroundWorker bkWorker = oTransactionImporter.backgroundWorkerQBItemLoader;

            // One XmlDocument holds the whole response in memory while every bill is read from it.
            // It is emptied only after the last bill has been added.
            XmlDocument outputXMLDocOfRespFile = new XmlDocument();
            // The region name is read once before any bill is parsed. Every date formatted in this
            // call therefore uses the same day order, even if the region setting changes during
            // the load.
            string dateFormat = string.Empty;
            // This holds the region's English name, not a format pattern. It is compared with
            // "United States" below to choose month-first or day-first output.
            dateFormat = RegionInfo.CurrentRegion.EnglishName;

            #region check for Response from QuickBooks
            // An empty response adds nothing and returns the collection unchanged.
            if (resXmlOut != string.Empty)
            {
                // Text that is not well-formed XML makes LoadXml throw an XmlException. The
                // exception leaves this method before XmlFileData is set and before any bill is
                // added.
                outputXMLDocOfRespFile.LoadXml(resXmlOut);
                // The raw response is kept in a field after it parses as XML.
                XmlFileData = resXmlOut;
                // GetElementsByTagName searches every descendant of the document, not only the top
                // level. It matches the tag exactly as the enum member's name is spelled, so the
                // BriveVel.QBBillList member names must equal the XML element names. Bills are
                // visited in document order.
                XmlNodeList BillsNodeList = outputXMLDocOfRespFile.GetElementsByTagName(BriveVel.QBBillList.BillRet.ToString());
                // The node list is not changed while it is walked. Each pass turns one BillRet
                // element into one BillList, and the pass ends by adding that record to this
                // collection.
                foreach (XmlNode BillNode in BillsNodeList)
                {
                    // Cancellation is checked once per bill, before that bill is parsed. The
                    // method then returns null instead of the partly filled collection, so callers
                    // must handle a null result. Bills already added stay in this collection.
                    if (bkWorker.CancellationPending)
                        return null;
                    #region Initialize Counters for Bill Notes
                    // These counters are separate, one each for expense lines, item lines,
                    // item-group lines and the item lines nested in groups, and each restarts at
                    // zero for every bill.
                    int index = 0;
                    int index1 = 0;
                    int index2 = 0;
                    int index3 = 0;
                    #endregion

                    #region Initialize the BillList node
                    // Properties that no child element sets keep the values a new BillList starts
                    // with. For example, a bill without a RefNumber element is added with
                    // RefNumber left as it was created.
                    BillListRel = new BillList();
                    // This counts ItemLineRet elements at any depth under the bill, both direct
                    // item lines and those nested in groups. For example, 5 direct children, one
                    // of them a group holding 6 item lines and another a direct item line, give
                    // max(5, 7) = 7.
                    int groupLineSize = Math.Max(BillNode.ChildNodes.Count, ((XmlElement)BillNode).GetElementsByTagName(BriveVel.QBBillList.ItemLineRet.ToString()).Count);
                    // Every per-line array is sized to at least the number of direct children of BillRet.
                    // Each expense, item or group line is one such child, so a counter never
                    // exceeds this size. The arrays for lines nested inside groups also cover every
                    // nested item line. For example, a bill with 9 child elements, 3 of them
                    // ExpenseLineRet, gets 9 slots and uses slots 0 to 2. Unused slots stay null.
                    BillListRel.TxnLineID = new string[BillNode.ChildNodes.Count];
                    BillListRel.AccountRefFullName = new string[BillNode.ChildNodes.Count];
                    BillListRel.ExpAmount = new decimal?[BillNode.ChildNodes.Count];
                    BillListRel.ExpBillableStatus = new string[BillNode.ChildNodes.Count];
                    BillListRel.ExpclassRefFullName = new string[BillNode.ChildNodes.Count];
                    BillListRel.ExpCustomerRefFullName = new string[BillNode.ChildNodes.Count];
                    BillListRel.ExpMemo = new string[BillNode.ChildNodes.Count];
                    BillListRel.ExpSalesTaxFullName = new string[BillNode.ChildNodes.Count];
                    BillListRel.ItemTxnLineID = new string[BillNode.ChildNodes.Count];
                    BillListRel.ItemRefFullName = new string[BillNode.ChildNodes.Count];
                    BillListRel.Desc = new string[BillNode.ChildNodes.Count];
                    BillListRel.Cost = new decimal?[BillNode.ChildNodes.Count];
                    // The GroupLine arrays are indexed by index3, which counts nested item lines
                    // across all groups of the bill. That total can exceed the direct child count,
                    // which is why these arrays use groupLineSize.
                    BillListRel.GroupLineAmount = new decimal?[groupLineSize];
                    BillListRel.GroupLineBillableStatus = new string[groupLineSize];
                    BillListRel.GroupLineClassRefFullName = new string[groupLineSize];
                    BillListRel.GroupLineCost = new decimal?[groupLineSize];
                    BillListRel.GroupLineCustomerRefFullName = new string[groupLineSize];
                    BillListRel.GroupLineDesc = new string[groupLineSize];
                    BillListRel.GroupLineItemRefFullName = new string[groupLineSize];
                    BillListRel.GroupLineQuantity = new decimal?[groupLineSize];
                    BillListRel.GroupLineSalesTaxFullName = new string[groupLineSize];
                    BillListRel.GroupLineTxnLineID = new string[groupLineSize];
                    BillListRel.GroupLineGroupIndex = new int?[groupLineSize];
                    BillListRel.GroupLineUOM = new string[groupLineSize];
                    // GroupTxnLineID and ItemGroupRefFullName are indexed by the group counter
                    // index2. They need one slot per ItemGroupLineRet, so the direct child count
                    // is enough for them.
                    BillListRel.GroupTxnLineID = new string[BillNode.ChildNodes.Count];
                    BillListRel.ItemAmount = new decimal?[BillNode.ChildNodes.Count];
                    BillListRel.ItemBillableStatus = new string[BillNode.ChildNodes.Count];
                    BillListRel.ItemClassRefFullName = new string[BillNode.ChildNodes.Count];
                    BillListRel.ItemCustomerRefFullName = new string[BillNode.ChildNodes.Count];
                    BillListRel.ItemGroupRefFullName = new string[BillNode.ChildNodes.Count];
                    BillListRel.ItemSalesTaxFullName = new string[BillNode.ChildNodes.Count];
                    //This method populates  BillListRel class with value of BillRet node, which is got from the Response Xml.
                    BillListRel.Quantity = new decimal?[BillNode.ChildNodes.Count];
                    #endregion

                    #region Check for the childnodes of the BillRet Node
                    // ChildNodes also holds non-element nodes such as text or comments. Their
                    // names start with '#', so they match none of the checks below, but they still
                    // count toward the array sizes set above.
                    foreach (XmlNode BillChildNode in BillNode.ChildNodes)
                    {
                        // Each child is tested against every known tag name, and unknown tags are
                        // ignored. If a tag repeats, the last value wins for single-value fields.
                        if (BillChildNode.Name.Equals(BriveVel.QBBillList.TxnID.ToString()))
                        {
                            // The transaction ID is stored as plain text with no length check,
                            // unlike the line IDs further down.
                            BillListRel.TxnID = BillChildNode.InnerText;
                        }
                        // Reference elements are read by looking only for a FullName child. Any
                        // other child of VendorRef is ignored, and a VendorRef with no FullName
                        // leaves VendorRefFullName unset.
                        if (BillChildNode.Name.Equals(BriveVel.QBBillList.VendorRef.ToString()))
                        {
                            foreach (XmlNode ChildNode in BillChildNode.ChildNodes)
                            {
                                if (ChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                {
                                    BillListRel.VendorRefFullName = ChildNode.InnerText;
                                }
                            }
                        }
                        if (BillChildNode.Name.Equals(BriveVel.QBBillList.APAccountRef.ToString()))
                        {
                            foreach (XmlNode ChildNode in BillChildNode.ChildNodes)
                            {
                                if (ChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                {
                                    BillListRel.APAccountRefFullName = ChildNode.InnerText;
                                }
                            }                            
                        }
                        if (BillChildNode.Name.Equals(BriveVel.QBBillList.TxnDate.ToString()))
                        {
                            // The try covers both the parse and the formatting, so a failure in
                            // either step leads to the raw text being stored.
                            try
                            {
                                // The date text is parsed with the current culture. Any value that
                                // fails to parse is stored as the original text instead of
                                // stopping the load.
                                DateTime oDate = Convert.ToDateTime(BillChildNode.InnerText);
                                // A United States region gets month/day/year. Every other region
                                // gets day/month/year, so 2014-03-05 becomes 03/05/2014 or
                                // 05/03/2014.
                                if (dateFormat == "United States")
                                {
                                    // In a custom format string the '/' is replaced by the current
                                    // culture's date separator, so the stored text uses that
                                    // separator. For example, a culture whose separator is '.'
                                    // would give 03.05.2014.
                                    BillListRel.TxnDate = oDate.ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    BillListRel.TxnDate = oDate.ToString("dd/MM/yyyy");
                                }
                            }
                            catch
                            {
                                // The bare catch takes any exception from the conversion. The
                                // stored date is then the text exactly as received, which need not
                                // follow either day order.
                                BillListRel.TxnDate = BillChildNode.InnerText;
                            }
                        }
                        if (BillChildNode.Name.Equals(BriveVel.QBBillList.DueDate.ToString()))
                        {
                            try
                            {
                            // Due dates follow the same parse and region rule as the transaction
                            // date, and also fall back to the raw text.
                            DateTime oDate = Convert.ToDateTime(BillChildNode.InnerText);
                            if (dateFormat == "United States")
                            {
                                BillListRel.DueDate = oDate.ToString("MM/dd/yyyy");
                            }
                            else
                            {
                                BillListRel.DueDate = oDate.ToString("dd/MM/yyyy");
                            }
                            }
                            catch
                            {
                                BillListRel.DueDate = BillChildNode.InnerText;
                            }
                        }
                        if (BillChildNode.Name.Equals(BriveVel.QBBillList.AmountDue.ToString()))
                        {
                            // Unlike dates, numeric fields are not guarded. Text that
                            // Convert.ToDecimal cannot parse throws out of this method and ends
                            // the whole load.
                            BillListRel.AmountDue = Convert.ToDecimal(BillChildNode.InnerText, CultureInfo.InvariantCulture);
                        }
                        // Same FullName-only pattern as VendorRef: the currency's name is kept,
                        // and the rest of the reference is not read.
                        if (BillChildNode.Name.Equals(BriveVel.QBBillList.CurrencyRef.ToString()))
                        {
                            foreach (XmlNode ChildNode in BillChildNode.ChildNodes)
                            {
                                if (ChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                {
                                    BillListRel.CurrencyRefFullName = ChildNode.InnerText;
                                }
                            }                            
                        }
                        if (BillChildNode.Name.Equals(BriveVel.QBBillList.ExchangeRate.ToString()))
                        {
                            // InvariantCulture makes '.' the decimal separator whatever the
                            // machine's region is, so "1.25" is read as 1.25 and never as 125. A
                            // comma-decimal value such as "1,25" is not read as 1.25.
                            BillListRel.ExchangeRate = Convert.ToDecimal(BillChildNode.InnerText, CultureInfo.InvariantCulture);
                        }
                        if (BillChildNode.Name.Equals(BriveVel.QBBillList.AmountDueInHomeCurrency.ToString()))
                        {
                            // The value is stored in the AmountDueInHomecurrency property, whose
                            // spelling differs from the tag name. It is read with the same
                            // invariant rules as ExchangeRate.
                            BillListRel.AmountDueInHomecurrency= Convert.ToDecimal(BillChildNode.InnerText, CultureInfo.InvariantCulture);
                        }
                        // RefNumber is copied as text, so leading zeros or letters in it are kept
                        // as sent.
                        if (BillChildNode.Name.Equals(BriveVel.QBBillList.RefNumber.ToString()))
                        {
                            BillListRel.RefNumber = BillChildNode.InnerText;
                        }
                        // Only the FullName of the terms is stored, and every other child of
                        // TermsRef is skipped.
                        if (BillChildNode.Name.Equals(BriveVel.QBBillList.TermsRef.ToString()))
                        {
                            foreach (XmlNode subChildNode in BillChildNode.ChildNodes)
                            {
                                if (subChildNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                {
                                    BillListRel.TermsRefFullName = subChildNode.InnerText;
                                }
                            }

                        }
                        // This matches only a Memo that is a direct child of the bill. Memo
                        // elements inside expense lines are grandchildren and are read separately
                        // into ExpMemo.
                        if (BillChildNode.Name.Equals(BriveVel.QBBillList.Memo.ToString()))
                        {
                            BillListRel.Memo = BillChildNode.InnerText;
                        }
                        if (BillChildNode.Name.Equals(BriveVel.QBBillList.IsTaxIncluded.ToString()))
                        {
                            // The flag is kept as raw text and is not converted to a bool, so any
                            // code that reads IsTaxIncluded gets a string.
                            BillListRel.IsTaxIncluded = BillChildNode.InnerText;
                        }
                    
                            // This is the bill-level sales tax code. The same tag inside a line is
                            // handled by the line sections, which store it in the per-line tax
                            // arrays.
                            if (BillChildNode.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode ChildNode in BillChildNode.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                    {
                                        BillListRel.SalesTaxCodeRefFullName = ChildNode.InnerText;
                                    }
                                }
                            }
                        if (BillChildNode.Name.Equals(BriveVel.QBBillList.IsPaid.ToString()))
                        {
                            // IsPaid is also kept as raw text, like IsTaxIncluded.
                            BillListRel.IsPaid = BillChildNode.InnerText;
                        }
                        // Only the TxnID inside LinkedTxn is kept. With several LinkedTxn
                        // elements, the last one is the one stored.
                        if (BillChildNode.Name.Equals(BriveVel.QBBillList.LinkedTxn.ToString()))
                        {
                            foreach (XmlNode ChildNode in BillChildNode.ChildNodes)
                            {
                                if (ChildNode.Name.Equals(BriveVel.QBBillList.TxnID.ToString()))
                                {
                                    BillListRel.LinkedTxnID = ChildNode.InnerText;
                                }
                            }
                        }
                        if (BillChildNode.Name.Equals(BriveVel.QBBillList.OpenAmount.ToString()))
                        {
                            // OpenAmount uses the same invariant decimal parsing as AmountDue,
                            // with no fallback.
                            BillListRel.OpenAmount = Convert.ToDecimal(BillChildNode.InnerText, CultureInfo.InvariantCulture);
                        }

                        #region Get Expense Lines
                        // Expense lines are written into the arrays at the current expense
                        // counter. A field a line lacks keeps its null slot.
                        if (BillChildNode.Name.Equals(BriveVel.QBBillList.ExpenseLineRet.ToString()))
                        {
                            // Each child of one expense line writes to slot index of its matching
                            // array. Because index only moves after this loop, all fields of one
                            // line land in the same slot.
                            foreach (XmlNode ExpenseLineChild in BillChildNode.ChildNodes)
                            {
                                if (ExpenseLineChild.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                {
                                    // A TxnLineID longer than 36 characters is cut to its first 36
                                    // and trimmed. For example, a 40-character value keeps
                                    // characters 0 to 35. Values of 36 characters or fewer are
                                    // stored unchanged and untrimmed.
                                    if (ExpenseLineChild.InnerText.Length > 36)
                                    {
                                        // Trim strips spaces only at the ends of the kept 36
                                        // characters, so the stored ID can end up shorter than 36.
                                        BillListRel.TxnLineID[index] = ExpenseLineChild.InnerText.Remove(36, ExpenseLineChild.InnerText.Length - 36).Trim();
                                    }
                                    else
                                    {
                                        BillListRel.TxnLineID[index] = ExpenseLineChild.InnerText;
                                    }
                                }
                                // Only the FullName of the expense account is kept, at the same
                                // position as this line's ID and amount.
                                if (ExpenseLineChild.Name.Equals(BriveVel.QBBillList.AccountRef.ToString()))
                                {
                                    foreach (XmlNode accountRef in ExpenseLineChild.ChildNodes)
                                    {
                                        if (accountRef.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                        {
                                            BillListRel.AccountRefFullName[index] = accountRef.InnerText;
                                        }
                                    }
                                }
                                if (ExpenseLineChild.Name.Equals(BriveVel.QBBillList.Amount.ToString()))
                                {
                                    // A line without an Amount element leaves its slot null rather
                                    // than 0, so a missing amount can still be told apart from a
                                    // zero amount.
                                    BillListRel.ExpAmount[index] = Convert.ToDecimal(ExpenseLineChild.InnerText, CultureInfo.InvariantCulture);
                                }
                                if (ExpenseLineChild.Name.Equals(BriveVel.QBBillList.Memo.ToString()))
                                {
                                    BillListRel.ExpMemo[index] = ExpenseLineChild.InnerText;
                                }
                                // The customer and class of an expense line are each stored by
                                // FullName only, at the line's slot.
                                if (ExpenseLineChild.Name.Equals(BriveVel.QBBillList.CustomerRef.ToString()))
                                {
                                    foreach (XmlNode customerRef in ExpenseLineChild.ChildNodes)
                                    {
                                        if (customerRef.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                        {
                                            BillListRel.ExpCustomerRefFullName[index] = customerRef.InnerText;
                                        }
                                    }
                                }
                                if (ExpenseLineChild.Name.Equals(BriveVel.QBBillList.ClassRef.ToString()))
                                {
                                    foreach (XmlNode classRef in ExpenseLineChild.ChildNodes)
                                    {
                                        if (classRef.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                        {
                                            BillListRel.ExpclassRefFullName[index] = classRef.InnerText;
                                        }
                                    }
                                }

                                // This is the expense line's own tax code, kept apart from the
                                // bill-level SalesTaxCodeRefFullName.
                                if (ExpenseLineChild.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                                {
                                    foreach (XmlNode ChildNode in ExpenseLineChild.ChildNodes)
                                    {
                                        if (ChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                        {
                                            BillListRel.ExpSalesTaxFullName[index] = ChildNode.InnerText;
                                        }
                                    }
                                }

                                // The billable status is stored as text, exactly as received.
                                if (ExpenseLineChild.Name.Equals(BriveVel.QBBillList.BillableStatus.ToString()))
                                {
                                    BillListRel.ExpBillableStatus[index] = ExpenseLineChild.InnerText;
                                }
                            }
                            // The expense counter advances once per ExpenseLineRet element, even
                            // one with no recognised fields, so position n in every expense array
                            // always belongs to the n-th expense line of this bill.
                            index++;
                        }
                        #endregion

                        #region Get Item Lines
                        if (BillChildNode.Name.Equals(BriveVel.QBBillList.ItemLineRet.ToString()))
                        {
                            foreach (XmlNode ItemLineChild in BillChildNode.ChildNodes)
                            {
                                if (ItemLineChild.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                {
                                    // Same 36-character cut as for expense line IDs.
                                    if (ItemLineChild.InnerText.Length > 36)
                                    {
                                        BillListRel.ItemTxnLineID[index1] = ItemLineChild.InnerText.Remove(36, ItemLineChild.InnerText.Length - 36).Trim();
                                    }
                                    else
                                    {
                                        BillListRel.ItemTxnLineID[index1] = ItemLineChild.InnerText;
                                    }
                                }
                                if (ItemLineChild.Name.Equals(BriveVel.QBBillList.ItemRef.ToString()))
                                {
                                    foreach (XmlNode itemRef in ItemLineChild.ChildNodes)
                                    {
                                        if (itemRef.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                        {
                                            BillListRel.ItemRefFullName[index1] = itemRef.InnerText;
                                        }
                                    }
                                }
                                // Desc holds a direct item line's description. For item lines
                                // nested in groups, the same tag goes to GroupLineDesc.
                                if (ItemLineChild.Name.Equals(BriveVel.QBBillList.Desc.ToString()))
                                {
                                    BillListRel.Desc[index1] = ItemLineChild.InnerText;
                                }
                                if (ItemLineChild.Name.Equals(BriveVel.QBBillList.Quantity.ToString()))
                                {
                                    // Quantity is parsed as a decimal with the invariant culture,
                                    // so a fractional quantity such as "2.5" is kept exactly.
                                    BillListRel.Quantity[index1] = Convert.ToDecimal(ItemLineChild.InnerText, CultureInfo.InvariantCulture);
                                }
                                if (ItemLineChild.Name.Equals(BriveVel.QBBillList.UnitOfMeasure.ToString()))
                                {
                                    BillListRel.UOM[index1] = ItemLineChild.InnerText;
                                }
                                if (ItemLineChild.Name.Equals(BriveVel.QBBillList.Cost.ToString()))
                                {
                                    // Cost and Amount are read independently of each other. This
                                    // code does not check that Amount equals Quantity times Cost.
                                    BillListRel.Cost[index1] = Convert.ToDecimal(ItemLineChild.InnerText, CultureInfo.InvariantCulture);
                                }
                                if (ItemLineChild.Name.Equals(BriveVel.QBBillList.Amount.ToString()))
                                {
                                    BillListRel.ItemAmount[index1] = Convert.ToDecimal(ItemLineChild.InnerText, CultureInfo.InvariantCulture);
                                }
                                // Customer and class for a direct item line are each stored by
                                // FullName only, at slot index1.
                                if (ItemLineChild.Name.Equals(BriveVel.QBBillList.CustomerRef.ToString()))
                                {
                                    foreach (XmlNode customerRef in ItemLineChild.ChildNodes)
                                    {
                                        if (customerRef.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                        {
                                            BillListRel.ItemCustomerRefFullName[index1] = customerRef.InnerText;
                                        }
                                    }
                                }
                                if (ItemLineChild.Name.Equals(BriveVel.QBBillList.ClassRef.ToString()))
                                {
                                    foreach (XmlNode classRef in ItemLineChild.ChildNodes)
                                    {
                                        if (classRef.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                        {
                                            BillListRel.ItemClassRefFullName[index1] = classRef.InnerText;
                                        }
                                    }
                                }
                                if (ItemLineChild.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                                {
                                    foreach (XmlNode ChildNode in ItemLineChild.ChildNodes)
                                    {
                                        if (ChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                        {
                                            BillListRel.ItemSalesTaxFullName[index1] = ChildNode.InnerText;
                                        }
                                    }
                                }

                                if (ItemLineChild.Name.Equals(BriveVel.QBBillList.BillableStatus.ToString()))
                                {
                                    BillListRel.ItemBillableStatus[index1] = ItemLineChild.InnerText;
                                }
                            }
                            // The item-line counter advances once per ItemLineRet element, keeping
                            // all item arrays aligned by position in the same way as the expense
                            // arrays.
                            index1++;
                        }
                        #endregion
                        #region Get ItemGroup Lines
                        // A group line stores its own ID and group reference at index2. Each item
                        // line inside the group is stored at index3 in the GroupLine arrays.
                        if (BillChildNode.Name.Equals(BriveVel.QBBillList.ItemGroupLineRet.ToString()))
                        {
                            // index3 runs on across the bill's item groups, so a later group's
                            // nested lines follow those of earlier groups in the GroupLine arrays.
                            foreach (XmlNode ItemGroupLineChild in BillChildNode.ChildNodes)
                            {
                                if (ItemGroupLineChild.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                {
                                    // Same 36-character cut as for expense line IDs, applied to
                                    // the group's own line ID.
                                    if (ItemGroupLineChild.InnerText.Length > 36)
                                    {
                                        BillListRel.GroupTxnLineID[index2] = ItemGroupLineChild.InnerText.Remove(36, ItemGroupLineChild.InnerText.Length - 36).Trim();
                                    }
                                    else
                                    {
                                        BillListRel.GroupTxnLineID[index2] = ItemGroupLineChild.InnerText;
                                    }
                                }

                                if (ItemGroupLineChild.Name.Equals(BriveVel.QBBillList.ItemGroupRef.ToString()))
                                {
                                    foreach (XmlNode itemRef in ItemGroupLineChild.ChildNodes)
                                    {
                                        if (itemRef.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                        {
                                            // With two groups, the first group's name sits in slot
                                            // 0 and the second's in slot 1. These are the values
                                            // later written to GroupLineGroupIndex for the nested
                                            // lines.
                                            BillListRel.ItemGroupRefFullName[index2] = itemRef.InnerText;
                                        }
                                    }
                                }
                                #region Group Line
                                // Item lines nested inside a group are read into the GroupLine
                                // arrays, not the bill's own item arrays.
                                if (ItemGroupLineChild.Name.Equals(BriveVel.QBBillList.ItemLineRet.ToString()))
                                {
                                    // Each field of a nested line is written at index3, so all
                                    // fields of one nested line share a slot until index3 advances
                                    // after this loop.
                                    foreach (XmlNode BillLineChild in ItemGroupLineChild.ChildNodes)
                                    {
                                        if (BillLineChild.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                        {
                                            // Same 36-character cut, applied to the lines nested
                                            // inside a group.
                                            if (BillLineChild.InnerText.Length > 36)
                                            {
                                                BillListRel.GroupLineTxnLineID[index3] = BillLineChild.InnerText.Remove(36, BillLineChild.InnerText.Length - 36).Trim();
                                            }
                                            else
                                            {
                                                BillListRel.GroupLineTxnLineID[index3] = BillLineChild.InnerText;
                                            }
                                        }
                                        if (BillLineChild.Name.Equals(BriveVel.QBBillList.ItemRef.ToString()))
                                        {
                                            foreach (XmlNode itemRef in BillLineChild.ChildNodes)
                                            {
                                                if (itemRef.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                {
                                                    BillListRel.GroupLineItemRefFullName[index3] = itemRef.InnerText;
                                                }
                                            }
                                        }
                                        if (BillLineChild.Name.Equals(BriveVel.QBBillList.Desc.ToString()))
                                        {
                                            BillListRel.GroupLineDesc[index3] = BillLineChild.InnerText;
                                        }
                                        if (BillLineChild.Name.Equals(BriveVel.QBBillList.Quantity.ToString()))
                                        {
                                            // Quantity, Cost and Amount of nested lines use the
                                            // same invariant decimal reading as direct item lines,
                                            // and an unreadable value ends the whole load.
                                            BillListRel.GroupLineQuantity[index3] = Convert.ToDecimal(BillLineChild.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        if (BillLineChild.Name.Equals(BriveVel.QBBillList.UnitOfMeasure.ToString()))
                                        {
                                            BillListRel.GroupLineUOM[index3]= BillLineChild.InnerText;
                                        }
                                        if (BillLineChild.Name.Equals(BriveVel.QBBillList.Cost.ToString()))
                                        {
                                            BillListRel.GroupLineCost[index3]= Convert.ToDecimal(BillLineChild.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        if (BillLineChild.Name.Equals(BriveVel.QBBillList.Amount.ToString()))
                                        {
                                            BillListRel.GroupLineAmount[index3]= Convert.ToDecimal(BillLineChild.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        if (BillLineChild.Name.Equals(BriveVel.QBBillList.CustomerRef.ToString()))
                                        {
                                            foreach (XmlNode customerRef in BillLineChild.ChildNodes)
                                            {
                                                if (customerRef.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                {
                                                    BillListRel.GroupLineCustomerRefFullName[index3] = customerRef.InnerText;
                                                }
                                            }
                                        }
                                        if (BillLineChild.Name.Equals(BriveVel.QBBillList.ClassRef.ToString()))
                                        {
                                            foreach (XmlNode classRef in BillLineChild.ChildNodes)
                                            {
                                                if (classRef.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                {
                                                    BillListRel.GroupLineClassRefFullName[index3] = classRef.InnerText;
                                                }
                                            }
                                        }
                                        // This is the nested line's own tax code, kept apart from
                                        // the bill-level and direct item-line tax codes.
                                        if (BillLineChild.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                                        {
                                            foreach (XmlNode ChildNode in BillLineChild.ChildNodes)
                                            {
                                                if (ChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                {
                                                    BillListRel.GroupLineSalesTaxFullName[index3] = ChildNode.InnerText;
                                                }
                                            }
                                        }

                                        if (BillLineChild.Name.Equals(BriveVel.QBBillList.BillableStatus.ToString()))
                                        {
                                            BillListRel.GroupLineBillableStatus[index3] = BillLineChild.InnerText;
                                        }
                                    }
                                    // This links the nested line back to its group. index2 has not
                                    // advanced yet, so it is still the enclosing group's slot in
                                    // GroupTxnLineID and ItemGroupRefFullName. With a first group
                                    // of 2 nested lines and a second of 1, slots 0 to 2 get group
                                    // indexes 0, 0 and 1. The index is set even when the nested
                                    // line had no recognised fields.
                                    BillListRel.GroupLineGroupIndex[index3] = index2;
                                    // Moves to the next slot for the next item line nested inside
                                    // a group of this bill.
                                    index3++;
                                }
                                #endregion
                            }
                            // The group counter advances once per ItemGroupLineRet, so
                            // GroupTxnLineID and ItemGroupRefFullName share one position per
                            // group.
                            index2++;
                        }
                        #endregion

                    }
                    #endregion

                    #region Add the BillListRel object to the collection
                    // Each bill is added only after all its children are read, so a bill cancelled
                    // mid-way is never added half-filled.
                    this.Add(BillListRel);
                    #endregion
                }
                // Clears the parsed document once all bills have been copied into records.
                outputXMLDocOfRespFile.RemoveAll();
            }
            #endregion

            // The same collection instance is returned, so repeated calls append to the bills
            // already held.
            return this;
        }

        #endregion

    }
}
