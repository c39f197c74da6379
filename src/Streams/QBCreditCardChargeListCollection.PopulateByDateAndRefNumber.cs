/*
 * Queries QuickBooks for credit card charges and turns each returned charge into a
 * CreditCardChargeList object added to this collection. QBCommonUtilities.GetListFromQuickBook
 * receives the request name CreditCardChargeQueryRq together with the file name, the two dates and
 * the two reference numbers, and returns qbXML text. Every CreditCardChargeRet element in that
 * text is walked once. Its header fields go into single properties. Its expense lines, item lines
 * and item-group lines go into parallel arrays, where one index across a group of arrays describes
 * one line. Between charges, the background worker of the open TransactionImporter form is
 * checked, and a pending cancellation makes the method return null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BriveVel;
using Interop.QBXMLRP2;
using System.Xml;
using System.Globalization;
using System.Windows.Forms;

namespace Streams
{
    public partial class QBCreditCardChargeListCollection : Collection<CreditCardChargeList>
    {
        // Assign the XML file content to the string variable
        public Collection<CreditCardChargeList> PopulateCreditCardChargeList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum)
        {
            // Represent the query request to export Credit Card Charge
            string XMLFile = string.Empty;
            // Gets the qbXML file for corresponding entity
            XMLFile = QBCommonUtilities.GetListFromQuickBook("CreditCardChargeQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum);
            // Represent the Credit Card Charge stream
            CreditCardChargeList CreditCardChargeListStream = null;
            // Precondition: a form registered under the name TransactionImporter must be open. Its
            // background worker is the only source of cancellation for this method.
            TransactionImporter.TransactionImporter TI = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker is not started or reported to here. Its CancellationPending flag is only
            // read, once before each charge.
            System.ComponentModel.BackgroundWorker bgw = TI.backgroundWorkerQBItemLoader;

            XmlDocument myXmlDoc = new XmlDocument();
            string RegionSettings = string.Empty;
            // The region name is read once per call. Every charge in one load therefore gets the
            // same date format, even if the region setting changes during the load.
            RegionSettings = RegionInfo.CurrentRegion.EnglishName;

            if (!XMLFile.Equals(string.Empty))
            {
                // LoadXml throws an XmlException on malformed text, which leaves the method before
                // any charge from this response is added.
                myXmlDoc.LoadXml(XMLFile);
                // The raw response is stored on the instance before any parsing. It is kept even
                // if a later step throws.
                XmlFileData = XMLFile;
                // GetElementsByTagName matches CreditCardChargeRet at any depth in the document.
                // Matches come back in document order, so charges are added in the order
                // QuickBooks returned them.
                XmlNodeList elemlist = myXmlDoc.GetElementsByTagName(QBCreditCardChargeList.CreditCardChargeRet.ToString());
                foreach (XmlNode Node in elemlist)
                {
                    // Cancellation is checked only at the start of each charge. A charge that is
                    // already being parsed is always finished and added.
                    if (!bgw.CancellationPending)
                    {
                        // j counts expense lines, k item lines and l item-group lines. All four
                        // counters restart at zero for every charge, so each charge's arrays are
                        // filled from slot 0.
                        int j = 0;
                        int k = 0;
                        int l = 0;
                        // m counts item lines nested inside item groups. Unlike l, it keeps
                        // increasing across all groups of the charge.
                        int m = 0;
                        // The relative path selects only ItemLineRet elements directly under this
                        // charge's ItemGroupLineRet children. For example, a charge with 8 child
                        // elements whose groups hold 12 item lines in total gets groupLineSize 12,
                        // while one with 8 children and 3 nested lines gets 8.
                        int groupLineSize = Math.Max(Node.ChildNodes.Count, Node.SelectNodes(QBCreditCardChargeList.ItemGroupLineRet.ToString() + "/" + QBCreditCardChargeList.ItemLineRet.ToString()).Count);
                        CreditCardChargeListStream = new CreditCardChargeList();
                        // Every per-line array is sized to the number of child elements of this
                        // charge, because the charge header's own fields also count as children. A
                        // charge with 10 child elements gets 10 slots in each array, which is
                        // always enough for its expense, item and group lines together. The
                        // GroupLine arrays get groupLineSize slots, enough for every item line
                        // nested in the charge's groups.
                        CreditCardChargeListStream.Cost = new decimal?[Node.ChildNodes.Count];
                        CreditCardChargeListStream.Desc = new string[Node.ChildNodes.Count];
                        CreditCardChargeListStream.ExpAmount = new decimal?[Node.ChildNodes.Count];
                        CreditCardChargeListStream.ExpBillableStatus = new string[Node.ChildNodes.Count];
                        CreditCardChargeListStream.ExpMemo = new string[Node.ChildNodes.Count];
                        // The GroupLine arrays are indexed by m. Slot m of each one describes the
                        // same nested item line.
                        CreditCardChargeListStream.GroupLineAmount = new decimal?[groupLineSize];
                        CreditCardChargeListStream.GroupLineBillableStatus = new string[groupLineSize];
                        CreditCardChargeListStream.GroupLineCost = new decimal?[groupLineSize];
                        CreditCardChargeListStream.GroupLineDesc = new string[groupLineSize];
                        CreditCardChargeListStream.GroupLineQuantity = new decimal?[groupLineSize];
                        CreditCardChargeListStream.GroupLineTxnLineID = new string[groupLineSize];
                        // GroupLineGroupIndex is nullable. Slots beyond the last nested line stay
                        // null, while filled slots hold the l value of the enclosing group.
                        CreditCardChargeListStream.GroupLineGroupIndex = new int?[groupLineSize];
                        CreditCardChargeListStream.GroupLineUOM = new string[groupLineSize];
                        // GroupTxnLineID and ItemGroupFullName are indexed by l. They hold one
                        // entry per item-group line, not per nested item line.
                        CreditCardChargeListStream.GroupTxnLineID = new string[Node.ChildNodes.Count];
                        // ItemAmount, ItemBillableStatus, ItemTxnLineID and Quantity, together
                        // with Cost, Desc, UOM and the other Item arrays, are indexed by k. They
                        // describe ordinary item lines only.
                        CreditCardChargeListStream.ItemAmount = new decimal?[Node.ChildNodes.Count];
                        CreditCardChargeListStream.ItemBillableStatus = new string[Node.ChildNodes.Count];
                        CreditCardChargeListStream.ItemTxnLineID = new string[Node.ChildNodes.Count];
                        CreditCardChargeListStream.Quantity = new decimal?[Node.ChildNodes.Count];
                        // The Exp arrays are indexed by j. Filled slots always come first and the
                        // remaining slots stay null, so an array's length does not tell how many
                        // lines the charge has.
                        CreditCardChargeListStream.ExpAccountfullName = new string[Node.ChildNodes.Count];
                        CreditCardChargeListStream.ExpClassName = new string[Node.ChildNodes.Count];
                        CreditCardChargeListStream.ExpCustomerFullName = new string[Node.ChildNodes.Count];
                        CreditCardChargeListStream.ExpSalesTaxCodefullName = new string[Node.ChildNodes.Count];
                        CreditCardChargeListStream.ExpTxnLineID = new string[Node.ChildNodes.Count];
                        CreditCardChargeListStream.GroupLineClassFullName = new string[groupLineSize];
                        CreditCardChargeListStream.GroupLineCustomerFullName = new string[groupLineSize];
                        CreditCardChargeListStream.GroupLineItemFullName = new string[groupLineSize];
                        CreditCardChargeListStream.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        CreditCardChargeListStream.ItemClassFullName = new string[Node.ChildNodes.Count];
                        CreditCardChargeListStream.ItemCustomerFullName = new string[Node.ChildNodes.Count];
                        CreditCardChargeListStream.ItemFullName = new string[Node.ChildNodes.Count];
                        CreditCardChargeListStream.ItemGroupFullName = new string[Node.ChildNodes.Count];
                        CreditCardChargeListStream.ItemSalesTaxCodeFullName = new string[Node.ChildNodes.Count];
                        CreditCardChargeListStream.UOM = new string[Node.ChildNodes.Count];
                        // Each child is compared against every known name with separate if
                        // statements, and an element that matches none is ignored. A header
                        // element that appears twice overwrites the value from the first
                        // occurrence.
                        foreach (XmlNode childNode in Node.ChildNodes)
                        {
                            // TxnID is stored exactly as received, with no trimming or length
                            // limit, unlike the line IDs below.
                            if (childNode.Name.Equals(QBCreditCardChargeList.TxnID.ToString()))
                            {
                                CreditCardChargeListStream.TxnID = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBCreditCardChargeList.AccountRef.ToString()))
                            {
                                // Only the FullName child of the reference is read, and its other
                                // children are ignored. If FullName is absent, AccountFullName
                                // keeps whatever default the new object has.
                                foreach (XmlNode childNodeName in childNode.ChildNodes)
                                {
                                    if (childNodeName.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        CreditCardChargeListStream.AccountFullName = childNodeName.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(QBCreditCardChargeList.PayeeEntityRef.ToString()))
                            {
                                // The payee reference is handled the same way as the account
                                // reference: only its FullName is taken.
                                foreach (XmlNode childNodeName in childNode.ChildNodes)
                                {
                                    if (childNodeName.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        CreditCardChargeListStream.PayeeEntityFullName = childNodeName.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(QBCreditCardChargeList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses the text with the current culture
                                    // before it is reformatted for display.
                                    DateTime dt = Convert.ToDateTime(childNode.InnerText);
                                    // The display format depends only on the region's English
                                    // name. Only "United States" gives month first, so 2012-03-04
                                    // becomes "03/04/2012" there and "04/03/2012" everywhere else.
                                    if (RegionSettings == "United States")
                                    {
                                        CreditCardChargeListStream.TxnDate = dt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        CreditCardChargeListStream.TxnDate=dt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // Any exception from parsing or formatting is caught here. The
                                    // raw text is then kept, so a charge with an unreadable date
                                    // still loads with its date as received.
                                    CreditCardChargeListStream.TxnDate=childNode.InnerText;
                                }
                            }
                            if (childNode.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                            {
                                // Convert.ToDecimal uses the invariant culture and throws on text it
                                // cannot parse. Unlike the date, a bad amount is not caught here.
                                CreditCardChargeListStream.Amount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (childNode.Name.Equals(QBCreditCardChargeList.CurrencyRef.ToString()))
                            {
                                // Only the currency's FullName is kept. A charge without a
                                // CurrencyRef element leaves CurrencyFullName unset.
                                foreach (XmlNode childNodeName in childNode.ChildNodes)
                                {
                                    if (childNodeName.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        CreditCardChargeListStream.CurrencyFullName = childNodeName.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(QBCreditCardChargeList.ExchangeRate.ToString()))
                            {
                                // The exchange rate is parsed with the invariant culture, like the
                                // amount.
                                CreditCardChargeListStream.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (childNode.Name.Equals(QBCreditCardChargeList.AmountInHomeCurrency.ToString()))
                            {
                                // The home-currency amount is parsed like the amount and exchange
                                // rate. Text that cannot be parsed throws, which stops the whole
                                // load with the charges added so far left in the collection.
                                CreditCardChargeListStream.AmountInHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (childNode.Name.Equals(QBCreditCardChargeList.RefNumber.ToString()))
                            {
                                // RefNumber is kept as text, so leading zeros or letters survive
                                // unchanged.
                                CreditCardChargeListStream.RefNumber = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBCreditCardChargeList.Memo.ToString()))
                            {
                                CreditCardChargeListStream.Memo = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBCreditCardChargeList.IsTaxIncluded.ToString()))
                            {
                                // IsTaxIncluded is stored as the element's raw text, for example
                                // "true", not as a Boolean.
                                CreditCardChargeListStream.IsTaxIncluded = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                            {
                                // The header sales tax code is taken from the FullName child of
                                // SalesTaxCodeRef. Line-level sales tax codes are handled
                                // separately inside each line below.
                                foreach (XmlNode childNodeName in childNode.ChildNodes)
                                {
                                    if (childNodeName.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        CreditCardChargeListStream.SalesTaxCodeFullName = childNodeName.InnerText;
                                    }
                                }
                            }
                            // Every field of one ExpenseLineRet is written to slot j of the Exp
                            // arrays, so ExpAmount[j] and ExpMemo[j] belong to the same expense
                            // line.
                            if (childNode.Name.Equals(QBCreditCardChargeList.ExpenseLineRet.ToString()))
                            {
                                foreach (XmlNode childNodeName in childNode.ChildNodes)
                                {
                                    if (childNodeName.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        // A line ID longer than 36 characters is cut to its first
                                        // 36 characters and then trimmed. For example, a
                                        // 40-character ID keeps characters 0 to 35, and any spaces
                                        // at the end of those 36 are dropped.
                                        if (childNodeName.InnerText.Length > 36)
                                        {
                                            CreditCardChargeListStream.ExpTxnLineID[j] = childNodeName.InnerText.Remove(36, childNodeName.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // An ID of 36 characters or fewer is stored unchanged
                                            // and is not trimmed.
                                            CreditCardChargeListStream.ExpTxnLineID[j] = childNodeName.InnerText;
                                        }
                                    }
                                    if (childNodeName.Name.Equals(QBCreditCardChargeList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode childNodeSalesTaxName in childNodeName.ChildNodes)
                                        {
                                            if (childNodeSalesTaxName.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                // The expense line's account is taken from the
                                                // FullName child of its AccountRef.
                                                CreditCardChargeListStream.ExpAccountfullName[j] = childNodeSalesTaxName.InnerText;
                                            }
                                        } 
                                    }
                                    if (childNodeName.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                    {
                                        // The expense amount uses the invariant culture, so
                                        // "12.50" reads as 12.50 regardless of the machine's
                                        // decimal separator. Unparseable text throws.
                                        CreditCardChargeListStream.ExpAmount[j] = Convert.ToDecimal(childNodeName.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (childNodeName.Name.Equals(QBCreditCardChargeList.Memo.ToString()))
                                    {
                                        CreditCardChargeListStream.ExpMemo[j] = childNodeName.InnerText;
                                    }
                                    if (childNodeName.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode childNodeCustomerName in childNodeName.ChildNodes)
                                        {
                                            if (childNodeCustomerName.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                // Customer, class and sales tax code on an expense
                                                // line each come from the FullName child of the
                                                // matching reference, written to slot j.
                                                CreditCardChargeListStream.ExpCustomerFullName[j] = childNodeCustomerName.InnerText;
                                            }
                                        }
                                    }
                                    if (childNodeName.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode childNodeClassName in childNodeName.ChildNodes)
                                        {
                                            if (childNodeClassName.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                CreditCardChargeListStream.ExpClassName[j] = childNodeClassName.InnerText;
                                            }
                                        }
                                    }
                                    if (childNodeName.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode childNodeSalesTaxName in childNodeName.ChildNodes)
                                        {
                                            if (childNodeSalesTaxName.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                CreditCardChargeListStream.ExpSalesTaxCodefullName[j] = childNodeSalesTaxName.InnerText;
                                            }
                                        }
                                    }
                                    if (childNodeName.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                    {
                                        // Billable status is stored as raw text in the same slot j
                                        // as the other fields of this expense line.
                                        CreditCardChargeListStream.ExpBillableStatus[j] = childNodeName.InnerText;
                                    }
                                }
                                // j advances once per ExpenseLineRet, whether or not any field
                                // matched. This keeps the Exp arrays aligned, and a line that
                                // lacks a field leaves null in that array's slot.
                                j++;
                            }
                            // Each ItemLineRet fills slot k of the item arrays, following the same
                            // pattern as expense lines.
                            if (childNode.Name.Equals(QBCreditCardChargeList.ItemLineRet.ToString()))
                            {
                                foreach (XmlNode childNodeName in childNode.ChildNodes)
                                {
                                    if (childNodeName.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        if (childNodeName.InnerText.Length > 36)
                                        {
                                            // Item line IDs follow the same 36-character
                                            // cut-and-trim rule as expense line IDs.
                                            CreditCardChargeListStream.ItemTxnLineID[k] = childNodeName.InnerText.Remove(36, childNodeName.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            CreditCardChargeListStream.ItemTxnLineID[k] = childNodeName.InnerText;
                                        }
                                    }
                                    if (childNodeName.Name.Equals(QBCreditCardChargeList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode childNodeItemName in childNodeName.ChildNodes)
                                        {
                                            if (childNodeItemName.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                // The item is identified only by the FullName of its
                                                // ItemRef, stored at slot k.
                                                CreditCardChargeListStream.ItemFullName[k] = childNodeItemName.InnerText;
                                            }
                                        } 
                                    }
                                    if (childNodeName.Name.Equals(QBCreditCardChargeList.Desc.ToString()))
                                    {
                                        // Desc is filled only from ordinary item lines.
                                        // Descriptions of nested group item lines go to
                                        // GroupLineDesc instead.
                                        CreditCardChargeListStream.Desc[k] = childNodeName.InnerText;
                                    }
                                    if (childNodeName.Name.Equals(QBCreditCardChargeList.Quantity.ToString()))
                                    {
                                        // Quantity, cost and amount on item lines are parsed with
                                        // the invariant culture. Any of them that cannot be parsed
                                        // ends the load with an exception.
                                        CreditCardChargeListStream.Quantity[k] = Convert.ToDecimal(childNodeName.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (childNodeName.Name.Equals(QBCreditCardChargeList.UnitOfMeasure.ToString()))
                                    {
                                        // The UnitOfMeasure element is stored in the UOM array at
                                        // slot k.
                                        CreditCardChargeListStream.UOM[k] = childNodeName.InnerText;
                                    }
                                    if (childNodeName.Name.Equals(QBCreditCardChargeList.Cost.ToString()))
                                    {
                                        CreditCardChargeListStream.Cost[k] = Convert.ToDecimal(childNodeName.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (childNodeName.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                    {
                                        // An item line's Amount goes to ItemAmount, not to the
                                        // header Amount property. This is why the same element
                                        // name is handled separately at each level.
                                        CreditCardChargeListStream.ItemAmount[k] = Convert.ToDecimal(childNodeName.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (childNodeName.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode childNodeCustomerName in childNodeName.ChildNodes)
                                        {
                                            if (childNodeCustomerName.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                CreditCardChargeListStream.ItemCustomerFullName[k] = childNodeCustomerName.InnerText;
                                            }
                                        }
                                    }
                                    if (childNodeName.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode childNodeClassName in childNodeName.ChildNodes)
                                        {
                                            if (childNodeClassName.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                CreditCardChargeListStream.ItemClassFullName[k] = childNodeClassName.InnerText;
                                            }
                                        }
                                    }
                                    if (childNodeName.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode childNodeSalesTaxName in childNodeName.ChildNodes)
                                        {
                                            if (childNodeSalesTaxName.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                CreditCardChargeListStream.ItemSalesTaxCodeFullName[k] = childNodeSalesTaxName.InnerText;
                                            }
                                        }
                                    }
                                    if (childNodeName.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                    {
                                        CreditCardChargeListStream.ItemBillableStatus[k] = childNodeName.InnerText;
                                    }
                                }
                                // k advances once per item line, so an item line with missing
                                // fields still takes its own slot.
                                k++;
                            }
                            if (childNode.Name.Equals(QBCreditCardChargeList.ItemGroupLineRet.ToString()))
                            {
                                // m indexes the item lines nested inside the item groups. It
                                // carries on from the previous group line, so the GroupLine arrays
                                // are filled across all groups of the charge.
                                foreach (XmlNode childNodeName in childNode.ChildNodes)
                                {
                                    // The group line's own ID is stored at slot l of
                                    // GroupTxnLineID, with the same 36-character rule.
                                    if (childNodeName.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        if (childNodeName.InnerText.Length > 36)
                                        {
                                            CreditCardChargeListStream.GroupTxnLineID[l] = childNodeName.InnerText.Remove(36, childNodeName.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            CreditCardChargeListStream.GroupTxnLineID[l] = childNodeName.InnerText;
                                        }
                                    }
                                    if (childNodeName.Name.Equals(QBCreditCardChargeList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode childNodeItemName in childNodeName.ChildNodes)
                                        {
                                            if (childNodeItemName.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                // The group's name comes from the FullName child of
                                                // ItemGroupRef and is stored at slot l.
                                                CreditCardChargeListStream.ItemGroupFullName[l] = childNodeItemName.InnerText;
                                            }
                                        }
                                    }
                                    // Each ItemLineRet nested in the group fills slot m of the
                                    // GroupLine arrays, and m keeps rising across groups.
                                    if (childNodeName.Name.Equals(QBCreditCardChargeList.ItemLineRet.ToString()))
                                    {
                                        foreach (XmlNode childNodeGroupName in childNodeName.ChildNodes)
                                        {
                                            if (childNodeGroupName.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                            {
                                                if (childNodeGroupName.InnerText.Length > 36)
                                                {
                                                    // Nested item line IDs follow the same 36-character
                                                    // cut-and-trim rule.
                                                    CreditCardChargeListStream.GroupLineTxnLineID[m] = childNodeGroupName.InnerText.Remove(36, childNodeGroupName.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    CreditCardChargeListStream.GroupLineTxnLineID[m] = childNodeGroupName.InnerText;
                                                }
                                            }
                                            if (childNodeGroupName.Name.Equals(QBCreditCardChargeList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode ChildNodeSubItemName in childNodeGroupName.ChildNodes)
                                                {
                                                    if (ChildNodeSubItemName.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        CreditCardChargeListStream.GroupLineItemFullName[m] = ChildNodeSubItemName.InnerText;
                                                    }
                                                }
                                            }
                                            if (childNodeGroupName.Name.Equals(QBCreditCardChargeList.Desc.ToString()))
                                            {
                                                CreditCardChargeListStream.GroupLineDesc[m] = childNodeGroupName.InnerText;
                                            }
                                            if (childNodeGroupName.Name.Equals(QBCreditCardChargeList.Quantity.ToString()))
                                            {
                                                // Numeric fields on group item lines are parsed with
                                                // the invariant culture, like those on ordinary item
                                                // lines.
                                                CreditCardChargeListStream.GroupLineQuantity[m] = Convert.ToDecimal(childNodeGroupName.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (childNodeGroupName.Name.Equals(QBCreditCardChargeList.UnitOfMeasure.ToString()))
                                            {
                                                CreditCardChargeListStream.GroupLineUOM[m] = childNodeGroupName.InnerText;
                                            }
                                            if (childNodeGroupName.Name.Equals(QBCreditCardChargeList.Cost.ToString()))
                                            {
                                                // Nested cost and amount use the invariant culture,
                                                // and unparseable text throws just as it does on
                                                // ordinary item lines.
                                                CreditCardChargeListStream.GroupLineCost[m] = Convert.ToDecimal(childNodeGroupName.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (childNodeGroupName.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                            {
                                                CreditCardChargeListStream.GroupLineAmount[m] = Convert.ToDecimal(childNodeGroupName.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (childNodeGroupName.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode ChildNodeCustomerName in childNodeGroupName.ChildNodes)
                                                {
                                                    if (ChildNodeCustomerName.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        CreditCardChargeListStream.GroupLineCustomerFullName[m] = ChildNodeCustomerName.InnerText;
                                                    }
                                                }
                                            }
                                            if (childNodeGroupName.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode ChildNodeClassName in childNodeGroupName.ChildNodes)
                                                {
                                                    if (ChildNodeClassName.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        CreditCardChargeListStream.GroupLineClassFullName[m] = ChildNodeClassName.InnerText;
                                                    }
                                                }
                                            }
                                            if (childNodeGroupName.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode ChildNodeSalesTaxName in childNodeGroupName.ChildNodes)
                                                {
                                                    if (ChildNodeSalesTaxName.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        CreditCardChargeListStream.GroupLineSalesTaxCodeFullName[m] = ChildNodeSalesTaxName.InnerText;
                                                    }
                                                }
                                            }
                                            if (childNodeGroupName.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                            {
                                                CreditCardChargeListStream.GroupLineBillableStatus[m] = childNodeGroupName.InnerText;
                                            }
                                        }
                                        // Each nested line records the index of the group it sits
                                        // in. For example, if the first group holds two item lines
                                        // and the second holds one, slots 0 and 1 get group index
                                        // 0 and slot 2 gets group index 1.
                                        CreditCardChargeListStream.GroupLineGroupIndex[m] = l;
                                        // m advances only after the nested line's fields and group
                                        // index are written, so one nested line never spans two
                                        // slots.
                                        m++;
                                    }
                                }
                                // l advances only after all of a group's children are processed.
                                // Every nested line of that group therefore gets the same group
                                // index.
                                l++;
                            }
                        }
                        // The charge is added even when it has no lines or lacks some header
                        // fields. Those properties keep their defaults.
                        Add(CreditCardChargeListStream);
                    }
                    else
                    {
                        // On cancellation, null is returned at once. Charges added before this
                        // point stay in the collection, and the document is not cleared.
                        return null;
                    }
                }
                //Removing all the Nodes.
                myXmlDoc.RemoveAll();
            }
            // The collection itself is returned. It holds the charges from this call after any
            // added earlier.
            return this;
        }
    }
}
