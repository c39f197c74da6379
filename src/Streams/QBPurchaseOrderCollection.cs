/*
 * Fetches purchase orders from a QuickBooks company file as qbXML, parses each PurchaseOrderRet
 * element into a QBPurchaseOrderList, and adds it to this collection. It can then write the
 * collected orders out as pipe-delimited ISIS text files. Every public Populate overload sends a
 * "PurchaseOrderQueryRq" through QBCommonUtilities with its own filters and passes the response
 * string to one shared parser. The parser also keeps the raw response so GetXmlFileData can return
 * it later. The two Generate methods walk the collection in insertion order and write a PT file of
 * orders and lines, plus an RC file and an IT file in the same folder. They fill the RC and IT
 * files through further QBCommonUtilities calls, so a populate call must come before an export.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using System.ServiceProcess;
using System.IO;
namespace Streams
{
    /// <summary>
    /// The collection is the shared state between parsing and export. The parser appends to it and
    /// never clears it, so repeated populate calls on one instance add to the orders already held,
    /// and an export writes every order collected so far.
    /// </summary>
    public class QBPurchaseOrderCollection : Collection<QBPurchaseOrderList>
    {
        /// <summary>
        /// Holds the raw qbXML from the most recent non-empty parse. It starts as an empty string,
        /// and a response that fails to load does not replace the previous value.
        /// </summary>
        private string XmlFileData = string.Empty;

        #region =========  Populate PurchaseOrder Lists  ==========

        ///<summary>
        /// Gets the xml request list for purchase order
        ///</summary>
        ///<param name="purchaseOrderXmlList">purchaseOrderXmlList</param>
        private Collection<QBPurchaseOrderList> GetPurchaseOrderList(string purchaseOrderXmlList)
        {
            // A fresh document is built for each call, so nothing from an earlier response can
            // leak into this parse.
            XmlDocument purchaseOrderXmlDocument = new XmlDocument();
            // Precondition: a form named TransactionImporter must be open. Application.OpenForms
            // returns null for an unknown name, and the next line would then fail when it reads
            // the worker from that null reference.
            TransactionImporter.TransactionImporter objIipform = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Only the worker's CancellationPending flag is used here. It lets a cancel request
            // from the UI stop the parse between orders.
            System.ComponentModel.BackgroundWorker backGrndworker = objIipform.backgroundWorkerQBItemLoader;
            // One variable is reused for every line and group entry. Each entry assigns it a new
            // object before filling it, so entries never share storage.
            QBItemDetails obj_QBItemDetails = null;

            //If the user want to close  QuickBooks ,While fetching the data then this procedure is executed
            if (purchaseOrderXmlList != string.Empty)
            {
                // LoadXml throws on malformed text. That happens before XmlFileData is assigned
                // and before any order is added, so a bad response leaves the collection and the
                // stored XML as they were.
                purchaseOrderXmlDocument.LoadXml(purchaseOrderXmlList);
                // The raw response is stored only after it has loaded as XML.
                XmlFileData = purchaseOrderXmlList;
                // GetElementsByTagName returns matching elements at any depth, in document order.
                // Orders are therefore added in the order the response lists them.
                XmlNodeList purchaseOrderXmlNodesList = purchaseOrderXmlDocument.GetElementsByTagName(BriveVel.QBXmlPurchaseOrderList.PurchaseOrderRet.ToString());
                foreach (XmlNode purchaseOrderXmlNodes in purchaseOrderXmlNodesList)
                {
                    // Cancellation is checked once per order, before that order is parsed. On
                    // cancel the method returns null at once, but orders added earlier in this
                    // call stay in the collection.
                    if (!backGrndworker.CancellationPending)
                    {
                        // Count indexes plain line entries and CountSO indexes group entries
                        // within the current order. Both restart at zero for each order.
                        int Count = 0;
                        int CountSO = 0;
                        QBPurchaseOrderList qbPurchaseOrder = new QBPurchaseOrderList();
                        // Each per-line array gets one slot per direct child of the order element.
                        // Line and group entries are children, so there can never be more of them
                        // than slots. For example, an order with 12 children can hold at most 12
                        // lines. In this method only TxnLineID and GroupTxnLineID are written; the
                        // other arrays are only allocated.
                        qbPurchaseOrder.GroupTxnLineID = new string[purchaseOrderXmlNodes.ChildNodes.Count];
                        qbPurchaseOrder.LineClass = new string[purchaseOrderXmlNodes.ChildNodes.Count];
                        qbPurchaseOrder.LineIsManuallyClosed = new string[purchaseOrderXmlNodes.ChildNodes.Count];
                        qbPurchaseOrder.LineOther1 = new string[purchaseOrderXmlNodes.ChildNodes.Count];
                        qbPurchaseOrder.LineOther2 = new string[purchaseOrderXmlNodes.ChildNodes.Count];
                        qbPurchaseOrder.ManufacturerPartNumber = new string[purchaseOrderXmlNodes.ChildNodes.Count];
                        qbPurchaseOrder.ReceivedQuantity = new string[purchaseOrderXmlNodes.ChildNodes.Count];
                        qbPurchaseOrder.ServiceDate = new string[purchaseOrderXmlNodes.ChildNodes.Count];
                        qbPurchaseOrder.TxnLineID = new string[purchaseOrderXmlNodes.ChildNodes.Count];
                        // Every child is tested against each known name with an exact,
                        // case-sensitive match, and unknown children are ignored. If the same
                        // element appears twice, the later value overwrites the earlier one.
                        foreach (XmlNode purchaseOrderChildNodes in purchaseOrderXmlNodes.ChildNodes)
                        {
                            // to get PO Details
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.RefNumber.ToString()))
                            {
                                // InnerText is stored exactly as given, with no trimming or
                                // conversion; this holds for every plain header field below.
                                qbPurchaseOrder.RefNumber = purchaseOrderChildNodes.InnerText;
                            }
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.TxnID.ToString()))
                            {
                                qbPurchaseOrder.TxnID = purchaseOrderChildNodes.InnerText;
                            }
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.TxnNumber.ToString()))
                            {
                                qbPurchaseOrder.TxnNumber = purchaseOrderChildNodes.InnerText;
                            }
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.TxnDate.ToString()))
                            {
                                qbPurchaseOrder.TxnDate = purchaseOrderChildNodes.InnerText;
                            }
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.DueDate.ToString()))
                            {
                                qbPurchaseOrder.DueDate = purchaseOrderChildNodes.InnerText;
                            }
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.TotalAmount.ToString()))
                            {
                                // TotalAmount is kept as text at the order level. Numeric parsing
                                // happens only for line and group amounts.
                                qbPurchaseOrder.TotalAmount = purchaseOrderChildNodes.InnerText;
                            }
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.ExchangeRate.ToString()))
                            {
                                qbPurchaseOrder.ExchangeRate = purchaseOrderChildNodes.InnerText;
                            }
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.TotalAmountInHomeCurrency.ToString()))
                            {
                                qbPurchaseOrder.TotalAmountInHomeCurrency = purchaseOrderChildNodes.InnerText;
                            }
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.IsManuallyClosed.ToString()))
                            {
                                qbPurchaseOrder.IsManuallyClosed = purchaseOrderChildNodes.InnerText;
                            }
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.IsFullyReceived.ToString()))
                            {
                                qbPurchaseOrder.IsFullyReceived = purchaseOrderChildNodes.InnerText;
                            }
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.Memo.ToString()))
                            {
                                qbPurchaseOrder.Memo = purchaseOrderChildNodes.InnerText;
                            }
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.VendorMsg.ToString()))
                            {
                                // The whole InnerText of the VendorMsg element is stored. If that
                                // element has child elements, their texts are joined into this one
                                // value.
                                qbPurchaseOrder.VendorMsgFullName = purchaseOrderChildNodes.InnerText;
                            }
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.IsToBePrinted.ToString()))
                            {
                                qbPurchaseOrder.IsToBePrinted = purchaseOrderChildNodes.InnerText;
                            }
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.IsToBeEmailed.ToString()))
                            {
                                qbPurchaseOrder.IsToBeEmailed = purchaseOrderChildNodes.InnerText;
                            }
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.Other1.ToString()))
                            {
                                qbPurchaseOrder.Other1 = purchaseOrderChildNodes.InnerText;
                            }
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.Other2.ToString()))
                            {
                                qbPurchaseOrder.Other2 = purchaseOrderChildNodes.InnerText;
                            }

                            /////////////////Vendor Address//////////////
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.VendorAddress.ToString()))
                            {
                                // Only the listed address parts are read from the vendor address,
                                // and unknown parts are skipped. Note is captured here but not for
                                // the ship address.
                                foreach (XmlNode vendorAddrChildNode in purchaseOrderChildNodes.ChildNodes)
                                {
                                    if (vendorAddrChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.Addr1.ToString()))
                                    {
                                        qbPurchaseOrder.VendorAddress1 = vendorAddrChildNode.InnerText;
                                    }
                                    if (vendorAddrChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.Addr2.ToString()))
                                    {
                                        qbPurchaseOrder.VendorAddress2 = vendorAddrChildNode.InnerText;
                                    }
                                    if (vendorAddrChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.Addr3.ToString()))
                                    {
                                        qbPurchaseOrder.VendorAddress3 = vendorAddrChildNode.InnerText;
                                    }
                                    if (vendorAddrChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.City.ToString()))
                                    {
                                        qbPurchaseOrder.VendorCity = vendorAddrChildNode.InnerText;
                                    }
                                    if (vendorAddrChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.State.ToString()))
                                    {
                                        qbPurchaseOrder.VendorState = vendorAddrChildNode.InnerText;
                                    }
                                    if (vendorAddrChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.Country.ToString()))
                                    {
                                        qbPurchaseOrder.VendorCountry = vendorAddrChildNode.InnerText;
                                    }
                                    if (vendorAddrChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.PostalCode.ToString()))
                                    {
                                        qbPurchaseOrder.VendorPostalCode = vendorAddrChildNode.InnerText;
                                    }
                                    if (vendorAddrChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.Note.ToString()))
                                    {
                                        qbPurchaseOrder.VendorNote = vendorAddrChildNode.InnerText;
                                    }
                                }
                            }

                            /////////////////Ship Address//////////////
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.ShipAddress.ToString()))
                            {
                                // The ship address reads the same parts as the vendor address
                                // except Note, which is not read for shipping.
                                foreach (XmlNode shipAddrChildNode in purchaseOrderChildNodes.ChildNodes)
                                {
                                    if (shipAddrChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.Addr1.ToString()))
                                    {
                                        qbPurchaseOrder.ShipAddress1 = shipAddrChildNode.InnerText;
                                    }
                                    if (shipAddrChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.Addr2.ToString()))
                                    {
                                        qbPurchaseOrder.ShipAddress2 = shipAddrChildNode.InnerText;
                                    }
                                    if (shipAddrChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.Addr3.ToString()))
                                    {
                                        qbPurchaseOrder.ShipAddress3 = shipAddrChildNode.InnerText;
                                    }
                                    if (shipAddrChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.City.ToString()))
                                    {
                                        qbPurchaseOrder.ShipCity = shipAddrChildNode.InnerText;
                                    }
                                    if (shipAddrChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.State.ToString()))
                                    {
                                        qbPurchaseOrder.ShipState = shipAddrChildNode.InnerText;
                                    }
                                    if (shipAddrChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.Country.ToString()))
                                    {
                                        qbPurchaseOrder.ShipCountry = shipAddrChildNode.InnerText;
                                    }
                                    if (shipAddrChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.PostalCode.ToString()))
                                    {
                                        qbPurchaseOrder.ShipPostalCode = shipAddrChildNode.InnerText;
                                    }
                                }
                            }

                            /////////////////Vendor Ref//////////////
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.VendorRef.ToString()))
                            {
                                // VendorRef is the only reference here whose ListID is kept. The
                                // export methods use that ListID to decide whether to fetch the
                                // vendor and add it to the RC file.
                                foreach (XmlNode refChildNode in purchaseOrderChildNodes.ChildNodes)
                                {
                                    if (refChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.ListID.ToString()))
                                    {
                                        qbPurchaseOrder.VendorListID = refChildNode.InnerText;
                                    }
                                    if (refChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.FullName.ToString()))
                                    {
                                        qbPurchaseOrder.VendorRefFullName = refChildNode.InnerText;
                                    }
                                }
                            }

                            /////////////////Terms Ref//////////////
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.TermsRef.ToString()))
                            {
                                // For this and the following reference elements only FullName is
                                // taken, and any ListID inside them is ignored.
                                foreach (XmlNode termRefChildNode in purchaseOrderChildNodes.ChildNodes)
                                {
                                    if (termRefChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.FullName.ToString()))
                                    {
                                        qbPurchaseOrder.TermsRefFullName = termRefChildNode.InnerText;
                                    }
                                }
                            }

                            /////////////////Class Ref//////////////
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.ClassRef.ToString()))
                            {
                                foreach (XmlNode classRefChildNode in purchaseOrderChildNodes.ChildNodes)
                                {
                                    if (classRefChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.FullName.ToString()))
                                    {
                                        qbPurchaseOrder.ClassRefFullName = classRefChildNode.InnerText;
                                    }
                                }
                            }

                            /////////////////Inventory Site Ref//////////////
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.InventorySiteRef.ToString()))
                            {
                                foreach (XmlNode inventorySiteRefChildNode in purchaseOrderChildNodes.ChildNodes)
                                {
                                    if (inventorySiteRefChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.FullName.ToString()))
                                    {
                                        qbPurchaseOrder.InventorySiteRefFullName = inventorySiteRefChildNode.InnerText;
                                    }
                                }
                            }

                            /////////////////Ship To Entity Ref//////////////
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.ShipToEntityRef.ToString()))
                            {
                                foreach (XmlNode shipToEntRefChildNode in purchaseOrderChildNodes.ChildNodes)
                                {
                                    if (shipToEntRefChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.FullName.ToString()))
                                    {
                                        qbPurchaseOrder.ShipToEntityRefFullName = shipToEntRefChildNode.InnerText;
                                    }
                                }
                            }

                            /////////////////Template Ref//////////////
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode tempRefChildNode in purchaseOrderChildNodes.ChildNodes)
                                {
                                    if (tempRefChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.FullName.ToString()))
                                    {
                                        qbPurchaseOrder.TemplateRefFullName = tempRefChildNode.InnerText;
                                    }
                                }
                            }

                            /////////////////Currency Ref//////////////
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode currRefChildNode in purchaseOrderChildNodes.ChildNodes)
                                {
                                    if (currRefChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.FullName.ToString()))
                                    {
                                        qbPurchaseOrder.CurrencyRefFullName = currRefChildNode.InnerText;
                                    }
                                }
                            }

                            // ExpectedDate is normalised when it can be parsed. Convert.ToDateTime
                            // uses the current culture, and a parsed value is rewritten as
                            // yyyy-MM-dd with the time dropped.
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.ExpectedDate.ToString()))
                            {
                                try
                                {
                                    DateTime expectedDate = Convert.ToDateTime(purchaseOrderChildNodes.InnerText);
                                    qbPurchaseOrder.ExpectedDate = expectedDate.ToString("yyyy-MM-dd");
                                }
                                catch
                                {
                                    // Text that does not parse as a date is kept unchanged instead
                                    // of failing the order. The later ISIS export that converts
                                    // this field again will throw on such text.
                                    qbPurchaseOrder.ExpectedDate = purchaseOrderChildNodes.InnerText;
                                }
                            }

                            /////////////////Shipping Method Ref//////////////
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode shipMethdRefChildNode in purchaseOrderChildNodes.ChildNodes)
                                {
                                    if (shipMethdRefChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.FullName.ToString()))
                                    {
                                        qbPurchaseOrder.ShipMethodRefFullName = shipMethdRefChildNode.InnerText;
                                    }
                                }
                            }

                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.FOB.ToString()))
                            {
                                qbPurchaseOrder.FOB = purchaseOrderChildNodes.InnerText;
                            }

                            // Only the TxnID inside LinkedTxn is read. Because each LinkedTxn
                            // overwrites the same field, an order with several links keeps only
                            // the last one's ID.
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode linkedTnxChildNode in purchaseOrderChildNodes.ChildNodes)
                                {
                                    if (linkedTnxChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.TxnID.ToString()))
                                    {
                                        qbPurchaseOrder.LinkedTxn = linkedTnxChildNode.InnerText;
                                    }
                                }
                            }

                            /////////////////Purchase Order Item Details //////////////
                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.PurchaseOrderLineRet.ToString()))
                            {
                                // Each line entry gets its own detail object. Its values go into
                                // the slot numbered by how many line entries came before it in
                                // this order, so the first line writes slot 0 and the second
                                // writes slot 1.
                                obj_QBItemDetails = new QBItemDetails();
                                foreach (XmlNode itemChildNodes in purchaseOrderChildNodes.ChildNodes)
                                {
                                    //to get POItem Detail
                                    if (itemChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.TxnLineID.ToString()))
                                    {
                                        // A line ID longer than 36 characters is cut to its first
                                        // 36 characters and trimmed. For example, a 40-character
                                        // ID keeps characters 0 to 35. Shorter IDs are stored
                                        // untouched and untrimmed.
                                        if (itemChildNodes.InnerText.Length > 36)
                                        {
                                            qbPurchaseOrder.TxnLineID[Count] = itemChildNodes.InnerText.Remove(36, itemChildNodes.InnerText.Length - 36).Trim();
                                        }
                                        else

                                            qbPurchaseOrder.TxnLineID[Count] = itemChildNodes.InnerText;
                                    }
                                    if (itemChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode itemRefChildNode in itemChildNodes.ChildNodes)
                                        {
                                            if (itemRefChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.FullName.ToString()))
                                            {
                                                // ItemFullName is the value the export reads back to
                                                // build PT2 lines and to look up items for the IT
                                                // file.
                                                obj_QBItemDetails.ItemFullName[Count] = itemRefChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (itemChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.Desc.ToString()))
                                    {
                                        obj_QBItemDetails.Desc[Count] = itemChildNodes.InnerText;
                                    }
                                    if (itemChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // Quantity is parsed with the invariant culture, so
                                            // "12.50" becomes 12.50 whatever the machine's locale.
                                            // Text that fails to parse is swallowed, and the slot
                                            // keeps whatever value it already had.
                                            obj_QBItemDetails.Quantity[Count] = Convert.ToDecimal(itemChildNodes.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (itemChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.UnitOfMeasure.ToString()))
                                    {
                                        // The unit of measure is stored as raw text.
                                        obj_QBItemDetails.UOM[Count] = itemChildNodes.InnerText;
                                    }
                                    if (itemChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode ovrdUomSetRefChildNode in itemChildNodes.ChildNodes)
                                        {
                                            if (ovrdUomSetRefChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.FullName.ToString()))
                                            {
                                                // Only the FullName of the override unit set is
                                                // kept.
                                                obj_QBItemDetails.OverrideUOMFullName[Count] = ovrdUomSetRefChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (itemChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode CRefChildNode in itemChildNodes.ChildNodes)
                                        {
                                            if (CRefChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.FullName.ToString()))
                                            {
                                                // The customer reference keeps only its FullName, in
                                                // the same slot as the rest of this line.
                                                obj_QBItemDetails.CustomerRefFullName[Count] = CRefChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (itemChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            // Rate follows the same invariant parse as Quantity,
                                            // and a parse failure silently leaves the slot
                                            // unchanged.
                                            obj_QBItemDetails.Rate[Count] = Convert.ToDecimal(itemChildNodes.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (itemChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.Amount.ToString()))
                                    {

                                        try
                                        {
                                            // Amount is the line total as given in the response.
                                            // It is parsed, not computed from Rate and Quantity.
                                            obj_QBItemDetails.Amount[Count] = Convert.ToDecimal(itemChildNodes.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (itemChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.ManufacturerPartNumber.ToString()))
                                    {
                                        obj_QBItemDetails.ManufacturerPartNumber[Count] = itemChildNodes.InnerText;
                                    }
                                    if (itemChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            // ServiceDate uses the same rule as ExpectedDate: a
                                            // parsed value becomes yyyy-MM-dd, and unparseable
                                            // text is kept unchanged.
                                            DateTime expDate = Convert.ToDateTime(itemChildNodes.InnerText);
                                            obj_QBItemDetails.ServiceDate[Count] = expDate.ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            obj_QBItemDetails.ServiceDate[Count] = itemChildNodes.InnerText;
                                        }
                                    }
                                    if (itemChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.ReceivedQuantity.ToString()))
                                    {
                                        // ReceivedQuantity is kept as text, unlike Quantity, so no
                                        // parse failure can occur here.
                                        obj_QBItemDetails.ReceivedQuantity[Count] = itemChildNodes.InnerText;
                                    }
                                    if (itemChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.Other1.ToString()))
                                    {
                                        // The line's Other1 and Other2 go into the detail object,
                                        // separate from the order-level Other1 and Other2 read
                                        // earlier.
                                        obj_QBItemDetails.LineOther1[Count] = itemChildNodes.InnerText;
                                    }
                                    if (itemChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.Other2.ToString()))
                                    {
                                        obj_QBItemDetails.LineOther2[Count] = itemChildNodes.InnerText;
                                    }
                                    if (itemChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.IsManuallyClosed.ToString()))
                                    {
                                        // The line's closed flag is stored as text, separate from
                                        // the order-level IsManuallyClosed.
                                        obj_QBItemDetails.LineIsManuallyClosed[Count] = itemChildNodes.InnerText;
                                    }
                                    if (itemChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode classRefChildNodes in itemChildNodes.ChildNodes)
                                        {
                                            if (classRefChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.FullName.ToString()))
                                            {
                                                // Line class keeps only the FullName, in the slot of
                                                // this line.
                                                obj_QBItemDetails.LineClass[Count] = classRefChildNodes.InnerText;
                                            }
                                        }
                                    }
                                }
                                // Count advances once per line entry, even if the entry lacked
                                // some elements. The next line therefore always writes a fresh
                                // slot.
                                Count++;
                                // The detail object joins the order only after all of its children
                                // are read.
                                qbPurchaseOrder.QBItemsDetails.Add(obj_QBItemDetails);
                            }

                            if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.PurchaseOrderLineGroupRet.ToString()))
                            {
                                // A group entry gets its own detail object. Its values go into the
                                // GroupLine arrays at slot CountSO, separate from the plain-line
                                // slots.
                                obj_QBItemDetails = new QBItemDetails();
                                foreach (XmlNode ItemGroupChildNodes in purchaseOrderChildNodes.ChildNodes)
                                {
                                    //to get POItemGroup Detail

                                    if (ItemGroupChildNodes.Name.Equals(BriveVel.QBXmlSalesOrderList.TxnLineID.ToString()))
                                    {
                                        // The group line ID follows the same 36-character cut and
                                        // trim rule as plain line IDs, and is stored in the
                                        // order's GroupTxnLineID array.
                                        if (ItemGroupChildNodes.InnerText.Length > 36)
                                        {
                                            qbPurchaseOrder.GroupTxnLineID[CountSO] = ItemGroupChildNodes.InnerText.Remove(36, ItemGroupChildNodes.InnerText.Length - 36).Trim();
                                        }
                                        else

                                            qbPurchaseOrder.GroupTxnLineID[CountSO] = ItemGroupChildNodes.InnerText;
                                    }
                                    // The group's item name is taken from the FullName inside
                                    // ItemGroupRef.
                                    if (ItemGroupChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode itemRefChildNode in ItemGroupChildNodes.ChildNodes)
                                        {
                                            if (itemRefChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.FullName.ToString()))
                                            {
                                                obj_QBItemDetails.GroupLineItemFullName[CountSO] = itemRefChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemGroupChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.Desc.ToString()))
                                    {
                                        // The group description is stored as raw text.
                                        obj_QBItemDetails.GroupLineDesc[CountSO] = ItemGroupChildNodes.InnerText;
                                    }
                                    if (ItemGroupChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // The group quantity uses the same invariant decimal
                                            // parse as plain lines, and a parse failure is
                                            // swallowed.
                                            obj_QBItemDetails.GroupLineQuantity[CountSO] = Convert.ToDecimal(ItemGroupChildNodes.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (ItemGroupChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.UnitOfMeasure.ToString()))
                                    {
                                        // The group unit of measure is stored as raw text.
                                        obj_QBItemDetails.GroupLineUOM[CountSO] = ItemGroupChildNodes.InnerText;

                                    }
                                    if (ItemGroupChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode ovrUMOfsChildNode in ItemGroupChildNodes.ChildNodes)
                                        {
                                            if (ovrUMOfsChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.FullName.ToString()))
                                            {
                                                // Only the FullName of the group's override unit set
                                                // is kept.
                                                obj_QBItemDetails.GroupLineOverrideUOM[CountSO] = ovrUMOfsChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemGroupChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode CRefChildNode in ItemGroupChildNodes.ChildNodes)
                                        {
                                            if (CRefChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.FullName.ToString()))
                                            {
                                                // The group customer reference keeps only its
                                                // FullName.
                                                obj_QBItemDetails.GroupLineCustomerRef[CountSO] = CRefChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemGroupChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.TotalAmount.ToString()))
                                    {
                                        try
                                        {
                                            // The group amount comes from the group's TotalAmount
                                            // element, not from an Amount element, and is parsed
                                            // with the invariant culture.
                                            obj_QBItemDetails.GroupLineAmount[CountSO] = Convert.ToDecimal(ItemGroupChildNodes.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (purchaseOrderChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.PurchaseOrderLineRet.ToString()))
                                    {
                                        int GLineIndex = 0;
                                        foreach (XmlNode SOLineDetailChildNodes in purchaseOrderChildNodes.ChildNodes)
                                        {
                                            if (SOLineDetailChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode itemRefChildNode in SOLineDetailChildNodes.ChildNodes)
                                                {
                                                    if (itemRefChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.FullName.ToString()))
                                                    {
                                                        obj_QBItemDetails.ItemFullName[GLineIndex] = SOLineDetailChildNodes.InnerText;
                                                    }
                                                }
                                            }
                                            if (SOLineDetailChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.Desc.ToString()))
                                            {
                                                obj_QBItemDetails.Desc[GLineIndex] = SOLineDetailChildNodes.InnerText;
                                            }
                                            if (SOLineDetailChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    obj_QBItemDetails.Quantity[GLineIndex] = Convert.ToDecimal(SOLineDetailChildNodes.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            if (SOLineDetailChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.UnitOfMeasure.ToString()))
                                            {
                                                obj_QBItemDetails.UOM[GLineIndex] = SOLineDetailChildNodes.InnerText;
                                            }
                                            if (SOLineDetailChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode ovrdUomSetRefChildNode in SOLineDetailChildNodes.ChildNodes)
                                                {
                                                    if (ovrdUomSetRefChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.FullName.ToString()))
                                                    {
                                                        obj_QBItemDetails.OverrideUOMFullName[GLineIndex] = ovrdUomSetRefChildNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (SOLineDetailChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode itemRefChildNode in SOLineDetailChildNodes.ChildNodes)
                                                {
                                                    if (itemRefChildNode.Name.Equals(BriveVel.QBXmlPurchaseOrderList.FullName.ToString()))
                                                    {
                                                        obj_QBItemDetails.CustomerRefFullName[GLineIndex] = itemRefChildNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (SOLineDetailChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    obj_QBItemDetails.Rate[GLineIndex] = Convert.ToDecimal(SOLineDetailChildNodes.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            if (SOLineDetailChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.Amount.ToString()))
                                            {

                                                try
                                                {
                                                    obj_QBItemDetails.Amount[GLineIndex] = Convert.ToDecimal(SOLineDetailChildNodes.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }

                                            if (SOLineDetailChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.Other1.ToString()))
                                            {
                                                obj_QBItemDetails.LineOther1[GLineIndex] = SOLineDetailChildNodes.InnerText;
                                            }
                                            if (SOLineDetailChildNodes.Name.Equals(BriveVel.QBXmlPurchaseOrderList.Other2.ToString()))
                                            {
                                                obj_QBItemDetails.LineOther2[GLineIndex] = SOLineDetailChildNodes.InnerText;
                                            }
                                        }
                                        GLineIndex++;
                                        qbPurchaseOrder.QBItemsDetails.Add(obj_QBItemDetails);
                                    }
                                }
                                // CountSO advances once per group entry, and the group's detail
                                // object is then added to the order's list.
                                CountSO++;
                                qbPurchaseOrder.QBItemsDetails.Add(obj_QBItemDetails);
                            }

                        }
                        // The order is added once all of its children are read, whether or not
                        // fields such as RefNumber or VendorRef were present.
                        Add(qbPurchaseOrder);
                    }
                    else
                    {
                        return null;
                    }
                }
                // Clearing the document frees its node tree. The raw text is still kept in
                // XmlFileData.
                purchaseOrderXmlDocument.RemoveAll();
            }
            // The return value is this same collection, not a copy. It holds the orders from this
            // call plus any from earlier calls, and an empty response adds nothing.
            return this;
        }

        /// <summary>
        /// This is the unfiltered query. Every overload below differs only in which
        /// QBCommonUtilities call builds the request and what filter values it passes; all of them
        /// share the same parser.
        /// </summary>
        public Collection<QBPurchaseOrderList> PopulatePurchaseOrderList(string QBFileName)
        {
            string purchaseOrderList = QBCommonUtilities.GetListFromQuickBook("PurchaseOrderQueryRq", QBFileName);
            return GetPurchaseOrderList(purchaseOrderList);
        }

        /// <summary>
        /// Filters by a date range and an entity filter.
        /// </summary>
        public Collection<QBPurchaseOrderList> PopulatePurchaseOrderList(string QBFileName, DateTime FromDate, DateTime ToDate, string entityFilter)
        {
            string purchaseOrderList = QBCommonUtilities.GetListFromQuickBook("PurchaseOrderQueryRq", QBFileName, FromDate, ToDate, entityFilter);
            return GetPurchaseOrderList(purchaseOrderList);
        }
        /// <summary>
        /// Filters by a date range only.
        /// </summary>
        public Collection<QBPurchaseOrderList> PopulatePurchaseOrderList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            string purchaseOrderList = QBCommonUtilities.GetListFromQuickBook("PurchaseOrderQueryRq", QBFileName, FromDate, ToDate);
            return GetPurchaseOrderList(purchaseOrderList);
        }

        /// <summary>
        /// Uses the ModifiedGetListFromQuickBook query with a DateTime start, a string end and an
        /// entity filter.
        /// </summary>
        public Collection<QBPurchaseOrderList> ModifiedPopulatePurchaseOrderList(string QBFileName, DateTime FromDate, string ToDate, string entityFilter)
        {
            string purchaseOrderList = QBCommonUtilities.ModifiedGetListFromQuickBook("PurchaseOrderQueryRq", QBFileName, FromDate, ToDate, entityFilter);
            return GetPurchaseOrderList(purchaseOrderList);
        }

        /// <summary>
        /// Uses ModifiedGetListFromQuickBook with DateTime bounds and an entity filter.
        /// </summary>
        public Collection<QBPurchaseOrderList> ModifiedPopulatePurchaseOrderList(string QBFileName, DateTime FromDate, DateTime ToDate, string entityFilter)
        {
            string purchaseOrderList = QBCommonUtilities.ModifiedGetListFromQuickBook("PurchaseOrderQueryRq", QBFileName, FromDate, ToDate, entityFilter);
            return GetPurchaseOrderList(purchaseOrderList);
        }
        /// <summary>
        /// Uses ModifiedGetListFromQuickBook with a DateTime start and a string end, without an
        /// entity filter.
        /// </summary>
        public Collection<QBPurchaseOrderList> ModifiedPopulatePurchaseOrderList(string QBFileName, DateTime FromDate, string ToDate)
        {
            string purchaseOrderList = QBCommonUtilities.ModifiedGetListFromQuickBook("PurchaseOrderQueryRq", QBFileName, FromDate, ToDate);
            return GetPurchaseOrderList(purchaseOrderList);
        }
        /// <summary>
        /// Uses ModifiedGetListFromQuickBook with DateTime bounds only.
        /// </summary>
        public Collection<QBPurchaseOrderList> ModifiedPopulatePurchaseOrderList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            string purchaseOrderList = QBCommonUtilities.ModifiedGetListFromQuickBook("PurchaseOrderQueryRq", QBFileName, FromDate, ToDate);
            return GetPurchaseOrderList(purchaseOrderList);
        }

        /// <summary>
        /// Filters by the entity filter alone, with no date or reference-number range.
        /// </summary>
        public Collection<QBPurchaseOrderList> PopulatePurchaseOrderListEntityFilter(string QBFileName, string entityFilter)
        {
            string purchaseOrderList = QBCommonUtilities.GetListFromQuickBookEntityFilter("PurchaseOrderQueryRq", QBFileName, entityFilter);
            return GetPurchaseOrderList(purchaseOrderList);
        }

        /// <summary>
        /// Filters by a reference-number range plus an entity filter.
        /// </summary>
        public Collection<QBPurchaseOrderList> PopulatePurchaseOrderList(string QBFileName, string FromRefnum, string ToRefNum, string entityFilter)
        {
            string purchaseOrderList = QBCommonUtilities.GetListFromQuickBook("PurchaseOrderQueryRq", QBFileName, FromRefnum, ToRefNum, entityFilter);
            return GetPurchaseOrderList(purchaseOrderList);
        }

        /// <summary>
        /// Filters by a reference-number range only.
        /// </summary>
        public Collection<QBPurchaseOrderList> PopulatePurchaseOrderList(string QBFileName, string FromRefnum, string ToRefNum)
        {
            string purchaseOrderList = QBCommonUtilities.GetListFromQuickBook("PurchaseOrderQueryRq", QBFileName, FromRefnum, ToRefNum);
            return GetPurchaseOrderList(purchaseOrderList);
        }

        /// <summary>
        /// Combines a date range, a reference-number range and an entity filter in one request.
        /// </summary>
        public Collection<QBPurchaseOrderList> PopulatePurchaseOrderList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefNum, string ToRefNum, string entityFilter)
        {
            string purchaseOrderList = QBCommonUtilities.GetListFromQuickBook("PurchaseOrderQueryRq", QBFileName, FromDate, ToDate, FromRefNum, ToRefNum, entityFilter);
            return GetPurchaseOrderList(purchaseOrderList);
        }

        /// <summary>
        /// Combines a date range and a reference-number range, without an entity filter.
        /// </summary>
        public Collection<QBPurchaseOrderList> PopulatePurchaseOrderList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefNum, string ToRefNum)
        {
            string purchaseOrderList = QBCommonUtilities.GetListFromQuickBook("PurchaseOrderQueryRq", QBFileName, FromDate, ToDate, FromRefNum, ToRefNum);
            return GetPurchaseOrderList(purchaseOrderList);
        }

        /// <summary>
        /// Uses ModifiedGetListFromQuickBook with both ranges and an entity filter.
        /// </summary>
        public Collection<QBPurchaseOrderList> ModifiedPopulatePurchaseOrderList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefNum, string ToRefNum, string entityFilter)
        {
            string purchaseOrderList = QBCommonUtilities.ModifiedGetListFromQuickBook("PurchaseOrderQueryRq", QBFileName, FromDate, ToDate, FromRefNum, ToRefNum, entityFilter);
            return GetPurchaseOrderList(purchaseOrderList);
        }

        /// <summary>
        /// Uses ModifiedGetListFromQuickBook with both ranges and no entity filter.
        /// </summary>
        public Collection<QBPurchaseOrderList> ModifiedPopulatePurchaseOrderList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefNum, string ToRefNum)
        {
            string purchaseOrderList = QBCommonUtilities.ModifiedGetListFromQuickBook("PurchaseOrderQueryRq", QBFileName, FromDate, ToDate, FromRefNum, ToRefNum);
            return GetPurchaseOrderList(purchaseOrderList);
        }

        /// <summary>
        /// Writes every collected order to a new PT file and returns its path. The ExpectedDate
        /// text is written exactly as parsed. Vendors and items found along the way are added to
        /// the matching RC and IT files through QBCommonUtilities.
        /// </summary>
        public string GenerateISISFileFormatEDI(string clientID, string filePath, string QBFileName)
        {
            string poFilePath;
            try
            {
                // The name is "PT" plus the current time to the second plus ".ism", joined to
                // filePath with a backslash. Two exports to the same folder within one second
                // therefore produce the same name.
                poFilePath = filePath + "\\PT" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".ism";
                // An existing file with that name is deleted and recreated. The PT file therefore
                // always starts empty, and the append-mode writer below begins at its start.
                if (!File.Exists(poFilePath))
                {
                    FileStream filestream = File.Create(poFilePath);
                    filestream.Close();
                }
                else
                {
                    File.Delete(poFilePath);
                    FileStream filestream = File.Create(poFilePath);
                    filestream.Close();
                }

                // The PT file opens with the line "HD|clientID|PT" before any order lines.
                StreamWriter poISISStreamWriter = new StreamWriter(poFilePath, true);
                poISISStreamWriter.WriteLine("HD" + "|".ToString() + clientID + "|".ToString() + "PT");

                // The RC and IT file names come from the PT name by swapping the marker. A name
                // like PT<timestamp>.ism becomes RC<timestamp>.ism and IT<timestamp>.ism, so all
                // three files share one timestamp; the folder part is kept as given.
                string rcFilePath = Path.Combine(Path.GetDirectoryName(poFilePath), Path.GetFileName(poFilePath).Replace("PT", "RC"));
                string itFilePath = Path.Combine(Path.GetDirectoryName(poFilePath), Path.GetFileName(poFilePath).Replace("PT", "IT"));

                // These flags ensure the RC and IT header lines are written once per export, at
                // the first order with a vendor ID and the first detail object respectively.
                bool vendorTrigg = true;
                bool itemTrigg = true;
                // Item names already sent to the IT file during this export. It starts empty on
                // each call and compares names case-sensitively.
                HashSet<string> itemsWritten = new HashSet<string>();

                foreach (QBPurchaseOrderList poOrder in this)
                {
                    // Each order writes "PT1|A|RefNumber|TxnID|VendorListID|ExpectedDate". Null
                    // fields come out as empty text between the pipes.
                    poISISStreamWriter.WriteLine("PT1" + "|".ToString() + "A" + "|".ToString() + poOrder.RefNumber + "|".ToString() + poOrder.TxnID + "|".ToString() + poOrder.VendorListID + "|".ToString() + poOrder.ExpectedDate);

                    // Orders without a vendor ID write no RC content and do not create the RC
                    // file.
                    if (poOrder.VendorListID != null)
                    {
                        if (vendorTrigg)
                        {
                            // The RC file is opened in append mode, so this header is added after
                            // anything already in a file of that name.
                            StreamWriter rcISISSteamWriter = new StreamWriter(rcFilePath, true);
                            rcISISSteamWriter.WriteLine("HD|" + clientID + "|RC");
                            rcISISSteamWriter.Close();
                            vendorTrigg = false;
                        }

                        // The whole RC file is read back to see which vendor IDs it already holds.
                        StreamReader rcISISStreamReader = new StreamReader(rcFilePath, true);
                        string tempRead = rcISISStreamReader.ReadToEnd();
                        rcISISStreamReader.Close();

                        // The vendor ID is searched for as a substring of the entire file text,
                        // header included. A vendor whose ID already appears anywhere in the file
                        // is not fetched again.
                        if (tempRead != string.Empty && !tempRead.Contains(poOrder.VendorListID))
                        {
                            // The vendor record is fetched from the company file and handed to
                            // GenerateISISVendorFormat together with the RC path.
                            string GetVendorListRes = QBCommonUtilities.GetVendorList(QBFileName, poOrder.VendorListID);
                            QBCommonUtilities.GenerateISISVendorFormat(GetVendorListRes, rcFilePath, clientID);
                        }
                    }

                    // The index l counts the order's detail objects in list order and reads the
                    // slot with that number, the same slot numbering the parser used for plain
                    // line entries. It restarts at zero for each order.
                    int l = 0;

                    foreach (QBItemDetails itemDetails in poOrder.QBItemsDetails)
                    {
                        // The IT header is written at the first detail object of the export. If no
                        // order has any detail objects, the IT file is never created.
                        if (itemTrigg)
                        {
                            StreamWriter itISISSteamWriter = new StreamWriter(itFilePath, true);
                            itISISSteamWriter.WriteLine("HD|" + clientID + "|IT");
                            itISISSteamWriter.Close();
                            itemTrigg = false;
                        }

                        // Lines with no item name are skipped, and so are the two literal names
                        // "NCG" and "NCF". Skipped lines produce no PT2 line and no item lookup.
                        if (itemDetails.ItemFullName[l] != null && itemDetails.ItemFullName[l] != "NCG" && itemDetails.ItemFullName[l] != "NCF")
                        {
                            // The IT file is read back for each line; a PT2 line is written once
                            // it holds at least its header.
                            StreamReader itISISStreamReader = new StreamReader(itFilePath, true);
                            string tempRead = itISISStreamReader.ReadToEnd();
                            itISISStreamReader.Close();

                            if (tempRead != string.Empty)
                            {
                                // The line reads "PT2||RefNumber|ItemName|Quantity", with the
                                // second field always empty. For example, order 1001 with item
                                // Widget and quantity 5 gives "PT2||1001|Widget|5".
                                string poProdLine = "PT2" + "|".ToString() + string.Empty
                                                  + "|".ToString() + poOrder.RefNumber
                                                  + "|".ToString() +
                                                  (string.IsNullOrEmpty(itemDetails.ItemFullName[l])
                                                       ? string.Empty
                                                       : itemDetails.ItemFullName[l])

                                                  +
                                                  "|".ToString() +
                                                  (string.IsNullOrEmpty(itemDetails.Quantity[l].ToString())
                                                       ? string.Empty
                                                       : itemDetails.Quantity[l].ToString()) ;
                                poISISStreamWriter.WriteLine(poProdLine);

                                // An item is fetched and added to the IT file only when it was
                                // not already written in this export, by exact name.
                                if (itemsWritten.Add(itemDetails.ItemFullName[l]))
                                {
                                    // The item record is fetched by its full name and handed to
                                    // GenerateISISItemFormat together with the IT path.
                                    string GetItemListRes = QBCommonUtilities.GetItemList(QBFileName, itemDetails.ItemFullName[l]);
                                    QBCommonUtilities.GenerateISISItemFormat(GetItemListRes, itFilePath, clientID);
                                }
                            }
                        }
                        // l advances for every detail object, including skipped ones, so it stays
                        // aligned with the list position.
                        l++;
                    }
                }
                // The PT writer is closed only here. The RC and IT writers and readers were each
                // closed right after their single use.
                poISISStreamWriter.Close();
            }

            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception carrying only the original message.
                // No path is returned in that case.
                throw new Exception(ex.Message);
            }

            // The returned path is the PT file; the RC and IT paths can be derived from it by
            // swapping the prefix.
            return poFilePath;

        }

        /// <summary>
        /// Does the same work as GenerateISISFileFormatEDI, except that ExpectedDate in each PT1
        /// line is reformatted as yyyyMMddHHmmss.
        /// </summary>
        public string GenerateISISFileFormat(string clientID, string filePath, string QBFileName)
        {
            string poFilePath;
            try
            {
                // The same second-resolution name is used, so an EDI export and this export run in
                // the same second target the same PT file.
                poFilePath = filePath + "\\PT" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".ism";
                if (!File.Exists(poFilePath))
                {
                    FileStream filestream = File.Create(poFilePath);
                    filestream.Close();
                }
                else
                {
                    // An existing PT file with this name is replaced, so this export never appends
                    // to an earlier one.
                    File.Delete(poFilePath);
                    FileStream filestream = File.Create(poFilePath);
                    filestream.Close();
                }

                StreamWriter poISISStreamWriter = new StreamWriter(poFilePath, true);
                poISISStreamWriter.WriteLine("HD" + "|".ToString() + clientID + "|".ToString() + "PT");

                // The RC and IT names are derived from the PT file name the same way as in the EDI
                // method, and the folder is kept.
                string rcFilePath = Path.Combine(Path.GetDirectoryName(poFilePath), Path.GetFileName(poFilePath).Replace("PT", "RC"));
                string itFilePath = Path.Combine(Path.GetDirectoryName(poFilePath), Path.GetFileName(poFilePath).Replace("PT", "IT"));

                bool vendorTrigg = true;
                bool itemTrigg = true;
                // The item dedup set is local to this call, so a second export fetches every item
                // again.
                HashSet<string> itemsWritten = new HashSet<string>();

                foreach (QBPurchaseOrderList poOrder in this)
                {
                    // ExpectedDate is parsed again here with the current culture. A stored
                    // yyyy-MM-dd value becomes midnight, so the time digits are 000000, and a null
                    // value becomes DateTime.MinValue, written as 00010101000000. Unparseable text
                    // throws, which ends the export through the catch below.
                    poISISStreamWriter.WriteLine("PT1" + "|".ToString() + "A" + "|".ToString() + poOrder.RefNumber + "|".ToString() + poOrder.TxnID + "|".ToString() + poOrder.VendorListID + "|".ToString() + Convert.ToDateTime(poOrder.ExpectedDate).ToString("yyyyMMddHHmmss"));

                    // Without a vendor ID the RC file is neither created nor read for this order.
                    if (poOrder.VendorListID != null)
                    {
                        if (vendorTrigg)
                        {
                            StreamWriter rcISISSteamWriter = new StreamWriter(rcFilePath, true);
                            // The RC header line is "HD|clientID|RC" and is written once per
                            // export.
                            rcISISSteamWriter.WriteLine("HD|" + clientID + "|RC");
                            rcISISSteamWriter.Close();
                            vendorTrigg = false;
                        }

                        // The RC contents are read back in full before each vendor check.
                        StreamReader rcISISStreamReader = new StreamReader(rcFilePath, true);
                        string tempRead = rcISISStreamReader.ReadToEnd();
                        rcISISStreamReader.Close();

                        // The vendor is fetched only if its ID is not already a substring of the
                        // RC file text.
                        if (tempRead != string.Empty && !tempRead.Contains(poOrder.VendorListID))
                        {
                            string GetVendorListRes = QBCommonUtilities.GetVendorList(QBFileName, poOrder.VendorListID);
                            QBCommonUtilities.GenerateISISVendorFormat(GetVendorListRes, rcFilePath, clientID);
                        }
                    }

                    // The index restarts for each order and tracks the position in that order's
                    // detail list.
                    int l = 0;

                    foreach (QBItemDetails itemDetails in poOrder.QBItemsDetails)
                    {
                        if (itemTrigg)
                        {
                            StreamWriter itISISSteamWriter = new StreamWriter(itFilePath, true);
                            // The IT header line is "HD|clientID|IT" and is written at the first
                            // detail object of the export.
                            itISISSteamWriter.WriteLine("HD|" + clientID + "|IT");
                            itISISSteamWriter.Close();
                            itemTrigg = false;
                        }

                        // The same skip rule applies: null names and the literal names "NCG" and
                        // "NCF" produce nothing.
                        if (itemDetails.ItemFullName[l] != null && itemDetails.ItemFullName[l] != "NCG" && itemDetails.ItemFullName[l] != "NCF")
                        {
                            // The IT file is read back for each line; each item is looked up only
                            // once per export, through the set of items already written.
                            StreamReader itISISStreamReader = new StreamReader(itFilePath, true);
                            string tempRead = itISISStreamReader.ReadToEnd();
                            itISISStreamReader.Close();

                            if (tempRead != string.Empty)
                            {
                                    // The PT2 layout matches the EDI method's: an empty second
                                    // field, then the reference number, item name and quantity.
                                    string poProdLine = "PT2" + "|".ToString() + string.Empty  
                                                      + "|".ToString() + poOrder.RefNumber  
                                                      + "|".ToString() + (string.IsNullOrEmpty(itemDetails.ItemFullName[l]) ? string.Empty : itemDetails.ItemFullName[l]) 
                                                      + "|".ToString() + (string.IsNullOrEmpty(itemDetails.Quantity[l].ToString())? string.Empty : itemDetails.Quantity[l].ToString());
                                    poISISStreamWriter.WriteLine(poProdLine);

                                    // HashSet.Add returns false for a name already seen, so each
                                    // distinct item is fetched and written to the IT file once.
                                    if (itemsWritten.Add(itemDetails.ItemFullName[l]))
                                    {
                                        string GetItemListRes = QBCommonUtilities.GetItemList(QBFileName, itemDetails.ItemFullName[l]);
                                        QBCommonUtilities.GenerateISISItemFormat(GetItemListRes, itFilePath, clientID);
                                    }
                            }
                        }
                        // l advances for every detail object, including skipped ones.
                        l++;
                    }
                }
                // Closing the writer flushes the buffered PT lines; until then the file may not
                // hold the order lines.
                poISISStreamWriter.Close();
            }

            catch (Exception ex)
            {
                // Only the message survives the rethrow; the original exception type and stack
                // trace are not kept.
                throw new Exception(ex.Message);
            }

            return poFilePath;

        }

        /// <summary>
        /// Returns the raw qbXML from the last non-empty parse, or an empty string if none has
        /// loaded.
        /// </summary>
        public string GetXmlFileData()
        {
            return XmlFileData;
        }

        #endregion  =========>>>>>>>>>>>  Populate PurchaseOrder Lists <<<<<<<<<<<<<=====================
    }
}
