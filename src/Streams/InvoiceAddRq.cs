using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using BriveVel;
using EDI.Constants;
using EDI.Message;
using Interop.QBXMLRP2;
using TransactionImporter;

namespace Streams
{
  /// <summary>
  /// Imports a received PC (sales) attachment into QuickBooks as invoices: each header line starts
  /// an invoice and the item lines after it become its lines, the twin of ItemReceiptAddRq for TP
  /// attachments.
  /// </summary>
  [XmlRootAttribute("InvoiceAddRq", Namespace = "", IsNullable = false)]
  public class InvoiceAddRq
  {
    #region Member Variables
    //Variable to handle message id which is going to process
    private Int32 m_messageId;
    //Variable to handle the invoice being built
    private Invoice m_invoiceAdd;
    // variable to store company file name
    private string m_companyFileName;
    private string m_response;
    private int m_failureCount;
    private int m_successCount;
    private bool m_requestCancel;
    private bool m_refExists;
    #endregion

    #region public Properties
    public Invoice InvoiceAdd
    {
      get { return m_invoiceAdd; }
      set { m_invoiceAdd = value; }
    }
    [XmlIgnore]
    public string CompanyFileName
    {
      get { return m_companyFileName; }
      set { m_companyFileName = value; }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Creates new instance of this class.
    /// Param name="messageId" Id of the message which is going to process.
    /// </summary>
    public InvoiceAddRq(Int32 messageId)
    {
      m_messageId = messageId;
      m_requestCancel = false;
      m_response = string.Empty;
      m_failureCount = 0;
      m_successCount = 0;
      m_invoiceAdd = new Invoice();
    }
    public InvoiceAddRq()
    {
    }

    /// <summary>
    /// Dates of the stream are yyyyMMddHHmmss; QuickBooks takes yyyy-MM-dd. Anything else is left out.
    /// </summary>
    private static string StreamDate(string value)
    {
      DateTime date;
      if (DateTime.TryParseExact(value.Trim(), "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
        return date.ToString("yyyy-MM-dd");
      return null;
    }

    /// <summary>
    /// Adds one OS1/OS2 line. A line of more than four fields is a header: 1 invoice number, 2
    /// customer list id, 3 ship date, 4 invoice date, 6 to 9 ship address lines, 11 memo; it
    /// exports the invoice before it and starts a new one. A line of three or four fields is an
    /// item line: 1 item name, 2 whole quantity, 3 optional description.
    /// </summary>
    private Boolean AddPC(string[] stream)
    {
      if (stream.Length > 4)
      {
        if (m_refExists)
        {
          ExportToQuickBooks();
          m_invoiceAdd = new Invoice();
        }
        if (stream[2].Trim() == string.Empty)
          throw new Exception("Customer Id field missing");
        m_invoiceAdd.RefNumber = stream[1].Trim();
        m_invoiceAdd.CustomerRef.ListID = stream[2].Trim();
        m_invoiceAdd.ShipDate = StreamDate(stream[3]);
        m_invoiceAdd.TxnDate = StreamDate(stream[4]);
        if (stream.Length > 9)
        {
          QuickBookEntities.ShipAddress shipAddress = new QuickBookEntities.ShipAddress();
          shipAddress.Addr1 = stream[6].Trim();
          shipAddress.Addr2 = stream[7].Trim();
          shipAddress.Addr3 = stream[8].Trim();
          shipAddress.Addr4 = stream[9].Trim();
          m_invoiceAdd.ShipAddress.Add(shipAddress);
        }
        if (stream.Length > 11)
          m_invoiceAdd.Memo = stream[11].Trim();
        m_refExists = true;
        return true;
      }
      if (stream.Length < 3 || !m_refExists)
        return false;
      BriveVel.InvoiceLineAdd line = new BriveVel.InvoiceLineAdd();
      if (stream[1].Trim() == string.Empty)
        throw new Exception("Item name field missing");
      line.ItemRef = new QuickBookEntities.ItemRef(stream[1].Trim());
      if (stream[2].Trim() == string.Empty)
        throw new Exception("Item quantity field missing");
      // Quantity must be a whole number; a decimal or non-numeric value throws FormatException.
      line.Quantity = Convert.ToInt32(stream[2].Trim()).ToString();
      if (stream.Length == 4 && stream[3].Trim() != string.Empty)
        line.Desc = stream[3].Trim().Replace("\0", "");
      m_invoiceAdd.InvoiceLineAdd.Add(line);
      return true;
    }

    /// <summary>
    /// This function validates the stream and calls ExportToQuickBooks
    /// </summary>
    /// <param name="attachmentContent">whole stream which this function needs to parse and import</param>
    public void Parse(string attachmentContent)
    {
      // Everything up to the first newline is skipped as a header.
      foreach (string line in attachmentContent.Substring(attachmentContent.IndexOf("\n") + 1).Split('\n'))
      {
        if (line.Trim() == string.Empty)
          continue;
        string[] stream = line.Split('|');
        if (!stream[0].Trim().Equals("OS1") && !stream[0].Trim().Equals("OS2"))
          throw new Exception("Attachment is not in correct format");
        if (!AddPC(stream))
          throw new Exception("Error in parsing PC stream in the attachment");
      }
      // Exports the last invoice, which no following header will flush.
      if (m_refExists)
        ExportToQuickBooks();

      if (CommonUtilities.GetInstance().IsInboundFlag)
      {
        CommonUtilities.WriteErrorLog(m_response);
        if (m_failureCount > 0)
          CommonUtilities.GetInstance().FailureCount++;
        else if (m_successCount > 0)
          CommonUtilities.GetInstance().ProcessedCount++;
      }
      else
      {
        ImportSummary importSummary = new ImportSummary();
        importSummary.SDKMSG = m_response;
        importSummary.FailMsg = MessageCodes.GetValue("Zed Axis MSG020") + ": " + Convert.ToString(m_failureCount);
        importSummary.SuccesMsg = MessageCodes.GetValue("Zed Axis MSG019") + ": " + Convert.ToString(m_successCount);
        importSummary.ShowDialog();
        importSummary.Dispose();
      }
      MessageController messageController = new MessageController();
      int status = m_failureCount > 0 ? (int)CommonAttributes.StausType.Fail : (int)CommonAttributes.StausType.Success;
      messageController.ChangeMessageStatus(m_messageId, status);
      messageController.ChangeAttachmentStatus(m_messageId, status);
      if (m_failureCount > 0)
        CommonUtilities.WriteErrorLog(m_response);
    }

    /// <summary>
    /// This function creates xml file of the invoice and imports it into QuickBooks
    /// </summary>
    private Boolean ExportToQuickBooks()
    {
      string xmlOut = Application.StartupPath + Path.DirectorySeparatorChar.ToString() + DateTime.Now.Ticks.ToString() + ".xml";
      try
      {
        ObjectXMLSerializer<InvoiceAddRq>.Save(this, xmlOut);
      }
      catch (Exception serializeException)
      {
        m_response += serializeException.Message + "\r\n";
        m_failureCount++;
        return false;
      }
      XmlDocument xmldoc = new XmlDocument();
      xmldoc.Load(xmlOut);
      string invoiceXml = xmldoc.DocumentElement.InnerXml;
      File.Delete(xmlOut);
      xmldoc = new XmlDocument();
      xmldoc.AppendChild(xmldoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
      xmldoc.AppendChild(xmldoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
      XmlElement outer = xmldoc.CreateElement("QBXML");
      xmldoc.AppendChild(outer);
      XmlElement inner = xmldoc.CreateElement("QBXMLMsgsRq");
      outer.AppendChild(inner);
      inner.SetAttribute("onError", "stopOnError");
      XmlElement invoiceAddRq = xmldoc.CreateElement("InvoiceAddRq");
      inner.AppendChild(invoiceAddRq);
      // The wrappers of the serialized collections are removed, leaving ShipAddress and the
      // InvoiceLineAdd elements directly under InvoiceAdd.
      invoiceXml = invoiceXml.Replace("<ShipAddressREM />", string.Empty).Replace("<ShipAddressREM>", string.Empty).Replace("</ShipAddressREM>", string.Empty);
      invoiceXml = invoiceXml.Replace("<InvoiceLineAddREM>", string.Empty).Replace("</InvoiceLineAddREM>", string.Empty);
      invoiceAddRq.InnerXml = invoiceXml;
      string strresp = string.Empty;
      string requestFile = string.Empty;
      try
      {
        requestFile = CommonUtilities.GetInstance().SaveRequestFile(xmldoc);
        // The session is ended and reopened on the company file before every request.
        try
        {
          CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
        }
        catch
        { }
        CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(m_companyFileName, QBFileMode.qbFileOpenDoNotCare);
        strresp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, xmldoc.OuterXml);
      }
      catch (Exception excecptionOccured)
      {
        CommonUtilities.WriteErrorLog(excecptionOccured.Message);
        CommonUtilities.WriteErrorLog(excecptionOccured.StackTrace);
        m_response += excecptionOccured.Message + "\r\n";
        m_failureCount++;
      }
      if (strresp != string.Empty)
      {
        XmlDocument outputXMLDoc = new XmlDocument();
        outputXMLDoc.LoadXml(strresp);
        foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/InvoiceAddRs"))
        {
          string statusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
          if (statusSeverity == "Info")
          {
            m_successCount++;
            continue;
          }
          m_response += oNode.Attributes["statusMessage"].Value + "\r\n";
          m_failureCount++;
          if (statusSeverity == "Error")
          {
            DialogResult result = CommonUtilities.ShowMessage(oNode.Attributes["statusMessage"].Value, MessageBoxIcon.Warning);
            if (Convert.ToString(result) == "Cancel")
              m_requestCancel = true;
          }
        }
        CommonUtilities.GetInstance().SaveResponseFile(strresp, requestFile);
      }
      return strresp != string.Empty && !m_requestCancel && !strresp.Contains("statusSeverity=\"Error\"");
    }
    #endregion
  }
}
