/*
 * Lets the user define and edit named search-and-replace tables stored as Function elements in a
 * Function.xml file, which sits next to the application or under the public documents folder. Each
 * Function holds a Name, a MappingType taken from Mappings.ConnectedSoft, an ImportType read from
 * the Mappings form, and one string element per grid row with a search and a replace child. The OK
 * handler branches on flagNewEdit. With 0 it validates the textbox name and the grid, then appends
 * a new Function; with 1 it validates the combo selection and the grid, then rebuilds the matching
 * Function in place. Picking a name in the combo loads that Function's pairs into the grid, and
 * the public incomplete field is set to 1 on failures and to 0 on completed saves.
 */
namespace BriveVel
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Xml;
    using TransactionImporter;

    /// <summary>
    /// Dialog for the function editor; GetInstance hands out one shared instance, so the grid and
    /// flags keep their state between showings.
    /// </summary>
    public class ReplaceFunction : Form
    {
        /// <summary>
        /// Created on the first GetInstance call and never reset anywhere in this class.
        /// </summary>
        private static ReplaceFunction m_ReplaceFunction;
        private int rowIndexMouseDown;
        private int ColumnIndexMouseDown;
        private Rectangle dragBoxMouseDown;
        /// <summary>
        /// Outcome flag: buttonOK_Click and the save methods leave it 0 on success and 1 after a
        /// validation failure or an exception; during row validation it briefly counts blank rows
        /// before being collapsed to 1.
        /// </summary>
        public int incomplete;
        /// <summary>
        /// Chooses the OK branch: 0 adds a function named in the textbox, 1 rewrites the function
        /// picked in the combo; with any other value OK does nothing and incomplete keeps its
        /// previous value.
        /// </summary>
        public int flagNewEdit;
        private IContainer components;
        private Label labelFunctionName;
        private TextBox textboxFunctionName;
        private DataGridView dataGridViewFunction;
        private Button buttonOK;
        private Button buttonCancel;
        private ComboBox comboBoxFunctionName;
        private ContextMenuStrip contextMenuDelete;
        private ToolStripMenuItem deleteRowToolStripMenuItem;
        /// <summary>
        /// InitializeComponent must run first because CreateFunctionGrid binds a table to the grid
        /// it creates.
        /// </summary>
        public ReplaceFunction()
        {
            this.InitializeComponent();
            this.CreateFunctionGrid();
        }
        /// <summary>
        /// Fills the grid with every search/replace pair of the Functions whose ImportType,
        /// MappingType and Name match; the file path is checked first, so a missing file leaves the
        /// grid untouched.
        /// </summary>
        private void GetFunctionData(string functionName)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.GetFunctionFilePath()))
                {
                    XmlDocument xd = new XmlDocument();
                    // With no resolver, external DTDs or entities named in the file are not
                    // fetched while loading.
                    xd.XmlResolver = null;
                    xd.Load(this.GetFunctionFilePath().ToString());

                    XmlNode root = xd.DocumentElement;
                    // The "//Function" query matches Function elements at any depth, not only
                    // direct children of the root.
                    XmlNodeList functionNodesList = root.SelectNodes("//Function");
                    // These column names differ from the Search For and Replace With columns of
                    // CreateFunctionGrid; binding swaps the grid's columns, and the save code
                    // reads cells by position 0 and 1, so both tables work.
                    DataTable dt = new DataTable();
                    DataColumn dtCol0 = new DataColumn("search");
                    DataColumn dtCol1 = new DataColumn("replace");

                    dt.Columns.Add(dtCol0);
                    dt.Columns.Add(dtCol1);
                    string importType = string.Empty;
                    // The import type comes from the Mappings form: its combo in New mode, its
                    // textbox in Select mode; in any other mode it stays empty and only Functions
                    // with an empty ImportType match.
                    if(Mappings.GetInstance().Mode.ToString().Equals("New"))
                    {
                        importType = ((ComboBox)Mappings.GetInstance().Controls["comboBoxTmportType"]).SelectedItem.ToString();
                    }
                    else if(Mappings.GetInstance().Mode.ToString().Equals("Select"))
                    {
                        importType = ((TextBox)Mappings.GetInstance().Controls["textBoxImportType"]).Text.ToString();
                    }

                    for (int i = 0; i < functionNodesList.Count; i++)
                    {
                        XmlNode functionNode = functionNodesList.Item(i);
                        // When several Functions match all three values, each one appends its
                        // rows, so the grid shows them one after another.
                        if (functionNode.SelectSingleNode("./ImportType").InnerText.Equals(importType) && functionNode.SelectSingleNode("./MappingType").InnerText.Equals(Mappings.GetInstance().ConnectedSoft) && functionName.Equals(functionNode.SelectSingleNode("./Name").InnerText))
                        {
                            XmlNodeList stringNode = functionNode.SelectNodes("./string");

                            for (int j = 0; j < stringNode.Count; j++)
                            {
                                XmlNodeList searchNode = stringNode[j].SelectNodes("./search");
                                XmlNodeList replaceNode = stringNode[j].SelectNodes("./replace");

                                // Pairs are matched by position and only when the counts agree: a
                                // string with two search and two replace children gives two rows,
                                // while one search with two replace children gives none.
                                if (searchNode.Count == replaceNode.Count)
                                {
                                    for (int k = replaceNode.Count, count = 0; count < k; count++)
                                    {
                                        DataRow row = dt.NewRow();
                                        row["search"] = searchNode.Item(count).InnerText;
                                        row["replace"] = replaceNode.Item(count).InnerText;
                                        dt.Rows.Add(row);
                                    }
                                }
                            }
                        }
                    }
                    // Binding happens even when nothing matched, so the grid is left with only its
                    // new-row line.
                    this.dataGridViewFunction.DataSource = dt;
                }
            }
            catch (Exception ex)
            {
                // Load or lookup errors are shown to the user and mark the operation incomplete;
                // the grid keeps its earlier contents.
                incomplete = 1;
                MessageBox.Show(ex.Message.ToString());
            }
            
        }
        /// <summary>
        /// Clears the first Function whose MappingType and Name match and rebuilds its children
        /// from the grid. Here ImportType must also match the current import type. Returns
        /// true only when a match was found and the file saved.
        /// </summary>
        private bool UpdateEditFunction()
        {
            bool update = false;
            XmlDocument xd = new XmlDocument();
            xd.XmlResolver = null;
            try
            {
                // An empty path from GetFunctionFilePath makes Load throw, and the catch below
                // turns that into a false result.
                xd.Load(this.GetFunctionFilePath().ToString());

                XmlNode root = xd.DocumentElement;
                XmlNodeList functionNodesList = root.SelectNodes("//Function");
                string importType = string.Empty;
                if (Mappings.GetInstance().Mode.ToString().Equals("New"))
                {
                    importType = ((ComboBox)Mappings.GetInstance().Controls["comboBoxTmportType"]).SelectedItem.ToString();
                }
                else if (Mappings.GetInstance().Mode.ToString().Equals("Select"))
                {
                    importType = ((TextBox)Mappings.GetInstance().Controls["textBoxImportType"]).Text.ToString();
                }
                // i is declared outside the loop so it keeps the matched index;
                // SelectNodes("//Function") and GetElementsByTagName("Function") both list every
                // Function element in document order, so the same index reaches the same node
                // below.
                int i;
                for (i = 0; i < functionNodesList.Count; i++)
                {
                    XmlNode functionNode = functionNodesList.Item(i);

                    // ImportType is null-checked before it is read, so Functions that lack it are
                    // skipped.
                    if (functionNode.SelectSingleNode("./ImportType") != null && functionNode.SelectSingleNode("./ImportType").InnerText.Equals(importType) && functionNode.SelectSingleNode("./MappingType").InnerText.Equals(Mappings.GetInstance().ConnectedSoft) && comboBoxFunctionName.SelectedItem.ToString().Equals(functionNode.SelectSingleNode("./Name").InnerText))
                    {
                        // RemoveAll drops the node's children and attributes, but the node stays
                        // in place, so the rebuilt Function keeps its position in the file.
                        functionNode.RemoveAll();
                        update = true;
                        break;
                    }
                }
                
                
                // If nothing matched, i equals the node count and the indexer returns null;
                // AppendChild then throws, the catch sets update to false, and nothing is saved.
                XmlElement functionName = xd.CreateElement("Name");
                functionName.InnerText = comboBoxFunctionName.SelectedItem.ToString();
                xd.GetElementsByTagName("Function")[i].AppendChild(functionName);

                XmlElement functionType = xd.CreateElement("MappingType");
                xd.GetElementsByTagName("Function")[i].AppendChild(functionType);
                functionType.InnerText = Mappings.GetInstance().ConnectedSoft.ToString();


                // The children are rebuilt in the same order AddNewFunction writes them: Name,
                // MappingType, ImportType, then the string pairs.
                XmlElement importTypeNode = xd.CreateElement("ImportType");
                xd.GetElementsByTagName("Function")[i].AppendChild(importTypeNode);

                importTypeNode.InnerText = importType;

                // Rows.Count - 1 leaves out the grid's trailing new-row line; with 3 grid rows, k
                // takes only 0 and 1.
                for (int k = 0; k < dataGridViewFunction.Rows.Count - 1; k++)
                {
                    XmlElement searchReplaceNode = xd.CreateElement("string");
                    xd.GetElementsByTagName("Function")[i].AppendChild(searchReplaceNode);

                    XmlElement searchNode = xd.CreateElement("search");
                    // Values are trimmed before saving, so leading and trailing spaces in search
                    // or replace text are not kept.
                    searchNode.InnerText = dataGridViewFunction.Rows[k].Cells[0].Value.ToString().Trim();

                    searchReplaceNode.AppendChild(searchNode);

                    XmlElement replaceNode = xd.CreateElement("replace");
                    replaceNode.InnerText = dataGridViewFunction.Rows[k].Cells[1].Value.ToString().Trim();

                    searchReplaceNode.AppendChild(replaceNode);

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
                incomplete = 1;
                update = false;
            }
            // Saving depends on a match having been found and no failure after it; a partly
            // rebuilt node is not saved.
            if(update)
            {
                xd.Save(this.GetFunctionFilePath().ToString());
                return true;
            }
            return false;   
        }
        /// <summary>
        /// Refills the combo with the names of Functions that match the current import type and
        /// ConnectedSoft; buttonOK_Click also calls it to check for duplicate names.
        /// </summary>
        private void FetchFunctionName()
        {
            try
            {
                if (!string.IsNullOrEmpty(this.GetFunctionFilePath()))
                {

                    XmlDocument xd = new XmlDocument();
                    xd.XmlResolver = null;
                    xd.Load(this.GetFunctionFilePath().ToString());
                    // Clearing the items also drops the current selection, so SelectedIndex
                    // returns to -1.
                    comboBoxFunctionName.Items.Clear();
                    XmlNode root = xd.DocumentElement;

                    XmlNodeList nodeList = xd.GetElementsByTagName("Functions");
                    XmlNodeList functionNodesList = root.SelectNodes("//Function");

                    string importType = string.Empty;
                    if (Mappings.GetInstance().Mode.ToString().Equals("New"))
                    {
                        importType = ((ComboBox)Mappings.GetInstance().Controls["comboBoxTmportType"]).SelectedItem.ToString();
                    }
                    else if (Mappings.GetInstance().Mode.ToString().Equals("Select"))
                    {
                        importType = ((TextBox)Mappings.GetInstance().Controls["textBoxImportType"]).Text.ToString();
                    }

                    for (int i = 0; i < functionNodesList.Count; i++)
                    {
                        XmlNode functionNode = functionNodesList.Item(i);
                        // Functions without an ImportType or Name node are skipped rather than
                        // read.
                        if (functionNode.SelectSingleNode("./ImportType") != null && functionNode.SelectSingleNode("./ImportType").InnerText.Equals(importType) && functionNode.SelectSingleNode("./Name") != null  && functionNode.SelectSingleNode("./MappingType").InnerText.Equals(Mappings.GetInstance().ConnectedSoft))
                        {
                            // A name is added once per matching Function, so duplicates in the
                            // file show up as duplicate entries.
                            comboBoxFunctionName.Items.Add(functionNode.SelectSingleNode("./Name").InnerText);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                incomplete = 1;
                MessageBox.Show(ex.Message.ToString());
            }

        }
        /// <summary>
        /// Appends a new Function built from the textbox and the grid, creating Function.xml with a
        /// Functions root when the file does not exist; it does not check for duplicate names
        /// itself, because buttonOK_Click does that first.
        /// </summary>
        private void AddNewFunction()
        {
            try
            {
                if (textboxFunctionName.Text != null)
                {
                    // The startup folder is remapped and created here only when it does not exist;
                    // otherwise the remapping is applied to the full file path below.
                    string XMLLocation = Application.StartupPath;
                    if (!System.IO.Directory.Exists(XMLLocation))
                    {
                        try
                        {                            
                            if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                                XMLLocation = XMLLocation.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                            else
                                XMLLocation = XMLLocation.Replace("Program Files", @"Users\Public\Documents");
                        }
                        catch
                        {
                            incomplete = 1;
                        }
                        System.IO.Directory.CreateDirectory(XMLLocation);
                    }

                    // Example: a startup path of C:\Program Files\App becomes C:\Program
                    // Files\App\Function.xml, and on a non-XP system the replacement below turns
                    // it into C:\Users\Public\Documents\App\Function.xml.
                    string XmlLocation = XMLLocation.EndsWith(Path.DirectorySeparatorChar.ToString()) ? XMLLocation + @"Function.xml" : XMLLocation + Path.DirectorySeparatorChar + @"Function.xml";
                    // If reading OSName throws, incomplete becomes 1, but the path stays unchanged
                    // and the save still goes ahead.
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                            XmlLocation = XmlLocation.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                        else
                            XmlLocation = XmlLocation.Replace("Program Files", @"Users\Public\Documents");
                    }
                    catch
                    {
                        incomplete = 1;
                    }                        
                    try
                    {
                        XmlDocument xd = new XmlDocument();
                        xd.XmlResolver = null;
                        // Both branches build the same Function structure; they differ only in
                        // whether the root is created or loaded.
                        if (!File.Exists(XmlLocation))
                        {
                            // A new file gets Functions as its document element, which is the
                            // element the else branch appends to later.
                            XmlElement root = xd.CreateElement("Functions");
                            xd.AppendChild(root);

                            XmlElement functionNode = xd.CreateElement("Function");
                            root.AppendChild(functionNode);

                            string name = textboxFunctionName.Text.Trim();

                            XmlElement functionName = xd.CreateElement("Name");
                            functionName.InnerText = name;
                            functionNode.AppendChild(functionName);

                            XmlElement functionType = xd.CreateElement("MappingType");
                            functionNode.AppendChild(functionType);
                            functionType.InnerText = Mappings.GetInstance().ConnectedSoft.ToString();
                            
                            XmlElement importTypeNode = xd.CreateElement("ImportType");
                            functionNode.AppendChild(importTypeNode);

                            // The ImportType text follows the same New/Select rule the readers
                            // use, so the saved Function can be found again under the same import
                            // type.
                            if (Mappings.GetInstance().Mode.ToString().Equals("New"))
                            {
                                importTypeNode.InnerText = ((ComboBox)Mappings.GetInstance().Controls["comboBoxTmportType"]).SelectedItem.ToString();
                            }
                            else if (Mappings.GetInstance().Mode.ToString().Equals("Select"))
                            {
                                importTypeNode.InnerText = ((TextBox)Mappings.GetInstance().Controls["textBoxImportType"]).Text.ToString();
                            }

                            // Count - 1 skips the uncommitted new-row line, whose cell values
                            // could be null.
                            for (int i = 0; i < dataGridViewFunction.Rows.Count - 1; i++)
                            {
                                XmlElement searchReplaceNode = xd.CreateElement("string");
                                functionNode.AppendChild(searchReplaceNode);
                                  
                                XmlElement searchNode = xd.CreateElement("search");
                                searchNode.InnerText = dataGridViewFunction.Rows[i].Cells[0].Value.ToString().Trim();

                                searchReplaceNode.AppendChild(searchNode);

                                XmlElement replaceNode = xd.CreateElement("replace");
                                replaceNode.InnerText = dataGridViewFunction.Rows[i].Cells[1].Value.ToString().Trim();

                                searchReplaceNode.AppendChild(replaceNode);

                            }
                            // incomplete is cleared only after Save returns, so a failed write
                            // leaves it at 1 through the catch.
                            xd.Save(XmlLocation);
                            incomplete = 0;
                        }
                        else
                        {
                            // For an existing file, the new Function is appended as the last child
                            // of the root element.
                            xd.Load(XmlLocation);

                            XmlElement root = xd.DocumentElement;

                            XmlElement functionNode = xd.CreateElement("Function");
                            root.AppendChild(functionNode);

                            string name = textboxFunctionName.Text.Trim();

                            XmlElement functionName = xd.CreateElement("Name");
                            functionName.InnerText = name;
                            functionNode.AppendChild(functionName);

                            XmlElement functionType = xd.CreateElement("MappingType");
                            functionNode.AppendChild(functionType);
                            functionType.InnerText = Mappings.GetInstance().ConnectedSoft.ToString();
                            
                            XmlElement importTypeNode = xd.CreateElement("ImportType");
                            functionNode.AppendChild(importTypeNode);

                            if (Mappings.GetInstance().Mode.ToString().Equals("New"))
                            {
                                importTypeNode.InnerText = ((ComboBox)Mappings.GetInstance().Controls["comboBoxTmportType"]).SelectedItem.ToString();
                            }
                            else if (Mappings.GetInstance().Mode.ToString().Equals("Select"))
                            {
                                importTypeNode.InnerText = ((TextBox)Mappings.GetInstance().Controls["textBoxImportType"]).Text.ToString();
                            }

                            for (int i = 0; i < dataGridViewFunction.Rows.Count - 1; i++)
                            {
                                XmlElement searchReplaceNode = xd.CreateElement("string");
                                functionNode.AppendChild(searchReplaceNode);
                                                                    
                                XmlElement searchNode = xd.CreateElement("search");
                                searchNode.InnerText = dataGridViewFunction.Rows[i].Cells[0].Value.ToString().Trim();

                                searchReplaceNode.AppendChild(searchNode);

                                XmlElement replaceNode = xd.CreateElement("replace");
                                replaceNode.InnerText = dataGridViewFunction.Rows[i].Cells[1].Value.ToString().Trim();

                                searchReplaceNode.AppendChild(replaceNode);

                            }
                            xd.Save(XmlLocation);
                            incomplete = 0;
                        }
                        
                    }
                    catch (Exception ex)
                    {
                        // Failures in building or saving are shown to the user, and the operation
                        // is marked incomplete.
                        incomplete = 1;
                        MessageBox.Show(ex.Message.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
                incomplete = 1;
            }
        }
        /// <summary>
        /// Returns the full path of Function.xml in the remapped startup folder, or an empty string
        /// if no file has that exact name; as a side effect it creates the folder.
        /// </summary>
        public string GetFunctionFilePath()
        {
            string path = "";
            try
            { 
                string XMLLocation = Application.StartupPath;
                try
                {
                    // Paths without "Program Files" come through Replace unchanged; if OSName
                    // throws, the empty catch keeps the plain startup path.
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        XMLLocation = XMLLocation.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                    else
                        XMLLocation = XMLLocation.Replace("Program Files", @"Users\Public\Documents");
                }
                catch
                {
                }
                  // CreateDirectory does nothing when the folder already exists, so GetFiles below
                  // has a folder to list.
                  System.IO.Directory.CreateDirectory(XMLLocation);

                DirectoryInfo myDir = new DirectoryInfo(XMLLocation);
                FileInfo[] filetype = myDir.GetFiles();
                int i = 0;
                if (filetype.Length > 0)
                {
                    for (; i < filetype.Length; i++)
                    {
                        // string.Equals is ordinal and case-sensitive, so a file named
                        // function.xml is not found.
                        if (filetype[i].Name.Equals("Function.xml"))
                        {
                            path = filetype[i].FullName.ToString();
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On any error the message is shown and the empty path is returned, which callers
                // read as "no file".
                MessageBox.Show("In Replace Function get function file path"+ex.Message.ToString());
            }
            return path; 
        }
        /// <summary>
        /// Creates the form on the first call and returns that same object on every later call.
        /// </summary>
        public static ReplaceFunction GetInstance()
        {
            if (m_ReplaceFunction == null)
            {
                m_ReplaceFunction = new ReplaceFunction();
            }
            return m_ReplaceFunction;
        }
        /// <summary>
        /// Binds a fresh two-column string table holding one blank row; together with the new-row
        /// line the grid shows 2 rows, so OK gets past its row-count check but then rejects the
        /// blank cells.
        /// </summary>
        public void CreateFunctionGrid()
        {
            DataRow workRow;

            DataTable workTable = new DataTable();

            DataColumn workCol0 = new DataColumn();
            DataColumn workCol1 = new DataColumn();

            workCol0.DataType = Type.GetType("System.String");
            workCol0.ColumnName = "Search For";
            workTable.Columns.Add(workCol0);

            workCol1.DataType = Type.GetType("System.String");
            workCol1.ColumnName = "Replace With";
            workTable.Columns.Add(workCol1);

            // Create New DataRow objects and add to DataTable.

            workRow = workTable.NewRow();

            workRow["Search For"] = "";

            workRow["Replace With"] = "";

            workTable.Rows.Add(workRow);

            // Binding replaces any table loaded earlier, so calling this clears the pairs
            // currently shown.
            this.dataGridViewFunction.DataSource = workTable;

            this.dataGridViewFunction.Columns[0].Resizable = DataGridViewTriState.False;

            this.dataGridViewFunction.Columns[1].Resizable = DataGridViewTriState.False;

            // Fill mode splits the grid width between the two columns, and they cannot be resized
            // by hand.
            this.dataGridViewFunction.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }
        /// <summary>
        /// Validates the dialog for the mode in flagNewEdit, then saves through AddNewFunction or
        /// UpdateEditFunction. buttonOK has DialogResult OK, so a modal display closes after this
        /// handler whatever the outcome, and incomplete is how the result can be seen afterwards.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (flagNewEdit == 0)
                {
                    incomplete = 0;
                    if (!string.IsNullOrEmpty(textboxFunctionName.Text.Trim()))
                    {
                        // Names containing '<' or '>' are refused before anything is read or
                        // written.
                        if (!textboxFunctionName.Text.Contains("<") && !textboxFunctionName.Text.Contains(">"))
                        {
                            // Reloads the combo from the file so the duplicate check below sees
                            // the names currently saved for this import and mapping type.
                            this.FetchFunctionName();
                            // The comparison is exact and case-sensitive against the trimmed
                            // textbox text.
                            if (!(comboBoxFunctionName.Items.Contains(textboxFunctionName.Text.Trim())))
                            {
                                // More than one row means at least one committed row besides the
                                // trailing new-row line.
                                if (dataGridViewFunction.Rows.Count > 1)
                                {
                                    for (int right = 0; right < dataGridViewFunction.Rows.Count - 1; right++)
                                    {
                                        // A DBNull cell turns into an empty string through
                                        // ToString, so never-edited cells count as blank too.
                                        if (dataGridViewFunction.Rows[right].Cells[0].Value.ToString().Trim() == "" || dataGridViewFunction.Rows[right].Cells[1].Value.ToString().Trim() == "")
                                        {
                                            incomplete += 1;
                                        }
                                    }
                                    // Example: 3 committed rows, two of them with a blank cell,
                                    // push incomplete to 2, which is then collapsed to 1 before
                                    // the message is shown.
                                    if (incomplete > 0)
                                    {
                                        MessageBox.Show("Fill Data Properly.");
                                        incomplete = 1;
                                    }
                                    else
                                    {
                                        incomplete = 0;
                                        this.AddNewFunction();
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("Fill Data Properly.");
                                    incomplete = 1;
                                }
                            }
                            else
                            {
                                MessageBox.Show("Function Name already exists.");
                                textboxFunctionName.Focus();
                                incomplete = 1;
                            }
                        }
                        else
                        {
                            MessageBox.Show("Enter valid function name (Avoid keywords as '<' and '>').");
                            textboxFunctionName.Focus();
                            incomplete = 1;
                        }
                    }
                    else
                    {
                        incomplete = 1;
                        MessageBox.Show("Please enter function name.");
                        textboxFunctionName.Focus();
                    }
                }
                else if (flagNewEdit == 1)
                {
                    incomplete = 0;
                    // Edit mode requires a name picked in the combo, since UpdateEditFunction
                    // finds the Function by that selection.
                    if (comboBoxFunctionName.SelectedIndex > -1)
                    {
                        if (dataGridViewFunction.Rows.Count > 1)
                        {
                            for (int right = 0; right < dataGridViewFunction.Rows.Count - 1; right++)
                            {
                                if (dataGridViewFunction.Rows[right].Cells[0].Value.ToString().Trim() == "" || dataGridViewFunction.Rows[right].Cells[1].Value.ToString().Trim() == "")
                                {
                                    incomplete += 1;
                                }
                            }
                            if (incomplete > 0)
                            {
                                MessageBox.Show("Fill Data Properly");
                                incomplete = 1;
                            }
                            else
                            {
                                // UpdateEditFunction returns false when it found no match, hit an
                                // exception or did not save, so incomplete becomes 1 in all those
                                // cases.
                                incomplete = this.UpdateEditFunction() ? 0 : 1;
                            }
                        }
                        else
                        {
                            MessageBox.Show("Fill Data Properly");
                            incomplete = 1;
                        }
                    }
                    else
                    {
                        incomplete = 1;
                        MessageBox.Show("Please Select Function Name");
                    }
                }
            }
            catch (Exception ex)
            {
                incomplete = 1;
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Replaces the grid contents with the pairs saved under the selected name; Clear resets
        /// the index to -1, so no load happens then.
        /// </summary>
        private void comboBoxFunctionName_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (comboBoxFunctionName.SelectedIndex > -1)
                {
                    this.GetFunctionData(comboBoxFunctionName.SelectedItem.ToString());
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            
        }

        private void ReplaceFunction_FormClosed(object sender, FormClosedEventArgs e)
        {
            textboxFunctionName.Focus();
        }
        
        private void ReplaceFunction_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Removes the first selected grid row unless the grid is read-only; with MultiSelect off,
        /// that is the single selected row.
        /// </summary>
        private void deleteRowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (!dataGridViewFunction.ReadOnly)
                {
                    int index = dataGridViewFunction.Rows.GetFirstRow(DataGridViewElementStates.Selected);
                    if(index > -1)
                        dataGridViewFunction.Rows.RemoveAt(index);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Releases the components container (which owns the context menu) before the base form is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The name textbox and the name combo share the same location and size, so one slot holds
        /// the add-mode name input and the edit-mode selector; the buttons' DialogResult values let
        /// a modal display close on OK or Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ReplaceFunction));
            labelFunctionName = new Label();
            textboxFunctionName = new TextBox();
            dataGridViewFunction = new DataGridView();
            contextMenuDelete = new ContextMenuStrip(components);
            deleteRowToolStripMenuItem = new ToolStripMenuItem();
            buttonOK = new Button();
            buttonCancel = new Button();
            comboBoxFunctionName = new ComboBox();
            ((ISupportInitialize)(dataGridViewFunction)).BeginInit();
            contextMenuDelete.SuspendLayout();
            SuspendLayout();
            // labelFunctionName
            labelFunctionName.AutoSize = true;
            labelFunctionName.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelFunctionName.Location = new Point(36, 15);
            labelFunctionName.Name = "labelFunctionName";
            labelFunctionName.Size = new Size(49, 13);
            labelFunctionName.TabIndex = 0;
            labelFunctionName.Text = "Name :";
            // textboxFunctionName
            textboxFunctionName.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            textboxFunctionName.Location = new Point(94, 12);
            textboxFunctionName.Name = "textboxFunctionName";
            textboxFunctionName.Size = new Size(178, 21);
            textboxFunctionName.TabIndex = 1;
            // dataGridViewFunction
            dataGridViewFunction.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewFunction.ContextMenuStrip = contextMenuDelete;
            dataGridViewFunction.Location = new Point(12, 51);
            dataGridViewFunction.MultiSelect = false;
            dataGridViewFunction.Name = "dataGridViewFunction";
            dataGridViewFunction.Size = new Size(536, 290);
            dataGridViewFunction.TabIndex = 2;
            // contextMenuDelete
            contextMenuDelete.Items.AddRange(new ToolStripItem[] {
            deleteRowToolStripMenuItem});
            contextMenuDelete.Name = "contextMenuDelete";
            contextMenuDelete.Size = new Size(134, 26);
            // deleteRowToolStripMenuItem
            deleteRowToolStripMenuItem.Name = "deleteRowToolStripMenuItem";
            deleteRowToolStripMenuItem.Size = new Size(133, 22);
            deleteRowToolStripMenuItem.Text = "Delete Row";
            deleteRowToolStripMenuItem.Click += new EventHandler(deleteRowToolStripMenuItem_Click);
            // buttonOK
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Location = new Point(349, 360);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new Size(75, 23);
            buttonOK.TabIndex = 3;
            buttonOK.Text = "OK";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += new EventHandler(buttonOK_Click);
            // buttonCancel
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(457, 360);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 4;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            // comboBoxFunctionName
            comboBoxFunctionName.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxFunctionName.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            comboBoxFunctionName.FormattingEnabled = true;
            comboBoxFunctionName.Location = new Point(94, 12);
            comboBoxFunctionName.Name = "comboBoxFunctionName";
            comboBoxFunctionName.Size = new Size(178, 21);
            comboBoxFunctionName.TabIndex = 5;
            comboBoxFunctionName.SelectedIndexChanged += new EventHandler(comboBoxFunctionName_SelectedIndexChanged);
            // ReplaceFunction
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.AliceBlue;
            ClientSize = new Size(560, 401);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
            Controls.Add(dataGridViewFunction);
            Controls.Add(labelFunctionName);
            Controls.Add(comboBoxFunctionName);
            Controls.Add(textboxFunctionName);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            Name = "ReplaceFunction";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Replace Function";
            Load += new EventHandler(ReplaceFunction_Load);
            FormClosed += new FormClosedEventHandler(ReplaceFunction_FormClosed);
            ((ISupportInitialize)(dataGridViewFunction)).EndInit();
            contextMenuDelete.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
