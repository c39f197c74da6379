/*
 * Fetches credit memo records as an XML string through
 * QBCommonUtilities.ModifiedGetListFromQuickBook, filtered by a start date, end date and entity
 * filter. It then parses each CreditMemoRet element into a new CreditMemoList and appends it to
 * this collection. Header fields are copied as text, dates are reformatted by region, and amounts
 * are parsed in the invariant culture. Plain lines and grouped lines go into parallel arrays
 * indexed by running counters, and each grouped line is tagged with the index of its group. Before
 * each memo the importer form's background worker is checked for cancellation; a cancel returns
 * null, otherwise the collection itself is returned.
 */
#region Using Directives.

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;
using System.ComponentModel;
using System.Xml;

using TransactionImporter;
using BriveVel;
using System.Collections.ObjectModel;
#endregion

namespace Streams
{
    //Note:QBCreditMemoListCollection class is derived from Colection class, this is because of to maintain list of CreditMemoList type.
    public partial class QBCreditMemoListCollection : System.Collections.ObjectModel.Collection<CreditMemoList>
    {

        //ModifiedPopulateCreditMemoList method for initializing variables of memberobjects of CreditMemoList Class type 
        //i.e variables declared in CreditMemoList class and for saving each Credit Memos data to a list<>  
        public  System.Collections.ObjectModel.Collection<CreditMemoList> ModifiedPopulateCreditMemoList(string QBFileName, DateTime FromDate, string ToDate, string entityFilter)
        {
            // outXML starts empty. If the query also returns an empty string, the whole parsing
            // block is skipped and the collection comes back with whatever it already held.
            string outXML = string.Empty;
            // The request name, file name, date range and entity filter are passed on unchanged.
            // FromDate is a DateTime while ToDate is a string, and this method neither parses nor
            // checks that string before handing it over.
            outXML = QBCommonUtilities.ModifiedGetListFromQuickBook("CreditMemoQueryRq", QBFileName, FromDate, ToDate, entityFilter);
            // QBEstimate holds the memo being built. A new instance is created for each
            // CreditMemoRet, so no header field or line array carries over from one memo to the
            // next.
            CreditMemoList QBEstimate;
            // Application.OpenForms looks the form up by name. If no open form is named
            // "TransactionImporter", the indexer yields null and reading
            // backgroundWorkerQBItemLoader on the next statement throws NullReferenceException, so
            // this method needs that form open.
            TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];

            // The worker is only read for CancellationPending. The method neither reports progress
            // to it nor changes its state.
            System.ComponentModel.BackgroundWorker bgWorker = objTransactionImporter.backgroundWorkerQBItemLoader;
            
            // The document is created even when the response is empty, but it is only loaded, read
            // and cleared inside the non-empty branch below.
            XmlDocument outputXMLDoc = new XmlDocument();
                             string tempDateFormat = string.Empty;
                // The region's English name picks the date layout for every date field in this
                // method. Only an exact match with "United States" selects month-first. Any other
                // name gives day-first.
                tempDateFormat = RegionInfo.CurrentRegion.EnglishName;
            // Only an exactly empty string skips parsing. Whitespace or malformed text reaches
            // LoadXml, which throws XmlException, and that exception leaves the method before any
            // memo is added.
            if (outXML != string.Empty)
            {
                outputXMLDoc.LoadXml(outXML);
                // XmlFileData keeps the raw response text as received, before any date
                // reformatting or truncation below, so its values can differ from those stored in
                // each CreditMemoList.
                XmlFileData = outXML;
                // GetElementsByTagName searches the whole document at any depth and matches the
                // element name exactly. Every CreditMemoRet in the response is therefore
                // processed, in document order.
                XmlNodeList CreditMemoNodeList = outputXMLDoc.GetElementsByTagName(QBCreditMemoList.CreditMemoRet.ToString());
             
                // Memos are added one at a time inside this loop. A cancellation or an exception
                // part way through leaves the earlier memos already in the collection.
                foreach (XmlNode node in CreditMemoNodeList)
                {
                    // Cancellation is checked once per memo, not per line. A request made while a
                    // memo is being parsed takes effect at the start of the next memo, after the
                    // current one has been added.
                    if (!bgWorker.CancellationPending)
                    {


                        // linecount indexes the plain-line arrays, grpLnCount indexes the
                        // per-group arrays and grplinecount indexes the GroupLine arrays. All
                        // three restart at zero for each memo.
                        int linecount = 0; int grpLnCount = 0;
                        int grplinecount = 0;
                        // The XPath is relative to the memo element and counts only lines nested
                        // directly inside a group. Example: a memo with 10 direct children and two
                        // groups holding 7 and 6 lines gives Max(10, 13) = 13 GroupLine slots,
                        // where the child count alone would be too small.
                        int groupLineSize = Math.Max(node.ChildNodes.Count, node.SelectNodes(QBCreditMemoList.CreditMemoLineGroupRet.ToString() + "/" + QBCreditMemoList.CreditMemoLineRet.ToString()).Count);
                        QBEstimate = new CreditMemoList();
                        // Every per-line array gets one slot for each direct child of the record.
                        // Each CreditMemoLineRet or CreditMemoLineGroupRet is itself such a child,
                        // so the number of lines or groups can never exceed this size. For
                        // example, a record with 20 children, 3 of them lines, gets 20 slots and
                        // uses slots 0 to 2. Unused slots stay null. The GroupLine arrays get
                        // groupLineSize slots, enough for every line nested in the memo's groups.
                        QBEstimate.Amount = new decimal?[node.ChildNodes.Count];
                        QBEstimate.Desc = new string[node.ChildNodes.Count];
                        QBEstimate.GroupItemRefFullName = new string[node.ChildNodes.Count];
                        QBEstimate.GroupLineRate = new decimal?[groupLineSize];
                        QBEstimate.GroupLineSalesTaxCodeRefFullName = new string[groupLineSize];
                        QBEstimate.GroupLineServiceDate = new string[groupLineSize];
                        QBEstimate.GroupLineAmount = new decimal?[groupLineSize];
                        QBEstimate.GroupLineDesc = new string[groupLineSize];
                        QBEstimate.GroupLineItemRefFullName = new string[groupLineSize];
                        QBEstimate.GroupLineQuantity = new decimal?[groupLineSize];
                        QBEstimate.GroupLineTxnLineID = new string[groupLineSize];
                        QBEstimate.GroupLineUOM = new string[groupLineSize];
                        QBEstimate.GroupLineGroupIndex = new int?[groupLineSize];
                        // GroupTxnLineID and GroupItemRefFullName are indexed by group, not by
                        // nested line. Like the plain-line arrays, they are therefore sized by the
                        // direct child count.
                        QBEstimate.GroupTxnLineID = new string[node.ChildNodes.Count];
                        QBEstimate.ItemRefFullName = new string[node.ChildNodes.Count];
                        QBEstimate.Rate = new decimal?[node.ChildNodes.Count];
                        QBEstimate.InventorySiteRefFullName = new string[node.ChildNodes.Count];
                        QBEstimate.SalesTaxCodeRefFullName = new string[node.ChildNodes.Count];
                        QBEstimate.ServiceDate = new string[node.ChildNodes.Count];
                        QBEstimate.TxnLineID = new string[node.ChildNodes.Count];
                        QBEstimate.Quantity = new decimal?[node.ChildNodes.Count];
                        QBEstimate.UOM = new string[node.ChildNodes.Count];

                        // Each child is tested against every name below with separate if
                        // statements rather than else-if. string.Equals is ordinal and
                        // case-sensitive, so an element whose name differs only in case matches
                        // nothing. Elements with no matching name are skipped.
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            // If a memo repeats a single-value element, each later occurrence
                            // overwrites the earlier one. This holds for every header field below.
                            if (childNode.Name.Equals(QBCreditMemoList.TxnID.ToString()))
                            {
                                QBEstimate.TxnID = childNode.InnerText;
                            }
                            // For a reference element, only its FullName child is kept and any
                            // other child is not read. The class, account, template, terms, sales
                            // rep, ship method, tax item, currency, message and tax code
                            // references below follow the same pattern.
                            if (childNode.Name.Equals(QBCreditMemoList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode subChildNode in childNode.ChildNodes)
                                {
                                    if (subChildNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        QBEstimate.CustomerRefFullName = subChildNode.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.ClassRef.ToString()))
                            {
                                foreach (XmlNode subChildNode in childNode.ChildNodes)
                                {
                                    if (subChildNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        QBEstimate.ClassRefFullName = subChildNode.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode subChildNode in childNode.ChildNodes)
                                {
                                    if (subChildNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        QBEstimate.ARAccountRefFullName = subChildNode.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode subChildNode in childNode.ChildNodes)
                                {
                                    if (subChildNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        QBEstimate.TemplateRefFullName = subChildNode.InnerText;
                                    }
                                }
                            }
                            // Convert.ToDateTime parses with the current culture. If parsing
                            // fails, the catch stores the original text, so TxnDate can hold
                            // either reformatted text or the value exactly as received.
                            if (childNode.Name.Equals(QBCreditMemoList.TxnDate.ToString()))
                            {

                                try
                                {
                                    DateTime tmp = Convert.ToDateTime(childNode.InnerText);
                                    if (tempDateFormat == "United States")
                                    {
                                        // In a custom format the slash is replaced by the current
                                        // culture's date separator, so the result is not always
                                        // slash-separated. Example: a value for month 3, day 5
                                        // becomes 03/05 followed by the four-digit year.
                                        QBEstimate.TxnDate = tmp.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // Day-first layout: the same month 3, day 5 value becomes
                                        // 05/03 followed by the year.
                                        QBEstimate.TxnDate = tmp.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    QBEstimate.TxnDate = childNode.InnerText;
                                }
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.RefNumber.ToString()))
                            {
                                QBEstimate.RefNumber = childNode.InnerText;
                            }
                            // Billing address parts go to Addr1, Addr2, City, State, PostalCode
                            // and Country. Any other child of the address element is not read.
                            if (childNode.Name.Equals(QBCreditMemoList.BillAddress.ToString()))
                            {

                                foreach (XmlNode subChildNode in childNode.ChildNodes)
                                {
                                    if (subChildNode.Name.Equals(QBCreditMemoList.Addr1.ToString()))
                                    {
                                        QBEstimate.Addr1 = subChildNode.InnerText;
                                    }
                                    if (subChildNode.Name.Equals(QBCreditMemoList.Addr2.ToString()))
                                    {
                                        QBEstimate.Addr2 = subChildNode.InnerText;
                                    }
                                    if (subChildNode.Name.Equals(QBCreditMemoList.City.ToString()))
                                    {
                                        QBEstimate.City = subChildNode.InnerText;
                                    }
                                    if (subChildNode.Name.Equals(QBCreditMemoList.State.ToString()))
                                    {
                                        QBEstimate.State = subChildNode.InnerText;
                                    }
                                    if (subChildNode.Name.Equals(QBCreditMemoList.PostalCode.ToString()))
                                    {
                                        QBEstimate.PostalCode = subChildNode.InnerText;
                                    }
                                    if (subChildNode.Name.Equals(QBCreditMemoList.Country.ToString()))
                                    {
                                        QBEstimate.Country = subChildNode.InnerText;
                                    }

                                }
                            }
                            // The shipping address is matched against the same element names as
                            // the billing address but stored in the Ship-prefixed fields, so the
                            // two addresses never overwrite each other.
                            if (childNode.Name.Equals(QBCreditMemoList.ShipAddress.ToString()))
                            {

                                foreach (XmlNode subChildNode in childNode.ChildNodes)
                                {
                                    if (subChildNode.Name.Equals(QBCreditMemoList.Addr1.ToString()))
                                    {
                                        QBEstimate.ShipAddr1 = subChildNode.InnerText;
                                    }
                                    if (subChildNode.Name.Equals(QBCreditMemoList.Addr2.ToString()))
                                    {
                                        QBEstimate.ShipAddr2 = subChildNode.InnerText;
                                    }
                                    if (subChildNode.Name.Equals(QBCreditMemoList.City.ToString()))
                                    {
                                        QBEstimate.ShipCity = subChildNode.InnerText;
                                    }
                                    if (subChildNode.Name.Equals(QBCreditMemoList.State.ToString()))
                                    {
                                        QBEstimate.ShipState = subChildNode.InnerText;
                                    }
                                    if (subChildNode.Name.Equals(QBCreditMemoList.PostalCode.ToString()))
                                    {
                                        QBEstimate.ShipPostalCode = subChildNode.InnerText;
                                    }
                                    if (subChildNode.Name.Equals(QBCreditMemoList.Country.ToString()))
                                    {
                                        QBEstimate.ShipCountry = subChildNode.InnerText;
                                    }


                                }
                            }
                            // Flag values such as IsPending are kept as raw text, with no
                            // conversion to bool. If the element is absent, the field keeps
                            // whatever CreditMemoList gives it by default.
                            if (childNode.Name.Equals(QBCreditMemoList.IsPending.ToString()))
                            {
                                QBEstimate.IsPending = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.PONumber.ToString()))
                            {
                                QBEstimate.PONumber = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.TermsRef.ToString()))
                            {
                                foreach (XmlNode subChildNode in childNode.ChildNodes)
                                {
                                    if (subChildNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        QBEstimate.TermsRefFullName = subChildNode.InnerText;
                                    }
                                }
                            }
                            // DueDate uses the same parse-and-reformat rule as TxnDate and falls
                            // back to the raw text when the value does not parse.
                            if (childNode.Name.Equals(QBCreditMemoList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime tmp = Convert.ToDateTime(childNode.InnerText);
                                    if (tempDateFormat == "United States")
                                    {
                                        QBEstimate.DueDate = tmp.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        QBEstimate.DueDate = tmp.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    QBEstimate.DueDate = childNode.InnerText;
                                }
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode subChildNode in childNode.ChildNodes)
                                {
                                    if (subChildNode.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        QBEstimate.SalesRepRefFullName = subChildNode.InnerText;
                                    }
                                }
                            }

                            if (childNode.Name.Equals(QBCreditMemoList.FOB.ToString()))
                            {
                                QBEstimate.FOB = childNode.InnerText;
                            }
                            // ShipDate follows the same region-based reformatting, with the raw
                            // text kept on a parse failure.
                            if (childNode.Name.Equals(QBCreditMemoList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime tmp = Convert.ToDateTime(childNode.InnerText);
                                    if (tempDateFormat == "United States")
                                    {
                                        QBEstimate.ShipDate = tmp.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        QBEstimate.ShipDate = tmp.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    QBEstimate.ShipDate = childNode.InnerText;
                                }
                            }

                            if (childNode.Name.Equals(QBCreditMemoList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode subChildNode in childNode.ChildNodes)
                                {
                                    if (subChildNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        QBEstimate.ShipMethodRefFullName = subChildNode.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode subChildNode in childNode.ChildNodes)
                                {
                                    if (subChildNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        QBEstimate.ItemSalesTaxRefFullName = subChildNode.InnerText;
                                    }
                                }
                            }
                            // SalesTaxPercentage stays as text, unlike the amounts that follow, so
                            // no parse failure can occur for it here.
                            if (childNode.Name.Equals(QBCreditMemoList.SalesTaxPercentage.ToString()))
                            {
                                QBEstimate.SalesTaxPercentage = childNode.InnerText;
                            }
                            // This conversion has no try/catch, unlike the line amounts. A value
                            // that cannot be parsed in the invariant culture throws out of the
                            // method, and the memo being built is never added.
                            if (childNode.Name.Equals(QBCreditMemoList.TotalAmount.ToString()))
                            {
                                QBEstimate.TotalAmount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Like TotalAmount, CreditRemaining is converted without a try/catch,
                            // so a malformed value ends the whole method with the exception.
                            if (childNode.Name.Equals(QBCreditMemoList.CreditRemaining.ToString()))
                            {
                                QBEstimate.CreditRemaining = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode subChildNode in childNode.ChildNodes)
                                {
                                    if (subChildNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        QBEstimate.CurrencyRefFullName = subChildNode.InnerText;
                                    }
                                }
                            }

                            // ExchangeRate and CreditRemainingInHomeCurrency use the same
                            // unguarded invariant-culture conversion. The invariant culture reads
                            // a dot as the decimal point and a comma as a group separator, so
                            // 1,250.5 becomes 1250.5 whatever the machine's region is.
                            if (childNode.Name.Equals(QBCreditMemoList.ExchangeRate.ToString()))
                            {
                                QBEstimate.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }

                            if (childNode.Name.Equals(QBCreditMemoList.CreditRemainingInHomeCurrency.ToString()))
                            {
                                QBEstimate.CreditRemainingInHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.Memo.ToString()))
                            {
                                QBEstimate.Memo = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode subChildNode in childNode.ChildNodes)
                                {
                                    if (subChildNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        QBEstimate.CustomerMsgRefFullName = subChildNode.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.IsToBePrinted.ToString()))
                            {
                                QBEstimate.IsToBePrinted = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.IsToBeEmailed.ToString()))
                            {
                                QBEstimate.IsToBeEmailed = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.IsTaxIncluded.ToString()))
                            {
                                QBEstimate.IsTaxIncluded = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode subChildNode in childNode.ChildNodes)
                                {
                                    if (subChildNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        QBEstimate.CustomerSalesTaxCodeRefFullName = subChildNode.InnerText;
                                    }
                                }
                            }
                            // There is only one LinkedTxnID field. When a memo has several
                            // LinkedTxn elements, the TxnID of the last one read overwrites the
                            // others.
                            if (childNode.Name.Equals(QBCreditMemoList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode subChildNode in childNode.ChildNodes)
                                {
                                    if (subChildNode.Name.Equals(QBCreditMemoList.TxnID.ToString()))
                                    {
                                        QBEstimate.LinkedTxnID = subChildNode.InnerText;
                                    }
                                }
                            }
                            // A plain line fills slot linecount in each line array. Fields missing
                            // from a line leave their slot null, so the arrays stay aligned by
                            // line position.
                            if (childNode.Name.Equals(QBCreditMemoList.CreditMemoLineRet.ToString()))
                            {
                                foreach (XmlNode subChildNode in childNode.ChildNodes)
                                {
                                    if (subChildNode.Name.Equals(QBCreditMemoList.TxnLineID.ToString()))
                                    {
                                        // IDs longer than 36 characters are cut to the first 36
                                        // and then trimmed. Example: a 40-character value goes
                                        // through Remove(36, 4), which keeps characters 0 to 35.
                                        // Values of 36 characters or fewer are stored untouched
                                        // and are not trimmed.
                                        if (subChildNode.InnerText.Length > 36)
                                        {
                                            QBEstimate.TxnLineID[linecount] = subChildNode.InnerText.Remove(36, subChildNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            QBEstimate.TxnLineID[linecount] = subChildNode.InnerText;
                                        }                            
                                    }
                                    if (subChildNode.Name.Equals(QBCreditMemoList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode subItemNode in subChildNode.ChildNodes)
                                        {
                                            if (subItemNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                            {
                                                // Item names on plain lines are capped at 25
                                                // characters in the same way. A 30-character name
                                                // loses its last 5 characters, then trailing spaces
                                                // are trimmed. Item names on grouped lines below are
                                                // not shortened.
                                                if (subItemNode.InnerText.Length > 25)
                                                {
                                                    QBEstimate.ItemRefFullName[linecount] = subItemNode.InnerText.Remove(25, subItemNode.InnerText.Length - 25).Trim();
                                                }
                                                else
                                                {
                                                    QBEstimate.ItemRefFullName[linecount] = subItemNode.InnerText;
                                                }                                    
                                            }
                                        }
                                    }
                                    if (subChildNode.Name.Equals(QBCreditMemoList.Desc.ToString()))
                                    {
                                        QBEstimate.Desc[linecount] = subChildNode.InnerText;
                                    }
                                    // A quantity that does not parse is swallowed by the empty
                                    // catch and its slot stays null, so null here means either
                                    // missing or unreadable. Rate and Amount below behave the same
                                    // way.
                                    if (subChildNode.Name.Equals(QBCreditMemoList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            QBEstimate.Quantity[linecount] = Convert.ToDecimal(subChildNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch 
                                        { 
                                        }
                                    }
                                    // The element is named UnitOfMeasure, but its value is stored
                                    // in the UOM array at the same line slot.
                                    if (subChildNode.Name.Equals(QBCreditMemoList.UnitOfMeasure.ToString()))
                                    {
                                        QBEstimate.UOM[linecount] = subChildNode.InnerText;
                                    }
                                    if (subChildNode.Name.Equals(QBCreditMemoList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            QBEstimate.Rate[linecount] = Convert.ToDecimal(subChildNode.InnerText, CultureInfo.InvariantCulture);
                                        } catch 
                                        { 
                                        }
                                    }
                                    if (subChildNode.Name.Equals(QBCreditMemoList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            QBEstimate.Amount[linecount] = Convert.ToDecimal(subChildNode.InnerText, CultureInfo.InvariantCulture);
                                        } catch 
                                        { 
                                        }
                                    }
                                    if (subChildNode.Name.Equals(QBCreditMemoList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode subItemNode in subChildNode.ChildNodes)
                                        {
                                            if (subItemNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                            {

                                                QBEstimate.InventorySiteRefFullName[linecount] = subItemNode.InnerText;

                                            }
                                        }
                                    }
                                    // Each line's service date follows the memo's date rule: it is
                                    // parsed with the current culture and reformatted by region,
                                    // and the raw text is kept when parsing fails.
                                    if (subChildNode.Name.Equals(QBCreditMemoList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            DateTime tmp = Convert.ToDateTime(subChildNode.InnerText);
                                            if (tempDateFormat == "United States")
                                            {
                                                QBEstimate.ServiceDate[linecount] = tmp.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                QBEstimate.ServiceDate[linecount] = tmp.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch 
                                        {
                                            QBEstimate.ServiceDate[linecount] = subChildNode.InnerText;
                                        }
                                    }
                                    if (subChildNode.Name.Equals(QBCreditMemoList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode subItemNode in subChildNode.ChildNodes)
                                        {
                                            if (subItemNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                            {

                                                QBEstimate.SalesTaxCodeRefFullName[linecount] = subItemNode.InnerText;

                                            }
                                        }
                                    }

                                }
                                // The counter advances once per CreditMemoLineRet, after all of
                                // that line's children have been read. This keeps every field of
                                // one line at the same index, even for a line whose children
                                // matched nothing.
                                linecount++;
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.CreditMemoLineGroupRet.ToString()))
                            {
                                // Lines inside a group are counted separately and carry on from
                                // the previous group. The GroupLine arrays therefore hold the
                                // lines of all groups one after another, while grpLnCount keeps
                                // counting groups across the whole record.
                                foreach (XmlNode subChildNode in childNode.ChildNodes)
                                {

                                    // The group's own TxnLineID is stored at grpLnCount and gets
                                    // the same 36-character cut as plain-line IDs.
                                    if (subChildNode.Name.Equals(QBCreditMemoList.TxnLineID.ToString()))
                                    {
                                        if (subChildNode.InnerText.Length > 36)
                                        {
                                            QBEstimate.GroupTxnLineID[grpLnCount] = subChildNode.InnerText.Remove(36, subChildNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            QBEstimate.GroupTxnLineID[grpLnCount] = subChildNode.InnerText;
                                        }
                            
                                    }
                                    // The group's item name is stored in full in
                                    // GroupItemRefFullName, with no length cut.
                                    if (subChildNode.Name.Equals(QBCreditMemoList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode subItemNode in subChildNode.ChildNodes)
                                        {
                                            if (subItemNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                            {
                                                QBEstimate.GroupItemRefFullName[grpLnCount] = subItemNode.InnerText;
                                            }
                                        }
                                    }
                                    // Each line nested in the group fills slot grplinecount of the
                                    // GroupLine arrays. Only CreditMemoLineRet children count as
                                    // nested lines, and other group children are read only for the
                                    // group fields above.
                                    if (subChildNode.Name.Equals(QBCreditMemoList.CreditMemoLineRet.ToString()))
                                    {
                                        foreach (XmlNode subItemNode in subChildNode.ChildNodes)
                                        {
                                            if (subItemNode.Name.Equals(QBCreditMemoList.TxnLineID.ToString()))
                                            {
                                                // The nested line's ID gets the same 36-character
                                                // cut and trim as plain-line IDs.
                                                if (subItemNode.InnerText.Length > 36)
                                                {
                                                    QBEstimate.GroupLineTxnLineID[grplinecount] = subItemNode.InnerText.Remove(36, subItemNode.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    QBEstimate.GroupLineTxnLineID[grplinecount] = subItemNode.InnerText;
                                                }
                                            }
                                            if (subItemNode.Name.Equals(QBCreditMemoList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode subItemNode1 in subItemNode.ChildNodes)
                                                {
                                                    if (subItemNode1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                    {
                                                        QBEstimate.GroupLineItemRefFullName[grplinecount] = subItemNode1.InnerText;
                                                    }
                                                }
                                            }
                                            if (subItemNode.Name.Equals(QBCreditMemoList.Desc.ToString()))
                                            {
                                                QBEstimate.GroupLineDesc[grplinecount] = subItemNode.InnerText;
                                            }
                                            // Nested quantity, rate and amount swallow parse
                                            // failures just as plain lines do, leaving the slot
                                            // null.
                                            if (subItemNode.Name.Equals(QBCreditMemoList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    QBEstimate.GroupLineQuantity[grplinecount] = Convert.ToDecimal(subItemNode.InnerText, CultureInfo.InvariantCulture);
                                                } catch 
                                                { 
                                                }
                                            }
                                            if (subItemNode.Name.Equals(QBCreditMemoList.UnitOfMeasure.ToString()))
                                            {
                                                QBEstimate.GroupLineUOM[grplinecount] = subItemNode.InnerText;
                                            }
                                            if (subItemNode.Name.Equals(QBCreditMemoList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    QBEstimate.GroupLineRate[grplinecount] = Convert.ToDecimal(subItemNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            if (subItemNode.Name.Equals(QBCreditMemoList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    QBEstimate.GroupLineAmount[grplinecount] = Convert.ToDecimal(subItemNode.InnerText, CultureInfo.InvariantCulture);
                                                } catch 
                                                { 
                                                }
                                            }
                                            // Nested service dates follow the same region rule and
                                            // raw-text fallback as the memo's other dates.
                                            if (subItemNode.Name.Equals(QBCreditMemoList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    DateTime tmp = Convert.ToDateTime(subItemNode.InnerText);
                                                    if (tempDateFormat == "United States")
                                                    {
                                                        QBEstimate.GroupLineServiceDate[grplinecount] = tmp.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        QBEstimate.GroupLineServiceDate[grplinecount] = tmp.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch 
                                                {
                                                    QBEstimate.GroupLineServiceDate[grplinecount] = subItemNode.InnerText;
                                                }
                                            }
                                            if (subItemNode.Name.Equals(QBCreditMemoList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode subItemNode1 in subItemNode.ChildNodes)
                                                {
                                                    if (subItemNode1.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                                    {
                                                        QBEstimate.GroupLineSalesTaxCodeRefFullName[grplinecount] = subItemNode1.InnerText;
                                                    }
                                                }
                                            }
                                        }
                                        // Tags the nested line with its group's index once all its
                                        // children have been read. Example: group 0 with 2 lines
                                        // and group 1 with 3 lines gives GroupLineGroupIndex
                                        // values 0, 0, 1, 1, 1 in slots 0 to 4, matching
                                        // GroupTxnLineID entries 0 and 1.
                                        QBEstimate.GroupLineGroupIndex[grplinecount] = grpLnCount;
                                        grplinecount++;
                                    }
                                }
                                // grpLnCount rises once for every group element, even a group with
                                // no nested lines. That group still takes a slot in the per-group
                                // arrays, so the GroupLineGroupIndex values of later lines can
                                // skip a number.
                                grpLnCount++;
                            }
                        }

                        // The memo is appended through the inherited Collection Add only after all
                        // its children have been read. An exception thrown earlier while building
                        // this memo means it is never added.
                        Add(QBEstimate);
                    }
                    else
                    {
                        // Null, not the partial collection, signals cancellation. Memos already
                        // added stay in this collection, and the parsed document is left without
                        // the RemoveAll call below.
                        return null;
                    }
                }
                // RemoveAll drops every node of the parsed response once all memos have been read.
                // The raw text remains in XmlFileData.
                outputXMLDoc.RemoveAll();
            }// end if
            // The collection itself is returned, holding memos from earlier calls plus those added
            // here. If the response was empty, nothing was added.
            return this;
        }
    }
}
