/*
 * Handles a change of selection in the mappings combo box, which serves both as a command menu and
 * as a list of saved mappings. The '<Import Mapping>' entry merges one mapping from a chosen XML
 * file into Settings.xml, replacing entries with the same name or appending new ones, then reloads
 * the list and returns before the main try block. Any other selection, or no selection, takes a
 * shared path. That path removes the old preview file and records the browsed file and software in
 * singletons. It then previews the file raw, opens the mapping editor, or checks the chosen
 * mapping against the file before previewing through it. A mapping that cannot be loaded, parsed
 * or matched to the file's columns leads to a dialog offering to delete or edit it, and a finally
 * block adjusts the duplicate controls and hands stored process IDs to DeleteExcelProcess.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows.Forms;
using BriveVel;


namespace TransactionImporter
{
    public partial class TransactionImporter : System.Windows.Forms.Form
    {
        /// <summary>
        /// Runs on every change of SelectedIndex, including the changes this handler makes itself.
        /// Each assignment of -1 below, made while an item was selected, re-enters the handler with
        /// no selection, and that call skips the command block and goes straight to the file
        /// checks.
        /// </summary>
        private void comboBoxMappings_SelectedIndexChanged(object sender, System.EventArgs e)
        {

            // An index of -1 means nothing is selected. That case skips the command handling and
            // only reaches the raw preview or the missing-file path further down.
            if (comboBoxMappings.SelectedIndex > -1)
            {
                // The import command is matched by its display text, not its position, so it can
                // sit anywhere in the list.
                if (comboBoxMappings.SelectedItem.ToString() == "<Import Mapping>")
                {
                    // The filter stays XML-only after an import completes; only a cancelled dialog
                    // restores the wide filter here. The test on the browsed file's extension
                    // further down reads this same Filter property.
                    openFileDialogBrowseFile.Filter = "Xml files(*.xml)|*.xml";
                    DialogResult result = openFileDialogBrowseFile.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        // Clearing the selection before the import re-enters this handler with
                        // index -1, so the no-selection path runs against the file in
                        // textBoxFileName before the import below starts.
                        comboBoxMappings.SelectedIndex = -1;
                        string filePath = openFileDialogBrowseFile.FileName;
                        // The extension is compared with its leading dot, so a file chosen with
                        // no extension simply fails the check.
                        if (Path.GetExtension(openFileDialogBrowseFile.FileName).ToLower().Equals(".xml"))
                        {
                            // Covers both the parsing of the imported file and the update of
                            // Settings.xml. Malformed XML is logged by its message only, and the
                            // user sees the ER003 warning.
                            try
                            {
                                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                                // With no resolver, external DTDs and entities referenced by the
                                // imported file are not fetched while it loads.
                                doc.XmlResolver = null;
                                doc.Load(filePath);
                                System.Xml.XmlNode root = doc.DocumentElement;
                                // Each string stays empty unless a matching entry is found. An
                                // empty constant or function string later means that section of
                                // Settings.xml is left alone.
                                string strMappingName = string.Empty;
                                string strUserMappings = string.Empty;
                                string strConstantMappings = string.Empty;
                                string strFunctionMappings = string.Empty;


                                // Only the name of the last mapping element under UserMappings
                                // survives this loop, so a file holding several mappings imports
                                // just the last one. Example: mappings named A then B give
                                // strMappingName B.
                                for (int i = 0; i < root.ChildNodes.Count; i++)
                                {
                                    // Section names are compared exactly, case included, here and
                                    // in every later section test.
                                    if (root.ChildNodes.Item(i).Name == "UserMappings")
                                    {
                                        System.Xml.XmlNodeList xnList = root.ChildNodes.Item(i).ChildNodes;
                                        foreach (System.Xml.XmlNode xn in xnList)
                                        {
                                            // The first child of each mapping element is taken to
                                            // be its name. A mapping element with no children
                                            // makes FirstChild null, and the exception is
                                            // reported by the outer catch.
                                            strMappingName = xn.FirstChild.InnerText;
                                        }
                                    }
                                }


                                // An empty name imports nothing and only clears the export flag.
                                // It comes from a file with no UserMappings section, a section
                                // with no mapping children, or a first child with empty text.
                                if (!strMappingName.Equals(string.Empty))
                                {
                                    // A second pass over the same root. Each section supplies the
                                    // inner XML of the entry whose first child equals the name,
                                    // and the last such entry wins if there are several. InnerXml
                                    // drops the wrapper element, which is reused or recreated on
                                    // the Settings side.
                                    for (int j = 0; j < root.ChildNodes.Count; j++)
                                    {
                                        if (root.ChildNodes.Item(j).Name == "UserMappings")
                                        {
                                            System.Xml.XmlNodeList xnList = root.ChildNodes.Item(j).ChildNodes;
                                            foreach (System.Xml.XmlNode xn in xnList)
                                            {
                                                if (xn.FirstChild.InnerText == strMappingName)
                                                {
                                                    strUserMappings = xn.InnerXml;
                                                }
                                            }
                                        }


                                        // Unlike UserMappings, this section and FunctionMappings
                                        // may lack an entry for the name, and their strings then
                                        // stay empty.
                                        if (root.ChildNodes.Item(j).Name == "ConstantMappings")
                                        {
                                            System.Xml.XmlNodeList xnList = root.ChildNodes.Item(j).ChildNodes;
                                            foreach (System.Xml.XmlNode xn in xnList)
                                            {
                                                if (xn.FirstChild.InnerText == strMappingName)
                                                {
                                                    strConstantMappings = xn.InnerXml;
                                                }
                                            }
                                        }

                                        if (root.ChildNodes.Item(j).Name == "FunctionMappings")
                                        {
                                            System.Xml.XmlNodeList xnList = root.ChildNodes.Item(j).ChildNodes;
                                            foreach (System.Xml.XmlNode xn in xnList)
                                            {
                                                if (xn.FirstChild.InnerText == strMappingName)
                                                {
                                                    strFunctionMappings = xn.InnerXml;
                                                }
                                            }
                                        }

                                        

                                    }

                                    // Chooses between overwriting existing entries in Settings.xml
                                    // and appending new ones; IsMappingNameExist makes the
                                    // decision.
                                    bool mappingNameFlag = IsMappingNameExist(strMappingName);
                                    if (mappingNameFlag)
                                    {
                                        // Answering No leaves Settings.xml untouched, but the list
                                        // is still refilled after the outer try.
                                        DialogResult dr = System.Windows.Forms.MessageBox.Show("Do you want to Replace existing mapping from Setting.xml", BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.YesNo);
                                        if (dr == DialogResult.Yes)
                                        {
                                            // Settings.xml is looked for beside the executable,
                                            // unless the path runs through a Program Files folder;
                                            // that part is then swapped for the public documents
                                            // folder. Example on a non-XP system: C:\Program
                                            // Files\App\Settings.xml becomes
                                            // C:\Users\Public\Documents\App\Settings.xml.
                                            string xmlSettingsPath = string.Empty;
                                            xmlSettingsPath = System.Windows.Forms.Application.StartupPath;
                                            xmlSettingsPath += "\\Settings.xml";
                                            try
                                            {
                                                // OSName is only tested for the substring XP. Any
                                                // failure while reading it is swallowed, and the
                                                // startup path is then used unchanged.
                                                if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                                                {
                                                    xmlSettingsPath = xmlSettingsPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                                                }
                                                else
                                                {
                                                    xmlSettingsPath = xmlSettingsPath.Replace("Program Files", "Users\\Public\\Documents");
                                                }
                                            }
                                            catch
                                            {
                                            }
                                            System.Xml.XmlDocument docSetting = new System.Xml.XmlDocument();
                                            // Load and Save sit inside the outer try, so a missing
                                            // or locked Settings.xml ends the import with a warning
                                            // and FillMappings still runs.
                                            docSetting.Load(xmlSettingsPath);
                                            System.Xml.XmlNode rootSetting = docSetting.DocumentElement;
                                            // Walks every top-level section of Settings.xml.
                                            // Sections with other names are passed over.
                                            for (int j = 0; j < rootSetting.ChildNodes.Count; j++)
                                            {
                                                if (rootSetting.ChildNodes.Item(j).Name == "UserMappings")
                                                {
                                                    System.Xml.XmlNodeList xnList = rootSetting.ChildNodes.Item(j).ChildNodes;
                                                    foreach (System.Xml.XmlNode xn in xnList)
                                                    {
                                                        // Every entry whose first child matches the name is
                                                        // replaced, in each section the imported file supplies, so
                                                        // duplicates in Settings.xml all receive the same
                                                        // content.
                                                        if (xn.FirstChild.InnerText == strMappingName)
                                                        {
                                                            xn.InnerXml = strUserMappings;
                                                        }
                                                    }
                                                }
                                                if (rootSetting.ChildNodes.Item(j).Name == "ConstantMappings")
                                                {
                                                    System.Xml.XmlNodeList xnList = rootSetting.ChildNodes.Item(j).ChildNodes;
                                                    foreach (System.Xml.XmlNode xn in xnList)
                                                    {
                                                        // The extra test for an empty string keeps the
                                                        // current constant entry when the imported file had
                                                        // none for this name. The function section below
                                                        // follows the same rule.
                                                        if (xn.FirstChild.InnerText == strMappingName && strConstantMappings != string.Empty)
                                                        {
                                                            xn.InnerXml = strConstantMappings;
                                                        }
                                                    }
                                                }
                                                if (rootSetting.ChildNodes.Item(j).Name == "FunctionMappings")
                                                {
                                                    System.Xml.XmlNodeList xnList = rootSetting.ChildNodes.Item(j).ChildNodes;
                                                    foreach (System.Xml.XmlNode xn in xnList)
                                                    {
                                                        if (xn.FirstChild.InnerText == strMappingName && strFunctionMappings != string.Empty)
                                                        {
                                                            xn.InnerXml = strFunctionMappings;
                                                        }
                                                    }
                                                }

                                               
                                            }
                                            // Writes the whole document back to the same resolved
                                            // path it was loaded from.
                                            docSetting.Save(xmlSettingsPath);
                                        }
                                    }
                                    else
                                    {
                                        // Resolves the Settings.xml path the same way as the
                                        // replace branch.
                                        string settingsPath = string.Empty;
                                        settingsPath = System.Windows.Forms.Application.StartupPath;
                                        settingsPath += "\\Settings.xml";
                                        try
                                        {
                                            if(BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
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
                                        System.Xml.XmlDocument docSetting1 = new System.Xml.XmlDocument();
                                        docSetting1.Load(settingsPath);
                                        System.Xml.XmlNode rootSetting1 = docSetting1.DocumentElement;
                                        for (int j = 0; j < rootSetting1.ChildNodes.Count; j++)
                                        {
                                            if (rootSetting1.ChildNodes.Item(j).Name == "UserMappings")
                                            {
                                                // A fresh mapping element goes at the end of the
                                                // section and is filled with the imported inner XML,
                                                // so its first child again carries the name that
                                                // later lookups compare against.
                                                System.Xml.XmlElement user = docSetting1.CreateElement("mapping");
                                                rootSetting1.ChildNodes.Item(j).AppendChild(user);
                                                // When the constant or function section had no entry
                                                // for the name, no mapping element is appended to that
                                                // section of Settings.xml.
                                                user.InnerXml = strUserMappings;
                                            }
                                            if (rootSetting1.ChildNodes.Item(j).Name == "ConstantMappings" && strConstantMappings != string.Empty)
                                            {
                                                System.Xml.XmlElement user = docSetting1.CreateElement("mapping");
                                                rootSetting1.ChildNodes.Item(j).AppendChild(user);
                                                user.InnerXml = strConstantMappings;
                                            }
                                            if (rootSetting1.ChildNodes.Item(j).Name == "FunctionMappings" && strFunctionMappings != string.Empty)
                                            {
                                                System.Xml.XmlElement user = docSetting1.CreateElement("mapping");
                                                rootSetting1.ChildNodes.Item(j).AppendChild(user);
                                                user.InnerXml = strFunctionMappings;
                                            }

                                        }
                                        // A section missing from Settings.xml receives nothing,
                                        // since elements are only appended to sections already
                                        // present.
                                        docSetting1.Save(settingsPath);
                                    }
                                }
                                else
                                {
                                    // Clears the shared export flag, which the saved-mapping
                                    // branch reads before it previews.
                                    BriveVel.CommonUtilities.GetInstance().XmlCheckExportFlag = false;
                                }
                            }
                            catch (Exception ex)
                            {
                                // Only the message is logged here, not the stack trace as in the
                                // main catch further down.
                                CommonUtilities.WriteErrorLog(ex.Message);
                                System.Windows.Forms.MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis ER003"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            //browse and Import the single mapping from setting.xml file to main Settings.xml file if it is not existing then just create , if same name mapping is existing then replace mapping .
                            FillMappings();
                            // Returns before the main try, so the finally block with the
                            // duplicate-control and process handling does not run for an import.
                            return;
                        }
                        else
                        {
                            // Reached when the chosen file's extension is not .xml despite the
                            // filter, for example when a name is typed into the dialog.
                            System.Windows.Forms.MessageBox.Show("Only Xml file allowed for Import Mapping.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            comboBoxMappings.SelectedIndex = -1;
                        }
                        return;
                    }
                    // A cancelled dialog restores the wide data-file filter and clears the
                    // selection, which re-enters this handler with no selection.
                    openFileDialogBrowseFile.Filter = "Excel or Text or Xml or IIF files(*.xls,*.xlsx,*.csv,*.txt,*.xml,*.iif,*.qif,*.qfx,*.ofx,*.qbo)|*.xls;*.xlsx;*.csv;*.txt;*.xml;*.iif;*.qif;*.qfx;*.ofx;*.qbo";
                    comboBoxMappings.SelectedIndex = -1;
                    return;
                }
                else
                {
                    // Both branches set the same wide filter, so any selection other than the
                    // import command restores it after an import has narrowed it.
                    if (comboBoxMappings.SelectedItem.ToString() == "<Add New Mapping>")
                    {
                        openFileDialogBrowseFile.Filter = "Excel or Text or Xml or IIF files(*.xls,*.xlsx,*.csv,*.txt,*.xml,*.iif,*.qif,*.qfx,*.ofx,*.qbo)|*.xls;*.xlsx;*.csv;*.txt;*.xml;*.iif;*.qif;*.qfx;*.ofx;*.qbo";
                    }
                    else
                    {
                        openFileDialogBrowseFile.Filter = "Excel or Text or Xml or IIF files(*.xls,*.xlsx,*.csv,*.txt,*.xml,*.iif,*.qif,*.qfx,*.ofx,*.qbo)|*.xls;*.xlsx;*.csv;*.txt;*.xml;*.iif;*.qif;*.qfx;*.ofx;*.qbo";
                    }
                }
            }
            // The preview file from an earlier run is removed first, so a new preview does not
            // start from old output. File.Exists returns false for a null or empty path, so no
            // delete is tried then.
            string strPath = BriveVel.CommonUtilities.GetInstance().FinalPreviewFileName;

            if (File.Exists(strPath))
            {
                File.Delete(strPath);
            }
            // These singletons pass the browsed file and the connected software on to the mapping
            // editor and the preview code. They are set even when the file name box is empty.
            Mappings.GetInstance().MappingFlag = false;
            BriveVel.ExcellUtility.GetInstance().FilePath = textBoxFileName.Text;
            BriveVel.CommonUtilities.GetInstance().BrowseFileName = textBoxFileName.Text;

            // Any other software name leaves ConnectedSoft as it was.
            if (strConnectedSoftware == "QuickBooks")
            {
                Mappings.GetInstance().ConnectedSoft = "QuickBooks";
            }
            else if (strConnectedSoftware == "MYOB")
            {
                Mappings.GetInstance().ConnectedSoft = "MYOB";
            }
            // Every return inside this try still runs the finally block.
            try
            {
                // An empty file name stops here with a warning, before any mapping is opened.
                if (textBoxFileName.Text == string.Empty)
                {
                    System.Windows.Forms.MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis TIMSG004"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }


                #region Mapping For Export Mapping.
                // BrowseFileExtension is compared without a leading dot and, here, with exact
                // case, while later tests lower-case it first.
                if (BriveVel.CommonUtilities.GetInstance().BrowseFileExtension.Equals("xml"))
                {
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    if (comboBoxMappings.SelectedIndex != -1)
                    {
                        // The chosen name is recorded for XML input even when the export flag is
                        // off.
                        BriveVel.CommonUtilities.GetInstance().SelectedMappingName = comboBoxMappings.SelectedItem.ToString();
                        // With the export flag set, the chosen mapping is loaded up front. A
                        // failed lookup is ignored and leaves SelectedMapping as it was.
                        if (m_xmlCheckExportFlag)
                        {
                            try
                            {
                                BriveVel.CommonUtilities.GetInstance().SelectedMappingName = comboBoxMappings.SelectedItem.ToString();
                                BriveVel.CommonUtilities.GetInstance().SelectedMapping = new BriveVel.UserMappingsCollection().GetUserMapping(comboBoxMappings.Text);
                            }
                            catch
                            {
                            }
                        }


                    }
                }
                #endregion

                // The extension test is a substring search in the filter text. Example:
                // C:\data\bank.CSV gives .csv, which appears in the wide filter, while the
                // XML-only filter left by an import lets only .xml pass. A file with no extension
                // gives an empty string, which Contains always accepts.
                if (File.Exists(textBoxFileName.Text) && openFileDialogBrowseFile.Filter.ToLowerInvariant().Contains(System.IO.Path.GetExtension(textBoxFileName.Text).ToLowerInvariant()))
                {
                    // With no mapping selected, the file is shown as it is, without a mapping.
                    if (comboBoxMappings.SelectedIndex == -1)
                    {
                        TransactionImporter instance = TransactionImporter.GetInstance();
                        if (BriveVel.CommonUtilities.GetInstance().BrowseFileExtension.ToLower().Equals("xml"))
                        {
                            BriveVel.CommonUtilities.GetInstance().SelectedMappingName = string.Empty;

                            // The XML file is validated first. An invalid one ends the handler
                            // with a warning before anything is previewed.
                            if (XmlPreviewValidate(textBoxFileName.Text))
                            {
                                XmlPreview(textBoxFileName.Text);
                            }
                            else
                            {
                                MessageBox.Show("Please browse proper file to preview selected mapping", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }
                        else
                        {
                            // For qif, qfx, ofx and qbo nothing is previewed on this path. Other
                            // files are read from the worksheet chosen in comboBoxWorkSheet.
                            if (!BriveVel.CommonUtilities.GetInstance().BrowseFileExtension.ToLower().Equals("qif") && !BriveVel.CommonUtilities.GetInstance().BrowseFileExtension.ToLower().Equals("qfx") &&
                                !BriveVel.CommonUtilities.GetInstance().BrowseFileExtension.ToLower().Equals("ofx") && !BriveVel.CommonUtilities.GetInstance().BrowseFileExtension.ToLower().Equals("qbo"))
                            {
                                instance.SheetName = comboBoxWorkSheet.Text;
                                instance.NewCount = 0;
                                // TestCount 1 marks the preview made without a mapping, in
                                // contrast to the 0 used when a saved mapping is chosen.
                                instance.TestCount = 1;
                                BriveVel.ExcellUtility.GetInstance().DataNumber = 1;

                                // The boolean result is not used on this path; exceptions from it
                                // reach the catches below.
                                if (PopulateDataToPreview())
                                {

                                }
                            }
                        }
                    }
                    // Indices 0 to 2 are treated as commands that open the mapping editor, not as
                    // saved mappings. The import command never gets here, because its branch
                    // returns earlier.
                    if (comboBoxMappings.SelectedIndex < 3 && comboBoxMappings.SelectedIndex>-1)
                    {
                        BriveVel.CommonUtilities.GetInstance().SelectedMappingName = comboBoxMappings.SelectedItem.ToString();
                        TransactionImporter instance = TransactionImporter.GetInstance();

                        instance.NewCount = 0;

                        MapsNames = comboBoxMappings.Text;
                        Mappings iMaps = Mappings.GetInstance();
                        // Copies every combo entry into MappingsList by position, so that list
                        // needs at least as many slots as the combo has items.
                        for (int i = 0; i < comboBoxMappings.Items.Count; i++)
                        {
                            iMaps.MappingsList[i] = comboBoxMappings.Items[i].ToString();
                        }
                        iMaps.SheetName = comboBoxWorkSheet.Text;
                        iMaps.TestSheetName = comboBoxWorkSheet.Text;
                        // Mode is chosen before the selection is cleared, because clearing it
                        // makes SelectedItem null and re-enters the handler. Any of the first
                        // three entries other than index 0 and '<Edit Mapping>' keeps whatever
                        // Mode the editor already had.
                        if (comboBoxMappings.SelectedIndex == 0)
                        {
                            iMaps.Mode = BriveVel.MappingMode.New;
                            comboBoxMappings.SelectedIndex = -1;
                        }
                        else if (comboBoxMappings.SelectedItem.ToString() == "<Edit Mapping>")
                        {
                            iMaps.Mode = BriveVel.MappingMode.Edit;
                            comboBoxMappings.SelectedIndex = -1;
                        }
                        // Only OK refreshes the mapping list. Any other result clears the
                        // selection.
                        DialogResult results = iMaps.ShowDialog();
                        if (results == DialogResult.OK)
                        {
                            FillMappings();
                        }
                        else
                        {
                            comboBoxMappings.SelectedIndex = -1;
                        }
                        // The editor is disposed however its dialog closed.
                        iMaps.Dispose();
                    }
                    else if (comboBoxMappings.SelectedIndex > -1)
                    {
                        // A saved mapping on a non-XML file is loaded, checked and then used for
                        // the preview. This test is exact-case, unlike the lowered ones above.
                        if (BriveVel.CommonUtilities.GetInstance().BrowseFileExtension != "xml")
                        {
                            BriveVel.ExcellUtility.GetInstance().FilePath = textBoxFileName.Text;
                            BriveVel.CommonUtilities.GetInstance().SelectedMappingName = comboBoxMappings.SelectedItem.ToString();
                            TransactionImporter instance = TransactionImporter.GetInstance();

                            instance.NewCount = 0;
                            // TestCount 0: the preview reads the file through the chosen mapping,
                            // not every column as the raw preview of Browse did.
                            instance.TestCount = 0;

                            Mappings iMaps = Mappings.GetInstance();
                            MapsNames = comboBoxMappings.Text;

                            try
                            {
                                BriveVel.CommonUtilities.GetInstance().SelectedMapping = new BriveVel.UserMappingsCollection().GetUserMapping(comboBoxMappings.Text);
                            }
                            catch
                            {
                                // A mapping that cannot be loaded is treated as broken. The
                                // DeleteMappings dialog lets the user delete it (Yes) or edit it
                                // (Retry), and any other answer just drops it. In every case
                                // SelectedMapping is reset, the selection cleared and the handler
                                // ends.
                                BriveVel.DeleteMappings dlg = new BriveVel.DeleteMappings();
                                dlg.ShowDialog();
                                if (dlg.DialogResult == DialogResult.Yes)
                                {
                                    DeleteMapping(iMaps);
                                }
                                else if (dlg.DialogResult == DialogResult.Retry)
                                {
                                    EditMapping(iMaps);
                                }

                                CommonUtilities.GetInstance().SelectedMapping = null;
                                comboBoxMappings.SelectedIndex = -1;
                                return;
                            }

                            // Reads the column names of the chosen worksheet, which are checked
                            // against the mapping's entries below.
                            Collection<string> sheetColumnNames = ExcellUtility.GetInstance().GetColumnNames(comboBoxWorkSheet.Text);

                            // Taken from the singleton just set, before the import type is parsed.
                            UserMappings userMapping = CommonUtilities.GetInstance().SelectedMapping;
                            for (int i = 0; i < comboBoxMappings.Items.Count; i++)
                            {
                                iMaps.MappingsList[i] = comboBoxMappings.Items[i].ToString();
                            }

                            string strImportType = string.Empty;
                            if (CommonUtilities.GetInstance().SelectedMapping != null)
                            {
                                strImportType = CommonUtilities.GetInstance().SelectedMapping.ImType;
                            }


                            try
                            {
                                // ImType is parsed, ignoring case, into the enum of the connected
                                // software. A name matching no member, or a null mapping, throws
                                // and is handled like a mapping that failed to load.
                                if (strConnectedSoftware == "QuickBooks")
                                {
                                    CommonUtilities.GetInstance().SelectedImportType = (ImportType)Enum.Parse(typeof(ImportType), CommonUtilities.GetInstance().SelectedMapping.ImType, true);
                                }
                                else if (strConnectedSoftware == "MYOB")
                                {
                                    CommonUtilities.GetInstance().SelectedMYOBImportType = (MYOBImportType)Enum.Parse(typeof(MYOBImportType), CommonUtilities.GetInstance().SelectedMapping.ImType, true);
                                }
                            }
                            catch
                            {
                                BriveVel.DeleteMappings dlg = new BriveVel.DeleteMappings();
                                dlg.ShowDialog();
                                if (dlg.DialogResult == DialogResult.Yes)
                                {
                                    DeleteMapping(iMaps);
                                }
                                else if (dlg.DialogResult == DialogResult.Retry)
                                {
                                    EditMapping(iMaps);
                                }


                                CommonUtilities.GetInstance().SelectedMapping = null;
                                comboBoxMappings.SelectedIndex = -1;
                                return;
                            }



                            iMaps.TestSheetName = comboBoxWorkSheet.Text;

                            if (userMapping != null)
                            {
                                bool contains = false;

                                // Every non-empty entry of the mapping must name a column of the
                                // sheet, and empty entries count as matched. The loop stops at the
                                // first miss. Example: entries Date, empty, Amount against columns
                                // Date, Amount, Memo pass, while an entry Payee absent from the
                                // sheet fails. A mapping with no entries leaves contains false and
                                // counts as a mismatch.
                                for (int i = 0; i < userMapping.Mappings.Count; i++)
                                {
                                    if (userMapping.Mappings.Get(i) != string.Empty)
                                    {
                                        contains = sheetColumnNames.Contains(userMapping.Mappings.Get(i));
                                    }
                                    else
                                    {
                                        contains = true;
                                    }

                                    if (!contains) break;
                                }
                                // A column mismatch brings up the same delete-or-edit dialog as a
                                // failed load.
                                if (!contains)
                                {
                                    BriveVel.DeleteMappings dlg = new BriveVel.DeleteMappings();
                                    dlg.ShowDialog();
                                    if (dlg.DialogResult == DialogResult.Yes)
                                    {
                                        DeleteMapping(iMaps);
                                    }
                                    else if (dlg.DialogResult == DialogResult.Retry)
                                    {
                                        EditMapping(iMaps);
                                    }

                                    CommonUtilities.GetInstance().SelectedMapping = null;
                                    comboBoxMappings.SelectedIndex = -1;
                                    return;
                                }
                            }




                            // While the export flag is still set, the file cannot be previewed
                            // through this mapping, and the user is asked to browse another file.
                            if (BriveVel.CommonUtilities.GetInstance().XmlCheckExportFlag.Equals(true))
                            {
                                System.Windows.Forms.MessageBox.Show("Please browse proper file to preview selected mapping", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }

                            // A false result ends the handler, and the finally block still runs.
                            if (!PopulateDataToPreview())
                            {
                                return;
                            }
                        }
                        else //else part related to if (CommonUtilities.GetInstance().BrowseFileExtension != "xml")
                        {
                            // A file that passes XmlValidate gets the same checks as the non-XML
                            // branch and is then shown with XmlPreview. Any other file only gets
                            // the delete-or-edit dialog.
                            if (XmlValidate(textBoxFileName.Text))
                            {
                                // Needs both a real .xml extension and a cleared export flag;
                                // otherwise a valid XML file leads to nothing further.
                                if (Path.GetExtension(textBoxFileName.Text).ToLower() == ".xml" && CommonUtilities.GetInstance().XmlCheckExportFlag.Equals(false))
                                {
                                    Mappings iMaps = Mappings.GetInstance();



                                    MapsNames = comboBoxMappings.Text;
                                    if (comboBoxMappings.SelectedIndex == -1)
                                    {
                                        CommonUtilities.GetInstance().SelectedMappingName = string.Empty;
                                    }

                                    try
                                    {
                                        CommonUtilities.GetInstance().SelectedMapping = new UserMappingsCollection().GetUserMapping(comboBoxMappings.Text);
                                    }
                                    catch
                                    {
                                        BriveVel.DeleteMappings dlg = new BriveVel.DeleteMappings();
                                        dlg.ShowDialog();
                                        if (dlg.DialogResult == DialogResult.Yes)
                                        {
                                            DeleteMapping(iMaps);
                                        }
                                        else if (dlg.DialogResult == DialogResult.Retry)
                                        {
                                            EditMapping(iMaps);
                                        }

                                        CommonUtilities.GetInstance().SelectedMapping = null;
                                        comboBoxMappings.SelectedIndex = -1;
                                        return;
                                    }



                                    // Runs the same column check as the non-XML branch and still
                                    // reads the worksheet combo for XML input.
                                    Collection<string> sheetColumnNames = ExcellUtility.GetInstance().GetColumnNames(comboBoxWorkSheet.Text);

                                    UserMappings userMapping = CommonUtilities.GetInstance().SelectedMapping;


                                    for (int i = 0; i < comboBoxMappings.Items.Count; i++)
                                    {
                                        iMaps.MappingsList[i] = comboBoxMappings.Items[i].ToString();
                                    }
                                    string strImportType = string.Empty;
                                    if (CommonUtilities.GetInstance().SelectedMapping != null)
                                    {
                                        strImportType = CommonUtilities.GetInstance().SelectedMapping.ImType;
                                    }


                                    try
                                    {
                                        if (strConnectedSoftware == "QuickBooks")
                                        {
                                            CommonUtilities.GetInstance().SelectedImportType = (ImportType)Enum.Parse(typeof(ImportType), CommonUtilities.GetInstance().SelectedMapping.ImType, true);
                                        }
                                        else if (strConnectedSoftware == "MYOB")
                                        {
                                            CommonUtilities.GetInstance().SelectedMYOBImportType = (MYOBImportType)Enum.Parse(typeof(MYOBImportType), CommonUtilities.GetInstance().SelectedMapping.ImType, true);
                                        }
                                    }
                                    catch
                                    {
                                        BriveVel.DeleteMappings dlg = new BriveVel.DeleteMappings();
                                        dlg.ShowDialog();
                                        if (dlg.DialogResult == DialogResult.Yes)
                                        {
                                            DeleteMapping(iMaps);
                                        }
                                        else if (dlg.DialogResult == DialogResult.Retry)
                                        {
                                            EditMapping(iMaps);
                                        }


                                        CommonUtilities.GetInstance().SelectedMapping = null;
                                        comboBoxMappings.SelectedIndex = -1;
                                        return;
                                    }

                                    iMaps.TestSheetName = comboBoxWorkSheet.Text;

                                    if (userMapping != null)//if usermapping==null then also XmlPreview is called......
                                    {
                                        bool contains = false;

                                        for (int i = 0; i < userMapping.Mappings.Count; i++)
                                        {
                                            if (userMapping.Mappings.Get(i) != string.Empty)
                                            {
                                                contains = sheetColumnNames.Contains(userMapping.Mappings.Get(i));
                                            }
                                            else
                                            {
                                                contains = true;
                                            }

                                            if (!contains) break;
                                        }
                                        if (!contains)
                                        {
                                            BriveVel.DeleteMappings dlg = new BriveVel.DeleteMappings();
                                            dlg.ShowDialog();
                                            if (dlg.DialogResult == DialogResult.Yes)
                                            {
                                                DeleteMapping(iMaps);
                                            }
                                            else if (dlg.DialogResult == DialogResult.Retry)
                                            {
                                                EditMapping(iMaps);
                                            }

                                            CommonUtilities.GetInstance().SelectedMapping = null;
                                            comboBoxMappings.SelectedIndex = -1;
                                            return;
                                        }
                                    }

                                    // Previews the XML file through the mapping now held in
                                    // SelectedMapping.
                                    XmlPreview(textBoxFileName.Text);



                                }
                            }
                            else
                            {
                                Mappings iMaps = Mappings.GetInstance();

                                try
                                {

                                    // Lookup errors are ignored here because the dialog below is
                                    // shown whether or not the mapping loaded.
                                    CommonUtilities.GetInstance().SelectedMapping = new UserMappingsCollection().GetUserMapping(comboBoxMappings.Text);

                                }
                                catch
                                {
                                }
                                for (int i = 0; i < comboBoxMappings.Items.Count; i++)
                                {
                                    iMaps.MappingsList[i] = comboBoxMappings.Items[i].ToString();
                                }
                                // Both branches show the same dialog and reset the mapping and
                                // selection, so an XML file that fails XmlValidate always ends
                                // with the offer to delete or edit the chosen mapping.
                                if (CommonUtilities.GetInstance().SelectedMapping != null)
                                {
                                    BriveVel.DeleteMappings dlg = new BriveVel.DeleteMappings();
                                    dlg.ShowDialog();
                                    if (dlg.DialogResult == DialogResult.Yes)
                                    {
                                        DeleteMapping(iMaps);
                                    }
                                    else if (dlg.DialogResult == DialogResult.Retry)
                                    {
                                        EditMapping(iMaps);
                                    }

                                    CommonUtilities.GetInstance().SelectedMapping = null;
                                    comboBoxMappings.SelectedIndex = -1;
                                    return;

                                }
                                else
                                {

                                    BriveVel.DeleteMappings dlg = new BriveVel.DeleteMappings();
                                    dlg.ShowDialog();
                                    if (dlg.DialogResult == DialogResult.Yes)
                                    {
                                        DeleteMapping(iMaps);
                                    }
                                    else if (dlg.DialogResult == DialogResult.Retry)
                                    {
                                        EditMapping(iMaps);
                                    }

                                    CommonUtilities.GetInstance().SelectedMapping = null;
                                    comboBoxMappings.SelectedIndex = -1;
                                    return;
                                }
                            }
                        }
                    }
                    } // if (File.Exists(textBoxFileName.Text) && openFileDialogBrowseFile.Filter.ToLowerInvariant().Contains(System.IO.Path.GetExtension(textBoxFileName.Text).ToLowerInvariant()))
                    else
                    {
                        // Reached when the file does not exist or its extension is absent from the
                        // filter text. With no mapping selected only TestCount is reset; with one,
                        // the user is told to browse a file and the selection is cleared.
                        if (comboBoxMappings.SelectedIndex == -1)
                        {
                            TransactionImporter instance = TransactionImporter.GetInstance();
                            instance.TestCount = 1;
                        }
                        if (comboBoxMappings.SelectedIndex != -1)
                        {
                            MapsNames = comboBoxMappings.Text;
                            System.Windows.Forms.MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis TIMSG004"), BriveVel.MessageCodes.GetValue("ProductName"));
                            CommonUtilities.GetInstance().SelectedMapping = null;
                            comboBoxMappings.SelectedIndex = -1;
                        }
                    }
            }
            catch (BriveVel.TIException Ex)
            {
                // ER003 is turned into the general ER001 warning and the selection is kept. Any
                // other TIException has its message shown directly, and the selection is cleared.
                if (Ex.ErrorCode != "Zed Axis ER003")
                {
                    // A non-empty ERR makes the exception message a format string, with the file
                    // name supplied as its argument.
                    if (BriveVel.ExcellUtility.GetInstance().ERR != String.Empty)
                    {
                        System.Windows.Forms.MessageBox.Show(string.Format(Ex.Message.ToString(), textBoxFileName.Text));
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(Ex.Message.ToString());
                    }
                    CommonUtilities.GetInstance().SelectedMapping = null;
                    comboBoxMappings.SelectedIndex = -1;
                    return;
                }
                System.Windows.Forms.MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis ER001"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            catch (Exception ex)
            {
                // Unexpected errors log both the message and the stack trace, then reset the
                // mapping and selection like the other failure paths.
                CommonUtilities.WriteErrorLog(ex.Message);CommonUtilities.WriteErrorLog(ex.StackTrace);
                System.Windows.Forms.MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis ER003"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                CommonUtilities.GetInstance().SelectedMapping = null;
                comboBoxMappings.SelectedIndex = -1;
                return;
            }
            finally
            {
                // Runs after every return inside the try, including the empty-file-name case, but
                // not after the import command, which returns before the try.
                if (!BriveVel.CommonUtilities.GetInstance().IsStatementFeature())
                {
                    this.ModifyDuplicateRadiobuttonControl();
                }
                List<string> s = new List<string>();
                // A failed read of the stored process IDs is ignored and leaves the list empty, so
                // no process is passed on.
                try
                {
                    s = CommonUtilities.GetInstance().getProcessIdFromFile();
                }
                catch
                {
                }
                // Stored process IDs go to DeleteExcelProcess only while a mapping is still
                // selected. Failure paths that cleared the selection skip this step.
                if (s.Count > 0 && comboBoxMappings.SelectedIndex != -1)
                {
                    CommonUtilities.GetInstance().DeleteExcelProcess(s);
                }
            }

        }
    }
}
