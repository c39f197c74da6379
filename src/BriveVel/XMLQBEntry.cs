/*
 * Sends qbXML requests to QuickBooks through the request processor and session ticket held by the
 * CommonUtilities singleton. Each public method first ends whatever session that ticket names,
 * ignoring any failure, and then begins a new session before ProcessRequest, so calls can follow
 * one another without the caller managing sessions. ExportXMLToQuickBooks sends an Add request.
 * checkAndGetXMLRefNoExistInQuickBook queries by reference number and yields the TxnID and
 * EditSequence. UpdateXMLInQuickBooks takes those two values and rewrites a saved Add request into
 * a Mod request. Results come back as a bool plus text appended to the caller's statusMessage.
 */
using System;
using System.Text;
using System.Collections;
using System.Windows.Forms;
using System.Xml;

namespace BriveVel
{
    public class XMLQBEntry
    {

        /// <summary>
        /// Saves the request to a file, sends it, and appends each AddRs statusMessage to
        /// statusMessage. Returns false when no response came back, after adding a validation
        /// message for the request, or when any statusSeverity is Error; otherwise returns true.
        /// </summary>
        public bool ExportXMLToQuickBooks(ref StringBuilder statusMessage, string AppName, string importType, XmlDocument requestXmlDoc)
        {
            
            string responseText = string.Empty;
            string ResponseMsg = string.Empty;
            string requestFilePath = string.Empty;

            try
            {

                requestFilePath = CommonUtilities.GetInstance().SaveRequestFile(requestXmlDoc);
                try
                {
                    // Closes the session left from an earlier call; a failure is ignored because
                    // there may be no open session.
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                // The new ticket is stored back on the shared CommonUtilities object, where the
                // next call will end it.
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);

                responseText = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, requestXmlDoc.OuterXml);
            }
            catch (Exception Ex)
            {
               // Exceptions are only logged; responseText stays empty, and the empty check below
               // turns that into a false result.
               CommonUtilities.WriteErrorLog(Ex.Message);
               CommonUtilities.WriteErrorLog(Ex.StackTrace);
            }
            finally
            {
                if (responseText != string.Empty)
                {
                    XmlDocument responseXmlDoc = new XmlDocument();
                    responseXmlDoc.LoadXml(responseText);
                    // importType builds the element name, so "Invoice" selects
                    // /QBXML/QBXMLMsgsRs/InvoiceAddRs; messages from several responses are joined
                    // with no separator.
                    foreach (XmlNode node in responseXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + importType + "AddRs"))
                    {
                        string listID = node.Attributes["statusSeverity"].Value.ToString();
                        ResponseMsg += node.Attributes["statusMessage"].Value.ToString();
                    }

                    statusMessage.AppendLine();
                    statusMessage.AppendLine();
                    statusMessage.Append(ResponseMsg);

                    // The response is saved using the request file path returned by
                    // SaveRequestFile, which pairs it with its request.
                    CommonUtilities.GetInstance().SaveResponseFile(responseText, requestFilePath);
                }              

            }
            if (responseText == string.Empty)
            {
                ResponseMsg += "\n ";
                // With no response, the text from ValidMessageofqbXML about the request is shown
                // instead, between line-break markers.
                ResponseMsg += CommonUtilities.GetInstance().ValidMessageofqbXML(requestXmlDoc.OuterXml);
                ResponseMsg += "\n ";
                statusMessage.AppendLine();
                statusMessage.AppendLine();
                statusMessage.Append(ResponseMsg);
                return false;
            }
            // This is a plain text search, so a single Error anywhere in the response fails the
            // whole call.
            if (responseText.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Queries QuickBooks for a transaction of importType with the given RefNumber. Returns a
        /// Hashtable with at most one entry, keyed by TxnID with EditSequence as the value. An
        /// empty table means no usable match: a send failure, an empty response, or any Error or
        /// Warn status.
        /// </summary>
        public Hashtable checkAndGetXMLRefNoExistInQuickBook(string RefNo,string AppName, string importType)
        {
            XmlDocument requestXMLDoc = new XmlDocument();
            Hashtable EditSequenceandListID = new Hashtable();
            requestXMLDoc.AppendChild(requestXMLDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            requestXMLDoc.AppendChild(requestXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = requestXMLDoc.CreateElement("QBXML");
            requestXMLDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = requestXMLDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            // stopOnError makes QuickBooks stop processing at the first failing request in the
            // message set.
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            // The query element name comes from importType; for example, "Invoice" gives
            // InvoiceQueryRq.
            XmlElement InvoiceQueryRq = requestXMLDoc.CreateElement(importType+"QueryRq");
            qbXMLMsgsRq.AppendChild(InvoiceQueryRq);
            XmlElement RefNumber = requestXMLDoc.CreateElement("RefNumber");
            RefNumber.InnerText = RefNo;
            InvoiceQueryRq.AppendChild(RefNumber);
            //Response Message
            string responseText = string.Empty;
            try
            {
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);

                responseText = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, requestXMLDoc.OuterXml);
            }
            catch (Exception Ex)
            {
               CommonUtilities.WriteErrorLog(Ex.Message);
               CommonUtilities.WriteErrorLog(Ex.StackTrace);
                // Unlike the other methods, a failure here ends the call at once and returns the
                // empty table.
                return EditSequenceandListID;

            }
            if (responseText == string.Empty)
            {
                return EditSequenceandListID;
            }
            if (responseText.Contains("statusSeverity=\"Error\""))
            {
                return EditSequenceandListID;
            }
            // Warn also yields the empty table, so a warning response is treated the same as no
            // match.
            if (responseText.Contains("statusSeverity=\"Warn\""))
            {
                return EditSequenceandListID;
            }


            string ID = string.Empty;
            string EditSequence = string.Empty;

            XmlDocument responseXmlDoc = new XmlDocument();
            responseXmlDoc.LoadXml(responseText);
            // If several transactions match, each Ret node overwrites ID and EditSequence, so the
            // last node that carries each value wins.
            foreach (XmlNode node in responseXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + importType + "QueryRs/" + importType + "Ret"))
            {
                if (node.SelectSingleNode("TxnID") != null)
                {
                    ID = node.SelectSingleNode("TxnID").InnerText.ToString();
                }
                if (node.SelectSingleNode("EditSequence") != null)
                {
                    EditSequence = node.SelectSingleNode("EditSequence").InnerText.ToString();
                }
            }
            // An update needs both values; if either is missing, the table stays empty.
            if (ID != string.Empty && EditSequence != string.Empty)
            {
                EditSequenceandListID.Add(ID, EditSequence);
            }
            return EditSequenceandListID;

        }

        /// <summary>
        /// Turns the Add request saved in FileName into a Mod request for the transaction named by
        /// listID and editSequence, sends it, and appends each ModRs statusMessage to
        /// statusMessage. rowcount is used only to label the request's requestID. Returns false
        /// when no response came back or when any statusSeverity is Error.
        /// </summary>
        public bool UpdateXMLInQuickBooks(ref StringBuilder statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence, string importType, string FileName)
        {
            string ResponseMsg = string.Empty;
            XmlDocument requestXMLDoc = new XmlDocument();
            requestXMLDoc.Load(FileName);
            XmlNode elemRoot = requestXMLDoc.DocumentElement;
            // Only the inner XML of the root is kept; a fresh document with a new declaration and
            // qbxml version wraps it in a new QBXML element.
            string x = requestXMLDoc.DocumentElement.InnerXml;
            requestXMLDoc = new XmlDocument();
            requestXMLDoc.AppendChild(requestXMLDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            requestXMLDoc.AppendChild(requestXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = requestXMLDoc.CreateElement("QBXML");
            requestXMLDoc.AppendChild(qbXML);

            // The replacements match exact tag text. The variant carrying defMacro="MACROTYPE"
            // loses that attribute, while an Add tag with any other attribute is left unchanged.
            x = x.Replace("<" + importType + "Add defMacro=\"MACROTYPE\">", "<" + importType + "Mod>");
            x = x.Replace("<"+importType+"Add>", "<" + importType + "Mod>");
            x = x.Replace("</"+importType+"Add>", "</" + importType + "Mod>");
            x = x.Replace("<"+importType+"AddRq>", "<" + importType + "ModRq>");
            x = x.Replace("</"+importType+"AddRq>", "</" + importType + "ModRq>");
            x = x.Replace("<AppliedToTxnAdd>", "<AppliedToTxnMod>");
            x = x.Replace("</AppliedToTxnAdd>", "</AppliedToTxnMod>");

            x = x.Replace("<AppliedToTxnAdd>", "<AppliedToTxnMod>");
            x = x.Replace("</AppliedToTxnAdd>", "</AppliedToTxnMod>");

            x = x.Replace("<" + importType + "LineAdd>", "<" + importType + "LineMod>");
            x = x.Replace("</" + importType + "LineAdd>", "</" + importType + "LineMod>");

            x = x.Replace("<" + importType + "LineGroupAdd>", "<" + importType + "LineGroupMod>");
            x = x.Replace("</" + importType + "LineGroupAdd>", "</" + importType + "LineGroupMod>");


            x = x.Replace("<ItemLineAdd>", "<ItemLineMod>");
            x = x.Replace("</ItemLineAdd>", "</ItemLineMod>");

            // Every ItemRef and ItemGroupRef gets a TxnLineID of -1 in front of it, which qbXML
            // reads as a new line in a modify request.
            x = x.Replace("<ItemRef>", "<TxnLineID>-1</TxnLineID><ItemRef>");

            x = x.Replace("<ItemGroupRef>", "<TxnLineID>-1</TxnLineID><ItemGroupRef>");


            qbXML.InnerXml = x;
            elemRoot = requestXMLDoc.DocumentElement;

            // Walks QBXML, then QBXMLMsgsRq, then the ModRq, to reach its first child, the Mod
            // element, which Phone, Fax and Email are removed from below.
            XmlElement QBXMLMsgsRq = (XmlElement)elemRoot.ChildNodes[0].ChildNodes[0].ChildNodes[0];

            string RefNo = string.Empty;

            // Phone, Fax and Email are each stripped from the Mod in a separate pass; the XPath
            // picks the first such element in the document.
            foreach (XmlNode node in requestXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/" + importType + "ModRq/" + importType + "Mod"))
            {
                if (node.SelectSingleNode("Phone") != null)
                {
                    XmlNode Phone = requestXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/" + importType + "ModRq/" + importType + "Mod/Phone");
                    QBXMLMsgsRq.RemoveChild(Phone);

                }
            }

            foreach (XmlNode node in requestXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/" + importType + "ModRq/" + importType + "Mod"))
            {


                if (node.SelectSingleNode("Fax") != null)
                {
                    XmlNode Fax = requestXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/" + importType + "ModRq/" + importType + "Mod/Fax");
                    QBXMLMsgsRq.RemoveChild(Fax);
                }
            }

            foreach (XmlNode node in requestXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/" + importType + "ModRq/" + importType + "Mod"))
            {


                if (node.SelectSingleNode("Email") != null)
                {
                    XmlNode Email = requestXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/" + importType + "ModRq/" + importType + "Mod/Email");
                    QBXMLMsgsRq.RemoveChild(Email);
                 }
             }

          

            foreach (XmlNode node in requestXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/" + importType + "ModRq/" + importType + "Mod"))
            {
                // RefNo is read only to build the requestID label below; the last Mod that has a
                // RefNumber wins.
                if (node.SelectSingleNode("RefNumber") != null)
                {
                    RefNo = node.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }

            // LinkToTxn is removed from line Mod elements; on each pass the XPath picks the first
            // one in the document.
            foreach (XmlNode node in requestXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/" + importType + "ModRq/" + importType + "Mod/" + importType + "LineMod"))
            {
                if (node.SelectSingleNode("LinkToTxn") != null)
                {
                    XmlNode LinkToTxn = requestXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/" + importType + "ModRq/" + importType + "Mod/" + importType + "LineMod/LinkToTxn");
                    LinkToTxn.ParentNode.RemoveChild(LinkToTxn);
                }
            }

            XmlElement createResponse = (XmlElement)elemRoot.ChildNodes[0].ChildNodes[0];
            // For RefNo "1001" and rowcount 5 this gives "RefNumber :1001 RowNumber  : 5", and
            // without a RefNumber it gives "Row Number : 5". The label comes back on error
            // responses to show which row failed.
            if (RefNo != string.Empty)
            {
                createResponse.SetAttribute("requestID", "RefNumber :" + RefNo + " RowNumber  : " + rowcount);
            }
            else
            {
                createResponse.SetAttribute("requestID", "Row Number : " + rowcount);
            }

            // TxnID goes before the first child of the Mod and EditSequence right after it, so
            // both come ahead of every copied field.
            XmlNode Node = requestXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/" + importType + "ModRq/" + importType + "Mod").FirstChild;
            XmlElement nwNode = requestXMLDoc.CreateElement("TxnID");
            requestXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/" + importType + "ModRq/" + importType + "Mod").InsertBefore(nwNode, Node).InnerText = listID;

            XmlElement childNode = requestXMLDoc.CreateElement("EditSequence");
            requestXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/" + importType + "ModRq/" + importType + "Mod").InsertAfter(childNode, nwNode).InnerText = editSequence;

           

            string responseText = string.Empty;
            try
            {
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);

                responseText = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, requestXMLDoc.OuterXml);
            }

            catch (Exception Ex)
            {
                CommonUtilities.WriteErrorLog(Ex.Message);
                CommonUtilities.WriteErrorLog(Ex.StackTrace);
            }

            finally
            {
                if (responseText != string.Empty)
                {
                    XmlDocument responseXmlDoc = new XmlDocument();
                    responseXmlDoc.LoadXml(responseText);

                    foreach (XmlNode node in responseXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + importType + "ModRs"))
                    {
                        string responeStatusSeverity=string.Empty;
                        // Missing attributes are skipped silently, which leaves the severity empty
                        // so the error branch is not taken.
                        try
                        {
                            responeStatusSeverity = node.Attributes["statusSeverity"].Value.ToString();
                            ResponseMsg += node.Attributes["statusMessage"].Value.ToString();
                        }
                        catch
                        { 
                        }
                        if (responeStatusSeverity == "Error")
                        {
                            string responeRequestID = string.Empty;
                            try
                            {
                                responeRequestID = node.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            {}
                            // On Error the status message appears twice: once above, and again
                            // after a line reading "The Error location is " plus the requestID,
                            // such as "RefNumber :1001 RowNumber  : 5".
                            ResponseMsg += "\n ";
                            ResponseMsg = ResponseMsg + "\nThe Error location is " + responeRequestID + "\n";
                            ResponseMsg += node.Attributes["statusMessage"].Value.ToString();

                        }
                    }

                    statusMessage.AppendLine();
                    statusMessage.AppendLine();
                    statusMessage.Append(ResponseMsg);
                }
            }

            // Unlike the export method, an empty response adds nothing to statusMessage before
            // returning false.
            if (responseText == string.Empty)
            {
                return false ;
            }

            if (responseText.Contains("statusSeverity=\"Error\""))
            {
                return false ;
            }
            return true;

        }

    }
}
