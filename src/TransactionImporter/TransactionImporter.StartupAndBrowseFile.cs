/*
 * Handles the importer window's licence check, host detection, database setup and source-file
 * selection. WalkHostQueryRs parses the host-query XML reply into shared version values and the
 * product label. Choosing a file in buttonBrowseFile_Click stores its path and its extension
 * without the dot in CommonUtilities. FillSheetNames then sets up ExcellUtility and the format
 * controls from that extension, and FillMappings rebuilds the mapping and coding-template lists.
 * The extension then chooses the preview route: XML validation and preview, statement-import
 * controls for .qif/.qfx/.ofx/.qbo, or PopulateDataToPreview for the rest. State moves through
 * singletons (CommonUtilities, ExcellUtility, Mappings, GetInstance) and through
 * strConnectedSoftware, which also sets the browse filter that FillSheetNames checks against.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Xml;
using System.IO;
using Microsoft.Win32;
using System.ServiceProcess;
using System.Diagnostics;
using System.Net.Mail;
using MySql.Data.MySqlClient;
using System.Data.Odbc;
using TransactionImporter;


namespace TransactionImporter
{
    public partial class TransactionImporter : System.Windows.Forms.Form
    {
        #region LiProtect key validation methods
        /// <summary>
        /// Sets up the licensing library step by step and then runs its activation dialog. When the
        /// copy is not yet activated, it reports the remaining trial days or ends the application
        /// once the trial is over. Each setter is called before ActivateWithTrialDialogsLP, so the
        /// dialog sees the configured paths, product ID, licence type and trial length.
        /// </summary>
        private void ValidateLicencingLP()
        {
            // 1.) Set path to licensing library
            clsProtectCS.SetDllPathLP("Cli_LP.dll");
            // 2.) Set protection mode
            clsProtectCS.SetModeLP(1);
            // 3.) Set path to license file
            OperatingSystem operatingSystem = Environment.OSVersion;
            // Only the drive letter is kept from the startup folder. For example,
            // "D:\Apps\Importer" split on ':' gives drive[0] = "D", so the licence files are
            // looked for under "D:\" instead of the system drive.
            string[] drive = System.Windows.Forms.Application.StartupPath.Split(new char[] { ':' });
            string licencefile = string.Empty;
            string keyfile = string.Empty;
            // The shared-documents folder depends on the platform family and version. Every
            // Win32Windows minor version, and Win32NT majors 3 to 5, use the Documents and
            // Settings tree. Win32NT major 6 and above use Users\Public.
            switch (operatingSystem.Platform)
            {
                case System.PlatformID.Win32Windows:
                    switch (operatingSystem.Version.Minor)
                    {
                        case 0:
                        case 10:
                        case 90:

                            licencefile = drive[0] + ":\\Documents and Settings\\All Users\\Documents\\Weltevia\\Axis 8\\lp.lic";
                            keyfile = drive[0] + ":\\Documents and Settings\\All Users\\Documents\\Weltevia\\Axis 8\\lp.key";
                            break;
                        default:
                            licencefile = drive[0] + ":\\Documents and Settings\\All Users\\Documents\\Weltevia\\Axis 8\\lp.lic";
                            keyfile = drive[0] + ":\\Documents and Settings\\All Users\\Documents\\Weltevia\\Axis 8\\lp.key";
                            break;
                    }
                    break;
                case System.PlatformID.Win32NT:
                    switch (operatingSystem.Version.Major)
                    {
                        case 3:
                        case 4:
                        case 5:
                            licencefile = drive[0] + ":\\Documents and Settings\\All Users\\Documents\\Weltevia\\Axis 8\\lp.lic";
                            keyfile = drive[0] + ":\\Documents and Settings\\All Users\\Documents\\Weltevia\\Axis 8\\lp.key";
                            break;
                        // Example: an OS reporting NT major version 6 lands here, and so does any
                        // higher major version through the default case. Both give the same
                        // Users\Public path.
                        case 6:
                            licencefile = drive[0] + ":\\Users\\Public\\Documents\\Weltevia\\Axis 8\\lp.lic";
                            keyfile = drive[0] + ":\\Users\\Public\\Documents\\Weltevia\\Axis 8\\lp.key";
                            break;
                        default:
                            licencefile = drive[0] + ":\\Users\\Public\\Documents\\Weltevia\\Axis 8\\lp.lic";
                            keyfile = drive[0] + ":\\Users\\Public\\Documents\\Weltevia\\Axis 8\\lp.key";
                            break;
                    }
                    break;
            }
            // The licence and key file paths must be set before activation is checked, because the
            // library reads them from these settings.
            clsProtectCS.SetLicenseFilePathLP(licencefile);

            // 4.) Set path to key file
              
            clsProtectCS.SetKeyFilePathLP(keyfile);
            
            // 5.) Set path to license messages

            clsProtectCS.SetMessagesFileName("");

            clsProtectCS.SetActivationServiceURL("http://www.activation-service.example/lps");
            
            // 6.) Set ProductVersionID
            clsProtectCS.SetProductVersionIdLP(5);

            //7.) Set License Type
            clsProtectCS.SetLicenseTypeLP(2);

            //8.) Set Trial days
            clsProtectCS.SetTrialDaysLP(30);

            // 9.) Activation-Reminder-Dialog (usually at the beginning of the program)
            clsProtectCS.ActivateWithTrialDialogsLP("Weltevia Axis 8.0", 30, "Software license activation for Weltevia Axis");


            // The trial messages appear only when the library reports exactly 0 (not activated).
            // Any other return value skips this block, and startup continues without a message.
            if (clsProtectCS.LPIsActivated() == 0)
            {
                // The same 30 is used here as in SetTrialDaysLP and GetDaysLeftLP, so expiry and
                // the days-left count follow one trial length. Once the trial has expired, the
                // user is told and LPEndApplication is called.
                if (clsProtectCS.LPIsExpired(30) == 1)
                {
                    MessageBox.Show("Trial period expired. Please activate application.", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    clsProtectCS.LPEndApplication();                    
                }
                else
                {
                    int testDaysLeft;

                    // The days left decide which message follows. Example: 15 days left with the
                    // Survey registry value "false" shows the expiry notice and then the survey
                    // popup. 25 days left, or a Survey value other than "false", shows only the
                    // notice.
                    testDaysLeft = clsProtectCS.GetDaysLeftLP(30);

                    BriveVel.PopUpMessage pm = new BriveVel.PopUpMessage();

                    string ifSurvey = pm.GetSurveyValueFromReg("Survey");

                    // Both bounds are inclusive, so 1 and 20 both qualify. The survey value is
                    // compared as an exact, case-sensitive string.
                    if (testDaysLeft <= 20 && testDaysLeft >= 1 && ifSurvey == "false")
                    {
                        MessageBox.Show("This copy will expire in " + testDaysLeft.ToString() + " days. Continue working in trial mode.", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        BriveVel.PopUpMessage popupmessage = new BriveVel.PopUpMessage();
                        popupmessage.ShowDialog();
                    }
                    else
                    {
                        MessageBox.Show("This copy will expire in " + testDaysLeft.ToString() + " days. Continue working in trial mode.", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);

                    }

                }
            }            
        }

        /// <summary>
        /// Reports the activation state in a message box and has no other effect on the form. A
        /// licence that was activated online is also revalidated through ValidateLicenseLP before
        /// the message is shown.
        /// </summary>
        private void VerifyLicenseLP()
        {
            if (clsProtectCS.LPIsActivated() == 1)
            {
                // Only online activations are revalidated. A copy activated by phone gets the
                // message alone, with no call to the library.
                if (clsProtectCS.IsOnlineActivatedLP() == 1)
                {
                    clsProtectCS.ValidateLicenseLP(1);
                    MessageBox.Show("Application is activated.", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);                    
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
        #endregion

        #region Quickbook
        /// <summary>
        /// Parses the host-query reply: it marks the connected software and passes each host return
        /// record to WalkHostRet. The reply must be well-formed XML, because LoadXml throws on
        /// anything else and this method does not catch it.
        /// </summary>
        private void WalkHostQueryRs(string response)
        {
            //Returns the company name at startup.
            XmlDocument responseXmlDoc = new XmlDocument();
            responseXmlDoc.LoadXml(response);
            // strConnectedSoftware is set before any parsing. A reply without a HostQueryRs
            // element still marks the connection, and this value later decides the browse filter
            // and the statement-account source.
            strConnectedSoftware = "QuickBooks";

            XmlNodeList hostQueryRsList = responseXmlDoc.GetElementsByTagName("HostQueryRs");

            // Processing happens only when exactly one HostQueryRs element exists. Zero or several
            // such elements leave the shared version values untouched.
            if (hostQueryRsList.Count == 1)
            {
                XmlNode hostQueryRs = hostQueryRsList.Item(0);

                //First check the status code, severity, and message.
                XmlAttributeCollection rsAttributes = hostQueryRs.Attributes;
                // All three status attributes must be present. GetNamedItem returns null for a
                // missing attribute, and reading .Value on null throws out of this method.
                string rsStatusCode = rsAttributes.GetNamedItem("statusCode").Value;
                string rsStatusSeverity = rsAttributes.GetNamedItem("statusSeverity").Value;
                string rsStatusMessage = rsAttributes.GetNamedItem("statusMessage").Value;

                //Status code 500 just means that there were no matching objects
                //that satisfied the request so we don't need to error out in this case.
                Int32 rsStatusCodeInt = Convert.ToInt32(rsStatusCode);
                // Any non-negative status passes this check. For example, "0" and "500" both lead
                // to walking the records, and a negative code skips them. A non-numeric code makes
                // Convert.ToInt32 throw a FormatException.
                if ((rsStatusCodeInt >= 0))
                {
                    // The "//" XPath searches the whole document from its root, not only below
                    // hostQueryRs. Every HostRet element in the reply is walked.
                    XmlNodeList hostRetNodeList = hostQueryRs.SelectNodes("//HostRet");
                    for (int i = 0; i < hostRetNodeList.Count; i++)
                    {
                        XmlNode hostRetNode = hostRetNodeList.Item(i);
                        WalkHostRet(hostRetNode);
                    }
                }
            }
        }

        /// <summary>
        /// Walks the host company info return.
        /// </summary>
        /// <param name="HostRet">The host ret.</param>
        private void WalkHostRet(XmlNode HostRet)
        {
            //Go through all the elements of HostRet
            //Get node information
            try
            {
                // Copies version and product details from one host record into CommonUtilities and
                // the status bar. The steps run in order inside one try, and the empty catch hides
                // any failure. A missing required element ends the method silently, and every
                // assignment after it is skipped.
                if (HostRet == null)
                    return;

               
                // Takes the last SupportedQBXMLVersion element in document order. For example,
                // "1.0", "2.0" and "13.0" give "13.0". With no such element, the index is -1, an
                // exception is thrown and nothing more is stored.
                string strSupVersion = HostRet.SelectNodes("./SupportedQBXMLVersion")[HostRet.SelectNodes("./SupportedQBXMLVersion").Count - 1].InnerText;

                BriveVel.CommonUtilities.GetInstance().SuportedVersion = strSupVersion;
                
                string strMajorVersion = HostRet.SelectSingleNode("./MajorVersion").InnerText;
                BriveVel.CommonUtilities.GetInstance().MajorVersion = strMajorVersion; 
                
                // Country is optional. When it is absent, CountryVersion keeps whatever value it
                // held before.
                if (HostRet.SelectSingleNode("./Country") != null)
                {
                    string strCountryVersion = HostRet.SelectSingleNode("./Country").InnerText;
                    
                    BriveVel.CommonUtilities.GetInstance().CountryVersion = strCountryVersion;
                
                }

                if (HostRet.SelectSingleNode("./IsAutomaticLogin") != null)
                {
                   string strAutomaticLogGiven = HostRet.SelectSingleNode("./IsAutomaticLogin").InnerText;
                }

                string strQBFileMode = HostRet.SelectSingleNode("./QBFileMode").InnerText; 
                
                // This runs on the startup loader's thread, so the label is set through Invoke on
                // the window's thread, as the other workers do.
                string productName = HostRet.SelectSingleNode("./ProductName").InnerText;
                this.Invoke(new MethodInvoker(delegate { toolStripStatusLabelProduct.Text = productName; }));
                
            }
            catch
            {
            }
        }
        #endregion

        #region Folder Loader Methods

        /// <summary>
        /// Sets ExcellUtility and the sheet, delimiter and statement controls to match the
        /// extension of the chosen file. It also turns the preview button on or off. The file must
        /// exist, and its extension must appear (case-insensitively) in the current browse filter.
        /// Example: ".csv" is found inside "*.xls;*.xlsx;*.csv;…", but ".xml" fails when the filter
        /// has no XML entry.
        /// </summary>
        private void FillSheetNames()
        {
            if (System.IO.File.Exists(textBoxFileName.Text) &&
                openFileDialogBrowseFile.Filter.ToLowerInvariant().Contains(System.IO.Path.GetExtension(textBoxFileName.Text).ToLowerInvariant()))
            {
                if (System.IO.Path.GetExtension(textBoxFileName.Text).ToUpper().Contains(BriveVel.FileType.XLS.ToString()))
                {
                    // The ExcellUtility singleton is recreated only when the path changes.
                    // Choosing the same file again keeps the existing reader and the HDR value it
                    // was created with.
                    if (BriveVel.ExcellUtility.GetInstance().FilePath != textBoxFileName.Text)
                    {
                        BriveVel.ExcellUtility.CreateInstance(textBoxFileName.Text);
                        BriveVel.ExcellUtility.GetInstance().HDR = checkBoxHasHeaders.Checked;
                    }
                    // Loads the worksheet names of the spreadsheet into the sheet combo box. For
                    // spreadsheets the worksheet is chosen from this list, so the delimiter radios
                    // are cleared and disabled.
                    comboBoxWorkSheet.DataSource = BriveVel.ExcellUtility.GetInstance().GetExcelSheetNames();

                    comboBoxWorkSheet.Enabled = true;
                    radioButtoncomma.Enabled = false;
                    radioButtonFixed.Enabled = false;
                    radioButtonPipe.Enabled = false;
                    radioButtonTab.Enabled = false;
                    radioButtonFixed.Checked = false;
                    radioButtonPipe.Checked = false;
                    radioButtonTab.Checked = false;
                    comboBoxImportStatement.Enabled = false;
                    comboBoxCodingTemplate.Enabled = false;
                    labelCodingTemplate.Enabled = false;
                    labelImportStatement.Enabled = false;
                    buttonPreviewImportStatement.Enabled = false;
                    
                 }
                else if (System.IO.Path.GetExtension(textBoxFileName.Text).ToUpper().Contains(BriveVel.FileType.XLSX.ToString()))
                {
                    if (BriveVel.ExcellUtility.GetInstance().FilePath != textBoxFileName.Text)
                    {
                        BriveVel.ExcellUtility.CreateInstance(textBoxFileName.Text);
                        BriveVel.ExcellUtility.GetInstance().HDR = checkBoxHasHeaders.Checked;
                    }
                    comboBoxWorkSheet.DataSource = BriveVel.ExcellUtility.GetInstance().GetExcelSheetNames();

                    comboBoxWorkSheet.Enabled = true;
                    radioButtoncomma.Enabled = false;
                    radioButtonFixed.Enabled = false;
                    radioButtonPipe.Enabled = false;
                    radioButtonTab.Enabled = false;
                    radioButtonFixed.Checked = false;
                    radioButtonPipe.Checked = false;
                    radioButtonTab.Checked = false;
                   
                    

                }
                else if (System.IO.Path.GetExtension(textBoxFileName.Text).ToUpper().Contains(BriveVel.FileType.CSV.ToString()))
                {
                    // A CSV file has no worksheets, so only the comma option is offered. It is
                    // preselected, and the reader format is set to "CSVDelimited" to match.
                    if (BriveVel.ExcellUtility.GetInstance().FilePath != textBoxFileName.Text)
                    {
                        BriveVel.ExcellUtility.CreateInstance(textBoxFileName.Text);
                        BriveVel.ExcellUtility.GetInstance().HDR = checkBoxHasHeaders.Checked;
                    }
                    comboBoxWorkSheet.Enabled = false;
                    radioButtoncomma.Enabled = true;
                    radioButtonFixed.Enabled = false;
                    radioButtonPipe.Enabled = false;
                    radioButtonTab.Enabled = false;
                    radioButtoncomma.Checked = true;
                    BriveVel.ExcellUtility.GetInstance().FMT = "CSVDelimited";
                    radioButtonFixed.Checked = false;
                    radioButtonPipe.Checked = false;
                    radioButtonTab.Checked = false;
                }
                else if (System.IO.Path.GetExtension(textBoxFileName.Text).ToUpper().Contains(BriveVel.FileType.XML.ToString()))
                {
                    // XML and the statement formats change no controls here. They only record the
                    // path, and the extension without its dot, for the later import steps.
                    // Example: ".xml".Substring(1) gives "xml".
                    if (BriveVel.ExcellUtility.GetInstance().FilePath != textBoxFileName.Text)
                    {
                        BriveVel.ExcellUtility.CreateInstance(textBoxFileName.Text);
                        BriveVel.ExcellUtility.GetInstance().FilePath = textBoxFileName.Text;
                    }
                    BriveVel.CommonUtilities.GetInstance().BrowseFileExtension = System.IO.Path.GetExtension(textBoxFileName.Text).Substring(1).ToLower();
                    BriveVel.CommonUtilities.GetInstance().BrowseFileName = textBoxFileName.Text;
                }
                else if (System.IO.Path.GetExtension(textBoxFileName.Text).ToUpper().Contains(BriveVel.FileType.IIF.ToString()))
                {
                    
                    // For IIF, the reader is set to tab-delimited, and header, delimiter and
                    // statement controls are disabled. The header checkbox stays disabled even
                    // when buttonBrowseFile_Click later checks it.
                    if (BriveVel.ExcellUtility.GetInstance().FilePath != textBoxFileName.Text)
                    {
                        BriveVel.ExcellUtility.CreateInstance(textBoxFileName.Text);
                        BriveVel.ExcellUtility.GetInstance().FilePath = textBoxFileName.Text;
                    }
                    comboBoxWorkSheet.Enabled = false;
                    comboBoxWorkSheet.Enabled = false;
                    radioButtoncomma.Enabled = false;
                    radioButtonFixed.Enabled = false;
                    radioButtonPipe.Enabled = false;
                    radioButtonTab.Enabled = false;
                    radioButtoncomma.Checked = false;
                    BriveVel.ExcellUtility.GetInstance().FMT = "TabDelimited";
                    checkBoxHasHeaders.Enabled = false;
                    comboBoxCodingTemplate.Enabled = false;
                    comboBoxImportStatement.Enabled = false;
                    buttonPreviewImportStatement.Enabled = false;
                }

                else if (System.IO.Path.GetExtension(textBoxFileName.Text).ToUpper().Contains(BriveVel.FileType.QIF.ToString()) ||
                    System.IO.Path.GetExtension(textBoxFileName.Text).ToUpper().Contains(BriveVel.FileType.QFX.ToString()) ||
                    System.IO.Path.GetExtension(textBoxFileName.Text).ToUpper().Contains(BriveVel.FileType.OFX.ToString())||
                    System.IO.Path.GetExtension(textBoxFileName.Text).ToUpper().Contains(BriveVel.FileType.QBO.ToString()))
                {
                    // Statement files (.qif, .qfx, .ofx, .qbo) record the path and extension only.
                    // Their controls are set by setControllForStatementImport, which
                    // buttonBrowseFile_Click has already called.
                    if (BriveVel.ExcellUtility.GetInstance().FilePath != textBoxFileName.Text)
                    {
                        BriveVel.ExcellUtility.CreateInstance(textBoxFileName.Text);
                        BriveVel.ExcellUtility.GetInstance().FilePath = textBoxFileName.Text;
                    }
                    BriveVel.CommonUtilities.GetInstance().BrowseFileExtension = System.IO.Path.GetExtension(textBoxFileName.Text).Substring(1).ToLower();
                    BriveVel.CommonUtilities.GetInstance().BrowseFileName = textBoxFileName.Text;


                }
                else
                {
                    // This is the fallback for any other extension, which in practice means .txt.
                    // It defaults to tab-delimited and leaves every delimiter choice open.
                    if (BriveVel.ExcellUtility.GetInstance().FilePath != textBoxFileName.Text)
                    {
                        BriveVel.ExcellUtility.CreateInstance(textBoxFileName.Text);
                        BriveVel.ExcellUtility.GetInstance().FilePath = textBoxFileName.Text;
                    }
                    comboBoxWorkSheet.Enabled = false;
                    radioButtoncomma.Enabled = true;
                    radioButtonFixed.Enabled = true;
                    radioButtonPipe.Enabled = true;
                    radioButtonTab.Enabled = true;
                    checkBoxHasHeaders.Enabled = true;
                    radioButtonTab.Checked = true;
                    BriveVel.ExcellUtility.GetInstance().FMT = "TabDelimited";
                    radioButtonFixed.Checked = false;
                    radioButtonPipe.Checked = false;
                    radioButtoncomma.Checked = false;
                     

                    labelCodingTemplate.Enabled = false;
                    comboBoxCodingTemplate.SelectedIndex = -1;
                    comboBoxCodingTemplate.Enabled = false;
                    labelImportStatement.Enabled = false;
                    comboBoxImportStatement.SelectedIndex = -1;
                    comboBoxImportStatement.Enabled = false;
                    buttonPreviewImportStatement.Enabled = false;
                    
                  }

                // Any file that passed the existence and filter check enables Preview, whichever
                // branch ran above.
                buttonPreview.Enabled = true;
            }
            else
            {
                // When the file is missing or its extension is not in the filter, Preview is
                // disabled and the worksheet list is cleared.
                buttonPreview.Enabled = false;
                comboBoxWorkSheet.DataSource = null;

            }
        }

        /// <summary>
        /// Rebuilds the mapping combo box: two fixed entries, an optional edit entry, then the
        /// saved mapping names sorted by name. The entry named by CommonUtilities.SelectedMapping
        /// is reselected. It then rebuilds the coding-template combo box the same way from the
        /// template names on file.
        /// </summary>
        public void FillMappings()
        {
            comboBoxMappings.Items.Clear();
            comboBoxMappings.Items.Add("<Add New Mapping>");
            comboBoxMappings.Items.Add("<Import Mapping>");
            // The test sheet name is taken from the worksheet combo box now, so FillSheetNames
            // should run first for it to hold the current file's sheet.
            Mappings currentMapping = Mappings.GetInstance();
            currentMapping.TestSheetName = comboBoxWorkSheet.Text;
            BriveVel.UserMappingsCollection user_mappings = new BriveVel.UserMappingsCollection().Load();
            BriveVel.UserMappingsCollection user_mappings_XSL = new BriveVel.UserMappingsCollection().LoadXSL();
            string  name = String.Empty;

            if (BriveVel.CommonUtilities.GetInstance().SelectedMapping != null)
            {
                name = BriveVel.CommonUtilities.GetInstance().SelectedMapping.Name;
            }
            // "<Edit Mapping>" is offered only when at least one saved mapping exists in either
            // collection.
            if (user_mappings.Count > 0 || user_mappings_XSL.Count > 0)
            { 
                comboBoxMappings.Items.Add("<Edit Mapping>"); 
            } 

            // SortedList orders the names and rejects duplicate keys. A name that appears twice
            // across the two collections makes Add throw an ArgumentException, and the list is
            // left half built.
            SortedList sList = new SortedList();
            foreach (BriveVel.UserMappings map in user_mappings)
            { 
                { 
                    sList.Add(map.Name, map.Name);  
                } 
            } 

            foreach (BriveVel.UserMappings map in user_mappings_XSL)
                { 
                    { 
                        sList.Add(map.Name, map.Name); 
                    } 
                } 
            
            foreach (DictionaryEntry de in sList)
            {
                    comboBoxMappings.Items.Add(de.Key); 

                    // The index is read right after the Add, so it points at the entry just added.
                    // Example: with the three fixed entries and names "A" and "B", a remembered
                    // name "B" selects index 4.
                    if (name == de.Key.ToString())
                        comboBoxMappings.SelectedIndex = comboBoxMappings.Items.Count - 1;

            }

            //populate coding template combobox

            comboBoxCodingTemplate.Items.Clear();
            comboBoxCodingTemplate.Items.Add("<Add New Coding Template>");

            List<string> codingTemplateNameList = new List<string>();
               
            codingTemplateNameList = BriveVel.CommonUtilities.GetInstance().getCodingTemplateNameFromFile();

            // Template names are sorted through a SortedList, so a duplicate template name also
            // throws an ArgumentException here.
            SortedList codingTemplateListSorted = new SortedList();

            foreach(string codingTemplateName in codingTemplateNameList){

                codingTemplateListSorted.Add(codingTemplateName, codingTemplateName);           
            }


            foreach(DictionaryEntry codingTemplate in codingTemplateListSorted){

                comboBoxCodingTemplate.Items.Add(codingTemplate.Key);
            }                    
            
        }
        #endregion
        #region Validation Methods
        /// <summary>
        /// Method to validate the email address and subject.
        /// </summary>
        /// <returns></returns>
        private bool ValidateMessage()
        {
                // Fields are checked in order, and only the first empty one is reported and
                // focused. The test is against an exact empty string, so a value of spaces passes.
                if (radTextBoxTo.Text == string.Empty)
                {
                    MessageBox.Show("Please enter a email address", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    radTextBoxTo.Focus();
                    return false;
                }
                if (radTextBoxSubject.Text == string.Empty)
                {
                    MessageBox.Show("Please enter a subject", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    radTextBoxSubject.Focus();
                    return false;
                }
            return true;
        }

        /// <summary>
        /// Method to get multiple email addresses to select and send. This method invokes the AddressList form.
        /// </summary>
        /// <returns></returns>
        private string GetAddresses()
        {
            // Opens the address picker as a modal dialog, filled with the trading-partner address
            // details. Addresses is read after the dialog closes, whichever way it was closed.
            BriveVel.AddressList adlist = new BriveVel.AddressList(MailSettings.TradingPartner.GetTradingPartnerAddressDetails());
            adlist.ShowDialog();
            return adlist.Addresses;
        }
        /// <summary>
        /// Method to get the Time as string from MailSetup using the query string in the argument. SELECT TIME FROM MailSetup
        /// </summary>
        /// <param name="query">SELECT TIME FROM MailSetup</param>
        /// <returns></returns>
        private string GetTimeFromMailSetup(string query)
        {
            // Runs the query over ODBC and returns the first column of the last row read. No rows
            // gives string.Empty. The try covers only the registry read and the connection-string
            // assignment: a failure there is logged and returns string.Empty, while errors from
            // Open or ExecuteReader reach the caller.
            OdbcConnection conn = new OdbcConnection();
            try
            {
                conn.ConnectionString = GetConnectionValueFromReg("MySQLConnectionString");
            }
            catch (Exception ex)
            {
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                return string.Empty;
            }
            OdbcCommand cmd = new OdbcCommand();
            cmd.Connection = conn;
            cmd.CommandText = query;
            conn.Open();
            OdbcDataReader dr = cmd.ExecuteReader();
            // Each row overwrites Time. For example, two rows "08:00" and "17:00" return "17:00".
            string Time = string.Empty;
            while (dr.Read()) { Time = dr[0].ToString(); };
            dr.Close();
            cmd.Dispose();
            conn.Close();
            return Time;
        }

        /// <summary>
        /// Works like GetTimeFromMailSetup but returns an object, so callers can get three shapes.
        /// A connection-string failure gives string.Empty, no rows gives null, and otherwise the
        /// last row's first column is returned as a string.
        /// </summary>
        private object CheckInboundOutBoundOptionFromMailSetup(string query)
        {
            OdbcConnection conn = new OdbcConnection();
            try
            {
                conn.ConnectionString = GetConnectionValueFromReg("MySQLConnectionString");
            }
            catch (Exception ex)
            {
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                return string.Empty;
            }
            OdbcCommand cmd = new OdbcCommand();
            cmd.Connection = conn;
            cmd.CommandText = query;
            conn.Open();
            OdbcDataReader dr = cmd.ExecuteReader();
            object Option = null;
            while (dr.Read()) { Option = dr[0].ToString(); };
            dr.Close();
            cmd.Dispose();
            conn.Close();
            return Option;
        }
        #endregion
        /// <summary>
        /// Creates the form lazily on the first call and then returns the same stored instance.
        /// Code that uses it shares the fields it sets, such as NewCount, FilePathTI, SheetName and
        /// TestCount.
        /// </summary>
        public static TransactionImporter GetInstance()
        {
            if (m_DataPreview == null)
                m_DataPreview = new TransactionImporter();
            return m_DataPreview;
        }

        /// <summary>
        /// Startup depends on the ODBC driver being installed. Success fills the mapping lists and
        /// shows the connected company file. Failure sets IsCloseAppl and exits the application.
        /// </summary>
        private void TransactionImporter_Load(object sender, EventArgs e)
        {
            bool ifInstalled = MySqlSetting.InstallODBCDriver();
            if (ifInstalled)
            {
                FillMappings();
            
            QB_Connected_FileName = GetConnectionValueFromReg("QBCompanyFileName");

            // An empty registry value is replaced with readable text so the label does not show up
            // blank.
            if (QB_Connected_FileName == string.Empty)
            {
                QB_Connected_FileName = "Not connected to QuickBooks";
            }

            growLabelQBCompanyFile.Text = QB_Connected_FileName;

                IsCloseAppl = false;
            }
            else
            {
                // IsCloseAppl is set before Application.Exit so other code that checks the flag
                // can tell the close was intentional.
                IsCloseAppl = true;
                this.Hide();
                Application.Exit();
            }
        }

        /// <summary>
        /// Decides whether the database settings dialog must be shown, or whether the existing
        /// connection can be used directly. The Software\Weltevia Systems\DBExist key and its
        /// IsDBExist value must exist. OpenSubKey returns null for a missing key, and GetValue
        /// returns null for a missing value, so either case throws here.
        /// </summary>
        private void InvokeMySqlSetting()
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Weltevia Systems\\DBExist");
            Object objIfDbExist = key.GetValue("IsDBExist");
            MySqlSetting windowsServiceClient = null;
            // The dialog is shown when IsDBExist reads "false" (any case) and setup has not been
            // cancelled. IsCancelSetup is read again before each later dialog, so a change made
            // during this one is seen below.
            if (objIfDbExist.ToString().ToLower().Equals("false") && !BriveVel.CommonUtilities.GetInstance().IsCancelSetup)
            {
                windowsServiceClient = new MySqlSetting();
                windowsServiceClient.ShowDialog();
                windowsServiceClient.Dispose();
            }
            string isMySqlSettingInRegstry = GetConnectionValueFromReg("MySQLSettingFlag");
            
                // This compare is case-sensitive: only "true" takes the script branch. Any other
                // value tries the stored connection instead.
                if (isMySqlSettingInRegstry.Equals("true"))
                {
                    // The settings flow needs MySqlScript.txt in the startup folder. Without it,
                    // the application is closed, and the dialog below is not shown.
                    if (!System.IO.File.Exists(Application.StartupPath + "\\MySqlScript.txt"))
                    {
                        MessageBox.Show("MySQL server script is not found.\n Appliction is going to exit", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        IsCloseAppl = true;
                        this.Hide();
                        Application.Exit();
                        
                        return;
                    }
                    if (!BriveVel.CommonUtilities.GetInstance().IsCancelSetup)
                    {
                        windowsServiceClient = new MySqlSetting();
                        windowsServiceClient.ShowDialog();
                        windowsServiceClient.Dispose();
                    }
                }
                else
                {
                    // Tests the stored connection, then runs the setup script. The connection
                    // string is updated and the registry flag stored only after the script
                    // succeeds. When the script fails, the method returns with IsCloseAppl
                    // unchanged.
                    try
                    {
                        DBConnection.MySqlDataAcess.TestConnection();
                        if (!BriveVel.CommonUtilities.GetInstance().ExecuteSqlScript())
                        {
                            
                            return;
                        }
                        BriveVel.CommonUtilities.GetInstance().UpdateMySQLConnectionString();
                        IsCloseAppl = false;
                        DBConnection.MySqlDataAcess.StoreEDIRegistry(true);
                    }
                    catch
                    {
                        // Any exception from the test, the script or the updates falls back to the
                        // settings dialog, unless setup was cancelled.
                        if (!BriveVel.CommonUtilities.GetInstance().IsCancelSetup)
                        {
                            windowsServiceClient = new MySqlSetting();
                            windowsServiceClient.ShowDialog();
                            windowsServiceClient.Dispose();
                        }
                    }
                }
        }

        /// <summary>
        /// Lets the user pick a source file, records it, sets the controls for its type, and starts
        /// the preview that fits its extension. Two steps run before the dialog even opens: the
        /// statement table is cleared and the previous preview file is deleted. Cancelling the
        /// dialog therefore still discards them.
        /// </summary>
        private void buttonBrowseFile_Click(object sender, EventArgs e)
        {
            BriveVel.CommonUtilities.GetInstance().StatementDataTable = null;
            string strProcessDataPath = BriveVel.CommonUtilities.GetInstance().FinalPreviewFileName;

            if (System.IO.File.Exists(strProcessDataPath))
            {
                System.IO.File.Delete(strProcessDataPath);
            }

            string structurePreviewFileName = String.Empty;
            //This check is used to identify the connected software 
            if (strConnectedSoftware == "QuickBooks")
            {
                // The filter lists XML files only when strConnectedSoftware holds the value set by
                // WalkHostQueryRs. FillSheetNames checks extensions against this same filter
                // string, so without it a .xml path fails that check.
                openFileDialogBrowseFile.Filter = "Excel or Text or Xml or IIF files" + "(*.xls,*.xlsx,*.csv,*.txt,*.xml,*.iif,*.qif,*.qfx,*.ofx,*.qbo)" + "|" + "*.xls;*.xlsx;*.csv;*.txt;*.xml;*.iif;*.qif;*.qfx;*.ofx;*.qbo";
            }
            else
            {
                openFileDialogBrowseFile.Filter = "Excel or Text" + "(*.xls,*.xlsx,*.csv,*.txt,*.qif,*.qfx,*.ofx,*.qbo,*.iif)" + "|" + "*.xls;*.xlsx;*.csv;*.txt;*.qif;*.qfx;*.ofx;*.qbo;*.iif";

            }
                

            DialogResult dlg = openFileDialogBrowseFile.ShowDialog();

            if (dlg == DialogResult.OK)
            {
                textBoxFileName.Text = openFileDialogBrowseFile.FileName;
                BriveVel.CommonUtilities.GetInstance().BrowseFileName = textBoxFileName.Text;

                // The extension is compared with its leading dot, so a file chosen with no
                // extension simply fails the check.
                if (Path.GetExtension(openFileDialogBrowseFile.FileName).ToLower() == ".xml")
                {
                    EnableControlsForXml();

                }

                // The extension is stored without its dot and in lower case. For example,
                // "C:\data\bank.QFX" gives "qfx". The later switch and the statement checks
                // compare against this value.
                BriveVel.CommonUtilities.GetInstance().BrowseFileExtension = Path.GetExtension(textBoxFileName.Text).TrimStart('.').ToLower();

                // Statement files switch the form to statement import. Every other type re-enables
                // the mapping controls and disables the statement-import controls.
                if (BriveVel.CommonUtilities.GetInstance().BrowseFileExtension.ToLower().Equals("qif") ||
                    BriveVel.CommonUtilities.GetInstance().BrowseFileExtension.ToLower().Equals("qfx") ||
                    BriveVel.CommonUtilities.GetInstance().BrowseFileExtension.ToLower().Equals("ofx")||
                    BriveVel.CommonUtilities.GetInstance().BrowseFileExtension.ToLower().Equals("qbo"))
                {
                    setControllForStatementImport();
                }
                else
                {
                    comboBoxMappings.Enabled = true;
                    buttonPreview.Enabled = true;
                    buttonMapping.Enabled = true;
                    buttonExportMapping.Enabled = true;

                    labelImportStatement.Enabled = false;
                    labelCodingTemplate.Enabled = false;
                    comboBoxCodingTemplate.Enabled = false;
                    comboBoxImportStatement.Enabled = false;
                    buttonPreviewImportStatement.Enabled = false;
                }
                TransactionImporter ti = TransactionImporter.GetInstance();
                // NewCount and FilePathTI are set on the shared instance, the window the program's
                // start runs.
                ti.NewCount = 0;
                ti.FilePathTI = openFileDialogBrowseFile.FileName;
            }
            else
            {
                // Nothing below runs when the dialog is cancelled, so the earlier filename, sheet
                // and mapping state stay as they were.
                return;
            }

            try
            {
                FillSheetNames();

                // The selected mapping is cleared before FillMappings, so FillMappings does not
                // reselect a mapping from the previous file.
                BriveVel.CommonUtilities.GetInstance().SelectedMapping = null;
                comboBoxMappings.SelectedIndex = -1;
                switch (BriveVel.CommonUtilities.GetInstance().BrowseFileExtension.ToLower())
                {
                    case "xls":
                    case "xlsx":
                    case "txt":
                    case "csv":
                        // The header checkbox's CheckedChanged event fires only when Checked
                        // actually changes. Calling the handler directly makes it run even when
                        // the box was already checked.
                        checkBoxHasHeaders.Enabled = true;
                        checkBoxHasHeaders.Checked = true;
                        this.checkBoxHasHeaders_CheckedChanged(sender, e);
                        break;
                    case "qif":
                    case "qfx":
                    case "ofx":
                    case "qbo":
                    case "xml":
                        checkBoxHasHeaders.Enabled = false;
                        break;
                    // For IIF, Enabled is left alone, so the checkbox stays disabled as
                    // FillSheetNames left it while its handler still runs.
                    case "iif":
                        checkBoxHasHeaders.Checked = true;
                        this.checkBoxHasHeaders_CheckedChanged(sender, e);
                        break;
                }
                if (textBoxFileName.Text == string.Empty)
                {
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis TIMSG004"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    return;
                }
                FillMappings();
                // The preview route follows the extension: .xml files are validated and previewed,
                // statement files get an empty grid, and all other types go through
                // PopulateDataToPreview.
                if (Path.GetExtension(textBoxFileName.Text).ToLower() == ".xml")
                {
                    if (comboBoxMappings.SelectedIndex == -1)
                    {
                        BriveVel.CommonUtilities.GetInstance().SelectedMappingName = string.Empty;
                    }
                    // A file that fails XmlPreviewValidate gets a message, and no preview is
                    // built.
                    if (XmlPreviewValidate(textBoxFileName.Text))
                    {
                            XmlPreview(textBoxFileName.Text);

                        
                    }
                    else
                    {
                        MessageBox.Show("Axis has detected that the xml file you have selected is not supported. Please select a qbXML (QuickBooks XML) file and try again.", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }
                else if (Path.GetExtension(textBoxFileName.Text).ToLower().Equals(".qif")||
                    Path.GetExtension(textBoxFileName.Text).ToLower().Equals(".qfx")||
                    Path.GetExtension(textBoxFileName.Text).ToLower().Equals(".ofx")||
                    Path.GetExtension(textBoxFileName.Text).ToLower().Equals(".qbo"))
                {
                    dataGridViewDataPreview.DataSource = null;
                }
                else
                {
                    BriveVel.CommonUtilities.GetInstance().XmlCheckExportFlag = false;
                    TransactionImporter trImp = TransactionImporter.GetInstance();
                    trImp.SheetName = comboBoxWorkSheet.Text;
                    trImp.NewCount = 0;
                    Mappings currentMapping = Mappings.GetInstance();
                    currentMapping.TestSheetName = comboBoxWorkSheet.Text;
                    // TestCount is 1 when no mapping entry is selected after FillMappings, and 0
                    // otherwise. It is set on the shared instance together with SheetName before
                    // PopulateDataToPreview runs.
                    if (comboBoxMappings.SelectedIndex == -1)
                    {
                        trImp.TestCount = 1;
                    }
                    else
                    {
                        trImp.TestCount = 0;
                    }
                    PopulateDataToPreview();
                }

            }
            catch (BriveVel.TIException ce)
            {
                // Errors other than ER003 show their own message. When ExcellUtility holds an
                // error, the file name is put into the message's {0} placeholder. ER003 gets the
                // generic ER001 message instead.
                if (ce.ErrorCode != "Weltevia Axis ER003")
                {
                    if (BriveVel.ExcellUtility.GetInstance().ERR != String.Empty)
                    {
                        MessageBox.Show(string.Format(ce.Message.ToString(), textBoxFileName.Text));

                    }
                    else
                    {
                        MessageBox.Show(ce.Message.ToString());
                    }
                }
                else
                {
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis ER001"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch (Exception ex)
            {
                // Any other exception is logged with its message and stack trace, and the user
                // sees only the generic ER001 message.
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis ER001"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            }
        }

        /// <summary>
        /// Puts the form into statement-import mode. It turns on the coding-template and account
        /// controls and turns off every spreadsheet, delimiter and mapping control.
        /// </summary>
        private void setControllForStatementImport()
        {
                labelCodingTemplate.Enabled = true;
                comboBoxCodingTemplate.SelectedIndex = -1;
                comboBoxCodingTemplate.Enabled = true;
                labelImportStatement.Enabled = true;

                // The account list source depends on strConnectedSoftware: the host account types
                // are bound by FullName and AccountType, or the bank accounts come from
                // MYOBEntities.MYOBAccounts. For any other value, the combo box keeps its current
                // DataSource.
                if (strConnectedSoftware == "QuickBooks")
                {
                    comboBoxImportStatement.DataSource = BriveVel.CommonUtilities.GetInstance().ComboboxAccountType;
                    comboBoxImportStatement.DisplayMember = "FullName";
                    comboBoxImportStatement.ValueMember = "AccountType";
                }
                else if (strConnectedSoftware == "MYOB")
                {
                    object[] objBankAccounts = MYOBEntities.MYOBAccounts.GetInstance().GetBankAccountList();
                    comboBoxImportStatement.DataSource = objBankAccounts;
                }
                

                // The selection is cleared after DataSource is set. Binding a non-empty source
                // selects its first item, and the user must pick an account themselves.
                comboBoxImportStatement.SelectedIndex = -1;
                comboBoxImportStatement.Enabled = true;
                buttonPreviewImportStatement.Enabled = true;
                checkBoxHasHeaders.Enabled = false;
                radioButtonTab.Enabled = false;
                radioButtonPipe.Enabled = false;
                radioButtonFixed.Enabled = false;
                radioButtoncomma.Enabled = false;
                comboBoxWorkSheet.Enabled = false;

                comboBoxMappings.Enabled = false;
                buttonPreview.Enabled = false;
                buttonMapping.Enabled = false;
                buttonExportMapping.Enabled = false;
        }

        /// <summary>
        /// Returns true when any mapping combo-box entry equals the name exactly, with case
        /// counted. The fixed entries count too, so "&lt;Import Mapping&gt;" returns true.
        /// </summary>
        private Boolean IsMappingNameExist(String mappingName)
        {
            Boolean flag = false;
            for (int Index = 0; Index < comboBoxMappings.Items.Count; Index++)
            {
                if (comboBoxMappings.Items[Index].Equals(mappingName))
                    flag = true;
            }

            return flag;
        }
    }
}
