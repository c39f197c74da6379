using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using BriveVel;

namespace Streams
{
    /// <summary>
    /// Holds the inventory items read from the company file for the Item export, and gives the
    /// names of every item for the item lookups. Each PopulateItemList overload appends to this
    /// same collection and returns it.
    /// </summary>
    public class QBItemListCollection : Collection<QBItemList>
    {
        /// <summary>
        /// Raw response of the last query that returned data, or empty if none has.
        /// </summary>
        private string XmlFileData = string.Empty;

        #region Methods

        /// <summary>
        /// Gets the distinct full names of the items of every type from Quick Book, in the order
        /// first seen. It does not fill this collection.
        /// </summary>
        public List<string> GetAllItemsList(string QBFileName)
        {
            string resp = QBCommonUtilities.GetListFromQuickBook("ItemQueryRq", QBFileName);
            List<string> itemNames = new List<string>();
            if (resp == string.Empty)
                return itemNames;
            XmlDocument outputXMLDoc = new XmlDocument();
            outputXMLDoc.LoadXml(resp);
            XmlFileData = resp;
            // Every item type answers with its own Item...Ret element; the FullName (or the Name of
            // types that have no FullName) is a direct child of it.
            XmlNode responseNode = outputXMLDoc.GetElementsByTagName("ItemQueryRs").Item(0);
            if (responseNode == null)
                return itemNames;
            foreach (XmlNode itemNode in responseNode.ChildNodes)
            {
                XmlNode nameNode = itemNode.SelectSingleNode("./" + QBXmlItemList.FullName.ToString());
                if (nameNode == null)
                    nameNode = itemNode.SelectSingleNode("./" + QBXmlItemList.Name.ToString());
                if (nameNode != null && !itemNames.Contains(nameNode.InnerText))
                    itemNames.Add(nameNode.InnerText);
            }
            return itemNames;
        }

        /// <summary>
        /// Loads every inventory item with no date filter.
        /// </summary>
        public Collection<QBItemList> PopulateItemList(string QBFileName)
        {
            return AddItems(QBCommonUtilities.GetListFromQuickBook("ItemInventoryQueryRq", QBFileName));
        }

        /// <summary>
        /// Loads the inventory items modified between FromDate and ToDate.
        /// </summary>
        public Collection<QBItemList> PopulateItemList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            return AddItems(QBCommonUtilities.GetListFromQuickBookByDate("ItemInventoryQueryRq", QBFileName, FromDate, ToDate));
        }

        /// <summary>
        /// Loads the inventory items modified between FromDate and ToDate given as text.
        /// </summary>
        public Collection<QBItemList> PopulateItemList(string QBFileName, DateTime FromDate, string ToDate)
        {
            return AddItems(QBCommonUtilities.GetListFromQuickBookByDate("ItemInventoryQueryRq", QBFileName, FromDate, ToDate));
        }

        /// <summary>
        /// Adds one QBItemList per ItemInventoryRet of the response. An empty response adds nothing;
        /// a cancel of the item loader returns null, leaving the items already added.
        /// </summary>
        private Collection<QBItemList> AddItems(string resp)
        {
            if (resp == string.Empty)
                return this;
            // Needs the TransactionImporter form open for its loader worker.
            TransactionImporter.TransactionImporter frm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker backWorker = frm.backgroundWorkerQBItemLoader;

            XmlDocument outputXMLDoc = new XmlDocument();
            outputXMLDoc.LoadXml(resp);
            XmlFileData = resp;
            foreach (XmlNode node in outputXMLDoc.GetElementsByTagName(QBXmlItemList.ItemInventoryRet.ToString()))
            {
                if (backWorker.CancellationPending)
                    return null;
                // Custom-field index restarts for each item.
                int n = 0;
                QBItemList itemList = new QBItemList();
                foreach (XmlNode outerNode in node.ChildNodes)
                {
                    string name = outerNode.Name;
                    // The references keep only their FullName.
                    XmlNode fullNameNode = outerNode.SelectSingleNode("./" + QBXmlItemList.FullName.ToString());
                    string refFullName = fullNameNode == null ? null : fullNameNode.InnerText;
                    if (name.Equals(QBXmlItemList.ListID.ToString()))
                        itemList.ListId = outerNode.InnerText;
                    else if (name.Equals(QBXmlItemList.Name.ToString()))
                        itemList.Name = outerNode.InnerText;
                    else if (name.Equals(QBXmlItemList.TimeCreated.ToString()))
                        itemList.TimeCreated = outerNode.InnerText;
                    else if (name.Equals(QBXmlItemList.TimeModified.ToString()))
                        itemList.TimeModified = outerNode.InnerText;
                    else if (name.Equals(QBXmlItemList.FullName.ToString()))
                        itemList.FullName = outerNode.InnerText;
                    else if (name.Equals(QBXmlItemList.IsActive.ToString()))
                        itemList.IsActive = outerNode.InnerText;
                    else if (name.Equals(QBXmlItemList.ParentRef.ToString()))
                        itemList.ParentRefFullName = refFullName;
                    else if (name.Equals(QBXmlItemList.Sublevel.ToString()))
                        itemList.SublevelFullName = outerNode.InnerText;
                    else if (name.Equals(QBXmlItemList.ManufacturerPartNumber.ToString()))
                        itemList.ManufacturerPartNumber = outerNode.InnerText;
                    else if (name.Equals(QBXmlItemList.UnitOfMeasureSetRef.ToString()))
                        itemList.UnitOfMeasureSetRefFullName = refFullName;
                    else if (name.Equals(QBXmlItemList.SalesTaxCodeRef.ToString()))
                        itemList.SalesTaxCodeRefFullName = refFullName;
                    else if (name.Equals(QBXmlItemList.SalesDesc.ToString()))
                        itemList.SalesDesc = outerNode.InnerText;
                    else if (name.Equals(QBXmlItemList.SalesPrice.ToString()))
                        itemList.SalesPrice = outerNode.InnerText;
                    else if (name.Equals(QBXmlItemList.IncomeAccountRef.ToString()))
                        itemList.IncomeAccountRefFullName = refFullName;
                    else if (name.Equals(QBXmlItemList.PurchaseDesc.ToString()))
                        itemList.PurchaseDesc = outerNode.InnerText;
                    else if (name.Equals(QBXmlItemList.PurchaseCost.ToString()))
                        itemList.PurchaseCost = outerNode.InnerText;
                    else if (name.Equals(QBXmlItemList.COGSAccountRef.ToString()))
                        itemList.COGSAccountRefFullName = refFullName;
                    else if (name.Equals(QBXmlItemList.PrefVendorRef.ToString()))
                        itemList.PrefVendorRefFullName = refFullName;
                    else if (name.Equals(QBXmlItemList.AssetAccountRef.ToString()))
                        itemList.AssetAccountRefFullName = refFullName;
                    else if (name.Equals(QBXmlItemList.ReorderPoint.ToString()))
                        itemList.ReorderPoint = outerNode.InnerText;
                    else if (name.Equals(QBXmlItemList.QuantityOnHand.ToString()))
                        itemList.QuantityOnHand = outerNode.InnerText;
                    else if (name.Equals(QBXmlItemList.AverageCost.ToString()))
                        itemList.AverageCost = outerNode.InnerText;
                    else if (name.Equals(QBXmlItemList.QuantityOnOrder.ToString()))
                        itemList.QuantityOnOrder = outerNode.InnerText;
                    else if (name.Equals(QBXmlItemList.QuantityOnSalesOrder.ToString()))
                        itemList.QuantityOnSalesOrder = outerNode.InnerText;
                    else if (name.Equals(QBXmlItemList.DataExtRet.ToString()))
                    {
                        // Custom fields are stored by position within the item.
                        XmlNode extName = outerNode.SelectSingleNode("./DataExtName");
                        XmlNode extValue = outerNode.SelectSingleNode("./DataExtValue");
                        if (extName != null && !string.IsNullOrEmpty(extName.InnerText))
                        {
                            itemList.DataExtName[n] = extName.InnerText;
                            if (extValue != null)
                                itemList.DataExtValue[n] = extValue.InnerText;
                        }
                        n++;
                    }
                }
                this.Add(itemList);
            }
            return this;
        }

        /// <summary>
        /// Raw response text from the last query that returned data, or empty if none has.
        /// </summary>
        public string GetXmlFileData()
        {
            return this.XmlFileData;
        }
        #endregion
    }
}
