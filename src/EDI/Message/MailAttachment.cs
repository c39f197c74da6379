/*
 * Holds one mail attachment's name and text content and tests it against a rule's criteria: an
 * exact file name, a case-insensitive piece of the name, or a named column mapping. The mapping
 * test reads Settings.xml for the mapping's header pairs and constant values, then checks the
 * attachment's header line with GetHeaderColumns and MatchHeaders. It then has GetDataTable parse
 * the text into rows, rename the mapped columns and add the constant columns. Each check that
 * fails writes a message prefixed with the rule name to the error log.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;
using System.Xml;
using System.Windows.Forms;
using BriveVel;

namespace EDI.Message
{
    public class MailAttachment
    {
        #region Local Variable

        private int m_attachId;
        private int m_messageId;
        private string m_status;
        private string m_attachFile;
        private string m_attachName;

        #endregion

        #region Properties

        public int AttachID
        {
            get { return m_attachId; }
            set { m_attachId = value; }
        }
        public int MessageID
        {
            get { return m_messageId; }
            set { m_messageId = value; }
        }
        public string AttachFile
        {
            get { return m_attachFile; }
            set { m_attachFile = value; }
        }
        public string AttachName
        {
            get { return m_attachName; }
            set { m_attachName = value; }
        }
        public string Status
        {
            get { return m_status; }
            set { m_status = value; }
        }
        #endregion
       
        /// <summary>
        /// An empty or null dtAttach means the rule names no file, so the check passes. Otherwise
        /// the comparison is ordinal and case-sensitive; a null attachment name throws inside the
        /// try and is logged as a mismatch.
        /// </summary>
        public bool IsAttachmentEqual(string dtAttach,string ruleName)
        {
            if (!string.IsNullOrEmpty(dtAttach))
            {
                try
                {
                    if ((m_attachName.Equals(dtAttach)))
                    {
                        return true;
                    }
                    else
                    {
                        CommonUtilities.WriteErrorLog(ruleName+ MessageCodes.GetValue("ExactAttachRuleMsg"));
                        return false;
                    }
                }
                catch
                {
                    CommonUtilities.WriteErrorLog(ruleName+MessageCodes.GetValue("ExactAttachRuleMsg"));
                    return false;
                }
            }
            else
                return true;
        }
        /// <summary>
        /// Passes when dtAttachMatch occurs anywhere in the attachment name, ignoring case under
        /// the current UI culture; IndexOf returns -1 when it is absent. For example, "orders" is
        /// found at index 0 in "Orders_01.csv", so the check passes. An empty pattern passes, and a
        /// null name throws and counts as a mismatch.
        /// </summary>
        public bool IsAttachmentMatch(string dtAttachMatch,string ruleName)
        {
            int loc = -1;
            if (!string.IsNullOrEmpty(dtAttachMatch))
            {
                try
                {
                    if (loc != System.Globalization.CultureInfo.CurrentUICulture.CompareInfo.IndexOf(m_attachName, dtAttachMatch, System.Globalization.CompareOptions.IgnoreCase))
                    {
                        
                        return true;
                    }
                    else
                    {
                        CommonUtilities.WriteErrorLog(ruleName + MessageCodes.GetValue("SpecificAttachRuleMsg"));
                        return false;
                    }
                }
                catch
                {
                    CommonUtilities.WriteErrorLog(ruleName + MessageCodes.GetValue("SpecificAttachRuleMsg"));
                    return false;
                }
            }
            else
                return true;
        }
        /// <summary>
        /// Returns the converted table when every header named by the mapping occurs in the
        /// attachment's header line. Returns null when no mapping is named, when the headers do not
        /// match, or when GetDataTable fails.
        /// </summary>
        public DataTable IsMappingsMatch(string dtMapping,string ruleName)
        {
            if (string.IsNullOrEmpty(dtMapping))
            {
                return null;
            }
            // An attachment with no .txt or .csv in its name gives an empty header list, so any
            // mapping that names a header then fails the match.
            List<string> attachHeaders = GetHeaderColumns();
            List<string> mapHeaders = new List<string>();
            List<string> nodeHeaders = new List<string>();
            Hashtable ConstantMappingData = new System.Collections.Hashtable();
           
            string SettingsFileSysPath = string.Empty;
            SettingsFileSysPath = Application.StartupPath;
            SettingsFileSysPath += "\\Settings.xml";
            try
            {
                // The "Program Files" part of the startup path is swapped for the XP or later
                // public documents folder. A path without "Program Files" is left unchanged.
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    SettingsFileSysPath = SettingsFileSysPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    SettingsFileSysPath = SettingsFileSysPath.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
           
            catch
            { }
            XmlDocument docSettings = new XmlDocument();
            try
            {
                // A load failure is ignored; DocumentElement is then null, and the first loop
                // below throws out of this method.
                docSettings.Load(SettingsFileSysPath);

            }
            catch (Exception ex)
            { 
            
            }
            XmlNode docEL = docSettings.DocumentElement;
            

            // This is to populate User mappings

            #region Populate User Mappings

            for (int cnt = 0; cnt < docEL.ChildNodes.Count; cnt++)
            {
                if (docEL.ChildNodes.Item(cnt).Name == "UserMappings")
                {
                    XmlNodeList ChildNodeList = docEL.ChildNodes.Item(cnt).ChildNodes;

                    foreach (XmlNode selectedNode in ChildNodeList)
                    {
                        // An entry is chosen by its first child <name>. From the fourth child on,
                        // each non-empty element pairs an attachment header (its text) with a
                        // target column (its element name) at the same index in mapHeaders and
                        // nodeHeaders. For example, <Ref>Order No</Ref> maps header "Order No" to
                        // column "Ref".
                        if ((selectedNode.FirstChild.Name == "name") && (selectedNode.FirstChild.InnerText == dtMapping))
                        {

                            for (int nodeCnt = 3; nodeCnt < selectedNode.ChildNodes.Count; nodeCnt++)
                            {

                                if (selectedNode.ChildNodes[nodeCnt].InnerText != string.Empty)
                                {

                                    mapHeaders.Add(selectedNode.ChildNodes[nodeCnt].InnerText.Trim());
                                    nodeHeaders.Add(selectedNode.ChildNodes[nodeCnt].Name.Trim());

                                }

                            }
                        }
                    }
                }
            }
            #endregion

            #region ConstantMappings

            string fieldName;
            string fieldValue;
            for (int cnt = 0; cnt < docEL.ChildNodes.Count; cnt++)
            {
                if (docEL.ChildNodes.Item(cnt).Name == "ConstantMappings")
                {
                    XmlNodeList ChildNodeList = docEL.ChildNodes.Item(cnt).ChildNodes;

                    foreach (XmlNode selectedNode in ChildNodeList)
                    {
                        // Same layout as the user mappings, but the text is a fixed value for the
                        // column named by the element. Hashtable.Add throws on a repeated element
                        // name within the matched entries.
                        if ((selectedNode.FirstChild.Name == "name") && (selectedNode.FirstChild.InnerText == dtMapping))
                        {
                            for (int nodeCnt = 3; nodeCnt < selectedNode.ChildNodes.Count; nodeCnt++)
                            {
                                if (selectedNode.ChildNodes[nodeCnt].InnerText != string.Empty)
                                {
                                    fieldName = selectedNode.ChildNodes[nodeCnt].Name.Trim();
                                    fieldValue = selectedNode.ChildNodes[nodeCnt].InnerText.Trim();
                                    ConstantMappingData.Add(fieldName, fieldValue);
                                }
                            }
                        }
                    }
                }
            }
            
#endregion
            if (MatchHeaders(mapHeaders, attachHeaders))
            {

                DataTable dt = GetDataTable(mapHeaders, nodeHeaders, ConstantMappingData);

                return dt;
            }
            else
            {
                CommonUtilities.WriteErrorLog(ruleName + MessageCodes.GetValue("HeadersRuleMsg"));
                return null;
            }
        }

        #region tab and comma delim and passing headers

        /// <summary>
        /// Splits the text on '\n', takes the first line and splits it by the extension's
        /// separators. Headers are collected until the first empty piece: "A,B\r" splits to A, B
        /// and an empty piece, giving [A, B], and "A,,B" stops after A. Without an empty piece the
        /// index runs past the array; the exception is logged and the headers gathered so far are
        /// returned. A name containing both extensions runs both blocks and lists the headers
        /// twice.
        /// </summary>
        public List<string> GetHeaderColumns()
        {
            List<string> lstHeaders = new List<string>();
            try
            {
                if (m_attachName == null)
                {
                    CommonUtilities.WriteErrorLog("Attachment is not of proper format.Please check mail attachment.");
                    return lstHeaders;
                }
                string[] lineSplit = m_attachFile.ToString().Split('\n');
                if (m_attachName.Contains(".txt"))
                {
                    char[] seperator = { '\t', '\r', '|', ',' };
                    string[] headers = lineSplit[0].ToString().Split(seperator);
                    for (int cnt = 0; headers[cnt] != string.Empty; cnt++)
                    {
                        lstHeaders.Add(headers[cnt].Trim());
                    }
                }
                if (m_attachName.Contains(".csv"))
                {
                    char[] seperator = { ',', '\r' };
                    string[] headers = lineSplit[0].ToString().Split(seperator);
                    for (int cnt = 0; headers[cnt] != string.Empty; cnt++)
                    {
                        lstHeaders.Add(headers[cnt].Trim());
                    }
                }

                return lstHeaders;
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog("GetHeaderColumns() method failed.");
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return lstHeaders;
            }
        }

        /// <summary>
        /// Every mapped header must appear in the attachment headers, compared exactly and
        /// case-sensitively; an empty mapHeaders list matches anything.
        /// </summary>
        public bool MatchHeaders(List<string> mapHeaders, List<string> attachHeaders)
        {
            foreach (string obj in mapHeaders)
            {
                if (!attachHeaders.Contains(obj))
                {
                    return false;
                }
            }
            return true;

        }
        /// <summary>
        /// Parses the whole attachment into attachData, with one column per header, then builds dt
        /// holding only the mapped columns under their target names, followed by one column per
        /// constant. Every line is split on tab, CR, pipe and comma whatever the extension, so a
        /// comma inside a .txt field starts a new field.
        /// </summary>
        public DataTable GetDataTable(List<string> mHeaders, List<string> nodeHeaders, Hashtable ConstantMappingData)
        {
            string[] datafields = null;
            DataTable attachData = new DataTable();
            DataTable dt = new DataTable();
            try
            {
                string[] lineSplit = m_attachFile.ToString().Split('\n');
                char[] seperator = { '\t', '\r', '|', ',' };
                string[] headers = lineSplit[0].ToString().Split(seperator);
                foreach (string strHeaders in headers)
                {
                    // A repeated header gets the suffix "new", so two "Qty" columns become Qty and
                    // Qtynew; a repeated empty header is not added.
                    if (attachData.Columns.Contains(strHeaders.ToString()))
                    {
                        if (!string.IsNullOrEmpty(strHeaders))
                        {
                            attachData.Columns.Add(strHeaders.ToString().Trim() + "new");
                        }
                    }
                    else
                        attachData.Columns.Add(strHeaders.ToString().Trim());
                }

                // Blank lines are skipped, including the empty piece after a final "\n".
                for (int lineCnt = 1; lineCnt < lineSplit.Length; lineCnt++)
                {
                    if (lineSplit[lineCnt].Trim() == string.Empty)
                        continue;
                    datafields = lineSplit[lineCnt].Split(seperator);
                    DataRow DR = attachData.NewRow();
                    for (int headerCnt = 0; headerCnt < headers.Length; headerCnt++)
                    {
                        // A row with fewer fields than the header line leaves the missing
                        // fields empty.
                        if (headerCnt < datafields.Length)
                            DR[headerCnt] = datafields[headerCnt];
                    }
                    attachData.Rows.Add(DR);


                }
            }
            catch
            { }
            #region Rename mapped columns and copy their values
            // Any parsing error above was swallowed, keeping the rows already added, so mapping
            // works on whatever was parsed.
            try
                {
                    for (int mapHeaderCnt = 0; mapHeaderCnt < mHeaders.Count; mapHeaderCnt++)
                    {
                        if (attachData.Columns.Contains(mHeaders[mapHeaderCnt]))
                        {

                            // strChanged is just the target name from nodeHeaders, since the whole
                            // column name is replaced. For example, column "Order No" with target
                            // "Ref" is renamed "Ref", and dt gains a "Ref" column. Mapped headers
                            // missing from attachData are skipped; a target that already names
                            // another column makes the rename throw, and the method returns null.
                            string strChanged = attachData.Columns[mHeaders[mapHeaderCnt]].ColumnName.Replace(attachData.Columns[mHeaders[mapHeaderCnt]].ColumnName, nodeHeaders[mapHeaderCnt].ToString());
                            attachData.Columns[mHeaders[mapHeaderCnt]].ColumnName = attachData.Columns[mHeaders[mapHeaderCnt]].ColumnName.Replace(attachData.Columns[mHeaders[mapHeaderCnt]].ColumnName, strChanged);
                            
                            dt.Columns.Add(strChanged);
                        }
                    }

                    for (int dtRowCnt = 0; dtRowCnt < attachData.Rows.Count; dtRowCnt++)
                    {
                        object[] itemArray = new object[dt.Columns.Count];
                        for (int mapHeaderCnt = 0; mapHeaderCnt < dt.Columns.Count; mapHeaderCnt++)
                        {
                            // Values are copied through the renamed column name as text, so DBNull
                            // cells become empty strings.
                            itemArray[mapHeaderCnt] = attachData.Rows[dtRowCnt][dt.Columns[mapHeaderCnt].ColumnName].ToString();
                        }
                        dt.LoadDataRow(itemArray, LoadOption.PreserveChanges);
                    }

                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog("GetDataTable() method failed.");
                    CommonUtilities.WriteErrorLog(ex.Message);
                    return null;
                }
                #endregion

                // Each constant becomes one more column with the same value in every row.
                // Hashtable order is not defined, so the order of these columns is not fixed. A
                // constant named like a mapped column makes Columns.Add throw, and that exception
                // is not caught here.
                if (ConstantMappingData.Count != 0)
                {
                    foreach (DictionaryEntry entry in ConstantMappingData)
                    {
                        dt.Columns.Add(entry.Key.ToString());
                        for (int cnt = 0; cnt < dt.Rows.Count; cnt++)
                        {
                            dt.Rows[cnt][entry.Key.ToString()] = entry.Value.ToString();
                        }
                    }
                }
                return dt;
        }

    }
        #endregion
}
