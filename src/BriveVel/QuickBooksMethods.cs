/*
 * Reads, checks and writes item records and their four custom fields (Length, Width, Height,
 * Weight) by building qbXML request documents and sending them through the shared request
 * processor held by the CommonUtilities singleton. Every method keeps its state in that
 * singleton's QBSessionTicket: most methods end whatever ticket is stored, begin a new session and
 * store the new ticket. CreateItemDataExtFields and UpdateItemDataExtfields instead send on the
 * stored ticket, so they must run right after a method that has just opened one. CreateQBItem and
 * UpdateQBItem end in ItemDataFieldsQuery, which chooses between modifying a field and defining
 * then adding it. Failures are written to the error log rather than thrown, with the exceptions
 * noted below.
 */
using System;
using System.Xml;

namespace BriveVel
{
    /// <summary>
    /// Holds no state of its own that the methods read; the session ticket, qbXML version and
    /// request processor all come from CommonUtilities.GetInstance(), so two instances of this
    /// class share one session.
    /// </summary>
    public class QuickBooksMethods
    {
        
        string status = string.Empty;
        /// <summary>
        /// Fills the four ref arguments from the custom fields returned with the named item. An
        /// argument keeps the value the caller passed in when its field is absent, when the
        /// response is empty, or when the query does not report Info, so callers should pre-set
        /// defaults.
        /// </summary>
        public void GetItemCustomFields(string itemName, string QBFileName, ref string length, ref string width, ref string height, ref string weight)
        {
            // The request is a standard qbXML envelope: XML declaration, a qbxml processing
            // instruction carrying the supported version, then QBXML, QBXMLMsgsRq and one
            // ItemQueryRq with requestID 1.
            XmlDocument outputXMLDoc = new XmlDocument();
            outputXMLDoc.AppendChild(outputXMLDoc.CreateXmlDeclaration("1.0", null, null));
            outputXMLDoc.AppendChild(outputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = outputXMLDoc.CreateElement("QBXML");
            outputXMLDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = outputXMLDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            // With stopOnError the processor stops at the first failing request; each message set
            // built in this class holds only a single request, so it governs only that one.
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement ItemQueryRq = outputXMLDoc.CreateElement("ItemQueryRq");
            qbXMLMsgsRq.AppendChild(ItemQueryRq);
            ItemQueryRq.SetAttribute("requestID", "1");
            XmlElement FullName = outputXMLDoc.CreateElement("FullName");
            FullName.InnerText = itemName;
            ItemQueryRq.AppendChild(FullName);
            // OwnerID is fixed at "0" here, and the same value is written when fields are defined,
            // added and modified further down, so reads and writes use one owner.
            XmlElement OwnerID = outputXMLDoc.CreateElement("OwnerID");
           
                OwnerID.InnerText = "0";

            ItemQueryRq.AppendChild(OwnerID);

            
            // OuterXml serializes the whole document, including the declaration and processing
            // instruction, into the string handed to ProcessRequest.
            string inputXML = outputXMLDoc.OuterXml;
            string ticket = string.Empty;
            string resp = string.Empty;
            try
            {
                // Whatever ticket is stored is closed before a new one is opened; any exception,
                // whatever the stored ticket holds, is swallowed so the new session can still
                // begin.
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch { }
            try
            {
                // The ticket opened here is also stored in QBSessionTicket, so the next call ends it.
                // It is also opened on the QBFileName argument, not on the QBFILE setting.
                ticket = CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(ticket, inputXML);
            }
            catch (Exception ex)
            {
                // Only the message and stack trace are logged; resp stays empty, so the finally
                // block below parses nothing and the ref arguments stay as passed.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                // This block runs after success and after a logged exception alike. It has no
                // catch, so an unparsable response or a missing statusSeverity attribute throws
                // out of the method to the caller.
                if (resp != string.Empty)
                {
                    XmlDocument outputXMLdoc = new XmlDocument();
                    outputXMLdoc.LoadXml(resp);
                    string strStatusSeverity = string.Empty;
                    // The severity kept is the one on the last ItemQueryRs node; with one request
                    // that is the only node. If no node matches, the severity stays empty and no
                    // field is read.
                    foreach (XmlNode responseNode in outputXMLdoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemQueryRs"))
                    {
                        strStatusSeverity = responseNode.Attributes["statusSeverity"].Value.ToString();
                    }
                    // Only an Info result leads to reading fields; Warn or Error (for example when
                    // no item has the given full name) leaves all four arguments untouched.
                    if (strStatusSeverity == "Info")
                    {
                        // GetElementsByTagName looks at any depth of the response, so DataExtRet
                        // entries are collected wherever they sit under the returned item.
                        XmlNodeList oNodes = outputXMLdoc.GetElementsByTagName("DataExtRet");
                        foreach (XmlNode node in oNodes)
                        {
                            XmlNode DataExtName = node.SelectSingleNode("DataExtName");
                            // Names other than the four cases are ignored. If a name appears
                            // twice, the later entry overwrites the earlier one: Length "10" then
                            // Length "12" yields length = "12". An entry without DataExtName
                            // throws here.
                            switch (DataExtName.InnerText)
                            {
                                case "Length":
                                    {
                                        // An entry whose DataExtValue child is missing throws a
                                        // NullReferenceException; as noted above, that escapes the
                                        // method.
                                        length = node.SelectSingleNode("DataExtValue").InnerText;                                        
                                        break;
                                    }
                                case "Width":
                                    {
                                        width = node.SelectSingleNode("DataExtValue").InnerText;
                                        break;
                                    }
                                case "Height":
                                    {
                                        height = node.SelectSingleNode("DataExtValue").InnerText;
                                        break;
                                    }
                                case "Weight":
                                    {
                                        weight = node.SelectSingleNode("DataExtValue").InnerText;
                                        break;
                                    }

                            }
                        }
                    }
                }


            }
        
        }


       
        /// <summary>
        /// Returns false only when the item query reports Error or Warn. It returns true for Info,
        /// for an empty response, for any other or absent severity, and after any exception, which
        /// is logged. So a true result does not prove the item was found.
        /// </summary>
        public bool ItemQuery(string itemName, string QBFileName)
        {
            XmlDocument outputXMLDoc = new XmlDocument();
            outputXMLDoc.AppendChild(outputXMLDoc.CreateXmlDeclaration("1.0", null, null));
            outputXMLDoc.AppendChild(outputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = outputXMLDoc.CreateElement("QBXML");
            outputXMLDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = outputXMLDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement ItemQueryRq = outputXMLDoc.CreateElement("ItemQueryRq");
            qbXMLMsgsRq.AppendChild(ItemQueryRq);
            ItemQueryRq.SetAttribute("requestID", "1");
            XmlElement FullName = outputXMLDoc.CreateElement("FullName");
            FullName.InnerText = itemName;
            ItemQueryRq.AppendChild(FullName);
            XmlElement OwnerID = outputXMLDoc.CreateElement("OwnerID");

                OwnerID.InnerText = "0";

            ItemQueryRq.AppendChild(OwnerID);

            
            string inputXML = outputXMLDoc.OuterXml;
            string ticket = string.Empty;
            string resp = string.Empty;
            try
            {
                // Ends the stored session first, as every session-opening method here does, so at
                // most one ticket this class opened stays live at a time.
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);

            }
            catch { }
            try
            {
                // As in GetItemCustomFields, this opens a ticket on QBFileName and also stores it
                // in QBSessionTicket.
                ticket = CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(ticket, inputXML);
                // An empty response string returns true at once, without any parsing.
                if (resp != string.Empty)
                {
                    XmlDocument outputXMLdoc = new XmlDocument();
                    outputXMLdoc.LoadXml(resp);
                    string strStatusSeverity = string.Empty;
                    // As in GetItemCustomFields, the last ItemQueryRs decides the severity; a
                    // missing statusSeverity attribute throws and is caught below, which leads to
                    // the final return true.
                    foreach (XmlNode responseNode in outputXMLdoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemQueryRs"))
                    {
                        strStatusSeverity = responseNode.Attributes["statusSeverity"].Value.ToString();
                    }
                    if (strStatusSeverity == "Info")
                    {
                        return true;
                    }
                    else if (strStatusSeverity == "Error" || strStatusSeverity == "Warn")
                    {
                        return false;
                    }


                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Session, request or parse failures are logged here and then reported as true by
                // the statement below.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            return true;
        }


        /// <summary>
        /// Walks the colon-separated item path from the top level down. For each segment it queries
        /// the partial path, and when that query reports Error or Warn it adds the segment as a new
        /// item of the type in the default account settings, with the earlier segments as its
        /// parent. When the last segment is added with Info, the four custom fields are written for
        /// the full itemName. QBFileName is not passed to any request; sessions use the QBFILE app
        /// setting.
        /// </summary>
        public void CreateQBItem(string itemName, string QBFileName,string length,string width,string height,string weight)
        {
            try
            {
                // The settings are read once per call; their Type selects which add request is
                // built, and their TaxCode and account names fill the optional references.
                DefaultAccountSettings objDA=new DefaultAccountSettings();
                objDA = objDA.GetDefaultAccountSettings();
                
                string[] items = new string[15];
                // Split returns a fresh array that replaces the one allocated above. Example:
                // "Parts:Bolts:M6" gives items = ["Parts", "Bolts", "M6"], so the loop runs three
                // times, once per level.
                items = itemName.Split(':');                
                for (int i = 0; i < items.Length; i++)
                {
                    // j is reset to 0 for each segment and then reused as the counter of every
                    // loop that joins the earlier segments.
                    int j=0;
                    // Empty segments produce no request. For "Parts::M6" the middle segment is
                    // skipped, and because the joins below also skip blank segments, M6 is still
                    // queried as "Parts:M6:".
                    if (items[i] != null && items[i]!=string.Empty)
                    {

                        XmlDocument outputXMLDoc = new XmlDocument();
                        outputXMLDoc.AppendChild(outputXMLDoc.CreateXmlDeclaration("1.0", null, null));
                        outputXMLDoc.AppendChild(outputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                        XmlElement qbXML = outputXMLDoc.CreateElement("QBXML");
                        outputXMLDoc.AppendChild(qbXML);
                        XmlElement qbXMLMsgsRq = outputXMLDoc.CreateElement("QBXMLMsgsRq");
                        qbXML.AppendChild(qbXMLMsgsRq);
                        qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
                        XmlElement ItemQueryRq = outputXMLDoc.CreateElement("ItemQueryRq");
                        qbXMLMsgsRq.AppendChild(ItemQueryRq);
                        ItemQueryRq.SetAttribute("requestID", "1");                       
                        // For deeper segments the query name joins segments 0..i, each trimmed and
                        // followed by a colon. For i = 2 in "Parts:Bolts:M6" that gives FullName
                        // "Parts:Bolts:M6:", trailing colon included. If every joined segment is
                        // blank, no FullName is added.
                        if (i > 0)
                        {
                            if (items[i] != null && items[i] != string.Empty)
                            {
                                XmlElement FullName = outputXMLDoc.CreateElement("FullName");
                                for (j = 0; j <= i; j++)
                                {
                                    if (items[j].Trim() != string.Empty)
                                    {
                                        FullName.InnerText = FullName.InnerText + items[j].Trim() + ":";
                                    }
                                }
                                if (FullName.InnerText != string.Empty)
                                {
                                    ItemQueryRq.AppendChild(FullName);
                                }
                               
                            }
                        }
                        else
                        {
                            // The first segment is queried as it stands, untrimmed and without a
                            // trailing colon, so "Parts" is sent as "Parts".
                            XmlElement FullName = outputXMLDoc.CreateElement("FullName");
                            FullName.InnerText = items[i];
                            ItemQueryRq.AppendChild(FullName);
                        }

                        string inputXML = outputXMLDoc.OuterXml;
                        string resp = string.Empty;
                        try
                        {
                            // Each segment's check runs in its own session: the stored ticket is
                            // ended and a fresh one stored in QBSessionTicket.
                            CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                        }
                        catch { }
                        try
                        {
                            // Unlike ItemQuery, this opens the session on the QBFILE app setting,
                            // not on QBFileName. It stores the new ticket in QBSessionTicket. The
                            // Create and Update custom-field methods rely on that stored ticket.
                            CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CommonUtilities.GetAppSettingValue("QBFILE"), Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                            resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXML);

                        }
                        catch (Exception ex)
                        {
                            CommonUtilities.WriteErrorLog(ex.Message);
                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                        }
                        finally
                        {
                            // Parsing runs here even after a logged exception; with an empty resp
                            // nothing happens and the loop moves on to the next segment. A parse
                            // error here is not caught locally; it reaches the outer catch and
                            // stops the remaining segments.
                            if (resp != string.Empty)
                            {
                                XmlDocument outputXMLdoc = new XmlDocument();
                                outputXMLdoc.LoadXml(resp);
                                string strStatusSeverity = string.Empty;
                                foreach (XmlNode responseNode in outputXMLdoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemQueryRs"))
                                {
                                    strStatusSeverity = responseNode.Attributes["statusSeverity"].Value.ToString();
                                }
                                // The response document is cleared once its severity has been
                                // read; the add branches below build and parse their own
                                // documents.
                                outputXMLdoc.RemoveAll();
                                // An Error or Warn from the query is taken as the cue to add this
                                // segment. An Info result, or no result, adds nothing, so the
                                // custom fields are written only when the last segment is newly
                                // added.
                                if (strStatusSeverity == "Error" || strStatusSeverity == "Warn")
                                {
                                    // The three Type checks are separate ifs, but since Type can
                                    // equal only one string, at most one add branch runs per
                                    // segment. Any other Type adds nothing.
                                    if (objDA.Type == "NonInventoryPart")
                                    {
                                        XmlDocument outputXMLDoc1 = new XmlDocument();
                                        outputXMLDoc1.AppendChild(outputXMLDoc1.CreateXmlDeclaration("1.0", null, null));
                                        outputXMLDoc1.AppendChild(outputXMLDoc1.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                        XmlElement qbXML1 = outputXMLDoc1.CreateElement("QBXML");
                                        outputXMLDoc1.AppendChild(qbXML1);
                                        XmlElement qbXMLMsgsRq1 = outputXMLDoc1.CreateElement("QBXMLMsgsRq");
                                        qbXML1.AppendChild(qbXMLMsgsRq1);
                                        qbXMLMsgsRq1.SetAttribute("onError", "stopOnError");
                                        XmlElement itemAddRq = outputXMLDoc1.CreateElement("ItemNonInventoryAddRq");
                                        qbXMLMsgsRq1.AppendChild(itemAddRq);
                                        itemAddRq.SetAttribute("requestID", "1");
                                        XmlElement itemAdd = outputXMLDoc1.CreateElement("ItemNonInventoryAdd");
                                        itemAddRq.AppendChild(itemAdd);
                                        XmlElement Name = outputXMLDoc1.CreateElement("Name");
                                        // The new item's Name is the bare segment, untrimmed, for
                                        // example "Bolts", while its position in the tree comes
                                        // from ParentRef.
                                        Name.InnerText = items[i];
                                        itemAdd.AppendChild(Name);

                                        

                                        // ParentRef joins only the earlier segments 0..i-1. For i
                                        // = 1 in "Parts:Bolts:M6" that is "Parts:", and for i = 2
                                        // it is "Parts:Bolts:". For i = 0 no ParentRef is added,
                                        // so the first segment becomes a top-level item.
                                        if (i > 0 && items[i] != null && items[i] != string.Empty)
                                        {
                                            XmlElement FullName = outputXMLDoc1.CreateElement("FullName");
                                            for (j = 0; j <= (i - 1); j++)
                                            {
                                                if (items[j].Trim() != string.Empty)
                                                {
                                                    FullName.InnerText = FullName.InnerText + items[j].Trim() + ":";
                                                }
                                            }
                                            if (FullName.InnerText != string.Empty)
                                            {
                                                XmlElement ParentRef = outputXMLDoc1.CreateElement("ParentRef");
                                                itemAdd.AppendChild(ParentRef);
                                                ParentRef.AppendChild(FullName);

                                            }
                                        }

                                        // A sales tax code reference is added only when the
                                        // configured TaxCode is non-empty and shorter than four
                                        // characters; otherwise the request carries none.
                                        if (objDA.TaxCode != string.Empty && (objDA.TaxCode).Length < 4)
                                        {
                                            XmlElement SalesTaxCodeRef = outputXMLDoc1.CreateElement("SalesTaxCodeRef");
                                            itemAdd.AppendChild(SalesTaxCodeRef);
                                            XmlElement FullName = outputXMLDoc1.CreateElement("FullName");
                                            FullName.InnerText = objDA.TaxCode;
                                            SalesTaxCodeRef.AppendChild(FullName);
                                        }
                                        // SalesOrPurchase is built first and attached only when
                                        // flag shows it received an AccountRef, so an empty
                                        // IncomeAccount leaves the element out rather than sending
                                        // it empty.
                                        XmlElement ST = outputXMLDoc1.CreateElement("SalesOrPurchase");
                                        Boolean flag = false;
                                        if (objDA.IncomeAccount != string.Empty)
                                        {
                                            XmlElement SPPI = outputXMLDoc1.CreateElement("AccountRef");
                                            ST.AppendChild(SPPI);
                                            XmlElement fname1 = outputXMLDoc1.CreateElement("FullName");
                                            fname1.InnerText = objDA.IncomeAccount;//Assign Income Account
                                            SPPI.AppendChild(fname1);
                                            flag = true;
                                        }
                                        

                                        if (flag)
                                        {
                                            itemAdd.AppendChild(ST);
                                        }
                                        string inputXML1 = outputXMLDoc1.OuterXml;
                                        string resp1 = string.Empty;
                                        try
                                        {
                                            CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                                        }
                                        catch { }
                                        try
                                        {
                                            // The add is sent in yet another new session on the
                                            // QBFILE setting, replacing the ticket stored for the
                                            // query above.
                                            CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CommonUtilities.GetAppSettingValue("QBFILE"), Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                                            resp1 = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXML1);

                                            if (resp1 != string.Empty)
                                            {
                                                XmlDocument outputXMLdoc1 = new XmlDocument();
                                                outputXMLdoc1.LoadXml(resp1);
                                                string strStatusSeverity1 = string.Empty;
                                                string strStatusMessage1 = string.Empty;
                                                foreach (XmlNode responseNode1 in outputXMLdoc1.SelectNodes("/QBXML/QBXMLMsgsRs/ItemNonInventoryAddRs"))
                                                {
                                                    strStatusSeverity1 = responseNode1.Attributes["statusSeverity"].Value.ToString();
                                                    strStatusMessage1 = responseNode1.Attributes["statusMessage"].Value.ToString();
                                                    // The custom fields are written only for the last
                                                    // segment and only when its add reports Info. They
                                                    // use the full itemName, for example
                                                    // "Parts:Bolts:M6", not the joined name with a
                                                    // trailing colon. Each ItemDataFieldsQuery call
                                                    // below opens its own session in turn.
                                                    if (i == items.Length - 1 && strStatusSeverity1 == "Info")
                                                    {
                                                        ItemDataFieldsQuery(itemName, "Length", length);
                                                        ItemDataFieldsQuery(itemName, "Width", width);
                                                        ItemDataFieldsQuery(itemName, "Height", height);
                                                        ItemDataFieldsQuery(itemName, "Weight", weight);
                                                    }
                                                    // Error and Warn results are logged with their
                                                    // statusMessage text and the loop goes on; a missing
                                                    // statusMessage attribute throws and is logged by
                                                    // the catch below.
                                                    if (strStatusSeverity1 == "Error" || strStatusSeverity1 == "Warn")
                                                    {
                                                        CommonUtilities.WriteErrorLog(strStatusMessage1);
                                                    }
                                                }
                                            }

                                        }
                                        catch (Exception ex)
                                        {
                                            CommonUtilities.WriteErrorLog(ex.Message);
                                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                                        }
                                    }
                                    // Builds the same request as the non-inventory branch, with
                                    // only the element names changed to ItemServiceAddRq and
                                    // ItemServiceAdd. The parent path, tax code and income account
                                    // rules are identical.
                                    if (objDA.Type == "Service")
                                    {
                                        XmlDocument outputXMLDoc1 = new XmlDocument();
                                        outputXMLDoc1.AppendChild(outputXMLDoc1.CreateXmlDeclaration("1.0", null, null));
                                        outputXMLDoc1.AppendChild(outputXMLDoc1.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                        XmlElement qbXML1 = outputXMLDoc1.CreateElement("QBXML");
                                        outputXMLDoc1.AppendChild(qbXML1);
                                        XmlElement qbXMLMsgsRq1 = outputXMLDoc1.CreateElement("QBXMLMsgsRq");
                                        qbXML1.AppendChild(qbXMLMsgsRq1);
                                        qbXMLMsgsRq1.SetAttribute("onError", "stopOnError");
                                        XmlElement itemAddRq = outputXMLDoc1.CreateElement("ItemServiceAddRq");
                                        qbXMLMsgsRq1.AppendChild(itemAddRq);
                                        itemAddRq.SetAttribute("requestID", "1");
                                        XmlElement itemAdd = outputXMLDoc1.CreateElement("ItemServiceAdd");
                                        itemAddRq.AppendChild(itemAdd);
                                        XmlElement Name = outputXMLDoc1.CreateElement("Name");
                                        Name.InnerText = items[i];
                                        itemAdd.AppendChild(Name);

                                        

                                        // Same parent join as the non-inventory branch: segments
                                        // 0..i-1, trimmed and blank-skipped, each followed by a
                                        // colon.
                                        if (i > 0 && items[i] != null && items[i] != string.Empty)
                                        {
                                            XmlElement FullName = outputXMLDoc1.CreateElement("FullName");
                                            for (j = 0; j <= (i - 1); j++)
                                            {
                                                if (items[j].Trim() != string.Empty)
                                                {
                                                    FullName.InnerText = FullName.InnerText + items[j].Trim() + ":";
                                                }
                                            }
                                            if (FullName.InnerText != string.Empty)
                                            {
                                                XmlElement ParentRef = outputXMLDoc1.CreateElement("ParentRef");
                                                itemAdd.AppendChild(ParentRef);
                                                ParentRef.AppendChild(FullName);

                                            }
                                        }

                                        if (objDA.TaxCode != string.Empty && (objDA.TaxCode).Length < 4)
                                        {

                                            XmlElement SalesTaxCodeRef = outputXMLDoc1.CreateElement("SalesTaxCodeRef");
                                            itemAdd.AppendChild(SalesTaxCodeRef);
                                            XmlElement FullName = outputXMLDoc1.CreateElement("FullName");
                                            FullName.InnerText = objDA.TaxCode;
                                            SalesTaxCodeRef.AppendChild(FullName);
                                        }
                                        XmlElement ST = outputXMLDoc1.CreateElement("SalesOrPurchase");
                                        Boolean flag = false;
                                        if (objDA.IncomeAccount != string.Empty)
                                        {
                                            XmlElement SPPI = outputXMLDoc1.CreateElement("AccountRef");
                                            ST.AppendChild(SPPI);
                                            XmlElement fname1 = outputXMLDoc1.CreateElement("FullName");
                                            fname1.InnerText = objDA.IncomeAccount;
                                            SPPI.AppendChild(fname1);
                                            flag = true;
                                        }

                                        if (flag)
                                        {
                                            itemAdd.AppendChild(ST);
                                        }
                                        string inputXML1 = outputXMLDoc1.OuterXml;
                                        string resp1 = string.Empty;
                                        try
                                        {
                                            CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                                        }
                                        catch { }
                                        try
                                        {
                                            CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CommonUtilities.GetAppSettingValue("QBFILE"), Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                                            resp1 = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXML1);

                                            if (resp1 != string.Empty)
                                            {
                                                XmlDocument outputXMLdoc1 = new XmlDocument();
                                                outputXMLdoc1.LoadXml(resp1);
                                                string strStatusSeverity1 = string.Empty;
                                                string strStatusMessage1 = string.Empty;
                                                // Only ItemServiceAddRs nodes are read, matching the
                                                // request type sent above.
                                                foreach (XmlNode responseNode1 in outputXMLdoc1.SelectNodes("/QBXML/QBXMLMsgsRs/ItemServiceAddRs"))
                                                {
                                                    strStatusSeverity1 = responseNode1.Attributes["statusSeverity"].Value.ToString();
                                                    strStatusMessage1 = responseNode1.Attributes["statusMessage"].Value.ToString();
                                                    if (i == items.Length - 1 && strStatusSeverity1 == "Info")
                                                    {
                                                        ItemDataFieldsQuery(itemName, "Length", length);
                                                        ItemDataFieldsQuery(itemName, "Width", width);
                                                        ItemDataFieldsQuery(itemName, "Height", height);
                                                        ItemDataFieldsQuery(itemName, "Weight", weight);
                                                    }
                                                    if (strStatusSeverity1 == "Error" || strStatusSeverity1 == "Warn")
                                                    {
                                                        CommonUtilities.WriteErrorLog(strStatusMessage1);
                                                    }
                                                }
                                            }

                                        }
                                        catch (Exception ex)
                                        {
                                            CommonUtilities.WriteErrorLog(ex.Message);
                                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                                        }
                                    }
                                    // The inventory-part request puts its account references
                                    // directly on ItemInventoryAdd (income, cost of goods sold and
                                    // asset) and has no SalesOrPurchase wrapper.
                                    if (objDA.Type == "InventoryPart")
                                    {
                                        XmlDocument outputXMLDoc1 = new XmlDocument();
                                        outputXMLDoc1.AppendChild(outputXMLDoc1.CreateXmlDeclaration("1.0", null, null));
                                        outputXMLDoc1.AppendChild(outputXMLDoc1.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                        XmlElement qbXML1 = outputXMLDoc1.CreateElement("QBXML");
                                        outputXMLDoc1.AppendChild(qbXML1);
                                        XmlElement qbXMLMsgsRq1 = outputXMLDoc1.CreateElement("QBXMLMsgsRq");
                                        qbXML1.AppendChild(qbXMLMsgsRq1);
                                        qbXMLMsgsRq1.SetAttribute("onError", "stopOnError");
                                        XmlElement itemAddRq = outputXMLDoc1.CreateElement("ItemInventoryAddRq");
                                        qbXMLMsgsRq1.AppendChild(itemAddRq);
                                        itemAddRq.SetAttribute("requestID", "1");
                                        XmlElement itemAdd = outputXMLDoc1.CreateElement("ItemInventoryAdd");
                                        itemAddRq.AppendChild(itemAdd);
                                        XmlElement Name = outputXMLDoc1.CreateElement("Name");
                                        Name.InnerText = items[i];
                                        itemAdd.AppendChild(Name);

                                        if (i > 0 && items[i] != null && items[i] != string.Empty)
                                        {
                                            XmlElement FullName = outputXMLDoc1.CreateElement("FullName");
                                            for (j = 0; j <= (i - 1); j++)
                                            {
                                                if (items[j].Trim() != string.Empty)
                                                {
                                                    FullName.InnerText = FullName.InnerText + items[j].Trim() + ":";
                                                }
                                            }
                                            if (FullName.InnerText != string.Empty)
                                            {
                                                XmlElement ParentRef = outputXMLDoc1.CreateElement("ParentRef");
                                                itemAdd.AppendChild(ParentRef);
                                                ParentRef.AppendChild(FullName);
                                            }
                                        }
                                       

                                        if (objDA.TaxCode != string.Empty && (objDA.TaxCode).Length < 4)
                                        {
                                            XmlElement SalesTaxCodeRef = outputXMLDoc1.CreateElement("SalesTaxCodeRef");
                                            itemAdd.AppendChild(SalesTaxCodeRef);
                                            XmlElement FullName = outputXMLDoc1.CreateElement("FullName");
                                            FullName.InnerText = objDA.TaxCode;
                                            SalesTaxCodeRef.AppendChild(FullName);
                                        }
                                        // Each of the three account references is added
                                        // independently and only when its setting is non-empty, so
                                        // any subset may be sent.
                                        if (objDA.IncomeAccount != string.Empty)
                                        {
                                            XmlElement IS = outputXMLDoc1.CreateElement("IncomeAccountRef");
                                            itemAdd.AppendChild(IS);
                                            XmlElement fname = outputXMLDoc1.CreateElement("FullName");
                                            fname.InnerText = objDA.IncomeAccount;
                                            IS.AppendChild(fname);
                                        }
                                        if (objDA.COGSAccount != string.Empty)
                                        {
                                            XmlElement ES = outputXMLDoc1.CreateElement("COGSAccountRef");
                                            itemAdd.AppendChild(ES);
                                            XmlElement fname = outputXMLDoc1.CreateElement("FullName");
                                            fname.InnerText = objDA.COGSAccount;
                                            ES.AppendChild(fname);
                                        }
                                        if (objDA.AssetAccount != string.Empty)
                                        {
                                            XmlElement SPPI = outputXMLDoc1.CreateElement("AssetAccountRef");
                                            itemAdd.AppendChild(SPPI);
                                            XmlElement fname = outputXMLDoc1.CreateElement("FullName");
                                            fname.InnerText = objDA.AssetAccount;
                                            SPPI.AppendChild(fname);
                                        }

                                        string inputXML1 = outputXMLDoc1.OuterXml;
                                        string resp1 = string.Empty;
                                        try
                                        {
                                            CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                                        }
                                        catch { }
                                        try
                                        {
                                            // As in the other branches, the stored ticket is
                                            // replaced before the add request goes out, and the
                                            // custom-field writes that may follow open their own
                                            // sessions in turn.
                                            CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CommonUtilities.GetAppSettingValue("QBFILE"), Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                                            resp1 = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXML1);
                                            if (resp1 != string.Empty)
                                            {
                                                XmlDocument outputXMLdoc1 = new XmlDocument();
                                                outputXMLdoc1.LoadXml(resp1);
                                                string strStatusSeverity1 = string.Empty;
                                                string strStatusMessage1 = string.Empty;
                                                // Only ItemInventoryAddRs nodes are read; the
                                                // last-segment Info check below triggers the same
                                                // four custom-field writes as the other branches.
                                                foreach (XmlNode responseNode1 in outputXMLdoc1.SelectNodes("/QBXML/QBXMLMsgsRs/ItemInventoryAddRs"))
                                                {
                                                    strStatusSeverity1 = responseNode1.Attributes["statusSeverity"].Value.ToString();
                                                    strStatusMessage1 = responseNode1.Attributes["statusMessage"].Value.ToString();
                                                    if (i == items.Length - 1 && strStatusSeverity1 == "Info")
                                                    {
                                                        ItemDataFieldsQuery(itemName, "Length", length);
                                                        ItemDataFieldsQuery(itemName, "Width", width);
                                                        ItemDataFieldsQuery(itemName, "Height", height);
                                                        ItemDataFieldsQuery(itemName, "Weight", weight);
                                                    }
                                                    if (strStatusSeverity1 == "Error" || strStatusSeverity1 == "Warn")
                                                    {
                                                        CommonUtilities.WriteErrorLog(strStatusMessage1);
                                                    }
                                                }
                                            }

                                        }
                                        catch (Exception ex)
                                        {
                                            CommonUtilities.WriteErrorLog(ex.Message);
                                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                                        }



                                    }


                                }
                            
                            }
                        }
                       
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached by exceptions not caught in the inner blocks, such as a failed settings
                // load, an unparsable query response or a missing severity attribute on the query
                // result. The remaining segments are then not processed.
                CommonUtilities.WriteErrorLog(ex.Message.ToString());
                CommonUtilities.WriteErrorLog(ex.StackTrace.ToString());
            }
        }


        /// <summary>
        /// Rewrites all four custom fields of an existing item through ItemDataFieldsQuery, one
        /// name after another. QBFileName is not used; every request goes to the file in the QBFILE
        /// app setting.
        /// </summary>
        public void UpdateQBItem(string itemName, string QBFileName,string length,string width,string height,string weight)
        {
            DefaultAccountSettings objDA = new DefaultAccountSettings();
            objDA = objDA.GetDefaultAccountSettings();

            // The four calls run one after another, and each ends the previous session and opens a
            // new one, so after this method QBSessionTicket holds the ticket opened by the Weight
            // call or by its define step.
            ItemDataFieldsQuery(itemName, "Length", length);
            ItemDataFieldsQuery(itemName, "Width", width);
            ItemDataFieldsQuery(itemName, "Height", height);
            ItemDataFieldsQuery(itemName, "Weight", weight);

        }

        /// <summary>
        /// Decides how to write one custom field. It lists the custom-field definitions assigned to
        /// items. If one matches DataExtName and the name is Length, Width, Height or Weight, the
        /// value is modified in place. Otherwise the field is defined and then added to the item.
        /// All shown callers pass one of those four names.
        /// </summary>
        public void ItemDataFieldsQuery(string itemName, string DataExtName, string DataExtValue)
        {

            XmlDocument outputXMLDoc = new XmlDocument();
            outputXMLDoc.AppendChild(outputXMLDoc.CreateXmlDeclaration("1.0", null, null));
            outputXMLDoc.AppendChild(outputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = outputXMLDoc.CreateElement("QBXML");
            outputXMLDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = outputXMLDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement dataExtDefQueryRq = outputXMLDoc.CreateElement("DataExtDefQueryRq");
            qbXMLMsgsRq.AppendChild(dataExtDefQueryRq);
            dataExtDefQueryRq.SetAttribute("requestID", "1");
            // The query asks only for definitions assigned to items, and IncludeRetElement trims
            // each returned definition to its DataExtName, which is all the loop below compares.
            XmlElement AssignToObject = outputXMLDoc.CreateElement("AssignToObject");
            AssignToObject.InnerText = "Item";
            dataExtDefQueryRq.AppendChild(AssignToObject);
            XmlElement IncludeRetElement = outputXMLDoc.CreateElement("IncludeRetElement");
            IncludeRetElement.InnerText = "DataExtName";
            dataExtDefQueryRq.AppendChild(IncludeRetElement);


            string inputXML = outputXMLDoc.OuterXml;
            string resp = string.Empty;

            try
            {
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch { }
            try
            {
                // The ticket stored here is the one UpdateItemDataExtfields sends on when a match
                // is found, so it must not be ended before that call.
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CommonUtilities.GetAppSettingValue("QBFILE"), Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXML);
                if (resp != string.Empty)
                {
                    XmlDocument outputXMLdoc = new XmlDocument();
                    outputXMLdoc.LoadXml(resp);
                    bool found = false;
                    // The loop stops on the iteration after the first match, so duplicate
                    // definitions trigger only one modify call. A definition node without
                    // DataExtName throws, and the exception is logged below.
                    XmlNodeList oNodes = outputXMLdoc.GetElementsByTagName("DataExtDefRet");
                    foreach (XmlNode node in oNodes)
                    {
                        if (found == true)
                            break;
                        XmlNode oname = node.SelectSingleNode("DataExtName");
                        if (oname.InnerText == DataExtName)
                        {
                            // The switch only admits the four known names; a matching definition
                            // under any other name leaves found false and falls through to
                            // define-and-add.
                            switch (DataExtName)
                            {
                                case "Length":
                                    {
                                        found = true;
                                        UpdateItemDataExtfields(itemName, DataExtName, DataExtValue);
                                        break;
                                    }
                                case "Width":
                                    {
                                        found = true;
                                        UpdateItemDataExtfields(itemName, DataExtName, DataExtValue);
                                        break;
                                    }
                                case "Height":
                                    {
                                        found = true;
                                        UpdateItemDataExtfields(itemName, DataExtName, DataExtValue);
                                        break;
                                    }
                                case "Weight":
                                    {
                                        found = true;
                                        UpdateItemDataExtfields(itemName, DataExtName, DataExtValue);
                                        break;
                                    }

                            }


                        }
                    }
                    // The order matters: DefineItemDataExtFields opens a new session and stores
                    // its ticket, and CreateItemDataExtFields sends on that stored ticket without
                    // opening one. If the define fails, for example because the definition already
                    // exists, it only logs, and the add is still attempted.
                    if (found != true)
                    {
                        DefineItemDataExtFields(itemName, DataExtName, DataExtValue);
                        CreateItemDataExtFields(itemName, DataExtName, DataExtValue);
                    }

                }
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
        }

        /// <summary>
        /// Creates one custom-field definition, named by DataExtName and assigned to items;
        /// ItemName and DataExtValue do not go into the request. It also leaves a fresh session
        /// ticket in QBSessionTicket for the next call to use.
        /// </summary>
        public void DefineItemDataExtFields(string ItemName, string DataExtName, string DataExtValue)
        {
            XmlDocument outputXMLDoc = new XmlDocument();
            outputXMLDoc.AppendChild(outputXMLDoc.CreateXmlDeclaration("1.0", null, null));
            outputXMLDoc.AppendChild(outputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = outputXMLDoc.CreateElement("QBXML");
            outputXMLDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = outputXMLDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement dataExtDefAddRq = outputXMLDoc.CreateElement("DataExtDefAddRq");
            qbXMLMsgsRq.AppendChild(dataExtDefAddRq);
            dataExtDefAddRq.SetAttribute("requestID", "1");
            XmlElement dataExtDefAdd = outputXMLDoc.CreateElement("DataExtDefAdd");
            dataExtDefAddRq.AppendChild(dataExtDefAdd);
            // The same owner value "0" is used as in the queries and in the add and modify
            // requests, so the definition is found under the owner the other requests use.
            XmlElement OID = outputXMLDoc.CreateElement("OwnerID");
            OID.InnerText = "0";
            dataExtDefAdd.AppendChild(OID);
            XmlElement dataExtName = outputXMLDoc.CreateElement("DataExtName");
            dataExtName.InnerText = DataExtName;
            dataExtDefAdd.AppendChild(dataExtName);
            XmlElement DataExtType = outputXMLDoc.CreateElement("DataExtType");
            // Every definition made here gets this one fixed type, whichever of the four names is
            // being defined, so all four fields accept the same kind of value.
            DataExtType.InnerText = "STR255TYPE";
            dataExtDefAdd.AppendChild(DataExtType);
            XmlElement assignToObject = outputXMLDoc.CreateElement("AssignToObject");
            assignToObject.InnerText = "Item";
            dataExtDefAdd.AppendChild(assignToObject);

            string inputXML = outputXMLDoc.OuterXml;
            string resp = string.Empty;

            try
            {
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch { }
            try
            {
                // This new ticket is the session CreateItemDataExtFields relies on, because that
                // method never begins one of its own.
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CommonUtilities.GetAppSettingValue("QBFILE"), Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXML);
                if (resp != string.Empty)
                {
                    XmlDocument outputXMLdoc = new XmlDocument();
                    outputXMLdoc.LoadXml(resp);
                    string strStatusSeverity = string.Empty;
                    string strStatusMessage = string.Empty;
                    // Error or Warn results are logged with their message and do not stop the
                    // caller; ItemDataFieldsQuery goes on to add the value regardless.
                    foreach (XmlNode responseNode in outputXMLdoc.SelectNodes("/QBXML/QBXMLMsgsRs/DataExtDefAddRs"))
                    {
                        strStatusSeverity = responseNode.Attributes["statusSeverity"].Value.ToString();
                        strStatusMessage = responseNode.Attributes["statusMessage"].Value.ToString();
                        if (strStatusSeverity == "Error" || strStatusSeverity == "Warn")
                        {
                            CommonUtilities.WriteErrorLog(strStatusMessage);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
}

        /// <summary>
        /// Attaches a value for a defined custom field to the item whose full name is ItemName. It
        /// must be called while QBSessionTicket holds an open session, as it is right after
        /// DefineItemDataExtFields.
        /// </summary>
        public void CreateItemDataExtFields(string ItemName, string DataExtName, string DataExtValue)
        {
            

            XmlDocument outputXMLDoc = new XmlDocument();
            outputXMLDoc.AppendChild(outputXMLDoc.CreateXmlDeclaration("1.0", null, null));
            outputXMLDoc.AppendChild(outputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = outputXMLDoc.CreateElement("QBXML");
            outputXMLDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = outputXMLDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement dataExtDefAddRq = outputXMLDoc.CreateElement("DataExtAddRq");
            qbXMLMsgsRq.AppendChild(dataExtDefAddRq);
            dataExtDefAddRq.SetAttribute("requestID", "1");
            XmlElement dataExtDefAdd = outputXMLDoc.CreateElement("DataExtAdd");
            dataExtDefAddRq.AppendChild(dataExtDefAdd);
            XmlElement OID = outputXMLDoc.CreateElement("OwnerID");
            OID.InnerText = "0";
            dataExtDefAdd.AppendChild(OID);
            XmlElement dataExtName = outputXMLDoc.CreateElement("DataExtName");
            dataExtName.InnerText = DataExtName;
            dataExtDefAdd.AppendChild(dataExtName);
            // ListDataExtType "Item" together with ListObjRef/FullName tells the processor which
            // list record gets the value; ItemName must be the item's full name, for example
            // "Parts:Bolts:M6".
            XmlElement DataExtType = outputXMLDoc.CreateElement("ListDataExtType");
            DataExtType.InnerText = "Item";
            dataExtDefAdd.AppendChild(DataExtType);
            XmlElement ListObjRef = outputXMLDoc.CreateElement("ListObjRef");
            dataExtDefAdd.AppendChild(ListObjRef);
            XmlElement FullName = outputXMLDoc.CreateElement("FullName");
            FullName.InnerText = ItemName;
            ListObjRef.AppendChild(FullName);
            XmlElement DataExtValue1 = outputXMLDoc.CreateElement("DataExtValue");
            DataExtValue1.InnerText = DataExtValue;
            dataExtDefAdd.AppendChild(DataExtValue1);
            string inputXML = outputXMLDoc.OuterXml;
            string resp = string.Empty;
            try
            {
                // No EndSession or BeginSession happens here; the request goes out on the stored
                // ticket, so if that ticket has been ended, the failure is logged below and no
                // value is written.
                resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXML);
                if (resp != string.Empty)
                {
                    XmlDocument outputXMLdoc = new XmlDocument();
                    outputXMLdoc.LoadXml(resp);
                    string strStatusSeverity = string.Empty;
                    string strStatusMessage = string.Empty;
                    // Only DataExtAddRs nodes are read; each Error or Warn is logged with its
                    // statusMessage, and Info results are not reported back to the caller.
                    foreach (XmlNode responseNode in outputXMLdoc.SelectNodes("/QBXML/QBXMLMsgsRs/DataExtAddRs"))
                    {
                        strStatusSeverity = responseNode.Attributes["statusSeverity"].Value.ToString();
                        strStatusMessage = responseNode.Attributes["statusMessage"].Value.ToString();
                        if (strStatusSeverity == "Error" || strStatusSeverity == "Warn")
                        {
                            CommonUtilities.WriteErrorLog(strStatusMessage);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
        }

        /// <summary>
        /// Modifies the existing value of a custom field on the named item, building the same body
        /// as CreateItemDataExtFields under DataExtModRq and DataExtMod. ItemDataFieldsQuery calls
        /// it only after its own query found a matching definition, inside the session that query
        /// opened.
        /// </summary>
        public void UpdateItemDataExtfields(string ItemName, string DataExtName, string DataExtValue)
        {
            
            XmlDocument outputXMLDoc = new XmlDocument();
            outputXMLDoc.AppendChild(outputXMLDoc.CreateXmlDeclaration("1.0", null, null));
            outputXMLDoc.AppendChild(outputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = outputXMLDoc.CreateElement("QBXML");
            outputXMLDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = outputXMLDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement dataExtDefAddRq = outputXMLDoc.CreateElement("DataExtModRq");
            qbXMLMsgsRq.AppendChild(dataExtDefAddRq);
            dataExtDefAddRq.SetAttribute("requestID", "1");
            XmlElement dataExtDefAdd = outputXMLDoc.CreateElement("DataExtMod");
            dataExtDefAddRq.AppendChild(dataExtDefAdd);
            XmlElement OID = outputXMLDoc.CreateElement("OwnerID");
            OID.InnerText = "0";
            dataExtDefAdd.AppendChild(OID);
            XmlElement dataExtName = outputXMLDoc.CreateElement("DataExtName");
            dataExtName.InnerText = DataExtName;
            dataExtDefAdd.AppendChild(dataExtName);
            XmlElement DataExtType = outputXMLDoc.CreateElement("ListDataExtType");
            DataExtType.InnerText = "Item";
            dataExtDefAdd.AppendChild(DataExtType);
            XmlElement ListObjRef = outputXMLDoc.CreateElement("ListObjRef");
            dataExtDefAdd.AppendChild(ListObjRef);
            XmlElement FullName = outputXMLDoc.CreateElement("FullName");
            FullName.InnerText = ItemName;
            ListObjRef.AppendChild(FullName);
            XmlElement DataExtValue1 = outputXMLDoc.CreateElement("DataExtValue");
            DataExtValue1.InnerText = DataExtValue;
            dataExtDefAdd.AppendChild(DataExtValue1);
            string inputXML = outputXMLDoc.OuterXml;
            string resp = string.Empty;
            try
            {
                // The request goes out on the ticket ItemDataFieldsQuery stored just before; this
                // method opens no session of its own.
                resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXML);
                if (resp != string.Empty)
                {
                    XmlDocument outputXMLdoc = new XmlDocument();
                    outputXMLdoc.LoadXml(resp);
                    string strStatusSeverity = string.Empty;
                    string strStatusMessage = string.Empty;
                    // Only DataExtModRs nodes are read. A modify that fails, for example when the
                    // item has no value for this field yet, is logged here and not retried as an
                    // add.
                    foreach (XmlNode responseNode in outputXMLdoc.SelectNodes("/QBXML/QBXMLMsgsRs/DataExtModRs"))
                    {
                        strStatusSeverity = responseNode.Attributes["statusSeverity"].Value.ToString();
                        strStatusMessage = responseNode.Attributes["statusMessage"].Value.ToString();
                        if (strStatusSeverity == "Error" || strStatusSeverity == "Warn")
                        {
                            CommonUtilities.WriteErrorLog(strStatusMessage);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
        }

    }
}
