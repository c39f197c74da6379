/*
 * Handles a click on the mailbox context menu. It acts on the grid row that is selected, according
 * to which folder is open. The auto-numbering and address checkbox states are first copied onto
 * the shared CommonUtilities instance, and the message ID is read from the selected row. In the
 * inbox, the handler either deletes the message or decodes each attachment. It then sends the text
 * to a parser, picked by the header's first and third fields and by strConnectedSoftware, sets the
 * message status from the parser's result and reloads the inbox. The outbox and sent-items paths
 * delete messages or open a shipping request and then rebind the grid. When no return is hit, the
 * option checkboxes and radio buttons are stored.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Text;
using System.ServiceProcess;
using MySql.Data;


namespace TransactionImporter
{
    /// <summary>
    /// Summary description for Zed Axis.
    /// </summary>
    public partial class TransactionImporter : System.Windows.Forms.Form
    {
        #region ContextMenuStrip Events
        /// <summary>
        /// ItemClicked handler for contextMenuStripAddTo. The clicked item's text
        /// (ClickedItem.ToString()) is compared with "Delete Message", "Not Connected" and
        /// "Shipping Request". Any other text in the inbox goes to the import paths, which store
        /// that text in EDIClickedItem.
        /// </summary>
        private void contextMenuStripAddTo_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
        {
            // These flags are cleared first, then set to true here. They are cleared after the try block,
            // but every return inside the try skips that reset and the option store that follows
            // it.
            BriveVel.CommonUtilities.GetInstance().IsAutoNumbering = false;
            BriveVel.CommonUtilities.GetInstance().IsUpdateAddress = false;
            // The checkbox values are placed on the shared instance before any parser or dialog is
            // called below, so they hold for the whole click. The reset after the try puts both
            // flags back to false.
            if (this.checkBoxAutoNumbering.Checked)
            {
                BriveVel.CommonUtilities.GetInstance().IsAutoNumbering = true;
            }
            if (this.checkBoxAddressDetails.Checked)
            {
                BriveVel.CommonUtilities.GetInstance().IsUpdateAddress = true;
            }
            try
            {
                // The wait cursor is set back to Default after each inbox attachment row and once
                // after the outbox attachment loop. Paths that return early do not reach those
                // resets.
                Cursor.Current = Cursors.WaitCursor;
                // This table is created empty and is passed unchanged as the resolution-path
                // argument to every DisplaySummary call in this handler. Nothing here adds rows to
                // it.
                DataTable dtResolutionPath = new DataTable();
                // Cell index 5 of the first selected row holds the message ID that keys every
                // delete, lookup and status change below. If that value is not an integer string,
                // Convert.ToInt32 throws, and the outer catch shows the "can not be imported"
                // warning.
                int nMessageID = Convert.ToInt32(this.radGridViewEDI.SelectedRows[0].Cells[5].Value.ToString());
                // The folder flags are tested in order: inbox, then outbox, then sent items. Only
                // the first true flag is acted on. If none is true, the handler goes straight to
                // the flag reset and the option store after the try.
                if (this.isInboxOpen)
                {
                    // The inbox enables both of the first two menu items. The outbox enables only
                    // the second, and sent items disables both.
                    this.contextMenuStripAddTo.Items[0].Enabled = true;
                    this.contextMenuStripAddTo.Items[1].Enabled = true;
                    // Deleting removes the message row and then its attachments, both by
                    // nMessageID. It then reloads the inbox and returns before any attachment is
                    // fetched, so the import code never runs for a delete.
                    if (e.ClickedItem.ToString() == "Delete Message")
                    {
                        EDI.Message.MessageController objMessageController = new EDI.Message.MessageController();
                        objMessageController.DeleteSelectedRow(nMessageID);
                        objMessageController.DeleteAttachment(nMessageID);
                        MessageBox.Show("Message Deleted Successfully", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // The inbox menu handler is reused with this handler's sender and event
                        // args to reload the inbox after the delete.
                        inboxToolStripMenuItem_Click(sender, e);
                        return;
                    }
                    EDI.Message.MessageController objcontrol = new EDI.Message.MessageController();
                    // The inbox and the outbox call GetAttachmentFiles with different argument
                    // sets. Each returned row is read at column index 1 as a byte array. If that
                    // column holds anything other than a byte[], the cast throws and the outer
                    // catch shows its warning.
                    DataSet dsAttachment = objcontrol.GetAttachmentFiles(nMessageID, 3, 5, 10);
                    // An empty first table means the message has no attachment. The ER019 message
                    // box is then shown and nothing is imported.
                    if (dsAttachment.Tables[0].Rows.Count != 0)
                    {
                        // Each attachment row is decoded and imported in turn with the same
                        // clicked item. A message with two attachment rows can therefore be
                        // imported twice, and the inbox refreshed twice.
                        foreach (DataRow dr in dsAttachment.Tables[0].Rows)
                        {
                            // Attachment bytes are read as UTF-8, so letters above 127 are kept.
                            // The replacements below then undo soft line breaks and encoded
                            // newlines. Their order matters: "=0A=\r\n" must be replaced before
                            // "=\r\n", or that rule would strip the trailing "=\r\n" and leave a
                            // stray "=0A" in the data. Example: "eBay|1|PC=0A=\r\nLINE2" becomes
                            // "eBay|1|PC\nLINE2".
                            string strTransData = System.Text.Encoding.UTF8.GetString((byte[])dr.ItemArray[1]);
                            strTransData = strTransData.Replace("=0A=\r\n", "\n");
                            strTransData = strTransData.Replace("=\r\n", string.Empty);
                            // This runs after the two CRLF rules, so it only catches an "=0A="
                            // that is not followed by CRLF. Example: "A=0A=B" becomes "AB".
                            strTransData = strTransData.Replace("=0A=", string.Empty);
                            // "=20" (an encoded space) is turned into a space.
                            strTransData = strTransData.Replace("=20", " ");
                            // Removing every remaining carriage return has to happen before the
                            // header split below. Otherwise the last header field keeps a trailing
                            // "\r". For example, "X|1|PC\r\nrest" would give elements[2] = "PC\r",
                            // which matches no case label.
                            strTransData = strTransData.Replace("\r", string.Empty);

                            // The header is the text before the first "\n", split on "|". Example:
                            // "A|1|PC\nrest" gives ["A", "1", "PC"]. Field 0 picks the source
                            // branch, and field 2 picks the transaction type in the final else.
                            // Text with no "\n" makes IndexOf return -1, and Substring then throws
                            // into the outer catch.
                            string[] elements = strTransData.Substring(0, strTransData.IndexOf("\n")).Split("|".ToCharArray());
                            // Choosing "Not Connected" only shows a prompt. The loop still moves
                            // on to the next attachment row, and the cursor is reset.
                            if (e.ClickedItem.ToString() == "Not Connected")
                            {
                                MessageBox.Show("Please connect to QuickBooks or MYOB");
                            }
                            else if (e.ClickedItem.ToString() == "Shipping Request")
                            {
                                // The shipping request is opened only when the m_MailProtocol
                                // field holds one of these four strings; the header field is not
                                // used for this test. For any other protocol the click does
                                // nothing for this row.
                                if (m_MailProtocol == "eBay" || m_MailProtocol == "OSCommerce" || m_MailProtocol == "X-Cart" || m_MailProtocol == "Zencart")
                                {
                                    // The shared ShippingRequest instance gets the protocol, the
                                    // connected software, the company file label text and the
                                    // message ID before ParseOrder runs. IsSentItemOpen is set to
                                    // false because this path starts from the inbox.
                                    BriveVel.ShippingRequest.GetInstance().MailProtocol = m_MailProtocol;
                                    BriveVel.ShippingRequest.GetInstance().ConnectedSoftware = strConnectedSoftware;
                                    BriveVel.ShippingRequest.GetInstance().QBCompanyFile = growLabelQBCompanyFile.Text;
                                    BriveVel.ShippingRequest.GetInstance().MessageID = nMessageID;
                                    BriveVel.ShippingRequest.GetInstance().IsSentItemOpen = false;
                                    // Convert.ToString gives an empty string for a null or DBNull
                                    // scalar. So a missing row for either SQ056 or SQ057 shows the
                                    // same result as an empty value: the menu is hidden, MSG124 is
                                    // shown, and the handler returns.
                                    string strXMLURLResult = Convert.ToString(DBConnection.MySqlDataAcess.ExecuteScaler(SQLQueries.Queries.SQ056));
                                    string strXMLTransResult = Convert.ToString(DBConnection.MySqlDataAcess.ExecuteScaler(SQLQueries.Queries.SQ057));
                                    if (strXMLURLResult == string.Empty || strXMLTransResult == string.Empty)
                                    {
                                        contextMenuStripAddTo.Visible = false;
                                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG124"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                    // ParseOrder receives the decoded text and both configured
                                    // strings. The dialog is then shown modally, and the inbox is
                                    // reloaded only after it closes.
                                    BriveVel.ShippingRequest.GetInstance().ParseOrder(strTransData, strXMLURLResult, strXMLTransResult);
                                    BriveVel.ShippingRequest.GetInstance().ShowDialog();
                                    inboxToolStripMenuItem_Click(sender, e);
                                }
                            }
                            else if (elements[0] == "eBay")
                            {
                                // The clicked item's text is stored on the shared CommonUtilities
                                // instance before any parser below is created.
                                BriveVel.CommonUtilities.GetInstance().EDIClickedItem = e.ClickedItem.ToString();

                                object objTradingPartnerID = null;
                                // A failed trading-partner lookup is swallowed and leaves the ID
                                // null. That skips the mapping lookups, so the parsers run without
                                // item, shipping or discount names.
                                try
                                {
                                    objTradingPartnerID = DBConnection.MySqlDataAcess.ExecuteScaler(string.Format(SQLQueries.Queries.TPGetTradingPartnerID, nMessageID.ToString()));
                                }
                                catch { }

                                object objMappedItemname = null;
                                object objShippingItemname = null;
                                object objDiscountItemname = null;
                                // A null ID or one whose string form is empty skips all three
                                // lookups. In that case the three names stay null and the matching
                                // parser properties are never set.
                                if (objTradingPartnerID != null && !String.IsNullOrEmpty(objTradingPartnerID.ToString()))
                                {
                                    // The three lookups share one try. If the second one throws,
                                    // the item mapping keeps its value and the shipping and
                                    // discount names stay null.
                                    try
                                    {
                                        objMappedItemname = DBConnection.MySqlDataAcess.ExecuteScaler(string.Format(SQLQueries.Queries.TPGeteBayItemMapping, objTradingPartnerID.ToString()));
                                        objShippingItemname = DBConnection.MySqlDataAcess.ExecuteScaler(string.Format(SQLQueries.Queries.TPGeteBayShippingItem, objTradingPartnerID.ToString()));
                                        objDiscountItemname = DBConnection.MySqlDataAcess.ExecuteScaler(string.Format(SQLQueries.Queries.TPGeteBayDiscountItem, objTradingPartnerID.ToString()));
                                    }
                                    catch { }
                                }

                                // The two strConnectedSoftware tests are separate ifs, not an
                                // if/else. Since the field holds one value, at most one of them
                                // runs. Any other value imports nothing for this row.
                                if (strConnectedSoftware == "QuickBooks")
                                {
                                    try
                                    {
                                        // A new FinancialEntities.QuickBooks object is built for
                                        // each message ID. Each looked-up name is trimmed before
                                        // it is assigned, and only non-null names are assigned.
                                        FinancialEntities.QuickBooks objQB = new FinancialEntities.QuickBooks(nMessageID);
                                        if (objMappedItemname != null)
                                        {
                                            objQB.ItemMapping = objMappedItemname.ToString().Trim();
                                        }
                                        if (objShippingItemname != null)
                                        {
                                            objQB.ShippingItem = objShippingItemname.ToString().Trim();
                                        }
                                        if (objDiscountItemname != null)
                                        {
                                            objQB.DiscountItem = objDiscountItemname.ToString().Trim();
                                        }
                                        // Parse receives the decoded text and the company-file
                                        // label text. The inbox is reloaded only when Parse
                                        // returns without throwing. Otherwise the catch shows a
                                        // fixed "Invalid attachment" box and logs the exception
                                        // message and stack trace.
                                        objQB.Parse(strTransData, this.growLabelQBCompanyFile.Text);
                                        this.inboxToolStripMenuItem_Click(sender, e);
                                    }
                                    catch (Exception objex)
                                    {
                                        MessageBox.Show("Invalid attachment.This message cannot be imported.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        BriveVel.CommonUtilities.WriteErrorLog(objex.Message);
                                        BriveVel.CommonUtilities.WriteErrorLog(objex.StackTrace);
                                    }
                                }

                                if (strConnectedSoftware == "MYOB")
                                {
                                    // The counters and the summary builder are declared outside
                                    // the try so the summary can be logged on the error path. Both
                                    // counters start at zero for each attachment row.
                                    int nConditionCount = 0;
                                    int nDefaultCount = 0;
                                    StringBuilder MsgBuilderSummary = new StringBuilder();
                                    try
                                    {
                                        // Unlike the QuickBooks object above, the instance comes
                                        // from GetInstance, the mapping is assigned without Trim,
                                        // and the shipping and discount names are not used.
                                        FinancialEntities.MYOB objMyob = FinancialEntities.MYOB.GetInstance();
                                        if (objMappedItemname != null)
                                        {
                                            objMyob.ItemMapping = objMappedItemname.ToString();
                                        }
                                        string result = objMyob.Parse(strTransData);
                                        // A result with no "\n" shows no summary and leaves both
                                        // counters at zero, so the message gets the Imported status below.
                                        // Example: "true\nItem X ignored.\nBad date" splits into
                                        // three non-empty lines and gives 2 defaults and 1
                                        // condition.
                                        if (result.Contains("\n"))
                                        {
                                            // Splitting on '\n' produces empty strings for
                                            // back-to-back or trailing newlines. The test below
                                            // skips those, so they count neither as defaults nor
                                            // as conditions.
                                            string[] strArrContent = result.Split(Convert.ToChar("\n"));
                                            for (int item = 0; item < strArrContent.Length; item++)
                                            {
                                                if (strArrContent[item].ToString() != string.Empty)
                                                {
                                                    // A line counts as a default when it equals "true"
                                                    // in any letter case, or contains the MSG081 text,
                                                    // "default substituted" or "ignored.". Every other
                                                    // non-empty line counts as a condition.
                                                    if (strArrContent[item].ToString().ToLower() == "true" || strArrContent[item].Contains(BriveVel.MessageCodes.GetValue("Zed Axis MSG081")) || strArrContent[item].Contains("default substituted") || strArrContent[item].Contains("ignored."))
                                                    {
                                                        nDefaultCount += 1;
                                                    }
                                                    else
                                                    {
                                                        nConditionCount += 1;
                                                    }
                                                    // Each counted line is added to the summary followed
                                                    // by a blank line, whether it is a default or a
                                                    // condition.
                                                    MsgBuilderSummary.Append(strArrContent[item].ToString());
                                                    MsgBuilderSummary.Append("\n");
                                                    MsgBuilderSummary.Append("\n");
                                                }
                                            }
                                            // DisplaySummary receives both counts, the built text,
                                            // the empty resolution table and 0.
                                            BriveVel.CommonUtilities.GetInstance().DisplaySummary(nConditionCount, nDefaultCount, MsgBuilderSummary, dtResolutionPath, 0);
                                        }
                                        // A single condition line is enough to give the message
                                        // the Error status and to write the whole summary to the error
                                        // log.
                                        if (nConditionCount > 0)
                                        {
                                            new EDI.Message.MessageController().ChangeMessageStatus(nMessageID, (int)EDI.Constant.Constants.MessageStatus.Error);
                                            new EDI.Message.MessageController().ChangeMessageStatus(nMessageID, (int)EDI.Constant.Constants.MessageStatus.Error);
                                            // The whole summary is logged, including the default
                                            // lines, not only the condition lines.
                                            BriveVel.CommonUtilities.WriteErrorLog(MsgBuilderSummary.ToString());
                                        }
                                        else
                                        {
                                            // The message and its attachment are both moved to
                                            // the Imported status only when no condition was found.
                                            new EDI.Message.MessageController().ChangeMessageStatus(nMessageID, (int)EDI.Constant.Constants.MessageStatus.Imported);
                                            new EDI.Message.MessageController().ChangeAttachmentStatus(nMessageID, (int)EDI.Constant.Constants.MessageStatus.Imported);
                                        }
                                        // This reload is inside the try, so an exception from the
                                        // parser or from a status change skips it and goes to the
                                        // catch.
                                        this.inboxToolStripMenuItem_Click(sender, e);
                                    }
                                    catch (Exception objex)
                                    {
                                        MessageBox.Show("Invalid attachment.This message cannot be imported.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        BriveVel.CommonUtilities.WriteErrorLog(objex.Message);
                                        BriveVel.CommonUtilities.WriteErrorLog(objex.StackTrace);
                                    }
                                }
                            }
                            else if (elements[0] == "XCart")
                            {
                                // The XCart branch has the same lookup shape as the branch above
                                // but fetches only the shipping item name. It uses the
                                // TPGeteBayShippingItem query with the same trading-partner ID.
                                BriveVel.CommonUtilities.GetInstance().EDIClickedItem = e.ClickedItem.ToString();

                                object objTradingPartnerID = null;
                                try
                                {
                                    objTradingPartnerID = DBConnection.MySqlDataAcess.ExecuteScaler(string.Format(SQLQueries.Queries.TPGetTradingPartnerID, nMessageID.ToString()));
                                }
                                catch { }

                                object objShippingItemname = null;
                                if (objTradingPartnerID != null && !String.IsNullOrEmpty(objTradingPartnerID.ToString()))
                                {
                                    try
                                    {
                                        objShippingItemname = DBConnection.MySqlDataAcess.ExecuteScaler(string.Format(SQLQueries.Queries.TPGeteBayShippingItem, objTradingPartnerID.ToString()));
                                    }
                                    catch { }
                                }

                                if (strConnectedSoftware == "QuickBooks")
                                {
                                    try
                                    {
                                        // FinancialEntities.XCartQuickBooks gets only a trimmed
                                        // shipping item before Parse. The call pattern and the
                                        // error box are the same as in the branch above.
                                        FinancialEntities.XCartQuickBooks objXCartQB = new FinancialEntities.XCartQuickBooks(nMessageID);
                                        if (objShippingItemname != null)
                                        {
                                            objXCartQB.ShippingItem = objShippingItemname.ToString().Trim();
                                        }
                                        objXCartQB.Parse(strTransData, this.growLabelQBCompanyFile.Text);
                                        this.inboxToolStripMenuItem_Click(sender, e);
                                    }
                                    catch (Exception objex)
                                    {
                                        MessageBox.Show("Invalid attachment.This message cannot be imported.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        BriveVel.CommonUtilities.WriteErrorLog(objex.Message);
                                        BriveVel.CommonUtilities.WriteErrorLog(objex.StackTrace);
                                    }
                                }
                                if (strConnectedSoftware == "MYOB")
                                {
                                    int nConditionCount = 0;
                                    int nDefaultCount = 0;
                                    StringBuilder MsgBuilderSummary = new StringBuilder();
                                    try
                                    {
                                        // This branch uses the shared FinancialEntities.OSCMyob
                                        // instance, as the OSCommerce and ZenCart branches do. No
                                        // looked-up name is assigned before Parse, so the shipping
                                        // item fetched above goes only to the XCartQuickBooks
                                        // path.
                                        FinancialEntities.OSCMyob objXartMyob = FinancialEntities.OSCMyob.GetInstance();
                                        string result = objXartMyob.Parse(strTransData);
                                        if (result.Contains("\n"))
                                        {
                                            string[] strArrContent = result.Split(Convert.ToChar("\n"));
                                            for (int item = 0; item < strArrContent.Length; item++)
                                            {
                                                if (strArrContent[item].ToString() != string.Empty)
                                                {
                                                    if (strArrContent[item].ToString().ToLower() == "true" || strArrContent[item].Contains(BriveVel.MessageCodes.GetValue("Zed Axis MSG081")) || strArrContent[item].Contains("default substituted") || strArrContent[item].Contains("ignored."))
                                                    {
                                                        nDefaultCount += 1;
                                                    }
                                                    else
                                                    {
                                                        nConditionCount += 1;
                                                    }
                                                    MsgBuilderSummary.Append(strArrContent[item].ToString());
                                                    MsgBuilderSummary.Append("\n");
                                                    MsgBuilderSummary.Append("\n");
                                                }
                                            }
                                            BriveVel.CommonUtilities.GetInstance().DisplaySummary(nConditionCount, nDefaultCount, MsgBuilderSummary, dtResolutionPath, 0);
                                        }
                                        // Any condition line gives the Error status. Otherwise the message
                                        // and attachment get the Imported status.
                                        if (nConditionCount > 0)
                                        {
                                            new EDI.Message.MessageController().ChangeMessageStatus(nMessageID, (int)EDI.Constant.Constants.MessageStatus.Error);
                                            new EDI.Message.MessageController().ChangeMessageStatus(nMessageID, (int)EDI.Constant.Constants.MessageStatus.Error);
                                            BriveVel.CommonUtilities.WriteErrorLog(MsgBuilderSummary.ToString());
                                        }
                                        else
                                        {
                                            new EDI.Message.MessageController().ChangeMessageStatus(nMessageID, (int)EDI.Constant.Constants.MessageStatus.Imported);
                                            new EDI.Message.MessageController().ChangeAttachmentStatus(nMessageID, (int)EDI.Constant.Constants.MessageStatus.Imported);
                                        }
                                        this.inboxToolStripMenuItem_Click(sender, e);
                                    }
                                    catch (Exception objex)
                                    {
                                        MessageBox.Show("Invalid attachment.This message cannot be imported.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        BriveVel.CommonUtilities.WriteErrorLog(objex.Message);
                                        BriveVel.CommonUtilities.WriteErrorLog(objex.StackTrace);
                                    }
                                }
                            }
                            else if (elements[0] == "OSCommerce")
                            {
                                // The OSCommerce branch follows the same steps as the XCart
                                // branch: stash the clicked item, look up the partner, fetch the
                                // shipping item, then parse with the type that matches the
                                // connected software.
                                BriveVel.CommonUtilities.GetInstance().EDIClickedItem = e.ClickedItem.ToString();

                                object objTradingPartnerID = null;
                                try
                                {
                                    objTradingPartnerID = DBConnection.MySqlDataAcess.ExecuteScaler(string.Format(SQLQueries.Queries.TPGetTradingPartnerID, nMessageID.ToString()));
                                }
                                catch { }

                                object objShippingItemname = null;
                                if (objTradingPartnerID != null && !String.IsNullOrEmpty(objTradingPartnerID.ToString()))
                                {
                                    try
                                    {
                                        objShippingItemname = DBConnection.MySqlDataAcess.ExecuteScaler(string.Format(SQLQueries.Queries.TPGeteBayShippingItem, objTradingPartnerID.ToString()));
                                    }
                                    catch { }
                                }

                                if (strConnectedSoftware == "QuickBooks")
                                {
                                    try
                                    {
                                        // FinancialEntities.OSCQuickBooks is built per message ID
                                        // and takes the trimmed shipping item name. If the lookup
                                        // gave null, the property is left unset.
                                        FinancialEntities.OSCQuickBooks objOSCQB = new FinancialEntities.OSCQuickBooks(nMessageID);
                                        if (objShippingItemname != null)
                                        {
                                            objOSCQB.ShippingItem = objShippingItemname.ToString().Trim();
                                        }
                                        objOSCQB.Parse(strTransData, this.growLabelQBCompanyFile.Text);
                                        this.inboxToolStripMenuItem_Click(sender, e);
                                    }
                                    catch (Exception objex)
                                    {
                                        MessageBox.Show("Invalid attachment.This message cannot be imported.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        BriveVel.CommonUtilities.WriteErrorLog(objex.Message);
                                        BriveVel.CommonUtilities.WriteErrorLog(objex.StackTrace);
                                    }
                                }
                                if (strConnectedSoftware == "MYOB")
                                {
                                    int nConditionCount = 0;
                                    int nDefaultCount = 0;
                                    StringBuilder MsgBuilderSummary = new StringBuilder();
                                    try
                                    {
                                        FinancialEntities.OSCMyob objOSCMyob = FinancialEntities.OSCMyob.GetInstance();
                                        // The result is classified exactly as in the other source
                                        // branches. A result without "\n" shows no summary and
                                        // leads to the Imported status below.
                                        string result = objOSCMyob.Parse(strTransData);
                                        if (result.Contains("\n"))
                                        {
                                            string[] strArrContent = result.Split(Convert.ToChar("\n"));
                                            for (int item = 0; item < strArrContent.Length; item++)
                                            {
                                                if (strArrContent[item].ToString() != string.Empty)
                                                {
                                                    if (strArrContent[item].ToString().ToLower() == "true" || strArrContent[item].Contains(BriveVel.MessageCodes.GetValue("Zed Axis MSG081")) || strArrContent[item].Contains("default substituted") || strArrContent[item].Contains("ignored."))
                                                    {
                                                        nDefaultCount += 1;
                                                    }
                                                    else
                                                    {
                                                        nConditionCount += 1;
                                                    }
                                                    MsgBuilderSummary.Append(strArrContent[item].ToString());
                                                    MsgBuilderSummary.Append("\n");
                                                    MsgBuilderSummary.Append("\n");
                                                }
                                            }
                                            BriveVel.CommonUtilities.GetInstance().DisplaySummary(nConditionCount, nDefaultCount, MsgBuilderSummary, dtResolutionPath, 0);
                                        }
                                        // Any condition line gives the Error status. Otherwise the message
                                        // and attachment get the Imported status.
                                        if (nConditionCount > 0)
                                        {
                                            new EDI.Message.MessageController().ChangeMessageStatus(nMessageID, (int)EDI.Constant.Constants.MessageStatus.Error);
                                            new EDI.Message.MessageController().ChangeMessageStatus(nMessageID, (int)EDI.Constant.Constants.MessageStatus.Error);
                                            BriveVel.CommonUtilities.WriteErrorLog(MsgBuilderSummary.ToString());
                                        }
                                        else
                                        {
                                            new EDI.Message.MessageController().ChangeMessageStatus(nMessageID, (int)EDI.Constant.Constants.MessageStatus.Imported);
                                            new EDI.Message.MessageController().ChangeAttachmentStatus(nMessageID, (int)EDI.Constant.Constants.MessageStatus.Imported);
                                        }
                                        this.inboxToolStripMenuItem_Click(sender, e);
                                    }
                                    catch (Exception objex)
                                    {
                                        MessageBox.Show("Invalid attachment.This message cannot be imported.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        BriveVel.CommonUtilities.WriteErrorLog(objex.Message);
                                        BriveVel.CommonUtilities.WriteErrorLog(objex.StackTrace);
                                    }
                                }
                            }
                            else if (elements[0] == "ZenCart")
                            {
                                // The ZenCart tag is matched exactly, in letter case too, against
                                // the header's first field. A header tag that differs only in case
                                // falls through to the type switch in the final else.
                                BriveVel.CommonUtilities.GetInstance().EDIClickedItem = e.ClickedItem.ToString();

                                object objTradingPartnerID = null;
                                try
                                {
                                    objTradingPartnerID = DBConnection.MySqlDataAcess.ExecuteScaler(string.Format(SQLQueries.Queries.TPGetTradingPartnerID, nMessageID.ToString()));
                                }
                                catch { }

                                object objShippingItemname = null;
                                if (objTradingPartnerID != null && !String.IsNullOrEmpty(objTradingPartnerID.ToString()))
                                {
                                    try
                                    {
                                        objShippingItemname = DBConnection.MySqlDataAcess.ExecuteScaler(string.Format(SQLQueries.Queries.TPGeteBayShippingItem, objTradingPartnerID.ToString()));
                                    }
                                    catch { }
                                }

                                if (strConnectedSoftware == "QuickBooks")
                                {
                                    try
                                    {
                                        // FinancialEntities.ZenCartQuickBooks works like the other
                                        // per-source QuickBooks types here: built per message ID,
                                        // shipping item set when known, then Parse with the
                                        // company-file label.
                                        FinancialEntities.ZenCartQuickBooks objZenCartQB = new FinancialEntities.ZenCartQuickBooks(nMessageID);
                                        if (objShippingItemname != null)
                                        {
                                            objZenCartQB.ShippingItem = objShippingItemname.ToString().Trim();
                                        }
                                        objZenCartQB.Parse(strTransData, this.growLabelQBCompanyFile.Text);
                                        this.inboxToolStripMenuItem_Click(sender, e);
                                    }
                                    catch (Exception objex)
                                    {
                                        MessageBox.Show("Invalid attachment.This message cannot be imported.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        BriveVel.CommonUtilities.WriteErrorLog(objex.Message);
                                        BriveVel.CommonUtilities.WriteErrorLog(objex.StackTrace);
                                    }
                                }

                                if (strConnectedSoftware == "MYOB")
                                {
                                    int nConditionCount = 0;
                                    int nDefaultCount = 0;
                                    StringBuilder MsgBuilderSummary = new StringBuilder();
                                    try
                                    {
                                        // ZenCart text parsed for the MYOB side also goes through
                                        // the shared OSCMyob instance.
                                        FinancialEntities.OSCMyob objZenMyob = FinancialEntities.OSCMyob.GetInstance();
                                        string result = objZenMyob.Parse(strTransData);
                                        if (result.Contains("\n"))
                                        {
                                            string[] strArrContent = result.Split(Convert.ToChar("\n"));
                                            for (int item = 0; item < strArrContent.Length; item++)
                                            {
                                                if (strArrContent[item].ToString() != string.Empty)
                                                {
                                                    if (strArrContent[item].ToString().ToLower() == "true" || strArrContent[item].Contains(BriveVel.MessageCodes.GetValue("Zed Axis MSG081")) || strArrContent[item].Contains("default substituted") || strArrContent[item].Contains("ignored."))
                                                    {
                                                        nDefaultCount += 1;
                                                    }
                                                    else
                                                    {
                                                        nConditionCount += 1;
                                                    }
                                                    MsgBuilderSummary.Append(strArrContent[item].ToString());
                                                    MsgBuilderSummary.Append("\n");
                                                    MsgBuilderSummary.Append("\n");
                                                }
                                            }
                                            BriveVel.CommonUtilities.GetInstance().DisplaySummary(nConditionCount, nDefaultCount, MsgBuilderSummary, dtResolutionPath, 0);
                                        }
                                        // Any condition line gives the Error status. Otherwise the message
                                        // and attachment get the Imported status.
                                        if (nConditionCount > 0)
                                        {
                                            new EDI.Message.MessageController().ChangeMessageStatus(nMessageID, (int)EDI.Constant.Constants.MessageStatus.Error);
                                            new EDI.Message.MessageController().ChangeMessageStatus(nMessageID, (int)EDI.Constant.Constants.MessageStatus.Error);
                                            BriveVel.CommonUtilities.WriteErrorLog(MsgBuilderSummary.ToString());
                                        }
                                        else
                                        {
                                            new EDI.Message.MessageController().ChangeMessageStatus(nMessageID, (int)EDI.Constant.Constants.MessageStatus.Imported);
                                            new EDI.Message.MessageController().ChangeAttachmentStatus(nMessageID, (int)EDI.Constant.Constants.MessageStatus.Imported);
                                        }
                                        this.inboxToolStripMenuItem_Click(sender, e);
                                    }
                                    catch (Exception objex)
                                    {
                                        MessageBox.Show("Invalid attachment.This message cannot be imported.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        BriveVel.CommonUtilities.WriteErrorLog(objex.Message);
                                        BriveVel.CommonUtilities.WriteErrorLog(objex.StackTrace);
                                    }
                                }
                            }
                            else
                            {
                                // A header whose first field matches none of the four source tags
                                // is routed by its third field, the transaction type. A header
                                // with fewer than three fields, such as "A|1", makes elements[2]
                                // throw. The catch below turns that into the "can not be imported"
                                // warning and returns.
                                try
                                {
                                    switch (elements[2])
                                    {
                                        // The PC type imports through Streams.InvoiceAddRq or
                                        // MYOBEntities.InvoiceReceive. Unlike the source branches,
                                        // the failure box here shows the exception's own message
                                        // instead of fixed text.
                                        case "PC":
                                            if (strConnectedSoftware == "QuickBooks")
                                            {
                                                try
                                                {
                                                    Streams.InvoiceAddRq objNewInvoice = new Streams.InvoiceAddRq(nMessageID);
                                                    objNewInvoice.Parse(strTransData);
                                                    this.inboxToolStripMenuItem_Click(sender, e);
                                                }
                                                catch (Exception objex)
                                                {
                                                    MessageBox.Show(objex.Message, "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                    BriveVel.CommonUtilities.WriteErrorLog(objex.Message);
                                                    BriveVel.CommonUtilities.WriteErrorLog(objex.StackTrace);
                                                }
                                            }
                                            else if (strConnectedSoftware == "MYOB")
                                            {
                                                int nConditionCount = 0;
                                                int nDefaultCount = 0;
                                                StringBuilder MsgBuilderSummary = new StringBuilder();
                                                try
                                                {
                                                    MYOBEntities.InvoiceReceive objinvMyob = MYOBEntities.InvoiceReceive.GetInstance();
                                                    string result = objinvMyob.Parse(strTransData);
                                                    if (result.Contains("\n"))
                                                    {
                                                        string[] strArrContent = result.Split(Convert.ToChar("\n"));
                                                        for (int item = 0; item < strArrContent.Length; item++)
                                                        {
                                                            if (strArrContent[item].ToString() != string.Empty)
                                                            {
                                                                if (strArrContent[item].ToString().ToLower() == "true" || strArrContent[item].Contains(BriveVel.MessageCodes.GetValue("Zed Axis MSG081")) || strArrContent[item].Contains("default substituted") || strArrContent[item].Contains("ignored."))
                                                                {
                                                                    nDefaultCount += 1;
                                                                }
                                                                else
                                                                {
                                                                    nConditionCount += 1;
                                                                }
                                                                MsgBuilderSummary.Append(strArrContent[item].ToString());
                                                                MsgBuilderSummary.Append("\n");
                                                                MsgBuilderSummary.Append("\n");
                                                            }
                                                        }
                                                        BriveVel.CommonUtilities.GetInstance().DisplaySummary(nConditionCount, nDefaultCount, MsgBuilderSummary, dtResolutionPath, 0);
                                                    }
                                                    else if (result.Equals(string.Empty))
                                                    {
                                                        nConditionCount = 1;
                                                        MsgBuilderSummary.Append("Record insertion failed");
                                                        BriveVel.CommonUtilities.GetInstance().DisplaySummary(nConditionCount, nDefaultCount, MsgBuilderSummary, dtResolutionPath, 0);
                                                    }
                                                    // Any condition gives the Error status. Otherwise the
                                                    // message and attachment get the Imported status.
                                                    if (nConditionCount > 0)
                                                    {
                                                        new EDI.Message.MessageController().ChangeMessageStatus(nMessageID, (int)EDI.Constant.Constants.MessageStatus.Error);
                                                        new EDI.Message.MessageController().ChangeMessageStatus(nMessageID, (int)EDI.Constant.Constants.MessageStatus.Error);
                                                        BriveVel.CommonUtilities.WriteErrorLog(MsgBuilderSummary.ToString());
                                                    }
                                                    else
                                                    {
                                                        new EDI.Message.MessageController().ChangeMessageStatus(nMessageID, (int)EDI.Constant.Constants.MessageStatus.Imported);
                                                        new EDI.Message.MessageController().ChangeAttachmentStatus(nMessageID, (int)EDI.Constant.Constants.MessageStatus.Imported);
                                                    }
                                                    this.inboxToolStripMenuItem_Click(sender, e);
                                                }
                                                catch (Exception objex)
                                                {
                                                    MessageBox.Show(objex.Message, "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                    BriveVel.CommonUtilities.WriteErrorLog(objex.Message);
                                                    BriveVel.CommonUtilities.WriteErrorLog(objex.StackTrace);
                                                }
                                            }
                                            break;
                                        // The TP type imports through Streams.ItemReceiptAddRq or
                                        // MYOBEntities.ItemReceipt, with the same refresh and
                                        // error handling as PC.
                                        case "TP":

                                            if (strConnectedSoftware == "QuickBooks")
                                            {
                                                try
                                                {
                                                    Streams.ItemReceiptAddRq objNewItemReceipt = new Streams.ItemReceiptAddRq(nMessageID);
                                                    objNewItemReceipt.Parse(strTransData);
                                                    this.inboxToolStripMenuItem_Click(sender, e);
                                                }
                                                catch (Exception objex)
                                                {
                                                    MessageBox.Show(objex.Message, "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                    BriveVel.CommonUtilities.WriteErrorLog(objex.Message);
                                                    BriveVel.CommonUtilities.WriteErrorLog(objex.StackTrace);
                                                }
                                            }

                                            else if (strConnectedSoftware == "MYOB")
                                            {
                                                int nConditionCount = 0;
                                                int nDefaultCount = 0;
                                                StringBuilder MsgBuilderSummary = new StringBuilder();

                                                try
                                                {
                                                    MYOBEntities.ItemReceipt objinvMyob = MYOBEntities.ItemReceipt.GetInstance();
                                                    string result = objinvMyob.Parse(strTransData);
                                                    if (result.Contains("\n"))
                                                    {
                                                        string[] strArrContent = result.Split(Convert.ToChar("\n"));
                                                        for (int item = 0; item < strArrContent.Length; item++)
                                                        {
                                                            if (strArrContent[item].ToString() != string.Empty)
                                                            {
                                                                // The TP and SA branches use the MSG080 text as the
                                                                // default marker where the other branches use
                                                                // MSG081.
                                                                if (strArrContent[item].ToLower() == "true" || strArrContent[item].Contains(BriveVel.MessageCodes.GetValue("Zed Axis MSG080")) || strArrContent[item].Contains("default substituted") || strArrContent[item].Contains("ignored."))
                                                                {
                                                                    nDefaultCount += 1;
                                                                }
                                                                else
                                                                {
                                                                    nConditionCount += 1;
                                                                }
                                                                MsgBuilderSummary.Append(strArrContent[item].ToString());
                                                                MsgBuilderSummary.Append("\n");
                                                                MsgBuilderSummary.Append("\n");
                                                            }
                                                        }
                                                        BriveVel.CommonUtilities.GetInstance().DisplaySummary(nConditionCount, nDefaultCount, MsgBuilderSummary, dtResolutionPath, 0);
                                                    }
                                                    // A result without "\n" leaves the counters at zero,
                                                    // so the message still gets the Imported status here.
                                                    if (nConditionCount > 0)
                                                    {
                                                        new EDI.Message.MessageController().ChangeMessageStatus(nMessageID, (int)EDI.Constant.Constants.MessageStatus.Error);
                                                        new EDI.Message.MessageController().ChangeMessageStatus(nMessageID, (int)EDI.Constant.Constants.MessageStatus.Error);
                                                        BriveVel.CommonUtilities.WriteErrorLog(MsgBuilderSummary.ToString());
                                                    }
                                                    else
                                                    {
                                                        new EDI.Message.MessageController().ChangeMessageStatus(nMessageID, (int)EDI.Constant.Constants.MessageStatus.Imported);
                                                        new EDI.Message.MessageController().ChangeAttachmentStatus(nMessageID, (int)EDI.Constant.Constants.MessageStatus.Imported);
                                                    }
                                                    this.inboxToolStripMenuItem_Click(sender, e);
                                                }
                                                catch (Exception objex)
                                                {
                                                    MessageBox.Show(objex.Message, "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                    BriveVel.CommonUtilities.WriteErrorLog(objex.Message);
                                                    BriveVel.CommonUtilities.WriteErrorLog(objex.StackTrace);
                                                }
                                            }

                                            break;
                                        // The SA type has no parser call on the QuickBooks side.
                                        // It opens the InventoryAdjustmentAccount dialog with
                                        // QB_Connected_FileName, the decoded text and the message
                                        // ID. The form is disposed once the modal dialog closes,
                                        // and the inbox is then reloaded.
                                        case "SA":
                                            if (strConnectedSoftware == "QuickBooks")
                                            {
                                                try
                                                {
                                                    InventoryAdjustmentAccount objInvAdjAcct = new InventoryAdjustmentAccount(QB_Connected_FileName, strTransData, nMessageID);
                                                    objInvAdjAcct.ShowDialog();
                                                    objInvAdjAcct.Dispose();
                                                    this.inboxToolStripMenuItem_Click(sender, e);
                                                }
                                                catch (Exception objex)
                                                {
                                                    // A failure anywhere in building or showing the
                                                    // adjustment dialog gives this fixed warning text
                                                    // instead of the exception message, and the failure
                                                    // is logged.
                                                    MessageBox.Show("Inventory adjustment receive is not exported into QuickBooks", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                    BriveVel.CommonUtilities.WriteErrorLog(objex.Message);
                                                    BriveVel.CommonUtilities.WriteErrorLog(objex.StackTrace);
                                                }
                                            }
                                            else if (strConnectedSoftware == "MYOB")
                                            {
                                                int nConditionCount = 0;
                                                int nDefaultCount = 0;
                                                StringBuilder MsgBuilderSummary = new StringBuilder();
                                                try
                                                {
                                                    // MYOBEntities.AddInventoryAdjustments is fetched
                                                    // through GetInstance and given the decoded text.
                                                    // Its result is split and counted like the other
                                                    // branches.
                                                    MYOBEntities.AddInventoryAdjustments objInvAdjustMyob = MYOBEntities.AddInventoryAdjustments.GetInstance();
                                                    string result = objInvAdjustMyob.Parse(strTransData);
                                                    if (result.Contains("\n"))
                                                    {
                                                        string[] strArrContent = result.Split(Convert.ToChar("\n"));
                                                        for (int item = 0; item < strArrContent.Length; item++)
                                                        {
                                                            if (strArrContent[item].ToString() != string.Empty)
                                                            {
                                                                if (strArrContent[item].ToLower() == "true" || strArrContent[item].Contains(BriveVel.MessageCodes.GetValue("Zed Axis MSG080")) || strArrContent[item].Contains("default substituted") || strArrContent[item].Contains("ignored."))
                                                                {
                                                                    nDefaultCount += 1;
                                                                }
                                                                else
                                                                {
                                                                    nConditionCount += 1;
                                                                }
                                                                MsgBuilderSummary.Append(strArrContent[item].ToString());
                                                                MsgBuilderSummary.Append("\n");
                                                                MsgBuilderSummary.Append("\n");
                                                            }
                                                        }
                                                        BriveVel.CommonUtilities.GetInstance().DisplaySummary(nConditionCount, nDefaultCount, MsgBuilderSummary, dtResolutionPath, 0);
                                                        // Here the status is set only inside the "\n"
                                                        // branch. A result with no newline therefore leaves
                                                        // the message status as it was, while the inbox is
                                                        // still reloaded after the block.
                                                        if (nConditionCount > 0)
                                                        {
                                                            new EDI.Message.MessageController().ChangeMessageStatus(nMessageID, (int)EDI.Constant.Constants.MessageStatus.Error);
                                                            new EDI.Message.MessageController().ChangeMessageStatus(nMessageID, (int)EDI.Constant.Constants.MessageStatus.Error);
                                                            BriveVel.CommonUtilities.WriteErrorLog(MsgBuilderSummary.ToString());
                                                        }
                                                        else
                                                        {
                                                            new EDI.Message.MessageController().ChangeMessageStatus(nMessageID, (int)EDI.Constant.Constants.MessageStatus.Imported);
                                                            new EDI.Message.MessageController().ChangeAttachmentStatus(nMessageID, (int)EDI.Constant.Constants.MessageStatus.Imported);
                                                        }
                                                    }

                                                    this.inboxToolStripMenuItem_Click(sender, e);
                                                }
                                                catch (Exception objex)
                                                {
                                                    MessageBox.Show(objex.Message, "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                    BriveVel.CommonUtilities.WriteErrorLog(objex.Message);
                                                    BriveVel.CommonUtilities.WriteErrorLog(objex.StackTrace);
                                                }
                                            }
                                            break;
                                        // An unknown transaction type shows the warning and
                                        // returns from the whole handler, so any later attachment
                                        // rows are not visited.
                                        default:
                                            MessageBox.Show("This message can not be imported.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            return;
                                    }
                                }
                                catch (Exception objex)
                                {
                                    // The inner try blocks already catch parser failures. This
                                    // catch is reached by failures outside them, such as reading
                                    // elements[2] from a header that is too short. It logs the
                                    // failure and returns.
                                    MessageBox.Show("This message can not be imported.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    BriveVel.CommonUtilities.WriteErrorLog(objex.Message.ToString());
                                    BriveVel.CommonUtilities.WriteErrorLog(objex.StackTrace.ToString());
                                    return;
                                }
                            }
                            // The cursor is reset after each attachment row, inside the loop.
                            Cursor.Current = Cursors.Default;
                        }
                    }
                    else
                    {
                        // ER019 is shown when the message has no attachment rows.
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis ER019"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else if (isOutboxOpen)
                {
                    // In the outbox only the second menu item stays enabled.
                    this.contextMenuStripAddTo.Items[0].Enabled = false;
                    this.contextMenuStripAddTo.Items[1].Enabled = true;
                    // The outbox delete rebinds the grid directly instead of calling a menu
                    // handler. The grid DataSource is cleared, the outbox dataset is reloaded and
                    // bound through bindingSourcePreviewData, columns are rebound, and the folder
                    // type is set to Outbox. A failed refresh is only logged, because the delete
                    // has already happened.
                    if (e.ClickedItem.ToString() == "Delete Message")
                    {
                        EDI.Message.MessageController objMessageController = new EDI.Message.MessageController();
                        objMessageController.DeleteSelectedRow(nMessageID);
                        objMessageController.DeleteAttachment(nMessageID);
                        MessageBox.Show("Message Deleted Successfully", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        try
                        {
                            radGridViewEDI.DataSource = null;
                            EDI.Message.Outlook objOutbox = new EDI.Message.Outlook();
                            DataSet dsOutbox = objOutbox.ShowOutbox();
                            if (dsOutbox != null)
                            {
                                bindingSourcePreviewData.DataSource = dsOutbox.Tables[0];
                                radGridViewEDI.DataSource = this.bindingSourcePreviewData.DataSource;
                                int MailCount = 0;
                                MailCount = dsOutbox.Tables[0].Rows.Count;
                                if (MailCount > 0)
                                {
                                    // The tree label is rewritten only when rows exist. Example: 3
                                    // rows gives "Outbox(3)", while zero rows leaves the previous
                                    // label as it was.
                                    this.radTreeViewEDI.Nodes[0].Nodes[1].Text = "Outbox(" + MailCount.ToString() + ")";
                                }
                            }
                            this.MailboxColumnBinding();
                            ShowOutbox();
                            MailCount();
                            this.m_type = BriveVel.MailboxFolders.Outbox;
                        }
                        catch (Exception objex)
                        {
                            BriveVel.CommonUtilities.WriteErrorLog(objex.Message);
                            BriveVel.CommonUtilities.WriteErrorLog(objex.StackTrace);
                        }
                        return;
                    }
                    EDI.Message.MessageController objcontrol = new EDI.Message.MessageController();
                    // The outbox path takes the attachment set returned for these arguments and
                    // requires exactly one row. Several rows give the "not in proper format"
                    // warning, and zero rows give ER019.
                    DataSet dsAttachment = objcontrol.GetAttachmentFiles(nMessageID, 1, 1, 1);
                    if (dsAttachment.Tables[0].Rows.Count != 0)
                    {
                        if (dsAttachment.Tables[0].Rows.Count == 1)
                        {
                            foreach (DataRow dr in dsAttachment.Tables[0].Rows)
                            {
                                // The same decoding steps as the inbox path, in the same order, so
                                // the CRLF rules keep their order here too.
                                string strTransData = System.Text.Encoding.UTF8.GetString((byte[])dr.ItemArray[1]);
                                strTransData = strTransData.Replace("=0A=\r\n", "\n");
                                strTransData = strTransData.Replace("=\r\n", string.Empty);
                                strTransData = strTransData.Replace("=0A=", string.Empty);
                                strTransData = strTransData.Replace("=20", " ");
                                strTransData = strTransData.Replace("\r", string.Empty);

                                // The Substring call throws when the decoded text has no newline,
                                // which sends control to the outer catch.
                                string[] elements = strTransData.Substring(0, strTransData.IndexOf("\n")).Split("|".ToCharArray());

                                // Only "Shipping Request" does anything in the outbox.
                                // m_MailProtocol is not checked here, so any outbox message with
                                // one attachment can open the dialog.
                                if (e.ClickedItem.ToString() == "Shipping Request")
                                {
                                    BriveVel.ShippingRequest.GetInstance().ConnectedSoftware = strConnectedSoftware;
                                    BriveVel.ShippingRequest.GetInstance().QBCompanyFile = growLabelQBCompanyFile.Text;
                                    BriveVel.ShippingRequest.GetInstance().MessageID = nMessageID;
                                    BriveVel.ShippingRequest.GetInstance().IsSentItemOpen = false;
                                    string strXMLURLResult = Convert.ToString(DBConnection.MySqlDataAcess.ExecuteScaler(SQLQueries.Queries.SQ056));
                                    string strXMLTransResult = Convert.ToString(DBConnection.MySqlDataAcess.ExecuteScaler(SQLQueries.Queries.SQ057));
                                    if (strXMLURLResult == string.Empty || strXMLTransResult == string.Empty)
                                    {
                                        contextMenuStripAddTo.Visible = false;
                                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG124"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                    // After the modal dialog closes, the outbox grid, tree label,
                                    // column binding and folder type are rebuilt in the same way
                                    // as after a delete.
                                    BriveVel.ShippingRequest.GetInstance().ParseOrder(strTransData, strXMLURLResult, strXMLTransResult);
                                    BriveVel.ShippingRequest.GetInstance().ShowDialog();
                                    try
                                    {
                                        radGridViewEDI.DataSource = null;
                                        EDI.Message.Outlook objOutbox = new EDI.Message.Outlook();
                                        DataSet dsOutbox = objOutbox.ShowOutbox();
                                        if (dsOutbox != null)
                                        {
                                            bindingSourcePreviewData.DataSource = dsOutbox.Tables[0];
                                            radGridViewEDI.DataSource = this.bindingSourcePreviewData.DataSource;
                                            int MailCount = 0;
                                            MailCount = dsOutbox.Tables[0].Rows.Count;
                                            if (MailCount > 0)
                                            {
                                                this.radTreeViewEDI.Nodes[0].Nodes[1].Text = "Outbox(" + MailCount.ToString() + ")";
                                            }
                                        }
                                        this.MailboxColumnBinding();
                                        ShowOutbox();
                                        MailCount();
                                        this.m_type = BriveVel.MailboxFolders.Outbox;
                                    }
                                    catch (Exception objex)
                                    {
                                        BriveVel.CommonUtilities.WriteErrorLog(objex.Message);
                                        BriveVel.CommonUtilities.WriteErrorLog(objex.StackTrace);
                                    }
                                }
                            }
                            // The cursor is reset once after the single-row loop. The multiple-row
                            // and no-row paths skip this reset.
                            Cursor.Current = Cursors.Default;
                        }
                        else
                        {
                            // More than one attachment row is refused before any decoding is done.
                            MessageBox.Show("Attachment is not in proper format.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    else
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis ER019"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else if (isSentItemsOpen)
                {
                    // Sent items disables both of the first menu items, and only "Delete Message"
                    // acts here. Any other item falls through to the option store after the try.
                    this.contextMenuStripAddTo.Items[0].Enabled = false;
                    this.contextMenuStripAddTo.Items[1].Enabled = false;
                    if (e.ClickedItem.ToString() == "Delete Message")
                    {
                        EDI.Message.MessageController objMessageController = new EDI.Message.MessageController();
                        objMessageController.DeleteSelectedRow(nMessageID);
                        objMessageController.DeleteAttachment(nMessageID);
                        MessageBox.Show("Message Deleted Successfully", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        try
                        {
                            radGridViewEDI.DataSource = null;
                            EDI.Message.Outlook objSentItems = new EDI.Message.Outlook();
                            DataSet objResult = objSentItems.ShowSentItems();
                            if (objResult != null)
                            {
                                this.bindingSourcePreviewData.DataSource = objResult.Tables[0];
                                radGridViewEDI.DataSource = this.bindingSourcePreviewData.DataSource;
                                int MailCount = 0;
                                MailCount = objResult.Tables[0].Rows.Count;
                                if (MailCount > 0)
                                {
                                    // Both branches set the same text, so the label is always
                                    // rewritten. Example: zero rows gives "Sent Items(0)", while
                                    // the outbox path leaves its label alone at zero.
                                    this.radTreeViewEDI.Nodes[0].Nodes[2].Text = "Sent Items(" + MailCount.ToString() + ")";
                                }
                                else
                                {
                                    this.radTreeViewEDI.Nodes[0].Nodes[2].Text = "Sent Items(" + MailCount.ToString() + ")";
                                }
                            }
                            this.MailboxColumnBinding();
                            ShowSentItems();
                            MailCount();
                            // The folder type is set only after the grid, the columns and the
                            // counts have been rebuilt. A failure before this point leaves m_type
                            // unchanged, and the failure is only logged.
                            this.m_type = BriveVel.MailboxFolders.SentItems;
                        }
                        catch (Exception objex)
                        {
                            BriveVel.CommonUtilities.WriteErrorLog(objex.Message);
                            BriveVel.CommonUtilities.WriteErrorLog(objex.StackTrace);
                        }
                        return;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception not handled further in, such as a bad message ID, a cast failure
                // or a header without a newline, ends up here. It shows a generic warning and
                // returns before the flags are reset and the options are stored.
                MessageBox.Show("This message can not be imported.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            BriveVel.CommonUtilities.GetInstance().IsAutoNumbering = false;
            BriveVel.CommonUtilities.GetInstance().IsUpdateAddress = false;
            // The checkbox states and the duplicate, skip and overwrite radio choices are saved
            // under the current strConnectedSoftware value. This is reached after finished inbox
            // imports, "Not Connected", a sent-items click that is not a delete, or when no folder
            // flag is set.
            DBConnection.MySqlDataAcess.StoreStatusDetailsRegistry(strConnectedSoftware, this.checkBoxAutoNumbering.Checked, this.checkBoxAddressDetails.Checked);
            DBConnection.MySqlDataAcess.StoreTransactionOptionStatus(strConnectedSoftware, this.radioButtonDuplicate.Checked, this.radioButtonSkip.Checked, this.radioButtonOverwrite.Checked);
        }
        #endregion
    }
}
