/*
 * Turns the XML reply to a customer query into customer records, and writes chosen records out as
 * a pipe-delimited text file. Each fetching method asks QBCommonUtilities for the raw reply to a
 * "CustomerQueryRq" request, keeps that string in XmlFileData, parses it, and walks every
 * CustomerRet element. GetAllCustomerList only gathers distinct FullName values. The three
 * PopulateCustomerList overloads copy the known child elements into new QBCustomerList objects and
 * append them to this collection. All of these loops read the CancellationPending flag of a
 * BackgroundWorker on the open TransactionImporter form, so that form must be open before any of
 * them runs. GenerateISISFileFormat takes an already filled collection and writes the header and
 * record lines to a time-stamped file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using BriveVel;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using EDI.Constant;

namespace Streams
{
    /// <summary>
    /// A Collection&lt;QBCustomerList&gt; that fills itself. The PopulateCustomerList overloads add
    /// to this same instance and return it, so records from earlier calls stay in place and new
    /// ones are added after them.
    /// </summary>
    public class QBCustomerListCollection : Collection<QBCustomerList>
    {
        /// <summary>
        /// Holds the raw XML string from the most recent fetch, whichever method made it.
        /// GetXmlFileData returns it, and it stays empty until a fetch gets past parsing. It is
        /// replaced only after LoadXml succeeds, so a reply that fails to parse leaves the previous
        /// value in place.
        /// </summary>
        private string XmlFileData = string.Empty;

        #region Methods

        /// <summary>
        /// Gets the distinct full names of the customers from Quick Book.
        /// </summary>
        /// <param name="QBFileName">File name and path of the file from where data is to be fteched.</param>
        /// <returns>List of customer full names</returns>
        public List<string> GetAllCustomerList(string QBFileName)
        {
            string so;
            // Result list, in the order names are first seen. It is returned empty when the reply
            // is empty.
            List<string> objListImportedCustomers = new List<string>();

            // The helper sends the named request for the given file and returns the reply as an
            // XML string. Only an exact empty string is treated as "nothing returned" below.
            so = QBCommonUtilities.GetListFromQuickBook("CustomerQueryRq", QBFileName);
            // Stops early on an empty reply so LoadXml never receives it. In that case XmlFileData
            // is left as it was.
            if (so == string.Empty)
                return objListImportedCustomers;
            XmlDocument outputXMLDoc = new XmlDocument();
            outputXMLDoc.LoadXml(so);
            // The reply is stored only after it has parsed, so GetXmlFileData never returns text
            // that failed to load here.
            XmlFileData = so;
            // Application.OpenForms looks the form up by its Name and gives null when no form with
            // that name is open, so the next line needs the importer form to be open. The worker
            // it exposes is only read for its cancellation flag. Nothing is reported through it
            // here.
            TransactionImporter.TransactionImporter objNew = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker bWork = objNew.backgroundWorkerQBItemLoader;
            QBCustomerList newCustomer;
            // GetElementsByTagName matches CustomerRet elements at any depth, in document order.
            // The enum member's ToString gives its own identifier, so each QBXmlCustomerList
            // member name must match the XML tag exactly, case included.
            XmlNodeList customerNodes = outputXMLDoc.GetElementsByTagName(QBXmlCustomerList.CustomerRet.ToString());
            foreach (XmlNode nodes in customerNodes)
            {
                // After cancellation the loop still visits the remaining nodes but skips each one.
                // The method then returns the names collected so far, not null. This differs from
                // PopulateCustomerList, which returns null on cancellation.
                if (!bWork.CancellationPending)
                {
                    newCustomer = new QBCustomerList();
                    // Only direct children of each CustomerRet are checked. A FullName nested
                    // inside ParentRef or another reference element is not a direct child, so it
                    // is not picked up as the customer's name.
                    foreach (XmlNode xNode in nodes.ChildNodes)
                    {
                        if (xNode.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                        {
                            // Removes duplicates with an ordinal, case-sensitive List.Contains,
                            // which scans the whole list each time. For example, names "A", "B",
                            // "A", "a" produce ["A", "B", "a"].
                            if (!objListImportedCustomers.Contains(xNode.InnerText))
                            {
                                objListImportedCustomers.Add(xNode.InnerText);
                            }
                        }
                    }
                }
            }
            // Distinct full names in first-seen order, or an empty list when the reply was empty.
            return objListImportedCustomers;
        }

        /// <summary>
        /// Gets list of the customer details from Quick Book.
        /// </summary>
        /// <param name="QBFileName">File name and path of the file from where data is to be fteched.</param>
        /// <returns>QBCustomerListCollection</returns>
        public Collection<QBCustomerList> PopulateCustomerList(string QBFileName, DateTime FromDate, string ToDate)
        {
            string so;

            // Same request as the undated overload, but sent through the by-date helper with
            // FromDate and the string ToDate passed on unchanged. How the string end date is read
            // is up to that helper.
            so = QBCommonUtilities.GetListFromQuickBookByDate("CustomerQueryRq", QBFileName, FromDate, ToDate);
            XmlDocument outputXMLDoc = new XmlDocument();
            // There is no empty-reply check here, unlike GetAllCustomerList. XmlDocument.LoadXml
            // throws XmlException for an empty or malformed string, and that exception reaches the
            // caller.
            outputXMLDoc.LoadXml(so);
            XmlFileData = so;
            // Per-customer position among its DataExtRet children, used as the index into the
            // DataExtName and DataExtValue arrays.
            int noOfDataExtRet = 0;
            // Needs the importer form to be open, as in GetAllCustomerList. Its worker's
            // cancellation flag is checked once per CustomerRet.
            TransactionImporter.TransactionImporter objNew = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker bWork = objNew.backgroundWorkerQBItemLoader;
            QBCustomerList newCustomer;
            XmlNodeList customerNodes = outputXMLDoc.GetElementsByTagName(QBXmlCustomerList.CustomerRet.ToString());
            // Each CustomerRet becomes one QBCustomerList, added to this collection in document
            // order.
            foreach (XmlNode nodes in customerNodes)
            {
                // Restarts the custom-field index at 0 so that each customer's first DataExtRet
                // goes into slot 0.
                noOfDataExtRet = 0;
                // The flag is checked before each customer. Once it is set, the method returns
                // null at once, and customers already added stay in the collection.
                if (!bWork.CancellationPending)
                {
                    // A fresh object for each customer, so no field carries over from the previous
                    // one. A field whose element is missing keeps whatever QBCustomerList sets by
                    // default.
                    newCustomer = new QBCustomerList();
                    // Each child element goes through every check below. The checks are separate
                    // ifs rather than else-if, so a child is compared against all names even after
                    // one matches.
                    foreach (XmlNode xNode in nodes.ChildNodes)
                    {
                        // Every matched value is stored as raw InnerText, with no trimming or type
                        // conversion. If the same element name appears twice under one customer,
                        // the later value replaces the earlier.
                        if (xNode.Name.Equals(QBXmlCustomerList.ListID.ToString()))
                        {
                            newCustomer.ListId = xNode.InnerText;
                        }
                        // Name and FullName come from separate child elements and are kept as
                        // separate fields. FullName here is only the direct child, not the one
                        // inside any reference element.
                        if (xNode.Name.Equals(QBXmlCustomerList.Name.ToString()))
                        {
                            newCustomer.Name = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                        {
                            newCustomer.FullName = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.CompanyName.ToString()))
                        {
                            // CompanyName is stored under the property ComapanyName.
                            // GenerateISISFileFormat reads the same property.
                            newCustomer.ComapanyName = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.Contact.ToString()))
                        {
                            newCustomer.Contact = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.Phone.ToString()))
                        {
                            newCustomer.Phone = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.IsActive.ToString()))
                        {
                            // The active flag is kept as text exactly as sent, not converted to
                            // bool.
                            newCustomer.CustomerIsActive = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.Sublevel.ToString()))
                        {
                            newCustomer.Sublevel = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.Salutation.ToString()))
                        {
                            newCustomer.Salutation = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.FirstName.ToString()))
                        {
                            newCustomer.FirstName = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.MiddleName.ToString()))
                        {
                            newCustomer.MiddleName = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.LastName.ToString()))
                        {
                            newCustomer.LastName = xNode.InnerText;
                        }
                        // Balance and TotalBalance stay strings, so any numeric use elsewhere has
                        // to parse them.
                        if (xNode.Name.Equals(QBXmlCustomerList.Balance.ToString()))
                        {
                            newCustomer.Balance = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.TotalBalance.ToString()))
                        {
                            newCustomer.TotalBalance = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.JobStatus.ToString()))
                        {
                            newCustomer.JobStatus = xNode.InnerText;
                        }
                        // The job dates stay as the reply's text and are not parsed into DateTime.
                        if (xNode.Name.Equals(QBXmlCustomerList.JobStartDate.ToString()))
                        {
                            newCustomer.JobStartDate = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.JobProjectedEndDate.ToString()))
                        {
                            newCustomer.JobProjectedEndDate = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.JobEndDate.ToString()))
                        {
                            newCustomer.JobEndDate = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.Notes.ToString()))
                        {
                            newCustomer.Notes = xNode.InnerText;
                        }
                        // Reference elements such as ParentRef hold child elements of their own.
                        // From each one only the FullName child is copied, and other children of
                        // the reference are skipped. The same pattern repeats for the other Ref
                        // elements below.
                        if (xNode.Name.Equals(QBXmlCustomerList.ParentRef.ToString()))
                        {
                            foreach (XmlNode xNodeParentRefChild in xNode.ChildNodes)
                            {
                                if (xNodeParentRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.ParentRefFullName = xNodeParentRefChild.InnerText;
                                }
                            }
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.CustomerTypeRef.ToString()))
                        {
                            foreach (XmlNode xNodeCustomerTypeRefChild in xNode.ChildNodes)
                            {
                                if (xNodeCustomerTypeRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.CustomerTypeRefFullName = xNodeCustomerTypeRefChild.InnerText;
                                }
                            }
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.TermsRef.ToString()))
                        {
                            foreach (XmlNode xNodeTermsRefChild in xNode.ChildNodes)
                            {
                                if (xNodeTermsRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.TermsRefFullName = xNodeTermsRefChild.InnerText;
                                }
                            }
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.SalesRepRef.ToString()))
                        {
                            foreach (XmlNode xNodeSalesRepRefChild in xNode.ChildNodes)
                            {
                                if (xNodeSalesRepRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.SalesRepRefFullName = xNodeSalesRepRefChild.InnerText;
                                }
                            }
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.SalesTaxCodeRef.ToString()))
                        {
                            foreach (XmlNode xNodeSalesTaxCodeRefChild in xNode.ChildNodes)
                            {
                                if (xNodeSalesTaxCodeRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.SalesTaxCodeRefFullName = xNodeSalesTaxCodeRefChild.InnerText;
                                }
                            }
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.ItemSalesTaxRef.ToString()))
                        {
                            foreach (XmlNode xNodeItemSalesTaxRefChild in xNode.ChildNodes)
                            {
                                if (xNodeItemSalesTaxRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.ItemSalesTaxRefFullName = xNodeItemSalesTaxRefChild.InnerText;
                                }
                            }
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.JobTypeRef.ToString()))
                        {
                            foreach (XmlNode xNodeJobTypeRefChild in xNode.ChildNodes)
                            {
                                if (xNodeJobTypeRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.JobTypeRefFullName = xNodeJobTypeRefChild.InnerText;
                                }
                            }
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.PriceLevelRef.ToString()))
                        {
                            foreach (XmlNode xNodePriceLevelRefChild in xNode.ChildNodes)
                            {
                                if (xNodePriceLevelRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.PriceLevelRefFullName = xNodePriceLevelRefChild.InnerText;
                                }
                            }
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.CurrencyRef.ToString()))
                        {
                            foreach (XmlNode xNodeCurrencyRefChild in xNode.ChildNodes)
                            {
                                if (xNodeCurrencyRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.CurrencyRefFullName = xNodeCurrencyRefChild.InnerText;
                                }
                            }
                        }
                        // From the billing address, Addr1 and Addr2 go to BillAddr1 and BillAddr2,
                        // Addr3 goes to AddressLine3, and City, State, PostalCode and Country go
                        // to the unprefixed fields. Any other address child is not read.
                        if (xNode.Name.Equals(QBXmlCustomerList.BillAddress.ToString()))
                        {
                            foreach (XmlNode xNodeBillAddressChild in xNode.ChildNodes)
                            {
                                if (xNodeBillAddressChild.Name.Equals(QBXmlCustomerList.Addr1.ToString()))
                                {
                                    newCustomer.BillAddr1 = xNodeBillAddressChild.InnerText;
                                }
                                if (xNodeBillAddressChild.Name.Equals(QBXmlCustomerList.Addr2.ToString()))
                                {
                                    newCustomer.BillAddr2 = xNodeBillAddressChild.InnerText;
                                }
                                if (xNodeBillAddressChild.Name.Equals(QBXmlCustomerList.Addr3.ToString()))
                                {
                                    newCustomer.AddressLine3 = xNodeBillAddressChild.InnerText;
                                }
                                if (xNodeBillAddressChild.Name.Equals(QBXmlCustomerList.City.ToString()))
                                {
                                    newCustomer.City = xNodeBillAddressChild.InnerText;
                                }
                                if (xNodeBillAddressChild.Name.Equals(QBXmlCustomerList.State.ToString()))
                                {
                                    newCustomer.State = xNodeBillAddressChild.InnerText;
                                }
                                if (xNodeBillAddressChild.Name.Equals(QBXmlCustomerList.PostalCode.ToString()))
                                {
                                    newCustomer.PostalCode = xNodeBillAddressChild.InnerText;
                                }
                                if (xNodeBillAddressChild.Name.Equals(QBXmlCustomerList.Country.ToString()))
                                {
                                    newCustomer.Country = xNodeBillAddressChild.InnerText;
                                }
                            }
                        }
                        // The shipping address reads Addr1, Addr2, City, State, PostalCode and
                        // Country into the Ship-prefixed fields. There is no Addr3 branch here, so
                        // a shipping Addr3 is not kept.
                        if (xNode.Name.Equals(QBXmlCustomerList.ShipAddress.ToString()))
                        {
                            foreach (XmlNode xNodeShipAddressChild in xNode.ChildNodes)
                            {
                                if (xNodeShipAddressChild.Name.Equals(QBXmlCustomerList.Addr1.ToString()))
                                {
                                    newCustomer.ShipAddr1 = xNodeShipAddressChild.InnerText;
                                }
                                if (xNodeShipAddressChild.Name.Equals(QBXmlCustomerList.Addr2.ToString()))
                                {
                                    newCustomer.ShipAddr2 = xNodeShipAddressChild.InnerText;
                                }
                                if (xNodeShipAddressChild.Name.Equals(QBXmlCustomerList.City.ToString()))
                                {
                                    newCustomer.ShipCity = xNodeShipAddressChild.InnerText;
                                }
                                if (xNodeShipAddressChild.Name.Equals(QBXmlCustomerList.State.ToString()))
                                {
                                    newCustomer.ShipState = xNodeShipAddressChild.InnerText;
                                }
                                if (xNodeShipAddressChild.Name.Equals(QBXmlCustomerList.PostalCode.ToString()))
                                {
                                    newCustomer.ShipPostalCode = xNodeShipAddressChild.InnerText;
                                }
                                if (xNodeShipAddressChild.Name.Equals(QBXmlCustomerList.Country.ToString()))
                                {
                                    newCustomer.ShipCountry = xNodeShipAddressChild.InnerText;
                                }
                            }
                        }
                        // The remaining contact and account fields are plain direct children,
                        // copied as text like the earlier simple fields.
                        if (xNode.Name.Equals(QBXmlCustomerList.AltPhone.ToString()))
                        {
                            newCustomer.AltPhone = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.Fax.ToString()))
                        {
                            newCustomer.Fax = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.Email.ToString()))
                        {
                            newCustomer.Email = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.AltContact.ToString()))
                        {
                            newCustomer.AltContact = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.ResaleNumber.ToString()))
                        {
                            newCustomer.ResaleNumber = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.AccountNumber.ToString()))
                        {
                            newCustomer.AccountNumber = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.CreditLimit.ToString()))
                        {
                            newCustomer.CreditLimit = xNode.InnerText;
                        }
                        // Preferred payment method follows the same reference pattern, keeping
                        // only its FullName child.
                        if (xNode.Name.Equals(QBXmlCustomerList.PreferredPaymentMethodRef.ToString()))
                        {
                            foreach (XmlNode xNodePrefPaymentMethodRefChild in xNode.ChildNodes)
                            {
                                if (xNodePrefPaymentMethodRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.PreferredPaymentMethodRefFullName = xNodePrefPaymentMethodRefChild.InnerText;
                                }
                            }
                        }

                        // Each DataExtRet holds one custom field. The index steps once per
                        // DataExtRet, so custom fields keep their order of appearance.
                        if (xNode.Name.Equals(QBXmlCustomerList.DataExtRet.ToString()))
                        {
                            // SelectSingleNode returns null when the child is absent, and reading
                            // InnerText on null throws NullReferenceException. So each DataExtRet
                            // has to carry both DataExtName and DataExtValue children for this
                            // block to run.
                            if (!string.IsNullOrEmpty(xNode.SelectSingleNode("./DataExtName").InnerText))
                            {
                                // Writes into the customer's existing array at the current index.
                                // The array must be longer than the number of DataExtRet children,
                                // or the assignment throws IndexOutOfRangeException.
                                newCustomer.DataExtName[noOfDataExtRet] = xNode.SelectSingleNode("./DataExtName").InnerText;
                                if (!string.IsNullOrEmpty(xNode.SelectSingleNode("./DataExtValue").InnerText))
                                {
                                    newCustomer.DataExtValue[noOfDataExtRet] = xNode.SelectSingleNode("./DataExtValue").InnerText;
                                }
                            }

                            // The index moves on even when the name was empty. For example, with
                            // three DataExtRet where the second has no name, slots 0 and 2 are
                            // filled and slot 1 keeps its default.
                            noOfDataExtRet++;
                        }
                    }
                    // Collection<T>.Add appends, so this object grows with every customer across
                    // calls.
                    this.Add(newCustomer);
                }
                else
                {
                    // Null on cancellation tells the caller that loading stopped early. The items
                    // added before the stop are still in this collection.
                    return null;
                }
            }
            // Returns this same collection, not a copy, so changes through the result affect this
            // instance.
            return this;
        }

        /// <summary>
        /// Undated overload of PopulateCustomerList: asks for all customers with no date range and
        /// maps each CustomerRet exactly as the dated overloads do.
        /// </summary>
        public Collection<QBCustomerList> PopulateCustomerList(string QBFileName)
        {
            string so;

            // Same plain request as GetAllCustomerList, but without that method's empty-reply
            // check.
            so = QBCommonUtilities.GetListFromQuickBook("CustomerQueryRq", QBFileName);
            XmlDocument outputXMLDoc = new XmlDocument();
            // An empty or malformed reply makes LoadXml throw XmlException. In that case
            // XmlFileData keeps its previous value.
            outputXMLDoc.LoadXml(so);
            XmlFileData = so;
            int noOfDataExtRet = 0;
            TransactionImporter.TransactionImporter objNew = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker bWork = objNew.backgroundWorkerQBItemLoader;
            QBCustomerList newCustomer;
            XmlNodeList customerNodes = outputXMLDoc.GetElementsByTagName(QBXmlCustomerList.CustomerRet.ToString());
            foreach (XmlNode nodes in customerNodes)
            {
                // Reset per customer so custom fields start at slot 0 for every record.
                noOfDataExtRet = 0;
                // Cancellation returns null at once, and earlier customers remain in the
                // collection.
                if (!bWork.CancellationPending)
                {
                    newCustomer = new QBCustomerList();
                    // Each direct child is compared against every name below. Unknown element
                    // names match nothing and are skipped.
                    foreach (XmlNode xNode in nodes.ChildNodes)
                    {
                        // Field mapping is the same as in the dated overloads: raw InnerText per
                        // element, and a later duplicate replaces an earlier value.
                        if (xNode.Name.Equals(QBXmlCustomerList.ListID.ToString()))
                        {
                            newCustomer.ListId = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.Name.ToString()))
                        {
                            newCustomer.Name = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                        {
                            newCustomer.FullName = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.CompanyName.ToString()))
                        {
                            newCustomer.ComapanyName = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.Contact.ToString()))
                        {
                            newCustomer.Contact = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.Phone.ToString()))
                        {
                            newCustomer.Phone = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.IsActive.ToString()))
                        {
                            newCustomer.CustomerIsActive = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.Sublevel.ToString()))
                        {
                            newCustomer.Sublevel = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.Salutation.ToString()))
                        {
                            newCustomer.Salutation = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.FirstName.ToString()))
                        {
                            newCustomer.FirstName = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.MiddleName.ToString()))
                        {
                            newCustomer.MiddleName = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.LastName.ToString()))
                        {
                            newCustomer.LastName = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.Balance.ToString()))
                        {
                            newCustomer.Balance = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.TotalBalance.ToString()))
                        {
                            newCustomer.TotalBalance = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.JobStatus.ToString()))
                        {
                            newCustomer.JobStatus = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.JobStartDate.ToString()))
                        {
                            newCustomer.JobStartDate = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.JobProjectedEndDate.ToString()))
                        {
                            newCustomer.JobProjectedEndDate = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.JobEndDate.ToString()))
                        {
                            newCustomer.JobEndDate = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.Notes.ToString()))
                        {
                            newCustomer.Notes = xNode.InnerText;
                        }
                        // Reference children contribute only their FullName.
                        if (xNode.Name.Equals(QBXmlCustomerList.ParentRef.ToString()))
                        {
                            foreach (XmlNode xNodeParentRefChild in xNode.ChildNodes)
                            {
                                if (xNodeParentRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.ParentRefFullName = xNodeParentRefChild.InnerText;
                                }
                            }
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.CustomerTypeRef.ToString()))
                        {
                            foreach (XmlNode xNodeCustomerTypeRefChild in xNode.ChildNodes)
                            {
                                if (xNodeCustomerTypeRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.CustomerTypeRefFullName = xNodeCustomerTypeRefChild.InnerText;
                                }
                            }
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.TermsRef.ToString()))
                        {
                            foreach (XmlNode xNodeTermsRefChild in xNode.ChildNodes)
                            {
                                if (xNodeTermsRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.TermsRefFullName = xNodeTermsRefChild.InnerText;
                                }
                            }
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.SalesRepRef.ToString()))
                        {
                            foreach (XmlNode xNodeSalesRepRefChild in xNode.ChildNodes)
                            {
                                if (xNodeSalesRepRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.SalesRepRefFullName = xNodeSalesRepRefChild.InnerText;
                                }
                            }
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.SalesTaxCodeRef.ToString()))
                        {
                            foreach (XmlNode xNodeSalesTaxCodeRefChild in xNode.ChildNodes)
                            {
                                if (xNodeSalesTaxCodeRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.SalesTaxCodeRefFullName = xNodeSalesTaxCodeRefChild.InnerText;
                                }
                            }
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.ItemSalesTaxRef.ToString()))
                        {
                            foreach (XmlNode xNodeItemSalesTaxRefChild in xNode.ChildNodes)
                            {
                                if (xNodeItemSalesTaxRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.ItemSalesTaxRefFullName = xNodeItemSalesTaxRefChild.InnerText;
                                }
                            }
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.JobTypeRef.ToString()))
                        {
                            foreach (XmlNode xNodeJobTypeRefChild in xNode.ChildNodes)
                            {
                                if (xNodeJobTypeRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.JobTypeRefFullName = xNodeJobTypeRefChild.InnerText;
                                }
                            }
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.PriceLevelRef.ToString()))
                        {
                            foreach (XmlNode xNodePriceLevelRefChild in xNode.ChildNodes)
                            {
                                if (xNodePriceLevelRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.PriceLevelRefFullName = xNodePriceLevelRefChild.InnerText;
                                }
                            }
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.CurrencyRef.ToString()))
                        {
                            foreach (XmlNode xNodeCurrencyRefChild in xNode.ChildNodes)
                            {
                                if (xNodeCurrencyRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.CurrencyRefFullName = xNodeCurrencyRefChild.InnerText;
                                }
                            }
                        }
                        // Billing Addr3 is stored in AddressLine3. The shipping block below has no
                        // Addr3 branch.
                        if (xNode.Name.Equals(QBXmlCustomerList.BillAddress.ToString()))
                        {
                            foreach (XmlNode xNodeBillAddressChild in xNode.ChildNodes)
                            {
                                if (xNodeBillAddressChild.Name.Equals(QBXmlCustomerList.Addr1.ToString()))
                                {
                                    newCustomer.BillAddr1 = xNodeBillAddressChild.InnerText;
                                }
                                if (xNodeBillAddressChild.Name.Equals(QBXmlCustomerList.Addr2.ToString()))
                                {
                                    newCustomer.BillAddr2 = xNodeBillAddressChild.InnerText;
                                }
                                if (xNodeBillAddressChild.Name.Equals(QBXmlCustomerList.Addr3.ToString()))
                                {
                                    newCustomer.AddressLine3 = xNodeBillAddressChild.InnerText;
                                }
                                if (xNodeBillAddressChild.Name.Equals(QBXmlCustomerList.City.ToString()))
                                {
                                    newCustomer.City = xNodeBillAddressChild.InnerText;
                                }
                                if (xNodeBillAddressChild.Name.Equals(QBXmlCustomerList.State.ToString()))
                                {
                                    newCustomer.State = xNodeBillAddressChild.InnerText;
                                }
                                if (xNodeBillAddressChild.Name.Equals(QBXmlCustomerList.PostalCode.ToString()))
                                {
                                    newCustomer.PostalCode = xNodeBillAddressChild.InnerText;
                                }
                                if (xNodeBillAddressChild.Name.Equals(QBXmlCustomerList.Country.ToString()))
                                {
                                    newCustomer.Country = xNodeBillAddressChild.InnerText;
                                }
                            }
                        }
                        // Shipping fields use the Ship prefix so they do not overwrite the billing
                        // City, State, PostalCode and Country.
                        if (xNode.Name.Equals(QBXmlCustomerList.ShipAddress.ToString()))
                        {
                            foreach (XmlNode xNodeShipAddressChild in xNode.ChildNodes)
                            {
                                if (xNodeShipAddressChild.Name.Equals(QBXmlCustomerList.Addr1.ToString()))
                                {
                                    newCustomer.ShipAddr1 = xNodeShipAddressChild.InnerText;
                                }
                                if (xNodeShipAddressChild.Name.Equals(QBXmlCustomerList.Addr2.ToString()))
                                {
                                    newCustomer.ShipAddr2 = xNodeShipAddressChild.InnerText;
                                }
                                if (xNodeShipAddressChild.Name.Equals(QBXmlCustomerList.City.ToString()))
                                {
                                    newCustomer.ShipCity = xNodeShipAddressChild.InnerText;
                                }
                                if (xNodeShipAddressChild.Name.Equals(QBXmlCustomerList.State.ToString()))
                                {
                                    newCustomer.ShipState = xNodeShipAddressChild.InnerText;
                                }
                                if (xNodeShipAddressChild.Name.Equals(QBXmlCustomerList.PostalCode.ToString()))
                                {
                                    newCustomer.ShipPostalCode = xNodeShipAddressChild.InnerText;
                                }
                                if (xNodeShipAddressChild.Name.Equals(QBXmlCustomerList.Country.ToString()))
                                {
                                    newCustomer.ShipCountry = xNodeShipAddressChild.InnerText;
                                }
                            }
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.AltPhone.ToString()))
                        {
                            newCustomer.AltPhone = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.Fax.ToString()))
                        {
                            newCustomer.Fax = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.Email.ToString()))
                        {
                            newCustomer.Email = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.AltContact.ToString()))
                        {
                            newCustomer.AltContact = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.ResaleNumber.ToString()))
                        {
                            newCustomer.ResaleNumber = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.AccountNumber.ToString()))
                        {
                            newCustomer.AccountNumber = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.CreditLimit.ToString()))
                        {
                            newCustomer.CreditLimit = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.PreferredPaymentMethodRef.ToString()))
                        {
                            foreach (XmlNode xNodePrefPaymentMethodRefChild in xNode.ChildNodes)
                            {
                                if (xNodePrefPaymentMethodRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.PreferredPaymentMethodRefFullName = xNodePrefPaymentMethodRefChild.InnerText;
                                }
                            }
                        }

                        // Each DataExtRet needs both DataExtName and DataExtValue children.
                        // Otherwise SelectSingleNode yields null and InnerText throws.
                        if (xNode.Name.Equals(QBXmlCustomerList.DataExtRet.ToString()))
                        {
                            if (!string.IsNullOrEmpty(xNode.SelectSingleNode("./DataExtName").InnerText))
                            {
                                // Index must stay below the length of the DataExtName array and
                                // the DataExtValue array. A value is written only when its name is
                                // non-empty.
                                newCustomer.DataExtName[noOfDataExtRet] = xNode.SelectSingleNode("./DataExtName").InnerText;
                                if (!string.IsNullOrEmpty(xNode.SelectSingleNode("./DataExtValue").InnerText))
                                {
                                    newCustomer.DataExtValue[noOfDataExtRet] = xNode.SelectSingleNode("./DataExtValue").InnerText;
                                }
                            }

                            // Counts every DataExtRet, including those with an empty name, so the
                            // index matches the element's position.
                            noOfDataExtRet++;
                        }
                    }
                    // Appends to the existing contents of this collection.
                    this.Add(newCustomer);
                }
                else
                {
                    // Signals cancellation with null. Already-added records stay.
                    return null;
                }
            }
            // Returns this instance itself.
            return this;
        }

        /// <summary>
        /// Gets list of the customer details from Quick Book.
        /// </summary>
        /// <param name="QBFileName">File name and path of the file from where data is to be fteched.</param>
        /// <returns>QBCustomerListCollection</returns>
        public Collection<QBCustomerList> PopulateCustomerList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            string so;

            // Same as the string-ToDate overload except that both ends of the range are DateTime.
            // Both go through the same by-date helper.
            so = QBCommonUtilities.GetListFromQuickBookByDate("CustomerQueryRq", QBFileName, FromDate, ToDate);
            XmlDocument outputXMLDoc = new XmlDocument();
            // An empty or malformed reply makes LoadXml throw. Nothing is added and XmlFileData is
            // not updated.
            outputXMLDoc.LoadXml(so);
            XmlFileData = so;
            int noOfDataExtRet = 0;
            TransactionImporter.TransactionImporter objNew = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker bWork = objNew.backgroundWorkerQBItemLoader;
            QBCustomerList newCustomer;
            XmlNodeList customerNodes = outputXMLDoc.GetElementsByTagName(QBXmlCustomerList.CustomerRet.ToString());
            foreach (XmlNode nodes in customerNodes)
            {
                // Custom-field index back to 0 for this customer.
                noOfDataExtRet = 0;
                // Checked once per CustomerRet. Once set, it returns null and leaves the earlier
                // records in the collection.
                if (!bWork.CancellationPending)
                {
                    newCustomer = new QBCustomerList();
                    // Only direct children are mapped. Nested values are read only inside the Ref
                    // and Address branches.
                    foreach (XmlNode xNode in nodes.ChildNodes)
                    {
                        // Each match copies InnerText unchanged. Where an element repeats, the
                        // last one wins.
                        if (xNode.Name.Equals(QBXmlCustomerList.ListID.ToString()))
                        {
                            newCustomer.ListId = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.Name.ToString()))
                        {
                            newCustomer.Name = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                        {
                            newCustomer.FullName = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.CompanyName.ToString()))
                        {
                            newCustomer.ComapanyName = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.Contact.ToString()))
                        {
                            newCustomer.Contact = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.Phone.ToString()))
                        {
                            newCustomer.Phone = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.IsActive.ToString()))
                        {
                            newCustomer.CustomerIsActive = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.Sublevel.ToString()))
                        {
                            newCustomer.Sublevel = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.Salutation.ToString()))
                        {
                            newCustomer.Salutation = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.FirstName.ToString()))
                        {
                            newCustomer.FirstName = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.MiddleName.ToString()))
                        {
                            newCustomer.MiddleName = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.LastName.ToString()))
                        {
                            newCustomer.LastName = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.Balance.ToString()))
                        {
                            newCustomer.Balance = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.TotalBalance.ToString()))
                        {
                            newCustomer.TotalBalance = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.JobStatus.ToString()))
                        {
                            newCustomer.JobStatus = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.JobStartDate.ToString()))
                        {
                            newCustomer.JobStartDate = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.JobProjectedEndDate.ToString()))
                        {
                            newCustomer.JobProjectedEndDate = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.JobEndDate.ToString()))
                        {
                            newCustomer.JobEndDate = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.Notes.ToString()))
                        {
                            newCustomer.Notes = xNode.InnerText;
                        }
                        // For references, only the FullName child is kept, as in the other
                        // overloads.
                        if (xNode.Name.Equals(QBXmlCustomerList.ParentRef.ToString()))
                        {
                            foreach (XmlNode xNodeParentRefChild in xNode.ChildNodes)
                            {
                                if (xNodeParentRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.ParentRefFullName = xNodeParentRefChild.InnerText;
                                }
                            }
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.CustomerTypeRef.ToString()))
                        {
                            foreach (XmlNode xNodeCustomerTypeRefChild in xNode.ChildNodes)
                            {
                                if (xNodeCustomerTypeRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.CustomerTypeRefFullName = xNodeCustomerTypeRefChild.InnerText;
                                }
                            }
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.TermsRef.ToString()))
                        {
                            foreach (XmlNode xNodeTermsRefChild in xNode.ChildNodes)
                            {
                                if (xNodeTermsRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.TermsRefFullName = xNodeTermsRefChild.InnerText;
                                }
                            }
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.SalesRepRef.ToString()))
                        {
                            foreach (XmlNode xNodeSalesRepRefChild in xNode.ChildNodes)
                            {
                                if (xNodeSalesRepRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.SalesRepRefFullName = xNodeSalesRepRefChild.InnerText;
                                }
                            }
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.SalesTaxCodeRef.ToString()))
                        {
                            foreach (XmlNode xNodeSalesTaxCodeRefChild in xNode.ChildNodes)
                            {
                                if (xNodeSalesTaxCodeRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.SalesTaxCodeRefFullName = xNodeSalesTaxCodeRefChild.InnerText;
                                }
                            }
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.ItemSalesTaxRef.ToString()))
                        {
                            foreach (XmlNode xNodeItemSalesTaxRefChild in xNode.ChildNodes)
                            {
                                if (xNodeItemSalesTaxRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.ItemSalesTaxRefFullName = xNodeItemSalesTaxRefChild.InnerText;
                                }
                            }
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.JobTypeRef.ToString()))
                        {
                            foreach (XmlNode xNodeJobTypeRefChild in xNode.ChildNodes)
                            {
                                if (xNodeJobTypeRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.JobTypeRefFullName = xNodeJobTypeRefChild.InnerText;
                                }
                            }
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.PriceLevelRef.ToString()))
                        {
                            foreach (XmlNode xNodePriceLevelRefChild in xNode.ChildNodes)
                            {
                                if (xNodePriceLevelRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.PriceLevelRefFullName = xNodePriceLevelRefChild.InnerText;
                                }
                            }
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.CurrencyRef.ToString()))
                        {
                            foreach (XmlNode xNodeCurrencyRefChild in xNode.ChildNodes)
                            {
                                if (xNodeCurrencyRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.CurrencyRefFullName = xNodeCurrencyRefChild.InnerText;
                                }
                            }
                        }
                        // Billing address children map to BillAddr1, BillAddr2, AddressLine3,
                        // City, State, PostalCode and Country.
                        if (xNode.Name.Equals(QBXmlCustomerList.BillAddress.ToString()))
                        {
                            foreach (XmlNode xNodeBillAddressChild in xNode.ChildNodes)
                            {
                                if (xNodeBillAddressChild.Name.Equals(QBXmlCustomerList.Addr1.ToString()))
                                {
                                    newCustomer.BillAddr1 = xNodeBillAddressChild.InnerText;
                                }
                                if (xNodeBillAddressChild.Name.Equals(QBXmlCustomerList.Addr2.ToString()))
                                {
                                    newCustomer.BillAddr2 = xNodeBillAddressChild.InnerText;
                                }
                                if (xNodeBillAddressChild.Name.Equals(QBXmlCustomerList.Addr3.ToString()))
                                {
                                    newCustomer.AddressLine3 = xNodeBillAddressChild.InnerText;
                                }
                                if (xNodeBillAddressChild.Name.Equals(QBXmlCustomerList.City.ToString()))
                                {
                                    newCustomer.City = xNodeBillAddressChild.InnerText;
                                }
                                if (xNodeBillAddressChild.Name.Equals(QBXmlCustomerList.State.ToString()))
                                {
                                    newCustomer.State = xNodeBillAddressChild.InnerText;
                                }
                                if (xNodeBillAddressChild.Name.Equals(QBXmlCustomerList.PostalCode.ToString()))
                                {
                                    newCustomer.PostalCode = xNodeBillAddressChild.InnerText;
                                }
                                if (xNodeBillAddressChild.Name.Equals(QBXmlCustomerList.Country.ToString()))
                                {
                                    newCustomer.Country = xNodeBillAddressChild.InnerText;
                                }
                            }
                        }
                        // Shipping address children map to the Ship-prefixed fields. Addr3 is not
                        // read here.
                        if (xNode.Name.Equals(QBXmlCustomerList.ShipAddress.ToString()))
                        {
                            foreach (XmlNode xNodeShipAddressChild in xNode.ChildNodes)
                            {
                                if (xNodeShipAddressChild.Name.Equals(QBXmlCustomerList.Addr1.ToString()))
                                {
                                    newCustomer.ShipAddr1 = xNodeShipAddressChild.InnerText;
                                }
                                if (xNodeShipAddressChild.Name.Equals(QBXmlCustomerList.Addr2.ToString()))
                                {
                                    newCustomer.ShipAddr2 = xNodeShipAddressChild.InnerText;
                                }
                                if (xNodeShipAddressChild.Name.Equals(QBXmlCustomerList.City.ToString()))
                                {
                                    newCustomer.ShipCity = xNodeShipAddressChild.InnerText;
                                }
                                if (xNodeShipAddressChild.Name.Equals(QBXmlCustomerList.State.ToString()))
                                {
                                    newCustomer.ShipState = xNodeShipAddressChild.InnerText;
                                }
                                if (xNodeShipAddressChild.Name.Equals(QBXmlCustomerList.PostalCode.ToString()))
                                {
                                    newCustomer.ShipPostalCode = xNodeShipAddressChild.InnerText;
                                }
                                if (xNodeShipAddressChild.Name.Equals(QBXmlCustomerList.Country.ToString()))
                                {
                                    newCustomer.ShipCountry = xNodeShipAddressChild.InnerText;
                                }
                            }
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.AltPhone.ToString()))
                        {
                            newCustomer.AltPhone = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.Fax.ToString()))
                        {
                            newCustomer.Fax = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.Email.ToString()))
                        {
                            newCustomer.Email = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.AltContact.ToString()))
                        {
                            newCustomer.AltContact = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.ResaleNumber.ToString()))
                        {
                            newCustomer.ResaleNumber = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.AccountNumber.ToString()))
                        {
                            newCustomer.AccountNumber = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.CreditLimit.ToString()))
                        {
                            newCustomer.CreditLimit = xNode.InnerText;
                        }
                        if (xNode.Name.Equals(QBXmlCustomerList.PreferredPaymentMethodRef.ToString()))
                        {
                            foreach (XmlNode xNodePrefPaymentMethodRefChild in xNode.ChildNodes)
                            {
                                if (xNodePrefPaymentMethodRefChild.Name.Equals(QBXmlCustomerList.FullName.ToString()))
                                {
                                    newCustomer.PreferredPaymentMethodRefFullName = xNodePrefPaymentMethodRefChild.InnerText;
                                }
                            }
                        }

                        // One custom field per DataExtRet, with both name and value children
                        // required for the lookups below.
                        if (xNode.Name.Equals(QBXmlCustomerList.DataExtRet.ToString()))
                        {
                            if (!string.IsNullOrEmpty(xNode.SelectSingleNode("./DataExtName").InnerText))
                            {
                                // The name is stored only when non-empty. The value is then stored
                                // only if it too is non-empty, so a named field with an empty
                                // value leaves its value slot at its default.
                                newCustomer.DataExtName[noOfDataExtRet] = xNode.SelectSingleNode("./DataExtName").InnerText;
                                if (!string.IsNullOrEmpty(xNode.SelectSingleNode("./DataExtValue").InnerText))
                                {
                                    newCustomer.DataExtValue[noOfDataExtRet] = xNode.SelectSingleNode("./DataExtValue").InnerText;
                                }
                            }

                            // Increments for every DataExtRet so slot numbers follow the element
                            // order.
                            noOfDataExtRet++;
                        }
                    }
                    // Appends this customer after any records already in the collection.
                    this.Add(newCustomer);
                }
                else
                {
                    // Null means the worker asked to cancel, and the records added so far remain.
                    return null;
                }
            }
            // Returns the filled collection, which is this same instance.
            return this;
        }

        /// <summary>
        /// Generate ISM format file
        /// </summary>
        public string GenerateISISFileFormat(string clientID, string filePath, QBCustomerListCollection objSelectedCustomers)
        {
            // Full path of the file written, returned to the caller on success.
            string strFileName;
            try
            {
                // The name is "RC" followed by the local time as 14 digits down to the second,
                // then ".ism", inside filePath. Two calls within the same second produce the same
                // name.
                strFileName = filePath + "\\RC" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".ism";
                // Either branch leaves an empty file at strFileName. An existing file of the same
                // name is deleted and created again, so its old contents are lost.
                if (!File.Exists(strFileName))
                {
                    FileStream fileStream = File.Create(strFileName);
                    fileStream.Close();
                }
                else
                {
                    // Deletes first so the following Create starts from zero length.
                    File.Delete(strFileName);
                    FileStream fileStream = File.Create(strFileName);
                    fileStream.Close();
                }
                // Opened in append mode. The file was just emptied, so writing starts at the
                // beginning.
                StreamWriter objStreamWriter = new StreamWriter(strFileName, true);

                // One header line: "HD", the client ID and "RC", separated by pipes.
                objStreamWriter.WriteLine("HD" + "|" + clientID + "|" + "RC");
                // Records come from the objSelectedCustomers argument, not from this instance.
                // Items is reachable here because it is the protected list of a Collection<T> of
                // the same derived type.
                foreach (QBCustomerList objCustomer in objSelectedCustomers.Items)
                {
                    // BillAddr1, State and PostalCode are each checked in turn. Each empty one
                    // shows a warning, and the user's answer decides whether the customer is
                    // written.
                    if (string.IsNullOrEmpty(objCustomer.BillAddr1))
                    {
                        string WarningMessage = string.Format(StaticMessages.ISM_Mandatory_Message, "BillAddr1", objCustomer.ListId);
                        DialogResult objDialogResult = CommonUtilities.ShowMessage(WarningMessage, MessageBoxIcon.Warning);
                        // The DialogResult name is compared as text. Only Cancel skips this
                        // customer. Any other button falls through to the next check and then to
                        // the record line.
                        if (Convert.ToString(objDialogResult) == "Cancel")
                        {
                            // Skips to the next customer, so no record line is written for this
                            // one and no later warning is shown for it.
                            continue;
                        }
                    }
                    // Same warning and Cancel handling as for BillAddr1, this time for an empty
                    // State.
                    if (string.IsNullOrEmpty(objCustomer.State))
                    {
                        string WarningMessage = string.Format(StaticMessages.ISM_Mandatory_Message, "State", "ListID " + objCustomer.ListId);
                        DialogResult objDialogResult = CommonUtilities.ShowMessage(WarningMessage, MessageBoxIcon.Warning);
                        if (Convert.ToString(objDialogResult) == "Cancel")
                        {
                            continue;
                        }
                    }
                    // Last of the three required-field checks. A customer that gets past all
                    // three, or whose warnings were answered with something other than Cancel, is
                    // written.
                    if (string.IsNullOrEmpty(objCustomer.PostalCode))
                    {
                        string WarningMessage = string.Format(StaticMessages.ISM_Mandatory_Message, "PostalCode", "ListID " + objCustomer.ListId);
                        DialogResult objDialogResult = CommonUtilities.ShowMessage(WarningMessage, MessageBoxIcon.Warning);
                        if (Convert.ToString(objDialogResult) == "Cancel")
                        {
                            continue;
                        }
                    }
                    // One record per customer with 14 pipe-separated fields: "RC", "U", then
                    // FullName, ListId, company name, contact, phone, two billing lines, city,
                    // state, postal code, country and email. A null field adds nothing, so the
                    // field count stays fixed.
                    objStreamWriter.WriteLine("RC" + "|" + "U" + "|" + objCustomer.FullName + "|" + objCustomer.ListId + "|"
                                              + objCustomer.ComapanyName + "|" + objCustomer.Contact + "|" + objCustomer.Phone
                                              + "|" + objCustomer.BillAddr1 + "|" + objCustomer.BillAddr2 + "|" + objCustomer.City
                                              + "|" + objCustomer.State + "|" + objCustomer.PostalCode + "|" + objCustomer.Country
                                              + "|" + objCustomer.Email);
                }
                // Closing the writer flushes the buffered lines to the file.
                objStreamWriter.Close();
                // Returns the path so the caller can find the file created.
                return strFileName;
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception carrying only the original message. Callers cannot
                // tell the original exception type from it.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Get XmlFileData.
        /// </summary>
        public string GetXmlFileData()
        {
            // Raw reply from the last fetch whose XML parsed, or empty if no such fetch has run on
            // this instance.
            return XmlFileData;
        }

        #endregion
    }
}
