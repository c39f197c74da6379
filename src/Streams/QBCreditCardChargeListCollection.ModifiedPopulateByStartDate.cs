/*
 * Sends a CreditCardChargeQueryRq request for a date range through QBCommonUtilities and turns
 * each CreditCardChargeRet element in the returned XML into one CreditCardChargeList record added
 * to this collection. ModifiedPopulateCreditCardChargeList loads the response into an XmlDocument
 * and walks each charge's direct children. Header fields go to scalar properties. Expense lines,
 * item lines, item group lines and the item lines nested inside groups go to parallel arrays, each
 * family indexed by its own per-charge counter. Before each charge it polls the
 * TransactionImporter form's background worker and returns null once cancellation is pending.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Windows.Forms;
using BriveVel;
using EDI.Constant;
using TransactionImporter;
using System.Globalization;
using System.ComponentModel;

namespace Streams
{
    /// <summary>
    /// Represents a collection of CreditCardChargeList type parameters.
    /// </summary>
    public partial class QBCreditCardChargeListCollection : Collection<CreditCardChargeList>
    {
        /// <summary>
        /// Fills this collection with one record per charge element in the response for QBFileName,
        /// FromDate and ToDate, which are passed unchanged to the helper. It returns this
        /// collection, or null when cancellation is seen before a charge is parsed. Records are
        /// appended with Add and the collection is not cleared here, so calling it twice on the
        /// same instance keeps the first call's charges too. It needs the TransactionImporter form
        /// to be open.
        /// </summary>
        public Collection<CreditCardChargeList> ModifiedPopulateCreditCardChargeList(
            string QBFileName, DateTime FromDate, string ToDate)
        {
            string strCreditCardCharge = string.Empty;

            // The helper's result is kept only as text. An empty string skips all parsing below,
            // and the method then returns this collection with nothing added.
            strCreditCardCharge = QBCommonUtilities.ModifiedGetListFromQuickBook(
                "CreditCardChargeQueryRq", QBFileName, FromDate, ToDate);
            CreditCardChargeList objListCreditCardChargeList;
            // The importer form is found by its name in Application.OpenForms. If no open form has
            // that name, the indexer returns null and the next statement throws
            // NullReferenceException, so this method depends on that form being open.
            TransactionImporter.TransactionImporter transactionImporter =
                (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // Only the worker's CancellationPending flag is read here. This method never reports
            // progress through it and never starts or stops it.
            BackgroundWorker objBackgroundWorker = transactionImporter.
                    backgroundWorkerQBItemLoader;

            XmlDocument outputXMLDocOfCreditCardChargeDetails = new XmlDocument();
            string strDate = string.Empty;
            // The region's English name is read once per call, before any charge is parsed, and
            // then decides the date format of every TxnDate below.
            strDate = RegionInfo.CurrentRegion.EnglishName;

            if (strCreditCardCharge != string.Empty)
            {
                // LoadXml throws XmlException on malformed text. Nothing here catches it, so a bad
                // response ends the call before any charge is added, though XmlFileData is not yet
                // set at that point.
                outputXMLDocOfCreditCardChargeDetails.LoadXml(strCreditCardCharge);
                // XmlFileData keeps the raw response text on the collection. It is set before
                // parsing starts, so it still holds the text if a later conversion throws.
                XmlFileData = strCreditCardCharge;
                // GetElementsByTagName matches charge elements at any depth in the document, in
                // document order, so the records are added in the same order the charges appear.
                XmlNodeList creditCardChargeDetailList = outputXMLDocOfCreditCardChargeDetails.GetElementsByTagName(
                                                    QBCreditCardChargeList.CreditCardChargeRet.ToString());
                foreach (XmlNode childNodes in creditCardChargeDetailList)
                {
                    // Cancellation is checked once per charge, before that charge is read. A
                    // charge already past this check is always read to the end and added.
                    if (!objBackgroundWorker.CancellationPending)
                    {
                        // Four counters, reset for each charge. iExpCounter and iItemCounter count
                        // expense and direct item lines, iGroupCounter counts group elements, and
                        // iGroupLineCounter counts item lines inside groups across all groups of
                        // this charge. Each indexes its own family of arrays.
                        int iExpCounter = 0;
                        int iItemCounter = 0;
                        int iGroupCounter = 0;
                        int iGroupLineCounter = 0;
                        // groupLineSize is the larger of the direct child count and the number of
                        // item lines nested directly in this charge's group elements. For a charge
                        // with 6 children whose two groups hold 4 and 5 item lines, the nested
                        // count is 9, so the size is 9. With 1 and 2 nested lines it stays 6.
                        // Either way every nested line gets a slot.
                        int groupLineSize = Math.Max(childNodes.ChildNodes.Count, childNodes.SelectNodes(QBCreditCardChargeList.ItemGroupLineRet.ToString() + "/" + QBCreditCardChargeList.ItemLineRet.ToString()).Count);


                        // A fresh record for each charge keeps header values and array slots from
                        // one charge out of the next.
                        objListCreditCardChargeList = new CreditCardChargeList();
                        // Every line array gets one slot per direct child of the charge element.
                        // Each expense, item or group line is itself one of those children, so a
                        // charge with 3 header fields and 4 lines gives arrays of length 7. Slots
                        // past the last line stay null. The GroupLine arrays get groupLineSize
                        // slots, enough for every item line nested in the charge's groups.
                        objListCreditCardChargeList.Cost = new decimal?[childNodes.ChildNodes.Count];
                        objListCreditCardChargeList.Desc = new string[childNodes.ChildNodes.Count];
                        objListCreditCardChargeList.ExpAmount = new decimal?[childNodes.ChildNodes.Count];
                        objListCreditCardChargeList.ExpBillableStatus = new string[childNodes.ChildNodes.Count];
                        objListCreditCardChargeList.ExpMemo = new string[childNodes.ChildNodes.Count];
                        objListCreditCardChargeList.GroupLineAmount = new decimal?[groupLineSize];
                        objListCreditCardChargeList.GroupLineBillableStatus = new string[groupLineSize];
                        objListCreditCardChargeList.GroupLineCost = new decimal?[groupLineSize];
                        objListCreditCardChargeList.GroupLineDesc = new string[groupLineSize];
                        objListCreditCardChargeList.GroupLineQuantity = new decimal?[groupLineSize];
                        objListCreditCardChargeList.GroupLineTxnLineID = new string[groupLineSize];
                        objListCreditCardChargeList.GroupLineGroupIndex = new int?[groupLineSize];
                        objListCreditCardChargeList.GroupLineUOM = new string[groupLineSize];
                        // GroupTxnLineID and ItemGroupFullName hold one slot per group element,
                        // not per nested line. Each group element is a direct child, so the child
                        // count is always enough for them.
                        objListCreditCardChargeList.GroupTxnLineID = new string[childNodes.ChildNodes.Count];
                        objListCreditCardChargeList.ItemAmount = new decimal?[childNodes.ChildNodes.Count];
                        objListCreditCardChargeList.ItemBillableStatus = new string[childNodes.ChildNodes.Count];
                        objListCreditCardChargeList.ItemTxnLineID = new string[childNodes.ChildNodes.Count];
                        objListCreditCardChargeList.Quantity = new decimal?[childNodes.ChildNodes.Count];
                        objListCreditCardChargeList.ExpAccountfullName = new string[childNodes.ChildNodes.Count];
                        objListCreditCardChargeList.ExpClassName = new string[childNodes.ChildNodes.Count];
                        objListCreditCardChargeList.ExpCustomerFullName = new string[childNodes.ChildNodes.Count];
                        objListCreditCardChargeList.ExpSalesTaxCodefullName = new string[childNodes.ChildNodes.Count];
                        objListCreditCardChargeList.ExpTxnLineID = new string[childNodes.ChildNodes.Count];
                        objListCreditCardChargeList.GroupLineClassFullName = new string[groupLineSize];
                        objListCreditCardChargeList.GroupLineCustomerFullName = new string[groupLineSize];
                        objListCreditCardChargeList.GroupLineItemFullName = new string[groupLineSize];
                        objListCreditCardChargeList.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        objListCreditCardChargeList.ItemClassFullName = new string[childNodes.ChildNodes.Count];
                        objListCreditCardChargeList.ItemCustomerFullName = new string[childNodes.ChildNodes.Count];
                        objListCreditCardChargeList.ItemFullName = new string[childNodes.ChildNodes.Count];
                        objListCreditCardChargeList.ItemGroupFullName = new string[childNodes.ChildNodes.Count];
                        objListCreditCardChargeList.ItemSalesTaxCodeFullName = new string[childNodes.ChildNodes.Count];
                        objListCreditCardChargeList.UOM = new string[childNodes.ChildNodes.Count];

                        // Each child is tested against every known name in turn rather than
                        // through else-if. A name matches at most one branch, and names that match
                        // none are skipped. When a header element appears more than once, the last
                        // one wins.
                        foreach (XmlNode innerChildNodes in childNodes.ChildNodes)
                        {
                            if (innerChildNodes.Name.Equals(QBCreditCardChargeList.TxnID.ToString()))
                            {
                                objListCreditCardChargeList.TxnID = innerChildNodes.InnerText;
                            }

                            // Only the FullName child of the reference is kept, and other children
                            // of AccountRef are ignored. If there is no FullName child,
                            // AccountFullName stays unset.
                            if (innerChildNodes.Name.Equals(QBCreditCardChargeList.AccountRef.ToString()))
                            {
                                foreach (XmlNode accountNode in innerChildNodes.ChildNodes)
                                {
                                    if (accountNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        objListCreditCardChargeList.AccountFullName = accountNode.InnerText;
                                    }
                                }
                            }
                            // Follows the same pattern as AccountRef: PayeeEntityFullName takes
                            // the text of the reference's FullName child.
                            if (innerChildNodes.Name.Equals(QBCreditCardChargeList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode accountNode in innerChildNodes.ChildNodes)
                                {
                                    if (accountNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        objListCreditCardChargeList.PayeeEntityFullName = accountNode.InnerText;
                                    }
                                }
                            }
                            if (innerChildNodes.Name.Equals(QBCreditCardChargeList.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime valueDateTime;
                                    // Convert.ToDateTime parses with the current culture. The
                                    // catch below takes any exception, not only a format error.
                                    valueDateTime = Convert.ToDateTime(innerChildNodes.InnerText);

                                    // A region whose English name is exactly "United States" gets
                                    // month-first dates. Every other region gets day-first, so
                                    // 2024-03-05 becomes 03/05/2024 in the first case and
                                    // 05/03/2024 in the second.
                                    if (strDate == "United States")
                                    {
                                        objListCreditCardChargeList.TxnDate = valueDateTime.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        objListCreditCardChargeList.TxnDate = valueDateTime.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // On a parse failure, TxnDate keeps the response text as it
                                    // is, so TxnDate can hold either a reformatted date or the raw
                                    // value.
                                    objListCreditCardChargeList.TxnDate = innerChildNodes.InnerText;
                                }
                            }

                            if (innerChildNodes.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                            {
                                // Header amounts are parsed with Convert.ToDecimal and the invariant
                                // culture, and nothing here catches a failure. Text that does not
                                // parse as a number throws and ends the whole load.
                                objListCreditCardChargeList.Amount = Convert.ToDecimal(innerChildNodes.InnerText, CultureInfo.InvariantCulture);
                            }
                            // CurrencyFullName comes from the FullName child of CurrencyRef, like
                            // the other references.
                            if (innerChildNodes.Name.Equals(QBCreditCardChargeList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode currencyNode in innerChildNodes.ChildNodes)
                                {
                                    if (currencyNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        objListCreditCardChargeList.CurrencyFullName = currencyNode.InnerText;
                                    }
                                }
                            }
                            if (innerChildNodes.Name.Equals(QBCreditCardChargeList.ExchangeRate.ToString()))
                            {
                                // ExchangeRate and AmountInHomeCurrency use the same
                                // invariant-culture conversion as Amount. '.' is the decimal
                                // separator, so "1.25" gives 1.25, and text that does not convert
                                // throws out of the method.
                                objListCreditCardChargeList.ExchangeRate = Convert.ToDecimal(innerChildNodes.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (innerChildNodes.Name.Equals(QBCreditCardChargeList.AmountInHomeCurrency.ToString()))
                            {
                                objListCreditCardChargeList.AmountInHomeCurrency = Convert.ToDecimal(innerChildNodes.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (innerChildNodes.Name.Equals(QBCreditCardChargeList.RefNumber.ToString()))
                            {
                                objListCreditCardChargeList.RefNumber = innerChildNodes.InnerText;
                            }
                            if (innerChildNodes.Name.Equals(QBCreditCardChargeList.Memo.ToString()))
                            {
                                objListCreditCardChargeList.Memo = innerChildNodes.InnerText;
                            }

                            if (innerChildNodes.Name.Equals(QBCreditCardChargeList.IsTaxIncluded.ToString()))
                            {
                                // IsTaxIncluded is stored as the element's text and is not
                                // converted to a bool.
                                objListCreditCardChargeList.IsTaxIncluded = innerChildNodes.InnerText;
                            }
                            // The header sales tax code is kept apart from the per-line codes that
                            // expense and item lines store in their own arrays.
                            if (innerChildNodes.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode salesTaxCode in innerChildNodes.ChildNodes)
                                {
                                    if (salesTaxCode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        objListCreditCardChargeList.SalesTaxCodeFullName = salesTaxCode.InnerText;
                                    }
                                }
                            }

                            // Each expense line writes the Exp arrays at slot iExpCounter, so slot
                            // i of every Exp array belongs to the i-th expense line. A field
                            // missing from a line leaves that slot null.
                            if (innerChildNodes.Name.Equals(QBCreditCardChargeList.ExpenseLineRet.ToString()))
                            {
                                foreach (XmlNode expencseLineRetNode in innerChildNodes.ChildNodes)
                                {
                                    if (expencseLineRetNode.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        // A TxnLineID longer than 36 characters is cut to its
                                        // first 36 and then trimmed. A 40-character value keeps
                                        // characters 0 to 35, minus any spaces at either end of
                                        // that part. Values of 36 characters or fewer are stored
                                        // untrimmed. The same rule is applied to item, group and
                                        // nested group line IDs below.
                                        if (expencseLineRetNode.InnerText.Length > 36)
                                        {
                                            objListCreditCardChargeList.ExpTxnLineID[iExpCounter] = expencseLineRetNode.InnerText.Remove(36, (expencseLineRetNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            objListCreditCardChargeList.ExpTxnLineID[iExpCounter] = expencseLineRetNode.InnerText;
                                        }
                                    }
                                    if (expencseLineRetNode.Name.Equals(QBCreditCardChargeList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode expaccountnode in expencseLineRetNode.ChildNodes)
                                        {
                                            if (expaccountnode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                objListCreditCardChargeList.ExpAccountfullName[iExpCounter] = expaccountnode.InnerText;
                                            }
                                        }
                                    }
                                    if (expencseLineRetNode.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                    {
                                        // Line amounts convert like header amounts, with the
                                        // invariant culture and no catch.
                                        objListCreditCardChargeList.ExpAmount[iExpCounter] = Convert.ToDecimal(expencseLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (expencseLineRetNode.Name.Equals(QBCreditCardChargeList.Memo.ToString()))
                                    {
                                        objListCreditCardChargeList.ExpMemo[iExpCounter] = expencseLineRetNode.InnerText;
                                    }

                                    // CustomerRef, ClassRef and SalesTaxCodeRef on an expense line
                                    // each store only their FullName child's text at the current
                                    // expense slot.
                                    if (expencseLineRetNode.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode expcustomerRefNode in expencseLineRetNode.ChildNodes)
                                        {
                                            if (expcustomerRefNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                objListCreditCardChargeList.ExpCustomerFullName[iExpCounter] = expcustomerRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (expencseLineRetNode.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode expClassRefNode in expencseLineRetNode.ChildNodes)
                                        {
                                            if (expClassRefNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                objListCreditCardChargeList.ExpClassName[iExpCounter] = expClassRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (expencseLineRetNode.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode expSlaesTaxCodeNode in expencseLineRetNode.ChildNodes)
                                        {
                                            if (expSlaesTaxCodeNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                objListCreditCardChargeList.ExpSalesTaxCodefullName[iExpCounter] = expSlaesTaxCodeNode.InnerText;
                                            }
                                        }
                                    }
                                    // BillableStatus is stored as raw text.
                                    if (expencseLineRetNode.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                    {
                                        objListCreditCardChargeList.ExpBillableStatus[iExpCounter] = expencseLineRetNode.InnerText;
                                    }
                                }
                                // The counter moves once per expense line element, after all its
                                // fields and whether or not any field matched, so each later line
                                // keeps its own index.
                                iExpCounter++;
                            }

                            // Item lines directly under the charge fill the Item arrays and also
                            // Desc, Quantity, UOM and Cost, all at slot iItemCounter. Item lines
                            // nested in group elements go to the GroupLine arrays instead, in the
                            // group branch below.
                            if (innerChildNodes.Name.Equals(QBCreditCardChargeList.ItemLineRet.ToString()))
                            {
                                foreach (XmlNode itemLineRetNode in innerChildNodes.ChildNodes)
                                {
                                    if (itemLineRetNode.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        if (itemLineRetNode.InnerText.Length > 36)
                                        {
                                            objListCreditCardChargeList.ItemTxnLineID[iItemCounter] = itemLineRetNode.InnerText.Remove(36, (itemLineRetNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            objListCreditCardChargeList.ItemTxnLineID[iItemCounter] = itemLineRetNode.InnerText;
                                        }
                                    }
                                    // ItemFullName takes the FullName child of ItemRef for this
                                    // line.
                                    if (itemLineRetNode.Name.Equals(QBCreditCardChargeList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode itemnode in itemLineRetNode.ChildNodes)
                                        {
                                            if (itemnode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                objListCreditCardChargeList.ItemFullName[iItemCounter] = itemnode.InnerText;
                                            }
                                        }
                                    }
                                    if (itemLineRetNode.Name.Equals(QBCreditCardChargeList.Desc.ToString()))
                                    {
                                        objListCreditCardChargeList.Desc[iItemCounter] = itemLineRetNode.InnerText;
                                    }
                                    if (itemLineRetNode.Name.Equals(QBCreditCardChargeList.Quantity.ToString()))
                                    {
                                        // Quantity and Cost use invariant-culture conversion with
                                        // no catch, so bad text ends the whole call and the
                                        // current charge is not added.
                                        objListCreditCardChargeList.Quantity[iItemCounter] = Convert.ToDecimal(itemLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (itemLineRetNode.Name.Equals(QBCreditCardChargeList.UnitOfMeasure.ToString()))
                                    {
                                        objListCreditCardChargeList.UOM[iItemCounter] = itemLineRetNode.InnerText;
                                    }

                                    if (itemLineRetNode.Name.Equals(QBCreditCardChargeList.Cost.ToString()))
                                    {
                                        objListCreditCardChargeList.Cost[iItemCounter] = Convert.ToDecimal(itemLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (itemLineRetNode.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                    {
                                        objListCreditCardChargeList.ItemAmount[iItemCounter] = Convert.ToDecimal(itemLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                    }

                                    // The customer, class and sales tax references of a direct
                                    // item line store their FullName text at the current item
                                    // slot.
                                    if (itemLineRetNode.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode inventCustomerRefNode in itemLineRetNode.ChildNodes)
                                        {
                                            if (inventCustomerRefNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                objListCreditCardChargeList.ItemCustomerFullName[iItemCounter] = inventCustomerRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (itemLineRetNode.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode inventClassRefNode in itemLineRetNode.ChildNodes)
                                        {
                                            if (inventClassRefNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                objListCreditCardChargeList.ItemClassFullName[iItemCounter] = inventClassRefNode.InnerText;
                                            }
                                        }
                                    }

                                    if (itemLineRetNode.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode inventSalesTaxNode in itemLineRetNode.ChildNodes)
                                        {
                                            if (inventSalesTaxNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                objListCreditCardChargeList.ItemSalesTaxCodeFullName[iItemCounter] = inventSalesTaxNode.InnerText;
                                            }
                                        }
                                    }
                                    if (itemLineRetNode.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                    {
                                        objListCreditCardChargeList.ItemBillableStatus[iItemCounter] = itemLineRetNode.InnerText;
                                    }
                                }
                                // The counter is incremented once per direct item line, so slot i
                                // of every Item array, Desc, Quantity, UOM and Cost belongs to the
                                // same i-th line.
                                iItemCounter++;
                            }
                            // A group element fills GroupTxnLineID and ItemGroupFullName at slot
                            // iGroupCounter. Each ItemLineRet inside it fills the GroupLine arrays
                            // at slot iGroupLineCounter.
                            if (innerChildNodes.Name.Equals(QBCreditCardChargeList.ItemGroupLineRet.ToString()))
                            {
                                // The nested line index carries on from the previous group
                                // element, so the GroupLine arrays are indexed across all groups
                                // of the charge.
                                foreach (XmlNode itemGroupLineRetNode in innerChildNodes.ChildNodes)
                                {
                                    if (itemGroupLineRetNode.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        if (itemGroupLineRetNode.InnerText.Length > 36)
                                        {
                                            objListCreditCardChargeList.GroupTxnLineID[iGroupCounter] = itemGroupLineRetNode.InnerText.Remove(36, (itemGroupLineRetNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            objListCreditCardChargeList.GroupTxnLineID[iGroupCounter] = itemGroupLineRetNode.InnerText;
                                        }
                                    }
                                    // ItemGroupFullName takes the FullName child of ItemGroupRef,
                                    // stored per group rather than per nested line.
                                    if (itemGroupLineRetNode.Name.Equals(QBCreditCardChargeList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode groupnode in itemGroupLineRetNode.ChildNodes)
                                        {
                                            if (groupnode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                objListCreditCardChargeList.ItemGroupFullName[iGroupCounter] = groupnode.InnerText;
                                            }
                                        }
                                    }
                                    // Only ItemLineRet children of the group add nested lines.
                                    // Group children with names not tested here are ignored.
                                    if (itemGroupLineRetNode.Name.Equals(QBCreditCardChargeList.ItemLineRet.ToString()))
                                    {
                                        foreach (XmlNode itemLineRetGroupNode in itemGroupLineRetNode.ChildNodes)
                                        {
                                            // The TxnLineID of a nested line follows the same
                                            // 36-character cut-and-trim rule as the other line
                                            // IDs.
                                            if (itemLineRetGroupNode.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                            {
                                                if (itemLineRetGroupNode.InnerText.Length > 36)
                                                {
                                                    objListCreditCardChargeList.GroupLineTxnLineID[iGroupLineCounter] = itemLineRetGroupNode.InnerText.Remove(36, (itemLineRetGroupNode.InnerText.Length - 36)).Trim();
                                                }
                                                else
                                                {
                                                    objListCreditCardChargeList.GroupLineTxnLineID[iGroupLineCounter] = itemLineRetGroupNode.InnerText;
                                                }
                                            }
                                            if (itemLineRetGroupNode.Name.Equals(QBCreditCardChargeList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode groupitemnode in itemLineRetGroupNode.ChildNodes)
                                                {
                                                    if (groupitemnode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        objListCreditCardChargeList.GroupLineItemFullName[iGroupLineCounter] = groupitemnode.InnerText;
                                                    }
                                                }
                                            }
                                            if (itemLineRetGroupNode.Name.Equals(QBCreditCardChargeList.Desc.ToString()))
                                            {
                                                objListCreditCardChargeList.GroupLineDesc[iGroupLineCounter] = itemLineRetGroupNode.InnerText;
                                            }
                                            if (itemLineRetGroupNode.Name.Equals(QBCreditCardChargeList.Quantity.ToString()))
                                            {
                                                // Nested quantities, costs and amounts convert with
                                                // the invariant culture and no catch, like direct
                                                // item lines.
                                                objListCreditCardChargeList.GroupLineQuantity[iGroupLineCounter] = Convert.ToDecimal(itemLineRetGroupNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (itemLineRetGroupNode.Name.Equals(QBCreditCardChargeList.UnitOfMeasure.ToString()))
                                            {
                                                objListCreditCardChargeList.GroupLineUOM[iGroupLineCounter] = itemLineRetGroupNode.InnerText;
                                            }

                                            if (itemLineRetGroupNode.Name.Equals(QBCreditCardChargeList.Cost.ToString()))
                                            {
                                                objListCreditCardChargeList.GroupLineCost[iGroupLineCounter] = Convert.ToDecimal(itemLineRetGroupNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (itemLineRetGroupNode.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                            {
                                                objListCreditCardChargeList.GroupLineAmount[iGroupLineCounter] = Convert.ToDecimal(itemLineRetGroupNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (itemLineRetGroupNode.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode groupCustomerNode in itemLineRetGroupNode.ChildNodes)
                                                {
                                                    if (groupCustomerNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        objListCreditCardChargeList.GroupLineCustomerFullName[iGroupLineCounter] = groupCustomerNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (itemLineRetGroupNode.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode groupClassRefNode in itemLineRetGroupNode.ChildNodes)
                                                {
                                                    if (groupClassRefNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        objListCreditCardChargeList.GroupLineClassFullName[iGroupLineCounter] = groupClassRefNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (itemLineRetGroupNode.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode groupSalesTaxNode in itemLineRetGroupNode.ChildNodes)
                                                {
                                                    if (groupSalesTaxNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        objListCreditCardChargeList.GroupLineSalesTaxCodeFullName[iGroupLineCounter] = groupSalesTaxNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (itemLineRetGroupNode.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                            {
                                                objListCreditCardChargeList.GroupLineBillableStatus[iGroupLineCounter] = itemLineRetGroupNode.InnerText;
                                            }
                                        }
                                        // GroupLineGroupIndex ties each nested line to its group's
                                        // slot. With a first group of two lines and a second of
                                        // one, nested slots 0, 1 and 2 get group indexes 0, 0 and
                                        // 1, and GroupTxnLineID[0] and [1] identify those groups.
                                        objListCreditCardChargeList.GroupLineGroupIndex[iGroupLineCounter] = iGroupCounter;
                                        iGroupLineCounter++;
                                    }
                                }
                                // The group counter advances only after the group's nested lines
                                // are read, so every line of this group records this group's
                                // index.
                                iGroupCounter++;
                            }
                        }
                        // The record is added only after all children are processed. An exception
                        // partway through a charge means that charge is not added, while charges
                        // added earlier stay in the collection.
                        Add(objListCreditCardChargeList);
                    }
                    else
                    {
                        // Returning null on cancellation leaves the loop at once. Charges already
                        // added remain in this collection, and the RemoveAll call below is not
                        // reached.
                        return null;
                    }
                }
                // RemoveAll empties the local document once every charge has been read. The
                // records hold strings and decimals, not XML nodes.
                outputXMLDocOfCreditCardChargeDetails.RemoveAll();
            }
            // Returns the collection itself, so the caller gets the same instance this method
            // filled, along with any entries it held before the call.
            return this;
        }
    }
}
