/*
 * Requests bills for one company file, date range and paid status through QBCommonUtilities,
 * parses the returned XML, and appends one BillList per bill element to this collection. Each
 * bill's direct children are matched by element name. Header elements become scalar properties,
 * while expense lines, standalone item lines, item groups and the item lines nested in groups are
 * spread across parallel arrays, each kind indexed by its own counter that restarts at zero for
 * every bill. A BackgroundWorker taken from the open TransactionImporter form is polled before
 * each bill, and a pending cancel makes the method return null. The raw response is kept in
 * XmlFileData, and the method returns the collection itself, so the caller receives every bill
 * added by this and any earlier call.
 */
using System;
using System.Web;
using System.Xml;
using System.Collections.Generic;
using Streams;
using Streams;
using System.Collections.ObjectModel;
using BriveVel;
using System.Windows.Forms;
using System.ComponentModel;

namespace Streams
{
    /// <summary>
    /// Collection of bills built from a query response. Each call appends to the same instance, so
    /// results from earlier calls stay in the collection.
    /// </summary>
    public partial class QBBillListCollection : Collection<BillList>
    {
        #region Public Methods

        /// <summary>
        /// Parses every bill in the response into a BillList, with header fields as scalars and
        /// expense, item and group lines as parallel arrays indexed by line. Returns this
        /// collection, or null if the worker is cancelled.
        /// </summary>
        public Collection<BillList> ModifiedPopulateBillList(string QBFileName, DateTime FromDate, DateTime ToDate, string PaidStatus)
        {
            // The initial empty value is replaced at once by the query result. Only a result equal
            // to string.Empty skips the parse block, and the method then returns the collection as
            // it stood before the call.
            string strInvoicesXML = string.Empty;

            // Queries bills for the file, date range and paid status, and returns the response XML
            // as a string.
            strInvoicesXML = QBCommonUtilities.ModifiedGetListFromQuickBookDatePaid("BillQueryRq", QBFileName, FromDate, ToDate, PaidStatus);

            // Declared once but assigned a new BillList for every bill, so each added bill gets
            // its own freshly allocated arrays and no two entries share them.
            BillList objBill;

            // Looks up the main form by name to reach its loader worker. The form must be open, or
            // the cast yields null and the next line throws.
            TransactionImporter.TransactionImporter objMainForm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];

            // This worker's CancellationPending flag is what ends the loop early.
            BackgroundWorker worker = objMainForm.backgroundWorkerQBItemLoader;

            // One document serves the whole call. After the last bill is read its nodes are
            // removed, and the collection keeps only the strings and numbers read out of it.
            XmlDocument outputXMLDocOfBill = new XmlDocument();

            // The current region is read once per call and reused for every bill's dates.
            string Globalization = string.Empty;
            //Find user Globalization
            Globalization = System.Globalization.RegionInfo.CurrentRegion.EnglishName;

            // An empty response adds nothing and returns the collection unchanged.
            if (strInvoicesXML != string.Empty)
            {
                // Malformed XML throws here. Because XmlFileData is assigned only after this line,
                // a parse failure leaves XmlFileData holding whatever an earlier call stored, and
                // no bill from this response is added.
                outputXMLDocOfBill.LoadXml(strInvoicesXML);
                // Keeps the raw response text on this instance.
                this.XmlFileData = strInvoicesXML;
                // Find Bill Node

                XmlNodeList BillNodeList = outputXMLDocOfBill.GetElementsByTagName(QBBillList.BillRet.ToString());

                // Working with all Bill

                foreach (XmlNode BillNode in BillNodeList)
                {
                    // Cancellation is checked once per bill, before any of that bill's fields are
                    // read. A cancel therefore lets the bill in progress finish, and the next bill
                    // returns null.
                    if (!worker.CancellationPending)
                    {
                        // fill details of Bill
                        int ExpAccNameCounter = 0;
                        // Indexes standalone item lines only, while item lines inside a group use
                        // GroupLineCounter instead. For a bill with children ExpenseLineRet,
                        // ExpenseLineRet and ItemLineRet, the expense counter ends at 2 and this
                        // one at 1.
                        int ItemAccNameCounter = 0;
                        // Counts the ItemGroupLineRet elements in this bill and indexes
                        // GroupTxnLineID and ItemGroupRefFullName. Its value while a group is
                        // being read is also written into GroupLineGroupIndex for each of that
                        // group's nested lines.
                        int GroupCounter = 0;
                        // Indexes nested item lines and is not reset between groups. For a bill
                        // whose first group holds two item lines and whose second holds three, the
                        // nested lines take indexes 0 to 4 in the GroupLine arrays.
                        int GroupLineCounter = 0;

                        // Header fields absent from the XML keep whatever value a new BillList
                        // starts with, since each is written only when its element is found.
                        objBill = new BillList();
                        // Every per-line array is sized to the bill's total child count. A bill
                        // cannot hold more expense, item or group lines than it has child
                        // elements, so the line counters stay inside these bounds. The GroupLine
                        // arrays also fit every item line nested in the bill's groups.
                        int GroupLineSize = Math.Max(BillNode.ChildNodes.Count, BillNode.SelectNodes(QBBillList.ItemGroupLineRet.ToString() + "/" + QBBillList.ItemLineRet.ToString()).Count);
                        // This array holds the line IDs of expense lines; standalone item lines,
                        // groups and nested lines each have their own ID array. A bill with twelve
                        // direct children gets arrays of length twelve here even if it has only
                        // one expense line, so the unused tail stays null.
                        objBill.TxnLineID = new String[BillNode.ChildNodes.Count];
                        objBill.AccountRefFullName = new String[BillNode.ChildNodes.Count];
                        // Nullable elements start as null, so an expense line without an Amount
                        // element is left null rather than reading as zero.
                        objBill.ExpAmount = new Decimal?[BillNode.ChildNodes.Count];
                        objBill.ExpBillableStatus = new String[BillNode.ChildNodes.Count];
                        objBill.ExpclassRefFullName = new String[BillNode.ChildNodes.Count];
                        objBill.ExpCustomerRefFullName = new String[BillNode.ChildNodes.Count];
                        objBill.ExpMemo = new String[BillNode.ChildNodes.Count];
                        objBill.ExpSalesTaxFullName = new String[BillNode.ChildNodes.Count];
                        objBill.ItemTxnLineID = new String[BillNode.ChildNodes.Count];
                        objBill.ItemRefFullName = new String[BillNode.ChildNodes.Count];
                        // Desc and Cost belong to standalone item lines and share
                        // ItemAccNameCounter with the Item arrays; nested lines use GroupLineDesc
                        // and GroupLineCost.
                        objBill.Desc = new String[BillNode.ChildNodes.Count];
                        objBill.Cost = new Decimal?[BillNode.ChildNodes.Count];
                        // GroupLineSize is the larger of the two counts. For a bill with six
                        // direct children whose two groups hold four item lines each, the path
                        // count is eight, so these arrays get length eight while the Item and Exp
                        // arrays get six.
                        objBill.GroupLineAmount = new Decimal?[GroupLineSize];
                        objBill.GroupLineBillableStatus = new String[GroupLineSize];
                        objBill.GroupLineClassRefFullName = new String[GroupLineSize];
                        objBill.GroupLineCost = new Decimal?[GroupLineSize];
                        objBill.GroupLineCustomerRefFullName = new String[GroupLineSize];
                        objBill.GroupLineDesc = new String[GroupLineSize];
                        objBill.GroupLineItemRefFullName = new String[GroupLineSize];
                        objBill.GroupLineQuantity = new Decimal?[GroupLineSize];
                        objBill.GroupLineSalesTaxFullName = new String[GroupLineSize];
                        objBill.GroupLineTxnLineID = new String[GroupLineSize];
                        // Records, for each nested line, the GroupCounter value of the group that
                        // contains it, linking GroupLine entries back to GroupTxnLineID and
                        // ItemGroupRefFullName.
                        objBill.GroupLineGroupIndex = new int?[GroupLineSize];
                        objBill.GroupLineUOM = new String[GroupLineSize];
                        // Group-level arrays are indexed by GroupCounter and sized by the child
                        // count, which is never less than the number of ItemGroupLineRet children.
                        objBill.GroupTxnLineID = new String[BillNode.ChildNodes.Count];
                        objBill.ItemAmount = new Decimal?[BillNode.ChildNodes.Count];
                        objBill.ItemBillableStatus = new String[BillNode.ChildNodes.Count];
                        objBill.ItemClassRefFullName = new String[BillNode.ChildNodes.Count];
                        objBill.ItemCustomerRefFullName = new String[BillNode.ChildNodes.Count];
                        objBill.ItemGroupRefFullName = new String[BillNode.ChildNodes.Count];
                        objBill.ItemSalesTaxFullName = new String[BillNode.ChildNodes.Count];
                        // Quantity applies to standalone item lines; nested lines record theirs in
                        // GroupLineQuantity.
                        objBill.Quantity = new Decimal?[BillNode.ChildNodes.Count];

                        // Children are matched by element name, so the order of header fields does
                        // not matter. A repeated scalar element keeps its last value.
                        foreach (XmlNode childNode in BillNode.ChildNodes)
                        {
                            // Names are compared with string.Equals, which is ordinal and
                            // case-sensitive, and XmlNode.Name includes any namespace prefix, so
                            // an element with a prefix or different casing is skipped.
                            if (childNode.Name.Equals(QBBillList.TxnID.ToString()))
                            {
                                // InnerText joins the text of all descendants, so for a leaf
                                // element like this it is simply the element's text.
                                objBill.TxnID = childNode.InnerText;
                            }

                            // Reference elements are read by scanning their children for FullName;
                            // every other child of the reference is ignored.
                            if (childNode.Name.Equals(QBBillList.VendorRef.ToString()))
                            {
                                // Only the FullName child of the reference is kept. When it is
                                // absent, the field stays null.
                                foreach (XmlNode SubNode in childNode.ChildNodes)
                                {
                                    // If a reference carries more than one FullName child, the
                                    // last one read is kept.
                                    if (SubNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        objBill.VendorRefFullName = SubNode.InnerText;
                                    }
                                }
                            }

                            // Only direct children of the bill reach this loop, so AccountRef
                            // elements inside expense lines are handled in the expense branch
                            // below, not here.
                            if (childNode.Name.Equals(QBBillList.APAccountRef.ToString()))
                            {
                                foreach (XmlNode SubNode in childNode.ChildNodes)
                                {
                                    if (SubNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        objBill.APAccountRefFullName = SubNode.InnerText;
                                    }
                                }
                            }

                            if (childNode.Name.Equals(QBBillList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. Any
                                    // exception, including a format error, falls to the catch
                                    // below rather than ending the load.
                                    DateTime TxnDate = Convert.ToDateTime(childNode.InnerText);

                                    // The region's English name chooses month-first or day-first
                                    // output. Any region other than this exact name gets
                                    // day-first.
                                    if (Globalization == "United States")
                                    {
                                        // In a custom format the slash stands for the current
                                        // culture's date separator, so the stored text uses that
                                        // separator and not necessarily a slash. The result is a
                                        // string, so the bill holds text, not a DateTime.
                                        objBill.TxnDate = TxnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // Day-first order for every other region. With a slash
                                        // separator, day three of month eleven is written as 03/11
                                        // before the year, where the branch above would give
                                        // 11/03.
                                        objBill.TxnDate = TxnDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // If the text cannot be parsed as a date, the raw text is kept
                                    // so the bill still lists.
                                    objBill.TxnDate = childNode.InnerText;
                                }
                            }

                            if (childNode.Name.Equals(QBBillList.DueDate.ToString()))
                            {
                                try
                                {
                                    // Parsed and formatted exactly as the transaction date, with
                                    // the same region test and the same fallback to raw text.
                                    DateTime DueDate = Convert.ToDateTime(childNode.InnerText);

                                    if (Globalization == "United States")
                                    {
                                        objBill.DueDate = DueDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        objBill.DueDate = DueDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // As with the transaction date, unparsable text is stored as
                                    // received.
                                    objBill.DueDate = childNode.InnerText;
                                }
                            }

                            if (childNode.Name.Equals(QBBillList.AmountDue.ToString()))
                            {
                                // There is no try block around this conversion. Non-numeric text
                                // throws and aborts the whole load, and the same holds for every
                                // Convert.ToDecimal below.
                                objBill.AmountDue = Convert.ToDecimal(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }

                            // Currency is kept only by its FullName.
                            if (childNode.Name.Equals(QBBillList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode SubNode in childNode.ChildNodes)
                                {
                                    if (SubNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        objBill.CurrencyRefFullName = SubNode.InnerText;
                                    }
                                }
                            }

                            // The invariant culture makes the period the decimal separator
                            // whatever the user's region, so text such as 1.25 reads as 1.25
                            // everywhere.
                            if (childNode.Name.Equals(QBBillList.ExchangeRate.ToString()))
                            {
                                objBill.ExchangeRate = Convert.ToDecimal(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }

                            if (childNode.Name.Equals(QBBillList.AmountDueInHomeCurrency.ToString()))
                            {
                                // Stored as parsed; it is not recomputed here from AmountDue and
                                // ExchangeRate.
                                objBill.AmountDueInHomecurrency = Convert.ToDecimal(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }


                            // RefNumber is stored as text, so leading zeros and non-digit
                            // characters are kept as received.
                            if (childNode.Name.Equals(QBBillList.RefNumber.ToString()))
                            {
                                objBill.RefNumber = childNode.InnerText;
                            }

                            if (childNode.Name.Equals(QBBillList.TermsRef.ToString()))
                            {
                                foreach (XmlNode SubNode in childNode.ChildNodes)
                                {
                                    // The name here is taken from the invoice list enum rather
                                    // than the bill enum.
                                    if (SubNode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        objBill.TermsRefFullName = SubNode.InnerText;
                                    }
                                }
                            }


                            // This branch sees only the bill's own Memo, since the loop walks
                            // direct children; an expense line's memo goes to ExpMemo in the
                            // expense branch.
                            if (childNode.Name.Equals(QBBillList.Memo.ToString()))
                            {
                                objBill.Memo = childNode.InnerText;
                            }

                            // Kept as the raw text of the element, not converted to a bool.
                            if (childNode.Name.Equals(QBBillList.IsTaxIncluded.ToString()))
                            {
                                objBill.IsTaxIncluded = childNode.InnerText;
                            }

                            if (childNode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode SubNode in childNode.ChildNodes)
                                {
                                    if (SubNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        // Header sales tax code; expense, item and nested lines
                                        // store theirs in separate arrays.
                                        objBill.SalesTaxCodeRefFullName = SubNode.InnerText;
                                    }
                                }
                            }

                            if (childNode.Name.Equals(QBBillList.IsPaid.ToString()))
                            {
                                // Stored as received text, like IsTaxIncluded.
                                objBill.IsPaid = childNode.InnerText;
                            }

                            if (childNode.Name.Equals(QBBillList.LinkedTxn.ToString()))
                            {
                                // When several linked transactions appear, each overwrites this
                                // field, so the last one wins.
                                foreach (XmlNode SubNode in childNode.ChildNodes)
                                {
                                    // Only the TxnID child of a linked transaction is read.
                                    if (SubNode.Name.Equals(QBBillList.TxnID.ToString()))
                                    {
                                        objBill.LinkedTxnID = SubNode.InnerText;
                                    }
                                }
                            }

                            if (childNode.Name.Equals(QBBillList.OpenAmount.ToString()))
                            {
                                // OpenAmount is stored on its own; neither it nor AmountDue is
                                // derived from the other here.
                                objBill.OpenAmount = Convert.ToDecimal(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }

                            // Each ExpenseLineRet element is one expense line and fills one index
                            // of the expense arrays.
                            if (childNode.Name.Equals(QBBillList.ExpenseLineRet.ToString()))
                            {
                                // Every child of one expense line is written at the same index,
                                // ExpAccNameCounter, which does not move until the whole line has
                                // been read.
                                foreach (XmlNode ExpNode in childNode.ChildNodes)
                                {
                                    if (ExpNode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        if (ExpNode.InnerText.Length > 36)
                                        {
                                            // Keeps only the first 36 characters and trims them.
                                            // For example, a 40-character line ID becomes its
                                            // first 36 characters, while an ID of 36 or fewer
                                            // characters is stored unchanged.
                                            objBill.TxnLineID[ExpAccNameCounter] = ExpNode.InnerText.Remove(36, ExpNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // IDs of 36 characters or fewer are stored without
                                            // Trim, so only the shortened branch drops surrounding
                                            // spaces.
                                            objBill.TxnLineID[ExpAccNameCounter] = ExpNode.InnerText;
                                        }
                                    }

                                    if (ExpNode.Name.Equals(QBBillList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode SubNode in ExpNode.ChildNodes)
                                        {
                                            if (SubNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objBill.AccountRefFullName[ExpAccNameCounter] = SubNode.InnerText;
                                            }
                                        }
                                    }

                                    if (ExpNode.Name.Equals(QBBillList.Amount.ToString()))
                                    {
                                        // Parsed with the invariant culture. A line may have an
                                        // account but no amount, which leaves null at this index.
                                        objBill.ExpAmount[ExpAccNameCounter] = Convert.ToDecimal(ExpNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }


                                    if (ExpNode.Name.Equals(QBBillList.Memo.ToString()))
                                    {
                                        objBill.ExpMemo[ExpAccNameCounter] = ExpNode.InnerText;
                                    }


                                    // Customer, class and sales tax references on the line each
                                    // keep only their FullName at the line's index.
                                    if (ExpNode.Name.Equals(QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode SubNode in ExpNode.ChildNodes)
                                        {
                                            if (SubNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                // If the CustomerRef lacks FullName, this entry
                                                // stays null and the line's other fields are still
                                                // stored.
                                                objBill.ExpCustomerRefFullName[ExpAccNameCounter] = SubNode.InnerText;
                                            }
                                        }
                                    }

                                    if (ExpNode.Name.Equals(QBBillList.ClassRef.ToString()))
                                    {

                                        foreach (XmlNode SubNode in ExpNode.ChildNodes)
                                        {
                                            if (SubNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objBill.ExpclassRefFullName[ExpAccNameCounter] = SubNode.InnerText;
                                            }

                                        }

                                    }

                                    if (ExpNode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                    {

                                        foreach (XmlNode SubNode in ExpNode.ChildNodes)
                                        {
                                            if (SubNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objBill.ExpSalesTaxFullName[ExpAccNameCounter] = SubNode.InnerText;
                                            }

                                        }

                                    }

                                    // Billable status is stored as raw text.
                                    if (ExpNode.Name.Equals(QBBillList.BillableStatus.ToString()))
                                    {
                                        objBill.ExpBillableStatus[ExpAccNameCounter] = ExpNode.InnerText;
                                    }
                                }

                                // Advances once per expense line element, so the fields of the Nth
                                // expense line share index N across all the Exp arrays. A line
                                // with no TxnLineID or Amount leaves a null at that index.
                                ExpAccNameCounter++;
                            }

                            // Each ItemLineRet directly under the bill is a standalone item line.
                            // Item lines inside a group are handled separately below.
                            if (childNode.Name.Equals(QBBillList.ItemLineRet.ToString()))
                            {
                                // All fields of one standalone item line go to the same index,
                                // ItemAccNameCounter.
                                foreach (XmlNode ItemNode in childNode.ChildNodes)
                                {
                                    if (ItemNode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        // Same 36-character cut as expense line IDs, with Trim
                                        // applied only to the shortened ID.
                                        if (ItemNode.InnerText.Length > 36)
                                        {
                                            objBill.ItemTxnLineID[ItemAccNameCounter] = ItemNode.InnerText.Remove(36, ItemNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            objBill.ItemTxnLineID[ItemAccNameCounter] = ItemNode.InnerText;
                                        }
                                    }

                                    if (ItemNode.Name.Equals(QBBillList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode SubNode in ItemNode.ChildNodes)
                                        {
                                            if (SubNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objBill.ItemRefFullName[ItemAccNameCounter] = SubNode.InnerText;
                                            }
                                        }
                                    }


                                    if (ItemNode.Name.Equals(QBBillList.Desc.ToString()))
                                    {
                                        objBill.Desc[ItemAccNameCounter] = ItemNode.InnerText;
                                    }


                                    // Quantity, Cost and Amount are each parsed separately; Amount
                                    // is not computed from Quantity times Cost here.
                                    if (ItemNode.Name.Equals(QBBillList.Quantity.ToString()))
                                    {
                                        objBill.Quantity[ItemAccNameCounter] = Convert.ToDecimal(ItemNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }


                                    // Unit of measure for standalone lines is written to UOM; the
                                    // nested-line counterpart is GroupLineUOM.
                                    if (ItemNode.Name.Equals(QBBillList.UnitOfMeasure.ToString()))
                                    {
                                        objBill.UOM[ItemAccNameCounter] = ItemNode.InnerText;
                                    }


                                    if (ItemNode.Name.Equals(QBBillList.Cost.ToString()))
                                    {
                                        objBill.Cost[ItemAccNameCounter] = Convert.ToDecimal(ItemNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }

                                    // The element name Amount is shared with expense lines, but
                                    // because each branch walks only its own line's children, item
                                    // amounts land in ItemAmount and expense amounts in ExpAmount.
                                    if (ItemNode.Name.Equals(QBBillList.Amount.ToString()))
                                    {
                                        objBill.ItemAmount[ItemAccNameCounter] = Convert.ToDecimal(ItemNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }

                                    if (ItemNode.Name.Equals(QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode SubNode in ItemNode.ChildNodes)
                                        {
                                            if (SubNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objBill.ItemCustomerRefFullName[ItemAccNameCounter] = SubNode.InnerText;
                                            }
                                        }
                                    }

                                    if (ItemNode.Name.Equals(QBBillList.ClassRef.ToString()))
                                    {

                                        foreach (XmlNode SubNode in ItemNode.ChildNodes)
                                        {
                                            if (SubNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objBill.ItemClassRefFullName[ItemAccNameCounter] = SubNode.InnerText;
                                            }

                                        }

                                    }

                                    if (ItemNode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                    {

                                        foreach (XmlNode SubNode in ItemNode.ChildNodes)
                                        {
                                            if (SubNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objBill.ItemSalesTaxFullName[ItemAccNameCounter] = SubNode.InnerText;
                                            }

                                        }

                                    }

                                    if (ItemNode.Name.Equals(QBBillList.BillableStatus.ToString()))
                                    {
                                        objBill.ItemBillableStatus[ItemAccNameCounter] = ItemNode.InnerText;
                                    }
                                }

                                // Advances once per item line, keeping index N aligned across the
                                // Item arrays, Desc, Quantity and Cost for the Nth item line.
                                ItemAccNameCounter++;
                            }

                            // Each ItemGroupLineRet holds group-level fields plus its own nested
                            // item lines.
                            if (childNode.Name.Equals(QBBillList.ItemGroupLineRet.ToString()))
                            {
                                // Runs on across every item group, so group line indexes
                                // count across the whole bill.
                                foreach (XmlNode ItemGroupNode in childNode.ChildNodes)
                                {
                                    // The group's own line ID, a direct child of ItemGroupLineRet,
                                    // goes to GroupTxnLineID; IDs of its nested lines are handled
                                    // in the ItemLineRet branch below.
                                    if (ItemGroupNode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        if (ItemGroupNode.InnerText.Length > 36)
                                        {
                                            objBill.GroupTxnLineID[GroupCounter] = ItemGroupNode.InnerText.Remove(36, ItemGroupNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            objBill.GroupTxnLineID[GroupCounter] = ItemGroupNode.InnerText;
                                        }
                                    }

                                    // The group's item reference is stored in
                                    // ItemGroupRefFullName, one entry per group.
                                    if (ItemGroupNode.Name.Equals(QBBillList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode SubNode in ItemGroupNode.ChildNodes)
                                        {
                                            if (SubNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objBill.ItemGroupRefFullName[GroupCounter] = SubNode.InnerText;
                                            }
                                        }
                                    }


                                    // Nested item lines are written to the GroupLine arrays, not
                                    // the Item arrays.
                                    if (ItemGroupNode.Name.Equals(QBBillList.ItemLineRet.ToString()))
                                    {
                                        // Each nested ItemLineRet fills one index of the GroupLine
                                        // arrays, at GroupLineCounter.
                                        foreach (XmlNode ItemLineNode in ItemGroupNode.ChildNodes)
                                        {
                                            if (ItemLineNode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                            {
                                                // Nested line IDs get the same 36-character cut,
                                                // with Trim only on the shortened ID.
                                                if (ItemLineNode.InnerText.Length > 36)
                                                {
                                                    objBill.GroupLineTxnLineID[GroupLineCounter] = ItemLineNode.InnerText.Remove(36, ItemLineNode.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    objBill.GroupLineTxnLineID[GroupLineCounter] = ItemLineNode.InnerText;
                                                }
                                            }

                                            if (ItemLineNode.Name.Equals(QBBillList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode SubNode in ItemLineNode.ChildNodes)
                                                {
                                                    if (SubNode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        // Item reference of the nested line, stored at the
                                                        // same index as its line ID and amount.
                                                        objBill.GroupLineItemRefFullName[GroupLineCounter] = SubNode.InnerText;
                                                    }
                                                }
                                            }


                                            if (ItemLineNode.Name.Equals(QBBillList.Desc.ToString()))
                                            {
                                                objBill.GroupLineDesc[GroupLineCounter] = ItemLineNode.InnerText;
                                            }


                                            // Nested quantities, costs and amounts are parsed with
                                            // the invariant culture, the same as standalone item
                                            // lines.
                                            if (ItemLineNode.Name.Equals(QBBillList.Quantity.ToString()))
                                            {
                                                objBill.GroupLineQuantity[GroupLineCounter] = Convert.ToDecimal(ItemLineNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }


                                            if (ItemLineNode.Name.Equals(QBBillList.UnitOfMeasure.ToString()))
                                            {
                                                objBill.GroupLineUOM[GroupLineCounter] = ItemLineNode.InnerText;
                                            }

                                            if (ItemLineNode.Name.Equals(QBBillList.Cost.ToString()))
                                            {
                                                objBill.GroupLineCost[GroupLineCounter] = Convert.ToDecimal(ItemLineNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }

                                            if (ItemLineNode.Name.Equals(QBBillList.Amount.ToString()))
                                            {
                                                objBill.GroupLineAmount[GroupLineCounter] = Convert.ToDecimal(ItemLineNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }

                                            if (ItemLineNode.Name.Equals(QBBillList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode SubNode in ItemLineNode.ChildNodes)
                                                {
                                                    if (SubNode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        objBill.GroupLineCustomerRefFullName[GroupLineCounter] = SubNode.InnerText;
                                                    }
                                                }
                                            }

                                            if (ItemLineNode.Name.Equals(QBBillList.ClassRef.ToString()))
                                            {

                                                foreach (XmlNode SubNode in ItemLineNode.ChildNodes)
                                                {
                                                    if (SubNode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        objBill.GroupLineClassRefFullName[GroupLineCounter] = SubNode.InnerText;
                                                    }

                                                }

                                            }

                                            if (ItemLineNode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                            {

                                                foreach (XmlNode SubNode in ItemLineNode.ChildNodes)
                                                {
                                                    if (SubNode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        objBill.GroupLineSalesTaxFullName[GroupLineCounter] = SubNode.InnerText;
                                                    }

                                                }

                                            }

                                            if (ItemLineNode.Name.Equals(QBBillList.BillableStatus.ToString()))
                                            {
                                                // Billable status of a nested line, stored as raw
                                                // text.
                                                objBill.GroupLineBillableStatus[GroupLineCounter] = ItemLineNode.InnerText;
                                            }
                                        }

                                        // Written after the nested line's fields and before the
                                        // counter advances. Since GroupCounter only moves once all
                                        // of a group's children are read, every line of the first
                                        // group gets 0, the second group's lines get 1, and so on.
                                        objBill.GroupLineGroupIndex[GroupLineCounter] = GroupCounter;
                                        // Advances once per item line nested inside the current
                                        // group.
                                        GroupLineCounter++;
                                    }
                                }

                                // Advances once per item group, keeping GroupTxnLineID and
                                // ItemGroupRefFullName aligned by group index.
                                GroupCounter++;
                            }
                        }
                        // The bill is added only after all of its children have been read.
                        this.Add(objBill);
                    }
                    else
                    {
                        // A cancelled load returns null rather than the partial collection, so
                        // callers must test for null. Bills added before the cancel remain in this
                        // instance.
                        return null;
                    }
                }
                //Delete the all the nodes
                outputXMLDocOfBill.RemoveAll();
            }

            // Returns the instance itself. With an empty response, or one with no BillRet
            // elements, nothing is added and the caller still receives every bill from earlier
            // calls.
            return this;
        }
        #endregion
    }
}
