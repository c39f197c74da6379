/*
 * Declares the state, constructor and startup scheduling of the program's main Windows Forms
 * window, whose control fields include file import, export, connection, EDI mail and about tabs.
 * The constructor runs three separately guarded stages: the licence check with OS detection, then
 * control creation with event wiring, then reading the mail setup table to start a repeating
 * timer. A failure in one stage is written to the error log and does not stop the later stages.
 * Each tick refreshes the inbound and outbound flags on the shared CommonUtilities instance and
 * starts the automatic send/receive background worker. Most other members are fields and
 * pass-through properties that hold per-import state such as counters, paths, sheet name and
 * preview data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Management;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using MySql.Data.MySqlClient;

using BriveVel;

using EDI.Message;
using Microsoft.Win32;
using FileDialog = System.Windows.Forms.FileDialog;
using Form = System.Windows.Forms.Form;
using Path = System.IO.Path;
using Telerik.WinControls.UI;

namespace TransactionImporter
{
    public partial class TransactionImporter : System.Windows.Forms.Form
    {
        #region constants

        private const string QBFILE = "QBFILE";
        /// <summary>
        /// A complete qbXML 3.0 request with one empty HostQueryRq element, set to stop at the
        /// first error. The XML prolog and the qbxml version instruction must stay in front of the
        /// QBXML element for the request to remain well formed.
        /// </summary>
        private const string HOSTQUERY = "<?xml version=\"1.0\"?> <?qbxml version=\"3.0\"?><QBXML><QBXMLMsgsRq onError=\"stopOnError\"><HostQueryRq></HostQueryRq></QBXMLMsgsRq></QBXML>";
        private const string IMPORTERROR = "IMPORTERROR";
        #endregion
        #region Variables
        /// <summary>
        /// Public counter with no link to m_testcount, which backs the TestCount property; writing
        /// one leaves the other unchanged.
        /// </summary>
        public int testCount;
        private int varCount;
        #region Node specific
        /// <summary>
        /// Has no initializer, like the two path lists below, so it is null until it is assigned.
        /// </summary>
        private List<string> strInvoiceQBpathShipping;
        /// <summary>
        /// To store the list of Sales Order xml paths
        /// </summary>
        private List<string> strSalesOrderQBpathShipping;
        /// <summary>
        /// To store the list of Sales Receipt xml paths
        /// </summary>
        private List<string> strSalesReceiptQBPathShipping;
        /// <summary>
        /// Static, so one value is shared by every TransactionImporter instance instead of being
        /// kept per window.
        /// </summary>
        private static DateTime ExportToDate;
        /// <summary>
        /// Each of these list and report collections starts null. QBSalesReceiptListColl and
        /// QBSalesReceiptColl have the same type but are separate fields, so filling one leaves the
        /// other unchanged.
        /// </summary>
        Streams.QBTransferInventoryListCollection QBTranInvListColl;
        Streams.QBCustomerListCollection QBCustListColl;
        /// <summary>
        /// For storing the Item List 
        /// </summary>
        Streams.QBItemListCollection QBItemListColl;
        Streams.QBNonInventoryItemListCollection QBNonInventoryItemListColl;
        Streams.QBItemServiceListCollection QBItemServiceListColl;
        Streams.QBSalesOrderCollection QBSalesOrderListColl;
        Streams.QBSalesReceiptListCollection QBSalesReceiptListColl;
        Streams.QBPurchaseOrderCollection QBPurchaseOrderColl;
        Streams.QBInvoicesListCollection QBInvoiceListColl;
        Streams.QBSalesReceiptListCollection QBSalesReceiptColl;
        Streams.QBCreditMemoListCollection QBCreditMemoColl;
        Streams.QBReceivedPaymentsListCollection QBReceivedPaymentsColl;
        Streams.QBBillListCollection QBBillListColl;
        Streams.QBCheckListCollection QBCheckListColl;
        Streams.QBCreditCardChargeListCollection QBCreditCardChargeListColl;
        Streams.QBBillPaymentCheckListCollection QBBillPaymentCheckList;
        Streams.QBBillPaymentCreditCardCollection QBBillPaymentCreditCardColl;
        Streams.QBJournalEntryListCollection QBJournalEntryListColl;
        Streams.QBTimeEntryListCollection QBTimeEntryListColl;
        Streams.PriceLevelListCollection QBPriceLevelListColl;
        Streams.QBVendorListCollection QBVendListColl;
        Streams.QBEmployeeListCollection QBEmpListColl;
        Streams.QBOtherListCollection QBOthListColl;
        Streams.GeneralDetailReportCollection QBGeneraldetail;
        Streams.GeneralSummaryReportCollection QBGeneralSummary;
       #endregion

        //Getting values from Source Setup
        ImportSettings importSettings;
        /// <summary>
        /// The settings objects have no initializer and stay null until they are assigned.
        /// </summary>
        ConnectionSettings connectionSettings;
        ExportSettings exportSettings;

        //Getting values from Email Setup
        private bool isInboxOpen = false;
        /// <summary>
        /// The three mailbox folder flags all start false.
        /// </summary>
        private bool isOutboxOpen = false;
        private bool isSentItemsOpen = false;

        /// <summary>
        /// Stores the Default account settings
        /// </summary>
        private DefaultAccountSettings m_DefaultSetting;
        /// <summary>
        /// Contains MYOB Account Details
        /// </summary>
        private MYOBEntities.MYOBAccounts m_MYOBSettings;

        /// <summary>
        /// Starts at 0, while selectedrowFlag starts at 1.
        /// </summary>
        private int unselectedrowFlag = 0;
        /// <summary>
        /// Static and exposed through the static IsCloseAppl property, so it can be read or set
        /// without a form instance, and its value is shared by all instances.
        /// </summary>
        private static bool m_IsCloseAppl = false;

        private EDI.Message.Message m_Mesage;
        private MailAttachment m_Attachment;
        private DataRow m_Datarow;
        private StringBuilder m_sb;
        private int m_Failure;
        private int m_Success;
        private int m_skip;
        private string m_MailProtocol;
        /// <summary>
        /// Created only by the constructor, and only when the schedule value is non-empty and
        /// parses. Otherwise it stays null and no automatic send/receive ticks occur.
        /// </summary>
        private System.Windows.Forms.Timer timer;
        private int m_MessageId;
        private int m_messageStatus1;
        private int m_messageStatus2;
        private int m_messageStatus3;
        private MailboxFolders m_type;
        private DateTime m_MessageDate;
        private string m_RefMessageId;

        private bool m_xmlCheckExportFlag = false;

        private string strMaps = string.Empty;
        private string impType = string.Empty;
        private string strSalesOrderQBpath = string.Empty;
        private string strSalesReceiptQBpath = string.Empty;
        private string strInvoiceQBpath = string.Empty;
        private string strQBISMFilePath = string.Empty;
        private string strConnectedSoftware = string.Empty;
        /// <summary>
        /// Starts true before any connection attempt is made.
        /// </summary>
        private bool IsQBConnected = true;
        private string selectedDataTypes = string.Empty;
        private string selectedExportFormat = string.Empty;
        private string strSalesOrderMYOBpath = string.Empty;
        private string strInvoiceMYOBpath = string.Empty;
        private string paidStatus = string.Empty;
        private bool status = true;
        private string entityFilter = string.Empty;
        private string xmlFileContent = string.Empty;
        /// <summary>
        /// Each of these query arrays has exactly two slots, and both slots start null.
        /// </summary>
        private string[] salesOrderQueries = new string[2];
        private string[] invoiceQueries = new string[2];
        private string[] purchaseOrderQueries = new string[2];
        private int showCounter = 1;
        private int selectedrowFlag = 1;
        public string importRowCount = string.Empty;
        /// <summary>
        /// Starts true, so IsBusy reports busy until something sets it to false.
        /// </summary>
        private bool m_IsBusy = true;
        private int exportCount = 1;
        private string m_FilePathTi = string.Empty;
        private string importTypeName = string.Empty;
        /// <summary>
        /// A non-generic Hashtable, so its keys and values are stored as object and must be cast
        /// when read.
        /// </summary>
        private Hashtable xmllist = new Hashtable();
        private string ParentTag = string.Empty;
        #endregion
        /// <summary>
        /// Static, so a single reference is shared across all instances of the form.
        /// </summary>
        private static TransactionImporter m_DataPreview;

        #region Constructor
        /// <summary>
        /// Runs three independent try blocks in a fixed order. Each catch writes the message and
        /// the stack trace to the error log and then continues, so the form can be built even when
        /// the licence check or the mail setup read fails.
        /// </summary>
        public TransactionImporter()
        {
            try
            {
                // Comes first and in its own try block, so an exception here is only logged and
                // does not prevent InitializeComponent below.
                ValidateLicencingLP();
                // The OS name is stored on the shared CommonUtilities instance before the next
                // line reads it back for the XP test.
                CommonUtilities.GetInstance().OSName = GetOSFriendlyName();
                // Both conditions must hold: the stored name contains "XP", using a case-sensitive
                // Contains, and the folder exists. The existence check avoids
                // DirectoryNotFoundException. Passing true to Delete removes all the folder's
                // contents, and any IO error lands in the catch below.
                if (CommonUtilities.GetInstance().OSName.Contains("XP") && Directory.Exists("c:\\Users\\Public\\Documents\\Northwind"))
                {
                    Directory.Delete("c:\\Users\\Public\\Documents\\Northwind", true);
                }
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message.ToString());
                CommonUtilities.WriteErrorLog(ex.StackTrace.ToString());
            }
            try
            {
                // If InitializeComponent throws, SubscribeToEvents is skipped, but the timer stage
                // below still runs.
                InitializeComponent();
                SubscribeToEvents();
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message.ToString());
                CommonUtilities.WriteErrorLog(ex.StackTrace.ToString());
            }
            try
            {
                // A null or empty result skips timer setup entirely, so automatic send/receive
                // never runs for this window.
                string scheduleMinutes = GetTimeFromMailSetup("SELECT ScheduleInMin FROM mail_setup_schema");
                if (!string.IsNullOrEmpty(scheduleMinutes))
                {
                    // The tick runs only while the mail setup's automatic send/receive is on.
                    object autoFlag = CheckInboundOutBoundOptionFromMailSetup("SELECT AutoFlag FROM mail_setup_schema");
                    // IsAutoFlag becomes true only when AutoFlag converts to exactly 1. A null or
                    // empty value gives false, and so does 2. A non-numeric string makes
                    // Convert.ToInt32 throw FormatException, which jumps to the catch before the
                    // timer is created.
                    CommonUtilities.GetInstance().IsAutoFlag = autoFlag != null && autoFlag.ToString() != string.Empty && Convert.ToInt32(autoFlag) == 1;
                    timer = new System.Windows.Forms.Timer();
                    timer.Tick += new EventHandler(timer_Tick);
                    // The setting is in minutes and is converted to milliseconds; for example, 5
                    // becomes 5 × 60 × 1000 = 300000 ms. The WinForms Timer rejects an interval
                    // below 1 with ArgumentOutOfRangeException, so a value of 0 ends up in the
                    // catch and the timer is never started.
                    timer.Interval = Convert.ToInt32(scheduleMinutes) * 60 * 1000;
                    timer.Start();
                }
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message.ToString());
                CommonUtilities.WriteErrorLog(ex.StackTrace.ToString());
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Returns the operating system's name as Windows reports it (for example "Microsoft
        /// Windows XP Professional"); the paths built throughout the program test it for "XP".
        /// Where the management query gives nothing, the runtime's OS version string is returned.
        /// </summary>
        private string GetOSFriendlyName()
        {
            // Stays empty when the query throws or returns no instance, which triggers the
            // fallback below.
            string osName = string.Empty;
            try
            {
                // WMI query for the Caption property of the Win32_OperatingSystem class.
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem");
                foreach (ManagementObject os in searcher.Get())
                {
                    // Only the first returned instance is used; the loop breaks right after
                    // reading it. A null Caption makes ToString throw, and that is caught and
                    // logged like any other WMI error.
                    osName = os["Caption"].ToString();
                    break;
                }
            }
            catch (Exception ex)
            {
                // Logs only the message, with no stack trace, and then falls through to the
                // fallback.
                CommonUtilities.WriteErrorLog(ex.Message);
            }
            if (osName == string.Empty)
            {
                // The runtime's version string, for example "Microsoft Windows NT 6.1.7601 Service
                // Pack 1", does not contain "XP", so the XP path checks elsewhere will not match
                // on this fallback.
                osName = Environment.OSVersion.VersionString;
            }
            return osName;
        }
        #endregion

        #region Events
        /// <summary>
        /// Runs on the UI thread at each timer interval. It recomputes both direction flags from
        /// the mail setup table and then asks the automatic send/receive worker to start. Nothing
        /// happens beyond the flag reset when the shared IsAutoFlag is false.
        /// </summary>
        private void timer_Tick(object sender, EventArgs eventArgs)
        {
            // Both flags are cleared first, so a direction enabled on an earlier tick stays off
            // unless the table still enables it now.
            CommonUtilities.GetInstance().IsOutboundFlag = false;
            CommonUtilities.GetInstance().IsInboundFlag = false;
            // IsAutoFlag is read from the shared CommonUtilities instance, which the constructor
            // set from AutoFlag. This method does not read AutoFlag from the table again.
            if (CommonUtilities.GetInstance().IsAutoFlag)
            {
                object emptyValue = string.Empty;
                object flagValue = CheckInboundOutBoundOptionFromMailSetup("SELECT OutboundFlag FROM mail_setup_schema");
                // Outbound is switched on only when OutboundFlag converts to exactly 1; null and
                // any other number leave it false.
                if (flagValue != null && flagValue != emptyValue && Convert.ToInt32(flagValue) == 1)
                {
                    CommonUtilities.GetInstance().IsOutboundFlag = true;
                }
                // The same local variable is reused for InboundFlag, which is tested by the same
                // rule.
                flagValue = CheckInboundOutBoundOptionFromMailSetup("SELECT InboundFlag FROM mail_setup_schema");
                if (flagValue != null && flagValue != emptyValue && Convert.ToInt32(flagValue) == 1)
                {
                    CommonUtilities.GetInstance().IsInboundFlag = true;
                }
                try
                {
                    // RunWorkerAsync throws InvalidOperationException while the worker is still
                    // running. The empty catch swallows that, so the tick is skipped, but the
                    // flags above have already been overwritten by then.
                    backgroundWorkerAutomaticSendReceive.RunWorkerAsync();
                }
                catch
                {
                }
            }
        }
        #endregion

        #region properties
        public bool IsBusy
        {
            // A plain flag holding no lock; it starts true, following m_IsBusy.
            get { return m_IsBusy; }
            set { m_IsBusy = value; }
        }
        public string growLabel
        {
            // Reads and writes the label control's Text directly, so under WinForms rules it
            // should only be used from the UI thread.
            get { return growLabelQBCompanyFile.Text; }
            set
            {
                growLabelQBCompanyFile.Text = value;
            }
        }
        /// <summary>
        /// Stores the Default account settings
        /// </summary>
        public DefaultAccountSettings defaultSettings
        {
            get { return m_DefaultSetting; }
            set { m_DefaultSetting = value; }
        }

        /// <summary>
        /// To stores the MYOBAccount details
        /// </summary>
        public MYOBEntities.MYOBAccounts myobAccounts
        {
            get { return m_MYOBSettings; }
            set { m_MYOBSettings = value; }
        }

        public string ImportRowCount
        {
            // Write-only property; the same value is also reachable through the public
            // importRowCount field.
            set { importRowCount = value; }
        }
        public string MapsNames
        {
            get { return (strMaps); }
            set { strMaps = value; }
        }
        public string Software
        {
            get { return (strConnectedSoftware); }
            set { strConnectedSoftware = value; }
        }
        public string ImportType
        {
            get { return (impType); }
            set { impType = value; }
        }
        public EDI.Message.Message MessageDetails
        {
            get { return m_Mesage; }
            set { m_Mesage = value; }
        }
        public MailAttachment AttachmentDetails
        {
            get { return m_Attachment; }
            set { m_Attachment = value; }
        }
        public DataRow RuleDataRow
        {
            get { return m_Datarow; }
            set { m_Datarow = value; }
        }
        public static bool IsCloseAppl
        {
            // Static accessor for the static m_IsCloseAppl, so setting it affects every instance.
            get { return m_IsCloseAppl; }
            set { m_IsCloseAppl = value; }
        }
        public StringBuilder StrBuilder
        {
            get { return m_sb; }
            set { m_sb = value; }
        }
        public int Failures
        {
            // Failures, Successes and Skip are plain counters with no range check or reset here;
            // callers must zero them between runs themselves.
            get { return m_Failure; }
            set { m_Failure = value; }
        }
        public int Successes
        {
            get { return m_Success; }
            set { m_Success = value; }
        }
        public int Skip
        {
            get { return m_skip; }
            set { m_skip = value; }
        }
        /// <summary>
        /// Get or set the SheetName property value
        /// </summary>
        public string SheetName
        {
            get
            {
                return this.m_SheetName;
            }
            set
            {
                // Assigns only when the value differs; with this plain backing field, the result
                // is the same as assigning every time.
                if (this.m_SheetName != value)
                {
                    this.m_SheetName = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the path of the file to be imported
        /// </summary>
        public string FilePathTI
        {
            get
            {
                return m_FilePathTi;
            }
            set
            {
                m_FilePathTi = value;
            }
        }
        /// <summary>
        /// Stores the sheetname of the Excel File
        /// </summary>
        private string m_SheetName;
        /// <summary>
        /// Stores the Test count of Preview
        /// </summary>
        private int m_testcount;
        /// <summary>
        /// Stores the New Count of preview
        /// </summary>
        private int m_newcount;

        private DataSet m_xmlDataSet;

        public int TestCount
        {
            // Backs m_testcount, not the public testCount field declared earlier.
            get { return m_testcount; }
            set { m_testcount = value; }
        }
        public int NewCount
        {
            get { return m_newcount; }
            set { m_newcount = value; }
        }
        public DataSet XmlDataSet
        {
            // Returns the stored DataSet reference itself, so changes a caller makes to its tables
            // are visible to every other user of this property.
            get { return this.m_xmlDataSet; }
            set { this.m_xmlDataSet = value; }
        }
        public DataTable ModifiedData
        {
            // Backed by m_ModifiedData, which is declared in the global object region further
            // down; M_dsModify works the same way with m_dsModify.
            get { return m_ModifiedData; }
            set { m_ModifiedData = value; }
        }
        public DataSet M_dsModify
        {
            get { return m_dsModify; }
            set { m_dsModify = value; }
        }

        #endregion

        #region DLL Imports
        /// <summary>
        /// Native entry points in ODBC_VER_DETECT.dll, resolved on first call; a missing DLL raises
        /// DllNotFoundException at call time, not at startup. Each takes a database path and writes
        /// ANSI text into the StringBuilder, so the caller must give that builder enough capacity
        /// for the result.
        /// </summary>
        [DllImport("ODBC_VER_DETECT.dll", EntryPoint = "GetDriverName")]
        private static extern long GetDriverName([MarshalAs(UnmanagedType.LPStr)] string sDataBase, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sDriverName);
        [DllImport("ODBC_VER_DETECT.dll", EntryPoint = "GetCountry")]
        private static extern long GetCountry([MarshalAs(UnmanagedType.LPStr)] string sDataBase, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sCountry);
        /// <summary>
        /// The comment line between the attribute and the declaration does not change anything; the
        /// DllImport attribute still applies to GetCompanyFileVersion.
        /// </summary>
        [DllImport("ODBC_VER_DETECT.dll", EntryPoint = "GetCompanyFileVersion")]
        //for checked the version of the quickbook
        private static extern long GetCompanyFileVersion([MarshalAs(UnmanagedType.LPStr)] string sDataBase, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sVersion);
        #endregion

        #region Global object declaration
        /// <summary>
        /// These start at their defaults: null for the reference types, Rectangle.Empty for the
        /// rectangle and 0 for the indexes.
        /// </summary>
        private Dictionary<string, string> headerDictionary;
        private DataTable dt;
        private Rectangle dragBoxFromMouseDown;
        private int rowIndexFromMouseDown;
        private int ColumnIndexFromMouseDown;
        private int ColumnIndexOfItemUnderMouseToDrop;
        private int rowIndexOfItemUnderMouseToDrop;
        private DataTable m_ModifiedData;
        private DataSet m_dsModify;

        #endregion

        #region Controls
        /// <summary>
        /// Container for designer-created components that need disposing along with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.StatusStrip statusStripRewardsStatus;
        private System.Windows.Forms.OpenFileDialog openFileDialogBrowseFile;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelConnectionStatus;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelProduct;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelMajorVersion;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelMinorVersion;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelCountry;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBarIndicator;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel3;
        private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn1;
        /// <summary>
        /// Public, unlike most of the controls here, so other classes holding the form can start
        /// this worker or attach to it; the same goes for backgroundWorkerStartupProcessLoader and
        /// backgroundWorkerProcessLoader.
        /// </summary>
        public System.ComponentModel.BackgroundWorker backgroundWorkerQBItemLoader;
        private System.ComponentModel.BackgroundWorker backgroundWorkerSendRecieveLoader;
        private System.Windows.Forms.ToolTip toolTipInfo;
        private System.ComponentModel.BackgroundWorker backgroundWorkerExportData;
        public System.ComponentModel.BackgroundWorker backgroundWorkerStartupProcessLoader;
        private System.Windows.Forms.SaveFileDialog saveExportedDialog;
        public System.ComponentModel.BackgroundWorker backgroundWorkerProcessLoader;
        private System.Windows.Forms.TabPage tabPageAbout;
        private System.Windows.Forms.GroupBox groupBoxlicense;
        private System.Windows.Forms.Button buttonLicenseInfo;
        private System.Windows.Forms.Button buttonReactivateLicense;
        private System.Windows.Forms.Label labelbuild;
        private System.Windows.Forms.Label labelBN;
        private System.Windows.Forms.Label labelProductName;
        private System.Windows.Forms.Label labelCopy;
        private System.Windows.Forms.GroupBox groupBoxInfo;
        private System.Windows.Forms.LinkLabel linkLabelZed;
        private System.Windows.Forms.LinkLabel linkLabelSupport;
        private System.Windows.Forms.LinkLabel linkLabelBuy;
        private System.Windows.Forms.PictureBox pictureBoxLogo;
        private System.Windows.Forms.TabPage tabPageEDI;
        private System.Windows.Forms.Label labelMailCount;
        private System.Windows.Forms.Label labelFolderType;
        private System.Windows.Forms.TabPage tabPageExport;
        private System.Windows.Forms.GroupBox groupBoxResults;
        private System.Windows.Forms.GroupBox groupBoxExportCriteria;
        private System.Windows.Forms.Panel panelPaidStatus;
        private System.Windows.Forms.ComboBox comboBoxPaidStatus;
        private System.Windows.Forms.CheckBox checkBoxPaidStatus;
        private System.Windows.Forms.GroupBox groupBoxExportFormat;
        private System.Windows.Forms.Button buttonCancelExport;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.ComboBox comboBoxExportFormat;
        private System.Windows.Forms.Label labelExportformat;
        private System.Windows.Forms.CheckBox checkBoxUpdatednewnames;
        private System.Windows.Forms.CheckBox checkBoxAppendItems;
        private System.Windows.Forms.GroupBox groupBoxFilter;
        private System.Windows.Forms.Panel panelSalesOrder;
        private System.Windows.Forms.Label labelFromSalesOrder;
        private System.Windows.Forms.TextBox textBoxFromInvoiceNumber;
        private System.Windows.Forms.Label labelToSalesOrder;
        private System.Windows.Forms.TextBox textBoxToInvoiceNumber;
        private System.Windows.Forms.Panel panelDateRange;
        private System.Windows.Forms.DateTimePicker dateTimePickerFrom;
        private System.Windows.Forms.DateTimePicker dateTimePickerTo;
        private System.Windows.Forms.Label labelFromdate;
        private System.Windows.Forms.Label labelToDate;
        private System.Windows.Forms.Panel panelRefNumber;
        private System.Windows.Forms.Label labelFromRefNum;
        private System.Windows.Forms.TextBox textBoxFromRefnumber;
        private System.Windows.Forms.Label labelToRefNum;
        private System.Windows.Forms.TextBox textBoxToRefNumber;
        private System.Windows.Forms.Panel panelCustomerID;
        private System.Windows.Forms.Label labelToCustID;
        private System.Windows.Forms.Label labelFromCustId;
        private System.Windows.Forms.TextBox textBoxToCustomerID;
        private System.Windows.Forms.TextBox textBoxFromCustomerID;
        private System.Windows.Forms.Button buttonClear;
        private System.Windows.Forms.Button buttonGet;
        private System.Windows.Forms.CheckBox checkBoxRefnumber;
        private System.Windows.Forms.CheckBox checkBoxDaterange;
        private System.Windows.Forms.CheckBox checkBoxLastExport;
        private System.Windows.Forms.CheckBox checkBoxPurchaseNumber;
        private System.Windows.Forms.CheckBox checkBoxMyobItemId;
        private System.Windows.Forms.CheckBox checkBoxMyobInvoiceNumber;
        private System.Windows.Forms.CheckBox checkBoxCustomerIDMyob;
        private System.Windows.Forms.Panel panelPurchaseOrder;
        private System.Windows.Forms.Label labelFromPurchaseNumber;
        private System.Windows.Forms.TextBox textBoxFromPurchaseNumber;
        private System.Windows.Forms.Label labelToPurchaseNumber;
        private System.Windows.Forms.TextBox textBoxToPurchaseNumber;
        private System.Windows.Forms.Panel panelItemID;
        private System.Windows.Forms.Label labelItemIdFrom;
        private System.Windows.Forms.TextBox textBoxFromItemId;
        private System.Windows.Forms.Label labelToItemID;
        private System.Windows.Forms.TextBox textBoxToItemID;
        private System.Windows.Forms.Label labelDataType;
        private System.Windows.Forms.ComboBox comboBoxDatatype;
        private System.Windows.Forms.TabPage tabPageFileImport;
        private System.Windows.Forms.Button buttonOption;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.GroupBox groupBoxDataMapping;
        private System.Windows.Forms.LinkLabel linkLabelLearnMore;
        private System.Windows.Forms.Button buttonMapping;
        private System.Windows.Forms.ComboBox comboBoxMappings;
        private System.Windows.Forms.Label labelChooseMapping;
        private System.Windows.Forms.Label labelDataMapingInfo;
        private System.Windows.Forms.GroupBox groupBoxFileImport;
        private System.Windows.Forms.Button buttonBrowseFile;
        private System.Windows.Forms.TextBox textBoxFileName;
        private System.Windows.Forms.CheckBox checkBoxHasHeaders;
        private System.Windows.Forms.Label labelFile;
        private System.Windows.Forms.GroupBox groupBoxExcelSheet;
        private System.Windows.Forms.Label labelChooseWorkBook;
        private System.Windows.Forms.ComboBox comboBoxWorkSheet;
        private System.Windows.Forms.GroupBox groupBoxFileDelimiter;
        private System.Windows.Forms.RadioButton radioButtonFixed;
        private System.Windows.Forms.RadioButton radioButtonTab;
        private System.Windows.Forms.RadioButton radioButtonPipe;
        private System.Windows.Forms.RadioButton radioButtoncomma;
        private System.Windows.Forms.Button buttonImport;
        private System.Windows.Forms.TabPage tabPageConnection;
        private System.Windows.Forms.GroupBox groupBoxMYOB;
        private System.Windows.Forms.LinkLabel linkLabelMYOB;
        private System.Windows.Forms.Panel panelMYOBCon;
        private System.Windows.Forms.RadioButton radioButtonConnectionWithDsn;
        private System.Windows.Forms.RadioButton radioButtonConnectioWithoutDSN;
        private System.Windows.Forms.Label labelSelectOption;
        private System.Windows.Forms.GroupBox groupBoxMYOBWithoutDSN;
        private System.Windows.Forms.Button buttonConnectMYOB;
        private System.Windows.Forms.Button buttonAppBrowse;
        private System.Windows.Forms.TextBox textBoxMYOBApp;
        private System.Windows.Forms.Label labelMYOBApp;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textBoxUserName;
        private System.Windows.Forms.Label labelUserName;
        private System.Windows.Forms.Label labelSelectMYOBFile;
        private System.Windows.Forms.Button buttonMYOBbrowse;
        private System.Windows.Forms.TextBox textBoxMYOBFile;
        private System.Windows.Forms.GroupBox groupBoxConnectMYOBWithDsn;
        private System.Windows.Forms.ComboBox comboBoxMYOBOdbc;
        private System.Windows.Forms.Button buttonMYOBConnectDSN;
        private System.Windows.Forms.Label labelMYOBDSNname;
        private System.Windows.Forms.GroupBox groupBoxQuickBooks;
        private System.Windows.Forms.LinkLabel linkLabelQB;
        private System.Windows.Forms.Button buttonQuickBooksConnect;
        private System.Windows.Forms.TabControl tabControltabHolder;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.BindingSource bindingSourcePreviewData;
        private System.Windows.Forms.RadioButton radioButtonDuplicate;
        private System.Windows.Forms.RadioButton radioButtonOverwrite;
        private System.Windows.Forms.RadioButton radioButtonSkip;
        private System.Windows.Forms.GroupBox groupBoxNewOptions;
        private System.Windows.Forms.CheckBox checkBoxAutoNumbering;
        private System.Windows.Forms.CheckBox checkBoxAddressDetails;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Custom label whose Text is read and written through the growLabel property.
        /// </summary>
        private GrowLabel growLabelQBCompanyFile;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.Label labelMessageID;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripAddTo;
        private System.Windows.Forms.ToolStripMenuItem AxisToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private Telerik.WinControls.UI.RadMenuItem radMenuItemMailSettings;
        private Telerik.WinControls.UI.RadMenuItem radMenuItemTradingPartner;
        private Telerik.WinControls.UI.RadMenuItem radMenuItemSendReceive;
        private Telerik.WinControls.UI.RadMenuItem radMenuItemRules;
        private Telerik.WinControls.UI.RadMenuItem radMenuItemMonitor;
        private Telerik.WinControls.UI.RadMenuItem radMenuItemRefresh;
        private Telerik.WinControls.UI.RadMenu radMenuEDI;
        private Telerik.WinControls.UI.RadSplitContainer radSplitContainer1;
        private Telerik.WinControls.UI.SplitPanel splitPanel1;
        private Telerik.WinControls.UI.SplitPanel splitPanel2;
        private Telerik.WinControls.UI.RadSplitContainer radSplitContainer2;
        private Telerik.WinControls.UI.SplitPanel splitPanel3;
        private Telerik.WinControls.UI.SplitPanel splitPanel4;
        private Telerik.WinControls.UI.RadGridView radGridViewEDI;
        private Telerik.WinControls.UI.RadPanel radPanelEDI;
        private Telerik.WinControls.UI.RadLabel radLabelSubjectOut;
        private Telerik.WinControls.UI.RadLabel radLabelFrom1;
        private Telerik.WinControls.UI.RadButton radButtonSend;
        private Telerik.WinControls.UI.RadButton radButtonCc;
        private Telerik.WinControls.UI.RadButton radButtonTo;
        private Telerik.WinControls.UI.RadButton radButtonSaveDraft;
        private Telerik.WinControls.UI.RadLabel radLabelSubject1;
        private Telerik.WinControls.UI.RadLabel radLabelCc1;
        private Telerik.WinControls.UI.RadLabel radLabelSubject;
        private Telerik.WinControls.UI.RadLabel radLabelCc;
        private Telerik.WinControls.UI.RadLabel radLabelFrom;
        private Telerik.WinControls.UI.RadPanel radPanelAttachment;
        private Telerik.WinControls.UI.RadTextBox radTextBoxSubject;
        private Telerik.WinControls.UI.RadTextBox radTextBoxCc;
        private Telerik.WinControls.UI.RadTextBox radTextBoxTo;
        private Telerik.WinControls.UI.RadTextBox radTextBoxMailData;
        private Telerik.WinControls.UI.RadLabel radLabelAttachment;
        private System.Windows.Forms.Button butttonOpenlogs;
        private System.Windows.Forms.CheckBox checkBoxSend;
        /// <summary>
        /// Started by timer_Tick on each enabled tick; a run already in progress causes that tick's
        /// start request to be dropped.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorkerAutomaticSendReceive;
        private System.Windows.Forms.NotifyIcon notifyIconRecievedMessages;
        private System.Windows.Forms.Label LabelNodeSearch;
        private System.Windows.Forms.ToolStripMenuItem deleteMessageToolStripMenuItem;
        private System.Windows.Forms.ComboBox comboBoxEntityFilter;
        private System.Windows.Forms.CheckBox checkBoxEntityFilter;
        private System.Windows.Forms.DataGridView dataGridViewDataPreview;
        private System.Windows.Forms.ComboBox comboBoxXmlPreviewTable;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripDeleteRows;
        private System.Windows.Forms.ToolStripMenuItem deleteRowsToolStripMenuItem;
        private System.Windows.Forms.Button buttonPreview;
        private System.Windows.Forms.Button buttonExportMapping;
        private System.Windows.Forms.SaveFileDialog saveFileDialogExportMapping;
        private System.Windows.Forms.ComboBox comboBoxImportStatement;
        private System.Windows.Forms.GroupBox groupBoxStatementImport;
        private System.Windows.Forms.Label labelCodingTemplate;
        private System.Windows.Forms.Label labelImportStatement;
        private System.Windows.Forms.Button buttonPreviewImportStatement;
        private System.Windows.Forms.CheckBox checkBoxSelectAll;
        private System.Windows.Forms.Panel panelImport;
        private System.Windows.Forms.Panel panelSelectAll;
        /// <summary>
        /// Public, so code outside this class can read or change the selected coding template
        /// directly.
        /// </summary>
        public System.Windows.Forms.ComboBox comboBoxCodingTemplate;
        private System.Windows.Forms.Panel panelGrid;
        private System.Windows.Forms.DataGridView dataGridViewResult;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColumnCheckBox;
        private Telerik.WinControls.UI.RadTreeView radTreeViewEDI;
        private System.Windows.Forms.CheckBox checkBoxReportType;
        private System.Windows.Forms.ComboBox comboBoxReportType;
        private System.Windows.Forms.ComboBox comboBoxAccountTypeFilter;
        private System.Windows.Forms.Label labelAccountType;
        #endregion
    }
}
