/*
 * Looks up and loads saved mapping templates, either from a Settings.xml file or from per-template
 * .xsl stylesheets in a shared documents folder, and returns them as UserMappings objects or as an
 * export XML string. Each method rebuilds its path in the static m_settingsPath field from
 * Application.StartupPath and the OSName held by CommonUtilities before reading anything.
 * IsExists, GetUserMapping and GetUserMappingForDelete then choose between Settings.xml and a
 * stylesheet by the shared BrowseFileExtension value. The Settings.xml readers walk the root's
 * UserMappings, ConstantMappings and FunctionMappings sections and match an entry by the text of
 * its first child. The stylesheet readers transform Settings.xml into a temporary .xml file named
 * after the template, read it back, then delete it. No method reads or fills this instance's own
 * items: Load and LoadXSL build and return new collections.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Xml.Xsl;

namespace BriveVel
{
    public class UserMappingsCollection : System.Collections.ObjectModel.Collection<UserMappings>
    {
        /// <summary>
        /// Static, so one value is shared by every instance and every call. Each method overwrites
        /// it before reading, and depending on the method it holds either the full Settings.xml
        /// path or, in IsExists and LoadXSL, the folder that holds the .xsl templates.
        /// </summary>
        private static string m_settingsPath;
        //returns whether a map template with the name passed exists
        public bool IsExists(string mappingName)
        {
            // BrowseFileExtension must not be null, because Equals is called on it. Any value
            // other than "xml" is answered from Settings.xml, while "xml" is answered by looking
            // for a stylesheet file of that name.
            if (!CommonUtilities.GetInstance().BrowseFileExtension.Equals("xml") )
            {
                m_settingsPath = Application.StartupPath;
                // The file name is appended before the folder rewrite below, so Replace acts on
                // the full file path rather than on the folder alone.
                m_settingsPath = m_settingsPath + "\\Settings.xml";
                // Moves the path out from under Program Files into the shared documents folder.
                // With a startup folder of C:\Program Files\App, an OSName containing "XP" gives
                // C:\Documents and Settings\All Users\Documents\App\Settings.xml, and anything
                // else gives C:\Users\Public\Documents\App\Settings.xml. Replace is case-sensitive
                // and leaves a path without "Program Files" unchanged. If reading OSName throws,
                // the empty catch keeps the path as it was before the rewrite.
                try
                {
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    {
                        m_settingsPath = m_settingsPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    }
                    else
                    {
                        m_settingsPath = m_settingsPath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                }
                catch { }
                XmlDocument doc = new XmlDocument();
                // A null resolver stops the loader from fetching any external DTD or entity that
                // the file refers to.
                doc.XmlResolver = null;
                // This Load has no try around it, so a missing or malformed Settings.xml throws
                // out of IsExists instead of returning false.
                doc.Load(m_settingsPath);
                XmlNode root = doc.DocumentElement;
                // Walks the root's children until it reaches the first element named UserMappings.
                // Each child of that element is one saved template.
                for (int i = 0; i < root.ChildNodes.Count; i++)
                {
                    if (root.ChildNodes.Item(i).Name == "UserMappings")
                    {
                        XmlNodeList mappings = root.ChildNodes.Item(i).ChildNodes;
                        foreach (XmlNode node in mappings)
                        {
                            // The match uses the text of the entry's first child, so a template's
                            // name has to be its first child element. The comparison is exact and
                            // case-sensitive, and an entry with no child at all throws here.
                            if (node.FirstChild.InnerText == mappingName)
                            {
                                return true;
                            }
                        }
                        break;//break the loop when the section has been fetched
                    }
                }
            }
            //check whether the xsl file is existing or not
            else if (CommonUtilities.GetInstance().BrowseFileExtension.Equals("xml") )
            {
                // For "xml" sources, a template is a .xsl file in the shared folder, rewritten in
                // the same way as above. Settings.xml is not appended here, so m_settingsPath
                // holds a folder path.
                m_settingsPath = Application.StartupPath;
                try
                {
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    {
                        m_settingsPath = m_settingsPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    }
                    else
                    {
                        m_settingsPath = m_settingsPath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                }
                catch { }
                // A folder that does not exist and a folder with no files both count as "no such
                // template".
                if (!Directory.Exists(m_settingsPath))
                {
                    return false;
                }
                // Directory.GetFiles lists only files that sit directly in the folder, so
                // templates kept in subfolders are not found.
                String[] fileCollection = Directory.GetFiles(m_settingsPath);
                if (fileCollection.Length == 0)
                {
                    return false;
                }
                foreach (string xslfile in fileCollection)
                {
                    FileInfo file = new FileInfo(xslfile);

                    // The extension test is case-sensitive. The name is the file name with its
                    // four-character ".xsl" suffix removed: Invoices.xsl matches the mapping name
                    // Invoices, while Invoices.XSL fails the extension test.
                    if (file.Extension.Equals(".xsl") && file.Name.Substring(0, file.Name.Length - 4).Equals(mappingName))
                    {
                        return true;
                    }
                }
               
            }
            // Reached when no entry or file matched, including the case where Settings.xml has no
            // UserMappings section.
            return false;
        }

        //returns the export mapping xml of the map template with the name passed
        public string GetExportMappingFile(string mappingName)
        {

            // The result document is created outside the try so that the catch can still return
            // whatever part of it was built before a failure.
            XmlDocument doc = new XmlDocument();
            try
            {
                // The returned string begins with this ISO-8859-1 declaration, because a
                // document's InnerXml includes its declaration.
                doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));

                XmlElement root = doc.CreateElement("ExportMapping");
                // The root is appended before Settings.xml is read, so even a failed load returns
                // a declaration followed by an empty ExportMapping root.
                doc.AppendChild(root);
                m_settingsPath = Application.StartupPath;
                m_settingsPath = m_settingsPath + "\\Settings.xml";
                // Same Program Files rewrite as in IsExists. If it fails, the unrewritten startup
                // path is loaded.
                try
                {
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    {
                        m_settingsPath = m_settingsPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    }
                    else
                    {
                        m_settingsPath = m_settingsPath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                }
                catch { }
                XmlDocument doc2 = new XmlDocument();
                doc2.XmlResolver = null;
                // A missing or malformed file throws here and is caught by the outer catch, which
                // returns the partial export text.
                doc2.Load(m_settingsPath);
                XmlNode root2 = doc2.DocumentElement;
                // Each string holds the inner markup of the matching entry from one section. It
                // stays empty when that section has no entry with the name.
                string UserMapping = string.Empty;
                string ConstantMapping = string.Empty;
                string FunctionMapping = string.Empty;

                // Unlike IsExists, this loop has no break. Every section with one of these three
                // names is scanned, so if several entries share the name, the last one read wins.
                for (int i = 0; i < root2.ChildNodes.Count; i++)
                {
                    if (root2.ChildNodes.Item(i).Name == "UserMappings")
                    {
                        XmlNodeList mappings = root2.ChildNodes.Item(i).ChildNodes;
                        foreach (XmlNode node in mappings)
                        {
                            if (node.FirstChild.InnerText == mappingName)
                            {
                                // InnerXml copies all of the entry's children as markup, including
                                // its name element, without the entry's own wrapping element.
                                UserMapping = node.InnerXml;
                            }
                        }
                    }
                    if (root2.ChildNodes.Item(i).Name == "ConstantMappings")
                    {
                        XmlNodeList mappings = root2.ChildNodes.Item(i).ChildNodes;
                        foreach (XmlNode node in mappings)
                        {
                            if (node.FirstChild.InnerText == mappingName)
                            {
                                ConstantMapping = node.InnerXml;
                            }
                        }
                    }
                    if (root2.ChildNodes.Item(i).Name == "FunctionMappings")
                    {
                        XmlNodeList mappings = root2.ChildNodes.Item(i).ChildNodes;
                        foreach (XmlNode node in mappings)
                        {
                            if (node.FirstChild.InnerText == mappingName)
                            {
                                FunctionMapping = node.InnerXml;
                            }
                        }

                    }
                }
                // Builds the three sections in a fixed order: UserMappings, then ConstantMappings,
                // then FunctionMappings. Each section wraps a single mapping element holding the
                // copied markup. A name found only in UserMappings still produces all three
                // sections, with the constant and function mapping elements left empty.
                XmlElement user = doc.CreateElement("UserMappings");
                root.AppendChild(user);
                XmlElement elm = doc.CreateElement("mapping");
                user.AppendChild(elm);
                // Setting InnerXml parses the string. Markup that is not well-formed throws, and
                // the outer catch then returns the document as built up to that point.
                elm.InnerXml = UserMapping;
                XmlElement constant = doc.CreateElement("ConstantMappings");
                root.AppendChild(constant);
                elm = doc.CreateElement("mapping");
                constant.AppendChild(elm);
                elm.InnerXml = ConstantMapping;
                XmlElement funtion = doc.CreateElement("FunctionMappings");
                root.AppendChild(funtion);
                elm = doc.CreateElement("mapping");
                funtion.AppendChild(elm);
                elm.InnerXml = FunctionMapping;

                return doc.InnerXml;
            }
            catch
            {
                // Returns the text of whatever was built before the failure instead of throwing,
                // so callers receive a string either way.
                return doc.InnerXml;
            }
        }

        //return the map template with the given name 
        public UserMappings GetUserMapping(string mappingName)
        {
            // Stays null unless a matching template is found. Callers therefore get null for an
            // unknown name and for a failed stylesheet read.
            UserMappings u = null;
            // && binds tighter than ||, so this reads as "extension is neither xml nor iif" or
            // XmlCheckExportFlag. With the flag set, Settings.xml is read even for "xml" and "iif"
            // sources, and the two branches below run only when the flag is clear.
            if (!CommonUtilities.GetInstance().BrowseFileExtension.Equals("xml") && !CommonUtilities.GetInstance().BrowseFileExtension.Equals("iif") || CommonUtilities.GetInstance().XmlCheckExportFlag)
            {
                m_settingsPath = Application.StartupPath;
                m_settingsPath = m_settingsPath + "\\Settings.xml";
                // Same Program Files rewrite as in IsExists.
                try
                {
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    {
                        m_settingsPath = m_settingsPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    }
                    else
                    {
                        m_settingsPath = m_settingsPath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                }
                catch { }
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                // No try covers this branch, so a missing or malformed Settings.xml throws out of
                // the method.
                doc.Load(m_settingsPath);
                XmlNode root = doc.DocumentElement;
                // Sections are handled in document order, and the order matters. Only the
                // UserMappings pass creates u, the other two passes only add to it, and the loop
                // stops after the first FunctionMappings section. If FunctionMappings comes before
                // UserMappings, the walk ends with u still null and the method returns null.
                for (int i = 0; i < root.ChildNodes.Count; i++)
                {
                    if (root.ChildNodes.Item(i).Name == "UserMappings")
                    {
                        XmlNodeList mappings = root.ChildNodes.Item(i).ChildNodes;
                        foreach (XmlNode node in mappings)
                        {
                            if (node.FirstChild.InnerText == mappingName)
                            {
                                // A new object is made for each matching entry, so when names
                                // repeat, the last matching entry in the section replaces any
                                // earlier one.
                                u = new UserMappings();
                                foreach (XmlNode mapNode in node.ChildNodes)
                                {
                                    // Settings.xml entries carry their name in a lowercase name
                                    // element. ImportType goes to ImType and MappingType is
                                    // dropped. Every other child becomes a pair keyed by its
                                    // element name: a child CustomerRef with text Column3 runs
                                    // Mappings.Set("CustomerRef", "Column3").
                                    if (mapNode.Name == "name")
                                    {
                                        u.Name = mapNode.InnerText;
                                    }
                                    else if (mapNode.Name == "ImportType")
                                    {
                                        u.ImType = mapNode.InnerText;
                                    }
                                    else if (mapNode.Name != "MappingType")
                                    {
                                        u.Mappings.Set(mapNode.Name, mapNode.InnerText);
                                    }
                                }
                            }
                        }
                    }
                    if (root.ChildNodes.Item(i).Name == "ConstantMappings")
                    {
                        XmlNodeList mappings = root.ChildNodes.Item(i).ChildNodes;
                        foreach (XmlNode node in mappings)
                        {
                            // Nothing here creates u: an entry whose name no UserMappings entry
                            // read earlier holds, such as the FunctionMappings entry that the
                            // delete dialog leaves, is passed over and the template is not found.
                            if (u != null && node.FirstChild.InnerText == mappingName)
                            {
                                foreach (XmlNode mapNode in node.ChildNodes)
                                {
                                    if (mapNode.Name == "name")
                                    {
                                        // A name element here overwrites the name already taken
                                        // from the UserMappings entry.
                                        u.Name = mapNode.InnerText;
                                    }
                                    else if (mapNode.Name == "ImportType")
                                    {
                                        u.ImType = mapNode.InnerText;
                                    }
                                    else if (mapNode.Name != "MappingType")
                                    {
                                        // From Settings.xml, constants are stored in
                                        // ConstantMappings. The stylesheet branch below stores
                                        // them in ConstantMappingsXML instead.
                                        u.ConstantMappings.Set(mapNode.Name, mapNode.InnerText);
                                    }
                                }
                            }
                        }
                    }
                    if (root.ChildNodes.Item(i).Name == "FunctionMappings")
                    {
                        XmlNodeList mappings = root.ChildNodes.Item(i).ChildNodes;
                        foreach (XmlNode node in mappings)
                        {
                            if (u != null && node.FirstChild.InnerText == mappingName)
                            {
                                foreach (XmlNode mapNode in node.ChildNodes)
                                {
                                    // Function entries name themselves with a capitalised
                                    // MappingName element, not the lowercase name used by the
                                    // other two sections.
                                    if (mapNode.Name == "MappingName")
                                    {
                                        u.Name = mapNode.InnerText;
                                    }
                                    else if (mapNode.Name == "ImportType")
                                    {
                                        u.ImType = mapNode.InnerText;
                                    }
                                    else if (mapNode.Name != "MappingType")
                                    {
                                        u.FunctionMappings.Set(mapNode.Name, mapNode.InnerText);
                                    }
                                }
                                // Stops at the first matching function entry. The break after this
                                // loop then ends the section walk, so any section after the first
                                // FunctionMappings is never read.
                                break;
                            }
                        }
                        break;//break the loop when the Additional Mappings has been fetched
                    }
                }
            }
            //get the usermapping from xml file
            else if (CommonUtilities.GetInstance().BrowseFileExtension.Equals("xml"))
            {
                // Every failure in this branch, from a missing stylesheet to malformed transform
                // output or a null u, makes the method return null.
                try
                {
                    string settingXslPath = string.Empty;
                    string settingXmlPath = string.Empty;
                    m_settingsPath = Application.StartupPath;
                    m_settingsPath = m_settingsPath + "\\Settings.xml";
                    // Same Program Files rewrite as in IsExists. The same rewrite is applied to
                    // the stylesheet path and to the output path below.
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            m_settingsPath = m_settingsPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            m_settingsPath = m_settingsPath.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }
                    catch { }
                    // Settings.xml is the input to the transform.
                    string xmlFilePath = m_settingsPath;
                    // The stylesheet and its output file are named after SelectedMappingName from
                    // CommonUtilities, and sit in the same rewritten folder as Settings.xml. For
                    // SelectedMappingName Invoices, Invoices.xsl is read and Invoices.xml is
                    // written.
                    settingXslPath = Application.StartupPath + "\\" + CommonUtilities.GetInstance().SelectedMappingName + ".xsl";
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            settingXslPath = settingXslPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            settingXslPath = settingXslPath.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }
                    catch { }
                    settingXmlPath = Application.StartupPath + "\\" + CommonUtilities.GetInstance().SelectedMappingName + ".xml";
                    try
                    {

                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            settingXmlPath = settingXmlPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            settingXmlPath = settingXmlPath.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }
                    catch { }


                    //create a XslTransform class object
                    XslTransform xslt = new XslTransform();
                    //call load method to load xsl into it
                    xslt.Load(settingXslPath);
                    //convert the settings xml with the xsl and write the output xml
                    xslt.Transform(xmlFilePath, settingXmlPath);
                    //open xml
                    XmlDocument doc = new XmlDocument();
                    // The transform output is expected to hold UserMappings, ConstantMappings and
                    // FunctionMappings sections whose field elements sit directly inside them, not
                    // wrapped in per-template entries as they are in Settings.xml.
                    doc.XmlResolver = null;
                    doc.Load(settingXmlPath);
                    XmlNode root = doc.DocumentElement;
                    // Order matters here too. A ConstantMappings or FunctionMappings section with
                    // fields that comes before UserMappings finds u null and throws, and the catch
                    // returns null. The first FunctionMappings section ends the walk.
                    for (int i = 0; i < root.ChildNodes.Count; i++)
                    {
                        if (root.ChildNodes.Item(i).Name == "UserMappings")
                        {
                            XmlNodeList mappings = root.ChildNodes.Item(i).ChildNodes;
                            // Created without any name check, because the output describes the one
                            // selected template. A second UserMappings section would start a fresh
                            // object.
                            u = new UserMappings();
                            foreach (XmlNode mapNode in mappings)
                            {
                                // In the transform output, the name element is the camel-cased
                                // mappingName.
                                if (mapNode.Name == "mappingName")
                                {
                                    u.Name = mapNode.InnerText;
                                }
                                else if (mapNode.Name == "ImportType")
                                {
                                    u.ImType = mapNode.InnerText;
                                }
                                else if (mapNode.Name != "MappingType")
                                {
                                    u.Mappings.Set(mapNode.Name, mapNode.InnerText);
                                }
                            }
                        }
                        if (root.ChildNodes.Item(i).Name == "ConstantMappings")
                        {
                            XmlNodeList mappings = root.ChildNodes.Item(i).ChildNodes;
                            foreach (XmlNode mapNode in mappings)
                            {
                                if (mapNode.Name == "mappingName")
                                {
                                    u.Name = mapNode.InnerText;
                                }
                                else if (mapNode.Name == "ImportType")
                                {
                                    u.ImType = mapNode.InnerText;
                                }
                                else if (mapNode.Name != "MappingType")
                                {
                                    // Constants read from a stylesheet go to ConstantMappingsXML,
                                    // not to ConstantMappings.
                                    u.ConstantMappingsXML.Set(mapNode.Name, mapNode.InnerText);
                                }
                            }
                        }
                        if (root.ChildNodes.Item(i).Name == "FunctionMappings")
                        {
                            XmlNodeList mappings = root.ChildNodes.Item(i).ChildNodes;
                            foreach (XmlNode mapNode in mappings)
                            {
                                if (mapNode.Name == "MappingName")
                                {
                                    u.Name = mapNode.InnerText;
                                }
                                else if (mapNode.Name == "ImportType")
                                {
                                    u.ImType = mapNode.InnerText;
                                }
                                else if (mapNode.Name != "MappingType")
                                {
                                    u.FunctionMappings.Set(mapNode.Name, mapNode.InnerText);
                                }
                            }
                            break;
                        }
                    }
                    // Runs only when every step above succeeded. A throw skips it, and the output
                    // file is left in the folder.
                    File.Delete(settingXmlPath);
                }
                catch
                {
                    return null;
                }
            }
                //get the usermapping from iif file
            else if (CommonUtilities.GetInstance().BrowseFileExtension.Equals("iif"))
            {
                // Reached only when XmlCheckExportFlag is clear. It reads Settings.xml like the
                // first branch, except that no loop breaks: every matching FunctionMappings entry
                // is applied and sections after FunctionMappings are still read. Constant and
                // function entries are still applied only when a UserMappings entry with the name
                // came earlier.
                m_settingsPath = Application.StartupPath;
                m_settingsPath = m_settingsPath + "\\Settings.xml";
                // Same Program Files rewrite as in IsExists.
                try
                {
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    {
                        m_settingsPath = m_settingsPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    }
                    else
                    {
                        m_settingsPath = m_settingsPath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                }
                catch { }
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                // Again not in a try, so a missing or malformed Settings.xml throws out of the
                // method.
                doc.Load(m_settingsPath);
                XmlNode root = doc.DocumentElement;
                for (int i = 0; i < root.ChildNodes.Count; i++)
                {
                    if (root.ChildNodes.Item(i).Name == "UserMappings")
                    {
                        XmlNodeList mappings = root.ChildNodes.Item(i).ChildNodes;
                        foreach (XmlNode node in mappings)
                        {
                            if (node.FirstChild.InnerText == mappingName)
                            {
                                // As in the first branch, repeated names leave the last matching
                                // UserMappings entry.
                                u = new UserMappings();
                                foreach (XmlNode mapNode in node.ChildNodes)
                                {
                                    if (mapNode.Name == "name")
                                    {
                                        u.Name = mapNode.InnerText;
                                    }
                                    else if (mapNode.Name == "ImportType")
                                    {
                                        u.ImType = mapNode.InnerText;
                                    }
                                    else if (mapNode.Name != "MappingType")
                                    {
                                        u.Mappings.Set(mapNode.Name, mapNode.InnerText);
                                    }
                                }
                            }
                        }
                    }
                    if (root.ChildNodes.Item(i).Name == "ConstantMappings")
                    {
                        XmlNodeList mappings = root.ChildNodes.Item(i).ChildNodes;
                        foreach (XmlNode node in mappings)
                        {
                            if (u != null && node.FirstChild.InnerText == mappingName)
                            {
                                foreach (XmlNode mapNode in node.ChildNodes)
                                {
                                    if (mapNode.Name == "name")
                                    {
                                        u.Name = mapNode.InnerText;
                                    }
                                    else if (mapNode.Name == "ImportType")
                                    {
                                        u.ImType = mapNode.InnerText;
                                    }
                                    else if (mapNode.Name != "MappingType")
                                    {
                                        u.ConstantMappings.Set(mapNode.Name, mapNode.InnerText);
                                    }
                                }
                            }
                        }
                    }
                    if (root.ChildNodes.Item(i).Name == "FunctionMappings")
                    {
                        XmlNodeList mappings = root.ChildNodes.Item(i).ChildNodes;
                        foreach (XmlNode node in mappings)
                        {
                            if (u != null && node.FirstChild.InnerText == mappingName)
                            {
                                foreach (XmlNode mapNode in node.ChildNodes)
                                {
                                    if (mapNode.Name == "MappingName")
                                    {
                                        u.Name = mapNode.InnerText;
                                    }
                                    else if (mapNode.Name == "ImportType")
                                    {
                                        u.ImType = mapNode.InnerText;
                                    }
                                    else if (mapNode.Name != "MappingType")
                                    {
                                        u.FunctionMappings.Set(mapNode.Name, mapNode.InnerText);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Null when no branch found the name or when the stylesheet branch failed.
            return u;
        }

        //return the map template with the given name for deleting it
        public UserMappings GetUserMappingForDelete(string mappingName)
        {
            UserMappings u = null;
            // Unlike GetUserMapping, "iif" and every other non-"xml" extension share one branch,
            // and XmlCheckExportFlag plays no part here.
            if (!CommonUtilities.GetInstance().BrowseFileExtension.Equals("xml"))
            {
                m_settingsPath = Application.StartupPath;
                m_settingsPath = m_settingsPath + "\\Settings.xml";
                // Same Program Files rewrite as in IsExists.
                try
                {
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    {
                        m_settingsPath = m_settingsPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    }
                    else
                    {
                        m_settingsPath = m_settingsPath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                }
                catch { }
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                // A missing or malformed Settings.xml throws here, before the stylesheet fallback
                // below has a chance to run.
                doc.Load(m_settingsPath);
                XmlNode root = doc.DocumentElement;
                // Reads UserMappings, then ConstantMappings, in document order, and the first
                // ConstantMappings section ends the walk. Function mappings are never loaded. A
                // ConstantMappings section placed ahead of UserMappings leaves u null, which sends
                // the method to the stylesheet fallback.
                for (int i = 0; i < root.ChildNodes.Count; i++)
                {
                    if (root.ChildNodes.Item(i).Name == "UserMappings")
                    {
                        XmlNodeList mappings = root.ChildNodes.Item(i).ChildNodes;
                        foreach (XmlNode node in mappings)
                        {
                            if (node.FirstChild.InnerText == mappingName)
                            {
                                // The last matching UserMappings entry wins when names repeat.
                                u = new UserMappings();
                                foreach (XmlNode mapNode in node.ChildNodes)
                                {
                                    if (mapNode.Name == "name")
                                    {
                                        u.Name = mapNode.InnerText;
                                    }
                                    else if (mapNode.Name == "ImportType")
                                    {
                                        u.ImType = mapNode.InnerText;
                                    }
                                    else if (mapNode.Name != "MappingType")
                                    {
                                        u.Mappings.Set(mapNode.Name, mapNode.InnerText);
                                    }
                                }
                            }
                        }
                    }
                    if (root.ChildNodes.Item(i).Name == "ConstantMappings")
                    {
                        XmlNodeList mappings = root.ChildNodes.Item(i).ChildNodes;
                        foreach (XmlNode node in mappings)
                        {
                            if (u != null && node.FirstChild.InnerText == mappingName)
                            {
                                foreach (XmlNode mapNode in node.ChildNodes)
                                {
                                    if (mapNode.Name == "name")
                                    {
                                        u.Name = mapNode.InnerText;
                                    }
                                    else if (mapNode.Name == "ImportType")
                                    {
                                        u.ImType = mapNode.InnerText;
                                    }
                                    else if (mapNode.Name != "MappingType")
                                    {
                                        u.ConstantMappings.Set(mapNode.Name, mapNode.InnerText);
                                    }
                                }
                                // Only the first matching constants entry is applied.
                                break;
                            }
                        }
                        break;//break the loop when the ConstantMappings has been fetched
                    }
                }
                // When Settings.xml gave nothing for the name, this falls back to the stylesheet
                // named by SelectedMappingName and reads it as GetUserMapping does, but without
                // function mappings. The fallback compares no names, so u then holds whatever that
                // stylesheet produces.
                if (u == null)
                {
                    try
                    {
                        string settingXslPath = string.Empty;
                        string settingXmlPath = string.Empty;
                        m_settingsPath = Application.StartupPath;
                        m_settingsPath = m_settingsPath + "\\Settings.xml";
                        // Same Program Files rewrite as in IsExists, applied in turn to the
                        // Settings.xml, stylesheet and output paths.
                        try
                        {
                            if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                            {
                                m_settingsPath = m_settingsPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                            }
                            else
                            {
                                m_settingsPath = m_settingsPath.Replace("Program Files", "Users\\Public\\Documents");
                            }
                        }
                        catch { }
                        string xmlFilePath = m_settingsPath;
                        settingXslPath = Application.StartupPath + "\\" + CommonUtilities.GetInstance().SelectedMappingName + ".xsl";
                        try
                        {
                            if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                            {
                                settingXslPath = settingXslPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                            }
                            else
                            {
                                settingXslPath = settingXslPath.Replace("Program Files", "Users\\Public\\Documents");
                            }
                        }
                        catch { }
                        settingXmlPath = Application.StartupPath + "\\" + CommonUtilities.GetInstance().SelectedMappingName + ".xml";
                        try
                        {

                            if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                            {
                                settingXmlPath = settingXmlPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                            }
                            else
                            {
                                settingXmlPath = settingXmlPath.Replace("Program Files", "Users\\Public\\Documents");
                            }
                        }
                        catch { }

                        //create a XslTransform class object
                        XslTransform xslt = new XslTransform();
                        //call load method to load xsl into it
                        xslt.Load(settingXslPath);
                        //convert the settings xml with the xsl and write the output xml
                        xslt.Transform(xmlFilePath, settingXmlPath);
                        //open xml
                        XmlDocument xdoc = new XmlDocument();
                        xdoc.XmlResolver = null;
                        xdoc.Load(settingXmlPath);
                        XmlNode xroot = xdoc.DocumentElement;
                        // As in GetUserMapping, a ConstantMappings section with fields that comes
                        // before UserMappings throws on the null u, and the catch returns null.
                        // The first ConstantMappings section ends the walk.
                        for (int i = 0; i < xroot.ChildNodes.Count; i++)
                        {
                            if (xroot.ChildNodes.Item(i).Name == "UserMappings")
                            {
                                XmlNodeList mappings = xroot.ChildNodes.Item(i).ChildNodes;
                                u = new UserMappings();
                                foreach (XmlNode mapNode in mappings)
                                {
                                    if (mapNode.Name == "mappingName")
                                    {
                                        u.Name = mapNode.InnerText;
                                    }
                                    else if (mapNode.Name == "ImportType")
                                    {
                                        u.ImType = mapNode.InnerText;
                                    }
                                    else if (mapNode.Name != "MappingType")
                                    {
                                        u.Mappings.Set(mapNode.Name, mapNode.InnerText);
                                    }
                                }
                            }
                            if (xroot.ChildNodes.Item(i).Name == "ConstantMappings")
                            {
                                XmlNodeList mappings = xroot.ChildNodes.Item(i).ChildNodes;
                                foreach (XmlNode mapNode in mappings)
                                {
                                    if (mapNode.Name == "mappingName")
                                    {
                                        u.Name = mapNode.InnerText;
                                    }
                                    else if (mapNode.Name == "ImportType")
                                    {
                                        u.ImType = mapNode.InnerText;
                                    }
                                    else if (mapNode.Name != "MappingType")
                                    {
                                        // Constants read from the stylesheet go to
                                        // ConstantMappingsXML.
                                        u.ConstantMappingsXML.Set(mapNode.Name, mapNode.InnerText);
                                    }
                                }
                                break;
                            }
                        }
                        // Runs only when every step above succeeded. Otherwise the catch returns
                        // null and the output file remains.
                        File.Delete(settingXmlPath);
                    }
                    catch
                    {
                        return null;
                    }
                }

            }
            //get the usermapping from xml file
            else if (CommonUtilities.GetInstance().BrowseFileExtension.Equals("xml"))
            {
                // For "xml" sources the order is reversed: the stylesheet is tried first, and its
                // failures are swallowed by an empty catch so that the Settings.xml lookup below
                // can still run.
                try
                {
                    string settingXslPath = string.Empty;
                    string settingXmlPath = string.Empty;
                    m_settingsPath = Application.StartupPath;
                    m_settingsPath = m_settingsPath + "\\Settings.xml";
                    // Same Program Files rewrite as in IsExists, applied in turn to the
                    // Settings.xml, stylesheet and output paths.
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            m_settingsPath = m_settingsPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            m_settingsPath = m_settingsPath.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }
                    catch { }
                    string xmlFilePath = m_settingsPath;
                    settingXslPath = Application.StartupPath + "\\" + CommonUtilities.GetInstance().SelectedMappingName + ".xsl";
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            settingXslPath = settingXslPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            settingXslPath = settingXslPath.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }
                    catch { }
                    settingXmlPath = Application.StartupPath + "\\" + CommonUtilities.GetInstance().SelectedMappingName + ".xml";
                    try
                    {

                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            settingXmlPath = settingXmlPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            settingXmlPath = settingXmlPath.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }
                    catch { }


                    //create a XslTransform class object
                    XslTransform xslt = new XslTransform();
                    //call load method to load xsl into it
                    xslt.Load(settingXslPath);
                    //convert the settings xml with the xsl and write the output xml
                    xslt.Transform(xmlFilePath, settingXmlPath);
                    //open xml
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(settingXmlPath);
                    XmlNode root = doc.DocumentElement;
                    // Reads UserMappings, then ConstantMappings, and stops at the first
                    // ConstantMappings section. A section with fields placed before UserMappings
                    // throws on the null u, and the empty catch leaves u null.
                    for (int i = 0; i < root.ChildNodes.Count; i++)
                    {
                        if (root.ChildNodes.Item(i).Name == "UserMappings")
                        {
                            XmlNodeList mappings = root.ChildNodes.Item(i).ChildNodes;
                            u = new UserMappings();
                            foreach (XmlNode mapNode in mappings)
                            {
                                if (mapNode.Name == "mappingName")
                                {
                                    u.Name = mapNode.InnerText;
                                }
                                else if (mapNode.Name == "ImportType")
                                {
                                    u.ImType = mapNode.InnerText;
                                }
                                else if (mapNode.Name != "MappingType")
                                {
                                    u.Mappings.Set(mapNode.Name, mapNode.InnerText);
                                }
                            }
                        }
                        if (root.ChildNodes.Item(i).Name == "ConstantMappings")
                        {
                            XmlNodeList mappings = root.ChildNodes.Item(i).ChildNodes;
                            foreach (XmlNode mapNode in mappings)
                            {
                                if (mapNode.Name == "mappingName")
                                {
                                    u.Name = mapNode.InnerText;
                                }
                                else if (mapNode.Name == "ImportType")
                                {
                                    u.ImType = mapNode.InnerText;
                                }
                                else if (mapNode.Name != "MappingType")
                                {
                                    u.ConstantMappingsXML.Set(mapNode.Name, mapNode.InnerText);
                                }
                            }
                            break;
                        }
                    }
                    // Skipped whenever an earlier step threw, which leaves the output file in
                    // place.
                    File.Delete(settingXmlPath);
                }
                catch
                {
                }
                //fall back to the settings file
                if (u == null)
                {
                    // Same lookup as in the first branch: UserMappings, then the first
                    // ConstantMappings section. Here the Load is outside any try, so a missing or
                    // malformed Settings.xml throws out of the method.
                    m_settingsPath = Application.StartupPath;
                    m_settingsPath = m_settingsPath + "\\Settings.xml";
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            m_settingsPath = m_settingsPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            m_settingsPath = m_settingsPath.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }
                    catch { }
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    // A null resolver again keeps the loader from fetching external DTDs or
                    // entities.
                    doc.Load(m_settingsPath);
                    XmlNode root = doc.DocumentElement;
                    for (int i = 0; i < root.ChildNodes.Count; i++)
                    {
                        if (root.ChildNodes.Item(i).Name == "UserMappings")
                        {
                            XmlNodeList mappings = root.ChildNodes.Item(i).ChildNodes;
                            foreach (XmlNode node in mappings)
                            {
                                if (node.FirstChild.InnerText == mappingName)
                                {
                                    // The last matching UserMappings entry wins when names repeat.
                                    u = new UserMappings();
                                    foreach (XmlNode mapNode in node.ChildNodes)
                                    {
                                        if (mapNode.Name == "name")
                                        {
                                            u.Name = mapNode.InnerText;
                                        }
                                        else if (mapNode.Name == "ImportType")
                                        {
                                            u.ImType = mapNode.InnerText;
                                        }
                                        else if (mapNode.Name != "MappingType")
                                        {
                                            u.Mappings.Set(mapNode.Name, mapNode.InnerText);
                                        }
                                    }
                                }
                            }
                        }
                        if (root.ChildNodes.Item(i).Name == "ConstantMappings")
                        {
                            XmlNodeList mappings = root.ChildNodes.Item(i).ChildNodes;
                            foreach (XmlNode node in mappings)
                            {
                                if (u != null && node.FirstChild.InnerText == mappingName)
                                {
                                    foreach (XmlNode mapNode in node.ChildNodes)
                                    {
                                        if (mapNode.Name == "name")
                                        {
                                            u.Name = mapNode.InnerText;
                                        }
                                        else if (mapNode.Name == "ImportType")
                                        {
                                            u.ImType = mapNode.InnerText;
                                        }
                                        else if (mapNode.Name != "MappingType")
                                        {
                                            u.ConstantMappings.Set(mapNode.Name, mapNode.InnerText);
                                        }
                                    }
                                    // Only the first matching constants entry is applied, and the
                                    // break after this loop ends the walk at the first
                                    // ConstantMappings section.
                                    break;
                                }
                            }
                            break;//break the loop when the ConstantMappings has been fetched
                        }
                    }
                }
            }
            // Null when both sources came up empty for the name, or when the stylesheet fallback
            // in the first branch threw.
            return u;
        }

    
        //load all the map templates from the xsl files
        public UserMappingsCollection LoadXSL()
        {
            // A new collection is filled and returned, and this instance's items are left as they
            // are.
            UserMappingsCollection umc = new UserMappingsCollection();
            // m_settingsPath first holds the templates folder, then, inside the file loop, the
            // Settings.xml path.
            m_settingsPath = Application.StartupPath;
            // Same Program Files rewrite as in IsExists.
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    m_settingsPath = m_settingsPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    m_settingsPath = m_settingsPath.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch { }
            // A missing folder, or a folder with no files, shows a warning box and returns the
            // empty collection without throwing.
            if (!Directory.Exists(m_settingsPath))
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis ER020"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                // The file list is taken once, before any transform runs. The temporary .xml
                // outputs written into the same folder are therefore not picked up by this loop.
                String[] fileCollection = Directory.GetFiles(m_settingsPath);
                UserMappings u = null;
                if (fileCollection.Length == 0)
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis ER021"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    umc.Clear();
                    foreach (string xslfile in fileCollection)
                    {
                        FileInfo file = new FileInfo(xslfile);
                        // Only files whose extension is exactly ".xsl" are read. Settings.xml and
                        // every other file in the folder are passed over.
                        if (file.Extension.Equals(".xsl"))
                        {

                            string settingXslPath = string.Empty;
                            string settingXmlPath = string.Empty;
                            // Invoices.xsl gives the mapping name Invoices, which then names both
                            // the stylesheet path and the temporary Invoices.xml output.
                            string mappingName = file.Name.Substring(0, file.Name.Length - 4);
                            m_settingsPath = Application.StartupPath;
                            m_settingsPath = m_settingsPath + "\\Settings.xml";
                            // Same Program Files rewrite as in IsExists, applied in turn to the
                            // Settings.xml, stylesheet and output paths.
                            try
                            {
                                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                                {
                                    m_settingsPath = m_settingsPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                                }
                                else
                                {
                                    m_settingsPath = m_settingsPath.Replace("Program Files", "Users\\Public\\Documents");
                                }
                            }
                            catch { }
                            string xmlFilePath = m_settingsPath;

                            settingXslPath = Application.StartupPath + "\\" + mappingName + ".xsl";

                            try
                            {
                                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                                {
                                    settingXslPath = settingXslPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                                }
                                else
                                {
                                    settingXslPath = settingXslPath.Replace("Program Files", "Users\\Public\\Documents");
                                }
                            }
                            catch { }

                            settingXmlPath = Application.StartupPath + "\\" + mappingName + ".xml";
                            try
                            {

                                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                                {
                                    settingXmlPath = settingXmlPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                                }
                                else
                                {
                                    settingXmlPath = settingXmlPath.Replace("Program Files", "Users\\Public\\Documents");
                                }
                            }
                            catch { }


                            //create a XslTransform class object
                            XslTransform xslt = new XslTransform();
                            //call load method to load xsl into it
                            xslt.Load(settingXslPath);
                            //convert the settings xml with the xsl and write the output xml
                            xslt.Transform(xmlFilePath, settingXmlPath);
                            //open xml
                            XmlDocument doc = new XmlDocument();
                            // No try covers the transform, load or delete. One stylesheet that
                            // fails to load or transform throws out of the method, and no
                            // collection is returned.
                            doc.XmlResolver = null;
                            doc.Load(settingXmlPath);
                            XmlNode root = doc.DocumentElement;
                            // Unlike the lookups, each section here creates its own object and
                            // breaks at once, so only the first of UserMappings, ConstantMappings
                            // or FunctionMappings in the output is read. An output that lists
                            // UserMappings first yields its fields but no constants or functions.
                            for (int i = 0; i < root.ChildNodes.Count; i++)
                            {
                                if (root.ChildNodes.Item(i).Name == "UserMappings")
                                {
                                    XmlNodeList mappings = root.ChildNodes.Item(i).ChildNodes;
                                    u = new UserMappings();
                                    foreach (XmlNode mapNode in mappings)
                                    {
                                        // The transform output names the template with mappingName
                                        // in the UserMappings and ConstantMappings sections, and
                                        // with MappingName in FunctionMappings.
                                        if (mapNode.Name == "mappingName")
                                        {
                                            u.Name = mapNode.InnerText;
                                        }
                                        else if (mapNode.Name == "ImportType")
                                        {
                                            u.ImType = mapNode.InnerText;
                                        }
                                        else if (mapNode.Name != "MappingType")
                                        {
                                            u.Mappings.Set(mapNode.Name, mapNode.InnerText);
                                        }
                                    }
                                    break;
                                }
                                if (root.ChildNodes.Item(i).Name == "ConstantMappings" )
                                {
                                    XmlNodeList mappings = root.ChildNodes.Item(i).ChildNodes;
                                    u = new UserMappings();
                                    foreach (XmlNode mapNode in mappings)
                                    {
                                        if (mapNode.Name == "mappingName")
                                        {
                                            u.Name = mapNode.InnerText;
                                        }
                                        else if (mapNode.Name == "ImportType")
                                        {
                                            u.ImType = mapNode.InnerText;
                                        }
                                        else if (mapNode.Name != "MappingType")
                                        {
                                            u.ConstantMappingsXML.Set(mapNode.Name, mapNode.InnerText);
                                        }
                                    }
                                    break;
                                }
                                if (root.ChildNodes.Item(i).Name == "FunctionMappings")
                                {
                                    XmlNodeList mappings = root.ChildNodes.Item(i).ChildNodes;
                                    u = new UserMappings();
                                    foreach (XmlNode mapNode in mappings)
                                    {
                                        if (mapNode.Name == "MappingName")
                                        {
                                            u.Name = mapNode.InnerText;
                                        }
                                        else if (mapNode.Name == "ImportType")
                                        {
                                            u.ImType = mapNode.InnerText;
                                        }
                                        else if (mapNode.Name != "MappingType")
                                        {
                                            u.FunctionMappings.Set(mapNode.Name, mapNode.InnerText);
                                        }
                                    }
                                    break;
                                }
                            }
                            // The temporary output is removed before the next stylesheet is
                            // processed, so each template writes and deletes its own .xml file.
                            File.Delete(settingXmlPath);
                            // One entry is added for each .xsl file, in the order the file listing
                            // returned them.
                            umc.Add(u);
                        }
                    }
                   
                }
            }
            // Empty when the folder was missing or held no files.
            return umc;

        }



        //load all the user mapping in to the user mapping collection
        public  UserMappingsCollection Load()
        {
            // A new collection is filled and returned, and this instance's items are left as they
            // are.
            UserMappingsCollection umc = new UserMappingsCollection();
            m_settingsPath = Application.StartupPath;
            m_settingsPath = m_settingsPath + "\\Settings.xml";
            // Same Program Files rewrite as in IsExists.
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    m_settingsPath = m_settingsPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    m_settingsPath = m_settingsPath.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch{}
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            // No try covers the load, so a missing or malformed Settings.xml throws out of the
            // method.
            doc.Load(m_settingsPath);
            XmlNode root = doc.DocumentElement;
            // Only the first UserMappings section is read, and only its field mappings. Constant
            // and function mappings are not loaded, so these objects carry just Name, ImType and
            // Mappings.
            for (int i = 0; i < root.ChildNodes.Count; i++)
            {
                if (root.ChildNodes.Item(i).Name == "UserMappings")
                {
                    XmlNodeList mappings = root.ChildNodes.Item(i).ChildNodes;
                    foreach (XmlNode node in mappings)
                    {
                        // No name is checked: every child of the section becomes its own
                        // UserMappings object. A section with three entries yields three objects,
                        // even when two of them share a name.
                        UserMappings u = new UserMappings();
                        foreach (XmlNode mapNode in node.ChildNodes)
                        {
                            if (mapNode.Name == "name")
                            {
                                u.Name = mapNode.InnerText;
                            }
                            else if (mapNode.Name == "ImportType")
                            {
                                u.ImType = mapNode.InnerText;
                            }
                            else if (mapNode.Name != "MappingType")
                            {
                                u.Mappings.Set(mapNode.Name, mapNode.InnerText);
                            }
                        }
                        umc.Add(u);
                    }
                    break;
                }
            }
            // With no UserMappings section, or an empty one, the collection comes back empty.
            return umc;//if there is no mapping
        }
    }
}
