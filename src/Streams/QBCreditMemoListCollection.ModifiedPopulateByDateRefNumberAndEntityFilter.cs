/*
 * Reads a credit memo query response and adds one CreditMemoList record to this collection for
 * each CreditMemoRet element in it. The response string comes from
 * QBCommonUtilities.ModifiedGetListFromQuickBook, which gets the request name and the date,
 * reference number and entity filter arguments exactly as they were passed in. Each memo's direct
 * children are scanned in one pass. Header elements fill single fields, CreditMemoLineRet children
 * fill the plain per-line arrays, and CreditMemoLineGroupRet children fill the group arrays and
 * the GroupLine arrays for the lines they hold. Three counters keep those arrays aligned. A
 * BackgroundWorker taken from the open TransactionImporter form is polled between memos, so a
 * cancel makes the method return null, while a normal run stores the raw text in XmlFileData and
 * returns this instance.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml;
using System.Windows.Forms;
using TransactionImporter;

namespace Streams
{
    /// <summary>
    /// Holds one CreditMemoList per credit memo returned by the query, in the order they appear in
    /// the response.
    /// </summary>
    public partial class QBCreditMemoListCollection : Collection<CreditMemoList>
    {
        /// <summary>
        /// Keeps the most recent non-empty raw response text.
        /// </summary>

        /// <summary>
        /// This method will get all the data from Quickbook and store it in CreditMemoList collection.
        /// </summary>
        /// <param name="QBFileName">Quickbook file name</param>
        /// <param name="FromDate">From Date</param>
        /// <param name="ToDate">To Date</param>
        /// <param name="FromRefnum">From Reference number</param>
        /// <param name="ToRefnum">To Reference number</param>
        /// <param name="entityFilter">Entity Filter</param>
        public Collection<CreditMemoList> ModifiedPopulateCreditMemoList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum, string entityFilter)
        {
            // The query call is made once per call, and all the memos are read from this single
            // response.
            string outputXMLResponseString = string.Empty;
            // The request name "CreditMemoQueryRq" and all six arguments go to the call unchanged,
            // and nothing in this method compares FromDate with ToDate or FromRefnum with
            // ToRefnum. Only the returned string is used afterwards, and it is not looked at until
            // the empty-string test below.
            outputXMLResponseString = QBCommonUtilities.ModifiedGetListFromQuickBook("CreditMemoQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum, entityFilter);
            // The variable is declared outside the memo loop, but each memo gets a new
            // CreditMemoList. No record therefore shares arrays or field values with the record
            // built before it.
            CreditMemoList creditMemoList;
            // This expects an open form registered as "TransactionImporter". If there is none, the
            // cast gives null and the next line throws.
            TransactionImporter.TransactionImporter transactionImporter = (Application.OpenForms["TransactionImporter"] as TransactionImporter.TransactionImporter);
            // The worker's CancellationPending flag is the only way a user cancel reaches this
            // loop.
            BackgroundWorker currentAction = transactionImporter.backgroundWorkerQBItemLoader;
            //Parse the response XML string into an XmlDocument
            XmlDocument xmldocMemo = new XmlDocument();
            // strCountry is overwritten on the next statement. Its only use is the equality test
            // inside each date branch below, which picks between the month-first and day-first
            // layouts.
            string strCountry = string.Empty;
            // The region is read once per call and used for every date in the response.
            strCountry = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            // With an empty response no XML is loaded, XmlFileData keeps whatever it held before,
            // and control goes straight to return this with no records added. Text that is not
            // well-formed XML makes LoadXml throw an XmlException out of the method before any
            // record is added and before XmlFileData changes.
            if (outputXMLResponseString != "")
            {
                //Parse the response XML string into an XmlDocument
                xmldocMemo.LoadXml(outputXMLResponseString);
                // The raw response text is kept on the instance after it loads without error.
                XmlFileData = outputXMLResponseString;
                //Get the response for our CreditMemoQuery request 
                XmlNodeList CreditMemoRetNodeList = xmldocMemo.GetElementsByTagName(BriveVel.QBCreditMemoList.CreditMemoRet.ToString());

                // GetElementsByTagName matches CreditMemoRet elements at any depth and yields them
                // in document order. If the response contains none, the loop body never runs, and
                // the only change to this instance is the new XmlFileData text.
                foreach (XmlNode creditMemoNode in CreditMemoRetNodeList)
                {
                    // Cancellation is checked once per memo, before that memo is parsed. A cancel
                    // request that arrives while a memo is being read takes effect at the next
                    // memo.
                    if (!(currentAction.CancellationPending))
                    {
                        // groupChildCount indexes GroupTxnLineID and GroupItemRefFullName. It
                        // starts at zero for each memo, so the memo's first CreditMemoLineGroupRet
                        // always writes slot 0 of both arrays.
                        int groupChildCount = 0;
                        // childCount indexes every plain line array. It starts at zero for each
                        // memo, so slot 0 always belongs to the memo's first direct
                        // CreditMemoLineRet, whatever header elements come before it.
                        int childCount = 0;
                        // childCnt indexes all of the GroupLine arrays. It is reset only when the
                        // next memo starts, so the lines of every group in one memo share a single
                        // run of slots.
                        int childCnt = 0;
                        // The XPath is relative to this memo, so it counts only CreditMemoLineRet
                        // elements directly inside this memo's CreditMemoLineGroupRet children.
                        // For a memo with 10 children, two of them groups holding 4 and 9 lines,
                        // Math.Max(10, 13) gives 13 GroupLine slots. With no groups the size falls
                        // back to the 10 children.
                        int groupLineSize = Math.Max(creditMemoNode.ChildNodes.Count, creditMemoNode.SelectNodes(BriveVel.QBCreditMemoList.CreditMemoLineGroupRet.ToString() + "/" + BriveVel.QBCreditMemoList.CreditMemoLineRet.ToString()).Count);
                        // A fresh record per memo means any field whose element is absent from
                        // this memo keeps the value the CreditMemoList constructor gave it, never
                        // a value from an earlier memo.
                        creditMemoList = new CreditMemoList();
                        // Each per-line array has one slot per child element of the memo. Every
                        // line or group is itself one of those children, so childCount and
                        // groupChildCount can never go past the array length. A memo with 12
                        // children gets 12-slot arrays, even when only 3 of them are lines. Slots
                        // that no line fills stay null. The GroupLine arrays get groupLineSize
                        // slots, enough for every line nested in the memo's groups.
                        creditMemoList.Amount = new decimal?[creditMemoNode.ChildNodes.Count];
                        // Desc, like the other plain line arrays, is indexed by childCount, so
                        // Desc[i] describes the same line as TxnLineID[i] and ItemRefFullName[i].
                        creditMemoList.Desc = new string[creditMemoNode.ChildNodes.Count];
                        // GroupItemRefFullName is indexed by groupChildCount, not by childCount.
                        // Its slot k names the item of the memo's k-th group.
                        creditMemoList.GroupItemRefFullName = new string[creditMemoNode.ChildNodes.Count];
                        // Every GroupLine array gets the same groupLineSize length. A nested
                        // line's rate, amount, description and other values therefore sit at one
                        // shared index in each of them.
                        creditMemoList.GroupLineRate = new decimal?[groupLineSize];
                        creditMemoList.GroupLineSalesTaxCodeRefFullName = new string[groupLineSize];
                        creditMemoList.GroupLineServiceDate = new string[groupLineSize];
                        creditMemoList.GroupLineAmount = new decimal?[groupLineSize];
                        creditMemoList.GroupLineDesc = new string[groupLineSize];
                        creditMemoList.GroupLineItemRefFullName = new string[groupLineSize];
                        creditMemoList.GroupLineQuantity = new decimal?[groupLineSize];
                        creditMemoList.GroupLineTxnLineID = new string[groupLineSize];
                        creditMemoList.GroupLineUOM = new string[groupLineSize];
                        // GroupLineGroupIndex holds int? values. Slots past the last nested line
                        // stay null, which tells unused slots apart from lines that belong to
                        // group 0.
                        creditMemoList.GroupLineGroupIndex = new int?[groupLineSize];
                        // GroupTxnLineID is sized by the memo's child count, not by its number of
                        // groups. Only slots 0 to groupChildCount minus one are ever written.
                        creditMemoList.GroupTxnLineID = new string[creditMemoNode.ChildNodes.Count];
                        creditMemoList.ItemRefFullName = new string[creditMemoNode.ChildNodes.Count];
                        creditMemoList.Rate = new decimal?[creditMemoNode.ChildNodes.Count];
                        // InventorySiteRefFullName is allocated only for plain lines. No GroupLine
                        // counterpart exists, and the nested-line loop does not test for
                        // InventorySiteRef.
                        creditMemoList.InventorySiteRefFullName = new string[creditMemoNode.ChildNodes.Count];
                        creditMemoList.SalesTaxCodeRefFullName = new string[creditMemoNode.ChildNodes.Count];
                        creditMemoList.ServiceDate = new string[creditMemoNode.ChildNodes.Count];
                        creditMemoList.TxnLineID = new string[creditMemoNode.ChildNodes.Count];
                        // Quantity, Rate and Amount hold decimal? values. A line with no such
                        // element, or with text that fails to parse, leaves null there, which
                        // stays distinct from a real zero.
                        creditMemoList.Quantity = new decimal?[creditMemoNode.ChildNodes.Count];
                        creditMemoList.UOM = new string[creditMemoNode.ChildNodes.Count];
                        // Every field check below runs for each child, so the checks do not depend
                        // on element order. When a header element appears more than once, the last
                        // one wins.
                        for (int count = 0; count < creditMemoNode.ChildNodes.Count; count++)
                        {
                            // Each header test compares the child's Name with the enum member's
                            // ToString() text, case and any prefix included. An element is read
                            // only when its tag is spelled exactly like the
                            // BriveVel.QBCreditMemoList member, and any unmatched child, such as
                            // whitespace or comment nodes, falls through every test.
                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.TxnID.ToString()))
                            {
                                // InnerText joins all text beneath the node. For a simple element
                                // that is just its content, and it is stored with no trimming or
                                // length check.
                                creditMemoList.TxnID = creditMemoNode.ChildNodes[count].InnerText;
                            }

                            // References all follow one pattern. The reference element is found
                            // among the memo's direct children, then its own children are scanned
                            // for a FullName element.
                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.CustomerRef.ToString()))
                            {
                                // Only the FullName child of a reference is read. Any other
                                // children of the reference are ignored.
                                foreach (XmlNode CustomerListXmlNode in creditMemoNode.ChildNodes[count].ChildNodes)
                                {
                                    if (CustomerListXmlNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        // If a CustomerRef has no FullName child,
                                        // CustomerRefFullName keeps the record's initial value. If
                                        // several FullName children appear, the last one is
                                        // stored.
                                        creditMemoList.CustomerRefFullName = CustomerListXmlNode.InnerText;
                                    }
                                }
                            }

                            // ClassRef is read only at memo level. The line loops below do not
                            // test for a class reference, so line-level classes are not kept.
                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.ClassRef.ToString()))
                            {
                                foreach (XmlNode ClassListXmlNode in creditMemoNode.ChildNodes[count].ChildNodes)
                                {
                                    if (ClassListXmlNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        creditMemoList.ClassRefFullName = ClassListXmlNode.InnerText;
                                    }
                                }
                            }

                            // The account reference is kept as its full name text only. Nothing
                            // here looks the name up or checks it against other data.
                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode ARAccountXmlNode in creditMemoNode.ChildNodes[count].ChildNodes)
                                {
                                    if (ARAccountXmlNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        creditMemoList.ARAccountRefFullName = ARAccountXmlNode.InnerText;
                                    }
                                }
                            }

                            // A template reference contributes only its FullName text to
                            // TemplateRefFullName.
                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode templateListXmlNode in creditMemoNode.ChildNodes[count].ChildNodes)
                                {
                                    if (templateListXmlNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        creditMemoList.TemplateRefFullName = templateListXmlNode.InnerText;
                                    }
                                }
                            }

                            // Convert.ToDateTime reads the text with the current culture. The
                            // result is then turned back into a string, so TxnDate always holds
                            // text and never a DateTime value.
                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime dtime = Convert.ToDateTime(creditMemoNode.ChildNodes[count].InnerText);
                                    // Dates are rewritten to suit the machine's region. The match
                                    // is on the exact region English name "United States", which
                                    // gives month first; every other name gives day first. For the
                                    // fifth of March the result is "03/05/..." in the first case
                                    // and "05/03/..." in the second.
                                    if (strCountry == "United States")
                                        creditMemoList.TxnDate = dtime.ToString("MM/dd/yyyy");
                                    else
                                        creditMemoList.TxnDate = dtime.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    // If the text cannot be parsed as a date, the raw value is
                                    // kept so the field is never left empty because of a parse
                                    // failure.
                                    creditMemoList.TxnDate = creditMemoNode.ChildNodes[count].InnerText;
                                }
                            }
                            // RefNumber is kept as text, so leading zeros and letters survive. It
                            // is not compared here with FromRefnum or ToRefnum.
                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.RefNumber.ToString()))
                            {
                                creditMemoList.RefNumber = creditMemoNode.ChildNodes[count].InnerText;
                            }

                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.BillAddress.ToString()))
                            {
                                // Billing address parts go into the plain Addr, City, State,
                                // PostalCode and Country fields. Any other address elements are
                                // ignored.
                                foreach (XmlNode BillAddressXmlNode in creditMemoNode.ChildNodes[count].ChildNodes)
                                {
                                    // Each address part is matched by its own test, so the parts
                                    // may come in any order inside BillAddress. A part that
                                    // appears twice keeps its last value.
                                    if (BillAddressXmlNode.Name.Equals(BriveVel.QBCreditMemoList.Addr1.ToString()))
                                    {
                                        creditMemoList.Addr1 = BillAddressXmlNode.InnerText;
                                    }

                                    if (BillAddressXmlNode.Name.Equals(BriveVel.QBCreditMemoList.Addr2.ToString()))
                                    {
                                        creditMemoList.Addr2 = BillAddressXmlNode.InnerText;
                                    }

                                    if (BillAddressXmlNode.Name.Equals(BriveVel.QBCreditMemoList.City.ToString()))
                                    {
                                        creditMemoList.City = BillAddressXmlNode.InnerText;
                                    }


                                    if (BillAddressXmlNode.Name.Equals(BriveVel.QBCreditMemoList.State.ToString()))
                                    {
                                        creditMemoList.State = BillAddressXmlNode.InnerText;
                                    }
                                    if (BillAddressXmlNode.Name.Equals(BriveVel.QBCreditMemoList.PostalCode.ToString()))
                                    {
                                        creditMemoList.PostalCode = BillAddressXmlNode.InnerText;
                                    }
                                    if (BillAddressXmlNode.Name.Equals(BriveVel.QBCreditMemoList.Country.ToString()))
                                    {
                                        creditMemoList.Country = BillAddressXmlNode.InnerText;
                                    }
                                }
                            }

                            // ShipAddress is matched with the same element names as BillAddress.
                            // Only the parent element decides which set of fields receives the
                            // text.
                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.ShipAddress.ToString()))
                            {
                                // Shipping address parts go into the Ship-prefixed fields, so they
                                // cannot overwrite the billing address.
                                foreach (XmlNode ShipAddressXmlNode in creditMemoNode.ChildNodes[count].ChildNodes)
                                {
                                    if (ShipAddressXmlNode.Name.Equals(BriveVel.QBCreditMemoList.Addr1.ToString()))
                                    {
                                        creditMemoList.ShipAddr1 = ShipAddressXmlNode.InnerText;
                                    }

                                    if (ShipAddressXmlNode.Name.Equals(BriveVel.QBCreditMemoList.Addr2.ToString()))
                                    {
                                        creditMemoList.ShipAddr2 = ShipAddressXmlNode.InnerText;
                                    }

                                    if (ShipAddressXmlNode.Name.Equals(BriveVel.QBCreditMemoList.City.ToString()))
                                    {
                                        creditMemoList.ShipCity = ShipAddressXmlNode.InnerText;
                                    }


                                    if (ShipAddressXmlNode.Name.Equals(BriveVel.QBCreditMemoList.State.ToString()))
                                    {
                                        creditMemoList.ShipState = ShipAddressXmlNode.InnerText;
                                    }
                                    if (ShipAddressXmlNode.Name.Equals(BriveVel.QBCreditMemoList.PostalCode.ToString()))
                                    {
                                        creditMemoList.ShipPostalCode = ShipAddressXmlNode.InnerText;
                                    }
                                    if (ShipAddressXmlNode.Name.Equals(BriveVel.QBCreditMemoList.Country.ToString()))
                                    {
                                        creditMemoList.ShipCountry = ShipAddressXmlNode.InnerText;
                                    }
                                }
                            }

                            // IsPending is stored as the element's raw text and is not converted
                            // to bool. Callers that need a flag must compare strings.
                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.IsPending.ToString()))
                            {
                                creditMemoList.IsPending = creditMemoNode.ChildNodes[count].InnerText;
                            }

                            // PONumber is copied as free text with no length limit.
                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.PONumber.ToString()))
                            {
                                creditMemoList.PONumber = creditMemoNode.ChildNodes[count].InnerText;
                            }

                            // The terms reference keeps only its FullName, in TermsRefFullName.
                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.TermsRef.ToString()))
                            {
                                foreach (XmlNode TermsRefXmlNode in creditMemoNode.ChildNodes[count].ChildNodes)
                                {
                                    if (TermsRefXmlNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        creditMemoList.TermsRefFullName = TermsRefXmlNode.InnerText;
                                    }
                                }
                            }

                            // DueDate uses the same region test and raw-text fallback as TxnDate.
                            // Within one call, both dates therefore always come out in the same
                            // layout.
                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime dtime = Convert.ToDateTime(creditMemoNode.ChildNodes[count].InnerText);
                                    // strCountry is fixed for the whole call, so this comparison
                                    // gives the same answer for every memo and every date in the
                                    // response.
                                    if (strCountry == "United States")
                                        creditMemoList.DueDate = dtime.ToString("MM/dd/yyyy");
                                    else
                                        creditMemoList.DueDate = dtime.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    creditMemoList.DueDate = creditMemoNode.ChildNodes[count].InnerText;
                                }
                            }

                            // A sales rep reference stores only the text of its FullName child in
                            // SalesRepRefFullName.
                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode SalesRepRefXmlNode in creditMemoNode.ChildNodes[count].ChildNodes)
                                {
                                    if (SalesRepRefXmlNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        creditMemoList.SalesRepRefFullName = SalesRepRefXmlNode.InnerText;
                                    }
                                }
                            }

                            // FOB is copied as free text.
                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.FOB.ToString()))
                            {
                                creditMemoList.FOB = creditMemoNode.ChildNodes[count].InnerText;
                            }
                            // A ShipDate that cannot be converted keeps its raw text, as the other
                            // header dates do, and a convertible one follows the same region
                            // layout.
                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime dtime = Convert.ToDateTime(creditMemoNode.ChildNodes[count].InnerText);
                                    if (strCountry == "United States")
                                        creditMemoList.ShipDate = dtime.ToString("MM/dd/yyyy");
                                    else
                                        creditMemoList.ShipDate = dtime.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    creditMemoList.ShipDate = creditMemoNode.ChildNodes[count].InnerText;
                                }
                            }

                            // The ship method reference keeps only its FullName, in
                            // ShipMethodRefFullName.
                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode ShipMethodRefXmlNode in creditMemoNode.ChildNodes[count].ChildNodes)
                                {
                                    if (ShipMethodRefXmlNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        creditMemoList.ShipMethodRefFullName = ShipMethodRefXmlNode.InnerText;
                                    }
                                }
                            }

                            // ItemSalesTaxRef names the sales tax item for the whole memo. It is
                            // separate from the per-line tax codes kept in
                            // SalesTaxCodeRefFullName.
                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode ItemSalesTaxRefXmlNode in creditMemoNode.ChildNodes[count].ChildNodes)
                                {
                                    if (ItemSalesTaxRefXmlNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        creditMemoList.ItemSalesTaxRefFullName = ItemSalesTaxRefXmlNode.InnerText;
                                    }
                                }
                            }

                            // SalesTaxPercentage stays a string, unlike TotalAmount below, so a
                            // value that is not a number cannot stop the read here.
                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.SalesTaxPercentage.ToString()))
                            {
                                creditMemoList.SalesTaxPercentage = creditMemoNode.ChildNodes[count].InnerText;
                            }

                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.TotalAmount.ToString()))
                            {
                                // Header amounts have no try/catch. Text that Convert.ToDecimal
                                // cannot parse throws out of the whole method and ends the read.
                                creditMemoList.TotalAmount = Convert.ToDecimal(creditMemoNode.ChildNodes[count].InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }

                            // Header amounts are read with the invariant culture, so a period is
                            // always taken as the decimal point, whatever the machine's region
                            // setting.
                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.CreditRemaining.ToString()))
                            {
                                creditMemoList.CreditRemaining = Convert.ToDecimal(creditMemoNode.ChildNodes[count].InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }

                            // The currency reference keeps only its FullName, in
                            // CurrencyRefFullName.
                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyRefXmlNode in creditMemoNode.ChildNodes[count].ChildNodes)
                                {
                                    if (CurrencyRefXmlNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        creditMemoList.CurrencyRefFullName = CurrencyRefXmlNode.InnerText;
                                    }
                                }
                            }

                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.ExchangeRate.ToString()))
                            {
                                // Parsed without a fallback, like the other header amounts.
                                creditMemoList.ExchangeRate = Convert.ToDecimal(creditMemoNode.ChildNodes[count].InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }

                            // CreditRemainingInHomeCurrency is read as given. It is not worked out
                            // here from CreditRemaining and ExchangeRate.
                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.CreditRemainingInHomeCurrency.ToString()))
                            {
                                creditMemoList.CreditRemainingInHomeCurrency = Convert.ToDecimal(creditMemoNode.ChildNodes[count].InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }

                            // Memo text is kept in full, unlike the cuts applied to line IDs and
                            // plain item names.
                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.Memo.ToString()))
                            {
                                creditMemoList.Memo = creditMemoNode.ChildNodes[count].InnerText;
                            }

                            // The customer message reference keeps only its FullName, in
                            // CustomerMsgRefFullName.
                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode CustomerMsgRefXmlNode in creditMemoNode.ChildNodes[count].ChildNodes)
                                {
                                    if (CustomerMsgRefXmlNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        creditMemoList.CustomerMsgRefFullName = CustomerMsgRefXmlNode.InnerText;
                                    }
                                }
                            }

                            // IsToBePrinted, IsToBeEmailed and IsTaxIncluded are stored as raw
                            // text, like IsPending, with no conversion to bool.
                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.IsToBePrinted.ToString()))
                            {
                                creditMemoList.IsToBePrinted = creditMemoNode.ChildNodes[count].InnerText;
                            }
                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.IsToBeEmailed.ToString()))
                            {
                                creditMemoList.IsToBeEmailed = creditMemoNode.ChildNodes[count].InnerText;
                            }
                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.IsTaxIncluded.ToString()))
                            {
                                creditMemoList.IsTaxIncluded = creditMemoNode.ChildNodes[count].InnerText;
                            }

                            // This is the customer-level tax code. Each line's own code is stored
                            // separately in SalesTaxCodeRefFullName at that line's index.
                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode CustomerSalesTaxCodeRefXmlNode in creditMemoNode.ChildNodes[count].ChildNodes)
                                {
                                    if (CustomerSalesTaxCodeRefXmlNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        creditMemoList.CustomerSalesTaxCodeRefFullName = CustomerSalesTaxCodeRefXmlNode.InnerText;
                                    }
                                }
                            }

                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.LinkedTxn.ToString()))
                            {
                                // If a memo links more than one transaction, only the last linked
                                // TxnID is kept.
                                foreach (XmlNode LinkedTxnXmlNode in creditMemoNode.ChildNodes[count].ChildNodes)
                                {
                                    // Only TxnID children of LinkedTxn are read. Any other details
                                    // of the link are ignored.
                                    if (LinkedTxnXmlNode.Name.Equals(BriveVel.QBCreditMemoList.TxnID.ToString()))
                                    {
                                        creditMemoList.LinkedTxnID = LinkedTxnXmlNode.InnerText;
                                    }
                                }
                            }


                            //******************************For line items****************************//

                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.CreditMemoLineRet.ToString()))
                            {
                                // The line's own children are scanned in one pass, and every match
                                // writes to the same childCount slot. The fields inside a line may
                                // therefore come in any order.
                                foreach (XmlNode CreditMemoLineRetXmlNode in creditMemoNode.ChildNodes[count].ChildNodes)
                                {
                                    if (CreditMemoLineRetXmlNode.Name.Equals(BriveVel.QBCreditMemoList.TxnLineID.ToString()))
                                    {
                                        // Only the first 36 characters of a line ID are kept, then
                                        // trimmed. A 40-character ID loses its last 4 characters.
                                        // Shorter IDs are kept untouched and are not trimmed.
                                        if (CreditMemoLineRetXmlNode.InnerText.Length > 36)
                                            creditMemoList.TxnLineID[childCount] = CreditMemoLineRetXmlNode.InnerText.Remove(36, CreditMemoLineRetXmlNode.InnerText.Length - 36).Trim();
                                        else
                                            creditMemoList.TxnLineID[childCount] = CreditMemoLineRetXmlNode.InnerText;
                                    }

                                    // ItemRef on a line is handled like a header reference, so
                                    // only its FullName child is read.
                                    if (CreditMemoLineRetXmlNode.Name.Equals(BriveVel.QBCreditMemoList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode ItemRefXmlNode in CreditMemoLineRetXmlNode.ChildNodes)
                                        {
                                            if (ItemRefXmlNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                            {
                                                // Item names are cut to 25 characters and then
                                                // trimmed. A 30-character name keeps its first 25
                                                // characters. A name of 25 characters or fewer is
                                                // stored as it is.
                                                if (ItemRefXmlNode.InnerText.Length > 25)
                                                    creditMemoList.ItemRefFullName[childCount] = ItemRefXmlNode.InnerText.Remove(25, ItemRefXmlNode.InnerText.Length - 25).Trim();
                                                else
                                                    creditMemoList.ItemRefFullName[childCount] = ItemRefXmlNode.InnerText;
                                            }
                                        }
                                    }

                                    // Descriptions are kept in full, with no length cut.
                                    if (CreditMemoLineRetXmlNode.Name.Equals(BriveVel.QBCreditMemoList.Desc.ToString()))
                                    {
                                        creditMemoList.Desc[childCount] = CreditMemoLineRetXmlNode.InnerText;
                                    }
                                    // Quantity is parsed with the invariant culture, as the header
                                    // amounts are. A failure here is swallowed, while a failure in
                                    // a header amount ends the method.
                                    if (CreditMemoLineRetXmlNode.Name.Equals(BriveVel.QBCreditMemoList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // A quantity that fails to parse is skipped, and its
                                            // slot stays null.
                                            creditMemoList.Quantity[childCount] = Convert.ToDecimal(CreditMemoLineRetXmlNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    // UnitOfMeasure text goes into UOM unchanged and uncut.
                                    if (CreditMemoLineRetXmlNode.Name.Equals(BriveVel.QBCreditMemoList.UnitOfMeasure.ToString()))
                                    {
                                        creditMemoList.UOM[childCount] = CreditMemoLineRetXmlNode.InnerText;
                                    }

                                    // Rate uses the same invariant-culture parse as Quantity, so a
                                    // comma-decimal string is not read as a fraction.
                                    if (CreditMemoLineRetXmlNode.Name.Equals(BriveVel.QBCreditMemoList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            // A rate that does not parse leaves a null slot.
                                            creditMemoList.Rate[childCount] = Convert.ToDecimal(CreditMemoLineRetXmlNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    // Amount is the line's stored amount. It is not derived here
                                    // from Quantity times Rate.
                                    if (CreditMemoLineRetXmlNode.Name.Equals(BriveVel.QBCreditMemoList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            // An amount that does not parse leaves a null slot.
                                            creditMemoList.Amount[childCount] = Convert.ToDecimal(CreditMemoLineRetXmlNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    if (CreditMemoLineRetXmlNode.Name.Equals(BriveVel.QBCreditMemoList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode InventorySiteRefXmlNode in CreditMemoLineRetXmlNode.ChildNodes)
                                        {
                                            if (InventorySiteRefXmlNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                            {
                                                // Each line keeps its own inventory site, at the
                                                // same index as the line.
                                                creditMemoList.InventorySiteRefFullName[childCount] = InventorySiteRefXmlNode.InnerText;
                                            }
                                        }
                                    }

                                    // Service dates follow the same region rule as the header
                                    // dates, with one value per line slot.
                                    if (CreditMemoLineRetXmlNode.Name.Equals(BriveVel.QBCreditMemoList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            DateTime dtime = Convert.ToDateTime(CreditMemoLineRetXmlNode.InnerText);
                                            if (strCountry == "United States")
                                                creditMemoList.ServiceDate[childCount] = dtime.ToString("MM/dd/yyyy");
                                            else
                                                creditMemoList.ServiceDate[childCount] = dtime.ToString("dd/MM/yyyy");
                                        }
                                        catch
                                        {
                                            // If parsing fails, the raw service date text is
                                            // stored in this line's slot.
                                            creditMemoList.ServiceDate[childCount] = CreditMemoLineRetXmlNode.InnerText;
                                        }
                                    }

                                    if (CreditMemoLineRetXmlNode.Name.Equals(BriveVel.QBCreditMemoList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode SalesTaxCodeRefXmlNode in CreditMemoLineRetXmlNode.ChildNodes)
                                        {
                                            if (SalesTaxCodeRefXmlNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                            {
                                                // A line's tax code shares its index with the line's
                                                // other values.
                                                creditMemoList.SalesTaxCodeRefFullName[childCount] = SalesTaxCodeRefXmlNode.InnerText;
                                            }
                                        }
                                    }

                                }
                                // This counter moves forward once per CreditMemoLineRet. Slot i of
                                // TxnLineID, ItemRefFullName, Desc, Quantity and the other line
                                // arrays therefore all describe the i-th plain line. A line with
                                // no TxnLineID still takes up a slot, which keeps the arrays
                                // aligned.
                                childCount++;
                            }


                            //For line group
                            if (creditMemoNode.ChildNodes[count].Name.Equals(BriveVel.QBCreditMemoList.CreditMemoLineGroupRet.ToString()))
                            {
                                // childCnt carries on from the previous line group. The lines
                                // inside a group are therefore indexed after those of the earlier
                                // groups in the GroupLine arrays.
                                foreach (XmlNode CreditMemoLineGroupRetXmlNode in creditMemoNode.ChildNodes[count].ChildNodes)
                                {
                                    // GroupTxnLineID and GroupItemRefFullName are both written at
                                    // groupChildCount, so group k fills slot k of each. A group's
                                    // nested lines never change groupChildCount.
                                    if (CreditMemoLineGroupRetXmlNode.Name.Equals(BriveVel.QBCreditMemoList.TxnLineID.ToString()))
                                    {
                                        // Group line IDs use the same 36-character cut as plain
                                        // line IDs.
                                        if (CreditMemoLineGroupRetXmlNode.InnerText.Length > 36)
                                            creditMemoList.GroupTxnLineID[groupChildCount] = CreditMemoLineGroupRetXmlNode.InnerText.Remove(36, CreditMemoLineGroupRetXmlNode.InnerText.Length - 36).Trim();
                                        else
                                            creditMemoList.GroupTxnLineID[groupChildCount] = CreditMemoLineGroupRetXmlNode.InnerText;
                                    }
                                    // ItemGroupRef is read the same way as other references,
                                    // taking only its FullName child.
                                    if (CreditMemoLineGroupRetXmlNode.Name.Equals(BriveVel.QBCreditMemoList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode ItemGroupRefXmlNode in CreditMemoLineGroupRetXmlNode.ChildNodes)
                                        {
                                            if (ItemGroupRefXmlNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                            {
                                                // The group's item name is stored in the group slot,
                                                // not in the slot of any of its lines.
                                                creditMemoList.GroupItemRefFullName[groupChildCount] = ItemGroupRefXmlNode.InnerText;
                                            }
                                        }
                                    }


                                    // A group's own lines are read into the GroupLine arrays and
                                    // never into the plain line arrays.
                                    if (CreditMemoLineGroupRetXmlNode.Name.Equals(BriveVel.QBCreditMemoList.CreditMemoLineRet.ToString()))
                                    {
                                        // Each nested CreditMemoLineRet fills one GroupLine slot
                                        // at childCnt. Its fields follow the same rules as plain
                                        // lines, except that item names are not cut and no
                                        // inventory site is read.
                                        foreach (XmlNode CreditMemoLineRetXmlNode in CreditMemoLineGroupRetXmlNode.ChildNodes)
                                        {
                                            if (CreditMemoLineRetXmlNode.Name.Equals(BriveVel.QBCreditMemoList.TxnLineID.ToString()))
                                            {
                                                // Lines inside a group use the same 36-character
                                                // cut. Their item names, unlike plain lines, are not
                                                // shortened.
                                                if (CreditMemoLineRetXmlNode.InnerText.Length > 36)
                                                    creditMemoList.GroupLineTxnLineID[childCnt] = CreditMemoLineRetXmlNode.InnerText.Remove(36, CreditMemoLineRetXmlNode.InnerText.Length - 36).Trim();
                                                else
                                                    creditMemoList.GroupLineTxnLineID[childCnt] = CreditMemoLineRetXmlNode.InnerText;
                                            }

                                            // A nested line's ItemRef yields only its FullName
                                            // text, which is stored in full in
                                            // GroupLineItemRefFullName.
                                            if (CreditMemoLineRetXmlNode.Name.Equals(BriveVel.QBCreditMemoList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode ItemRefXmlNode in CreditMemoLineRetXmlNode.ChildNodes)
                                                {
                                                    if (ItemRefXmlNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        creditMemoList.GroupLineItemRefFullName[childCnt] = ItemRefXmlNode.InnerText;
                                                    }
                                                }
                                            }

                                            // A grouped line's description is kept in full at the
                                            // same childCnt slot.
                                            if (CreditMemoLineRetXmlNode.Name.Equals(BriveVel.QBCreditMemoList.Desc.ToString()))
                                            {
                                                creditMemoList.GroupLineDesc[childCnt] = CreditMemoLineRetXmlNode.InnerText;
                                            }

                                            // A grouped quantity is parsed with the invariant
                                            // culture and no header-style exception, since any
                                            // failure is swallowed.
                                            if (CreditMemoLineRetXmlNode.Name.Equals(BriveVel.QBCreditMemoList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    // An unparsable grouped quantity leaves a null slot.
                                                    creditMemoList.GroupLineQuantity[childCnt] = Convert.ToDecimal(CreditMemoLineRetXmlNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }

                                            // A grouped unit of measure is copied unchanged into
                                            // GroupLineUOM.
                                            if (CreditMemoLineRetXmlNode.Name.Equals(BriveVel.QBCreditMemoList.UnitOfMeasure.ToString()))
                                            {
                                                creditMemoList.GroupLineUOM[childCnt] = CreditMemoLineRetXmlNode.InnerText;
                                            }

                                            // A grouped rate is parsed exactly like a plain line
                                            // rate.
                                            if (CreditMemoLineRetXmlNode.Name.Equals(BriveVel.QBCreditMemoList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    // An unparsable grouped rate leaves a null slot.
                                                    creditMemoList.GroupLineRate[childCnt] = Convert.ToDecimal(CreditMemoLineRetXmlNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }

                                            // A grouped amount is read as given and is not
                                            // computed from the grouped quantity and rate.
                                            if (CreditMemoLineRetXmlNode.Name.Equals(BriveVel.QBCreditMemoList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    // An unparsable grouped amount leaves a null slot.
                                                    creditMemoList.GroupLineAmount[childCnt] = Convert.ToDecimal(CreditMemoLineRetXmlNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }

                                            // Grouped service dates use the same region test as
                                            // every other date in this method.
                                            if (CreditMemoLineRetXmlNode.Name.Equals(BriveVel.QBCreditMemoList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    DateTime dtime = Convert.ToDateTime(CreditMemoLineRetXmlNode.InnerText);
                                                    if (strCountry == "United States")
                                                        creditMemoList.GroupLineServiceDate[childCnt] = dtime.ToString("MM/dd/yyyy");
                                                    else
                                                        creditMemoList.GroupLineServiceDate[childCnt] = dtime.ToString("dd/MM/yyyy");
                                                }
                                                catch
                                                {
                                                    // If parsing fails, the raw text is kept for the
                                                    // grouped line.
                                                    creditMemoList.GroupLineServiceDate[childCnt] = CreditMemoLineRetXmlNode.InnerText;
                                                }
                                            }

                                            // A grouped line's tax code goes into
                                            // GroupLineSalesTaxCodeRefFullName at the same
                                            // childCnt slot as the rest of that line.
                                            if (CreditMemoLineRetXmlNode.Name.Equals(BriveVel.QBCreditMemoList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode SalesTaxCodeRefXmlNode in CreditMemoLineRetXmlNode.ChildNodes)
                                                {
                                                    if (SalesTaxCodeRefXmlNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                                    {
                                                        creditMemoList.GroupLineSalesTaxCodeRefFullName[childCnt] = SalesTaxCodeRefXmlNode.InnerText;
                                                    }
                                                }
                                            }
                                        }
                                        // Each nested line records which group holds it. With a
                                        // first group of 2 lines and a second of 1,
                                        // GroupLineGroupIndex holds 0, 0, 1 with later slots null,
                                        // and GroupTxnLineID[0] and GroupTxnLineID[1] then
                                        // identify those two groups.
                                        creditMemoList.GroupLineGroupIndex[childCnt] = groupChildCount;
                                        // This advances once per CreditMemoLineRet inside the
                                        // group, so the next nested line goes to the next slot
                                        // of the GroupLine arrays.
                                        childCnt++;
                                    }
                                }
                                // One slot of GroupTxnLineID and GroupItemRefFullName per group,
                                // counted across the whole memo.
                                groupChildCount++;
                            }
                        }//End For Loop
                        // The record is added only after all of the memo's children have been
                        // read, so each record holds the whole memo.
                        Add(creditMemoList);
                    }
                    else
                    {
                        // On cancel the caller gets null instead of a partial list. Memos already
                        // added stay in this collection object.
                        return null;
                    }
                }
                // The parsed document is emptied once every memo has been read. Only the strings
                // copied into the records are kept.
                xmldocMemo.RemoveAll();
            }//End If
            // The collection returns itself, so the records build up across repeated calls on the
            // same instance.
            return this;
        }
    }
}
