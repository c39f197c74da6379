/*
 * Imports the attachments of one received inbound message and reports the results through shared
 * counters. IsAutomaticInboundProcessing loads each attachment's bytes, undoes quoted-printable
 * line encoding, and reads the first "|"-separated line as a header. The header's first field can
 * pick a marketplace parser; otherwise its third field picks a transaction stream, and
 * strConnectedSoftware picks the accounting target. The MYOB parsers return newline-separated
 * result lines that are sorted into warnings and errors: any error sets the message to Error and
 * raises FailureCount, and a clean result usually sets the message and attachment to Delivered and
 * raises ProcessedCount. Notify runs when the background send/receive worker completes, shows one
 * balloon from those counters and then zeroes them, so the counters carry state from the import
 * step to the notification.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Text;
using System.Net.Mail;
using System.IO.Compression;
using HELPER = BriveVel.CommonUtilities;
using SQLQueries;
namespace TransactionImporter
{
    public partial class TransactionImporter : System.Windows.Forms.Form
    {
        #region private Methods

        /// <summary>
        /// IsAutomaticInboundProcessing.
        /// This method fetches the attachments of an inbound message and 
        /// calls the corresponding streams to process them.
        /// </summary>
        private void IsAutomaticInboundProcessing(int messageId, object sender, EventArgs e)
        {
            // These options are cleared first, then switched on here, so a value left on by an
            // earlier run is not used. They are cleared again after the attachments are processed.
            HELPER.GetInstance().IsAutoNumbering = false;
            HELPER.GetInstance().IsUpdateAddress = false;
            // The checkbox states are read again on every call, so toggling a box between runs
            // takes effect for the next message. The flags live on the shared HELPER instance, so
            // any code reading that instance during this call sees them.
            if (this.checkBoxAutoNumbering.Checked == true)
            {
                HELPER.GetInstance().IsAutoNumbering = true;
            }
            if (this.checkBoxAddressDetails.Checked == true)
            {
                HELPER.GetInstance().IsUpdateAddress = true;
            }
            // One outer catch guards everything below and logs only the message text. An exception
            // that escapes the per-branch handlers ends processing of the remaining attachments,
            // but the flag cleanup after the catch still runs.
            try
            {
                // The wait cursor is set once here, before the loop starts, and is put back at the
                // end of the loop body.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                DataTable dtAttachmentPath = new DataTable();
                // When isInboxOpen is false, nothing is fetched or parsed; only the flag cleanup
                // and option storage after the try block run.
                if (isInboxOpen)
                {
                    // Attachments are requested for this message id, filtered by Received status,
                    // Inbound type and Processing status type. Each row must carry the raw
                    // attachment bytes in its second column (index 1).
                    DataSet dataSetAttachment = new EDI.Message.MessageController().GetAttachmentFiles(messageId, (int)EDI.Constant.MessageStatus.Received, (int)EDI.Constant.MessageType.Inbound, (int)EDI.Constant.StatusType.Processing);
                    // An empty first table only logs the ER019 message text. A DataSet with no
                    // tables at all throws on Tables[0], and the outer handler catches that.
                    if (dataSetAttachment.Tables[0].Rows.Count != 0)
                    {
                        // Each row is handled on its own, but all rows share messageId, so every
                        // branch below reads and updates the status of the same message. A value
                        // at index 1 that is not a byte array throws on the cast and stops the
                        // remaining rows.
                        foreach (DataRow dr in dataSetAttachment.Tables[0].Rows)
                        {
                            // Get the byte information and convert to string format.
                            string strOutputValue = System.Text.Encoding.UTF8.GetString((byte[])dr.ItemArray[1]);

                            // The replacements run in a fixed order. "=0A=\r\n" must become "\n"
                            // before "=\r\n" is removed. In the other order, "ab=0A=\r\ncd" would
                            // become "ab=0Acd" and lose its newline; in this order it becomes
                            // "ab\ncd".
                            strOutputValue = strOutputValue.Replace("=0A=\r\n", "\n");
                            // Each remaining soft line break joins a wrapped line to the next one,
                            // so "abc=\r\ndef" becomes "abcdef".
                            strOutputValue = strOutputValue.Replace("=\r\n", string.Empty);
                            // An encoded newline that is not followed by CRLF is dropped instead
                            // of becoming a line break, so "ab=0A=cd" becomes "abcd".
                            strOutputValue = strOutputValue.Replace("=0A=", string.Empty);
                            // "=20" (an encoded space) is turned into a space.
                            strOutputValue = strOutputValue.Replace("=20", " ");

                            // Carriage returns are stripped so that the header below and the
                            // result lines split on "\n" never end in a stray "\r". If the text
                            // then has no "\n" at all, IndexOf returns -1 and Substring throws.
                            // The outer catch handles that by skipping any remaining attachments.
                            strOutputValue = strOutputValue.Replace("\r", string.Empty);

                            // The first line of the string is the constants for calling appropriate streams
                            string[] arrConstants = strOutputValue.Substring(0, strOutputValue.IndexOf("\n")).Split("|".ToCharArray());

                            // The first header field is compared exactly and case-sensitively. The
                            // two literals checked here go to the FinancialEntities parsers; any
                            // other value falls through to the switch on the third field below.
                            if (arrConstants[0] == "eBay")
                            {
                                // The trading partner id is looked up from the message id. Any
                                // database exception is swallowed and leaves the id null, which
                                // turns off all three mapping lookups below.
                                object objTradingPartnerID = null;

                                try
                                {
                                    // String.Format puts messageId into the query text taken from
                                    // SQLQueries.Queries, and ExecuteScaler returns a single
                                    // value.
                                    objTradingPartnerID = DBConnection.MySqlDataAcess.ExecuteScaler(String.Format(SQLQueries.Queries.TPGetTradingPartnerID, messageId.ToString()));
                                }
                                catch { }

                                // These three values stay null unless their lookups succeed, and a
                                // null leaves the matching parser property unassigned.
                                object objeBayItemMapping = null;
                                object objeBayShippingItem = null;
                                object objeBayDiscountItem = null;

                                // Both null and an empty string count as no trading partner. If
                                // the scalar comes back as DBNull, its ToString is empty, so it is
                                // treated as missing too.
                                if (objTradingPartnerID != null && !String.IsNullOrEmpty(objTradingPartnerID.ToString()))
                                {
                                    // The three lookups share one try block. If the second query
                                    // throws, the first result is kept and the third query never
                                    // runs.
                                    try
                                    {
                                        objeBayItemMapping = DBConnection.MySqlDataAcess.ExecuteScaler(String.Format(SQLQueries.Queries.TPGeteBayItemMapping, objTradingPartnerID.ToString()));
                                        objeBayShippingItem = DBConnection.MySqlDataAcess.ExecuteScaler(String.Format(SQLQueries.Queries.TPGeteBayShippingItem, objTradingPartnerID.ToString()));
                                        objeBayDiscountItem = DBConnection.MySqlDataAcess.ExecuteScaler(String.Format(SQLQueries.Queries.TPGeteBayDiscountItem, objTradingPartnerID.ToString()));
                                    }
                                    catch { }
                                }

                                // The two connected-software checks are separate ifs, not else-if,
                                // but only one of the exact literals can match a single value.
                                if (strConnectedSoftware == "QuickBooks")
                                {
                                    try
                                    {
                                        // A new parser object is created for each attachment and
                                        // given the message id, so mapping values set on it do not
                                        // carry over to the next attachment.
                                        FinancialEntities.QuickBooks quickbooks = new FinancialEntities.QuickBooks(messageId);

                                        // Each value is trimmed before assignment, so padding
                                        // stored in the database does not reach the parser.
                                        if (objeBayItemMapping != null)
                                        {
                                            quickbooks.ItemMapping = objeBayItemMapping.ToString().Trim();
                                        }

                                        if (objeBayShippingItem != null)
                                        {
                                            quickbooks.ShippingItem = objeBayShippingItem.ToString().Trim();
                                        }

                                        if (objeBayDiscountItem != null)
                                        {
                                            quickbooks.DiscountItem = objeBayDiscountItem.ToString().Trim();
                                        }

                                        // The company file name shown in growLabelQBCompanyFile is
                                        // passed to Parse. This branch changes no message status
                                        // and no counters in this method, so Notify does not count
                                        // it.
                                        quickbooks.Parse(strOutputValue, growLabelQBCompanyFile.Text);
                                    }
                                    catch (Exception ex)
                                    {
                                        // Failures are only logged, as two entries: message, then
                                        // stack trace. The loop then goes on to the next
                                        // attachment.
                                        BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                                        BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                                    }
                                }
                                if (strConnectedSoftware == "MYOB")
                                {
                                    int ErrorCount = 0;
                                    int WarningCount = 0;
                                    // stringBuilder collects every nonempty result line, each
                                    // followed by a blank line, for the log entry written at the
                                    // status step.
                                    StringBuilder stringBuilder = new StringBuilder();
                                    try
                                    {
                                        // Unlike the QuickBooks path, this parser comes from
                                        // GetInstance and gets no message id. ItemMapping is
                                        // assigned only when a mapping was found, so otherwise the
                                        // object keeps whatever value it already holds. The value
                                        // is assigned untrimmed.
                                        FinancialEntities.MYOB myob = FinancialEntities.MYOB.GetInstance();

                                        if (objeBayItemMapping != null)
                                        {

                                            myob.ItemMapping = objeBayItemMapping.ToString();
                                        }

                                        // Parse returns result text with one result per line. If
                                        // the text has no "\n", classification is skipped,
                                        // ErrorCount stays 0 and the message is marked Delivered
                                        // below.
                                        string importResult = myob.Parse(strOutputValue);

                                        if (importResult.Contains("\n"))
                                        {
                                            // Convert.ToChar("\n") gives the single newline
                                            // character. A trailing newline produces an empty last
                                            // element, which the empty-string check skips.
                                            string[] resultXmlMessages = importResult.Split(System.Convert.ToChar("\n"));
                                            for (int resultCounter = 0; resultCounter < resultXmlMessages.Length; resultCounter++)
                                            {
                                                if (resultXmlMessages[resultCounter].ToString() != string.Empty)
                                                {
                                                    // A line counts as a warning when it equals "true"
                                                    // in any letter case, or contains the MSG081 message
                                                    // text, "default substituted" or "ignored."; every
                                                    // other nonempty line is an error. Example:
                                                    // "true\nRecord rejected\n" gives one warning and
                                                    // one error, so the message ends as Error.
                                                    if (resultXmlMessages[resultCounter].ToString().ToLower() == "true" ||
                                                        resultXmlMessages[resultCounter].Contains(BriveVel.MessageCodes.GetValue("Zed Axis MSG081")) ||
                                                         resultXmlMessages[resultCounter].Contains("default substituted") ||
                                                         resultXmlMessages[resultCounter].Contains("ignored."))
                                                        WarningCount++;
                                                    else
                                                        ErrorCount++;
                                                    // The same line is appended whether it was classed
                                                    // as a warning or an error, so the log shows both
                                                    // kinds together.
                                                    stringBuilder.Append(resultXmlMessages[resultCounter].ToString());
                                                    stringBuilder.Append("\n");
                                                    stringBuilder.Append("\n");
                                                }

                                            }
                                        }

                                        // A single error line fails the whole message, however
                                        // many warnings there are. FailureCount on the shared
                                        // instance is the value Notify reports later.
                                        if (ErrorCount > 0)
                                        {
                                            new EDI.Message.MessageController().ChangeMessageStatus(messageId, (int)EDI.Constant.MessageStatus.Error);
                                            new EDI.Message.MessageController().ChangeMessageStatus(messageId, (int)EDI.Constant.MessageStatus.Error);
                                            BriveVel.CommonUtilities.WriteErrorLog(stringBuilder.ToString());
                                            HELPER.GetInstance().FailureCount = HELPER.GetInstance().FailureCount + 1;
                                        }
                                        else
                                        {
                                            // On success both the message status and the
                                            // attachment status are set to Delivered, then the
                                            // message is counted for Notify.
                                            new EDI.Message.MessageController().ChangeMessageStatus(messageId, (int)EDI.Constant.MessageStatus.Delivered);
                                            new EDI.Message.MessageController().ChangeAttachmentStatus(messageId, (int)EDI.Constant.MessageStatus.Delivered);
                                            HELPER.GetInstance().ProcessedCount = HELPER.GetInstance().ProcessedCount + 1;
                                            // The collected lines are logged on success too, so
                                            // warnings end up in the error log.
                                            BriveVel.CommonUtilities.WriteErrorLog(stringBuilder.ToString());
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // An exception raised before the status step leaves the
                                        // message status and both counters as they were.
                                        BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                                        BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                                    }

                                }
                            }

                            else if (arrConstants[0] == "OSCommerce")
                            {
                                // This branch repeats the trading partner lookup but needs only
                                // the shipping item, which it reads with the same query as the
                                // first branch.
                                object objTradingPartnerID = null;

                                try
                                {
                                    objTradingPartnerID = DBConnection.MySqlDataAcess.ExecuteScaler(String.Format(SQLQueries.Queries.TPGetTradingPartnerID, messageId.ToString()));
                                }
                                catch { }

                                object objeBayShippingItem = null;

                                if (objTradingPartnerID != null && !String.IsNullOrEmpty(objTradingPartnerID.ToString()))
                                {
                                    try
                                    {
                                        objeBayShippingItem = DBConnection.MySqlDataAcess.ExecuteScaler(String.Format(SQLQueries.Queries.TPGeteBayShippingItem, objTradingPartnerID.ToString()));
                                    }
                                    catch { }
                                }

                                if (strConnectedSoftware == "QuickBooks")
                                {
                                    try
                                    {
                                        // OSCQuickBooks receives only ShippingItem; no item
                                        // mapping or discount item is looked up for this source.
                                        FinancialEntities.OSCQuickBooks quickbooks = new FinancialEntities.OSCQuickBooks(messageId);


                                        if (objeBayShippingItem != null)
                                        {
                                            quickbooks.ShippingItem = objeBayShippingItem.ToString().Trim();
                                        }

                                        // As in the first branch, this QuickBooks path sets no
                                        // status and no counters in this method.
                                        quickbooks.Parse(strOutputValue, growLabelQBCompanyFile.Text);
                                    }
                                    catch (Exception ex)
                                    {
                                        BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                                        BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                                    }
                                }
                                if (strConnectedSoftware == "MYOB")
                                {
                                    int ErrorCount = 0;
                                    int WarningCount = 0;
                                    StringBuilder stringBuilder = new StringBuilder();
                                    try
                                    {
                                        // OSCMyob gets no mapping values at all; the decoded text
                                        // is its only input.
                                        FinancialEntities.OSCMyob myob = FinancialEntities.OSCMyob.GetInstance();

                                        string importResult = myob.Parse(strOutputValue);

                                        // Lines are classified as in the first MYOB branch: a
                                        // nonempty line that is not "true" and contains none of
                                        // the MSG081 text, "default substituted" or "ignored."
                                        // counts as an error.
                                        if (importResult.Contains("\n"))
                                        {
                                            string[] resultXmlMessages = importResult.Split(System.Convert.ToChar("\n"));
                                            for (int resultCounter = 0; resultCounter < resultXmlMessages.Length; resultCounter++)
                                            {
                                                if (resultXmlMessages[resultCounter].ToString() != string.Empty)
                                                {
                                                    if (resultXmlMessages[resultCounter].ToString().ToLower() == "true" ||
                                                        resultXmlMessages[resultCounter].Contains(BriveVel.MessageCodes.GetValue("Zed Axis MSG081")) ||
                                                         resultXmlMessages[resultCounter].Contains("default substituted") ||
                                                         resultXmlMessages[resultCounter].Contains("ignored."))
                                                        WarningCount++;
                                                    else
                                                        ErrorCount++;
                                                    stringBuilder.Append(resultXmlMessages[resultCounter].ToString());
                                                    stringBuilder.Append("\n");
                                                    stringBuilder.Append("\n");
                                                }

                                            }
                                        }

                                        // Status handling matches the first MYOB branch, so a
                                        // result with no error lines marks both the message and
                                        // the attachment Delivered.
                                        if (ErrorCount > 0)
                                        {
                                            new EDI.Message.MessageController().ChangeMessageStatus(messageId, (int)EDI.Constant.MessageStatus.Error);

                                            new EDI.Message.MessageController().ChangeMessageStatus(messageId, (int)EDI.Constant.MessageStatus.Error);
                                            BriveVel.CommonUtilities.WriteErrorLog(stringBuilder.ToString()); ;
                                            HELPER.GetInstance().FailureCount = HELPER.GetInstance().FailureCount + 1;
                                        }
                                        else
                                        {
                                            new EDI.Message.MessageController().ChangeMessageStatus(messageId, (int)EDI.Constant.MessageStatus.Delivered);
                                            new EDI.Message.MessageController().ChangeAttachmentStatus(messageId, (int)EDI.Constant.MessageStatus.Delivered);
                                            BriveVel.CommonUtilities.WriteErrorLog(stringBuilder.ToString());
                                            HELPER.GetInstance().ProcessedCount = HELPER.GetInstance().ProcessedCount + 1;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // This is the only handler in the method that shows a
                                        // modal MessageBox. It waits for the user before the error
                                        // is logged and before the next attachment is processed.
                                        System.Windows.Forms.MessageBox.Show("Invalid attachment.This message cannot be imported.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);   
                                        BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                                        BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                                    }

                                }
                            }

                            else
                            {
                                try
                                {
                                    // A header with fewer than three fields throws here. The catch
                                    // below logs the error and moves on to the next attachment.
                                    switch (arrConstants[2])
                                    {
                                        // Example: for the header "A|B|PC" (first field not one of
                                        // the two literals above), the split gives {"A","B","PC"},
                                        // so arrConstants[2] is "PC" and this case runs. The
                                        // second field is not read anywhere in this method.
                                        case "PC":

                                            // Do Invoice Add Request
                                            if (strConnectedSoftware == "QuickBooks")
                                            {
                                                try
                                                {
                                                    // The stream object is created per attachment with
                                                    // the message id and parses the whole decoded text,
                                                    // header line included.
                                                    Streams.InvoiceAddRq invoiceAddRq = new Streams.InvoiceAddRq(messageId);
                                                    invoiceAddRq.Parse(strOutputValue);
                                                }
                                                catch (Exception ex)
                                                {
                                                    BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                                                    BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                                                }
                                            }
                                            if (strConnectedSoftware == "MYOB")
                                            {
                                                int ErrorCount = 0;
                                                int WarningCount = 0;
                                                StringBuilder stringBuilder = new StringBuilder();
                                                try
                                                {
                                                    // InvoiceReceive is obtained through GetInstance and
                                                    // gets no message id; its result text drives the
                                                    // status update below.
                                                    MYOBEntities.InvoiceReceive myobInvoiceReceive = MYOBEntities.InvoiceReceive.GetInstance();


                                                    string importResult = myobInvoiceReceive.Parse(strOutputValue);

                                                    if (importResult.Contains("\n"))
                                                    {
                                                        string[] resultXmlMessages = importResult.Split(System.Convert.ToChar("\n"));
                                                        for (int resultCounter = 0; resultCounter < resultXmlMessages.Length; resultCounter++)
                                                        {
                                                            if (resultXmlMessages[resultCounter].ToString() != string.Empty)
                                                            {
                                                                if (resultXmlMessages[resultCounter].ToString().ToLower() == "true" ||
                                                                    resultXmlMessages[resultCounter].Contains(BriveVel.MessageCodes.GetValue("Zed Axis MSG081")) ||
                                                                     resultXmlMessages[resultCounter].Contains("default substituted") ||
                                                                     resultXmlMessages[resultCounter].Contains("ignored."))
                                                                    WarningCount++;
                                                                else
                                                                    ErrorCount++;
                                                                stringBuilder.Append(resultXmlMessages[resultCounter].ToString());
                                                                stringBuilder.Append("\n");
                                                                stringBuilder.Append("\n");
                                                            }
                                                        }
                                                        // Here the collected lines are logged as soon as
                                                        // classification ends, inside the newline check; on
                                                        // failure they are written again at the status step.
                                                        BriveVel.CommonUtilities.WriteErrorLog(stringBuilder.ToString()); ;
                                                    }

                                                    // This check sits outside the newline check, so a
                                                    // result with no newline counts as success and marks
                                                    // the message Delivered.
                                                    if (ErrorCount > 0)
                                                    {
                                                        new EDI.Message.MessageController().ChangeMessageStatus(messageId, (int)EDI.Constant.MessageStatus.Error);
                                                        new EDI.Message.MessageController().ChangeMessageStatus(messageId, (int)EDI.Constant.MessageStatus.Error);
                                                        BriveVel.CommonUtilities.WriteErrorLog(stringBuilder.ToString());
                                                        HELPER.GetInstance().FailureCount = HELPER.GetInstance().FailureCount + 1;
                                                    }
                                                    else
                                                    {
                                                        new EDI.Message.MessageController().ChangeMessageStatus(messageId, (int)EDI.Constant.MessageStatus.Delivered);
                                                        new EDI.Message.MessageController().ChangeAttachmentStatus(messageId, (int)EDI.Constant.MessageStatus.Delivered);
                                                        HELPER.GetInstance().ProcessedCount = HELPER.GetInstance().ProcessedCount + 1;
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                                                    BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                                                }

                                            }
                                            break;

                                        // This case sends the same decoded text to receipt
                                        // parsers: Streams.ItemReceiptAddRq when the software is
                                        // "QuickBooks", and MYOBEntities.ItemReceipt when it is
                                        // "MYOB".
                                        case "TP":

                                            if (strConnectedSoftware == "QuickBooks")
                                            {
                                                try
                                                {
                                                    Streams.ItemReceiptAddRq itemReceiptAddRq = new Streams.ItemReceiptAddRq(messageId);
                                                    itemReceiptAddRq.Parse(strOutputValue);
                                                }
                                                catch (Exception ex)
                                                {
                                                    BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                                                    BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                                                }
                                            }
                                            if (strConnectedSoftware == "MYOB")
                                            {
                                                int ErrorCount = 0;
                                                int WarningCount = 0;
                                                StringBuilder stringBuilder = new StringBuilder();
                                                try
                                                {
                                                    MYOBEntities.ItemReceipt myobItemReceipt = MYOBEntities.ItemReceipt.GetInstance();


                                                    string importResult = myobItemReceipt.Parse(strOutputValue);

                                                    if (importResult.Contains("\n"))
                                                    {
                                                        string[] resultXmlMessages = importResult.Split(System.Convert.ToChar("\n"));
                                                        for (int resultCounter = 0; resultCounter < resultXmlMessages.Length; resultCounter++)
                                                        {
                                                            if (resultXmlMessages[resultCounter].ToString() != string.Empty)
                                                            {
                                                                // This case and the "SA" case test for the MSG080
                                                                // message text instead of MSG081; the other warning
                                                                // markers are the same.
                                                                if (resultXmlMessages[resultCounter].ToLower() == "true" ||
                                                                    resultXmlMessages[resultCounter].Contains(BriveVel.MessageCodes.GetValue("Zed Axis MSG080")) ||
                                                                     resultXmlMessages[resultCounter].Contains("default substituted") ||
                                                                     resultXmlMessages[resultCounter].Contains("ignored."))
                                                                    WarningCount++;
                                                                else
                                                                    ErrorCount++;
                                                                stringBuilder.Append(resultXmlMessages[resultCounter].ToString());
                                                                stringBuilder.Append("\n");
                                                                stringBuilder.Append("\n");
                                                            }
                                                        }
                                                    }

                                                    if (ErrorCount > 0)
                                                    {
                                                        new EDI.Message.MessageController().ChangeMessageStatus(messageId, (int)EDI.Constant.MessageStatus.Error);
                                                        new EDI.Message.MessageController().ChangeMessageStatus(messageId, (int)EDI.Constant.MessageStatus.Error);
                                                        BriveVel.CommonUtilities.WriteErrorLog(stringBuilder.ToString());
                                                        BriveVel.CommonUtilities.WriteErrorLog(stringBuilder.ToString());
                                                        HELPER.GetInstance().FailureCount = HELPER.GetInstance().FailureCount + 1;
                                                    }
                                                    else
                                                    {
                                                        new EDI.Message.MessageController().ChangeMessageStatus(messageId, (int)EDI.Constant.MessageStatus.Delivered);
                                                        new EDI.Message.MessageController().ChangeAttachmentStatus(messageId, (int)EDI.Constant.MessageStatus.Delivered);
                                                        BriveVel.CommonUtilities.WriteErrorLog(stringBuilder.ToString());
                                                        HELPER.GetInstance().ProcessedCount = HELPER.GetInstance().ProcessedCount + 1;
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                                                    BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                                                }

                                            }
                                            break;

                                        case "SA":

                                            if (strConnectedSoftware == "QuickBooks")
                                            {
                                                try
                                                {
                                                    // The connected file name, the decoded text and the
                                                    // message id are handed to
                                                    // InventoryAdjustmentAccount. ShowDialog blocks this
                                                    // loop until the form closes, and the form is
                                                    // disposed right after.
                                                    InventoryAdjustmentAccount modalInventoryAdjustmentAccount = new InventoryAdjustmentAccount(QB_Connected_FileName, strOutputValue, messageId);
                                                    modalInventoryAdjustmentAccount.ShowDialog();
                                                    modalInventoryAdjustmentAccount.Dispose();
                                                }
                                                catch (Exception ex)
                                                {
                                                    BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                                                    BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                                                }
                                            }
                                            if (strConnectedSoftware == "MYOB")
                                            {
                                                int ErrorCount = 0;
                                                int WarningCount = 0;
                                                StringBuilder stringBuilder = new StringBuilder();
                                                try
                                                {
                                                    // Like the other MYOB entities,
                                                    // AddInventoryAdjustments is reached through
                                                    // GetInstance and parses the full decoded text.
                                                    MYOBEntities.AddInventoryAdjustments myobInvoiceReceive = MYOBEntities.AddInventoryAdjustments.GetInstance();


                                                    string importResult = myobInvoiceReceive.Parse(strOutputValue);

                                                    // Unlike the other MYOB branches, the status update
                                                    // and counter increment sit inside this newline
                                                    // check. A result with no "\n" therefore leaves the
                                                    // message status and both counters unchanged.
                                                    if (importResult.Contains("\n"))
                                                    {
                                                        string[] resultXmlMessages = importResult.Split(System.Convert.ToChar("\n"));
                                                        for (int resultCounter = 0; resultCounter < resultXmlMessages.Length; resultCounter++)
                                                        {
                                                            if (resultXmlMessages[resultCounter].ToString() != string.Empty)
                                                            {
                                                                if (resultXmlMessages[resultCounter].ToString().ToLower() == "true" ||
                                                                    resultXmlMessages[resultCounter].Contains(BriveVel.MessageCodes.GetValue("Zed Axis MSG080")) ||
                                                                     resultXmlMessages[resultCounter].Contains("default substituted") ||
                                                                     resultXmlMessages[resultCounter].Contains("ignored."))
                                                                    WarningCount++;
                                                                else
                                                                    ErrorCount++;
                                                                stringBuilder.Append(resultXmlMessages[resultCounter].ToString());
                                                                stringBuilder.Append("\n");
                                                                stringBuilder.Append("\n");
                                                            }
                                                        }

                                                        if (ErrorCount > 0)
                                                        {
                                                            new EDI.Message.MessageController().ChangeMessageStatus(messageId, (int)EDI.Constant.MessageStatus.Error);
                                                            new EDI.Message.MessageController().ChangeMessageStatus(messageId, (int)EDI.Constant.MessageStatus.Error);
                                                            BriveVel.CommonUtilities.WriteErrorLog(stringBuilder.ToString());
                                                            HELPER.GetInstance().FailureCount = HELPER.GetInstance().FailureCount + 1;
                                                        }
                                                        else
                                                        {
                                                            new EDI.Message.MessageController().ChangeMessageStatus(messageId, (int)EDI.Constant.MessageStatus.Delivered);
                                                            new EDI.Message.MessageController().ChangeAttachmentStatus(messageId, (int)EDI.Constant.MessageStatus.Delivered);
                                                            BriveVel.CommonUtilities.WriteErrorLog(stringBuilder.ToString()); ;
                                                            HELPER.GetInstance().ProcessedCount = HELPER.GetInstance().ProcessedCount + 1;
                                                        }
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                                                    BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                                                }
                                            }
                                            break;

                                        // Any third field other than "PC", "TP" or "SA" only logs
                                        // a fixed text; the message status is not changed.
                                        default:
                                            BriveVel.CommonUtilities.WriteErrorLog("This message can not be imported.");
                                            // Only this attachment is skipped. Later attachments
                                            // are still processed.
                                            break;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    BriveVel.CommonUtilities.WriteErrorLog(ex.Message.ToString());
                                    BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace.ToString());
                                    continue;
                                }
                            }
                            // Because this reset sits inside the loop and WaitCursor is set only
                            // once before it, the wait cursor is not shown again for later
                            // attachments in the same call.
                            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        }
                    }
                    else
                    {
                        // This branch handles a message with no attachment rows. The counters are
                        // not changed, so Notify reports nothing for it.
                        BriveVel.CommonUtilities.WriteErrorLog(BriveVel.MessageCodes.GetValue("Zed Axis ER019"));
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message text is logged here, without the stack trace that the inner
                // handlers record.
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
            }
            // These resets run on every normal exit from the try/catch, so the shared flags do not
            // carry into the next message. IsInboundFlag is cleared here although this method
            // never sets it.
            BriveVel.CommonUtilities.GetInstance().IsInboundFlag = false;
            BriveVel.CommonUtilities.GetInstance().IsAutoNumbering = false;
            BriveVel.CommonUtilities.GetInstance().IsUpdateAddress = false;
            // The current checkbox states are stored against strConnectedSoftware once per call,
            // after all attachments, whether or not processing succeeded.
            DBConnection.MySqlDataAcess.StoreStatusDetailsRegistry(strConnectedSoftware, checkBoxAutoNumbering.Checked, checkBoxAddressDetails.Checked);
            // The three radio button states are stored against the connected software in one call,
            // in the order duplicate, skip, overwrite.
            DBConnection.MySqlDataAcess.StoreTransactionOptionStatus(strConnectedSoftware, radioButtonDuplicate.Checked, radioButtonSkip.Checked, radioButtonOverwrite.Checked);
        }
        #region Send / Recieve a message

        /// <summary>
        /// BackgroundWorker runs DoWork on a thread-pool thread, so IsAutomaticSendRecieve executes
        /// off the UI thread; sender and e are passed through unchanged.
        /// </summary>
        private void backgroundWorkerAutomaticSendReceive_DoWork(object sender, DoWorkEventArgs e)
        {
            IsAutomaticSendRecieve(sender, e);
        }

        /// <summary>
        /// BackgroundWorker raises RunWorkerCompleted through the synchronization context that was
        /// current when RunWorkerAsync was called, which is the UI thread when the form starts it.
        /// This lets Notify touch the NotifyIcon directly. The event is raised even when DoWork
        /// ended with an exception.
        /// </summary>
        private void backgroundWorkerAutomaticSendReceive_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Notify();
        }

        private void Notify()
        {
            // Nothing is shown, and no counter is reset, unless at least one of the three shared
            // counters is above zero.
            if (BriveVel.CommonUtilities.GetInstance().ProcessedCount > 0 ||
                BriveVel.CommonUtilities.GetInstance().RecievedCount > 0 ||
                BriveVel.CommonUtilities.GetInstance().FailureCount > 0
                )
            {
                // The tray icon takes the form's own icon and is made visible before the balloon
                // is shown.
                this.notifyIconRecievedMessages.Icon = this.Icon;
                this.notifyIconRecievedMessages.Visible = true;
                // Each of the three blocks below assigns the text instead of appending to it, so
                // only the last nonzero counter is reported, in the order received, processed,
                // failed. Example: RecievedCount 2, ProcessedCount 1 and FailureCount 0 give "1
                // message processed."; with FailureCount 1 the text becomes "1 message recieved
                // with error.".
                string strNotificationContent = string.Empty;
                if (BriveVel.CommonUtilities.GetInstance().RecievedCount > 0)
                {
                    // A count of exactly 1 picks the singular wording; any larger value uses the
                    // plural.
                    if (BriveVel.CommonUtilities.GetInstance().RecievedCount == 1)
                    {
                        strNotificationContent = BriveVel.CommonUtilities.GetInstance().RecievedCount +
                        " message received.";
                    }
                    else
                    {
                        strNotificationContent = BriveVel.CommonUtilities.GetInstance().RecievedCount +
                        " messages received.";
                    }
                }
                if (BriveVel.CommonUtilities.GetInstance().ProcessedCount > 0)
                {
                    if (BriveVel.CommonUtilities.GetInstance().ProcessedCount == 1)
                    {
                        strNotificationContent = BriveVel.CommonUtilities.GetInstance().ProcessedCount +
                        " message processed.";
                    }
                    else
                    {
                        strNotificationContent = BriveVel.CommonUtilities.GetInstance().ProcessedCount +
                        " messages processed.";
                    }
                }
                if (BriveVel.CommonUtilities.GetInstance().FailureCount > 0)
                {
                    if (BriveVel.CommonUtilities.GetInstance().FailureCount == 1)
                    {
                        strNotificationContent = BriveVel.CommonUtilities.GetInstance().FailureCount +
                        " message recieved with error.";
                    }
                    else
                    {
                        strNotificationContent = BriveVel.CommonUtilities.GetInstance().FailureCount +
                        " messages recieved with error.";
                    }
                }
                // The balloon timeout is passed as 6000 milliseconds. The title is fixed, and the
                // icon is Info even when only failures are reported.
                this.notifyIconRecievedMessages.ShowBalloonTip(6000, "ZED AXIS", strNotificationContent, ToolTipIcon.Info);
                // The counters are zeroed after the balloon so the next notification covers only
                // what happened since. ProcessedCount and FailureCount are the values
                // IsAutomaticInboundProcessing increments.
                BriveVel.CommonUtilities.GetInstance().ProcessedCount = 0;
                BriveVel.CommonUtilities.GetInstance().FailureCount = 0;
                BriveVel.CommonUtilities.GetInstance().RecievedCount = 0;
            }
        }
        #endregion
        #endregion
    }
}
