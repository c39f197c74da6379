/*
 * Keeps default account choices (type, tax code, income, COGS and asset accounts, gross-to-net
 * flag, freight, insurance, discount) for each QuickBooks company file in a shared Settings.xml,
 * as QuickBook elements under an ItemSettings element. Every method first rebuilds the settings
 * path the same way, then loads the whole file with XmlDocument, walks it and, for writes, saves
 * it back. save calls IsExists to choose between rewriting the matching entry in place and
 * appending a new one. An entry matches only when its File text equals the company file that
 * CommonUtilities reports. GetDefaultAccountSettings reads the matching entry back into a fresh
 * object, and the file with its ItemSettings element must already exist because nothing here
 * creates them.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace BriveVel
{
    public class DefaultAccountSettings
    {
        /// <summary>
        /// Static, so all instances share it. Each method recomputes it from
        /// Application.StartupPath before use, so a value left by an earlier call is never read.
        /// </summary>
        private static string m_settingsPath = string.Empty;
        /// <summary>
        /// Element name of an entry. Update, IsExists and GetDefaultAccountSettings match against
        /// this field, while CreateNew writes the same name as a literal, so the two must change
        /// together.
        /// </summary>
        string SettingAppName = "QuickBook";
        
        /// <summary>
        /// Company file path this entry belongs to. Only CreateNew writes it to the XML; Update
        /// never overwrites it and GetDefaultAccountSettings never fills it in.
        /// </summary>
        private String m_fileName;
        private String m_Type;
        private String m_TaxCode;
        private String m_IncomeAccount;
        private String m_COGSAccount;
        private String m_AssetAccount;
        /// <summary>
        /// Held as a string, not a bool, so whatever text the caller sets is stored verbatim in the
        /// IsGrossToNet element.
        /// </summary>
        private String m_IsGrossToNet;
        private String m_Frieght;
        private String m_Insurance;
        private String m_Discount;
        public String File
        {
            get
            {
                return m_fileName;
            }
            set
            {
                m_fileName = value;
            }
        }
        public String Type
        {
            get
            {
                return m_Type;
            }
            set
            {
                m_Type = value;
            }
        }
        public String TaxCode
        {
            get
            {
                return m_TaxCode;
            }
            set
            {
                m_TaxCode = value;
            }
        }
        public String IncomeAccount
        {
            get
            {
                return m_IncomeAccount;
            }
            set
            {
                m_IncomeAccount = value;
            }
        }
        public String COGSAccount
        {
            get
            {
                return m_COGSAccount;
            }
            set
            {
                m_COGSAccount = value;
            }
        }
        public String AssetAccount
        {
            get
            {
                return m_AssetAccount;
            }
            set
            {
                m_AssetAccount = value;
            }
        }
        /// <summary>
        /// Backed by the XML element IsGrossToNet, not by an element named GrossToNet.
        /// </summary>
        public String GrossToNet
        {
            get
            {
                return m_IsGrossToNet;
            }
            set
            {
                m_IsGrossToNet = value;
            }
        }
        /// <summary>
        /// The property keeps the spelling Frieght, but the XML element it reads and writes is
        /// named Freight.
        /// </summary>
        public String  Frieght
        {
            get
            {
                return m_Frieght;
            }
            set
            {
                m_Frieght = value;
            }
        }
        public String Insurance
        {
            get
            {
                return m_Insurance;
            }
            set
            {
                m_Insurance = value;
            }
        }
        public String Discount
        {
            get
            {
                return m_Discount;
            }
            set
            {
                m_Discount = value;
            }
        }
        /// <summary>
        /// Works as an upsert: an existing entry for the current company file is updated in place,
        /// otherwise a new entry is appended. The file is loaded twice per call, once in IsExists
        /// and once in the writer.
        /// </summary>
        public void save()
        {
            if (IsExists(SettingAppName))
            {
                Update();
                return;
            }
            CreateNew();
        }
        /// <summary>
        /// Appends a new QuickBook element with all ten fields under every ItemSettings child of
        /// the root. If the root has no such child, the file is saved back unchanged.
        /// </summary>
        private void CreateNew()
        {
            // Path rule shared by every method here: the startup folder plus \Settings.xml, with
            // the Program Files segment swapped for a public documents folder. Example: C:\Program
            // Files\Tool becomes C:\Users\Public\Documents\Tool\Settings.xml, or C:\Documents and
            // Settings\All Users\Documents\Tool\Settings.xml when the OS name contains XP. A path
            // without Program Files is left as it is.
            m_settingsPath = Application.StartupPath;
            m_settingsPath += @"\Settings.xml";
            // If reading OSName throws, the exception is swallowed and the path keeps its Program
            // Files form.
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    m_settingsPath = m_settingsPath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
 
                }
                else
                {
                    m_settingsPath = m_settingsPath.Replace("Program Files", @"Users\Public\Documents");
                }
            }
            catch
            {
            }
            XmlDocument doc = new XmlDocument();
            // XmlDocument.Load throws when the file is absent, so Settings.xml must already be in
            // place.
            doc.Load(m_settingsPath);
            XmlNode node = doc.DocumentElement;
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                if (node.ChildNodes.Item(i).Name == "ItemSettings")
                {
                    // Children are appended with File first, and this is where that order is set
                    // for the File checks in Update and GetDefaultAccountSettings.
                    XmlNode nodeItem= node.ChildNodes.Item(i).AppendChild(doc.CreateElement("QuickBook"));

                    nodeItem.AppendChild(doc.CreateElement("File")).InnerText = m_fileName;

                    nodeItem.AppendChild(doc.CreateElement("Type")).InnerText = m_Type;

                    nodeItem.AppendChild(doc.CreateElement("TaxCode")).InnerText = m_TaxCode;

                    nodeItem.AppendChild(doc.CreateElement("IncomeAccount")).InnerText =m_IncomeAccount;

                    nodeItem.AppendChild(doc.CreateElement("COGSAccount")).InnerText = m_COGSAccount;

                    nodeItem.AppendChild(doc.CreateElement("AssetAccount")).InnerText = m_AssetAccount;

                    nodeItem.AppendChild(doc.CreateElement("IsGrossToNet")).InnerText = m_IsGrossToNet;

                    // Written as Freight; Update and GetDefaultAccountSettings look for the same
                    // name.
                    nodeItem.AppendChild(doc.CreateElement("Freight")).InnerText= m_Frieght;
                    
                    nodeItem.AppendChild(doc.CreateElement("Insurance")).InnerText = m_Insurance;

                    nodeItem.AppendChild(doc.CreateElement("Discount")).InnerText = m_Discount;

                }
            }
            doc.Save(m_settingsPath);
        }
        /// <summary>
        /// Finds every QuickBook entry, under every ItemSettings element, whose File matches the
        /// current company file. It overwrites each known child with this object's value and leaves
        /// File itself unchanged.
        /// </summary>
        private void Update()
        {
            m_settingsPath = Application.StartupPath;
            m_settingsPath += @"\Settings.xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    m_settingsPath = m_settingsPath.Replace("Program Files", @"Documents and Settings\All Users\Documents");

                }
                else
                {
                    m_settingsPath = m_settingsPath.Replace("Program Files", @"Users\Public\Documents");
                }
            }
            catch
            {
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(m_settingsPath);
            XmlNode node = doc.DocumentElement;
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                if (node.ChildNodes.Item(i).Name == "ItemSettings")
                {
                    XmlNodeList nl = node.ChildNodes.Item(i).ChildNodes;
                    foreach (XmlNode item in nl)
                    {
                        if (item.Name == SettingAppName)
                        {
                            foreach (XmlNode item1 in item.ChildNodes)
                            {
                                // The nested ifs have no braces, so the break runs only when the
                                // name is File and the text differs, and it leaves only the loop
                                // over this entry's children.
                                if(item1.Name=="File")
                                    if (!IsFileExist(item1))
                                        break;

                                // Each child is tested against every name in turn. A child with an
                                // unknown name falls through all the tests and is left untouched.
                                if (item1.Name == "Type")
                                    item1.InnerText = m_Type;

                                if (item1.Name == "TaxCode")
                                    item1.InnerText = m_TaxCode;

                                if (item1.Name == "IncomeAccount")
                                    item1.InnerText = m_IncomeAccount;

                                if (item1.Name == "COGSAccount")
                                    item1.InnerText = m_COGSAccount;

                                if (item1.Name == "AssetAccount")
                                    item1.InnerText = m_AssetAccount;

                                if (item1.Name == "IsGrossToNet")
                                    item1.InnerText = m_IsGrossToNet;

                                if (item1.Name == "Freight")
                                    item1.InnerText = m_Frieght;

                                if (item1.Name == "Insurance")
                                    item1.InnerText = m_Insurance;

                                if (item1.Name == "Discount")
                                    item1.InnerText = m_Discount;
                            }
                        }
                    }
                }
            }
            // Saved even when no entry matched, in which case the content is unchanged.
            doc.Save(m_settingsPath);
        }
        /// <summary>
        /// Returns true at the first entry named settingsAppName, under any ItemSettings element,
        /// whose File equals the current company file. Entries for other files are passed over and
        /// the search goes on. Returns false when nothing matches, including when the root has no
        /// ItemSettings child.
        /// </summary>
        private bool IsExists(string settingsAppName)
        {
            m_settingsPath = Application.StartupPath;
            m_settingsPath += @"\Settings.xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    m_settingsPath = m_settingsPath.Replace("Program Files", @"Documents and Settings\All Users\Documents");

                }
                else
                {
                    m_settingsPath = m_settingsPath.Replace("Program Files", @"Users\Public\Documents");
                }
            }
            catch
            {
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(m_settingsPath);
            XmlNode node = doc.DocumentElement;
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                if (node.ChildNodes.Item(i).Name == "ItemSettings")
                {
                    XmlNodeList nl = node.ChildNodes.Item(i).ChildNodes;
                    foreach (XmlNode item in nl)
                    {
                        if (item.Name == settingsAppName)
                        {
                            foreach (XmlNode item1 in item.ChildNodes)
                            {
                                if (item1.Name == "File")
                                    if (IsFileExist(item1))
                                        return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Exact, case-sensitive string comparison of the File text with CompanyFile, so C:\A.qbw
        /// and c:\a.qbw do not match.
        /// </summary>
        private bool IsFileExist(XmlNode fileNode)
        {
            if (fileNode.InnerText == CommonUtilities.GetInstance().CompanyFile)
                return true;
            return false;
        }
        /// <summary>
        /// Builds a new instance rather than filling this one. It returns null when there is no
        /// QuickBook entry for the open company file, and a non-null object when one exists.
        /// </summary>
        public DefaultAccountSettings GetDefaultAccountSettings()
        {
            // Stays null until a QuickBook entry is met, and is what the method returns.
            DefaultAccountSettings defaultSet = null;
            m_settingsPath = Application.StartupPath;
            m_settingsPath += @"\Settings.xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    m_settingsPath = m_settingsPath.Replace("Program Files", @"Documents and Settings\All Users\Documents");

                }
                else
                {
                    m_settingsPath = m_settingsPath.Replace("Program Files", @"Users\Public\Documents");
                }
            }
            catch
            {
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(m_settingsPath);
            XmlNode node = doc.DocumentElement;
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                if (node.ChildNodes.Item(i).Name == "ItemSettings")
                {
                    XmlNodeList nl = node.ChildNodes.Item(i).ChildNodes;
                    foreach (XmlNode item in nl)
                    {
                        if (item.Name == SettingAppName)
                        {
                            // isNew records whether this entry created the object, so a mismatch
                            // discards only an object created here. Trace: with an entry for file
                            // X followed by one for the open file, the first creates an object,
                            // meets File X and resets it to null. The second creates a new object,
                            // matches and fills it, and that object is returned. A mismatching
                            // entry after a match does not discard the object already read.
                            bool isNew = defaultSet == null;
                            if (isNew)
                                defaultSet = new DefaultAccountSettings();
                            foreach (XmlNode item1 in item.ChildNodes)
                            {
                                // As in Update, the break relies on File coming first. An entry
                                // for another company file does not by itself yield an object.
                                if (item1.Name == "File")
                                    if (!IsFileExist(item1))
                                    {
                                        if (isNew)
                                            defaultSet = null;
                                        break;
                                    }

                                // Values are copied as raw InnerText. File is only compared, never
                                // copied, so the returned object's File stays null.
                                if (item1.Name == "Type")
                                    defaultSet.Type = item1.InnerText;

                                if (item1.Name == "TaxCode")
                                    defaultSet.TaxCode = item1.InnerText;

                                if (item1.Name == "IncomeAccount")
                                    defaultSet.IncomeAccount = item1.InnerText;

                                if (item1.Name == "COGSAccount")
                                    defaultSet.COGSAccount = item1.InnerText;

                                if (item1.Name == "AssetAccount")
                                    defaultSet.AssetAccount = item1.InnerText;

                                // Read from the XML element IsGrossToNet into GrossToNet, the same
                                // element that CreateNew and Update write.
                                if (item1.Name == "IsGrossToNet")
                                    defaultSet.GrossToNet = item1.InnerText;

                                if (item1.Name == "Freight")
                                    defaultSet.Frieght= item1.InnerText;

                                if (item1.Name == "Insurance")
                                    defaultSet.Insurance= item1.InnerText;

                                if (item1.Name == "Discount")
                                    defaultSet.Discount= item1.InnerText;
                            }
                        }
                    }
                    // Stops after the first ItemSettings element. Unlike Update and IsExists, this
                    // method never reads entries under any later ItemSettings element.
                    break;
                }
            }
            // Null when no QuickBook entry matched, so callers must check the result before using
            // it.
            return defaultSet;
        }
    }
}
