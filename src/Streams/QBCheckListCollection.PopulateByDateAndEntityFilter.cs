/*
 * Reads a cheque query response from the accounting data file and turns it into CheckList records
 * appended to this collection. The response arrives as one XML string. Each CheckRet element is
 * read child by child: header values go into single properties, and expense, item and item-group
 * lines go into parallel arrays indexed by a separate counter for each kind. Lines nested inside
 * an item group have their own counter and point back to their group through GroupLineGroupIndex.
 * The loop polls the cancel flag of the main form's background worker, so that form must be open
 * before the call. The region name read up front fixes how every transaction date is printed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Windows.Forms;
using System.Globalization;

namespace Streams
{
    /// <summary>
    /// Collection of parsed cheque records. PopulateCheckList appends to this same instance and
    /// returns it, so calling it twice on one object keeps the records from both calls.
    /// </summary>
    public partial class QBCheckListCollection : Collection<CheckList>
    {
        /// <summary>
        /// Runs a CheckQueryRq for the date range and payee filter, then builds one CheckList per
        /// CheckRet element. It returns null if loading is cancelled part way, and returns this
        /// collection unchanged if the response is empty.
        /// </summary>
        public Collection<CheckList> PopulateCheckList(string QBFileName, DateTime FromDate, DateTime ToDate, string entityFilter)
        {
            // Holds the raw response text, not a node name. The empty starting value is replaced
            // at once by the query result, and that result alone decides whether parsing runs.
            string XMLNodeName = string.Empty;
            // An empty string means no response text, and the whole parsing block is skipped.
            XMLNodeName = QBCommonUtilities.GetListFromQuickBook("CheckQueryRq", QBFileName, FromDate, ToDate, entityFilter);
            // Declared once and given a fresh CheckList for each cheque, so no header or line data
            // carries over from one record to the next.
            CheckList objCheckList;

            // This lookup requires the main form to be open under the name "TransactionImporter".
            // Otherwise importerFrom is null and the next line throws.
            TransactionImporter.TransactionImporter importerFrom = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Cancellation is polled once per CheckRet, before that record is parsed, so a cheque
            // that is already being parsed always finishes.
            System.ComponentModel.BackgroundWorker backgroundWorkerForWinForm = importerFrom.backgroundWorkerQBItemLoader;
            // Created whether or not there is a response, but loaded and walked only inside the
            // non-empty branch below.
            XmlDocument qbXmlDoc = new XmlDocument();
            // Filled from the machine's region settings, not from the response, so the same data
            // can print its dates in different orders on different machines.
            String CountryName = String.Empty;
            // The region's English name is read once and decides the date output format for every
            // record below.
            CountryName = RegionInfo.CurrentRegion.EnglishName;
            // Any text other than string.Empty enters this branch and reaches LoadXml, including
            // whitespace-only text, so what gets here must be well-formed XML.
            if (XMLNodeName != string.Empty)
            {
                // LoadXml throws XmlException on text that is not well-formed. Nothing here
                // catches it, so the exception leaves the method before this call adds any record.
                qbXmlDoc.LoadXml(XMLNodeName);
                // Stored before any cheque is parsed, so the raw response is kept even if a later
                // record throws or the load is cancelled.
                XmlFileData = XMLNodeName;
                // Each CheckRet element becomes one CheckList. Line elements are collected into
                // parallel arrays on that record.
                XmlNodeList xNodelst = qbXmlDoc.GetElementsByTagName(BriveVel.QBCheckList.CheckRet.ToString());

                // GetElementsByTagName finds CheckRet elements at any depth, in document order, so
                // records are appended in the order the response lists them. An empty list adds
                // nothing, and the method returns this collection as it was.
                foreach (XmlNode xNode in xNodelst)
                {
                    // Checked before the per-cheque arrays are built, so a pending cancel stops
                    // the loop without allocating the next record.
                    if (!backgroundWorkerForWinForm.CancellationPending)
                    {
                        // Separate write positions for expense, item and item-group lines. They
                        // restart at zero for each cheque, so slot 0 is always that cheque's first
                        // line of each kind.
                        int iExpRow = 0;
                        // Counts only ItemLineRet elements that are direct children of the cheque.
                        // Item lines nested inside a group are counted by iLineRow instead.
                        int iItemRow = 0;
                        // Indexes GroupTxnLineID and ItemGroupFullName. Its value while a nested
                        // line is read is also what that line stores as its group index.
                        int iItemGroupRow = 0;
                        // Shared write position for every GroupLine* array. For example, if a
                        // first group has two lines they fill slots 0 and 1, and the second
                        // group's first line goes into slot 2.
                        int iLineRow = 0;
                        // Worked example: a cheque has 8 direct children, two of them groups
                        // holding 5 ItemLineRet each. That makes 10 ItemLineRet in total, so the
                        // GroupLine* arrays get 10 slots. The child count alone would allow only
                        // 8, and the ninth nested line would then fall outside the array. The
                        // count also includes top-level ItemLineRet elements, so it can be larger
                        // than the number of nested lines.
                        int iGroupLineSlots = Math.Max(xNode.ChildNodes.Count, ((XmlElement)xNode).GetElementsByTagName(BriveVel.QBCheckList.ItemLineRet.ToString()).Count);
                        // Fresh record for this cheque. Any scalar field whose element is missing
                        // from the response keeps the default value of its property.
                        objCheckList = new CheckList();
                        // Every line array gets one slot per direct child of the CheckRet.
                        // Expense, item and group lines are all direct children, so each of those
                        // counters stays below this size. The GroupLine* arrays also get at least
                        // one slot per ItemLineRet anywhere in the cheque. Slots that no line
                        // fills stay null.
                        objCheckList.Cost = new decimal?[xNode.ChildNodes.Count];
                        // Desc, Quantity, UOM, Cost, ItemAmount and the other Item* arrays are all
                        // written at iItemRow. Their shared index is the position of the line
                        // among the cheque's direct ItemLineRet children.
                        objCheckList.Desc = new string[xNode.ChildNodes.Count];
                        // The Exp* arrays are all written at iExpRow. Index k in every Exp* array
                        // therefore describes the k-th ExpenseLineRet of this cheque.
                        objCheckList.ExpAmount = new decimal?[xNode.ChildNodes.Count];
                        objCheckList.ExpBillableStatus = new string[xNode.ChildNodes.Count];
                        objCheckList.ExpMemo = new string[xNode.ChildNodes.Count];
                        objCheckList.GroupLineAmount = new decimal?[iGroupLineSlots];
                        objCheckList.GroupLineBillableStatus = new string[iGroupLineSlots];
                        objCheckList.GroupLineCost = new decimal?[iGroupLineSlots];
                        objCheckList.GroupLineDesc = new string[iGroupLineSlots];
                        objCheckList.GroupLineQuantity = new decimal?[iGroupLineSlots];
                        objCheckList.GroupLineTxnLineID = new string[iGroupLineSlots];
                        // Nullable, so a slot with no nested line reads as null. A default 0 would
                        // look like a link to the first group.
                        objCheckList.GroupLineGroupIndex = new int?[iGroupLineSlots];
                        objCheckList.GroupLineUOM = new string[iGroupLineSlots];
                        // Written at iItemGroupRow, one entry per ItemGroupLineRet. This is the
                        // index that GroupLineGroupIndex values refer to.
                        objCheckList.GroupTxnLineID = new string[xNode.ChildNodes.Count];
                        objCheckList.ItemAmount = new decimal?[xNode.ChildNodes.Count];
                        objCheckList.ItemBillableStatus = new string[xNode.ChildNodes.Count];
                        objCheckList.ItemTxnLineID = new string[xNode.ChildNodes.Count];
                        objCheckList.Quantity = new decimal?[xNode.ChildNodes.Count];
                        objCheckList.ExpAccountfullName = new string[xNode.ChildNodes.Count];
                        objCheckList.ExpClassName = new string[xNode.ChildNodes.Count];
                        objCheckList.ExpCustomerFullName = new string[xNode.ChildNodes.Count];
                        objCheckList.ExpSalesTaxCodefullName = new string[xNode.ChildNodes.Count];
                        objCheckList.ExpTxnLineID = new string[xNode.ChildNodes.Count];
                        objCheckList.GroupLineClassFullName = new string[iGroupLineSlots];
                        objCheckList.GroupLineCustomerFullName = new string[iGroupLineSlots];
                        objCheckList.GroupLineItemFullName = new string[iGroupLineSlots];
                        objCheckList.GroupLineSalesTaxCodeFullName = new string[iGroupLineSlots];
                        objCheckList.ItemClassFullName = new string[xNode.ChildNodes.Count];
                        objCheckList.ItemCustomerFullName = new string[xNode.ChildNodes.Count];
                        objCheckList.ItemFullName = new string[xNode.ChildNodes.Count];
                        // Filled at iItemGroupRow from each group's ItemGroupRef, so it lines up
                        // with GroupTxnLineID rather than with ItemFullName.
                        objCheckList.ItemGroupFullName = new string[xNode.ChildNodes.Count];
                        objCheckList.ItemSalesTaxCodeFullName = new string[xNode.ChildNodes.Count];
                        // Holds the UnitOfMeasure of top-level item lines only. Nested group lines
                        // write theirs to GroupLineUOM.
                        objCheckList.UOM = new string[xNode.ChildNodes.Count];
                        // Child elements are matched by name, not by position. A repeated element
                        // simply overwrites the value taken from an earlier one.
                        foreach (XmlNode cNode in xNode.ChildNodes)
                        {
                            // Matches only a TxnID that is a direct child of the cheque. The TxnID
                            // inside a LinkedTxn is read in its own branch below and goes to
                            // LinkedTxnID.
                            if (cNode.Name.Equals(BriveVel.QBCheckList.TxnID.ToString()))
                            {
                                objCheckList.TxnID = cNode.InnerText;
                            }
                            // Keeps only the FullName child of the cheque's account reference. Any
                            // other child of AccountRef is passed over, and a reference without
                            // FullName leaves AccountFullName unset.
                            if (cNode.Name.Equals(BriveVel.QBCheckList.AccountRef.ToString()))
                            {
                                foreach (XmlNode cxNode in cNode.ChildNodes)
                                {
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                    {
                                        objCheckList.AccountFullName = cxNode.InnerText;
                                    }
                                }
                            }
                            // Same pattern as the account: the payee is recorded by its FullName
                            // text only.
                            if (cNode.Name.Equals(BriveVel.QBCheckList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode cxNode in cNode.ChildNodes)
                                {
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                    {
                                        objCheckList.PayeeEntityFullName = cxNode.InnerText;
                                    }
                                }
                            }
                            // Kept as text, so leading zeros and letters in the reference number
                            // survive unchanged.
                            if (cNode.Name.Equals(BriveVel.QBCheckList.RefNumber.ToString()))
                            {
                                objCheckList.RefNumber = cNode.InnerText;
                            }
                            // Blank or unparseable dates are kept as the raw text instead of
                            // failing the record.
                            if (cNode.Name.Equals(BriveVel.QBCheckList.TxnDate.ToString()))
                            {
                                //It will throw exception if it is blank
                                DateTime dt = new DateTime();
                                // Parsing and formatting share one try block, so a failure in
                                // either step falls to the same raw-text fallback.
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture, and a
                                    // blank value throws into the catch below.
                                    dt = Convert.ToDateTime(cNode.InnerText);
                                    // The exact English name "United States" gets month-first
                                    // output. Every other region gets day-first, so 3 April prints
                                    // as 04/03/yyyy in the first case and 03/04/yyyy in the
                                    // second.
                                    if (CountryName == "United States")
                                    {
                                        // In a .NET custom format string "/" is the date separator
                                        // placeholder, so the separator printed comes from the
                                        // current culture and may not be a slash.
                                        objCheckList.TxnDate = dt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // The same separator rule applies here; only the order of
                                        // day and month differs from the branch above.
                                        objCheckList.TxnDate = dt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // The bare catch takes any exception thrown while parsing or
                                    // formatting, so the record keeps the date text exactly as
                                    // received, in whatever order the source used.
                                    objCheckList.TxnDate = cNode.InnerText;
                                }
                            }
                            // Sees only the cheque's direct Amount child. Amounts inside
                            // ExpenseLineRet and ItemLineRet are read by their own loops into
                            // ExpAmount and ItemAmount, because each loop looks at one level of
                            // the tree.
                            if (cNode.Name.Equals(BriveVel.QBCheckList.Amount.ToString()))
                            {
                                // Convert.ToDecimal is not guarded here or for the other amounts.
                                // Malformed text throws out of the whole method, and no partial
                                // collection is returned.
                                objCheckList.Amount = Convert.ToDecimal(cNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // The currency is recorded by its FullName only. If CurrencyRef is
                            // absent, CurrencyFullName is left unset.
                            if (cNode.Name.Equals(BriveVel.QBCheckList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode cxNode in cNode.ChildNodes)
                                {
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                    {
                                        objCheckList.CurrencyFullName = cxNode.InnerText;
                                    }
                                }
                            }
                            // InvariantCulture makes "." the decimal point whatever the machine's
                            // locale, so "1.25" reads as 1.25 even where a comma is the local
                            // decimal mark.
                            if (cNode.Name.Equals(BriveVel.QBCheckList.ExchangeRate.ToString()))
                            {
                                objCheckList.ExchangeRate = Convert.ToDecimal(cNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Stored as given. Nothing here checks it against Amount multiplied by
                            // ExchangeRate.
                            if (cNode.Name.Equals(BriveVel.QBCheckList.AmountInHomeCurrency.ToString()))
                            {
                                objCheckList.AmountInHomeCurrency = Convert.ToDecimal(cNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Cheque-level memo. A Memo inside an expense line is matched in the
                            // expense loop and goes to ExpMemo instead.
                            if (cNode.Name.Equals(BriveVel.QBCheckList.Memo.ToString()))
                            {
                                objCheckList.Memo = cNode.InnerText;
                            }
                            // Only Addr1 to Addr5 are read. Other children of Address are skipped,
                            // and a missing line leaves that address property unset.
                            if (cNode.Name.Equals(BriveVel.QBCheckList.Address.ToString()))
                            {
                                foreach (XmlNode cxNode in cNode.ChildNodes)
                                {
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.Addr1.ToString()))
                                    {
                                        objCheckList.Address1 = cxNode.InnerText;
                                    }
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.Addr2.ToString()))
                                    {
                                        objCheckList.Address2 = cxNode.InnerText;
                                    }
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.Addr3.ToString()))
                                    {
                                        objCheckList.Address3 = cxNode.InnerText;
                                    }
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.Addr4.ToString()))
                                    {
                                        objCheckList.Address4 = cxNode.InnerText;
                                    }
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.Addr5.ToString()))
                                    {
                                        objCheckList.Address5 = cxNode.InnerText;
                                    }

                                }

                            }
                            // Kept as the element's text, with no conversion to a boolean.
                            if (cNode.Name.Equals(BriveVel.QBCheckList.IsToBePrinted.ToString()))
                            {
                                objCheckList.IsToBePrinted = cNode.InnerText;
                            }
                            // Also kept as raw text, so callers compare the string rather than a
                            // parsed flag.
                            if (cNode.Name.Equals(BriveVel.QBCheckList.IsTaxIncluded.ToString()))
                            {
                                objCheckList.IsTaxIncluded = cNode.InnerText;
                            }
                            // With several LinkedTxn elements only the last TxnID and RefNumber
                            // remain, because each one overwrites the fields.
                            if (cNode.Name.Equals(BriveVel.QBCheckList.LinkedTxn.ToString()))
                            {
                                // Only TxnID and RefNumber are read from each link. Any other
                                // LinkedTxn child is ignored.
                                foreach (XmlNode xNodeLink in cNode.ChildNodes)
                                {
                                    if (xNodeLink.Name.Equals(BriveVel.QBCheckList.TxnID.ToString()))
                                    {
                                        objCheckList.LinkedTxnID = xNodeLink.InnerText;
                                    }
                                    if (xNodeLink.Name.Equals(BriveVel.QBCheckList.RefNumber.ToString()))
                                    {
                                        objCheckList.LinkedRefNumber = xNodeLink.InnerText;
                                    }
                                }

                            }
                            //------- Expense lines
                            if (cNode.Name.Equals(BriveVel.QBBillList.ExpenseLineRet.ToString()))
                            {
                                // Each child of the expense line is matched by name, so the order
                                // of elements inside the line does not matter. A missing element
                                // leaves its slot at iExpRow null.
                                foreach (XmlNode cxNode in cNode.ChildNodes)
                                {
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters are cut to their
                                        // first 36 and then trimmed. A 40-character ID keeps
                                        // characters 0–35, and any trailing spaces inside those
                                        // are dropped. Shorter IDs are stored untrimmed.
                                        if (cxNode.InnerText.Length > 36)
                                        {
                                            objCheckList.ExpTxnLineID[iExpRow] = cxNode.InnerText.Remove(36, (cxNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            objCheckList.ExpTxnLineID[iExpRow] = cxNode.InnerText;
                                        }
                                    }
                                    // The line's own account goes to ExpAccountfullName[iExpRow],
                                    // separate from the cheque's AccountFullName read above.
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode cyNode in cxNode.ChildNodes)
                                        {
                                            if (cyNode.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                            {
                                                objCheckList.ExpAccountfullName[iExpRow] = cyNode.InnerText;
                                            }
                                        }
                                    }

                                    // Parsed like the cheque total, with invariant culture and no
                                    // guard. The value lands in ExpAmount at this line's index.
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.Amount.ToString()))
                                    {
                                        objCheckList.ExpAmount[iExpRow] = Convert.ToDecimal(cxNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    // Written at the same iExpRow as the other fields of this
                                    // line, so memo and amount of one line share an index.
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.Memo.ToString()))
                                    {
                                        objCheckList.ExpMemo[iExpRow] = cxNode.InnerText;
                                    }
                                    // The customer on an expense line is kept by FullName only, in
                                    // ExpCustomerFullName at this line's index.
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode cyNode in cxNode.ChildNodes)
                                        {
                                            if (cyNode.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                            {
                                                objCheckList.ExpCustomerFullName[iExpRow] = cyNode.InnerText;
                                            }
                                        }
                                    }
                                    // Class name for this expense line, taken from the FullName
                                    // child of ClassRef.
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode cyNode in cxNode.ChildNodes)
                                        {
                                            if (cyNode.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                            {
                                                objCheckList.ExpClassName[iExpRow] = cyNode.InnerText;
                                            }
                                        }
                                    }
                                    // Sales tax code for this expense line, again by FullName
                                    // only.
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode cyNode in cxNode.ChildNodes)
                                        {
                                            if (cyNode.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                            {
                                                objCheckList.ExpSalesTaxCodefullName[iExpRow] = cyNode.InnerText;
                                            }
                                        }
                                    }
                                    // Billable status is stored as the element's text, without
                                    // mapping it to any fixed set of values.
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.BillableStatus.ToString()))
                                    {
                                        objCheckList.ExpBillableStatus[iExpRow] = cxNode.InnerText;
                                    }
                                }
                                // The counter advances even for a line with no recognised
                                // children, which keeps the arrays aligned with the source line
                                // order.
                                iExpRow++;
                            }
                            //-----End of expense lines

                            //------- Item lines
                            if (cNode.Name.Equals(BriveVel.QBCheckList.ItemLineRet.ToString()))
                            {
                                // Only ItemLineRet elements directly under the cheque reach this
                                // loop. Those inside an ItemGroupLineRet are read by the group
                                // branch into the GroupLine* arrays.
                                foreach (XmlNode cxNode in cNode.ChildNodes)
                                {
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.TxnLineID.ToString()))
                                    {
                                        // Same 36-character cut as the expense line IDs: a
                                        // 50-character ID keeps characters 0 to 35, then drops
                                        // trailing spaces from that part.
                                        if (cxNode.InnerText.Length > 36)
                                        {
                                            objCheckList.ItemTxnLineID[iItemRow] = cxNode.InnerText.Remove(36, (cxNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            objCheckList.ItemTxnLineID[iItemRow] = cxNode.InnerText;
                                        }
                                    }

                                    // The item on this line is recorded by the FullName child of
                                    // ItemRef, at iItemRow.
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode cyNode in cxNode.ChildNodes)
                                        {
                                            if (cyNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                objCheckList.ItemFullName[iItemRow] = cyNode.InnerText;
                                            }
                                        }
                                    }
                                    // Description of a top-level item line. A nested group line's
                                    // description goes to GroupLineDesc.
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.Desc.ToString()))
                                    {
                                        objCheckList.Desc[iItemRow] = cxNode.InnerText;
                                    }
                                    // Quantity is parsed with invariant culture, so "2.5" gives
                                    // 2.5. Malformed text throws, as it does for the amounts.
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.Quantity.ToString()))
                                    {
                                        objCheckList.Quantity[iItemRow] = Convert.ToDecimal(cxNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.UnitOfMeasure.ToString()))
                                    {
                                        objCheckList.UOM[iItemRow] = cxNode.InnerText;
                                    }
                                    // Unit cost of the line, parsed the same way and stored at
                                    // this line's index in Cost.
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.Cost.ToString()))
                                    {
                                        objCheckList.Cost[iItemRow] = Convert.ToDecimal(cxNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    // The line amount lands in ItemAmount, kept apart from the
                                    // cheque total and from ExpAmount.
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.Amount.ToString()))
                                    {
                                        objCheckList.ItemAmount[iItemRow] = Convert.ToDecimal(cxNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    // Customer, class and tax code of an item line are each taken
                                    // from the FullName child of their reference, following the
                                    // expense-line pattern.
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode cyNode in cxNode.ChildNodes)
                                        {
                                            if (cyNode.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                            {
                                                objCheckList.ItemCustomerFullName[iItemRow] = cyNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode cyNode in cxNode.ChildNodes)
                                        {
                                            if (cyNode.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                            {
                                                objCheckList.ItemClassFullName[iItemRow] = cyNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode cyNode in cxNode.ChildNodes)
                                        {
                                            if (cyNode.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                            {
                                                objCheckList.ItemSalesTaxCodeFullName[iItemRow] = cyNode.InnerText;
                                            }
                                        }
                                    }
                                    // Billable status of the item line, kept as raw text at
                                    // iItemRow.
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.BillableStatus.ToString()))
                                    {
                                        objCheckList.ItemBillableStatus[iItemRow] = cxNode.InnerText;
                                    }
                                }
                                // Advanced once per ItemLineRet, so Desc, Quantity, UOM, Cost and
                                // the other item arrays share the same index for one line.
                                iItemRow++;
                            }
                            //------- End of item lines

                            //------- ItemGroup
                            if (cNode.Name.Equals(BriveVel.QBCheckList.ItemGroupLineRet.ToString()))
                            {
                                // Nested line positions continue across every ItemGroupLineRet
                                // element of this cheque.
                                foreach (XmlNode cxNode in cNode.ChildNodes)
                                {
                                    // The group's own line ID, stored at iItemGroupRow with the
                                    // same 36-character cut as the other line IDs.
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.TxnLineID.ToString()))
                                    {
                                        if (cxNode.InnerText.Length > 36)
                                        {
                                            objCheckList.GroupTxnLineID[iItemGroupRow] = cxNode.InnerText.Remove(36, (cxNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            objCheckList.GroupTxnLineID[iItemGroupRow] = cxNode.InnerText;
                                        }
                                    }
                                    // The group is recorded by the FullName child of ItemGroupRef,
                                    // at the same index as its line ID.
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode cyNode in cxNode.ChildNodes)
                                        {
                                            if (cyNode.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                            {
                                                objCheckList.ItemGroupFullName[iItemGroupRow] = cyNode.InnerText;
                                            }
                                        }
                                    }
                                    // Only ItemLineRet children of the group are treated as nested
                                    // lines. Other group children besides the ID and ItemGroupRef
                                    // are ignored.
                                    if (cxNode.Name.Equals(BriveVel.QBCheckList.ItemLineRet.ToString()))
                                    {
                                        // Each nested ItemLineRet fills one GroupLine* slot at
                                        // iLineRow, reading the same child names as a top-level
                                        // item line.
                                        foreach (XmlNode cyNode in cxNode.ChildNodes)
                                        {
                                            if (cyNode.Name.Equals(BriveVel.QBCheckList.TxnLineID.ToString()))
                                            {
                                                // Uses the same 36-character cut and trim as the
                                                // top-level line IDs.
                                                if (cyNode.InnerText.Length > 36)
                                                {
                                                    objCheckList.GroupLineTxnLineID[iLineRow] = cyNode.InnerText.Remove(36, (cyNode.InnerText.Length - 36)).Trim();
                                                }
                                                else
                                                {
                                                    objCheckList.GroupLineTxnLineID[iLineRow] = cyNode.InnerText;
                                                }
                                            }
                                            // The item of a nested line is taken from the FullName
                                            // child of its ItemRef.
                                            if (cyNode.Name.Equals(BriveVel.QBCheckList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode czNode in cyNode.ChildNodes)
                                                {
                                                    if (czNode.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                                    {
                                                        objCheckList.GroupLineItemFullName[iLineRow] = czNode.InnerText;
                                                    }
                                                }
                                            }
                                            // The description of a nested line goes to
                                            // GroupLineDesc, not to Desc, so top-level and nested
                                            // lines never share a slot.
                                            if (cyNode.Name.Equals(BriveVel.QBCheckList.Desc.ToString()))
                                            {
                                                objCheckList.GroupLineDesc[iLineRow] = cyNode.InnerText;
                                            }
                                            if (cyNode.Name.Equals(BriveVel.QBCheckList.Quantity.ToString()))
                                            {
                                                // Nested quantity, cost and amount use the same
                                                // invariant parsing as the top-level lines, and
                                                // malformed text also throws out of the method.
                                                objCheckList.GroupLineQuantity[iLineRow] = Convert.ToDecimal(cyNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (cyNode.Name.Equals(BriveVel.QBCheckList.UnitOfMeasure.ToString()))
                                            {
                                                objCheckList.GroupLineUOM[iLineRow] = cyNode.InnerText;
                                            }
                                            if (cyNode.Name.Equals(BriveVel.QBCheckList.Cost.ToString()))
                                            {
                                                objCheckList.GroupLineCost[iLineRow] = Convert.ToDecimal(cyNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (cyNode.Name.Equals(BriveVel.QBCheckList.Amount.ToString()))
                                            {
                                                objCheckList.GroupLineAmount[iLineRow] = Convert.ToDecimal(cyNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            // Customer, class and tax code of a nested line follow
                                            // the same FullName pattern and are written at
                                            // iLineRow.
                                            if (cyNode.Name.Equals(BriveVel.QBCheckList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode czNode in cyNode.ChildNodes)
                                                {
                                                    if (czNode.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                                    {
                                                        objCheckList.GroupLineCustomerFullName[iLineRow] = czNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (cyNode.Name.Equals(BriveVel.QBCheckList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode czNode in cyNode.ChildNodes)
                                                {
                                                    if (czNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                    {
                                                        objCheckList.GroupLineClassFullName[iLineRow] = czNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (cyNode.Name.Equals(BriveVel.QBCheckList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode czNode in cyNode.ChildNodes)
                                                {
                                                    if (czNode.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                                    {
                                                        objCheckList.GroupLineSalesTaxCodeFullName[iLineRow] = czNode.InnerText;
                                                    }
                                                }
                                            }
                                            // Billable status of the nested line, stored as text.
                                            if (cyNode.Name.Equals(BriveVel.QBCheckList.BillableStatus.ToString()))
                                            {
                                                objCheckList.GroupLineBillableStatus[iLineRow] = cyNode.InnerText;
                                            }
                                        }
                                        // Links the nested line to its group. With two groups, the
                                        // lines of the first store 0 and the lines of the second
                                        // store 1, matching indexes into GroupTxnLineID and
                                        // ItemGroupFullName. iItemGroupRow advances only after a
                                        // whole group is read, so every line in one group gets the
                                        // same value.
                                        objCheckList.GroupLineGroupIndex[iLineRow] = iItemGroupRow;
                                        // Advanced once per nested line, so the GroupLine* arrays
                                        // stay index-aligned within this group.
                                        iLineRow++;
                                    }
                                }
                                // Advanced once per ItemGroupLineRet, after all its nested lines
                                // are read, so a group with no nested lines still takes a slot in
                                // GroupTxnLineID.
                                iItemGroupRow++;
                            }
                            //------- End of ItemGroup
                        }

                        // The record is added only after all its children are read, so a cancelled
                        // load never leaves a half-built cheque in the collection.
                        Add(objCheckList);
                    }
                    else
                    {
                        // Cancellation returns null, not the records gathered so far. Callers must
                        // treat null as a cancelled load, even though earlier cheques were already
                        // added to this collection.
                        return null;
                    }
                }
                // Clears the parsed document once every CheckRet has been read. The raw text stays
                // in XmlFileData.
                qbXmlDoc.RemoveAll();
            }
            // Returns this collection, which is empty when the query produced no response text.
            return this;
        }
    }
}
