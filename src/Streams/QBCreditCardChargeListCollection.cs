/*
 * Reads a credit card charge query response and turns each charge in it into a
 * CreditCardChargeList that is appended to this collection. PopulateCreditCardChargeList fetches
 * the response text from QBCommonUtilities.GetListFromQuickBook and loads it into an XmlDocument.
 * It then walks every CreditCardChargeRet element, copying the charge's own fields into scalar
 * properties and its expense, item and item group lines into parallel arrays, each indexed by a
 * counter for that kind of line. Before each charge it polls the BackgroundWorker of the open
 * TransactionImporter form and returns null once cancellation is pending. Element names are
 * matched against the ToString text of BriveVel members, so that text must equal the response's
 * element names exactly.
 */
namespace Streams
{
    using System;
    using System.Globalization;
    using System.Xml;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows.Forms;

    public partial class QBCreditCardChargeListCollection : Collection<CreditCardChargeList>
    {
        /// <summary>
        /// Returns this same collection with one new CreditCardChargeList per charge appended, or
        /// null when the worker asks to cancel. Nothing is cleared first, so calling it twice on
        /// one instance keeps the charges from both calls. An empty response adds nothing and still
        /// returns this. QBFileName, FromDate, ToDate and entityFilter are used only as arguments
        /// to the query call.
        /// </summary>
        public Collection<CreditCardChargeList> PopulateCreditCardChargeList(string QBFileName, DateTime FromDate, DateTime ToDate, string entityFilter)
        {
            string responseString = string.Empty;
            // The request name CreditCardChargeQueryRq selects what is queried. The returned text
            // is the whole response, and it is parsed only when it is not empty.
            responseString = QBCommonUtilities.GetListFromQuickBook("CreditCardChargeQueryRq", QBFileName, FromDate, ToDate, entityFilter);
            CreditCardChargeList creditCardChargeList;
            // Application.OpenForms returns null when no open form has the name
            // TransactionImporter. This method therefore needs that form open, or reading
            // backgroundWorkerQBItemLoader on the next line throws a NullReferenceException.
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Only CancellationPending is read from this worker. The method reports no progress
            // through it.
            BackgroundWorker worker = transactionImporter.backgroundWorkerQBItemLoader;
            // One XmlDocument per call holds the whole response while the charges are read out of
            // it.
            XmlDocument outputXMLDoc = new XmlDocument();
            string RegionalSetting = string.Empty;
            // The region's English name is read once, and only the TxnDate formatting uses it.
            RegionalSetting = RegionInfo.CurrentRegion.EnglishName;
            // An empty response skips all parsing, including the XmlFileData assignment, and falls
            // through to return this with nothing added.
            if (responseString != string.Empty)
            {
                // LoadXml throws an XmlException on text that is not well-formed XML. Because that
                // happens before XmlFileData is set, a failed parse leaves XmlFileData with its
                // previous value.
                outputXMLDoc.LoadXml(responseString);
                // XmlFileData keeps the raw response text. It is set only for a non-empty response
                // that loaded as XML.
                XmlFileData = responseString;

                // GetElementsByTagName matches CreditCardChargeRet elements at any depth of the
                // document, in document order, so charges are added in the order the response
                // lists them.
                XmlNodeList CreditCardChargeNodeList = outputXMLDoc.GetElementsByTagName(BriveVel.QBCreditCardChargeList.CreditCardChargeRet.ToString());
                foreach (XmlNode node in CreditCardChargeNodeList)
                {
                    // Cancellation is checked once before each charge, not while a charge is being
                    // read, so a charge already in progress is always finished and added before
                    // the next check.
                    if (!worker.CancellationPending)
                    {
                        // All four counters restart at zero for each charge. ExpCount, ItemCount
                        // and GroupCount count the direct ExpenseLineRet, ItemLineRet and
                        // ItemGroupLineRet children. GroupLineCount counts the ItemLineRet
                        // elements nested inside groups, and those never advance ItemCount.
                        int ExpCount = 0, ItemCount = 0, GroupCount = 0, GroupLineCount = 0;
                        // Worked example: a charge has six direct children, two of which are
                        // ItemGroupLineRet elements holding four and three ItemLineRet elements.
                        // The XPath count is 7, so Max(6, 7) gives 7 group-line slots.
                        int groupLineSize = Math.Max(node.ChildNodes.Count, node.SelectNodes(BriveVel.QBCreditCardChargeList.ItemGroupLineRet.ToString() + "/" + BriveVel.QBCreditCardChargeList.ItemLineRet.ToString()).Count);
                        // A new object is created for each charge, so no values carry over from
                        // the previous charge, and every array slot below starts as null.
                        creditCardChargeList = new CreditCardChargeList();
                        // Every line array is sized to the number of direct children of the charge
                        // node. Each expense, item or group line is itself one of those children,
                        // so the counters below can never run past the end of an array. For
                        // example, a charge with nine children and three ExpenseLineRet elements
                        // fills ExpTxnLineID[0..2] and leaves the other six slots null. The
                        // GroupLine arrays get groupLineSize slots, enough for every item line
                        // nested in the charge's groups.
                        creditCardChargeList.Cost = new decimal?[node.ChildNodes.Count];
                        creditCardChargeList.Desc = new string[node.ChildNodes.Count];
                        creditCardChargeList.ExpAmount = new decimal?[node.ChildNodes.Count];
                        creditCardChargeList.ExpBillableStatus = new string[node.ChildNodes.Count];
                        creditCardChargeList.ExpMemo = new string[node.ChildNodes.Count];
                        creditCardChargeList.GroupLineAmount = new decimal?[groupLineSize];
                        creditCardChargeList.GroupLineBillableStatus = new string[groupLineSize];
                        creditCardChargeList.GroupLineCost = new decimal?[groupLineSize];
                        creditCardChargeList.GroupLineDesc = new string[groupLineSize];
                        creditCardChargeList.GroupLineQuantity = new decimal?[groupLineSize];
                        creditCardChargeList.GroupLineTxnLineID = new string[groupLineSize];
                        creditCardChargeList.GroupLineGroupIndex = new int?[groupLineSize];
                        creditCardChargeList.GroupLineUOM = new string[groupLineSize];
                        creditCardChargeList.GroupTxnLineID = new string[node.ChildNodes.Count];
                        creditCardChargeList.ItemAmount = new decimal?[node.ChildNodes.Count];
                        creditCardChargeList.ItemBillableStatus = new string[node.ChildNodes.Count];
                        creditCardChargeList.ItemTxnLineID = new string[node.ChildNodes.Count];
                        creditCardChargeList.Quantity = new decimal?[node.ChildNodes.Count];
                        creditCardChargeList.ExpAccountfullName = new string[node.ChildNodes.Count];
                        creditCardChargeList.ExpClassName = new string[node.ChildNodes.Count];
                        creditCardChargeList.ExpCustomerFullName = new string[node.ChildNodes.Count];
                        creditCardChargeList.ExpSalesTaxCodefullName = new string[node.ChildNodes.Count];
                        creditCardChargeList.ExpTxnLineID = new string[node.ChildNodes.Count];
                        creditCardChargeList.GroupLineClassFullName = new string[groupLineSize];
                        creditCardChargeList.GroupLineCustomerFullName = new string[groupLineSize];
                        creditCardChargeList.GroupLineItemFullName = new string[groupLineSize];
                        creditCardChargeList.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        creditCardChargeList.ItemClassFullName = new string[node.ChildNodes.Count];
                        creditCardChargeList.ItemCustomerFullName = new string[node.ChildNodes.Count];
                        creditCardChargeList.ItemFullName = new string[node.ChildNodes.Count];
                        creditCardChargeList.ItemGroupFullName = new string[node.ChildNodes.Count];
                        creditCardChargeList.ItemSalesTaxCodeFullName = new string[node.ChildNodes.Count];
                        creditCardChargeList.UOM = new string[node.ChildNodes.Count];

                        // Each child is tested against every name below in separate if statements.
                        // A child matches at most one name. If an element such as Memo appears
                        // twice, the later one overwrites the earlier value.
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            // Check for CreditCardCharge
                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.TxnID.ToString()))
                            {
                                // TxnID is stored as raw text, with none of the 36-character
                                // truncation that the line IDs get.
                                creditCardChargeList.TxnID = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.AccountRef.ToString()))
                            {
                                // Only the FullName child of AccountRef is read, and any other
                                // child of the reference is ignored. Every ...Ref element below is
                                // read the same way.
                                foreach (XmlNode nodeAccount in childNode.ChildNodes)
                                {
                                    if (nodeAccount.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        creditCardChargeList.AccountFullName = nodeAccount.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode nodePayeeEntity in childNode.ChildNodes)
                                {
                                    if (nodePayeeEntity.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        creditCardChargeList.PayeeEntityFullName = nodePayeeEntity.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. The
                                    // catch below takes any exception, so text it cannot parse is
                                    // kept as it is and does not stop the load.
                                    DateTime temp = Convert.ToDateTime(childNode.InnerText);
                                    // The stored date is text, not a DateTime. Its day and month
                                    // order depends on the English name of the machine's region, so the
                                    // same charge shows differently on differently configured
                                    // machines. Only an exact "United States" match gives
                                    // month-first order.
                                    if (RegionalSetting == "United States")
                                    {
                                        // In a custom format the '/' is the culture's date
                                        // separator, so the stored text can use a different
                                        // separator on some cultures even though the pattern shows
                                        // slashes.
                                        creditCardChargeList.TxnDate = temp.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        creditCardChargeList.TxnDate = temp.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // Because of this fallback, TxnDate can hold either the
                                    // reformatted date or whatever text the response carried.
                                    creditCardChargeList.TxnDate = childNode.InnerText;
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.Amount.ToString()))
                            {
                                // Convert.ToDecimal uses the invariant culture, and it throws on
                                // text it cannot parse. Unlike the date, amounts have no fallback,
                                // so one bad value ends the whole load with an exception.
                                creditCardChargeList.Amount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode nodeCurrency in childNode.ChildNodes)
                                {
                                    if (nodeCurrency.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        creditCardChargeList.CurrencyFullName = nodeCurrency.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.ExchangeRate.ToString()))
                            {
                                // ExchangeRate and AmountInHomeCurrency are parsed the same way as
                                // Amount. Under the invariant culture a period is the decimal
                                // point and a comma is accepted as a group separator, so
                                // "1,234.50" becomes 1234.50.
                                creditCardChargeList.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.AmountInHomeCurrency.ToString()))
                            {
                                creditCardChargeList.AmountInHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.RefNumber.ToString()))
                            {
                                // RefNumber, Memo and IsTaxIncluded are copied as raw text. An
                                // element that is absent leaves its property at its default value.
                                creditCardChargeList.RefNumber = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.Memo.ToString()))
                            {
                                creditCardChargeList.Memo = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.IsTaxIncluded.ToString()))
                            {
                                // IsTaxIncluded stays a string and is not converted to a bool.
                                creditCardChargeList.IsTaxIncluded = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode nodeSalesTaxCode in childNode.ChildNodes)
                                {
                                    if (nodeSalesTaxCode.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        creditCardChargeList.SalesTaxCodeFullName = nodeSalesTaxCode.InnerText;
                                    }
                                }
                            }


                            // Check for ExpenseLineRet
                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.ExpenseLineRet.ToString()))
                            {
                                // Every child of this expense line writes into slot ExpCount of
                                // the Exp arrays, so all values of one expense line share one
                                // index.
                                foreach (XmlNode exp in childNode.ChildNodes)
                                {
                                    if (exp.Name.Equals(BriveVel.QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        // A TxnLineID longer than 36 characters keeps only its
                                        // first 36 and is then trimmed; for a 40-character value,
                                        // Remove(36, 4) drops the last four. Values of 36
                                        // characters or fewer are stored untouched, without
                                        // trimming. The item, group and group-line IDs below
                                        // follow the same rule.
                                        if (exp.InnerText.Length > 36)
                                        {
                                            creditCardChargeList.ExpTxnLineID[ExpCount] = exp.InnerText.Remove(36, exp.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            creditCardChargeList.ExpTxnLineID[ExpCount] = exp.InnerText;
                                        }
                                    }
                                    // This AccountRef is the expense line's own account. The
                                    // charge-level AccountRef check above sees only direct
                                    // children of the charge, so the two values never collide.
                                    if (exp.Name.Equals(BriveVel.QBCreditCardChargeList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode account in exp.ChildNodes)
                                        {
                                            if (account.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ExpAccountfullName[ExpCount] = account.InnerText;
                                            }
                                        }
                                    }

                                    if (exp.Name.Equals(BriveVel.QBCreditCardChargeList.Amount.ToString()))
                                    {
                                        // Amount inside an expense line goes to ExpAmount and
                                        // leaves the charge-level Amount alone. A missing Amount
                                        // leaves the nullable slot null rather than zero.
                                        creditCardChargeList.ExpAmount[ExpCount] = Convert.ToDecimal(exp.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (exp.Name.Equals(BriveVel.QBCreditCardChargeList.Memo.ToString()))
                                    {
                                        creditCardChargeList.ExpMemo[ExpCount] = exp.InnerText;
                                    }
                                    if (exp.Name.Equals(BriveVel.QBCreditCardChargeList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode expCustomer in exp.ChildNodes)
                                        {
                                            if (expCustomer.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ExpCustomerFullName[ExpCount] = expCustomer.InnerText;
                                            }
                                        }
                                    }
                                    if (exp.Name.Equals(BriveVel.QBCreditCardChargeList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode s in exp.ChildNodes)
                                        {
                                            if (s.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ExpClassName[ExpCount] = s.InnerText;
                                            }
                                        }
                                    }
                                    if (exp.Name.Equals(BriveVel.QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode expSalesTaxCode in exp.ChildNodes)
                                        {
                                            if (expSalesTaxCode.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ExpSalesTaxCodefullName[ExpCount] = expSalesTaxCode.InnerText;
                                            }
                                        }
                                    }
                                    if (exp.Name.Equals(BriveVel.QBCreditCardChargeList.BillableStatus.ToString()))
                                    {
                                        creditCardChargeList.ExpBillableStatus[ExpCount] = exp.InnerText;
                                    }
                                }
                                // The counter advances once per ExpenseLineRet even when the line
                                // has no recognised children, so slot n always belongs to the n-th
                                // expense line, counting from zero.
                                ExpCount++;
                            }


                            // Check for  ItemLineRet
                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.ItemLineRet.ToString()))
                            {
                                // Item lines fill Desc, Quantity, UOM, Cost, ItemAmount and the
                                // Item-prefixed arrays at ItemCount. Desc, Quantity, UOM and Cost
                                // have no Item prefix, but they are still item-line arrays indexed
                                // the same way.
                                foreach (XmlNode item in childNode.ChildNodes)
                                {
                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        if (item.InnerText.Length > 36)
                                        {
                                            creditCardChargeList.ItemTxnLineID[ItemCount] = item.InnerText.Remove(36, item.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            creditCardChargeList.ItemTxnLineID[ItemCount] = item.InnerText;
                                        }
                                    }
                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode itemRef in item.ChildNodes)
                                        {
                                            if (itemRef.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ItemFullName[ItemCount] = itemRef.InnerText;
                                            }
                                        }
                                    }
                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.Desc.ToString()))
                                    {
                                        creditCardChargeList.Desc[ItemCount] = item.InnerText;
                                    }
                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.Quantity.ToString()))
                                    {
                                        // Quantity and Cost are parsed with the invariant culture.
                                        // A line without them leaves those slots null, not zero.
                                        creditCardChargeList.Quantity[ItemCount] = Convert.ToDecimal(item.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.UnitOfMeasure.ToString()))
                                    {
                                        creditCardChargeList.UOM[ItemCount] = item.InnerText;
                                    }
                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.Cost.ToString()))
                                    {
                                        creditCardChargeList.Cost[ItemCount] = Convert.ToDecimal(item.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.Amount.ToString()))
                                    {
                                        creditCardChargeList.ItemAmount[ItemCount] = Convert.ToDecimal(item.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode itemCustomer in item.ChildNodes)
                                        {
                                            if (itemCustomer.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ItemCustomerFullName[ItemCount] = itemCustomer.InnerText;
                                            }
                                        }
                                    }
                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode itemClass in item.ChildNodes)
                                        {
                                            if (itemClass.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ItemClassFullName[ItemCount] = itemClass.InnerText;
                                            }
                                        }
                                    }
                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode itemSalesTaxCode in item.ChildNodes)
                                        {
                                            if (itemSalesTaxCode.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ItemSalesTaxCodeFullName[ItemCount] = itemSalesTaxCode.InnerText;
                                            }
                                        }
                                    }
                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.BillableStatus.ToString()))
                                    {
                                        creditCardChargeList.ItemBillableStatus[ItemCount] = item.InnerText;
                                    }
                                }
                                // Advanced after each top-level ItemLineRet, whether or not it
                                // carried an ItemRef, which keeps every Item-indexed array
                                // aligned.
                                ItemCount++;
                            }
                            // The group's own TxnLineID and ItemGroupRef go into GroupTxnLineID
                            // and ItemGroupFullName at GroupCount, and those arrays are sized by
                            // the direct-child count. The item lines inside the group go into the
                            // GroupLine arrays instead.
                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.ItemGroupLineRet.ToString()))
                            {
                                // This counter carries on from the previous ItemGroupLineRet. The
                                // group-line arrays are indexed by position across the whole
                                // charge, not by position inside the current group.
                                foreach (XmlNode groupItem in childNode.ChildNodes)
                                {
                                    if (groupItem.Name.Equals(BriveVel.QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        if (groupItem.InnerText.Length > 36)
                                        {
                                            creditCardChargeList.GroupTxnLineID[GroupCount] = groupItem.InnerText.Remove(36, groupItem.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            creditCardChargeList.GroupTxnLineID[GroupCount] = groupItem.InnerText;
                                        }
                                    }
                                    if (groupItem.Name.Equals(BriveVel.QBCreditCardChargeList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode groupName in groupItem.ChildNodes)
                                        {
                                            if (groupName.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ItemGroupFullName[GroupCount] = groupName.InnerText;
                                            }
                                        }
                                    }

                                    // Each nested ItemLineRet is one group line. Its fields are
                                    // read the same way as a top-level item line, but they go into
                                    // the GroupLine arrays at GroupLineCount.
                                    if (groupItem.Name.Equals(BriveVel.QBCreditCardChargeList.ItemLineRet.ToString()))
                                    {
                                        foreach (XmlNode groupLine in groupItem.ChildNodes)
                                        {
                                            if (groupLine.Name.Equals(BriveVel.QBCreditCardChargeList.TxnLineID.ToString()))
                                            {
                                                if (groupLine.InnerText.Length > 36)
                                                {
                                                    creditCardChargeList.GroupLineTxnLineID[GroupLineCount] = groupLine.InnerText.Remove(36, groupLine.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    creditCardChargeList.GroupLineTxnLineID[GroupLineCount] = groupLine.InnerText;
                                                }
                                            }
                                            if (groupLine.Name.Equals(BriveVel.QBCreditCardChargeList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode groupRef in groupLine.ChildNodes)
                                                {
                                                    if (groupRef.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        creditCardChargeList.GroupLineItemFullName[GroupLineCount] = groupRef.InnerText;
                                                    }
                                                }
                                            }
                                            if (groupLine.Name.Equals(BriveVel.QBCreditCardChargeList.Desc.ToString()))
                                            {
                                                creditCardChargeList.GroupLineDesc[GroupLineCount] = groupLine.InnerText;
                                            }
                                            if (groupLine.Name.Equals(BriveVel.QBCreditCardChargeList.Quantity.ToString()))
                                            {
                                                creditCardChargeList.GroupLineQuantity[GroupLineCount] = Convert.ToDecimal(groupLine.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (groupLine.Name.Equals(BriveVel.QBCreditCardChargeList.UnitOfMeasure.ToString()))
                                            {
                                                creditCardChargeList.GroupLineUOM[GroupLineCount] = groupLine.InnerText;
                                            }
                                            if (groupLine.Name.Equals(BriveVel.QBCreditCardChargeList.Cost.ToString()))
                                            {
                                                creditCardChargeList.GroupLineCost[GroupLineCount] = Convert.ToDecimal(groupLine.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (groupLine.Name.Equals(BriveVel.QBCreditCardChargeList.Amount.ToString()))
                                            {
                                                creditCardChargeList.GroupLineAmount[GroupLineCount] = Convert.ToDecimal(groupLine.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (groupLine.Name.Equals(BriveVel.QBCreditCardChargeList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode groupCustomer in groupLine.ChildNodes)
                                                {
                                                    if (groupCustomer.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        creditCardChargeList.GroupLineCustomerFullName[GroupLineCount] = groupCustomer.InnerText;
                                                    }
                                                }
                                            }
                                            if (groupLine.Name.Equals(BriveVel.QBCreditCardChargeList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode groupClass in groupLine.ChildNodes)
                                                {
                                                    if (groupClass.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        creditCardChargeList.GroupLineClassFullName[GroupLineCount] = groupClass.InnerText;
                                                    }
                                                }
                                            }
                                            if (groupLine.Name.Equals(BriveVel.QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode itemSalesTax in groupLine.ChildNodes)
                                                {
                                                    if (itemSalesTax.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        creditCardChargeList.GroupLineSalesTaxCodeFullName[GroupLineCount] = itemSalesTax.InnerText;
                                                    }
                                                }
                                            }
                                            if (groupLine.Name.Equals(BriveVel.QBCreditCardChargeList.BillableStatus.ToString()))
                                            {
                                                creditCardChargeList.GroupLineBillableStatus[GroupLineCount] = groupLine.InnerText;
                                            }
                                        }
                                        // GroupLineGroupIndex links each group line back to its
                                        // group's slot. Worked example: a first group with two
                                        // lines and a second with one gives GroupLineGroupIndex
                                        // {0, 0, 1}, while GroupTxnLineID[0] and [1] hold the two
                                        // group IDs.
                                        creditCardChargeList.GroupLineGroupIndex[GroupLineCount] = GroupCount;
                                        // Only ItemLineRet children advance this counter, so other
                                        // group children such as TxnLineID or ItemGroupRef take no
                                        // group-line slot.
                                        GroupLineCount++;
                                    }
                                }
                                // Advanced only after the whole group has been read, so every line
                                // of one group records the same GroupCount.
                                GroupCount++;
                            }
                        }
                        // The charge is appended only after all of its children have been read. A
                        // conversion exception part-way through a charge means that charge is
                        // never added, while charges added earlier stay in the collection.
                        base.Add(creditCardChargeList);
                    }
                    else
                    {
                        // Charges added before cancellation stay in this collection, and RemoveAll
                        // on the document is skipped. Callers must read null as cancelled, not as
                        // an empty result.
                        return null;
                    }
                }
                // RemoveAll empties the document once every charge has been processed. The values
                // were already copied out as strings and decimals, so the added objects do not
                // depend on the document.
                outputXMLDoc.RemoveAll();
            }
            // The result is the object the method was called on, holding any charges it had before
            // followed by the new ones in response order.
            return this;
        }
    }
}
