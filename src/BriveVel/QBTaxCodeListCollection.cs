/*
 * Fetches the company file's sales tax code names through a qbXML request and stores them both in
 * this collection and, with a leading "<None>" entry, in the shared CommonUtilities tax code list.
 * PopulateTaxCodeList closes any session already held by the shared request processor, opens its
 * own session on the given file, sends one query, ends that session, and parses the Name of each
 * returned record.
 */
using System;
using System.Collections.Generic;
using EDI.Constant;
using System.Xml;
using System.Windows.Forms;
using System.Collections.ObjectModel;

namespace BriveVel
{
   public class  QBTaxCodeListCollection : Collection<QBTaxCodeList>
    {

       public Collection<QBTaxCodeList> PopulateTaxCodeList(string QBFileName)
       {
           List<string> listTaxCode = new List<string>();
           System.Xml.XmlDocument inputXmlDoc = new System.Xml.XmlDocument();
           inputXmlDoc.AppendChild(inputXmlDoc.CreateXmlDeclaration("1.0", null, null));
           // The qbXML version comes from CommonUtilities.SuportedVersion.
           inputXmlDoc.AppendChild(inputXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
           System.Xml.XmlElement qbXML = inputXmlDoc.CreateElement("QBXML");
           inputXmlDoc.AppendChild(qbXML);
           System.Xml.XmlElement qbXMLMsgsRq = inputXmlDoc.CreateElement("QBXMLMsgsRq");
           qbXML.AppendChild(qbXMLMsgsRq);
           // stopOnError makes the processor halt at the first failing request; only one request
           // is sent here.
           qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
           System.Xml.XmlElement ItemSalesTaxQuery = null;
           // CA and US versions send SalesTaxCodeQueryRq and all others send ItemSalesTaxQueryRq.
           // The parsing below must pick the matching Ret element name.
           if (CommonUtilities.GetInstance().CountryVersion == "CA" || CommonUtilities.GetInstance().CountryVersion == "US")
           {
               ItemSalesTaxQuery = inputXmlDoc.CreateElement("SalesTaxCodeQueryRq");
           }
           else
           {
               ItemSalesTaxQuery = inputXmlDoc.CreateElement("ItemSalesTaxQueryRq");
           }
           qbXMLMsgsRq.AppendChild(ItemSalesTaxQuery);
           ItemSalesTaxQuery.SetAttribute("requestID", "1");
           // Asks for only the Name field of each record.
           System.Xml.XmlElement ItemSalesTaxQueryIncludeRetElement = inputXmlDoc.CreateElement("IncludeRetElement");
           ItemSalesTaxQueryIncludeRetElement.InnerText = "Name";
           ItemSalesTaxQuery.AppendChild(ItemSalesTaxQueryIncludeRetElement);
           string strResponse1 = string.Empty;
           string TicketResult = string.Empty;
           try
           {
               // Any session left open under the shared ticket is ended first. Errors, such as
               // when no session is open, are ignored.
               CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
           }
           catch
           {
           }

           try
           {
               TicketResult = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
               strResponse1 = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(TicketResult, inputXmlDoc.OuterXml);
           }
           catch (Exception ex)
           {
               // Rewraps the failure as a plain Exception carrying only the message, so the
               // original type and stack trace are not kept.
               throw new Exception(ex.Message);
           }
           finally
           {
               // Ends the new session whenever BeginSession returned a ticket, even if
               // ProcessRequest threw.
               if (TicketResult != string.Empty)
               {
                   try
                   {
                       CommonUtilities.GetInstance().QBRequestProcessor.EndSession(TicketResult);
                   }
                   catch
                   {
                   }
               }
           }
           // An empty response leaves both the collection and the shared list unchanged.
           if (strResponse1 != string.Empty)
           {
               System.Xml.XmlDocument responseXmlDoc = new System.Xml.XmlDocument();
               responseXmlDoc.LoadXml(strResponse1);
               XmlNodeList SalesTaxCodeRetList = null;
               if (CommonUtilities.GetInstance().CountryVersion == "CA" ||
                   CommonUtilities.GetInstance().CountryVersion == "US")
               {
                   SalesTaxCodeRetList = responseXmlDoc.GetElementsByTagName("SalesTaxCodeRet");
               }
               else
               {
                   SalesTaxCodeRetList = responseXmlDoc.GetElementsByTagName("ItemSalesTaxRet");
               }
               foreach (XmlNode taxCodes in SalesTaxCodeRetList)
               {
                   QBTaxCodeList taxCodeList = new QBTaxCodeList();
                   // A record without a Name child is still added, with its Name left unset.
                   foreach (XmlNode taxCode in taxCodes.ChildNodes)
                   {
                       if (taxCode.Name.Equals("Name"))
                       {
                           taxCodeList.Name = taxCode.InnerText;
                           listTaxCode.Add(taxCode.InnerText);
                       }
                   }
                   // The collection is not cleared first, so calling this again appends to earlier
                   // results.
                   Add(taxCodeList);
               }
               listTaxCode.Insert(0, "<None>");
               CommonUtilities.GetInstance().TaxCodeList = listTaxCode;
           }
           return this;
       }
    }
}
