/*
 * Turns the XML text of a sales receipt query into SalesReceiptList objects and appends them to
 * this collection. The query is filtered by a date range and a reference-number range. The text is
 * loaded into an XmlDocument, and each SalesReceiptRet element found is read into one new object.
 * Header values become single string or decimal fields. Line data goes into parallel arrays, with
 * a separate counter for plain lines, for group lines and for the item lines nested inside groups,
 * and a group index array ties each nested line back to its group. The importer form's background
 * worker is checked before each receipt, and a pending cancel makes the method return null instead
 * of the collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using BriveVel;
using System.ComponentModel;
using TransactionImporter;
using System.Globalization;
using System.Windows.Forms;
namespace Streams
{
    public partial class QBSalesReceiptListCollection: Collection<SalesReceiptList>
    {
        /// <summary>
        /// Fills this collection in place and returns it. The date and ref-number arguments are
        /// only passed on to the query helper; nothing in this method filters by them again.
        /// Nothing here clears the collection first, so receipts left from an earlier call stay,
        /// and the new ones are appended after them.
        /// </summary>
        public Collection<SalesReceiptList> ModifiedPopulateSalesReceiptList(string QBFileName,DateTime FromDate, DateTime ToDate,string FromRefnum,string ToRefnum)
        {
            // Holds the raw response text. An empty string means there is nothing to parse, and
            // the method then returns the collection unchanged.
            string resultCtr = String.Empty;
            // The request name "SalesReceiptQueryRq" and all four range arguments are handed to
            // the shared helper. Whatever string it returns is treated below as a complete XML
            // document.
            resultCtr = QBCommonUtilities.ModifiedGetListFromQuickBook("SalesReceiptQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum);
            // Declared once, but a new instance is assigned for every receipt, so each object
            // added to the collection is separate and no arrays are shared between receipts.
            SalesReceiptList SalesReceiptListInfo;

            // Looks up the open form by the name "TransactionImporter" and casts it. The form has
            // to be open under that name, because its worker is read on the next line with no null
            // check.
            TransactionImporter.TransactionImporter frmObj = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Only the worker's CancellationPending flag is used here. It lets a cancel request
            // stop the parse between receipts.
            BackgroundWorker bgWorker = frmObj.backgroundWorkerQBItemLoader;

            //Let us Add Parsing to XML
            XmlDocument myXMLDocument = new XmlDocument();
            string sDateFormatByRegion = String.Empty;
            // Read once per call, and shared by every date field below, so all dates in one run
            // follow the same month-first or day-first rule.
            sDateFormatByRegion = RegionInfo.CurrentRegion.EnglishName;
            // An empty response skips all parsing and reaches the final return with the collection
            // as it was.
            if (resultCtr != String.Empty)
            {
                // LoadXml throws on malformed text. Nothing here catches that, so a bad response
                // leaves the method through the exception before any receipt is added.
                myXMLDocument.LoadXml(resultCtr);
                // Keeps the raw response text in XmlFileData, a member of this partial class,
                // alongside the parsed objects.
                XmlFileData = resultCtr;
                // GetElementsByTagName searches the whole document at any depth, so every
                // SalesReceiptRet element is visited in document order, wherever it sits.
                XmlNodeList myNodeList = myXMLDocument.GetElementsByTagName(BriveVel.QBSalesReceiptList.SalesReceiptRet.ToString());
                // Each pass builds one receipt object from one SalesReceiptRet element and adds it
                // before the next element is read.
                foreach (XmlNode myNode in myNodeList)
                {
                    // Checked once at the top of each receipt. A cancel that arrives mid-receipt
                    // takes effect only at the next receipt, and the receipt in progress is still
                    // added.
                    if (bgWorker.CancellationPending != true)
                    {
                        // Counts plain SalesReceiptLineRet children of this receipt and picks
                        // their slot in the per-line arrays. It restarts at zero for every
                        // receipt.
                        int LineCtr = 0;
                        // Counts SalesReceiptLineGroupRet children and picks their slot in the
                        // group-level arrays such as GroupDesc and GroupQuantity.
                        int GroupLineCtr = 0;
                        // Counts the item lines nested inside groups and picks their slot in the
                        // GroupLine arrays. It does not restart between groups of the same
                        // receipt.
                        int GroupLineCtr1 = 0;
                        // Takes the larger of two counts: the receipt's direct child count, and
                        // the number of line elements found by the relative path group/line. For
                        // example, a receipt with 12 direct children and two groups holding 9
                        // lines each gives 18 nested lines, so groupLineSize is Math.Max(12, 18) =
                        // 18.
                        int groupLineSize = Math.Max(myNode.ChildNodes.Count, myNode.SelectNodes(BriveVel.QBSalesReceiptList.SalesReceiptLineGroupRet.ToString() + "/" + BriveVel.QBSalesReceiptList.SalesReceiptLineRet.ToString()).Count);
                        // A fresh object per receipt. Its array fields are created just below,
                        // before any line data is written into them.
                        SalesReceiptListInfo = new SalesReceiptList();

                        // Every per-line array gets one slot for each direct child of the receipt
                        // element. Each line or group line is itself one of those children, so the
                        // line and group counters can never pass the array length. Slots with no
                        // matching line stay null. The GroupLine arrays get groupLineSize slots,
                        // enough for every line nested in the receipt's groups.
                        SalesReceiptListInfo.Amount = new decimal?[myNode.ChildNodes.Count];
                        SalesReceiptListInfo.Desc = new string[myNode.ChildNodes.Count];
                        SalesReceiptListInfo.GroupDesc = new string[myNode.ChildNodes.Count];
                        SalesReceiptListInfo.GroupLineAmount = new decimal?[groupLineSize];
                        SalesReceiptListInfo.GroupLineDesc = new string[groupLineSize];
                        SalesReceiptListInfo.GroupLineQuantity = new decimal?[groupLineSize];
                        SalesReceiptListInfo.GroupLineTxnLineID = new string[groupLineSize];
                        SalesReceiptListInfo.GroupLineUOM = new string[groupLineSize];
                        SalesReceiptListInfo.GroupTxnLineID = new string[myNode.ChildNodes.Count];
                        SalesReceiptListInfo.GroupLineItemFullName = new string[groupLineSize];
                        SalesReceiptListInfo.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        SalesReceiptListInfo.GroupLineOther1 = new string[groupLineSize];
                        SalesReceiptListInfo.GroupLineOther2 = new string[groupLineSize];
                        SalesReceiptListInfo.GroupLineGroupIndex = new int?[groupLineSize];
                        SalesReceiptListInfo.GroupLineOverrideUOM = new string[groupLineSize];
                        SalesReceiptListInfo.GroupLineRate = new decimal?[groupLineSize];
                        SalesReceiptListInfo.GroupLineServiceDate = new string[groupLineSize];
                        SalesReceiptListInfo.GroupLineTxnLineID = new string[groupLineSize];
                        SalesReceiptListInfo.GroupQuantity = new decimal?[myNode.ChildNodes.Count];
                        SalesReceiptListInfo.IsPrintItemsInGroup = new string[myNode.ChildNodes.Count];
                        SalesReceiptListInfo.Other1 = new string[myNode.ChildNodes.Count];
                        SalesReceiptListInfo.Other2 = new string[myNode.ChildNodes.Count];
                        SalesReceiptListInfo.OverrideUOMFullName = new string[myNode.ChildNodes.Count];
                        SalesReceiptListInfo.ItemFullName = new string[myNode.ChildNodes.Count];
                        SalesReceiptListInfo.ItemGroupFullName = new string[myNode.ChildNodes.Count];
                        SalesReceiptListInfo.Quantity = new decimal?[myNode.ChildNodes.Count];
                        SalesReceiptListInfo.Rate = new decimal?[myNode.ChildNodes.Count];
                        SalesReceiptListInfo.LineClassRefFullName = new string[myNode.ChildNodes.Count];
                        SalesReceiptListInfo.InventorySiteRefFullName = new string[myNode.ChildNodes.Count];
                        SalesReceiptListInfo.SalesTaxCodeFullName = new string[myNode.ChildNodes.Count];
                        SalesReceiptListInfo.ServiceDate = new string[myNode.ChildNodes.Count];
                        SalesReceiptListInfo.TxnLineID = new string[myNode.ChildNodes.Count];
                        SalesReceiptListInfo.UOM = new string[myNode.ChildNodes.Count];
                        // Walks only the direct children of the receipt element. Their order sets
                        // the slot numbers: the first plain line goes into slot 0, the second into
                        // slot 1, and so on.
                        foreach (XmlNode myValue in myNode.ChildNodes)
                        {

                            // Each element name is tested by a separate if and not by else-if. A
                            // child with an unrecognised name falls through every test and is
                            // ignored.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.TxnID.ToString()))
                            {
                                SalesReceiptListInfo.TxnID = myValue.InnerText;
                            }
                            // The transaction number is stored as text, exactly as received.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.TxnNumber.ToString()))
                            {
                                SalesReceiptListInfo.TxnNumber = myValue.InnerText;
                            }
                            // CustomerRef is a container element. Its ListID and FullName children
                            // fill two separate fields, and any other child is ignored.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode node in myValue.ChildNodes)
                                {
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.ListID.ToString()))
                                    {
                                        SalesReceiptListInfo.CustomerListID = node.InnerText;
                                    }
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListInfo.CustomerRefFullName = node.InnerText;
                                    }
                                }
                            }
                            // This is the header-level ClassRef, a direct child of the receipt. A
                            // ClassRef inside a line element is handled separately further down
                            // and goes to LineClassRefFullName.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.ClassRef.ToString()))
                            {
                                foreach (XmlNode node in myValue.ChildNodes)
                                {
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListInfo.ClassRefFullName = node.InnerText;
                                    }
                                }
                            }
                            // Only the FullName child of TemplateRef is kept.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode node in myValue.ChildNodes)
                                {
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListInfo.TemplateRefFullName = node.InnerText;
                                    }
                                }
                            }
                            // The same pattern is used for every date field: parse the text, then
                            // rewrite it in the region's order.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. A value
                                    // it cannot read throws, and the catch below handles that.
                                    DateTime TxnDate = Convert.ToDateTime(myValue.InnerText);
                                    // The check compares the current region's English name with
                                    // the literal "United States". That region gets month-first
                                    // text, and every other region gets day-first text. For example, 5 March 2024
                                    // becomes "03/05/2024" or "05/03/2024".
                                    if (sDateFormatByRegion == "United States")
                                    {
                                        SalesReceiptListInfo.TxnDate = TxnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        SalesReceiptListInfo.TxnDate = TxnDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // If parsing fails, the raw text is stored as it was received,
                                    // so the field is never left empty just because of an
                                    // unreadable date.
                                    SalesReceiptListInfo.TxnDate = myValue.InnerText;
                                }
                            }
                            // The reference number is stored as text, without any trimming or
                            // conversion.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.RefNumber.ToString()))
                            {
                                SalesReceiptListInfo.RefNumber = myValue.InnerText;
                            }
                            // The billing address fields are filled from the address element's
                            // children. ShipAddress below uses the same child names but writes to
                            // the Ship-prefixed fields.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.BillAddress.ToString()))
                            {
                                foreach (XmlNode node in myValue.ChildNodes)
                                {
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.Addr1.ToString()))
                                    {
                                        SalesReceiptListInfo.Addr1 = node.InnerText;
                                    }
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.Addr2.ToString()))
                                    {
                                        SalesReceiptListInfo.Addr2 = node.InnerText;
                                    }
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.City.ToString()))
                                    {
                                        SalesReceiptListInfo.City = node.InnerText;
                                    }
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.State.ToString()))
                                    {
                                        SalesReceiptListInfo.State = node.InnerText;
                                    }
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.PostalCode.ToString()))
                                    {
                                        SalesReceiptListInfo.PostalCode = node.InnerText;
                                    }
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.Country.ToString()))
                                    {
                                        SalesReceiptListInfo.Country = node.InnerText;
                                    }

                                }
                            }
                            // The children have the same names as those in BillAddress, but they
                            // fill ShipAddr1 through ShipCountry, so the two addresses stay apart.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode node in myValue.ChildNodes)
                                {
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.Addr1.ToString()))
                                    {
                                        SalesReceiptListInfo.ShipAddr1 = node.InnerText;
                                    }
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.Addr2.ToString()))
                                    {
                                        SalesReceiptListInfo.ShipAddr2 = node.InnerText;
                                    }
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.City.ToString()))
                                    {
                                        SalesReceiptListInfo.ShipCity = node.InnerText;
                                    }
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.State.ToString()))
                                    {
                                        SalesReceiptListInfo.ShipState = node.InnerText;
                                    }
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.PostalCode.ToString()))
                                    {
                                        SalesReceiptListInfo.ShipPostalCode = node.InnerText;
                                    }
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.Country.ToString()))
                                    {
                                        SalesReceiptListInfo.ShipCountry = node.InnerText;
                                    }

                                }
                            }
                            // The value is kept as text and is not converted to a boolean.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.IsPending.ToString()))
                            {
                                SalesReceiptListInfo.IsPending = myValue.InnerText;
                            }
                            // The check number is stored as text.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.CheckNumber.ToString()))
                            {
                                SalesReceiptListInfo.CheckNumber = myValue.InnerText;
                            }
                            // Only the FullName of the payment method reference is kept.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.PaymentMethodRef.ToString()))
                            {
                                foreach (XmlNode node in myValue.ChildNodes)
                                {
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListInfo.PaymentMethodRefFullName = node.InnerText;
                                    }

                                }
                            }
                            // Reformatted by the same region rule as TxnDate. Unparseable text is
                            // kept raw.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime DueDate = Convert.ToDateTime(myValue.InnerText);
                                    if (sDateFormatByRegion == "United States")
                                    {
                                        SalesReceiptListInfo.DueDate = DueDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        SalesReceiptListInfo.DueDate = DueDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    SalesReceiptListInfo.DueDate = myValue.InnerText;
                                }
                            }
                            // Only the sales rep's FullName is kept.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode node in myValue.ChildNodes)
                                {
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListInfo.SalesRepRefFullName = node.InnerText;
                                    }

                                }
                            }
                            // Reformatted by the same region rule as TxnDate. Unparseable text is
                            // kept raw.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime ShipDate = Convert.ToDateTime(myValue.InnerText);
                                    if (sDateFormatByRegion == "United States")
                                    {
                                        SalesReceiptListInfo.ShipDate = ShipDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        SalesReceiptListInfo.ShipDate = ShipDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    SalesReceiptListInfo.ShipDate = myValue.InnerText;
                                }
                            }
                            // Only the ship method's FullName is kept.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode node in myValue.ChildNodes)
                                {
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListInfo.ShipMethodRefFullName = node.InnerText;
                                    }

                                }
                            }
                            // FOB is stored as text.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.FOB.ToString()))
                            {
                                SalesReceiptListInfo.FOB = myValue.InnerText;
                            }
                            // Only the item sales tax FullName is kept.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode node in myValue.ChildNodes)
                                {
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListInfo.ItemSalesTaxFullName = node.InnerText;
                                    }

                                }
                            }
                            // The percentage stays a string and is not parsed into a number.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.SalesTaxPercentage.ToString()))
                            {
                                SalesReceiptListInfo.SalesTaxPercentage = myValue.InnerText;
                            }
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.TotalAmount.ToString()))
                            {
                                // Parsed with the invariant culture, so a value such as "125.50"
                                // reads as 125.50 whatever the machine's locale. This conversion
                                // has no try around it, unlike the line amounts, so text that
                                // fails to parse leaves the method through the exception.
                                SalesReceiptListInfo.TotalAmount = Convert.ToDecimal(myValue.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Only the currency's FullName is kept.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode node in myValue.ChildNodes)
                                {
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListInfo.CurrencyFullName = node.InnerText;
                                    }

                                }
                            }
                            // The memo is stored exactly as received.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.Memo.ToString()))
                            {
                                SalesReceiptListInfo.Memo = myValue.InnerText;
                            }
                            // Only the customer message's FullName is kept.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode node in myValue.ChildNodes)
                                {
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListInfo.CustomerMsgFullName = node.InnerText;
                                    }

                                }
                            }
                            // Kept as text and not converted to a boolean.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.IsToBePrinted.ToString()))
                            {
                                SalesReceiptListInfo.IsToBePrinted = myValue.InnerText;
                            }
                            // Kept as text and not converted to a boolean.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.IsToBeEmailed.ToString()))
                            {
                                SalesReceiptListInfo.IsToBeEmailed = myValue.InnerText;
                            }
                            // Kept as text and not converted to a boolean.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.IsTaxIncluded.ToString()))
                            {
                                SalesReceiptListInfo.IsTaxIncluded = myValue.InnerText;
                            }
                            // Only the customer sales tax code's FullName is kept.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode node in myValue.ChildNodes)
                                {
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListInfo.CustomerSalesTaxFullName = node.InnerText;
                                    }

                                }
                            }
                            // Only the deposit account's FullName is kept.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.DepositToAccountRef.ToString()))
                            {
                                foreach (XmlNode node in myValue.ChildNodes)
                                {
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListInfo.DepositToAccountFullName = node.InnerText;
                                    }

                                }
                            }
                            // The receipt-level Other value. The line-level Other1 and Other2
                            // values are stored separately, per slot.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.Other.ToString()))
                            {
                                SalesReceiptListInfo.Other = myValue.InnerText;
                            }
                            // A plain line writes all its values into slot LineCtr of the per-line
                            // arrays. Values this line does not carry leave their slot null.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.SalesReceiptLineRet.ToString()))
                            {
                                foreach (XmlNode node in myValue.ChildNodes)
                                {
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.TxnLineID.ToString()))
                                    {
                                        // Values longer than 36 characters are cut down to 36 and
                                        // trimmed. Shorter values are stored untrimmed.
                                        if (node.InnerText.Length > 36)
                                        {
                                            // Remove(36, Length - 36) keeps the first 36
                                            // characters. For example, a 40-character ID keeps
                                            // characters 0 to 35, and any trailing spaces are then
                                            // trimmed away.
                                            SalesReceiptListInfo.TxnLineID[LineCtr] = node.InnerText.Remove(36, node.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            SalesReceiptListInfo.TxnLineID[LineCtr] = node.InnerText;
                                        }
                                    }
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode node1 in node.ChildNodes)
                                        {
                                            if (node1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // Item names longer than 25 characters are cut to
                                                // their first 25 and trimmed. For example, a
                                                // 30-character name drops its last 5 characters.
                                                if (node1.InnerText.Length > 25)
                                                {
                                                    SalesReceiptListInfo.ItemFullName[LineCtr] = node1.InnerText.Remove(25, node1.InnerText.Length - 25).Trim();
                                                }
                                                else
                                                {
                                                    SalesReceiptListInfo.ItemFullName[LineCtr] = node1.InnerText;
                                                }

                                            }

                                        }
                                    }
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.Desc.ToString()))
                                    {
                                        SalesReceiptListInfo.Desc[LineCtr] = node.InnerText;
                                    }
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // Parsed with the invariant culture. If the text does
                                            // not parse, the empty catch leaves the slot null, and
                                            // parsing carries on with the next field.
                                            SalesReceiptListInfo.Quantity[LineCtr] = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.UnitOfMeasure.ToString()))
                                    {
                                        // The unit of measure is stored as text.
                                        SalesReceiptListInfo.UOM[LineCtr] = node.InnerText;
                                    }
                                    // Only the FullName of the override unit set is kept, in the
                                    // same slot as the line.
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode node1 in node.ChildNodes)
                                        {
                                            if (node1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                SalesReceiptListInfo.OverrideUOMFullName[LineCtr] = node1.InnerText;
                                            }

                                        }
                                    }
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            // Same rule as Quantity: an unparseable rate leaves
                                            // the slot null.
                                            SalesReceiptListInfo.Rate[LineCtr] = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    // A line-level ClassRef. It fills
                                    // LineClassRefFullName[LineCtr] and not the header
                                    // ClassRefFullName.
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode node1 in node.ChildNodes)
                                        {
                                            if (node1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                SalesReceiptListInfo.LineClassRefFullName[LineCtr] = node1.InnerText;
                                            }

                                        }
                                    }
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            // Same rule as Quantity: an unparseable amount leaves
                                            // the slot null.
                                            SalesReceiptListInfo.Amount[LineCtr] = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    // Only the inventory site's FullName is kept, per line.
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode node1 in node.ChildNodes)
                                        {
                                            if (node1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                SalesReceiptListInfo.InventorySiteRefFullName[LineCtr] = node1.InnerText;
                                            }

                                        }
                                    }
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            // Parsed with the current culture and rewritten by the
                                            // same region rule as the header dates. If parsing
                                            // fails, the raw text is stored in the slot.
                                            DateTime ServiceDate = Convert.ToDateTime(node.InnerText);
                                            if (sDateFormatByRegion == "United States")
                                            {
                                                SalesReceiptListInfo.ServiceDate[LineCtr] = ServiceDate.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                SalesReceiptListInfo.ServiceDate[LineCtr] = ServiceDate.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch 
                                        {
                                            SalesReceiptListInfo.ServiceDate[LineCtr] = node.InnerText;
                                        }
                                    }
                                    // Only the line's sales tax code FullName is kept.
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode node1 in node.ChildNodes)
                                        {
                                            if (node1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                SalesReceiptListInfo.SalesTaxCodeFullName[LineCtr] = node1.InnerText;
                                            }

                                        }
                                    }
                                    // Other1 and Other2 are stored per line as raw text.
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.Other1.ToString()))
                                    {
                                        SalesReceiptListInfo.Other1[LineCtr] = node.InnerText;
                                    }
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.Other2.ToString()))
                                    {
                                        SalesReceiptListInfo.Other2[LineCtr] = node.InnerText;
                                    }
                                }
                                // Incremented once for every plain line element, even when none of
                                // its children were recognised, so slot k always belongs to the
                                // k-th plain line of the receipt.
                                LineCtr++;
                            }
                            // A group line fills slot GroupLineCtr in the group arrays. Its nested
                            // item lines are indexed by GroupLineCtr1, which carries on across the
                            // groups.
                            if (myValue.Name.Equals(BriveVel.QBSalesReceiptList.SalesReceiptLineGroupRet.ToString()))
                            {
                                // Because this counter carries on from the previous group, the
                                // nested item lines of each group write after those of the earlier
                                // groups in the GroupLine arrays.
                                foreach (XmlNode node in myValue.ChildNodes)
                                {
                                    // A TxnLineID directly under a group element belongs to the
                                    // group itself. It goes to GroupTxnLineID, and the same
                                    // 36-character cut is applied.
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.TxnLineID.ToString()))
                                    {
                                        if (node.InnerText.Length > 36)
                                        {
                                            // Same cut as the plain lines: the first 36 characters
                                            // are kept and then trimmed.
                                            SalesReceiptListInfo.GroupTxnLineID[GroupLineCtr] = node.InnerText.Remove(36, node.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            SalesReceiptListInfo.GroupTxnLineID[GroupLineCtr] = node.InnerText;

                                        }
                                    }
                                    // The group's item reference name fills ItemGroupFullName at
                                    // the group's slot, with no length cut.
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode node1 in node.ChildNodes)
                                        {
                                            if (node1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                SalesReceiptListInfo.ItemGroupFullName[GroupLineCtr] = node1.InnerText;
                                            }

                                        }
                                    }
                                    // A Desc directly under the group element describes the group.
                                    // A Desc inside a nested line goes to GroupLineDesc instead.
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.Desc.ToString()))
                                    {
                                        SalesReceiptListInfo.GroupDesc[GroupLineCtr] = node.InnerText;
                                    }
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // An unparseable group quantity leaves
                                            // GroupQuantity[GroupLineCtr] null.
                                            SalesReceiptListInfo.GroupQuantity[GroupLineCtr] = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.IsPrintItemsInGroup.ToString()))
                                    {
                                        // Kept as text and not converted to a boolean.
                                        SalesReceiptListInfo.IsPrintItemsInGroup[GroupLineCtr] = node.InnerText;
                                    }
                                    // A nested item line. Its values go into the GroupLine arrays
                                    // at slot GroupLineCtr1, not into the plain-line arrays.
                                    if (node.Name.Equals(BriveVel.QBSalesReceiptList.SalesReceiptLineRet.ToString()))
                                    {
                                        foreach (XmlNode node1 in node.ChildNodes)
                                        {
                                            if (node1.Name.Equals(BriveVel.QBSalesReceiptList.TxnLineID.ToString()))
                                            {
                                                // Same 36-character cut and trim as for the other
                                                // line IDs.
                                                if (node1.InnerText.Length > 36)
                                                {
                                                    SalesReceiptListInfo.GroupLineTxnLineID[GroupLineCtr1] = node1.InnerText.Remove(36, node1.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    SalesReceiptListInfo.GroupLineTxnLineID[GroupLineCtr1] = node1.InnerText;
                                                }
                                            }
                                            if (node1.Name.Equals(BriveVel.QBSalesReceiptList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode node2 in node1.ChildNodes)
                                                {
                                                    if (node2.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        // Same 25-character cut and trim as the plain item
                                                        // names.
                                                        if (node2.InnerText.Length > 25)
                                                        {
                                                            SalesReceiptListInfo.GroupLineItemFullName[GroupLineCtr1] = node2.InnerText.Remove(25, node2.InnerText.Length - 25).Trim();
                                                        }
                                                        else
                                                        {
                                                            SalesReceiptListInfo.GroupLineItemFullName[GroupLineCtr1] = node2.InnerText;
                                                        }
                                                    }

                                                }
                                            }
                                            if (node1.Name.Equals(BriveVel.QBSalesReceiptList.Desc.ToString()))
                                            {
                                                // The nested line's description is stored as raw
                                                // text.
                                                SalesReceiptListInfo.GroupLineDesc[GroupLineCtr1] = node1.InnerText;
                                            }
                                            if (node1.Name.Equals(BriveVel.QBSalesReceiptList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    // An unparseable nested quantity leaves its slot
                                                    // null, and parsing continues.
                                                    SalesReceiptListInfo.GroupLineQuantity[GroupLineCtr1] = Convert.ToDecimal(node1.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            if (node1.Name.Equals(BriveVel.QBSalesReceiptList.UnitOfMeasure.ToString()))
                                            {
                                                // The nested line's unit of measure is stored as
                                                // text.
                                                SalesReceiptListInfo.GroupLineUOM[GroupLineCtr1] = node1.InnerText;
                                            }
                                            if (node1.Name.Equals(BriveVel.QBSalesReceiptList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode node2 in node1.ChildNodes)
                                                {
                                                    if (node2.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        // Only the FullName of the nested line's override
                                                        // unit set is kept.
                                                        SalesReceiptListInfo.GroupLineOverrideUOM[GroupLineCtr1] = node2.InnerText;
                                                    }

                                                }
                                            }
                                            if (node1.Name.Equals(BriveVel.QBSalesReceiptList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    // An unparseable nested rate leaves its slot null.
                                                    SalesReceiptListInfo.GroupLineRate[GroupLineCtr1] = Convert.ToDecimal(node1.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            if (node1.Name.Equals(BriveVel.QBSalesReceiptList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    // An unparseable nested amount leaves its slot null.
                                                    SalesReceiptListInfo.GroupLineAmount[GroupLineCtr1] = Convert.ToDecimal(node1.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            if (node1.Name.Equals(BriveVel.QBSalesReceiptList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    // Parsed with the current culture and reformatted by
                                                    // the region rule. If parsing fails, the raw text is
                                                    // kept.
                                                    DateTime GroupLineServiceDate = Convert.ToDateTime(node1.InnerText);
                                                    if (sDateFormatByRegion == "United States")
                                                    {
                                                        SalesReceiptListInfo.GroupLineServiceDate[GroupLineCtr1] = GroupLineServiceDate.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        SalesReceiptListInfo.GroupLineServiceDate[GroupLineCtr1] = GroupLineServiceDate.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch 
                                                {
                                                    SalesReceiptListInfo.GroupLineServiceDate[GroupLineCtr1] = node1.InnerText;
                                                }
                                            }
                                            if (node1.Name.Equals(BriveVel.QBSalesReceiptList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode node2 in node1.ChildNodes)
                                                {
                                                    if (node2.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        // Only the nested line's sales tax code FullName is
                                                        // kept.
                                                        SalesReceiptListInfo.GroupLineSalesTaxCodeFullName[GroupLineCtr1] = node2.InnerText;
                                                    }

                                                }
                                            }
                                            if (node1.Name.Equals(BriveVel.QBSalesReceiptList.Other1.ToString()))
                                            {
                                                // The nested line's Other1 and Other2 values are
                                                // stored as raw text.
                                                SalesReceiptListInfo.GroupLineOther1[GroupLineCtr1] = node1.InnerText;
                                            }
                                            if (node1.Name.Equals(BriveVel.QBSalesReceiptList.Other2.ToString()))
                                            {
                                                SalesReceiptListInfo.GroupLineOther2[GroupLineCtr1] = node1.InnerText;
                                            }

                                        }
                                        // Records which group slot owns this nested line, since
                                        // the GroupLine arrays themselves are flat. For example,
                                        // group 0 with 2 lines and group 1 with 3 lines fill slots
                                        // 0 to 4 with group indexes 0, 0, 1, 1, 1.
                                        SalesReceiptListInfo.GroupLineGroupIndex[GroupLineCtr1] = GroupLineCtr;
                                        // Incremented once per nested line element, even when none
                                        // of its fields were recognised. This keeps every nested
                                        // line in its own slot.
                                        GroupLineCtr1++;
                                    }
                                }
                                // Incremented once per group element, after all its nested lines
                                // have been read, so the next group takes the next group slot.
                                GroupLineCtr++;
                            }
                        }
                        // The receipt is added only after all its children have been read, so a
                        // cancel between receipts never leaves a half-built object in the
                        // collection.
                        Add(SalesReceiptListInfo);
                    }
                    else return null;
                                   
                }
                // Clears the parsed document's nodes once every receipt has been read. The receipt
                // objects do not depend on the document, because all values were copied out as
                // strings or decimals.
                myXMLDocument.RemoveAll();
                
            }
            // Returns this collection itself, which now holds every receipt parsed in this call
            // after anything it already held.
            return this;
        }
       

    }
}
