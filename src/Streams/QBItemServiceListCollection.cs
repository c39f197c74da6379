/*
 * Fetches service items from a QuickBooks company file as qbXML, turns each ItemServiceRet element
 * into a QBItemServiceList and appends it to this collection, and can then write the collected
 * items to a pipe-delimited .ism text file. The three PopulateItemServiceList overloads differ
 * only in the request they send: all services, or a date range whose end is a string or a
 * DateTime. They share one parsing loop that checks the TransactionImporter form's item-loader
 * BackgroundWorker for cancellation before each item. Each populate call keeps the raw response in
 * XmlFileData for GetXmlFileData and adds to whatever the collection already holds.
 * GenerateISISFileFormat therefore writes every item gathered so far, in the order added.
 */
using System;
using Streams;
using System.Xml;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.IO;

namespace Streams
{
    // Type-specific collection for the Data Model class.
    public class QBItemServiceListCollection : Collection<QBItemServiceList>
    {
        #region Fields
        //To get XmlFileData
        private string XmlFileData = string.Empty;
        #endregion
        
        #region Public Methods
        /// <summary>
        /// This Method takes input as QuickBooks FileName and FromDate and ToDate. 
        ///   based on the Date it returns collection of QBItemServiceList.
        /// </summary>
        /// <param name="QBFileName"></param>
        /// <param name="FromDate"></param>
        /// <param name="ToDate"></param>
        /// <returns></returns>
        public Collection<QBItemServiceList> PopulateItemServiceList(string QBFileName, DateTime FromDate, string ToDate)
        {
            // i is the slot index into DataExtName and DataExtValue for the item being built. It
            // is reset to 0 for each ItemServiceRet and advanced once per DataExtRet child, so
            // slots number custom fields within one item only.
            int i=0;
            string Xml = string.Empty;
            // Sends an ItemServiceQueryRq limited by FromDate and the string ToDate. If the result
            // is the empty string, all parsing is skipped and the method returns this collection
            // unchanged.
            Xml = QBCommonUtilities.GetListFromQuickBookByDate("ItemServiceQueryRq", QBFileName, FromDate, ToDate);
            // Application.OpenForms yields null for a form name that is not open, and the cast
            // keeps that null. The TransactionImporter form must therefore be open, or reading its
            // worker on the next line throws NullReferenceException.
            TransactionImporter.TransactionImporter frmTransactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker is only read here, never started, set or reported to. Its
            // CancellationPending flag is polled once per item below, so cancelling takes effect
            // between items and not in the middle of one.
            System.ComponentModel.BackgroundWorker UWorker = frmTransactionImporter.backgroundWorkerQBItemLoader;
            
            // Only the exact empty string counts as no data. Any other text goes to LoadXml.
            if (Xml != string.Empty)
            {
                QBItemServiceList itemServiceList;
                // The document is local to this call and is released by RemoveAll below once every
                // item has been read.
                XmlDocument itemServicesRetXmlDoc = new XmlDocument();
                // LoadXml throws XmlException on malformed text. Nothing here catches it, so it
                // reaches the caller before any item is added and before XmlFileData is changed.
                itemServicesRetXmlDoc.LoadXml(Xml);
                // XmlFileData is replaced only by a response that loaded. A call that got an empty
                // response leaves the previous text in place for GetXmlFileData.
                XmlFileData = Xml;
                // GetElementsByTagName matches ItemServiceRet elements at any depth, in document
                // order, so items are added in the order QuickBooks returned them.
                XmlNodeList itemServicesRetNodeList = itemServicesRetXmlDoc.GetElementsByTagName(BriveVel.QBXmlItemServiceList.ItemServiceRet.ToString());
                foreach (XmlNode itemServicesRetNode in itemServicesRetNodeList)
                {
                    i = 0;
                    // On cancellation the method returns null. Items added before that remain in
                    // this collection, and the RemoveAll below is not reached.
                    if (!UWorker.CancellationPending)
                    {
                        // A new object per item means any element missing from the response leaves
                        // that property at whatever QBItemServiceList starts it with.
                        itemServiceList = new QBItemServiceList();
                        // The tests below are separate ifs, not else-if. Each child is matched by
                        // its exact, case-sensitive element name, unknown children match nothing
                        // and are ignored, and if a name appears twice the later element's text
                        // wins.
                        foreach (XmlNode childNode in itemServicesRetNode.ChildNodes)
                        {
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.Name.ToString()))
                            {
                                itemServiceList.Name = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.ListID.ToString()))
                            {
                                itemServiceList.ListID = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.TimeCreated.ToString()))
                            {
                                itemServiceList.TimeCreated = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.TimeModified.ToString()))
                            {
                                itemServiceList.TimeModified = childNode.InnerText;
                            }
                            // Only a FullName that is a direct child of ItemServiceRet sets the
                            // item's own FullName. FullName elements nested in the Ref elements
                            // are read by their own loops and go to the matching RefFullName
                            // property.
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.FullName.ToString()))
                            {
                                itemServiceList.FullName = childNode.InnerText;
                            }
                            // For ParentRef, and likewise for every other Ref element below, only
                            // the nested FullName child is kept; any other child of the Ref is
                            // ignored.
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.ParentRef.ToString()))
                            {
                                foreach (XmlNode nodeInParentRef in childNode.ChildNodes)
                                {
                                    if (nodeInParentRef.Name.Equals(BriveVel.QBXmlItemServiceList.FullName.ToString()))
                                    {
                                        itemServiceList.ParentRefFullName = nodeInParentRef.InnerText;
                                    }
                                }
                            }
                            // Sublevel, like every value here including prices and costs, is
                            // stored as the raw InnerText string. Nothing is parsed or
                            // range-checked at this point, so a badly formatted number only shows
                            // up later, for instance in GenerateISISFileFormat.
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.Sublevel.ToString()))
                            {
                                itemServiceList.Sublevel = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.UnitOfMeasureSetRef.ToString()))
                            {
                                foreach (XmlNode nodeInUnitRef in childNode.ChildNodes)
                                {
                                    if (nodeInUnitRef.Name.Equals(BriveVel.QBXmlItemServiceList.FullName.ToString()))
                                    {
                                        itemServiceList.UnitOfMeasureSetRefFullName = nodeInUnitRef.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode nodeInSalesTaxCodeRef in childNode.ChildNodes)
                                {
                                    if (nodeInSalesTaxCodeRef.Name.Equals(BriveVel.QBXmlItemServiceList.FullName.ToString()))
                                    {
                                        itemServiceList.SalesTaxCodeRefFullName = nodeInSalesTaxCodeRef.InnerText;
                                    }
                                }
                            }
                            // SalesOrPurchase fills Desc, Price and AccountRefFullName, while
                            // SalesAndPurchase fills the separate sales and purchase properties.
                            // Which group an item's values land in depends on which of the two
                            // elements QuickBooks sent.
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.SalesOrPurchase.ToString()))
                            {
                                foreach (XmlNode nodeInSalesOrPurchase in childNode.ChildNodes)
                                {
                                    if (nodeInSalesOrPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.Desc.ToString()))
                                    {
                                        itemServiceList.Desc = nodeInSalesOrPurchase.InnerText;
                                    }
                                    if (nodeInSalesOrPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.Price.ToString()))
                                    {
                                        itemServiceList.Price = nodeInSalesOrPurchase.InnerText;
                                    }
                                    // AccountRef sits one level deeper, inside SalesOrPurchase, so
                                    // its FullName is read from its own children.
                                    if (nodeInSalesOrPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode nodeInAccountRef in nodeInSalesOrPurchase.ChildNodes)
                                        {
                                            if (nodeInAccountRef.Name.Equals(BriveVel.QBXmlItemServiceList.FullName.ToString()))
                                            {
                                                itemServiceList.AccountRefFullName = nodeInAccountRef.InnerText;
                                            }
                                        }
                                    }
                                }
                            }
                            // Each child of SalesAndPurchase is tested against all seven names in
                            // turn. Text fields are copied directly, and Ref children contribute
                            // only their nested FullName.
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.SalesAndPurchase.ToString()))
                            {
                                foreach (XmlNode nodeInSalesAndPurchase in childNode.ChildNodes)
                                {
                                    if (nodeInSalesAndPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.SalesDesc.ToString()))
                                    {
                                        itemServiceList.SalesDesc = nodeInSalesAndPurchase.InnerText;
                                    }
                                    if (nodeInSalesAndPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.SalesPrice.ToString()))
                                    {
                                        itemServiceList.SalesPrice = nodeInSalesAndPurchase.InnerText;
                                    }
                                    if (nodeInSalesAndPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.IncomeAccountRef.ToString()))
                                    {
                                        foreach (XmlNode nodeInIncomeAccountRef in nodeInSalesAndPurchase.ChildNodes)
                                        {
                                            if (nodeInIncomeAccountRef.Name.Equals(BriveVel.QBXmlItemServiceList.FullName.ToString()))
                                            {
                                                itemServiceList.IncomeAccountRefFullName = nodeInIncomeAccountRef.InnerText;
                                            }
                                        }
                                    }
                                    if (nodeInSalesAndPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.PurchaseDesc.ToString()))
                                    {
                                        itemServiceList.PurchaseDesc = nodeInSalesAndPurchase.InnerText;
                                    }
                                    // PurchaseCost is kept as text even though it is an amount.
                                    // GenerateISISFileFormat does not write it.
                                    if (nodeInSalesAndPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.PurchaseCost.ToString()))
                                    {
                                        itemServiceList.PurchaseCost = nodeInSalesAndPurchase.InnerText;
                                    }
                                    if (nodeInSalesAndPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.PurchaseTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode nodeInPurchaseTaxCodeRef in nodeInSalesAndPurchase.ChildNodes)
                                        {
                                            if (nodeInPurchaseTaxCodeRef.Name.Equals(BriveVel.QBXmlItemServiceList.FullName.ToString()))
                                            {
                                                itemServiceList.PurchaseTaxCodeRefFullName = nodeInPurchaseTaxCodeRef.InnerText;
                                            }
                                        }
                                    }
                                    if (nodeInSalesAndPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.ExpenseAccountRef.ToString()))
                                    {
                                        foreach (XmlNode nodeInExpenceAccountRef in nodeInSalesAndPurchase.ChildNodes)
                                        {
                                            if (nodeInExpenceAccountRef.Name.Equals(BriveVel.QBXmlItemServiceList.FullName.ToString()))
                                            {
                                                itemServiceList.ExpenseAccountRefFullName = nodeInExpenceAccountRef.InnerText;
                                            }
                                        }
                                    }
                                    if (nodeInSalesAndPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.PrefVendorRef.ToString()))
                                    {
                                        foreach (XmlNode nodeInPrefVendorRef in nodeInSalesAndPurchase.ChildNodes)
                                        {
                                            if (nodeInPrefVendorRef.Name.Equals(BriveVel.QBXmlItemServiceList.FullName.ToString()))
                                            {
                                                itemServiceList.PrefVendorRefFullName = nodeInPrefVendorRef.InnerText;
                                            }
                                        }
                                    }
                                }
                            }
                            // The DataExtRet element name comes from BriveVel.QBXmlItemList. Each
                            // such child is one custom field and occupies the current slot i.
                            if (childNode.Name.Equals(BriveVel.QBXmlItemList.DataExtRet.ToString()))
                            {
                                // SelectSingleNode returns null when the DataExtRet has no
                                // DataExtName child, and reading InnerText then throws
                                // NullReferenceException. Every DataExtRet is therefore expected
                                // to carry both DataExtName and DataExtValue children. A blank
                                // name leaves both slots untouched.
                                if (!string.IsNullOrEmpty(childNode.SelectSingleNode("./DataExtName").InnerText))
                                {
                                    itemServiceList.DataExtName[i] = childNode.SelectSingleNode("./DataExtName").InnerText;
                                    // The value is stored only when the name was non-empty and the
                                    // value itself is non-empty. A blank value leaves that
                                    // DataExtValue slot as it was.
                                    if (!string.IsNullOrEmpty(childNode.SelectSingleNode("./DataExtValue").InnerText))
                                    {
                                        itemServiceList.DataExtValue[i] = childNode.SelectSingleNode("./DataExtValue").InnerText;
                                    }
                                }
                                // i advances even when a blank name was skipped, so slot positions
                                // follow DataExtRet order. For example, with three DataExtRet
                                // children where the second has an empty name, slots 0 and 2 are
                                // filled and slot 1 is left alone.
                                i++;
                            }
                        }
                        // Every item that reaches this point is added, even one with no child
                        // matching any name above.
                        this.Add(itemServiceList);
                    }
                    else
                        return null;
                }
                //This one is required for command garbage collector to release memory,
                //as resolution is failing, after sync 60 entries
                itemServicesRetXmlDoc.RemoveAll();
            }
            // Returns this same instance, so what the caller gets back includes items added by
            // earlier calls on this object.
            return this;
        }

        /// <summary>
        /// This Method takes input as QuickBooks FileName. It returns collection of QBItemServiceList.
        /// </summary>
        /// <param name="QBFileName"></param>
        /// <returns></returns>
        public Collection<QBItemServiceList> PopulateItemServiceList(string QBFileName)
        {
            // Same per-item slot counter as in the date overloads: reset for each ItemServiceRet,
            // advanced once per DataExtRet.
            int i=0;
            string Xml = string.Empty;
            // Sends ItemServiceQueryRq with no date bounds, through GetListFromQuickBook instead
            // of the by-date call. An empty string result means nothing is parsed and this
            // collection is returned as it stands.
            Xml = QBCommonUtilities.GetListFromQuickBook("ItemServiceQueryRq", QBFileName);
            // Needs the TransactionImporter form to be open. A missing form gives null here, and
            // the next line then throws.
            TransactionImporter.TransactionImporter frmTransactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Only this worker's CancellationPending flag is consulted, once per item, in the loop
            // below.
            System.ComponentModel.BackgroundWorker UWorker = frmTransactionImporter.backgroundWorkerQBItemLoader;
            
            if (Xml != string.Empty)
            {
                QBItemServiceList itemServiceList;
                XmlDocument itemServicesRetXmlDoc = new XmlDocument();
                // The document is loaded before XmlFileData is updated. A response that fails to
                // load therefore leaves the stored text from the previous call.
                itemServicesRetXmlDoc.LoadXml(Xml);
                XmlFileData = Xml;
                XmlNodeList itemServicesRetNodeList = itemServicesRetXmlDoc.GetElementsByTagName(BriveVel.QBXmlItemServiceList.ItemServiceRet.ToString());
                // The node list is not modified while the loop runs, so iterating it while
                // building items is stable.
                foreach (XmlNode itemServicesRetNode in itemServicesRetNodeList)
                {
                    i = 0;
                    // A pending cancel makes the whole call return null rather than a partial
                    // list, even though earlier items stay in this collection. Callers that treat
                    // null as cancelled must not assume the collection is empty afterwards.
                    if (!UWorker.CancellationPending)
                    {
                        itemServiceList = new QBItemServiceList();
                        // Each child is checked against every name below. The first three
                        // properties take text directly, and so do Sublevel and FullName.
                        foreach (XmlNode childNode in itemServicesRetNode.ChildNodes)
                        {
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.Name.ToString()))
                            {
                                itemServiceList.Name = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.ListID.ToString()))
                            {
                                itemServiceList.ListID = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.TimeCreated.ToString()))
                            {
                                itemServiceList.TimeCreated = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.TimeModified.ToString()))
                            {
                                itemServiceList.TimeModified = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.FullName.ToString()))
                            {
                                itemServiceList.FullName = childNode.InnerText;
                            }
                            // The Ref handlers all follow one pattern: walk the Ref's children and
                            // keep the text of any FullName child, with the last one winning if
                            // several occur.
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.ParentRef.ToString()))
                            {
                                foreach (XmlNode nodeInParentRef in childNode.ChildNodes)
                                {
                                    if (nodeInParentRef.Name.Equals(BriveVel.QBXmlItemServiceList.FullName.ToString()))
                                    {
                                        itemServiceList.ParentRefFullName = nodeInParentRef.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.Sublevel.ToString()))
                            {
                                itemServiceList.Sublevel = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.UnitOfMeasureSetRef.ToString()))
                            {
                                foreach (XmlNode nodeInUnitRef in childNode.ChildNodes)
                                {
                                    if (nodeInUnitRef.Name.Equals(BriveVel.QBXmlItemServiceList.FullName.ToString()))
                                    {
                                        itemServiceList.UnitOfMeasureSetRefFullName = nodeInUnitRef.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode nodeInSalesTaxCodeRef in childNode.ChildNodes)
                                {
                                    if (nodeInSalesTaxCodeRef.Name.Equals(BriveVel.QBXmlItemServiceList.FullName.ToString()))
                                    {
                                        itemServiceList.SalesTaxCodeRefFullName = nodeInSalesTaxCodeRef.InnerText;
                                    }
                                }
                            }
                            // Desc and Price here come from SalesOrPurchase. The ISM writer uses
                            // SalesDesc and SalesPrice instead, so in that file an item's sales
                            // description and price come only from SalesAndPurchase.
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.SalesOrPurchase.ToString()))
                            {
                                foreach (XmlNode nodeInSalesOrPurchase in childNode.ChildNodes)
                                {
                                    if (nodeInSalesOrPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.Desc.ToString()))
                                    {
                                        itemServiceList.Desc = nodeInSalesOrPurchase.InnerText;
                                    }
                                    if (nodeInSalesOrPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.Price.ToString()))
                                    {
                                        itemServiceList.Price = nodeInSalesOrPurchase.InnerText;
                                    }
                                    if (nodeInSalesOrPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode nodeInAccountRef in nodeInSalesOrPurchase.ChildNodes)
                                        {
                                            if (nodeInAccountRef.Name.Equals(BriveVel.QBXmlItemServiceList.FullName.ToString()))
                                            {
                                                itemServiceList.AccountRefFullName = nodeInAccountRef.InnerText;
                                            }
                                        }
                                    }
                                }
                            }
                            // The FullName values read under SalesAndPurchase come only from its
                            // nested Ref children, never from SalesAndPurchase itself.
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.SalesAndPurchase.ToString()))
                            {
                                foreach (XmlNode nodeInSalesAndPurchase in childNode.ChildNodes)
                                {
                                    if (nodeInSalesAndPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.SalesDesc.ToString()))
                                    {
                                        itemServiceList.SalesDesc = nodeInSalesAndPurchase.InnerText;
                                    }
                                    if (nodeInSalesAndPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.SalesPrice.ToString()))
                                    {
                                        itemServiceList.SalesPrice = nodeInSalesAndPurchase.InnerText;
                                    }
                                    if (nodeInSalesAndPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.IncomeAccountRef.ToString()))
                                    {
                                        foreach (XmlNode nodeInIncomeAccountRef in nodeInSalesAndPurchase.ChildNodes)
                                        {
                                            if (nodeInIncomeAccountRef.Name.Equals(BriveVel.QBXmlItemServiceList.FullName.ToString()))
                                            {
                                                itemServiceList.IncomeAccountRefFullName = nodeInIncomeAccountRef.InnerText;
                                            }
                                        }
                                    }
                                    if (nodeInSalesAndPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.PurchaseDesc.ToString()))
                                    {
                                        itemServiceList.PurchaseDesc = nodeInSalesAndPurchase.InnerText;
                                    }
                                    if (nodeInSalesAndPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.PurchaseCost.ToString()))
                                    {
                                        itemServiceList.PurchaseCost = nodeInSalesAndPurchase.InnerText;
                                    }
                                    if (nodeInSalesAndPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.PurchaseTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode nodeInPurchaseTaxCodeRef in nodeInSalesAndPurchase.ChildNodes)
                                        {
                                            if (nodeInPurchaseTaxCodeRef.Name.Equals(BriveVel.QBXmlItemServiceList.FullName.ToString()))
                                            {
                                                itemServiceList.PurchaseTaxCodeRefFullName = nodeInPurchaseTaxCodeRef.InnerText;
                                            }
                                        }
                                    }
                                    if (nodeInSalesAndPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.ExpenseAccountRef.ToString()))
                                    {
                                        foreach (XmlNode nodeInExpenceAccountRef in nodeInSalesAndPurchase.ChildNodes)
                                        {
                                            if (nodeInExpenceAccountRef.Name.Equals(BriveVel.QBXmlItemServiceList.FullName.ToString()))
                                            {
                                                itemServiceList.ExpenseAccountRefFullName = nodeInExpenceAccountRef.InnerText;
                                            }
                                        }
                                    }
                                    if (nodeInSalesAndPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.PrefVendorRef.ToString()))
                                    {
                                        foreach (XmlNode nodeInPrefVendorRef in nodeInSalesAndPurchase.ChildNodes)
                                        {
                                            if (nodeInPrefVendorRef.Name.Equals(BriveVel.QBXmlItemServiceList.FullName.ToString()))
                                            {
                                                itemServiceList.PrefVendorRefFullName = nodeInPrefVendorRef.InnerText;
                                            }
                                        }
                                    }
                                }
                            }
                            // Custom fields follow the same rules as in the first overload: both
                            // name and value children must exist, and a blank name still uses up a
                            // slot.
                            if (childNode.Name.Equals(BriveVel.QBXmlItemList.DataExtRet.ToString()))
                            {
                                if (!string.IsNullOrEmpty(childNode.SelectSingleNode("./DataExtName").InnerText))
                                {
                                    itemServiceList.DataExtName[i] = childNode.SelectSingleNode("./DataExtName").InnerText;
                                    if (!string.IsNullOrEmpty(childNode.SelectSingleNode("./DataExtValue").InnerText))
                                    {
                                        itemServiceList.DataExtValue[i] = childNode.SelectSingleNode("./DataExtValue").InnerText;
                                    }
                                }
                                i++;
                            }
                        }
                        // Items go into the same underlying list as in the other overloads.
                        // Calling two of them in a row yields both responses together, duplicates
                        // included.
                        this.Add(itemServiceList);
                    }
                    else
                        return null;
                }
                //This one is required for command garbage collector to release memory,
                //as resolution is failing, after sync 60 entries
                itemServicesRetXmlDoc.RemoveAll();
            }
            // The caller receives this instance, not a copy.
            return this;
        }
        /// <summary>
        /// This Method takes input as QuickBooks FileName and FromDate and ToDate. 
        ///   based on the Date it returns collection of QBItemServiceList.
        /// </summary>
        /// <param name="QBFileName"></param>
        /// <param name="FromDate"></param>
        /// <param name="ToDate"></param>
        /// <returns></returns>
        public Collection<QBItemServiceList> PopulateItemServiceList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            // The counter and parsing loop below match the string-ToDate overload line for line;
            // only the type of ToDate differs.
            int i = 0;
            string Xml = string.Empty;
            // Passes ToDate as a DateTime to GetListFromQuickBookByDate together with FromDate. An
            // empty string result skips parsing.
            Xml = QBCommonUtilities.GetListFromQuickBookByDate("ItemServiceQueryRq", QBFileName, FromDate, ToDate);
            TransactionImporter.TransactionImporter frmTransactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Same form lookup and precondition as the other overloads: TransactionImporter must
            // be open, and only its loader's cancellation flag is read.
            System.ComponentModel.BackgroundWorker UWorker = frmTransactionImporter.backgroundWorkerQBItemLoader;

            if (Xml != string.Empty)
            {
                QBItemServiceList itemServiceList;
                XmlDocument itemServicesRetXmlDoc = new XmlDocument();
                // A parse failure here throws before any item is added and before XmlFileData
                // changes.
                itemServicesRetXmlDoc.LoadXml(Xml);
                XmlFileData = Xml;
                // Element names are taken from BriveVel.QBXmlItemServiceList via ToString, so the
                // enum member names must match the qbXML tags exactly.
                XmlNodeList itemServicesRetNodeList = itemServicesRetXmlDoc.GetElementsByTagName(BriveVel.QBXmlItemServiceList.ItemServiceRet.ToString());
                foreach (XmlNode itemServicesRetNode in itemServicesRetNodeList)
                {
                    i = 0;
                    // Checked once per ItemServiceRet. Returning null here also skips RemoveAll,
                    // so the loaded document is not cleared on a cancelled call.
                    if (!UWorker.CancellationPending)
                    {
                        itemServiceList = new QBItemServiceList();
                        // Values are copied as raw strings, and for a repeated element the last
                        // occurrence wins.
                        foreach (XmlNode childNode in itemServicesRetNode.ChildNodes)
                        {
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.Name.ToString()))
                            {
                                itemServiceList.Name = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.ListID.ToString()))
                            {
                                itemServiceList.ListID = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.TimeCreated.ToString()))
                            {
                                itemServiceList.TimeCreated = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.TimeModified.ToString()))
                            {
                                itemServiceList.TimeModified = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.FullName.ToString()))
                            {
                                itemServiceList.FullName = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.ParentRef.ToString()))
                            {
                                foreach (XmlNode nodeInParentRef in childNode.ChildNodes)
                                {
                                    if (nodeInParentRef.Name.Equals(BriveVel.QBXmlItemServiceList.FullName.ToString()))
                                    {
                                        itemServiceList.ParentRefFullName = nodeInParentRef.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.Sublevel.ToString()))
                            {
                                itemServiceList.Sublevel = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.UnitOfMeasureSetRef.ToString()))
                            {
                                foreach (XmlNode nodeInUnitRef in childNode.ChildNodes)
                                {
                                    if (nodeInUnitRef.Name.Equals(BriveVel.QBXmlItemServiceList.FullName.ToString()))
                                    {
                                        itemServiceList.UnitOfMeasureSetRefFullName = nodeInUnitRef.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode nodeInSalesTaxCodeRef in childNode.ChildNodes)
                                {
                                    if (nodeInSalesTaxCodeRef.Name.Equals(BriveVel.QBXmlItemServiceList.FullName.ToString()))
                                    {
                                        itemServiceList.SalesTaxCodeRefFullName = nodeInSalesTaxCodeRef.InnerText;
                                    }
                                }
                            }
                            // SalesOrPurchase and SalesAndPurchase are both handled for every
                            // item, so an element carrying both would fill both property groups.
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.SalesOrPurchase.ToString()))
                            {
                                foreach (XmlNode nodeInSalesOrPurchase in childNode.ChildNodes)
                                {
                                    if (nodeInSalesOrPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.Desc.ToString()))
                                    {
                                        itemServiceList.Desc = nodeInSalesOrPurchase.InnerText;
                                    }
                                    if (nodeInSalesOrPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.Price.ToString()))
                                    {
                                        itemServiceList.Price = nodeInSalesOrPurchase.InnerText;
                                    }
                                    if (nodeInSalesOrPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode nodeInAccountRef in nodeInSalesOrPurchase.ChildNodes)
                                        {
                                            if (nodeInAccountRef.Name.Equals(BriveVel.QBXmlItemServiceList.FullName.ToString()))
                                            {
                                                itemServiceList.AccountRefFullName = nodeInAccountRef.InnerText;
                                            }
                                        }
                                    }
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBXmlItemServiceList.SalesAndPurchase.ToString()))
                            {
                                foreach (XmlNode nodeInSalesAndPurchase in childNode.ChildNodes)
                                {
                                    if (nodeInSalesAndPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.SalesDesc.ToString()))
                                    {
                                        itemServiceList.SalesDesc = nodeInSalesAndPurchase.InnerText;
                                    }
                                    if (nodeInSalesAndPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.SalesPrice.ToString()))
                                    {
                                        itemServiceList.SalesPrice = nodeInSalesAndPurchase.InnerText;
                                    }
                                    if (nodeInSalesAndPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.IncomeAccountRef.ToString()))
                                    {
                                        foreach (XmlNode nodeInIncomeAccountRef in nodeInSalesAndPurchase.ChildNodes)
                                        {
                                            if (nodeInIncomeAccountRef.Name.Equals(BriveVel.QBXmlItemServiceList.FullName.ToString()))
                                            {
                                                itemServiceList.IncomeAccountRefFullName = nodeInIncomeAccountRef.InnerText;
                                            }
                                        }
                                    }
                                    if (nodeInSalesAndPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.PurchaseDesc.ToString()))
                                    {
                                        itemServiceList.PurchaseDesc = nodeInSalesAndPurchase.InnerText;
                                    }
                                    if (nodeInSalesAndPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.PurchaseCost.ToString()))
                                    {
                                        itemServiceList.PurchaseCost = nodeInSalesAndPurchase.InnerText;
                                    }
                                    if (nodeInSalesAndPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.PurchaseTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode nodeInPurchaseTaxCodeRef in nodeInSalesAndPurchase.ChildNodes)
                                        {
                                            if (nodeInPurchaseTaxCodeRef.Name.Equals(BriveVel.QBXmlItemServiceList.FullName.ToString()))
                                            {
                                                itemServiceList.PurchaseTaxCodeRefFullName = nodeInPurchaseTaxCodeRef.InnerText;
                                            }
                                        }
                                    }
                                    if (nodeInSalesAndPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.ExpenseAccountRef.ToString()))
                                    {
                                        foreach (XmlNode nodeInExpenceAccountRef in nodeInSalesAndPurchase.ChildNodes)
                                        {
                                            if (nodeInExpenceAccountRef.Name.Equals(BriveVel.QBXmlItemServiceList.FullName.ToString()))
                                            {
                                                itemServiceList.ExpenseAccountRefFullName = nodeInExpenceAccountRef.InnerText;
                                            }
                                        }
                                    }
                                    if (nodeInSalesAndPurchase.Name.Equals(BriveVel.QBXmlItemServiceList.PrefVendorRef.ToString()))
                                    {
                                        foreach (XmlNode nodeInPrefVendorRef in nodeInSalesAndPurchase.ChildNodes)
                                        {
                                            if (nodeInPrefVendorRef.Name.Equals(BriveVel.QBXmlItemServiceList.FullName.ToString()))
                                            {
                                                itemServiceList.PrefVendorRefFullName = nodeInPrefVendorRef.InnerText;
                                            }
                                        }
                                    }
                                }
                            }
                            // A DataExtRet missing its DataExtName or DataExtValue child throws
                            // NullReferenceException here. The exception escapes to the caller
                            // after the earlier items were already added.
                            if (childNode.Name.Equals(BriveVel.QBXmlItemList.DataExtRet.ToString()))
                            {
                                if (!string.IsNullOrEmpty(childNode.SelectSingleNode("./DataExtName").InnerText))
                                {
                                    itemServiceList.DataExtName[i] = childNode.SelectSingleNode("./DataExtName").InnerText;
                                    if (!string.IsNullOrEmpty(childNode.SelectSingleNode("./DataExtValue").InnerText))
                                    {
                                        itemServiceList.DataExtValue[i] = childNode.SelectSingleNode("./DataExtValue").InnerText;
                                    }
                                }
                                // Counting every DataExtRet, blank or not, keeps DataExtValue
                                // aligned with DataExtName by position.
                                i++;
                            }
                        }
                        // Appended after all children of this ItemServiceRet have been read.
                        this.Add(itemServiceList);
                    }
                    else
                        return null;
                }
                //This one is required for command garbage collector to release memory,
                //as resolution is failing, after sync 60 entries
                itemServicesRetXmlDoc.RemoveAll();
            }
            // Same instance as the one called on, so repeated calls accumulate.
            return this;
        }

        /// <summary>
        /// This Method writes the ISM File for valid ItemService and returns its path.
        /// </summary>
        /// <param name="clientID"></param>
        /// <param name="filePath"></param>
        public string GenerateISISFileFormat(string clientID, string filePath)
        {
            // Holds the full output path once it is built; it is returned on success.
            String strISMFile = string.Empty;
            try
            {
                //Get the Path and FileName  where you want to write the ISM File
                strISMFile = filePath + "\\" + "IT" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".ism";
                //Check the file , If not exisit then create a new one
                if (!File.Exists(strISMFile))
                {
                    // The name holds the local time to the second (14 digits after IT), so two
                    // calls within the same second build the same name. Creating then closing the
                    // stream leaves an empty file for the StreamWriter below.
                    FileStream objFileStream = File.Create(strISMFile);
                    objFileStream.Close();
                }
                else                         // If exisit then overwrite the file
                {
                    // An existing file of that name is deleted and recreated empty, so a second
                    // call in the same second discards the earlier output.
                    File.Delete(strISMFile);
                    FileStream objFileStream = File.Create(strISMFile);
                    objFileStream.Close();
                }

                //Build the ISM file line
                StreamWriter objEvent = new StreamWriter(strISMFile, true);
                // The StreamWriter opens in append mode, but the file was just emptied, so writing
                // starts at the beginning. The header is HD, the client ID and IT joined by pipes,
                // and clientID is written as given, so an empty ID gives HD||IT.
                objEvent.WriteLine("HD" + "|" + clientID + "|" + "IT");
                // Items is Collection<T>'s underlying list, so this walks every item gathered by
                // earlier PopulateItemServiceList calls in insertion order. An empty collection
                // produces a file holding only the header line.
                foreach (QBItemServiceList data in Items)
                {
                    // Only a non-empty SalesPrice is checked. An empty or null price is written as
                    // an empty field without any prompt.
                    if (!string.IsNullOrEmpty(data.SalesPrice))
                    {
                        decimal val = 0;
                        // decimal.TryParse uses the current culture, so whether a price written
                        // with commas or periods parses depends on the machine's regional
                        // settings.
                        if (!decimal.TryParse(data.SalesPrice, out val))
                        {
                            string message = "This Sales Price (" + data.SalesPrice + ") is not valid for ISM Message." +
                                "If you press cancel this record will not be added to ISM Message." +
                                "If Ignore it will proceed.";
                            // The warning text tells the user that Cancel drops this record and
                            // Ignore keeps it.
                            DialogResult result = BriveVel.CommonUtilities.ShowMessage(message, MessageBoxIcon.Warning);
                            // Only a result whose name is exactly Cancel skips the item. Any other
                            // answer, Ignore included, falls through and writes the line with the
                            // unparsed price as it stands.
                            if (Convert.ToString(result) == "Cancel")
                                continue;
                        }
                    }
                    // Each item becomes one pipe-separated line in a fixed field order: record
                    // marker, U, full name, sales description, purchase description, sales price,
                    // unit of measure set name and the custom field values up to the last filled one.
                    // Fields are written as they are, so a pipe inside any value adds a field to that line.
                    objEvent.WriteLine("IT" + "|" + "U" + "|" + data.FullName + "|" + data.SalesDesc + "|"
                        + data.PurchaseDesc + "|" + data.SalesPrice + "|" + data.UnitOfMeasureSetRefFullName + "|" + string.Join("|", data.DataExtValue).TrimEnd('|'));
                }
                // Closing flushes the buffered lines to disk. Until then the file may still be the
                // empty one File.Create left.
                objEvent.Close();
                // Returns the path built from filePath, a backslash and the IT timestamp name with
                // the .ism extension.
                return strISMFile;
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception carrying only the message, so callers lose the
                // original exception type and stack trace. I/O failures such as a missing
                // directory arrive this way, as do errors from the dialog or the writer.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// This method will return the XmlFileData.
        /// </summary>
        /// <returns></returns>
        public string GetXmlFileData()
        {
            // Returns the raw qbXML text from the most recent populate call whose response was
            // non-empty and loaded. If no call has done so on this instance, it returns the empty
            // string.
            return XmlFileData;
        }

        #endregion
    }
}
