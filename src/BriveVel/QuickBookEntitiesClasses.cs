/*
 * Two item kinds, other-charge and fixed-asset, are each turned into a qbXML add or modify request
 * and sent to QuickBooks through the request processor held by the CommonUtilities singleton. Each
 * send method serializes the object to a temporary file with ObjectXMLSerializer, reloads it to
 * take only the root's inner XML, deletes the file, and wraps that XML in a QBXML/QBXMLMsgsRq
 * envelope after stripping the REM wrapper tags that the XmlArray attributes produce. The request
 * is saved, any earlier session is ended, and the new session ticket is stored back on the
 * singleton. The response is then parsed for error statuses, which are appended to statusMessage.
 * Callers get false when nothing came back or the response holds any error severity, and true
 * otherwise.
 */
using System;
using System.Xml;
namespace BriveVel
{
/// <summary>
/// The root name matches the class name, but the send methods discard this root and keep only its
/// children, so this element name never reaches QuickBooks.
/// </summary>
[System.Xml.Serialization.XmlRoot("ItemOtherChargeQBEntry", Namespace = "", IsNullable = false)]
public class ItemOtherChargeQBEntry
{
	/// <summary>
	/// Every scalar value is held as a string and written exactly as set; nothing here parses or
	/// validates it.
	/// </summary>
	private string m_Name;
	private string m_IsActive;
	private QuickBookEntities.ParentRef m_ParentRef;
	private string m_IsTaxIncluded;
	private QuickBookEntities.SalesTaxCodeRef m_SalesTaxCodeRef;
	/// <summary>
	/// Both collections start empty rather than null, so serialization writes an empty wrapper such
	/// as &lt;SalesOrPurchaseREM /&gt;, which the send methods then strip.
	/// </summary>
	private System.Collections.ObjectModel.Collection<SalesOrPurchase> m_SalesOrPurchase = new System.Collections.ObjectModel.Collection<SalesOrPurchase>();
	private System.Collections.ObjectModel.Collection<SalesAndPurchase> m_SalesAndPurchase = new System.Collections.ObjectModel.Collection<SalesAndPurchase>();
	public string Name
	{
		get { return m_Name; }
		set { m_Name = value; }
	}
	public string IsActive
	{
		get { return m_IsActive; }
		set { m_IsActive = value; }
	}
	public QuickBookEntities.ParentRef ParentRef
	{
		get { return m_ParentRef; }
		set { m_ParentRef = value; }
	}
	public string IsTaxIncluded
	{
		get { return m_IsTaxIncluded; }
		set { m_IsTaxIncluded = value; }
	}
	public QuickBookEntities.SalesTaxCodeRef SalesTaxCodeRef
	{
		get { return m_SalesTaxCodeRef; }
		set { m_SalesTaxCodeRef = value; }
	}
	/// <summary>
	/// The REM element is a wrapper that exists only for serialization; the send methods remove its
	/// opening, closing and self-closing tags so each SalesOrPurchase element sits directly inside
	/// the add or modify element.
	/// </summary>
	[System.Xml.Serialization.XmlArray("SalesOrPurchaseREM")]
	public System.Collections.ObjectModel.Collection<SalesOrPurchase> SalesOrPurchase
	{
		get { return m_SalesOrPurchase; }
		set { m_SalesOrPurchase = value; }
	}
	[System.Xml.Serialization.XmlArray("SalesAndPurchaseREM")]
	public System.Collections.ObjectModel.Collection<SalesAndPurchase> SalesAndPurchase
	{
		get { return m_SalesAndPurchase; }
		set { m_SalesAndPurchase = value; }
	}
	/// <summary>
	/// Builds an ItemOtherChargeAddRq from this object, sends it in a fresh session and reports
	/// through the ref parameters. requestText receives the whole request, and statusMessage is
	/// only ever appended to, so a caller can gather messages over many rows. Returns false on a
	/// serialization failure, when no response arrives, or when the response holds any error
	/// severity.
	/// </summary>
	public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
	{
		// string to hold path where new xml file is going to be saved temporary 
		string filepath = System.Windows.Forms.Application.StartupPath + System.IO.Path.DirectorySeparatorChar.ToString() + System.DateTime.Now.Ticks.ToString() + ".xml";
		// The temporary file goes beside the executable unless that path contains Program Files,
		// in which case the segment is swapped for the shared public documents folder, with XP
		// told apart by OSName. Any failure here is ignored and the startup path is kept. Example:
		// a startup path under Program Files on a non-XP system becomes one under
		// Users\Public\Documents, named by the current tick count plus .xml.
		try
		{
			// check OS version to make XML file path dynamic
			if (CommonUtilities.GetInstance().OSName.Contains("XP") == true)
				filepath = filepath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
			else
				filepath = filepath.Replace("Program Files", "Users\\Public\\Documents");
		}
		catch
		{
		} // save object to a XML file 
		// A serialization failure is reported as invalid mapping data and ends the method before
		// any session is touched.
		try
		{
			ObjectXMLSerializer<ItemOtherChargeQBEntry>.Save(this, filepath);
		}
		catch
		{
			statusMessage += "\n ";
			statusMessage += "Mapping contains invalid data.Application can not send data to QuickBooks.";
			return false;
		} // create new xml document , to create Qbxml request
		// Reading the file back yields the root's inner XML, which is the property elements
		// without the ItemOtherChargeQBEntry root around them.
		XmlDocument doc = new XmlDocument();
		// load saved xml file 
		doc.Load(filepath);
		// store load xml file innter xml 
		string innerxml = doc.DocumentElement.InnerXml;
		// A fresh document is needed because the loaded one already has its own root; the request
		// must have the declaration, the qbxml processing instruction and QBXML as its single
		// root, in that order.
		doc = new XmlDocument();
		// delete temporary created xml file 
		System.IO.File.Delete(filepath);
		// this function creates a header for the XML file
		doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
		// The version comes from CommonUtilities.SuportedVersion, so every request built here
		// states the same qbXML version.
		doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
		// QBXML element is created
		XmlElement qbXML = doc.CreateElement("QBXML");
		doc.AppendChild(qbXML);
		XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
		qbXML.AppendChild(qbXMLMsgsRq);
		// stopOnError tells QuickBooks to stop the message set at the first failing request; this
		// set holds just one request.
		qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
		// ItemOtherChargeAddRq element is created
		XmlElement ItemOtherChargeAddRq = doc.CreateElement("ItemOtherChargeAddRq");
		qbXMLMsgsRq.AppendChild(ItemOtherChargeAddRq);
		XmlElement ItemOtherChargeAdd = doc.CreateElement("ItemOtherChargeAdd");
		ItemOtherChargeAddRq.AppendChild(ItemOtherChargeAdd);
		// Removing the wrapper tags flattens each collection, so
		// <SalesOrPurchaseREM><SalesOrPurchase>…</SalesOrPurchase></SalesOrPurchaseREM> becomes
		// <SalesOrPurchase>…</SalesOrPurchase>, and an empty collection written as
		// <SalesOrPurchaseREM /> vanishes. The self-closing form needs its own match because it
		// contains neither of the other two tag strings.
		innerxml = innerxml.Replace("<SalesOrPurchaseREM />", string.Empty);
		innerxml = innerxml.Replace("<SalesOrPurchaseREM>", string.Empty);
		innerxml = innerxml.Replace("</SalesOrPurchaseREM>", string.Empty);
		innerxml = innerxml.Replace("<SalesAndPurchaseREM />", string.Empty);
		innerxml = innerxml.Replace("<SalesAndPurchaseREM>", string.Empty);
		innerxml = innerxml.Replace("</SalesAndPurchaseREM>", string.Empty);
		// Assigning InnerXml parses the flattened string into child elements of
		// ItemOtherChargeAdd, and malformed markup throws an XmlException here.
		ItemOtherChargeAdd.InnerXml = innerxml.ToString();
		// requestText is filled before sending, so the caller has the request text even when the
		// send itself fails.
		requestText = doc.OuterXml;
		string filePath = string.Empty;
		string output = string.Empty;
		// An exception from saving, session handling or sending is only logged; output then stays
		// empty, which leads to the validation message below.
		try
		{
			// The returned path is passed to SaveResponseFile later, pairing the stored response
			// with this request.
			filePath = CommonUtilities.GetInstance().SaveRequestFile(doc);
			// if the Session is not ended then close the session 
			try
			{
				// The previous ticket is ended first so that only one session stays open; a
				// failure here, for example when no session was begun yet, is swallowed.
				CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket); // Begin new Session With QuickBook 
			}
			catch
			{ }
			// The new ticket is written back to the shared CommonUtilities instance, where later
			// requests and the next EndSession call read it. qbFileOpenDoNotCare lets the session
			// use the company file in whatever mode it is already open.
			CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
			// send the request xml to QuickBooks
			output = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
		}
		catch (Exception e)
		{
			CommonUtilities.WriteErrorLog(e.Message);
			CommonUtilities.WriteErrorLog(e.StackTrace);
		}
		finally
		{
			// Response handling runs only when ProcessRequest returned text; an empty output skips
			// both parsing and saving the response.
			if (output != string.Empty)
			{
				XmlDocument outputXMLDoc = new XmlDocument();
				// With a null resolver, loading the response fetches no external DTD or entity.
				outputXMLDoc.XmlResolver = null;
				outputXMLDoc.LoadXml(output);
				// Only ItemOtherChargeAddRs nodes are examined for status.
				var responseList = outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemOtherChargeAddRs");
				// ItemOtherChargeAddRs node contains response
				foreach (XmlNode oNode in responseList)
				{
					string StatusSeverity = string.Empty;
					// A missing statusSeverity attribute throws a NullReferenceException that is
					// swallowed, leaving the severity empty so the node counts as no error.
					try
					{
						StatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
					}
					catch
					{
					}
					// Only the exact value Error is reported; other severities add nothing to
					// statusMessage.
					if (StatusSeverity == "Error")
					{
						string ErrorRecorded = string.Empty;
						try
						{
							// When the response node has no requestID attribute, the reported
							// location stays empty.
							ErrorRecorded = oNode.Attributes["requestID"].Value.ToString();
						}
						catch
						{
						}
						statusMessage += "\n ";
						// Example: for severity Error, no requestID and status text M,
						// statusMessage gains a blank line, then "The Error location is " with an
						// empty location and a newline, then M.
						statusMessage += "\n" + "The Error location is " + ErrorRecorded + "\n";
						statusMessage += oNode.Attributes["statusMessage"].Value.ToString();
					}
				}
				// The raw response is saved whether or not errors were found.
				CommonUtilities.GetInstance().SaveResponseFile(output, filePath);
			}
		}
		// No response at all, whether from an exception or an empty reply, yields the text from
		// ValidMessageofItemOtherCharge, which is given this object, wrapped in blank lines.
		if (output == string.Empty)
		{
			statusMessage += "\n ";
			statusMessage += CommonUtilities.GetInstance().ValidMessageofItemOtherCharge(this);
			statusMessage += "\n ";
			return false;
		}
		else
		{
			// Success is judged by a plain text search of the whole response, so an error on any
			// node returns false, while a response with only non-error statuses returns true.
			if (output.Contains("statusSeverity=\"Error\""))
				return false;
			return true;
		}
	}
	/// <summary>
	/// Sends an ItemOtherChargeModRq for the existing item given by listID and editSequence, using
	/// the same temporary-file, session and response steps as ExportToQuickBooks. The modify form
	/// differs by renaming the collection elements and by putting ListID and EditSequence at the
	/// head of ItemOtherChargeMod.
	/// </summary>
	public bool UpdateItemOtherChargeInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
	{
		// string to hold path where new xml file is going to be saved temporary 
		string filepath = System.Windows.Forms.Application.StartupPath + System.IO.Path.DirectorySeparatorChar.ToString() + System.DateTime.Now.Ticks.ToString() + ".xml";
		try
		{
			// check OS version to make XML file path dynamic
			if (CommonUtilities.GetInstance().OSName.Contains("XP") == true)
				filepath = filepath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
			else
				filepath = filepath.Replace("Program Files", "Users\\Public\\Documents");
		}
		catch
		{
		} // save object to a XML file 
		try
		{
			ObjectXMLSerializer<ItemOtherChargeQBEntry>.Save(this, filepath);
		}
		catch
		{
			statusMessage += "\n ";
			statusMessage += "Mapping contains invalid data.Application can not send data to QuickBooks.";
			return false;
		} // create new xml document , to create Qbxml request
		XmlDocument doc = new XmlDocument();
		// load saved xml file 
		doc.Load(filepath);
		// store load xml file innter xml 
		string innerxml = doc.DocumentElement.InnerXml;
		doc = new XmlDocument();
		// delete temporary created xml file 
		System.IO.File.Delete(filepath);
		// this function creates a header for the XML file
		doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
		doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
		// QBXML element is created
		XmlElement qbXML = doc.CreateElement("QBXML");
		doc.AppendChild(qbXML);
		XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
		qbXML.AppendChild(qbXMLMsgsRq);
		//Add onError 
		qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
		// ItemOtherChargeModRq element is created
		XmlElement ItemOtherChargeModRq = doc.CreateElement("ItemOtherChargeModRq");
		qbXMLMsgsRq.AppendChild(ItemOtherChargeModRq);
		XmlElement ItemOtherChargeMod = doc.CreateElement("ItemOtherChargeMod");
		ItemOtherChargeModRq.AppendChild(ItemOtherChargeMod);
		innerxml = innerxml.Replace("<SalesOrPurchaseREM />", string.Empty);
		innerxml = innerxml.Replace("<SalesOrPurchaseREM>", string.Empty);
		innerxml = innerxml.Replace("</SalesOrPurchaseREM>", string.Empty);
		innerxml = innerxml.Replace("<SalesAndPurchaseREM />", string.Empty);
		innerxml = innerxml.Replace("<SalesAndPurchaseREM>", string.Empty);
		innerxml = innerxml.Replace("</SalesAndPurchaseREM>", string.Empty); 
		// Collection elements are renamed to their Mod forms, so
		// <SalesAndPurchase>…</SalesAndPurchase> becomes
		// <SalesAndPurchaseMod>…</SalesAndPurchaseMod>. Only exact tag strings match, so a tag
		// written with attributes or as self-closing keeps its original name.
		innerxml = innerxml.Replace("<SalesAndPurchase>", "<SalesAndPurchaseMod>");
		innerxml = innerxml.Replace("</SalesAndPurchase>", "</SalesAndPurchaseMod>");
		innerxml = innerxml.Replace("<SalesAndPurchase></SalesAndPurchase>",string.Empty);
		innerxml = innerxml.Replace("<SalesOrPurchase>", "<SalesOrPurchaseMod>");
		innerxml = innerxml.Replace("</SalesOrPurchase>", "</SalesOrPurchaseMod>");
		innerxml = innerxml.Replace("<SalesOrPurchase></SalesOrPurchase>",string.Empty);
		ItemOtherChargeMod.InnerXml = innerxml.ToString();
		requestText = doc.OuterXml;
		// FirstChild is the first property element, or null when the flattened XML was empty;
		// InsertBefore with a null reference appends, so ListID still lands inside
		// ItemOtherChargeMod.
		XmlNode outernode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemOtherChargeModRq/ItemOtherChargeMod").FirstChild;
		XmlElement childListId = doc.CreateElement("ListID");
		// ListID goes before every property and EditSequence directly after it. Example: with Name
		// and IsActive serialized, the body reads ListID, EditSequence, Name, IsActive.
		doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemOtherChargeModRq/ItemOtherChargeMod").InsertBefore(childListId, outernode).InnerText = listID;
		XmlElement childEditSequence = doc.CreateElement("EditSequence");
		doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemOtherChargeModRq/ItemOtherChargeMod").InsertAfter(childEditSequence, childListId).InnerText = editSequence;
		string filePath = string.Empty;
		string output = string.Empty;
		try
		{
			filePath = CommonUtilities.GetInstance().SaveRequestFile(doc);
			// if the Session is not ended then close the session 
			try
			{
				CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket); // Begin new Session With QuickBook 
			}
			catch
			{ }
			CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
			// send the request xml to QuickBooks
			output = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
		}
		catch (Exception e)
		{
			CommonUtilities.WriteErrorLog(e.Message);
			CommonUtilities.WriteErrorLog(e.StackTrace);
		}
		finally
		{
			if (output != string.Empty)
			{
				XmlDocument outputXMLDoc = new XmlDocument();
				outputXMLDoc.XmlResolver = null;
				outputXMLDoc.LoadXml(output);
				// Errors are read from ItemOtherChargeModRs nodes; the rest of the response
				// handling matches the add method.
				var responseList = outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemOtherChargeModRs");
				// ItemOtherChargeModRs node contains response
				foreach (XmlNode oNode in responseList)
				{
					string StatusSeverity = string.Empty;
					try
					{
						StatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
					}
					catch
					{
					}
					if (StatusSeverity == "Error")
					{
						string ErrorRecorded = string.Empty;
						try
						{
							ErrorRecorded = oNode.Attributes["requestID"].Value.ToString();
						}
						catch
						{
						}
						statusMessage += "\n ";
						statusMessage += "\n" + "The Error location is " + ErrorRecorded + "\n";
						statusMessage += oNode.Attributes["statusMessage"].Value.ToString();
					}
				}
				CommonUtilities.GetInstance().SaveResponseFile(output, filePath);
			}
		}
		// An empty output again gets the other-charge validation message and false.
		if (output == string.Empty)
		{
			statusMessage += "\n ";
			statusMessage += CommonUtilities.GetInstance().ValidMessageofItemOtherCharge(this);
			statusMessage += "\n ";
			return false;
		}
		else
		{
			if (output.Contains("statusSeverity=\"Error\""))
				return false;
			return true;
		}
	}
}
/// <summary>
/// Holds an item reference, a quantity and a unit of measure, all as strings; none of the send
/// methods in this file build or read it.
/// </summary>
public class ItemOtherChargeLine
{
	private QuickBookEntities.ItemRef m_ItemRef;
	private string m_Quantity;
	private string m_UnitOfMeasure;
	public QuickBookEntities.ItemRef ItemRef
	{
		get { return m_ItemRef; }
		set { m_ItemRef = value; }
	}
	public string Quantity
	{
		get { return m_Quantity; }
		set { m_Quantity = value; }
	}
	public string UnitOfMeasure
	{
		get { return m_UnitOfMeasure; }
		set { m_UnitOfMeasure = value; }
	}
}
/// <summary>
/// Typed list of other-charge entries; it adds no members to Collection&lt;T&gt;.
/// </summary>
public class ItemOtherChargeQBEntryCollection : System.Collections.ObjectModel.Collection<ItemOtherChargeQBEntry>
{
}
/// <summary>
/// Serialization root for the fixed-asset entry; as with the other-charge entry, the send methods
/// keep only its children.
/// </summary>
[System.Xml.Serialization.XmlRoot("ItemFixedAssetQBEntry", Namespace = "", IsNullable = false)]
public class ItemFixedAssetQBEntry
{
	private string m_Name;
	private string m_IsActive;
	private string m_AcquiredAs;
	private string m_PurchaseDesc;
	private string m_PurchaseDate;
	private string m_PurchaseCost;
	private string m_VendorOrPayeeName;
	private QuickBookEntities.AssetAccountRef m_AssetAccountRef;
	/// <summary>
	/// Starts empty, so an unused sales info list serializes as a self-closing
	/// FixedAssetSalesInfoREM, which the send methods remove.
	/// </summary>
	private System.Collections.ObjectModel.Collection<QuickBookEntities.FixedAssetSalesInfo> m_FixedAssetSalesInfo = new System.Collections.ObjectModel.Collection<QuickBookEntities.FixedAssetSalesInfo>();
	private string m_AssetDesc;
	private string m_Location;
	private string m_PONumber;
	private string m_SerialNumber;
	private string m_WarrantyExpDate;
	private string m_Notes;
	private string m_AssetNumber;
	private string m_CostBasis;
	private string m_YearEndAccumulatedDepreciation;
	private string m_YearEndBookValue;
	public string Name
	{
		get { return m_Name; }
		set { m_Name = value; }
	}
	public string IsActive
	{
		get { return m_IsActive; }
		set { m_IsActive = value; }
	}
	public string AcquiredAs
	{
		get { return m_AcquiredAs; }
		set { m_AcquiredAs = value; }
	}
	public string PurchaseDesc
	{
		get { return m_PurchaseDesc; }
		set { m_PurchaseDesc = value; }
	}
	/// <summary>
	/// The getter decides whether the element is written at all; DataType string keeps the value as
	/// plain text.
	/// </summary>
	[System.Xml.Serialization.XmlElement(DataType = "string")]
	public string PurchaseDate
	{
		// Returns null, which makes the serializer leave the element out, when the stored text is
		// null, cannot be parsed as a date, or parses to DateTime.MinValue. Otherwise the text is
		// returned as it was set, not reformatted. Example: null converts to MinValue and gives
		// null, the text abc throws and gives null, and any parsable date string passes through
		// unchanged.
		get 
		{
			try
			{
				if (Convert.ToDateTime(m_PurchaseDate) <= DateTime.MinValue)
				{
					return null;
				}

				return Convert.ToString(m_PurchaseDate);
			}
			catch
			{
				return null;
			}
		}
		set { m_PurchaseDate = value; }
	}
	public string PurchaseCost
	{
		get { return m_PurchaseCost; }
		set { m_PurchaseCost = value; }
	}
	public string VendorOrPayeeName
	{
		get { return m_VendorOrPayeeName; }
		set { m_VendorOrPayeeName = value; }
	}
	public QuickBookEntities.AssetAccountRef AssetAccountRef
	{
		get { return m_AssetAccountRef; }
		set { m_AssetAccountRef = value; }
	}
	[System.Xml.Serialization.XmlArray("FixedAssetSalesInfoREM")]
	public System.Collections.ObjectModel.Collection<QuickBookEntities.FixedAssetSalesInfo> FixedAssetSalesInfo
	{
		get { return m_FixedAssetSalesInfo; }
		set { m_FixedAssetSalesInfo = value; }
	}
	public string AssetDesc
	{
		get { return m_AssetDesc; }
		set { m_AssetDesc = value; }
	}
	public string Location
	{
		get { return m_Location; }
		set { m_Location = value; }
	}
	public string PONumber
	{
		get { return m_PONumber; }
		set { m_PONumber = value; }
	}
	public string SerialNumber
	{
		get { return m_SerialNumber; }
		set { m_SerialNumber = value; }
	}
	[System.Xml.Serialization.XmlElement(DataType = "string")]
	public string WarrantyExpDate
	{
		// Uses the same rule as PurchaseDate, so a null, unparsable or minimum date writes no
		// WarrantyExpDate element.
		get 
		{
			try
			{
				if (Convert.ToDateTime(m_WarrantyExpDate) <= DateTime.MinValue)
				{
					return null;
				}

				return Convert.ToString(m_WarrantyExpDate);
			}
			catch
			{
				return null;
			}
		}
		set { m_WarrantyExpDate = value; }
	}
	public string Notes
	{
		get { return m_Notes; }
		set { m_Notes = value; }
	}
	public string AssetNumber
	{
		get { return m_AssetNumber; }
		set { m_AssetNumber = value; }
	}
	public string CostBasis
	{
		get { return m_CostBasis; }
		set { m_CostBasis = value; }
	}
	public string YearEndAccumulatedDepreciation
	{
		get { return m_YearEndAccumulatedDepreciation; }
		set { m_YearEndAccumulatedDepreciation = value; }
	}
	public string YearEndBookValue
	{
		get { return m_YearEndBookValue; }
		set { m_YearEndBookValue = value; }
	}

	/// <summary>
	/// Builds and sends an ItemFixedAssetAddRq in the same way as the other-charge export, using
	/// the fixed-asset validation message when no response arrives.
	/// </summary>
	public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
	{
		// string to hold path where new xml file is going to be saved temporary 
		string filepath = System.Windows.Forms.Application.StartupPath + System.IO.Path.DirectorySeparatorChar.ToString() + System.DateTime.Now.Ticks.ToString() + ".xml";
		try
		{
			// check OS version to make XML file path dynamic
			if (CommonUtilities.GetInstance().OSName.Contains("XP") == true)
				filepath = filepath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
			else
				filepath = filepath.Replace("Program Files", "Users\\Public\\Documents");
		}
		catch
		{
		} // save object to a XML file 
		try
		{
			ObjectXMLSerializer<ItemFixedAssetQBEntry>.Save(this, filepath);
		}
		catch
		{
			statusMessage += "\n ";
			statusMessage += "Mapping contains invalid data.Application can not send data to QuickBooks.";
			return false;
		} // create new xml document , to create Qbxml request
		XmlDocument doc = new XmlDocument();
		// load saved xml file 
		doc.Load(filepath);
		// store load xml file innter xml 
		string innerxml = doc.DocumentElement.InnerXml;
		doc = new XmlDocument();
		// delete temporary created xml file 
		System.IO.File.Delete(filepath);
		// this function creates a header for the XML file
		doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
		doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
		// QBXML element is created
		XmlElement qbXML = doc.CreateElement("QBXML");
		doc.AppendChild(qbXML);
		XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
		qbXML.AppendChild(qbXMLMsgsRq);
		qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
		// ItemFixedAssetAddRq element is created
		XmlElement ItemFixedAssetAddRq = doc.CreateElement("ItemFixedAssetAddRq");
		qbXMLMsgsRq.AppendChild(ItemFixedAssetAddRq);
		XmlElement ItemFixedAssetAdd = doc.CreateElement("ItemFixedAssetAdd");
		ItemFixedAssetAddRq.AppendChild(ItemFixedAssetAdd);
		// Besides the REM wrapper, FixedAssetSalesInfo elements serialized with no children are
		// removed in both self-closing and open-close forms, so such an entry adds nothing to the
		// request.
		innerxml = innerxml.Replace("<FixedAssetSalesInfoREM />", string.Empty);
		innerxml = innerxml.Replace("<FixedAssetSalesInfoREM>", string.Empty);
		innerxml = innerxml.Replace("</FixedAssetSalesInfoREM>", string.Empty);
		innerxml = innerxml.Replace("<FixedAssetSalesInfo />", string.Empty);
		innerxml = innerxml.Replace("<FixedAssetSalesInfo></FixedAssetSalesInfo>", string.Empty);
		ItemFixedAssetAdd.InnerXml = innerxml.ToString();
		requestText = doc.OuterXml;
		string filePath = string.Empty;
		string output = string.Empty;
		try
		{
			filePath = CommonUtilities.GetInstance().SaveRequestFile(doc);
			// if the Session is not ended then close the session 
			try
			{
				CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket); // Begin new Session With QuickBook 
			}
			catch
			{ }
			CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
			// send the request xml to QuickBooks
			output = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
		}
		catch (Exception e)
		{
			CommonUtilities.WriteErrorLog(e.Message);
			CommonUtilities.WriteErrorLog(e.StackTrace);
		}
		finally
		{
			if (output != string.Empty)
			{
				XmlDocument outputXMLDoc = new XmlDocument();
				outputXMLDoc.XmlResolver = null;
				outputXMLDoc.LoadXml(output);
				// Only ItemFixedAssetAddRs nodes are read for error statuses.
				var responseList = outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemFixedAssetAddRs");
				// ItemFixedAssetAddRs node contains response
				foreach (XmlNode oNode in responseList)
				{
					string StatusSeverity = string.Empty;
					try
					{
						StatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
					}
					catch
					{
					}
					if (StatusSeverity == "Error")
					{
						string ErrorRecorded = string.Empty;
						try
						{
							ErrorRecorded = oNode.Attributes["requestID"].Value.ToString();
						}
						catch
						{
						}
						statusMessage += "\n ";
						statusMessage += "\n" + "The Error location is " + ErrorRecorded + "\n";
						statusMessage += oNode.Attributes["statusMessage"].Value.ToString();
					}
				}
				CommonUtilities.GetInstance().SaveResponseFile(output, filePath);
			}
		}
		if (output == string.Empty)
		{
			statusMessage += "\n ";
			// The text from ValidMessageofItemFixedAsset, which is given this object, explains a
			// missing response.
			statusMessage += CommonUtilities.GetInstance().ValidMessageofItemFixedAsset(this);
			statusMessage += "\n ";
			return false;
		}
		else
		{
			if (output.Contains("statusSeverity=\"Error\""))
				return false;
			return true;
		}
	}
	/// <summary>
	/// Sends an ItemFixedAssetModRq for the asset given by listID and editSequence. Unlike the add
	/// method, only the REM wrapper tags are stripped here, so empty FixedAssetSalesInfo elements
	/// stay and keep their names.
	/// </summary>
	public bool UpdateItemFixedAssetInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
	{
		// string to hold path where new xml file is going to be saved temporary 
		string filepath = System.Windows.Forms.Application.StartupPath + System.IO.Path.DirectorySeparatorChar.ToString() + System.DateTime.Now.Ticks.ToString() + ".xml";
		try
		{
			// check OS version to make XML file path dynamic
			if (CommonUtilities.GetInstance().OSName.Contains("XP") == true)
				filepath = filepath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
			else
				filepath = filepath.Replace("Program Files", "Users\\Public\\Documents");
		}
		catch
		{
		} // save object to a XML file 
		try
		{
			ObjectXMLSerializer<ItemFixedAssetQBEntry>.Save(this, filepath);
		}
		catch
		{
			statusMessage += "\n ";
			statusMessage += "Mapping contains invalid data.Application can not send data to QuickBooks.";
			return false;
		} // create new xml document , to create Qbxml request
		XmlDocument doc = new XmlDocument();
		// load saved xml file 
		doc.Load(filepath);
		// store load xml file innter xml 
		string innerxml = doc.DocumentElement.InnerXml;
		doc = new XmlDocument();
		// delete temporary created xml file 
		System.IO.File.Delete(filepath);
		// this function creates a header for the XML file
		doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
		doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
		// QBXML element is created
		XmlElement qbXML = doc.CreateElement("QBXML");
		doc.AppendChild(qbXML);
		XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
		qbXML.AppendChild(qbXMLMsgsRq);
		//Add onError 
		qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
		// ItemFixedAssetModRq element is created
		XmlElement ItemFixedAssetModRq = doc.CreateElement("ItemFixedAssetModRq");
		qbXMLMsgsRq.AppendChild(ItemFixedAssetModRq);
		XmlElement ItemFixedAssetMod = doc.CreateElement("ItemFixedAssetMod");
		ItemFixedAssetModRq.AppendChild(ItemFixedAssetMod);
		innerxml = innerxml.Replace("<FixedAssetSalesInfoREM />", string.Empty);
		innerxml = innerxml.Replace("<FixedAssetSalesInfoREM>", string.Empty);
		innerxml = innerxml.Replace("</FixedAssetSalesInfoREM>", string.Empty);
		ItemFixedAssetMod.InnerXml = innerxml.ToString();
		requestText = doc.OuterXml;
		// ListID and EditSequence are placed first in ItemFixedAssetMod, in that order, ahead of
		// the serialized fields; an empty body gives a null FirstChild, and ListID is then simply
		// appended.
		XmlNode outernode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemFixedAssetModRq/ItemFixedAssetMod").FirstChild;
		XmlElement childListId = doc.CreateElement("ListID");
		doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemFixedAssetModRq/ItemFixedAssetMod").InsertBefore(childListId, outernode).InnerText = listID;
		XmlElement childEditSequence = doc.CreateElement("EditSequence");
		doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemFixedAssetModRq/ItemFixedAssetMod").InsertAfter(childEditSequence, childListId).InnerText = editSequence;
		string filePath = string.Empty;
		string output = string.Empty;
		try
		{
			filePath = CommonUtilities.GetInstance().SaveRequestFile(doc);
			// if the Session is not ended then close the session 
			try
			{
				CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket); // Begin new Session With QuickBook 
			}
			catch
			{ }
			CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
			// send the request xml to QuickBooks
			output = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
		}
		catch (Exception e)
		{
			CommonUtilities.WriteErrorLog(e.Message);
			CommonUtilities.WriteErrorLog(e.StackTrace);
		}
		finally
		{
			if (output != string.Empty)
			{
				XmlDocument outputXMLDoc = new XmlDocument();
				outputXMLDoc.XmlResolver = null;
				outputXMLDoc.LoadXml(output);
				// Errors are read from ItemFixedAssetModRs nodes; everything else matches the
				// fixed-asset add method.
				var responseList = outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemFixedAssetModRs");
				// ItemFixedAssetModRs node contains response
				foreach (XmlNode oNode in responseList)
				{
					string StatusSeverity = string.Empty;
					try
					{
						StatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
					}
					catch
					{
					}
					if (StatusSeverity == "Error")
					{
						string ErrorRecorded = string.Empty;
						try
						{
							ErrorRecorded = oNode.Attributes["requestID"].Value.ToString();
						}
						catch
						{
						}
						statusMessage += "\n ";
						statusMessage += "\n" + "The Error location is " + ErrorRecorded + "\n";
						statusMessage += oNode.Attributes["statusMessage"].Value.ToString();
					}
				}
				CommonUtilities.GetInstance().SaveResponseFile(output, filePath);
			}
		}
		if (output == string.Empty)
		{
			statusMessage += "\n ";
			statusMessage += CommonUtilities.GetInstance().ValidMessageofItemFixedAsset(this);
			statusMessage += "\n ";
			return false;
		}
		else
		{
			// Any error severity anywhere in the response text makes the update return false.
			if (output.Contains("statusSeverity=\"Error\""))
				return false;
			return true;
		}
	}
}
/// <summary>
/// Typed list of fixed-asset entries with no members of its own.
/// </summary>
public class ItemFixedAssetQBEntryCollection : System.Collections.ObjectModel.Collection<ItemFixedAssetQBEntry>
{
}
}
