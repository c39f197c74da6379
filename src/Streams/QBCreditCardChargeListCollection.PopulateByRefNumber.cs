/*
 * Fetches credit card charges in a reference number range as XML, turns each returned charge
 * element into one CreditCardChargeList object and appends those objects to this collection. It
 * asks QBCommonUtilities for the reply text of a CreditCardChargeQueryRq request and loads it into
 * an XmlDocument. It then walks each charge, reading header fields directly and spreading expense,
 * item and item group lines into parallel arrays indexed by counters that restart for each charge.
 * Before each charge it polls the background worker of the open TransactionImporter form, so a
 * cancel stops the walk between charges. The raw reply is stored on the instance, and parsed
 * objects keep accumulating across calls.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

namespace Streams
{
    /// <summary>
    /// Collection of credit card charges read from the company file. Each query adds to the items
    /// already held, so a reused instance keeps earlier results.
    /// </summary>
    public partial class QBCreditCardChargeListCollection : Collection<CreditCardChargeList>
    {

        /// <summary>
        /// Runs the credit card charge query for the given file and reference number range and adds
        /// one object per returned charge. Returns this collection, or null if the user cancels
        /// partway, in which case charges parsed so far stay in the collection.
        /// </summary>
        public Collection<CreditCardChargeList> PopulateCreditCardChargeList(string QBFileName, string FromRefnum, string ToRefnum)
        {
            // Starts empty and is then replaced by the reply text; only the exact empty string
            // skips the parse at the check below, so any other reply, well formed or not, reaches
            // LoadXml.
            string xmlOut = string.Empty;

            // An empty reply means nothing was fetched, so the parsing below is skipped and the
            // collection comes back unchanged.
            xmlOut = QBCommonUtilities.GetListFromQuickBook("CreditCardChargeQueryRq", QBFileName, FromRefnum, ToRefnum);

            // Declared once but assigned a fresh object for every charge, so each Add below stores
            // a separate instance and no line arrays are shared between charges.
            CreditCardChargeList QBCreditCardChargeListsObj;
            // The loader form must be open under this name; the cancel flag is read from its
            // background worker, and a missing form makes tr null here.
            TransactionImporter.TransactionImporter tr = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker is fetched once, before any parsing, and this same instance is polled for
            // every charge in the loop below.
            BackgroundWorker worker = tr.backgroundWorkerQBItemLoader;

            // Holds the parsed reply only while the charges are walked; the normal path empties it
            // after the loop, leaving XmlFileData and the built objects as the remaining copies of
            // the data.
            XmlDocument QBXmlCreditCardChargeList = new XmlDocument();
            // Read once per call, so every charge parsed in one call uses the same date layout
            // even if the region setting changes while the loop runs.
            string regInfo = string.Empty;
            // The English name of the current region picks the date layout below; only an exact
            // match on "United States" gets month first.
            regInfo = RegionInfo.CurrentRegion.EnglishName;
                       // The test compares with string.Empty only, so a reply made only of white
                       // space is still handed to LoadXml.
                       if (xmlOut != string.Empty)
            {
                // LoadXml throws XmlException on text that is not well formed XML, which leaves
                // the method before XmlFileData is set and before any charge from this reply is
                // added.
                QBXmlCreditCardChargeList.LoadXml(xmlOut);
                // The raw reply is kept on the instance alongside the parsed objects.
                XmlFileData = xmlOut;

                #region Get Nodes listing

                // Each charge in the reply is one element with this tag, searched at any depth.
                XmlNodeList CreditCardChargeRList = QBXmlCreditCardChargeList.GetElementsByTagName(BriveVel.QBCreditCardChargeList.CreditCardChargeRet.ToString());

                // Charges are visited in document order and appended after any items the
                // collection already holds; for example a reply with three charges added to a
                // collection of two leaves five items, the new ones at indexes 2 to 4.
                foreach (XmlNode oNode in CreditCardChargeRList)
                {
                    // Cancellation is checked once per charge, so a charge already being parsed is
                    // finished before the request is seen.
                    if (!worker.CancellationPending)
                    {
                        // Running indexes into the expense, item and item group arrays; they start
                        // at zero for every charge, so slot n is the nth line of that kind.
                        int ExpenseLineRECount = 0;

                        // Counts top level item lines only; item lines nested inside a group do
                        // not advance it.
                        int ItemLineRECount = 0;

                        // Advances once per item group and gives the slot for the group's own line
                        // ID and name; its value is also copied into GroupLineGroupIndex for each
                        // nested line of that group.
                        int ItemGroupLineRECount = 0;
                        // Counts nested item lines across all groups of this charge; for a charge
                        // with two groups holding 2 and 3 lines it ends at 5, while
                        // ItemGroupLineRECount ends at 2.
                        int groupcount = 0;
                        // The XPath is relative to the charge, so it counts ItemLineRet elements
                        // sitting directly inside an ItemGroupLineRet child, which is exactly how
                        // many times groupcount advances; taking the larger with the child count
                        // gives, for example, 12 slots for a charge of 12 children with 4 nested
                        // lines and 9 slots for one of 6 children whose single group holds 9
                        // lines.
                        int groupLineSize = Math.Max(oNode.ChildNodes.Count, oNode.SelectNodes(BriveVel.QBCreditCardChargeList.ItemGroupLineRet.ToString() + "/" + BriveVel.QBCreditCardChargeList.ItemLineRet.ToString()).Count);



                        // A new object per charge, so header fields absent from one charge stay at
                        // their defaults instead of carrying over from the previous charge.
                        QBCreditCardChargeListsObj = new CreditCardChargeList();

                        // Every line array is sized to the charge's child count. Each line is
                        // itself a direct child, so no line index can pass this size; for example
                        // a charge with a header of 8 children and 3 expense lines gets arrays of
                        // 11 slots, of which only 0 to 2 hold expense data and the rest stay null.
                        // The GroupLine arrays get groupLineSize slots, enough for every item line
                        // nested in the charge's groups.
                        QBCreditCardChargeListsObj.Cost = new Decimal?[oNode.ChildNodes.Count];
                        // Desc, Quantity, Cost and UOM have no Item prefix but are written only by
                        // top level item lines at ItemLineRECount; item lines inside a group write
                        // the GroupLine arrays instead.
                        QBCreditCardChargeListsObj.Desc = new string[oNode.ChildNodes.Count];
                        QBCreditCardChargeListsObj.ExpAmount = new Decimal?[oNode.ChildNodes.Count];
                        QBCreditCardChargeListsObj.ExpBillableStatus = new string[oNode.ChildNodes.Count];
                        QBCreditCardChargeListsObj.ExpMemo = new string[oNode.ChildNodes.Count];
                        // All GroupLine arrays are indexed by groupcount, so slot n of each
                        // describes the nth nested item line of the charge, counted across every
                        // group.
                        QBCreditCardChargeListsObj.GroupLineAmount = new Decimal?[groupLineSize];
                        QBCreditCardChargeListsObj.GroupLineBillableStatus = new string[groupLineSize];
                        QBCreditCardChargeListsObj.GroupLineCost = new Decimal?[groupLineSize];
                        QBCreditCardChargeListsObj.GroupLineDesc = new string[groupLineSize];
                        QBCreditCardChargeListsObj.GroupLineQuantity = new Decimal?[groupLineSize];
                        QBCreditCardChargeListsObj.GroupLineTxnLineID = new string[groupLineSize];
                        // Records, for each nested line, the ItemGroupLineRECount of the group it
                        // came from; this is the only link from a GroupLine slot back to that
                        // group's ID and name.
                        QBCreditCardChargeListsObj.GroupLineGroupIndex = new int?[groupLineSize];
                        QBCreditCardChargeListsObj.GroupLineUOM = new string[groupLineSize];
                        // GroupTxnLineID and ItemGroupFullName are indexed by
                        // ItemGroupLineRECount, one slot per group, while the nested lines of
                        // those groups live in the GroupLine arrays.
                        QBCreditCardChargeListsObj.GroupTxnLineID = new string[oNode.ChildNodes.Count];
                        QBCreditCardChargeListsObj.ItemAmount = new Decimal?[oNode.ChildNodes.Count];
                        QBCreditCardChargeListsObj.ItemBillableStatus = new string[oNode.ChildNodes.Count];
                        QBCreditCardChargeListsObj.ItemTxnLineID = new string[oNode.ChildNodes.Count];
                        QBCreditCardChargeListsObj.Quantity = new Decimal?[oNode.ChildNodes.Count];
                 		QBCreditCardChargeListsObj.ExpAccountfullName = new string[oNode.ChildNodes.Count];
                        QBCreditCardChargeListsObj.ExpClassName = new string[oNode.ChildNodes.Count];
                        QBCreditCardChargeListsObj.ExpCustomerFullName = new string[oNode.ChildNodes.Count];
                        QBCreditCardChargeListsObj.ExpSalesTaxCodefullName = new string[oNode.ChildNodes.Count];
                        // Each slot holds at most 36 characters, because longer expense line IDs
                        // are cut when read.
                        QBCreditCardChargeListsObj.ExpTxnLineID = new string[oNode.ChildNodes.Count];
                        QBCreditCardChargeListsObj.GroupLineClassFullName = new string[groupLineSize];
                        QBCreditCardChargeListsObj.GroupLineCustomerFullName = new string[groupLineSize];
                        QBCreditCardChargeListsObj.GroupLineItemFullName = new string[groupLineSize];
                        QBCreditCardChargeListsObj.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        // ItemClassFullName, ItemCustomerFullName, ItemFullName and
                        // ItemSalesTaxCodeFullName follow ItemLineRECount, while ItemGroupFullName
                        // among them follows the group counter.
                        QBCreditCardChargeListsObj.ItemClassFullName = new string[oNode.ChildNodes.Count];
                        QBCreditCardChargeListsObj.ItemCustomerFullName = new string[oNode.ChildNodes.Count];
                        QBCreditCardChargeListsObj.ItemFullName = new string[oNode.ChildNodes.Count];
                        QBCreditCardChargeListsObj.ItemGroupFullName = new string[oNode.ChildNodes.Count];
                        QBCreditCardChargeListsObj.ItemSalesTaxCodeFullName = new string[oNode.ChildNodes.Count];
                        QBCreditCardChargeListsObj.UOM = new string[oNode.ChildNodes.Count];

                        // Children are matched by name one by one, so their order in the reply
                        // does not matter for the header fields; a repeated header tag overwrites
                        // the earlier value.
                        foreach (XmlNode childNode in oNode.ChildNodes) //Each QBCreditCardChargeList Nodes.
                        {
                            // The transaction ID is stored as sent, with no length cut, unlike the
                            // line IDs further down.
                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.TxnID.ToString()))
                            {
                                QBCreditCardChargeListsObj.TxnID = childNode.InnerText;
                            }

                            // Only a direct child named AccountRef sets the header account; the
                            // AccountRef inside an expense line is reached through the
                            // ExpenseLineRet branch and goes to ExpAccountfullName instead. If a
                            // reference holds several FullName children, the last one wins.
                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.AccountRef.ToString()))
                            {
                                // Only the FullName inside a reference is kept; any other child of
                                // the reference is ignored.
                                foreach (XmlNode AccountRef in childNode.ChildNodes)
                                {
                                    if (AccountRef.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        QBCreditCardChargeListsObj.AccountFullName = AccountRef.InnerText;
                                    }
                                }

                            }

                            // Same pattern as the account: the payee's FullName is kept as text
                            // and any other child of the reference is skipped.
                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode PayeeEntityRef in childNode.ChildNodes)
                                {

                                    if (PayeeEntityRef.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        QBCreditCardChargeListsObj.PayeeEntityFullName = PayeeEntityRef.InnerText;
                                    }

                                }


                            }
                            // The date is parsed with the current culture and rewritten in the
                            // regional layout, month first for the United States and day first
                            // elsewhere.
                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.TxnDate.ToString()))
                            {
                                // Text that Convert.ToDateTime cannot read lands in the catch
                                // rather than ending the walk, unlike the unguarded decimal
                                // fields.
                                try
                                {
                                    // Any time part is dropped by the formats below, which write
                                    // only day, month and year.
                                    DateTime dt = Convert.ToDateTime(childNode.InnerText);
                                    if (regInfo == "United States")
                                    {
                                        // In a custom format the slash stands for the current
                                        // culture's date separator, so a culture whose separator
                                        // is a dot or dash writes that character instead of a
                                        // slash.
                                        QBCreditCardChargeListsObj.TxnDate = dt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // Two digit day, two digit month, then four digit year,
                                        // with the same culture separator as above.
                                        QBCreditCardChargeListsObj.TxnDate = dt.ToString("dd/MM/yyyy");
                                    }

                                    
                                }
                                catch (Exception ex)
                                {
                                    // On failure the reply text is kept as is, so TxnDate can hold
                                    // either a reformatted date or the raw text, and both are
                                    // plain strings.
                                    QBCreditCardChargeListsObj.TxnDate = childNode.InnerText;
                                }
                            }

                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.Amount.ToString()))
                            {
                                // Amounts are parsed with the invariant culture and are not guarded;
                                // a value that fails to parse throws out of this method.
                                QBCreditCardChargeListsObj.Amount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }

                            // Currency, exchange rate and home currency amount are each set only
                            // when their element is present, so a charge without them keeps the
                            // defaults of a new object.
                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyRef in childNode.ChildNodes)
                                {
                                    if (CurrencyRef.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        QBCreditCardChargeListsObj.CurrencyFullName = CurrencyRef.InnerText;
                                    }
                                }
                            }

                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.ExchangeRate.ToString()))
                            {
                                // Invariant parsing makes the dot the only decimal point; 1.25
                                // reads as 1.25 even where the current culture uses a comma, and a
                                // comma is taken as a thousands separator, so 1,25 would read as
                                // 125.
                                QBCreditCardChargeListsObj.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }

                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.AmountInHomeCurrency.ToString()))
                            {
                                // Parsed the same way as the exchange rate, and likewise
                                // unguarded.
                                QBCreditCardChargeListsObj.AmountInHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }

                            // Kept as text, so leading zeros survive; a reference number of 00042
                            // stays 00042 instead of becoming 42.
                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.RefNumber.ToString()))
                            {
                                QBCreditCardChargeListsObj.RefNumber = childNode.InnerText;
                            }

                            // The header memo goes here; a Memo inside an expense line goes to
                            // ExpMemo at that line's slot instead.
                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.Memo.ToString()))
                            {
                                QBCreditCardChargeListsObj.Memo = childNode.InnerText;
                            }

                            // Stored as the reply's text, with no conversion to a boolean.
                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.IsTaxIncluded.ToString()))
                            {
                                QBCreditCardChargeListsObj.IsTaxIncluded = childNode.InnerText;
                            }

                            // Header sales tax code; expense and item lines carry their own
                            // SalesTaxCodeRef, which the line branches store per slot.
                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode SalesTaxCodeRef in childNode.ChildNodes)
                                {
                                    if (SalesTaxCodeRef.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        QBCreditCardChargeListsObj.SalesTaxCodeFullName = SalesTaxCodeRef.InnerText;
                                    }

                                }
                            }
                            // Each expense line fills the same slot across all Exp arrays, so
                            // values at one index belong to one line; fields missing from a line
                            // leave that slot null.
                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.ExpenseLineRet.ToString()))
                            {
                                // Only direct children of the line are examined; each field
                                // element sets one slot, and a reference element is searched one
                                // level deeper for its FullName.
                                foreach (XmlNode ExpenseLineRet in childNode.ChildNodes)
                                {
                                    if (ExpenseLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters keep only their first
                                        // 36, then trailing spaces are trimmed; for example a 40
                                        // character ID becomes its first 36 characters. Shorter
                                        // IDs pass through untouched.
                                        if (ExpenseLineRet.InnerText.Length > 36)
                                        {
                                            // Remove(36, Length - 36) keeps characters 0 to 35,
                                            // the same as Substring(0, 36); Trim then strips white
                                            // space from both ends of that prefix, which can leave
                                            // fewer than 36 characters.
                                            QBCreditCardChargeListsObj.ExpTxnLineID[ExpenseLineRECount] =
                                                ExpenseLineRet.InnerText.Remove(36, ExpenseLineRet.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // IDs of 36 characters or fewer are stored without
                                            // Trim, so any surrounding white space in them stays.
                                            QBCreditCardChargeListsObj.ExpTxnLineID[ExpenseLineRECount] =
                                                ExpenseLineRet.InnerText;
                                        }
                                    }

                                    if (ExpenseLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode AccountRef in ExpenseLineRet.ChildNodes)
                                        {
                                            // This match uses the FullName name from the check
                                            // list block, while every other reference here uses
                                            // the credit card charge block.
                                            if (AccountRef.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                            {
                                                QBCreditCardChargeListsObj.ExpAccountfullName[ExpenseLineRECount] = AccountRef.InnerText;
                                            }
                                        }

                                    }

                                    // Because the header branch checks only direct children of the
                                    // charge, an Amount inside an expense line reaches this slot
                                    // and never the header Amount.
                                    if (ExpenseLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.Amount.ToString()))
                                    {
                                        // Unguarded like the header amount: a value that does not
                                        // parse throws and ends the whole call, not just this
                                        // line.
                                        QBCreditCardChargeListsObj.ExpAmount[ExpenseLineRECount] = Convert.ToDecimal(ExpenseLineRet.InnerText, CultureInfo.InvariantCulture);
                                    }

                                    if (ExpenseLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.Memo.ToString()))
                                    {
                                        QBCreditCardChargeListsObj.ExpMemo[ExpenseLineRECount] = ExpenseLineRet.InnerText;
                                    }


                                    // Customer, class and sales tax code each keep only their
                                    // FullName in the matching Exp array at this line's slot.
                                    if (ExpenseLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode CustomerRef in ExpenseLineRet.ChildNodes)
                                        {
                                            if (CustomerRef.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                QBCreditCardChargeListsObj.ExpCustomerFullName[ExpenseLineRECount] = CustomerRef.InnerText;
                                            }
                                        }
                                    }

                                    if (ExpenseLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode ClassRef in ExpenseLineRet.ChildNodes)
                                        {
                                            if (ClassRef.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                QBCreditCardChargeListsObj.ExpClassName[ExpenseLineRECount] = ClassRef.InnerText;
                                            }
                                        }

                                    }

                                    if (ExpenseLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode SalesTaxCodeRef in ExpenseLineRet.ChildNodes)
                                        {
                                            if (SalesTaxCodeRef.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                QBCreditCardChargeListsObj.ExpSalesTaxCodefullName[ExpenseLineRECount] = SalesTaxCodeRef.InnerText;
                                            }
                                        }
                                    }

                                    if (ExpenseLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.BillableStatus.ToString()))
                                    {
                                        QBCreditCardChargeListsObj.ExpBillableStatus[ExpenseLineRECount] = ExpenseLineRet.InnerText;
                                    }
                                }
                                // Advanced after the whole line is read, so the next expense line
                                // writes to the next slot.
                                ExpenseLineRECount++;
                            }

                            // Item lines follow the same slot rule as expense lines, with their
                            // own counter.
                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.ItemLineRet.ToString()))
                            {
                                // Reads one top level item line into slot ItemLineRECount; a line
                                // lacking a field leaves that slot null, so a line with no
                                // Quantity leaves Quantity[n] null even when ItemAmount[n] is set.
                                foreach (XmlNode ItemLineRet in childNode.ChildNodes)
                                {
                                    if (ItemLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        // Same 36 character cut and Trim as expense line IDs,
                                        // applied to ItemTxnLineID.
                                        if (ItemLineRet.InnerText.Length > 36)
                                        {
                                            QBCreditCardChargeListsObj.ItemTxnLineID[ItemLineRECount] =
                                                ItemLineRet.InnerText.Remove(36, ItemLineRet.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            QBCreditCardChargeListsObj.ItemTxnLineID[ItemLineRECount] =
                                                ItemLineRet.InnerText;
                                        }
                                    }

                                    // The item's FullName goes to ItemFullName, parallel to Desc,
                                    // Quantity, Cost and UOM at the same index.
                                    if (ItemLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode ItemRef in ItemLineRet.ChildNodes)
                                        {
                                            if (ItemRef.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                QBCreditCardChargeListsObj.ItemFullName[ItemLineRECount] = ItemRef.InnerText;
                                            }
                                        }
                                    }

                                    if (ItemLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.Desc.ToString()))
                                    {
                                        QBCreditCardChargeListsObj.Desc[ItemLineRECount] = ItemLineRet.InnerText;
                                    }

                                    if (ItemLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.Quantity.ToString()))
                                    {
                                        // Quantity and Cost use the same invariant parse as
                                        // amounts, so 2.5 reads as two and a half on any machine.
                                        QBCreditCardChargeListsObj.Quantity[ItemLineRECount] = Convert.ToDecimal(ItemLineRet.InnerText, CultureInfo.InvariantCulture);
                                    }

                                    // The UnitOfMeasure element is stored under the shorter array
                                    // name UOM.
                                    if (ItemLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.UnitOfMeasure.ToString()))
                                    {
                                        QBCreditCardChargeListsObj.UOM[ItemLineRECount] = ItemLineRet.InnerText;
                                    }

                                    if (ItemLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.Cost.ToString()))
                                    {
                                        QBCreditCardChargeListsObj.Cost[ItemLineRECount] = Convert.ToDecimal(ItemLineRet.InnerText, CultureInfo.InvariantCulture);
                                    }

                                    // Line amounts go to ItemAmount, kept apart from the header
                                    // Amount and from ExpAmount.
                                    if (ItemLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.Amount.ToString()))
                                    {
                                        QBCreditCardChargeListsObj.ItemAmount[ItemLineRECount] = Convert.ToDecimal(ItemLineRet.InnerText, CultureInfo.InvariantCulture);
                                    }

                                    // Customer, class and sales tax code follow the same FullName
                                    // only rule as in expense lines, stored in the Item arrays at
                                    // this line's slot.
                                    if (ItemLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode CustomerRef in ItemLineRet.ChildNodes)
                                        {
                                            if (CustomerRef.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                QBCreditCardChargeListsObj.ItemCustomerFullName[ItemLineRECount] = CustomerRef.InnerText;
                                            }
                                        }
                                    }

                                    if (ItemLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode ClassRef in ItemLineRet.ChildNodes)
                                        {
                                            if (ClassRef.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                QBCreditCardChargeListsObj.ItemClassFullName[ItemLineRECount] = ClassRef.InnerText;
                                            }
                                        }

                                    }
                                    if (ItemLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode SalesTaxCodeRef in ItemLineRet.ChildNodes)
                                        {
                                            if (SalesTaxCodeRef.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                QBCreditCardChargeListsObj.ItemSalesTaxCodeFullName[ItemLineRECount] = SalesTaxCodeRef.InnerText;
                                            }

                                        }
                                    }
                                    if (ItemLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.BillableStatus.ToString()))
                                    {
                                        QBCreditCardChargeListsObj.ItemBillableStatus[ItemLineRECount] = ItemLineRet.InnerText;
                                    }
                                }
                                // Advanced once per item line, independent of expense and group
                                // counters.
                                ItemLineRECount++;
                            }

                            // Group header fields go to the slot given by ItemGroupLineRECount;
                            // the lines nested inside the group use groupcount instead.
                            if (childNode.Name.Equals(BriveVel.QBCreditCardChargeList.ItemGroupLineRet.ToString()))
                            {
                                // groupcount carries on from the previous item group, so the
                                // nested line slots are numbered across the whole charge.
                                foreach (XmlNode ItemGroupLines in childNode.ChildNodes)
                                {
                                    // Of the group's own children, only its line ID, its
                                    // ItemGroupRef and its nested item lines are read; anything
                                    // else in the group is ignored. The line ID gets the same 36
                                    // character cut as other line IDs.
                                    if (ItemGroupLines.Name.Equals(BriveVel.QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        if (ItemGroupLines.InnerText.Length > 36)
                                        {
                                            QBCreditCardChargeListsObj.GroupTxnLineID[ItemGroupLineRECount] =
                                                ItemGroupLines.InnerText.Remove(36, ItemGroupLines.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            QBCreditCardChargeListsObj.GroupTxnLineID[ItemGroupLineRECount] =
                                                ItemGroupLines.InnerText;
                                        }
                                    }

                                    // The group's FullName is stored once per group and not copied
                                    // onto its nested lines; GroupLineGroupIndex leads from a
                                    // nested line back to it.
                                    if (ItemGroupLines.Name.Equals(BriveVel.QBCreditCardChargeList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode ItemGroupRef in ItemGroupLines.ChildNodes)
                                        {
                                            if (ItemGroupRef.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                QBCreditCardChargeListsObj.ItemGroupFullName[ItemGroupLineRECount] = ItemGroupRef.InnerText;
                                            }
                                        }
                                    }
                                    // Each item line nested in the group fills one GroupLine slot
                                    // at groupcount, using the same fields and ID truncation as
                                    // top level item lines.
                                    if (ItemGroupLines.Name.Equals(BriveVel.QBCreditCardChargeList.ItemLineRet.ToString()))
                                    {
                                        // Fields of a nested item line are read exactly as for a
                                        // top level item line, but every value is written at
                                        // groupcount into the GroupLine arrays.
                                        foreach (XmlNode ItemLineRet in ItemGroupLines.ChildNodes)
                                        {
                                            if (ItemLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.TxnLineID.ToString()))
                                            {
                                                if (ItemLineRet.InnerText.Length > 36)
                                                {
                                                    QBCreditCardChargeListsObj.GroupLineTxnLineID[groupcount] =
                                                        ItemLineRet.InnerText.Remove(36, ItemLineRet.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    QBCreditCardChargeListsObj.GroupLineTxnLineID[groupcount] =
                                                        ItemLineRet.InnerText;
                                                }
                                            }

                                            // The nested line's item name goes to
                                            // GroupLineItemFullName, not ItemFullName, so
                                            // ItemFullName lists only items outside groups.
                                            if (ItemLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode ItemRef in ItemLineRet.ChildNodes)
                                                {
                                                    if (ItemRef.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        QBCreditCardChargeListsObj.GroupLineItemFullName[groupcount] = ItemRef.InnerText;
                                                    }
                                                }
                                            }

                                            if (ItemLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.Desc.ToString()))
                                            {
                                                QBCreditCardChargeListsObj.GroupLineDesc[groupcount] = ItemLineRet.InnerText;
                                            }

                                            if (ItemLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.Quantity.ToString()))
                                            {
                                                // GroupLineQuantity, GroupLineCost and
                                                // GroupLineAmount parse with the invariant culture
                                                // and throw on bad text, as the top level fields do.
                                                QBCreditCardChargeListsObj.GroupLineQuantity[groupcount] = Convert.ToDecimal(ItemLineRet.InnerText, CultureInfo.InvariantCulture);
                                            }

                                            if (ItemLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.UnitOfMeasure.ToString()))
                                            {
                                                QBCreditCardChargeListsObj.GroupLineUOM[groupcount] = ItemLineRet.InnerText;
                                            }

                                            if (ItemLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.Cost.ToString()))
                                            {
                                                QBCreditCardChargeListsObj.GroupLineCost[groupcount] = Convert.ToDecimal(ItemLineRet.InnerText, CultureInfo.InvariantCulture);
                                            }

                                            if (ItemLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.Amount.ToString()))
                                            {
                                                QBCreditCardChargeListsObj.GroupLineAmount[groupcount] = Convert.ToDecimal(ItemLineRet.InnerText, CultureInfo.InvariantCulture);
                                            }

                                            if (ItemLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode CustomerRef in ItemLineRet.ChildNodes)
                                                {
                                                    if (CustomerRef.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        QBCreditCardChargeListsObj.GroupLineCustomerFullName[groupcount] = CustomerRef.InnerText;
                                                    }
                                                }
                                            }

                                            if (ItemLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode ClassRef in ItemLineRet.ChildNodes)
                                                {
                                                    if (ClassRef.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        QBCreditCardChargeListsObj.GroupLineClassFullName[groupcount] = ClassRef.InnerText;
                                                    }
                                                }

                                            }

                                            if (ItemLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode SalesTaxCodeRef in ItemLineRet.ChildNodes)
                                                {
                                                    if (SalesTaxCodeRef.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        QBCreditCardChargeListsObj.GroupLineSalesTaxCodeFullName[groupcount] = SalesTaxCodeRef.InnerText;
                                                    }
                                                }
                                            }

                                            if (ItemLineRet.Name.Equals(BriveVel.QBCreditCardChargeList.BillableStatus.ToString()))
                                            {
                                                QBCreditCardChargeListsObj.GroupLineBillableStatus[groupcount] = ItemLineRet.InnerText;
                                            }
                                        }
                                        // Set after the line's fields are read; for a charge whose
                                        // first group holds 2 lines and second holds 1,
                                        // GroupLineGroupIndex becomes 0, 0, 1 in slots 0 to 2.
                                        QBCreditCardChargeListsObj.GroupLineGroupIndex[groupcount] = ItemGroupLineRECount;
                                        // Advanced after each nested item line, so the next nested
                                        // line lands in the next slot.
                                        groupcount++;
                                    }
                                }
                                // Advanced once per item group, after its nested lines are read.
                                ItemGroupLineRECount++;
                            }

                        }

                        // The charge is added only after all its children are read, so a parse
                        // error in any field leaves that charge out.
                        Add(QBCreditCardChargeListsObj);
                    }
                    else
                    {
                        // Cancelling returns null rather than the partial collection, and the XML
                        // document is not cleared on this path.
                        return null;
                    }
                  }
                    // Clears the parsed document once every charge has been read; the objects
                    // already added keep their own copies of the values.
                    QBXmlCreditCardChargeList.RemoveAll();

                #endregion
            }

            // The same instance is returned, including anything it held before this call.
            return this;
        }
    }
}
