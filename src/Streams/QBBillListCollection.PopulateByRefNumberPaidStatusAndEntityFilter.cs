/*
 * Fetches bill transactions as XML and appends one BillList per BillRet element to this
 * collection. PopulateBillList passes the request name "BillQueryRq", the file name, a
 * reference-number range, a paid status and an entity filter to
 * QBCommonUtilities.GetListFromQuickBookRefPaid, and stores the returned text in XmlFileData. It
 * then walks each BillRet's child elements. Header values go into scalar fields, and expense, item
 * and group lines go into parallel arrays indexed by line position. Dates are reformatted by
 * region, amounts parse with the invariant culture, and line IDs are cut to 36 characters. The
 * open TransactionImporter form's item-loader worker is polled before each bill, and a pending
 * cancellation makes the method return null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Globalization;
using enBillList = BriveVel.QBBillList;
using enInvoicesList = BriveVel.QBInvoicesList;

namespace Streams
{
    /// <summary>
    /// This class builds a QBBillListCollection object that tabulates the header and item elems
    /// of a QuickBook Bill Transaction on the QuickBook Data File. 
    /// </summary>
    public partial class QBBillListCollection : System.Collections.ObjectModel.Collection<BillList>
    {
        /// <summary>
        /// This method Populate the QBBillListCollection from quickbook xml file
        /// </summary>
        /// <returns>QBBillListCollection</returns>
        public Collection<BillList> PopulateBillList(string QBFileName, string FromRefnum, string ToRefnum, string PaidStatus, string entityFilter)
        {
            string xmlOutput = string.Empty;
            // The helper receives all five arguments unchanged. Its result is read as XML below,
            // and an empty string skips parsing altogether.
            xmlOutput = QBCommonUtilities.GetListFromQuickBookRefPaid("BillQueryRq", QBFileName, FromRefnum, ToRefnum, PaidStatus, entityFilter);
            
            BillList oBillList;
            // Looks up the open form by the key "TransactionImporter". If no such form is open,
            // the cast yields null and reading its worker on the next line throws, so this method
            // needs that form to be open when it is called.
            TransactionImporter.TransactionImporter frmtransactionImporter=(TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // Only this worker's CancellationPending flag is read. Nothing here reports progress
            // or touches the worker otherwise.
            System.ComponentModel.BackgroundWorker backgroundWorkerImporter = frmtransactionImporter.backgroundWorkerQBItemLoader;
            
            XmlDocument xmldoc = new XmlDocument();
            string regionalBaseSettings = string.Empty;
            // Read once per call, so every date parsed in this run is formatted the same way.
            regionalBaseSettings = RegionInfo.CurrentRegion.EnglishName;


            // An empty response leaves existing items untouched, and the method still returns this
            // collection.
            if (xmlOutput != string.Empty)
            {
                var xmlNodelist = default(XmlNodeList);
                var xmlNode = default(XmlNode);
// These counters are declared once and reset for each bill. Each holds the next free slot in its
// own family of per-line arrays.
int intExpIndex, intItemIndex, intGroupIndex;
                XmlNode xmlchildNode;
                DateTime dt, dt1;
                int IgrpLineitemCounter;
                // LoadXml throws on malformed text. Nothing here catches that, so the exception
                // reaches the caller before any bill is added.
                xmldoc.LoadXml(xmlOutput);
                // Keeps the whole raw response, replacing the text stored by any earlier call.
                XmlFileData = xmlOutput;

                // GetElementsByTagName matches BillRet elements at any depth, in document order,
                // so bills are added in the order the response lists them.
                xmlNodelist = xmldoc.GetElementsByTagName(enBillList.BillRet.ToString());

                //Lets go thro the list and add it into array.
                foreach (XmlNode xmlNode_loopVariable in xmlNodelist)
                {
                    xmlNode = xmlNode_loopVariable;
                    // Cancellation is checked before each bill, not while one is being read. A
                    // bill that has passed this check is fully parsed and added first.
                    if(!backgroundWorkerImporter.CancellationPending)
                    { 

                    // Resetting here restarts every line index at 0 for the new bill, matching the
                    // fresh arrays allocated below.
                    intExpIndex = 0;
                    intItemIndex = 0;
                    intGroupIndex = 0;
                    IgrpLineitemCounter = 0;
                    // A new BillList for each bill, so no header or line data carries over from
                    // the previous bill.
                    oBillList = new BillList();

                    // Every per-line array is sized to the number of child elements of this
                    // BillRet. Each expense, item or group line is itself one child element, so no
                    // line index can reach that size. The GroupLine arrays also fit every item line
                    // nested in the bill's groups. Unused slots stay null.
                    int intGroupLineSize = Math.Max(xmlNode.ChildNodes.Count, xmlNode.SelectNodes(enBillList.ItemGroupLineRet.ToString() + "/" + enBillList.ItemLineRet.ToString()).Count);
                    // TxnLineID holds expense line IDs. It and the AccountRef and Exp arrays that
                    // follow share the slot number intExpIndex.
                    oBillList.TxnLineID = new string[xmlNode.ChildNodes.Count];
                    oBillList.AccountRefFullName = new string[xmlNode.ChildNodes.Count];
                    oBillList.ExpAmount = new decimal?[xmlNode.ChildNodes.Count];
                    oBillList.ExpBillableStatus = new string[xmlNode.ChildNodes.Count];
                    oBillList.ExpclassRefFullName = new string[xmlNode.ChildNodes.Count];
                    oBillList.ExpCustomerRefFullName = new string[xmlNode.ChildNodes.Count];
                    oBillList.ExpMemo = new string[xmlNode.ChildNodes.Count];
                    oBillList.ExpSalesTaxFullName = new string[xmlNode.ChildNodes.Count];
                    // ItemTxnLineID, ItemRefFullName, Desc, Cost, UOM, ItemAmount,
                    // ItemBillableStatus, ItemClassRefFullName, ItemCustomerRefFullName,
                    // ItemSalesTaxFullName and Quantity are filled at intItemIndex, one slot per
                    // ItemLineRet directly under the bill.
                    oBillList.ItemTxnLineID = new string[xmlNode.ChildNodes.Count];
                    oBillList.ItemRefFullName = new string[xmlNode.ChildNodes.Count];
                    oBillList.Desc = new string[xmlNode.ChildNodes.Count];
                    oBillList.Cost = new decimal?[xmlNode.ChildNodes.Count];
                    // The GroupLine arrays use IgrpLineitemCounter, which runs across all groups
                    // of the bill. They therefore need room for every nested line of the bill, not
                    // just one group's lines.
                    oBillList.GroupLineAmount = new decimal?[intGroupLineSize];
                    oBillList.GroupLineBillableStatus = new string[intGroupLineSize];
                    oBillList.GroupLineClassRefFullName = new string[intGroupLineSize];
                    oBillList.GroupLineCost = new decimal?[intGroupLineSize];
                    oBillList.GroupLineCustomerRefFullName = new string[intGroupLineSize];
                    oBillList.GroupLineDesc = new string[intGroupLineSize];
                    oBillList.GroupLineItemRefFullName = new string[intGroupLineSize];
                    oBillList.GroupLineQuantity = new decimal?[intGroupLineSize];
                    oBillList.GroupLineSalesTaxFullName = new string[intGroupLineSize];
                    oBillList.GroupLineTxnLineID = new string[intGroupLineSize];
                    oBillList.GroupLineGroupIndex = new int?[intGroupLineSize];
                    oBillList.GroupLineUOM = new string[intGroupLineSize];
                    oBillList.UOM = new string[xmlNode.ChildNodes.Count];
                    // GroupTxnLineID and ItemGroupRefFullName are indexed by intGroupIndex, with
                    // one slot per ItemGroupLineRet.
                    oBillList.GroupTxnLineID = new string[xmlNode.ChildNodes.Count];
                    oBillList.ItemAmount = new decimal?[xmlNode.ChildNodes.Count];
                    oBillList.ItemBillableStatus = new string[xmlNode.ChildNodes.Count];
                    oBillList.ItemClassRefFullName = new string[xmlNode.ChildNodes.Count];
                    oBillList.ItemCustomerRefFullName = new string[xmlNode.ChildNodes.Count];
                    oBillList.ItemGroupRefFullName = new string[xmlNode.ChildNodes.Count];
                    oBillList.ItemSalesTaxFullName = new string[xmlNode.ChildNodes.Count];
                    oBillList.Quantity = new decimal?[xmlNode.ChildNodes.Count];

                    // Each child element's name is compared with every expected name in turn. An
                    // unmatched element is ignored, and a repeated header element overwrites the
                    // value stored earlier.
                    foreach (XmlNode xmlchildNode_loopVariable in xmlNode.ChildNodes)
                    {
                        xmlchildNode = xmlchildNode_loopVariable;

                        // Element names come from enBillList member names through ToString, so
                        // renaming an enum member changes which element is read.
                        if (xmlchildNode.Name.Equals(enBillList.TxnID.ToString()))
                            oBillList.TxnID = xmlchildNode.InnerText;

                        // From this reference, and from the other header references below, only
                        // the FullName child is copied. Any other children of the reference are
                        // skipped.
                        if (xmlchildNode.Name.Equals(enBillList.VendorRef.ToString()))
                        {
                            foreach (XmlNode xmlchildnodeVendor in xmlchildNode.ChildNodes)
                            {
                                if (xmlchildnodeVendor.Name.Equals(enBillList.FullName.ToString()))
                                    oBillList.VendorRefFullName = xmlchildnodeVendor.InnerText;
                            }
                        }
                        if (xmlchildNode.Name.Equals(enBillList.APAccountRef.ToString()))
                        {
                            foreach (XmlNode xmlchildnodeAPAcc in xmlchildNode.ChildNodes)
                            {
                                if (xmlchildnodeAPAcc.Name.Equals(enBillList.FullName.ToString()))
                                    oBillList.APAccountRefFullName = xmlchildnodeAPAcc.InnerText;
                            }
                        }

                        if (xmlchildNode.Name.Equals(enBillList.TxnDate.ToString()) )
                        {
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. If
                                    // parsing fails, the catch stores the raw element text instead
                                    // of a formatted date.
                                    dt = System.Convert.ToDateTime(xmlchildNode.InnerText);
                                    // The output order depends on the region's English name, not
                                    // the culture. Only the exact name "United States" gives month
                                    // first. Any other region gives day first.
                                    if (regionalBaseSettings == "United States")
                                        oBillList.TxnDate = dt.ToString("MM/dd/yyyy");
                                    else
                                        oBillList.TxnDate = dt.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    oBillList.TxnDate = xmlchildNode.InnerText;
                                }
                           
                        }
                        // Uses the same region test and raw-text fallback as TxnDate, so both
                        // dates of one bill share a format whenever both parse.
                        if (xmlchildNode.Name.Equals(enBillList.DueDate.ToString()) )
                        {
                                try
                                {
                                    dt1 = System.Convert.ToDateTime(xmlchildNode.InnerText);
                                    if (regionalBaseSettings == "United States")
                                        oBillList.DueDate = dt1.ToString("MM/dd/yyyy");
                                    else
                                        oBillList.DueDate = dt1.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    oBillList.DueDate = xmlchildNode.InnerText;
                                }
                        }
                        // With the invariant culture, text such as 1234.50 reads as one thousand
                        // two hundred thirty-four and a half, even where the comma is the decimal
                        // separator. A malformed number throws, is not caught here, and ends the
                        // whole call.
                        if (xmlchildNode.Name.Equals(enBillList.AmountDue.ToString()))
                            oBillList.AmountDue = System.Convert.ToDecimal (xmlchildNode.InnerText, CultureInfo.InvariantCulture);
                        if (xmlchildNode.Name.Equals(enBillList.CurrencyRef.ToString()))
                        {
                            foreach (XmlNode xmlchildnodeCurr in xmlchildNode.ChildNodes)
                            {
                                if (xmlchildnodeCurr.Name.Equals(enBillList.FullName.ToString()))
                                    oBillList.CurrencyRefFullName = xmlchildnodeCurr.InnerText;
                            }
                        }
                        // Parsed the same way as AmountDue. When the element is absent, the field
                        // is simply not assigned by this method.
                        if (xmlchildNode.Name.Equals(enBillList.ExchangeRate.ToString()))
                            oBillList.ExchangeRate = System.Convert.ToDecimal(xmlchildNode.InnerText, CultureInfo.InvariantCulture);
                        if (xmlchildNode.Name.Equals(enBillList.AmountDueInHomeCurrency.ToString()))
                            oBillList.AmountDueInHomecurrency = System.Convert.ToDecimal (xmlchildNode.InnerText, CultureInfo.InvariantCulture);
                        // RefNumber is kept as raw text, so leading zeros and letters are
                        // preserved.
                        if (xmlchildNode.Name.Equals(enBillList.RefNumber.ToString()))
                            oBillList.RefNumber = (xmlchildNode.InnerText); 
                        if (xmlchildNode.Name.Equals(enBillList.TermsRef.ToString()))
                        {
                            foreach (XmlNode xmlchildnodeTerms in xmlchildNode.ChildNodes)
                            {
                                if (xmlchildnodeTerms.Name.Equals(enInvoicesList.FullName.ToString()))
                                    oBillList.TermsRefFullName = xmlchildnodeTerms.InnerText;
                            }
                        }
                        if (xmlchildNode.Name.Equals(enBillList.Memo.ToString()))
                            oBillList.Memo = (xmlchildNode.InnerText);
                        // Stored as the element's text rather than converted to a boolean, as is
                        // IsPaid below.
                        if (xmlchildNode.Name.Equals(enBillList.IsTaxIncluded.ToString()))
                            oBillList.IsTaxIncluded = (xmlchildNode.InnerText);

                        // This is the header-level tax code. SalesTaxCodeRef elements inside lines
                        // are read separately into the per-line arrays.
                        if (xmlchildNode.Name.Equals(enBillList.SalesTaxCodeRef.ToString()))
                        {
                            foreach (XmlNode xmlchildnodeSalesTax in xmlchildNode.ChildNodes)
                            {
                                if (xmlchildnodeSalesTax.Name.Equals(enBillList.FullName.ToString()))
                                    oBillList.SalesTaxCodeRefFullName = xmlchildnodeSalesTax.InnerText;
                            }
                        }
                        if (xmlchildNode.Name.Equals(enBillList.IsPaid.ToString()))
                            oBillList.IsPaid = (xmlchildNode.InnerText);
                        // Every LinkedTxn element overwrites LinkedTxnID. When a bill has several
                        // linked transactions, only the TxnID of the last one remains.
                        if (xmlchildNode.Name.Equals(enBillList.LinkedTxn.ToString()))
                        {
                            foreach (XmlNode xmlchildnodeLinkTxn in xmlchildNode.ChildNodes)
                            {
                                if (xmlchildnodeLinkTxn.Name.Equals(enBillList.TxnID.ToString()))
                                    oBillList.LinkedTxnID = xmlchildnodeLinkTxn.InnerText;
                            }
                        }
                        if (xmlchildNode.Name.Equals(enBillList.OpenAmount.ToString()))
                            oBillList.OpenAmount = System.Convert.ToDecimal(xmlchildNode.InnerText, CultureInfo.InvariantCulture);
                        // Each ExpenseLineRet fills slot intExpIndex across the expense arrays. A
                        // field the line lacks stays null in that slot.
                        if (xmlchildNode.Name.Equals(enBillList.ExpenseLineRet.ToString()))
                        {
                            foreach (XmlNode xmlgchildnodeExp in xmlchildNode.ChildNodes)
                            {
                                if (xmlgchildnodeExp.Name.Equals(enBillList.TxnLineID.ToString()))
                                {
                                    // An ID longer than 36 characters keeps only its first 36,
                                    // which are then trimmed; a 40-character ID loses its last 4
                                    // characters. A shorter ID is stored as is, without trimming.
                                    if (xmlgchildnodeExp.InnerText.Length > 36)
                                        oBillList.TxnLineID[intExpIndex] = xmlgchildnodeExp.InnerText.Remove(36, xmlgchildnodeExp.InnerText.Length - 36).Trim();
                                    else
                                        oBillList.TxnLineID[intExpIndex] = xmlgchildnodeExp.InnerText;
                                }
                                // Only the account's FullName is copied, into this expense line's
                                // slot.
                                if (xmlgchildnodeExp.Name.Equals(enBillList.AccountRef.ToString()))
                                {
                                    foreach (XmlNode xmlgchildnodeAccnt in xmlgchildnodeExp.ChildNodes)
                                    {
                                        if (xmlgchildnodeAccnt.Name.Equals(enBillList.FullName.ToString()))
                                            oBillList.AccountRefFullName[intExpIndex] = xmlgchildnodeAccnt.InnerText;
                                    }

                                }
                                // The same Amount element name goes to ExpAmount here and to
                                // ItemAmount or GroupLineAmount below. Which array it lands in
                                // depends only on the parent being walked.
                                if (xmlgchildnodeExp.Name.Equals(enBillList.Amount.ToString()))
                                    oBillList.ExpAmount[intExpIndex] = System.Convert.ToDecimal(xmlgchildnodeExp.InnerText, CultureInfo.InvariantCulture);
                                // This is the line's memo, kept apart from the bill's header Memo.
                                if (xmlgchildnodeExp.Name.Equals(enBillList.Memo.ToString()))
                                    oBillList.ExpMemo[intExpIndex] = xmlgchildnodeExp.InnerText;
                                
                                if (xmlgchildnodeExp.Name.Equals(enBillList.CustomerRef.ToString()))
                                {
                                    foreach (XmlNode Xmlgchildcustomer in xmlgchildnodeExp.ChildNodes)
                                    {
                                        if (Xmlgchildcustomer.Name.Equals(enBillList.FullName.ToString()))
                                            oBillList.ExpCustomerRefFullName[intExpIndex] = Xmlgchildcustomer.InnerText;
                                    }
                                }
                                if (xmlgchildnodeExp.Name.Equals(enBillList.ClassRef.ToString()))
                                {
                                    foreach (XmlNode XmlgchildClass in xmlgchildnodeExp.ChildNodes)
                                    {
                                        if (XmlgchildClass.Name.Equals(enBillList.FullName.ToString()))
                                            oBillList.ExpclassRefFullName[intExpIndex] = XmlgchildClass.InnerText;
                                    }
                                }

                                if (xmlgchildnodeExp.Name.Equals(enBillList.SalesTaxCodeRef.ToString()))
                                {
                                    foreach (XmlNode XmlgchildSalesTax in xmlgchildnodeExp.ChildNodes)
                                    {
                                        if (XmlgchildSalesTax.Name.Equals(enBillList.FullName.ToString()))
                                            oBillList.ExpSalesTaxFullName[intExpIndex] = XmlgchildSalesTax.InnerText;
                                    }
                                }

                                if (xmlgchildnodeExp.Name.Equals(enBillList.BillableStatus.ToString()))
                                    oBillList.ExpBillableStatus[intExpIndex] = xmlgchildnodeExp.InnerText;
                            }
                            // The index advances only after the whole line is read. All fields of
                            // one expense line therefore share one slot, even when the line has no
                            // TxnLineID.
                            intExpIndex++;
                        }

                        // Each ItemLineRet directly under the bill takes slot intItemIndex. Item
                        // lines nested in a group are handled in the group branch instead.
                        if (xmlchildNode.Name.Equals(enBillList.ItemLineRet.ToString()))
                        {
                            foreach (XmlNode xmlgchildItm in xmlchildNode.ChildNodes)
                            {

                                if (xmlgchildItm.Name.Equals(enBillList.TxnLineID.ToString()))
                                {
                                    // Applies the same 36-character cut as expense line IDs.
                                    if (xmlgchildItm.InnerText.Length > 36)
                                        oBillList.ItemTxnLineID[intItemIndex] = xmlgchildItm.InnerText.Remove(36, xmlgchildItm.InnerText.Length - 36).Trim();
                                    else
                                        oBillList.ItemTxnLineID[intItemIndex] = xmlgchildItm.InnerText;
                                    
                                }

                                if (xmlgchildItm.Name.Equals(enBillList.ItemRef.ToString()))
                                {
                                    foreach (XmlNode xmlgchildIR in xmlgchildItm.ChildNodes)
                                    {
                                        if (xmlgchildIR.Name.Equals(enBillList.FullName.ToString()))
                                            oBillList.ItemRefFullName[intItemIndex] = xmlgchildIR.InnerText;
                                    }

                                }
                                if (xmlgchildItm.Name.Equals(enBillList.Desc.ToString()))
                                    oBillList.Desc[intItemIndex] = xmlgchildItm.InnerText;
                                // Quantity, Cost and Amount all parse with the invariant culture.
                                // A bad value in any of them aborts the whole call.
                                if (xmlgchildItm.Name.Equals(enBillList.Quantity.ToString()))
                                    oBillList.Quantity[intItemIndex] = System.Convert.ToDecimal (xmlgchildItm.InnerText, CultureInfo.InvariantCulture);
                                // The unit of measure is stored as raw text, in the same slot as
                                // this line's quantity.
                                if (xmlgchildItm.Name.Equals(enBillList.UnitOfMeasure.ToString()))
                                    oBillList.UOM[intItemIndex] = (xmlgchildItm.InnerText);
                                if (xmlgchildItm.Name.Equals(enBillList.Cost.ToString()))
                                    oBillList.Cost[intItemIndex] = System.Convert.ToDecimal (xmlgchildItm.InnerText, CultureInfo.InvariantCulture);
                                if (xmlgchildItm.Name.Equals(enBillList.Amount.ToString()))
                                    oBillList.ItemAmount[intItemIndex] = System.Convert.ToDecimal(xmlgchildItm.InnerText, CultureInfo.InvariantCulture);
                                if (xmlgchildItm.Name.Equals(enBillList.CustomerRef.ToString()))
                                {
                                    foreach (XmlNode xmlICore in xmlgchildItm.ChildNodes)
                                    {
                                        if (xmlICore.Name.Equals(enBillList.FullName.ToString()))
                                            oBillList.ItemCustomerRefFullName[intItemIndex] = xmlICore.InnerText;
                                    }

                                }
                                if (xmlgchildItm.Name.Equals(enBillList.ClassRef.ToString()))
                                {
                                    foreach (XmlNode xmlICore in xmlgchildItm.ChildNodes)
                                    {
                                        if (xmlICore.Name.Equals(enBillList.FullName.ToString()))
                                            oBillList.ItemClassRefFullName[intItemIndex] = xmlICore.InnerText;
                                    }

                                }
                                if (xmlgchildItm.Name.Equals(enBillList.SalesTaxCodeRef.ToString()))
                                {
                                    foreach (XmlNode xmlICore in xmlgchildItm.ChildNodes)
                                    {
                                        if (xmlICore.Name.Equals(enBillList.FullName.ToString()))
                                            oBillList.ItemSalesTaxFullName[intItemIndex] = xmlICore.InnerText;
                                    }

                                }
                                if (xmlgchildItm.Name.Equals(enBillList.BillableStatus.ToString()))
                                    oBillList.ItemBillableStatus[intItemIndex] = xmlgchildItm.InnerText;
                            }
                            // Advances after the line is complete, so the next direct item line
                            // starts a new slot.
                            intItemIndex++;
                        }
                        if (xmlchildNode.Name.Equals(enBillList.ItemGroupLineRet.ToString()))
                        {
                            // The group line counter is reset once per bill, so lines of a second
                            // group follow the lines of the first group in the GroupLine arrays.
                            foreach (XmlNode xmlgchildIgrpQ in xmlchildNode.ChildNodes)
                            {

                                // The group's own TxnLineID goes to GroupTxnLineID at the group's
                                // index. It is kept apart from the IDs of the lines nested inside
                                // the group.
                                if (xmlgchildIgrpQ.Name.Equals(enBillList.TxnLineID.ToString()))
                                {
                                    if (xmlgchildIgrpQ.InnerText.Length > 36)
                                        oBillList.GroupTxnLineID[intGroupIndex] = xmlgchildIgrpQ.InnerText.Remove(36, xmlgchildIgrpQ.InnerText.Length - 36).Trim();
                                    else
                                        oBillList.GroupTxnLineID[intGroupIndex] = xmlgchildIgrpQ.InnerText;
                                    
                                }

                                // The group's item reference name is stored per group, alongside
                                // its line ID.
                                if (xmlgchildIgrpQ.Name.Equals(enBillList.ItemGroupRef.ToString()))
                                {
                                    foreach (XmlNode xmlIgrpCore in xmlgchildIgrpQ.ChildNodes)
                                    {
                                        if (xmlIgrpCore.Name.Equals(enBillList.FullName.ToString()))
                                            oBillList.ItemGroupRefFullName[intGroupIndex] = xmlIgrpCore.InnerText;
                                    }
                                }
                                // Each nested ItemLineRet takes the next GroupLine slot,
                                // IgrpLineitemCounter, and all of its fields are written to that
                                // slot.
                                if (xmlgchildIgrpQ.Name.Equals(enBillList.ItemLineRet.ToString()))
                                {
                                    foreach (XmlNode xmlIgrpCore in xmlgchildIgrpQ.ChildNodes)
                                    {

                                        if (xmlIgrpCore.Name.Equals(enBillList.TxnLineID.ToString()))
                                        {
                                            // Nested line IDs get the same 36-character cut as
                                            // other line IDs.
                                            if (xmlIgrpCore.InnerText.Length > 36)
                                                oBillList.GroupLineTxnLineID[IgrpLineitemCounter] = xmlIgrpCore.InnerText.Remove(36, xmlIgrpCore.InnerText.Length - 36).Trim();
                                            else
                                                oBillList.GroupLineTxnLineID[IgrpLineitemCounter] = xmlIgrpCore.InnerText;
                                        }

                                        if (xmlIgrpCore.Name.Equals(enBillList.ItemRef.ToString()))
                                        {
                                            foreach (XmlNode xmlgchildIgrpQ1 in xmlIgrpCore.ChildNodes)
                                            {
                                                if (xmlgchildIgrpQ1.Name.Equals(enBillList.FullName.ToString()))
                                                    oBillList.GroupLineItemRefFullName[IgrpLineitemCounter] = xmlgchildIgrpQ1.InnerText;
                                            }
                                        }
                                        if (xmlIgrpCore.Name.Equals(enBillList.Desc.ToString()))
                                            oBillList.GroupLineDesc[IgrpLineitemCounter] = xmlIgrpCore.InnerText;
                                        // Nested quantities, costs and amounts also parse with the
                                        // invariant culture and throw on malformed text.
                                        if (xmlIgrpCore.Name.Equals(enBillList.Quantity.ToString()))
                                            oBillList.GroupLineQuantity[IgrpLineitemCounter] = System.Convert.ToDecimal (xmlIgrpCore.InnerText, CultureInfo.InvariantCulture);
                                        if (xmlIgrpCore.Name.Equals(enBillList.UnitOfMeasure.ToString()))
                                            oBillList.GroupLineUOM[IgrpLineitemCounter] = xmlIgrpCore.InnerText;
                                        if (xmlIgrpCore.Name.Equals(enBillList.Cost.ToString()))
                                            oBillList.GroupLineCost[IgrpLineitemCounter] = System.Convert.ToDecimal (xmlIgrpCore.InnerText, CultureInfo.InvariantCulture);
                                        if (xmlIgrpCore.Name.Equals(enBillList.Amount.ToString()))
                                            oBillList.GroupLineAmount[IgrpLineitemCounter] = System.Convert.ToDecimal(xmlIgrpCore.InnerText, CultureInfo.InvariantCulture);
                                        if (xmlIgrpCore.Name.Equals(enBillList.CustomerRef.ToString()))
                                        {
                                            foreach (XmlNode xmlgchildIgrpQ1 in xmlIgrpCore.ChildNodes)
                                            {
                                                if (xmlgchildIgrpQ1.Name.Equals(enBillList.FullName.ToString()))
                                                    oBillList.GroupLineCustomerRefFullName[IgrpLineitemCounter] = xmlgchildIgrpQ1.InnerText;
                                            }
                                        }
                                        if (xmlIgrpCore.Name.Equals(enBillList.ClassRef.ToString()))
                                        {
                                            foreach (XmlNode xmlgchildIgrpQ1 in xmlIgrpCore.ChildNodes)
                                            {
                                                if (xmlgchildIgrpQ1.Name.Equals(enBillList.FullName.ToString()))
                                                    oBillList.GroupLineClassRefFullName[IgrpLineitemCounter] = xmlgchildIgrpQ1.InnerText;
                                            }
                                        }
                                        if (xmlIgrpCore.Name.Equals(enBillList.SalesTaxCodeRef.ToString()))
                                        {
                                            foreach (XmlNode xmlgchildIgrpQ1 in xmlIgrpCore.ChildNodes)
                                            {
                                                if (xmlgchildIgrpQ1.Name.Equals(enBillList.FullName.ToString()))
                                                    oBillList.GroupLineSalesTaxFullName[IgrpLineitemCounter] = xmlgchildIgrpQ1.InnerText;
                                            }
                                        }
                                        if (xmlIgrpCore.Name.Equals(enBillList.BillableStatus.ToString()))
                                            oBillList.GroupLineBillableStatus[IgrpLineitemCounter] = xmlIgrpCore.InnerText;
                                    }
                                    // Records which group this nested line belongs to. If a bill's
                                    // first group has two lines and its second group has one,
                                    // slots 0 and 1 get group index 0 and slot 2 gets 1.
                                    oBillList.GroupLineGroupIndex[IgrpLineitemCounter] = intGroupIndex;
                                    IgrpLineitemCounter++;
                                }
                            }
                            // Advances only after the group's nested lines are tagged, so those
                            // lines carry this group's index.
                            intGroupIndex++;
                        }

                    }
                    // Appends to the items already present; the collection is not cleared first,
                    // so repeated calls accumulate bills.
                    Add(oBillList);
                    }
                    else
                        return null;
                }
                // Clears the parsed nodes once every bill has been read. A cancelled run returns
                // null before reaching this point.
                xmldoc.RemoveAll();
                
            }
            // Returns the collection itself, including any items that were present before the
            // call.
            return this;
        }
    }
}
