/*
 * A dialog that fills a combo box with account full names from a QuickBooks AccountQueryRq
 * response and lets the user choose one. It then turns a pipe-delimited attachment into inventory
 * adjustment entries on a BackgroundWorker and exports them to QuickBooks. The constructor stores
 * the company file name, the attachment text and the message id in static fields. Load fills the
 * list, the Ok button starts the worker and closes the form, and the worker parses, exports and
 * sets the message and attachment status. ProgressChanged and RunWorkerCompleted update and close
 * the splash shown during the export.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Streams;
using System.Xml;
using EDI;
using EDI.Message;
using EDI.Constants;


namespace TransactionImporter
{
    public partial class InventoryAdjustmentAccount : System.Windows.Forms.Form
    {
        /// <summary>
        /// These fields are static, so they are shared by all instances of the form. The worker
        /// thread reads them after the form has closed.
        /// </summary>
        private static String QBFileName;
        static string attachmentContent = String.Empty; //220898
        static string acctRefFullName = String.Empty;
        static int messageId;

        public InventoryAdjustmentAccount(string fileName, string attachment, int MessageId)
        {
            InitializeComponent();
            QBFileName = fileName;
            attachmentContent = attachment;
            messageId = MessageId;
        }

        /// <summary>
        /// Builds a qbXML request with a single AccountQueryRq that has no filter elements, sends
        /// it on a new session, and returns the raw response XML.
        /// </summary>
        private string GetAccountRef()
        {
            XmlDocument pxmldoc = new XmlDocument();
            pxmldoc.AppendChild(pxmldoc.CreateXmlDeclaration("1.0", null, null));
            pxmldoc.AppendChild(pxmldoc.CreateProcessingInstruction("qbxml", "version=\"" +
                                    BriveVel.CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement outer = pxmldoc.CreateElement("QBXML");
            pxmldoc.AppendChild(outer);
            XmlElement inner = pxmldoc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(inner);
            inner.SetAttribute("onError", "stopOnError");
            XmlElement Ele = pxmldoc.CreateElement("AccountQueryRq");
            inner.AppendChild(Ele);
            Ele.SetAttribute("requestID", "1");
            string input = pxmldoc.OuterXml;
            String resp = String.Empty;
            String filename = String.Empty;
            try
            {
                // The current session ticket is ended, and the new session opened on QBFileName
                // becomes the current one.
                BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.EndSession(BriveVel.CommonUtilities.GetInstance().QBSessionTicket);

                // qbFileOpenDoNotCare lets the session begin whatever mode the company file is
                // already open in.
                filename = BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                resp = BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(filename, input);
                BriveVel.CommonUtilities.GetInstance().QBSessionTicket = filename;

            }
            catch (System.Runtime.InteropServices.COMException comex)
            {
                // Only the COM message is kept, so callers get a plain Exception without the COM
                // error code.
                throw new Exception(comex.Message);
            }
            return resp;
        }

        /// <summary>
        /// Index 0 is the -Select- placeholder. GetElementsByTagName matches FullName elements at
        /// any depth, so names inside nested references in the response are listed too.
        /// </summary>
        private void InventoryAdjustmentAccount_Load(object sender, EventArgs e)
        {           
            comboBoxAccountRef.Items.Clear();
            comboBoxAccountRef.Items.Add("-Select-");
            string acctRef = GetAccountRef();
            XmlDocument acctRefList = new XmlDocument();
            acctRefList.LoadXml(acctRef);
            XmlNodeList accountRef = acctRefList.GetElementsByTagName("FullName");
            foreach (XmlNode Name in accountRef)
            {
                comboBoxAccountRef.Items.Add(Name.InnerText); 
            }
            comboBoxAccountRef.SelectedIndex = 0;
        }

        private void InventoryAdjustmentAccount_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = false;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Index 0 is the placeholder, so the worker does not start until a real account is
            // chosen.
            if (comboBoxAccountRef.SelectedIndex.Equals(0))
            {
                MessageBox.Show("Please select account ref full name", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Stored in a static field because the worker builds every entry's AccountRef from it
            // after this form is gone.
            acctRefFullName = comboBoxAccountRef.SelectedItem.ToString();
            System.Threading.Thread.Sleep(500);
            // The worker keeps running after Close. Its progress and completion handlers drive the
            // splash shown on the next line.
            backgroundWorkerProcess.RunWorkerAsync();
            BriveVel.CommonUtilities.ShowSplash("Exporting into Quick Books", true);
            this.Close();
        }

        private void backgroundWorkerProcess_DoWork(object sender, DoWorkEventArgs e)
        {
            //220898
            BriveVel.InventoryAdjustmentEntryCollection receiveCollection = new BriveVel.InventoryAdjustmentEntryCollection();
            // The first line is skipped: for text that starts HDR\nSA|..., parsing begins at index
            // 4. If the text has no \n at all, IndexOf gives -1, so parsing starts at 0 and the
            // whole text is read as one line.
            int iNindex = attachmentContent.IndexOf("\n") + "\n".Length;
            int iNindex1 = attachmentContent.IndexOf("\n", iNindex);
            // The last line may have no trailing newline, so it ends at Length. That is why the
            // loop test is <= Length.
            iNindex1 = iNindex1 == -1 ? attachmentContent.Length : iNindex1;
            BriveVel.InventoryAdjustmentEntry Inventory = null;

            List<string> tempTransDateList = new List<string>();
            bool isDateMisMatched = false;
            
            try
            {
                while (iNindex1 <= attachmentContent.Length)
                {
                    //220898
                    string[] inventoryLines = attachmentContent.Substring(iNindex, iNindex1 - iNindex).Split("|".ToCharArray()); //221223
                    if (inventoryLines[0].Trim().Equals("SA"))
                    {
                        //221223
                        if (String.IsNullOrEmpty(inventoryLines[1].Trim()))
                        {
                            MessageBox.Show("TxnDate field is not provided in this file, this is required field.\nPlease correct and try again for further process or contact support", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // break ends parsing, but any entries already collected are still
                            // exported below.
                            break;
                        }
                        isDateMisMatched = false;
                        string TransDate = inventoryLines[1].Trim();
                        // ParseExact throws on any other format or length, and the catch below
                        // turns that into a parsing error.
                        DateTime TrDate = DateTime.ParseExact(TransDate, "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
                        string Trans1Date = TrDate.ToString("yyyy-MM-dd");
                        // Entries are keyed by day. Two SA lines stamped the same day at different
                        // times give the same yyyy-MM-dd key, so the second line is skipped here;
                        // the inner scan has already collected its items.
                        if (tempTransDateList.Contains(Trans1Date))
                        {
                            iNindex = iNindex1 + "\n".Length;
                            if (iNindex >= attachmentContent.Length)
                            {
                                break;       
                            }
                            iNindex1 = attachmentContent.IndexOf("\n", iNindex);
                            iNindex1 = iNindex1 == -1 ? attachmentContent.Length : iNindex1;
                            continue;
                        }
                        tempTransDateList.Add(Trans1Date);

                        // One entry per distinct day. Its memo comes from the first SA line seen
                        // for that day.
                        Inventory = new BriveVel.InventoryAdjustmentEntry();
                        Inventory.AccountRef = new QuickBookEntities.AccountRef(acctRefFullName);
                        Inventory.TxnDate = Trans1Date;
                        if (!String.IsNullOrEmpty(inventoryLines[5].Trim()))
                        {
                            Inventory.Memo = inventoryLines[5].Trim();    
                        }

                        // The inner scan restarts at the second line and walks the whole
                        // attachment, collecting every SA line whose day matches Trans1Date.
                        int iCindex = attachmentContent.IndexOf("\n") + "\n".Length;
                        int iCindex1 = attachmentContent.IndexOf("\n", iCindex);
                        iCindex1 = iCindex1 == -1 ? attachmentContent.Length : iCindex1;

                        while (iCindex1 <= attachmentContent.Length)
                        {
                            string[] inventoryLines1 = attachmentContent.Substring(iCindex, iCindex1 - iCindex).Split("|".ToCharArray());
                            if (inventoryLines1[0].Trim().Equals("SA"))
                            {
                                //221223
                                if (String.IsNullOrEmpty(inventoryLines1[1].Trim()))
                                {
                                    MessageBox.Show("TxnDate field is not provided in this file, this is required field.\nPlease correct and try again for further process or contact support", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    // The flag stops the outer loop once the current entry has
                                    // been added.
                                    isDateMisMatched = true;
                                    break;
                                }
                                if (String.IsNullOrEmpty(inventoryLines1[2].Trim()))
                                {
                                    MessageBox.Show("ItemRef:FullName field is not provided in this file, this is required field.\nPlease correct and try again for further process or contact support", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    isDateMisMatched = true;
                                    break;
                                }
                                if (String.IsNullOrEmpty(inventoryLines1[3].Trim()) || String.IsNullOrEmpty(inventoryLines1[4].Trim()))
                                {
                                    MessageBox.Show("QuantityDifference field is not provided in this file, this is required field.\nPlease correct and try again for further process or contact support", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    isDateMisMatched = true;
                                    break;
                                }
                                string InvTransDate = inventoryLines1[1].Trim();
                                DateTime InvTrDate = DateTime.ParseExact(InvTransDate, "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
                                string InvTrans1Date = InvTrDate.ToString("yyyy-MM-dd");
                                if (InvTrans1Date == Trans1Date)
                                {
                                    BriveVel.InventoryAdjustmentLineAdd Invline = new BriveVel.InventoryAdjustmentLineAdd();
                                    string IncOrDec = String.Empty;
                                    Invline.ItemRef = new QuickBookEntities.ItemRef(inventoryLines1[2].Trim());
                                    IncOrDec = inventoryLines1[3].Trim();
                                    Invline.QuantityAdjustment = new QuickBookEntities.QuantityAdjustment();
                                    // The two fields are joined as text, so 3 = "-" and 4 = "5"
                                    // give "-5".
                                    Invline.QuantityAdjustment.QuantityDifference = IncOrDec + inventoryLines1[4].Trim();
                                    Inventory.InventoryAdjustmentLineAdd.Add(Invline);
                                }
                            }

                            iCindex = iCindex1 + "\n".Length;
                            if (iCindex >= attachmentContent.Length)
                            {
                                break;
                            }
                            iCindex1 = attachmentContent.IndexOf("\n", iCindex);
                            iCindex1 = iCindex1 == -1 ? attachmentContent.Length : iCindex1;
                        }
                        // The entry is added even when the inner scan stopped on a missing field,
                        // so a partly filled entry is exported too.
                        receiveCollection.Add(Inventory);

                        if (isDateMisMatched)
                        {
                            break;
                        }
                    }

                    // Steps past the \n to the next line, and stops when that passes the end. A
                    // missing \n makes the line run to the end of the text.
                    iNindex = iNindex1 + "\n".Length;
                    if (iNindex >= attachmentContent.Length)
                    {
                        break;
                    }
                    iNindex1 = attachmentContent.IndexOf("\n", iNindex);
                    iNindex1 = iNindex1 == -1 ? attachmentContent.Length : iNindex1;
                }
            }
            catch
            {
                // The original exception is replaced. The new one reaches RunWorkerCompleted as
                // e.Error, which marks the message as failed.
                throw new Exception("Error in parsing SP stream in the attachment");
            }
            
            StringBuilder strLogMessage = new StringBuilder();

            #region Counter Misc.
            int passCount = 0;
            int failCount = 0;
            #endregion
            
            foreach (BriveVel.InventoryAdjustmentEntry inventoryRecord in receiveCollection)
            {
                String errMsg = String.Empty;
                String requestText = String.Empty;
                // The number passed is the entry's 1-based position in the export order.
                if (!inventoryRecord.ExportToQuickBooks(ref errMsg, ref requestText, passCount + failCount + 1, QBFileName))
                {
                    failCount++;
                    strLogMessage.Append(errMsg);
                }
                else
                {
                    passCount++;
                }
                // The percentage is the share of entries done: 3 of 4 done gives 75. Count is
                // non-zero whenever this loop body runs.
                backgroundWorkerProcess.ReportProgress(((passCount + failCount) * 100) / receiveCollection.Count);
            }            
            // In inbound mode the global counters change by one per attachment, not per entry. Any
            // failed entry counts the whole attachment as a failure.
            if (BriveVel.CommonUtilities.GetInstance().IsInboundFlag)
            {
                //Log the message when inbound is true
                BriveVel.CommonUtilities.WriteErrorLog(strLogMessage.ToString());
                if (failCount > 0)
                {
                    BriveVel.CommonUtilities.GetInstance().FailureCount = BriveVel.CommonUtilities.GetInstance().FailureCount + 1;
                }
                else if (passCount > 0)
                {
                    BriveVel.CommonUtilities.GetInstance().ProcessedCount = BriveVel.CommonUtilities.GetInstance().ProcessedCount + 1;
                }
            }
            else
            {
                ImportSummary summarypage = new ImportSummary();
                summarypage.FailMsg = BriveVel.MessageCodes.GetValue("Zed Axis MSG020") + ": " + failCount;
                summarypage.SuccesMsg = BriveVel.MessageCodes.GetValue("Zed Axis MSG019") + ": " + passCount;
                if (strLogMessage.Length > 0)
                {
                    summarypage.SDKMSG = BriveVel.MessageCodes.GetValue("Zed Axis MSG021") + "\n" + strLogMessage.ToString();
                }
                summarypage.ShowDialog();
                summarypage.Dispose();
            }
            // A single failed entry marks both the message and its attachment as failed, even if
            // other entries were exported.
            if (failCount > 0)
            {
                new MessageController().ChangeMessageStatus(messageId, (int)MessageState.Failure);
                new MessageController().ChangeAttachmentStatus(messageId, (int)MessageState.Failure);
                BriveVel.CommonUtilities.WriteErrorLog(strLogMessage.ToString());
                return;
            }
            else
            {
                new MessageController().ChangeMessageStatus(messageId, (int)MessageState.Processed);
                new MessageController().ChangeAttachmentStatus(messageId, (int)MessageState.Processed);
            }
        }

        private void backgroundWorkerProcess_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            BriveVel.CommonUtilities.SetPercentageComplete(e.ProgressPercentage);
        }

        /// <summary>
        /// The splash is closed first in every case. e.Error is set when DoWork threw, for example
        /// on a parsing error, and both statuses are then set to Failure.
        /// </summary>
        private void backgroundWorkerProcess_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BriveVel.CommonUtilities.CloseSplash();
            if (e.Error != null)
            {
                BriveVel.CommonUtilities.WriteErrorLog(e.Error.Message);
                new MessageController().ChangeMessageStatus(messageId, (int)MessageState.Failure);
                new MessageController().ChangeAttachmentStatus(messageId, (int)MessageState.Failure);
                MessageBox.Show(e.Error.Message, "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
