using System;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;
using BriveVel;
using TransactionImporter;
using System.ComponentModel;

namespace Streams
{
    /// <summary>
    /// Price level list collection class to implement the XML related operations with price level list XML
    /// </summary>
    public class PriceLevelListCollection : Collection<PriceLevelList>
    {
        /// <summary>
        /// Holds the raw response text of the most recent non-empty query, so GetXmlFileData can
        /// hand back exactly what was parsed. An empty response leaves the previous value in place.
        /// </summary>
        private string XmlFileData = string.Empty;

        /// <summary>
        /// Current utility method to populate the pricel level list
        /// </summary>
        /// <param name="QBFileName">Quickbooks file name to connect with</param>
        /// <returns></returns>
        public Collection<PriceLevelList> PopulatePriceLevelList(string QBFileName, DateTime FromDate, string ToDate)
        {
            //Get Item From Ref(parent customer) List
            string outputXMLList = string.Empty;
            // This overload takes the end of the range as text and the start as a DateTime, and
            // passes both through to the query unchanged. Results are appended to this collection,
            // which is never cleared first, so calling twice on the same instance accumulates
            // price levels from both calls.
            outputXMLList = QBCommonUtilities.GetListFromQuickBookModifiedDate("PriceLevelQueryRq", QBFileName, FromDate, ToDate);

            PriceLevelList priceLevelList;
            // The importer form must be open under the name "TransactionImporter". Otherwise the
            // cast yields null and reading the worker on the next line throws.
            TransactionImporter.TransactionImporter frmTransactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker is read only for its CancellationPending flag. This method never reports
            // progress or sets a result on it.
            BackgroundWorker backgroundWorkerQBItemLoader = frmTransactionImporter.backgroundWorkerQBItemLoader;

            XmlDocument outputXMLDoc = new XmlDocument();
            String outString = String.Empty;
            String regionName = System.Globalization.RegionInfo.CurrentRegion.DisplayName;

            // checking for empty XML
            if (outputXMLList != string.Empty)
            {
                // The response must be well-formed XML, because LoadXml throws on malformed input.
                // An empty response skips parsing altogether and returns this collection as it
                // stands.
                outputXMLDoc.LoadXml(outputXMLList);

                //Storing the current loaded xml file in a local variable to pass in global variable
                this.XmlFileData = outputXMLList;

                // GetElementsByTagName searches the whole document at any depth, so every
                // PriceLevelRet element in the response is visited in document order.
                XmlNodeList objXmlPriceLevelRetList = outputXMLDoc.GetElementsByTagName(QBPriceLevelList.PriceLevelRet.ToString());

                foreach (XmlNode objXmlPriceLevelRetNode in objXmlPriceLevelRetList)
                {
                    //If forms is loaded and user presses cancel then it will stop your execution.
                    //If not then when form is disposed and still your foreground process is executing then it will throw an exception
                    //it interrupts before going to next item.....
                    if (!backgroundWorkerQBItemLoader.CancellationPending)
                    {
                        // itemRefCount advances once per PriceLevelPerItemRet element. It never
                        // exceeds the number of direct children, because each per-item element is
                        // itself one of those children.
                        int itemRefCount = 0;
                        priceLevelList = new PriceLevelList();
                        // All four arrays are sized to the child count of this PriceLevelRet,
                        // which is an upper bound on the number of per-item entries. For example,
                        // a level with 6 header children and 3 per-item entries gets arrays of
                        // length 9. Slots 0 to 2 hold the items and slots 3 to 8 stay null, so
                        // readers must skip null entries rather than rely on Length.
                        priceLevelList.CustomPrice = new decimal?[objXmlPriceLevelRetNode.ChildNodes.Count];
                        priceLevelList.CustomPricePercent = new string[objXmlPriceLevelRetNode.ChildNodes.Count];
                        priceLevelList.ItemRef = new string[objXmlPriceLevelRetNode.ChildNodes.Count];
                        priceLevelList.LineID = new string[objXmlPriceLevelRetNode.ChildNodes.Count];

                        // Each header field is taken from the direct child with the matching name.
                        // If a name appears twice, the later value wins.
                        foreach (XmlNode childNode in objXmlPriceLevelRetNode.ChildNodes)
                        {
                            if (childNode.Name.Equals(QBPriceLevelList.ListID.ToString()))
                            {
                                priceLevelList.ListID = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBPriceLevelList.TimeCreated.ToString()))
                            {
                                priceLevelList.TimeCreated = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBPriceLevelList.TimeModified.ToString()))
                            {
                                priceLevelList.TimeModified = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBPriceLevelList.EditSequence.ToString()))
                            {
                                priceLevelList.EditSequence = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBPriceLevelList.Name.ToString()))
                            {
                                priceLevelList.Name = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBPriceLevelList.IsActive.ToString()))
                            {
                                priceLevelList.IsActive = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBPriceLevelList.PriceLevelType.ToString()))
                            {
                                priceLevelList.PriceLevelType = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBPriceLevelList.PriceLevelFixedPercentage.ToString()))
                            {
                                priceLevelList.PriceLevelFixedPercentage = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBPriceLevelList.CurrencyRef.ToString()))
                            {
                                // CurrencyRef and other reference elements store InnerText, which
                                // joins the text of every nested element into one string.
                                priceLevelList.CurrencyRef = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBPriceLevelList.PriceLevelPerItemRet.ToString()))
                            {
                                // Within one per-item entry, the ItemRef full name, the custom
                                // price and the custom percent all share the same index. That
                                // keeps the three arrays aligned per item.
                                foreach (XmlNode priceLevelPerItemRetNode in childNode.ChildNodes)
                                {
                                    if (priceLevelPerItemRetNode.Name.Equals(QBPriceLevelList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode innerNode in priceLevelPerItemRetNode.ChildNodes)
                                        {
                                            if (innerNode.Name.Equals(QBPriceLevelList.FullName.ToString()))
                                            {
                                                // Only the FullName of the item reference is kept. A
                                                // per-item entry without one leaves a null at this
                                                // index, while its price or percent may still be
                                                // set.
                                                priceLevelList.ItemRef[itemRefCount] = innerNode.InnerText;
                                            }
                                        }
                                    }
                                    if (priceLevelPerItemRetNode.Name.Equals(QBPriceLevelList.CustomPrice.ToString()))
                                    {
                                        // Convert.ToDecimal parses with the invariant culture
                                        // and throws on empty or non-numeric text. A failure here
                                        // ends the whole import rather than just this entry.
                                        priceLevelList.CustomPrice[itemRefCount] = Convert.ToDecimal(priceLevelPerItemRetNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (priceLevelPerItemRetNode.Name.Equals(QBPriceLevelList.CustomPricePercent.ToString()))
                                    {
                                        priceLevelList.CustomPricePercent[itemRefCount] = priceLevelPerItemRetNode.InnerText;
                                    }
                                }
                                // The counter moves on even when a per-item entry had none of the
                                // recognised children, so that index stays null in every array.
                                itemRefCount++;
                            }
                        }
                        //Add current price level list to collection
                        this.Add(priceLevelList);
                    }
                    else
                    {
                        //Exit the function and returning as null if cancellation is going on...
                        return null;
                    }
                }
                //removing unused memory
                outputXMLDoc.RemoveAll();
            }
            // The method returns this same instance rather than a new collection, so the caller
            // and this object share the same list of price levels.
            return this;
        }

        /// <summary>
        /// Current utility method to populate the price level list
        /// </summary>
        /// <param name="QBFileName">Quickbooks file name to connect with</param>
        /// <returns></returns>
        public Collection<PriceLevelList> PopulatePriceLevelList(string QBFileName)
        {
            //Get Item From Ref(parent customer) List
            string outputXMLList = string.Empty;
            // This overload applies no date filter and requests every price level in the company
            // file. Results are appended to this collection without clearing it first.
            outputXMLList = QBCommonUtilities.GetListFromQuickBook("PriceLevelQueryRq", QBFileName);

            PriceLevelList priceLevelList;
            // The importer form must be open under the name "TransactionImporter", or reading its
            // worker throws.
            TransactionImporter.TransactionImporter frmTransactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker backgroundWorkerQBItemLoader = frmTransactionImporter.backgroundWorkerQBItemLoader;

            XmlDocument outputXMLDoc = new XmlDocument();
            String outString = String.Empty;
            String regionName = System.Globalization.RegionInfo.CurrentRegion.DisplayName;

            // checking for empty XML
            if (outputXMLList != string.Empty)
            {
                // The response must be well-formed XML. An empty response returns the collection
                // unchanged.
                outputXMLDoc.LoadXml(outputXMLList);

                //Storing the current loaded xml file in a local variable to pass in global variable
                this.XmlFileData = outputXMLList;

                XmlNodeList objXmlPriceLevelRetList = outputXMLDoc.GetElementsByTagName(QBPriceLevelList.PriceLevelRet.ToString());

                foreach (XmlNode objXmlPriceLevelRetNode in objXmlPriceLevelRetList)
                {
                    //If forms is loaded and user presses cancel then it will stop your execution.
                    //If not then when form is disposed and still your foreground process is executing then it will throw an exception
                    //it interrupts before going to next item.....
                    if (!backgroundWorkerQBItemLoader.CancellationPending)
                    {
                        int itemRefCount = 0;
                        priceLevelList = new PriceLevelList();
                        // The arrays are sized by the PriceLevelRet child count, so trailing slots
                        // past the last per-item entry remain null.
                        priceLevelList.CustomPrice = new decimal?[objXmlPriceLevelRetNode.ChildNodes.Count];
                        priceLevelList.CustomPricePercent = new string[objXmlPriceLevelRetNode.ChildNodes.Count];
                        priceLevelList.ItemRef = new string[objXmlPriceLevelRetNode.ChildNodes.Count];
                        priceLevelList.LineID = new string[objXmlPriceLevelRetNode.ChildNodes.Count];

                        foreach (XmlNode childNode in objXmlPriceLevelRetNode.ChildNodes)
                        {
                            if (childNode.Name.Equals(QBPriceLevelList.ListID.ToString()))
                            {
                                priceLevelList.ListID = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBPriceLevelList.TimeCreated.ToString()))
                            {
                                priceLevelList.TimeCreated = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBPriceLevelList.TimeModified.ToString()))
                            {
                                priceLevelList.TimeModified = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBPriceLevelList.EditSequence.ToString()))
                            {
                                priceLevelList.EditSequence = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBPriceLevelList.Name.ToString()))
                            {
                                priceLevelList.Name = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBPriceLevelList.IsActive.ToString()))
                            {
                                priceLevelList.IsActive = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBPriceLevelList.PriceLevelType.ToString()))
                            {
                                priceLevelList.PriceLevelType = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBPriceLevelList.PriceLevelFixedPercentage.ToString()))
                            {
                                priceLevelList.PriceLevelFixedPercentage = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBPriceLevelList.CurrencyRef.ToString()))
                            {
                                priceLevelList.CurrencyRef = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBPriceLevelList.PriceLevelPerItemRet.ToString()))
                            {
                                foreach (XmlNode priceLevelPerItemRetNode in childNode.ChildNodes)
                                {
                                    if (priceLevelPerItemRetNode.Name.Equals(QBPriceLevelList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode innerNode in priceLevelPerItemRetNode.ChildNodes)
                                        {
                                            if (innerNode.Name.Equals(QBPriceLevelList.FullName.ToString()))
                                            {
                                                priceLevelList.ItemRef[itemRefCount] = innerNode.InnerText;
                                            }
                                        }
                                    }
                                    if (priceLevelPerItemRetNode.Name.Equals(QBPriceLevelList.CustomPrice.ToString()))
                                    {
                                        // This parse uses the invariant culture and throws on empty
                                        // or non-numeric text, which stops the import.
                                        priceLevelList.CustomPrice[itemRefCount] = Convert.ToDecimal(priceLevelPerItemRetNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (priceLevelPerItemRetNode.Name.Equals(QBPriceLevelList.CustomPricePercent.ToString()))
                                    {
                                        priceLevelList.CustomPricePercent[itemRefCount] = priceLevelPerItemRetNode.InnerText;
                                    }
                                }
                                // One index is used per PriceLevelPerItemRet element, whether or
                                // not any of its fields were found.
                                itemRefCount++;
                            }
                        }
                        //Add current price level list to collection
                        this.Add(priceLevelList);
                    }
                    else
                    {
                        //Exit the function and returning as null if cancellation is going on...
                        return null;
                    }
                }
                //removing unused memory
                outputXMLDoc.RemoveAll();
            }
            // This returns the same instance, including anything added by earlier calls.
            return this;
        }

        /// <summary>
        /// Current utility method to populate the pricel level list
        /// </summary>
        /// <param name="QBFileName">Quickbooks file name to connect with</param>
        /// <param name="FromDate">FromDate to filter the price level list based on modified date</param>
        /// <param name="ToDate">ToDate to filter the price level list based on modified date</param>
        /// <returns></returns>
        public Collection<PriceLevelList> PopulatePriceLevelList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            //Get Item From Ref(parent customer) List
            string outputXMLList = string.Empty;
            // Both ends of the modified-date range are passed as DateTime values. Matching follows
            // whatever the query helper builds from them, and the collection is appended to, not
            // reset.
            outputXMLList = QBCommonUtilities.GetListFromQuickBookModifiedDate("PriceLevelQueryRq", QBFileName, FromDate, ToDate);

            PriceLevelList priceLevelList;
            // The importer form must be open under the name "TransactionImporter", or reading its
            // worker throws.
            TransactionImporter.TransactionImporter frmTransactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker backgroundWorkerQBItemLoader = frmTransactionImporter.backgroundWorkerQBItemLoader;

            XmlDocument outputXMLDoc = new XmlDocument();
            String outString = String.Empty;
            String regionName = System.Globalization.RegionInfo.CurrentRegion.DisplayName;

            // checking for empty XML
            if (outputXMLList != string.Empty)
            {
                // Malformed XML throws here. An empty response skips parsing and returns the
                // collection unchanged.
                outputXMLDoc.LoadXml(outputXMLList);

                //Storing the current loaded xml file in a local variable to pass in global variable
                this.XmlFileData = outputXMLList;

                XmlNodeList objXmlPriceLevelRetList = outputXMLDoc.GetElementsByTagName(QBPriceLevelList.PriceLevelRet.ToString());

                foreach (XmlNode objXmlPriceLevelRetNode in objXmlPriceLevelRetList)
                {
                    //If forms is loaded and user presses cancel then it will stop your execution.
                    //If not then when form is disposed and still your foreground process is executing then it will throw an exception
                    //it interrupts before going to next item.....
                    if (!backgroundWorkerQBItemLoader.CancellationPending)
                    {
                        int itemRefCount = 0;
                        priceLevelList = new PriceLevelList();
                        // The arrays are sized by the child count, which is an upper bound on
                        // per-item entries. Unused trailing slots stay null.
                        priceLevelList.CustomPrice = new decimal?[objXmlPriceLevelRetNode.ChildNodes.Count];
                        priceLevelList.CustomPricePercent = new string[objXmlPriceLevelRetNode.ChildNodes.Count];
                        priceLevelList.ItemRef = new string[objXmlPriceLevelRetNode.ChildNodes.Count];
                        priceLevelList.LineID = new string[objXmlPriceLevelRetNode.ChildNodes.Count];

                        foreach (XmlNode childNode in objXmlPriceLevelRetNode.ChildNodes)
                        {
                            if (childNode.Name.Equals(QBPriceLevelList.ListID.ToString()))
                            {
                                priceLevelList.ListID = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBPriceLevelList.TimeCreated.ToString()))
                            {
                                priceLevelList.TimeCreated = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBPriceLevelList.TimeModified.ToString()))
                            {
                                priceLevelList.TimeModified = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBPriceLevelList.EditSequence.ToString()))
                            {
                                priceLevelList.EditSequence = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBPriceLevelList.Name.ToString()))
                            {
                                priceLevelList.Name = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBPriceLevelList.IsActive.ToString()))
                            {
                                priceLevelList.IsActive = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBPriceLevelList.PriceLevelType.ToString()))
                            {
                                priceLevelList.PriceLevelType = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBPriceLevelList.PriceLevelFixedPercentage.ToString()))
                            {
                                priceLevelList.PriceLevelFixedPercentage = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBPriceLevelList.CurrencyRef.ToString()))
                            {
                                priceLevelList.CurrencyRef = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBPriceLevelList.PriceLevelPerItemRet.ToString()))
                            {
                                foreach (XmlNode priceLevelPerItemRetNode in childNode.ChildNodes)
                                {
                                    if (priceLevelPerItemRetNode.Name.Equals(QBPriceLevelList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode innerNode in priceLevelPerItemRetNode.ChildNodes)
                                        {
                                            if (innerNode.Name.Equals(QBPriceLevelList.FullName.ToString()))
                                            {
                                                priceLevelList.ItemRef[itemRefCount] = innerNode.InnerText;
                                            }
                                        }
                                    }
                                    if (priceLevelPerItemRetNode.Name.Equals(QBPriceLevelList.CustomPrice.ToString()))
                                    {
                                        // This parse uses the invariant culture and throws on empty
                                        // or non-numeric text, which ends the import.
                                        priceLevelList.CustomPrice[itemRefCount] = Convert.ToDecimal(priceLevelPerItemRetNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (priceLevelPerItemRetNode.Name.Equals(QBPriceLevelList.CustomPricePercent.ToString()))
                                    {
                                        priceLevelList.CustomPricePercent[itemRefCount] = priceLevelPerItemRetNode.InnerText;
                                    }
                                }
                                // The index advances per PriceLevelPerItemRet element, keeping the
                                // item, price and percent arrays aligned.
                                itemRefCount++;
                            }
                        }
                        //Add current price level list to collection
                        this.Add(priceLevelList);
                    }
                    else
                    {
                        //Exit the function and returning as null if cancellation is going on...
                        return null;
                    }
                }
                //removing unused memory
                outputXMLDoc.RemoveAll();
            }
            return this;
        }

        /// <summary>
        /// This returns the raw response from the last non-empty query made through this instance.
        /// It is an empty string if no query has returned data yet.
        /// </summary>
        public string GetXmlFileData()
        {
            return this.XmlFileData;
        }
    }
}
