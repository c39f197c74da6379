/*
 * Requests the other-name records from a QuickBooks file as qbXML text through QBCommonUtilities
 * and parses the text with XmlDocument. The result is either a list of unique names or OtherList
 * objects added to this collection. Each query method takes the loader BackgroundWorker from the
 * open TransactionImporter form and checks it for cancellation before handling each OtherNameRet
 * record. Every query that gets a non-empty response also stores the raw text in XmlFileData, so
 * GetXmlFileData reflects whichever query ran last. The PopulateOtherList overloads append to this
 * collection without clearing it, then return the collection itself, or null when cancelled.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using TransactionImporter;

using Streams;
using BriveVel;


namespace Streams
{
    /// <summary>
    /// Derives from Collection&lt;OtherList&gt;, so parsed records are held in the object itself.
    /// Add, Count and indexing come from the base class.
    /// </summary>
    public class QBOtherListCollection : Collection<OtherList>
    {
        #region Member Variable Declarations
        /// <summary>
        /// Holds the raw qbXML of the most recent non-empty response from any query method in this
        /// class. It starts empty and is overwritten, not appended to, by each such call.
        /// </summary>
        String XmlFileData = string.Empty;
        #endregion

        /// <summary>
        /// returns Other Name list from QuickBooks
        /// </summary>
        /// <param name="QBFileName"></param>
        /// <returns></returns>
        public List<string> GetAllOtherNameList(string QBFileName)
        {
            // Runs the undated OtherNameQueryRq request. The result is the whole response document
            // as one string, or empty when nothing came back.
            String toReturn = QBCommonUtilities.GetListFromQuickBook("OtherNameQueryRq", QBFileName);
            List<string> lstOtherNames = new List<string>();

            XmlDocument outputXMLDoc = new XmlDocument();
            // As in the Populate overloads, an empty response is not loaded, and the list comes
            // back empty.
            if (toReturn == string.Empty)
            {
                return lstOtherNames;
            }
            // LoadXml throws XmlException on malformed text, and nothing here catches it, so a
            // non-empty response must be well-formed XML.
            outputXMLDoc.LoadXml(toReturn);

            // This is set only after the empty check, so an empty response leaves the previous
            // XmlFileData in place.
            XmlFileData = toReturn;
            // The form is found by name in Application.OpenForms. Because this happens after the
            // empty check, the TransactionImporter form only has to be open when there is data to
            // parse.
            TransactionImporter.TransactionImporter uI = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            BackgroundWorker worker = uI.backgroundWorkerQBItemLoader;

            // GetElementsByTagName finds OtherNameRet elements at any depth in the response and
            // returns them in document order.
            XmlNodeList OtherNameRetNodeList = outputXMLDoc.GetElementsByTagName(QBOtherList.OtherNameRet.ToString());
            // Once cancellation is pending, each remaining record is skipped but the loop keeps
            // running, and the method returns the names gathered so far. The Populate overloads
            // instead return null.
            foreach (XmlNode childrenItemRec in OtherNameRetNodeList)
            {
                // Check For Cancellation Pending
                if (!worker.CancellationPending)
                {
                    foreach (XmlNode OtherNameRetTypeRec in childrenItemRec.ChildNodes)
                    {
                        // Only direct children named Name are read, so a Name element nested
                        // deeper inside the record is not visited.
                        if (OtherNameRetTypeRec.Name.Equals(QBOtherList.Name.ToString()))
                        {
                            // List.Contains scans the list linearly using the default string
                            // comparison, which is ordinal and case-sensitive. For records named
                            // Acme, acme, Acme the list ends as Acme, acme, in first-seen order.
                            if (!lstOtherNames.Contains(OtherNameRetTypeRec.InnerText))
                            {
                                lstOtherNames.Add(OtherNameRetTypeRec.InnerText);
                            }
                        }                        
                    }
                }
            }
            // If the response had no OtherNameRet elements, or every record was skipped, this is
            // an empty list, never null.
            return lstOtherNames;
        }
        /// <summary>
        ///  This Populates the QuickBooks other Lst collection with the data from QuickBooks
        /// </summary>
        /// <param name="QBFileName">Name of the QuickBooks file from which to pull the information from</param>
        /// <returns>Collection of QuickBooks Items objects of type OtherList</returns>
        public Collection<OtherList> PopulateOtherList(string QBFileName, DateTime FromDate, string ToDate)
        {
            // i counts the DataExtRet children of the current record and serves as the index into
            // its DataExtName and DataExtValue arrays. It is reset to 0 for every record below.
            int i = 0;

            String toReturn = string.Empty;
            // This is the dated form of the query, with FromDate as a DateTime and ToDate as a
            // string, both passed straight to GetListFromQuickBookByDate.
            toReturn = QBCommonUtilities.GetListFromQuickBookByDate("OtherNameQueryRq", QBFileName, FromDate, ToDate);
            OtherList OtherNameRec;
            // Unlike GetAllOtherNameList, the form is read before the empty-response check. This
            // overload therefore needs the TransactionImporter form open even when QuickBooks
            // returns nothing.
            TransactionImporter.TransactionImporter uI = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            BackgroundWorker worker = uI.backgroundWorkerQBItemLoader;

            XmlDocument outputXMLDoc = new XmlDocument();
            String errorMessage = string.Empty;

            String regionToConvert = string.Empty;
            String regionDisplayName = System.Globalization.RegionInfo.CurrentRegion.DisplayName;

            // An empty response skips all parsing, and the method returns this unchanged, along
            // with any records left from earlier calls.
            if (toReturn != string.Empty)
            {
                // A malformed non-empty response makes LoadXml throw before any record is added or
                // XmlFileData is updated.
                outputXMLDoc.LoadXml(toReturn);
                XmlFileData = toReturn;
                XmlNodeList OtherNameRetNodeList = outputXMLDoc.GetElementsByTagName(QBOtherList.OtherNameRet.ToString());
                foreach (XmlNode qbXmlItemBaseRec in OtherNameRetNodeList)
                {
                    // Resetting here makes each OtherList number its own extension entries from 0,
                    // whatever the previous record held.
                    i = 0;
                    // Check For Cancellation Pending
                    if (!worker.CancellationPending)
                    {
                        // A new OtherList is created for each OtherNameRet, so any field missing
                        // from a record keeps the default that OtherList gives it.
                        OtherNameRec = new OtherList();
                        // The checks below are separate ifs rather than else-if. Each compares
                        // against a different tag name, so a child matches at most one of them. If
                        // a tag appears twice in a record, the later value overwrites the earlier
                        // one.
                        foreach (XmlNode OtherNameTypeRec in qbXmlItemBaseRec.ChildNodes)
                        {
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.ListID.ToString()))
                            {
                                // Only slot 0 of ListID is written. The array itself comes from
                                // OtherList.
                                OtherNameRec.ListID[0] = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.Name.ToString()))
                            {
                                OtherNameRec.Name = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.IsActive.ToString()))
                            {
                                OtherNameRec.IsActive = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.CompanyName.ToString()))
                            {
                                OtherNameRec.CompanyName = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.Salutation.ToString()))
                            {
                                OtherNameRec.Salutation = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.FirstName.ToString()))
                            {
                                OtherNameRec.FirstName = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.MiddleName.ToString()))
                            {
                                OtherNameRec.MiddleName = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.LastName.ToString()))
                            {
                                OtherNameRec.LastName = OtherNameTypeRec.InnerText;
                            }

                            // The address is a nested element, so its own children are walked. Any
                            // tag inside it that matches none of the names below is ignored.
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.OtherNameAddress.ToString()))
                            {
                                foreach (XmlNode shipAddRec in OtherNameTypeRec.ChildNodes)
                                {
                                    if (shipAddRec.Name.Equals(QBOtherList.Addr1.ToString()))
                                    {
                                        OtherNameRec.Addr1 = shipAddRec.InnerText;
                                    }
                                    if (shipAddRec.Name.Equals(QBOtherList.Addr2.ToString()))
                                    {
                                        OtherNameRec.Addr2 = shipAddRec.InnerText;
                                    }
                                    if (shipAddRec.Name.Equals(QBOtherList.Addr3.ToString()))
                                    {
                                        OtherNameRec.Addr3 = shipAddRec.InnerText;
                                    }
                                    if (shipAddRec.Name.Equals(QBOtherList.Addr4.ToString()))
                                    {
                                        OtherNameRec.Addr4 = shipAddRec.InnerText;
                                    }
                                    if (shipAddRec.Name.Equals(QBOtherList.Addr5.ToString()))
                                    {
                                        OtherNameRec.Addr5 = shipAddRec.InnerText;
                                    }
                                    if (shipAddRec.Name.Equals(QBOtherList.City.ToString()))
                                    {
                                        OtherNameRec.City = shipAddRec.InnerText;
                                    }
                                    if (shipAddRec.Name.Equals(QBOtherList.State.ToString()))
                                    {
                                        OtherNameRec.State = shipAddRec.InnerText;
                                    }
                                    if (shipAddRec.Name.Equals(QBOtherList.PostalCode.ToString()))
                                    {
                                        OtherNameRec.PostalCode = shipAddRec.InnerText;
                                    }
                                    if (shipAddRec.Name.Equals(QBOtherList.Country.ToString()))
                                    {
                                        OtherNameRec.Country = shipAddRec.InnerText;
                                    }
                                    if (shipAddRec.Name.Equals(QBOtherList.Note.ToString()))
                                    {
                                        OtherNameRec.Note = shipAddRec.InnerText;
                                    }
                                }
                            }
                            // The contact fields from here on are direct children of the record
                            // again, not of the address element.
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.Phone.ToString()))
                            {
                                OtherNameRec.Phone = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.AltPhone.ToString()))
                            {
                                OtherNameRec.AltPhone = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.Fax.ToString()))
                            {
                                OtherNameRec.Fax = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.Email.ToString()))
                            {
                                OtherNameRec.Email = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.Contact.ToString()))
                            {
                                OtherNameRec.Contact = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.AltContact.ToString()))
                            {
                                OtherNameRec.AltContact = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.AccountNumber.ToString()))
                            {
                                OtherNameRec.AccountNumber = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.Notes.ToString()))
                            {
                                OtherNameRec.Notes = OtherNameTypeRec.InnerText;
                            }

                            if (OtherNameTypeRec.Name.Equals(QBOtherList.ExternalGUID.ToString()))
                            {
                                OtherNameRec.ExternalGUID = OtherNameTypeRec.InnerText;
                            }

                            //handled QuickBooks 8.0 DataExtRet Tag
                            if (OtherNameTypeRec.Name.Equals(QBXmlItemList.DataExtRet.ToString()))
                            {
                                // DataExtRet is matched by its name in QBXmlItemList. Each such
                                // element is expected to contain DataExtName and DataExtValue
                                // children, because SelectSingleNode returns null when its path
                                // matches nothing, and InnerText is read from the result directly.
                                if (!string.IsNullOrEmpty(OtherNameTypeRec.SelectSingleNode("./DataExtName").InnerText))
                                {
                                    // The name is stored at index i, and the value is stored only
                                    // if it is non-empty. Both writes sit under the name check, so
                                    // a value whose name is empty is dropped.
                                    OtherNameRec.DataExtName[i] = OtherNameTypeRec.SelectSingleNode("./DataExtName").InnerText;
                                    if (!string.IsNullOrEmpty(OtherNameTypeRec.SelectSingleNode("./DataExtValue").InnerText))
                                    {
                                        OtherNameRec.DataExtValue[i] = OtherNameTypeRec.SelectSingleNode("./DataExtValue").InnerText;
                                    }
                                }
                                // i advances for every DataExtRet, even one with an empty name, so
                                // stored indices follow position. For example, if the first
                                // DataExtRet has an empty name and the second is Color with value
                                // Red, Color is stored at index 1 and index 0 is left unset.
                                i++;
                            }
                        }
                        // The record is added only after all its children have been read, so each
                        // added OtherList is complete.
                        this.Add(OtherNameRec);

                    }
                    else
                    {
                        // On cancellation this returns null. Records added to this collection
                        // before the check stay in it, and the RemoveAll below is skipped.
                        return null;
                    }
                }
                // Clears the parsed document's nodes once every record has been read. The raw text
                // is still available through XmlFileData.
                outputXMLDoc.RemoveAll();
            }
            // Returns this collection itself, so repeated calls on the same instance keep
            // accumulating records from each response.
            return this;
        }

        /// <summary>
        ///  This Populates the QuickBooks Other Name collection with the data from QuickBooks
        /// </summary>
        /// <param name="QBFileName">Name of the QuickBooks file from which to pull the information from</param>
        /// <returns>Collection of QuickBooks Items objects of type OtherList</returns>
        public Collection<OtherList> PopulateOtherList(string QBFileName)
        {
            // Same counter as in the dated overloads: it indexes the current record's extension
            // arrays.
            int i = 0;

            String toReturn = string.Empty;
            // Uses the undated query, the same request GetAllOtherNameList sends. The parsing
            // below is identical to the dated overloads.
            toReturn = QBCommonUtilities.GetListFromQuickBook("OtherNameQueryRq", QBFileName);
            OtherList OtherNameRec;
            // This is also read before the empty check, so the form must be open even if the
            // response turns out empty.
            TransactionImporter.TransactionImporter uI = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            BackgroundWorker worker = uI.backgroundWorkerQBItemLoader;

            XmlDocument outputXMLDoc = new XmlDocument();
            String errorMessage = string.Empty;

            String regionToConvert = string.Empty;
            String regionDisplayName = System.Globalization.RegionInfo.CurrentRegion.DisplayName;

            // For an empty response nothing is parsed or stored, and the collection is returned as
            // it is.
            if (toReturn != string.Empty)
            {
                outputXMLDoc.LoadXml(toReturn);
                // Overwrites any text kept by an earlier call, including one from
                // GetAllOtherNameList or another overload.
                XmlFileData = toReturn;
                XmlNodeList OtherNameRetNodeList = outputXMLDoc.GetElementsByTagName(QBOtherList.OtherNameRet.ToString());
                foreach (XmlNode qbXmlItemBaseRec in OtherNameRetNodeList)
                {
                    // Reset per record so DataExtRet indexing restarts at 0.
                    i = 0;
                    // Check For Cancellation Pending
                    if (!worker.CancellationPending)
                    {
                        // Each OtherNameRet gets its own OtherList, so no field carries over from
                        // the previous record.
                        OtherNameRec = new OtherList();
                        foreach (XmlNode OtherNameTypeRec in qbXmlItemBaseRec.ChildNodes)
                        {
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.ListID.ToString()))
                            {
                                // As in the first overload, only slot 0 of ListID is filled.
                                OtherNameRec.ListID[0] = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.Name.ToString()))
                            {
                                OtherNameRec.Name = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.IsActive.ToString()))
                            {
                                OtherNameRec.IsActive = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.CompanyName.ToString()))
                            {
                                OtherNameRec.CompanyName = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.Salutation.ToString()))
                            {
                                OtherNameRec.Salutation = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.FirstName.ToString()))
                            {
                                OtherNameRec.FirstName = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.MiddleName.ToString()))
                            {
                                OtherNameRec.MiddleName = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.LastName.ToString()))
                            {
                                OtherNameRec.LastName = OtherNameTypeRec.InnerText;
                            }

                            // Only the address element's direct children are matched, and unknown
                            // tags inside it are ignored.
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.OtherNameAddress.ToString()))
                            {
                                foreach (XmlNode shipAddRec in OtherNameTypeRec.ChildNodes)
                                {
                                    if (shipAddRec.Name.Equals(QBOtherList.Addr1.ToString()))
                                    {
                                        OtherNameRec.Addr1 = shipAddRec.InnerText;
                                    }
                                    if (shipAddRec.Name.Equals(QBOtherList.Addr2.ToString()))
                                    {
                                        OtherNameRec.Addr2 = shipAddRec.InnerText;
                                    }
                                    if (shipAddRec.Name.Equals(QBOtherList.Addr3.ToString()))
                                    {
                                        OtherNameRec.Addr3 = shipAddRec.InnerText;
                                    }
                                    if (shipAddRec.Name.Equals(QBOtherList.Addr4.ToString()))
                                    {
                                        OtherNameRec.Addr4 = shipAddRec.InnerText;
                                    }
                                    if (shipAddRec.Name.Equals(QBOtherList.Addr5.ToString()))
                                    {
                                        OtherNameRec.Addr5 = shipAddRec.InnerText;
                                    }
                                    if (shipAddRec.Name.Equals(QBOtherList.City.ToString()))
                                    {
                                        OtherNameRec.City = shipAddRec.InnerText;
                                    }
                                    if (shipAddRec.Name.Equals(QBOtherList.State.ToString()))
                                    {
                                        OtherNameRec.State = shipAddRec.InnerText;
                                    }
                                    if (shipAddRec.Name.Equals(QBOtherList.PostalCode.ToString()))
                                    {
                                        OtherNameRec.PostalCode = shipAddRec.InnerText;
                                    }
                                    if (shipAddRec.Name.Equals(QBOtherList.Country.ToString()))
                                    {
                                        OtherNameRec.Country = shipAddRec.InnerText;
                                    }
                                    if (shipAddRec.Name.Equals(QBOtherList.Note.ToString()))
                                    {
                                        OtherNameRec.Note = shipAddRec.InnerText;
                                    }
                                }
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.Phone.ToString()))
                            {
                                OtherNameRec.Phone = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.AltPhone.ToString()))
                            {
                                OtherNameRec.AltPhone = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.Fax.ToString()))
                            {
                                OtherNameRec.Fax = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.Email.ToString()))
                            {
                                OtherNameRec.Email = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.Contact.ToString()))
                            {
                                OtherNameRec.Contact = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.AltContact.ToString()))
                            {
                                OtherNameRec.AltContact = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.AccountNumber.ToString()))
                            {
                                OtherNameRec.AccountNumber = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.Notes.ToString()))
                            {
                                OtherNameRec.Notes = OtherNameTypeRec.InnerText;
                            }

                            if (OtherNameTypeRec.Name.Equals(QBOtherList.ExternalGUID.ToString()))
                            {
                                OtherNameRec.ExternalGUID = OtherNameTypeRec.InnerText;
                            }

                            //handled QuickBooks 8.0 DataExtRet Tag
                            if (OtherNameTypeRec.Name.Equals(QBXmlItemList.DataExtRet.ToString()))
                            {
                                // Both lookups use relative paths starting with "./", so only
                                // direct DataExtName and DataExtValue children of this DataExtRet
                                // are read.
                                if (!string.IsNullOrEmpty(OtherNameTypeRec.SelectSingleNode("./DataExtName").InnerText))
                                {
                                    OtherNameRec.DataExtName[i] = OtherNameTypeRec.SelectSingleNode("./DataExtName").InnerText;
                                    if (!string.IsNullOrEmpty(OtherNameTypeRec.SelectSingleNode("./DataExtValue").InnerText))
                                    {
                                        OtherNameRec.DataExtValue[i] = OtherNameTypeRec.SelectSingleNode("./DataExtValue").InnerText;
                                    }
                                }
                                // The counter moves on even when the name check fails, keeping
                                // indices tied to each DataExtRet's position within the record.
                                i++;
                            }
                        }
                        // Records are added in the order their OtherNameRet elements appear in the
                        // response.
                        this.Add(OtherNameRec);

                    }
                    else
                    {
                        // Callers must check for null here, because on cancellation the partly
                        // filled collection is not returned, even though it keeps the records
                        // added so far.
                        return null;
                    }
                }
                // Reached only when every record was processed without cancellation.
                outputXMLDoc.RemoveAll();
            }
            // Returns the same instance the caller already holds, now with this response's records
            // appended.
            return this;
        }

        /// <summary>
        ///  This Populates the QuickBooks Other Name collection with the data from QuickBooks
        /// </summary>
        /// <param name="QBFileName">Name of the QuickBooks file from which to pull the information from</param>
        /// <returns>Collection of QuickBooks Items objects of type OtherList</returns>
        public Collection<OtherList> PopulateOtherList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            // Indexes the DataExtName and DataExtValue slots of the current record, as in the
            // other overloads.
            int i = 0;

            String toReturn = string.Empty;
            // Both bounds are DateTime here, while the first overload takes ToDate as a string.
            // The handling of the response is the same in all three overloads.
            toReturn = QBCommonUtilities.GetListFromQuickBookByDate("OtherNameQueryRq", QBFileName, FromDate, ToDate);
            OtherList OtherNameRec;
            // The form lookup again comes before the empty check, so the TransactionImporter form
            // must be open for this call.
            TransactionImporter.TransactionImporter uI = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            BackgroundWorker worker = uI.backgroundWorkerQBItemLoader;

            XmlDocument outputXMLDoc = new XmlDocument();
            String errorMessage = string.Empty;

            String regionToConvert = string.Empty;
            String regionDisplayName = System.Globalization.RegionInfo.CurrentRegion.DisplayName;

            // Empty text leaves XmlFileData and this collection as they were.
            if (toReturn != string.Empty)
            {
                outputXMLDoc.LoadXml(toReturn);
                XmlFileData = toReturn;
                XmlNodeList OtherNameRetNodeList = outputXMLDoc.GetElementsByTagName(QBOtherList.OtherNameRet.ToString());
                foreach (XmlNode qbXmlItemBaseRec in OtherNameRetNodeList)
                {
                    // Per-record reset of the extension counter.
                    i = 0;
                    // Check For Cancellation Pending
                    if (!worker.CancellationPending)
                    {
                        // A new record object is created for each OtherNameRet element.
                        OtherNameRec = new OtherList();
                        foreach (XmlNode OtherNameTypeRec in qbXmlItemBaseRec.ChildNodes)
                        {
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.ListID.ToString()))
                            {
                                OtherNameRec.ListID[0] = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.Name.ToString()))
                            {
                                OtherNameRec.Name = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.IsActive.ToString()))
                            {
                                OtherNameRec.IsActive = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.CompanyName.ToString()))
                            {
                                OtherNameRec.CompanyName = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.Salutation.ToString()))
                            {
                                OtherNameRec.Salutation = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.FirstName.ToString()))
                            {
                                OtherNameRec.FirstName = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.MiddleName.ToString()))
                            {
                                OtherNameRec.MiddleName = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.LastName.ToString()))
                            {
                                OtherNameRec.LastName = OtherNameTypeRec.InnerText;
                            }

                            // The address's nested children are matched tag by tag, and any
                            // unknown tag is skipped.
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.OtherNameAddress.ToString()))
                            {
                                foreach (XmlNode shipAddRec in OtherNameTypeRec.ChildNodes)
                                {
                                    if (shipAddRec.Name.Equals(QBOtherList.Addr1.ToString()))
                                    {
                                        OtherNameRec.Addr1 = shipAddRec.InnerText;
                                    }
                                    if (shipAddRec.Name.Equals(QBOtherList.Addr2.ToString()))
                                    {
                                        OtherNameRec.Addr2 = shipAddRec.InnerText;
                                    }
                                    if (shipAddRec.Name.Equals(QBOtherList.Addr3.ToString()))
                                    {
                                        OtherNameRec.Addr3 = shipAddRec.InnerText;
                                    }
                                    if (shipAddRec.Name.Equals(QBOtherList.Addr4.ToString()))
                                    {
                                        OtherNameRec.Addr4 = shipAddRec.InnerText;
                                    }
                                    if (shipAddRec.Name.Equals(QBOtherList.Addr5.ToString()))
                                    {
                                        OtherNameRec.Addr5 = shipAddRec.InnerText;
                                    }
                                    if (shipAddRec.Name.Equals(QBOtherList.City.ToString()))
                                    {
                                        OtherNameRec.City = shipAddRec.InnerText;
                                    }
                                    if (shipAddRec.Name.Equals(QBOtherList.State.ToString()))
                                    {
                                        OtherNameRec.State = shipAddRec.InnerText;
                                    }
                                    if (shipAddRec.Name.Equals(QBOtherList.PostalCode.ToString()))
                                    {
                                        OtherNameRec.PostalCode = shipAddRec.InnerText;
                                    }
                                    if (shipAddRec.Name.Equals(QBOtherList.Country.ToString()))
                                    {
                                        OtherNameRec.Country = shipAddRec.InnerText;
                                    }
                                    if (shipAddRec.Name.Equals(QBOtherList.Note.ToString()))
                                    {
                                        OtherNameRec.Note = shipAddRec.InnerText;
                                    }
                                }
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.Phone.ToString()))
                            {
                                OtherNameRec.Phone = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.AltPhone.ToString()))
                            {
                                OtherNameRec.AltPhone = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.Fax.ToString()))
                            {
                                OtherNameRec.Fax = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.Email.ToString()))
                            {
                                OtherNameRec.Email = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.Contact.ToString()))
                            {
                                OtherNameRec.Contact = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.AltContact.ToString()))
                            {
                                OtherNameRec.AltContact = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.AccountNumber.ToString()))
                            {
                                OtherNameRec.AccountNumber = OtherNameTypeRec.InnerText;
                            }
                            if (OtherNameTypeRec.Name.Equals(QBOtherList.Notes.ToString()))
                            {
                                OtherNameRec.Notes = OtherNameTypeRec.InnerText;
                            }

                            if (OtherNameTypeRec.Name.Equals(QBOtherList.ExternalGUID.ToString()))
                            {
                                OtherNameRec.ExternalGUID = OtherNameTypeRec.InnerText;
                            }

                            //handled QuickBooks 8.0 DataExtRet Tag
                            if (OtherNameTypeRec.Name.Equals(QBXmlItemList.DataExtRet.ToString()))
                            {
                                // A DataExtRet lacking a DataExtName or DataExtValue child does
                                // not satisfy this code's expectation that both children exist.
                                if (!string.IsNullOrEmpty(OtherNameTypeRec.SelectSingleNode("./DataExtName").InnerText))
                                {
                                    OtherNameRec.DataExtName[i] = OtherNameTypeRec.SelectSingleNode("./DataExtName").InnerText;
                                    if (!string.IsNullOrEmpty(OtherNameTypeRec.SelectSingleNode("./DataExtValue").InnerText))
                                    {
                                        OtherNameRec.DataExtValue[i] = OtherNameTypeRec.SelectSingleNode("./DataExtValue").InnerText;
                                    }
                                }
                                // This increments for each DataExtRet whether or not anything was
                                // stored, so gaps can appear in the arrays.
                                i++;
                            }
                        }
                        // The record joins the collection only after its last child has been
                        // handled.
                        this.Add(OtherNameRec);

                    }
                    else
                    {
                        // On cancellation the result is null, and records from earlier iterations
                        // remain in the collection.
                        return null;
                    }
                }
                // The nodes are discarded after a full pass, while XmlFileData still keeps the raw
                // response.
                outputXMLDoc.RemoveAll();
            }
            // Returns this, so a second call on the same instance adds to the records from the
            // first instead of replacing them.
            return this;
        }
        /// <summary>
        /// Returns the raw text kept by the last query method in this class that got a non-empty
        /// answer, or an empty string if there has been none. It does not query QuickBooks itself.
        /// </summary>
        public String GetXmlFileData()
        {
            return XmlFileData;
        }
    }
}
