/*
 * Fetches credit card charges for a date range and entity filter from the accounting file, parses
 * the XML reply, and appends one CreditCardChargeList to this collection for each
 * CreditCardChargeRet element. Header values such as ID, account, payee, date, amounts and
 * currency are stored as single fields. Expense lines, item lines and item group lines are stored
 * in parallel arrays, each kind with its own counter, so slot N of one kind's arrays describes the
 * Nth line of that kind. Item lines nested inside groups go into a separate set of GroupLine
 * arrays, which also record the group each line belongs to. The main form's background worker is
 * checked before each charge, and a cancel makes the method return null instead of this
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using System.Xml;
using System.Windows.Forms;
using System.Globalization;

using Streams;

using BriveVel;

namespace Streams
{
    /// <summary>
    /// A collection of credit card charges, filled from the accounting file's XML response. One
    /// call adds one entry for each CreditCardChargeRet found.
    /// </summary>
    public partial class QBCreditCardChargeListCollection:Collection<CreditCardChargeList>
    {
      
        /// <summary>
        /// This function adds the data contained in the data source to the collection.
        /// </summary>
        /// <returns>The collection containing the new list.</returns>
        public Collection<CreditCardChargeList> ModifiedPopulateCreditCardChargeList(string QBFileName, DateTime FromDate, DateTime ToDate, string entityFilter)
        {
            // The response text starts empty and is replaced by the query result. Only the
            // non-empty check below decides whether any parsing happens.
            string resXmlOut = string.Empty;
            // The request name, file name, both date bounds and the entity filter all go to the
            // shared helper. The text it returns is the only input this method parses.
            resXmlOut = QBCommonUtilities.ModifiedGetListFromQuickBook("CreditCardChargeQueryRq", QBFileName, FromDate, ToDate, entityFilter);

            // The variable is declared outside the loop but gets a new object at the start of each
            // charge, so no two entries share arrays or header values.
            CreditCardChargeList creditCardChargeList;

            // This assumes the main form is open under this name. If it is not open, the lookup
            // returns null and reading the background worker throws before any XML is parsed.
            TransactionImporter.TransactionImporter objMainForm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker is read once. Its CancellationPending flag is the only thing that can end
            // the charge loop early.
            System.ComponentModel.BackgroundWorker bgw = objMainForm.backgroundWorkerQBItemLoader;

            // The document is created even when the response is empty, but it is loaded and
            // searched only inside the non-empty branch.
            XmlDocument creditCardChargeXmlDocument = new XmlDocument();
            string objCountry = string.Empty;
            // The region name is read once and used to choose the date format for every charge
            // below.
            objCountry = RegionInfo.CurrentRegion.EnglishName;

            // An empty response from the query leaves the collection as it was and returns it, so
            // no results and a failed query look the same to the caller.
            if (resXmlOut != string.Empty)
            {
                // LoadXml throws on malformed text. Nothing here catches that, so a bad response
                // aborts the whole load.
                creditCardChargeXmlDocument.LoadXml(resXmlOut);
                // The raw response is stored in a field only; this method never reads it back.
                XmlFileData = resXmlOut;
                // GetElementsByTagName searches the whole document at any depth and returns
                // matches in document order. Charges are therefore added in the order the response
                // lists them. The tag name comes from QBCreditCardChargeList.CreditCardChargeRet.
                XmlNodeList xmlNodeListBill = creditCardChargeXmlDocument.GetElementsByTagName(QBCreditCardChargeList.CreditCardChargeRet.ToString());
                foreach (XmlNode creditCardChargeNode in xmlNodeListBill)
                {
                    // Cancellation is checked once per charge, before any of it is parsed, so a
                    // charge already started is always finished and added.
                    if (!bgw.CancellationPending)
                    {
                        // The four counters are reset for every charge, so slot numbering starts
                        // again at 0 in each entry. expIndex counts ExpenseLineRet children,
                        // itemIndex counts direct ItemLineRet children, groupIndex counts
                        // ItemGroupLineRet children, and groupLineIndex counts item lines nested
                        // in any of this charge's groups.
                        int expIndex = 0;
                        int itemIndex = 0;
                        int groupIndex = 0;
                        int groupLineIndex = 0;
                        // The relative path counts nested item lines across all of this charge's
                        // groups together, and the larger of that count and the child count sizes
                        // the GroupLine arrays. For example, a charge with 5 children, two of them
                        // groups holding 4 and 3 item lines, gives a path count of 7, so
                        // groupLineSize is 7. With only 1 nested line in total, the size would be
                        // 5.
                        int groupLineSize = Math.Max(creditCardChargeNode.ChildNodes.Count, creditCardChargeNode.SelectNodes(QBCreditCardChargeList.ItemGroupLineRet.ToString() + "/" + QBCreditCardChargeList.ItemLineRet.ToString()).Count);

                        // Each new entry starts with its arrays empty. Any slot that no line fills
                        // stays null, because every array element type here is a reference or
                        // nullable type.
                        creditCardChargeList = new CreditCardChargeList();
                        // Every per-line array is sized to the number of direct children of this
                        // charge, which is always at least the number of expense, item or group
                        // lines, since each line is itself one child. For example, a charge with
                        // 10 child elements, 3 of them ExpenseLineRet, gets arrays of length 10
                        // and uses slots 0 to 2 for expenses.
                        creditCardChargeList.Cost = new decimal?[creditCardChargeNode.ChildNodes.Count];
                        // Desc, Cost, Quantity and UOM have no item prefix, but only item lines
                        // fill them, at itemIndex. Slot N in these arrays therefore lines up with
                        // ItemFullName[N], not with any expense line.
                        creditCardChargeList.Desc = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.ExpAmount = new decimal?[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.ExpBillableStatus = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.ExpMemo = new string[creditCardChargeNode.ChildNodes.Count];
                        // Every GroupLine array is indexed by groupLineIndex, which runs across
                        // all groups of the charge rather than starting again for each group.
                        creditCardChargeList.GroupLineAmount = new decimal?[groupLineSize];
                        creditCardChargeList.GroupLineBillableStatus = new string[groupLineSize];
                        // Nested item lines inside a group are stored in arrays of
                        // groupLineSize slots, so a single group with more item lines than the
                        // charge has direct children still fits.
                        creditCardChargeList.GroupLineCost = new decimal?[groupLineSize];
                        creditCardChargeList.GroupLineDesc = new string[groupLineSize];
                        creditCardChargeList.GroupLineQuantity = new decimal?[groupLineSize];
                        creditCardChargeList.GroupLineTxnLineID = new string[groupLineSize];
                        creditCardChargeList.GroupLineGroupIndex = new int?[groupLineSize];
                        creditCardChargeList.GroupLineUOM = new string[groupLineSize];
                        // GroupTxnLineID is a per-group array indexed by groupIndex. It is sized
                        // by the child count because each group is one direct child of the charge.
                        creditCardChargeList.GroupTxnLineID = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.ItemAmount = new decimal?[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.ItemBillableStatus = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.ItemTxnLineID = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.Quantity = new decimal?[creditCardChargeNode.ChildNodes.Count];
                        // Every array whose name starts with Exp is written only at expIndex, so
                        // slot N belongs to the Nth ExpenseLineRet.
                        creditCardChargeList.ExpAccountfullName = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.ExpClassName = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.ExpCustomerFullName = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.ExpSalesTaxCodefullName = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.ExpTxnLineID = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.GroupLineClassFullName = new string[groupLineSize];
                        creditCardChargeList.GroupLineCustomerFullName = new string[groupLineSize];
                        creditCardChargeList.GroupLineItemFullName = new string[groupLineSize];
                        creditCardChargeList.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        // The ItemClass, ItemCustomer, ItemFullName and ItemSalesTaxCode arrays
                        // share itemIndex with Desc, Cost, Quantity and UOM.
                        creditCardChargeList.ItemClassFullName = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.ItemCustomerFullName = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.ItemFullName = new string[creditCardChargeNode.ChildNodes.Count];
                        // Despite its Item prefix, ItemGroupFullName is filled at groupIndex from
                        // each group's ItemGroupRef. It lines up with GroupTxnLineID, not with the
                        // item line arrays.
                        creditCardChargeList.ItemGroupFullName = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.ItemSalesTaxCodeFullName = new string[creditCardChargeNode.ChildNodes.Count];
                        creditCardChargeList.UOM = new string[creditCardChargeNode.ChildNodes.Count];
                        
                
                        // Child elements are matched by name in one pass, so their order does not
                        // matter, and a repeated header element means the last one wins.
                        foreach (XmlNode creditCardChargeChildNode in creditCardChargeNode.ChildNodes)
                        {
                            // Name.Equals compares the whole element name exactly and with case,
                            // so a tag that differs in case or carries a prefix is skipped without
                            // error. The checks are separate ifs, but a child can match at most
                            // one name.
                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.TxnID.ToString()))
                            {
                                // The transaction ID is kept as raw text, with none of the
                                // 36-character cutting applied to line IDs below.
                                creditCardChargeList.TxnID = creditCardChargeChildNode.InnerText;
                            }

                            // Only the FullName child of the account reference is kept; any other
                            // child of the reference is ignored. If FullName is absent, this
                            // method never sets AccountFullName.
                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.AccountRef.ToString()))
                            {
                                foreach (XmlNode creditCardChargeAccountListNodes in creditCardChargeChildNode.ChildNodes)
                                {
                                    if (creditCardChargeAccountListNodes.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        creditCardChargeList.AccountFullName = creditCardChargeAccountListNodes.InnerText;
                                    }
                                }
                            }
                            // The payee reference follows the same rule: its FullName child alone
                            // fills PayeeEntityFullName.
                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode creditCardChargeAccountListNodes in creditCardChargeChildNode.ChildNodes)
                                {
                                    if (creditCardChargeAccountListNodes.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        creditCardChargeList.PayeeEntityFullName = creditCardChargeAccountListNodes.InnerText;
                                    }
                                }
                            }

                            // The date is the only header value with a fallback for bad text.
                            // Every numeric header value below has none.
                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.TxnDate.ToString()))
                            {
                                // The try block holds only the date conversion and the choice of
                                // output format, so the catch below can be reached only by a date
                                // that does not parse.
                                try
                                {
                                    // Convert.ToDateTime parses using the current culture. If the
                                    // text does not parse, the catch below keeps the raw text
                                    // rather than failing the charge.
                                    DateTime trnDate = Convert.ToDateTime(creditCardChargeChildNode.InnerText);
                                    // Only an English region name that exactly matches "United
                                    // States" gives month-first dates; any other region gives
                                    // day-first. For
                                    // example, 2024-03-05 becomes 03/05/2024 or 05/03/2024.
                                    if (objCountry == "United States")
                                        creditCardChargeList.TxnDate = trnDate.ToString("MM/dd/yyyy");
                                    else
                                        creditCardChargeList.TxnDate = trnDate.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    // After this fallback, TxnDate holds whatever form the
                                    // response used. Callers may therefore receive either a
                                    // reformatted date or the raw text, with nothing to tell them
                                    // which.
                                    creditCardChargeList.TxnDate = creditCardChargeChildNode.InnerText;
                                }
                            }

                            // This check sees only direct children of the charge, so line amounts
                            // never reach the charge total.
                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                            {
                                // Convert.ToDecimal uses the invariant culture and has no fallback,
                                // so an amount that does not parse throws
                                // and stops the whole load.
                                creditCardChargeList.Amount = Convert.ToDecimal(creditCardChargeChildNode.InnerText, CultureInfo.InvariantCulture);
                            }

                            // Only the currency reference's FullName is kept. Without the braces,
                            // the if alone is the loop body.
                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode creditCardChargeCurrencyRefNodes in creditCardChargeChildNode.ChildNodes)
                                {
                                    if (creditCardChargeCurrencyRefNodes.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                        creditCardChargeList.CurrencyFullName = creditCardChargeCurrencyRefNodes.InnerText;
                                }
                            }

                            // ExchangeRate and AmountInHomeCurrency are parsed the same way as
                            // Amount: with the invariant culture and no fallback. A value that
                            // does not parse throws out of the method, and the charge being read
                            // is never added.
                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.ExchangeRate.ToString()))
                                creditCardChargeList.ExchangeRate = Convert.ToDecimal(creditCardChargeChildNode.InnerText, CultureInfo.InvariantCulture);

                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.AmountInHomeCurrency.ToString()))
                                creditCardChargeList.AmountInHomeCurrency = Convert.ToDecimal(creditCardChargeChildNode.InnerText, CultureInfo.InvariantCulture);

                            // RefNumber and Memo are stored exactly as returned, without trimming
                            // or any length limit.
                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.RefNumber.ToString()))
                                creditCardChargeList.RefNumber = creditCardChargeChildNode.InnerText;

                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.Memo.ToString()))
                                creditCardChargeList.Memo = creditCardChargeChildNode.InnerText;

                            // IsTaxIncluded is stored as the raw text and is not parsed as a
                            // boolean, so callers must compare the string themselves.
                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.IsTaxIncluded.ToString()))
                                creditCardChargeList.IsTaxIncluded = creditCardChargeChildNode.InnerText;

                            // This branch sees only direct children of the charge. A
                            // SalesTaxCodeRef inside a line fills that line's array slot and does
                            // not overwrite the charge-level code.
                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode creditCardChargeExpenseNodes in creditCardChargeChildNode.ChildNodes)
                                {
                                    if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        creditCardChargeList.SalesTaxCodeFullName = creditCardChargeExpenseNodes.InnerText;
                                    }
                                }
                            }


                            // Each ExpenseLineRet fills slot expIndex of the Exp arrays. Its
                            // children are matched by name in any order, and a repeated child
                            // overwrites the same slot.
                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.ExpenseLineRet.ToString()))
                            {
                                foreach (XmlNode creditCardChargeExpenseNodes in creditCardChargeChildNode.ChildNodes)
                                {
                                    // Expense, item, group and nested group line IDs all follow
                                    // the same 36-character rule.
                                    if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters are cut to their
                                        // first 36 and trimmed; for example, a 40-character ID
                                        // keeps characters 0 to 35. IDs of 36 characters or fewer
                                        // are kept unchanged and untrimmed.
                                        if (creditCardChargeExpenseNodes.InnerText.Length > 36)
                                        {
                                            creditCardChargeList.ExpTxnLineID[expIndex] = creditCardChargeExpenseNodes.InnerText.Remove(36, (creditCardChargeExpenseNodes.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            // An ID of exactly 36 characters takes this branch, so
                                            // it is stored without trimming, even if it has spaces
                                            // at either end.
                                            creditCardChargeList.ExpTxnLineID[expIndex] = creditCardChargeExpenseNodes.InnerText;
                                        }
                                    }
                                    // This AccountRef is a grandchild of the charge, so the
                                    // header-level check above never sees it. Only this branch
                                    // writes it, into ExpAccountfullName.
                                    if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode creditCardChargeExpNodes in creditCardChargeExpenseNodes.ChildNodes)
                                        {
                                            // Here the FullName tag name comes from QBCheckList
                                            // rather than QBCreditCardChargeList. The match works
                                            // only while both give the same name.
                                            if (creditCardChargeExpNodes.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ExpAccountfullName[expIndex] = creditCardChargeExpNodes.InnerText;
                                            }
                                        }
                                    }
                                    // The Amount tag sits on both the charge and each line; it is
                                    // checked inside the line here, so it fills ExpAmount and does
                                    // not overwrite the charge's total.
                                    if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                    {
                                        // The line amount is parsed with the invariant culture and
                                        // no fallback. For example, "12.50" gives 12.50 in any
                                        // locale, while "12,50" throws.
                                        creditCardChargeList.ExpAmount[expIndex] = Convert.ToDecimal(creditCardChargeExpenseNodes.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    // The line memo goes to ExpMemo at the same slot. The
                                    // charge-level Memo field is left alone.
                                    if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.Memo.ToString()))
                                    {
                                        creditCardChargeList.ExpMemo[expIndex] = creditCardChargeExpenseNodes.InnerText;
                                    }
                                    // The customer reference keeps only its FullName, in
                                    // ExpCustomerFullName at the current expense slot.
                                    if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode creditCardChargeExpNodes in creditCardChargeExpenseNodes.ChildNodes)
                                        {
                                            if (creditCardChargeExpNodes.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ExpCustomerFullName[expIndex] = creditCardChargeExpNodes.InnerText;
                                            }
                                        }
                                    }
                                    // The class reference's FullName is stored in ExpClassName,
                                    // which has no FullName suffix but holds the same kind of
                                    // value as the other reference fields.
                                    if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode creditCardChargeExpNodes in creditCardChargeExpenseNodes.ChildNodes)
                                        {
                                            if (creditCardChargeExpNodes.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ExpClassName[expIndex] = creditCardChargeExpNodes.InnerText;
                                            }
                                        }
                                    }
                                    // This is the per-line tax code, kept apart from the
                                    // charge-level SalesTaxCodeFullName.
                                    if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode creditCardChargeExpNodes in creditCardChargeExpenseNodes.ChildNodes)
                                        {
                                            if (creditCardChargeExpNodes.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ExpSalesTaxCodefullName[expIndex] = creditCardChargeExpNodes.InnerText;
                                            }
                                        }
                                    }
                                    // The billable status is stored as raw text at the current
                                    // expense slot.
                                    if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                    {
                                        creditCardChargeList.ExpBillableStatus[expIndex] = creditCardChargeExpenseNodes.InnerText;
                                    }
                                }
                                // The expense index moves on once per ExpenseLineRet, whatever
                                // children it had, so expense slot N always matches the Nth
                                // expense line, even when some of its fields are absent and stay
                                // null.
                                expIndex++;
                            }

                            // Only ItemLineRet elements directly under the charge reach this
                            // branch. Item lines nested in a group are grandchildren, so the group
                            // branch alone reads them, and they never appear in the Item arrays.
                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.ItemLineRet.ToString()))
                            {
                                foreach (XmlNode creditCardChargeExpenseNodes in creditCardChargeChildNode.ChildNodes)
                                {
                                    // The 36-character cut and trim apply to item line IDs the
                                    // same way as to expense line IDs.
                                    if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        if (creditCardChargeExpenseNodes.InnerText.Length > 36)
                                        {
                                            creditCardChargeList.ItemTxnLineID[itemIndex] = creditCardChargeExpenseNodes.InnerText.Remove(36, (creditCardChargeExpenseNodes.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            creditCardChargeList.ItemTxnLineID[itemIndex] = creditCardChargeExpenseNodes.InnerText;
                                        }
                                    }
                                    // The item reference keeps only its FullName, in ItemFullName
                                    // at the current item slot.
                                    if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode creditCardChargeExpNodes in creditCardChargeExpenseNodes.ChildNodes)
                                        {
                                            if (creditCardChargeExpNodes.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ItemFullName[itemIndex] = creditCardChargeExpNodes.InnerText;
                                            }
                                        }
                                    }
                                    // The description goes into Desc at the item slot. Expense
                                    // lines never write to Desc.
                                    if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.Desc.ToString()))
                                    {
                                        creditCardChargeList.Desc[itemIndex] = creditCardChargeExpenseNodes.InnerText;
                                    }
                                    if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.Quantity.ToString()))
                                    {
                                        // Quantity and Cost are nullable, so an item line without
                                        // them keeps null in that slot rather than zero.
                                        creditCardChargeList.Quantity[itemIndex] = Convert.ToDecimal(creditCardChargeExpenseNodes.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    // The unit of measure is stored as raw text in UOM at the item
                                    // slot.
                                    if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.UnitOfMeasure.ToString()))
                                    {
                                        creditCardChargeList.UOM[itemIndex] = creditCardChargeExpenseNodes.InnerText;
                                    }
                                    // Cost has no fallback either; a value that does not parse in
                                    // the invariant culture throws out of the method.
                                    if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.Cost.ToString()))
                                    {
                                        creditCardChargeList.Cost[itemIndex] = Convert.ToDecimal(creditCardChargeExpenseNodes.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    // Because this is a grandchild of the charge, it fills
                                    // ItemAmount and leaves the charge-level Amount as it was.
                                    if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                    {
                                        creditCardChargeList.ItemAmount[itemIndex] = Convert.ToDecimal(creditCardChargeExpenseNodes.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    // The item line's customer, class and tax code references each
                                    // keep only their FullName, at the current item slot.
                                    if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode creditCardChargeExpNodes in creditCardChargeExpenseNodes.ChildNodes)
                                        {
                                            if (creditCardChargeExpNodes.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ItemCustomerFullName[itemIndex] = creditCardChargeExpNodes.InnerText;
                                            }
                                        }
                                    }
                                    // The class reference's FullName goes to ItemClassFullName.
                                    if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode creditCardChargeExpNodes in creditCardChargeExpenseNodes.ChildNodes)
                                        {
                                            if (creditCardChargeExpNodes.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ItemClassFullName[itemIndex] = creditCardChargeExpNodes.InnerText;
                                            }
                                        }
                                    }
                                    // The item line's tax code is stored per line, apart from the
                                    // charge-level code.
                                    if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode creditCardChargeExpNodes in creditCardChargeExpenseNodes.ChildNodes)
                                        {
                                            if (creditCardChargeExpNodes.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ItemSalesTaxCodeFullName[itemIndex] = creditCardChargeExpNodes.InnerText;
                                            }
                                        }
                                    }
                                    // The billable status is stored as raw text at the current
                                    // item slot.
                                    if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                    {
                                        creditCardChargeList.ItemBillableStatus[itemIndex] = creditCardChargeExpenseNodes.InnerText;
                                    }

                                }
                                // Item lines use their own counter, separate from expenses and
                                // groups, so ItemFullName[0] is the first item line, even if
                                // expense lines come before it in the XML.
                                itemIndex++;
                            }
                            // Each item group line records its own ID and group name in slot
                            // groupIndex, then reads its nested item lines into the GroupLine*
                            // arrays.
                            if (creditCardChargeChildNode.Name.Equals(QBCreditCardChargeList.ItemGroupLineRet.ToString()))
                            {
                                // The group-line index carries on from the previous
                                // ItemGroupLineRet, so the GroupLine* arrays hold the lines of
                                // all groups, one group after another.
                                foreach (XmlNode creditCardGroupLineRetNodes in creditCardChargeChildNode.ChildNodes)
                                {
                                    // The group's own line ID is stored at groupIndex and takes no
                                    // GroupLine slot.
                                    if (creditCardGroupLineRetNodes.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        if (creditCardGroupLineRetNodes.InnerText.Length > 36)
                                        {
                                            creditCardChargeList.GroupTxnLineID[groupIndex] = creditCardGroupLineRetNodes.InnerText.Remove(36, (creditCardGroupLineRetNodes.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            creditCardChargeList.GroupTxnLineID[groupIndex] = creditCardGroupLineRetNodes.InnerText;
                                        }
                                    }
                                    // The group reference's FullName fills ItemGroupFullName at
                                    // the same groupIndex, so GroupTxnLineID[N] and
                                    // ItemGroupFullName[N] describe the same group.
                                    if (creditCardGroupLineRetNodes.Name.Equals(QBCreditCardChargeList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode creditCardChargeExpNodes in creditCardGroupLineRetNodes.ChildNodes)
                                        {
                                            if (creditCardChargeExpNodes.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ItemGroupFullName[groupIndex] = creditCardChargeExpNodes.InnerText;
                                            }
                                        }
                                    }
                                    // Each nested ItemLineRet fills slot groupLineIndex in every
                                    // GroupLine array. Fields it lacks leave that slot null.
                                    if (creditCardGroupLineRetNodes.Name.Equals(QBCreditCardChargeList.ItemLineRet.ToString()))
                                    {
                                        foreach (XmlNode creditCardChargeExpenseNodes in creditCardGroupLineRetNodes.ChildNodes)
                                        {
                                            // Nested item line IDs follow the same 36-character
                                            // cut and trim as the other line IDs.
                                            if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                            {
                                                if (creditCardChargeExpenseNodes.InnerText.Length > 36)
                                                {
                                                    creditCardChargeList.GroupLineTxnLineID[groupLineIndex] = creditCardChargeExpenseNodes.InnerText.Remove(36, (creditCardChargeExpenseNodes.InnerText.Length - 36)).Trim();
                                                }
                                                else
                                                {
                                                    creditCardChargeList.GroupLineTxnLineID[groupLineIndex] = creditCardChargeExpenseNodes.InnerText;
                                                }
                                            }
                                            // The nested item reference's FullName goes to
                                            // GroupLineItemFullName. The group's own ItemGroupRef
                                            // is handled separately above.
                                            if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode creditCardChargeExpNodes in creditCardChargeExpenseNodes.ChildNodes)
                                                {
                                                    if (creditCardChargeExpNodes.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        creditCardChargeList.GroupLineItemFullName[groupLineIndex] = creditCardChargeExpNodes.InnerText;
                                                    }
                                                }
                                            }
                                            // The description of a nested item line goes to
                                            // GroupLineDesc, not to Desc, so the two sets of item
                                            // data never mix.
                                            if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.Desc.ToString()))
                                            {
                                                creditCardChargeList.GroupLineDesc[groupLineIndex] = creditCardChargeExpenseNodes.InnerText;
                                            }
                                            // Quantity, Cost and Amount in a nested line are
                                            // parsed with the invariant culture and throw on bad
                                            // text, just as they do in direct item lines.
                                            if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.Quantity.ToString()))
                                            {
                                                creditCardChargeList.GroupLineQuantity[groupLineIndex] = Convert.ToDecimal(creditCardChargeExpenseNodes.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            // The nested line's unit of measure is stored as raw
                                            // text.
                                            if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.UnitOfMeasure.ToString()))
                                            {
                                                creditCardChargeList.GroupLineUOM[groupLineIndex] = creditCardChargeExpenseNodes.InnerText;
                                            }
                                            // Cost is parsed like Quantity, with no fallback.
                                            if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.Cost.ToString()))
                                            {
                                                creditCardChargeList.GroupLineCost[groupLineIndex] = Convert.ToDecimal(creditCardChargeExpenseNodes.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            // The nested line's amount fills GroupLineAmount and
                                            // affects neither ItemAmount nor the charge total.
                                            if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                            {
                                                creditCardChargeList.GroupLineAmount[groupLineIndex] = Convert.ToDecimal(creditCardChargeExpenseNodes.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            // The customer reference keeps only its FullName, at
                                            // the nested line's slot.
                                            if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode creditCardChargeExpNodes in creditCardChargeExpenseNodes.ChildNodes)
                                                {
                                                    if (creditCardChargeExpNodes.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        creditCardChargeList.GroupLineCustomerFullName[groupLineIndex] = creditCardChargeExpNodes.InnerText;
                                                    }
                                                }
                                            }
                                            // The class reference's FullName goes to
                                            // GroupLineClassFullName.
                                            if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode creditCardChargeExpNodes in creditCardChargeExpenseNodes.ChildNodes)
                                                {
                                                    if (creditCardChargeExpNodes.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        creditCardChargeList.GroupLineClassFullName[groupLineIndex] = creditCardChargeExpNodes.InnerText;
                                                    }
                                                }
                                            }
                                            // The nested line's tax code is stored per nested
                                            // line.
                                            if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode creditCardChargeExpNodes in creditCardChargeExpenseNodes.ChildNodes)
                                                {
                                                    if (creditCardChargeExpNodes.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        creditCardChargeList.GroupLineSalesTaxCodeFullName[groupLineIndex] = creditCardChargeExpNodes.InnerText;
                                                    }
                                                }
                                            }
                                            // The billable status is stored as raw text at the
                                            // nested line's slot.
                                            if (creditCardChargeExpenseNodes.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                            {
                                                creditCardChargeList.GroupLineBillableStatus[groupLineIndex] = creditCardChargeExpenseNodes.InnerText;
                                            }

                                        }
                                        // Each nested line records the number of the group it
                                        // belongs to, so callers can split the shared GroupLine
                                        // arrays back into groups. For example, if group 0 has two
                                        // lines and group 1 has one, GroupLineGroupIndex holds 0,
                                        // 0, 1 in slots 0 to 2. Slots with no line stay null.
                                        creditCardChargeList.GroupLineGroupIndex[groupLineIndex] = groupIndex;
                                        // Only nested ItemLineRet children move the group-line
                                        // slot forward; the group's own TxnLineID and ItemGroupRef
                                        // do not take a slot.
                                        groupLineIndex++;
                                    }

                                }
                                // The group index counts ItemGroupLineRet elements, so
                                // GroupTxnLineID and ItemGroupFullName line up with the groups in
                                // document order.
                                groupIndex++;
                            }

                        }
                        // A charge is added only after all its child elements are read, so the
                        // collection never holds a half-filled entry unless an exception escapes.
                        this.Add(creditCardChargeList);
                    }
                    else
                    {
                        // A cancelled load returns null instead of the partly filled collection.
                        // Callers must check for null, even though charges read before the cancel
                        // remain in this instance.
                        return null;
                    }
                }
                // The parsed document is cleared once every charge has been read. The objects
                // already built keep their own strings, so they are not affected.
                creditCardChargeXmlDocument.RemoveAll();
            }
            // The method returns this same instance. Calling it again adds more charges to the
            // existing ones and does not clear it first.
            return this;
        }
    }
}
