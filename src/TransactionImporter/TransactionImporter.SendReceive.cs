/*
 * Runs the form's send/receive work. The menu handler and its automatic twin first check that
 * QuickBooks or MYOB account settings exist. They then open and close a POP3 connection, call
 * SendToISIS and run a send/receive step. After that they fetch orders for each web-store or eBay
 * trading partner listed in the MySQL database. The manual path reports through message boxes and
 * modal progress dialogs and keeps the wait cursor up until it ends; the automatic path writes to
 * the error log and calls Notify instead. Both overwrite the form fields m_DefaultSetting and
 * m_MYOBSettings, which are then handed to the send/receive objects. Smaller handlers reload the
 * current mailbox view, open the rules and monitoring dialogs, and build ISM stream files for MYOB
 * invoices with their customers and items.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Net.Mail;
using System.Configuration;
using System.Diagnostics;
using System.Data.OleDb;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32;
using DBConnection;

using EDI.Constant;



namespace TransactionImporter
{
    public partial class TransactionImporter : Form
    {
        #region Send Recieve Button
        /// <summary>
        /// Manual send/receive. Every early return resets the wait cursor set on the next line, so
        /// any new exit must do the same. The trading-partner fetch further down runs whatever
        /// happened in the mail step, because both mail catches fall through to it.
        /// </summary>
        private void radMenuItemSendReceive_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            #region check QuickBook Account setting
            // When strConnectedSoftware is empty, neither account check runs; that case is stopped
            // after both checks.
            if (strConnectedSoftware == "QuickBooks")
            {
                Mappings GetMAppingFormInstann = Mappings.GetInstance();
                GetMAppingFormInstann.ConnectedSoft = strConnectedSoftware;


                m_DefaultSetting = new BriveVel.DefaultAccountSettings();
                // The new object only serves to call GetDefaultAccountSettings and is replaced by
                // its result. A null result means no default accounts are set up, which ends the
                // run with a message.
                m_DefaultSetting = m_DefaultSetting.GetDefaultAccountSettings();
                if (m_DefaultSetting == null)
                {
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    Cursor = Cursors.Default;
                    return;
                }
            }
            #endregion

            #region check MYOB Account Setting
            else if (strConnectedSoftware == "MYOB")
            {
                Mappings GetMAppingFormInstann = Mappings.GetInstance();
                GetMAppingFormInstann.ConnectedSoft = strConnectedSoftware;

                m_MYOBSettings = new MYOBEntities.MYOBAccounts();
                // Settings count as missing only when IncomeAccount is null; other empty accounts
                // do not stop the run.
                m_MYOBSettings = m_MYOBSettings.GetMYOBAccountsSettings();
                if (m_MYOBSettings.IncomeAccount == null)
                {
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG099"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    Cursor = Cursors.Default;
                    return;
                }
            }
            #endregion

            // Only the empty string stops here. Any other value not matched above goes on to the
            // mail step, with m_DefaultSetting and m_MYOBSettings still holding whatever they held
            // from earlier runs.
            if (strConnectedSoftware == string.Empty)
            {
                MessageBox.Show("Application is not connected to QuickBook/MYOB.");
                Cursor = Cursors.Default;
                return;
            }
            EDI.Message.Outlook objoutlook = new EDI.Message.Outlook(strConnectedSoftware);
            try
            {
                //By default connect to the mail server
                objoutlook.POP3ConnectionDetails();
                // emc stays null if Connect throws, because the empty catch swallows the failure.
                // Disconnect below is then called with null and its own failure is swallowed too,
                // so a failed connection still reaches SendToISIS and the progress dialog.
                EDI.Message.Pop3MailClient emc = null;
                try
                {
                    //Connect the POP3 client to the mail server
                    emc = objoutlook.Connect();
                }
                catch
                {
                    
                }
                DataTable dt = new DataTable();
                BriveVel.MailSettings.MessageRules mrl = new BriveVel.MailSettings.MessageRules();
                try
                {
                    objoutlook.Disconnect(emc);
                }
                catch
                {

                }
                try
                {
                    SendToISIS();
                }
                catch
                {
                }
                //Display the Send,Recieve and Process form
                EDI.Message.SendRecieveProgress SRP = new EDI.Message.SendRecieveProgress(objoutlook, strConnectedSoftware, m_MYOBSettings, m_DefaultSetting, growLabelQBCompanyFile.Text.ToString());
                // ShowDialog blocks until the progress form closes, so the trading-partner fetch
                // below starts only after it.
                SRP.ShowDialog();
            }
            catch (ArgumentNullException)
            {
                // Reached only when an ArgumentNullException escapes POP3ConnectionDetails or the
                // progress dialog, since failures from Connect, Disconnect and SendToISIS are
                // swallowed by their own catches. The user is asked for a password and the mail
                // steps are retried once; a null PasswordText skips the retry.
                Password ps = new Password();
                ps.ShowDialog();
                if (ps.PasswordText != null)
                {
                    try
                    {
                        objoutlook.Password = ps.PasswordText;
                        // Unlike the first attempt, Connect here is not wrapped, so a failed
                        // connection jumps to the catch below and the progress dialog is not
                        // shown.
                        EDI.Message.Pop3MailClient emc = objoutlook.Connect();
                        //After sending and recieving mail disconnect the POP3 Client
                        objoutlook.Disconnect(emc);
                        try
                        {
                            SendToISIS();
                        }
                        catch
                        {
                        }
                        EDI.Message.SendRecieveProgress SRP = new EDI.Message.SendRecieveProgress(objoutlook, strConnectedSoftware, m_MYOBSettings, m_DefaultSetting, growLabelQBCompanyFile.Text.ToString());
                        SRP.ShowDialog();

                    }
                    catch (Exception ex)
                    {
                        // Errors are shown to the user and also logged, message first and then
                        // stack trace.
                        MessageBox.Show(ex.Message, "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                        BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            try
            {
                // Each returned row is one trading partner. Column 0 keys the last-updated lookup,
                // column 2 holds the type code that picks the store handler, and named columns
                // supply the URL, credentials, database, auth token and names.
                DataSet dsTradingPartner = DBConnection.MySqlDataAcess.ExecuteDataset(SQLQueries.Queries.TPWithEBayOSCommerce);
                if(dsTradingPartner != null)
                {
                    // A DataSet with no rows ends the run with a message, while a null DataSet
                    // skips straight to the cursor reset at the end.
                    if (dsTradingPartner.Tables[0].Rows.Count > 0)
                    {
                        string strLogFileName = string.Empty;
                        for (int i = 0; i < dsTradingPartner.Tables[0].Rows.Count; i++)
                        {
                            // The scalar is this partner's last update date; a null result goes to
                            // the else branch, which uses today instead.
                            object objDateTime = MySqlDataAcess.ExecuteScaler(string.Format(SQLQueries.Queries.TPGetLastUpdatedDate, dsTradingPartner.Tables[0].Rows[i][0].ToString()));
                            if (objDateTime != null)
                            {
                                // A non-null result whose text is empty skips the partner
                                // entirely, so no dialog opens for it.
                                if (objDateTime.ToString() != string.Empty)
                                {
                                    // Any code not listed falls through to OsCommerce.
                                    if (dsTradingPartner.Tables[0].Rows[i][2].ToString() == "7")
                                    {

                                        // A password containing a semicolon is wrapped in single
                                        // quotes before it is passed on, for example ab;c becomes
                                        // 'ab;c'; a password without one is passed unchanged.
                                        string strPassword = dsTradingPartner.Tables[0].Rows[i]["Password"].ToString();
                                        if (strPassword.Contains(";"))
                                        {
                                            strPassword = "'" + strPassword + "'";
                                        }
                                        // The overload is picked by argument order. X-Cart takes
                                        // the date last, Zen Cart takes it right after the store
                                        // URL, and OsCommerce takes it right after the name, so
                                        // each call must keep its own order.
                                        EDI.Message.SendRecieveProgress ssr = new EDI.Message.SendRecieveProgress("X-Cart", dsTradingPartner.Tables[0].Rows[i]["OSCWebStoreUrl"].ToString(), dsTradingPartner.Tables[0].Rows[i]["UserName"].ToString(), strPassword, dsTradingPartner.Tables[0].Rows[i]["OSCDatabase"].ToString(), dsTradingPartner.Tables[0].Rows[i]["TPName"].ToString(), Convert.ToDateTime(objDateTime));
                                        ssr.ShowDialog();
                                        // After an X-Cart or Zen Cart fetch the inbox view is
                                        // reloaded; eBay and OsCommerce fetches do not reload it.
                                        inboxToolStripMenuItem_Click(sender, e);

                                    }
                                    else if (dsTradingPartner.Tables[0].Rows[i][2].ToString() == "8")
                                    {

                                        string strPassword = dsTradingPartner.Tables[0].Rows[i]["Password"].ToString();
                                        if (strPassword.Contains(";"))
                                        {
                                            strPassword = "'" + strPassword + "'";
                                        }
                                        EDI.Message.SendRecieveProgress ssr = new EDI.Message.SendRecieveProgress("Zen Cart", dsTradingPartner.Tables[0].Rows[i]["OSCWebStoreUrl"].ToString(), Convert.ToDateTime(objDateTime), dsTradingPartner.Tables[0].Rows[i]["UserName"].ToString(), strPassword, dsTradingPartner.Tables[0].Rows[i]["OSCDatabase"].ToString(), dsTradingPartner.Tables[0].Rows[i]["TPName"].ToString());
                                        ssr.ShowDialog();
                                        inboxToolStripMenuItem_Click(sender, e);

                                    }

                                    else if (dsTradingPartner.Tables[0].Rows[i][2].ToString() == "4")
                                    {

                                        // eBay passes the stored auth token and company name
                                        // instead of a store URL and database credentials.
                                        EDI.Message.SendRecieveProgress ssr = new EDI.Message.SendRecieveProgress("eBay", Convert.ToDateTime(objDateTime), dsTradingPartner.Tables[0].Rows[i]["eBayAuthToken"].ToString(), dsTradingPartner.Tables[0].Rows[i]["TPName"].ToString(), dsTradingPartner.Tables[0].Rows[i]["CompanyName"].ToString());
                                        ssr.ShowDialog();
                                    }
                                    else
                                    {
                                        string strPassword = dsTradingPartner.Tables[0].Rows[i]["Password"].ToString();
                                        if (strPassword.Contains(";"))
                                        {
                                            strPassword = "'" + strPassword + "'";
                                        }
                                        EDI.Message.SendRecieveProgress ssr = new EDI.Message.SendRecieveProgress("OsCommerce", Convert.ToDateTime(objDateTime), dsTradingPartner.Tables[0].Rows[i]["OSCWebStoreUrl"].ToString(), dsTradingPartner.Tables[0].Rows[i]["UserName"].ToString(), strPassword, dsTradingPartner.Tables[0].Rows[i]["OSCDatabase"].ToString(), dsTradingPartner.Tables[0].Rows[i]["TPName"].ToString());
                                        ssr.ShowDialog();
                                    }
                                }
                            }
                            else
                            {
                                // With no stored date, today's date text is used, so
                                // Convert.ToDateTime yields today at 00:00 as the date passed on.
                                objDateTime =  DateTime.Now.ToString("yyyy-MM-dd");
                               // This branch tests code 4 first, but it covers the same four cases
                               // with the same constructor orders as the branch above.
                               if (dsTradingPartner.Tables[0].Rows[i][2].ToString() == "4")
                                {
                                    EDI.Message.SendRecieveProgress ssr = new EDI.Message.SendRecieveProgress("eBay", Convert.ToDateTime(objDateTime), dsTradingPartner.Tables[0].Rows[i]["eBayAuthToken"].ToString(), dsTradingPartner.Tables[0].Rows[i]["TPName"].ToString(), dsTradingPartner.Tables[0].Rows[i]["CompanyName"].ToString());
                                    ssr.ShowDialog();
                                }
                                else if (dsTradingPartner.Tables[0].Rows[i][2].ToString() == "7")
                                {

                                    string strPassword = dsTradingPartner.Tables[0].Rows[i]["Password"].ToString();
                                    if (strPassword.Contains(";"))
                                    {
                                        strPassword = "'" + strPassword + "'";
                                    }
                                    EDI.Message.SendRecieveProgress ssr = new EDI.Message.SendRecieveProgress("X-Cart", dsTradingPartner.Tables[0].Rows[i]["OSCWebStoreUrl"].ToString(), dsTradingPartner.Tables[0].Rows[i]["UserName"].ToString(), strPassword, dsTradingPartner.Tables[0].Rows[i]["OSCDatabase"].ToString(), dsTradingPartner.Tables[0].Rows[i]["TPName"].ToString(), Convert.ToDateTime(objDateTime));
                                    ssr.ShowDialog();
                                    inboxToolStripMenuItem_Click(sender, e);

                                }
                                else if (dsTradingPartner.Tables[0].Rows[i][2].ToString() == "8")
                                {

                                    string strPassword = dsTradingPartner.Tables[0].Rows[i]["Password"].ToString();
                                    if (strPassword.Contains(";"))
                                    {
                                        strPassword = "'" + strPassword + "'";
                                    }
                                    EDI.Message.SendRecieveProgress ssr = new EDI.Message.SendRecieveProgress("Zen Cart", dsTradingPartner.Tables[0].Rows[i]["OSCWebStoreUrl"].ToString(), Convert.ToDateTime(objDateTime), dsTradingPartner.Tables[0].Rows[i]["UserName"].ToString(), strPassword, dsTradingPartner.Tables[0].Rows[i]["OSCDatabase"].ToString(), dsTradingPartner.Tables[0].Rows[i]["TPName"].ToString());
                                    ssr.ShowDialog();
                                    inboxToolStripMenuItem_Click(sender, e);

                                }

                                else
                                {
                                    string strPassword = dsTradingPartner.Tables[0].Rows[i]["Password"].ToString();
                                    if (strPassword.Contains(";"))
                                    {
                                        strPassword = "'" + strPassword + "'";
                                    }
                                    EDI.Message.SendRecieveProgress ssr = new EDI.Message.SendRecieveProgress("OsCommerce", Convert.ToDateTime(objDateTime), dsTradingPartner.Tables[0].Rows[i]["OSCWebStoreUrl"].ToString(), dsTradingPartner.Tables[0].Rows[i]["UserName"].ToString(), strPassword, dsTradingPartner.Tables[0].Rows[i]["OSCDatabase"].ToString(), dsTradingPartner.Tables[0].Rows[i]["TPName"].ToString());
                                    ssr.ShowDialog();
                                

                                }
                           
                            }
                        }
                        if (strLogFileName != string.Empty)
                        {
                            MessageBox.Show("Unable to fetch eBay and OSCommerce Transactions.Please check internet connection.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            Cursor = Cursors.Default;
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("There are no eBay and OSCommerce Trading Partners in database.Application is not able to fetch eBay Data.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        Cursor = Cursors.Default;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in the partner loop stops the remaining partners; it is shown and
                // logged, and the cursor is still reset below.
                MessageBox.Show("Ebay OR OSCommerce ServerError :" + ex.Message, "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            Cursor = Cursors.Default;
        }
        #endregion

        #region Message Rules Menu item Click
        private void radMenuItemRules_Click(object sender, EventArgs e)
        {
            // GetInstance supplies the rules form, which is shown modally, so the main form waits
            // until it closes.
            BriveVel.MessageRule.MessageRule objMessageRules = BriveVel.MessageRule.MessageRule.GetInstance();
            objMessageRules.ShowDialog();
        }
        #endregion




        #region Message Monitoring Click
        private void radMenuItemMonitor_Click(object sender, EventArgs e)
        {
            // A DirectoryNotFoundException from getting or showing the monitoring form is ignored
            // and the click ends quietly; other exceptions are not caught here.
            try
            {
                MessageMonitoringService.MessageMonitoring objMessageMonitoring = MessageMonitoringService.MessageMonitoring.GetInstance();
                objMessageMonitoring.ShowDialog();
            }
            catch (DirectoryNotFoundException)
            {
            }
        }
        #endregion

        #region Refresh Menu click
        private void radMenuItemRefresh_Click(object sender, EventArgs e)
        {
            // The reload is chosen by the current view's label text. Any other label reloads
            // nothing but still reselects the first row.
            if (LabelNodeSearch.Text == "Inbox")
            {
                inboxToolStripMenuItem_Click(sender, e);
            }
            else if (LabelNodeSearch.Text == "Outbox")
            {
                outboxToolStripMenuItem_Click(sender, e);
            }
            else if (LabelNodeSearch.Text == "Sent Items")
            {
                sentItemsToolStripMenuItem_Click(sender, e);
            }
            // Selecting row 0 after the reload leaves a current row whenever the grid is not
            // empty.
            if (radGridViewEDI.Rows.Count > 0)
                radGridViewEDI.Rows[0].IsSelected = true;
        }
        #endregion

        #region Method for creation of ISM file for an invoice
        /// <summary>
        /// Builds ISM stream files for the invoices returned by the first entry of invoiceQueries,
        /// then copies the resulting invoice stream file to ISMPath, overwriting any file there.
        /// All customer records are written first, then the item file is created and each invoice
        /// is written with its item lines.
        /// </summary>
        private void GenerateISMFileInvoice(string RefMessageID,string ISMPath)
        {
            EDI.Constant.StaticMessages SE = new EDI.Constant.StaticMessages();
           
            // invoiceQueries is form state, so its first entry must be set before this call. A
            // null result skips all stream building.
            DataSet dsInvoice = MYOBEntities.MYOBConnection.GetInstance().GetData(invoiceQueries[0].ToString());
            string strLineItemTransactions = string.Empty;
            
            //GenerateISMFile's content
            if (dsInvoice != null)
            {
                Streams.InvoiceListController IL = new Streams.InvoiceListController();
                // Each ConvertToISISstreams call returns a file path that is later handed to the
                // matching Generate method as its target.
                string InvoiceFilePath = IL.ConvertToISISstreams(SE.ISMFilePath.ToString(), RefMessageID);

                Streams.CustomerListController CL = new Streams.CustomerListController();
                string CustomerFilePath = CL.ConvertToISISstreams(SE.ISMFilePath, RefMessageID);


                Streams.ItemListController ITL = new Streams.ItemListController();

                foreach (DataRow dr in dsInvoice.Tables[0].Rows)
                {
                    // CustomerID is inserted unquoted, so it must be numeric. The LEFT JOIN with
                    // LOCATION = 1 OR NULL keeps a customer who has no address row at all. A
                    // customer whose only addresses have another location yields no rows and
                    // writes nothing.
                    DataSet dsCustomerAddress = MYOBEntities.MYOBConnection.GetInstance().GetData(string.Format("SELECT CUSTOMERS.NAME, CUSTOMERS.CUSTOMERID , ADDRESS.CONTACTNAME,ADDRESS.PHONE1,ADDRESS.STREETLINE1,ADDRESS.STREETLINE2,ADDRESS.CITY,ADDRESS.STATE,ADDRESS.POSTCODE,ADDRESS.COUNTRY,ADDRESS.EMAIL FROM CUSTOMERS LEFT OUTER JOIN ADDRESS ON CUSTOMERS.CARDRECORDID = ADDRESS.CARDRECORDID  WHERE CUSTOMERS.CUSTOMERID = {0} AND (ADDRESS.LOCATION = 1 OR ADDRESS.LOCATION IS NULL)", dr["CustomerID"].ToString()));
                    if (dsCustomerAddress != null)
                    {
                        if (dsCustomerAddress.Tables[0].Rows.Count != 0)
                        {
                            MYOBEntities.MYOBConnection.GetInstance().GenerateISMCustomerStream(dsCustomerAddress.Tables[0], RefMessageID, CustomerFilePath);
                        }
                        dsCustomerAddress.Dispose();
                    }
                }
                // The item file is created only after every customer has been written.
                string ItemPath = ITL.ConvertToISISstreams(SE.ISMFilePath, RefMessageID);
                foreach (DataRow dr in dsInvoice.Tables[0].Rows)
                {
                    // Only invoices with status 'O' are read. Single quotes in the invoice number
                    // are doubled to keep the SQL literal intact, for example A'B becomes A''B.
                    DataSet dsItemSales = MYOBEntities.MYOBConnection.GetInstance().GetData(String.Format("SELECT SALES.InvoiceNumber,ItemSaleLines.LineNumber,Items.ItemNumber,ItemSaleLines.Quantity,Items.Itemid FROM SALES JOIN ITEMSALELINES ON SALES.SaleId = ItemSaleLines.SaleId JOIN Items ON ItemSaleLines.ItemID = Items.Itemid WHERE SALES.INVOICESTATUSID ='O' AND SALES.INVOICENUMBER='{0}'", dr["InvoiceNumber"].ToString().Replace("'", "''")));

                    // strLineItemTransactions is replaced on every invoice row, so the copy at the
                    // end uses the path returned for the last row.
                    strLineItemTransactions = MYOBEntities.MYOBConnection.GetInstance().GenerateISMInvoiceStream(dr, dsItemSales, RefMessageID, InvoiceFilePath);
                    if (dsItemSales != null)
                    {
                        foreach (DataRow dritm in dsItemSales.Tables[0].Rows)
                        {
                            // One item lookup runs per sale line, using the line's ItemID
                            // unquoted; a lookup with no rows writes nothing for that line.
                            DataSet dsItemDetails = MYOBEntities.MYOBConnection.GetInstance().GetData(string.Format("SELECT ItemID,ItemNumber,ItemName,SupplierItemNumber,BaseSellingPrice,SellUnitMeasure,CustomField1 FROM ITEMS WHERE ITEMID = {0} ", dritm["ItemID"].ToString()));
                            if (dsItemDetails != null)
                            {
                                if (dsItemDetails.Tables[0].Rows.Count != 0)
                                {
                                    MYOBEntities.MYOBConnection.GetInstance().GenerateISMItemStream(dsItemDetails.Tables[0], RefMessageID, ItemPath);
                                }
                                dsItemDetails.Dispose();
                            }
                            // ITL.Clear runs after every sale line, whether or not item details
                            // were found.
                            ITL.Clear();
                        }
                        dsItemSales.Dispose();
                    }
                    if (dsItemSales != null)
                    {
                        dsItemSales.Dispose();
                    }
                }
                dsInvoice.Dispose();
            }
            try
            {
                // Only UnauthorizedAccessException is caught and logged; any other copy error
                // reaches the caller.
                File.Copy(strLineItemTransactions, ISMPath,true);
            }
            catch (UnauthorizedAccessException ex)
            {
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
            }
           
        } 
        #endregion

        #region AutoMatic Send Recieve
        /// <summary>
        /// Unattended version of the send/receive handler, with the same checks and steps. Problems
        /// are written to the error log instead of shown, the cursor is left alone, and each
        /// AutomaticSendRecieve object is built and followed by Notify rather than shown as a
        /// dialog. The password prompt on ArgumentNullException is still modal.
        /// </summary>
        private void IsAutomaticSendRecieve(Object sender, EventArgs e)
        {
            #region check quickbook account setup-
            if (strConnectedSoftware == "QuickBooks")
            {
                Mappings GetMAppingFormInstann = Mappings.GetInstance();
                GetMAppingFormInstann.ConnectedSoft = strConnectedSoftware;

                m_DefaultSetting = new BriveVel.DefaultAccountSettings();
                m_DefaultSetting = m_DefaultSetting.GetDefaultAccountSettings();
                // Missing account settings are logged and end the run before any mail work starts.
                if (m_DefaultSetting == null)
                {
                    BriveVel.CommonUtilities.WriteErrorLog(BriveVel.MessageCodes.GetValue("Zed Axis MSG098"));
                    return;
                }
            }
            #endregion

            #region check MYOB account setup-
            else if (strConnectedSoftware == "MYOB")
            {
                Mappings GetMAppingFormInstann = Mappings.GetInstance();
                GetMAppingFormInstann.ConnectedSoft = strConnectedSoftware;

                m_MYOBSettings = new MYOBEntities.MYOBAccounts();
                m_MYOBSettings = m_MYOBSettings.GetMYOBAccountsSettings();
                if (m_MYOBSettings.IncomeAccount == null)
                {
                    BriveVel.CommonUtilities.WriteErrorLog(BriveVel.MessageCodes.GetValue("Zed Axis MSG099"));
                    return;
                }
            }
            #endregion

            if (strConnectedSoftware == string.Empty)
            {
                BriveVel.CommonUtilities.WriteErrorLog("Application is not connected to QuickBook/MYOB.");
                return;
            }
            EDI.Message.Outlook objoutlook = new EDI.Message.Outlook(strConnectedSoftware);
            try
            {
                //By default connect to the mail server
                objoutlook.POP3ConnectionDetails();
                // As in the manual handler, failures from Connect and Disconnect are swallowed, so
                // SendToISIS and the send/receive step still run.
                EDI.Message.Pop3MailClient emc = null;
                try 
                {
                    //Connect the POP3 client to the mail server
                    emc = objoutlook.Connect(); 
                }
                catch 
                {

                }
                DataTable dt = new DataTable();
                BriveVel.MailSettings.MessageRules mrl = new BriveVel.MailSettings.MessageRules();
                try
                {
                    objoutlook.Disconnect(emc);
                }
                catch
                {

                }
                try
                {
                    SendToISIS();
                }
                catch
                {
                }
                BriveVel.AutomaticSendRecieve SRP = new BriveVel.AutomaticSendRecieve(objoutlook, strConnectedSoftware, m_MYOBSettings, m_DefaultSetting, growLabelQBCompanyFile.Text.ToString());
                // Notify is called once the AutomaticSendRecieve object for the mail step has been
                // built.
                Notify();
                
            }
            catch (ArgumentNullException)
            {
                Password ps = new Password();
                ps.ShowDialog();
                if (ps.PasswordText != null)
                {
                    try
                    {
                        objoutlook.Password = ps.PasswordText;
                        // The retry's Connect is unwrapped, so a failure here is only logged. The
                        // retry also builds its AutomaticSendRecieve object without calling Notify
                        // afterwards.
                        EDI.Message.Pop3MailClient emc = objoutlook.Connect();
                        //After sending and recieving mail disconnect the POP3 Client
                        objoutlook.Disconnect(emc);
                        try
                        {
                            SendToISIS();
                        }
                        catch
                        {
                        }
                        BriveVel.AutomaticSendRecieve SRP = new BriveVel.AutomaticSendRecieve(objoutlook, strConnectedSoftware, m_MYOBSettings, m_DefaultSetting, growLabelQBCompanyFile.Text.ToString());
                      
                    }
                    catch (Exception ex)
                    {                    
                       
                        BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                        BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                        
                    }
                
                }
            }
            
            catch (Exception ex)
            {
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            try
            {
                // Uses the same partner query and column layout as the manual handler.
                DataSet dsTradingPartner = DBConnection.MySqlDataAcess.ExecuteDataset(SQLQueries.Queries.TPWithEBayOSCommerce);
                if (dsTradingPartner != null)
                {
                    if (dsTradingPartner.Tables[0].Rows.Count > 0)
                    {
                        string strLogFileName = string.Empty;
                        for (int i = 0; i < dsTradingPartner.Tables[0].Rows.Count; i++)
                        {
                            // A null date falls back to today at 00:00 below, while a non-null
                            // date whose text is empty skips the partner.
                            object objDateTime = MySqlDataAcess.ExecuteScaler(string.Format(SQLQueries.Queries.TPGetLastUpdatedDate, dsTradingPartner.Tables[0].Rows[i][0].ToString()));
                            if (objDateTime != null)
                            {
                                if (objDateTime.ToString() != string.Empty)
                                {
                                    // Code "4" is eBay and code "8" Zen Cart. Every other code,
                                    // including X-Cart codes, is handled as OsCommerce.
                                    if (dsTradingPartner.Tables[0].Rows[i][2].ToString() == "4")
                                    {
                                       BriveVel.AutomaticSendRecieve  SRP = new BriveVel.AutomaticSendRecieve("eBay", Convert.ToDateTime(objDateTime), dsTradingPartner.Tables[0].Rows[i]["eBayAuthToken"].ToString(), dsTradingPartner.Tables[0].Rows[i]["TPName"].ToString(), dsTradingPartner.Tables[0].Rows[i]["CompanyName"].ToString());
                                       Notify();
                                    }
                                    else
                                    {
                                        string strPassword = dsTradingPartner.Tables[0].Rows[i]["Password"].ToString();
                                        if (strPassword.Contains(";"))
                                        {
                                            strPassword = "'" + strPassword + "'";
                                        }
                                        // Code 8 passes the Zen Cart name and any other non-eBay
                                        // code passes OsCommerce. Both use the argument order with
                                        // the date second and store URL third.
                                        BriveVel.AutomaticSendRecieve SRP = new BriveVel.AutomaticSendRecieve(dsTradingPartner.Tables[0].Rows[i][2].ToString() == "8" ? "Zen Cart" : "OsCommerce", Convert.ToDateTime(objDateTime), dsTradingPartner.Tables[0].Rows[i]["OSCWebStoreUrl"].ToString(), dsTradingPartner.Tables[0].Rows[i]["UserName"].ToString(), strPassword, dsTradingPartner.Tables[0].Rows[i]["OSCDatabase"].ToString(), dsTradingPartner.Tables[0].Rows[i]["TPName"].ToString());
                                        Notify();
                                    }
                                }
                            }
                            else
                            {
                                // The text is parsed back by Convert.ToDateTime, giving today at
                                // 00:00 as the date passed on.
                                objDateTime = DateTime.Now.ToString("yyyy-MM-dd");
                                if (dsTradingPartner.Tables[0].Rows[i][2].ToString() == "4")
                                {
                                    BriveVel.AutomaticSendRecieve SRP = new BriveVel.AutomaticSendRecieve("eBay", Convert.ToDateTime(objDateTime), dsTradingPartner.Tables[0].Rows[i]["eBayAuthToken"].ToString(), dsTradingPartner.Tables[0].Rows[i]["TPName"].ToString(), dsTradingPartner.Tables[0].Rows[i]["CompanyName"].ToString());
                                    Notify();
                                }
                                else
                                {
                                    string strPassword = dsTradingPartner.Tables[0].Rows[i]["Password"].ToString();
                                    if (strPassword.Contains(";"))
                                    {
                                        strPassword = "'" + strPassword + "'";
                                    }
                                    BriveVel.AutomaticSendRecieve SRP = new BriveVel.AutomaticSendRecieve(dsTradingPartner.Tables[0].Rows[i][2].ToString() == "8" ? "Zen Cart" : "OsCommerce", Convert.ToDateTime(objDateTime), dsTradingPartner.Tables[0].Rows[i]["OSCWebStoreUrl"].ToString(), dsTradingPartner.Tables[0].Rows[i]["UserName"].ToString(), strPassword, dsTradingPartner.Tables[0].Rows[i]["OSCDatabase"].ToString(), dsTradingPartner.Tables[0].Rows[i]["TPName"].ToString());
                                    Notify();
                                }
                            }
                        }
                        if (strLogFileName != string.Empty)
                        {
                            BriveVel.CommonUtilities.WriteErrorLog("Unable to fetch eBay and OSCommerce Transactions.Please check internet connection.");
                            return;
                        }
                        
                    }
                    else
                    {
                        // With no partners the run ends after logging; a null DataSet ends it
                        // without any log entry.
                        BriveVel.CommonUtilities.WriteErrorLog("There are no eBay and OSCommerce Trading Partners in database.Application is not able to fetch eBay Data.");
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception stops the remaining partners and is logged, message first and then
                // stack trace.
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
        }
        #endregion
    }
}
