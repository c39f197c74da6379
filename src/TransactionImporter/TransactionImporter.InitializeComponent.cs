/*
 * Second part of the main window class: the layout method creates and places every control of the
 * five tabs, the status strip, the context menus and the background workers without joining any
 * event, and SubscribeToEvents then attaches every handler in one place. A control added to the
 * layout therefore gets no handler until a line is added to SubscribeToEvents. Several groups
 * start hidden or disabled in the layout, among them both connection boxes, the export filter, the
 * result grid and the mailbox grid, so it is their handlers that reveal or enable them. The
 * mailbox tree receives its fixed folder nodes at the end of the layout.
 */
namespace TransactionImporter
{
    public partial class TransactionImporter
    {
        #region Controls the handlers name
        /// <summary>
        /// Sits on the About tab beside the support link; its LinkClicked handler is joined
        /// together with the other About links.
        /// </summary>
        private System.Windows.Forms.LinkLabel linkLabelChat;
        private System.Windows.Forms.Button buttonQuickBooksFile;
        /// <summary>
        /// Sits on the File import tab at the right end of the row above the preview grid.
        /// </summary>
        private System.Windows.Forms.LinkLabel linkLabelWatchOnline;
        /// <summary>
        /// These three items are placed on toolStripEDI, a plain ToolStrip rather than a menu, and
        /// name the same folders as the three child nodes of the tree's Mailbox node.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem inboxToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem outboxToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sentItemsToolStripMenuItem;
        /// <summary>
        /// Send/Receive, Rules, Monitor and Refresh each exist twice, here on toolStripEDI and as
        /// items of radMenuEDI, and each copy has its own Click handler.
        /// </summary>
        private System.Windows.Forms.ToolStripButton toolStripButtonSendReceive;
        private System.Windows.Forms.ToolStripButton toolStripButtonRules;
        private System.Windows.Forms.ToolStripButton toolStripButtonMonitor;
        /// <summary>
        /// A label rather than a button, yet its Click event is handled like the buttons beside it.
        /// </summary>
        private System.Windows.Forms.ToolStripLabel toolStripLabelRefresh;
        private System.Windows.Forms.ToolStrip toolStripEDI;
        /// <summary>
        /// Docked to fill the same split panel as radGridViewEDI but hidden at start, so the grid
        /// shown first is radGridViewEDI; only its MouseDoubleClick event is handled.
        /// </summary>
        private System.Windows.Forms.DataGridView dataGridViewMailbox;
        /// <summary>
        /// The three attachment links sit side by side at x 90, 290 and 490 in the attachment
        /// panel, start with no text, and are wired through Click rather than LinkClicked.
        /// </summary>
        private System.Windows.Forms.LinkLabel labelAttachInbox;
        private System.Windows.Forms.LinkLabel labelAttachOut;
        private System.Windows.Forms.LinkLabel labelAttachSent;
        /// <summary>
        /// The second of the three licence buttons on the About tab.
        /// </summary>
        private System.Windows.Forms.Button buttonProductLicenseInfo;
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Creates the main window's controls and places them on the five tabs: Connection,
        /// File import, Export, EDI and About. SubscribeToEvents joins their handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControltabHolder = new System.Windows.Forms.TabControl();
            this.statusStripRewardsStatus = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelConnectionStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelProduct = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelMajorVersion = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelMinorVersion = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelCountry = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBarIndicator = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.tabPageConnection = new System.Windows.Forms.TabPage();
            this.tabPageFileImport = new System.Windows.Forms.TabPage();
            this.tabPageExport = new System.Windows.Forms.TabPage();
            this.tabPageEDI = new System.Windows.Forms.TabPage();
            this.tabPageAbout = new System.Windows.Forms.TabPage();
            this.groupBoxQuickBooks = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.growLabelQBCompanyFile = new GrowLabel();
            this.buttonQuickBooksFile = new System.Windows.Forms.Button();
            this.buttonQuickBooksConnect = new System.Windows.Forms.Button();
            this.linkLabelQB = new System.Windows.Forms.LinkLabel();
            this.groupBoxMYOB = new System.Windows.Forms.GroupBox();
            this.labelSelectOption = new System.Windows.Forms.Label();
            this.panelMYOBCon = new System.Windows.Forms.Panel();
            this.radioButtonConnectionWithDsn = new System.Windows.Forms.RadioButton();
            this.radioButtonConnectioWithoutDSN = new System.Windows.Forms.RadioButton();
            this.linkLabelMYOB = new System.Windows.Forms.LinkLabel();
            this.groupBoxConnectMYOBWithDsn = new System.Windows.Forms.GroupBox();
            this.labelMYOBDSNname = new System.Windows.Forms.Label();
            this.comboBoxMYOBOdbc = new System.Windows.Forms.ComboBox();
            this.buttonMYOBConnectDSN = new System.Windows.Forms.Button();
            this.groupBoxMYOBWithoutDSN = new System.Windows.Forms.GroupBox();
            this.labelSelectMYOBFile = new System.Windows.Forms.Label();
            this.textBoxMYOBFile = new System.Windows.Forms.TextBox();
            this.buttonMYOBbrowse = new System.Windows.Forms.Button();
            this.labelUserName = new System.Windows.Forms.Label();
            this.textBoxUserName = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.labelMYOBApp = new System.Windows.Forms.Label();
            this.textBoxMYOBApp = new System.Windows.Forms.TextBox();
            this.buttonAppBrowse = new System.Windows.Forms.Button();
            this.buttonConnectMYOB = new System.Windows.Forms.Button();
            this.groupBoxFileImport = new System.Windows.Forms.GroupBox();
            this.labelFile = new System.Windows.Forms.Label();
            this.textBoxFileName = new System.Windows.Forms.TextBox();
            this.buttonBrowseFile = new System.Windows.Forms.Button();
            this.checkBoxHasHeaders = new System.Windows.Forms.CheckBox();
            this.groupBoxExcelSheet = new System.Windows.Forms.GroupBox();
            this.labelChooseWorkBook = new System.Windows.Forms.Label();
            this.comboBoxWorkSheet = new System.Windows.Forms.ComboBox();
            this.groupBoxFileDelimiter = new System.Windows.Forms.GroupBox();
            this.radioButtoncomma = new System.Windows.Forms.RadioButton();
            this.radioButtonTab = new System.Windows.Forms.RadioButton();
            this.radioButtonPipe = new System.Windows.Forms.RadioButton();
            this.radioButtonFixed = new System.Windows.Forms.RadioButton();
            this.groupBoxDataMapping = new System.Windows.Forms.GroupBox();
            this.labelDataMapingInfo = new System.Windows.Forms.Label();
            this.labelChooseMapping = new System.Windows.Forms.Label();
            this.comboBoxMappings = new System.Windows.Forms.ComboBox();
            this.buttonMapping = new System.Windows.Forms.Button();
            this.buttonPreview = new System.Windows.Forms.Button();
            this.buttonExportMapping = new System.Windows.Forms.Button();
            this.linkLabelLearnMore = new System.Windows.Forms.LinkLabel();
            this.groupBoxStatementImport = new System.Windows.Forms.GroupBox();
            this.labelImportStatement = new System.Windows.Forms.Label();
            this.comboBoxImportStatement = new System.Windows.Forms.ComboBox();
            this.labelCodingTemplate = new System.Windows.Forms.Label();
            this.comboBoxCodingTemplate = new System.Windows.Forms.ComboBox();
            this.buttonPreviewImportStatement = new System.Windows.Forms.Button();
            this.comboBoxXmlPreviewTable = new System.Windows.Forms.ComboBox();
            this.linkLabelWatchOnline = new System.Windows.Forms.LinkLabel();
            this.panelGrid = new System.Windows.Forms.Panel();
            this.dataGridViewDataPreview = new System.Windows.Forms.DataGridView();
            this.groupBoxNewOptions = new System.Windows.Forms.GroupBox();
            this.radioButtonDuplicate = new System.Windows.Forms.RadioButton();
            this.radioButtonOverwrite = new System.Windows.Forms.RadioButton();
            this.radioButtonSkip = new System.Windows.Forms.RadioButton();
            this.checkBoxAutoNumbering = new System.Windows.Forms.CheckBox();
            this.checkBoxAddressDetails = new System.Windows.Forms.CheckBox();
            this.panelImport = new System.Windows.Forms.Panel();
            this.buttonImport = new System.Windows.Forms.Button();
            this.buttonOption = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.groupBoxExportCriteria = new System.Windows.Forms.GroupBox();
            this.labelDataType = new System.Windows.Forms.Label();
            this.comboBoxDatatype = new System.Windows.Forms.ComboBox();
            this.checkBoxAppendItems = new System.Windows.Forms.CheckBox();
            this.checkBoxUpdatednewnames = new System.Windows.Forms.CheckBox();
            this.groupBoxFilter = new System.Windows.Forms.GroupBox();
            this.checkBoxLastExport = new System.Windows.Forms.CheckBox();
            this.checkBoxDaterange = new System.Windows.Forms.CheckBox();
            this.panelDateRange = new System.Windows.Forms.Panel();
            this.labelFromdate = new System.Windows.Forms.Label();
            this.dateTimePickerFrom = new System.Windows.Forms.DateTimePicker();
            this.labelToDate = new System.Windows.Forms.Label();
            this.dateTimePickerTo = new System.Windows.Forms.DateTimePicker();
            this.checkBoxRefnumber = new System.Windows.Forms.CheckBox();
            this.checkBoxCustomerIDMyob = new System.Windows.Forms.CheckBox();
            this.checkBoxMyobItemId = new System.Windows.Forms.CheckBox();
            this.checkBoxMyobInvoiceNumber = new System.Windows.Forms.CheckBox();
            this.checkBoxPurchaseNumber = new System.Windows.Forms.CheckBox();
            this.panelRefNumber = new System.Windows.Forms.Panel();
            this.labelFromRefNum = new System.Windows.Forms.Label();
            this.textBoxFromRefnumber = new System.Windows.Forms.TextBox();
            this.labelToRefNum = new System.Windows.Forms.Label();
            this.textBoxToRefNumber = new System.Windows.Forms.TextBox();
            this.panelCustomerID = new System.Windows.Forms.Panel();
            this.labelFromCustId = new System.Windows.Forms.Label();
            this.textBoxFromCustomerID = new System.Windows.Forms.TextBox();
            this.labelToCustID = new System.Windows.Forms.Label();
            this.textBoxToCustomerID = new System.Windows.Forms.TextBox();
            this.panelItemID = new System.Windows.Forms.Panel();
            this.labelItemIdFrom = new System.Windows.Forms.Label();
            this.textBoxFromItemId = new System.Windows.Forms.TextBox();
            this.labelToItemID = new System.Windows.Forms.Label();
            this.textBoxToItemID = new System.Windows.Forms.TextBox();
            this.panelSalesOrder = new System.Windows.Forms.Panel();
            this.labelFromSalesOrder = new System.Windows.Forms.Label();
            this.textBoxFromInvoiceNumber = new System.Windows.Forms.TextBox();
            this.labelToSalesOrder = new System.Windows.Forms.Label();
            this.textBoxToInvoiceNumber = new System.Windows.Forms.TextBox();
            this.panelPurchaseOrder = new System.Windows.Forms.Panel();
            this.labelFromPurchaseNumber = new System.Windows.Forms.Label();
            this.textBoxFromPurchaseNumber = new System.Windows.Forms.TextBox();
            this.labelToPurchaseNumber = new System.Windows.Forms.Label();
            this.textBoxToPurchaseNumber = new System.Windows.Forms.TextBox();
            this.checkBoxEntityFilter = new System.Windows.Forms.CheckBox();
            this.comboBoxEntityFilter = new System.Windows.Forms.ComboBox();
            this.checkBoxReportType = new System.Windows.Forms.CheckBox();
            this.comboBoxReportType = new System.Windows.Forms.ComboBox();
            this.labelAccountType = new System.Windows.Forms.Label();
            this.comboBoxAccountTypeFilter = new System.Windows.Forms.ComboBox();
            this.panelPaidStatus = new System.Windows.Forms.Panel();
            this.checkBoxPaidStatus = new System.Windows.Forms.CheckBox();
            this.comboBoxPaidStatus = new System.Windows.Forms.ComboBox();
            this.buttonGet = new System.Windows.Forms.Button();
            this.buttonClear = new System.Windows.Forms.Button();
            this.groupBoxResults = new System.Windows.Forms.GroupBox();
            this.panelSelectAll = new System.Windows.Forms.Panel();
            this.checkBoxSelectAll = new System.Windows.Forms.CheckBox();
            this.dataGridViewResult = new System.Windows.Forms.DataGridView();
            this.ColumnCheckBox = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.groupBoxExportFormat = new System.Windows.Forms.GroupBox();
            this.labelExportformat = new System.Windows.Forms.Label();
            this.comboBoxExportFormat = new System.Windows.Forms.ComboBox();
            this.checkBoxSend = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancelExport = new System.Windows.Forms.Button();
            this.radSplitContainer1 = new Telerik.WinControls.UI.RadSplitContainer();
            this.toolStripEDI = new System.Windows.Forms.ToolStrip();
            this.radMenuEDI = new Telerik.WinControls.UI.RadMenu();
            this.radMenuItemMailSettings = new Telerik.WinControls.UI.RadMenuItem();
            this.radMenuItemTradingPartner = new Telerik.WinControls.UI.RadMenuItem();
            this.radMenuItemSendReceive = new Telerik.WinControls.UI.RadMenuItem();
            this.radMenuItemRules = new Telerik.WinControls.UI.RadMenuItem();
            this.radMenuItemMonitor = new Telerik.WinControls.UI.RadMenuItem();
            this.radMenuItemRefresh = new Telerik.WinControls.UI.RadMenuItem();
            this.inboxToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.outboxToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sentItemsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonSendReceive = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRules = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonMonitor = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabelRefresh = new System.Windows.Forms.ToolStripLabel();
            this.splitPanel1 = new Telerik.WinControls.UI.SplitPanel();
            this.splitPanel2 = new Telerik.WinControls.UI.SplitPanel();
            this.radTreeViewEDI = new Telerik.WinControls.UI.RadTreeView();
            this.radSplitContainer2 = new Telerik.WinControls.UI.RadSplitContainer();
            this.splitPanel3 = new Telerik.WinControls.UI.SplitPanel();
            this.splitPanel4 = new Telerik.WinControls.UI.SplitPanel();
            this.radGridViewEDI = new Telerik.WinControls.UI.RadGridView();
            this.dataGridViewMailbox = new System.Windows.Forms.DataGridView();
            this.labelMailCount = new System.Windows.Forms.Label();
            this.labelFolderType = new System.Windows.Forms.Label();
            this.radPanelEDI = new Telerik.WinControls.UI.RadPanel();
            this.radButtonTo = new Telerik.WinControls.UI.RadButton();
            this.radTextBoxTo = new Telerik.WinControls.UI.RadTextBox();
            this.radButtonCc = new Telerik.WinControls.UI.RadButton();
            this.radTextBoxCc = new Telerik.WinControls.UI.RadTextBox();
            this.radLabelSubject = new Telerik.WinControls.UI.RadLabel();
            this.radTextBoxSubject = new Telerik.WinControls.UI.RadTextBox();
            this.radLabelFrom = new Telerik.WinControls.UI.RadLabel();
            this.radLabelFrom1 = new Telerik.WinControls.UI.RadLabel();
            this.radLabelCc = new Telerik.WinControls.UI.RadLabel();
            this.radLabelCc1 = new Telerik.WinControls.UI.RadLabel();
            this.radLabelSubject1 = new Telerik.WinControls.UI.RadLabel();
            this.radLabelSubjectOut = new Telerik.WinControls.UI.RadLabel();
            this.radTextBoxMailData = new Telerik.WinControls.UI.RadTextBox();
            this.radPanelAttachment = new Telerik.WinControls.UI.RadPanel();
            this.radLabelAttachment = new Telerik.WinControls.UI.RadLabel();
            this.labelAttachInbox = new System.Windows.Forms.LinkLabel();
            this.labelAttachOut = new System.Windows.Forms.LinkLabel();
            this.labelAttachSent = new System.Windows.Forms.LinkLabel();
            this.radButtonSaveDraft = new Telerik.WinControls.UI.RadButton();
            this.radButtonSend = new Telerik.WinControls.UI.RadButton();
            this.butttonOpenlogs = new System.Windows.Forms.Button();
            this.labelMessageID = new System.Windows.Forms.Label();
            this.LabelNodeSearch = new System.Windows.Forms.Label();
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
            this.groupBoxInfo = new System.Windows.Forms.GroupBox();
            this.labelProductName = new System.Windows.Forms.Label();
            this.labelbuild = new System.Windows.Forms.Label();
            this.labelBN = new System.Windows.Forms.Label();
            this.labelCopy = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.linkLabelZed = new System.Windows.Forms.LinkLabel();
            this.label3 = new System.Windows.Forms.Label();
            this.linkLabelSupport = new System.Windows.Forms.LinkLabel();
            this.linkLabelChat = new System.Windows.Forms.LinkLabel();
            this.label4 = new System.Windows.Forms.Label();
            this.linkLabelBuy = new System.Windows.Forms.LinkLabel();
            this.groupBoxlicense = new System.Windows.Forms.GroupBox();
            this.buttonLicenseInfo = new System.Windows.Forms.Button();
            this.buttonProductLicenseInfo = new System.Windows.Forms.Button();
            this.buttonReactivateLicense = new System.Windows.Forms.Button();
            this.contextMenuStripAddTo = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.AxisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteMessageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripDeleteRows = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteRowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTipInfo = new System.Windows.Forms.ToolTip(this.components);
            this.notifyIconRecievedMessages = new System.Windows.Forms.NotifyIcon(this.components);
            this.bindingSourcePreviewData = new System.Windows.Forms.BindingSource(this.components);
            this.openFileDialogBrowseFile = new System.Windows.Forms.OpenFileDialog();
            this.saveExportedDialog = new System.Windows.Forms.SaveFileDialog();
            this.saveFileDialogExportMapping = new System.Windows.Forms.SaveFileDialog();
            this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.backgroundWorkerQBItemLoader = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerExportData = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerStartupProcessLoader = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerProcessLoader = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerAutomaticSendReceive = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerSendRecieveLoader = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // tabControltabHolder
            // 
            this.tabControltabHolder.Name = "tabControltabHolder";
            this.tabControltabHolder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControltabHolder.Controls.Add(this.tabPageConnection);
            this.tabControltabHolder.Controls.Add(this.tabPageFileImport);
            this.tabControltabHolder.Controls.Add(this.tabPageExport);
            this.tabControltabHolder.Controls.Add(this.tabPageEDI);
            this.tabControltabHolder.Controls.Add(this.tabPageAbout);
            // 
            // statusStripRewardsStatus
            // 
            this.statusStripRewardsStatus.Name = "statusStripRewardsStatus";
            this.statusStripRewardsStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelConnectionStatus,
            this.toolStripStatusLabelProduct,
            this.toolStripStatusLabelMajorVersion,
            this.toolStripStatusLabelMinorVersion,
            this.toolStripStatusLabelCountry,
            this.toolStripStatusLabel1,
            this.toolStripStatusLabel2,
            this.toolStripStatusLabel3,
            this.toolStripProgressBarIndicator,
            this.toolStripProgressBar1});
            // 
            // toolStripStatusLabelConnectionStatus
            // 
            this.toolStripStatusLabelConnectionStatus.Name = "toolStripStatusLabelConnectionStatus";
            // 
            // toolStripStatusLabelProduct
            // 
            this.toolStripStatusLabelProduct.Name = "toolStripStatusLabelProduct";
            // 
            // toolStripStatusLabelMajorVersion
            // 
            this.toolStripStatusLabelMajorVersion.Name = "toolStripStatusLabelMajorVersion";
            // 
            // toolStripStatusLabelMinorVersion
            // 
            this.toolStripStatusLabelMinorVersion.Name = "toolStripStatusLabelMinorVersion";
            // 
            // toolStripStatusLabelCountry
            // 
            this.toolStripStatusLabelCountry.Name = "toolStripStatusLabelCountry";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            // 
            // toolStripProgressBarIndicator
            // 
            this.toolStripProgressBarIndicator.Name = "toolStripProgressBarIndicator";
            this.toolStripProgressBarIndicator.Visible = false;
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Visible = false;
            // 
            // tabPageConnection
            // 
            this.tabPageConnection.Name = "tabPageConnection";
            this.tabPageConnection.Text = "Connection";
            this.tabPageConnection.Controls.Add(this.groupBoxQuickBooks);
            this.tabPageConnection.Controls.Add(this.groupBoxMYOB);
            // 
            // tabPageFileImport
            // 
            this.tabPageFileImport.Name = "tabPageFileImport";
            this.tabPageFileImport.Text = "File import";
            this.tabPageFileImport.Controls.Add(this.groupBoxFileImport);
            this.tabPageFileImport.Controls.Add(this.groupBoxDataMapping);
            this.tabPageFileImport.Controls.Add(this.groupBoxStatementImport);
            this.tabPageFileImport.Controls.Add(this.comboBoxXmlPreviewTable);
            this.tabPageFileImport.Controls.Add(this.linkLabelWatchOnline);
            this.tabPageFileImport.Controls.Add(this.panelGrid);
            this.tabPageFileImport.Controls.Add(this.groupBoxNewOptions);
            this.tabPageFileImport.Controls.Add(this.panelImport);
            // 
            // tabPageExport
            // 
            this.tabPageExport.Name = "tabPageExport";
            this.tabPageExport.Text = "Export";
            this.tabPageExport.Controls.Add(this.groupBoxExportCriteria);
            this.tabPageExport.Controls.Add(this.groupBoxResults);
            // 
            // tabPageEDI
            // 
            this.tabPageEDI.Name = "tabPageEDI";
            this.tabPageEDI.Text = "EDI";
            this.tabPageEDI.Controls.Add(this.radSplitContainer1);
            this.tabPageEDI.Controls.Add(this.toolStripEDI);
            this.tabPageEDI.Controls.Add(this.radMenuEDI);
            // 
            // tabPageAbout
            // 
            this.tabPageAbout.Name = "tabPageAbout";
            this.tabPageAbout.Text = "About";
            this.tabPageAbout.Controls.Add(this.pictureBoxLogo);
            this.tabPageAbout.Controls.Add(this.groupBoxInfo);
            this.tabPageAbout.Controls.Add(this.groupBoxlicense);
            // 
            // groupBoxQuickBooks
            // 
            this.groupBoxQuickBooks.Location = new System.Drawing.Point(10, 10);
            this.groupBoxQuickBooks.Name = "groupBoxQuickBooks";
            this.groupBoxQuickBooks.Size = new System.Drawing.Size(860, 115);
            this.groupBoxQuickBooks.Text = "QuickBooks";
            this.groupBoxQuickBooks.Controls.Add(this.label1);
            this.groupBoxQuickBooks.Controls.Add(this.growLabelQBCompanyFile);
            this.groupBoxQuickBooks.Controls.Add(this.buttonQuickBooksFile);
            this.groupBoxQuickBooks.Controls.Add(this.buttonQuickBooksConnect);
            this.groupBoxQuickBooks.Controls.Add(this.linkLabelQB);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(15, 28);
            this.label1.Name = "label1";
            this.label1.Text = "Company file :";
            this.label1.AutoSize = true;
            // 
            // growLabelQBCompanyFile
            // 
            this.growLabelQBCompanyFile.Location = new System.Drawing.Point(110, 28);
            this.growLabelQBCompanyFile.Name = "growLabelQBCompanyFile";
            this.growLabelQBCompanyFile.Size = new System.Drawing.Size(560, 20);
            this.growLabelQBCompanyFile.Text = "Not connected to QuickBooks";
            // 
            // buttonQuickBooksFile
            // 
            this.buttonQuickBooksFile.Location = new System.Drawing.Point(740, 22);
            this.buttonQuickBooksFile.Name = "buttonQuickBooksFile";
            this.buttonQuickBooksFile.Size = new System.Drawing.Size(100, 25);
            this.buttonQuickBooksFile.Text = "Browse...";
            // 
            // buttonQuickBooksConnect
            // 
            this.buttonQuickBooksConnect.Location = new System.Drawing.Point(740, 55);
            this.buttonQuickBooksConnect.Name = "buttonQuickBooksConnect";
            this.buttonQuickBooksConnect.Size = new System.Drawing.Size(100, 25);
            this.buttonQuickBooksConnect.Text = "Connect";
            // 
            // linkLabelQB
            // 
            this.linkLabelQB.Location = new System.Drawing.Point(15, 85);
            this.linkLabelQB.Name = "linkLabelQB";
            this.linkLabelQB.Text = "Unable to connect to QuickBooks?";
            this.linkLabelQB.AutoSize = true;
            // 
            // groupBoxMYOB
            // 
            this.groupBoxMYOB.Location = new System.Drawing.Point(10, 135);
            this.groupBoxMYOB.Name = "groupBoxMYOB";
            this.groupBoxMYOB.Size = new System.Drawing.Size(860, 290);
            this.groupBoxMYOB.Text = "MYOB";
            this.groupBoxMYOB.Controls.Add(this.labelSelectOption);
            this.groupBoxMYOB.Controls.Add(this.panelMYOBCon);
            this.groupBoxMYOB.Controls.Add(this.linkLabelMYOB);
            this.groupBoxMYOB.Controls.Add(this.groupBoxConnectMYOBWithDsn);
            this.groupBoxMYOB.Controls.Add(this.groupBoxMYOBWithoutDSN);
            // 
            // labelSelectOption
            // 
            this.labelSelectOption.Location = new System.Drawing.Point(15, 28);
            this.labelSelectOption.Name = "labelSelectOption";
            this.labelSelectOption.Text = "Connect :";
            this.labelSelectOption.AutoSize = true;
            // 
            // panelMYOBCon
            // 
            this.panelMYOBCon.Location = new System.Drawing.Point(110, 20);
            this.panelMYOBCon.Name = "panelMYOBCon";
            this.panelMYOBCon.Size = new System.Drawing.Size(360, 30);
            this.panelMYOBCon.Controls.Add(this.radioButtonConnectionWithDsn);
            this.panelMYOBCon.Controls.Add(this.radioButtonConnectioWithoutDSN);
            // 
            // radioButtonConnectionWithDsn
            // 
            this.radioButtonConnectionWithDsn.Location = new System.Drawing.Point(0, 5);
            this.radioButtonConnectionWithDsn.Name = "radioButtonConnectionWithDsn";
            this.radioButtonConnectionWithDsn.Text = "With DSN";
            this.radioButtonConnectionWithDsn.AutoSize = true;
            // 
            // radioButtonConnectioWithoutDSN
            // 
            this.radioButtonConnectioWithoutDSN.Location = new System.Drawing.Point(150, 5);
            this.radioButtonConnectioWithoutDSN.Name = "radioButtonConnectioWithoutDSN";
            this.radioButtonConnectioWithoutDSN.Text = "Without DSN";
            this.radioButtonConnectioWithoutDSN.AutoSize = true;
            // 
            // linkLabelMYOB
            // 
            this.linkLabelMYOB.Location = new System.Drawing.Point(600, 28);
            this.linkLabelMYOB.Name = "linkLabelMYOB";
            this.linkLabelMYOB.Text = "Connecting to MYOB using a DSN";
            this.linkLabelMYOB.AutoSize = true;
            // 
            // groupBoxConnectMYOBWithDsn
            // 
            this.groupBoxConnectMYOBWithDsn.Location = new System.Drawing.Point(15, 60);
            this.groupBoxConnectMYOBWithDsn.Name = "groupBoxConnectMYOBWithDsn";
            this.groupBoxConnectMYOBWithDsn.Size = new System.Drawing.Size(830, 80);
            this.groupBoxConnectMYOBWithDsn.Text = "Connect with DSN";
            this.groupBoxConnectMYOBWithDsn.Visible = false;
            this.groupBoxConnectMYOBWithDsn.Controls.Add(this.labelMYOBDSNname);
            this.groupBoxConnectMYOBWithDsn.Controls.Add(this.comboBoxMYOBOdbc);
            this.groupBoxConnectMYOBWithDsn.Controls.Add(this.buttonMYOBConnectDSN);
            // 
            // labelMYOBDSNname
            // 
            this.labelMYOBDSNname.Location = new System.Drawing.Point(15, 33);
            this.labelMYOBDSNname.Name = "labelMYOBDSNname";
            this.labelMYOBDSNname.Text = "DSN name :";
            this.labelMYOBDSNname.AutoSize = true;
            // 
            // comboBoxMYOBOdbc
            // 
            this.comboBoxMYOBOdbc.Location = new System.Drawing.Point(130, 30);
            this.comboBoxMYOBOdbc.Name = "comboBoxMYOBOdbc";
            this.comboBoxMYOBOdbc.Size = new System.Drawing.Size(400, 21);
            this.comboBoxMYOBOdbc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // buttonMYOBConnectDSN
            // 
            this.buttonMYOBConnectDSN.Location = new System.Drawing.Point(640, 28);
            this.buttonMYOBConnectDSN.Name = "buttonMYOBConnectDSN";
            this.buttonMYOBConnectDSN.Size = new System.Drawing.Size(100, 25);
            this.buttonMYOBConnectDSN.Text = "Connect";
            // 
            // groupBoxMYOBWithoutDSN
            // 
            this.groupBoxMYOBWithoutDSN.Location = new System.Drawing.Point(15, 60);
            this.groupBoxMYOBWithoutDSN.Name = "groupBoxMYOBWithoutDSN";
            this.groupBoxMYOBWithoutDSN.Size = new System.Drawing.Size(830, 215);
            this.groupBoxMYOBWithoutDSN.Text = "Connect without DSN";
            this.groupBoxMYOBWithoutDSN.Visible = false;
            this.groupBoxMYOBWithoutDSN.Controls.Add(this.labelSelectMYOBFile);
            this.groupBoxMYOBWithoutDSN.Controls.Add(this.textBoxMYOBFile);
            this.groupBoxMYOBWithoutDSN.Controls.Add(this.buttonMYOBbrowse);
            this.groupBoxMYOBWithoutDSN.Controls.Add(this.labelUserName);
            this.groupBoxMYOBWithoutDSN.Controls.Add(this.textBoxUserName);
            this.groupBoxMYOBWithoutDSN.Controls.Add(this.labelPassword);
            this.groupBoxMYOBWithoutDSN.Controls.Add(this.textBoxPassword);
            this.groupBoxMYOBWithoutDSN.Controls.Add(this.labelMYOBApp);
            this.groupBoxMYOBWithoutDSN.Controls.Add(this.textBoxMYOBApp);
            this.groupBoxMYOBWithoutDSN.Controls.Add(this.buttonAppBrowse);
            this.groupBoxMYOBWithoutDSN.Controls.Add(this.buttonConnectMYOB);
            // 
            // labelSelectMYOBFile
            // 
            this.labelSelectMYOBFile.Location = new System.Drawing.Point(15, 33);
            this.labelSelectMYOBFile.Name = "labelSelectMYOBFile";
            this.labelSelectMYOBFile.Text = "Company file :";
            this.labelSelectMYOBFile.AutoSize = true;
            // 
            // textBoxMYOBFile
            // 
            this.textBoxMYOBFile.Location = new System.Drawing.Point(130, 30);
            this.textBoxMYOBFile.Name = "textBoxMYOBFile";
            this.textBoxMYOBFile.Size = new System.Drawing.Size(500, 20);
            // 
            // buttonMYOBbrowse
            // 
            this.buttonMYOBbrowse.Location = new System.Drawing.Point(640, 28);
            this.buttonMYOBbrowse.Name = "buttonMYOBbrowse";
            this.buttonMYOBbrowse.Size = new System.Drawing.Size(100, 25);
            this.buttonMYOBbrowse.Text = "Browse...";
            // 
            // labelUserName
            // 
            this.labelUserName.Location = new System.Drawing.Point(15, 68);
            this.labelUserName.Name = "labelUserName";
            this.labelUserName.Text = "User name :";
            this.labelUserName.AutoSize = true;
            // 
            // textBoxUserName
            // 
            this.textBoxUserName.Location = new System.Drawing.Point(130, 65);
            this.textBoxUserName.Name = "textBoxUserName";
            this.textBoxUserName.Size = new System.Drawing.Size(200, 20);
            // 
            // labelPassword
            // 
            this.labelPassword.Location = new System.Drawing.Point(15, 103);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Text = "Password :";
            this.labelPassword.AutoSize = true;
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new System.Drawing.Point(130, 100);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Size = new System.Drawing.Size(200, 20);
            this.textBoxPassword.PasswordChar = '*';
            // 
            // labelMYOBApp
            // 
            this.labelMYOBApp.Location = new System.Drawing.Point(15, 138);
            this.labelMYOBApp.Name = "labelMYOBApp";
            this.labelMYOBApp.Text = "MYOB application :";
            this.labelMYOBApp.AutoSize = true;
            // 
            // textBoxMYOBApp
            // 
            this.textBoxMYOBApp.Location = new System.Drawing.Point(130, 135);
            this.textBoxMYOBApp.Name = "textBoxMYOBApp";
            this.textBoxMYOBApp.Size = new System.Drawing.Size(500, 20);
            // 
            // buttonAppBrowse
            // 
            this.buttonAppBrowse.Location = new System.Drawing.Point(640, 133);
            this.buttonAppBrowse.Name = "buttonAppBrowse";
            this.buttonAppBrowse.Size = new System.Drawing.Size(100, 25);
            this.buttonAppBrowse.Text = "Browse...";
            // 
            // buttonConnectMYOB
            // 
            this.buttonConnectMYOB.Location = new System.Drawing.Point(640, 175);
            this.buttonConnectMYOB.Name = "buttonConnectMYOB";
            this.buttonConnectMYOB.Size = new System.Drawing.Size(100, 25);
            this.buttonConnectMYOB.Text = "Connect";
            // 
            // groupBoxFileImport
            // 
            this.groupBoxFileImport.Location = new System.Drawing.Point(10, 5);
            this.groupBoxFileImport.Name = "groupBoxFileImport";
            this.groupBoxFileImport.Size = new System.Drawing.Size(860, 130);
            this.groupBoxFileImport.Text = "Import file";
            this.groupBoxFileImport.Controls.Add(this.labelFile);
            this.groupBoxFileImport.Controls.Add(this.textBoxFileName);
            this.groupBoxFileImport.Controls.Add(this.buttonBrowseFile);
            this.groupBoxFileImport.Controls.Add(this.checkBoxHasHeaders);
            this.groupBoxFileImport.Controls.Add(this.groupBoxExcelSheet);
            this.groupBoxFileImport.Controls.Add(this.groupBoxFileDelimiter);
            // 
            // labelFile
            // 
            this.labelFile.Location = new System.Drawing.Point(15, 25);
            this.labelFile.Name = "labelFile";
            this.labelFile.Text = "File :";
            this.labelFile.AutoSize = true;
            // 
            // textBoxFileName
            // 
            this.textBoxFileName.Location = new System.Drawing.Point(60, 22);
            this.textBoxFileName.Name = "textBoxFileName";
            this.textBoxFileName.Size = new System.Drawing.Size(630, 20);
            // 
            // buttonBrowseFile
            // 
            this.buttonBrowseFile.Location = new System.Drawing.Point(700, 20);
            this.buttonBrowseFile.Name = "buttonBrowseFile";
            this.buttonBrowseFile.Size = new System.Drawing.Size(100, 25);
            this.buttonBrowseFile.Text = "Browse...";
            this.buttonBrowseFile.Enabled = false;
            // 
            // checkBoxHasHeaders
            // 
            this.checkBoxHasHeaders.Location = new System.Drawing.Point(60, 48);
            this.checkBoxHasHeaders.Name = "checkBoxHasHeaders";
            this.checkBoxHasHeaders.Text = "First row holds the column names";
            this.checkBoxHasHeaders.AutoSize = true;
            this.checkBoxHasHeaders.Checked = true;
            // 
            // groupBoxExcelSheet
            // 
            this.groupBoxExcelSheet.Location = new System.Drawing.Point(15, 72);
            this.groupBoxExcelSheet.Name = "groupBoxExcelSheet";
            this.groupBoxExcelSheet.Size = new System.Drawing.Size(330, 50);
            this.groupBoxExcelSheet.Text = "Worksheet";
            this.groupBoxExcelSheet.Controls.Add(this.labelChooseWorkBook);
            this.groupBoxExcelSheet.Controls.Add(this.comboBoxWorkSheet);
            // 
            // labelChooseWorkBook
            // 
            this.labelChooseWorkBook.Location = new System.Drawing.Point(10, 22);
            this.labelChooseWorkBook.Name = "labelChooseWorkBook";
            this.labelChooseWorkBook.Text = "Sheet :";
            this.labelChooseWorkBook.AutoSize = true;
            // 
            // comboBoxWorkSheet
            // 
            this.comboBoxWorkSheet.Location = new System.Drawing.Point(60, 19);
            this.comboBoxWorkSheet.Name = "comboBoxWorkSheet";
            this.comboBoxWorkSheet.Size = new System.Drawing.Size(255, 21);
            this.comboBoxWorkSheet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxWorkSheet.Enabled = false;
            // 
            // groupBoxFileDelimiter
            // 
            this.groupBoxFileDelimiter.Location = new System.Drawing.Point(355, 72);
            this.groupBoxFileDelimiter.Name = "groupBoxFileDelimiter";
            this.groupBoxFileDelimiter.Size = new System.Drawing.Size(445, 50);
            this.groupBoxFileDelimiter.Text = "Delimiter";
            this.groupBoxFileDelimiter.Controls.Add(this.radioButtoncomma);
            this.groupBoxFileDelimiter.Controls.Add(this.radioButtonTab);
            this.groupBoxFileDelimiter.Controls.Add(this.radioButtonPipe);
            this.groupBoxFileDelimiter.Controls.Add(this.radioButtonFixed);
            // 
            // radioButtoncomma
            // 
            this.radioButtoncomma.Location = new System.Drawing.Point(15, 20);
            this.radioButtoncomma.Name = "radioButtoncomma";
            this.radioButtoncomma.Text = "Comma";
            this.radioButtoncomma.AutoSize = true;
            this.radioButtoncomma.Enabled = false;
            // 
            // radioButtonTab
            // 
            this.radioButtonTab.Location = new System.Drawing.Point(120, 20);
            this.radioButtonTab.Name = "radioButtonTab";
            this.radioButtonTab.Text = "Tab";
            this.radioButtonTab.AutoSize = true;
            this.radioButtonTab.Enabled = false;
            // 
            // radioButtonPipe
            // 
            this.radioButtonPipe.Location = new System.Drawing.Point(225, 20);
            this.radioButtonPipe.Name = "radioButtonPipe";
            this.radioButtonPipe.Text = "Pipe";
            this.radioButtonPipe.AutoSize = true;
            this.radioButtonPipe.Enabled = false;
            // 
            // radioButtonFixed
            // 
            this.radioButtonFixed.Location = new System.Drawing.Point(330, 20);
            this.radioButtonFixed.Name = "radioButtonFixed";
            this.radioButtonFixed.Text = "Fixed";
            this.radioButtonFixed.AutoSize = true;
            this.radioButtonFixed.Enabled = false;
            // 
            // groupBoxDataMapping
            // 
            this.groupBoxDataMapping.Location = new System.Drawing.Point(10, 140);
            this.groupBoxDataMapping.Name = "groupBoxDataMapping";
            this.groupBoxDataMapping.Size = new System.Drawing.Size(430, 115);
            this.groupBoxDataMapping.Text = "Data mapping";
            this.groupBoxDataMapping.Controls.Add(this.labelDataMapingInfo);
            this.groupBoxDataMapping.Controls.Add(this.labelChooseMapping);
            this.groupBoxDataMapping.Controls.Add(this.comboBoxMappings);
            this.groupBoxDataMapping.Controls.Add(this.buttonMapping);
            this.groupBoxDataMapping.Controls.Add(this.buttonPreview);
            this.groupBoxDataMapping.Controls.Add(this.buttonExportMapping);
            this.groupBoxDataMapping.Controls.Add(this.linkLabelLearnMore);
            // 
            // labelDataMapingInfo
            // 
            this.labelDataMapingInfo.Location = new System.Drawing.Point(10, 18);
            this.labelDataMapingInfo.Name = "labelDataMapingInfo";
            this.labelDataMapingInfo.Size = new System.Drawing.Size(410, 28);
            this.labelDataMapingInfo.Text = "Match the columns from the import file to the corresponding fields";
            // 
            // labelChooseMapping
            // 
            this.labelChooseMapping.Location = new System.Drawing.Point(10, 53);
            this.labelChooseMapping.Name = "labelChooseMapping";
            this.labelChooseMapping.Text = "Mapping :";
            this.labelChooseMapping.AutoSize = true;
            // 
            // comboBoxMappings
            // 
            this.comboBoxMappings.Location = new System.Drawing.Point(75, 50);
            this.comboBoxMappings.Name = "comboBoxMappings";
            this.comboBoxMappings.Size = new System.Drawing.Size(215, 21);
            this.comboBoxMappings.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // buttonMapping
            // 
            this.buttonMapping.Location = new System.Drawing.Point(300, 48);
            this.buttonMapping.Name = "buttonMapping";
            this.buttonMapping.Size = new System.Drawing.Size(115, 25);
            this.buttonMapping.Text = "Mappings...";
            // 
            // buttonPreview
            // 
            this.buttonPreview.Location = new System.Drawing.Point(180, 80);
            this.buttonPreview.Name = "buttonPreview";
            this.buttonPreview.Size = new System.Drawing.Size(110, 25);
            this.buttonPreview.Text = "Preview";
            this.buttonPreview.Enabled = false;
            // 
            // buttonExportMapping
            // 
            this.buttonExportMapping.Location = new System.Drawing.Point(300, 80);
            this.buttonExportMapping.Name = "buttonExportMapping";
            this.buttonExportMapping.Size = new System.Drawing.Size(115, 25);
            this.buttonExportMapping.Text = "Export Mapping";
            // 
            // linkLabelLearnMore
            // 
            this.linkLabelLearnMore.Location = new System.Drawing.Point(10, 86);
            this.linkLabelLearnMore.Name = "linkLabelLearnMore";
            this.linkLabelLearnMore.Text = "Learn more";
            this.linkLabelLearnMore.AutoSize = true;
            // 
            // groupBoxStatementImport
            // 
            this.groupBoxStatementImport.Location = new System.Drawing.Point(450, 140);
            this.groupBoxStatementImport.Name = "groupBoxStatementImport";
            this.groupBoxStatementImport.Size = new System.Drawing.Size(420, 115);
            this.groupBoxStatementImport.Text = "Statement import";
            this.groupBoxStatementImport.Controls.Add(this.labelImportStatement);
            this.groupBoxStatementImport.Controls.Add(this.comboBoxImportStatement);
            this.groupBoxStatementImport.Controls.Add(this.labelCodingTemplate);
            this.groupBoxStatementImport.Controls.Add(this.comboBoxCodingTemplate);
            this.groupBoxStatementImport.Controls.Add(this.buttonPreviewImportStatement);
            // 
            // labelImportStatement
            // 
            this.labelImportStatement.Location = new System.Drawing.Point(10, 25);
            this.labelImportStatement.Name = "labelImportStatement";
            this.labelImportStatement.Text = "Account :";
            this.labelImportStatement.AutoSize = true;
            this.labelImportStatement.Enabled = false;
            // 
            // comboBoxImportStatement
            // 
            this.comboBoxImportStatement.Location = new System.Drawing.Point(110, 22);
            this.comboBoxImportStatement.Name = "comboBoxImportStatement";
            this.comboBoxImportStatement.Size = new System.Drawing.Size(295, 21);
            this.comboBoxImportStatement.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxImportStatement.Enabled = false;
            // 
            // labelCodingTemplate
            // 
            this.labelCodingTemplate.Location = new System.Drawing.Point(10, 55);
            this.labelCodingTemplate.Name = "labelCodingTemplate";
            this.labelCodingTemplate.Text = "Coding template :";
            this.labelCodingTemplate.AutoSize = true;
            this.labelCodingTemplate.Enabled = false;
            // 
            // comboBoxCodingTemplate
            // 
            this.comboBoxCodingTemplate.Location = new System.Drawing.Point(110, 52);
            this.comboBoxCodingTemplate.Name = "comboBoxCodingTemplate";
            this.comboBoxCodingTemplate.Size = new System.Drawing.Size(295, 21);
            this.comboBoxCodingTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCodingTemplate.Enabled = false;
            // 
            // buttonPreviewImportStatement
            // 
            this.buttonPreviewImportStatement.Location = new System.Drawing.Point(305, 80);
            this.buttonPreviewImportStatement.Name = "buttonPreviewImportStatement";
            this.buttonPreviewImportStatement.Size = new System.Drawing.Size(100, 25);
            this.buttonPreviewImportStatement.Text = "Preview";
            this.buttonPreviewImportStatement.Enabled = false;
            // 
            // comboBoxXmlPreviewTable
            // 
            this.comboBoxXmlPreviewTable.Location = new System.Drawing.Point(10, 262);
            this.comboBoxXmlPreviewTable.Name = "comboBoxXmlPreviewTable";
            this.comboBoxXmlPreviewTable.Size = new System.Drawing.Size(250, 21);
            this.comboBoxXmlPreviewTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxXmlPreviewTable.Visible = false;
            // 
            // linkLabelWatchOnline
            // 
            this.linkLabelWatchOnline.Location = new System.Drawing.Point(740, 265);
            this.linkLabelWatchOnline.Name = "linkLabelWatchOnline";
            this.linkLabelWatchOnline.Text = "Watch online tutorials";
            this.linkLabelWatchOnline.AutoSize = true;
            // 
            // panelGrid
            // 
            this.panelGrid.Location = new System.Drawing.Point(10, 288);
            this.panelGrid.Name = "panelGrid";
            this.panelGrid.Size = new System.Drawing.Size(860, 200);
            this.panelGrid.Controls.Add(this.dataGridViewDataPreview);
            // 
            // dataGridViewDataPreview
            // 
            this.dataGridViewDataPreview.Name = "dataGridViewDataPreview";
            this.dataGridViewDataPreview.AllowDrop = true;
            this.dataGridViewDataPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // groupBoxNewOptions
            // 
            this.groupBoxNewOptions.Location = new System.Drawing.Point(10, 493);
            this.groupBoxNewOptions.Name = "groupBoxNewOptions";
            this.groupBoxNewOptions.Size = new System.Drawing.Size(600, 55);
            this.groupBoxNewOptions.Text = "Options";
            this.groupBoxNewOptions.Controls.Add(this.radioButtonDuplicate);
            this.groupBoxNewOptions.Controls.Add(this.radioButtonOverwrite);
            this.groupBoxNewOptions.Controls.Add(this.radioButtonSkip);
            this.groupBoxNewOptions.Controls.Add(this.checkBoxAutoNumbering);
            this.groupBoxNewOptions.Controls.Add(this.checkBoxAddressDetails);
            // 
            // radioButtonDuplicate
            // 
            this.radioButtonDuplicate.Location = new System.Drawing.Point(10, 22);
            this.radioButtonDuplicate.Name = "radioButtonDuplicate";
            this.radioButtonDuplicate.Text = "Duplicate";
            this.radioButtonDuplicate.AutoSize = true;
            this.radioButtonDuplicate.Checked = true;
            // 
            // radioButtonOverwrite
            // 
            this.radioButtonOverwrite.Location = new System.Drawing.Point(110, 22);
            this.radioButtonOverwrite.Name = "radioButtonOverwrite";
            this.radioButtonOverwrite.Text = "Overwrite";
            this.radioButtonOverwrite.AutoSize = true;
            // 
            // radioButtonSkip
            // 
            this.radioButtonSkip.Location = new System.Drawing.Point(215, 22);
            this.radioButtonSkip.Name = "radioButtonSkip";
            this.radioButtonSkip.Text = "Skip";
            this.radioButtonSkip.AutoSize = true;
            // 
            // checkBoxAutoNumbering
            // 
            this.checkBoxAutoNumbering.Location = new System.Drawing.Point(330, 22);
            this.checkBoxAutoNumbering.Name = "checkBoxAutoNumbering";
            this.checkBoxAutoNumbering.Text = "Auto numbering";
            this.checkBoxAutoNumbering.AutoSize = true;
            // 
            // checkBoxAddressDetails
            // 
            this.checkBoxAddressDetails.Location = new System.Drawing.Point(460, 22);
            this.checkBoxAddressDetails.Name = "checkBoxAddressDetails";
            this.checkBoxAddressDetails.Text = "Update address";
            this.checkBoxAddressDetails.AutoSize = true;
            // 
            // panelImport
            // 
            this.panelImport.Location = new System.Drawing.Point(620, 500);
            this.panelImport.Name = "panelImport";
            this.panelImport.Size = new System.Drawing.Size(250, 45);
            this.panelImport.Controls.Add(this.buttonImport);
            this.panelImport.Controls.Add(this.buttonOption);
            this.panelImport.Controls.Add(this.buttonHelp);
            // 
            // buttonImport
            // 
            this.buttonImport.Location = new System.Drawing.Point(0, 10);
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.Size = new System.Drawing.Size(80, 25);
            this.buttonImport.Text = "Import";
            this.buttonImport.Enabled = false;
            // 
            // buttonOption
            // 
            this.buttonOption.Location = new System.Drawing.Point(85, 10);
            this.buttonOption.Name = "buttonOption";
            this.buttonOption.Size = new System.Drawing.Size(80, 25);
            this.buttonOption.Text = "Options...";
            // 
            // buttonHelp
            // 
            this.buttonHelp.Location = new System.Drawing.Point(170, 10);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(80, 25);
            this.buttonHelp.Text = "Help";
            // 
            // groupBoxExportCriteria
            // 
            this.groupBoxExportCriteria.Location = new System.Drawing.Point(10, 5);
            this.groupBoxExportCriteria.Name = "groupBoxExportCriteria";
            this.groupBoxExportCriteria.Size = new System.Drawing.Size(860, 255);
            this.groupBoxExportCriteria.Text = "Export criteria";
            this.groupBoxExportCriteria.Controls.Add(this.labelDataType);
            this.groupBoxExportCriteria.Controls.Add(this.comboBoxDatatype);
            this.groupBoxExportCriteria.Controls.Add(this.checkBoxAppendItems);
            this.groupBoxExportCriteria.Controls.Add(this.checkBoxUpdatednewnames);
            this.groupBoxExportCriteria.Controls.Add(this.groupBoxFilter);
            this.groupBoxExportCriteria.Controls.Add(this.buttonGet);
            this.groupBoxExportCriteria.Controls.Add(this.buttonClear);
            // 
            // labelDataType
            // 
            this.labelDataType.Location = new System.Drawing.Point(15, 25);
            this.labelDataType.Name = "labelDataType";
            this.labelDataType.Text = "Data type :";
            this.labelDataType.AutoSize = true;
            // 
            // comboBoxDatatype
            // 
            this.comboBoxDatatype.Location = new System.Drawing.Point(100, 22);
            this.comboBoxDatatype.Name = "comboBoxDatatype";
            this.comboBoxDatatype.Size = new System.Drawing.Size(220, 21);
            this.comboBoxDatatype.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // checkBoxAppendItems
            // 
            this.checkBoxAppendItems.Location = new System.Drawing.Point(340, 24);
            this.checkBoxAppendItems.Name = "checkBoxAppendItems";
            this.checkBoxAppendItems.Text = "Append items";
            this.checkBoxAppendItems.AutoSize = true;
            this.checkBoxAppendItems.Enabled = false;
            // 
            // checkBoxUpdatednewnames
            // 
            this.checkBoxUpdatednewnames.Location = new System.Drawing.Point(470, 24);
            this.checkBoxUpdatednewnames.Name = "checkBoxUpdatednewnames";
            this.checkBoxUpdatednewnames.Text = "Updated and new names only";
            this.checkBoxUpdatednewnames.AutoSize = true;
            this.checkBoxUpdatednewnames.Enabled = false;
            // 
            // groupBoxFilter
            // 
            this.groupBoxFilter.Location = new System.Drawing.Point(15, 50);
            this.groupBoxFilter.Name = "groupBoxFilter";
            this.groupBoxFilter.Size = new System.Drawing.Size(830, 165);
            this.groupBoxFilter.Text = "Filter";
            this.groupBoxFilter.Visible = false;
            this.groupBoxFilter.Controls.Add(this.checkBoxLastExport);
            this.groupBoxFilter.Controls.Add(this.checkBoxDaterange);
            this.groupBoxFilter.Controls.Add(this.panelDateRange);
            this.groupBoxFilter.Controls.Add(this.checkBoxRefnumber);
            this.groupBoxFilter.Controls.Add(this.checkBoxCustomerIDMyob);
            this.groupBoxFilter.Controls.Add(this.checkBoxMyobItemId);
            this.groupBoxFilter.Controls.Add(this.checkBoxMyobInvoiceNumber);
            this.groupBoxFilter.Controls.Add(this.checkBoxPurchaseNumber);
            this.groupBoxFilter.Controls.Add(this.panelRefNumber);
            this.groupBoxFilter.Controls.Add(this.panelCustomerID);
            this.groupBoxFilter.Controls.Add(this.panelItemID);
            this.groupBoxFilter.Controls.Add(this.panelSalesOrder);
            this.groupBoxFilter.Controls.Add(this.panelPurchaseOrder);
            this.groupBoxFilter.Controls.Add(this.checkBoxEntityFilter);
            this.groupBoxFilter.Controls.Add(this.comboBoxEntityFilter);
            this.groupBoxFilter.Controls.Add(this.checkBoxReportType);
            this.groupBoxFilter.Controls.Add(this.comboBoxReportType);
            this.groupBoxFilter.Controls.Add(this.labelAccountType);
            this.groupBoxFilter.Controls.Add(this.comboBoxAccountTypeFilter);
            this.groupBoxFilter.Controls.Add(this.panelPaidStatus);
            // 
            // checkBoxLastExport
            // 
            this.checkBoxLastExport.Location = new System.Drawing.Point(10, 22);
            this.checkBoxLastExport.Name = "checkBoxLastExport";
            this.checkBoxLastExport.Text = "Since last export";
            this.checkBoxLastExport.AutoSize = true;
            // 
            // checkBoxDaterange
            // 
            this.checkBoxDaterange.Location = new System.Drawing.Point(10, 50);
            this.checkBoxDaterange.Name = "checkBoxDaterange";
            this.checkBoxDaterange.Text = "Date range";
            this.checkBoxDaterange.AutoSize = true;
            // 
            // panelDateRange
            // 
            this.panelDateRange.Location = new System.Drawing.Point(140, 44);
            this.panelDateRange.Name = "panelDateRange";
            this.panelDateRange.Size = new System.Drawing.Size(420, 28);
            this.panelDateRange.Enabled = false;
            this.panelDateRange.Controls.Add(this.labelFromdate);
            this.panelDateRange.Controls.Add(this.dateTimePickerFrom);
            this.panelDateRange.Controls.Add(this.labelToDate);
            this.panelDateRange.Controls.Add(this.dateTimePickerTo);
            // 
            // labelFromdate
            // 
            this.labelFromdate.Location = new System.Drawing.Point(0, 7);
            this.labelFromdate.Name = "labelFromdate";
            this.labelFromdate.Text = "From";
            this.labelFromdate.AutoSize = true;
            // 
            // dateTimePickerFrom
            // 
            this.dateTimePickerFrom.Location = new System.Drawing.Point(40, 3);
            this.dateTimePickerFrom.Name = "dateTimePickerFrom";
            this.dateTimePickerFrom.Size = new System.Drawing.Size(150, 20);
            this.dateTimePickerFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            // 
            // labelToDate
            // 
            this.labelToDate.Location = new System.Drawing.Point(210, 7);
            this.labelToDate.Name = "labelToDate";
            this.labelToDate.Text = "To";
            this.labelToDate.AutoSize = true;
            // 
            // dateTimePickerTo
            // 
            this.dateTimePickerTo.Location = new System.Drawing.Point(240, 3);
            this.dateTimePickerTo.Name = "dateTimePickerTo";
            this.dateTimePickerTo.Size = new System.Drawing.Size(150, 20);
            this.dateTimePickerTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            // 
            // checkBoxRefnumber
            // 
            this.checkBoxRefnumber.Location = new System.Drawing.Point(10, 80);
            this.checkBoxRefnumber.Name = "checkBoxRefnumber";
            this.checkBoxRefnumber.Text = "Ref number";
            this.checkBoxRefnumber.AutoSize = true;
            // 
            // checkBoxCustomerIDMyob
            // 
            this.checkBoxCustomerIDMyob.Location = new System.Drawing.Point(10, 80);
            this.checkBoxCustomerIDMyob.Name = "checkBoxCustomerIDMyob";
            this.checkBoxCustomerIDMyob.Text = "Customer ID";
            this.checkBoxCustomerIDMyob.AutoSize = true;
            this.checkBoxCustomerIDMyob.Visible = false;
            // 
            // checkBoxMyobItemId
            // 
            this.checkBoxMyobItemId.Location = new System.Drawing.Point(10, 80);
            this.checkBoxMyobItemId.Name = "checkBoxMyobItemId";
            this.checkBoxMyobItemId.Text = "Item ID";
            this.checkBoxMyobItemId.AutoSize = true;
            this.checkBoxMyobItemId.Visible = false;
            // 
            // checkBoxMyobInvoiceNumber
            // 
            this.checkBoxMyobInvoiceNumber.Location = new System.Drawing.Point(10, 80);
            this.checkBoxMyobInvoiceNumber.Name = "checkBoxMyobInvoiceNumber";
            this.checkBoxMyobInvoiceNumber.Text = "Invoice number";
            this.checkBoxMyobInvoiceNumber.AutoSize = true;
            this.checkBoxMyobInvoiceNumber.Visible = false;
            // 
            // checkBoxPurchaseNumber
            // 
            this.checkBoxPurchaseNumber.Location = new System.Drawing.Point(10, 80);
            this.checkBoxPurchaseNumber.Name = "checkBoxPurchaseNumber";
            this.checkBoxPurchaseNumber.Text = "Purchase number";
            this.checkBoxPurchaseNumber.AutoSize = true;
            this.checkBoxPurchaseNumber.Visible = false;
            // 
            // panelRefNumber
            // 
            this.panelRefNumber.Location = new System.Drawing.Point(140, 74);
            this.panelRefNumber.Name = "panelRefNumber";
            this.panelRefNumber.Size = new System.Drawing.Size(420, 28);
            this.panelRefNumber.Enabled = false;
            this.panelRefNumber.Controls.Add(this.labelFromRefNum);
            this.panelRefNumber.Controls.Add(this.textBoxFromRefnumber);
            this.panelRefNumber.Controls.Add(this.labelToRefNum);
            this.panelRefNumber.Controls.Add(this.textBoxToRefNumber);
            // 
            // labelFromRefNum
            // 
            this.labelFromRefNum.Location = new System.Drawing.Point(0, 7);
            this.labelFromRefNum.Name = "labelFromRefNum";
            this.labelFromRefNum.Text = "From";
            this.labelFromRefNum.AutoSize = true;
            // 
            // textBoxFromRefnumber
            // 
            this.textBoxFromRefnumber.Location = new System.Drawing.Point(40, 3);
            this.textBoxFromRefnumber.Name = "textBoxFromRefnumber";
            this.textBoxFromRefnumber.Size = new System.Drawing.Size(150, 20);
            // 
            // labelToRefNum
            // 
            this.labelToRefNum.Location = new System.Drawing.Point(210, 7);
            this.labelToRefNum.Name = "labelToRefNum";
            this.labelToRefNum.Text = "To";
            this.labelToRefNum.AutoSize = true;
            // 
            // textBoxToRefNumber
            // 
            this.textBoxToRefNumber.Location = new System.Drawing.Point(240, 3);
            this.textBoxToRefNumber.Name = "textBoxToRefNumber";
            this.textBoxToRefNumber.Size = new System.Drawing.Size(150, 20);
            // 
            // panelCustomerID
            // 
            this.panelCustomerID.Location = new System.Drawing.Point(140, 74);
            this.panelCustomerID.Name = "panelCustomerID";
            this.panelCustomerID.Size = new System.Drawing.Size(420, 28);
            this.panelCustomerID.Enabled = false;
            this.panelCustomerID.Visible = false;
            this.panelCustomerID.Controls.Add(this.labelFromCustId);
            this.panelCustomerID.Controls.Add(this.textBoxFromCustomerID);
            this.panelCustomerID.Controls.Add(this.labelToCustID);
            this.panelCustomerID.Controls.Add(this.textBoxToCustomerID);
            // 
            // labelFromCustId
            // 
            this.labelFromCustId.Location = new System.Drawing.Point(0, 7);
            this.labelFromCustId.Name = "labelFromCustId";
            this.labelFromCustId.Text = "From";
            this.labelFromCustId.AutoSize = true;
            // 
            // textBoxFromCustomerID
            // 
            this.textBoxFromCustomerID.Location = new System.Drawing.Point(40, 3);
            this.textBoxFromCustomerID.Name = "textBoxFromCustomerID";
            this.textBoxFromCustomerID.Size = new System.Drawing.Size(150, 20);
            // 
            // labelToCustID
            // 
            this.labelToCustID.Location = new System.Drawing.Point(210, 7);
            this.labelToCustID.Name = "labelToCustID";
            this.labelToCustID.Text = "To";
            this.labelToCustID.AutoSize = true;
            // 
            // textBoxToCustomerID
            // 
            this.textBoxToCustomerID.Location = new System.Drawing.Point(240, 3);
            this.textBoxToCustomerID.Name = "textBoxToCustomerID";
            this.textBoxToCustomerID.Size = new System.Drawing.Size(150, 20);
            // 
            // panelItemID
            // 
            this.panelItemID.Location = new System.Drawing.Point(140, 74);
            this.panelItemID.Name = "panelItemID";
            this.panelItemID.Size = new System.Drawing.Size(420, 28);
            this.panelItemID.Enabled = false;
            this.panelItemID.Visible = false;
            this.panelItemID.Controls.Add(this.labelItemIdFrom);
            this.panelItemID.Controls.Add(this.textBoxFromItemId);
            this.panelItemID.Controls.Add(this.labelToItemID);
            this.panelItemID.Controls.Add(this.textBoxToItemID);
            // 
            // labelItemIdFrom
            // 
            this.labelItemIdFrom.Location = new System.Drawing.Point(0, 7);
            this.labelItemIdFrom.Name = "labelItemIdFrom";
            this.labelItemIdFrom.Text = "From";
            this.labelItemIdFrom.AutoSize = true;
            // 
            // textBoxFromItemId
            // 
            this.textBoxFromItemId.Location = new System.Drawing.Point(40, 3);
            this.textBoxFromItemId.Name = "textBoxFromItemId";
            this.textBoxFromItemId.Size = new System.Drawing.Size(150, 20);
            // 
            // labelToItemID
            // 
            this.labelToItemID.Location = new System.Drawing.Point(210, 7);
            this.labelToItemID.Name = "labelToItemID";
            this.labelToItemID.Text = "To";
            this.labelToItemID.AutoSize = true;
            // 
            // textBoxToItemID
            // 
            this.textBoxToItemID.Location = new System.Drawing.Point(240, 3);
            this.textBoxToItemID.Name = "textBoxToItemID";
            this.textBoxToItemID.Size = new System.Drawing.Size(150, 20);
            // 
            // panelSalesOrder
            // 
            this.panelSalesOrder.Location = new System.Drawing.Point(140, 74);
            this.panelSalesOrder.Name = "panelSalesOrder";
            this.panelSalesOrder.Size = new System.Drawing.Size(420, 28);
            this.panelSalesOrder.Enabled = false;
            this.panelSalesOrder.Visible = false;
            this.panelSalesOrder.Controls.Add(this.labelFromSalesOrder);
            this.panelSalesOrder.Controls.Add(this.textBoxFromInvoiceNumber);
            this.panelSalesOrder.Controls.Add(this.labelToSalesOrder);
            this.panelSalesOrder.Controls.Add(this.textBoxToInvoiceNumber);
            // 
            // labelFromSalesOrder
            // 
            this.labelFromSalesOrder.Location = new System.Drawing.Point(0, 7);
            this.labelFromSalesOrder.Name = "labelFromSalesOrder";
            this.labelFromSalesOrder.Text = "From";
            this.labelFromSalesOrder.AutoSize = true;
            // 
            // textBoxFromInvoiceNumber
            // 
            this.textBoxFromInvoiceNumber.Location = new System.Drawing.Point(40, 3);
            this.textBoxFromInvoiceNumber.Name = "textBoxFromInvoiceNumber";
            this.textBoxFromInvoiceNumber.Size = new System.Drawing.Size(150, 20);
            // 
            // labelToSalesOrder
            // 
            this.labelToSalesOrder.Location = new System.Drawing.Point(210, 7);
            this.labelToSalesOrder.Name = "labelToSalesOrder";
            this.labelToSalesOrder.Text = "To";
            this.labelToSalesOrder.AutoSize = true;
            // 
            // textBoxToInvoiceNumber
            // 
            this.textBoxToInvoiceNumber.Location = new System.Drawing.Point(240, 3);
            this.textBoxToInvoiceNumber.Name = "textBoxToInvoiceNumber";
            this.textBoxToInvoiceNumber.Size = new System.Drawing.Size(150, 20);
            // 
            // panelPurchaseOrder
            // 
            this.panelPurchaseOrder.Location = new System.Drawing.Point(140, 74);
            this.panelPurchaseOrder.Name = "panelPurchaseOrder";
            this.panelPurchaseOrder.Size = new System.Drawing.Size(420, 28);
            this.panelPurchaseOrder.Enabled = false;
            this.panelPurchaseOrder.Visible = false;
            this.panelPurchaseOrder.Controls.Add(this.labelFromPurchaseNumber);
            this.panelPurchaseOrder.Controls.Add(this.textBoxFromPurchaseNumber);
            this.panelPurchaseOrder.Controls.Add(this.labelToPurchaseNumber);
            this.panelPurchaseOrder.Controls.Add(this.textBoxToPurchaseNumber);
            // 
            // labelFromPurchaseNumber
            // 
            this.labelFromPurchaseNumber.Location = new System.Drawing.Point(0, 7);
            this.labelFromPurchaseNumber.Name = "labelFromPurchaseNumber";
            this.labelFromPurchaseNumber.Text = "From";
            this.labelFromPurchaseNumber.AutoSize = true;
            // 
            // textBoxFromPurchaseNumber
            // 
            this.textBoxFromPurchaseNumber.Location = new System.Drawing.Point(40, 3);
            this.textBoxFromPurchaseNumber.Name = "textBoxFromPurchaseNumber";
            this.textBoxFromPurchaseNumber.Size = new System.Drawing.Size(150, 20);
            // 
            // labelToPurchaseNumber
            // 
            this.labelToPurchaseNumber.Location = new System.Drawing.Point(210, 7);
            this.labelToPurchaseNumber.Name = "labelToPurchaseNumber";
            this.labelToPurchaseNumber.Text = "To";
            this.labelToPurchaseNumber.AutoSize = true;
            // 
            // textBoxToPurchaseNumber
            // 
            this.textBoxToPurchaseNumber.Location = new System.Drawing.Point(240, 3);
            this.textBoxToPurchaseNumber.Name = "textBoxToPurchaseNumber";
            this.textBoxToPurchaseNumber.Size = new System.Drawing.Size(150, 20);
            // 
            // checkBoxEntityFilter
            // 
            this.checkBoxEntityFilter.Location = new System.Drawing.Point(10, 110);
            this.checkBoxEntityFilter.Name = "checkBoxEntityFilter";
            this.checkBoxEntityFilter.Text = "Name";
            this.checkBoxEntityFilter.AutoSize = true;
            // 
            // comboBoxEntityFilter
            // 
            this.comboBoxEntityFilter.Location = new System.Drawing.Point(140, 107);
            this.comboBoxEntityFilter.Name = "comboBoxEntityFilter";
            this.comboBoxEntityFilter.Size = new System.Drawing.Size(250, 21);
            this.comboBoxEntityFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEntityFilter.Enabled = false;
            // 
            // checkBoxReportType
            // 
            this.checkBoxReportType.Location = new System.Drawing.Point(10, 138);
            this.checkBoxReportType.Name = "checkBoxReportType";
            this.checkBoxReportType.Text = "Report type";
            this.checkBoxReportType.AutoSize = true;
            this.checkBoxReportType.Enabled = false;
            // 
            // comboBoxReportType
            // 
            this.comboBoxReportType.Location = new System.Drawing.Point(140, 135);
            this.comboBoxReportType.Name = "comboBoxReportType";
            this.comboBoxReportType.Size = new System.Drawing.Size(250, 21);
            this.comboBoxReportType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // labelAccountType
            // 
            this.labelAccountType.Location = new System.Drawing.Point(410, 138);
            this.labelAccountType.Name = "labelAccountType";
            this.labelAccountType.Text = "Account :";
            this.labelAccountType.AutoSize = true;
            // 
            // comboBoxAccountTypeFilter
            // 
            this.comboBoxAccountTypeFilter.Location = new System.Drawing.Point(480, 135);
            this.comboBoxAccountTypeFilter.Name = "comboBoxAccountTypeFilter";
            this.comboBoxAccountTypeFilter.Size = new System.Drawing.Size(250, 21);
            this.comboBoxAccountTypeFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAccountTypeFilter.Enabled = false;
            // 
            // panelPaidStatus
            // 
            this.panelPaidStatus.Location = new System.Drawing.Point(590, 15);
            this.panelPaidStatus.Name = "panelPaidStatus";
            this.panelPaidStatus.Size = new System.Drawing.Size(230, 60);
            this.panelPaidStatus.Visible = false;
            this.panelPaidStatus.Controls.Add(this.checkBoxPaidStatus);
            this.panelPaidStatus.Controls.Add(this.comboBoxPaidStatus);
            // 
            // checkBoxPaidStatus
            // 
            this.checkBoxPaidStatus.Location = new System.Drawing.Point(0, 5);
            this.checkBoxPaidStatus.Name = "checkBoxPaidStatus";
            this.checkBoxPaidStatus.Text = "Paid status";
            this.checkBoxPaidStatus.AutoSize = true;
            // 
            // comboBoxPaidStatus
            // 
            this.comboBoxPaidStatus.Location = new System.Drawing.Point(0, 30);
            this.comboBoxPaidStatus.Name = "comboBoxPaidStatus";
            this.comboBoxPaidStatus.Size = new System.Drawing.Size(200, 21);
            this.comboBoxPaidStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPaidStatus.Enabled = false;
            this.comboBoxPaidStatus.Items.AddRange(new object[] { "All", "PaidOnly", "NotPaidOnly" });
            // 
            // buttonGet
            // 
            this.buttonGet.Location = new System.Drawing.Point(655, 222);
            this.buttonGet.Name = "buttonGet";
            this.buttonGet.Size = new System.Drawing.Size(90, 25);
            this.buttonGet.Text = "Get";
            // 
            // buttonClear
            // 
            this.buttonClear.Location = new System.Drawing.Point(755, 222);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Size = new System.Drawing.Size(90, 25);
            this.buttonClear.Text = "Clear";
            // 
            // groupBoxResults
            // 
            this.groupBoxResults.Location = new System.Drawing.Point(10, 265);
            this.groupBoxResults.Name = "groupBoxResults";
            this.groupBoxResults.Size = new System.Drawing.Size(860, 285);
            this.groupBoxResults.Text = "Results";
            this.groupBoxResults.Controls.Add(this.panelSelectAll);
            this.groupBoxResults.Controls.Add(this.dataGridViewResult);
            this.groupBoxResults.Controls.Add(this.groupBoxExportFormat);
            // 
            // panelSelectAll
            // 
            this.panelSelectAll.Location = new System.Drawing.Point(10, 16);
            this.panelSelectAll.Name = "panelSelectAll";
            this.panelSelectAll.Size = new System.Drawing.Size(840, 24);
            this.panelSelectAll.Controls.Add(this.checkBoxSelectAll);
            // 
            // checkBoxSelectAll
            // 
            this.checkBoxSelectAll.Location = new System.Drawing.Point(0, 3);
            this.checkBoxSelectAll.Name = "checkBoxSelectAll";
            this.checkBoxSelectAll.Text = "Select all";
            this.checkBoxSelectAll.AutoSize = true;
            this.checkBoxSelectAll.Visible = false;
            // 
            // dataGridViewResult
            // 
            this.dataGridViewResult.Location = new System.Drawing.Point(10, 42);
            this.dataGridViewResult.Name = "dataGridViewResult";
            this.dataGridViewResult.Size = new System.Drawing.Size(840, 170);
            this.dataGridViewResult.AllowUserToAddRows = false;
            this.dataGridViewResult.RowHeadersVisible = false;
            this.dataGridViewResult.Visible = false;
            this.dataGridViewResult.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.ColumnCheckBox });
            // 
            // ColumnCheckBox
            // 
            this.ColumnCheckBox.Name = "ColumnCheckBox";
            this.ColumnCheckBox.HeaderText = string.Empty;
            this.ColumnCheckBox.Width = 30;
            // 
            // groupBoxExportFormat
            // 
            this.groupBoxExportFormat.Location = new System.Drawing.Point(10, 215);
            this.groupBoxExportFormat.Name = "groupBoxExportFormat";
            this.groupBoxExportFormat.Size = new System.Drawing.Size(840, 62);
            this.groupBoxExportFormat.Text = "Export format";
            this.groupBoxExportFormat.Visible = false;
            this.groupBoxExportFormat.Controls.Add(this.labelExportformat);
            this.groupBoxExportFormat.Controls.Add(this.comboBoxExportFormat);
            this.groupBoxExportFormat.Controls.Add(this.checkBoxSend);
            this.groupBoxExportFormat.Controls.Add(this.buttonOK);
            this.groupBoxExportFormat.Controls.Add(this.buttonCancelExport);
            // 
            // labelExportformat
            // 
            this.labelExportformat.Location = new System.Drawing.Point(10, 27);
            this.labelExportformat.Name = "labelExportformat";
            this.labelExportformat.Text = "Format :";
            this.labelExportformat.AutoSize = true;
            // 
            // comboBoxExportFormat
            // 
            this.comboBoxExportFormat.Location = new System.Drawing.Point(70, 24);
            this.comboBoxExportFormat.Name = "comboBoxExportFormat";
            this.comboBoxExportFormat.Size = new System.Drawing.Size(200, 21);
            this.comboBoxExportFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // checkBoxSend
            // 
            this.checkBoxSend.Location = new System.Drawing.Point(290, 26);
            this.checkBoxSend.Name = "checkBoxSend";
            this.checkBoxSend.Text = "Send by mail";
            this.checkBoxSend.AutoSize = true;
            this.checkBoxSend.Visible = false;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(640, 22);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(90, 25);
            this.buttonOK.Text = "OK";
            // 
            // buttonCancelExport
            // 
            this.buttonCancelExport.Location = new System.Drawing.Point(740, 22);
            this.buttonCancelExport.Name = "buttonCancelExport";
            this.buttonCancelExport.Size = new System.Drawing.Size(90, 25);
            this.buttonCancelExport.Text = "Cancel";
            // 
            // radSplitContainer1
            // 
            this.radSplitContainer1.Name = "radSplitContainer1";
            this.radSplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radSplitContainer1.Controls.Add(this.splitPanel1);
            this.radSplitContainer1.Controls.Add(this.splitPanel2);
            // 
            // toolStripEDI
            // 
            this.toolStripEDI.Name = "toolStripEDI";
            this.toolStripEDI.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.inboxToolStripMenuItem,
            this.outboxToolStripMenuItem,
            this.sentItemsToolStripMenuItem,
            this.toolStripButtonSendReceive,
            this.toolStripButtonRules,
            this.toolStripButtonMonitor,
            this.toolStripLabelRefresh});
            // 
            // radMenuEDI
            // 
            this.radMenuEDI.Name = "radMenuEDI";
            this.radMenuEDI.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.radMenuItemMailSettings,
            this.radMenuItemTradingPartner,
            this.radMenuItemSendReceive,
            this.radMenuItemRules,
            this.radMenuItemMonitor,
            this.radMenuItemRefresh});
            // 
            // radMenuItemMailSettings
            // 
            this.radMenuItemMailSettings.Name = "radMenuItemMailSettings";
            this.radMenuItemMailSettings.Text = "Mail Settings";
            // 
            // radMenuItemTradingPartner
            // 
            this.radMenuItemTradingPartner.Name = "radMenuItemTradingPartner";
            this.radMenuItemTradingPartner.Text = "Trading Partners";
            // 
            // radMenuItemSendReceive
            // 
            this.radMenuItemSendReceive.Name = "radMenuItemSendReceive";
            this.radMenuItemSendReceive.Text = "Send/Receive";
            // 
            // radMenuItemRules
            // 
            this.radMenuItemRules.Name = "radMenuItemRules";
            this.radMenuItemRules.Text = "Rules";
            // 
            // radMenuItemMonitor
            // 
            this.radMenuItemMonitor.Name = "radMenuItemMonitor";
            this.radMenuItemMonitor.Text = "Monitor";
            // 
            // radMenuItemRefresh
            // 
            this.radMenuItemRefresh.Name = "radMenuItemRefresh";
            this.radMenuItemRefresh.Text = "Refresh";
            // 
            // inboxToolStripMenuItem
            // 
            this.inboxToolStripMenuItem.Name = "inboxToolStripMenuItem";
            this.inboxToolStripMenuItem.Text = "Inbox";
            // 
            // outboxToolStripMenuItem
            // 
            this.outboxToolStripMenuItem.Name = "outboxToolStripMenuItem";
            this.outboxToolStripMenuItem.Text = "Outbox";
            // 
            // sentItemsToolStripMenuItem
            // 
            this.sentItemsToolStripMenuItem.Name = "sentItemsToolStripMenuItem";
            this.sentItemsToolStripMenuItem.Text = "Sent Items";
            // 
            // toolStripButtonSendReceive
            // 
            this.toolStripButtonSendReceive.Name = "toolStripButtonSendReceive";
            this.toolStripButtonSendReceive.Text = "Send/Receive";
            // 
            // toolStripButtonRules
            // 
            this.toolStripButtonRules.Name = "toolStripButtonRules";
            this.toolStripButtonRules.Text = "Rules";
            // 
            // toolStripButtonMonitor
            // 
            this.toolStripButtonMonitor.Name = "toolStripButtonMonitor";
            this.toolStripButtonMonitor.Text = "Monitor";
            // 
            // toolStripLabelRefresh
            // 
            this.toolStripLabelRefresh.Name = "toolStripLabelRefresh";
            this.toolStripLabelRefresh.Text = "Refresh";
            // 
            // splitPanel1
            // 
            this.splitPanel1.Name = "splitPanel1";
            this.splitPanel1.Width = 180;
            this.splitPanel1.Controls.Add(this.radTreeViewEDI);
            // 
            // splitPanel2
            // 
            this.splitPanel2.Name = "splitPanel2";
            this.splitPanel2.Controls.Add(this.radSplitContainer2);
            // 
            // radTreeViewEDI
            // 
            this.radTreeViewEDI.Name = "radTreeViewEDI";
            this.radTreeViewEDI.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // radSplitContainer2
            // 
            this.radSplitContainer2.Name = "radSplitContainer2";
            this.radSplitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radSplitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.radSplitContainer2.Controls.Add(this.splitPanel3);
            this.radSplitContainer2.Controls.Add(this.splitPanel4);
            // 
            // splitPanel3
            // 
            this.splitPanel3.Name = "splitPanel3";
            this.splitPanel3.Height = 250;
            this.splitPanel3.Controls.Add(this.radGridViewEDI);
            this.splitPanel3.Controls.Add(this.dataGridViewMailbox);
            this.splitPanel3.Controls.Add(this.labelMailCount);
            this.splitPanel3.Controls.Add(this.labelFolderType);
            // 
            // splitPanel4
            // 
            this.splitPanel4.Name = "splitPanel4";
            this.splitPanel4.Controls.Add(this.radPanelEDI);
            // 
            // radGridViewEDI
            // 
            this.radGridViewEDI.Name = "radGridViewEDI";
            this.radGridViewEDI.ContextMenuStrip = this.contextMenuStripAddTo;
            this.radGridViewEDI.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radGridViewEDI.ReadOnly = true;
            this.radGridViewEDI.RowHeadersVisible = false;
            // 
            // dataGridViewMailbox
            // 
            this.dataGridViewMailbox.Name = "dataGridViewMailbox";
            this.dataGridViewMailbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewMailbox.Visible = false;
            // 
            // labelMailCount
            // 
            this.labelMailCount.Name = "labelMailCount";
            this.labelMailCount.Height = 18;
            this.labelMailCount.Dock = System.Windows.Forms.DockStyle.Top;
            // 
            // labelFolderType
            // 
            this.labelFolderType.Name = "labelFolderType";
            this.labelFolderType.Height = 18;
            this.labelFolderType.Dock = System.Windows.Forms.DockStyle.Top;
            // 
            // radPanelEDI
            // 
            this.radPanelEDI.Name = "radPanelEDI";
            this.radPanelEDI.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radPanelEDI.Controls.Add(this.radButtonTo);
            this.radPanelEDI.Controls.Add(this.radTextBoxTo);
            this.radPanelEDI.Controls.Add(this.radButtonCc);
            this.radPanelEDI.Controls.Add(this.radTextBoxCc);
            this.radPanelEDI.Controls.Add(this.radLabelSubject);
            this.radPanelEDI.Controls.Add(this.radTextBoxSubject);
            this.radPanelEDI.Controls.Add(this.radLabelFrom);
            this.radPanelEDI.Controls.Add(this.radLabelFrom1);
            this.radPanelEDI.Controls.Add(this.radLabelCc);
            this.radPanelEDI.Controls.Add(this.radLabelCc1);
            this.radPanelEDI.Controls.Add(this.radLabelSubject1);
            this.radPanelEDI.Controls.Add(this.radLabelSubjectOut);
            this.radPanelEDI.Controls.Add(this.radTextBoxMailData);
            this.radPanelEDI.Controls.Add(this.radPanelAttachment);
            this.radPanelEDI.Controls.Add(this.radButtonSaveDraft);
            this.radPanelEDI.Controls.Add(this.radButtonSend);
            this.radPanelEDI.Controls.Add(this.butttonOpenlogs);
            this.radPanelEDI.Controls.Add(this.labelMessageID);
            this.radPanelEDI.Controls.Add(this.LabelNodeSearch);
            // 
            // radButtonTo
            // 
            this.radButtonTo.Location = new System.Drawing.Point(8, 6);
            this.radButtonTo.Name = "radButtonTo";
            this.radButtonTo.Size = new System.Drawing.Size(65, 23);
            this.radButtonTo.Text = "To...";
            // 
            // radTextBoxTo
            // 
            this.radTextBoxTo.Location = new System.Drawing.Point(80, 8);
            this.radTextBoxTo.Name = "radTextBoxTo";
            this.radTextBoxTo.Size = new System.Drawing.Size(380, 20);
            // 
            // radButtonCc
            // 
            this.radButtonCc.Location = new System.Drawing.Point(8, 33);
            this.radButtonCc.Name = "radButtonCc";
            this.radButtonCc.Size = new System.Drawing.Size(65, 23);
            this.radButtonCc.Text = "Cc...";
            // 
            // radTextBoxCc
            // 
            this.radTextBoxCc.Location = new System.Drawing.Point(80, 35);
            this.radTextBoxCc.Name = "radTextBoxCc";
            this.radTextBoxCc.Size = new System.Drawing.Size(380, 20);
            // 
            // radLabelSubject
            // 
            this.radLabelSubject.Location = new System.Drawing.Point(8, 65);
            this.radLabelSubject.Name = "radLabelSubject";
            this.radLabelSubject.Text = "Subject :";
            this.radLabelSubject.AutoSize = true;
            // 
            // radTextBoxSubject
            // 
            this.radTextBoxSubject.Location = new System.Drawing.Point(80, 62);
            this.radTextBoxSubject.Name = "radTextBoxSubject";
            this.radTextBoxSubject.Size = new System.Drawing.Size(380, 20);
            // 
            // radLabelFrom
            // 
            this.radLabelFrom.Location = new System.Drawing.Point(470, 11);
            this.radLabelFrom.Name = "radLabelFrom";
            this.radLabelFrom.Text = "From :";
            this.radLabelFrom.AutoSize = true;
            // 
            // radLabelFrom1
            // 
            this.radLabelFrom1.Location = new System.Drawing.Point(530, 11);
            this.radLabelFrom1.Name = "radLabelFrom1";
            this.radLabelFrom1.AutoSize = true;
            // 
            // radLabelCc
            // 
            this.radLabelCc.Location = new System.Drawing.Point(470, 38);
            this.radLabelCc.Name = "radLabelCc";
            this.radLabelCc.Text = "Cc :";
            this.radLabelCc.AutoSize = true;
            // 
            // radLabelCc1
            // 
            this.radLabelCc1.Location = new System.Drawing.Point(530, 38);
            this.radLabelCc1.Name = "radLabelCc1";
            this.radLabelCc1.AutoSize = true;
            // 
            // radLabelSubject1
            // 
            this.radLabelSubject1.Location = new System.Drawing.Point(470, 65);
            this.radLabelSubject1.Name = "radLabelSubject1";
            this.radLabelSubject1.Text = "Subject :";
            this.radLabelSubject1.AutoSize = true;
            // 
            // radLabelSubjectOut
            // 
            this.radLabelSubjectOut.Location = new System.Drawing.Point(530, 65);
            this.radLabelSubjectOut.Name = "radLabelSubjectOut";
            this.radLabelSubjectOut.AutoSize = true;
            // 
            // radTextBoxMailData
            // 
            this.radTextBoxMailData.Location = new System.Drawing.Point(8, 88);
            this.radTextBoxMailData.Name = "radTextBoxMailData";
            this.radTextBoxMailData.Size = new System.Drawing.Size(680, 85);
            this.radTextBoxMailData.Multiline = true;
            this.radTextBoxMailData.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            // 
            // radPanelAttachment
            // 
            this.radPanelAttachment.Location = new System.Drawing.Point(8, 176);
            this.radPanelAttachment.Name = "radPanelAttachment";
            this.radPanelAttachment.Size = new System.Drawing.Size(680, 24);
            this.radPanelAttachment.Controls.Add(this.radLabelAttachment);
            this.radPanelAttachment.Controls.Add(this.labelAttachInbox);
            this.radPanelAttachment.Controls.Add(this.labelAttachOut);
            this.radPanelAttachment.Controls.Add(this.labelAttachSent);
            // 
            // radLabelAttachment
            // 
            this.radLabelAttachment.Location = new System.Drawing.Point(0, 5);
            this.radLabelAttachment.Name = "radLabelAttachment";
            this.radLabelAttachment.Text = "Attachments :";
            this.radLabelAttachment.AutoSize = true;
            // 
            // labelAttachInbox
            // 
            this.labelAttachInbox.Location = new System.Drawing.Point(90, 5);
            this.labelAttachInbox.Name = "labelAttachInbox";
            this.labelAttachInbox.AutoSize = true;
            // 
            // labelAttachOut
            // 
            this.labelAttachOut.Location = new System.Drawing.Point(290, 5);
            this.labelAttachOut.Name = "labelAttachOut";
            this.labelAttachOut.AutoSize = true;
            // 
            // labelAttachSent
            // 
            this.labelAttachSent.Location = new System.Drawing.Point(490, 5);
            this.labelAttachSent.Name = "labelAttachSent";
            this.labelAttachSent.AutoSize = true;
            // 
            // radButtonSaveDraft
            // 
            this.radButtonSaveDraft.Location = new System.Drawing.Point(408, 205);
            this.radButtonSaveDraft.Name = "radButtonSaveDraft";
            this.radButtonSaveDraft.Size = new System.Drawing.Size(90, 25);
            this.radButtonSaveDraft.Text = "Save Draft";
            // 
            // radButtonSend
            // 
            this.radButtonSend.Location = new System.Drawing.Point(503, 205);
            this.radButtonSend.Name = "radButtonSend";
            this.radButtonSend.Size = new System.Drawing.Size(90, 25);
            this.radButtonSend.Text = "Send";
            // 
            // butttonOpenlogs
            // 
            this.butttonOpenlogs.Location = new System.Drawing.Point(598, 205);
            this.butttonOpenlogs.Name = "butttonOpenlogs";
            this.butttonOpenlogs.Size = new System.Drawing.Size(90, 25);
            this.butttonOpenlogs.Text = "Open Logs";
            // 
            // labelMessageID
            // 
            this.labelMessageID.Location = new System.Drawing.Point(8, 210);
            this.labelMessageID.Name = "labelMessageID";
            this.labelMessageID.Text = "0";
            this.labelMessageID.AutoSize = true;
            this.labelMessageID.Visible = false;
            // 
            // LabelNodeSearch
            // 
            this.LabelNodeSearch.Location = new System.Drawing.Point(60, 210);
            this.LabelNodeSearch.Name = "LabelNodeSearch";
            this.LabelNodeSearch.Text = "Inbox";
            this.LabelNodeSearch.AutoSize = true;
            this.LabelNodeSearch.Visible = false;
            // 
            // pictureBoxLogo
            // 
            this.pictureBoxLogo.Location = new System.Drawing.Point(10, 10);
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.Size = new System.Drawing.Size(100, 100);
            // 
            // groupBoxInfo
            // 
            this.groupBoxInfo.Location = new System.Drawing.Point(120, 10);
            this.groupBoxInfo.Name = "groupBoxInfo";
            this.groupBoxInfo.Size = new System.Drawing.Size(750, 190);
            this.groupBoxInfo.Text = "Weltevia Axis";
            this.groupBoxInfo.Controls.Add(this.labelProductName);
            this.groupBoxInfo.Controls.Add(this.labelbuild);
            this.groupBoxInfo.Controls.Add(this.labelBN);
            this.groupBoxInfo.Controls.Add(this.labelCopy);
            this.groupBoxInfo.Controls.Add(this.label2);
            this.groupBoxInfo.Controls.Add(this.linkLabelZed);
            this.groupBoxInfo.Controls.Add(this.label3);
            this.groupBoxInfo.Controls.Add(this.linkLabelSupport);
            this.groupBoxInfo.Controls.Add(this.linkLabelChat);
            this.groupBoxInfo.Controls.Add(this.label4);
            this.groupBoxInfo.Controls.Add(this.linkLabelBuy);
            // 
            // labelProductName
            // 
            this.labelProductName.Location = new System.Drawing.Point(15, 25);
            this.labelProductName.Name = "labelProductName";
            this.labelProductName.Text = "Weltevia Axis";
            this.labelProductName.AutoSize = true;
            // 
            // labelbuild
            // 
            this.labelbuild.Location = new System.Drawing.Point(15, 50);
            this.labelbuild.Name = "labelbuild";
            this.labelbuild.Text = "Build :";
            this.labelbuild.AutoSize = true;
            // 
            // labelBN
            // 
            this.labelBN.Location = new System.Drawing.Point(70, 50);
            this.labelBN.Name = "labelBN";
            this.labelBN.AutoSize = true;
            // 
            // labelCopy
            // 
            this.labelCopy.Location = new System.Drawing.Point(15, 75);
            this.labelCopy.Name = "labelCopy";
            this.labelCopy.AutoSize = true;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(15, 100);
            this.label2.Name = "label2";
            this.label2.Text = "Company :";
            this.label2.AutoSize = true;
            // 
            // linkLabelZed
            // 
            this.linkLabelZed.Location = new System.Drawing.Point(100, 100);
            this.linkLabelZed.Name = "linkLabelZed";
            this.linkLabelZed.Text = "Company website";
            this.linkLabelZed.AutoSize = true;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(15, 125);
            this.label3.Name = "label3";
            this.label3.Text = "Support :";
            this.label3.AutoSize = true;
            // 
            // linkLabelSupport
            // 
            this.linkLabelSupport.Location = new System.Drawing.Point(100, 125);
            this.linkLabelSupport.Name = "linkLabelSupport";
            this.linkLabelSupport.Text = "Support website";
            this.linkLabelSupport.AutoSize = true;
            // 
            // linkLabelChat
            // 
            this.linkLabelChat.Location = new System.Drawing.Point(250, 125);
            this.linkLabelChat.Name = "linkLabelChat";
            this.linkLabelChat.Text = "Chat with support";
            this.linkLabelChat.AutoSize = true;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(15, 150);
            this.label4.Name = "label4";
            this.label4.Text = "Buy :";
            this.label4.AutoSize = true;
            // 
            // linkLabelBuy
            // 
            this.linkLabelBuy.Location = new System.Drawing.Point(100, 150);
            this.linkLabelBuy.Name = "linkLabelBuy";
            this.linkLabelBuy.Text = "Buy Weltevia Axis";
            this.linkLabelBuy.AutoSize = true;
            // 
            // groupBoxlicense
            // 
            this.groupBoxlicense.Location = new System.Drawing.Point(120, 210);
            this.groupBoxlicense.Name = "groupBoxlicense";
            this.groupBoxlicense.Size = new System.Drawing.Size(750, 70);
            this.groupBoxlicense.Text = "Licence";
            this.groupBoxlicense.Controls.Add(this.buttonLicenseInfo);
            this.groupBoxlicense.Controls.Add(this.buttonProductLicenseInfo);
            this.groupBoxlicense.Controls.Add(this.buttonReactivateLicense);
            // 
            // buttonLicenseInfo
            // 
            this.buttonLicenseInfo.Location = new System.Drawing.Point(15, 28);
            this.buttonLicenseInfo.Name = "buttonLicenseInfo";
            this.buttonLicenseInfo.Size = new System.Drawing.Size(160, 25);
            this.buttonLicenseInfo.Text = "Licence Information";
            // 
            // buttonProductLicenseInfo
            // 
            this.buttonProductLicenseInfo.Location = new System.Drawing.Point(185, 28);
            this.buttonProductLicenseInfo.Name = "buttonProductLicenseInfo";
            this.buttonProductLicenseInfo.Size = new System.Drawing.Size(160, 25);
            this.buttonProductLicenseInfo.Text = "Product Licence Details";
            // 
            // buttonReactivateLicense
            // 
            this.buttonReactivateLicense.Location = new System.Drawing.Point(355, 28);
            this.buttonReactivateLicense.Name = "buttonReactivateLicense";
            this.buttonReactivateLicense.Size = new System.Drawing.Size(160, 25);
            this.buttonReactivateLicense.Text = "Reactivate Licence";
            // 
            // contextMenuStripAddTo
            // 
            this.contextMenuStripAddTo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AxisToolStripMenuItem,
            this.toolStripMenuItem1,
            this.deleteMessageToolStripMenuItem});
            // 
            // AxisToolStripMenuItem
            // 
            this.AxisToolStripMenuItem.Name = "AxisToolStripMenuItem";
            this.AxisToolStripMenuItem.Text = "Add To";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Text = "Shipping Request";
            // 
            // deleteMessageToolStripMenuItem
            // 
            this.deleteMessageToolStripMenuItem.Name = "deleteMessageToolStripMenuItem";
            this.deleteMessageToolStripMenuItem.Text = "Delete Message";
            // 
            // contextMenuStripDeleteRows
            // 
            this.contextMenuStripDeleteRows.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteRowsToolStripMenuItem});
            // 
            // deleteRowsToolStripMenuItem
            // 
            this.deleteRowsToolStripMenuItem.Name = "deleteRowsToolStripMenuItem";
            this.deleteRowsToolStripMenuItem.Text = "Delete Rows";
            // 
            // toolTipInfo
            // 
            // 
            // notifyIconRecievedMessages
            // 
            this.notifyIconRecievedMessages.Text = "Weltevia Axis";
            // 
            // bindingSourcePreviewData
            // 
            // 
            // openFileDialogBrowseFile
            // 
            // 
            // saveExportedDialog
            // 
            // 
            // saveFileDialogExportMapping
            // 
            // 
            // dataGridViewImageColumn1
            // 
            this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
            // 
            // backgroundWorkerQBItemLoader
            // 
            this.backgroundWorkerQBItemLoader.WorkerReportsProgress = true;
            this.backgroundWorkerQBItemLoader.WorkerSupportsCancellation = true;
            // 
            // backgroundWorkerExportData
            // 
            this.backgroundWorkerExportData.WorkerReportsProgress = true;
            this.backgroundWorkerExportData.WorkerSupportsCancellation = true;
            // 
            // backgroundWorkerStartupProcessLoader
            // 
            this.backgroundWorkerStartupProcessLoader.WorkerReportsProgress = true;
            this.backgroundWorkerStartupProcessLoader.WorkerSupportsCancellation = true;
            // 
            // backgroundWorkerProcessLoader
            // 
            this.backgroundWorkerProcessLoader.WorkerReportsProgress = true;
            this.backgroundWorkerProcessLoader.WorkerSupportsCancellation = true;
            // 
            // backgroundWorkerAutomaticSendReceive
            // 
            this.backgroundWorkerAutomaticSendReceive.WorkerReportsProgress = true;
            this.backgroundWorkerAutomaticSendReceive.WorkerSupportsCancellation = true;
            // 
            // backgroundWorkerSendRecieveLoader
            // 
            this.backgroundWorkerSendRecieveLoader.WorkerReportsProgress = true;
            this.backgroundWorkerSendRecieveLoader.WorkerSupportsCancellation = true;
            // 
            // mailbox folders of radTreeViewEDI: the code reads Nodes[0].Nodes[0..2]
            // 
            Telerik.WinControls.UI.RadTreeNode mailboxNode = this.radTreeViewEDI.Nodes.Add("Mailbox");
            mailboxNode.Nodes.Add("Inbox");
            mailboxNode.Nodes.Add("Outbox");
            mailboxNode.Nodes.Add("Sent Items");
            mailboxNode.Expand();
            // 
            // TransactionImporter
            // 
            this.ClientSize = new System.Drawing.Size(884, 620);
            this.Controls.Add(this.tabControltabHolder);
            this.Controls.Add(this.statusStripRewardsStatus);
            this.Name = "TransactionImporter";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Weltevia Axis";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Joins each handler to its control's event. The constructor calls it right after
        /// InitializeComponent, before the mail timer is set up.
        /// </summary>
        private void SubscribeToEvents()
        {
            // Load runs once before the window is first shown, after the constructor has finished
            // this wiring; a FormClosing handler can stop the close through e.Cancel.
            this.Load += new System.EventHandler(this.TransactionImporter_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TransactionImporter_FormClosing);
            // Handles Click on the TabControl itself, not SelectedIndexChanged.
            this.tabControltabHolder.Click += new System.EventHandler(this.tabControltabHolder_Click);
            // Handler names with the _Click_1 and _CheckedChanged_1 suffixes are used as they
            // stand.
            this.buttonQuickBooksFile.Click += new System.EventHandler(this.buttonQuickBooksFile_Click_1);
            this.buttonQuickBooksConnect.Click += new System.EventHandler(this.buttonQuickBooksConnect_Click_1);
            this.linkLabelQB.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelQB_LinkClicked);
            // Both connection group boxes start hidden, so these two handlers decide which one
            // appears. Choosing one radio clears the other, so each switch raises CheckedChanged
            // on both buttons, once with Checked true and once with Checked false.
            this.radioButtonConnectionWithDsn.CheckedChanged += new System.EventHandler(this.radioButtonConnectionWithDsn_CheckedChanged_1);
            this.radioButtonConnectioWithoutDSN.CheckedChanged += new System.EventHandler(this.radioButtonConnectioWithoutDSN_CheckedChanged_1);
            this.linkLabelMYOB.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelMYOB_LinkClicked);
            this.buttonMYOBConnectDSN.Click += new System.EventHandler(this.buttonMYOBConnectDSN_Click_1);
            this.buttonMYOBbrowse.Click += new System.EventHandler(this.buttonMYOBbrowse_Click_1);
            this.buttonAppBrowse.Click += new System.EventHandler(this.buttonAppBrowse_Click_1);
            this.buttonConnectMYOB.Click += new System.EventHandler(this.buttonConnectMYOB_Click);
            // A typed path is handled when focus leaves the box; the Browse button next to it
            // starts disabled.
            this.textBoxFileName.Leave += new System.EventHandler(this.textBoxFileName_Leave);
            this.buttonBrowseFile.Click += new System.EventHandler(this.buttonBrowseFile_Click);
            this.checkBoxHasHeaders.CheckedChanged += new System.EventHandler(this.checkBoxHasHeaders_CheckedChanged);
            this.comboBoxWorkSheet.SelectedIndexChanged += new System.EventHandler(this.comboBoxWorkSheet_SelectedIndexChanged);
            // All four delimiter radios, which start disabled, share the comma handler. It runs
            // twice per switch, once for the radio being cleared and once for the one being set,
            // and sender tells the two calls apart.
            this.radioButtoncomma.CheckedChanged += new System.EventHandler(this.radioButtoncomma_CheckedChanged);
            this.radioButtonTab.CheckedChanged += new System.EventHandler(this.radioButtoncomma_CheckedChanged);
            this.radioButtonPipe.CheckedChanged += new System.EventHandler(this.radioButtoncomma_CheckedChanged);
            this.radioButtonFixed.CheckedChanged += new System.EventHandler(this.radioButtoncomma_CheckedChanged);
            this.comboBoxMappings.SelectedIndexChanged += new System.EventHandler(this.comboBoxMappings_SelectedIndexChanged);
            this.buttonMapping.Click += new System.EventHandler(this.buttonMapping_Click);
            this.buttonExportMapping.Click += new System.EventHandler(this.buttonExportMapping_Click);
            this.linkLabelLearnMore.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelLearnMore_LinkClicked);
            this.comboBoxImportStatement.SelectedIndexChanged += new System.EventHandler(this.comboBoxImportStatement_SelectedIndexChanged);
            this.comboBoxCodingTemplate.SelectedIndexChanged += new System.EventHandler(this.comboBoxCodingTemplate_SelectedIndexChanged);
            this.buttonPreviewImportStatement.Click += new System.EventHandler(this.buttonPreviewImportStatement_Click);
            this.comboBoxXmlPreviewTable.SelectedIndexChanged += new System.EventHandler(this.comboBoxXmlPreviewTable_SelectedIndexChanged);
            this.linkLabelWatchOnline.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelWatchOnline_LinkClicked);
            // These two events fire when code sets AllowUserToAddRows or AllowUserToDeleteRows,
            // not when a user adds or deletes a row; UserAddedRow and UserDeletedRow cover the
            // user's actions.
            this.dataGridViewDataPreview.AllowUserToAddRowsChanged += new System.EventHandler(this.dataGridViewDataPreview_AllowUserToAddRowsChanged);
            this.dataGridViewDataPreview.AllowUserToDeleteRowsChanged += new System.EventHandler(this.dataGridViewDataPreview_AllowUserToDeleteRowsChanged);
            this.dataGridViewDataPreview.UserAddedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.dataGridViewDataPreview_UserAddedRow);
            this.dataGridViewDataPreview.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dataGridViewDataPreview_KeyUp);
            this.dataGridViewDataPreview.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewDataPreview_CellEndEdit);
            this.dataGridViewDataPreview.UserDeletedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.dataGridViewDataPreview_UserDeletedRow);
            // With a DataError handler joined, the grid stops showing its own error dialog for a
            // bad cell value, and the handler decides what the user sees.
            this.dataGridViewDataPreview.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewDataPreview_DataError);
            // The preview grid has AllowDrop set in the layout, so DragOver and DragDrop fire;
            // MouseDown and MouseMove are joined alongside them.
            this.dataGridViewDataPreview.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dataGridViewDataPreview_MouseMove);
            this.dataGridViewDataPreview.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGridViewDataPreview_MouseDown);
            this.dataGridViewDataPreview.DragOver += new System.Windows.Forms.DragEventHandler(this.dataGridViewDataPreview_DragOver);
            this.dataGridViewDataPreview.DragDrop += new System.Windows.Forms.DragEventHandler(this.dataGridViewDataPreview_DragDrop);
            // A double-click on a cell's content raises both CellDoubleClick and
            // CellContentDoubleClick, so both handlers run for it.
            this.dataGridViewDataPreview.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewDataPreview_CellDoubleClick);
            this.dataGridViewDataPreview.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewDataPreview_CellContentDoubleClick);
            this.dataGridViewDataPreview.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewDataPreview_CellContentClick);
            // CellBeginEdit can refuse an edit through e.Cancel before the editing control
            // appears.
            this.dataGridViewDataPreview.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridViewDataPreview_CellBeginEdit);
            this.dataGridViewDataPreview.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewDataPreview_CellMouseDown);
            this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
            this.buttonOption.Click += new System.EventHandler(this.buttonOption_Click);
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // The data type choice drives the export criteria, and the filter group below it
            // starts hidden.
            this.comboBoxDatatype.SelectedIndexChanged += new System.EventHandler(this.comboBoxDatatype_SelectedIndexChanged);
            this.checkBoxLastExport.CheckedChanged += new System.EventHandler(this.checkBoxLastExport_CheckedChanged);
            this.checkBoxDaterange.CheckedChanged += new System.EventHandler(this.checkBoxDaterange_CheckedChanged);
            // Five filter checkboxes share the point (10, 80) and five range panels share (140,
            // 74), with only the ref number pair visible at start, so visibility decides which
            // pair the user sees. Every panel starts disabled, which leaves its checkbox handler
            // as what can enable it.
            this.checkBoxRefnumber.CheckedChanged += new System.EventHandler(this.checkBoxRefnumber_CheckedChanged);
            this.checkBoxCustomerIDMyob.CheckedChanged += new System.EventHandler(this.checkBoxCustomerIDMyob_CheckedChanged);
            this.checkBoxMyobItemId.CheckedChanged += new System.EventHandler(this.checkBoxMyobItemId_CheckedChanged);
            this.checkBoxMyobInvoiceNumber.CheckedChanged += new System.EventHandler(this.checkBoxMyobInvoiceNumber_CheckedChanged);
            this.checkBoxPurchaseNumber.CheckedChanged += new System.EventHandler(this.checkBoxPurchaseNumber_CheckedChanged);
            // Only these five range boxes get a KeyPress handler; the From ref number box and the
            // invoice and purchase number boxes get none.
            this.textBoxToRefNumber.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxToRefNumber_KeyPress);
            this.textBoxFromCustomerID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxFromCustomerID_KeyPress);
            this.textBoxToCustomerID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxToCustomerID_KeyPress);
            this.textBoxFromItemId.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxFromItemId_KeyPress);
            this.textBoxToItemID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxToItemID_KeyPress);
            this.checkBoxEntityFilter.CheckedChanged += new System.EventHandler(this.checkBoxEntityFilter_CheckedChanged);
            this.comboBoxEntityFilter.SelectedIndexChanged += new System.EventHandler(this.comboBoxEntityFilter_SelectedIndexChanged);
            this.checkBoxReportType.CheckedChanged += new System.EventHandler(this.checkBoxReportType_CheckedChanged);
            this.comboBoxReportType.SelectedIndexChanged += new System.EventHandler(this.comboBoxReportType_SelectedIndexChanged);
            this.comboBoxAccountTypeFilter.SelectedIndexChanged += new System.EventHandler(this.comboBoxAccountTypeFilter_SelectedIndexChanged);
            // The paid status panel starts hidden, and its list, holding All, PaidOnly and
            // NotPaidOnly, starts disabled.
            this.checkBoxPaidStatus.CheckedChanged += new System.EventHandler(this.checkBoxPaidStatus_CheckedChanged);
            this.comboBoxPaidStatus.SelectedIndexChanged += new System.EventHandler(this.comboBoxPaidStatus_SelectedIndexChanged);
            this.buttonGet.Click += new System.EventHandler(this.buttonGet_Click);
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // The Select all box starts hidden, like the result grid and the export format group.
            this.checkBoxSelectAll.CheckedChanged += new System.EventHandler(this.checkBoxSelectAll_CheckedChanged);
            // The result grid's first column is the checkbox column ColumnCheckBox; when a click
            // on it raises CellContentClick, the new tick is still being edited and not yet stored
            // in the cell's Value.
            this.dataGridViewResult.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewResult_CellContentClick);
            this.dataGridViewResult.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewResult_ColumnHeaderMouseClick);
            this.comboBoxExportFormat.SelectedIndexChanged += new System.EventHandler(this.comboBoxExportFormat_SelectedIndexChanged);
            // This buttonOK belongs to the export format group on the Export tab.
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            this.radMenuItemMailSettings.Click += new System.EventHandler(this.radMenuItemMailSettings_Click);
            this.radMenuItemTradingPartner.Click += new System.EventHandler(this.radMenuItemTradingPartner_Click);
            this.radMenuItemSendReceive.Click += new System.EventHandler(this.radMenuItemSendReceive_Click);
            this.radMenuItemRules.Click += new System.EventHandler(this.radMenuItemRules_Click);
            this.radMenuItemMonitor.Click += new System.EventHandler(this.radMenuItemMonitor_Click);
            this.radMenuItemRefresh.Click += new System.EventHandler(this.radMenuItemRefresh_Click);
            this.inboxToolStripMenuItem.Click += new System.EventHandler(this.inboxToolStripMenuItem_Click);
            this.outboxToolStripMenuItem.Click += new System.EventHandler(this.outboxToolStripMenuItem_Click);
            this.sentItemsToolStripMenuItem.Click += new System.EventHandler(this.sentItemsToolStripMenuItem_Click);
            this.toolStripButtonSendReceive.Click += new System.EventHandler(this.toolStripButtonSendReceive_Click);
            this.toolStripButtonRules.Click += new System.EventHandler(this.toolStripButtonRules_Click);
            this.toolStripButtonMonitor.Click += new System.EventHandler(this.toolStripButtonMonitor_Click);
            this.toolStripLabelRefresh.Click += new System.EventHandler(this.toolStripLabelRefresh_Click);
            // radGridViewEDI also carries contextMenuStripAddTo, whose Opening handler, joined
            // further down, can stop the menu through e.Cancel.
            this.radGridViewEDI.MouseClick += new System.Windows.Forms.MouseEventHandler(this.radGridViewEDI_MouseClick);
            this.radGridViewEDI.SelectionChanged += new System.EventHandler(this.radGridViewEDI_SelectionChanged);
            // Uses the grid library's own DataError event type, not the Windows Forms one.
            this.radGridViewEDI.DataError += new Telerik.WinControls.UI.GridViewDataErrorEventHandler(this.radGridViewEDI_DataError);
            this.dataGridViewMailbox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.dataGridViewMailbox_MouseDoubleClick);
            // The To and Cc buttons of the mail panel are wired to handlers named buttonTo_Click
            // and buttonCc_Click.
            this.radButtonTo.Click += new System.EventHandler(this.buttonTo_Click);
            this.radButtonCc.Click += new System.EventHandler(this.buttonCc_Click);
            this.labelAttachInbox.Click += new System.EventHandler(this.labelAttachInbox_Click);
            this.labelAttachOut.Click += new System.EventHandler(this.labelAttachOut_Click);
            this.labelAttachSent.Click += new System.EventHandler(this.labelAttachSent_Click);
            this.radButtonSaveDraft.Click += new System.EventHandler(this.buttonSaveDraft_Click);
            this.radButtonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // The button field spelled butttonOpenlogs is wired to buttonOpenlogs_Click.
            this.butttonOpenlogs.Click += new System.EventHandler(this.buttonOpenlogs_Click);
            // The link labels carry only display text, so where each one leads is left to its
            // handler.
            this.linkLabelZed.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelZed_LinkClicked);
            this.linkLabelSupport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelSupport_LinkClicked);
            this.linkLabelChat.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelChat_LinkClicked);
            this.linkLabelBuy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelBuy_LinkClicked);
            this.buttonLicenseInfo.Click += new System.EventHandler(this.buttonLicenseInfo_Click);
            this.buttonProductLicenseInfo.Click += new System.EventHandler(this.buttonProductLicenseInfo_Click);
            this.buttonReactivateLicense.Click += new System.EventHandler(this.buttonReactivateLicense_Click);
            // One ItemClicked handler serves all three items, Add To, Shipping Request and Delete
            // Message, and the clicked item arrives in the event arguments.
            this.contextMenuStripAddTo.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStripAddTo_ItemClicked);
            this.contextMenuStripAddTo.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripAddTo_Opening);
            this.deleteRowsToolStripMenuItem.Click += new System.EventHandler(this.deleteRowsToolStripMenuItem_Click);
            // Every worker is created with progress reporting and cancellation enabled. DoWork
            // runs on a pool thread and must not touch controls; ProgressChanged and
            // RunWorkerCompleted are raised on the thread that called RunWorkerAsync, and an
            // exception thrown in DoWork arrives in RunWorkerCompletedEventArgs.Error instead of
            // being rethrown.
            this.backgroundWorkerQBItemLoader.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerQBItemLoader_DoWork);
            this.backgroundWorkerQBItemLoader.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerQBItemLoader_RunWorkerCompleted);
            this.backgroundWorkerQBItemLoader.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerQBItemLoader_ProgressChanged);
            this.backgroundWorkerExportData.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerExportData_DoWork);
            this.backgroundWorkerExportData.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerExportData_RunWorkerCompleted);
            this.backgroundWorkerExportData.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerExportData_ProgressChanged);
            this.backgroundWorkerStartupProcessLoader.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerStartupProcessLoader_DoWork);
            this.backgroundWorkerStartupProcessLoader.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerStartupProcessLoader_RunWorkerCompleted);
            this.backgroundWorkerStartupProcessLoader.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerStartupProcessLoader_ProgressChanged);
            this.backgroundWorkerProcessLoader.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerProcessLoader_DoWork);
            this.backgroundWorkerProcessLoader.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerProcessLoader_RunWorkerCompleted);
            this.backgroundWorkerProcessLoader.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerProcessLoader_ProgressChanged);
            // This worker gets only DoWork and RunWorkerCompleted handlers, so any progress it
            // reports reaches no handler.
            this.backgroundWorkerAutomaticSendReceive.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerAutomaticSendReceive_DoWork);
            this.backgroundWorkerAutomaticSendReceive.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerAutomaticSendReceive_RunWorkerCompleted);
        }
        #endregion
    }
}
