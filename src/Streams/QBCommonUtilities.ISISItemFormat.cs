using System;
using System.Data.OleDb;
using BriveVel;
using System.Xml;
using EDI.Constant;
namespace Streams
{
    public partial class QBCommonUtilities
    {
        public static string GenerateISISItemFormat(string response, string ISMPath, string clientID)
        {
            int i;
            XmlDocument outputXMLDoc = new XmlDocument();
            outputXMLDoc.LoadXml(response);
            if (!System.IO.File.Exists(ISMPath))
            {
                System.IO.FileStream fs = System.IO.File.Create(ISMPath);
                fs.Close();
            }

            #region "Get Service"
            XmlNodeList nodeList1 = outputXMLDoc.GetElementsByTagName(QBXmlItemList.ItemServiceRet.ToString());
            foreach (XmlNode node in nodeList1)
            {
                i = 0;
                QBItemList itemList = new QBItemList();
                foreach (XmlNode node1 in node.ChildNodes)
                {
                    if (node1.Name.Equals(QBXmlItemList.FullName.ToString()))
                    {
                        itemList.FullName = node1.InnerText;
                    }
                    if (node1.Name.Equals(QBXmlItemList.SalesAndPurchase.ToString()))
                    {
                        foreach (XmlNode node2 in node1.ChildNodes)
                        {
                            if (node2.Name.Equals(QBXmlItemList.SalesDesc.ToString()))
                            {
                                itemList.SalesDesc = node2.InnerText;
                            }

                            if (node2.Name.Equals(QBXmlItemList.SalesPrice.ToString()))
                            {
                                itemList.SalesPrice = node2.InnerText;
                            }

                            if (node2.Name.Equals(QBXmlItemList.PurchaseDesc.ToString()))
                            {
                                itemList.PurchaseDesc = node2.InnerText;
                            }
                        }
                    }

                    if (node1.Name.Equals(QBXmlItemList.UnitOfMeasureSetRef.ToString()))
                    {
                        foreach (XmlNode node2 in node1.ChildNodes)
                        {
                            if (node2.Name.Equals(QBXmlItemList.FullName.ToString()))
                            {
                                itemList.UnitOfMeasureSetRefFullName = node2.InnerText;
                            }
                        }
                    }

                    if (node1.Name.Equals(QBXmlItemList.DataExtRet.ToString()))
                    {
                        if (!string.IsNullOrEmpty(node1.SelectSingleNode("./DataExtName").InnerText))
                        {
                            itemList.DataExtName[i] = node1.SelectSingleNode("./DataExtName").InnerText;
                            if (!string.IsNullOrEmpty(node1.SelectSingleNode("./DataExtValue").InnerText))
                            {
                                itemList.DataExtValue[i] = node1.SelectSingleNode("./DataExtValue").InnerText;
                            }
                        }
                        i++;
                    }
                }
                System.IO.StreamReader st = new System.IO.StreamReader(ISMPath);
                string str = st.ReadToEnd();
                st.Close();
                if (!str.Contains("IT|U|" + itemList.FullName + "|"))
                {
                    System.IO.StreamWriter sw;
                    {
                        sw = new System.IO.StreamWriter(ISMPath, true);
                        sw.WriteLine("IT" + "|" + "U" + "|" + itemList.FullName + "|" + itemList.SalesDesc + "|" + itemList.PurchaseDesc + "|" + itemList.SalesPrice + "|" + itemList.UnitOfMeasureSetRefFullName + "|" + string.Join("|", itemList.DataExtValue).TrimEnd('|'));
                        sw.Close();
                    }
                }
            }
            #endregion

            #region "Get Non-Inventory"

            {
                XmlNodeList nodeList2 = outputXMLDoc.GetElementsByTagName(QBXmlItemList.ItemNonInventoryRet.ToString());
                foreach (XmlNode node in nodeList2)
                {
                    i = 0;
                    QBItemList itemList = new QBItemList();
                    foreach (XmlNode node1 in node.ChildNodes)
                    {

                        if (node1.Name.Equals(QBXmlItemList.FullName.ToString()))
                        {
                            itemList.FullName = node1.InnerText;
                        }
                        if (node1.Name.Equals(QBXmlItemList.SalesAndPurchase.ToString()))
                        {
                            foreach (XmlNode node2 in node1.ChildNodes)
                            {
                                if (node2.Name.Equals(QBXmlItemList.SalesDesc.ToString()))
                                {
                                    itemList.SalesDesc = node2.InnerText;
                                }

                                if (node2.Name.Equals(QBXmlItemList.SalesPrice.ToString()))
                                {
                                    itemList.SalesPrice = node2.InnerText;
                                }

                                if (node2.Name.Equals(QBXmlItemList.PurchaseDesc.ToString()))
                                {
                                    itemList.PurchaseDesc = node2.InnerText;
                                }
                            }
                        }

                        if (node1.Name.Equals(QBXmlItemList.UnitOfMeasureSetRef.ToString()))
                        {
                            foreach (XmlNode node2 in node1.ChildNodes)
                            {
                                if (node2.Name.Equals(QBXmlItemList.FullName.ToString()))
                                {
                                    itemList.UnitOfMeasureSetRefFullName = node2.InnerText;
                                }
                            }
                        }

                        if (node1.Name.Equals(QBXmlItemList.DataExtRet.ToString()))
                        {
                            if (!string.IsNullOrEmpty(node1.SelectSingleNode("./DataExtName").InnerText))
                            {
                                itemList.DataExtName[i] = node1.SelectSingleNode("./DataExtName").InnerText;
                                if (!string.IsNullOrEmpty(node1.SelectSingleNode("./DataExtValue").InnerText))
                                {
                                    itemList.DataExtValue[i] = node1.SelectSingleNode("./DataExtValue").InnerText;
                                }
                            }
                            i++;
                        }

                    }
                    System.IO.StreamReader st = new System.IO.StreamReader(ISMPath);
                    string str = st.ReadToEnd();
                    st.Close();
                    if (!str.Contains("IT|U|" + itemList.FullName + "|"))
                    {
                        System.IO.StreamWriter sw;
                        {
                            sw = new System.IO.StreamWriter(ISMPath, true);
                            sw.WriteLine("IT" + "|" + "U" + "|" + itemList.FullName + "|" + itemList.SalesDesc + "|" + itemList.PurchaseDesc + "|" + itemList.SalesPrice + "|" + itemList.UnitOfMeasureSetRefFullName + "|" + string.Join("|", itemList.DataExtValue).TrimEnd('|'));
                            sw.Close();
                        }
                    }

                }
            }
            #endregion

            #region "Get Other Charge"

            {
                XmlNodeList nodeList3 = outputXMLDoc.GetElementsByTagName(QBXmlItemList.ItemOtherChargeRet.ToString());
                foreach (XmlNode node in nodeList3)
                {
                    i = 0;
                    QBItemList itemList = new QBItemList();
                    foreach (XmlNode node1 in node.ChildNodes)
                    {

                        if (node1.Name.Equals(QBXmlItemList.FullName.ToString()))
                        {
                            itemList.FullName = node1.InnerText;
                        }
                        if (node1.Name.Equals(QBXmlItemList.SalesAndPurchase.ToString()))
                        {
                            foreach (XmlNode node2 in node1.ChildNodes)
                            {
                                if (node2.Name.Equals(QBXmlItemList.SalesDesc.ToString()))
                                {
                                    itemList.SalesDesc = node2.InnerText;
                                }

                                if (node2.Name.Equals(QBXmlItemList.SalesPrice.ToString()))
                                {
                                    itemList.SalesPrice = node2.InnerText;
                                }

                                if (node2.Name.Equals(QBXmlItemList.PurchaseDesc.ToString()))
                                {
                                    itemList.PurchaseDesc = node2.InnerText;
                                }
                            }
                        }

                        if (node1.Name.Equals(QBXmlItemList.UnitOfMeasureSetRef.ToString()))
                        {
                            foreach (XmlNode node2 in node1.ChildNodes)
                            {
                                if (node2.Name.Equals(QBXmlItemList.FullName.ToString()))
                                {
                                    itemList.UnitOfMeasureSetRefFullName = node2.InnerText;
                                }
                            }
                        }

                        if (node1.Name.Equals(QBXmlItemList.DataExtRet.ToString()))
                        {
                            if (!string.IsNullOrEmpty(node1.SelectSingleNode("./DataExtName").InnerText))
                            {
                                itemList.DataExtName[i] = node1.SelectSingleNode("./DataExtName").InnerText;
                                if (!string.IsNullOrEmpty(node1.SelectSingleNode("./DataExtValue").InnerText))
                                {
                                    itemList.DataExtValue[i] = node1.SelectSingleNode("./DataExtValue").InnerText;
                                }
                            }
                            i++;
                        }

                    }
                    System.IO.StreamReader st = new System.IO.StreamReader(ISMPath);
                    string str = st.ReadToEnd();
                    st.Close();
                    if (!str.Contains("IT|U|" + itemList.FullName + "|"))
                    {
                        System.IO.StreamWriter sw;
                        {
                            sw = new System.IO.StreamWriter(ISMPath, true);
                            sw.WriteLine("IT" + "|" + "U" + "|" + itemList.FullName + "|" + itemList.SalesDesc + "|" + itemList.PurchaseDesc + "|" + itemList.SalesPrice + "|" + itemList.UnitOfMeasureSetRefFullName + "|" + string.Join("|", itemList.DataExtValue).TrimEnd('|'));
                            sw.Close();
                        }
                    }

                }
            }
            #endregion

            #region "Get Inventory"

            {
                XmlNodeList nodeList4 = outputXMLDoc.GetElementsByTagName(QBXmlItemList.ItemInventoryRet.ToString());
                foreach (XmlNode node in nodeList4)
                {
                    i = 0;
                    QBItemList itemList = new QBItemList();
                    foreach (XmlNode node1 in node.ChildNodes)
                    {

                        if (node1.Name.Equals(QBXmlItemList.FullName.ToString()))
                        {
                            itemList.FullName = node1.InnerText;
                        }

                        if (node1.Name.Equals(QBXmlItemList.SalesDesc.ToString()))
                        {
                            itemList.SalesDesc = node1.InnerText;
                        }

                        if (node1.Name.Equals(QBXmlItemList.SalesPrice.ToString()))
                        {
                            itemList.SalesPrice = node1.InnerText;
                        }

                        if (node1.Name.Equals(QBXmlItemList.PurchaseDesc.ToString()))
                        {
                            itemList.PurchaseDesc = node1.InnerText;
                        }

                        if (node1.Name.Equals(QBXmlItemList.UnitOfMeasureSetRef.ToString()))
                        {
                            foreach (XmlNode node2 in node1.ChildNodes)
                            {
                                if (node2.Name.Equals(QBXmlItemList.FullName.ToString()))
                                {
                                    itemList.UnitOfMeasureSetRefFullName = node2.InnerText;
                                }
                            }
                        }

                        if (node1.Name.Equals(QBXmlItemList.DataExtRet.ToString()))
                        {
                            if (!string.IsNullOrEmpty(node1.SelectSingleNode("./DataExtName").InnerText))
                            {
                                itemList.DataExtName[i] = node1.SelectSingleNode("./DataExtName").InnerText;
                                if (!string.IsNullOrEmpty(node1.SelectSingleNode("./DataExtValue").InnerText))
                                {
                                    itemList.DataExtValue[i] = node1.SelectSingleNode("./DataExtValue").InnerText;
                                }
                            }
                            i++;
                        }

                    }
                    System.IO.StreamReader st = new System.IO.StreamReader(ISMPath);
                    string str = st.ReadToEnd();
                    st.Close();
                    if (!str.Contains("IT|U|" + itemList.FullName + "|"))
                    {
                        System.IO.StreamWriter sw;
                        {
                            sw = new System.IO.StreamWriter(ISMPath, true);
                            sw.WriteLine("IT" + "|" + "U" + "|" + itemList.FullName + "|" + itemList.SalesDesc + "|" + itemList.PurchaseDesc + "|" + itemList.SalesPrice + "|" + itemList.UnitOfMeasureSetRefFullName + "|" + string.Join("|", itemList.DataExtValue).TrimEnd('|'));
                            sw.Close();
                        }
                    }

                }
            }
            #endregion

            #region "Get InventoryAssembly"

            {
                XmlNodeList nodeList4 = outputXMLDoc.GetElementsByTagName(QBXmlItemList.ItemInventoryAssemblyRet.ToString());
                foreach (XmlNode node in nodeList4)
                {
                    i = 0;
                    QBItemList itemList = new QBItemList();
                    foreach (XmlNode node1 in node.ChildNodes)
                    {

                        if (node1.Name.Equals(QBXmlItemList.FullName.ToString()))
                        {
                            itemList.FullName = node1.InnerText;
                        }

                        if (node1.Name.Equals(QBXmlItemList.SalesDesc.ToString()))
                        {
                            itemList.SalesDesc = node1.InnerText;
                        }

                        if (node1.Name.Equals(QBXmlItemList.SalesPrice.ToString()))
                        {
                            itemList.SalesPrice = node1.InnerText;
                        }

                        if (node1.Name.Equals(QBXmlItemList.PurchaseDesc.ToString()))
                        {
                            itemList.PurchaseDesc = node1.InnerText;
                        }

                        if (node1.Name.Equals(QBXmlItemList.UnitOfMeasureSetRef.ToString()))
                        {
                            foreach (XmlNode node2 in node1.ChildNodes)
                            {
                                if (node2.Name.Equals(QBXmlItemList.FullName.ToString()))
                                {
                                    itemList.UnitOfMeasureSetRefFullName = node2.InnerText;
                                }
                            }
                        }

                        if (node1.Name.Equals(QBXmlItemList.DataExtRet.ToString()))
                        {
                            if (!string.IsNullOrEmpty(node1.SelectSingleNode("./DataExtName").InnerText))
                            {
                                itemList.DataExtName[i] = node1.SelectSingleNode("./DataExtName").InnerText;
                                if (!string.IsNullOrEmpty(node1.SelectSingleNode("./DataExtValue").InnerText))
                                {
                                    itemList.DataExtValue[i] = node1.SelectSingleNode("./DataExtValue").InnerText;
                                }
                            }
                            i++;
                        }

                    }
                    System.IO.StreamReader st = new System.IO.StreamReader(ISMPath);
                    string str = st.ReadToEnd();
                    st.Close();
                    if (!str.Contains("IT|U|" + itemList.FullName + "|"))
                    {
                        System.IO.StreamWriter sw;
                        {
                            sw = new System.IO.StreamWriter(ISMPath, true);
                            sw.WriteLine("IT" + "|" + "U" + "|" + itemList.FullName + "|" + itemList.SalesDesc + "|" + itemList.PurchaseDesc + "|" + itemList.SalesPrice + "|" + itemList.UnitOfMeasureSetRefFullName + "|" + string.Join("|", itemList.DataExtValue).TrimEnd('|'));
                            sw.Close();
                        }
                    }

                }
            }
            #endregion
            #region "Get Fixed Assest"

            {
                XmlNodeList nodeList5 = outputXMLDoc.GetElementsByTagName(QBXmlItemList.ItemFixedAssetRet.ToString());
                foreach (XmlNode node in nodeList5)
                {
                    i = 0;
                    QBItemList itemList = new QBItemList();
                    foreach (XmlNode node1 in node.ChildNodes)
                    {

                        if (node1.Name.Equals(QBXmlItemList.Name.ToString()))
                        {
                            itemList.FullName = node1.InnerText;
                        }

                        if (node1.Name.Equals(QBXmlItemList.PurchaseDesc.ToString()))
                        {
                            itemList.PurchaseDesc = node1.InnerText;
                        }

                        if (node1.Name.Equals(QBXmlItemList.UnitOfMeasureSetRef.ToString()))
                        {
                            foreach (XmlNode node2 in node1.ChildNodes)
                            {
                                if (node2.Name.Equals(QBXmlItemList.FullName.ToString()))
                                {
                                    itemList.UnitOfMeasureSetRefFullName = node2.InnerText;
                                }
                            }
                        }

                        if (node1.Name.Equals(QBXmlItemList.FixedAssetSalesInfo.ToString()))
                        {
                            foreach (XmlNode node2 in node1.ChildNodes)
                            {
                                if (node2.Name.Equals(QBXmlItemList.SalesDesc.ToString()))
                                {
                                    itemList.SalesDesc = node2.InnerText;
                                }

                                if (node2.Name.Equals(QBXmlItemList.SalesPrice.ToString()))
                                {
                                    itemList.SalesPrice = node2.InnerText;
                                }
                            }
                        }

                        if (node1.Name.Equals(QBXmlItemList.DataExtRet.ToString()))
                        {
                            if (!string.IsNullOrEmpty(node1.SelectSingleNode("./DataExtName").InnerText))
                            {
                                itemList.DataExtName[i] = node1.SelectSingleNode("./DataExtName").InnerText;
                                if (!string.IsNullOrEmpty(node1.SelectSingleNode("./DataExtValue").InnerText))
                                {
                                    itemList.DataExtValue[i] = node1.SelectSingleNode("./DataExtValue").InnerText;
                                }
                            }
                            i++;
                        }

                    }
                    System.IO.StreamReader st = new System.IO.StreamReader(ISMPath);
                    string str = st.ReadToEnd();
                    st.Close();
                    if (!str.Contains("IT|U|" + itemList.FullName + "|"))
                    {
                        System.IO.StreamWriter sw;
                        {
                            sw = new System.IO.StreamWriter(ISMPath, true);
                            sw.WriteLine("IT" + "|" + "U" + "|" + itemList.FullName + "|" + itemList.SalesDesc + "|" + itemList.PurchaseDesc + "|" + itemList.SalesPrice + "|" + itemList.UnitOfMeasureSetRefFullName + "|" + string.Join("|", itemList.DataExtValue).TrimEnd('|'));
                            sw.Close();
                        }
                    }

                }
            }
            #endregion
            #region "Get Subtotal"

            {
                XmlNodeList nodeList6 = outputXMLDoc.GetElementsByTagName(QBXmlItemList.ItemSubtotalRet.ToString());
                foreach (XmlNode node in nodeList6)
                {
                    i = 0;
                    QBItemList itemList = new QBItemList();
                    foreach (XmlNode node1 in node.ChildNodes)
                    {

                        if (node1.Name.Equals(QBXmlItemList.Name.ToString()))
                        {
                            itemList.FullName = node1.InnerText;
                        }

                        if (node1.Name.Equals(QBXmlItemList.UnitOfMeasureSetRef.ToString()))
                        {
                            foreach (XmlNode node2 in node1.ChildNodes)
                            {
                                if (node2.Name.Equals(QBXmlItemList.FullName.ToString()))
                                {
                                    itemList.UnitOfMeasureSetRefFullName = node2.InnerText;
                                }
                            }
                        }

                        if (node1.Name.Equals(QBXmlItemList.DataExtRet.ToString()))
                        {
                            if (!string.IsNullOrEmpty(node1.SelectSingleNode("./DataExtName").InnerText))
                            {
                                itemList.DataExtName[i] = node1.SelectSingleNode("./DataExtName").InnerText;
                                if (!string.IsNullOrEmpty(node1.SelectSingleNode("./DataExtValue").InnerText))
                                {
                                    itemList.DataExtValue[i] = node1.SelectSingleNode("./DataExtValue").InnerText;
                                }
                            }
                            i++;
                        }

                    }
                    System.IO.StreamReader st = new System.IO.StreamReader(ISMPath);
                    string str = st.ReadToEnd();
                    st.Close();
                    if (!str.Contains("IT|U|" + itemList.FullName + "|"))
                    {
                        System.IO.StreamWriter sw;
                        {
                            sw = new System.IO.StreamWriter(ISMPath, true);
                            sw.WriteLine("IT" + "|" + "U" + "|" + itemList.FullName + "|" + itemList.SalesDesc + "|" + itemList.PurchaseDesc + "|" + itemList.SalesPrice + "|" + itemList.UnitOfMeasureSetRefFullName + "|" + string.Join("|", itemList.DataExtValue).TrimEnd('|'));
                            sw.Close();
                        }
                    }

                }
            }
            #endregion

            #region "Get Discount"

            {
                XmlNodeList nodeList8 = outputXMLDoc.GetElementsByTagName(QBXmlItemList.ItemDiscountRet.ToString());
                foreach (XmlNode node in nodeList8)
                {
                    i = 0;
                    QBItemList itemList = new QBItemList();
                    foreach (XmlNode node1 in node.ChildNodes)
                    {

                        if (node1.Name.Equals(QBXmlItemList.FullName.ToString()))
                        {
                            itemList.FullName = node1.InnerText;
                        }

                        if (node1.Name.Equals(QBXmlItemList.DataExtRet.ToString()))
                        {
                            if (!string.IsNullOrEmpty(node1.SelectSingleNode("./DataExtName").InnerText))
                            {
                                itemList.DataExtName[i] = node1.SelectSingleNode("./DataExtName").InnerText;
                                if (!string.IsNullOrEmpty(node1.SelectSingleNode("./DataExtValue").InnerText))
                                {
                                    itemList.DataExtValue[i] = node1.SelectSingleNode("./DataExtValue").InnerText;
                                }
                            }
                            i++;
                        }

                    }
                    System.IO.StreamReader st = new System.IO.StreamReader(ISMPath);
                    string str = st.ReadToEnd();
                    st.Close();
                    if (!str.Contains("IT|U|" + itemList.FullName + "|"))
                    {
                        System.IO.StreamWriter sw;
                        {
                            sw = new System.IO.StreamWriter(ISMPath, true);
                            sw.WriteLine("IT" + "|" + "U" + "|" + itemList.FullName + "|" + itemList.SalesDesc + "|" + itemList.PurchaseDesc + "|" + itemList.SalesPrice + "|" + itemList.UnitOfMeasureSetRefFullName + "|" + string.Join("|", itemList.DataExtValue).TrimEnd('|'));
                            sw.Close();
                        }
                    }

                }
            }
            #endregion

            #region "Get Payment"

            {
                XmlNodeList nodeList9 = outputXMLDoc.GetElementsByTagName(QBXmlItemList.ItemPaymentRet.ToString());
                foreach (XmlNode node in nodeList9)
                {
                    i = 0;
                    QBItemList itemList = new QBItemList();
                    foreach (XmlNode node1 in node.ChildNodes)
                    {

                        if (node1.Name.Equals(QBXmlItemList.Name.ToString()))
                        {
                            itemList.FullName = node1.InnerText;
                        }

                        if (node1.Name.Equals(QBXmlItemList.DataExtRet.ToString()))
                        {
                            if (!string.IsNullOrEmpty(node1.SelectSingleNode("./DataExtName").InnerText))
                            {
                                itemList.DataExtName[i] = node1.SelectSingleNode("./DataExtName").InnerText;
                                if (!string.IsNullOrEmpty(node1.SelectSingleNode("./DataExtValue").InnerText))
                                {
                                    itemList.DataExtValue[i] = node1.SelectSingleNode("./DataExtValue").InnerText;
                                }
                            }
                            i++;
                        }

                    }
                    System.IO.StreamReader st = new System.IO.StreamReader(ISMPath);
                    string str = st.ReadToEnd();
                    st.Close();
                    if (!str.Contains("IT|U|" + itemList.FullName + "|"))
                    {
                        System.IO.StreamWriter sw;
                        {
                            sw = new System.IO.StreamWriter(ISMPath, true);
                            sw.WriteLine("IT" + "|" + "U" + "|" + itemList.FullName + "|" + itemList.SalesDesc + "|" + itemList.PurchaseDesc + "|" + itemList.SalesPrice + "|" + itemList.UnitOfMeasureSetRefFullName + "|" + string.Join("|", itemList.DataExtValue).TrimEnd('|'));
                            sw.Close();
                        }
                    }

                }
            }
            #endregion

            #region "Get ItemSalesTaxRet"

            {
                XmlNodeList nodeList11 = outputXMLDoc.GetElementsByTagName(QBXmlItemList.ItemSalesTaxRet.ToString());
                foreach (XmlNode node in nodeList11)
                {
                    i = 0;
                    QBItemList itemList = new QBItemList();
                    foreach (XmlNode node1 in node.ChildNodes)
                    {

                        if (node1.Name.Equals(QBXmlItemList.Name.ToString()))
                        {
                            itemList.FullName = node1.InnerText;
                        }

                        if (node1.Name.Equals(QBXmlItemList.DataExtRet.ToString()))
                        {
                            if (!string.IsNullOrEmpty(node1.SelectSingleNode("./DataExtName").InnerText))
                            {
                                itemList.DataExtName[i] = node1.SelectSingleNode("./DataExtName").InnerText;
                                if (!string.IsNullOrEmpty(node1.SelectSingleNode("./DataExtValue").InnerText))
                                {
                                    itemList.DataExtValue[i] = node1.SelectSingleNode("./DataExtValue").InnerText;
                                }
                            }
                            i++;
                        }

                    }
                    System.IO.StreamReader st = new System.IO.StreamReader(ISMPath);
                    string str = st.ReadToEnd();
                    st.Close();
                    if (!str.Contains("IT|U|" + itemList.FullName + "|"))
                    {
                        System.IO.StreamWriter sw;
                        {
                            sw = new System.IO.StreamWriter(ISMPath, true);
                            sw.WriteLine("IT" + "|" + "U" + "|" + itemList.FullName + "|" + itemList.SalesDesc + "|" + itemList.PurchaseDesc + "|" + itemList.SalesPrice + "|" + itemList.UnitOfMeasureSetRefFullName + "|" + string.Join("|", itemList.DataExtValue).TrimEnd('|'));
                            sw.Close();
                        }
                    }

                }
            }
            #endregion
            #region "Get ItemSalesTaxGroupRet"

            {
                XmlNodeList nodeList12 = outputXMLDoc.GetElementsByTagName(QBXmlItemList.ItemSalesTaxGroupRet.ToString());
                foreach (XmlNode node in nodeList12)
                {
                    i = 0;
                    QBItemList itemList = new QBItemList();
                    foreach (XmlNode node1 in node.ChildNodes)
                    {

                        if (node1.Name.Equals(QBXmlItemList.Name.ToString()))
                        {
                            itemList.FullName = node1.InnerText;
                        }

                        if (node1.Name.Equals(QBXmlItemList.DataExtRet.ToString()))
                        {
                            if (!string.IsNullOrEmpty(node1.SelectSingleNode("./DataExtName").InnerText))
                            {
                                itemList.DataExtName[i] = node1.SelectSingleNode("./DataExtName").InnerText;
                                if (!string.IsNullOrEmpty(node1.SelectSingleNode("./DataExtValue").InnerText))
                                {
                                    itemList.DataExtValue[i] = node1.SelectSingleNode("./DataExtValue").InnerText;
                                }
                            }
                            i++;
                        }

                    }
                    System.IO.StreamReader st = new System.IO.StreamReader(ISMPath);
                    string str = st.ReadToEnd();
                    st.Close();
                    if (!str.Contains("IT|U|" + itemList.FullName + "|"))
                    {
                        System.IO.StreamWriter sw;
                        {
                            sw = new System.IO.StreamWriter(ISMPath, true);
                            sw.WriteLine("IT" + "|" + "U" + "|" + itemList.FullName + "|" + itemList.SalesDesc + "|" + itemList.PurchaseDesc + "|" + itemList.SalesPrice + "|" + itemList.UnitOfMeasureSetRefFullName + "|" + string.Join("|", itemList.DataExtValue).TrimEnd('|'));
                            sw.Close();
                        }
                    }

                }
            }
            #endregion
            #region "Get ItemSalesTaxGroupRet"

            {
                XmlNodeList nodeList13 = outputXMLDoc.GetElementsByTagName(QBXmlItemList.ItemSalesTaxGroupRet.ToString());
                foreach (XmlNode node in nodeList13)
                {
                    i = 0;
                    QBItemList itemList = new QBItemList();
                    foreach (XmlNode node1 in node.ChildNodes)
                    {

                        if (node1.Name.Equals(QBXmlItemList.Name.ToString()))
                        {
                            itemList.FullName = node1.InnerText;
                        }

                        if (node1.Name.Equals(QBXmlItemList.DataExtRet.ToString()))
                        {
                            if (!string.IsNullOrEmpty(node1.SelectSingleNode("./DataExtName").InnerText))
                            {
                                itemList.DataExtName[i] = node1.SelectSingleNode("./DataExtName").InnerText;
                                if (!string.IsNullOrEmpty(node1.SelectSingleNode("./DataExtValue").InnerText))
                                {
                                    itemList.DataExtValue[i] = node1.SelectSingleNode("./DataExtValue").InnerText;
                                }
                            }
                            i++;
                        }
                        if (node1.Name.Equals(QBXmlItemList.UnitOfMeasureSetRef.ToString()))
                        {
                            foreach (XmlNode node2 in node1.ChildNodes)
                            {
                                if (node2.Name.Equals(QBXmlItemList.FullName.ToString()))
                                {
                                    itemList.UnitOfMeasureSetRefFullName = node2.InnerText;
                                }
                            }
                        }

                    }
                    System.IO.StreamReader st = new System.IO.StreamReader(ISMPath);
                    string str = st.ReadToEnd();
                    st.Close();
                    if (!str.Contains("IT|U|" + itemList.FullName + "|"))
                    {
                        System.IO.StreamWriter sw;
                        {
                            sw = new System.IO.StreamWriter(ISMPath, true);
                            sw.WriteLine("IT" + "|" + "U" + "|" + itemList.FullName + "|" + itemList.SalesDesc + "|" + itemList.PurchaseDesc + "|" + itemList.SalesPrice + "|" + itemList.UnitOfMeasureSetRefFullName + "|" + string.Join("|", itemList.DataExtValue).TrimEnd('|'));
                            sw.Close();
                        }
                    }

                }
                return ISMPath;
            }
        }
        #endregion
    }
}
