/*
 * Sends a CheckQueryRq request through QBCommonUtilities.ModifiedGetListFromQuickBook for a date
 * range and turns each CheckRet element of the XML reply into a CheckList added to this
 * collection. For every check, header fields are copied straight onto the object. Expense lines,
 * top-level item lines and item groups go into parallel arrays, with one index per line and a
 * separate counter for each kind of line. Lines nested in an item group are written to the
 * GroupLine arrays and tagged with the index of their group. The background worker of the open
 * TransactionImporter form is polled before each check, and a pending cancellation makes the
 * method return null; otherwise the collection itself is returned, and this method never clears
 * it, so repeated calls append.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.Globalization;
using BriveVel;

namespace Streams
{
    public partial class QBCheckListCollection : Collection<CheckList>
    {
        #region Modified Code As Per MaterialReceipt

        /// <summary>
        /// Method which populates the QB CheckList Details into Collection of check List.
        /// </summary>
        /// <param name="QBFileName">QB File Name</param>
        /// <param name="FromDate">import Transactions From Date.</param>
        /// <param name="ToDate">import Transactions To Date.</param>
        /// <returns>Collection of check list</returns>
        public Collection<CheckList> ModifiedPopulateCheckList(string QBFileName, DateTime FromDate, String ToDate)
        {
            string Bills = string.Empty;
            // Bills holds the raw XML reply for the given range, with FromDate passed as a
            // DateTime and ToDate passed through as text. An empty reply skips all parsing below
            // and leaves the collection as it was.
            Bills = QBCommonUtilities.ModifiedGetListFromQuickBook("CheckQueryRq", QBFileName, FromDate, ToDate);
            CheckList CheckLit = null;
            // Looks up the open form registered under the name TransactionImporter and casts it,
            // so the method needs that form to be open: a missing form yields null and the member
            // access below throws NullReferenceException.
            TransactionImporter.TransactionImporter ImporterForm = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // Only this worker's CancellationPending flag is read here; nothing in this method
            // reports progress through it.
            System.ComponentModel.BackgroundWorker Worker = ImporterForm.backgroundWorkerQBItemLoader; 

            XmlDocument XMLd = new XmlDocument();
            // With no resolver set, LoadXml does not fetch any external DTD or entity that the
            // reply refers to.
            XMLd.XmlResolver = null;
            string CurrentRegion = string.Empty;
            // Read once before any check is parsed, so every TxnDate produced in one call uses the
            // same format.
            CurrentRegion = RegionInfo.CurrentRegion.EnglishName;

            // Only an exact empty string skips parsing; in that case nothing is added, XmlFileData
            // is left alone and the unchanged collection is returned.
            if (Bills != string.Empty)
            {
                // LoadXml throws XmlException on malformed text, and nothing here catches it, so
                // it reaches the caller before any check from this call is added.
                XMLd.LoadXml(Bills);
                // The reply text is stored on the instance before any check is parsed, so it stays
                // set even if parsing later throws or is cancelled.
                XmlFileData = Bills;
                // GetElementsByTagName searches every depth of the document, so each CheckRet
                // element is found wherever it sits in the reply, in document order.
                XmlNodeList CheckLineNodeList = XMLd.GetElementsByTagName(QBCheckList.CheckRet.ToString());
                foreach (XmlNode XNode in CheckLineNodeList)
                {
                    // Cancellation is polled once per check, before its parsing starts; a check
                    // whose parsing has begun is always finished and added.
                    if (Worker.CancellationPending == false)
                    {
                        // Four counters, reset for each check: a slot index for expense lines, one
                        // for top-level item lines, one for item groups, and one that runs across
                        // the lines nested in all groups of this check.
                        int CheckExpLnID = 0;
                        int CheckItemLnID = 0;
                        int CheckItemGroupLnID = 0;
                        int CheckGroupLineLnID = 0;
                        // GetElementsByTagName on the element counts ItemLineRet at any depth,
                        // top-level and nested alike. Example: a check with 6 children whose
                        // single ItemGroupLineRet holds 9 item lines gives Math.Max(6, 9) = 9
                        // group line slots, so every nested line has a slot even when one group
                        // outnumbers the check's children.
                        int GroupLineCount = Math.Max(XNode.ChildNodes.Count, ((XmlElement)XNode).GetElementsByTagName(QBCheckList.ItemLineRet.ToString()).Count);
                       
                        // A fresh object for each check, so no header or line value carries over
                        // from the previous check.
                        CheckLit = new CheckList();
                        // Every per-line array is sized to the number of direct children of this
                        // CheckRet node, except the nested GroupLine* arrays, which are sized to
                        // at least the number of item lines anywhere in the check. The expense,
                        // item and group counters each advance at most once per child, so none
                        // of them can pass that length. For example, a
                        // check with 12 child elements gets arrays of length 12, even if only 3 of
                        // them are expense lines. Slots past the last real line stay null.
                        CheckLit.Cost = new decimal?[XNode.ChildNodes.Count];
                        CheckLit.Desc = new string[XNode.ChildNodes.Count];
                        CheckLit.ExpAmount = new decimal?[XNode.ChildNodes.Count];
                        CheckLit.ExpBillableStatus = new string[XNode.ChildNodes.Count];
                        CheckLit.ExpMemo = new string[XNode.ChildNodes.Count];
                        CheckLit.GroupLineAmount = new decimal?[GroupLineCount];
                        CheckLit.GroupLineBillableStatus = new string[GroupLineCount];
                        CheckLit.GroupLineCost = new decimal?[GroupLineCount];
                        CheckLit.GroupLineDesc = new string[GroupLineCount];
                        CheckLit.GroupLineQuantity = new decimal?[GroupLineCount];
                        CheckLit.GroupLineTxnLineID = new string[GroupLineCount];
                        CheckLit.GroupLineGroupIndex = new int?[GroupLineCount];
                        CheckLit.GroupLineUOM = new string[GroupLineCount];
                        // GroupTxnLineID and ItemGroupFullName hold one entry per group rather
                        // than per line, and are sized by the child count like the other top-level
                        // arrays.
                        CheckLit.GroupTxnLineID = new string[XNode.ChildNodes.Count];
                        CheckLit.ItemAmount = new decimal?[XNode.ChildNodes.Count];
                        CheckLit.ItemBillableStatus = new string[XNode.ChildNodes.Count];
                        CheckLit.ItemTxnLineID = new string[XNode.ChildNodes.Count];
                        CheckLit.Quantity = new decimal?[XNode.ChildNodes.Count];
                        CheckLit.ExpAccountfullName = new string[XNode.ChildNodes.Count];
                        CheckLit.ExpClassName = new string[XNode.ChildNodes.Count];
                        CheckLit.ExpCustomerFullName = new string[XNode.ChildNodes.Count];
                        CheckLit.ExpSalesTaxCodefullName = new string[XNode.ChildNodes.Count];
                        CheckLit.ExpTxnLineID = new string[XNode.ChildNodes.Count];
                        CheckLit.GroupLineClassFullName = new string[GroupLineCount];
                        CheckLit.GroupLineCustomerFullName = new string[GroupLineCount];
                        CheckLit.GroupLineItemFullName = new string[GroupLineCount];
                        CheckLit.GroupLineSalesTaxCodeFullName = new string[GroupLineCount];
                        CheckLit.ItemClassFullName = new string[XNode.ChildNodes.Count];
                        CheckLit.ItemCustomerFullName = new string[XNode.ChildNodes.Count];
                        CheckLit.ItemFullName = new string[XNode.ChildNodes.Count];
                        CheckLit.ItemGroupFullName = new string[XNode.ChildNodes.Count];
                        CheckLit.ItemSalesTaxCodeFullName = new string[XNode.ChildNodes.Count];
                        CheckLit.UOM = new string[XNode.ChildNodes.Count];

                        // Only direct children are visited here. Each is tested against every
                        // known name with no else, but since a node has one name at most one
                        // branch does work; elements with unlisted names are skipped silently.
                        foreach (XmlNode node in XNode.ChildNodes)
                        {
                            #region Populate Check Object

                            // Header fields are plain assignments, so if an element repeats within
                            // one check, the last occurrence wins.
                            if (node.Name.Equals(QBCheckList.TxnID.ToString()))
                                CheckLit.TxnID = node.InnerText;

                            // For each Ref element only its FullName child is kept; any other
                            // child is ignored.
                            if (node.Name.Equals(QBCheckList.AccountRef.ToString()))
                            {
                                foreach (XmlNode node1 in node.ChildNodes)
                                    if (node1.Name.Equals(QBCheckList.FullName.ToString()))
                                        CheckLit.AccountFullName = node1.InnerText;
                            }

                            if (node.Name.Equals(QBCheckList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode node1 in node.ChildNodes)
                                    if (node1.Name.Equals(QBCheckList.FullName.ToString()))
                                        CheckLit.PayeeEntityFullName = node1.InnerText;
                            }

                            if (node.Name.Equals(QBCheckList.RefNumber.ToString()))
                                CheckLit.RefNumber = node.InnerText;

                            if (node.Name.Equals(QBCheckList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture; text
                                    // that cannot be read as a date falls to the catch below.
                                    DateTime LastModTime = Convert.ToDateTime(node.InnerText);
                                    // The output format depends on the region's English name. Only
                                    // an exact match on "United States" gives month first, as in
                                    // 03/07/2024 for 7 March. Every other region gets day first,
                                    // as in 07/03/2024.
                                    if (CurrentRegion == "United States")
                                    {
                                        CheckLit.TxnDate = LastModTime.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        CheckLit.TxnDate = LastModTime.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // Any exception from parsing or formatting lands here, so
                                    // TxnDate is always set when the element exists, either
                                    // reformatted or as the raw text.
                                    CheckLit.TxnDate = node.InnerText;
                                }
                               
                            }

                            // Invariant culture makes '.' the decimal separator whatever the
                            // machine's settings, so 1234.50 reads as one thousand two hundred
                            // thirty-four and a half everywhere. Text that is not a number throws
                            // FormatException, which this method does not catch.
                            if (node.Name.Equals(QBCheckList.Amount.ToString()))
                                CheckLit.Amount = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);

                            if (node.Name.Equals(QBCheckList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode node1 in node.ChildNodes)
                                    if (node1.Name.Equals(QBCheckList.FullName.ToString()))
                                        CheckLit.CurrencyFullName = node1.InnerText;
                            }

                            // ExchangeRate and AmountInHomeCurrency use the same invariant parsing
                            // as Amount and throw the same way on bad text.
                            if (node.Name.Equals(QBCheckList.ExchangeRate.ToString()))
                                CheckLit.ExchangeRate = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);

                            if (node.Name.Equals(QBCheckList.AmountInHomeCurrency.ToString()))
                                CheckLit.AmountInHomeCurrency = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);

                            if (node.Name.Equals(QBCheckList.Memo.ToString()))
                                CheckLit.Memo = node.InnerText;

                            // Only Addr1 through Addr5 are copied; any other child of the address
                            // is ignored.
                            if (node.Name.Equals(QBCheckList.Address.ToString()))
                            {
                                foreach (XmlNode node1 in node.ChildNodes)
                                {
                                    if (node1.Name.Equals(QBCheckList.Addr1.ToString()))
                                        CheckLit.Address1 = node1.InnerText;

                                    if (node1.Name.Equals(QBCheckList.Addr2.ToString()))
                                        CheckLit.Address2 = node1.InnerText;

                                    if (node1.Name.Equals(QBCheckList.Addr3.ToString()))
                                        CheckLit.Address3 = node1.InnerText;

                                    if (node1.Name.Equals(QBCheckList.Addr4.ToString()))
                                        CheckLit.Address4 = node1.InnerText;

                                    if (node1.Name.Equals(QBCheckList.Addr5.ToString()))
                                        CheckLit.Address5 = node1.InnerText;
                                }
                            }

                            // IsToBePrinted and IsTaxIncluded are kept as the reply's text, not
                            // converted to bool.
                            if (node.Name.Equals(QBCheckList.IsToBePrinted.ToString()))
                                CheckLit.IsToBePrinted = node.InnerText;

                            if (node.Name.Equals(QBCheckList.IsTaxIncluded.ToString()))
                                CheckLit.IsTaxIncluded = node.InnerText;

                            // Only one linked transaction fits on the object. With several
                            // LinkedTxn elements the last one's values remain, and if that last
                            // one lacks a RefNumber, the RefNumber of an earlier one stays.
                            if (node.Name.Equals(QBCheckList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode node1 in node.ChildNodes)
                                {
                                    // This TxnID belongs to the linked transaction, one level
                                    // down, so it never overwrites the check's own TxnID set
                                    // above.
                                    if (node1.Name.Equals(QBCheckList.TxnID.ToString()))
                                        CheckLit.LinkedTxnID = node1.InnerText;

                                    if (node1.Name.Equals(QBCheckList.RefNumber.ToString()))
                                        CheckLit.LinkedRefNumber = node1.InnerText;
                                }
                            }
                            
                            #endregion

                            #region Check Expense Line

                            // Each ExpenseLineRet fills the slot at CheckExpLnID in every Exp
                            // array; fields absent from the line leave that slot null.
                            if (node.Name.Equals(QBBillList.ExpenseLineRet.ToString()))
                            {
                                foreach (XmlNode node2 in node.ChildNodes)
                                {
                                    if (node2.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                    {
                                        // IDs longer than 36 characters keep only their first 36,
                                        // then lose surrounding whitespace; shorter ones are
                                        // stored untouched and untrimmed. Example: a 40-character
                                        // ID loses its last 4 characters.
                                        if (node2.InnerText.Length > 36)
                                        {
                                            CheckLit.ExpTxnLineID[CheckExpLnID] = node2.InnerText.Remove(36, node2.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            CheckLit.ExpTxnLineID[CheckExpLnID] = node2.InnerText;
                                        }
                                    }

                                    if (node2.Name.Equals(QBCheckList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode node21 in node2.ChildNodes)
                                        {
                                            if (node21.Name.Equals(QBCheckList.FullName.ToString()))
                                                CheckLit.ExpAccountfullName[CheckExpLnID] = node21.InnerText;
                                        }
                                    }

                                    

                                    if (node2.Name.Equals(QBCheckList.Amount.ToString()))
                                        CheckLit.ExpAmount[CheckExpLnID] = Convert.ToDecimal(node2.InnerText, CultureInfo.InvariantCulture);

                                    if (node2.Name.Equals(QBCheckList.Memo.ToString()))
                                        CheckLit.ExpMemo[CheckExpLnID] = node2.InnerText;

                                    if (node2.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode node21 in node2.ChildNodes)
                                        {
                                            if (node21.Name.Equals(QBCheckList.FullName.ToString()))
                                                CheckLit.ExpCustomerFullName[CheckExpLnID] = node21.InnerText;
                                        }
                                    }

                                    if (node2.Name.Equals(QBCheckList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode node21 in node2.ChildNodes)
                                        {
                                            if (node21.Name.Equals(QBCheckList.FullName.ToString()))
                                                CheckLit.ExpClassName[CheckExpLnID] = node21.InnerText;
                                        }
                                    }

                                    if (node2.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode node21 in node2.ChildNodes)
                                        {
                                            if (node21.Name.Equals(QBCheckList.FullName.ToString()))
                                                CheckLit.ExpSalesTaxCodefullName[CheckExpLnID] = node21.InnerText;
                                        }
                                    }

                                    if (node2.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                        CheckLit.ExpBillableStatus[CheckExpLnID] = node2.InnerText;
                                }
                                // Advanced once per expense line after all its fields are read,
                                // even if none matched, so slot n always belongs to the (n+1)th
                                // expense line and the next line never overwrites this one.
                                CheckExpLnID++;
                            }
                            #endregion

                            #region Check Item Line Ret

                            // Only top-level item lines land here; item lines inside an
                            // ItemGroupLineRet are not direct children of the check and are
                            // handled in the group branch below.
                            if (node.Name.Equals(QBCheckList.ItemLineRet.ToString()))
                            {
                                foreach (XmlNode node2 in node.ChildNodes)
                                {
                                    if (node2.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                    {
                                        // Same 36-character cut as for expense line IDs.
                                        if (node2.InnerText.Length > 36)
                                        {
                                            CheckLit.ItemTxnLineID[CheckItemLnID] = node2.InnerText.Remove(36, node2.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            CheckLit.ItemTxnLineID[CheckItemLnID] = node2.InnerText;
                                        }
                                    }

                                    if (node2.Name.Equals(QBCheckList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode node21 in node2.ChildNodes)
                                        {
                                            if (node21.Name.Equals(QBBillList.FullName.ToString()))
                                                CheckLit.ItemFullName[CheckItemLnID] = node21.InnerText;
                                        }
                                    }

                                    if (node2.Name.Equals(QBCheckList.Desc.ToString()))
                                        CheckLit.Desc[CheckItemLnID] = node2.InnerText;


                                    // Quantity, Cost and Amount of an item line are parsed with
                                    // the invariant culture and throw on non-numeric text.
                                    if (node2.Name.Equals(QBCheckList.Quantity.ToString()))
                                        CheckLit.Quantity[CheckItemLnID] = Convert.ToDecimal(node2.InnerText, CultureInfo.InvariantCulture);

                                    if (node2.Name.Equals(QBCheckList.UnitOfMeasure.ToString()))
                                        CheckLit.UOM[CheckItemLnID] = Convert.ToString(node2.InnerText);

                                    if (node2.Name.Equals(QBCheckList.Cost.ToString()))
                                        CheckLit.Cost[CheckItemLnID] = Convert.ToDecimal(node2.InnerText, CultureInfo.InvariantCulture);

                                    // Because this test runs on a child of the line, the line's
                                    // Amount goes to ItemAmount and never touches the check's own
                                    // Amount.
                                    if (node2.Name.Equals(QBCheckList.Amount.ToString()))
                                        CheckLit.ItemAmount[CheckItemLnID] = Convert.ToDecimal(node2.InnerText, CultureInfo.InvariantCulture);

                                    if (node2.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode node21 in node2.ChildNodes)
                                        {
                                            if (node21.Name.Equals(QBCheckList.FullName.ToString()))
                                                CheckLit.ItemCustomerFullName[CheckItemLnID] = node21.InnerText;
                                        }
                                    }

                                    if (node2.Name.Equals(QBCheckList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode node21 in node2.ChildNodes)
                                        {
                                            if (node21.Name.Equals(QBCheckList.FullName.ToString()))
                                                CheckLit.ItemClassFullName[CheckItemLnID] = node21.InnerText;
                                        }
                                    }

                                    if (node2.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode node21 in node2.ChildNodes)
                                        {
                                            if (node21.Name.Equals(QBCheckList.FullName.ToString()))
                                                CheckLit.ItemSalesTaxCodeFullName[CheckItemLnID] = node21.InnerText;
                                        }
                                    }

                                    if (node2.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                        CheckLit.ItemBillableStatus[CheckItemLnID] = node2.InnerText;
                                }
                                // Counts top-level item lines only, keeping Desc, Quantity, UOM,
                                // Cost and the other Item arrays aligned on one index per line.
                                CheckItemLnID++;
                            }
                            #endregion

                            #region Check Item Group Ret Node

                            if (node.Name.Equals(QBCheckList.ItemGroupLineRet.ToString()))
                            {
                                // This index continues from where the previous ItemGroupLineRet
                                // of this check stopped. The GroupLine* arrays are therefore
                                // indexed across the whole check, like CheckItemGroupLnID, which
                                // runs across all groups in the check.
                                int GroupLineLnID = CheckGroupLineLnID;
                                foreach (XmlNode node2 in node.ChildNodes)
                                {
                                    if (node2.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                    {
                                        if (node2.InnerText.Length > 36)
                                        {
                                            // Group-level fields use CheckItemGroupLnID, so slot k
                                            // of GroupTxnLineID and ItemGroupFullName describes
                                            // the (k+1)th group in the check.
                                            CheckLit.GroupTxnLineID[CheckItemGroupLnID] = node2.InnerText.Remove(36, node2.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            CheckLit.GroupTxnLineID[CheckItemGroupLnID] = node2.InnerText;
                                        }
                                    }

                                    if (node2.Name.Equals(QBCheckList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode node21 in node2.ChildNodes)
                                            if (node21.Name.Equals(QBCheckList.FullName.ToString()))
                                                CheckLit.ItemGroupFullName[CheckItemGroupLnID] = node21.InnerText;
                                    }

                                    // Each nested item line takes the next GroupLineLnID slot
                                    // across all the GroupLine arrays.
                                    if (node2.Name.Equals(QBCheckList.ItemLineRet.ToString()))
                                    {
                                        foreach (XmlNode node21 in node2.ChildNodes)
                                        {
                                            if (node21.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                            {
                                                if (node21.InnerText.Length > 36)
                                                {
                                                    CheckLit.GroupLineTxnLineID[GroupLineLnID] = node21.InnerText.Remove(36, node21.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    CheckLit.GroupLineTxnLineID[GroupLineLnID] = node21.InnerText;
                                                }
                                            }
                                            if (node21.Name.Equals(QBCheckList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode node22 in node21.ChildNodes)
                                                    if (node22.Name.Equals(QBCheckList.FullName.ToString()))
                                                        CheckLit.GroupLineItemFullName[GroupLineLnID] = node22.InnerText;
                                            }

                                            // The nested fields mirror those of a top-level item
                                            // line, but every value goes to the GroupLine array at
                                            // GroupLineLnID.
                                            if (node21.Name.Equals(QBCheckList.Desc.ToString()))
                                                CheckLit.GroupLineDesc[GroupLineLnID] = node21.InnerText;

                                            if (node21.Name.Equals(QBCheckList.Quantity.ToString()))
                                                CheckLit.GroupLineQuantity[GroupLineLnID] = Convert.ToDecimal(node21.InnerText, CultureInfo.InvariantCulture);

                                            if (node21.Name.Equals(QBCheckList.UnitOfMeasure.ToString()))
                                                CheckLit.GroupLineUOM[GroupLineLnID] = node21.InnerText;

                                            if (node21.Name.Equals(QBCheckList.Cost.ToString()))
                                                CheckLit.GroupLineCost[GroupLineLnID] = Convert.ToDecimal(node21.InnerText, CultureInfo.InvariantCulture);

                                            if (node21.Name.Equals(QBCheckList.Amount.ToString()))
                                                CheckLit.GroupLineAmount[GroupLineLnID] = Convert.ToDecimal(node21.InnerText, CultureInfo.InvariantCulture);

                                            if (node21.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode node22 in node21.ChildNodes)
                                                {
                                                    if (node22.Name.Equals(QBCheckList.FullName.ToString()))
                                                        CheckLit.GroupLineCustomerFullName[GroupLineLnID] = node22.InnerText;
                                                }
                                            }

                                            if (node21.Name.Equals(QBCheckList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode node22 in node21.ChildNodes)
                                                {
                                                    if (node22.Name.Equals(QBBillList.FullName.ToString()))
                                                        CheckLit.GroupLineClassFullName[GroupLineLnID] = node22.InnerText;
                                                }
                                            }

                                            if (node21.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode node22 in node21.ChildNodes)
                                                {
                                                    if (node22.Name.Equals(QBCheckList.FullName.ToString()))
                                                        CheckLit.GroupLineSalesTaxCodeFullName[GroupLineLnID] = node22.InnerText;
                                                }
                                            }

                                            if (node21.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                                CheckLit.GroupLineBillableStatus[GroupLineLnID] = node21.InnerText;
                                        }
                                        // Links the line back to its group. Example: a group of 2
                                        // lines followed by a group of 3 fills slots 0 to 4, with
                                        // GroupLineGroupIndex 0, 0, 1, 1, 1.
                                        CheckLit.GroupLineGroupIndex[GroupLineLnID] = CheckItemGroupLnID;
                                        GroupLineLnID++;
                                    }
                                }
                                // The group index advances once per group, after all its lines
                                // have been tagged with the current value.
                                CheckItemGroupLnID++;
                                // Saves the running line index so the next group in this check
                                // starts after this one's lines; in the example above the second
                                // group starts at slot 2 and CheckGroupLineLnID ends at 5.
                                CheckGroupLineLnID = GroupLineLnID;
                            }
                            #endregion
                        }

                        // The check is added only after all its children are read; Add appends to
                        // this collection, so checks from earlier calls stay in front.
                        Add(CheckLit);
                    }
                    else
                    {
                        // On cancellation the caller gets null, though checks parsed before it are
                        // already in the collection and XmlFileData is already set; RemoveAll
                        // below is skipped.
                        return null;
                    }
                }
                // Empties the parsed document once every check has been copied out; the CheckList
                // objects hold extracted strings and numbers, not the nodes.
                XMLd.RemoveAll();
            }
            // Returns the collection itself rather than a copy, so callers see every check added
            // by this and earlier calls.
            return this;
        }

        #endregion
    }
}
