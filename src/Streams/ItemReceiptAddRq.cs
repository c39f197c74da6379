/*
 * Turns a pipe-delimited text attachment into item receipts and sends each one to QuickBooks as a
 * qbXML request. Parse skips the first line and hands every later "TP" line to AddTP. AddTP adds
 * lines to one receipt while the reference number stays the same. When the reference number
 * changes, AddTP first calls ExportToQuickBooks for the finished receipt, and Parse exports the
 * last receipt at the end. Each export serializes this object and wraps it in a QBXML envelope. It
 * opens a new session and tallies the response nodes into shared counters, which Parse then uses
 * to report results and set the message status.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Data;
using System.IO;
using EDI.Constants;
using EDI.Message;
using BriveVel;
using Interop.QBXMLRP2;
using System.Xml.Serialization;
using TransactionImporter;

namespace Streams
{
  /// <summary>
  /// The root element name is never sent, because ExportToQuickBooks keeps only the root's inner
  /// XML and builds its own ItemReceiptAddRq element.
  /// </summary>
  [XmlRootAttribute("ItemReceiptAddRq", Namespace = "", IsNullable = false)]
  public class ItemReceiptAddRq
  {
    #region Member Variables
    //Variable to handle message id which is going to process
    private Int32 m_messageId;
    //Variable to handle item receipt
    private ItemReceiptAdd m_itemReceiptAdd;
    // variable to store company file name
    private string m_companyFileName;
    /// <summary>
    /// Collects the error and warning texts from every export, each ending in "\r\n", for the log
    /// or the summary dialog.
    /// </summary>
    private string m_response;
    /// <summary>
    /// Counts failed serializations, failed calls and Error or warn response nodes over all
    /// exports; any value above zero marks the whole message as failed.
    /// </summary>
    private int m_failureCount;
    private int m_successCount;
    /// <summary>
    /// Set when the user picks Cancel on an error dialog and never cleared, so every later export
    /// on this object returns false.
    /// </summary>
    private bool m_requestCancel;
    /// <summary>
    /// Stays false until the first receipt is started, so the first TP line does not export an
    /// empty receipt.
    /// </summary>
    private bool m_refExists;
    #endregion

    #region public Properties
    /// <summary>
    /// The only public member that XmlSerializer writes; its element content becomes the body of
    /// the request.
    /// </summary>
    public ItemReceiptAdd ItemReceiptAdd
    {
      get
      {
        return m_itemReceiptAdd;
      }
      set
      {
        m_itemReceiptAdd = value;
      }
    }
    /// <summary>
    /// Kept out of the serialized request and used only to open the QuickBooks session.
    /// </summary>
    [XmlIgnore]
    public string CompanyFileName
    {
      get
      {
        return m_companyFileName;
      }
      set
      {
        m_companyFileName = value;
      }
    }
    #endregion
    #region Methods
    /// <summary>
    /// This function adds one TP line to the current item receipt, exporting the previous receipt when the reference number changes.
    /// </summary>
    /// <param name="stream">fields of one TP line of the attachment</param>
    private Boolean AddTP(string[] stream)
    {
      ItemLineAdd itemLine = new ItemLineAdd();
      itemLine.ItemRef = new QuickBookEntities.ItemRef();
      // A line with the current reference number adds only an item; vendor and date keep the
      // values from the group's first line.
      if (m_itemReceiptAdd.RefNumber == stream[1].Trim())
      {
        if (stream[5].Trim() == string.Empty)
          throw new Exception("Item name field missing");
        itemLine.ItemRef.FullName = stream[5].Trim();
        if (stream[6].Trim() == string.Empty)
          throw new Exception("Item quantity field missing");
        // Quantity is parsed as a whole number and written back as text, so " 007 " becomes "7",
        // while "2.5" or "abc" throws FormatException.
        itemLine.Quantity = Convert.ToInt32(stream[6].Trim()).ToString();
      }
      else
      {
        if (m_refExists)
        {
          // Export has to run before the header is overwritten and the lines are cleared, because
          // the serializer reads the object's current state.
          ExportToQuickBooks();
          m_itemReceiptAdd.ItemLineAdd.Clear();
        }
        m_itemReceiptAdd.RefNumber = stream[1].Trim();
        // A line with fewer than seven fields throws IndexOutOfRangeException when fields 5 or 6
        // are read.
        if (stream[3].Trim() == string.Empty)
          throw new Exception("Vendor Id field missing");
        m_itemReceiptAdd.VendorRef.ListID = stream[3].Trim();
        m_itemReceiptAdd.TxnDate = stream[4].Trim();
        if (stream[5].Trim() == string.Empty)
          throw new Exception("Item name field missing");
        itemLine.ItemRef.FullName = stream[5].Trim();
        if (stream[6].Trim() == string.Empty)
          throw new Exception("Item quantity field missing");
        itemLine.Quantity = Convert.ToInt32(stream[6].Trim()).ToString();
        m_refExists = true;
      }
      // Description comes from field 7 when the line has eight or more fields.
      if (stream.Length >= 8)
        itemLine.Desc = stream[7].Trim();
      else
        itemLine.Desc = string.Empty;
      m_itemReceiptAdd.ItemLineAdd.Add(itemLine);

      // Memo is only taken from a line with exactly nine fields and is reset on every line, so the
      // group's last line decides the memo.
      if (stream.Length == 9)
        m_itemReceiptAdd.Memo = stream[8].Trim();
      else
        m_itemReceiptAdd.Memo = string.Empty;
      return true;
    }
    /// <summary>
    /// Creates new instance of this class.
    /// Param name="messageId" Id of the message which is going to process.
    /// </summary>
    public ItemReceiptAddRq(Int32 messageId)
    {
      m_messageId = messageId;
      m_requestCancel = false;
      m_response = string.Empty;
      m_failureCount = 0;
      m_successCount = 0;
      m_itemReceiptAdd = new ItemReceiptAdd();
    }
    /// <summary>
    /// Used by XmlSerializer, which needs a parameterless constructor; it leaves m_itemReceiptAdd
    /// null, so only the other constructor prepares the object for Parse.
    /// </summary>
    public ItemReceiptAddRq()
    {

    }
    /// <summary>
    /// This function validates the stream and calls ExportToQuickBooks
    /// </summary>
    /// <param name="attachmentContent">whole stream which this function needs to parse and import</param>
    public void Parse(string attachmentContent)
    {
      bool moreLinesExist = true;
      // Skips the first line; if the content has no "\n", IndexOf gives -1, so indexStart is 0 and
      // the whole content is read as a single line.
      int indexStart = attachmentContent.IndexOf("\n") + "\n".Length;
      int endIndex = attachmentContent.IndexOf("\n", indexStart);
      // The last line may have no trailing newline and then runs to the end of the content.
      int actualEndIndex = endIndex == -1 ? attachmentContent.Length : endIndex;
      while (moreLinesExist)
      {
        // With "\r\n" endings the line keeps its "\r", which Trim removes from each field.
        string line = attachmentContent.Substring(indexStart, actualEndIndex - indexStart);
        string[] stream = line.Split('|');
        // Any other line, including a blank line in the middle, throws out of Parse before any
        // status is written.
        if (stream[0].Trim().Equals("TP"))
        {
          if (!AddTP(stream))
            throw new Exception("Error in parsing TP stream in the attachment");
        }
        else
        {
          throw new Exception("Attachment is not in correct format");
        }

        indexStart = actualEndIndex + "\n".Length;
        // A trailing newline ends the loop here, so no empty last line is read.
        if (indexStart >= attachmentContent.Length)
          break;
        endIndex = attachmentContent.IndexOf("\n", indexStart);
        actualEndIndex = endIndex == -1 ? attachmentContent.Length : endIndex;

      }

      // Sends the last open receipt; earlier receipts were sent by AddTP when the reference number
      // changed.
      ExportToQuickBooks();

      if (CommonUtilities.GetInstance().IsInboundFlag)
      {
        CommonUtilities.WriteErrorLog(m_response);
        // Failure takes precedence, so a message with both failures and successes adds only to
        // FailureCount.
        if (m_failureCount > 0)
        {
          CommonUtilities.GetInstance().FailureCount++;
        }
        else if (m_successCount > 0)
        {
          CommonUtilities.GetInstance().ProcessedCount++;
        }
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
      // One failed receipt marks the message and its attachment as failed, even if other receipts
      // went through.
      if (m_failureCount > 0)
      {
        MessageController messageController = new MessageController();
        messageController.ChangeMessageStatus(m_messageId, (int)CommonAttributes.StausType.Fail);
        messageController.ChangeAttachmentStatus(m_messageId, (int)CommonAttributes.StausType.Fail);
        CommonUtilities.WriteErrorLog(m_response);
      }
      else
      {
        MessageController messageController = new MessageController();
        messageController.ChangeMessageStatus(m_messageId, (int)CommonAttributes.StausType.Success);
        messageController.ChangeAttachmentStatus(m_messageId, (int)CommonAttributes.StausType.Success);
      }
    }

    /// <summary>
    /// This function creates xml file of transactions and imports it into QuickBooks
    /// </summary>
    private Boolean ExportToQuickBooks()
    {
      string applicationPath = Application.StartupPath;
      // Temporary file in the startup folder, named by the current tick count.
      string xmlOut = applicationPath + Path.DirectorySeparatorChar.ToString() + DateTime.Now.Ticks.ToString() + ".xml";
      try
      {
        // If serialization fails, the error is counted and no request is sent.
        ObjectXMLSerializer<ItemReceiptAddRq>.Save(this, xmlOut);
      }
      catch (Exception serializeException)
      {
        m_response += serializeException.Message + "\r\n";
        m_failureCount++;
        return false;
      }
      XmlDocument xmldoc = new XmlDocument();
      xmldoc.Load(xmlOut);
      // The root's inner XML holds only the serialized ItemReceiptAdd element; the temporary file
      // is deleted once it is loaded.
      string invoiceLines = xmldoc.DocumentElement.InnerXml;
      xmldoc = new XmlDocument();
      //Delete the temp XML file which  was created for the serialization
      File.Delete(xmlOut);
      // Builds the envelope QBXML > QBXMLMsgsRq (stopOnError) > ItemReceiptAddRq, with a qbxml
      // processing instruction that carries the supported version.
      xmldoc.AppendChild(xmldoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
      xmldoc.AppendChild(xmldoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
      XmlElement outer = xmldoc.CreateElement("QBXML");
      xmldoc.AppendChild(outer);
      XmlElement inner = xmldoc.CreateElement("QBXMLMsgsRq");
      outer.AppendChild(inner);
      inner.SetAttribute("onError", "stopOnError");
      XmlElement invoiceAdd = xmldoc.CreateElement("ItemReceiptAddRq");
      inner.AppendChild(invoiceAdd);
      // Removes the collection wrapper so the item line elements sit directly inside
      // ItemReceiptAdd.
      invoiceLines = invoiceLines.Replace("<ItemLineAddREM>", string.Empty);
      invoiceLines = invoiceLines.Replace("</ItemLineAddREM>", string.Empty);
      invoiceAdd.InnerXml = invoiceLines;
      string strresp = string.Empty;
      string requestFile = string.Empty;
      try
      {
        requestFile = CommonUtilities.GetInstance().SaveRequestFile(xmldoc);
        try
        {
          // Ends any earlier session and ignores the error if none is open; each export then opens
          // its own session on the company file.
          CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
        }
        catch
        { }
        CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(m_companyFileName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
        strresp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, xmldoc.OuterXml);
      }
      catch (Exception excecptionOccured)
      {
        CommonUtilities.WriteErrorLog(excecptionOccured.Message);
        CommonUtilities.WriteErrorLog(excecptionOccured.StackTrace);
        m_response += excecptionOccured.Message + "\r\n";
        m_failureCount++;
      }
      finally
      {
        // Parsing is in finally so responses are counted after a call that succeeded; if the call
        // threw, strresp is still empty and the catch above has counted the failure.
        if (strresp != string.Empty)
        {
          XmlDocument outputXMLDoc = new XmlDocument();
          outputXMLDoc.LoadXml(strresp);
          // Each ItemReceiptAddRs node is the result for one request.
          XmlNodeList oNodeList = outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemReceiptAddRs");
          foreach (XmlNode oNode in oNodeList)
          {
            string statusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
            // "Error" and "Info" are matched case-sensitively, "warn" in any case; any other
            // severity is not counted.
            if (statusSeverity == "Error")
            {
              // The node's third attribute is taken as the message text.
              m_response += oNode.Attributes.Item(2).InnerText + "\r\n";
              m_failureCount++;
              DialogResult result = CommonUtilities.ShowMessage(oNode.Attributes.Item(2).InnerText, MessageBoxIcon.Warning);
              if (Convert.ToString(result) == "Cancel")
              {
                m_requestCancel = true;
              }
            }
            else if (statusSeverity == "Info")
            {
              m_successCount++;
            }
            else if (statusSeverity.ToLower() == "warn")
            {
              m_response += oNode.Attributes.Item(2).InnerText + "\r\n";
              m_failureCount++;
            }
          }
          CommonUtilities.GetInstance().SaveResponseFile(strresp, requestFile);
        }
      }

      // Returns false when no response came back, the user cancelled, or any response node reports
      // Error; the return value only reflects this call.
      if (strresp == string.Empty || m_requestCancel)
        return false;

      if (strresp.Contains("statusSeverity=\"Error\""))
        return false;

      return true;
    }
    #endregion
  }
}
