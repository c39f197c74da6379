/*
 * Asks QuickBooks for the bills in a company file that fall in a date range and match an entity
 * filter, then turns each BillRet element of the BillQueryRq reply into a BillList and adds it to
 * this collection. The reply text comes from QBCommonUtilities.ModifiedGetListFromQuickBook; the
 * raw text is kept in XmlFileData and then parsed whole as an XmlDocument. Header values of a bill
 * go into single fields, while expense lines, item lines, item group lines and the item lines
 * nested in groups go into parallel arrays, each kind with its own running index so that one
 * line's values share an index. Dates that parse are rewritten month-first or day-first from the
 * machine's region, and amounts are parsed with the invariant culture. The loop polls the
 * TransactionImporter form's background worker before each bill and returns null on cancellation;
 * otherwise the method returns this collection, which keeps whatever it already held.
 */
using System;
using System.Collections.Generic;
using Streams;
using System.Linq;
using System.Collections.ObjectModel;
using System.Xml;
using System.Web.Services.Protocols;

namespace Streams
{
    /// <summary>
    /// This collection collects the bills parsed from a BillQueryRq reply, one BillList per BillRet
    /// element.
    /// </summary>
    public  partial class QBBillListCollection : Collection<BillList>
    {
        /// <summary>
        /// This holds the raw reply of the last call that returned a non-empty response.
        /// </summary>

        //Create the XML and get the response on BillQueryRq
        public Collection<BillList> ModifiedPopulateBillList(string QBFileName, DateTime FromDate, DateTime ToDate, string entityFilter, bool flag)
        {

            // An empty response skips all parsing, and the collection is returned as it stands.
            string ResponseXML = string.Empty;
            // Pass the root query with qbxml version("BillQueryRq")
            //Call the common ModifiedGetListFromQuickBook method to get the output(bill list from QuickBook) as XML
            ResponseXML = QBCommonUtilities.ModifiedGetListFromQuickBook("BillQueryRq", QBFileName, FromDate, ToDate, entityFilter);

            // billList is assigned a new BillList for each BillRet inside the loop, so no field or
            // array from one bill carries into the next.
            BillList billList;

            // The TransactionImporter form must be open. Its background worker is the only source
            // of cancellation for this loop, and the line after this one reads it directly.
            TransactionImporter.TransactionImporter TransactionImporterObj = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];

            // The QuickBooks query above has already run when this line executes. If no open form
            // is named TransactionImporter, the lookup yields null and reading
            // backgroundWorkerQBItemLoader throws NullReferenceException, so no bill is parsed or
            // added.
            System.ComponentModel.BackgroundWorker bgWorkerQBItemLoader = TransactionImporterObj.backgroundWorkerQBItemLoader;

            // Create the Xml document
            XmlDocument outputXMLDocQB = new XmlDocument();
            // The English region name depends on the region settings where the import runs, not on
            // anything in the reply, so the same company file can produce different date strings
            // on two machines.
            string resRegionalString = string.Empty;
            // This is read once per call so every bill in the reply uses the same date format.
            resRegionalString = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            // Check the response XML from QuickBook and process bill response XML
            if (ResponseXML != string.Empty)
            {
                // The reply is loaded whole into memory before any bill is read.
                outputXMLDocQB.LoadXml(ResponseXML);
                // XmlFileData is set only after LoadXml succeeds, so reply text that is not
                // well-formed XML throws out of LoadXml and leaves XmlFileData as it was.
                XmlFileData = ResponseXML;
                //Get NodeList of bill(BillRet) from "outputXMLDocQB(Response XML)"
                XmlNodeList bilRetNodeList = outputXMLDocQB.GetElementsByTagName(BriveVel.QBBillList.BillRet.ToString());

                // Bills are added in the order their BillRet elements appear in the reply.
                foreach (XmlNode bilRetNode in bilRetNodeList)
                {
                    // Cancellation is checked once per bill, before parsing it. Once it is
                    // requested the method returns null instead of the collection, so callers must
                    // treat null as a cancelled load. Bills added before the cancel stay in this
                    // collection.
                    if (!(bgWorkerQBItemLoader.CancellationPending))
                    {
                        //Reinitialize the  list members
                        int expueLinecount = 0;
                        // ItemLinecount indexes the arrays for top-level ItemLineRet children:
                        // ItemTxnLineID, ItemRefFullName, Desc, Quantity, UOM, Cost and the other
                        // Item* arrays.
                        int ItemLinecount = 0;
                        // GroupLineCount counts ItemGroupLineRet children. It indexes
                        // GroupTxnLineID and ItemGroupRefFullName, and its value is what each
                        // nested item line of that group records in GroupLineGroupIndex.
                        int GroupLineCount = 0;
                        // GroupItemLineCount is the next free slot in the GroupLine* arrays across
                        // all groups of this bill, so the nested lines of every group are packed
                        // one after another from index 0.
                        int GroupItemLineCount = 0;
                        // The XPath path is relative to BillRet and counts only ItemLineRet
                        // elements that sit directly in an ItemGroupLineRet child. Example: a
                        // BillRet with 5 children, two of them groups holding 3 and 4 item lines,
                        // gives Math.Max(5, 7) = 7 slots, where 5 alone would be too few for the
                        // seventh nested line.
                        int GroupItemLineSize = Math.Max(bilRetNode.ChildNodes.Count, bilRetNode.SelectNodes(BriveVel.QBBillList.ItemGroupLineRet.ToString() + "/" + BriveVel.QBBillList.ItemLineRet.ToString()).Count);
                        // Header fields the BillRet does not contain keep whatever value new
                        // BillList() gives them; nothing below resets them.
                        billList = new BillList();
                        // Every line array is sized to the number of direct children of BillRet,
                        // and the GroupLine* arrays also to at least the number of item lines
                        // nested in all groups, so the counters below can never pass these sizes. Example: a bill with 9
                        // children gets 9 slots per array, even if only 2 of them are expense
                        // lines. Unused slots stay null.
                        billList.TxnLineID = new string[bilRetNode.ChildNodes.Count];
                        billList.AccountRefFullName = new string[bilRetNode.ChildNodes.Count];
                        // Slots of the decimal? arrays start as null, so a line that has no Amount
                        // element shows null at its index rather than zero.
                        billList.ExpAmount = new decimal?[bilRetNode.ChildNodes.Count];
                        billList.ExpBillableStatus = new string[bilRetNode.ChildNodes.Count];
                        billList.ExpclassRefFullName = new string[bilRetNode.ChildNodes.Count];
                        billList.ExpCustomerRefFullName = new string[bilRetNode.ChildNodes.Count];
                        billList.ExpMemo = new string[bilRetNode.ChildNodes.Count];
                        billList.ExpSalesTaxFullName = new string[bilRetNode.ChildNodes.Count];
                        // A line missing one of its elements leaves null at its index in that
                        // array while the other arrays still hold its values, which keeps all
                        // arrays of one kind aligned by index.
                        billList.ItemTxnLineID = new string[bilRetNode.ChildNodes.Count];
                        billList.ItemRefFullName = new string[bilRetNode.ChildNodes.Count];
                        billList.Desc = new string[bilRetNode.ChildNodes.Count];
                        billList.Cost = new decimal?[bilRetNode.ChildNodes.Count];
                        // These twelve GroupLine* arrays are written only at LineRetCount, one
                        // slot per ItemLineRet nested in a group.
                        billList.GroupLineAmount = new decimal?[GroupItemLineSize];
                        billList.GroupLineBillableStatus = new string[GroupItemLineSize];
                        billList.GroupLineClassRefFullName = new string[GroupItemLineSize];
                        billList.GroupLineCost = new decimal?[GroupItemLineSize];
                        billList.GroupLineCustomerRefFullName = new string[GroupItemLineSize];
                        billList.GroupLineDesc = new string[GroupItemLineSize];
                        billList.GroupLineItemRefFullName = new string[GroupItemLineSize];
                        billList.GroupLineQuantity = new decimal?[GroupItemLineSize];
                        billList.GroupLineSalesTaxFullName = new string[GroupItemLineSize];
                        billList.GroupLineTxnLineID = new string[GroupItemLineSize];
                        // GroupLineGroupIndex is int?, so slots after the last nested line stay
                        // null; a filled slot holds the zero-based position of the line's group
                        // among this bill's ItemGroupLineRet children.
                        billList.GroupLineGroupIndex = new int?[GroupItemLineSize];
                        billList.GroupLineUOM = new string[GroupItemLineSize];
                        // GroupTxnLineID and ItemGroupRefFullName take one slot per group, indexed
                        // by GroupLineCount, not one per nested line.
                        billList.GroupTxnLineID = new string[bilRetNode.ChildNodes.Count];
                        billList.ItemAmount = new decimal?[bilRetNode.ChildNodes.Count];
                        billList.ItemBillableStatus = new string[bilRetNode.ChildNodes.Count];
                        billList.ItemClassRefFullName = new string[bilRetNode.ChildNodes.Count];
                        billList.ItemCustomerRefFullName = new string[bilRetNode.ChildNodes.Count];
                        billList.ItemGroupRefFullName = new string[bilRetNode.ChildNodes.Count];
                        billList.ItemSalesTaxFullName = new string[bilRetNode.ChildNodes.Count];
                        // Quantity and UOM hold values of top-level item lines only; values of
                        // nested lines go to GroupLineQuantity and GroupLineUOM.
                        billList.Quantity = new decimal?[bilRetNode.ChildNodes.Count];
                        billList.UOM = new string[bilRetNode.ChildNodes.Count];

                        //Loop through the child nodes of BillRet
                        //Get the values and store them in the bill's list
                        foreach (XmlNode oBilRetNodeChild in bilRetNode.ChildNodes)
                        {
                            // Name.Equals is an ordinal, case-sensitive comparison with the enum
                            // member's text, and Name includes any namespace prefix, so an element
                            // matches only when its qualified name is spelled exactly the same.
                            // The tests are separate if statements and each one runs for every
                            // child.
                            if (oBilRetNodeChild.Name.Equals(BriveVel.QBBillList.TxnID.ToString()))
                            {
                                // If TxnID is absent the field keeps its initial value and the
                                // bill is still added.
                                billList.TxnID = oBilRetNodeChild.InnerText;
                            }
                            // Only the FullName child of each reference element is kept. Other
                            // children of the reference are ignored.
                            if (oBilRetNodeChild.Name.Equals(BriveVel.QBBillList.VendorRef.ToString()))
                            {
                                // A VendorRef with no FullName child leaves VendorRefFullName
                                // unset; its other children are passed over.
                                foreach (XmlNode oVendorRefChild in oBilRetNodeChild.ChildNodes)
                                {

                                    // The whole reference is scanned, so if more than one FullName
                                    // child occurred, the last one read would be stored.
                                    if (oVendorRefChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                    {
                                        billList.VendorRefFullName = oVendorRefChild.InnerText;

                                    }
                                }
                            }
                            if (oBilRetNodeChild.Name.Equals(BriveVel.QBBillList.APAccountRef.ToString()))
                            {
                                foreach (XmlNode oAPAccountRefChild in oBilRetNodeChild.ChildNodes)
                                {
                                    if (oAPAccountRefChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                    {
                                        // Any other child inside APAccountRef is not read, and a
                                        // reference without FullName leaves APAccountRefFullName
                                        // unset.
                                        billList.APAccountRefFullName = oAPAccountRefChild.InnerText;

                                    }
                                }

                            }
                            //To resolve reversal of date issue in Duplicate Bill.
                            if (oBilRetNodeChild.Name.Equals(BriveVel.QBBillList.TxnDate.ToString()))
                            {

                                // Example: text whose month is 3 and day is 5 comes out as 03/05
                                // followed by the year when the region is United States, and as
                                // 05/03 followed by the year in any other region, so a reader of
                                // the field must know the region to tell day from month.
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. If the
                                    // text cannot be parsed, the catch below keeps the raw text,
                                    // so TxnDate is always set when the element is present.
                                    DateTime tempDate = Convert.ToDateTime(oBilRetNodeChild.InnerText);
                                    // The output order depends on the region's English name. Only
                                    // the exact text "United States" gives month-first dates. Any
                                    // other region gets day-first dates.
                                    if (resRegionalString == "United States")
                                    {
                                        // In a custom format string the / is the date separator
                                        // placeholder, which ToString replaces with the current
                                        // culture's separator, so the stored text uses slashes
                                        // only where that culture's separator is a slash.
                                        billList.TxnDate = tempDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        billList.TxnDate = tempDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // TxnDate can therefore hold either the reformatted text or
                                    // the reply's original text, and nothing in the field tells
                                    // which one it is.
                                    billList.TxnDate = oBilRetNodeChild.InnerText;
                                }

                            }
                            // DueDate uses the region read once before the loop, so TxnDate and
                            // DueDate of one bill use the same day and month order whenever both
                            // parse.
                            if (oBilRetNodeChild.Name.Equals(BriveVel.QBBillList.DueDate.ToString()))
                            {
                                try
                                {
                                    // This works the same way as TxnDate: culture-dependent
                                    // parsing, with the raw text kept if parsing fails.
                                    DateTime tempDate = Convert.ToDateTime(oBilRetNodeChild.InnerText);
                                    if (resRegionalString == "United States")
                                    {
                                        billList.DueDate = tempDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        billList.DueDate = tempDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // An empty DueDate element gives empty InnerText;
                                    // Convert.ToDateTime throws FormatException on an empty
                                    // string, so the empty text is stored here.
                                    billList.DueDate = oBilRetNodeChild.InnerText;
                                }
                            }

                            if (oBilRetNodeChild.Name.Equals(BriveVel.QBBillList.AmountDue.ToString()))
                            {
                                // Convert.ToDecimal uses the invariant culture and has no catch
                                // here. Text that is not a number throws out of the whole method,
                                // and that stops the load partway.
                                billList.AmountDue = Convert.ToDecimal(oBilRetNodeChild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // Only the currency's FullName is kept; ExchangeRate and
                            // AmountDueInHomeCurrency are separate children of BillRet and are
                            // parsed on their own below.
                            if (oBilRetNodeChild.Name.Equals(BriveVel.QBBillList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode currencyRefChild in oBilRetNodeChild.ChildNodes)
                                {
                                    if (currencyRefChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                    {
                                        billList.CurrencyRefFullName = currencyRefChild.InnerText;
                                    }
                                }
                            }
                            // ExchangeRate and every other number here use the invariant culture,
                            // so a period is the decimal separator on any machine, while the dates
                            // above follow the current culture. Example: the text 1.25 parses to
                            // 1.25 under any region.
                            if (oBilRetNodeChild.Name.Equals(BriveVel.QBBillList.ExchangeRate.ToString()))
                            {
                                billList.ExchangeRate = Convert.ToDecimal(oBilRetNodeChild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            if (oBilRetNodeChild.Name.Equals(BriveVel.QBBillList.AmountDueInHomeCurrency.ToString()))
                            {
                                // The home-currency amount gets the same invariant-culture parse
                                // and the same lack of a catch as AmountDue.
                                billList.AmountDueInHomecurrency = Convert.ToDecimal(oBilRetNodeChild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }

                            if (oBilRetNodeChild.Name.Equals(BriveVel.QBBillList.RefNumber.ToString()))
                            {
                                // RefNumber is stored as text and not parsed, so leading zeros and
                                // non-digits in it are kept as they are.
                                billList.RefNumber = oBilRetNodeChild.InnerText;
                            }

                            if (oBilRetNodeChild.Name.Equals(BriveVel.QBBillList.TermsRef.ToString()))
                            {

                                foreach (XmlNode termsRefChild in oBilRetNodeChild.ChildNodes)
                                {

                                    if (termsRefChild.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        billList.TermsRefFullName = termsRefChild.InnerText;
                                    }
                                }
                            }

                            if (oBilRetNodeChild.Name.Equals(BriveVel.QBBillList.Memo.ToString()))
                            {
                                billList.Memo = oBilRetNodeChild.InnerText;
                            }

                            if (oBilRetNodeChild.Name.Equals(BriveVel.QBBillList.IsTaxIncluded.ToString()))
                            {
                                // IsTaxIncluded is kept as the reply's text and not converted to
                                // bool; an empty element stores an empty string.
                                billList.IsTaxIncluded = oBilRetNodeChild.InnerText;
                            }

                            // This test sees only direct children of BillRet. A SalesTaxCodeRef
                            // inside a line is read by the line branches below into the per-line
                            // tax arrays instead.
                            if (oBilRetNodeChild.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode OTax in oBilRetNodeChild.ChildNodes)
                                {
                                    if (OTax.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                    {
                                        billList.SalesTaxCodeRefFullName = OTax.InnerText;
                                    }
                                }
                            }
                            if (oBilRetNodeChild.Name.Equals(BriveVel.QBBillList.IsPaid.ToString()))
                            {
                                // IsPaid is likewise stored as the reply's text, not as a bool.
                                billList.IsPaid = oBilRetNodeChild.InnerText;

                            }

                            // If a bill has more than one LinkedTxn, each one overwrites this
                            // field, so only the last TxnID is kept.
                            if (oBilRetNodeChild.Name.Equals(BriveVel.QBBillList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode OlinkedTxn in oBilRetNodeChild.ChildNodes)
                                {
                                    if (OlinkedTxn.Name.Equals(BriveVel.QBBillList.TxnID.ToString()))
                                    {
                                        billList.LinkedTxnID = OlinkedTxn.InnerText;
                                    }
                                }
                            }
                            if (oBilRetNodeChild.Name.Equals(BriveVel.QBBillList.OpenAmount.ToString()))
                            {
                                // An empty OpenAmount element also throws here, because
                                // Convert.ToDecimal raises FormatException on an empty string, and
                                // that stops the whole load.
                                billList.OpenAmount = Convert.ToDecimal(oBilRetNodeChild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }

                            //BillRet-> ExpenseLineRet
                            if (oBilRetNodeChild.Name.Equals(BriveVel.QBBillList.ExpenseLineRet.ToString()))
                            {

                                // Only the children named below are read from an expense line;
                                // anything else inside it is skipped without error.
                                foreach (XmlNode LineRetChild in oBilRetNodeChild.ChildNodes)
                                {
                                    if (LineRetChild.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters are cut to their
                                        // first 36 characters and trimmed. Shorter IDs are stored
                                        // unchanged. Example: a 40-character ID keeps characters 0
                                        // to 35.
                                        if (LineRetChild.InnerText.Length > 36)
                                        {
                                            // Because Trim runs after the cut, an ID with
                                            // whitespace next to position 36 ends up shorter than
                                            // 36 characters.
                                            billList.TxnLineID[expueLinecount] = LineRetChild.InnerText.Remove(36, LineRetChild.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            billList.TxnLineID[expueLinecount] = LineRetChild.InnerText;
                                        }
                                    }
                                    if (LineRetChild.Name.Equals(BriveVel.QBBillList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode oAccountRefChild in LineRetChild.ChildNodes)
                                        {
                                            if (oAccountRefChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                // Each expense line's account name lands at the same
                                                // index as its TxnLineID, which is how the two can
                                                // be paired later.
                                                billList.AccountRefFullName[expueLinecount] = oAccountRefChild.InnerText;

                                            }
                                        }

                                    }
                                    // The branch, not the element name, picks the target array:
                                    // Amount goes to ExpAmount here, to ItemAmount for top-level
                                    // item lines and to GroupLineAmount for lines nested in a
                                    // group.
                                    if (LineRetChild.Name.Equals(BriveVel.QBBillList.Amount.ToString()))
                                    {
                                        billList.ExpAmount[expueLinecount] = Convert.ToDecimal(LineRetChild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    // This Memo is the line's memo. The bill-level Memo test above
                                    // does not fire for it because that test only sees BillRet's
                                    // direct children.
                                    if (LineRetChild.Name.Equals(BriveVel.QBBillList.Memo.ToString()))
                                    {
                                        billList.ExpMemo[expueLinecount] = LineRetChild.InnerText;
                                    }
                                    if (LineRetChild.Name.Equals(BriveVel.QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode CustomerRefChild in LineRetChild.ChildNodes)
                                        {

                                            if (CustomerRefChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                billList.ExpCustomerRefFullName[expueLinecount] = CustomerRefChild.InnerText;
                                            }
                                        }
                                    }

                                    // ClassRef and SalesTaxCodeRef follow the CustomerRef pattern,
                                    // each keeping only FullName in its own Exp* array at
                                    // expueLinecount.
                                    if (LineRetChild.Name.Equals(BriveVel.QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode ClassRefChild in LineRetChild.ChildNodes)
                                        {

                                            if (ClassRefChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                billList.ExpclassRefFullName[expueLinecount] = ClassRefChild.InnerText;
                                            }
                                        }
                                    }
                                    if (LineRetChild.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode TaxChild in LineRetChild.ChildNodes)
                                        {
                                            if (TaxChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                billList.ExpSalesTaxFullName[expueLinecount] = TaxChild.InnerText;
                                            }
                                        }
                                    }

                                    if (LineRetChild.Name.Equals(BriveVel.QBBillList.BillableStatus.ToString()))
                                    {
                                        // BillableStatus is stored as the reply's text, with no
                                        // check of its value.
                                        billList.ExpBillableStatus[expueLinecount] = LineRetChild.InnerText;
                                    }
                                }
                                // The counter moves on only after the whole ExpenseLineRet has
                                // been read. That way all fields of one expense line share the
                                // same index across the Exp* arrays and TxnLineID.
                                expueLinecount++;
                            }
                           
                            //BillRet -> ItemLineRet
                            if (oBilRetNodeChild.Name.Equals(BriveVel.QBBillList.ItemLineRet.ToString()))
                            {
                                // Item lines use the same per-field pattern as expense lines but
                                // write to the item arrays at ItemLinecount.
                                foreach (XmlNode LineRetChild in oBilRetNodeChild.ChildNodes)
                                {
                                    if (LineRetChild.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                    {
                                        if (LineRetChild.InnerText.Length > 36)
                                        {
                                            // The 36-character cut matches the one for expense
                                            // lines, so line IDs of both kinds follow the same
                                            // length rule.
                                            billList.ItemTxnLineID[ItemLinecount] = LineRetChild.InnerText.Remove(36, LineRetChild.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            billList.ItemTxnLineID[ItemLinecount] = LineRetChild.InnerText;
                                        }
                                    }

                                    if (LineRetChild.Name.Equals(BriveVel.QBBillList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode ItemRefChild in LineRetChild.ChildNodes)
                                        {

                                            if (ItemRefChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                billList.ItemRefFullName[ItemLinecount] = ItemRefChild.InnerText;
                                            }
                                        }
                                    }

                                    // Desc is stored as the reply's text at ItemLinecount; an item
                                    // line without Desc leaves null there.
                                    if (LineRetChild.Name.Equals(BriveVel.QBBillList.Desc.ToString()))
                                    {
                                        billList.Desc[ItemLinecount] = LineRetChild.InnerText;
                                    }

                                    if (LineRetChild.Name.Equals(BriveVel.QBBillList.Quantity.ToString()))
                                    {
                                        // Quantity is parsed with the invariant culture; for
                                        // example the text 2.5 gives 2.5 on any machine. Text that
                                        // is not a number throws and ends the load.
                                        billList.Quantity[ItemLinecount] = Convert.ToDecimal(LineRetChild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (LineRetChild.Name.Equals(BriveVel.QBBillList.UnitOfMeasure.ToString()))
                                    {
                                        billList.UOM[ItemLinecount] = LineRetChild.InnerText;
                                    }
                                    if (LineRetChild.Name.Equals(BriveVel.QBBillList.Cost.ToString()))
                                    {
                                        // Cost and Amount are stored side by side as read; no
                                        // product of Quantity and Cost is computed or checked
                                        // here.
                                        billList.Cost[ItemLinecount] = Convert.ToDecimal(LineRetChild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (LineRetChild.Name.Equals(BriveVel.QBBillList.Amount.ToString()))
                                    {
                                        billList.ItemAmount[ItemLinecount] = Convert.ToDecimal(LineRetChild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (LineRetChild.Name.Equals(BriveVel.QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode CustomerRefChild in LineRetChild.ChildNodes)
                                        {
                                            if (CustomerRefChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                billList.ItemCustomerRefFullName[ItemLinecount] = CustomerRefChild.InnerText;
                                            }
                                        }
                                    }

                                    if (LineRetChild.Name.Equals(BriveVel.QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode ClassRefChild in LineRetChild.ChildNodes)
                                        {

                                            if (ClassRefChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                billList.ItemClassRefFullName[ItemLinecount] = ClassRefChild.InnerText;
                                            }
                                        }
                                    }

                                    if (LineRetChild.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode TaxChild in LineRetChild.ChildNodes)
                                        {
                                            if (TaxChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                billList.ItemSalesTaxFullName[ItemLinecount] = TaxChild.InnerText;
                                            }
                                        }
                                    }

                                    if (LineRetChild.Name.Equals(BriveVel.QBBillList.BillableStatus.ToString()))
                                    {
                                        billList.ItemBillableStatus[ItemLinecount] = LineRetChild.InnerText;
                                    }
                                }
                                // Item lines are counted separately from expense lines, so item
                                // arrays are filled from index 0 whatever expense lines come
                                // before them.
                                ItemLinecount++;
                            }

                            //BillRet-> ItemGroupLineRet
                            if (oBilRetNodeChild.Name.Equals(BriveVel.QBBillList.ItemGroupLineRet.ToString()))
                            {
                                // This index continues from the previous group's last item line.
                                // It indexes the GroupLine* arrays for the item lines
                                // nested in that group.
                                int LineRetCount = GroupItemLineCount;
                                // Within one group, TxnLineID and ItemGroupRef belong to the group
                                // itself and go to GroupLineCount slots, while each nested
                                // ItemLineRet fills one GroupLine* slot at LineRetCount.
                                foreach (XmlNode LineRetChild in oBilRetNodeChild.ChildNodes)
                                {
                                    if (LineRetChild.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                    {
                                        if (LineRetChild.InnerText.Length > 36)
                                        {
                                            // The group's own line ID gets the same 36-character
                                            // cut as other line IDs.
                                            billList.GroupTxnLineID[GroupLineCount] = LineRetChild.InnerText.Remove(36, LineRetChild.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            billList.GroupTxnLineID[GroupLineCount] = LineRetChild.InnerText;
                                        }
                                    }

                                    if (LineRetChild.Name.Equals(BriveVel.QBBillList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode ItemRefChild in LineRetChild.ChildNodes)
                                        {
                                            if (ItemRefChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                // ItemGroupRefFullName shares the GroupLineCount
                                                // index with GroupTxnLineID, so a group's name and
                                                // ID sit at the same position.
                                                billList.ItemGroupRefFullName[GroupLineCount] = ItemRefChild.InnerText;
                                            }
                                        }
                                    }
                                    //BillRet-> ItemGroupLineRet -> ItemLineRet
                                    if (LineRetChild.Name.Equals(BriveVel.QBBillList.ItemLineRet.ToString()))
                                    {
                                        // Fields of one nested item line all write to
                                        // LineRetCount, which stays fixed until the loop over that
                                        // line's children ends.
                                        foreach (XmlNode ItemLineRetChild in LineRetChild.ChildNodes)
                                        {
                                            if (ItemLineRetChild.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                            {
                                                if (ItemLineRetChild.InnerText.Length > 36)
                                                {
                                                    // Nested line IDs follow the same cut as top-level
                                                    // ones and are stored in GroupLineTxnLineID.
                                                    billList.GroupLineTxnLineID[LineRetCount] = ItemLineRetChild.InnerText.Remove(36, ItemLineRetChild.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    billList.GroupLineTxnLineID[LineRetCount] = ItemLineRetChild.InnerText;
                                                }
                                            }

                                            if (ItemLineRetChild.Name.Equals(BriveVel.QBBillList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode ItemRefChild in ItemLineRetChild.ChildNodes)
                                                {

                                                    if (ItemRefChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                    {
                                                        billList.GroupLineItemRefFullName[LineRetCount] = ItemRefChild.InnerText;
                                                    }
                                                }
                                            }

                                            if (ItemLineRetChild.Name.Equals(BriveVel.QBBillList.Desc.ToString()))
                                            {
                                                billList.GroupLineDesc[LineRetCount] = ItemLineRetChild.InnerText;
                                            }

                                            if (ItemLineRetChild.Name.Equals(BriveVel.QBBillList.Quantity.ToString()))
                                            {
                                                // Nested quantities, costs and amounts are parsed
                                                // the same way as top-level ones, with no catch
                                                // around them.
                                                billList.GroupLineQuantity[LineRetCount] = Convert.ToDecimal(ItemLineRetChild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            if (ItemLineRetChild.Name.Equals(BriveVel.QBBillList.UnitOfMeasure.ToString()))
                                            {
                                                billList.GroupLineUOM[LineRetCount] = ItemLineRetChild.InnerText;
                                            }
                                            if (ItemLineRetChild.Name.Equals(BriveVel.QBBillList.Cost.ToString()))
                                            {
                                                billList.GroupLineCost[LineRetCount] = Convert.ToDecimal(ItemLineRetChild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            if (ItemLineRetChild.Name.Equals(BriveVel.QBBillList.Amount.ToString()))
                                            {
                                                billList.GroupLineAmount[LineRetCount] = Convert.ToDecimal(ItemLineRetChild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            if (ItemLineRetChild.Name.Equals(BriveVel.QBBillList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode OnsiteEditRefChild in ItemLineRetChild.ChildNodes)
                                                {

                                                    if (OnsiteEditRefChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                    {
                                                        // Only FullName is kept from the nested line's
                                                        // CustomerRef, stored at LineRetCount.
                                                        billList.GroupLineCustomerRefFullName[LineRetCount] = OnsiteEditRefChild.InnerText;
                                                    }
                                                }
                                            }

                                            if (ItemLineRetChild.Name.Equals(BriveVel.QBBillList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode OnsiteIDRefChild in ItemLineRetChild.ChildNodes)
                                                {

                                                    if (OnsiteIDRefChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                    {
                                                        billList.GroupLineClassRefFullName[LineRetCount] = OnsiteIDRefChild.InnerText;
                                                    }
                                                }
                                            }
                                            if (ItemLineRetChild.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode refNumberChild in ItemLineRetChild.ChildNodes)
                                                {

                                                    if (refNumberChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                    {
                                                        billList.GroupLineSalesTaxFullName[LineRetCount] = refNumberChild.InnerText;
                                                    }
                                                }
                                            }
                                            if (ItemLineRetChild.Name.Equals(BriveVel.QBBillList.BillableStatus.ToString()))
                                            {
                                                billList.GroupLineBillableStatus[LineRetCount] = ItemLineRetChild.InnerText;
                                            }
                                        }
                                        // Example: a first group with 2 nested lines writes 0 into
                                        // slots 0 and 1, and a second group with 3 nested lines
                                        // writes 1 into slots 2, 3 and 4, so a group's nested
                                        // lines are found by matching this value to its
                                        // GroupLineCount position.
                                        billList.GroupLineGroupIndex[LineRetCount] = GroupLineCount;
                                        // The index moves on once per nested ItemLineRet, after
                                        // all of its fields are stored.
                                        LineRetCount++;
                                    }
                                }
                                // One slot in GroupTxnLineID and ItemGroupRefFullName is used per
                                // group line.
                                GroupLineCount++;
                                // Carrying LineRetCount forward lets the next group start at the
                                // next free slot. A group with no nested ItemLineRet still takes a
                                // GroupLineCount slot but leaves this value unchanged.
                                GroupItemLineCount = LineRetCount;
                            }
                        }
                        // The bill is added after all its children are read, so a parse exception
                        // leaves it out of the collection.
                        Add(billList);
                    }
                    else
                        return null;

                }
                // The document is cleared once every bill has been read. Cancelling returns before
                // this point.
                outputXMLDocQB.RemoveAll();
            }
           
            // The collection itself is returned and is never cleared here. Bills from earlier
            // calls on the same instance stay in it.
            return this;
        }
    }
}
