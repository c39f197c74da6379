/*
 * Holds one estimate's header fields, addresses and line items, and sends them to QuickBooks as
 * qbXML through the request processor shared on the CommonUtilities singleton. The add and modify
 * paths both serialize the object to a temporary XML file and read back the root's children. They
 * strip the wrapper tags by string replacement and place the rest inside a QBXML envelope.
 * CheckAndGetRefNoExistsInQuickBooks finds an estimate by reference number and returns its TxnID
 * and EditSequence, which UpdateEstimateInQuickBooks needs. Each send ends any open session before
 * beginning a new one, and problems are reported by appending to the caller's statusMessage.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Interop.QBXMLRP2;
using QuickBookEntities;

namespace BriveVel
{
    /// <summary>
    /// Summary description for EstimateQBEntry.
    /// </summary>
    
	[XmlRootAttribute("EstimateQBEntry", Namespace="", IsNullable=false)]

	public class EstimateQBEntry
    {
		#region Private Members      		

		/// <summary>
		/// String fields go into the XML exactly as stored; a null string is omitted from the
		/// output.
		/// </summary>
		private CustomerRef					m_CustomerRef;
		private ClassRef					m_ClassRef;
		private TemplateRef					m_TemplateRef;
		private string						m_TxnDate;
		private string						m_RefNumber;
		private string						m_IsActive;
		private string						m_PONumber;
		private TermsRef					m_TermsRef;
		private string						m_DueDate;
		private SalesRepRef					m_SalesRepRef;
		private string						m_FOB;
		private ItemSalesTaxRef				m_ItemSalesTaxRef;
		private string						m_Memo;
		private CustomerMsgRef				m_CustomerMsgRef;
		private string						m_IsToBeEmailed;
		private string						m_IsTaxIncluded;
		private CustomerSalesTaxCodeRef		m_CustomerSalesTaxCodeRef;
		private string						m_ExchangeRate;
		/// <summary>
		/// EstimateDate is marked XmlIgnore, so this value never reaches QuickBooks; the
		/// collection's date lookups read it.
		/// </summary>
		private DateTime					m_EstimateDate;
		private string						m_Phone;
		private string						m_Fax;
		private string						m_Email;
		/// <summary>
		/// The collections start empty rather than null. An estimate with no addresses or lines
		/// therefore still serializes an empty wrapper element, which the send methods remove.
		/// </summary>
		private Collection<BillAddress>		m_BillAddress=new Collection<BillAddress >();
		private Collection<ShipAddress>		m_ShipAddress=new Collection<ShipAddress >();
		private Collection<EstimateLineAdd>	m_EstimateLineAdd=new Collection<EstimateLineAdd >();
		
		#endregion

		#region Constructor

		public EstimateQBEntry()
		{
		}

		#endregion

		#region Public Properties

		public CustomerRef CustomerRef 
		{
			get {return m_CustomerRef;}
			set {m_CustomerRef=value;}
		}

		public ClassRef ClassRef
		{
			get {return m_ClassRef ;}
			set {m_ClassRef =value;}
		}

		public TemplateRef TemplateRef
		{
			get {return m_TemplateRef ;}
			set {m_TemplateRef =value;}
		}

		[XmlElement(DataType="string")]
		public string TxnDate
		{
			// Returns null, which keeps TxnDate out of the XML, when the stored text converts to
			// DateTime.MinValue (Convert.ToDateTime turns null into that) or fails to parse. For
			// example, an empty string or "abc" throws and lands in the catch. Any other text is
			// returned unchanged, not reformatted.
			get 
			{
				try
				{
					if(Convert.ToDateTime (m_TxnDate)<=DateTime.MinValue)
					{
						return null;
					}
					else
					{
					return Convert.ToString(m_TxnDate);
					}
				}
				catch
				{
					return null;
				}
			}
			set {m_TxnDate=value;}
		}

		public string RefNumber
		{
			get {return m_RefNumber;}
			set {m_RefNumber =value;}
		}

		/// <summary>
		/// XmlArray wraps the addresses in BillAddressREM; the send methods delete that wrapper by
		/// text, so each address sits directly under EstimateAdd or EstimateMod.
		/// </summary>
		[XmlArray("BillAddressREM")]
		public Collection<BillAddress> BillAddress 
		{
			get{ return m_BillAddress;}
			set {m_BillAddress =value;}
		}

		[XmlArray("ShipAddressREM")]
		public Collection<ShipAddress> ShipAddress 
		{
			get{ return m_ShipAddress;}
			set {m_ShipAddress =value;}
		}

		[XmlElement(DataType="string")]
		public string IsActive
		{
			get {return m_IsActive ;}
			set {m_IsActive =value;}
		}

		public string PONumber
		{
			get {return m_PONumber ;}
			set {m_PONumber =value;}
		}

		public TermsRef TermsRef
		{
			get {return m_TermsRef;}
			set {m_TermsRef=value;}
		}

		[XmlElement(DataType="string")]
		public string DueDate
		{
			// Same rule as TxnDate: null when missing, unparseable or MinValue, otherwise the
			// stored text as is.
			get 
			{
				try
				{
					if(Convert.ToDateTime (m_DueDate)<=DateTime.MinValue)
					{
						return null;
					}
					else
					{
						return Convert.ToString(m_DueDate);
					}
				}
				catch
				{
					return null;
				}
			}
			set {m_DueDate=value;}
		}

		public SalesRepRef SalesRepRef
		{
			get {return m_SalesRepRef ;}
			set {m_SalesRepRef =value;}
		}

		public string FOB
		{
			get {return m_FOB;}
			set {m_FOB=value;}
		}

		public ItemSalesTaxRef ItemSalesTaxRef
		{
			get {return m_ItemSalesTaxRef ;}
			set {m_ItemSalesTaxRef =value;}
		}

		public string Memo 
		{
			get{return m_Memo ;}
			set {m_Memo =value;}
		}

		public CustomerMsgRef CustomerMsgRef 
		{
			get {return m_CustomerMsgRef ;}
			set {m_CustomerMsgRef =value;}
		}

		public string IsToBeEmailed
		{
			get {return m_IsToBeEmailed ;}
			set {m_IsToBeEmailed =value;}
		}
			
		public string IsTaxIncluded 
		{
			get {return m_IsTaxIncluded ;}
			set {m_IsTaxIncluded =value;}
		}

		public CustomerSalesTaxCodeRef CustomerSalesTaxCodeRef
		{
			get {return m_CustomerSalesTaxCodeRef ;}
			set {m_CustomerSalesTaxCodeRef =value;}
		}

		public string ExchangeRate
		{
			get {return m_ExchangeRate ;}
			set {m_ExchangeRate =value;}
		}

		/// <summary>
		/// Phone, Fax and Email are serialized with the rest but removed from the request before it
		/// is sent.
		/// </summary>
		public string Phone
		{
			get {return m_Phone;}
			set {m_Phone =value;}
		}

		public string Fax
		{
			get {return m_Fax;}
			set {m_Fax =value;}
		}

		public string Email
		{
			get {return m_Email;}
			set {m_Email =value;}
		}

		[XmlIgnore()]
		public DateTime EstimateDate
		{
			// Returns the stored m_EstimateDate in every branch, whatever m_TxnDate holds.
			get 
			{
				try
				{
					if(Convert.ToDateTime (m_TxnDate)<=DateTime.MinValue)
					{
						return m_EstimateDate;
					}
					else
					{
						return m_EstimateDate;
					}
				}
				catch
				{
					return m_EstimateDate;
				}
			}
			set {m_EstimateDate=value;}
		}

		/// <summary>
		/// The EstimateLineAddREM wrapper is removed before sending, leaving the EstimateLineAdd
		/// elements as direct children of the request element.
		/// </summary>
		[XmlArray("EstimateLineAddREM")]
		public Collection<EstimateLineAdd> EstimateLineAdd 
		{
			get{ return m_EstimateLineAdd;}
			set {m_EstimateLineAdd =value;}
		}


		#endregion

		#region Methods

		/// <summary>
		/// Sends this estimate as a single EstimateAddRq. Returns true when QuickBooks answers
		/// without an Error severity, so a Warn response counts as success. statusMessage is
		/// appended to, never cleared, and requestText receives the outgoing qbXML. rowcount only
		/// labels the requestID so that errors can be traced to a source row. AppName names the
		/// application when the session begins.
		/// </summary>
		public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
		{
			string startUpPath = Application.StartupPath;

			// A tick count names the temporary file so that successive sends do not collide. When
			// StartupPath lies under Program Files, the replacement below moves the file into the
			// public documents folder.
			string xmlSave = startUpPath + @"\" + DateTime.Now.Ticks.ToString() + ".xml";
			try
			{
				// A path without "Program Files" is left unchanged by Replace; an exception while
				// reading OSName is swallowed, and the original path is kept.
				if (CommonUtilities.GetInstance().OSName.Contains("XP"))
				{
					xmlSave = xmlSave.Replace("Program Files", @"Documents and Settings\All Users\Documents");
				}
				else
				{
					xmlSave = xmlSave.Replace("Program Files", @"Users\Public\Documents");
				}
			}
			catch
			{ }
			try
			{
				// A serialization failure is reported as invalid mapping data and stops the export
				// before any QuickBooks session is touched.
				ObjectXMLSerializer<EstimateQBEntry>.Save (this, xmlSave);
			}
			catch
			{
				statusMessage = statusMessage + "\n ";
				statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";

				return false;
			}

			XmlDocument doc = new XmlDocument();

			doc.Load(xmlSave);

			// InnerXml of the root leaves out the EstimateQBEntry element itself, keeping only its
			// children to go inside EstimateAdd.
			string innerxmlString = doc.DocumentElement.InnerXml;

			doc = new XmlDocument();

			//Deleting the intermediate file which stores data temporarily before it is sent to QuickBooks
			File.Delete(xmlSave);
                        
			// The ISO-8859-1 declaration and the qbxml processing instruction carrying the
			// supported version form the request header. With stopOnError, QuickBooks stops at the
			// first failing request in the message set.
			doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
			doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

			XmlElement outer = doc.CreateElement("QBXML");

			doc.AppendChild(outer);

			XmlElement outer1 = doc.CreateElement("QBXMLMsgsRq");

			outer.AppendChild(outer1);

			outer1.SetAttribute("onError", "stopOnError");

			XmlElement QBEntryCollectionElement = doc.CreateElement("EstimateAddRq");

			outer1.AppendChild(QBEntryCollectionElement);

			XmlElement QBEntryMainElement = doc.CreateElement("EstimateAdd");

			QBEntryCollectionElement.AppendChild(QBEntryMainElement);

			// XmlArray wrappers are removed as plain text, in both their paired and self-closing
			// forms, and an empty EstimateLineAdd is dropped. This depends on the serializer
			// writing exactly these tag forms.
			innerxmlString = innerxmlString.Replace("<EstimateLineAddREM />", string.Empty);
			innerxmlString = innerxmlString.Replace("<EstimateLineAddREM>", string.Empty);
			innerxmlString = innerxmlString.Replace("</EstimateLineAddREM>", string.Empty);
			innerxmlString = innerxmlString.Replace("<EstimateLineAdd />", string.Empty);
			innerxmlString = innerxmlString.Replace("<BillAddressREM />", string.Empty);
            innerxmlString = innerxmlString.Replace("<BillAddressREM>", string.Empty);
            innerxmlString = innerxmlString.Replace("</BillAddressREM>", string.Empty);
            innerxmlString = innerxmlString.Replace("<ShipAddressREM />", string.Empty);
            innerxmlString = innerxmlString.Replace("<ShipAddressREM>", string.Empty);
            innerxmlString = innerxmlString.Replace("</ShipAddressREM>", string.Empty);
			
			// Assigning InnerXml reparses the edited text as child elements of EstimateAdd, so the
			// XPath queries below can find them.
			QBEntryMainElement.InnerXml = innerxmlString;

            // There is one EstimateAdd node, so each loop runs at most once; the child is looked
            // up again by its absolute path and removed from QBEntryMainElement.
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/EstimateAddRq/EstimateAdd"))
            {
                if (node.SelectSingleNode("Phone") != null)
                {
                    XmlNode xnode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/EstimateAddRq/EstimateAdd/Phone");
                    QBEntryMainElement.RemoveChild(xnode);
                }
            }
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/EstimateAddRq/EstimateAdd"))
            {
                if (node.SelectSingleNode("Fax") != null)
                {
                    XmlNode xnode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/EstimateAddRq/EstimateAdd/Fax");
                    QBEntryMainElement.RemoveChild(xnode);
                }
            }
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/EstimateAddRq/EstimateAdd"))
            {
                if (node.SelectSingleNode("Email") != null)
                {
                    XmlNode xnode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/EstimateAddRq/EstimateAdd/Email");
                    QBEntryMainElement.RemoveChild(xnode);
                }
            }
            // With RefNumber E-101 and rowcount 7, the requestID becomes "RefNumber :E-101
            // RowNumber (By Refnumber) : 7"; without a RefNumber it is "Row Number : 7".
            // QuickBooks echoes the ID in its response, where the error text picks it up.
            string refNum = string.Empty;
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/EstimateAddRq/EstimateAdd"))
            {
                if (node.SelectSingleNode("RefNumber") != null)
                {
                    refNum=node.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }
            if (refNum != string.Empty)
            {
                QBEntryCollectionElement.SetAttribute("requestID", "RefNumber :" + refNum + " RowNumber (By Refnumber) : " + rowcount.ToString());
            }
            else
            {
                QBEntryCollectionElement.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
            }
            
            requestText = doc.OuterXml;
			string resp = string.Empty;
            string RequestFile = string.Empty;
			try
			{
                // The request file is saved first, so the response can be saved against it in the
                // finally block.
                RequestFile = CommonUtilities.GetInstance().SaveRequestFile(doc);

                // Any earlier session is ended, ignoring failure because none may be open. A new
                // one is then begun in qbFileOpenDoNotCare mode, and its ticket replaces the
                // shared ticket that the other sends use.
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }

                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);

                resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
			}
			catch (System.Exception ex)
			{
				CommonUtilities.WriteErrorLog(ex.Message);
				CommonUtilities.WriteErrorLog(ex.StackTrace);

			}
			finally
			{
				// The finally block runs after success or after a logged exception. When there is
				// a response, it appends the echoed requestID and QuickBooks' statusMessage for
				// each EstimateAddRs with an Error severity. It then saves the response alongside
				// the request file.
				if (resp != string.Empty)
				{
					XmlDocument xmldoc = new XmlDocument();

					xmldoc.LoadXml(resp);

					foreach (XmlNode xmlNode in xmldoc.SelectNodes("/QBXML/QBXMLMsgsRs/EstimateAddRs"))
					{
						string status = string.Empty;

						// A missing statusSeverity attribute leaves status empty, so that response
						// element is not treated as an error.
						try
						{
							status = xmlNode.Attributes["statusSeverity"].Value.ToString();
						}
						catch { }

						if (status == "Error")
						{
							string requestId = string.Empty;
							
							try
							{
								requestId =xmlNode.Attributes["requestID"].Value.ToString();
							}
							catch { }

							statusMessage = statusMessage + "\n ";
							statusMessage = statusMessage + "\nThe Error location is " + requestId + "\n";
							statusMessage = statusMessage + xmlNode.Attributes["statusMessage"].Value.ToString();
						}
					}
                    CommonUtilities.GetInstance().SaveResponseFile(resp, RequestFile);
				}
			}

            // An empty response means no answer was received, so the validation text from
            // ValidMessageofEstimate is appended. Error severity anywhere in the response means
            // failure; anything else, Warn included, means success.
            if (resp == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofEstimate(this);
			    statusMessage=statusMessage + "\n ";
         		return false;
            }
            else if (resp.Contains("statusSeverity=\"Error\""))
            {
                
                return false;
            }
            else
            {
                return true;
            }             
        }

        /// <summary>
        /// Asks QuickBooks for the estimate with this reference number, returning only TxnID and
        /// EditSequence. The Hashtable holds a single entry, TxnID mapped to EditSequence, when
        /// both are found. It stays empty after an exception, an empty response, or an Error or
        /// Warn severity, so an empty table means either not found or failed.
        /// </summary>
        public Hashtable CheckAndGetRefNoExistsInQuickBooks(string RefNo, string AppName)
        {
            Hashtable ht = new Hashtable();

            XmlDocument doc = new XmlDocument();

            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

            XmlElement outer = doc.CreateElement("QBXML");

            doc.AppendChild(outer);

            XmlElement outer1 = doc.CreateElement("QBXMLMsgsRq");

            outer.AppendChild(outer1);

            outer1.SetAttribute("onError", "stopOnError");

            XmlElement EstimateQueryRqElement = doc.CreateElement("EstimateQueryRq");

            outer1.AppendChild(EstimateQueryRqElement);

            XmlElement RefNumberElement = doc.CreateElement("RefNumber");

            RefNumberElement.InnerText = RefNo;

            EstimateQueryRqElement.AppendChild(RefNumberElement);

            // Two IncludeRetElement entries limit each returned EstimateRet to TxnID and
            // EditSequence.
            XmlElement IncludeRetElement = doc.CreateElement("IncludeRetElement");

            IncludeRetElement.InnerText = "TxnID";

            EstimateQueryRqElement.AppendChild(IncludeRetElement);

            XmlElement IncludeEditSequenceElement = doc.CreateElement("IncludeRetElement");

            IncludeEditSequenceElement.InnerText = "EditSequence";

            EstimateQueryRqElement.AppendChild(IncludeEditSequenceElement);

            string resp = string.Empty;

            try
            {
                // The session is reset the same way as in ExportToQuickBooks, but no request or
                // response file is saved for this query.
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }

                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);

                resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (System.Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);

                CommonUtilities.WriteErrorLog(ex.StackTrace);

                return ht;
            }

            if (resp == string.Empty)
            {
                return ht;
            }
            else if (resp.Contains("statusSeverity=\"Error\""))
            {
                return ht;
            }
            else if (resp.Contains("statusSeverity=\"Warn\""))
            {
                return ht;
            }

            string ListID = string.Empty;

            string EditSequence = string.Empty;

            doc = new XmlDocument();

            doc.LoadXml(resp);

            // If several estimates share the reference number, each pass overwrites the previous
            // values, so the last EstimateRet wins.
            foreach (XmlNode xmlNode in doc.SelectNodes("/QBXML/QBXMLMsgsRs/EstimateQueryRs/EstimateRet"))
            {
                if (xmlNode.SelectSingleNode("TxnID") != null)
                {
                    ListID = xmlNode.SelectSingleNode("TxnID").InnerText.ToString();
                }

                if (xmlNode.SelectSingleNode("EditSequence") != null)
                {
                    EditSequence = xmlNode.SelectSingleNode("EditSequence").InnerText.ToString();
                }
            }

            // Both values are required; finding only one of them yields an empty table.
            if (ListID != string.Empty && EditSequence != string.Empty)
            {
                ht.Add(ListID, EditSequence);
            }

            return ht;                         
        }
        
        /// <summary>
        /// Sends this estimate as an EstimateModRq against an existing transaction, identified by
        /// listID as its TxnID and by editSequence. These match the key and value that
        /// CheckAndGetRefNoExistsInQuickBooks returns. Building, sending and the result rules
        /// follow ExportToQuickBooks; only the Mod element names and the two identifiers inserted
        /// at the top differ.
        /// </summary>
        public bool UpdateEstimateInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
        {
            string startUpPath = Application.StartupPath;

            string xmlSave = startUpPath + @"\" + DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    xmlSave = xmlSave.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                }
                else
                {
                    xmlSave = xmlSave.Replace("Program Files", @"Users\Public\Documents");
                }
            }
            catch
            { }
            try
            {
                ObjectXMLSerializer<EstimateQBEntry>.Save(this, xmlSave);
            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";

                return false;
            }

            XmlDocument doc = new XmlDocument();

            doc.Load(xmlSave);

            string innerxmlString = doc.DocumentElement.InnerXml;

            doc = new XmlDocument();

            //Deleting the intermediate file which stores data temporarily before it is sent to QuickBooks
            File.Delete(xmlSave);

            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

            XmlElement outer = doc.CreateElement("QBXML");

            doc.AppendChild(outer);

            XmlElement outer1 = doc.CreateElement("QBXMLMsgsRq");

            outer.AppendChild(outer1);

            outer1.SetAttribute("onError", "stopOnError");

            XmlElement QBEntryCollectionElement = doc.CreateElement("EstimateModRq");

            outer1.AppendChild(QBEntryCollectionElement);

            XmlElement QBEntryMainElement = doc.CreateElement("EstimateMod");

            QBEntryCollectionElement.AppendChild(QBEntryMainElement);

            // Besides the wrapper removals shared with the add path, the Add tags are renamed to
            // their Mod forms, so the same serialized lines can be sent in a modify request.
            innerxmlString = innerxmlString.Replace("<EstimatePerItemREM>", string.Empty);
            innerxmlString = innerxmlString.Replace("</EstimatePerItemREM>", string.Empty);
            innerxmlString = innerxmlString.Replace("<EstimateLineAddREM />", string.Empty);
            innerxmlString = innerxmlString.Replace("<EstimateLineAddREM>", string.Empty);
            innerxmlString = innerxmlString.Replace("</EstimateLineAddREM>", string.Empty);
            innerxmlString = innerxmlString.Replace("<EstimateLineAdd />", string.Empty);
            innerxmlString = innerxmlString.Replace("<BillAddressREM />", string.Empty);
            innerxmlString = innerxmlString.Replace("<BillAddressREM>", string.Empty);
            innerxmlString = innerxmlString.Replace("</BillAddressREM>", string.Empty);
            innerxmlString = innerxmlString.Replace("<ShipAddressREM />", string.Empty);
            innerxmlString = innerxmlString.Replace("<ShipAddressREM>", string.Empty);
            innerxmlString = innerxmlString.Replace("</ShipAddressREM>", string.Empty);
            innerxmlString = innerxmlString.Replace("<AppliedToTxnAdd>", "<AppliedToTxnMod>");
            innerxmlString = innerxmlString.Replace("</AppliedToTxnAdd>", "</AppliedToTxnMod>");
            innerxmlString = innerxmlString.Replace("<EstimateLineAdd>", "<EstimateLineMod>");
            innerxmlString = innerxmlString.Replace("</EstimateLineAdd>", "</EstimateLineMod>");
            innerxmlString = innerxmlString.Replace("<ItemLineAdd>", "<ItemLineMod>");
            innerxmlString = innerxmlString.Replace("</ItemLineAdd>", "</ItemLineMod>");
            // Each ItemRef opening tag gets a TxnLineID of -1 in front of it, which qbXML reads as
            // a new line to add to the transaction rather than an edit of an existing line.
            innerxmlString = innerxmlString.Replace("<ItemRef>", "<TxnLineID>-1</TxnLineID><ItemRef>");
            QBEntryMainElement.InnerXml = innerxmlString;

            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/EstimateModRq/EstimateMod"))
            {
                if (node.SelectSingleNode("Phone") != null)
                {
                    XmlNode xnode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/EstimateModRq/EstimateMod/Phone");
                    QBEntryMainElement.RemoveChild(xnode);
                }
            }
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/EstimateModRq/EstimateMod"))
            {
                if (node.SelectSingleNode("Fax") != null)
                {
                    XmlNode xnode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/EstimateModRq/EstimateMod/Fax");
                    QBEntryMainElement.RemoveChild(xnode);
                }
            }
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/EstimateModRq/EstimateMod"))
            {
                if (node.SelectSingleNode("Email") != null)
                {
                    XmlNode xnode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/EstimateModRq/EstimateMod/Email");
                    QBEntryMainElement.RemoveChild(xnode);
                }
            }
            string refNum = string.Empty;
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/EstimateModRq/EstimateMod"))
            {
                if (node.SelectSingleNode("RefNumber") != null)
                {
                    refNum = node.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }
            if (refNum != string.Empty)
            {
                // Built the same way as in the add path, but labelled "By EstimateRefNumber".
                QBEntryCollectionElement.SetAttribute("requestID", "RefNumber :" + refNum + " RowNumber (By EstimateRefNumber) : " + rowcount.ToString());
            }
            else
            {
                QBEntryCollectionElement.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
            }
            // requestText is taken here, before TxnID and EditSequence are inserted, so it holds
            // the request without them.
            requestText = doc.OuterXml;

            // TxnID goes in as the first child, with EditSequence right after it, ahead of the
            // serialized fields. InsertBefore and InsertAfter return the inserted node, whose
            // InnerText is then set.
            XmlNode firstchild = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/EstimateModRq/EstimateMod").FirstChild;

            XmlElement TxnID = doc.CreateElement("TxnID");

            doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/EstimateModRq/EstimateMod").InsertBefore(TxnID, firstchild).InnerText = listID;

            XmlElement EditSequence = doc.CreateElement("EditSequence");

            doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/EstimateModRq/EstimateMod").InsertAfter(EditSequence, TxnID).InnerText = editSequence;
            
            string resp = string.Empty;
            string RequestFile = string.Empty;
            try
            {
                // Same save, session reset and logging as the add path.
                RequestFile = CommonUtilities.GetInstance().SaveRequestFile(doc);

                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }

                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);

                resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (System.Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);

            }
            finally
            {
                if (resp != string.Empty)
                {
                    XmlDocument xmldoc = new XmlDocument();

                    xmldoc.LoadXml(resp);

                    // Errors are read from EstimateModRs elements, with the same message format as
                    // the add path.
                    foreach (XmlNode xmlNode in xmldoc.SelectNodes("/QBXML/QBXMLMsgsRs/EstimateModRs"))
                    {
                        string status = string.Empty;

                        try
                        {
                            status = xmlNode.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch { }

                        if (status == "Error")
                        {
                            string requestId = string.Empty;

                            try
                            {
                                requestId = xmlNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }

                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + requestId + "\n";
                            statusMessage = statusMessage + xmlNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    CommonUtilities.GetInstance().SaveResponseFile(resp, RequestFile);
                }
            }

            // Same outcome rules: empty means the validation text is appended and the method
            // fails, Error means failure, and anything else means success.
            if (resp == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofEstimate(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            else if (resp.Contains("statusSeverity=\"Error\""))
            {

                return false;
            }
            else
            {
                return true;
            }
        }
		#endregion
    }
}
