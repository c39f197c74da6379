/*
 * Adds, updates and deletes named column mappings stored as XML. The mappings live in a shared
 * Settings.xml and in per-mapping .xsl template files. Save routes to UpdateXSL when an XML file
 * is being browsed and its template exists; otherwise it appends entries to Settings.xml, or hands
 * off to Update when the name already has a UserMappings entry. The removal methods edit the same
 * sections and can also delete the matching template file. The two select-list builders turn the
 * mapping pairs into "[source] As [target]" fragments for a column query. Every method recomputes
 * the shared static m_settingsPath before it loads anything.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace BriveVel
{
    public partial class UserMappings
    {
        #region Private Members

        /// <summary>
        /// Static, so one value is shared by every instance and by RemoveAll. Each method
        /// overwrites it before use, and it holds either the Settings.xml path, a template path or
        /// a bare folder depending on the last caller.
        /// </summary>
        private static string m_settingsPath = string.Empty;
        #endregion

        #region Public Methods

        /// <summary>
        /// Deletes the mapping named m_Name from both stores. The order depends on the browsed file
        /// extension: for non-XML sources Settings.xml is tried first and the .xsl template is the
        /// fallback; for XML sources the template is tried first and Settings.xml is the fallback.
        /// </summary>
        public void RemoveForDeleteDialog()
        {
            // Equals is an exact, case-sensitive comparison, so only the lowercase text "xml"
            // selects the template-first branch.
            if (!CommonUtilities.GetInstance().BrowseFileExtension.Equals("xml"))
            {
                bool found = false;
                m_settingsPath = Application.StartupPath;
                m_settingsPath += "\\Settings.xml";
                try
                {
                    // Rewrites the Program Files segment of the startup path to the public shared
                    // documents folder, choosing the older or newer folder layout by whether
                    // OSName contains "XP". Any exception is swallowed and the unrewritten path is
                    // kept.
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        m_settingsPath = m_settingsPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    else
                        m_settingsPath = m_settingsPath.Replace("Program Files", "Users\\Public\\Documents");
                }
                catch
                {

                }
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                // Load throws if Settings.xml is missing at the computed path; nothing here
                // catches it.
                doc.Load(m_settingsPath);

                //Retrieving the root node(element) of the file.
                XmlNode root = doc.DocumentElement;

                // Walks the root's direct children looking for the two mapping sections by element
                // name.
                for (int i = 0; i < root.ChildNodes.Count; i++)
                {

                    if (root.ChildNodes.Item(i).Name == "UserMappings")
                    {
                        XmlNodeList nodes = root.ChildNodes.Item(i).ChildNodes;

                        for (int j = 0; j < nodes.Count; j++)
                        {
                            // An entry is identified by the text of its first child, which
                            // AddEntry always writes as the name element. Only the first match per
                            // section is removed because of the break.
                            if (nodes.Item(j).FirstChild.InnerText == m_Name)
                            {
                                root.ChildNodes.Item(i).RemoveChild(nodes.Item(j));
                                found = true;
                                break;
                            }

                        }

                    }
                    if (root.ChildNodes.Item(i).Name == "ConstantMappings")
                    {
                        XmlNodeList nodes = root.ChildNodes.Item(i).ChildNodes;

                        for (int j = 0; j < nodes.Count; j++)
                        {
                            if (nodes.Item(j).FirstChild.InnerText == m_Name)
                            {
                                root.ChildNodes.Item(i).RemoveChild(nodes.Item(j));
                                found = true;
                                break;
                            }

                        }

                        // The outer loop stops once ConstantMappings has been handled, so sections
                        // after it are not visited. FunctionMappings entries are not removed in
                        // this method.
                        break;
                    }
                }

                // The document is written back even when nothing was removed.
                doc.Save(m_settingsPath);

                //Here deleted from .xsl files
                if (!found)
                {
                    // Here the path is only the rewritten startup folder, with no file name,
                    // because every file in it is scanned for a template.
                    m_settingsPath = Application.StartupPath;
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                            m_settingsPath = m_settingsPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        else
                            m_settingsPath = m_settingsPath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                    catch
                    {

                    }
                    if(!Directory.Exists(m_settingsPath))
                    {
                        // Shows a warning and returns without touching templates when the folder
                        // is missing.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis ER020"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    string[] filePaths = Directory.GetFiles(m_settingsPath);
                    string fileName = string.Empty;
                    string mappingName = string.Empty;
                    if (filePaths.Length == 0)
                    {
                        // An empty folder also ends the method with a warning.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis ER021"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    foreach (string filePath in filePaths)
                    {
                        string temppth = filePath;
                        try
                        {
                            if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                                temppth = temppth.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                            else
                                temppth = temppth.Replace("Program Files", "Users\\Public\\Documents");
                        }
                        catch
                        {

                        }

                        FileInfo fileInfo = new FileInfo(temppth);
                        // The extension test is case-sensitive, so a file ending in ".XSL" is not
                        // considered.
                        if (fileInfo.Extension.Equals(".xsl"))
                        {
                            // Strips the four-character ".xsl" suffix. For example, "Invoices.xsl"
                            // gives "Invoices", which is then compared with m_Name. Every file
                            // whose name matches is deleted.
                            mappingName = fileInfo.Name.Substring(0, fileInfo.Name.Length - 4);
                            if (mappingName.Equals(m_Name))
                            {
                                File.Delete(temppth);
                            }

                        }
                    }
                }
            }
            else
            {
                // found is set only when a template is actually deleted, and it decides whether
                // Settings.xml is searched afterwards.
                bool found = false;
                m_settingsPath = Application.StartupPath;
                try
                {
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        m_settingsPath = m_settingsPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    else
                        m_settingsPath = m_settingsPath.Replace("Program Files", "Users\\Public\\Documents");
                }
                catch
                {

                }
                // Unlike the other branch, a missing folder or an empty folder does not return.
                // found stays false, so the Settings.xml cleanup below still runs.
                if (!Directory.Exists(m_settingsPath))
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis ER020"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    string[] filePaths = Directory.GetFiles(m_settingsPath);
                    string fileName = string.Empty;
                    string mappingName = string.Empty;
                    if (filePaths.Length == 0)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis ER021"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        foreach (string filePath in filePaths)
                        {
                            string temppth = filePath;
                            try
                            {
                                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                                    temppth = temppth.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                                else
                                    temppth = temppth.Replace("Program Files", "Users\\Public\\Documents");
                            }
                            catch
                            {

                            }

                            FileInfo fileInfo = new FileInfo(temppth);
                            if (fileInfo.Extension.Equals(".xsl"))
                            {
                                mappingName = fileInfo.Name.Substring(0, fileInfo.Name.Length - 4);
                                if (mappingName.Equals(m_Name))
                                {
                                    // Deleting inside the foreach is fine because filePaths is an
                                    // array already read from disk.
                                    File.Delete(temppth);
                                    found = true;
                                }

                            }
                        }
                    }
                }
                //If not available in xsl. Check in settings.xml
                if (!found)
                {
                    m_settingsPath = Application.StartupPath;
                    m_settingsPath += "\\Settings.xml";
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                            m_settingsPath = m_settingsPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        else
                            m_settingsPath = m_settingsPath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                    catch
                    {

                    }
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(m_settingsPath);

                    //Retrieving the root node(element) of the file.
                    XmlNode root = doc.DocumentElement;

                    // Same section scan as the first branch, but without a found flag. The loop
                    // again stops after ConstantMappings.
                    for (int i = 0; i < root.ChildNodes.Count; i++)
                    {

                        if (root.ChildNodes.Item(i).Name == "UserMappings")
                        {
                            XmlNodeList nodes = root.ChildNodes.Item(i).ChildNodes;

                            for (int j = 0; j < nodes.Count; j++)
                            {
                                if (nodes.Item(j).FirstChild.InnerText == m_Name)
                                {
                                    root.ChildNodes.Item(i).RemoveChild(nodes.Item(j));
                                    break;
                                }
                            }
                        }
                        if (root.ChildNodes.Item(i).Name == "ConstantMappings")
                        {
                            XmlNodeList nodes = root.ChildNodes.Item(i).ChildNodes;

                            for (int j = 0; j < nodes.Count; j++)
                            {
                                if (nodes.Item(j).FirstChild.InnerText == m_Name)
                                {
                                    root.ChildNodes.Item(i).RemoveChild(nodes.Item(j));
                                    break;
                                }
                            }
                            break;
                        }
                    }
                    doc.Save(m_settingsPath);
                }
            }
        }

        /// <summary>
        /// Stores this mapping under m_Name. While an XML file is browsed and the selected
        /// mapping's template file exists, the template is rewritten. Otherwise an entry of that
        /// name in Settings.xml is updated in place, or new entries are added to its
        /// UserMappings, ConstantMappings and FunctionMappings sections, each starting with the
        /// name the loaders match on.
        /// </summary>
        public void Save()
        {
            // The template is rewritten only when all three hold: the browsed extension is "xml",
            // XmlCheckExportFlag is false, and the shared template path returned by getXslFile
            // exists. Otherwise the mapping goes to Settings.xml.
            if (CommonUtilities.GetInstance().BrowseFileExtension.Equals("xml") && !CommonUtilities.GetInstance().XmlCheckExportFlag
                && File.Exists(CommonUtilities.GetSharedPath(CommonUtilities.GetInstance().getXslFile())))
            {
                UpdateXSL();
                return;
            }
            // GetSharedPath does the same folder rewrite that other methods do inline.
            m_settingsPath = CommonUtilities.GetSharedPath(Path.Combine(Application.StartupPath, "Settings.xml"));
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(m_settingsPath);
            XmlNode userSection = GetSection(doc, "UserMappings");
            // Only UserMappings is checked for an existing name. A match hands over to Update,
            // which reloads the file itself, so this loaded document is discarded.
            foreach (XmlNode node in userSection.ChildNodes)
            {
                if (node.FirstChild.InnerText == m_Name)
                {
                    Update();
                    return;
                }
            }
            // When MappingType is null or empty, the currently connected software value is stored
            // instead.
            string mappingType = string.IsNullOrEmpty(this.MappingType) ? TransactionImporter.Mappings.GetInstance().ConnectedSoft : this.MappingType;
            AddEntry(doc, userSection, "name", mappingType, m_Mappings);
            AddEntry(doc, GetSection(doc, "ConstantMappings"), "name", mappingType, m_ConstantMappings);
            // FunctionMappings entries use MappingName as their first element, which is the name
            // Update compares against for that section.
            AddEntry(doc, GetSection(doc, "FunctionMappings"), "MappingName", mappingType, m_FunctionMappings);
            // All three new entries are written in one save, so they appear together or not at
            // all.
            doc.Save(m_settingsPath);
        }

        /// <summary>
        /// Deletes the entries named m_Name from the three mapping sections of Settings.xml.
        /// </summary>
        public void Remove()
        {
            // The same Settings.xml location that Save writes to.
            m_settingsPath = CommonUtilities.GetSharedPath(Path.Combine(Application.StartupPath, "Settings.xml"));
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(m_settingsPath);
            foreach (string sectionName in new string[] { "UserMappings", "ConstantMappings", "FunctionMappings" })
            {
                XmlNode section = GetSection(doc, sectionName);
                // Walks backwards so removals do not shift the entries still to be checked.
                for (int j = section.ChildNodes.Count - 1; j >= 0; j--)
                {
                    // Unlike RemoveForDeleteDialog, this removes every entry with the name in each
                    // section, including FunctionMappings.
                    if (section.ChildNodes[j].FirstChild.InnerText == m_Name)
                    {
                        section.RemoveChild(section.ChildNodes[j]);
                    }
                }
            }
            doc.Save(m_settingsPath);
        }

        /// <summary>
        /// The first section of that name under the root of Settings.xml, added when missing.
        /// </summary>
        private static XmlNode GetSection(XmlDocument doc, string sectionName)
        {
            // SelectSingleNode with a bare element name matches only direct children of the root,
            // returning the first one in document order.
            XmlNode section = doc.DocumentElement.SelectSingleNode(sectionName);
            if (section == null)
            {
                // A missing section is appended at the end of the root. It reaches the file only
                // when the caller saves.
                section = doc.DocumentElement.AppendChild(doc.CreateElement(sectionName));
            }
            return section;
        }

        /// <summary>
        /// Appends one mapping entry: its name, MappingType (the second child, which the message
        /// rules read) and ImportType, then one element per field holding the field's value.
        /// </summary>
        private void AddEntry(XmlDocument doc, XmlNode section, string nameElement, string mappingType, NameValueCollection values)
        {
            XmlElement entry = doc.CreateElement("mapping");
            entry.AppendChild(doc.CreateElement(nameElement)).InnerText = m_Name;
            entry.AppendChild(doc.CreateElement("MappingType")).InnerText = mappingType;
            entry.AppendChild(doc.CreateElement("ImportType")).InnerText = this.ImType;
            // Fields are written in the collection's own order. Each key becomes an element name,
            // so a key that is not a valid XML name makes CreateElement throw.
            for (int i = 0; i < values.Count; i++)
            {
                XmlElement field = doc.CreateElement(values.GetKey(i));
                // A null or empty value leaves the element empty rather than omitting it, so the
                // field still exists for later updates.
                if (!string.IsNullOrEmpty(values.Get(i)))
                {
                    field.InnerText = values.Get(i);
                }
                entry.AppendChild(field);
            }
            section.AppendChild(entry);
        }

        /// <summary>
        /// Empties the UserMappings and ConstantMappings sections of Settings.xml while keeping the
        /// section elements. FunctionMappings is left as it is.
        /// </summary>
        public static void RemoveAll()
        {
            m_settingsPath = Application.StartupPath;
            m_settingsPath += "\\Settings.xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    m_settingsPath = m_settingsPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                else
                    m_settingsPath = m_settingsPath.Replace("Program Files", "Users\\Public\\Documents");
            }
            catch
            {

            }
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(m_settingsPath);


            //Retrieving the root node(element) of the file.
            XmlNode root = doc.DocumentElement;

            for (int i = 0; i < root.ChildNodes.Count; i++)
            {
                if (root.ChildNodes.Item(i).Name == "UserMappings")
                {
                    XmlNodeList nodes = root.ChildNodes.Item(i).ChildNodes;
                    // Removes children from last to first, because the child list is live and
                    // shrinks as nodes are removed.
                    for (int j = nodes.Count - 1; j >= 0; j--)
                    {
                        root.ChildNodes.Item(i).RemoveChild(nodes.Item(j));
                    }
                    // continue moves on to the next root child. The break after ConstantMappings
                    // ends the scan, so sections after it are not visited.
                    continue;
                }
                if (root.ChildNodes.Item(i).Name == "ConstantMappings")
                {
                    XmlNodeList nodes = root.ChildNodes.Item(i).ChildNodes;
                    for (int j = nodes.Count - 1; j >= 0; j--)
                    {
                        root.ChildNodes.Item(i).RemoveChild(nodes.Item(j));
                    }
                    break;
                }
            }

            doc.Save(m_settingsPath);
        }

        /// <summary>
        /// Rewrites field values inside the selected mapping's .xsl template in place, keeping its
        /// structure. Only elements already present in the template are updated; nothing is added.
        /// </summary>
        private void UpdateXSL()
        {
            m_settingsPath = Application.StartupPath;
            // The file name comes from SelectedMappingName rather than m_Name. The file's
            // mappingName element is set to m_Name below, so after a rename the file keeps its old
            // name but holds the new one.
            m_settingsPath = m_settingsPath + "\\" + CommonUtilities.GetInstance().SelectedMappingName + ".xsl";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    m_settingsPath = m_settingsPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                else
                    m_settingsPath = m_settingsPath.Replace("Program Files", "Users\\Public\\Documents");
            }
            catch
            {

            }
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(m_settingsPath);

            //Retrieving the root node(element) of the file.
            XmlNode root = doc.DocumentElement;
            // The sections are expected at a fixed position: the first child of the root's second
            // child. Each section's children are identified by their name attribute.
            XmlNode Pnode = root.ChildNodes[1].ChildNodes[0];

            for (int i = 0; i < Pnode.ChildNodes.Count; i++)
            {
                //Getting th User defined Mappings
                if (Pnode.ChildNodes[i].Attributes.GetNamedItem("name").Value == "UserMappings")
                {
                    XmlNodeList result = Pnode.ChildNodes[i].ChildNodes;

                    foreach (XmlNode node in result)
                    {
                        // Three reserved attribute names are filled from the mapping itself and
                        // the connected software. Every other element takes its value from
                        // m_Mappings by the same name.
                        if (node.Attributes.GetNamedItem("name").Value.Equals("mappingName"))
                            node.InnerText = this.m_Name;

                        else if (node.Attributes.GetNamedItem("name").Value.Equals("MappingType"))
                            node.InnerText = TransactionImporter.Mappings.GetInstance().ConnectedSoft;
                        else if (node.Attributes.GetNamedItem("name").Value.Equals("ImportType"))
                            node.InnerText = this.ImType;
                        else
                         node.InnerText = this.m_Mappings.Get(node.Attributes.GetNamedItem("name").Value);
                    }
                }

                //Getting the Constant Mappings
                if (Pnode.ChildNodes[i].Attributes.GetNamedItem("name").Value == "ConstantMappings")
                {
                    XmlNodeList result = Pnode.ChildNodes[i].ChildNodes;

                    foreach (XmlNode node in result)
                    {
                        if (node.Attributes.GetNamedItem("name").Value.Equals("mappingName"))
                            node.InnerText = this.m_Name;

                        else if (node.Attributes.GetNamedItem("name").Value.Equals("MappingType"))
                            node.InnerText = TransactionImporter.Mappings.GetInstance().ConnectedSoft;
                        else if (node.Attributes.GetNamedItem("name").Value.Equals("ImportType"))
                            node.InnerText = this.ImType;
                        else
                        node.InnerText = this.m_ConstantMappingsXML.Get(node.Attributes.GetNamedItem("name").Value);
                    }
                }

                //Getting the Functions
                if (Pnode.ChildNodes[i].Attributes.GetNamedItem("name").Value == "FunctionMappings")
                {
                    XmlNodeList result = Pnode.ChildNodes[i].ChildNodes;

                    foreach (XmlNode node in result)
                    {
                        // This section's reserved name element is "MappingName" with a capital M,
                        // unlike the "mappingName" used in the two sections above.
                        if (node.Attributes.GetNamedItem("name").Value.Equals("MappingName"))
                            node.InnerText = this.m_Name;

                        else if (node.Attributes.GetNamedItem("name").Value.Equals("MappingType"))
                            node.InnerText = TransactionImporter.Mappings.GetInstance().ConnectedSoft;
                        else if (node.Attributes.GetNamedItem("name").Value.Equals("ImportType"))
                            node.InnerText = this.ImType;
                        else
                        node.InnerText = this.m_FunctionMappings.Get(node.Attributes.GetNamedItem("name").Value);
                    }

                }


            }

            doc.Save(m_settingsPath);
        }

        /// <summary>
        /// Overwrites the field values of an existing Settings.xml entry named m_Name in each of
        /// the three sections. The MappingType and ImportType elements are left unchanged.
        /// </summary>
        private void Update()
        {
            //Retrieving the settings.xml file from the installed location
            m_settingsPath = Application.StartupPath;
            m_settingsPath += "\\Settings.xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    m_settingsPath = m_settingsPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                else
                    m_settingsPath = m_settingsPath.Replace("Program Files", "Users\\Public\\Documents");
            }
            catch
            {

            }
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(m_settingsPath);

            //Retrieving the root node(element) of the file.
            XmlNode root = doc.DocumentElement;

            for (int i = 0; i < root.ChildNodes.Count; i++)
            {

                if (root.ChildNodes.Item(i).Name == "UserMappings")
                {

                    XmlNodeList nodes = root.ChildNodes.Item(i).ChildNodes;

                    foreach (XmlNode node in nodes)
                    {
                        // Matches on the first child's text, the name element AddEntry writes
                        // first.
                        if (node.FirstChild.InnerText == m_Name)
                        {
                            foreach (XmlNode childnode in node.ChildNodes)
                            {
                                if (childnode.Name == "ImportType")
                                {
                                    // When the connected software is one of the two checked values
                                    // and the entry's ImportType differs from the currently
                                    // selected import type, the method returns before saving. Any
                                    // edits already made in memory, even in earlier sections, are
                                    // discarded and the file stays unchanged.
                                    if (TransactionImporter.Mappings.GetInstance().ConnectedSoft == "QuickBooks" && CommonUtilities.GetInstance().SelectedImportType.ToString() != childnode.InnerText)
                                    {
                                        return;
                                    }
                                    else if (TransactionImporter.Mappings.GetInstance().ConnectedSoft == "MYOB" && CommonUtilities.GetInstance().SelectedMYOBImportType.ToString() != childnode.InnerText)
                                        return;
                                }
                                // Fields are refilled from m_Mappings by element name. A name with
                                // no key there gets null from Get, which empties the element.
                                if (childnode.Name == "name")
                                    childnode.InnerText = this.m_Name;
                                else if (childnode.Name != "ImportType"  && childnode.Name != "MappingType")
                                    childnode.InnerText = this.m_Mappings.Get(childnode.Name);      

                                
                            }

                            // Only the first matching UserMappings entry is updated.
                            break;
                        }

                    }

                }

                if (root.ChildNodes.Item(i).Name == "ConstantMappings")
                {
                    XmlNodeList nodes = root.ChildNodes.Item(i).ChildNodes;

                    foreach (XmlNode node in nodes)
                    {
                        // With no break after a match, every ConstantMappings entry with this name
                        // is updated.
                        if (node.FirstChild.InnerText == m_Name)
                        {

                            foreach (XmlNode childnode in node.ChildNodes)
                            {
                                if (childnode.Name == "ImportType")
                                {
                                    if (TransactionImporter.Mappings.GetInstance().ConnectedSoft == "QuickBooks" && CommonUtilities.GetInstance().SelectedImportType.ToString() != childnode.InnerText)
                                    {
                                        return;
                                    }
                                    else if (TransactionImporter.Mappings.GetInstance().ConnectedSoft == "MYOB" && CommonUtilities.GetInstance().SelectedMYOBImportType.ToString() != childnode.InnerText)
                                        return;
                                }
                                if (childnode.Name == "name")
                                    childnode.InnerText = this.m_Name;
                                else if (childnode.Name != "ImportType" && childnode.Name != "MappingType")
                                    childnode.InnerText = this.m_ConstantMappings.Get(childnode.Name);


                            }

                        }

                    }

                }

                if (root.ChildNodes.Item(i).Name == "FunctionMappings")
                {
                    XmlNodeList nodes = root.ChildNodes.Item(i).ChildNodes;

                    foreach (XmlNode node in nodes)
                    {
                        if (node.FirstChild.InnerText == m_Name)
                        {
                            foreach (XmlNode childnode in node.ChildNodes)
                            {
                                if (childnode.Name == "ImportType")
                                {
                                    if (TransactionImporter.Mappings.GetInstance().ConnectedSoft == "QuickBooks" && CommonUtilities.GetInstance().SelectedImportType.ToString() != childnode.InnerText)
                                    {
                                        return;
                                    }
                                    else if (TransactionImporter.Mappings.GetInstance().ConnectedSoft == "MYOB" && CommonUtilities.GetInstance().SelectedMYOBImportType.ToString() != childnode.InnerText)
                                        return;
                                }
                                if (childnode.Name == "MappingName")
                                    childnode.InnerText = this.m_Name;
                                else if (childnode.Name != "ImportType" && childnode.Name != "MappingType")
                                    childnode.InnerText = this.m_FunctionMappings.Get(childnode.Name);
                            }

                            break;
                        }

                    }
                    // The scan stops after FunctionMappings, so later root children are not
                    // visited.
                    break;
                }

            }

            doc.Save(m_settingsPath);
        }


        #endregion

        #region Properties

        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        public NameValueCollection Mappings
        {
            get
            {
                return m_Mappings;
            }
            set
            {
                m_Mappings = value;
            }
        }

        public NameValueCollection ConstantMappings
        {
            get
            {
                return m_ConstantMappings;
            }
            set
            {
                m_ConstantMappings = value;
            }
        }

        /// <summary>
        /// Constant values used when rewriting an .xsl template, kept separate from
        /// ConstantMappings, which Settings.xml uses.
        /// </summary>
        public NameValueCollection ConstantMappingsXML
        {
            get
            {
                return m_ConstantMappingsXML;
            }
            set
            {
                m_ConstantMappingsXML = value;
            }
        }

        public NameValueCollection FunctionMappings
        {
            get
            {
                return m_FunctionMappings;
            }
            set
            {
                m_FunctionMappings = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Builds a comma-separated list of "[source] As [target]" pairs from every mapping whose
        /// value is not empty. For example, {Customer="Cust Name", Memo=""} gives "[Cust Name] As
        /// [Customer]".
        /// </summary>
        public string GetSelectListWithHeader()
        {
            string strList = string.Empty;
            for (int i = 0; i < m_Mappings.Count; i++)
            {
                if (m_Mappings.Get(i) != string.Empty)
                {
                    strList += string.Format("[{0}] As [{1}],", m_Mappings.Get(i), m_Mappings.GetKey(i));
                }
            }
            // Drops only the trailing comma. No mappings yields an empty string.
            if (strList.EndsWith(","))
            {
                strList = strList.Substring(0, strList.Length - 1);
            }

            return strList;

        }
        
        /// <summary>
        /// Builds the same kind of list, but refers to sources by position. Row 0 of dt is treated
        /// as the header row, so dt must have at least one row, or dt.Rows[0] throws.
        /// </summary>
        public string GetSelectList(System.Data.DataTable dt)
        {
            string strList = string.Empty;

            List<string[]> lk = new List<string[]>();

            int index;

            for (index = 0; index < m_Mappings.Count; index++)
            {
                if (m_Mappings.Get(index) != string.Empty)
                {
                    // Each pair is stored as { sourceColumn, targetField }, so names are kept
                    // whole whatever characters they contain.
                    lk.Add(new string[] { m_Mappings.Get(index).ToString(), m_Mappings.GetKey(index) });

                }
            }
           
            int columnNumber = 1;
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                // Reads the header text of column i from the first data row.
                string Dpa = dt.Rows[0][i].ToString();
                foreach (string[] vp in lk)
                {
                    string[] pa = new string[2];
                    pa = vp;
                    // Compares exactly with each mapped source name. Only the first pair that
                    // matches is used for a column.
                    if (pa[0].Equals(Dpa))
                    {
                        // Replaces the header with a positional name. If row 0 reads
                        // {"Date","Amount"} and "Amount" maps to TxnAmount, column 2 yields
                        // "[Column2] As [TxnAmount]".
                        Dpa = Dpa.Replace(Dpa, "Column" + columnNumber);
                        strList += string.Format("[{0}] As [{1}],", Dpa, pa[1]);
                        break;
                    }
                }

                // Counts every column, matched or not, so ColumnN always reflects the 1-based
                // position in dt.
                columnNumber++;

            }
            if (strList.EndsWith(","))
            {
                int len = strList.Length;
                // Removes the trailing comma. When no header matched any mapping, the result is an
                // empty string.
                strList = strList.Remove(len - 1);
            }
            return strList;

        }

        #endregion

    }
}
