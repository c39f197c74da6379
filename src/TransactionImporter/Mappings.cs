/*
 * A form for choosing, creating, editing and deleting saved mappings between source columns and
 * import fields. Each grid row pairs a field name with a source column, a constant and a function.
 * The Mode setter arranges the controls and fills the grid. Choosing a saved mapping checks its
 * columns against the current sheet before SetMappGrid loads it. Save As hands the grid to a save
 * method picked by the target program and import type, and AddingConstantValues locks the column
 * cell of any row that holds a constant. State lives in fields, and GetInstance shares one form,
 * so values carry over between uses.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using BriveVel;

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        #region Memeber Variables

        /// <summary>
        /// Fixed at 100 slots until MappingsList's setter replaces the array reference with the
        /// caller's own array.
        /// </summary>
        string[] m_mappinglist = new string[100];
        string comboBoxSelected = "";
        /// <summary>
        /// The one shared form handed out by GetInstance; SetMappGrid reads Mode from this
        /// instance, not from the form it runs on.
        /// </summary>
        private static Mappings m_Mappings;
        private string m_SheetName;
        private string m_TestSheetName;
        /// <summary>
        /// A public field, so assigning it directly changes the mode without the control layout
        /// that the Mode setter applies.
        /// </summary>
        public BriveVel.MappingMode m_Mode;
        private ReplaceFunction replaceFunction = ReplaceFunction.GetInstance();
        /// <summary>
        /// Set true after a successful delete, just before the form closes.
        /// </summary>
        private bool flag;
        /// <summary>
        /// Set through importTypeValue; while empty, the function column is never bound and a sheet
        /// (non-XML) source loads no function names.
        /// </summary>
        private string m_importType = "";
        private bool m_boolddlIndex;
        /// <summary>
        /// buttonSaveAs_Click zeroes ten of these index fields before every save; m_AcquiredAs,
        /// m_PurchaseDesc, m_PurchaseDate, m_AssetAccountFullName, m_VendorNameIndex, m_TxnIdIndex
        /// and the two inventory-site indexes are not reset there.
        /// </summary>
        private int m_DebitIndex;
        private int m_CreditIndex;
        private int m_AccountIndex;
        private int m_CustomerNameIndex;
        private int m_AcquiredAs;
        private int m_PurchaseDesc;
        private int m_PurchaseDate;
        private int m_AssetAccountFullName;
        private int m_RefNumIndex;
        private int m_IsAutoApply;
        private int m_AppliedToID;
        private int m_TotalAmount;
        private int m_ItemNameIndex;
        private int m_AmountIndex;
        private int m_VendorNameIndex;
        private int m_TxnIdIndex;
        private string m_ConnectedSoft;
        /// <summary>
        /// Filled by GetFunctions for the current import type; grid rows get a function value only
        /// when this holds more than one entry.
        /// </summary>
        Collection<string> functionNames = new Collection<string>();
        DeleteMappings del = DeleteMappings.getInstance();
        /// <summary>
        /// Holds the name of the XML element that set the import type, minus its last three
        /// characters.
        /// </summary>
        private string m_xmlNodeData;
        /// <summary>
        /// Alternates the XML path of SetMappGrid: when false, that call enables the import-type
        /// combo and sets this true, and the next call disables the combo.
        /// </summary>
        private bool m_ImportFlag;
        private System.Windows.Forms.ComboBox functionComboBox;
        private int m_FromInventorySiteRefNameIndex;
        private int m_ToInventorySiteRefNameIndex;
        /// <summary>
        /// While true, Mappings_Load binds no import types and choosing a mapping name loads
        /// nothing into the grid.
        /// </summary>
        private bool m_mappingFlag;
        #endregion

        #region Controls
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelMappings;
        private System.Windows.Forms.ComboBox comboBoxMappingNames;
        private System.Windows.Forms.ComboBox comboBoxTmportType;
        private System.Windows.Forms.Label labelImportType;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonSaveAs;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.DataGridView dataGridViewMapping;
        private System.Windows.Forms.TextBox textBoxMappingName;
        private System.Windows.Forms.TextBox textBoxImportType;
        private System.Windows.Forms.LinkLabel linkLabelImportType;
        private System.Windows.Forms.DataGridViewTextBoxColumn DatagridViewColumnQuickBooks;
        private System.Windows.Forms.DataGridViewComboBoxColumn DataGridViewColumnMappFields;
        private System.Windows.Forms.DataGridViewTextBoxColumn DataGridViewColumnsConstant;
        private System.Windows.Forms.DataGridViewComboBoxColumn DataGridViewColumnsFunction;
        #endregion

        #region Constructors
        /// <summary>
        /// Public, so forms built here are separate from the shared one returned by GetInstance,
        /// whose Mode SetMappGrid reads.
        /// </summary>
        public Mappings()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Creates the form on first call only; every later call returns the same object, so mode,
        /// flags and sheet names persist from one use to the next.
        /// </summary>
        public static Mappings GetInstance()
        {
            if (m_Mappings == null)
            {
                m_Mappings = new Mappings();
            }
            return m_Mappings;
        }
        public MappingMode Mode
        {
            get
            {
                return m_Mode;
            }
            set
            {
                // Assigning the same mode again re-runs the layout and reloads the grid; a mode
                // other than Edit, Select or New only stores the value.
                m_Mode = value;
                if (m_Mode == MappingMode.Edit)
                {
                    // Edit swaps the name text box for the name combo and enables Save As and
                    // Delete, leaving the grid as it is until a name is chosen.
                    textBoxMappingName.Visible = false;
                    comboBoxMappingNames.Visible = true;
                    buttonSaveAs.Enabled = true;
                    buttonDelete.Enabled = true;
                    textBoxImportType.Visible = false;
                }
                else if (m_Mode == MappingMode.Select)
                {
                    // Select hides comboBoxTmportType, and neither the Edit nor the New branch
                    // makes it visible again.
                    textBoxImportType.Visible = true;
                    textBoxMappingName.Visible = true;
                    comboBoxMappingNames.Visible = false;
                    comboBoxTmportType.Visible = false;
                    // CommonUtilities' SelectedMapping must be set before Select is assigned,
                    // because its type and name are read here without a null check.
                    textBoxImportType.Text = CommonUtilities.GetInstance().SelectedMapping.ImType;
                    textBoxMappingName.Text = CommonUtilities.GetInstance().SelectedMapping.Name;
                    // Must follow the two text assignments, since setSelectedMappings looks the
                    // mapping up by textBoxMappingName.Text and checks it against
                    // textBoxImportType.Text.
                    setSelectedMappings();
                }
                else if (m_Mode == MappingMode.New)
                {
                    comboBoxMappingNames.Visible = false;
                    textBoxMappingName.Visible = true;
                    // A new mapping has no saved name yet, so Save As and Delete are off and the
                    // grid gets only field names.
                    buttonSaveAs.Enabled = false;
                    buttonDelete.Enabled = false;
                    SetMappGrid(string.Empty);

                    textBoxImportType.Visible = false;
                }
            }
        }
        /// <summary>
        /// Read by Mappings_Load and by the mapping-name handler; true makes both skip their work.
        /// </summary>
        public bool MappingFlag
        {
            get
            {
                return m_mappingFlag;
            }
            set
            {
                m_mappingFlag = value;
            }
        }
        /// <summary>
        /// The sheet SetMappGrid reads column names from; the checks before a saved mapping loads
        /// use TestSheetName instead.
        /// </summary>
        public string SheetName
        {
            get
            {
                return m_SheetName;
            }
            set
            {
                m_SheetName = value;
            }
        }
        public string importTypeValue
        {
            get { return m_importType; }
            set { m_importType = value; }
        }
        public string TestSheetName
        {
            get
            {
                return m_TestSheetName;
            }
            set
            {
                m_TestSheetName = value;
            }
        }
        public string[] MappingsList
        {
            get
            {
                return m_mappinglist;
            }
            set
            {
                m_mappinglist = value;
            }
        }
        /// <summary>
        /// Compared as the exact strings "QuickBooks" and "MYOB"; any other value leaves the
        /// import-type list unbound and makes Save As do nothing.
        /// </summary>
        public string ConnectedSoft
        {
            get
            {
                return m_ConnectedSoft;
            }
            set
            {
                m_ConnectedSoft = value;
            }
        }
        public string XMLNodedata
        {
            get
            {
                return m_xmlNodeData;
            }
            set
            {
                m_xmlNodeData = value;
            }
        }
        public bool BoolddlIndex
        {
            get
            {
                return m_boolddlIndex;
            }
            set
            {
                this.m_boolddlIndex = value;
            }
        }
        /// <summary>
        /// Callers reset this to false before SetMappGrid so that an XML file re-enables the
        /// import-type combo.
        /// </summary>
        public bool ImportFlag
        {
            get
            {
                return m_ImportFlag;
            }
            set
            {
                m_ImportFlag = value;
            }
        }
        private void Mappings_Load(object sender, EventArgs e)
        {
            // The enum bound as the import-type list depends on the connected program and, for
            // QuickBooks, on whether the browsed file extension is exactly "xml" (compared
            // case-sensitively here).
            if (!MappingFlag)
            {
                if (ConnectedSoft == "QuickBooks")
                {
                    if (CommonUtilities.GetInstance().BrowseFileExtension == "xml")
                    {
                        this.comboBoxTmportType.DataSource = Enum.GetValues(typeof(ImportType));
                        this.DatagridViewColumnQuickBooks.HeaderText = "QuickBooks :";
                    }
                    else
                    {
                        this.comboBoxTmportType.DataSource = Enum.GetValues(typeof(ImportTypeTXT));
                        this.DatagridViewColumnQuickBooks.HeaderText = "QuickBooks :";
                    }
                }
                else if (ConnectedSoft == "MYOB")
                {
                    this.comboBoxTmportType.DataSource = Enum.GetValues(typeof(MYOBImportType));
                    this.DatagridViewColumnQuickBooks.HeaderText = "MYOB :";
                }
            }
            // Only Select mode fills textBoxImportType before the form loads, so in practice only
            // that mode gets its links set here.
            if (!string.IsNullOrEmpty(textBoxImportType.Text.Trim()))
            {
                SetLinks(textBoxImportType.Text);
            }
        }

        /// <summary>
        /// Fills the grid for mappName, or with field names only when mappName is empty. Column
        /// choices come from the sheet named by m_SheetName, and for an XML file the import type
        /// comes from the file itself. A saved mapping loads only when that type matches the type
        /// shown before the call.
        /// </summary>
        public void SetMappGrid(string mappName)
        {
            string newImportType = string.Empty;
            string oldImportType = string.Empty;
            Collection<string> column = new Collection<string>();
            try
            {
                // Every call points the shared reader at the browsed file first, so GetColumnNames
                // below reads that file.
                ExcellUtility.GetInstance().FilePath = CommonUtilities.GetInstance().BrowseFileName;
                // A non-XML file, or an XML file while XmlCheckExportFlag is set, takes the sheet
                // path; newImportType and oldImportType then stay empty, so a named mapping always
                // loads below.
                if (System.IO.Path.GetExtension(ExcellUtility.GetInstance().FilePath).ToLower() != ".xml" || CommonUtilities.GetInstance().XmlCheckExportFlag)
                {
                    column = ExcellUtility.GetInstance().GetColumnNames(m_SheetName);

                    if (!string.IsNullOrEmpty(m_importType))
                    {
                        functionNames = GetFunctions(m_importType);
                    }
                }
                else
                {
                    XmlDocument doc = new XmlDocument();
                    try
                    {
                        // A malformed file shows a message and returns before the grid is touched,
                        // so the previous rows stay.
                        doc.Load(ExcellUtility.GetInstance().FilePath);
                    }
                    catch (XmlException)
                    {
                        MessageBox.Show("Error while loading the file.Please check the xml.", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    try
                    {
                        // Takes the third node of the document, then the first child three levels
                        // down. XmlNodeList returns null for a missing index, so a file with too
                        // few nodes throws NullReferenceException, which is caught below.
                        string fullChildXmlName = doc.ChildNodes[2].ChildNodes[0].ChildNodes[0].ChildNodes[0].Name;
                        // Drops the last three characters of the element name; for example
                        // "InvoiceAdd" (10 characters) gives "Invoice". A name shorter than three
                        // characters throws ArgumentOutOfRangeException, which reaches the general
                        // handler at the end.
                        newImportType = fullChildXmlName.Substring(0, fullChildXmlName.Length - 3);
                        // The combo's text before the file's type overwrites it; it is compared
                        // with newImportType below to decide whether a saved mapping may load.
                        oldImportType = comboBoxTmportType.Text;
                        comboBoxTmportType.Text = fullChildXmlName.Substring(0, fullChildXmlName.Length - 3);
                        if (!ImportFlag)
                        {
                            comboBoxTmportType.Enabled = true;
                            ImportFlag = true;
                        }
                        else
                        {
                            comboBoxTmportType.Enabled = false;
                        }
                        XMLNodedata = fullChildXmlName.Substring(0, fullChildXmlName.Length - 3);
                        column = ExcellUtility.GetInstance().GetColumnNames(m_SheetName);
                        // Modes are compared by their names on the shared instance; in Edit mode
                        // neither branch runs and functionNames keeps whatever an earlier call
                        // loaded.
                        if (Mappings.GetInstance().Mode.ToString().Equals(BriveVel.MappingMode.New.ToString()))
                        {
                            functionNames = GetFunctions(newImportType);
                        }
                        else if(Mappings.GetInstance().Mode.ToString().Equals(BriveVel.MappingMode.Select.ToString()))
                        {
                            functionNames = GetFunctions(textBoxImportType.Text);  
                        }
                    }
                    catch (NullReferenceException)
                    {
                        MessageBox.Show("Invalid file.Please select a valid file.", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                // "<None>" becomes the first column choice, so every row can map no column;
                // GridColumn turns that choice into an empty string.
                column.Insert(0, "<None>");
                DataGridViewColumnMappFields.DataSource = column;
                // Even on the XML path, where function names were loaded from the file's type, the
                // function column stays unbound while m_importType is empty.
                if (!string.IsNullOrEmpty(m_importType))
                {
                    DataGridViewColumnsFunction.DataSource = functionNames;
                }
                if (mappName != string.Empty)
                {
                    // For example, if the combo showed "Bill" and the file yields "Invoice", the
                    // saved mapping is refused; with an empty old type it loads without
                    // comparison.
                    if (newImportType.Equals(oldImportType) || oldImportType.Equals(string.Empty))
                    {
                        UserMappings usrMapping = new UserMappingsCollection().GetUserMapping(mappName);
                        if (usrMapping != null)
                        {
                            dataGridViewMapping.Rows.Clear();
                            // Setting RowCount after Clear creates one row per saved entry, so row
                            // index and entry index match throughout the loop.
                            dataGridViewMapping.RowCount = usrMapping.Mappings.Count;
                            for (int index = 0; index < usrMapping.Mappings.Count; index++)
                            {
                                dataGridViewMapping.Rows[index].Cells[0].Value = usrMapping.Mappings.GetKey(index);
                                // A saved column found among the current columns goes into cell 1.
                                // If it is not found, cell 1 stays blank and the row's constant,
                                // if any, is shown instead.
                                if (column.Contains(usrMapping.Mappings.Get(index)))
                                {
                                    dataGridViewMapping.Rows[index].Cells[1].Value = usrMapping.Mappings.Get(index);
                                    if (functionNames.Count > 1)
                                        dataGridViewMapping.Rows[index].Cells[3].Value = usrMapping.FunctionMappings.Get(index);
                                }
                                else
                                {
                                    if (usrMapping.ConstantMappings.Get(index) != null)
                                    {
                                        if (usrMapping.ConstantMappings.Get(index) != string.Empty)
                                        {
                                            dataGridViewMapping.Rows[index].Cells[2].Value = usrMapping.ConstantMappings.Get(index);
                                        }
                                        if (functionNames.Count > 1)
                                            dataGridViewMapping.Rows[index].Cells[3].Value = usrMapping.FunctionMappings.Get(index);
                                    }
                                    // When XML constants exist, they are written after the plain
                                    // constant and overwrite it in cell 2.
                                    if (usrMapping.ConstantMappingsXML.Count != 0 && usrMapping.ConstantMappingsXML.Get(index) != null)
                                    {
                                        if (usrMapping.ConstantMappingsXML.Get(index) != string.Empty)
                                        {
                                            dataGridViewMapping.Rows[index].Cells[2].Value = usrMapping.ConstantMappingsXML.Get(index);
                                        }
                                        if (functionNames.Count > 1)
                                            dataGridViewMapping.Rows[index].Cells[3].Value = usrMapping.FunctionMappings.Get(index);
                                    }
                                }
                            }
                            // Runs after all rows are filled, so rows that now hold a constant get
                            // their column cell locked.
                            AddingConstantValues();
                        }
                    }
                    else
                    {
                        comboBoxTmportType.Enabled = true;
                        // Resetting the type combo to its first item comes before the warning; the
                        // grid keeps the rows it had before this call.
                        comboBoxTmportType.SelectedIndex = 0;
                        MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG028"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);  
                    }
                }
                else
                {
                    // With no name, a fresh UserMappings supplies the row count and the field-name
                    // keys; the other cells stay blank.
                    UserMappings usrMapping = new UserMappings();
                    dataGridViewMapping.Rows.Clear();
                    dataGridViewMapping.RowCount = usrMapping.Mappings.Count;
                    for (int index = 0; index < usrMapping.Mappings.Count; index++)
                    {
                        dataGridViewMapping.Rows[index].Cells[0].Value = usrMapping.Mappings.GetKey(index);
                    }
                }
            }
            catch (TIException tiEx)
            {
                MessageBox.Show(tiEx.Message);
            }
            catch (Exception ex)
            {
                // Any failure other than TIException is logged with its stack trace, and only a
                // generic message is shown.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                MessageBox.Show(MessageCodes.GetValue("Weltevia Axis ER003"), "Weltevia Axis");
            }
        }

        /// <summary>
        /// Runs whenever the mapping-name combo's selection changes, including when the code sets
        /// SelectedIndex itself.
        /// </summary>
        private void comboBoxMappingNames_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A "Fixed" format, or an XML file that fails XmlValidate, stops the handler before
            // the selection changes anything.
            if (ExcellUtility.GetInstance().FMT.Equals("Fixed"))
            {
                MessageBox.Show("Please select another delimiter", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            else if (CommonUtilities.GetInstance().BrowseFileExtension.ToLower().Equals("xml"))
            {                
                if (!TransactionImporter.GetInstance().XmlValidate(CommonUtilities.GetInstance().BrowseFileName))
                {
                    MessageBox.Show("Please browse proper xml file", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            if (!MappingFlag)
            {
                // Index 0 is the no-mapping entry: the grid goes back to field names only, and
                // ImportFlag is cleared so an XML file re-enables the type combo.
                if (comboBoxMappingNames.SelectedIndex == 0)
                {
                    ImportFlag = false;
                    SetMappGrid(string.Empty);
                }
                else if (comboBoxMappingNames.SelectedIndex > 0)
                {
                    dataGridViewMapping.Enabled = true;
                    // The chosen name and mapping are stored globally before the check, so
                    // SelectedMapping is set even when the check below rejects the mapping or the
                    // lookup returns null.
                    CommonUtilities.GetInstance().SelectedMappingName = comboBoxMappingNames.SelectedItem.ToString();
                    UserMappings usrMapping = new UserMappingsCollection().GetUserMapping(comboBoxMappingNames.SelectedItem.ToString());
                    ExcellUtility.GetInstance().FilePath = CommonUtilities.GetInstance().BrowseFileName;
                    // Checks against TestSheetName, while SetMappGrid later reads m_SheetName.
                    Collection<string> column = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                    CommonUtilities.GetInstance().SelectedMapping = usrMapping;

                    if (usrMapping != null)
                    {
                        bool isColumnExists = false;
                        for (int index = 0; index < usrMapping.Mappings.Count; index++)
                        {
                            // An empty saved column counts as present; any other entry needs both
                            // a matching import type and the column on the sheet.
                            if (usrMapping.Mappings.Get(index) != string.Empty)
                            {
                                if (comboBoxTmportType.SelectedItem.ToString() != usrMapping.ImType)
                                {
                                    isColumnExists = false;
                                }
                                else
                                {
                                    isColumnExists = column.Contains(usrMapping.Mappings.Get(index));
                                }
                            }
                            else
                            {
                                isColumnExists = true;
                            }
                            if (!isColumnExists)
                            {
                                // Stops at the first entry that fails. For example, entries "Date"
                                // and "Amount" on a sheet with only "Date": "Date" passes and
                                // "Amount" fails. A mapping with no entries leaves isColumnExists
                                // false and is refused too.
                                break;
                            }
                        }
                        if (!isColumnExists)
                        {
                            for (int index = 0; index < dataGridViewMapping.Rows.Count; index++)
                            {
                                dataGridViewMapping.Rows[index].Cells[1].Value = string.Empty;
                            }
                            dataGridViewMapping.Enabled = false;
                            MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG028"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // Setting index 0 raises this handler again, which reloads the grid
                            // with field names only before this call returns.
                            comboBoxMappingNames.SelectedIndex = 0;
                            return;
                        }
                    }
                    ImportFlag = false;
                    SetMappGrid(comboBoxMappingNames.SelectedItem.ToString());
                }
            }
        }

        /// <summary>
        /// Used by Select mode: it binds the column lists first, then loads textBoxMappingName's
        /// mapping only if every saved column exists in TestSheetName and its type matches
        /// textBoxImportType.
        /// </summary>
        private void setSelectedMappings()
        {
            // This first call binds the column and function lists; the rows it creates are cleared
            // on the next lines.
            SetMappGrid(string.Empty);
            dataGridViewMapping.Enabled = true;
            dataGridViewMapping.Rows.Clear();
            UserMappings usrMapping = new UserMappingsCollection().GetUserMapping(textBoxMappingName.Text);
            Collection<string> column = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
            // If the lookup finds no mapping, the check is skipped and SetMappGrid still runs for
            // the name.
            if (usrMapping != null)
            {
                bool isColumnExists = false;
                for (int index = 0; index < usrMapping.Mappings.Count; index++)
                {
                    // Same test as in the mapping-name handler, but the import type comes from the
                    // read-only text box, not the combo.
                    if (usrMapping.Mappings.Get(index) != string.Empty)
                    {
                        if (this.textBoxImportType.Text != usrMapping.ImType)
                        {
                            isColumnExists = false;
                        }
                        else
                        {
                            isColumnExists = column.Contains(usrMapping.Mappings.Get(index));
                        }
                    }
                    else
                    {
                        isColumnExists = true;
                    }
                    if (!isColumnExists)
                    {
                        break;
                    }
                }
                if (!isColumnExists)
                {
                    for (int index = 0; index < dataGridViewMapping.Rows.Count; index++)
                    {
                        dataGridViewMapping.Rows[index].Cells[1].Value = string.Empty;
                    }
                    // On failure the grid stays disabled and empty, and the final SetMappGrid is
                    // skipped.
                    dataGridViewMapping.Enabled = false;
                    MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG028"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            SetMappGrid(textBoxMappingName.Text);
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // Delete does nothing in New mode; in Edit mode a real name (index 1 or above)
                // must be selected first.
                if (m_Mode != MappingMode.New)
                {
                    if (m_Mode != MappingMode.Select && comboBoxMappingNames.SelectedIndex < 1)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Weltevia Axis TIMSG006"), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    DialogResult dlgRslt = MessageBox.Show(MessageCodes.GetValue("Weltevia Axis TIMSG005"), "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dlgRslt == DialogResult.Yes)
                    {
                        UserMappings usrMapping = null;
                        // Select mode names the mapping in the text box, while Edit mode uses the
                        // combo's text.
                        if (m_Mode == MappingMode.Select)
                        {
                            usrMapping = new UserMappingsCollection().GetUserMapping(textBoxMappingName.Text);
                        }
                        else
                        {
                            usrMapping = new UserMappingsCollection().GetUserMapping(comboBoxMappingNames.Text);
                        }
                        // If the lookup finds no mapping after the user confirms, nothing is
                        // removed and no message is shown.
                        if (usrMapping != null)
                        {
                            usrMapping.Remove();
                            if (m_Mode == MappingMode.Select)
                            {
                                textBoxMappingName.Text = "";
                            }
                            else
                            {
                                comboBoxMappingNames.Items.Remove(usrMapping.Name);
                                // Moving to index 0 raises the mapping-name handler, which resets
                                // the grid before the explicit reset below.
                                comboBoxMappingNames.SelectedIndex = 0;
                            }
                            // Clears the global selection only when it refers to the mapping just
                            // removed, so later code does not use a deleted mapping.
                            if (CommonUtilities.GetInstance().SelectedMapping != null && CommonUtilities.GetInstance().SelectedMapping.Name == usrMapping.Name)
                            {
                                CommonUtilities.GetInstance().SelectedMapping = null;
                            }

                            SetMappGrid(string.Empty);
                            MessageBox.Show(string.Format(MessageCodes.GetValue("Weltevia Axis MSG008"), usrMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            flag = true;
                            // The form closes with OK after every successful delete, whatever the
                            // mode.
                            this.DialogResult = DialogResult.OK;
                            this.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG028"), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonSaveAs_Click(object sender, EventArgs e)
        {
            try
            {
                // Only these ten index fields are cleared before a save.
                m_DebitIndex = 0;
                m_CreditIndex = 0;
                m_AccountIndex = 0;
                m_CustomerNameIndex = 0;
                m_RefNumIndex = 0;
                m_ItemNameIndex = 0;
                m_AmountIndex = 0;
                m_TotalAmount = 0;
                m_IsAutoApply = 0;
                m_AppliedToID = 0;
                // Runs before every save so that emptied constant cells become null and rows with
                // constants are locked before the save method reads the grid.
                AddingConstantValues();
                if (this.ConnectedSoft == "QuickBooks")
                {
                    // QuickBooks sheet sources are dispatched on the global SelectedImportType,
                    // not on the combo; an import type with no branch here saves nothing and shows
                    // no message.
                    if (!CommonUtilities.GetInstance().BrowseFileExtension.Equals("xml"))
                    {
                        if (CommonUtilities.GetInstance().SelectedImportType == ImportType.Journal)
                        {
                            this.SaveAsJournal();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.Customer)
                        {
                            this.SaveAsCustomerMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.Vendor)
                        {
                            this.SaveAsVendorMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.Employee)
                        {
                            this.SaveAsEmployeeMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.ItemDiscount)
                        {
                            this.SaveAsItemDiscountMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.ItemFixedAsset)
                        {
                            this.SaveAsItemFixedAssetMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.ItemGroup)
                        {
                            this.SaveAsItemGroupMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.ItemInventory)
                        {
                            this.SaveAsItemInventoryMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.ItemInventoryAssembly)
                        {
                            this.SaveAsItemInventoryAssemblyMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.ItemNonInventory)
                        {
                            this.SaveAsItemNonInventoryMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.ItemOtherCharge)
                        {
                            this.SaveAsItemOtherChargeMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.ItemPayment)
                        {
                            this.SaveAsItemPaymentMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.ItemReceipt)
                        {
                            this.SaveAsItemReceiptMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.ItemSalesTax)
                        {
                            this.SaveAsItemSalesTaxMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.ItemSalesTaxGroup)
                        {
                            this.SaveAsItemSalesTaxGroupMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.ItemService)
                        {
                            this.SaveAsItemServiceMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.ItemSubtotal)
                        {
                            this.SaveAsItemSubtotalMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.Estimate)
                        {
                            this.SaveAsEstimates();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.Invoice)
                        {
                            this.SaveAsInvoice();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.SalesOrder)
                        {
                            this.SaveAsSalesOrder();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.SalesReceipt)
                        {
                            this.SaveAsSalesReceipts();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.Bill)
                        {
                            this.SaveAsBill();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.VendorCredits)
                        {
                            this.SaveAsVendorCredit();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.TimeTracking)
                        {
                            this.SaveAsTimeTracking();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.CreditMemo)
                        {
                            this.SaveAsCreditMemo();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.Deposit)
                        {
                            this.SaveAsDeposit();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.Check)
                        {
                            this.SaveAsCheque();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.CreditCardCharge)
                        {
                            this.SaveAsCreditCardCharge();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.CreditCardCredit)
                        {
                            this.SaveAsCreditCardCredit();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.ReceivePayment)
                        {
                            this.SaveAsReceivePayment();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.BillPaymentCreditCard)
                        {
                            this.SaveAsBillPaymentCreditCard();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.BillPaymentCheck)
                        {
                            this.SaveAsBillPaymentCheque();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.PriceLevel)
                        {
                            this.SaveAsPriceLevel();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.InventoryAdjustment)
                        {
                            this.SaveAsInventoryAdjustment();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.PurchaseOrder)
                        {
                            this.SaveAsPurchaseOrder();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.TransferInventory)
                        {
                            this.SaveAsTransferInventory();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.CustomFieldList)
                        {
                            this.SaveAsCustomField();
                        }  
                    }
                    else
                    {
                        // Any QuickBooks file whose extension is exactly "xml" goes to this single
                        // XML save, whatever its import type.
                        saveAsXmlMapping();
                    }
                }
                else if (this.ConnectedSoft == "MYOB")
                {
                    // MYOB has only three save branches; any other MYOB type does nothing.
                    if (CommonUtilities.GetInstance().SelectedMYOBImportType == MYOBImportType.MYOBQuote)
                    {
                        this.SaveAsMYOBQuote();
                    }
                    else if (CommonUtilities.GetInstance().SelectedMYOBImportType == MYOBImportType.MYOBOrder)
                    {
                        this.SaveAsMYOBOrder();
                    }
                    else if (CommonUtilities.GetInstance().SelectedMYOBImportType == MYOBImportType.MYOBInvoice)
                    {
                        this.SaveAsMYOBInvoice();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from any save method end up here; they are logged, and the user sees only
                // the generic warning.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG028"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);                        
            }
        }

        /// <summary>
        /// Sets each row's column cell by its constant: a non-empty constant locks the cell, hides
        /// its drop-down and shows its text white (gray when selected); otherwise the cell is
        /// editable with black text.
        /// </summary>
        protected void AddingConstantValues()
        {
            try
            {
                // The two styles are built once per call and shared by every row they are applied
                // to.
                DataGridViewCellStyle styleOverride = new DataGridViewCellStyle();
                styleOverride.ForeColor = System.Drawing.Color.White;
                styleOverride.SelectionForeColor = System.Drawing.Color.Gray;
                DataGridViewCellStyle styleDefault = new DataGridViewCellStyle();
                styleDefault.ForeColor = System.Drawing.Color.Black;

                for (int index = 0; index < dataGridViewMapping.Rows.Count; index++)
                {
                    // A constant cell the user emptied (empty text or DBNull) holds no constant,
                    // so the save methods see null there and clear a "<None>" column.
                    if (Convert.ToString(dataGridViewMapping.Rows[index].Cells[2].Value) == string.Empty)
                        dataGridViewMapping.Rows[index].Cells[2].Value = null;
                    // A null constant, which includes cells just emptied above, keeps the column
                    // drop-down usable.
                    if (dataGridViewMapping.Rows[index].Cells[2].Value == null)
                    {
                        DataGridViewComboBoxCell combo =
                            ((DataGridViewComboBoxCell)dataGridViewMapping.Rows[index].Cells[1]);
                        combo.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                        combo.Style = styleDefault;
                        combo.ReadOnly = false;
                    }
                    else if (dataGridViewMapping.Rows[index].Cells[2].Value.ToString() == string.Empty)
                    {
                        DataGridViewComboBoxCell combo = 
                            ((DataGridViewComboBoxCell)dataGridViewMapping.Rows[index].Cells[1]);
                        combo.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                        combo.Style = styleDefault;
                        combo.ReadOnly = false;
                    }
                    else
                    {
                        DataGridViewComboBoxCell combo =
                            ((DataGridViewComboBoxCell)dataGridViewMapping.Rows[index].Cells[1]);
                        combo.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                        combo.Style = styleOverride;
                        combo.ReadOnly = true;
                    }
                }
            }
            catch
            {

            }


        }

        /// <summary>
        /// The sheet column chosen in grid row index, as the save will store it. A row with
        /// "&lt;None&gt;", a blank column or a non-empty constant maps no column and gives an empty string.
        /// </summary>
        private string GridColumn(int index)
        {
            DataGridViewRow row = dataGridViewMapping.Rows[index];
            // Convert.ToString turns null and DBNull into empty strings. For example, column
            // "Amount" with constant "5" gives "", while "Amount" with a null constant gives
            // "Amount".
            if (Convert.ToString(row.Cells[1].Value) == "<None>" || Convert.ToString(row.Cells[2].Value) != string.Empty)
                return string.Empty;
            return Convert.ToString(row.Cells[1].Value);
        }
    }
}
