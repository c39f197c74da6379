/*
 * Reads the vendor records from a QuickBooks vendor query response. It returns them either as a
 * plain list of distinct vendor names or as VendorList objects appended to this collection. Each
 * call fetches the response text through QBCommonUtilities. A non-empty response is parsed with
 * XmlDocument, its raw text is kept in XmlFileData for GetXmlFileData, and each VendorRet element
 * is walked child by child. Between vendors every walk polls the backgroundWorkerQBItemLoader of
 * the open TransactionImporter form: on a cancel request the name list skips the remaining
 * vendors, while the populate methods return null. The three PopulateVendorList overloads share
 * the same field mapping and differ only in how the query is filtered by date.
 */
namespace Streams
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Telerik.WinControls.UI;
    using System.Xml;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Vendors added by the PopulateVendorList overloads stay in this instance, and nothing in this
    /// class clears it. Calling a populate method twice on the same object therefore appends the
    /// second batch after the first. The collection each overload returns is this same object, not
    /// a copy.
    /// </summary>
    public class QBVendorListCollection : Collection<VendorList>
    {
        /// <summary>
        /// Holds the raw response text from the most recent call whose response was non-empty and
        /// parsed. It starts empty. An empty or unparsable response leaves the previously stored
        /// text in place.
        /// </summary>
        private String XmlFileData = String.Empty;

        /// <summary>
        /// This method is used to fetch all VendorNames from QuickBook 
        /// </summary>
        /// <param name="QBFileName">Quickbook File</param>
        /// <returns>List of VendorNames</returns>
        public List<string> GetAllVendorList(string QBFileName)
        {
            // An empty response gives an empty list; otherwise it must be well-formed XML.
            string resFromQuickBook = QBCommonUtilities.GetListFromQuickBook("VendorQueryRq", QBFileName);
            // Names are collected in the order their VendorRet elements appear in the response,
            // and repeats are dropped further down.
            List<string> vendorLst = new List<string>();
            // This check runs before the form lookup. An empty response therefore returns an empty
            // list even when no TransactionImporter form is open, and XmlFileData keeps its
            // earlier value.
            if (resFromQuickBook == string.Empty)
                return vendorLst;
            // The document lives only for this call. Only its text survives, in XmlFileData.
            XmlDocument inputXmlDoc = new XmlDocument();
            // LoadXml throws on malformed text. Because the field assignment comes after it, a
            // failed parse leaves XmlFileData untouched and the exception reaches the caller
            // before any name is gathered.
            inputXmlDoc.LoadXml(resFromQuickBook);

            // Storing the Xml File
            this.XmlFileData = resFromQuickBook;

            TransactionImporter.TransactionImporter objTrans;
            // The cast expects a form registered under the name TransactionImporter among the
            // application's open forms. Its background worker is the only source of the cancel
            // signal read in the loop below.
            objTrans = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // The worker is only read here: nothing starts it or reports progress to it. Its
            // CancellationPending flag is polled once per vendor element.
            System.ComponentModel.BackgroundWorker BG = objTrans.backgroundWorkerQBItemLoader;
            // GetElementsByTagName matches VendorRet elements at any depth of the response, in
            // document order. The walk therefore does not depend on the wrapper elements around
            // them.
            XmlNodeList VedorNodeList = inputXmlDoc.GetElementsByTagName(BriveVel.QBVendorList.VendorRet.ToString());
            foreach (XmlNode VendorNodes in VedorNodeList)
            {
                // When cancellation is pending, the remaining vendors are skipped, but the loop
                // still runs to its end doing nothing. The names gathered so far are returned
                // normally, unlike the populate methods, which return null on cancel.
                if (!BG.CancellationPending)
                {
                    // Only the direct children of each VendorRet are examined, so a Name element
                    // nested deeper inside it is not treated as the vendor name.
                    foreach (XmlNode VendorNode in VendorNodes.ChildNodes)
                    {
                        // string.Equals here is an ordinal, case-sensitive comparison against the
                        // enum member's name as produced by ToString.
                        if (VendorNode.Name.Equals(BriveVel.QBVendorList.Name.ToString()))
                        {
                            // List.Contains uses ordinal string equality and scans the whole list.
                            // A duplicate is dropped only on an exact match: for Acme, ACME, Acme
                            // the result is Acme, ACME. Each check is linear, so the total work
                            // grows with the square of the number of vendors.
                            if (!vendorLst.Contains(VendorNode.InnerText))
                                vendorLst.Add(VendorNode.InnerText);
                        }
                    }
                }
            }
            // Returns an empty list when the response has no VendorRet elements or none of them
            // has a Name child.
            return vendorLst;
        }

        /// <summary>
        /// The method is used to populate the List as per the Customer Date Range Filter.
        /// </summary>
        /// <param name="QBFileName">QuickBook File Name</param>
        /// <param name="FromDate">From Date</param>
        /// <param name="ToDate">To Date</param>
        public Collection<VendorList> PopulateVendorList(string QBFileName, DateTime FromDate, String ToDate)
        {
            string resFromQuickbook = string.Empty;
            // Fetches a date-filtered vendor query. FromDate and ToDate go straight to
            // QBCommonUtilities, with ToDate passed as text in this overload and as a DateTime in
            // the last overload of the class.
            resFromQuickbook = QBCommonUtilities.GetListFromQuickBookByDate("VendorQueryRq", QBFileName, FromDate, ToDate);
            VendorList VendorList;
            TransactionImporter.TransactionImporter objTrans;
            // Unlike GetAllVendorList, this overload looks up the form and its worker before
            // checking for an empty response. The TransactionImporter form must be open even when
            // the query returns nothing.
            objTrans = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            System.ComponentModel.BackgroundWorker BG = objTrans.backgroundWorkerQBItemLoader;
            XmlDocument inputXmlDoc = new XmlDocument();
            // index is the slot number for the custom data extension entries of the vendor
            // currently being read.
            int index = 0;
            String tempTerms = String.Empty;
            String systemRegion = System.Globalization.RegionInfo.CurrentRegion.DisplayName;
            // An empty response skips parsing and returns this collection unchanged, including any
            // vendors left from an earlier call. XmlFileData is not touched.
            if (resFromQuickbook != String.Empty)
            {
                // A malformed response throws here, before XmlFileData is updated and before any
                // vendor is added.
                inputXmlDoc.LoadXml(resFromQuickbook);
                // Stored so that GetXmlFileData can hand the exact response text to other code
                // after the collection is filled.
                XmlFileData = resFromQuickbook;
                // One VendorList is built per VendorRet element, in document order, whatever depth
                // the element sits at.
                XmlNodeList VedorNodeList = inputXmlDoc.GetElementsByTagName(BriveVel.QBVendorList.VendorRet.ToString());
                foreach (XmlNode VendorNodes in VedorNodeList)
                {
                    // Resetting per vendor makes each vendor's extension entries start at slot 0,
                    // however many entries the previous vendor had.
                    index = 0;
                    // Checked once per vendor, before any of its children are read, so a cancel
                    // request takes effect at the next vendor boundary.
                    if (!BG.CancellationPending)
                    {
                        // A fresh object is created for each VendorRet. Properties whose elements
                        // are absent from the response keep whatever defaults VendorList gives
                        // them.
                        VendorList = new VendorList();
                        foreach (XmlNode VendorNode in VendorNodes.ChildNodes)
                        {
                            // Only the first slot of the indexable ListID is written. Its other
                            // slots are left as the new object holds them.
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.ListID.ToString()))
                            {
                                VendorList.ListID[0] = VendorNode.InnerText;
                            }
                            // Each mapping in this loop is a separate if rather than else-if, so
                            // every child is tested against every tag. If a tag occurs twice under
                            // one VendorRet, the later element's text overwrites the earlier one.
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.Name.ToString()))
                            {
                                VendorList.Name = VendorNode.InnerText;
                            }
                            // IsActive is stored as the element's text and is not converted to a
                            // boolean. Callers must compare against the text as the response
                            // spells it.
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.IsActive.ToString()))
                            {
                                VendorList.IsActive = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.CompanyName.ToString()))
                            {
                                VendorList.CompanyName = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.Salutation.ToString()))
                            {
                                VendorList.Salutation = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.FirstName.ToString()))
                            {
                                VendorList.FirstName = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.MiddleName.ToString()))
                            {
                                VendorList.MiddleName = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.LastName.ToString()))
                            {
                                VendorList.LastName = VendorNode.InnerText;
                            }
                            // The address element is nested. Its children are read one level down
                            // and flattened onto the Addr1 to Addr5, City, State, PostalCode,
                            // Country and Note properties of the same vendor object.
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.VendorAddress.ToString()))
                            {
                                foreach (XmlNode VendorAddress in VendorNode.ChildNodes)
                                {
                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.Addr1.ToString()))
                                    {
                                        VendorList.Addr1 = VendorAddress.InnerText;
                                    }
                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.Addr2.ToString()))
                                    {
                                        VendorList.Addr2 = VendorAddress.InnerText;
                                    }

                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.Addr3.ToString()))
                                    {
                                        VendorList.Addr3 = VendorAddress.InnerText;
                                    }
                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.Addr4.ToString()))
                                    {
                                        VendorList.Addr4 = VendorAddress.InnerText;
                                    }
                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.Addr5.ToString()))
                                    {
                                        VendorList.Addr5 = VendorAddress.InnerText;
                                    }
                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.City.ToString()))
                                    {
                                        VendorList.City = VendorAddress.InnerText;
                                    }
                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.State.ToString()))
                                    {
                                        VendorList.State = VendorAddress.InnerText;
                                    }
                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.PostalCode.ToString()))
                                    {
                                        VendorList.PostalCode = VendorAddress.InnerText;
                                    }
                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.Country.ToString()))
                                    {
                                        VendorList.Country = VendorAddress.InnerText;
                                    }
                                    // This Note comes from inside the address element. It is
                                    // separate from the vendor-level Notes element mapped further
                                    // down, which fills the Notes property.
                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.Note.ToString()))
                                    {
                                        VendorList.Note = VendorAddress.InnerText;
                                    }
                                }
                            }
                            // Phone, fax, email and contact values are copied as raw text, with no
                            // format checks or trimming.
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.Phone.ToString()))
                            {
                                VendorList.Phone = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.AltPhone.ToString()))
                            {
                                VendorList.AltPhone = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.Fax.ToString()))
                            {
                                VendorList.Fax = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.Email.ToString()))
                            {
                                VendorList.Email = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.Contact.ToString()))
                            {
                                VendorList.Contact = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.AltContact.ToString()))
                            {
                                VendorList.AltContact = VendorNode.InnerText;
                            }
                            // The name to print on checks is kept separate from Name and
                            // CompanyName, and is filled only when its own element is present.
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.NameOnCheck.ToString()))
                            {
                                VendorList.NameOnCheck = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.AccountNumber.ToString()))
                            {
                                VendorList.AccountNumber = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.Notes.ToString()))
                            {
                                VendorList.Notes = VendorNode.InnerText;
                            }
                            // Reference elements are read for their FullName child only. Any other
                            // child of the reference is not stored on the vendor.
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.VendorTypeRef.ToString()))
                            {
                                foreach (XmlNode VendorTypeRef in VendorNode.ChildNodes)
                                {
                                    if (VendorTypeRef.Name.Equals(BriveVel.QBVendorList.FullName.ToString()))
                                    {
                                        VendorList.VendorTypeFullName = VendorTypeRef.InnerText;
                                    }
                                }
                            }
                            // The terms reference works like the vendor type reference. If
                            // FullName repeats, its last occurrence wins.
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.TermsRef.ToString()))
                            {
                                foreach (XmlNode TermRef in VendorNode.ChildNodes)
                                {
                                    if (TermRef.Name.Equals(BriveVel.QBVendorList.FullName.ToString()))
                                    {
                                        VendorList.TermFullName = TermRef.InnerText;
                                    }
                                }
                            }
                            // CreditLimit and Balance are kept as the response's raw text with no
                            // numeric parsing, so no culture-specific number format is applied
                            // here.
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.CreditLimit.ToString()))
                            {
                                VendorList.CreditLimit = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.VendorTaxIndent.ToString()))
                            {
                                VendorList.VendorTaxIndent = VendorNode.InnerText;
                            }
                            // The 1099 eligibility flag is also kept as text, like IsActive.
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.IsVendorEligibleFor1099.ToString()))
                            {
                                VendorList.IsVendorEligibleFor1099 = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.Balance.ToString()))
                            {
                                VendorList.Balance = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.BillingRateRef.ToString()))
                            {
                                foreach (XmlNode BillingRateRef in VendorNode.ChildNodes)
                                {
                                    if (BillingRateRef.Name.Equals(BriveVel.QBVendorList.FullName.ToString()))
                                    {
                                        VendorList.BillingRateFullName = BillingRateRef.InnerText;
                                    }
                                }
                            }
                            // The external GUID is copied as text and not parsed into a Guid.
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.ExternalGUID.ToString()))
                            {
                                VendorList.ExternalGUID = VendorNode.InnerText;
                            }
                            // The prefill account reference contributes only its FullName.
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.PrefillAccountRef.ToString()))
                            {
                                foreach (XmlNode PrefillAccountRef in VendorNode.ChildNodes)
                                {
                                    if (PrefillAccountRef.Name.Equals(BriveVel.QBVendorList.FullName.ToString()))
                                    {
                                        VendorList.PrefillAccountRefFullName = PrefillAccountRef.InnerText;
                                    }
                                }
                            }
                            // The currency reference follows the same FullName-only pattern.
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyRef in VendorNode.ChildNodes)
                                {
                                    if (CurrencyRef.Name.Equals(BriveVel.QBVendorList.FullName.ToString()))
                                    {
                                        VendorList.CurrencyRefFullName = CurrencyRef.InnerText;
                                    }
                                }
                            }
                            // Each DataExtRet child describes one custom field. Its name and value
                            // go into DataExtName and DataExtValue at the same index, so the two
                            // stay paired entry by entry.
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.DataExtRet.ToString()))
                            {
                                // SelectSingleNode with ./DataExtName looks only at direct
                                // children, and the result's InnerText is read at once. Each
                                // DataExtRet is therefore expected to carry a DataExtName element.
                                if (!String.IsNullOrEmpty(VendorNode.SelectSingleNode("./DataExtName").InnerText))
                                {
                                    VendorList.DataExtName[index] = VendorNode.SelectSingleNode("./DataExtName").InnerText;
                                    // The value is written only when it is non-empty. An empty
                                    // value leaves that DataExtValue slot as it was in the new
                                    // object, while the matching name slot is still filled.
                                    if (!String.IsNullOrEmpty(VendorNode.SelectSingleNode("./DataExtValue").InnerText))
                                    {
                                        VendorList.DataExtValue[index] = VendorNode.SelectSingleNode("./DataExtValue").InnerText;
                                    }
                                }
                                // index advances for every DataExtRet, even one with an empty
                                // name, so a slot tracks the element's position. With three
                                // entries where the second has an empty name, slots 0 and 2 are
                                // filled and slot 1 keeps its default.
                                index++;
                            }
                        }
                        // The vendor is appended only after all of its children are read, so a
                        // cancel request never leaves a half-filled object in the collection.
                        this.Add(VendorList);
                    }
                    else
                    {
                        // On cancel the caller gets null rather than the collection. Vendors
                        // appended before the cancel stay in this instance, and RemoveAll below is
                        // skipped. Callers must check for null before using the result.
                        return null;
                    }
                }
                // Clears the parsed document once every vendor has been copied. The VendorList
                // objects hold only strings taken from InnerText, so they are unaffected.
                inputXmlDoc.RemoveAll();
            }
            // Returns this same instance: the result and the collection the caller already holds
            // are one object.
            return this;
        }

        /// <summary>
        /// This method is used to receive the XMLFile Data
        /// </summary>
        public String GetXmlFileData()
        {
            // Returns the last stored response text. It is an empty string if no call on this
            // instance has yet loaded a non-empty, well-formed response.
            return this.XmlFileData;
        }

        /// <summary>
        /// This method is used to get the VendorList
        /// </summary>
        /// <param name="QBFileName">Quickbook File Name</param>
        public Collection<VendorList> PopulateVendorList(string QBFileName)
        {
            string resFromQuickbook = string.Empty;
            // Same flow as the date-filtered overload above, but the query carries no date range.
            resFromQuickbook = QBCommonUtilities.GetListFromQuickBook("VendorQueryRq", QBFileName);
            VendorList VendorList;
            TransactionImporter.TransactionImporter objTrans;
            // The form lookup again comes before the empty-response check, so the
            // TransactionImporter form must be open for this overload to run at all.
            objTrans = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            System.ComponentModel.BackgroundWorker BG = objTrans.backgroundWorkerQBItemLoader;
            XmlDocument inputXmlDoc = new XmlDocument();
            // Slot counter for data extension entries, reset for each vendor below.
            int index = 0;
            String tempTerms = String.Empty;
            String systemRegion = System.Globalization.RegionInfo.CurrentRegion.DisplayName;
            // An empty response leaves both the collection and XmlFileData as they were, and this
            // is returned.
            if (resFromQuickbook != String.Empty)
            {
                // Parsing happens before XmlFileData is assigned, so a parse failure keeps the
                // earlier stored text and adds no vendors.
                inputXmlDoc.LoadXml(resFromQuickbook);
                XmlFileData = resFromQuickbook;
                XmlNodeList VedorNodeList = inputXmlDoc.GetElementsByTagName(BriveVel.QBVendorList.VendorRet.ToString());
                foreach (XmlNode VendorNodes in VedorNodeList)
                {
                    // Each vendor's extension entries start again at slot 0.
                    index = 0;
                    // On cancel this overload also returns null, leaving any vendors already added
                    // in the collection.
                    if (!BG.CancellationPending)
                    {
                        // A new object per vendor; absent elements leave its defaults in place.
                        VendorList = new VendorList();
                        foreach (XmlNode VendorNode in VendorNodes.ChildNodes)
                        {
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.ListID.ToString()))
                            {
                                // As in the other overloads, only slot 0 of ListID is written.
                                VendorList.ListID[0] = VendorNode.InnerText;
                            }
                            // Independent if tests again mean that a repeated tag under one vendor
                            // ends with the last occurrence's text.
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.Name.ToString()))
                            {
                                VendorList.Name = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.IsActive.ToString()))
                            {
                                VendorList.IsActive = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.CompanyName.ToString()))
                            {
                                VendorList.CompanyName = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.Salutation.ToString()))
                            {
                                VendorList.Salutation = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.FirstName.ToString()))
                            {
                                VendorList.FirstName = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.MiddleName.ToString()))
                            {
                                VendorList.MiddleName = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.LastName.ToString()))
                            {
                                VendorList.LastName = VendorNode.InnerText;
                            }
                            // Nested address children are flattened onto the vendor object,
                            // including the address-level Note.
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.VendorAddress.ToString()))
                            {
                                foreach (XmlNode VendorAddress in VendorNode.ChildNodes)
                                {
                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.Addr1.ToString()))
                                    {
                                        VendorList.Addr1 = VendorAddress.InnerText;
                                    }
                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.Addr2.ToString()))
                                    {
                                        VendorList.Addr2 = VendorAddress.InnerText;
                                    }

                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.Addr3.ToString()))
                                    {
                                        VendorList.Addr3 = VendorAddress.InnerText;
                                    }
                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.Addr4.ToString()))
                                    {
                                        VendorList.Addr4 = VendorAddress.InnerText;
                                    }
                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.Addr5.ToString()))
                                    {
                                        VendorList.Addr5 = VendorAddress.InnerText;
                                    }
                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.City.ToString()))
                                    {
                                        VendorList.City = VendorAddress.InnerText;
                                    }
                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.State.ToString()))
                                    {
                                        VendorList.State = VendorAddress.InnerText;
                                    }
                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.PostalCode.ToString()))
                                    {
                                        VendorList.PostalCode = VendorAddress.InnerText;
                                    }
                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.Country.ToString()))
                                    {
                                        VendorList.Country = VendorAddress.InnerText;
                                    }
                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.Note.ToString()))
                                    {
                                        VendorList.Note = VendorAddress.InnerText;
                                    }
                                }
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.Phone.ToString()))
                            {
                                VendorList.Phone = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.AltPhone.ToString()))
                            {
                                VendorList.AltPhone = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.Fax.ToString()))
                            {
                                VendorList.Fax = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.Email.ToString()))
                            {
                                VendorList.Email = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.Contact.ToString()))
                            {
                                VendorList.Contact = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.AltContact.ToString()))
                            {
                                VendorList.AltContact = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.NameOnCheck.ToString()))
                            {
                                VendorList.NameOnCheck = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.AccountNumber.ToString()))
                            {
                                VendorList.AccountNumber = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.Notes.ToString()))
                            {
                                VendorList.Notes = VendorNode.InnerText;
                            }
                            // Each reference element contributes only the text of its FullName
                            // child.
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.VendorTypeRef.ToString()))
                            {
                                foreach (XmlNode VendorTypeRef in VendorNode.ChildNodes)
                                {
                                    if (VendorTypeRef.Name.Equals(BriveVel.QBVendorList.FullName.ToString()))
                                    {
                                        VendorList.VendorTypeFullName = VendorTypeRef.InnerText;
                                    }
                                }
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.TermsRef.ToString()))
                            {
                                foreach (XmlNode TermRef in VendorNode.ChildNodes)
                                {
                                    if (TermRef.Name.Equals(BriveVel.QBVendorList.FullName.ToString()))
                                    {
                                        VendorList.TermFullName = TermRef.InnerText;
                                    }
                                }
                            }
                            // Credit limit and balance stay as unparsed text.
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.CreditLimit.ToString()))
                            {
                                VendorList.CreditLimit = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.VendorTaxIndent.ToString()))
                            {
                                VendorList.VendorTaxIndent = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.IsVendorEligibleFor1099.ToString()))
                            {
                                VendorList.IsVendorEligibleFor1099 = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.Balance.ToString()))
                            {
                                VendorList.Balance = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.BillingRateRef.ToString()))
                            {
                                foreach (XmlNode BillingRateRef in VendorNode.ChildNodes)
                                {
                                    if (BillingRateRef.Name.Equals(BriveVel.QBVendorList.FullName.ToString()))
                                    {
                                        VendorList.BillingRateFullName = BillingRateRef.InnerText;
                                    }
                                }
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.ExternalGUID.ToString()))
                            {
                                VendorList.ExternalGUID = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.PrefillAccountRef.ToString()))
                            {
                                foreach (XmlNode PrefillAccountRef in VendorNode.ChildNodes)
                                {
                                    if (PrefillAccountRef.Name.Equals(BriveVel.QBVendorList.FullName.ToString()))
                                    {
                                        VendorList.PrefillAccountRefFullName = PrefillAccountRef.InnerText;
                                    }
                                }
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyRef in VendorNode.ChildNodes)
                                {
                                    if (CurrencyRef.Name.Equals(BriveVel.QBVendorList.FullName.ToString()))
                                    {
                                        VendorList.CurrencyRefFullName = CurrencyRef.InnerText;
                                    }
                                }
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBXmlCustomerList.DataExtRet.ToString()))
                            {
                                // The name element must exist, and the entry is stored only when
                                // its text is non-empty.
                                if (!String.IsNullOrEmpty(VendorNode.SelectSingleNode("./DataExtName").InnerText))
                                {
                                    // Name and value share the index, so entry n of DataExtName
                                    // pairs with entry n of DataExtValue.
                                    VendorList.DataExtName[index] = VendorNode.SelectSingleNode("./DataExtName").InnerText;
                                    if (!String.IsNullOrEmpty(VendorNode.SelectSingleNode("./DataExtValue").InnerText))
                                    {
                                        VendorList.DataExtValue[index] = VendorNode.SelectSingleNode("./DataExtValue").InnerText;
                                    }
                                }
                                // The counter moves on even when the name is empty, so the slot
                                // number equals the element's position among this vendor's
                                // DataExtRet children.
                                index++;
                            }
                        }
                        // Appended only once the whole VendorRet has been read.
                        this.Add(VendorList);
                    }
                    else
                    {
                        return null;
                    }
                }
                // Reached only when no cancel occurred, because the cancel branch returns early.
                inputXmlDoc.RemoveAll();
            }
            // The same instance is returned, holding the vendors of earlier calls as well.
            return this;
        }
        /// <summary>
        /// The method is used to populate the List
        /// </summary>
        public Collection<VendorList> PopulateVendorList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            string resFromQuickbook = string.Empty;
            // Date-filtered query with both bounds given as DateTime. Apart from this fetch, the
            // parsing and mapping match the other two overloads.
            resFromQuickbook = QBCommonUtilities.GetListFromQuickBookByDate("VendorQueryRq", QBFileName, FromDate, ToDate);
            VendorList VendorList;
            TransactionImporter.TransactionImporter objTrans;
            // Needs the TransactionImporter form open before the response is examined, even if the
            // response turns out empty.
            objTrans = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            System.ComponentModel.BackgroundWorker BG = objTrans.backgroundWorkerQBItemLoader;
            XmlDocument inputXmlDoc = new XmlDocument();
            // Extension slot counter, reset for each vendor.
            int index = 0;
            String tempTerms = String.Empty;
            String systemRegion = System.Globalization.RegionInfo.CurrentRegion.DisplayName;
            // An empty response returns the collection unchanged.
            if (resFromQuickbook != String.Empty)
            {
                // A malformed response throws here, leaving XmlFileData and the collection as they
                // were.
                inputXmlDoc.LoadXml(resFromQuickbook);
                XmlFileData = resFromQuickbook;
                XmlNodeList VedorNodeList = inputXmlDoc.GetElementsByTagName(BriveVel.QBVendorList.VendorRet.ToString());
                foreach (XmlNode VendorNodes in VedorNodeList)
                {
                    // Each vendor's data extension entries begin at slot 0.
                    index = 0;
                    // Polled per vendor; a cancel ends the call with null at the next vendor.
                    if (!BG.CancellationPending)
                    {
                        VendorList = new VendorList();
                        foreach (XmlNode VendorNode in VendorNodes.ChildNodes)
                        {
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.ListID.ToString()))
                            {
                                // Only slot 0 of ListID receives the identifier.
                                VendorList.ListID[0] = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.Name.ToString()))
                            {
                                VendorList.Name = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.IsActive.ToString()))
                            {
                                VendorList.IsActive = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.CompanyName.ToString()))
                            {
                                VendorList.CompanyName = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.Salutation.ToString()))
                            {
                                VendorList.Salutation = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.FirstName.ToString()))
                            {
                                VendorList.FirstName = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.MiddleName.ToString()))
                            {
                                VendorList.MiddleName = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.LastName.ToString()))
                            {
                                VendorList.LastName = VendorNode.InnerText;
                            }
                            // Address children are read one level down and mapped onto the flat
                            // address properties.
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.VendorAddress.ToString()))
                            {
                                foreach (XmlNode VendorAddress in VendorNode.ChildNodes)
                                {
                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.Addr1.ToString()))
                                    {
                                        VendorList.Addr1 = VendorAddress.InnerText;
                                    }
                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.Addr2.ToString()))
                                    {
                                        VendorList.Addr2 = VendorAddress.InnerText;
                                    }

                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.Addr3.ToString()))
                                    {
                                        VendorList.Addr3 = VendorAddress.InnerText;
                                    }
                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.Addr4.ToString()))
                                    {
                                        VendorList.Addr4 = VendorAddress.InnerText;
                                    }
                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.Addr5.ToString()))
                                    {
                                        VendorList.Addr5 = VendorAddress.InnerText;
                                    }
                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.City.ToString()))
                                    {
                                        VendorList.City = VendorAddress.InnerText;
                                    }
                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.State.ToString()))
                                    {
                                        VendorList.State = VendorAddress.InnerText;
                                    }
                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.PostalCode.ToString()))
                                    {
                                        VendorList.PostalCode = VendorAddress.InnerText;
                                    }
                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.Country.ToString()))
                                    {
                                        VendorList.Country = VendorAddress.InnerText;
                                    }
                                    if (VendorAddress.Name.Equals(BriveVel.QBVendorList.Note.ToString()))
                                    {
                                        VendorList.Note = VendorAddress.InnerText;
                                    }
                                }
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.Phone.ToString()))
                            {
                                VendorList.Phone = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.AltPhone.ToString()))
                            {
                                VendorList.AltPhone = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.Fax.ToString()))
                            {
                                VendorList.Fax = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.Email.ToString()))
                            {
                                VendorList.Email = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.Contact.ToString()))
                            {
                                VendorList.Contact = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.AltContact.ToString()))
                            {
                                VendorList.AltContact = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.NameOnCheck.ToString()))
                            {
                                VendorList.NameOnCheck = VendorNode.InnerText;
                            }

                            // Account number is copied as text, like the other plain fields.
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.AccountNumber.ToString()))
                            {
                                VendorList.AccountNumber = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.Notes.ToString()))
                            {
                                VendorList.Notes = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.VendorTypeRef.ToString()))
                            {
                                foreach (XmlNode VendorTypeRef in VendorNode.ChildNodes)
                                {
                                    if (VendorTypeRef.Name.Equals(BriveVel.QBVendorList.FullName.ToString()))
                                    {
                                        VendorList.VendorTypeFullName = VendorTypeRef.InnerText;
                                    }
                                }
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.TermsRef.ToString()))
                            {
                                foreach (XmlNode TermRef in VendorNode.ChildNodes)
                                {
                                    if (TermRef.Name.Equals(BriveVel.QBVendorList.FullName.ToString()))
                                    {
                                        VendorList.TermFullName = TermRef.InnerText;
                                    }
                                }
                            }
                            // CreditLimit keeps the response's text with no numeric conversion.
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.CreditLimit.ToString()))
                            {
                                VendorList.CreditLimit = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.VendorTaxIndent.ToString()))
                            {
                                VendorList.VendorTaxIndent = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.IsVendorEligibleFor1099.ToString()))
                            {
                                VendorList.IsVendorEligibleFor1099 = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.Balance.ToString()))
                            {
                                VendorList.Balance = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.BillingRateRef.ToString()))
                            {
                                foreach (XmlNode BillingRateRef in VendorNode.ChildNodes)
                                {
                                    if (BillingRateRef.Name.Equals(BriveVel.QBVendorList.FullName.ToString()))
                                    {
                                        VendorList.BillingRateFullName = BillingRateRef.InnerText;
                                    }
                                }
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.ExternalGUID.ToString()))
                            {
                                VendorList.ExternalGUID = VendorNode.InnerText;
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.PrefillAccountRef.ToString()))
                            {
                                foreach (XmlNode PrefillAccountRef in VendorNode.ChildNodes)
                                {
                                    if (PrefillAccountRef.Name.Equals(BriveVel.QBVendorList.FullName.ToString()))
                                    {
                                        VendorList.PrefillAccountRefFullName = PrefillAccountRef.InnerText;
                                    }
                                }
                            }
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyRef in VendorNode.ChildNodes)
                                {
                                    if (CurrencyRef.Name.Equals(BriveVel.QBVendorList.FullName.ToString()))
                                    {
                                        VendorList.CurrencyRefFullName = CurrencyRef.InnerText;
                                    }
                                }
                            }
                            // Every DataExtRet consumes one slot, whether or not its name is
                            // stored.
                            if (VendorNode.Name.Equals(BriveVel.QBVendorList.DataExtRet.ToString()))
                            {
                                if (!String.IsNullOrEmpty(VendorNode.SelectSingleNode("./DataExtName").InnerText))
                                {
                                    VendorList.DataExtName[index] = VendorNode.SelectSingleNode("./DataExtName").InnerText;
                                    // An empty value leaves the value slot at its default while
                                    // the name slot is set.
                                    if (!String.IsNullOrEmpty(VendorNode.SelectSingleNode("./DataExtValue").InnerText))
                                    {
                                        VendorList.DataExtValue[index] = VendorNode.SelectSingleNode("./DataExtValue").InnerText;
                                    }
                                }
                                // Advancing unconditionally keeps slot numbers equal to element
                                // positions, as in the trace for the first overload.
                                index++;
                            }
                        }
                        // The finished vendor joins this collection after earlier results.
                        this.Add(VendorList);
                    }
                    else
                    {
                        // Null signals cancellation; partial results remain in this instance.
                        return null;
                    }
                }
                // Frees the parsed nodes once copying is complete; skipped after a cancel.
                inputXmlDoc.RemoveAll();
            }
            // Returns this instance, holding the vendors of earlier calls too.
            return this;
        }

    }
}
