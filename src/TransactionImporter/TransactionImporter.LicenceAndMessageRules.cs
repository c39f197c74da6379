/*
 * Handles the form's license buttons, its option, monitor and rule buttons, and the matching of
 * received mail against stored message rules. The license handlers ask the protection library for
 * the activation state, then reactivate, show package data, or build a text summary of product and
 * module limits. ImplementMessageRule loads the first row returned by GetNewMail and that
 * message's attachments into message objects, and passes each attachment to IsMessageRule.
 * IsMessageRule walks the active rules, runs ImportData for the first rule that fully matches, and
 * writes the resulting status back through the message controller. GetStatusId turns a rule's
 * status name into numeric status text.
 */
using System;
using System.Text;
using System.Windows.Forms;
using BriveVel;
using BriveVel.MailSettings;
using System.Diagnostics;
using MessageMonitoringService;
using DBConnection;
using System.Data;
using MySql.Data.MySqlClient;
using System.Net.NetworkInformation;
namespace TransactionImporter
{
    public partial class TransactionImporter : System.Windows.Forms.Form
    {
        /// <summary>
        /// Reactivation always runs the same three calls in the same order: set the activation
        /// mode, set the product info, then reactivate. A license activated online is reactivated
        /// at once. A phone-activated or unactivated license asks first, and answering No leaves it
        /// as it is.
        /// </summary>
        private void buttonReactivateLicense_Click(object sender, EventArgs e)
        {
            // A return value of 1 counts as activated. Any other value, not only 0, falls to the
            // "not activated" branch.
            if (clsProtectCS.LPIsActivated() == 1)
            {
                if (clsProtectCS.IsOnlineActivatedLP() == 0)
                {
                    DialogResult dlgResult = MessageBox.Show("Application activated by phone. Do you like reactivate online?", "Weltevia Axis", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (dlgResult == DialogResult.Yes)
                    {
                        clsProtectCS.SetActivationModeLP(0);
                        clsProtectCS.SetProductInfo1LP("Weltevia Axis 8.0", "PRODUCT-ID-PLACEHOLDER", "111");
                        clsProtectCS.Reactivate1LP();
                    }
                }
                else
                {
                    clsProtectCS.SetActivationModeLP(0);
                    clsProtectCS.SetProductInfo1LP("Weltevia Axis 8.0", "PRODUCT-ID-PLACEHOLDER", "111");
                    clsProtectCS.Reactivate1LP();
                }
            }
            else
            {
                DialogResult dlgResult = MessageBox.Show("Application not activated. Do you like reactivate online?", "Weltevia Axis", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (dlgResult == DialogResult.Yes)
                {
                    clsProtectCS.SetActivationModeLP(0);
                    clsProtectCS.SetProductInfo1LP("Weltevia Axis 8.0", "PRODUCT-ID-PLACEHOLDER", "111");
                    clsProtectCS.Reactivate1LP();
                }
            }
        }

        /// <summary>
        /// Package details are shown only for an online activation. A phone activation and a
        /// missing activation each get a fixed message box instead.
        /// </summary>
        private void buttonLicenseInfo_Click(object sender, EventArgs e)
        {
            if (clsProtectCS.LPIsActivated() == 1)
            {
                if (clsProtectCS.IsOnlineActivatedLP() == 1)
                {
                    clsProtectCS.ShowPackageInformationLP();
                }
                else
                {
                    MessageBox.Show("Application activated by phone.", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                MessageBox.Show("Application not activated.", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Builds one message from the product's limits followed by each module's limits. Both come
        /// from the protection library through the same ref variables, which every call overwrites.
        /// </summary>
        private void buttonProductLicenseInfo_Click(object sender, EventArgs e)
        {
            if (clsProtectCS.LPIsActivated() == 1)
            {
                if (clsProtectCS.IsOnlineActivatedLP() == 1)
                {
                    string LicInfo = string.Empty;
                    // The StringBuilders have a capacity of 255 and are passed for the library to
                    // fill. clsName and moduleId are added to the text through their ToString.
                    StringBuilder clsName = new StringBuilder(255);
                    StringBuilder pkgName = new StringBuilder(255);
                    StringBuilder expirationTimeStr = new StringBuilder(255);
                    // Each limit starts at -1. A limit still at -1 after the call is reported as
                    // "not used", so -1 is the marker for an unused limit.
                    int expirationDays = -1;
                    int maxRunsCount = -1;
                    int runsCount = -1;
                    int maxUsageTime = -1;
                    int usageTime = -1;
                    clsProtectCS.GetLicenseProductInfoLP(clsName, pkgName, expirationTimeStr, ref expirationDays,
                        ref maxRunsCount, ref runsCount, ref maxUsageTime, ref usageTime);
                    // Only a positive day count is reported as time left. For example, 30 gives
                    // "You have 30 days.", while 0 or any negative value gives the expired line.
                    if (expirationDays > 0)
                        LicInfo += clsName + ". You have " + expirationDays + " days.\n";
                    else LicInfo += clsName + ". Saas license time Expired.\n";

                    if (maxRunsCount != -1)
                        LicInfo += " Allowed application runs is: " + maxRunsCount + ". You have launch application: "
                            + runsCount + " times.\n";
                    else
                        LicInfo += " Runs count limit is not used.\n";

                    // The text calls maxUsageTime hours and usageTime minutes, and both are shown
                    // as the library returns them, without conversion.
                    if (maxUsageTime != -1)
                        LicInfo += " Allowed application hours to run: " + maxUsageTime +
                            ". Application used : " + usageTime + " minutes.\n";
                    else
                        LicInfo += " Time limit is not used.\n";

                    StringBuilder moduleId = new StringBuilder(255);
                    StringBuilder moduleName = new StringBuilder(255);
                    // The loop runs once for each module the library reports and stops at the
                    // first false return. The product values above are already in LicInfo, so
                    // overwriting the shared ref variables here does not change them.
                    while (clsProtectCS.GetLicenseModuleInfoLP(moduleId, moduleName, expirationTimeStr,
                        ref expirationDays, ref maxRunsCount, ref runsCount, ref maxUsageTime, ref usageTime))
                    {
                        LicInfo += "\n";
                        if (expirationDays > 0)
                            LicInfo += moduleId + ". You have " + expirationDays + " days.\n";
                        else LicInfo += moduleId + ". Saas license time Expired.\n";

                        if (maxRunsCount != -1)
                            LicInfo += " Allowed application runs is: " + maxRunsCount +
                                ". You have launch application: " + runsCount + " times\n";
                        else
                            LicInfo += " Runs count limit is not used.\n";

                        if (maxUsageTime != -1)
                            LicInfo += " Allowed module hours to run: " + maxUsageTime +
                                ". Application used : " + usageTime + " minutes.\n";
                        else
                            LicInfo += " Time limit is not used.\n";
                    }
                    if (LicInfo == "")
                        LicInfo = "The package does not contains SAAS information.";

                    MessageBox.Show(LicInfo, "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show("Application activated by phone.", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                MessageBox.Show("Application not activated.", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        #region Events
        /// <summary>
        /// Starts a browser process on a tutorial page. Any exception, such as a missing
        /// executable, is swallowed, so the click then does nothing.
        /// </summary>
        private void linkLabelLearnMore_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("IExplore.exe", "http://www.vendor.example/media/Tutor/Tutorials.html");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows the shared monitoring window as a modal dialog, so the form waits until it is
        /// closed.
        /// </summary>
        private void toolStripButtonMonitor_Click(object sender, EventArgs e)
        {
            MessageMonitoring.GetInstance().ShowDialog();
        }


        /// <summary>
        /// The three checks are separate ifs. A non-empty value of strConnectedSoftware that
        /// matches neither name does nothing and shows no message.
        /// </summary>
        private void buttonOption_Click(object sender, EventArgs e)
        {
            if (strConnectedSoftware == "QuickBooks")
            {
                Cursor.Current = Cursors.WaitCursor;
                // The file name is put on the static property before the settings form is shown.
                // The wait cursor covers only this branch.
                QuickBookAccountSettings.QBFileName = growLabelQBCompanyFile.Text;
                QuickBookAccountSettings.GetInstance().Show();
                Cursor.Current = Cursors.Default;
            }
            if (strConnectedSoftware == "MYOB")
            {
                // The same order is kept here: set the static file name first, then show the
                // settings instance.
                MYOBAccountSettings.MYOBFileName = textBoxMYOBFile.Text;
                MYOBAccountSettings.GetInstance().Show();
            }
            if (strConnectedSoftware == string.Empty)
            {
                MessageBox.Show("Application is not connected to QuickBook/MYOB.", "Weltevia Axis");
            }
        }
        #endregion

        #region Process Options

        private void toolStripButtonRules_Click(object sender, EventArgs e)
        {
            // Opens the shared rule editor as a modal dialog.
            BriveVel.MessageRule.MessageRule.GetInstance().ShowDialog();
        }

        /// <summary>
        /// Only the first row of the first table is read, with columns taken by position 0 to 10.
        /// An empty result makes Rows[0] throw. Nothing in this method catches that, so the
        /// exception reaches the caller.
        /// </summary>
        public void ImplementMessageRule()
        {
            // This object is the one handed to IsMessageRule when the message has no attachment
            // rows, because the loop below then never replaces it.
            EDI.Message.MailAttachment mailAttachments = new EDI.Message.MailAttachment();

            using (DataSet dsGetNewMail = MailSettings.MailSetup.GetNewMail())
            {
                EDI.Message.Message msgObject = new EDI.Message.Message();
                msgObject.MessageID = Convert.ToInt32(dsGetNewMail.Tables[0].Rows[0].ItemArray[0]);
                // The dates are turned into strings and parsed back with Convert.ToDateTime, which
                // follows the current culture's date format.
                msgObject.MessageDate = Convert.ToDateTime(dsGetNewMail.Tables[0].Rows[0].ItemArray[1].ToString());
                msgObject.ArchiveDate = Convert.ToDateTime(dsGetNewMail.Tables[0].Rows[0].ItemArray[2].ToString());
                msgObject.FromAddress = dsGetNewMail.Tables[0].Rows[0].ItemArray[3].ToString();
                msgObject.ToAddress = dsGetNewMail.Tables[0].Rows[0].ItemArray[4].ToString();
                msgObject.RefMessageId = dsGetNewMail.Tables[0].Rows[0].ItemArray[5].ToString();
                msgObject.Subject = dsGetNewMail.Tables[0].Rows[0].ItemArray[6].ToString();
                msgObject.Body = dsGetNewMail.Tables[0].Rows[0].ItemArray[7].ToString();
                msgObject.Status = dsGetNewMail.Tables[0].Rows[0].ItemArray[8].ToString();
                msgObject.Cc = dsGetNewMail.Tables[0].Rows[0].ItemArray[9].ToString();
                msgObject.ReadFlag = Convert.ToInt32(dsGetNewMail.Tables[0].Rows[0].ItemArray[10].ToString());
                // Attachments are looked up by the MessageID just read. A null result leaves the
                // message with no attachments.
                using (DataSet dsAttach = MailSettings.MailSetup.GetAttchmentById(msgObject.MessageID))
                {
                    if (dsAttach != null)
                    {
                        // A new attachment object is made for every row and added to the
                        // message.
                        foreach (DataRow dr in dsAttach.Tables[0].Rows)
                        {
                            mailAttachments = new EDI.Message.MailAttachment();
                            // Attachment columns are read by position: id, name, file bytes,
                            // message id and status. Column 2 must hold a byte array or the cast
                            // throws.
                            mailAttachments.AttachID = Convert.ToInt32(dr.ItemArray[0]);
                            mailAttachments.AttachName = dr.ItemArray[1].ToString();
                            // Turns the stored bytes into text as UTF-8, as the File import tab
                            // reads the same file, so letters above 127 are kept.
                            mailAttachments.AttachFile = Encoding.UTF8.GetString((byte[])dr.ItemArray[2]);
                            mailAttachments.MessageID = Convert.ToInt32(dr.ItemArray[3]);
                            mailAttachments.Status = dr.ItemArray[4].ToString();
                            msgObject.MailAttachment.Add(mailAttachments);
                        }
                    }
                }
                // The rules are checked with each attachment read. When there are no
                // attachment rows, it is an empty attachment object.
                foreach (EDI.Message.MailAttachment attach in msgObject.MailAttachment)
                    IsMessageRule(msgObject, attach);
                // When the loop above found nothing, this is the only rule check made for the
                // message.
                if (msgObject.MailAttachment.Count == 0)
                    IsMessageRule(msgObject, mailAttachments);
            }
        }

        /// <summary>
        /// Rules are reloaded from the database on every call and checked in the order returned. A
        /// rule whose trading partner does not match is skipped. For a matching partner, every
        /// failed stage (conditions, mapping or software type) writes that rule's error status and
        /// goes on to the next rule. A later rule can therefore overwrite an earlier status, and a
        /// full success stops the loop.
        /// </summary>
        public void IsMessageRule(EDI.Message.Message nMessage, EDI.Message.MailAttachment nAttach)
        {
            DataTable dtMapping = new DataTable();
            MessageRules mess = new MessageRules();
            try
            {
                using (DataSet dsGetMessageRule = MessageRules.ActiveMessageRuleDetails())
                {
                    if (dsGetMessageRule != null)
                    {
                        foreach (DataRow drRule in dsGetMessageRule.Tables[0].Rows)
                        {
                            if (nMessage.IsTradingPartner(drRule["TradingPartnerID"].ToString(), drRule["Name"].ToString()))
                            {
                                // The four checks are joined with &&, so once one fails, the ones
                                // after it are not called. Each check also receives the rule's
                                // name.
                                if (nMessage.IsSubjectEqual(drRule["CondSubEquals"].ToString(), drRule["Name"].ToString())
                                    && nMessage.IsSubjectMatch(drRule["CondSubMatches"].ToString(), drRule["Name"].ToString())
                                    && nAttach.IsAttachmentEqual(drRule["CondFileEquals"].ToString(), drRule["Name"].ToString())
                                    && nAttach.IsAttachmentMatch(drRule["CondFileMatches"].ToString(), drRule["Name"].ToString()))
                                {
                                    // A null table means the mapping did not match. A non-null
                                    // table is passed to ImportData below.
                                    dtMapping = nAttach.IsMappingsMatch(drRule["ActUsingMappingId"].ToString(), drRule["Name"].ToString());
                                    if (dtMapping != null)
                                    {
                                        // These form fields are set before the software-type
                                        // check. They keep this rule and message even when that
                                        // check fails.
                                        MessageDetails = nMessage;
                                        AttachmentDetails = nAttach;
                                        m_Datarow = drRule;
                                        MapsNames = drRule["ActTransType"].ToString();
                                        if (mess.CheckSoftwareType(drRule["ActTransType"].ToString(), drRule["ActUsingMappingId"].ToString(), strConnectedSoftware))
                                        {
                                            CommonUtilities.WriteErrorLog("---------------------------------------------------------------------------------------");
                                            CommonUtilities.WriteErrorLog(drRule["Name"].ToString() + " criteria successfully matched with the mail.");
                                            ImportData(dtMapping);
                                            CommonUtilities.WriteErrorLog("---------------------------------------------------------------------------------------");

                                            // The status name stored on the rule is turned into
                                            // numeric text. The attachment is given the same
                                            // value, so the message and the attachment are saved
                                            // with matching status.
                                            nMessage.Status = GetStatusId(drRule["OnCompleteStatusID"].ToString());
                                            nAttach.Status = nMessage.Status;

                                            EDI.Message.MessageController edi = new EDI.Message.MessageController();
                                            // The attachment is updated before the message status.
                                            // Both writes use the MessageID read in
                                            // ImplementMessageRule.
                                            edi.UpdateAttachment(nMessage.MessageID, nAttach);
                                            edi.UpdateMessageStatus(nMessage.MessageID, nMessage.Status);
                                            // Ends the rule loop after the first rule that imports
                                            // successfully, so no later rule is tried for this
                                            // attachment.
                                            break;
                                        }
                                        else
                                        {
                                            CommonUtilities.WriteErrorLog(drRule["Name"].ToString() + " failed. " + strConnectedSoftware + " : SoftwareType is not valid.");
                                            CommonUtilities.WriteErrorLog("---------------------------------------------------------------------------------------");
                                            nMessage.Status = GetStatusId(drRule["OnCompleteErrStatusID"].ToString());
                                            nAttach.Status = nMessage.Status;
                                            EDI.Message.MessageController edi = new EDI.Message.MessageController();
                                            edi.UpdateAttachment(nMessage.MessageID, nAttach);
                                            edi.UpdateMessageStatus(nMessage.MessageID, nMessage.Status);
                                        }
                                    }
                                    else
                                    {
                                        CommonUtilities.WriteErrorLog(drRule["Name"].ToString() + " criteria failed. Mapping not valid.");
                                        CommonUtilities.WriteErrorLog("---------------------------------------------------------------------------------------");
                                        nMessage.Status = GetStatusId(drRule["OnCompleteErrStatusID"].ToString());
                                        nAttach.Status = nMessage.Status;
                                        EDI.Message.MessageController edi = new EDI.Message.MessageController();
                                        edi.UpdateAttachment(nMessage.MessageID, nAttach);
                                        edi.UpdateMessageStatus(nMessage.MessageID, nMessage.Status);
                                    }
                                }
                                else
                                {
                                    CommonUtilities.WriteErrorLog(drRule["Name"].ToString() + " criteria failed.");
                                    CommonUtilities.WriteErrorLog("---------------------------------------------------------------------------------------");
                                    nMessage.Status = GetStatusId(drRule["OnCompleteErrStatusID"].ToString());
                                    nAttach.Status = nMessage.Status;
                                    EDI.Message.MessageController edi = new EDI.Message.MessageController();
                                    edi.UpdateAttachment(nMessage.MessageID, nAttach);
                                    edi.UpdateMessageStatus(nMessage.MessageID, nMessage.Status);
                                }
                            }
                            else
                            {
                                // For a non-matching partner only the option and registry values
                                // are saved. The message status is not touched.
                                MySqlDataAcess.StoreStatusDetailsRegistry(strConnectedSoftware, checkBoxAutoNumbering.Checked, checkBoxAddressDetails.Checked);
                                MySqlDataAcess.StoreTransactionOptionStatus(strConnectedSoftware, radioButtonDuplicate.Checked, radioButtonSkip.Checked, radioButtonOverwrite.Checked);
                                continue;
                            }
                        }
                    }
                    // Runs after the rule loop whether or not any rule matched, including when the
                    // rule set is null.
                    MySqlDataAcess.StoreStatusDetailsRegistry(strConnectedSoftware, checkBoxAutoNumbering.Checked, checkBoxAddressDetails.Checked);
                    MySqlDataAcess.StoreTransactionOptionStatus(strConnectedSoftware, radioButtonDuplicate.Checked, radioButtonSkip.Checked, radioButtonOverwrite.Checked);
                }
            }

            catch (Exception ex)
            {
                // Any exception is only logged. Status updates written before the failure stay in
                // place, and the caller sees no error.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
        }

        /// <summary>
        /// Maps a status name to its enum value as text. For example, "Failed" becomes the integer
        /// value of MessageStatus.Failed written as a string. Any other input, including text that
        /// is already numeric or an empty string, is returned unchanged.
        /// </summary>
        public string GetStatusId(string messageStatus)
        {
            switch (messageStatus)
            {
                case "Archived":
                    messageStatus = ((int)EDI.Message.Enums.MessageStatus.Archived).ToString();
                    break;
                case "Processed":
                    messageStatus = ((int)EDI.Message.Enums.MessageStatus.Processed).ToString();
                    break;
                case "Draft":
                    messageStatus = ((int)EDI.Message.Enums.MessageStatus.Draft).ToString();
                    break;
                case "NotRecognized":
                    messageStatus = ((int)EDI.Message.Enums.MessageStatus.NotRecognized).ToString();
                    break;
                case "Received":
                    messageStatus = ((int)EDI.Message.Enums.MessageStatus.Received).ToString();
                    break;
                case "Sent":
                    messageStatus = ((int)EDI.Message.Enums.MessageStatus.Sent).ToString();
                    break;
                case "Failed":
                    messageStatus = ((int)EDI.Message.Enums.MessageStatus.Failed).ToString();
                    break;
            }
            return messageStatus;
        }
        #endregion Process Options

        public void PlayMP3(string url)
        {
        }
    }
}
