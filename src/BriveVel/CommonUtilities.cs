using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Odbc;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;
using Interop.QBXMLRP2;

namespace BriveVel
{
    /// <summary>
    /// The state the whole program shares (the QuickBooks connection and session, the company
    /// file, the selected mapping and import type, counters and cached lists), the error log,
    /// the request and response logs, the message dialogs and splash, and the QuickBooks, MYOB,
    /// coding template and file helpers the forms and imports call.
    /// </summary>
    public class CommonUtilities
    {
        #region Private Members

        private static CommonUtilities m_CommonUtilities;
        private static readonly object m_Lock = new object();

        /// <summary>
        /// The splash shown by ShowSplash until CloseSplash; null when none is open.
        /// </summary>
        private static Form m_Splash;
        private static Label m_SplashLabel;
        private static ProgressBar m_SplashProgress;

        private RequestProcessor2 m_QBRequestProcessor;
        private StringBuilder m_sb = new StringBuilder();

        #endregion

        #region Constructors

        public CommonUtilities()
        {
            QBSessionTicket = string.Empty;
            SuportedVersion = string.Empty;
            MajorVersion = string.Empty;
            MinorVersion = string.Empty;
            CountryVersion = "US";
            CompanyFile = string.Empty;
            MyobCompanyFile = string.Empty;
            OSName = string.Empty;
            SelectedMappingName = string.Empty;
            BrowseFileName = string.Empty;
            BrowseFileExtension = string.Empty;
            ImportType = string.Empty;
            EDIClickedItem = string.Empty;
            ConnectedSoftware = string.Empty;
            ValidateRowCount = string.Empty;
            MYOBSkipCountMessage = string.Empty;
            CodingTemplateName = string.Empty;
            SelectedCodingTemplate = string.Empty;
            NewTemplateName = string.Empty;
            EditCodingTemplate = string.Empty;
            NewRowEditTemplate = string.Empty;
            RowCountOfCodingTemplateGridView = "0";
            ComboBoxImportMapping = string.Empty;
            ComboBoxImportMappingName = string.Empty;
            ComboBoxImportAccountNumber = string.Empty;
            TypeOfXMLFile = string.Empty;
        }

        /// <summary>
        /// The one instance the program shares.
        /// </summary>
        public static CommonUtilities GetInstance()
        {
            lock (m_Lock)
            {
                if (m_CommonUtilities == null)
                {
                    m_CommonUtilities = new CommonUtilities();
                }
                return m_CommonUtilities;
            }
        }

        #endregion

        #region QuickBooks connection

        /// <summary>
        /// The qbXML request processor, created on first use; the connect button opens its
        /// connection and every request goes through it.
        /// </summary>
        public RequestProcessor2 QBRequestProcessor
        {
            get
            {
                if (m_QBRequestProcessor == null)
                {
                    m_QBRequestProcessor = new RequestProcessor2Class();
                }
                return m_QBRequestProcessor;
            }
            set { m_QBRequestProcessor = value; }
        }

        /// <summary>
        /// The ticket of the session begun last.
        /// </summary>
        public string QBSessionTicket { get; set; }

        /// <summary>
        /// The newest qbXML version the host reports, written into every request.
        /// </summary>
        public string SuportedVersion { get; set; }
        public string MajorVersion { get; set; }
        public string MinorVersion { get; set; }

        /// <summary>
        /// The edition country the host reports (US, CA, UK, AU ...).
        /// </summary>
        public string CountryVersion { get; set; }

        /// <summary>
        /// The QuickBooks company file the program is connected to.
        /// </summary>
        public string CompanyFile { get; set; }
        public string MyobCompanyFile { get; set; }
        public string ConnectedSoftware { get; set; }

        /// <summary>
        /// statusSeverity values of a qbXML response.
        /// </summary>
        public string SeverityError { get { return "Error"; } }
        public string SeverityWarn { get { return "Warn"; } }

        /// <summary>
        /// Item type names kept in the default item settings.
        /// </summary>
        public string ItemInventoryType { get { return "InventoryPart"; } }
        public string ItemNonInventoryType { get { return "NonInventoryPart"; } }
        public string ItemServiceType { get { return "Service"; } }

        #endregion

        #region Operating system folders

        public string OSName { get; set; }
        public string OSXPName { get { return "XP"; } }

        /// <summary>
        /// The install folder part of a path, and the shared documents folders that replace it,
        /// since the install folder is not writable for a standard user.
        /// </summary>
        public string OSProgramFileFolderName { get { return "Program Files"; } }
        public string OSXPAppDataFolderName { get { return @"Documents and Settings\All Users\Documents"; } }
        public string OSVistaAppDataFolderName { get { return @"Users\Public\Documents"; } }

        #endregion

        #region Import and export state

        public ImportType SelectedImportType { get; set; }
        public MYOBImportType SelectedMYOBImportType { get; set; }
        public string SelectedMappingName { get; set; }
        public UserMappings SelectedMapping { get; set; }
        public bool IsSelectedMappings { get; set; }
        public string BrowseFileName { get; set; }

        /// <summary>
        /// Extension of the browsed file, lower case without the dot.
        /// </summary>
        public string BrowseFileExtension { get; set; }

        /// <summary>
        /// Record type name of the import being read, the prefix of its line tables.
        /// </summary>
        public string ImportType { get; set; }

        /// <summary>
        /// Record type of the qbXML file being imported (InvoiceAdd gives Invoice).
        /// </summary>
        public string TypeOfXMLFile { get; set; }
        public bool XmlCheckExportFlag { get; set; }
        public ImportErrorType ErrorHandlingType { get; set; }
        public bool IsAutoNumbering { get; set; }
        public bool IsUpdateAddress { get; set; }
        public bool IsImportProcess { get; set; }
        public bool ExportStatus { get; set; }
        public int ProcessedCount { get; set; }
        public int FailureCount { get; set; }
        public int RecievedCount { get; set; }
        public int MYOBSkipCount { get; set; }
        public string MYOBSkipCountMessage { get; set; }

        /// <summary>
        /// "Validating row n of m..." while an import checks its rows; the splash shows it.
        /// </summary>
        public string ValidateRowCount { get; set; }

        /// <summary>
        /// Messages gathered while fetching records for an export; DisplaySummaryExport shows
        /// and then clears them.
        /// </summary>
        public StringBuilder sb
        {
            get { return m_sb; }
            set { m_sb = value; }
        }

        /// <summary>
        /// The EDI menu item clicked (Sales Receipt, Sales Order, Invoice).
        /// </summary>
        public string EDIClickedItem { get; set; }
        public bool IsInboundFlag { get; set; }
        public bool IsOutboundFlag { get; set; }
        public bool IsAutoFlag { get; set; }
        public bool IsCancelSetup { get; set; }
        public bool IsRestartAfterAutomaticSettings { get; set; }

        #endregion

        #region Cached lists

        public List<string> ItemList { get; set; }
        public List<string> AccountItemList { get; set; }
        public List<string> TaxCodeList { get; set; }
        public List<string> CustomerList { get; set; }
        public List<string> VendorList { get; set; }
        public List<string> EmployeeOtherNameList { get; set; }
        public DataTable ComboboxAccountType { get; set; }
        public string ComboBoxImportMapping { get; set; }
        public string ComboBoxImportMappingName { get; set; }
        public string ComboBoxImportAccountNumber { get; set; }

        /// <summary>
        /// Whether the name is an item: of the QuickBooks company file (ItemList holds its
        /// accounts too), else of ItemList.
        /// </summary>
        public bool FindInItemList(string name)
        {
            if (ConnectedSoftware == "QuickBooks")
            {
                return new Streams.QBItemListCollection().GetAllItemsList(CompanyFile).Contains(name);
            }
            return ItemList != null && ItemList.Contains(name);
        }

        /// <summary>
        /// Whether the name is in AccountItemList (accounts and items for MYOB).
        /// </summary>
        public bool FindInAccountList(string name)
        {
            return AccountItemList != null && AccountItemList.Contains(name);
        }

        #endregion

        #region Statements and coding templates

        /// <summary>
        /// Whether the browsed file is a bank statement (OFX, QFX, QBO or QIF), which is coded
        /// through a coding template instead of a mapping.
        /// </summary>
        public bool IsStatementFeature()
        {
            string extension = (BrowseFileExtension ?? string.Empty).ToLower();
            return extension == "ofx" || extension == "qfx" || extension == "qbo" || extension == "qif";
        }

        /// <summary>
        /// Fields of one OFX/QFX/QBO statement transaction.
        /// </summary>
        public string[] TypeOfDataForOFX
        {
            get { return new string[] { "TRNTYPE", "DTPOSTED", "DTUSER", "TRNAMT", "FITID", "CHECKNUM", "NAME", "MEMO" }; }
        }

        /// <summary>
        /// Field codes of one QIF transaction: date, amount, number, payee, memo, category.
        /// </summary>
        public string[] TypeOfDataForQIF
        {
            get { return new string[] { "D", "T", "N", "P", "M", "L" }; }
        }

        /// <summary>
        /// Column headers of the coding template preview grid, in its column order.
        /// </summary>
        public string[] HeaderForCodingTemplate
        {
            get { return new string[] { "Select", "Date", "Ref No", "Payee", "Name", "Account/Item", "Tax Code", "Customer", "Billable", "Amount", "Signed Amount" }; }
        }

        /// <summary>
        /// Column headers of the coding template editor grid, in its column order.
        /// </summary>
        public string[] HeaderForEditTemplate
        {
            get { return new string[] { "Keyword", "Name", "Account/Item", "Tax Code", "Customer", "Billable", "Operator", "Row" }; }
        }

        /// <summary>
        /// Import columns a coded statement row fills: an expense line, an item line, a sales
        /// receipt, and MYOB receive money and spend money.
        /// </summary>
        public string[] ImportingExpenseDataTable
        {
            get { return new string[] { "Select", "TxnDate", "RefNumber", "Memo", "PayeeEntityFullName", "ExpenseAccountFullName", "ExpenseSalesTaxCodeFullName", "ExpenseCustomerFullName", "ExpenseBillableStatus", "ExpenseAmount", "AccountFullName", "Amount" }; }
        }
        public string[] ImportingItemDataTable
        {
            get { return new string[] { "TxnDate", "RefNumber", "Memo", "PayeeEntityFullName", "ItemFullName", "ItemSalesTaxCodeFullName", "ItemCustomerFullName", "ItemBillableStatus", "ItemAmount", "AccountFullName" }; }
        }
        public string[] ImportingSalesReceiptDataTable
        {
            get { return new string[] { "TxnDate", "SalesReceiptRefNumber", "Memo", "CustomerRefFullName", "ItemRefFullName", "SalesTaxCodeRefFullName", "Amount", "DepositToAccountRefFullName" }; }
        }
        public string[] ImportingMyobDataTable
        {
            get { return new string[] { "ReceiptDate", "Memo", "CardID", "DepositAccount", "AllocationAccount", "TaxCode", "Job", "IncTaxAmount", "AllocationMemo", "PaymentMethod", "Inclusive" }; }
        }
        public string[] ImportingMyobSpendDataTable
        {
            get { return new string[] { "PaymentDate", "ChequeNumber", "Memo", "CardID", "ChequeAccount", "AllocationAccount", "TaxCode", "Job", "IncTaxAmount", "AllocationMemo", "Inclusive" }; }
        }

        /// <summary>
        /// The coded statement grid kept by the preview's OK button until the import reads it.
        /// </summary>
        public DataTable StatementDataTable { get; set; }
        public List<string> CodingTemplateList { get; set; }
        public string CodingTemplateName { get; set; }
        public string SelectedCodingTemplate { get; set; }
        public string NewTemplateName { get; set; }
        public string EditCodingTemplate { get; set; }
        public string NewRowEditTemplate { get; set; }
        public string RowCountOfCodingTemplateGridView { get; set; }
        public List<string[]> EditGridviewData { get; set; }

        /// <summary>
        /// Keyword rules of the template being edited: keyword, name, account/item, tax code,
        /// customer, billable, operator.
        /// </summary>
        public List<string[]> KeywordList { get; set; }

        /// <summary>
        /// The rows of a coded statement table that are ticked in its first column, or null when
        /// there is no table.
        /// </summary>
        public DataTable GetDataTable(DataTable statementTable)
        {
            if (statementTable == null)
            {
                return null;
            }
            DataTable dt = statementTable.Clone();
            foreach (DataRow row in statementTable.Rows)
            {
                if (Convert.ToString(row[0]).ToLower() == "true")
                {
                    dt.ImportRow(row);
                }
            }
            return dt;
        }

        /// <summary>
        /// Date of an OFX date-time such as 20240305120000.000[-5:EST] as yyyy-MM-dd, or empty
        /// when it is not a date.
        /// </summary>
        public string GetDateFormat(string value)
        {
            return GetDateFormatforRest(value.Length > 8 ? value.Substring(0, 8) : value);
        }

        /// <summary>
        /// Date of a short statement date (yyyyMMdd or yyyyMMddHHmmss from OFX, 03/05/2024 or
        /// 3/ 5'24 from QIF) as yyyy-MM-dd, or empty when it is not a date.
        /// </summary>
        public string GetDateFormatforRest(string value)
        {
            string text = (value ?? string.Empty).Trim();
            DateTime date;
            if (Regex.IsMatch(text, @"^\d{8}"))
            {
                if (DateTime.TryParseExact(text.Substring(0, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                {
                    return date.ToString("yyyy-MM-dd");
                }
                return string.Empty;
            }
            text = text.Replace("'", "/").Replace(" ", string.Empty);
            if (DateTime.TryParse(text, out date))
            {
                return date.ToString("yyyy-MM-dd");
            }
            return string.Empty;
        }

        /// <summary>
        /// Names of the coding templates kept in Settings.xml.
        /// </summary>
        public List<string> getCodingTemplateNameFromFile()
        {
            List<string> names = new List<string>();
            try
            {
                XmlDocument doc = LoadSettings();
                foreach (XmlNode template in GetCodingTemplatesNode(doc, false).ChildNodes)
                {
                    names.Add(template.SelectSingleNode("Name").InnerText);
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.Message);
                WriteErrorLog(ex.StackTrace);
            }
            return names;
        }

        /// <summary>
        /// Adds an empty coding template of that name for the connected software.
        /// </summary>
        public void WriteCodingTemplateFile(string templateName)
        {
            try
            {
                XmlDocument doc = LoadSettings();
                XmlNode templates = GetCodingTemplatesNode(doc, true);
                if (FindCodingTemplate(doc, templateName) == null)
                {
                    XmlElement template = doc.CreateElement("CodingTemplate");
                    template.AppendChild(doc.CreateElement("Name")).InnerText = templateName;
                    template.AppendChild(doc.CreateElement("Software")).InnerText = ConnectedSoftware;
                    templates.AppendChild(template);
                    doc.Save(GetSettingsPath());
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.Message);
                WriteErrorLog(ex.StackTrace);
            }
        }

        /// <summary>
        /// Whether the template exists and was made for this instance's ConnectedSoftware.
        /// </summary>
        public bool ValidateCodingTemplate(string templateName)
        {
            try
            {
                XmlNode template = FindCodingTemplate(LoadSettings(), templateName);
                return template != null && template.SelectSingleNode("Software").InnerText == ConnectedSoftware;
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Whether the template holds at least one coding row.
        /// </summary>
        public bool IsRecordExistForCodingTemplateName(string templateName)
        {
            return GetXMLCodingData(templateName).Count > 0;
        }

        /// <summary>
        /// Replaces the coding rows of the template being edited (the new template when one was
        /// just added, else CodingTemplateName) with the editor's rows, each given as keyword,
        /// name, account/item, tax code, customer, Billable or NotBillable, operator, row number.
        /// Rows with nothing filled in are left out.
        /// </summary>
        public void ModifyCodingXML(List<string[]> rows)
        {
            string templateName = string.IsNullOrEmpty(NewTemplateName) ? CodingTemplateName : NewTemplateName;
            try
            {
                XmlDocument doc = LoadSettings();
                XmlNode template = FindCodingTemplate(doc, templateName);
                if (template == null)
                {
                    return;
                }
                foreach (XmlNode old in template.SelectNodes("Coding"))
                {
                    template.RemoveChild(old);
                }
                foreach (string[] row in rows)
                {
                    if (string.IsNullOrEmpty(row[0]) && string.IsNullOrEmpty(row[1]) && string.IsNullOrEmpty(row[2])
                        && string.IsNullOrEmpty(row[3]) && string.IsNullOrEmpty(row[4]))
                    {
                        continue;
                    }
                    XmlElement coding = doc.CreateElement("Coding");
                    coding.AppendChild(doc.CreateElement("Keyword")).InnerText = row[0] ?? string.Empty;
                    coding.AppendChild(doc.CreateElement("Operator")).InnerText = row[6] ?? string.Empty;
                    coding.AppendChild(doc.CreateElement("RowNumber")).InnerText = row[7] ?? string.Empty;
                    coding.AppendChild(doc.CreateElement("Name")).InnerText = row[1] ?? string.Empty;
                    coding.AppendChild(doc.CreateElement("AccountItem")).InnerText = row[2] ?? string.Empty;
                    coding.AppendChild(doc.CreateElement("TaxCode")).InnerText = row[3] ?? string.Empty;
                    coding.AppendChild(doc.CreateElement("Customer")).InnerText = row[4] ?? string.Empty;
                    coding.AppendChild(doc.CreateElement("Billable")).InnerText = row[5] ?? string.Empty;
                    template.AppendChild(coding);
                }
                doc.Save(GetSettingsPath());
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.Message);
                WriteErrorLog(ex.StackTrace);
            }
        }

        /// <summary>
        /// Coding rows of the template as keyword, operator, row number, name, account/item, tax
        /// code, customer, Billable or NotBillable.
        /// </summary>
        public List<string[]> GetXMLCodingData(string templateName)
        {
            List<string[]> rows = new List<string[]>();
            try
            {
                XmlNode template = FindCodingTemplate(LoadSettings(), templateName);
                if (template != null)
                {
                    foreach (XmlNode coding in template.SelectNodes("Coding"))
                    {
                        rows.Add(new string[] {
                            coding.SelectSingleNode("Keyword").InnerText, coding.SelectSingleNode("Operator").InnerText,
                            coding.SelectSingleNode("RowNumber").InnerText, coding.SelectSingleNode("Name").InnerText,
                            coding.SelectSingleNode("AccountItem").InnerText, coding.SelectSingleNode("TaxCode").InnerText,
                            coding.SelectSingleNode("Customer").InnerText, coding.SelectSingleNode("Billable").InnerText });
                    }
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.Message);
                WriteErrorLog(ex.StackTrace);
            }
            return rows;
        }

        /// <summary>
        /// Keyword rules of the template, laid out as KeywordList: keyword, name, account/item,
        /// tax code, customer, True or False for billable, operator.
        /// </summary>
        public List<string[]> GetKeywordDataForCodingTemplate(string templateName)
        {
            List<string[]> rules = new List<string[]>();
            foreach (string[] row in GetXMLCodingData(templateName))
            {
                if (!string.IsNullOrEmpty(row[0]))
                {
                    rules.Add(new string[] { row[0], row[3], row[4], row[5], row[6], (row[7] == "Billable").ToString(), row[1] });
                }
            }
            return rules;
        }

        private static XmlNode GetCodingTemplatesNode(XmlDocument doc, bool create)
        {
            XmlNode templates = doc.DocumentElement.SelectSingleNode("CodingTemplates");
            if (templates == null)
            {
                templates = doc.CreateElement("CodingTemplates");
                if (create)
                {
                    doc.DocumentElement.AppendChild(templates);
                }
            }
            return templates;
        }

        private static XmlNode FindCodingTemplate(XmlDocument doc, string templateName)
        {
            foreach (XmlNode template in GetCodingTemplatesNode(doc, false).ChildNodes)
            {
                if (template.SelectSingleNode("Name").InnerText == templateName)
                {
                    return template;
                }
            }
            return null;
        }

        #endregion

        #region Files of the program

        /// <summary>
        /// A path under the install folder moved to the shared documents folder of this OS.
        /// </summary>
        public static string GetSharedPath(string path)
        {
            CommonUtilities common = GetInstance();
            string sharedFolder = common.OSName.Contains(common.OSXPName) ? common.OSXPAppDataFolderName : common.OSVistaAppDataFolderName;
            return path.Replace(common.OSProgramFileFolderName, sharedFolder);
        }

        /// <summary>
        /// Settings.xml beside the program (or in the shared documents folder).
        /// </summary>
        private static string GetSettingsPath()
        {
            return GetSharedPath(Path.Combine(Application.StartupPath, "Settings.xml"));
        }

        private static XmlDocument LoadSettings()
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(GetSettingsPath());
            return doc;
        }

        /// <summary>
        /// The file the preview of a qbXML import is written to.
        /// </summary>
        public string FinalPreviewFileName
        {
            get { return GetSharedPath(Path.Combine(Application.StartupPath, "finalPreview.xml")); }
        }

        /// <summary>
        /// The stylesheet of the selected XML mapping.
        /// </summary>
        public string getXslFile()
        {
            return Path.Combine(Application.StartupPath, SelectedMappingName + ".xsl");
        }

        /// <summary>
        /// The file the selected XML mapping's stylesheet writes Settings.xml into.
        /// </summary>
        public string XslTransformXmlFileName
        {
            get { return Path.Combine(Application.StartupPath, SelectedMappingName + ".xml"); }
        }

        /// <summary>
        /// Transforms the XML file with the stylesheet into outputFileName and returns that name.
        /// </summary>
        public string getTransformXml(string xmlFileName, string xslFileName, string outputFileName)
        {
            XslCompiledTransform xslt = new XslCompiledTransform();
            xslt.Load(xslFileName);
            xslt.Transform(xmlFileName, outputFileName);
            return outputFileName;
        }

        /// <summary>
        /// The file that lists the Excel processes the program started.
        /// </summary>
        private static string GetProcessIdFilePath()
        {
            return GetSharedPath(Path.Combine(Application.StartupPath, "ProcessId.txt"));
        }

        /// <summary>
        /// Adds the id of an Excel process the program started to the process id file.
        /// </summary>
        public void WriteProcessIdToFile(string processId)
        {
            File.AppendAllText(GetProcessIdFilePath(), processId + Environment.NewLine);
        }

        /// <summary>
        /// The process ids listed in the process id file.
        /// </summary>
        public List<string> getProcessIdFromFile()
        {
            List<string> ids = new List<string>();
            foreach (string line in File.ReadAllLines(GetProcessIdFilePath()))
            {
                if (line.Trim() != string.Empty)
                {
                    ids.Add(line.Trim());
                }
            }
            return ids;
        }

        /// <summary>
        /// Ends those of the listed processes that are still running Excel, and empties the
        /// process id file.
        /// </summary>
        public void DeleteExcelProcess(List<string> processIds)
        {
            foreach (string id in processIds)
            {
                try
                {
                    Process process = Process.GetProcessById(Convert.ToInt32(id));
                    if (process.ProcessName.ToUpper().Contains("EXCEL"))
                    {
                        process.Kill();
                    }
                }
                catch
                {
                    // The process has already ended.
                }
            }
            try
            {
                File.WriteAllText(GetProcessIdFilePath(), string.Empty);
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.Message);
            }
        }

        /// <summary>
        /// A value of the program's appSettings, empty when it is not set.
        /// </summary>
        public static string GetAppSettingValue(string key)
        {
            return ConfigurationManager.AppSettings[key] ?? string.Empty;
        }

        #endregion

        #region Logs

        /// <summary>
        /// The LOGS folder of the appSettings, created when missing. A value starting with a
        /// separator lies under the program folder (moved to the shared documents folder).
        /// </summary>
        public static string GetLogDirectory()
        {
            string logDirectory = GetAppSettingValue("LOGS");
            if (logDirectory.StartsWith("\\") || logDirectory.StartsWith("/"))
            {
                logDirectory = GetSharedPath(Application.StartupPath + Path.DirectorySeparatorChar + logDirectory.Substring(1));
            }
            if (!Directory.Exists(logDirectory))
            {
                Directory.CreateDirectory(logDirectory);
            }
            return logDirectory;
        }

        /// <summary>
        /// Adds a dated line to the day's log TI_yyyyMMdd.log in the LOGS folder. Logging never
        /// throws.
        /// </summary>
        public static void WriteErrorLog(string message)
        {
            try
            {
                lock (m_Lock)
                {
                    string fileName = Path.Combine(GetLogDirectory(), "TI_" + DateTime.Now.ToString("yyyyMMdd") + ".log");
                    File.AppendAllText(fileName, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Saves a qbXML request into the LOGS folder and returns the file's path, or an empty
        /// string when it cannot be saved.
        /// </summary>
        public string SaveRequestFile(XmlDocument request)
        {
            try
            {
                string fileName = Path.Combine(GetLogDirectory(), "Request_" + DateTime.Now.Ticks.ToString() + ".xml");
                request.Save(fileName);
                return fileName;
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Saves the response to a request saved by SaveRequestFile beside it, as
        /// Response_&lt;same number&gt;.xml, and returns the file's path, or an empty string when
        /// it cannot be saved.
        /// </summary>
        public string SaveResponseFile(string response, string requestFileName)
        {
            try
            {
                string name = Path.GetFileNameWithoutExtension(requestFileName ?? string.Empty);
                if (name.StartsWith("Request_"))
                {
                    name = name.Substring("Request_".Length);
                }
                else
                {
                    name = DateTime.Now.Ticks.ToString();
                }
                string fileName = Path.Combine(GetLogDirectory(), "Response_" + name + ".xml");
                File.WriteAllText(fileName, response);
                return fileName;
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.Message);
                return string.Empty;
            }
        }

        #endregion

        #region Dialogs

        /// <summary>
        /// Asks what to do with a row value an import cannot use: Cancel leaves the record out,
        /// No quits the import, Ignore keeps the value, Abort keeps it and asks no more.
        /// </summary>
        public static DialogResult ShowMessage(string message, MessageBoxIcon icon)
        {
            return ShowChoice(message, icon, new string[] { "Cancel", "Quit", "Ignore", "Ignore All" },
                new DialogResult[] { DialogResult.Cancel, DialogResult.No, DialogResult.Ignore, DialogResult.Abort });
        }

        /// <summary>
        /// Asks what to do with a mapping or row the user must confirm: Cancel or Ignore.
        /// </summary>
        public static DialogResult ShowMappingMessage(string message, MessageBoxIcon icon)
        {
            return ShowChoice(message, icon, new string[] { "Cancel", "Ignore" },
                new DialogResult[] { DialogResult.Cancel, DialogResult.Ignore });
        }

        private static DialogResult ShowChoice(string message, MessageBoxIcon icon, string[] captions, DialogResult[] results)
        {
            using (Form dialog = new Form())
            {
                dialog.Text = MessageCodes.GetValue("ProductName");
                dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                dialog.StartPosition = FormStartPosition.CenterScreen;
                dialog.MinimizeBox = false;
                dialog.MaximizeBox = false;
                dialog.ControlBox = false;
                dialog.ClientSize = new Size(440, 170);

                PictureBox picture = new PictureBox();
                picture.Location = new Point(12, 12);
                picture.Size = new Size(32, 32);
                picture.Image = GetIcon(icon).ToBitmap();
                dialog.Controls.Add(picture);

                Label label = new Label();
                label.Location = new Point(56, 12);
                label.Size = new Size(372, 110);
                label.Text = message;
                dialog.Controls.Add(label);

                int left = dialog.ClientSize.Width - captions.Length * 90 - 6;
                for (int i = 0; i < captions.Length; i++)
                {
                    Button button = new Button();
                    button.Text = captions[i];
                    button.DialogResult = results[i];
                    button.Size = new Size(84, 26);
                    button.Location = new Point(left + i * 90, 132);
                    dialog.Controls.Add(button);
                }
                dialog.AcceptButton = (IButtonControl)dialog.Controls[2];
                return dialog.ShowDialog();
            }
        }

        private static Icon GetIcon(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Error:
                    return SystemIcons.Error;
                case MessageBoxIcon.Information:
                    return SystemIcons.Information;
                case MessageBoxIcon.Question:
                    return SystemIcons.Question;
                default:
                    return SystemIcons.Warning;
            }
        }

        /// <summary>
        /// Shows a splash with the message and a progress bar until CloseSplash is called; the
        /// caller waits here. A marquee bar runs when the progress is not counted.
        /// </summary>
        public static void ShowSplash(string message, bool isMarquee)
        {
            Form splash = new Form();
            splash.FormBorderStyle = FormBorderStyle.FixedDialog;
            splash.StartPosition = FormStartPosition.CenterScreen;
            splash.ControlBox = false;
            splash.ShowInTaskbar = false;
            splash.Text = MessageCodes.GetValue("ProductName");
            splash.ClientSize = new Size(360, 90);

            Label label = new Label();
            label.Location = new Point(12, 12);
            label.Size = new Size(336, 36);
            label.Text = message;
            splash.Controls.Add(label);

            ProgressBar progress = new ProgressBar();
            progress.Location = new Point(12, 54);
            progress.Size = new Size(336, 20);
            progress.Style = isMarquee ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous;
            splash.Controls.Add(progress);

            m_SplashLabel = label;
            m_SplashProgress = progress;
            m_Splash = splash;
            try
            {
                splash.ShowDialog();
            }
            finally
            {
                if (m_Splash == splash)
                {
                    m_Splash = null;
                }
                splash.Dispose();
            }
        }

        /// <summary>
        /// Moves the splash's progress bar.
        /// </summary>
        public static void SetPercentageComplete(int percentage)
        {
            if (m_Splash != null && m_SplashProgress.Style != ProgressBarStyle.Marquee)
            {
                m_SplashProgress.Value = Math.Max(m_SplashProgress.Minimum, Math.Min(m_SplashProgress.Maximum, percentage));
            }
        }

        /// <summary>
        /// Replaces the splash's message.
        /// </summary>
        public static void SetMessage(string message)
        {
            if (m_Splash != null)
            {
                m_SplashLabel.Text = message;
            }
        }

        /// <summary>
        /// Closes the splash, which lets ShowSplash return.
        /// </summary>
        public static void CloseSplash()
        {
            Form splash = m_Splash;
            m_Splash = null;
            if (splash != null)
            {
                splash.Close();
            }
        }

        /// <summary>
        /// Shows the import summary: records failed and added, the messages gathered, the
        /// skipped count and the data table when it has rows.
        /// </summary>
        public void DisplaySummary(int failureCount, int successCount, StringBuilder messages, DataTable dt, int skipCount)
        {
            using (TransactionImporter.ImportSummary summary = new TransactionImporter.ImportSummary())
            {
                summary.FailMsg = MessageCodes.GetValue("Zed Axis MSG020") + ": " + failureCount;
                summary.SuccesMsg = MessageCodes.GetValue("Zed Axis MSG019") + ": " + successCount;
                summary.SkipMsg = skipCount > 0 ? "Skipped: " + skipCount : string.Empty;
                summary.SDKMSG = messages == null ? string.Empty : messages.ToString();
                summary.SummaryTable = dt;
                summary.ShowDialog();
            }
        }

        /// <summary>
        /// Shows the export summary with the messages gathered in sb, then clears sb.
        /// </summary>
        public void DisplaySummaryExport(int failureCount, int successCount, StringBuilder messages, int skipCount)
        {
            DisplaySummary(failureCount, successCount, messages, null, skipCount);
            if (messages != null)
            {
                messages.Length = 0;
            }
        }

        /// <summary>
        /// Whether the text is one e-mail address.
        /// </summary>
        public static bool IsEmail(string address)
        {
            return address != null && Regex.IsMatch(address, @"^[^@\s;,]+@[^@\s;,]+\.[^@\s;,]+$");
        }

        #endregion

        #region QuickBooks queries and updates

        /// <summary>
        /// Sends a request in a new session on the company file and returns the response; an
        /// open session is ended first.
        /// </summary>
        private string SendRequest(XmlDocument request, string companyFile)
        {
            try
            {
                QBRequestProcessor.EndSession(QBSessionTicket);
            }
            catch
            {
            }
            QBSessionTicket = QBRequestProcessor.BeginSession(companyFile, QBFileMode.qbFileOpenDoNotCare);
            return QBRequestProcessor.ProcessRequest(QBSessionTicket, request.OuterXml);
        }

        /// <summary>
        /// A qbXML request document holding one request element, which is returned.
        /// </summary>
        private XmlElement CreateRequest(XmlDocument doc, string requestName)
        {
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + SuportedVersion + "\""));
            XmlElement qbXML = doc.CreateElement("QBXML");
            doc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement request = doc.CreateElement(requestName);
            qbXMLMsgsRq.AppendChild(request);
            return request;
        }

        /// <summary>
        /// Runs a query with one filter element and returns the chosen child values of each
        /// record as key and value; empty on any failure, error or warning.
        /// </summary>
        private Hashtable QueryIds(string type, string filterName, string filterValue, string companyFile, string keyName, string valueName)
        {
            Hashtable ht = new Hashtable();
            XmlDocument doc = new XmlDocument();
            XmlElement query = CreateRequest(doc, type + "QueryRq");
            query.AppendChild(doc.CreateElement(filterName)).InnerText = filterValue;
            query.AppendChild(doc.CreateElement("IncludeRetElement")).InnerText = keyName;
            if (valueName != keyName)
            {
                query.AppendChild(doc.CreateElement("IncludeRetElement")).InnerText = valueName;
            }
            string response;
            try
            {
                response = SendRequest(doc, companyFile);
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.Message);
                WriteErrorLog(ex.StackTrace);
                return ht;
            }
            if (string.IsNullOrEmpty(response) || response.Contains("statusSeverity=\"Error\"") || response.Contains("statusSeverity=\"Warn\""))
            {
                return ht;
            }
            XmlDocument responseDoc = new XmlDocument();
            responseDoc.LoadXml(response);
            foreach (XmlNode record in responseDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + type + "QueryRs/" + type + "Ret"))
            {
                XmlNode key = record.SelectSingleNode(keyName);
                XmlNode value = record.SelectSingleNode(valueName);
                if (key != null && value != null)
                {
                    ht[key.InnerText] = value.InnerText;
                }
            }
            return ht;
        }

        /// <summary>
        /// Transactions of the type (Invoice, Bill, Check ...) with that reference number, as
        /// TxnID to EditSequence; empty when there is none.
        /// </summary>
        public static Hashtable CheckAndGetRefNoExistsInQuickBooks(string txnType, string refNumber, string companyFile)
        {
            return GetInstance().QueryIds(txnType, "RefNumber", refNumber, companyFile, "TxnID", "EditSequence");
        }

        /// <summary>
        /// Transactions of the type (Invoice, Bill) with that reference number that a payment
        /// can be applied to, as TxnID to TxnID; empty when there is none.
        /// </summary>
        public Hashtable CheckAndGetRefNoExistInQucikBookForApplyToInvoiceRef(string txnType, string refNumber, string companyFile)
        {
            return QueryIds(txnType, "RefNumber", refNumber, companyFile, "TxnID", "TxnID");
        }

        /// <summary>
        /// The customer with that full name as ListID to EditSequence; empty when there is none.
        /// </summary>
        public static Hashtable GetCustomerDetailsExistsInQuickBooks(string fullName, string companyFile)
        {
            return GetInstance().QueryIds("Customer", "FullName", fullName, companyFile, "ListID", "EditSequence");
        }

        /// <summary>
        /// The list record of the type (Employee, ItemService, ItemInventory ...) with that full
        /// name as ListID to EditSequence; empty when there is none.
        /// </summary>
        public static Hashtable CheckAndGetNameExistsInQuickBooks(string listType, string fullName, string companyFile)
        {
            return GetInstance().QueryIds(listType, "FullName", fullName, companyFile, "ListID", "EditSequence");
        }

        /// <summary>
        /// The vendor with that full name as ListID to EditSequence; empty when there is none.
        /// </summary>
        public static Hashtable GetVendorDetailsExistsInQuickBooks(string fullName, string companyFile)
        {
            return GetInstance().QueryIds("Vendor", "FullName", fullName, companyFile, "ListID", "EditSequence");
        }

        /// <summary>
        /// Address element parts of a record, in qbXML order.
        /// </summary>
        private static readonly string[] m_AddressParts = { "Addr1", "Addr2", "Addr3", "Addr4", "Addr5", "City", "State", "PostalCode", "Country", "Note" };

        /// <summary>
        /// Adds an address element from ten record values starting at index start, leaving out
        /// empty parts; nothing when all are empty.
        /// </summary>
        private static void AppendAddress(XmlDocument doc, XmlElement parent, string name, object[] record, int start)
        {
            XmlElement address = doc.CreateElement(name);
            for (int i = 0; i < m_AddressParts.Length; i++)
            {
                string value = start + i < record.Length ? Convert.ToString(record[start + i]) : string.Empty;
                if (!string.IsNullOrEmpty(value))
                {
                    address.AppendChild(doc.CreateElement(m_AddressParts[i])).InnerText = value;
                }
            }
            if (address.HasChildNodes)
            {
                parent.AppendChild(address);
            }
        }

        private static void AppendValue(XmlDocument doc, XmlElement parent, string name, object value)
        {
            string text = Convert.ToString(value);
            if (!string.IsNullOrEmpty(text))
            {
                parent.AppendChild(doc.CreateElement(name)).InnerText = text;
            }
        }

        /// <summary>
        /// Sends a modify request and logs its status; true when QuickBooks accepted it.
        /// </summary>
        private bool SendModRequest(XmlDocument doc, string type)
        {
            try
            {
                string requestFile = SaveRequestFile(doc);
                string response = SendRequest(doc, CompanyFile);
                SaveResponseFile(response, requestFile);
                XmlDocument responseDoc = new XmlDocument();
                responseDoc.LoadXml(response);
                XmlNode status = responseDoc.SelectSingleNode("/QBXML/QBXMLMsgsRs/" + type + "ModRs");
                if (status != null && status.Attributes["statusSeverity"].Value == SeverityError)
                {
                    WriteErrorLog(status.Attributes["statusMessage"].Value);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.Message);
                WriteErrorLog(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Writes an imported record's addresses and contacts onto the customer: record holds the
        /// bill address (0-9), Phone, Fax, Email (10-12) and the ship address (13-22).
        /// </summary>
        public bool UpdateCustomerInQuickBooks(object[] record, string listID, string editSequence)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement mod = (XmlElement)CreateRequest(doc, "CustomerModRq").AppendChild(doc.CreateElement("CustomerMod"));
            mod.AppendChild(doc.CreateElement("ListID")).InnerText = listID;
            mod.AppendChild(doc.CreateElement("EditSequence")).InnerText = editSequence;
            AppendAddress(doc, mod, "BillAddress", record, 0);
            AppendAddress(doc, mod, "ShipAddress", record, 13);
            AppendValue(doc, mod, "Phone", record[10]);
            AppendValue(doc, mod, "Fax", record[11]);
            AppendValue(doc, mod, "Email", record[12]);
            return SendModRequest(doc, "Customer");
        }

        /// <summary>
        /// Writes an imported record's address and contacts onto the vendor: record holds the
        /// vendor address (0-9) and Phone, Fax, Email (10-12).
        /// </summary>
        public bool UpdateVendorInQuickBooks(object[] record, string listID, string editSequence)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement mod = (XmlElement)CreateRequest(doc, "VendorModRq").AppendChild(doc.CreateElement("VendorMod"));
            mod.AppendChild(doc.CreateElement("ListID")).InnerText = listID;
            mod.AppendChild(doc.CreateElement("EditSequence")).InnerText = editSequence;
            AppendAddress(doc, mod, "VendorAddress", record, 0);
            AppendValue(doc, mod, "Phone", record[10]);
            AppendValue(doc, mod, "Fax", record[11]);
            AppendValue(doc, mod, "Email", record[12]);
            return SendModRequest(doc, "Vendor");
        }

        #endregion

        #region MYOB updates

        /// <summary>
        /// Imports a customer card through the MYOB import table, which updates the card of the
        /// same name; the columns and values go in pairs.
        /// </summary>
        private void ImportMYOBCustomerCard(string[] columns, object[] values)
        {
            OdbcCommand command = new OdbcCommand();
            command.Connection = MYOBEntities.MYOBConnection.GetInstance().Con;
            StringBuilder placeholders = new StringBuilder();
            for (int i = 0; i < columns.Length; i++)
            {
                placeholders.Append(i == 0 ? "?" : ",?");
                command.Parameters.AddWithValue("@p" + i, Convert.ToString(values[i]) ?? string.Empty);
            }
            command.CommandText = "INSERT INTO IMPORT_CUSTOMER_CARDS (" + string.Join(",", columns) + ") VALUES (" + placeholders + ")";
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Writes an imported record's name, address and contacts onto the MYOB customer card:
        /// CoLastName, FirstName, four address lines, three phones, fax, email.
        /// </summary>
        public void UpdateMYOBCustomerDetails(object[] record)
        {
            try
            {
                ImportMYOBCustomerCard(new string[] { "CoLastName", "FirstName", "Address1AddressLine1", "Address1AddressLine2", "Address1AddressLine3", "Address1AddressLine4",
                    "Address1Phone1", "Address1Phone2", "Address1Phone3", "Address1Fax", "Address1Email" }, record);
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.Message);
                WriteErrorLog(ex.StackTrace);
            }
        }

        /// <summary>
        /// Writes an eBay order's address onto its MYOB customer card, laid out as the eBay
        /// order stream gives it when the card is made.
        /// </summary>
        public void UpdateMYOBEbayCustomerAddressDetails(string[] stream, string customerNumber)
        {
            ImportMYOBCustomerCard(new string[] { "CoLastName", "CardID", "Address1AddressLine1", "Address1AddressLine2", "Address1AddressLine3", "Address1AddressLine4" },
                new object[] { customerNumber, customerNumber, stream[6].Trim(), stream[8].Trim() + "," + stream[9].Trim(),
                    stream[10].Trim() + "," + stream[11].Trim() + "," + stream[12].Trim(), stream[13].Trim() });
        }

        /// <summary>
        /// Writes an osCommerce order's address and fax onto its MYOB customer card, laid out as
        /// the osCommerce order stream gives it when the card is made.
        /// </summary>
        public void UpdateMYOBOscCustomerAddressDetails(string[] stream, string customerId)
        {
            ImportMYOBCustomerCard(new string[] { "CoLastName", "CardID", "Address1AddressLine1", "Address1AddressLine2", "Address1AddressLine3", "Address1Fax" },
                new object[] { customerId, customerId, stream[3].Trim(), stream[4].Trim(),
                    stream[5].Trim() + "," + stream[6].Trim() + "," + stream[7].Trim(), stream[8].Trim() });
        }

        #endregion

        #region Program database

        /// <summary>
        /// Runs the schema file MySqlScript.txt beside the program on the program's database,
        /// statement by statement; false after logging the first failure.
        /// </summary>
        public bool ExecuteSqlScript()
        {
            try
            {
                StringBuilder statement = new StringBuilder();
                foreach (string line in File.ReadAllLines(Path.Combine(Application.StartupPath, "MySqlScript.txt")))
                {
                    if (line.Trim().StartsWith("--"))
                    {
                        continue;
                    }
                    statement.AppendLine(line);
                    if (line.TrimEnd().EndsWith(";"))
                    {
                        DBConnection.MySqlDataAcess.ExecuteNonQuery(statement.ToString().Trim().TrimEnd(';'));
                        statement.Length = 0;
                    }
                }
                if (statement.ToString().Trim() != string.Empty)
                {
                    DBConnection.MySqlDataAcess.ExecuteNonQuery(statement.ToString().Trim());
                }
                return true;
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.Message);
                WriteErrorLog(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Stores the tested connection string of the program's database back in the registry
        /// value MySQLConnectionString, in the form the ODBC driver manager reads.
        /// </summary>
        public void UpdateMySQLConnectionString()
        {
            OdbcConnectionStringBuilder builder = new OdbcConnectionStringBuilder(TransactionImporter.TransactionImporter.GetConnectionValueFromReg("MySQLConnectionString"));
            DBConnection.MySqlDataAcess.StoreExportRegistry("MySQLConnectionString", builder.ConnectionString);
        }

        #endregion

        #region Validation messages

        /// <summary>
        /// Elements a record of the type cannot be added without.
        /// </summary>
        private string ValidateEntry(object entry, params string[] requiredElements)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                XmlSerializer serializer = new XmlSerializer(entry.GetType());
                using (StringWriter writer = new StringWriter())
                {
                    serializer.Serialize(writer, entry);
                    doc.LoadXml(writer.ToString());
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.Message);
                return string.Empty;
            }
            StringBuilder message = new StringBuilder();
            foreach (string required in requiredElements)
            {
                if (entry.GetType().GetProperty(required) != null && doc.DocumentElement.SelectSingleNode(required) == null)
                {
                    message.AppendLine("The " + required + " is missing.");
                }
            }
            ValidateValues(doc.DocumentElement, message);
            return message.ToString();
        }

        /// <summary>
        /// Checks each value against the qbXML type its element name gives: dates yyyy-MM-dd,
        /// amounts and quantities numbers, Is... flags true or false.
        /// </summary>
        private static void ValidateValues(XmlNode node, StringBuilder message)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                if (child.ChildNodes.Count != 1 || child.FirstChild.NodeType != XmlNodeType.Text)
                {
                    ValidateValues(child, message);
                    continue;
                }
                string name = child.Name;
                string value = child.InnerText;
                DateTime date;
                decimal number;
                if (name.EndsWith("Date") && !DateTime.TryParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                {
                    message.AppendLine("The " + name + " (" + value + ") is not a valid date.");
                }
                else if ((name.EndsWith("Amount") || name.EndsWith("Price") || name.EndsWith("Cost") || name.EndsWith("Rate")
                    || name.EndsWith("Quantity") || name.EndsWith("Percent") || name.EndsWith("Balance"))
                    && !decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
                {
                    message.AppendLine("The " + name + " (" + value + ") is not a valid number.");
                }
                else if (Regex.IsMatch(name, "^Is[A-Z]") && !Regex.IsMatch(value, "^(true|false|1|0)$", RegexOptions.IgnoreCase))
                {
                    message.AppendLine("The " + name + " (" + value + ") is not a valid true or false value.");
                }
            }
        }

        /// <summary>
        /// Why a qbXML request file got no answer: it is not well-formed, or holds values of the
        /// wrong type.
        /// </summary>
        public string ValidMessageofqbXML(string requestXml)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(requestXml);
            }
            catch (XmlException ex)
            {
                return ex.Message;
            }
            StringBuilder message = new StringBuilder();
            ValidateValues(doc.DocumentElement, message);
            return message.ToString();
        }

        public string ValidMessageofBill(object entry) { return ValidateEntry(entry, "VendorRef"); }
        public string ValidMessageofVendorCredit(object entry) { return ValidateEntry(entry, "VendorRef"); }
        public string ValidMessageofItemReceipt(object entry) { return ValidateEntry(entry, "VendorRef"); }
        public string ValidMessageofPurchaseOrder(object entry) { return ValidateEntry(entry); }
        public string ValidMessageofCheck(object entry) { return ValidateEntry(entry, "AccountRef"); }
        public string ValidMessageofCreditCardCharge(object entry) { return ValidateEntry(entry, "AccountRef"); }
        public string ValidMessageofCreditCardCredit(object entry) { return ValidateEntry(entry, "AccountRef"); }
        public string ValidMessageofInventoryAdjustment(object entry) { return ValidateEntry(entry, "AccountRef"); }
        public string ValidMessageofInvoice(object entry) { return ValidateEntry(entry, "CustomerRef"); }
        public string ValidMessageofSalesOrder(object entry) { return ValidateEntry(entry, "CustomerRef"); }
        public string ValidMessageofEstimate(object entry) { return ValidateEntry(entry, "CustomerRef"); }
        public string ValidMessageofSalesReceipt(object entry) { return ValidateEntry(entry); }
        public string ValidateMessageOfCreditMemo(object entry) { return ValidateEntry(entry, "CustomerRef"); }
        public string ValidateMessageOfReceivePayment(object entry) { return ValidateEntry(entry, "CustomerRef"); }
        public string ValidateMessageOfDeposit(object entry) { return ValidateEntry(entry, "DepositToAccountRef"); }
        public string ValidateMessageOfBillPaymentCheck(object entry) { return ValidateEntry(entry, "PayeeEntityRef", "BankAccountRef"); }
        public string ValidateMessageOfBillPaymentCreditCard(object entry) { return ValidateEntry(entry, "PayeeEntityRef", "CreditCardAccountRef"); }
        public string ValidMessageofJournal(object entry) { return ValidateEntry(entry); }
        public string ValidMessageofTimeTracking(object entry) { return ValidateEntry(entry, "TxnDate", "EntityRef", "Duration"); }
        public string ValidMessageofTransferInventory(object entry) { return ValidateEntry(entry, "FromInventorySiteRef", "ToInventorySiteRef"); }
        public string ValidMessageofPriceLevel(object entry) { return ValidateEntry(entry, "Name"); }
        public string ValidMessageofCustomer(object entry) { return ValidateEntry(entry, "Name"); }
        public string ValidMessageofVendor(object entry) { return ValidateEntry(entry, "Name"); }
        public string ValidMessageofEmployee(object entry) { return ValidateEntry(entry); }
        public string ValidMessageofItemDiscount(object entry) { return ValidateEntry(entry, "Name"); }
        public string ValidMessageofItemFixedAsset(object entry) { return ValidateEntry(entry, "Name"); }
        public string ValidMessageofItemGroup(object entry) { return ValidateEntry(entry, "Name"); }
        public string ValidMessageofItemInventory(object entry) { return ValidateEntry(entry, "Name"); }
        public string ValidMessageofItemNonInventory(object entry) { return ValidateEntry(entry, "Name"); }
        public string ValidMessageofItemOtherCharge(object entry) { return ValidateEntry(entry, "Name"); }
        public string ValidMessageofItemPayment(object entry) { return ValidateEntry(entry, "Name"); }
        public string ValidMessageofItemSalesTaxGroup(object entry) { return ValidateEntry(entry, "Name"); }
        public string ValidMessageofItemService(object entry) { return ValidateEntry(entry, "Name"); }
        public string ValidMessageofItemSubtotal(object entry) { return ValidateEntry(entry, "Name"); }
        public string ValidMessageofOSCInvoice(object entry) { return ValidateEntry(entry); }
        public string ValidMessageofOSCSalesOrder(object entry) { return ValidateEntry(entry); }
        public string ValidMessageofOSCSalesReceipt(object entry) { return ValidateEntry(entry); }
        public string ValidMessageofXCartInvoice(object entry) { return ValidateEntry(entry); }
        public string ValidMessageofXCartSalesOrder(object entry) { return ValidateEntry(entry); }
        public string ValidMessageofXCartSalesReceipt(object entry) { return ValidateEntry(entry); }
        public string ValidMessageofZenCartInvoice(object entry) { return ValidateEntry(entry); }
        public string ValidMessageofZenCartSalesOrder(object entry) { return ValidateEntry(entry); }
        public string ValidMessageofZenCartSalesReceipt(object entry) { return ValidateEntry(entry); }

        /// <summary>
        /// Custom field add or modify (DataExtAdd / DataExtMod) and custom field definition add
        /// or modify (DataExtDefAdd / DataExtDefMod).
        /// </summary>
        public string ValidateMessageOfDataExt(object entry, string requestName) { return ValidateEntry(entry, "OwnerID", "DataExtName", "DataExtValue"); }
        public string ValidateMessageOfDataExtDef(object entry, string requestName) { return ValidateEntry(entry, "OwnerID", "DataExtName"); }

        #endregion
    }
}
