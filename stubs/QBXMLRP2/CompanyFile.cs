// Stand-in for QuickBooks Desktop (a host program that cannot run here) as reached through the
// qbXML Request Processor, namespace Interop.QBXMLRP2. See RequestProcessor2Class.
// This class is the stand-in's company file: a plain XML file holding the host description that
// HostQueryRq answers with and every record that was added, each kept as its qbXML *Ret element.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Interop.QBXMLRP2
{
    /// <summary>
    /// One company file, loaded once per process and shared by every session on it. Callers lock
    /// the instance while they read or change it.
    /// </summary>
    internal class CompanyFile
    {
        #region Private Members

        private static Dictionary<string, CompanyFile> s_openFiles = new Dictionary<string, CompanyFile>(StringComparer.OrdinalIgnoreCase);

        private string m_path;
        private XmlDocument m_document;
        private DateTime m_lastWriteTime;

        #endregion

        #region Constructor

        private CompanyFile(string path)
        {
            m_path = path;
        }

        #endregion

        #region Properties

        /// <summary>Full path of the file.</summary>
        public string Path
        {
            get { return m_path; }
        }

        /// <summary>The document every record belongs to.</summary>
        public XmlDocument Document
        {
            get { return m_document; }
        }

        /// <summary>The host description returned by HostQueryRq.</summary>
        public XmlElement HostRet
        {
            get { return (XmlElement)m_document.DocumentElement.SelectSingleNode("HostRet"); }
        }

        /// <summary>The parent element of all stored records.</summary>
        public XmlElement Records
        {
            get { return (XmlElement)m_document.DocumentElement.SelectSingleNode("Records"); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the company file at path, reading it again when it changed on disk since it was
        /// last read. A file that is not there is made as a new, empty company when create is true.
        /// </summary>
        public static CompanyFile Open(string path, bool create)
        {
            string fullPath = System.IO.Path.GetFullPath(path);
            CompanyFile company;
            lock (s_openFiles)
            {
                if (!s_openFiles.TryGetValue(fullPath, out company))
                {
                    company = new CompanyFile(fullPath);
                    s_openFiles.Add(fullPath, company);
                }
            }
            lock (company)
            {
                if (!File.Exists(fullPath))
                {
                    if (!create)
                    {
                        throw new FileNotFoundException("The QuickBooks company data file could not be found.", fullPath);
                    }
                    company.m_document = NewCompany();
                    company.Save();
                }
                else if (company.m_document == null || File.GetLastWriteTimeUtc(fullPath) != company.m_lastWriteTime)
                {
                    XmlDocument document = new XmlDocument();
                    document.Load(fullPath);
                    if (document.DocumentElement == null || document.DocumentElement.Name != "QBCompanyFile"
                        || document.DocumentElement.SelectSingleNode("HostRet") == null)
                    {
                        throw new InvalidDataException("The file is not a QuickBooks company data file.");
                    }
                    if (document.DocumentElement.SelectSingleNode("Records") == null)
                    {
                        document.DocumentElement.AppendChild(document.CreateElement("Records"));
                    }
                    company.m_document = document;
                    company.m_lastWriteTime = File.GetLastWriteTimeUtc(fullPath);
                }
            }
            return company;
        }

        /// <summary>Writes the company to its file.</summary>
        public void Save()
        {
            m_document.Save(m_path);
            m_lastWriteTime = File.GetLastWriteTimeUtc(m_path);
        }

        /// <summary>
        /// Returns the next number of the company's counter; ListIDs, TxnIDs and line IDs are made
        /// from it, so none repeats.
        /// </summary>
        public int NextNumber()
        {
            XmlElement counter = (XmlElement)m_document.DocumentElement.SelectSingleNode("LastNumber");
            if (counter == null)
            {
                counter = m_document.CreateElement("LastNumber");
                counter.InnerText = "0";
                m_document.DocumentElement.InsertAfter(counter, HostRet);
            }
            int number = int.Parse(counter.InnerText, CultureInfo.InvariantCulture) + 1;
            counter.InnerText = number.ToString(CultureInfo.InvariantCulture);
            return number;
        }

        /// <summary>A new ListID, such as 80000001-1588000000.</summary>
        public string NewListID()
        {
            return (0x80000000L + NextNumber()).ToString("X8", CultureInfo.InvariantCulture) + "-" + UnixTime();
        }

        /// <summary>A new TxnID or TxnLineID, such as 1A-1588000000.</summary>
        public string NewTxnID()
        {
            return NextNumber().ToString("X", CultureInfo.InvariantCulture) + "-" + UnixTime();
        }

        /// <summary>All stored records of the given types (CustomerRet for "Customer"), in the order they were added.</summary>
        public List<XmlElement> RecordsOf(ICollection<string> types)
        {
            List<XmlElement> found = new List<XmlElement>();
            foreach (XmlNode node in Records.ChildNodes)
            {
                XmlElement record = node as XmlElement;
                if (record != null && types.Contains(TypeOf(record)))
                {
                    found.Add(record);
                }
            }
            return found;
        }

        /// <summary>The record type of a stored record: "Customer" for a CustomerRet.</summary>
        public static string TypeOf(XmlElement record)
        {
            return record.Name.Substring(0, record.Name.Length - "Ret".Length);
        }

        /// <summary>Seconds since 1970 (UTC), as QuickBooks writes into its IDs and edit sequences.</summary>
        public static long UnixTime()
        {
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        /// <summary>The current time as qbXML writes it, such as 2020-03-05T14:30:00+01:00.</summary>
        public static string Now()
        {
            return DateTimeOffset.Now.ToString("yyyy-MM-dd'T'HH:mm:sszzz", CultureInfo.InvariantCulture);
        }

        /// <summary>A new company: a US company file that reads qbXML 1.0 to 13.0.</summary>
        private static XmlDocument NewCompany()
        {
            XmlDocument document = new XmlDocument();
            document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement root = document.CreateElement("QBCompanyFile");
            document.AppendChild(root);
            XmlElement host = document.CreateElement("HostRet");
            root.AppendChild(host);
            AddText(host, "ProductName", "QuickBooks stand-in");
            AddText(host, "MajorVersion", "24");
            AddText(host, "MinorVersion", "0");
            AddText(host, "Country", "US");
            string[] versions = { "1.0", "1.1", "2.0", "2.1", "3.0", "4.0", "4.1", "5.0", "6.0", "7.0", "8.0", "9.0", "10.0", "11.0", "12.0", "13.0" };
            foreach (string version in versions)
            {
                AddText(host, "SupportedQBXMLVersion", version);
            }
            AddText(host, "IsAutomaticLogin", "false");
            AddText(host, "QBFileMode", "SingleUser");
            root.AppendChild(document.CreateElement("Records"));
            return document;
        }

        /// <summary>Appends &lt;name&gt;text&lt;/name&gt; to parent and returns it.</summary>
        public static XmlElement AddText(XmlElement parent, string name, string text)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            element.InnerText = text;
            parent.AppendChild(element);
            return element;
        }

        #endregion
    }
}
