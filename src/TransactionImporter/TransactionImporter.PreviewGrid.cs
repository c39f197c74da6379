/*
 * Builds and maintains the data shown in the import preview grid. Spreadsheet or tab-delimited
 * data is loaded through the ExcellUtility singleton into m_ModifiedData. GetPreviewORImportData
 * then adds the constant columns that Settings.xml defines for the selected mapping, and the table
 * is bound to the grid. A separate path reads a browsed XML file into a flat element-name/value
 * dictionary by walking its nested nodes, and the tables of the XML data set are offered through a
 * combo box. Most grid handlers follow one pattern: on an editable grid with TestCount at 1 they
 * show a message and stop; otherwise they accept changes, set NewCount to 1 and hand the table
 * back through ModifiedData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Xml;
using BriveVel;

namespace TransactionImporter
{
    public partial class TransactionImporter : Form
    {
        /// <summary>
        /// To populate the excell details on to the preview sections
        /// </summary>
        /// <param name="dtUpdated"></param>
        /// <returns></returns>
        public DataTable GetPreviewORImportData(DataTable dtUpdated)
        {
            // The outer catch swallows every exception, so a missing Settings.xml or a malformed
            // mapping node makes the method return dtUpdated as it stands at that moment, possibly
            // with some constant columns already added.
            try
            {
                // When TestCount is 1 nothing is added and the input table is returned unchanged.
                if (TestCount != 1)
                {
                    string selectedMapping = string.Empty;
                    // If SelectedMapping itself is null, this property access throws and the outer
                    // catch returns dtUpdated untouched. SelectedMappingName is used only when the
                    // mapping object's name is null or empty.
                    selectedMapping = CommonUtilities.GetInstance().SelectedMapping.Name;
                    if (string.IsNullOrEmpty(selectedMapping))
                    {
                        selectedMapping = CommonUtilities.GetInstance().SelectedMappingName;
                    }
                    // Pairs build up here as "name~value#". For example, two constants give
                    // "Memo~Paid#Class~Retail#", and splitting that on '#' leaves a trailing empty
                    // entry, which the loops below skip.
                    string ConstValues = string.Empty;

                    string settingsPath = System.Windows.Forms.Application.StartupPath;
                    // Settings.xml is looked for beside the executable, and the path is then
                    // redirected from Program Files to the shared public documents folder.
                    settingsPath += "\\Settings.xml";

                    try
                    {
                        // The XP check picks the older shared-documents layout. Any exception
                        // here, such as a null OSName, is swallowed, and the path is left
                        // unredirected.
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            settingsPath = settingsPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            settingsPath = settingsPath.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }
                    catch
                    {
                    }
                    XmlDocument mapDoc = new XmlDocument();
                    mapDoc.Load(settingsPath);
                    XmlNode nodeConstant = mapDoc.DocumentElement;
                    // Only the first root child named ConstantMappings is examined; the break
                    // after the inner loop stops the scan even when no mapping matched.
                    for (int k = 0; k < nodeConstant.ChildNodes.Count; k++)
                    {
                        if (nodeConstant.ChildNodes.Item(k).Name == "ConstantMappings")
                        {
                            XmlNodeList nodeListConstantvalues = nodeConstant.ChildNodes.Item(k).ChildNodes;
                            XmlNodeList nodeListConstant;
                            foreach (XmlNode node in nodeListConstantvalues)
                            {
                                // Each mapping entry stores its name in its first child. An entry
                                // with no children has a null FirstChild, and the resulting
                                // exception ends the whole method through the outer catch.
                                if (node.FirstChild.InnerText == selectedMapping)
                                {
                                    nodeListConstant = node.ChildNodes;
                                    foreach (XmlNode nodetemp in nodeListConstant)
                                    {
                                        // The name, ImportType and MappingType children describe
                                        // the mapping itself. Every other child with a non-empty
                                        // name and text becomes a constant column.
                                        if (nodetemp.Name != "name" && nodetemp.Name != "ImportType" && nodetemp.Name != "MappingType")
                                        {
                                            if (nodetemp.Name != string.Empty && nodetemp.InnerText != string.Empty)
                                            {
                                                ConstValues = ConstValues + nodetemp.Name + "~" + nodetemp.InnerText + "#";
                                            }
                                        }
                                    }
                                    // Only the first mapping entry whose name matches is used.
                                    break;
                                }
                            }
                            break;
                        }
                    }

                    string[] Constant = null;
                    DataRow drToAdd = null;
                    // With no constants found, dtUpdated is returned exactly as given, including a
                    // null.
                    if (ConstValues != string.Empty)
                    {
                        Constant = ConstValues.Split('#');
                        // With no input table, a new table is built with one column per constant
                        // and a single row that holds all the constant values.
                        if (dtUpdated == null)
                        {
                            dtUpdated = new DataTable();
                            drToAdd = dtUpdated.NewRow();
                            for (int i = 0; i < Constant.Length; i++)
                            {
                                if (Constant[i] != string.Empty)
                                {
                                    string[] Const = Constant[i].Split('~');
                                    DataColumn MyDataColumn = new DataColumn();
                                    // Square brackets are stripped from the element name, so an
                                    // element "[Memo]" becomes a column named "Memo".
                                    MyDataColumn.ColumnName = Const[0].Replace("[", string.Empty).Replace("]", string.Empty).Trim();
                                    try
                                    {
                                        // Columns.Add throws when a column of that name already
                                        // exists, which sends control to the catch below.
                                        dtUpdated.Columns.Add(MyDataColumn);
                                    }
                                    catch
                                    {
                                        dtUpdated.Columns.Remove(MyDataColumn);
                                        dtUpdated.AcceptChanges();
                                        dtUpdated.Columns.Add(MyDataColumn);
                                    }
                                    drToAdd[MyDataColumn] = Const[1];
                                }
                            }
                            // The single row is added only after every constant column and its
                            // value have been set.
                            dtUpdated.Rows.Add(drToAdd);
                        }
                        else
                        {
                            // With an existing table, each constant becomes a column that holds
                            // the same value in every row.
                            for (int i = 0; i < Constant.Length; i++)
                            {
                                if (Constant[i] != string.Empty)
                                {
                                    string[] Const = Constant[i].Split('~');
                                    DataColumn MyDataColumn = new DataColumn();
                                    MyDataColumn.ColumnName = Const[0].Replace("[", string.Empty).Replace("]", string.Empty).Trim();
                                    try
                                    {
                                        dtUpdated.Columns.Add(MyDataColumn);
                                    }
                                    catch
                                    {
                                        // An existing column with the constant's name is dropped
                                        // by name, together with its file data, and is replaced by
                                        // the new column. For example, a file column "Memo" ends
                                        // up holding the constant value in every row.
                                        dtUpdated.Columns.Remove(MyDataColumn.ColumnName);
                                        dtUpdated.AcceptChanges();
                                        dtUpdated.Columns.Add(MyDataColumn);
                                    }
                                    // On a table with no rows the column is still added, but no
                                    // value is written.
                                    for (int j = 0; j < dtUpdated.Rows.Count; j++)
                                    {
                                        dtUpdated.Rows[j][MyDataColumn] = Const[1];
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            // A non-null input is the same instance that was passed in, changed in place.
            return dtUpdated;
        }

        /// <summary>
        /// Bind the data to preview
        /// </summary>
        /// <returns></returns>
        private DataTable GetDataSourceForBrowseFilePreview()
        {
            // The element dictionary becomes a single-row table, with one column per key and one
            // row of the matching values.
            Dictionary<string, string> m_elementList = new Dictionary<string, string>();
            m_elementList = GetElementValue();
            // The dt field is replaced, so any table it held before is no longer referenced from
            // here.
            dt = new DataTable();

            foreach (string sKey in m_elementList.Keys)
            {
                dt.Columns.Add(sKey);
            }
            // Both loops enumerate the same unchanged dictionary, so value i lines up with column
            // i.
            object[] values = new object[m_elementList.Count];

            int i = 0;
            foreach (string sKey in m_elementList.Keys)
            {
                values[i] = m_elementList[sKey];
                i++;
            }
            // LoadDataRow with true adds the row and accepts it, so the row starts in the
            // Unchanged state.
            dt.LoadDataRow(values, true);
            return dt;
        }

        /// <summary>
        /// Called by populate mapping settings.xml to populat the constant and user defined values
        /// </summary>
        /// <param name="nodeListUser"></param>
        /// <param name="nodeListConstant"></param>
        /// <returns></returns>
        private Dictionary<string, string> getColumHeaderName(XmlNodeList nodeListUser, XmlNodeList nodeListConstant)
        {
            // i and j count positions within each node list. Every loop below skips positions 0 to
            // 2, so only the fourth node onward counts as a field.
            int i = 0;
            int j = 0;
            string users = string.Empty;
            string constants = string.Empty;
            Dictionary<string, string> userValues = new Dictionary<string, string>();

            foreach (XmlNode node in nodeListUser)
            {
                if (i > 2)
                {
                    // The name attributes are joined with "~" and split back apart below, after
                    // Substring drops the trailing separator. With three or fewer nodes the string
                    // is empty, and Substring(0, -1) throws ArgumentOutOfRangeException.
                    users = users + node.Attributes.GetNamedItem("name").Value + "~";
                }
                i++;
            }
            string[] arrUserName = System.Text.RegularExpressions.Regex.Split((users.Substring(0, users.Length - 1)), "~");

            foreach (XmlNode node in nodeListConstant)
            {
                if (j > 2)
                {
                    constants = constants + node.Attributes.GetNamedItem("name").Value + "~";
                }
                j++;
            }
            string[] arrConstantValues = System.Text.RegularExpressions.Regex.Split((constants.Substring(0, constants.Length - 1)), "~");


            // User and constant field names are paired by position. For example, user names A, B
            // and constant names X, Y give {A: X, B: Y}. A shorter constant list makes the index
            // run past its end and throw.
            for (int h = 0; h < arrUserName.Length; h++)
            {
                userValues.Add(arrUserName[h].ToString(), arrConstantValues[h].ToString());
            }
            Hashtable mapping = new Hashtable();

            #region [filling the mapping hashtable with docsettings field values]
            i = 0;
            j = 0;

            string XmlElement = string.Empty;

            // mapping gets every user field whose node has non-empty text, keyed by the user field
            // name.
            foreach (XmlNode node in nodeListUser)
            {
                if (i > 2 && node.InnerText.ToString() != string.Empty)
                {
                    mapping.Add(node.Attributes.GetNamedItem("name").Value, userValues[node.Attributes.GetNamedItem("name").Value]);
                }
                i++;
            }
            // For a constant node with text, the user key paired with its name is found by a
            // reverse lookup over userValues. Hashtable.Add throws ArgumentException if that key
            // is already present, for example when both the user node and its paired constant node
            // have text.
            foreach (XmlNode node in nodeListConstant)
            {
                if (j > 2 && node.InnerText.ToString() != string.Empty)
                {
                    foreach (string key in userValues.Keys)
                    {
                        if (userValues[key].Equals(node.Attributes.GetNamedItem("name").Value))
                        {
                            XmlElement = key;
                            break;
                        }
                    }
                    mapping.Add(XmlElement, node.Attributes.GetNamedItem("name").Value);
                }
                j++;
            }
            #endregion
            // The headerDictionary field is replaced. It holds each userValues pair whose key
            // appears in mapping, in userValues order, so it keeps only the fields that have text
            // in either list.
            headerDictionary = new Dictionary<string, string>();
            foreach (string key1 in userValues.Keys)
            {
                foreach (string key2 in mapping.Keys)
                {
                    if (key1.Equals(key2))
                    {
                        headerDictionary.Add(key1, userValues[key2]);
                        break;
                    }
                }
            }

            return headerDictionary;
        }

        /// <summary>
        /// To get the xml elements and its values
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, string> GetElementValue()
        {
            // The browsed file path is redirected away from Program Files in the same way as the
            // Settings.xml path.
            string DR = CommonUtilities.GetInstance().BrowseFileName;
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    DR = DR.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    DR = DR.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch
            {
            }
            Dictionary<string, string> preView = new Dictionary<string, string>();
            Hashtable html = new Hashtable();
            try
            {
                XmlDocument mapDoc = new XmlDocument();
                // With a null XmlResolver, Load does not fetch external resources such as DTDs.
                mapDoc.XmlResolver = null;
                mapDoc.Load(DR);
                // xmllist is the shared table that getXmlElements adds to; it is created fresh
                // once per file here.
                xmllist = new Hashtable();
                XmlNode nodeConstant = mapDoc.DocumentElement;
                // Records are the children of the node found by taking the first child three times
                // below the root, as in Root/A/B/C. If any of those levels has no child, the
                // indexer returns null, and the NullReferenceException that follows is not caught
                // here.
                XmlNodeList nodeListxmlvalues = ((((nodeConstant as XmlNode).ChildNodes[0] as XmlNode).ChildNodes[0] as XmlNode).ChildNodes[0] as XmlNode).ChildNodes;

                foreach (XmlNode node in nodeListxmlvalues)
                {
                    // On the first record html is a separate new table. After the assignment below
                    // it refers to xmllist itself, so from then on this Clear empties the shared
                    // table before each record is flattened.
                    html.Clear();
                    html = getXmlElements(node);
                    foreach (string Item in html.Keys)
                    {
                        // A key already taken by an earlier record keeps its first value.
                        if (!preView.ContainsKey(Item))
                            preView.Add(Item, html[Item].ToString());
                    }
                }
            
            }
            catch (XmlException)
            {
                // Only XML parse errors are reported. Other failures, such as a missing file, are
                // not caught here. Whatever was gathered before the error is still returned.
                MessageBox.Show("Error while loading the file.Please check the xml.");
            }
            return preView;
        }

        /// <summary>
        /// To get the xml elements
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private Hashtable getXmlElements(XmlNode node)
        {
            // A node whose first child is an element is treated as a container. A node with no
            // children, or whose first child is text, is a leaf and is added under its own name.
            if (node.ChildNodes.Count > 0 && !node.FirstChild.Name.ToString().Equals("#text"))
            {
                // Leaf keys are prefixed with ParentTag and this node's name. Starting with an
                // empty ParentTag, <Item><Line><Amount>5</Amount></Line></Item> becomes the key
                // "ItemLineAmount" with the value "5".
                string localTag = ParentTag + node.Name;
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    // A child container recurses with ParentTag set to this node's name. Each leaf
                    // resets ParentTag to empty, so the prefix comes from at most the two nearest
                    // container names.
                    if (node.ChildNodes[i].ChildNodes.Count > 0 && !node.ChildNodes[i].FirstChild.Name.ToString().Equals("#text"))
                    {
                        ParentTag = node.Name;
                        xmllist = getXmlElements(node.ChildNodes[i]);
                    }
                    else
                    {
                        ParentTag = string.Empty;
                        // Hashtable.Add throws if the key is already present, for example for two
                        // sibling leaves with the same name. That exception is not an
                        // XmlException, so it passes out of GetElementValue.
                        xmllist.Add(localTag + node.ChildNodes[i].Name, node.ChildNodes[i].InnerText);
                    }
                }
            }
            else
            {
                xmllist.Add(node.Name, node.InnerText);
            }
            // The same shared xmllist is returned from every call and every recursion level.
            return xmllist;
        }

        /// <summary>
        /// To get the xml, excell data on to the preview section.
        /// </summary>
        /// <returns></returns>
        public bool PopulateDataWithoutPreview()
        {
            // If the path in textBoxFileName does not exist, nothing is loaded and the method
            // still returns true.
            try
            {
                if (System.IO.File.Exists(textBoxFileName.Text))
                {
                    // HDR tells the loader whether the first row holds headers, so it must be set
                    // before any load call below.
                    if (checkBoxHasHeaders.Checked)
                    {
                        ExcellUtility.GetInstance().HDR = true;
                    }
                    else
                    {
                        ExcellUtility.GetInstance().HDR = false;
                    }
                    // On the first load, a selected mapping uses DataNumber 0 and
                    // GetDataForSelectedMapping. With no mapping selected, DataNumber takes
                    // TestCount and the sheet is read by name.
                    if (m_ModifiedData == null)
                    {
                        if (CommonUtilities.GetInstance().SelectedMapping != null)
                        {
                            ExcellUtility.GetInstance().DataNumber = 0;
                            // FilePath comes from the text box only when it is empty, so a path
                            // already held by the singleton wins. FilePathTI always follows the
                            // text box.
                            if (ExcellUtility.GetInstance().FilePath == string.Empty)
                            {
                                ExcellUtility.GetInstance().FilePath = textBoxFileName.Text;
                            }
                            this.FilePathTI = textBoxFileName.Text;

                            m_ModifiedData = ExcellUtility.GetInstance().GetDataForSelectedMapping(m_SheetName);
                        }
                        else
                        {
                            ExcellUtility.GetInstance().DataNumber = this.TestCount;
                            if (ExcellUtility.GetInstance().FilePath == string.Empty)
                            {
                                ExcellUtility.GetInstance().FilePath = textBoxFileName.Text;
                            }
                            this.FilePathTI = textBoxFileName.Text;
                            m_ModifiedData = ExcellUtility.GetInstance().GetDataBySheetName(m_SheetName);
                        }
                    }
                    else
                    {
                        if (CommonUtilities.GetInstance().SelectedMapping != null)
                        {
                            // With data already loaded and a mapping selected, the file is
                            // reloaded only while NewCount is 0. After a grid handler sets
                            // NewCount to 1, the user's edits in m_ModifiedData are kept.
                            if (this.NewCount == 0)
                            {
                                ExcellUtility.GetInstance().DataNumber = 0;
                                if (ExcellUtility.GetInstance().FilePath == string.Empty)
                                {
                                    ExcellUtility.GetInstance().FilePath = textBoxFileName.Text;
                                }
                                this.FilePathTI = textBoxFileName.Text;
                                m_ModifiedData = ExcellUtility.GetInstance().GetDataForSelectedMapping(m_SheetName);
                            }
                        }
                        else
                        {
                            // With no mapping selected, the sheet is always reloaded, and any grid
                            // edits are replaced.
                            ExcellUtility.GetInstance().DataNumber = this.TestCount;
                            if (ExcellUtility.GetInstance().FilePath == string.Empty)
                            {
                                ExcellUtility.GetInstance().FilePath = textBoxFileName.Text;
                            }
                            this.FilePathTI = textBoxFileName.Text;
                            m_ModifiedData = ExcellUtility.GetInstance().GetDataBySheetName(m_SheetName);
                        }
                    }
                    //added to open the Tab delimited files in all formats
                    if (System.IO.Path.GetExtension(this.FilePathTI).ToLower() == ".txt")
                    {
                        // These settings for .txt files run after the load above, so they affect
                        // later calls on the singleton, not this one.
                        ExcellUtility.GetInstance().CurrentSheetName = string.Empty;
                        ExcellUtility.GetInstance().FilePath = this.FilePathTI;
                    }
                    // Constant columns are added after loading, so they replace any file columns
                    // with the same names before the table is bound.
                    m_ModifiedData = GetPreviewORImportData(m_ModifiedData);
                    bindingSourcePreviewData.DataSource = m_ModifiedData;
                }
            }
            catch (TIException icException)
            {
                // A TIException is rethrown as a new one that carries only its error code. Other
                // exception types pass out unchanged.
                throw new TIException(icException.ErrorCode);
            }
            return true;
        }

        #region Preview data grid operation
        /// <summary>
        /// To update on the grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridViewDataPreview_AllowUserToAddRowsChanged(object sender, EventArgs e)
        {
            if (!dataGridViewDataPreview.ReadOnly)
            {
                try
                {
                    // When TestCount is 1, grid changes are refused: a message is shown and the
                    // handler returns before the data is touched.
                    if (this.TestCount == 1)
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG038"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    // AcceptChanges commits the pending row states. NewCount = 1 marks the data as
                    // edited, so PopulateDataWithoutPreview keeps it, and the ModifiedData setter
                    // receives the table. The empty catch discards any failure, such as a null
                    // m_ModifiedData.
                    m_ModifiedData.AcceptChanges();
                    NewCount = 1;
                    ModifiedData = m_ModifiedData;
                }
                catch { }
            }
        }

        /// <summary>
        /// To update on the grid while the row is removed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void dataGridViewDataPreview_AllowUserToDeleteRowsChanged(object sender, EventArgs e)
        {
            // Changing whether the grid allows deletes runs the same commit sequence as the
            // add-rows handler.
            if (!dataGridViewDataPreview.ReadOnly)
            {
                try
                {
                    if (this.TestCount == 1)
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG038"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    m_ModifiedData.AcceptChanges();
                    NewCount = 1;
                    ModifiedData = m_ModifiedData;
                }
                catch { }
            }
        }

        /// <summary>
        /// To update on the grid while the row is added
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void dataGridViewDataPreview_UserAddedRow(object sender, System.Windows.Forms.DataGridViewRowEventArgs e)
        {
            // Runs after the user starts a new row and uses the same commit sequence as the other
            // grid handlers.
            if (!dataGridViewDataPreview.ReadOnly)
            {
                try
                {
                    if (this.TestCount == 1)
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG038"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    m_ModifiedData.AcceptChanges();
                    NewCount = 1;
                    ModifiedData = m_ModifiedData;
                }
                catch { }
            }
        }

        /// <summary>
        /// For keyup event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridViewDataPreview_KeyUp(object sender, KeyEventArgs e)
        {
            // KeyUp fires for every released key, navigation keys included, so each one commits
            // the table and sets NewCount.
            if (!dataGridViewDataPreview.ReadOnly)
            {
                try
                {
                    if (this.TestCount == 1)
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG038"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    m_ModifiedData.AcceptChanges();
                    NewCount = 1;
                    ModifiedData = m_ModifiedData;
                }
                catch { }
            }
        }

        /// <summary>
        /// While ending the operation of the  cell
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridViewDataPreview_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (!dataGridViewDataPreview.ReadOnly)
            {
                try
                {
                    // The extension is compared as exactly "xml", with no dot and case-sensitive.
                    // For XML files the data set is committed and handed to XmlDataSet; every
                    // other extension commits m_ModifiedData.
                    if (!CommonUtilities.GetInstance().BrowseFileExtension.Equals("xml"))
                    {
                        if (this.TestCount == 1)
                        {
                            MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG038"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }

                        m_ModifiedData.AcceptChanges();
                        NewCount = 1;
                        ModifiedData = m_ModifiedData;
                    }
                    else
                    {
                        if (this.TestCount == 1)
                        {
                            MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG038"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }

                        m_xmlDataSet.AcceptChanges();
                        NewCount = 1;
                        this.XmlDataSet = m_xmlDataSet;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// To delete the rows on grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deleteRowsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DataGridViewSelectedRowCollection dr = dataGridViewDataPreview.SelectedRows;
                // On a read-only grid, deletion is refused with a message before any row is
                // touched.
                if (dataGridViewDataPreview.ReadOnly)
                {
                    MessageBox.Show("Cannnot delete the row.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                if (dr != null)
                {
                    try
                    {
                        if (this.TestCount == 1)
                        {
                            MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG038"), "Zed Axis ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                        int[] RowIndex = new int[dr.Count];
                        int i = 0;
                        foreach (System.Windows.Forms.DataGridViewRow item in dr)
                        {
                            RowIndex[i] = item.Index;
                            // Each row is removed using its grid index as the table index, which
                            // matches only while the grid shows the table rows in their own order.
                            m_ModifiedData.Rows.RemoveAt((int)item.Index);
                            i++;
                        }
                        m_ModifiedData.AcceptChanges();
                        NewCount = 1;
                        ModifiedData = m_ModifiedData;
                    }
                    catch
                    {
                        // Any failure during removal shows this message, and rows removed before
                        // the failure stay removed.
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis ER006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// To update on the grid while the row is removed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void dataGridViewDataPreview_UserDeletedRow(object sender, System.Windows.Forms.DataGridViewRowEventArgs e)
        {
            if (!dataGridViewDataPreview.ReadOnly)
            {
                try
                {
                    if (this.TestCount == 1)
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG038"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    m_ModifiedData.AcceptChanges();
                    NewCount = 1;
                    ModifiedData = m_ModifiedData;
                }
                catch { }
            }
        }

        /// <summary>
        /// For error on the grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridViewDataPreview_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // The same message is shown for every kind of data error; the event details are not
            // examined.
            MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis ER007"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// TO drag and drop the row on to the reay only grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridViewDataPreview_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // A drag starts only while the left button is held and the pointer has left the
                // box set in MouseDown. The data offered is the grid row under the original press,
                // as a Copy.
                if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
                {
                    if (dragBoxFromMouseDown != Rectangle.Empty &&
                             !dragBoxFromMouseDown.Contains(e.X, e.Y))
                    {
                        dataGridViewDataPreview.DoDragDrop(
                              dataGridViewDataPreview.Rows[rowIndexFromMouseDown],
                              DragDropEffects.Copy);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Drag event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridViewDataPreview_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                //Get the index of the item the mouse is below.
                rowIndexFromMouseDown = dataGridViewDataPreview.HitTest(e.X, e.Y).RowIndex;
                // The pressed column is kept so DragDrop can require the drop to land in the same
                // column.
                ColumnIndexFromMouseDown = dataGridViewDataPreview.HitTest(e.X, e.Y).ColumnIndex;
                // HitTest returns -1 when the press is not over a row, such as on a header.
                if (rowIndexFromMouseDown != -1)
                {

                    // Remember the point where the mouse down occurred. 
                    // The DragSize indicates the size that the mouse can move 
                    // before a drag event should be started.                
                    Size dragSize = SystemInformation.DragSize;

                    // Create a rectangle using the DragSize, with the mouse position being
                    // at the center of the rectangle.
                    dragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2),
                                                                              e.Y - (dragSize.Height / 2)), dragSize);
                }
                else
                    // Reset the rectangle if the mouse is not over a row of the grid.
                    dragBoxFromMouseDown = Rectangle.Empty;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Dragging over
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridViewDataPreview_DragOver(object sender, DragEventArgs e)
        {
            // Every drag over the grid is accepted as a Copy, which is the effect DragDrop checks
            // for.
            e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// Drog Drop
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridViewDataPreview_DragDrop(object sender, DragEventArgs e)
        {
            if (!dataGridViewDataPreview.ReadOnly)
            {
                try
                {
                    if (this.TestCount == 1)
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG038"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    // The mouse locations are relative to the screen, so they must be 
                    // converted to client coordinates.
                    Point clientPoint = dataGridViewDataPreview.PointToClient(new Point(e.X, e.Y));

                    // Get the row index of the item the mouse is below. 
                    rowIndexOfItemUnderMouseToDrop = dataGridViewDataPreview.HitTest(clientPoint.X, clientPoint.Y).RowIndex;
                    ColumnIndexOfItemUnderMouseToDrop = dataGridViewDataPreview.HitTest(clientPoint.X, clientPoint.Y).ColumnIndex;

                    // If the drag operation was a copy then copy the data.
                    if (e.Effect == DragDropEffects.Copy)
                    {
                        DataGridViewRow rows = new DataGridViewRow();
                        // The row placed in the drag data by MouseMove is read back by its type.
                        rows = e.Data.GetData(typeof(DataGridViewRow)) as DataGridViewRow;
                        // A drop on a cell copies only the dragged cell's value, and only when the
                        // drop column equals the pressed column and the value is non-empty. A drop
                        // outside any column imports the whole row.
                        if (ColumnIndexOfItemUnderMouseToDrop != -1)
                        {
                            if (ColumnIndexOfItemUnderMouseToDrop == ColumnIndexFromMouseDown)
                            {
                                string value = rows.Cells[(int)ColumnIndexFromMouseDown].Value == null ? string.Empty : rows.Cells[(int)ColumnIndexFromMouseDown].Value.ToString();
                                if (value != string.Empty)
                                {
                                    int rowIndex = 0;
                                    int colindex = 0;
                                    // A drop at or past the last table row appends a copy of the
                                    // source row. It then writes the value into the drop column of
                                    // the appended row and tries to null that row's other
                                    // columns.
                                    if (rowIndexOfItemUnderMouseToDrop >= (int)(ModifiedData.Rows.Count - 1))
                                    {
                                        DataRow drToImportNew = (rows.DataBoundItem as DataRowView).Row;
                                        ModifiedData.ImportRow(drToImportNew);
                                        // ImportRow adds the copy at the end of the table, so the
                                        // drop target becomes the last row.
                                        rowIndexOfItemUnderMouseToDrop = ModifiedData.Rows.Count - 1;
                                        for (int i = 0; i < ModifiedData.Columns.Count; i++)
                                        {
                                            if (ColumnIndexOfItemUnderMouseToDrop == i)
                                            {
                                                ModifiedData.Rows[rowIndexOfItemUnderMouseToDrop][i] = value;
                                                rowIndex = rowIndexOfItemUnderMouseToDrop;
                                                colindex = i;
                                            }
                                            else
                                            {
                                                try
                                                {
                                                    ModifiedData.Columns[i].AllowDBNull = true;
                                                    ModifiedData.Rows[rowIndexOfItemUnderMouseToDrop][i] = null;
                                                }
                                                catch { }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // For example, with 10 rows, a drop on row 4 is below the
                                        // last index 9, so only cell [4][column] is overwritten.
                                        ModifiedData.Rows[rowIndexOfItemUnderMouseToDrop][ColumnIndexOfItemUnderMouseToDrop] = value;
                                    }
                                    // The grid is rebound straight to ModifiedData and not through
                                    // bindingSourcePreviewData.
                                    dataGridViewDataPreview.DataSource = ModifiedData;
                                    dataGridViewDataPreview.Refresh();
                                    dataGridViewDataPreview.Rows[rowIndex].Cells[colindex].Selected = true;
                                    m_ModifiedData.AcceptChanges();
                                    NewCount = 1;
                                }
                            }
                        }
                        else
                        {
                            // A row with no bound DataRowView behind it is ignored, and the table
                            // is left unchanged.
                            if (rows.DataBoundItem != null)
                            {

                                DataRow drToImport = (rows.DataBoundItem as DataRowView).Row;
                                if (drToImport != null)
                                {
                                    ModifiedData.ImportRow(drToImport);
                                }
                                dataGridViewDataPreview.DataSource = ModifiedData;
                                dataGridViewDataPreview.Refresh();
                                m_ModifiedData.AcceptChanges();
                                NewCount = 1;
                            }
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// To overcome the cell operation on readonly grid 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridViewDataPreview_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (!dataGridViewDataPreview.ReadOnly)
            {
                // These click handlers only show the message. They do not cancel the action, so
                // the refusal itself happens in the commit handlers.
                if (this.TestCount == 1)
                {
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG038"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// To overcome the cell operation on readonly grid 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridViewDataPreview_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (!dataGridViewDataPreview.ReadOnly)
            {
                if (this.TestCount == 1)
                {
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG038"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// To overcome the cell operation on readonly grid 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridViewDataPreview_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (!dataGridViewDataPreview.ReadOnly)
            {
                if (this.TestCount == 1)
                {
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG038"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// To overcome the cell operation on readonly grid 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridViewDataPreview_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (!dataGridViewDataPreview.ReadOnly)
            {
                // e.Cancel is not set, so the edit still begins; CellEndEdit then shows the
                // message again and skips the commit.
                if (this.TestCount == 1)
                {
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG038"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// On Cell mouse Down
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridViewDataPreview_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A right-click on a real cell, not a header, selects its row and opens the delete
            // menu. e.X and e.Y are relative to the cell, so they are offset by the cell's display
            // rectangle.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                if (e.Button == MouseButtons.Right)
                {
                    dataGridViewDataPreview.Rows[e.RowIndex].Selected = true;
                    Rectangle r = dataGridViewDataPreview.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
                    contextMenuStripDeleteRows.Show((Control)sender, r.Left + e.X, r.Top + e.Y);
                }
        }
        #endregion

        #region Xml Preview
        /// <summary>
        /// To get the xml elements...
        /// </summary>
        /// <param name="node"></param>
        /// <param name="node1"></param>
        /// <param name="parentnode1"></param>
        /// <param name="requestXmlDoc"></param>
        /// <param name="filename"></param>
        private void getPreviewXmlElements(XmlNode node, XmlNode node1, XmlElement parentnode1, XmlDocument requestXmlDoc, string filename)
        {
            // Each child of node is compared by name with each child of node1, and every match is
            // copied under parentnode1 in requestXmlDoc. Structure comes from node and text values
            // from node1. Two same-named children on each side match pairwise and give four
            // copies.
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                for (int j = 0; j < node1.ChildNodes.Count; j++)
                {
                    // Name equality is tested first. For a matching child with no children,
                    // FirstChild is null and this check throws.
                    if (node.ChildNodes[i].Name.Equals(node1.ChildNodes[j].Name) && !node.ChildNodes[i].FirstChild.Name.Equals("#text"))
                    {
                        XmlElement xmlElements = requestXmlDoc.CreateElement(node.ChildNodes[i].Name);
                        parentnode1.AppendChild(xmlElements);
                        // A container match recurses only when both sides have children; otherwise
                        // the new element stays empty.
                        if (node.ChildNodes[i].ChildNodes.Count > 0 && node1.ChildNodes[j].ChildNodes.Count > 0)
                        {
                            getPreviewXmlElements(node.ChildNodes[i], node1.ChildNodes[j], xmlElements, requestXmlDoc, filename);
                        }
                    }
                    else if (node.ChildNodes[i].Name.Equals(node1.ChildNodes[j].Name))
                    {
                        XmlElement xmlElementsfield = requestXmlDoc.CreateElement(node.ChildNodes[i].Name);
                        // For example, node's <Amount>1</Amount> matched with node1's
                        // <Amount>5</Amount> appends <Amount>5</Amount>.
                        xmlElementsfield.InnerText = node1.ChildNodes[j].InnerText;
                        parentnode1.AppendChild(xmlElementsfield);
                    }
                }
            }
            // The document is saved at the end of every call, so nested calls save it once per
            // container level as well as at the top.
            requestXmlDoc.Save(filename);
        }

        /// <summary>
        /// To populate the xml  on the preview
        /// </summary>
        /// <returns></returns>
        public bool PopulateXmlDatatoPreview()
        {
            // With no data set, false is returned and the combo box is left as it was.
            if (m_xmlDataSet != null)
            {
                comboBoxXmlPreviewTable.Items.Clear();
                for (int i = 0; i < m_xmlDataSet.Tables.Count; i++)
                {
                    comboBoxXmlPreviewTable.Items.Add(m_xmlDataSet.Tables[i].TableName);
                }
                // Setting index 0 raises SelectedIndexChanged, which binds the first table. A data
                // set with no tables makes this assignment throw.
                comboBoxXmlPreviewTable.SelectedIndex = 0;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Populatin the data to the preview
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxXmlPreviewTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The table is looked up by the selected name, and the binding source and the grid are
            // pointed at the same table. The grid becomes editable, but deleting rows through it
            // is turned off.
            bindingSourcePreviewData.DataSource = m_xmlDataSet.Tables[comboBoxXmlPreviewTable.SelectedItem.ToString()];
            dataGridViewDataPreview.DataSource = bindingSourcePreviewData.DataSource;
            dataGridViewDataPreview.ReadOnly = false;
            comboBoxXmlPreviewTable.Visible = true;
            dataGridViewDataPreview.AllowUserToDeleteRows = false;
        }
        #endregion
    }
}
