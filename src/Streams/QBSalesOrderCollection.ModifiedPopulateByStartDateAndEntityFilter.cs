/*
 * Fetches sales orders through QBCommonUtilities.ModifiedGetListFromQuickBook with a
 * SalesOrderQueryRq bounded by a from date, a to date and an entity filter. It parses the returned
 * XML and appends one SalesOrderList per SalesOrderRet element to this collection. Header fields
 * are copied mostly as strings. Ordinary lines, line groups and the lines nested inside groups go
 * into parallel arrays on each order, indexed by three separate counters that restart for every
 * order. Before each order the loop checks the background worker of the open TransactionImporter
 * form, and it stops with null once cancellation has been requested.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Collections.Generic;
using BriveVel;
using System.Xml;


namespace Streams
{
   public partial class QBSalesOrderCollection : System.Collections.ObjectModel.Collection<SalesOrderList>
   {
       /// <summary>
       /// Returns this same collection with the parsed orders appended after whatever it already
       /// held, or null if cancellation was requested part way through; orders added before the
       /// cancel stay in the collection even then. An empty response leaves the collection
       /// unchanged and still returns it. FromDate, ToDate and entityFilter are not inspected here,
       /// only handed to the query helper, so any validation of the range or filter happens there
       /// or nowhere.
       /// </summary>
       public Collection<SalesOrderList> ModifiedPopulateSalesOrderList(string QBFileName, DateTime FromDate, string ToDate, string entityFilter)
       {        
           int i = 0;
           string strList = string.Empty;
           // The request name passed first selects sales orders; the helper's answer is one XML
           // string holding the whole response, and only a non-empty string is parsed below.
           strList = QBCommonUtilities.ModifiedGetListFromQuickBook("SalesOrderQueryRq", QBFileName, FromDate, ToDate, entityFilter);
         
           SalesOrderList SalesOrderList;
           int j = 0;
           // Assumes the form registered in Application.OpenForms under TransactionImporter is
           // open, because its backgroundWorkerQBItemLoader is read straight away; that worker is
           // polled once per order so a cancel request from the form ends the parse.
           TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
           System.ComponentModel.BackgroundWorker bgWorker = objTransactionImporter.backgroundWorkerQBItemLoader;
           // One document holds the entire response for the length of the call and is cleared at
           // the end once every order has been read.
           System.Xml.XmlDocument salesOrderXmlDoc = new System.Xml.XmlDocument();
           // Holds the English name of the machine's current region, read once per call; it is
           // compared with United States when service dates are formatted, choosing month-first
           // output there and day-first output everywhere else.
           string customerTaxCode = System.Globalization.RegionInfo.CurrentRegion.EnglishName;

           // An empty response skips parsing entirely, so no document is loaded, XmlFileData is
           // left as it was, and the method falls through to return the collection unchanged.
           if (strList != string.Empty)
           {
               // A malformed response makes LoadXml throw an XmlException, which this method does
               // not catch, so it reaches the caller before any order is added.
               salesOrderXmlDoc.LoadXml(strList);
               // The raw response text is stored on the collection before any order is parsed, so
               // it is set even when the loop is later cancelled and null is returned.
               XmlFileData = strList;
               // GetElementsByTagName matches SalesOrderRet elements at any depth of the response,
               // in document order, so orders are appended in the order the response lists them.
               XmlNodeList SalesOrderNodeList = salesOrderXmlDoc.GetElementsByTagName(QBXmlSalesOrderList.SalesOrderRet.ToString());

               foreach (System.Xml.XmlNode SalesOrderNodeChildList in SalesOrderNodeList)
               {
                   // Cancellation is checked once per order and not inside the line loops, so an
                   // order already being parsed is always finished and added before the next check
                   // can stop the run.
                   if (!bgWorker.CancellationPending)
                   {
                       // A fresh object per order, so no header value or array slot can leak from
                       // one order into the next.
                       SalesOrderList = new SalesOrderList();
                       // The line and group indexes restart at zero for each order, so index i of
                       // every line array refers to the same line within this order, and j of every
                       // group array to the same group.
                       i = 0;
                       j = 0;
                       // Index into the GroupLine arrays; it starts at zero for each order and
                       // rises once per nested SalesOrderLineRet, while GroupLineGroupIndex
                       // records which group each of its slots came from.
                       int irefNumberSubGroup = 0;
                       // Lines nested in groups can outnumber the order's children, so the group
                       // and GroupLine arrays, which are indexed by nested line here
                       // or in the export, get a slot for each of them.
                       int groupLineSize = Math.Max(SalesOrderNodeChildList.ChildNodes.Count, SalesOrderNodeChildList.SelectNodes(QBXmlSalesOrderList.SalesOrderLineGroupRet.ToString() + "/" + QBXmlSalesOrderList.SalesOrderLineRet.ToString()).Count);
                       // Line arrays are sized by the order's total child count, which is at least
                       // the number of its SalesOrderLineRet children; for example an order with
                       // 25 child elements of which 3 are lines gets arrays of 25, with slots 0 to
                       // 2 filled and the rest left null.
                       SalesOrderList.TxnLineID = new string[SalesOrderNodeChildList.ChildNodes.Count];
                       SalesOrderList.ItemFullName = new string[SalesOrderNodeChildList.ChildNodes.Count];
                       SalesOrderList.Desc = new string[SalesOrderNodeChildList.ChildNodes.Count];
                       SalesOrderList.Quantity = new decimal?[SalesOrderNodeChildList.ChildNodes.Count];
                       SalesOrderList.UOM = new string[SalesOrderNodeChildList.ChildNodes.Count];
                       SalesOrderList.OverrideUOMFullName = new string[SalesOrderNodeChildList.ChildNodes.Count];
                       SalesOrderList.Rate = new decimal?[SalesOrderNodeChildList.ChildNodes.Count];
                       SalesOrderList.Amount = new decimal?[SalesOrderNodeChildList.ChildNodes.Count];
                       SalesOrderList.InventorySiteRefFullName = new string[SalesOrderNodeChildList.ChildNodes.Count];
                       SalesOrderList.ServiceDate = new string[SalesOrderNodeChildList.ChildNodes.Count];
                       SalesOrderList.SalesTaxCodeFullName = new string[SalesOrderNodeChildList.ChildNodes.Count];
                       SalesOrderList.Other1 = new string[SalesOrderNodeChildList.ChildNodes.Count];
                       SalesOrderList.Other2 = new string[SalesOrderNodeChildList.ChildNodes.Count];
                       SalesOrderList.Invoiced = new string[SalesOrderNodeChildList.ChildNodes.Count];
                       SalesOrderList.LineIsManuallyClosed = new string[SalesOrderNodeChildList.ChildNodes.Count];
                       SalesOrderList.LineClass = new string[SalesOrderNodeChildList.ChildNodes.Count];
                       // Group arrays indexed by j share groupLineSize with the nested-line
                       // arrays; for example 12 children holding 2 groups with 7 and 9 nested
                       // lines give max(12, 16) = 16 slots in every one of these arrays.
                       SalesOrderList.GroupTxnLineID = new string[groupLineSize];
                       SalesOrderList.ItemGroupFullName = new string[groupLineSize];
                       SalesOrderList.GroupDesc = new string[groupLineSize];
                       SalesOrderList.GroupQuantity = new decimal?[groupLineSize];
                       SalesOrderList.IsPrintItemsInGroup = new string[groupLineSize];
                       SalesOrderList.GroupLineTxnLineID = new string[groupLineSize];
                       SalesOrderList.GroupLineItemFullName = new string[groupLineSize];
                       SalesOrderList.GroupLineDesc = new string[groupLineSize];
                       SalesOrderList.GroupLineQuantity = new decimal?[groupLineSize];
                       SalesOrderList.GroupLineUOM = new string[groupLineSize];
                       SalesOrderList.GroupLineOverrideUOM = new string[groupLineSize];
                       SalesOrderList.GroupLineRate = new decimal?[groupLineSize];
                       SalesOrderList.GroupLineAmount = new decimal?[groupLineSize];
                       SalesOrderList.GroupLineServiceDate = new string[groupLineSize];
                       SalesOrderList.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                       SalesOrderList.GroupLineOther1 = new string[groupLineSize];
                       SalesOrderList.GroupLineOther2 = new string[groupLineSize];
                       // Nullable so that slots past the last nested line stay null and can be
                       // told apart from a real tag of group 0.
                       SalesOrderList.GroupLineGroupIndex = new int?[groupLineSize];

                       // Every child is tested against each field name with separate if statements
                       // rather than else-if; the names at this level differ, so at most one
                       // branch takes a given child, children with unlisted names are ignored, and
                       // a repeated element simply overwrites the value stored before it.
                       foreach (System.Xml.XmlNode BillNodeChild in SalesOrderNodeChildList.ChildNodes)
                       {

                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.RefNumber.ToString()))
                           {
                               SalesOrderList.RefNumber = BillNodeChild.InnerText;
                           }
                           // CustomerRef carries both ListID and FullName; each is copied only
                           // when present, so either field can stay null when the reference lacks
                           // it.
                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.CustomerRef.ToString()))
                           {
                               foreach (System.Xml.XmlNode CustomerRefChildNode in BillNodeChild.ChildNodes)
                               {
                                   if (CustomerRefChildNode.Name.Equals(QBXmlSalesOrderList.ListID.ToString()))
                                   {
                                       SalesOrderList.CustomerListID = CustomerRefChildNode.InnerText;
                                   }
                                   if (CustomerRefChildNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                   {
                                       SalesOrderList.CustomerFullName = CustomerRefChildNode.InnerText;
                                   }
                               }
                           }
                           // TemplateRef, TermsRef and CurrencyRef keep only their FullName child;
                           // any ListID inside these references is not read.
                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.TemplateRef.ToString()))
                           {
                               foreach (System.Xml.XmlNode TemplateRefNode in BillNodeChild.ChildNodes)
                               {
                                   if (TemplateRefNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                   {
                                       SalesOrderList.TemplateRefFullName = TemplateRefNode.InnerText;
                                   }
                               }
                           }
                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.TermsRef.ToString()))
                           {
                               foreach (System.Xml.XmlNode TermsRefNode in BillNodeChild.ChildNodes)
                               {
                                   if (TermsRefNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                   {
                                       SalesOrderList.TermsRefFullName = TermsRefNode.InnerText;
                                   }
                               }
                           }

                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.CurrencyRef.ToString()))
                           {
                               foreach (System.Xml.XmlNode CurrencyNode in BillNodeChild.ChildNodes)
                               {
                                   if (CurrencyNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                   {
                                       SalesOrderList.CurrencyRefFullName = CurrencyNode.InnerText;
                                   }
                               }
                           }
                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.ShipDate.ToString()))
                           {
                               try
                               {
                                   DateTime shipDate = Convert.ToDateTime(BillNodeChild.InnerText);
                                   SalesOrderList.ShipDate = shipDate.ToString("yyyy-MM-dd");
                               }
                               catch
                               {
                                   SalesOrderList.ShipDate = BillNodeChild.InnerText;
                               }
                               SalesOrderList.ShipDate = BillNodeChild.InnerText;
                           }
                           // DueDate, TxnID, ExchangeRate and TotalAmountInHomeCurrency are stored
                           // as the raw element text, with no date or number parsing.
                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.DueDate.ToString()))
                           {
                               SalesOrderList.DueDate = BillNodeChild.InnerText;
                           }
                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.TxnID.ToString()))
                           {
                               SalesOrderList.TxnID = BillNodeChild.InnerText;
                           }
                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.ExchangeRate.ToString()))
                           {
                               SalesOrderList.ExchangeRate = BillNodeChild.InnerText;
                           }
                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.TotalAmountInHomeCurrency.ToString()))
                           {
                               SalesOrderList.TotalAmountInHomeCurrency = BillNodeChild.InnerText;
                           }
                           // Convert.ToDateTime parses with the current culture; a parsed value is
                           // rewritten as yyyy-MM-dd, and text it cannot parse is kept unchanged
                           // instead of failing the order.
                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.TxnDate.ToString()))
                           {
                               try
                               {
                                   DateTime salesOrderDate = Convert.ToDateTime(BillNodeChild.InnerText);
                                   SalesOrderList.TxnDate = salesOrderDate.ToString("yyyy-MM-dd");
                               }
                               catch
                               {
                                   SalesOrderList.TxnDate = BillNodeChild.InnerText;
                               }
                           }
                           // Bill address parts map to Addr1 to Addr3, City, State, PostalCode,
                           // Country and Note on the order; other address elements are ignored.
                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.BillAddress.ToString()))
                           {
                               foreach (System.Xml.XmlNode BillAddressChildNode in BillNodeChild.ChildNodes)
                               {
                                   if (BillAddressChildNode.Name.Equals(QBXmlSalesOrderList.Addr1.ToString()))
                                   {
                                       SalesOrderList.Addr1 = BillAddressChildNode.InnerText;
                                   }
                                   if (BillAddressChildNode.Name.Equals(QBXmlSalesOrderList.Addr2.ToString()))
                                   {
                                       SalesOrderList.Addr2 = BillAddressChildNode.InnerText;
                                   }
                                   if (BillAddressChildNode.Name.Equals(QBXmlSalesOrderList.Addr3.ToString()))
                                   {
                                       SalesOrderList.Addr3 = BillAddressChildNode.InnerText;
                                   }
                                   if (BillAddressChildNode.Name.Equals(QBXmlSalesOrderList.City.ToString()))
                                   {
                                       SalesOrderList.City = BillAddressChildNode.InnerText;
                                   }
                                   if (BillAddressChildNode.Name.Equals(QBXmlSalesOrderList.State.ToString()))
                                   {
                                       SalesOrderList.State = BillAddressChildNode.InnerText;
                                   }
                                   if (BillAddressChildNode.Name.Equals(QBXmlSalesOrderList.PostalCode.ToString()))
                                   {
                                       SalesOrderList.PostalCode = BillAddressChildNode.InnerText;
                                   }
                                   if (BillAddressChildNode.Name.Equals(QBXmlSalesOrderList.Country.ToString()))
                                   {
                                       SalesOrderList.Country = BillAddressChildNode.InnerText;
                                   }
                                   if (BillAddressChildNode.Name.Equals(QBXmlSalesOrderList.Note.ToString()))
                                   {
                                       SalesOrderList.Note = BillAddressChildNode.InnerText;
                                   }
                               }
                           }
                           // The same child names as the bill address are matched here, but stored
                           // in separate ShipTo and Ship-prefixed fields so both addresses survive
                           // side by side.
                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.ShipAddress.ToString()))
                           {
                               foreach (System.Xml.XmlNode ShipAddressChildNode in BillNodeChild.ChildNodes)
                               {
                                   if (ShipAddressChildNode.Name.Equals(QBXmlSalesOrderList.Addr1.ToString()))
                                   {
                                       SalesOrderList.ShipToAdd1 = ShipAddressChildNode.InnerText;
                                   }
                                   if (ShipAddressChildNode.Name.Equals(QBXmlSalesOrderList.Addr2.ToString()))
                                   {
                                       SalesOrderList.ShipToAdd2 = ShipAddressChildNode.InnerText;
                                   }
                                   if (ShipAddressChildNode.Name.Equals(QBXmlSalesOrderList.Addr3.ToString()))
                                   {
                                       SalesOrderList.ShipToAdd3 = ShipAddressChildNode.InnerText;
                                   }
                                   if (ShipAddressChildNode.Name.Equals(QBXmlSalesOrderList.City.ToString()))
                                   {
                                       SalesOrderList.ShipCity = ShipAddressChildNode.InnerText;
                                   }
                                   if (ShipAddressChildNode.Name.Equals(QBXmlSalesOrderList.State.ToString()))
                                   {
                                       SalesOrderList.ShipState = ShipAddressChildNode.InnerText;
                                   }
                                   if (ShipAddressChildNode.Name.Equals(QBXmlSalesOrderList.PostalCode.ToString()))
                                   {
                                       SalesOrderList.ShipPostalCode = ShipAddressChildNode.InnerText;
                                   }
                                   if (ShipAddressChildNode.Name.Equals(QBXmlSalesOrderList.Country.ToString()))
                                   {
                                       SalesOrderList.ShipCountry = ShipAddressChildNode.InnerText;
                                   }
                               }
                           }
                           // Like the references above, ShipMethodRef, CustomerMsgRef and
                           // CustomerSalesTaxCodeRef keep only their FullName child.
                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.ShipMethodRef.ToString()))
                           {
                               foreach (System.Xml.XmlNode ShipMethodRefNodeChild in BillNodeChild.ChildNodes)
                               {
                                   if (ShipMethodRefNodeChild.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                   {
                                       SalesOrderList.ShipMethodFullName = ShipMethodRefNodeChild.InnerText;
                                   }
                               }
                           }
                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.CustomerMsgRef.ToString()))
                           {
                               foreach (System.Xml.XmlNode CustomerMsgRefNodeChild in BillNodeChild.ChildNodes)
                               {
                                   if (CustomerMsgRefNodeChild.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                   {
                                       SalesOrderList.CustomerMsgRefFullName = CustomerMsgRefNodeChild.InnerText;
                                   }
                               }
                           }
                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.CustomerSalesTaxCodeRef.ToString()))
                           {
                               foreach (System.Xml.XmlNode CustomerSalesTaxCodeRefChild in BillNodeChild.ChildNodes)
                               {
                                   if (CustomerSalesTaxCodeRefChild.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                   {
                                       SalesOrderList.CustomerSalesTaxCodeRefFullName = CustomerSalesTaxCodeRefChild.InnerText;
                                   }
                               }
                           }
                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.PONumber.ToString()))
                           {
                               SalesOrderList.PONumber = BillNodeChild.InnerText;
                           }
                           // Only the TxnID of each LinkedTxn is kept, in a single string field,
                           // so when an order has several LinkedTxn elements the last one in
                           // document order wins.
                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.LinkedTxn.ToString()))
                           {
                               foreach (System.Xml.XmlNode LinkedTxnChild in BillNodeChild.ChildNodes)
                               {
                                   if (LinkedTxnChild.Name.Equals(QBXmlSalesOrderList.TxnID.ToString()))
                                   {
                                       SalesOrderList.LinkedTxn = LinkedTxnChild.InnerText;
                                   }
                               }
                           }
                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.FOB.ToString()))
                           {
                               SalesOrderList.FOB = BillNodeChild.InnerText; ;
                           }
                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.Memo.ToString()))
                           {
                               SalesOrderList.Memo = BillNodeChild.InnerText;
                           }
                           // Subtotal, SalesTaxPercentage, SalesTaxTotal and TotalAmount stay
                           // strings exactly as sent; only the line quantities, rates and amounts
                           // are parsed into decimals.
                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.Subtotal.ToString()))
                           {
                               SalesOrderList.SubTotal = BillNodeChild.InnerText;
                           }
                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.SalesTaxPercentage.ToString()))
                           {
                               SalesOrderList.SalesTaxPercentage = BillNodeChild.InnerText;
                           }
                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.SalesTaxTotal.ToString()))
                           {
                               SalesOrderList.SalesTaxTotal = BillNodeChild.InnerText;
                           }
                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.TotalAmount.ToString()))
                           {
                               SalesOrderList.TotalAmount = BillNodeChild.InnerText;
                           }
                           // Order-level IsManuallyClosed; the same element name inside a line
                           // goes to LineIsManuallyClosed instead, because there it is matched
                           // against the line's own children.
                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.IsManuallyClosed.ToString()))
                           {
                               SalesOrderList.IsManuallyClosed = BillNodeChild.InnerText;
                           }
                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.IsFullyInvoiced.ToString()))
                           {
                               SalesOrderList.IsFullyInvoiced = BillNodeChild.InnerText;
                           }
                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.IsToBePrinted.ToString()))
                           {
                               SalesOrderList.IsToBePrinted = BillNodeChild.InnerText;
                           }
                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.IsToBeEmailed.ToString()))
                           {
                               SalesOrderList.IsToBeEmailed = BillNodeChild.InnerText;
                           }
                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.Other.ToString()))
                           {
                               SalesOrderList.Other = BillNodeChild.InnerText;
                           }
                           // An ordinary line writes every field it carries into slot i of the
                           // line arrays; any field the line lacks stays null in that slot, so the
                           // arrays stay aligned by line.
                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.SalesOrderLineRet.ToString()))
                           {
                               foreach (System.Xml.XmlNode BillLineRetChild in BillNodeChild.ChildNodes)
                               {
                                  
                                   if (BillLineRetChild.Name.Equals(QBXmlSalesOrderList.TxnLineID.ToString()))
                                   {
                                       // Line IDs longer than 36 characters keep only their first
                                       // 36 and are then trimmed of surrounding spaces; for
                                       // example a 40-character ID loses its last 4. IDs of 36
                                       // characters or fewer are stored untrimmed.
                                       if (BillLineRetChild.InnerText.Length > 36)
                                           SalesOrderList.TxnLineID[i] = BillLineRetChild.InnerText.Remove(36, BillLineRetChild.InnerText.Length - 36).Trim();
                                       else
                                           SalesOrderList.TxnLineID[i] = BillLineRetChild.InnerText;
                                   }
                                   if (BillLineRetChild.Name.Equals(QBXmlSalesOrderList.ItemRef.ToString()))
                                   {
                                       foreach (System.Xml.XmlNode ItemRefChild in BillLineRetChild.ChildNodes)
                                       {
                                           if (ItemRefChild.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                           {
                                               // Item names are capped at 159 characters in the
                                               // same way: a 170-character name keeps characters 0
                                               // to 158, then is trimmed; shorter names are stored
                                               // as given.
                                               if (ItemRefChild.InnerText.Length > 159)
                                                   SalesOrderList.ItemFullName[i] = ItemRefChild.InnerText.Remove(159, ItemRefChild.InnerText.Length - 159).Trim();
                                               else
                                                   SalesOrderList.ItemFullName[i] = ItemRefChild.InnerText;
                                           }
                                       }
                                   }
                                   if (BillLineRetChild.Name.Equals(QBXmlSalesOrderList.Desc.ToString()))
                                   {
                                       SalesOrderList.Desc[i] = BillLineRetChild.InnerText;
                                   }
                                   if (BillLineRetChild.Name.Equals(QBXmlSalesOrderList.Quantity.ToString()))
                                   {
                                       // Convert.ToDecimal uses the invariant culture. A value that
                                       // does not parse leaves the slot null instead of stopping
                                       // the whole order, and the same holds for Rate and Amount.
                                       try
                                       {
                                           SalesOrderList.Quantity[i] = Convert.ToDecimal(BillLineRetChild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                       }
                                       catch { }
                                   }
                                   // The unit of measure is stored as raw text in slot i.
                                   if (BillLineRetChild.Name.Equals(QBXmlSalesOrderList.UnitOfMeasure.ToString()))
                                   {
                                       SalesOrderList.UOM[i] = BillLineRetChild.InnerText;
                                   }
                                   // Only the FullName under OverrideUOMSetRef is kept, in
                                   // OverrideUOMFullName.
                                   if (BillLineRetChild.Name.Equals(QBXmlSalesOrderList.OverrideUOMSetRef.ToString()))
                                   {

                                       foreach (System.Xml.XmlNode OverrideRefChild in BillLineRetChild.ChildNodes)
                                       {
                                           if (OverrideRefChild.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                           {
                                               SalesOrderList.OverrideUOMFullName[i] = OverrideRefChild.InnerText;
                                           }
                                       }
                                   }
                                   if (BillLineRetChild.Name.Equals(QBXmlSalesOrderList.Rate.ToString()))
                                   {
                                       try
                                       {
                                           SalesOrderList.Rate[i] = Convert.ToDecimal(BillLineRetChild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                       }
                                       catch { }
                                   }
                                   if (BillLineRetChild.Name.Equals(QBXmlSalesOrderList.Amount.ToString()))
                                   {
                                       try
                                       {
                                           SalesOrderList.Amount[i] = Convert.ToDecimal(BillLineRetChild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                       }
                                       catch { }
                                   }
                                   // Only the FullName of the inventory site reference is kept for
                                   // the line.
                                   if (BillLineRetChild.Name.Equals(QBXmlSalesOrderList.InventorySiteRef.ToString()))
                                   {

                                       foreach (System.Xml.XmlNode invSiteRefChild in BillLineRetChild.ChildNodes)
                                       {
                                           if (invSiteRefChild.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                           {
                                               SalesOrderList.InventorySiteRefFullName[i] = invSiteRefChild.InnerText;
                                           }
                                       }
                                   }

                                   if (BillLineRetChild.Name.Equals(QBXmlSalesOrderList.ServiceDate.ToString()))
                                   {

                                       try
                                       {
                                           DateTime ServiceDate = Convert.ToDateTime(BillLineRetChild.InnerText);
                                           // Service dates are parsed with the current culture,
                                           // then written month-first when the region name is
                                           // United States and day-first otherwise, both with a
                                           // four-digit year; text that fails to parse is kept as
                                           // given.
                                           if (customerTaxCode == "United States")
                                           {
                                               SalesOrderList.ServiceDate[i] = ServiceDate.ToString("MM/dd/yyyy");

                                           }
                                           else
                                           {
                                               SalesOrderList.ServiceDate[i] = ServiceDate.ToString("dd/MM/yyyy");
                                           }
                                       }
                                       catch
                                       {
                                           SalesOrderList.ServiceDate[i] = BillLineRetChild.InnerText;
                                       }

                                   }
                                   // Only the FullName of the line's sales tax code reference is
                                   // stored.
                                   if (BillLineRetChild.Name.Equals(QBXmlSalesOrderList.SalesTaxCodeRef.ToString()))
                                   {
                                       foreach (System.Xml.XmlNode txnLineID in BillLineRetChild.ChildNodes)
                                       {
                                           if (txnLineID.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                           {
                                               SalesOrderList.SalesTaxCodeFullName[i] = txnLineID.InnerText;
                                           }
                                       }
                                   }
                                   // Other1, Other2 and Invoiced are copied as raw text into slot
                                   // i.
                                   if (BillLineRetChild.Name.Equals(QBXmlSalesOrderList.Other1.ToString()))
                                   {
                                       SalesOrderList.Other1[i] = BillLineRetChild.InnerText;
                                   }
                                   if (BillLineRetChild.Name.Equals(QBXmlSalesOrderList.Other2.ToString()))
                                   {
                                       SalesOrderList.Other2[i] = BillLineRetChild.InnerText;
                                   }
                                   if (BillLineRetChild.Name.Equals(QBXmlSalesOrderList.Invoiced.ToString()))
                                   {
                                       SalesOrderList.Invoiced[i] = BillLineRetChild.InnerText;
                                   }
                                   if (BillLineRetChild.Name.Equals(QBXmlSalesOrderList.IsManuallyClosed.ToString()))
                                   {
                                       SalesOrderList.LineIsManuallyClosed[i] = BillLineRetChild.InnerText;
                                   }
                                   // Only the FullName of the line's class reference is stored, in
                                   // LineClass.
                                   if (BillLineRetChild.Name.Equals(QBXmlSalesOrderList.ClassRef.ToString()))
                                   {
                                       foreach (System.Xml.XmlNode txnLineID in BillLineRetChild.ChildNodes)
                                       {
                                           if (txnLineID.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                           {
                                               SalesOrderList.LineClass[i] = txnLineID.InnerText;
                                           }
                                       }
                                   }
                               }
                               // i advances once per SalesOrderLineRet after all its children are
                               // read, even if none of them matched, so slot i always belongs to
                               // the i-th line of the order.
                               i++;
                           }

                           if (BillNodeChild.Name.Equals(QBXmlSalesOrderList.SalesOrderLineGroupRet.ToString()))
                           {
                               // The nested-line index carries on across the groups of the order,
                               // so a later group's member lines follow those of the earlier
                               // groups.

                               foreach (System.Xml.XmlNode BillLineRetChild in BillNodeChild.ChildNodes)
                               {

                                   // Group-level fields go to slot j; the group's TxnLineID is
                                   // capped at 36 characters and trimmed exactly like an ordinary
                                   // line's.
                                   if (BillLineRetChild.Name.Equals(QBXmlSalesOrderList.TxnLineID.ToString()))
                                   {
                                       if (BillLineRetChild.InnerText.Length > 36)
                                           SalesOrderList.GroupTxnLineID[j] = BillLineRetChild.InnerText.Remove(36, BillLineRetChild.InnerText.Length - 36).Trim();
                                       else
                                           SalesOrderList.GroupTxnLineID[j] = BillLineRetChild.InnerText;
                                   }
                                   // The group's item name comes from the FullName under
                                   // ItemGroupRef and is stored as given.
                                   if (BillLineRetChild.Name.Equals(QBXmlSalesOrderList.ItemGroupRef.ToString()))
                                   {
                                       foreach (System.Xml.XmlNode ItemRefChild in BillLineRetChild.ChildNodes)
                                       {
                                           if (ItemRefChild.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                           {
                                               SalesOrderList.ItemGroupFullName[j] = ItemRefChild.InnerText;
                                           }
                                       }
                                   }
                                   if (BillLineRetChild.Name.Equals(QBXmlSalesOrderList.Desc.ToString()))
                                   {
                                       SalesOrderList.GroupDesc[j] = BillLineRetChild.InnerText;
                                   }
                                   // Group quantity uses the same invariant-culture parse as line
                                   // quantities; an unparsable value leaves slot j null and the
                                   // group is still read.
                                   if (BillLineRetChild.Name.Equals(QBXmlSalesOrderList.Quantity.ToString()))
                                   {
                                       try
                                       {
                                           SalesOrderList.GroupQuantity[j] = Convert.ToDecimal(BillLineRetChild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                       }
                                       catch { }
                                   }
                                   if (BillLineRetChild.Name.Equals(QBXmlSalesOrderList.IsPrintItemsInGroup.ToString()))
                                   {
                                       SalesOrderList.IsPrintItemsInGroup[j] = BillLineRetChild.InnerText;
                                   }
                                   // A nested line reads TxnLineID, ItemRef, Desc, Quantity,
                                   // UnitOfMeasure, OverrideUOMSetRef, Rate, Amount, ServiceDate,
                                   // SalesTaxCodeRef, Other1 and Other2 into slot
                                   // irefNumberSubGroup; any other child element is ignored.
                                   if (BillLineRetChild.Name.Equals(QBXmlSalesOrderList.SalesOrderLineRet.ToString()))
                                   {
                                       foreach (System.Xml.XmlNode BillLineRetChild1 in BillLineRetChild.ChildNodes)
                                       {

                                           if (BillLineRetChild1.Name.Equals(QBXmlSalesOrderList.TxnLineID.ToString()))
                                           {
                                               // Nested line IDs follow the same 36-character cap
                                               // and trim as ordinary and group line IDs.
                                               if (BillLineRetChild1.InnerText.Length > 36)
                                                   SalesOrderList.GroupLineTxnLineID[irefNumberSubGroup] = BillLineRetChild1.InnerText.Remove(36, BillLineRetChild1.InnerText.Length - 36).Trim();
                                               else
                                                   SalesOrderList.GroupLineTxnLineID[irefNumberSubGroup] = BillLineRetChild1.InnerText;
                                           }
                                           if (BillLineRetChild1.Name.Equals(QBXmlSalesOrderList.ItemRef.ToString()))
                                           {
                                               foreach (System.Xml.XmlNode ItemRefChild in BillLineRetChild1.ChildNodes)
                                               {
                                                   if (ItemRefChild.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                                   {
                                                       SalesOrderList.GroupLineItemFullName[irefNumberSubGroup] = ItemRefChild.InnerText;
                                                   }
                                               }
                                           }

                                           if (BillLineRetChild1.Name.Equals(QBXmlSalesOrderList.Desc.ToString()))
                                           {
                                               SalesOrderList.GroupLineDesc[irefNumberSubGroup] = BillLineRetChild1.InnerText;
                                           }
                                           // Quantity, Rate and Amount of a nested line use the
                                           // invariant culture; a value that does not parse leaves
                                           // its slot null and the rest of the line is still read.
                                           if (BillLineRetChild1.Name.Equals(QBXmlSalesOrderList.Quantity.ToString()))
                                           {
                                               try
                                               {
                                                   SalesOrderList.GroupLineQuantity[irefNumberSubGroup] = Convert.ToDecimal(BillLineRetChild1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                               }
                                               catch { }
                                           }
                                           if (BillLineRetChild1.Name.Equals(QBXmlSalesOrderList.UnitOfMeasure.ToString()))
                                           {
                                               SalesOrderList.GroupLineUOM[irefNumberSubGroup] = BillLineRetChild1.InnerText;
                                           }
                                           if (BillLineRetChild1.Name.Equals(QBXmlSalesOrderList.OverrideUOMSetRef.ToString()))
                                           {

                                               foreach (System.Xml.XmlNode OverrideRefChild in BillLineRetChild1.ChildNodes)
                                               {
                                                   if (OverrideRefChild.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                                   {
                                                       SalesOrderList.GroupLineOverrideUOM[irefNumberSubGroup] = OverrideRefChild.InnerText;
                                                   }
                                               }
                                           }
                                           if (BillLineRetChild1.Name.Equals(QBXmlSalesOrderList.Rate.ToString()))
                                           {
                                               try
                                               {
                                                   SalesOrderList.GroupLineRate[irefNumberSubGroup] = Convert.ToDecimal(BillLineRetChild1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                               }
                                               catch { }
                                           }
                                           if (BillLineRetChild1.Name.Equals(QBXmlSalesOrderList.Amount.ToString()))
                                           {
                                               try
                                               {
                                                   SalesOrderList.GroupLineAmount[irefNumberSubGroup] = Convert.ToDecimal(BillLineRetChild1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                               }
                                               catch { }
                                           }

                                           // Formatted by the same region rule as ordinary service
                                           // dates, with the raw text kept when parsing fails.
                                           if (BillLineRetChild1.Name.Equals(QBXmlSalesOrderList.ServiceDate.ToString()))
                                           {
                                               try
                                               {
                                                   DateTime ServiceDate = Convert.ToDateTime(BillLineRetChild1.InnerText);
                                                   if (customerTaxCode == "United States")
                                                   {
                                                       SalesOrderList.GroupLineServiceDate[irefNumberSubGroup] = ServiceDate.ToString("MM/dd/yyyy");

                                                   }
                                                   else
                                                   {
                                                       SalesOrderList.GroupLineServiceDate[irefNumberSubGroup] = ServiceDate.ToString("dd/MM/yyyy");
                                                   }

                                               }
                                               catch
                                               {
                                                   SalesOrderList.GroupLineServiceDate[irefNumberSubGroup] = BillLineRetChild1.InnerText;
                                               }
                                           }
                                           if (BillLineRetChild1.Name.Equals(QBXmlSalesOrderList.SalesTaxCodeRef.ToString()))
                                           {
                                               foreach (System.Xml.XmlNode txnLineID in BillLineRetChild1.ChildNodes)
                                               {
                                                   if (txnLineID.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                                   {
                                                       SalesOrderList.GroupLineSalesTaxCodeFullName[irefNumberSubGroup] = txnLineID.InnerText;
                                                   }
                                               }
                                           }

                                           if (BillLineRetChild1.Name.Equals(QBXmlSalesOrderList.Other1.ToString()))
                                           {
                                               SalesOrderList.GroupLineOther1[irefNumberSubGroup] = BillLineRetChild1.InnerText;
                                           }
                                           if (BillLineRetChild1.Name.Equals(QBXmlSalesOrderList.Other2.ToString()))
                                           {
                                               SalesOrderList.GroupLineOther2[irefNumberSubGroup] = BillLineRetChild1.InnerText;
                                           }
                                       }
                                       // Tags the nested line with its group's position j within
                                       // this order; for example groups holding 2 and 1 lines give
                                       // GroupLineGroupIndex values 0, 0, 1 in slots 0 to 2. The
                                       // tag is written even when the nested line had none of the
                                       // known children.
                                       SalesOrderList.GroupLineGroupIndex[irefNumberSubGroup] = j;
                                       // Advances after the tag so the next nested line, in this
                                       // group or a later one, takes the following slot.
                                       irefNumberSubGroup++;
                                   }
                               }
                               // j advances once per group after its own fields and nested lines
                               // are read, so the group's slot and the tags given to its nested
                               // lines share the same value.
                               j++;
                           }
                       }
                       // The order is added only after all its children are read, so an order
                       // whose parse is cut short by an exception never reaches the collection.
                       this.Add(SalesOrderList);
                   }
                   else
                   {
                       // Returning null here skips the remaining orders and the RemoveAll call;
                       // orders already added by earlier iterations remain in the collection.
                       return null;
                   }
               }
               // Clears the parsed document once every order has been read; the orders keep their
               // own copies of the strings and values taken from it.
               salesOrderXmlDoc.RemoveAll();
               
           }
           // Returns the collection itself rather than a new one, for both the empty and the
           // parsed case.
           return this;
       }
   }
}
