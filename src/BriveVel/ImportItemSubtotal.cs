/*
 * Turns the rows of a mapped DataTable into item-subtotal entries, asking the user what to do
 * about over-long or invalid values, and then clears old request files from the log folder. It
 * also defines a serializable data-extension entry that sends itself to QuickBooks as qbXML add or
 * modify requests. ImportItemSubtotalData walks the rows on the importer form's background worker,
 * reporting progress and stopping on cancellation. Once the user answers "Abort", isIgnoreAll
 * suppresses every later prompt in that run. Each DataExtQBEntry send method serializes the
 * object, wraps the fields in a QBXML envelope, reopens the session on the shared CommonUtilities
 * instance, processes the request and adds any error text to statusMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.IO;
using EDI.Constant;
using BriveVel;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.Diagnostics;
using QuickBookEntities;
using System.Threading;
using System.Configuration;
using System.ComponentModel;
using System.Xml;
using Streams;

namespace BriveVel
{
    /// <summary>
    /// Validates imported rows and builds item-subtotal entries. The prompt state in isIgnoreAll
    /// lasts for one call to ImportItemSubtotalData, and the shared instance comes from
    /// GetInstance.
    /// </summary>
    public class ImportItemSubtotalClass
    {
        /// <summary>
        /// Holds the instance that GetInstance returns. It stays null until the first call.
        /// </summary>
        private static ImportItemSubtotalClass m_ImportItemSubtotalClass;
        /// <summary>
        /// Set to true when the user answers "Abort" to any prompt. From then on, over-long and
        /// invalid values are kept exactly as read, with no further dialogs. It is reset at the
        /// start of each import.
        /// </summary>
        public bool isIgnoreAll = false;
        /// <summary>
        /// Reset to false at the start of each import call.
        /// </summary>
        public bool isQuit = false;
        public ImportItemSubtotalClass() { }

        /// <summary>
        /// Creates the shared instance on the first call and returns that same object afterwards.
        /// The public constructor still allows separate instances to be made.
        /// </summary>
        public static ImportItemSubtotalClass GetInstance()
        {
            if (m_ImportItemSubtotalClass == null)
            {
                m_ImportItemSubtotalClass = new ImportItemSubtotalClass();
            }

            return m_ImportItemSubtotalClass;
        }

        /// <summary>
        /// Returns one entry per non-blank row that is not skipped. It returns null when
        /// cancellation is pending or when the user answers "No" to a prompt. In both null cases
        /// logDirectory is left unchanged and the old request files are not deleted, because those
        /// steps run only after every row is processed.
        /// </summary>
        public ItemSubtotalQBEntryCollection ImportItemSubtotalData(string QBFileName, DataTable dt, ref string logDirectory, DefaultAccountSettings defaultSettings)
        {
            // Entries are added in row order. Rows skipped by a "Cancel" answer or the blank-row
            // check leave no gap in the collection.
            ItemSubtotalQBEntryCollection ItemSubtotalQBEntryCollections = new ItemSubtotalQBEntryCollection();
            // Both flags are reset here. An "Abort" answer from an earlier import therefore does
            // not suppress prompts in this one.
            isIgnoreAll = false;
            isQuit = false;
            // Counts every row, including blank rows that are skipped later. For a 3-row table the
            // status text reads "Validating row 1 of 3..." for the first row.
            int rCount = 1;
            // Requires a form named "TransactionImporter" to be open. If it is not, the lookup
            // gives null and reading backgroundWorkerProcessLoader on the next line throws
            // NullReferenceException.
            TransactionImporter.TransactionImporter TransactionImporterObj = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker bgWorker = TransactionImporterObj.backgroundWorkerProcessLoader;

            // A failure in any row stops the whole import, because the outer catch rethrows.
            foreach (DataRow dr in dt.Rows)
            {
                try
                {
                    // Cancellation is checked before each row, so a row already being processed
                    // finishes first.
                    if (!bgWorker.CancellationPending)
                    {
                        // Pauses 100 ms for each row, so 50 rows take at least 5 seconds. It then
                        // raises a progress report with percentage 0 and leaves the status text in
                        // ValidateRowCount on the shared CommonUtilities instance.
                        Thread.Sleep(100);
                        bgWorker.ReportProgress(0);
                        // Post-increment, so the first row shows 1 and rCount then becomes 2.
                        CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + (rCount++) + " of " + dt.Rows.Count + "...";
                        #region checking null row
                        try
                        {
                            // Counts the DBNull cells in the row. A cell holding an empty string
                            // is not counted as empty.
                            int emptyValcount = 0;
                            bool isvalEmpty = false;
                            // isvalEmpty is forced back to false until the count reaches the
                            // column total. For 3 columns with nulls only in columns 0 and 1, the
                            // flag is false after column 2 and the row is kept. With all three
                            // null, the third null makes the count 3 and the flag stays true.
                            for (int currcol = 0; currcol < dt.Columns.Count; currcol++)
                            {
                                isvalEmpty = dr.IsNull(dt.Columns[currcol]);
                                if (isvalEmpty)
                                {
                                    emptyValcount++;
                                    if (emptyValcount != dt.Columns.Count)
                                    {
                                        isvalEmpty = false;
                                    }
                                }
                            }
                            // Only rows in which every column is DBNull are skipped. A table with
                            // zero columns never matches, so its rows go on to be processed.
                            if (isvalEmpty && (emptyValcount == dt.Columns.Count))
                            {
                                continue;
                            }
                        }
                        catch { }
                        #endregion

                        string strbuilder = string.Empty;
                        // A fresh entry is made for each row. Fields whose columns are missing or
                        // empty keep the entry's defaults.
                        ItemSubtotalQBEntry ItemSubtotalQBEntryObj = new ItemSubtotalQBEntry();

                        #region checking ItemSubtotal

                        #region ItemSubtotal
                        // A DBNull cell gives an empty string from ToString, so null is treated
                        // the same as a missing column.
                        if (dt.Columns.Contains("Name") && dr["Name"].ToString() != string.Empty)
                        {
                            // Compares the length with the Name limit in QBLengthConstants.
                            if (dr["Name"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessage = "This Name (" + dr["Name"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    // The dialog result is compared by its enum name. Any answer
                                    // other than Cancel, No, Ignore or Abort leaves Name unset and
                                    // lets the row continue.
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        // "Cancel" skips only this row: the loop moves on and the
                                        // entry is never added.
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "No")
                                    {
                                        // "No" ends the whole import. Entries built so far are
                                        // discarded and the log-folder step is skipped.
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        // "Ignore" keeps only the first characters up to the
                                        // limit.
                                        ItemSubtotalQBEntryObj.Name = dr["Name"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        // "Abort" keeps the full value and turns off prompts for
                                        // the rest of the import, across Name, IsActive and
                                        // ItemDesc.
                                        isIgnoreAll = true;
                                        ItemSubtotalQBEntryObj.Name = dr["Name"].ToString();
                                    }
                                }
                                else
                                {
                                    // With prompts turned off, an over-long name is passed on
                                    // without being shortened.
                                    ItemSubtotalQBEntryObj.Name = dr["Name"].ToString();
                                }
                            }
                            else
                            {
                                ItemSubtotalQBEntryObj.Name = dr["Name"].ToString();
                            }
                        }
                        #endregion

                        #region IsActive
                        // The placeholder "<None>" and empty cells leave IsActive unset.
                        if (dt.Columns.Contains("IsActive") && (dr["IsActive"].ToString() != "<None>" && dr["IsActive"].ToString() != string.Empty))
                        {
                            int number;
                            // Integer text is mapped by sign: "2" gives "true", while "0" and "-1"
                            // give "false". Convert.ToInt32 parses the same string again, and that
                            // cannot fail once TryParse has succeeded.
                            bool success = Int32.TryParse(dr["IsActive"].ToString(), out number);
                            if (success)
                            {
                                ItemSubtotalQBEntryObj.IsActive = Convert.ToInt32(dr["IsActive"].ToString()) > 0 ? "true" : "false";
                            }
                            else
                            {

                                // Used only as a marker: a non-empty value means the text is
                                // neither an integer nor true/false.
                                string strNameLength = string.Empty;
                                // The comparison ignores case and the value is stored in
                                // lowercase, so "TRUE" becomes "true".
                                if (dr["IsActive"].ToString().ToLower() == "true")
                                {
                                    ItemSubtotalQBEntryObj.IsActive = dr["IsActive"].ToString().ToLower();
                                }
                                else if (dr["IsActive"].ToString().ToLower() == "false")
                                {
                                    ItemSubtotalQBEntryObj.IsActive = dr["IsActive"].ToString().ToLower();
                                }
                                else
                                {
                                    // Any other text, such as "yes", is flagged for the prompt
                                    // below.
                                    strNameLength = "invalid";
                                }
                                if (strNameLength != string.Empty)
                                {
                                    if (!isIgnoreAll)
                                    {

                                        string strMessage = "This IsActive (" + dr["IsActive"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            // "Ignore" passes the original text through unchanged,
                                            // for example "yes".
                                            ItemSubtotalQBEntryObj.IsActive = dr["IsActive"].ToString();
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            // "Abort" keeps the original text and turns off all
                                            // later prompts.
                                            ItemSubtotalQBEntryObj.IsActive = dr["IsActive"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        // When prompts are off, unrecognised text is stored as
                                        // read.
                                        ItemSubtotalQBEntryObj.IsActive = dr["IsActive"].ToString();

                                    }
                                }
                            }
                        }
                        #endregion

                        #region Description
                        // Same prompt flow as Name, but with a fixed limit of 4095 characters.
                        if (dt.Columns.Contains("ItemDesc") && dr["ItemDesc"].ToString() != string.Empty)
                        {
                            if (dr["ItemDesc"].ToString().Length > 4095)
                            {
                                if (!isIgnoreAll)
                                {

                                    string strMessage = "This ItemDesc (" + dr["ItemDesc"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        // "Ignore" keeps the first 4095 characters.
                                        ItemSubtotalQBEntryObj.ItemDesc = dr["ItemDesc"].ToString().Substring(0, 4095);
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ItemSubtotalQBEntryObj.ItemDesc = dr["ItemDesc"].ToString();
                                    }
                                }
                                else
                                {
                                    ItemSubtotalQBEntryObj.ItemDesc = dr["ItemDesc"].ToString();
                                }
                            }
                            else
                            {
                                ItemSubtotalQBEntryObj.ItemDesc = dr["ItemDesc"].ToString();
                            }
                        }
                        #endregion

                        #endregion

                        // The entry is added even if no mapped column had a value, so a row
                        // holding only unmapped data still gives an entry with default fields.
                        ItemSubtotalQBEntryCollections.Add(ItemSubtotalQBEntryObj);

                    }
                    else
                    {
                        // Reached only when cancellation is pending. Rows processed before that
                        // point are discarded along with everything else.
                        return null;
                    }
                }

                catch
                {
                    // The exception is rethrown with its original stack, so the caller sees any
                    // row failure and receives no collection.
                    throw;
                }
            }
            // The LOGS app setting must be present. Get returns null for a missing key, and
            // StartsWith would then throw.
            logDirectory = ConfigurationSettings.AppSettings.Get("LOGS");
            // A value starting with a directory separator is taken as relative to the executable's
            // folder. For example, "\Logs" becomes the startup path followed by "\Logs".
            if (logDirectory.StartsWith(Path.DirectorySeparatorChar.ToString()))
            {
                logDirectory = Application.StartupPath + logDirectory;
                try
                {
                    // Moves the path out of "Program Files" into the shared documents folder,
                    // using the older XP layout when the OS name contains "XP". For example,
                    // "C:\Program Files\App\Logs" becomes "C:\Users\Public\Documents\App\Logs". A
                    // failure here is ignored and the path is kept as it is.
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    {
                        logDirectory = logDirectory.Replace(@"Program Files", @"Documents and Settings\All Users\Documents");
                    }
                    else
                    {
                        logDirectory = logDirectory.Replace(@"Program Files", @"Users\Public\Documents");
                    }
                }
                catch { }
            }
            // The same remapping is applied again when the folder is missing. This covers an
            // absolute setting that did not start with a separator. For a path already remapped
            // above, Replace finds nothing and changes nothing. The folder is then created.
            if (!System.IO.Directory.Exists(logDirectory))
            {
                try
                {
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    {
                        logDirectory = logDirectory.Replace(@"Program Files", @"Documents and Settings\All Users\Documents");
                    }
                    else
                    {
                        logDirectory = logDirectory.Replace(@"Program Files", @"Users\Public\Documents");
                    }
                }
                catch { }
                System.IO.Directory.CreateDirectory(logDirectory);
            }
            //Deleting the old request response xml
            string[] fileEntries = System.IO.Directory.GetFiles(logDirectory);
            // The match is made on the full path, so every file in the folder whose path contains
            // that text is deleted. Subfolders are not searched.
            foreach (string fileEntry in fileEntries)
            {
                if (fileEntry.Contains("TI_Request"))
                {
                    System.IO.File.Delete(fileEntry);
                }
            }
            // Reached only when every row was processed without a "No" answer or cancellation.
            return ItemSubtotalQBEntryCollections;
        }
    }

    /// <summary>
    /// The root element is named DataExtQBEntry with no namespace. The send methods use only the
    /// root's inner XML, so each serialized property becomes a direct child of the request element.
    /// String properties left null are not written at all.
    /// </summary>
    [XmlRoot("DataExtQBEntry", Namespace = "", IsNullable = false)]
    public class DataExtQBEntry
    {

        private string m_ownerID;
        private string m_dataExtName;
        private string m_listDataExtType;
        private string m_dataExtValue;
        /// <summary>
        /// Starts as an empty collection, so serialization always writes the ListObjREM wrapper.
        /// The send methods strip that wrapper, leaving any ListObjRef elements inline.
        /// </summary>
        private Collection<ListObjRef> m_ListObjectRef = new Collection<ListObjRef>();
        public DataExtQBEntry()
        {
        }

        public string OwnerID
        {
            get
            {
                return m_ownerID;
            }
            set
            {
                m_ownerID = value;
            }
        }

        public string DataExtName
        {
            get
            {
                return m_dataExtName;
            }
            set
            {
                m_dataExtName = value;
            }
        }

        public string ListDataExtType
        {
            get
            {
                return m_listDataExtType;
            }
            set
            {
                m_listDataExtType = value;
            }
        }

        /// <summary>
        /// Renames the collection's wrapper element to ListObjREM. Its items are written as
        /// ListObjRef elements, and DataExtDefMod/Add search for those elements by text.
        /// </summary>
        [XmlArray("ListObjREM")]
        public Collection<ListObjRef> ListObjRef
        {
            get
            {
                return m_ListObjectRef;
            }
            set
            {
                m_ListObjectRef = value;
            }
        }

        public string DataExtValue
        {
            get
            {
                return m_dataExtValue;
            }
            set
            {
                m_dataExtValue = value;
            }
        }

        /// <summary>
        /// Sends this entry as a DataExtModRq. It returns true only when a response arrives that
        /// contains no statusSeverity="Error". requestText receives the request XML whenever
        /// serialization succeeds.
        /// </summary>
        public bool DataExtValueToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
        {
            #region Creating XML Request using the IIFEntryQuickBooks Object
            // The temporary file is named after the current tick count and placed under the
            // startup folder, moved out of "Program Files" in the same way as the log folder.
            string LogDataExtModAdd = Application.StartupPath;

            string filename1 = LogDataExtModAdd + Path.DirectorySeparatorChar + System.DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    filename1 = filename1.Replace(@"Program Files", @"Documents and Settings\All Users\Documents");
                }
                else
                {
                    filename1 = filename1.Replace(@"Program Files", @"Users\Public\Documents");
                }
            }
            catch { }
            try
            {
                // If serialization fails, a fixed message is added and false is returned before
                // any request is built or sent.
                ObjectXMLSerializer<DataExtQBEntry>.Save(this, filename1);
            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;

            }
            XmlDocument outputXMLDoc1 = new XmlDocument();
            // Reading the file back and keeping only the root's inner XML drops the DataExtQBEntry
            // element and keeps its child elements as text.
            outputXMLDoc1.Load(filename1);
            string inner11 = outputXMLDoc1.DocumentElement.InnerXml;
            // The temporary file is deleted right after it is read, so each call leaves no
            // serialized copy behind once it reaches this point.
            outputXMLDoc1 = new XmlDocument();
            //this will delete the xml file that is created with respect to mapping row
            System.IO.File.Delete(filename1);
            // The envelope carries an ISO-8859-1 declaration and a qbxml processing instruction.
            // The version comes from SuportedVersion on the shared instance.
            outputXMLDoc1.AppendChild(outputXMLDoc1.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            outputXMLDoc1.AppendChild(outputXMLDoc1.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            System.Xml.XmlElement qbXML1 = outputXMLDoc1.CreateElement("QBXML");
            outputXMLDoc1.AppendChild(qbXML1);
            System.Xml.XmlElement qbXMLMsgsRq1 = outputXMLDoc1.CreateElement("QBXMLMsgsRq");
            qbXML1.AppendChild(qbXMLMsgsRq1);
            // With stopOnError, the request processor stops at the first failing request in the
            // message set.
            qbXMLMsgsRq1.SetAttribute("onError", "stopOnError");
            System.Xml.XmlElement dataExtModRq1 = outputXMLDoc1.CreateElement("DataExtModRq");
            qbXMLMsgsRq1.AppendChild(dataExtModRq1);
            System.Xml.XmlElement dataExtModRs1 = outputXMLDoc1.CreateElement("DataExtMod");
            dataExtModRq1.AppendChild(dataExtModRs1);
            // An OwnerID element with value 0 is placed first. The serialized fields are appended
            // after it.
            System.Xml.XmlElement requestID3 = outputXMLDoc1.CreateElement("OwnerID");
            requestID3.InnerText = "0";
            dataExtModRs1.AppendChild(requestID3);
            // Removes the ListObjREM wrapper in both its empty and its open/close forms, so each
            // ListObjRef sits directly under DataExtMod.
            inner11 = inner11.Replace("<ListObjREM />", string.Empty);
            inner11 = inner11.Replace("<ListObjREM>", string.Empty);
            inner11 = inner11.Replace("</ListObjREM>", string.Empty);
            // Setting InnerXml parses the fragment. Malformed text throws here, outside any catch,
            // and the exception reaches the caller.
            dataExtModRs1.InnerXml = inner11;
            string strStatus = string.Empty;
            // The request text is returned to the caller even if sending fails afterwards.
            requestText = outputXMLDoc1.OuterXml;

            string inputXML = string.Empty;
            string resp = string.Empty;
            try
            {
                // The value returned here is passed to SaveResponseFile later, which pairs the
                // saved response with this request.
                inputXML = CommonUtilities.GetInstance().SaveRequestFile(outputXMLDoc1);
                try
                {
                    // Ends whatever session the shared ticket refers to and ignores any failure,
                    // for example when no session is open. It then begins a fresh session and
                    // stores the new ticket. Every send therefore runs in its own session.
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                ;
                // If saving, opening the session or processing throws, only the message and stack
                // trace are logged. resp then stays empty, which leads to the validation message
                // below.
                resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, outputXMLDoc1.OuterXml);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                // Runs after success or after a logged failure. The response is parsed only when
                // one was received.
                if (resp != string.Empty)
                {
                    XmlDocument responseXmlDoc = new XmlDocument();
                    responseXmlDoc.LoadXml(resp);
                    // For each DataExtModRs marked "Error", adds the requestID, or an empty string
                    // when that attribute is missing, and then the statusMessage. An error node
                    // without a statusMessage attribute makes this lookup throw. Warnings are not
                    // reported.
                    XmlNodeList errorNodesAdd = responseXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/DataExtModRs");
                    foreach (XmlNode aNode in errorNodesAdd)
                    {
                        string statusSeverity = string.Empty;
                        try { statusSeverity = (aNode.Attributes["statusSeverity"].Value.ToString()); }
                        catch { }
                        if (statusSeverity == "Error")
                        {
                            string statusMessage1 = string.Empty;
                            try { statusMessage1 = (aNode.Attributes["requestID"].Value.ToString()); }
                            catch { }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + statusMessage1 + "\n";
                            statusMessage = statusMessage + aNode.Attributes["statusMessage"].Value.ToString();
                        }

                    }
                    // The response is saved even when it contains errors.
                    CommonUtilities.GetInstance().SaveResponseFile(resp, inputXML);
                }
            }
            // An empty response means processing failed or returned nothing. The caller then
            // receives a validation message built from this entry for "DataExtMod".
            if (resp == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidateMessageOfDataExt(this, "DataExtMod");
                statusMessage = statusMessage + "\n ";
                return false;
            }
            // A raw text check, so any element in the response carrying statusSeverity="Error"
            // causes false, not only the nodes parsed above.
            if (resp.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }

            return true;


            #endregion



        }
        /// <summary>
        /// Sends this entry as a DataExtDefModRq and renames ListDataExtType to AssignToObject.
        /// Everything from the first ListObjRef element onward is cut, so a definition request
        /// carries only the fields serialized before that element. Results and messages follow the
        /// same rules as DataExtValueToQuickBooks.
        /// </summary>
        public bool DataExtDefModToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
        {
            #region Creating XML Request using the IIFEntryQuickBooks Object
            // Temporary file handling matches DataExtValueToQuickBooks: the file is named by tick
            // count and remapped out of "Program Files".
            string LogDataExtDefMod = Application.StartupPath;

            string filename1 = LogDataExtDefMod + Path.DirectorySeparatorChar + System.DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    filename1 = filename1.Replace(@"Program Files", @"Documents and Settings\All Users\Documents");
                }
                else
                {
                    filename1 = filename1.Replace(@"Program Files", @"Users\Public\Documents");
                }
            }
            catch { }
            try
            {
                // If serialization fails, a fixed message is added and false is returned without
                // building a request.
                ObjectXMLSerializer<DataExtQBEntry>.Save(this, filename1);
            }
            catch
            {

                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            XmlDocument outputXMLDoc1 = new XmlDocument();
            outputXMLDoc1.Load(filename1);
            string inner11 = outputXMLDoc1.DocumentElement.InnerXml;
            outputXMLDoc1 = new XmlDocument();
            //this will delete the xml file that is created with respect to mapping row
            System.IO.File.Delete(filename1);
            outputXMLDoc1.AppendChild(outputXMLDoc1.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            outputXMLDoc1.AppendChild(outputXMLDoc1.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            System.Xml.XmlElement qbXML1 = outputXMLDoc1.CreateElement("QBXML");
            outputXMLDoc1.AppendChild(qbXML1);
            System.Xml.XmlElement qbXMLMsgsRq1 = outputXMLDoc1.CreateElement("QBXMLMsgsRq");
            qbXML1.AppendChild(qbXMLMsgsRq1);
            qbXMLMsgsRq1.SetAttribute("onError", "stopOnError");
            System.Xml.XmlElement dataExtDefModRq1 = outputXMLDoc1.CreateElement("DataExtDefModRq");
            qbXMLMsgsRq1.AppendChild(dataExtDefModRq1);
            System.Xml.XmlElement dataExtModRs1 = outputXMLDoc1.CreateElement("DataExtDefMod");
            dataExtDefModRq1.AppendChild(dataExtModRs1);
            // As with the modify request, an OwnerID element with value 0 comes first, ahead of
            // the serialized fields.
            System.Xml.XmlElement requestID3 = outputXMLDoc1.CreateElement("OwnerID");
            requestID3.InnerText = "0";
            dataExtModRs1.AppendChild(requestID3);
            inner11 = inner11.Replace("<ListObjREM />", string.Empty);
            inner11 = inner11.Replace("<ListObjREM>", string.Empty);
            inner11 = inner11.Replace("</ListObjREM>", string.Empty);
            // Renames the element written for ListDataExtType to AssignToObject, the element used
            // by the definition request.
            inner11 = inner11.Replace("<ListDataExtType>", "<AssignToObject>");
            inner11 = inner11.Replace("</ListDataExtType>", "</AssignToObject>");
            // Any failure while cutting or parsing the fragment is swallowed. The DataExtDefMod
            // element then holds only the OwnerID element, and the request is still sent.
            try
            {
                Int32 index;
                // When the open tag sits at index 0, the self-closing search runs instead. If that
                // search also finds nothing, the fragment is kept whole, including the ListObjRef
                // element.
                index = inner11.IndexOf("<ListObjRef>");
                // IndexOf returns -1 when there is no open tag, so "<= 0" falls back to the
                // self-closing form. If neither is found, nothing is cut and the serialized
                // fields are kept as they are.
                if (index <= 0)
                {
                    index = inner11.IndexOf("<ListObjRef />");
                    if (index >= 0)
                        inner11 = inner11.Remove(index);
                    dataExtModRs1.InnerXml = inner11;
                }
                else
                {
                    // Remove(index) keeps only the characters before the tag. For index 120, the
                    // first 120 characters remain.
                    inner11 = inner11.Remove(index);
                    dataExtModRs1.InnerXml = inner11;
                }
            }
            catch { }
            requestText = outputXMLDoc1.OuterXml;

            string inputXML = string.Empty;
            string resp = string.Empty;
            try
            {
                inputXML = CommonUtilities.GetInstance().SaveRequestFile(outputXMLDoc1);
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                // Opens a fresh session after ending the previous one, exactly as in
                // DataExtValueToQuickBooks.
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, outputXMLDoc1.OuterXml);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);

            }
            finally
            {
                if (resp != string.Empty)
                {
                    XmlDocument responseXmlDoc = new XmlDocument();
                    responseXmlDoc.LoadXml(resp);
                    // Only DataExtDefModRs nodes are read. The same rules apply for requestID,
                    // statusMessage and warnings.
                    XmlNodeList errorNodesAdd = responseXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/DataExtDefModRs");
                    foreach (XmlNode aNode in errorNodesAdd)
                    {
                        string statusSeverity = string.Empty;
                        try { statusSeverity = (aNode.Attributes["statusSeverity"].Value.ToString()); }
                        catch { }
                        if (statusSeverity == "Error")
                        {
                            string statusMessage1 = string.Empty;
                            try { statusMessage1 = (aNode.Attributes["requestID"].Value.ToString()); }
                            catch { }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + statusMessage1 + "\n";
                            statusMessage = statusMessage + aNode.Attributes["statusMessage"].Value.ToString();
                        }

                    }
                    CommonUtilities.GetInstance().SaveResponseFile(resp, inputXML);
                }
            }
            if (resp == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                // With no response, the caller receives the definition validation message for
                // "DataExtDefMod".
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidateMessageOfDataExtDef(this, "DataExtDefMod");
                statusMessage = statusMessage + "\n ";
                return false;
            }
            if (resp.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }

            return true;


            #endregion



        }
        /// <summary>
        /// Sends this entry as a DataExtDefAddRq. Unlike the modify variants, no OwnerID element
        /// with value 0 is added in front, so OwnerID appears only if it was set and serialized.
        /// ListDataExtType is renamed and the fragment cut as in DataExtDefModToQuickBooks. A
        /// DataExtType element is then inserted.
        /// </summary>
        public bool DataExtDefAddToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
        {
            #region Creating XML Request using the IIFEntryQuickBooks Object
            string dataExtDefAdd = Application.StartupPath;

            string filename1 = dataExtDefAdd + Path.DirectorySeparatorChar + System.DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    filename1 = filename1.Replace(@"Program Files", @"Documents and Settings\All Users\Documents");
                }
                else
                {
                    filename1 = filename1.Replace(@"Program Files", @"Users\Public\Documents");
                }
            }
            catch { }
            try
            {
                // If serialization fails, the fixed message is added and false is returned before
                // any request exists.
                ObjectXMLSerializer<DataExtQBEntry>.Save(this, filename1);
            }
            catch
            {

                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            XmlDocument outputXMLDoc1 = new XmlDocument();
            outputXMLDoc1.Load(filename1);
            string inner11 = outputXMLDoc1.DocumentElement.InnerXml;
            outputXMLDoc1 = new XmlDocument();
            //this will delete the xml file that is created with respect to mapping row
            System.IO.File.Delete(filename1);
            outputXMLDoc1.AppendChild(outputXMLDoc1.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            outputXMLDoc1.AppendChild(outputXMLDoc1.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            System.Xml.XmlElement qbXML1 = outputXMLDoc1.CreateElement("QBXML");
            outputXMLDoc1.AppendChild(qbXML1);
            System.Xml.XmlElement qbXMLMsgsRq1 = outputXMLDoc1.CreateElement("QBXMLMsgsRq");
            qbXML1.AppendChild(qbXMLMsgsRq1);
            qbXMLMsgsRq1.SetAttribute("onError", "stopOnError");
            System.Xml.XmlElement dataExtDefAddRq1 = outputXMLDoc1.CreateElement("DataExtDefAddRq");
            qbXMLMsgsRq1.AppendChild(dataExtDefAddRq1);
            System.Xml.XmlElement dataExtAddRs1 = outputXMLDoc1.CreateElement("DataExtDefAdd");
            dataExtDefAddRq1.AppendChild(dataExtAddRs1);
            inner11 = inner11.Replace("<ListObjREM />", string.Empty);
            inner11 = inner11.Replace("<ListObjREM>", string.Empty);
            inner11 = inner11.Replace("</ListObjREM>", string.Empty);
            inner11 = inner11.Replace("<ListDataExtType>", "<AssignToObject>");
            inner11 = inner11.Replace("</ListDataExtType>", "</AssignToObject>");
            try
            {
                Int32 index;
                index = inner11.IndexOf("<ListObjRef>");
                // As in the Mod variant, "<= 0" falls back to the self-closing form; if neither
                // is found, nothing is cut and the serialized fields are kept as they are.
                if (index <= 0)
                {
                    index = inner11.IndexOf("<ListObjRef />");
                    if (index >= 0)
                        inner11 = inner11.Remove(index);
                    dataExtAddRs1.InnerXml = inner11;
                }
                else
                {
                    inner11 = inner11.Remove(index);
                    dataExtAddRs1.InnerXml = inner11;
                }
            }
            catch { }
            // The DataExtType is always STR255TYPE, whatever the entry holds.
            XmlElement dataExtTypeEl = outputXMLDoc1.CreateElement("DataExtType"); dataExtTypeEl.InnerText = "STR255TYPE";
            // Places DataExtType just before AssignToObject. When no AssignToObject exists, the
            // lookup gives null and InsertBefore appends DataExtType at the end of DataExtDefAdd.
            XmlNode insertBeforeNode = outputXMLDoc1.SelectSingleNode("/QBXML/QBXMLMsgsRq/DataExtDefAddRq/DataExtDefAdd/AssignToObject");
            outputXMLDoc1.SelectSingleNode("/QBXML/QBXMLMsgsRq/DataExtDefAddRq/DataExtDefAdd").InsertBefore(dataExtTypeEl, insertBeforeNode);

            requestText = outputXMLDoc1.OuterXml;

            string inputXML = string.Empty;
            string resp = string.Empty;
            try
            {
                inputXML = CommonUtilities.GetInstance().SaveRequestFile(outputXMLDoc1);
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, outputXMLDoc1.OuterXml);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);

            }
            finally
            {
                if (resp != string.Empty)
                {
                    XmlDocument responseXmlDoc = new XmlDocument();
                    responseXmlDoc.LoadXml(resp);
                    // Only DataExtDefAddRs nodes are read. A missing statusMessage attribute on an
                    // error node throws here.
                    XmlNodeList errorNodesAdd = responseXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/DataExtDefAddRs");
                    foreach (XmlNode aNode in errorNodesAdd)
                    {
                        string statusSeverity = string.Empty;
                        try { statusSeverity = (aNode.Attributes["statusSeverity"].Value.ToString()); }
                        catch { }
                        if (statusSeverity == "Error")
                        {
                            string statusMessage1 = string.Empty;
                            try { statusMessage1 = (aNode.Attributes["requestID"].Value.ToString()); }
                            catch { }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + statusMessage1 + "\n";
                            statusMessage = statusMessage + aNode.Attributes["statusMessage"].Value.ToString();
                        }

                    }
                    CommonUtilities.GetInstance().SaveResponseFile(resp, inputXML);
                }
            }
            if (resp == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                // With no response, the caller receives the definition validation message for
                // "DataExtDefAdd".
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidateMessageOfDataExtDef(this, "DataExtDefAdd");
                statusMessage = statusMessage + "\n ";
                return false;
            }
            if (resp.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }
            #endregion

            return true;


        }
        /// <summary>
        /// Sends this entry as a DataExtAddRq. It builds the request the same way as
        /// DataExtValueToQuickBooks, including the OwnerID element with value 0 and the removal of
        /// the ListObjREM wrapper. Errors are read from DataExtAddRs nodes.
        /// </summary>
        public bool DataExtAddToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
        {
            #region Creating XML Request using the IIFEntryQuickBooks Object
            string LogDataExtModAdd = Application.StartupPath;

            string filename1 = LogDataExtModAdd + Path.DirectorySeparatorChar + System.DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    filename1 = filename1.Replace(@"Program Files", @"Documents and Settings\All Users\Documents");
                }
                else
                {
                    filename1 = filename1.Replace(@"Program Files", @"Users\Public\Documents");
                }
            }
            catch { }
            try
            {
                // If serialization fails, the fixed message is added and false is returned without
                // a request.
                ObjectXMLSerializer<DataExtQBEntry>.Save(this, filename1);
            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;

            }
            XmlDocument outputXMLDoc1 = new XmlDocument();
            outputXMLDoc1.Load(filename1);
            string inner11 = outputXMLDoc1.DocumentElement.InnerXml;
            outputXMLDoc1 = new XmlDocument();
            //this will delete the xml file that is created with respect to mapping row
            System.IO.File.Delete(filename1);
            outputXMLDoc1.AppendChild(outputXMLDoc1.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            outputXMLDoc1.AppendChild(outputXMLDoc1.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            System.Xml.XmlElement qbXML1 = outputXMLDoc1.CreateElement("QBXML");
            outputXMLDoc1.AppendChild(qbXML1);
            System.Xml.XmlElement qbXMLMsgsRq1 = outputXMLDoc1.CreateElement("QBXMLMsgsRq");
            qbXML1.AppendChild(qbXMLMsgsRq1);
            qbXMLMsgsRq1.SetAttribute("onError", "stopOnError");
            System.Xml.XmlElement dataExtAddRq1 = outputXMLDoc1.CreateElement("DataExtAddRq");
            qbXMLMsgsRq1.AppendChild(dataExtAddRq1);
            System.Xml.XmlElement dataExtAdd1 = outputXMLDoc1.CreateElement("DataExtAdd");
            dataExtAddRq1.AppendChild(dataExtAdd1);
            System.Xml.XmlElement requestID3 = outputXMLDoc1.CreateElement("OwnerID");
            requestID3.InnerText = "0";
            dataExtAdd1.AppendChild(requestID3);
            inner11 = inner11.Replace("<ListObjREM />", string.Empty);
            inner11 = inner11.Replace("<ListObjREM>", string.Empty);
            inner11 = inner11.Replace("</ListObjREM>", string.Empty);
            // Parsing the fragment happens outside any catch, so malformed serialized text reaches
            // the caller as an exception.
            dataExtAdd1.InnerXml = inner11;
            string strStatus = string.Empty;
            requestText = outputXMLDoc1.OuterXml;

            string inputXML = string.Empty;
            string resp = string.Empty;
            try
            {
                inputXML = CommonUtilities.GetInstance().SaveRequestFile(outputXMLDoc1);
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                // Ends the previous session, ignoring failure, and stores the ticket of a newly
                // opened one before processing.
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, outputXMLDoc1.OuterXml);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                if (resp != string.Empty)
                {
                    XmlDocument responseXmlDoc = new XmlDocument();
                    responseXmlDoc.LoadXml(resp);
                    XmlNodeList errorNodesAdd = responseXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/DataExtAddRs");
                    foreach (XmlNode aNode in errorNodesAdd)
                    {
                        string statusSeverity = string.Empty;
                        try { statusSeverity = (aNode.Attributes["statusSeverity"].Value.ToString()); }
                        catch { }
                        if (statusSeverity == "Error")
                        {
                            string statusMessage1 = string.Empty;
                            try { statusMessage1 = (aNode.Attributes["requestID"].Value.ToString()); }
                            catch { }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + statusMessage1 + "\n";
                            statusMessage = statusMessage + aNode.Attributes["statusMessage"].Value.ToString();
                        }

                    }
                    CommonUtilities.GetInstance().SaveResponseFile(resp, inputXML);
                }
            }
            if (resp == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                // With no response, the caller receives the data-extension validation message for
                // "DataExtAdd".
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidateMessageOfDataExt(this, "DataExtAdd");
                statusMessage = statusMessage + "\n ";
                return false;
            }
            // Any statusSeverity="Error" text in the response gives false, even after the nodes
            // above have been processed.
            if (resp.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }

            return true;


            #endregion



        }

    }
    /// <summary>
    /// A plain collection of entries that adds no members of its own.
    /// </summary>
    public class DataExtQBEntryCollection : Collection<DataExtQBEntry>
    {

    }
}
