/*
 * Runs a credit card charge query against the named company file, filtered by a reference number
 * range and an entity, and turns each CreditCardChargeRet element of the XML response into a
 * CreditCardChargeList appended to this collection. Header fields become single properties.
 * Expense lines, item lines and item group lines are spread over parallel arrays, one index per
 * line of each kind. Item lines nested in groups get their own GroupLine arrays, each tagged with
 * its group's index. Before each charge the main form's background worker is checked, and the
 * method returns null once cancellation is pending.
 */
using  BriveVel ;
using  System ;
using  System.Collections.Generic ;
using  System.ComponentModel ;
using  EDI.Constant ;
using  System.Collections.ObjectModel ;
using  System.Windows.Forms ;
using  System.Xml ;
using  System.Globalization ;
namespace  Streams {
    /// <summary>
    /// Collection Class For CreditCardCharges
    /// </summary>
    public partial class QBCreditCardChargeListCollection : Collection<CreditCardChargeList>
    {
        #region XML File Data

        /// <summary>
        /// Response Xml data of the last query
        /// </summary>
        /// 

        #endregion

        #region Public Methods

        /// <summary>
        /// To Populate CreditCardChargeList
        /// </summary>
        /// <param name="QBFileName">QBFileName</param>
        /// <param name="FromRefnum">FromRefnum</param>
        /// <param name="ToRefnum">ToRefnum</param>
        /// <param name="entityFilter">EntityFilterValue</param>
        /// <returns></returns>
        public Collection<CreditCardChargeList> PopulateCreditCardChargeList(string QBFileName, string FromRefnum, string ToRefnum, string entityFilter)
        {
            string ResponseXML = string.Empty;
            // The XML string returned here is the only input the parsing below reads. An empty
            // string means there is nothing to parse, and the method then returns this collection
            // with no charges added.
            ResponseXML = QBCommonUtilities.GetListFromQuickBook("CreditCardChargeQueryRq", QBFileName, FromRefnum, ToRefnum, entityFilter);
            // Declared once but given a fresh object for every charge, so no line data carries
            // over from one charge to the next.
            CreditCardChargeList creditCardChargeList;
            // The import form must be open under this name. Application.OpenForms returns null for
            // a name it cannot find, and the next line would then throw a NullReferenceException.
            var MainFrame = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker is used only to poll CancellationPending. Nothing here reports progress
            // through it.
            var worker = MainFrame.backgroundWorkerQBItemLoader;
            XmlDocument outputXMLDoc = new XmlDocument();
            string DateFormat = string.Empty;
            // Read once per call, before any charge is parsed, so every TxnDate in this load uses
            // the same layout even if the region changes while the load runs.
            DateFormat = RegionInfo.CurrentRegion.EnglishName.ToString();
            if (ResponseXML != string.Empty)
            {

                // LoadXml throws an XmlException on malformed text, and nothing here catches it,
                // so a broken response ends the call before any charge is added.
                outputXMLDoc.LoadXml(ResponseXML);
                // Keeps the raw response text on the collection. The document is cleared at the
                // end of the method, but this string stays available after that.
                XmlFileData = ResponseXML;
                // GetElementsByTagName searches the whole document at any depth and returns
                // matches in document order, so charges are added in the order the response lists
                // them.
                XmlNodeList CreditCardChargeRetNodeList = outputXMLDoc.GetElementsByTagName(QBCreditCardChargeList.CreditCardChargeRet.ToString());
                foreach (XmlNode CreditCardChargeRetNode in CreditCardChargeRetNodeList)
                {
                    // Cancellation is checked once per charge, before that charge is parsed.
                    // Charges added on earlier passes stay in this collection, but the caller gets
                    // null instead of the collection.
                    if (!worker.CancellationPending)
                    {
                        // These four counters restart at zero for every charge, so the line arrays
                        // of each CreditCardChargeList are indexed from 0.
                        int expLineCounter = 0;
                        int itemLineCounter = 0;
                        int itemGroupLineCounter = 0;
                        int grouplineCounter = 0;
                        // SelectNodes takes a path relative to this charge, so it counts only
                        // ItemLineRet elements directly under this charge's ItemGroupLineRet
                        // children. For example, a charge with 6 children, one of them a group
                        // holding 8 item lines, gives Max(6, 8) = 8 slots. Direct children alone
                        // would give 6, and the seventh nested line would overflow.
                        int groupLineSize = Math.Max(CreditCardChargeRetNode.ChildNodes.Count, CreditCardChargeRetNode.SelectNodes(QBCreditCardChargeList.ItemGroupLineRet.ToString() + "/" + QBCreditCardChargeList.ItemLineRet.ToString()).Count);
                        creditCardChargeList = new CreditCardChargeList();
                        // Every line array is sized to the number of direct children of this
                        // CreditCardChargeRet. Each ExpenseLineRet, ItemLineRet and
                        // ItemGroupLineRet is one of those children, so each per-kind counter
                        // stays below that size. For example, a charge with 9 children, 2 of them
                        // expense lines, uses ExpTxnLineID[0] and [1] and leaves [2] to [8] null.
                        // Consumers should stop at the first null slot or count the lines
                        // themselves, not read the array length. The GroupLine arrays get
                        // groupLineSize slots, enough for every item line nested in the charge's
                        // groups.
                        creditCardChargeList.Cost = new decimal?[CreditCardChargeRetNode.ChildNodes.Count];
                        creditCardChargeList.Desc = new string[CreditCardChargeRetNode.ChildNodes.Count];
                        creditCardChargeList.ExpAmount = new decimal?[CreditCardChargeRetNode.ChildNodes.Count];
                        creditCardChargeList.ExpBillableStatus = new string[CreditCardChargeRetNode.ChildNodes.Count];
                        creditCardChargeList.ExpMemo = new string[CreditCardChargeRetNode.ChildNodes.Count];
                        creditCardChargeList.GroupLineAmount = new decimal?[groupLineSize];
                        creditCardChargeList.GroupLineBillableStatus = new string[groupLineSize];
                        creditCardChargeList.GroupLineCost = new decimal?[groupLineSize];
                        creditCardChargeList.GroupLineDesc = new string[groupLineSize];
                        creditCardChargeList.GroupLineQuantity = new decimal?[groupLineSize];
                        creditCardChargeList.GroupLineTxnLineID = new string[groupLineSize];
                        creditCardChargeList.GroupLineGroupIndex = new int?[groupLineSize];
                        creditCardChargeList.GroupLineUOM = new string[groupLineSize];
                        // GroupTxnLineID and ItemGroupFullName are indexed by group, not by nested
                        // line, so one slot per ItemGroupLineRet is enough. The child count is an
                        // upper bound for that.
                        creditCardChargeList.GroupTxnLineID = new string[CreditCardChargeRetNode.ChildNodes.Count];
                        creditCardChargeList.ItemAmount = new decimal?[CreditCardChargeRetNode.ChildNodes.Count];
                        creditCardChargeList.ItemBillableStatus = new string[CreditCardChargeRetNode.ChildNodes.Count];
                        creditCardChargeList.ItemTxnLineID = new string[CreditCardChargeRetNode.ChildNodes.Count];
                        creditCardChargeList.Quantity = new decimal?[CreditCardChargeRetNode.ChildNodes.Count];
                        creditCardChargeList.ExpAccountfullName = new string[CreditCardChargeRetNode.ChildNodes.Count];
                        creditCardChargeList.ExpClassName = new string[CreditCardChargeRetNode.ChildNodes.Count];
                        creditCardChargeList.ExpCustomerFullName = new string[CreditCardChargeRetNode.ChildNodes.Count];
                        creditCardChargeList.ExpSalesTaxCodefullName = new string[CreditCardChargeRetNode.ChildNodes.Count];
                        creditCardChargeList.ExpTxnLineID = new string[CreditCardChargeRetNode.ChildNodes.Count];
                        creditCardChargeList.GroupLineClassFullName = new string[groupLineSize];
                        creditCardChargeList.GroupLineCustomerFullName = new string[groupLineSize];
                        creditCardChargeList.GroupLineItemFullName = new string[groupLineSize];
                        creditCardChargeList.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        creditCardChargeList.ItemClassFullName = new string[CreditCardChargeRetNode.ChildNodes.Count];
                        creditCardChargeList.ItemCustomerFullName = new string[CreditCardChargeRetNode.ChildNodes.Count];
                        creditCardChargeList.ItemFullName = new string[CreditCardChargeRetNode.ChildNodes.Count];
                        creditCardChargeList.ItemGroupFullName = new string[CreditCardChargeRetNode.ChildNodes.Count];
                        creditCardChargeList.ItemSalesTaxCodeFullName = new string[CreditCardChargeRetNode.ChildNodes.Count];
                        creditCardChargeList.UOM = new string[CreditCardChargeRetNode.ChildNodes.Count];

                        // Each child is tested against every known element name in turn with
                        // separate if statements, not else-if. A child that matches no name is
                        // skipped without error. If a header element appears twice, the later
                        // value overwrites the earlier one.
                        foreach (XmlNode CreditCardChargeRetNodechild in CreditCardChargeRetNode.ChildNodes)
                        {
                            if (CreditCardChargeRetNodechild.Name.Equals(QBCreditCardChargeList.TxnID.ToString()))
                            {
                                creditCardChargeList.TxnID = CreditCardChargeRetNodechild.InnerText;
                            }
                            // Only the FullName child of the reference is kept. Any other children
                            // of AccountRef are read past and ignored.
                            if (CreditCardChargeRetNodechild.Name.Equals(QBCreditCardChargeList.AccountRef.ToString()))
                            {
                                foreach (XmlNode CreditAccountNodechild in CreditCardChargeRetNodechild.ChildNodes)
                                {
                                    if (CreditAccountNodechild.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        creditCardChargeList.AccountFullName = CreditAccountNodechild.InnerText;
                                    }
                                }
                            }
                            // The payee is taken the same way as the account, from the FullName
                            // child only. A charge without PayeeEntityRef leaves
                            // PayeeEntityFullName at its default.
                            if (CreditCardChargeRetNodechild.Name.Equals(QBCreditCardChargeList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode CreditCardChargeRetNodechildEntity in CreditCardChargeRetNodechild.ChildNodes)
                                {
                                    if (CreditCardChargeRetNodechildEntity.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        creditCardChargeList.PayeeEntityFullName = CreditCardChargeRetNodechildEntity.InnerText;
                                    }
                                }
                            }
                            if (CreditCardChargeRetNodechild.Name.Equals(QBCreditCardChargeList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. A value
                                    // it cannot read throws, and the catch below handles that
                                    // case.
                                    DateTime transdate = Convert.ToDateTime(CreditCardChargeRetNodechild.InnerText);
                                    // The region's English name picks the layout: "United
                                    // States" gives month first, any other region gives day first.
                                    // A TxnDate of 2014-03-05 becomes "03/05/2014" in the United
                                    // States and "05/03/2014" elsewhere. The check compares the
                                    // name text exactly, so a region reported under any other name
                                    // falls to the day-first layout.
                                    if (DateFormat == "United States")
                                        creditCardChargeList.TxnDate = transdate.ToString("MM/dd/yyyy");
                                    else
                                        creditCardChargeList.TxnDate = transdate.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    // When the text does not parse as a date, it is stored
                                    // unchanged. TxnDate may therefore hold either the reformatted
                                    // date or the raw response text.
                                    creditCardChargeList.TxnDate = CreditCardChargeRetNodechild.InnerText;
                                }
                            }

                            if (CreditCardChargeRetNodechild.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                            {
                                // Convert.ToDecimal parses with the invariant culture and throws on
                                // text it cannot read. Unlike the date, no fallback exists here,
                                // so a bad amount stops the whole load.
                                creditCardChargeList.Amount = Convert.ToDecimal(CreditCardChargeRetNodechild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // Currency is kept by its FullName only, following the same pattern as
                            // the other reference elements.
                            if (CreditCardChargeRetNodechild.Name.Equals(QBCreditCardChargeList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CreditCardChargeRetNodechildEntity in CreditCardChargeRetNodechild.ChildNodes)
                                {
                                    if (CreditCardChargeRetNodechildEntity.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        creditCardChargeList.CurrencyFullName = CreditCardChargeRetNodechildEntity.InnerText;
                                    }                                   
                                }
                            }
                            if (CreditCardChargeRetNodechild.Name.Equals(QBCreditCardChargeList.ExchangeRate.ToString()))
                            {
                                // Same invariant-culture decimal parse as Amount, with no fallback
                                // if it fails.
                                creditCardChargeList.ExchangeRate = Convert.ToDecimal(CreditCardChargeRetNodechild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            if (CreditCardChargeRetNodechild.Name.Equals(QBCreditCardChargeList.AmountInHomeCurrency.ToString()))
                            {
                                // Same invariant-culture decimal parse as Amount, with no fallback
                                // if it fails.
                                creditCardChargeList.AmountInHomeCurrency = Convert.ToDecimal(CreditCardChargeRetNodechild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // The reference number is stored as text. It is not parsed or trimmed,
                            // so leading zeros and any other characters are kept as sent.
                            if (CreditCardChargeRetNodechild.Name.Equals(QBCreditCardChargeList.RefNumber.ToString()))
                            {
                                creditCardChargeList.RefNumber = CreditCardChargeRetNodechild.InnerText;
                            }
                            if (CreditCardChargeRetNodechild.Name.Equals(QBCreditCardChargeList.Memo.ToString()))
                            {
                                creditCardChargeList.Memo = CreditCardChargeRetNodechild.InnerText;
                            }
                            // Kept as the raw element text, not converted to a bool, so consumers
                            // see whatever string the response contains.
                            if (CreditCardChargeRetNodechild.Name.Equals(QBCreditCardChargeList.IsTaxIncluded.ToString()))
                            {
                                creditCardChargeList.IsTaxIncluded = CreditCardChargeRetNodechild.InnerText;
                            }
                            // This is the header-level sales tax code. Line-level codes are
                            // matched inside the line blocks below and go to their own arrays.
                            if (CreditCardChargeRetNodechild.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode CreditCardChargeRetNodechildEntity in CreditCardChargeRetNodechild.ChildNodes)
                                {
                                    if (CreditCardChargeRetNodechildEntity.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        creditCardChargeList.SalesTaxCodeFullName = CreditCardChargeRetNodechildEntity.InnerText;
                                    }
                                }
                            }
                            // Each ExpenseLineRet fills index expLineCounter in every Exp array.
                            // Fields the line does not contain leave that slot null in the
                            // matching array, so the arrays stay aligned by line.
                            if (CreditCardChargeRetNodechild.Name.Equals(QBCreditCardChargeList.ExpenseLineRet.ToString()))
                            {
                                foreach (XmlNode InvoiceLineRetNodechild in CreditCardChargeRetNodechild.ChildNodes)
                                {
                                    if (InvoiceLineRetNodechild.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                         // Keeps only the first 36 characters and then trims them.
                                         // For example, a 40-character ID becomes its first 36
                                         // characters. IDs of 36 characters or fewer are stored
                                         // exactly as sent, untrimmed.
                                         if (InvoiceLineRetNodechild.InnerText.Length > 36)
                                             creditCardChargeList.ExpTxnLineID[expLineCounter] = InvoiceLineRetNodechild.InnerText.Remove(36, InvoiceLineRetNodechild.InnerText.Length - 36).Trim();
                                         else
                                        creditCardChargeList.ExpTxnLineID[expLineCounter] = InvoiceLineRetNodechild.InnerText;
                                    }                                  
                                    // The account's FullName is matched against the element name
                                    // taken from QBCheckList, not from QBCreditCardChargeList.
                                    if (InvoiceLineRetNodechild.Name.Equals(QBCreditCardChargeList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode InvoiceRetNodechildEntity2 in InvoiceLineRetNodechild.ChildNodes)
                                        {
                                            if (InvoiceRetNodechildEntity2.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ExpAccountfullName[expLineCounter] = InvoiceRetNodechildEntity2.InnerText;
                                            }
                                        }
                                    }
                                    if (InvoiceLineRetNodechild.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                    {
                                        // This uses the same invariant-culture parse as the header
                                        // Amount. Text that cannot be read as a decimal throws
                                        // here and ends the load, because there is no catch.
                                        creditCardChargeList.ExpAmount[expLineCounter] = Convert.ToDecimal(InvoiceLineRetNodechild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (InvoiceLineRetNodechild.Name.Equals(QBCreditCardChargeList.Memo.ToString()))
                                    {
                                        creditCardChargeList.ExpMemo[expLineCounter] = InvoiceLineRetNodechild.InnerText;
                                    }
                                    // The customer, class and sales tax code references each keep
                                    // only their FullName child, stored at this expense line's
                                    // index.
                                    if (InvoiceLineRetNodechild.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode InvoiceRetNodechildEntity2 in InvoiceLineRetNodechild.ChildNodes)
                                        {
                                            if (InvoiceRetNodechildEntity2.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ExpCustomerFullName[expLineCounter] = InvoiceRetNodechildEntity2.InnerText;
                                            }
                                        }
                                    }             
                                    if (InvoiceLineRetNodechild.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode InvoiceRetNodechildEntity in InvoiceLineRetNodechild.ChildNodes)
                                        {
                                            if (InvoiceRetNodechildEntity.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ExpClassName[expLineCounter] = InvoiceRetNodechildEntity.InnerText;
                                            }
                                        }
                                    }                                   
                                    if (InvoiceLineRetNodechild.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode InvoiceRetNodechildEntity1 in InvoiceLineRetNodechild.ChildNodes)
                                        {
                                            if (InvoiceRetNodechildEntity1.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ExpSalesTaxCodefullName[expLineCounter] = InvoiceRetNodechildEntity1.InnerText;
                                            }
                                        }
                                    }                                    
                                    //ExpBillableStatus
                                    if (InvoiceLineRetNodechild.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                    {
                                        // The billable status is stored as raw text for each
                                        // expense line.
                                        creditCardChargeList.ExpBillableStatus[expLineCounter] = InvoiceLineRetNodechild.InnerText;
                                    }
                                }
                                // The counter advances once per ExpenseLineRet, even when none of
                                // its children matched. The next expense line therefore always
                                // gets the next index, and a line with no recognized fields leaves
                                // a null slot.
                                expLineCounter++;
                            }

                            // These are item lines that sit directly under the charge. Desc,
                            // Quantity, UOM and Cost have no Item prefix but belong to these
                            // top-level lines only. Lines nested in groups use the GroupLine
                            // arrays instead.
                            if (CreditCardChargeRetNodechild.Name.Equals(QBCreditCardChargeList.ItemLineRet.ToString()))
                            {
                                foreach (XmlNode InvoiceLineRetNodechild in CreditCardChargeRetNodechild.ChildNodes)
                                {
                                    if (InvoiceLineRetNodechild.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                         // Line IDs longer than 36 characters are cut and trimmed,
                                         // as for expense lines.
                                         if (InvoiceLineRetNodechild.InnerText.Length > 36)
                                             creditCardChargeList.ItemTxnLineID[itemLineCounter] = InvoiceLineRetNodechild.InnerText.Remove(36, InvoiceLineRetNodechild.InnerText.Length - 36).Trim();
                                         else

                                        creditCardChargeList.ItemTxnLineID[itemLineCounter] = InvoiceLineRetNodechild.InnerText;
                                    }                                   
                                    if (InvoiceLineRetNodechild.Name.Equals(QBCreditCardChargeList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode InvoiceRetNodechildEntity2 in InvoiceLineRetNodechild.ChildNodes)
                                        {
                                            if (InvoiceRetNodechildEntity2.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ItemFullName[itemLineCounter] = InvoiceRetNodechildEntity2.InnerText;
                                            }
                                        }
                                    }                                   
                                    if (InvoiceLineRetNodechild.Name.Equals(QBCreditCardChargeList.Desc.ToString()))
                                    {
                                        creditCardChargeList.Desc[itemLineCounter] = InvoiceLineRetNodechild.InnerText;
                                    }                                   
                                    if (InvoiceLineRetNodechild.Name.Equals(QBCreditCardChargeList.Quantity.ToString()))
                                    {
                                        // Quantity, Cost and the line Amount use the
                                        // invariant-culture decimal parse. A value that cannot be
                                        // read throws and stops the whole load.
                                        creditCardChargeList.Quantity[itemLineCounter] = Convert.ToDecimal(InvoiceLineRetNodechild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }                                   
                                    if (InvoiceLineRetNodechild.Name.Equals(QBCreditCardChargeList.UnitOfMeasure.ToString()))
                                    {
                                        // The unit of measure is stored as raw text at this item
                                        // line's index.
                                        creditCardChargeList.UOM[itemLineCounter] = InvoiceLineRetNodechild.InnerText;
                                    }                                    
                                    if (InvoiceLineRetNodechild.Name.Equals(QBCreditCardChargeList.Cost.ToString()))
                                    {
                                        creditCardChargeList.Cost[itemLineCounter] = Convert.ToDecimal(InvoiceLineRetNodechild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }                                    
                                    if (InvoiceLineRetNodechild.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                    {
                                        creditCardChargeList.ItemAmount[itemLineCounter] = Convert.ToDecimal(InvoiceLineRetNodechild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }                      
                                    // The customer, class and sales tax code of this item line
                                    // each keep only their FullName.
                                    if (InvoiceLineRetNodechild.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode InvoiceRetNodechildEntity3 in InvoiceLineRetNodechild.ChildNodes)
                                        {
                                            if (InvoiceRetNodechildEntity3.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ItemCustomerFullName[itemLineCounter] = InvoiceRetNodechildEntity3.InnerText;
                                            }
                                        }
                                    }                                
                                    if (InvoiceLineRetNodechild.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode InvoiceRetNodechildEntity4 in InvoiceLineRetNodechild.ChildNodes)
                                        {
                                            if (InvoiceRetNodechildEntity4.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ItemClassFullName[itemLineCounter] = InvoiceRetNodechildEntity4.InnerText;
                                            }
                                        }
                                    }                
                                    if (InvoiceLineRetNodechild.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode InvoiceRetNodechildEntity3 in InvoiceLineRetNodechild.ChildNodes)
                                        {
                                            if (InvoiceRetNodechildEntity3.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ItemSalesTaxCodeFullName[itemLineCounter] = InvoiceRetNodechildEntity3.InnerText;
                                            }
                                        }
                                    }                
                                    // Each item line's billable status is stored as raw text.
                                    if (InvoiceLineRetNodechild.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                    {
                                        creditCardChargeList.ItemBillableStatus[itemLineCounter] = InvoiceLineRetNodechild.InnerText;
                                    }
                                }
                                // The counter advances once per top-level ItemLineRet, whatever
                                // its contents. This keeps the item arrays aligned with one
                                // another by line.
                                itemLineCounter++;
                            }
                            // Each ItemGroupLineRet writes its own ID and group name at
                            // itemGroupLineCounter. The item lines nested inside it are written
                            // further down at grouplineCounter.
                            if (CreditCardChargeRetNodechild.Name.Equals(QBCreditCardChargeList.ItemGroupLineRet.ToString()))
                            {
                                // This index counts the item lines nested inside the
                                // ItemGroupLineRet elements and carries on from the previous
                                // group. The GroupLine arrays are indexed by it, not by
                                // itemGroupLineCounter, so each new group writes after the last.
                                foreach (XmlNode InvoiceLineRetNodechild in CreditCardChargeRetNodechild.ChildNodes)
                                {
                                    // A group's line ID is cut to 36 characters and trimmed when
                                    // it is longer, the same as for other lines.
                                    if (InvoiceLineRetNodechild.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                         if (InvoiceLineRetNodechild.InnerText.Length > 36)
                                             creditCardChargeList.GroupTxnLineID[itemGroupLineCounter] = InvoiceLineRetNodechild.InnerText.Remove(36, InvoiceLineRetNodechild.InnerText.Length - 36).Trim();
                                         else

                                        creditCardChargeList.GroupTxnLineID[itemGroupLineCounter] = InvoiceLineRetNodechild.InnerText;
                                    }                                    
                                    // The group item's name comes from the FullName child of
                                    // ItemGroupRef.
                                    if (InvoiceLineRetNodechild.Name.Equals(QBCreditCardChargeList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode InvoiceRetNodechildEntity4 in InvoiceLineRetNodechild.ChildNodes)
                                        {
                                            if (InvoiceRetNodechildEntity4.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                creditCardChargeList.ItemGroupFullName[itemGroupLineCounter] = InvoiceRetNodechildEntity4.InnerText;
                                            }
                                        }
                                    }                                    
                                    // Every nested ItemLineRet takes the next grouplineCounter
                                    // slot across all GroupLine arrays. Fields it lacks leave
                                    // nulls in the matching arrays.
                                    if (InvoiceLineRetNodechild.Name.Equals(QBCreditCardChargeList.ItemLineRet.ToString()))
                                    {
                                        foreach (XmlNode InvoiceLineRetNodechildEntity in InvoiceLineRetNodechild.ChildNodes)
                                        {
                                            if (InvoiceLineRetNodechildEntity.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                            {
                                                 // Nested line IDs get the same 36-character cut and
                                                 // trim.
                                                 if (InvoiceLineRetNodechildEntity.InnerText.Length > 36)
                                                     creditCardChargeList.GroupLineTxnLineID[grouplineCounter] = InvoiceLineRetNodechildEntity.InnerText.Remove(36, InvoiceLineRetNodechildEntity.InnerText.Length - 36).Trim();
                                                 else

                                                creditCardChargeList.GroupLineTxnLineID[grouplineCounter] = InvoiceLineRetNodechildEntity.InnerText;
                                            }                                          
                                            if (InvoiceLineRetNodechildEntity.Name.Equals(QBCreditCardChargeList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode InvoiceRetNodechildEntity in InvoiceLineRetNodechildEntity.ChildNodes)
                                                {
                                                    if (InvoiceRetNodechildEntity.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        creditCardChargeList.GroupLineItemFullName[grouplineCounter] = InvoiceRetNodechildEntity.InnerText;
                                                    }
                                                }
                                            }                     
                                            if (InvoiceLineRetNodechildEntity.Name.Equals(QBCreditCardChargeList.Desc.ToString()))
                                            {
                                                creditCardChargeList.GroupLineDesc[grouplineCounter] = InvoiceLineRetNodechildEntity.InnerText;
                                            }                                          
                                            if (InvoiceLineRetNodechildEntity.Name.Equals(QBCreditCardChargeList.Quantity.ToString()))
                                            {
                                                // Nested Quantity, Cost and Amount use the same
                                                // invariant-culture parse. Unreadable text throws
                                                // here too.
                                                creditCardChargeList.GroupLineQuantity[grouplineCounter] = Convert.ToDecimal(InvoiceLineRetNodechildEntity.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }                                           
                                            if (InvoiceLineRetNodechildEntity.Name.Equals(QBCreditCardChargeList.UnitOfMeasure.ToString()))
                                            {
                                                creditCardChargeList.GroupLineUOM[grouplineCounter] = InvoiceLineRetNodechildEntity.InnerText;
                                            }                                          
                                            if (InvoiceLineRetNodechildEntity.Name.Equals(QBCreditCardChargeList.Cost.ToString()))
                                            {
                                                creditCardChargeList.GroupLineCost[grouplineCounter] = Convert.ToDecimal(InvoiceLineRetNodechildEntity.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }                                            
                                            if (InvoiceLineRetNodechildEntity.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                            {
                                                creditCardChargeList.GroupLineAmount[grouplineCounter] = Convert.ToDecimal(InvoiceLineRetNodechildEntity.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }                    
                                            // The nested line's customer, class and sales tax code
                                            // each keep only their FullName.
                                            if (InvoiceLineRetNodechildEntity.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode InvoiceRetNodechildEntity3 in InvoiceLineRetNodechildEntity.ChildNodes)
                                                {
                                                    if (InvoiceRetNodechildEntity3.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        creditCardChargeList.GroupLineCustomerFullName[grouplineCounter] = InvoiceRetNodechildEntity3.InnerText;
                                                    }
                                                }
                                            }                
                                            if (InvoiceLineRetNodechildEntity.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode InvoiceRetNodechildEntity4 in InvoiceLineRetNodechildEntity.ChildNodes)
                                                {
                                                    if (InvoiceRetNodechildEntity4.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        creditCardChargeList.GroupLineClassFullName[grouplineCounter] = InvoiceRetNodechildEntity4.InnerText;
                                                    }
                                                }
                                            }                               
                                            if (InvoiceLineRetNodechildEntity.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode InvoiceRetNodechildEntity5 in InvoiceLineRetNodechildEntity.ChildNodes)
                                                {
                                                    if (InvoiceRetNodechildEntity5.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        creditCardChargeList.GroupLineSalesTaxCodeFullName[grouplineCounter] = InvoiceRetNodechildEntity5.InnerText;
                                                    }
                                                }
                                            }                                           
                                            // The nested line's billable status is stored as raw
                                            // text.
                                            if (InvoiceLineRetNodechildEntity.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                            {
                                                creditCardChargeList.GroupLineBillableStatus[grouplineCounter] = InvoiceLineRetNodechildEntity.InnerText;
                                            }
                                        }
                                        // Links the nested line back to its group's slot in
                                        // GroupTxnLineID and ItemGroupFullName. For example, if
                                        // group 0 holds two lines and group 1 holds one, the lines
                                        // land at indices 0, 1 and 2 with group indices 0, 0 and
                                        // 1.
                                        creditCardChargeList.GroupLineGroupIndex[grouplineCounter] = itemGroupLineCounter;
                                        // Advanced only after a nested ItemLineRet, so other
                                        // children of the group do not use up GroupLine slots.
                                        grouplineCounter++;
                                    }                                   
                                }
                                // Moves to the next group slot once per ItemGroupLineRet, whether
                                // or not the group held any item lines.
                                itemGroupLineCounter++;
                            }

                        }
                        // The charge is appended only after all of its children have been read. If
                        // a parse throws midway, that charge is never added.
                        Add(creditCardChargeList);
                    }
                    else
                        return null;
                }
                // Empties the parsed document once every charge has been read. The response text
                // is still kept in XmlFileData.
                outputXMLDoc.RemoveAll();
            }
            // Returns this same collection, not a copy. This method never clears it first, so
            // charges from earlier calls stay in it ahead of the new ones.
            return this;
        }

        #endregion
    }
}
