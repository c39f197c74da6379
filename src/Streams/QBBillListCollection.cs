/*
 * Asks QuickBooks for bills in a date range that match an entity filter, parses the XML reply, and
 * appends one BillList to this collection for each BillRet element, then returns the collection.
 * The raw reply is also kept in XmlFileData. Header fields of a bill are copied as text or
 * decimals. Expense lines, item lines and item-group lines go into parallel arrays, each kind
 * indexed by its own counter, and GroupLineGroupIndex links each sub-line of a group back to its
 * group. The loader form's background worker is checked once per bill, and a cancel request ends
 * the parse with a null result.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using BriveVel;
using System.Xml;
using Streams;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Streams
{
    public partial class QBBillListCollection : Collection<BillList>
    {
        /// <summary>
        /// This function is used to get the list of Bill from Quickbook.
        /// And parse the Bill xml data using the Bill list class.
        /// Then the parsed Bill list is returned to the caller.
        /// </summary>
        public Collection<BillList> PopulateBillList(string QBFileName, DateTime FromDate, DateTime ToDate, string entityFilter, bool flag)
        {
            // s holds the raw XML reply. Only a non-empty reply is parsed; an empty one leaves the
            // collection as it was and returns it.
            string s = string.Empty;
           
               // The request name "BillQueryRq" is passed with the company file name, the date
               // range and the entity filter to the shared query helper, which returns the
               // response as one XML string.
               s = QBCommonUtilities.GetListFromQuickBook("BillQueryRq", QBFileName, FromDate, ToDate, entityFilter); 

            //To capture the Element form xml
            BillList ObjBillList;
            // The open form registered under the name "TransactionImporter" is fetched from the
            // application's open-forms collection so that its loader worker can be polled during
            // the parse.
            TransactionImporter.TransactionImporter Frm = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // Only CancellationPending is read from this worker, once at the start of each bill. A
            // cancel request that arrives while a bill is being parsed takes effect at the next
            // bill.
            BackgroundWorker bw = Frm.backgroundWorkerQBItemLoader;
            // One XmlDocument holds the whole reply, and every bill is read from it in a single
            // pass.
            XmlDocument doc = new XmlDocument();
            // Despite its name, this holds the region's English name, not a date pattern. It is
            // read once and used for every date in the load.
            string dateFormat = string.Empty;
            //This function is used to retrieve the current culture datetime by Region
            dateFormat = RegionInfo.CurrentRegion.EnglishName;
            //Check whether the xml data is empty or not.
            if (s != string.Empty)
            {
                //loads the xml data
                doc.LoadXml(s);
                //To assign the xml string to the XmlFileData
                XmlFileData = s;

                //Get element by using the BillRet
                XmlNodeList BillClassList = doc.GetElementsByTagName(BriveVel.QBBillList.BillRet.ToString());
                //Parses the xml by the element from the looping
                foreach (XmlNode CustNode in BillClassList)
                {
                    // When no cancel is pending, the bill is parsed and added. Otherwise the
                    // method leaves at once through the else branch below.
                    if (!bw.CancellationPending)
                    {
                        // The counters restart for each bill. Expense, item and group lines
                        // each advance their own counter, so index 0 in ExpAmount and index 0 in
                        // ItemAmount belong to different lines.
                        int i = 0;
                        // itemCount indexes the Item* arrays and advances once per ItemLineRet
                        // that sits directly under the bill.
                        int itemCount = 0;
                        // grpCount indexes GroupTxnLineID and ItemGroupRefFullName and advances
                        // once per ItemGroupLineRet. Its value is also written into
                        // GroupLineGroupIndex for each nested line.
                        int grpCount = 0;
                        // lineCount indexes the GroupLine* arrays and advances once per
                        // ItemLineRet nested inside an ItemGroupLineRet.
                        int lineCount = 0;
                        // A new BillList is made for each bill. Any header element missing from
                        // the XML leaves the matching property at its default value.
                        ObjBillList = new BillList();
                        // Every line array except the GroupLine* ones is sized to the bill's total child element count. Each
                        // line is one child element, so no line index can pass that bound. For
                        // example, a bill with 14 children and 3 expense lines fills
                        // TxnLineID[0..2] and leaves slots 3..13 null.
                        ObjBillList.TxnLineID = new string[CustNode.ChildNodes.Count];
                        // AccountRefFullName shares index i with TxnLineID and the Exp* arrays, so
                        // slot i of each of them describes the same expense line.
                        ObjBillList.AccountRefFullName = new string[CustNode.ChildNodes.Count];
                        ObjBillList.ExpAmount = new Nullable<decimal>[CustNode.ChildNodes.Count];
                        ObjBillList.ExpBillableStatus = new string[CustNode.ChildNodes.Count];
                        ObjBillList.ExpclassRefFullName = new string[CustNode.ChildNodes.Count];
                        ObjBillList.ExpCustomerRefFullName = new string[CustNode.ChildNodes.Count];
                        ObjBillList.ExpMemo = new string[CustNode.ChildNodes.Count];
                        ObjBillList.ExpSalesTaxFullName = new string[CustNode.ChildNodes.Count];
                        // ItemTxnLineID, ItemRefFullName, Desc and Cost are indexed by itemCount,
                        // not by i.
                        ObjBillList.ItemTxnLineID = new string[CustNode.ChildNodes.Count];
                        ObjBillList.ItemRefFullName = new string[CustNode.ChildNodes.Count];
                        ObjBillList.Desc = new string[CustNode.ChildNodes.Count];
                        // Cost is nullable, so the slot of a line without a Cost element stays
                        // null rather than zero.
                        ObjBillList.Cost = new Nullable<decimal>[CustNode.ChildNodes.Count];


                        // GroupLine* arrays hold nested lines, so they are sized to the bill's descendant element count.
                        int groupLineSize = CustNode.SelectNodes("descendant::*").Count;
                        // A nested ItemLineRet is a descendant of the bill and not a direct child,
                        // which is why a child count could be too small for these arrays. For
                        // example, a bill whose one group holds 20 lines has few children but more
                        // than 20 descendants, so all 20 lines fit.
                        ObjBillList.GroupLineAmount = new Nullable<decimal>[groupLineSize];
                        ObjBillList.GroupLineBillableStatus = new string[groupLineSize];
                        ObjBillList.GroupLineClassRefFullName = new string[groupLineSize];
                        ObjBillList.GroupLineCost = new Nullable<decimal>[groupLineSize];
                        ObjBillList.GroupLineCustomerRefFullName = new string[groupLineSize];
                        ObjBillList.GroupLineDesc = new string[groupLineSize];
                        ObjBillList.GroupLineItemRefFullName = new string[groupLineSize];
                        ObjBillList.GroupLineQuantity = new Nullable<decimal>[groupLineSize];
                        ObjBillList.GroupLineSalesTaxFullName = new string[groupLineSize];
                        ObjBillList.GroupLineTxnLineID = new string[groupLineSize];
                        // GroupLineGroupIndex is nullable, so slots past the last nested line stay
                        // null and can be told apart from group index 0.
                        ObjBillList.GroupLineGroupIndex = new int?[groupLineSize];
                        ObjBillList.GroupLineUOM = new string[groupLineSize];
                        // Each item group is one direct child of the bill, so the child count
                        // bounds grpCount for GroupTxnLineID.
                        ObjBillList.GroupTxnLineID = new string[CustNode.ChildNodes.Count];

                        // ItemAmount, ItemBillableStatus, ItemClassRefFullName,
                        // ItemCustomerRefFullName, ItemSalesTaxFullName and Quantity are filled at
                        // itemCount.
                        ObjBillList.ItemAmount = new Nullable<decimal>[CustNode.ChildNodes.Count];
                        ObjBillList.ItemBillableStatus = new string[CustNode.ChildNodes.Count];
                        ObjBillList.ItemClassRefFullName = new string[CustNode.ChildNodes.Count];
                        ObjBillList.ItemCustomerRefFullName = new string[CustNode.ChildNodes.Count];
                        // ItemGroupRefFullName is the one array in this block that is filled at
                        // grpCount rather than itemCount.
                        ObjBillList.ItemGroupRefFullName = new string[CustNode.ChildNodes.Count];
                        ObjBillList.ItemSalesTaxFullName = new string[CustNode.ChildNodes.Count];
                        ObjBillList.Quantity = new Nullable<decimal>[CustNode.ChildNodes.Count];

                        //Parse the XmlNodelist
                        foreach (XmlNode Node in CustNode.ChildNodes)
                        {
                            //element "TxnID "
                            if (Node.Name.Equals(BriveVel.QBBillList.TxnID.ToString()))
                            {

                                // Each child is tested against every element name below in turn.
                                // Because the names differ, at most one branch handles a given
                                // child, and children with any other name are skipped. If an
                                // element appears twice, the later value replaces the earlier one.
                                ObjBillList.TxnID = Node.InnerText;
                            }
                            //element "VendorRef"
                            if (Node.Name.Equals(BriveVel.QBBillList.VendorRef.ToString()))
                            {
                                // Only the FullName child of the reference element is read; any
                                // other child of the reference is ignored.
                                foreach (XmlNode SubNode in Node.ChildNodes)
                                {

                                    // If VendorRef has no FullName child, VendorRefFullName keeps
                                    // its default.
                                    if (SubNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                    {

                                        ObjBillList.VendorRefFullName = SubNode.InnerText;
                                    }

                                }
                            }
                            //element "APAccountRef"
                            if (Node.Name.Equals(BriveVel.QBBillList.APAccountRef.ToString()))
                            {
                                // APAccountRef is read like VendorRef: its FullName child is taken
                                // and the rest of the reference is ignored.
                                foreach (XmlNode SubNode in Node.ChildNodes)
                                {
                                    if (SubNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                    {
                                        ObjBillList.APAccountRefFullName = SubNode.InnerText;
                                    }
                                }

                            }
                            //element "TxnDate"
                            if (Node.Name.Equals(BriveVel.QBBillList.TxnDate.ToString()))
                            {
                                // A date that cannot be parsed must not end the load, so the parse
                                // is wrapped here, unlike the decimal fields.
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture's date
                                    // rules. On failure the catch below stores the raw text as it
                                    // came.
                                    DateTime TxnDate = Convert.ToDateTime(Node.InnerText);
                                    // This compares the region's English name as text, not a
                                    // culture code. Only an exact "United States" match gives
                                    // month-first dates; every other name gives day-first. For
                                    // example, 2024-03-07 becomes 03/07/2024 or 07/03/2024.
                                    if (dateFormat == "United States")
                                    {

                                        // For example, a TxnDate of 2024-03-07 is stored as
                                        // "03/07/2024" on this branch.
                                        ObjBillList.TxnDate = TxnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {

                                        // The same 2024-03-07 is stored as "07/03/2024" here. The
                                        // result is a string, so callers get text in one of two
                                        // layouts and no DateTime.
                                        ObjBillList.TxnDate = TxnDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // The unparsed element text is kept, so TxnDate may hold a
                                    // value in neither of the two layouts above.
                                    ObjBillList.TxnDate = Node.InnerText;
                                }

                            }
                            //element "DueDate"
                            if (Node.Name.Equals(BriveVel.QBBillList.DueDate.ToString()))
                            {
                                try
                                {
                                    // DueDate uses the same parse, region test and raw-text
                                    // fallback as TxnDate.
                                    DateTime DueDate = Convert.ToDateTime(Node.InnerText);
                                    if (dateFormat == "United States")
                                    {

                                        ObjBillList.DueDate = DueDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {

                                        ObjBillList.DueDate = DueDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // As with TxnDate, text that will not parse is stored exactly
                                    // as received.
                                    ObjBillList.DueDate = Node.InnerText;
                                }

                            }
                            //element "AmountDue"
                            if (Node.Name.Equals(BriveVel.QBBillList.AmountDue.ToString()))
                            {
                                // Convert.ToDecimal uses the invariant culture and is not inside a
                                // try. Text it cannot parse throws out of the whole method, and
                                // bills added before that point stay in the collection.
                                ObjBillList.AmountDue = Convert.ToDecimal(Node.InnerText, CultureInfo.InvariantCulture);
                            }
                            //element "CurrencyRef"
                            if (Node.Name.Equals(BriveVel.QBBillList.CurrencyRef.ToString()))
                            {
                                // Only the FullName child of CurrencyRef is kept, in
                                // CurrencyRefFullName.
                                foreach (XmlNode SubNode in Node.ChildNodes)
                                {
                                    if (SubNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                    {

                                        ObjBillList.CurrencyRefFullName = SubNode.InnerText;
                                    }
                                }

                            }
                            //element "ExchangeRate"
                            if (Node.Name.Equals(BriveVel.QBBillList.ExchangeRate.ToString()))
                            {
                                // ExchangeRate is parsed with the same uncaught conversion as the
                                // amounts.
                                ObjBillList.ExchangeRate = Convert.ToDecimal(Node.InnerText, CultureInfo.InvariantCulture);
                            }
                            //element "AmountDueInHomeCurrency"
                            if (Node.Name.Equals(BriveVel.QBBillList.AmountDueInHomeCurrency.ToString()))
                            {
                                // The home-currency amount uses the same invariant-culture
                                // conversion with no catch. For example, "1250.50" gives 1250.50m,
                                // and "1,250.50" throws a FormatException.
                                ObjBillList.AmountDueInHomecurrency = Convert.ToDecimal(Node.InnerText, CultureInfo.InvariantCulture);
                            }
                            //element "RefNumber"
                            if (Node.Name.Equals(BriveVel.QBBillList.RefNumber.ToString()))
                            {
                                // RefNumber is copied as text with no trimming or length check.
                                ObjBillList.RefNumber = Node.InnerText;
                            }
                            //element "TermsRef"
                            if (Node.Name.Equals(BriveVel.QBBillList.TermsRef.ToString()))
                            {
                                foreach (XmlNode SubNode in Node.ChildNodes)
                                {
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        // The last FullName found under TermsRef becomes
                                        // TermsRefFullName.
                                        ObjBillList.TermsRefFullName = SubNode.InnerText;
                                    }
                                }
                            }
                            // element "Memo"
                            if (Node.Name.Equals(BriveVel.QBBillList.Memo.ToString()))
                            {
                                // The header Memo sits directly under the bill. An expense line's
                                // Memo goes to ExpMemo instead, because that one is read only
                                // inside the ExpenseLineRet branch.
                                ObjBillList.Memo = Node.InnerText;
                            }
                            //element "IsTaxIncluded"
                            if (Node.Name.Equals(BriveVel.QBBillList.IsTaxIncluded.ToString()))
                            {
                                // IsTaxIncluded is kept as the element's text, for example "true",
                                // and is not converted to a bool.
                                ObjBillList.IsTaxIncluded = Node.InnerText;
                            }
                            //element "SalesTaxCodeRef"
                            if (Node.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode SubNode in Node.ChildNodes)
                                {
                                    if (SubNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                    {
                                        // The bill-level sales tax code goes into
                                        // SalesTaxCodeRefFullName. Line-level codes are stored in
                                        // the per-line arrays further down.
                                        ObjBillList.SalesTaxCodeRefFullName = SubNode.InnerText;
                                    }
                                }
                            }
                            //element "IsPaid"
                            if (Node.Name.Equals(BriveVel.QBBillList.IsPaid.ToString()))
                            {
                                // IsPaid is also kept as raw text, not as a bool.
                                ObjBillList.IsPaid = Node.InnerText;
                            }
                            //element "LinkedTxn"
                            if (Node.Name.Equals(BriveVel.QBBillList.LinkedTxn.ToString()))
                            {
                                // Only the TxnID child of LinkedTxn is read. A bill with several
                                // LinkedTxn elements writes LinkedTxnID each time, so the last one
                                // wins.
                                foreach (XmlNode SubNode in Node.ChildNodes)
                                {
                                    if (SubNode.Name.Equals(BriveVel.QBBillList.TxnID.ToString()))
                                    {
                                        // Only one linked transaction ID is held per bill, in
                                        // LinkedTxnID.
                                        ObjBillList.LinkedTxnID = SubNode.InnerText;
                                    }
                                }
                            }
                            //element "OpenAmount"
                            if (Node.Name.Equals(BriveVel.QBBillList.OpenAmount.ToString()))
                            {
                                // OpenAmount is converted like the other amounts: invariant
                                // culture, with no catch.
                                ObjBillList.OpenAmount = Convert.ToDecimal(Node.InnerText, CultureInfo.InvariantCulture);
                            }
                            //element "ExpenseLineRet"
                            if (Node.Name.Equals(BriveVel.QBBillList.ExpenseLineRet.ToString()))
                            {

                                // Each child of an ExpenseLineRet is stored at index i. A child
                                // that appears twice in the same line overwrites its slot.
                                foreach (XmlNode SubNode in Node.ChildNodes)
                                {
                                    //element "TxnLineID"
                                    if (SubNode.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                    {
                                        // IDs longer than 36 characters are cut to their first 36.
                                        // For example, a 40-character ID keeps characters 0
                                        // through 35, and the rest are dropped.
                                        if (SubNode.InnerText.Length > 36)
                                        {
                                            // Remove(36, Length - 36) keeps the first 36
                                            // characters, then Trim strips whitespace from both
                                            // ends. The shorter branch below stores the text
                                            // untrimmed.
                                            ObjBillList.TxnLineID[i] = SubNode.InnerText.Remove(36, SubNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            ObjBillList.TxnLineID[i] = SubNode.InnerText;
                                        }

                                    }
                                    //element "AccountRef"
                                    if (SubNode.Name.Equals(BriveVel.QBBillList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode SubChildNode in SubNode.ChildNodes)
                                        {
                                            if (SubChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                // The last FullName found under AccountRef goes into
                                                // AccountRefFullName at slot i.
                                                ObjBillList.AccountRefFullName[i] = SubChildNode.InnerText;
                                            }
                                        }
                                    }
                                    //element "Amount"
                                    if (SubNode.Name.Equals(BriveVel.QBBillList.Amount.ToString()))
                                    {
                                        // The expense amount is stored at ExpAmount[i]. Text that
                                        // will not parse throws out of the method, as it does for
                                        // the header amounts.
                                        ObjBillList.ExpAmount[i] = Convert.ToDecimal(SubNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    //element "Memo"
                                    if (SubNode.Name.Equals(BriveVel.QBBillList.Memo.ToString()))
                                    {
                                        // An expense line's memo goes to ExpMemo[i] and leaves the
                                        // bill's own Memo untouched.
                                        ObjBillList.ExpMemo[i] = SubNode.InnerText;
                                    }
                                    //element "CustomerRef"
                                    if (SubNode.Name.Equals(BriveVel.QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode SubChildNode in SubNode.ChildNodes)
                                        {
                                            if (SubChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                // The customer full name for this expense line is
                                                // written at slot i.
                                                ObjBillList.ExpCustomerRefFullName[i] = SubChildNode.InnerText;
                                            }
                                        }
                                    }
                                    //element "ClassRef"
                                    if (SubNode.Name.Equals(BriveVel.QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode SubChildNode in SubNode.ChildNodes)
                                        {
                                            if (SubChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                // The class full name for this expense line is
                                                // written at slot i.
                                                ObjBillList.ExpclassRefFullName[i] = SubChildNode.InnerText;
                                            }
                                        }
                                    }
                                    //element "SalesTaxCodeRef"
                                    if (SubNode.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode SubChildNode in SubNode.ChildNodes)
                                        {
                                            if (SubChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                // The sales tax code full name for this expense line
                                                // is written at slot i.
                                                ObjBillList.ExpSalesTaxFullName[i] = SubChildNode.InnerText;
                                            }
                                        }
                                    }
                                    //element "BillableStatus"
                                    if (SubNode.Name.Equals(BriveVel.QBBillList.BillableStatus.ToString()))
                                    {
                                        // BillableStatus is kept as text at slot i.
                                        ObjBillList.ExpBillableStatus[i] = SubNode.InnerText;
                                    }
                                }
                                // i advances once per expense line, whatever children that line
                                // had. A line without, say, a Memo leaves ExpMemo[i] null, and the
                                // later lines still stay aligned across all the Exp arrays.
                                i++;

                            }
                            //element "ItemLineRet"
                            if (Node.Name.Equals(BriveVel.QBBillList.ItemLineRet.ToString()))
                            {
                                // Only ItemLineRet elements directly under the bill reach this
                                // branch. Item lines inside a group are handled in the
                                // ItemGroupLineRet branch below.
                                foreach (XmlNode SubNode in Node.ChildNodes)
                                {
                                    //element "TxnLineID"
                                    if (SubNode.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                    {
                                        if (SubNode.InnerText.Length > 36)
                                        {
                                            // The same 36-character cut and trim used for expense
                                            // line IDs applies to item line IDs.
                                            ObjBillList.ItemTxnLineID[itemCount] = SubNode.InnerText.Remove(36, SubNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            ObjBillList.ItemTxnLineID[itemCount] = SubNode.InnerText;
                                        }

                                    }
                                    //element "ItemRef"
                                    if (SubNode.Name.Equals(BriveVel.QBBillList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode SubChildNode in SubNode.ChildNodes)
                                        {
                                            if (SubChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                // The last FullName found under ItemRef is stored at
                                                // itemCount.
                                                ObjBillList.ItemRefFullName[itemCount] = SubChildNode.InnerText;
                                            }
                                        }
                                    }
                                    //element "Desc"
                                    if (SubNode.Name.Equals(BriveVel.QBBillList.Desc.ToString()))
                                    {
                                        // Desc is copied as text at itemCount.
                                        ObjBillList.Desc[itemCount] = SubNode.InnerText;
                                    }
                                    //element "Quantity"
                                    if (SubNode.Name.Equals(BriveVel.QBBillList.Quantity.ToString()))
                                    {
                                        // Quantity is converted with the invariant culture. For
                                        // example, "2.5" gives 2.5m, while "2,5" throws.
                                        ObjBillList.Quantity[itemCount] = Convert.ToDecimal(SubNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    //element "UnitOfMeasure"
                                    if (SubNode.Name.Equals(BriveVel.QBBillList.UnitOfMeasure.ToString()))
                                    {
                                        ObjBillList.UOM[itemCount] = SubNode.InnerText;
                                    }
                                    //element "Cost"
                                    if (SubNode.Name.Equals(BriveVel.QBBillList.Cost.ToString()))
                                    {
                                        // Cost is converted the same way as Quantity and is stored
                                        // at itemCount.
                                        ObjBillList.Cost[itemCount] = Convert.ToDecimal(SubNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    //element "Amount"
                                    if (SubNode.Name.Equals(BriveVel.QBBillList.Amount.ToString()))
                                    {
                                        // The item line's Amount goes to ItemAmount, kept apart
                                        // from ExpAmount, which is indexed by i.
                                        ObjBillList.ItemAmount[itemCount] = Convert.ToDecimal(SubNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    //element "CustomerRef"
                                    if (SubNode.Name.Equals(BriveVel.QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode SubChildNode in SubNode.ChildNodes)
                                        {
                                            if (SubChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                // The customer full name for this item line is
                                                // written at itemCount.
                                                ObjBillList.ItemCustomerRefFullName[itemCount] = SubChildNode.InnerText;
                                            }
                                        }
                                    }
                                    //element "ClassRef"
                                    if (SubNode.Name.Equals(BriveVel.QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode SubChildNode in SubNode.ChildNodes)
                                        {
                                            if (SubChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                // The class full name for this item line is written
                                                // at itemCount.
                                                ObjBillList.ItemClassRefFullName[itemCount] = SubChildNode.InnerText;
                                            }
                                        }
                                    }
                                    //element "SalesTaxCodeRef"
                                    if (SubNode.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode SubChildNode in SubNode.ChildNodes)
                                        {
                                            if (SubChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                // The sales tax code full name for this item line is
                                                // written at itemCount.
                                                ObjBillList.ItemSalesTaxFullName[itemCount] = SubChildNode.InnerText;
                                            }
                                        }
                                    }
                                    //element "BillableStatus"
                                    if (SubNode.Name.Equals(BriveVel.QBBillList.BillableStatus.ToString()))
                                    {
                                        // The item line's BillableStatus is kept as text at
                                        // itemCount.
                                        ObjBillList.ItemBillableStatus[itemCount] = SubNode.InnerText;
                                    }
                                }
                                // itemCount advances once per direct item line, so a line that
                                // lacks some children still takes exactly one slot.
                                itemCount++;
                            }
                            //element "ItemGroupLineRet"
                            if (Node.Name.Equals(BriveVel.QBBillList.ItemGroupLineRet.ToString()))
                            {
                                // lineCount runs on across every ItemGroupLineRet of the bill,
                                // so a later group's lines follow those of earlier groups in the
                                // GroupLine* arrays.
                                foreach (XmlNode SubNode in Node.ChildNodes)
                                {
                                    //element "TxnLineID"
                                    if (SubNode.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                    {
                                        // The group's own line ID is cut and trimmed under the
                                        // same 36-character rule and stored at grpCount.
                                        if (SubNode.InnerText.Length > 36)
                                        {
                                            ObjBillList.GroupTxnLineID[grpCount] = SubNode.InnerText.Remove(36, SubNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            ObjBillList.GroupTxnLineID[grpCount] = SubNode.InnerText;
                                        }

                                    }
                                    //element "ItemGroupRef"
                                    if (SubNode.Name.Equals(BriveVel.QBBillList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode SubChildNode in SubNode.ChildNodes)
                                        {
                                            if (SubChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                // The group's item-group full name is stored at
                                                // grpCount in ItemGroupRefFullName.
                                                ObjBillList.ItemGroupRefFullName[grpCount] = SubChildNode.InnerText;
                                            }
                                        }
                                    }
                                    //element "ItemLineRet"
                                    if (SubNode.Name.Equals(BriveVel.QBBillList.ItemLineRet.ToString()))
                                    {
                                        // A nested ItemLineRet fills the GroupLine* arrays at
                                        // lineCount and none of the Item* arrays, so group
                                        // sub-lines never take item-line slots.
                                        foreach (XmlNode SubChildNode in SubNode.ChildNodes)
                                        {
                                            if (SubChildNode.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                            {
                                                //element "TxnLineID"
                                                if (SubChildNode.InnerText.Length > 36)
                                                {
                                                    // A nested line ID longer than 36 characters is cut
                                                    // to its first 36 and trimmed, as for the other line
                                                    // kinds.
                                                    ObjBillList.GroupLineTxnLineID[lineCount] = SubChildNode.InnerText.Remove(36, SubChildNode.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    ObjBillList.GroupLineTxnLineID[lineCount] = SubChildNode.InnerText;
                                                }

                                            }
                                            //element "ItemRef"
                                            if (SubChildNode.Name.Equals(BriveVel.QBBillList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode SubChildRefNode in SubChildNode.ChildNodes)
                                                {
                                                    if (SubChildRefNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                    {
                                                        // The last FullName found under the nested ItemRef
                                                        // is stored at lineCount.
                                                        ObjBillList.GroupLineItemRefFullName[lineCount] = SubChildRefNode.InnerText;
                                                    }
                                                }
                                            }
                                            //element "Desc"
                                            if (SubChildNode.Name.Equals(BriveVel.QBBillList.Desc.ToString()))
                                            {
                                                // The nested line's Desc goes to GroupLineDesc,
                                                // separate from the Desc array used for direct item
                                                // lines.
                                                ObjBillList.GroupLineDesc[lineCount] = SubChildNode.InnerText;
                                            }
                                            //element "Quantity"
                                            if (SubChildNode.Name.Equals(BriveVel.QBBillList.Quantity.ToString()))
                                            {
                                                // A nested quantity is converted with the invariant
                                                // culture, and text that will not parse throws out
                                                // of the method.
                                                ObjBillList.GroupLineQuantity[lineCount] = Convert.ToDecimal(SubChildNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            //element "UnitOfMeasure"
                                            if (SubChildNode.Name.Equals(BriveVel.QBBillList.UnitOfMeasure.ToString()))
                                            {
                                                // The nested line's unit of measure is kept as text
                                                // in GroupLineUOM.
                                                ObjBillList.GroupLineUOM[lineCount] = SubChildNode.InnerText;
                                            }
                                            //element "Cost"
                                            if (SubChildNode.Name.Equals(BriveVel.QBBillList.Cost.ToString()))
                                            {
                                                // The nested line's Cost is converted like the other
                                                // decimals and stored at lineCount.
                                                ObjBillList.GroupLineCost[lineCount] = Convert.ToDecimal(SubChildNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            //element "Amount"
                                            if (SubChildNode.Name.Equals(BriveVel.QBBillList.Amount.ToString()))
                                            {
                                                // The nested line's Amount is stored in
                                                // GroupLineAmount at lineCount.
                                                ObjBillList.GroupLineAmount[lineCount] = Convert.ToDecimal(SubChildNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            //element "CustomerRef"
                                            if (SubChildNode.Name.Equals(BriveVel.QBBillList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode SubChildRefNode in SubChildNode.ChildNodes)
                                                {
                                                    if (SubChildRefNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                    {
                                                        // The customer full name for the nested line is
                                                        // written at lineCount.
                                                        ObjBillList.GroupLineCustomerRefFullName[lineCount] = SubChildRefNode.InnerText;
                                                    }
                                                }
                                            }
                                            //element "ClassRef"
                                            if (SubChildNode.Name.Equals(BriveVel.QBBillList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode SubChildRefNode in SubChildNode.ChildNodes)
                                                {
                                                    if (SubChildRefNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                    {
                                                        // The class full name for the nested line is written
                                                        // at lineCount.
                                                        ObjBillList.GroupLineClassRefFullName[lineCount] = SubChildRefNode.InnerText;
                                                    }
                                                }
                                            }
                                            //element "SalesTaxCodeRef"
                                            if (SubChildNode.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode SubChildRefNode in SubChildNode.ChildNodes)
                                                {
                                                    if (SubChildRefNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                    {
                                                        // The sales tax code full name for the nested line
                                                        // is written at lineCount.
                                                        ObjBillList.GroupLineSalesTaxFullName[lineCount] = SubChildRefNode.InnerText;
                                                    }
                                                }
                                            }
                                            //element "BillableStatus"
                                            if (SubChildNode.Name.Equals(BriveVel.QBBillList.BillableStatus.ToString()))
                                            {
                                                // The nested line's BillableStatus is kept as text
                                                // at lineCount.
                                                ObjBillList.GroupLineBillableStatus[lineCount] = SubChildNode.InnerText;
                                            }
                                        }
                                        // The owning group's index is stored beside each nested
                                        // line, because lineCount does not restart per group. For
                                        // example, a first group with two lines and a second with
                                        // one give GroupLineGroupIndex [0, 0, 1], and lineCount
                                        // ends at 3.
                                        ObjBillList.GroupLineGroupIndex[lineCount] = grpCount;
                                        // lineCount advances once per nested line and carries on
                                        // across groups, so the sub-lines of all groups sit one
                                        // after another.
                                        lineCount++;
                                    }
                                }
                                // grpCount advances once per group, even for a group with no
                                // nested lines, so GroupTxnLineID and ItemGroupRefFullName stay
                                // aligned by group.
                                grpCount++;
                            }
                        }
                        // The bill is appended only after all of its children are parsed. The
                        // collection is not cleared first, so a second call adds to the bills from
                        // earlier calls.
                        Add(ObjBillList);
                    }
                    else
                    {
                        // A cancel request returns null straight away. Bills already added stay in
                        // this collection, and the RemoveAll call below is not reached.
                        return null;
                    }
                }
                // The loaded document's nodes are cleared only after every bill has been parsed
                // without a cancel request.
                doc.RemoveAll();
            }
            //Returns the parsed result as Bill List.
            return this;
        }
    }
}
