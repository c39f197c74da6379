/*
 * Builds the preview grid for the importer. PopulateDataToPreview loads rows from the chosen
 * spreadsheet or text file through the shared ExcellUtility instance and passes them through
 * GetPreviewORImportData. It then applies the search and replace functions that the active
 * Settings.xml mapping assigns to columns and, when vendor part number lookup is on, replaces part
 * numbers with item full names fetched over qbXML. Each of these steps rewrites m_ModifiedData in
 * place, so they must run after it is loaded and before it is bound. A second path validates and
 * previews qbXML files, building a single row from an XSL mapping file with the same functions
 * applied.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Interop.QBXMLRP2;
using System.Text.RegularExpressions;
using System.Xml;
using TransactionImporter;
using System.Data.SqlClient;
using BriveVel;
using Con = BriveVel;
using System.Runtime.InteropServices;
using System.Security;


using System.IO;
using System.Net.Mail;
using DBConnection;
namespace TransactionImporter
{
    public partial class TransactionImporter : Form
    {
        /// <summary>
        /// Populates the data to preview grid.
        /// </summary>
        /// <returns></returns>
        public bool PopulateDataToPreview()
        {
            // Only TIException is caught here and reported by returning false; any other exception
            // from the loaders propagates to the caller. When the file named in the text box does
            // not exist, nothing is loaded or bound and the method still returns true.
            try
            {
                // The grid is made editable with row deletion allowed so rows can be corrected or
                // dropped before import, and the XML table picker is hidden because this path
                // shows spreadsheet or text data.
                dataGridViewDataPreview.ReadOnly = false;
                comboBoxXmlPreviewTable.Visible = false;
                dataGridViewDataPreview.AllowUserToDeleteRows = true;
                // Clearing the working table and the modify set makes every call reload from the
                // file instead of reusing an earlier preview.
                m_ModifiedData = null;
                m_dsModify = new DataSet();
                if (File.Exists(textBoxFileName.Text))
                {
                    // The header flag on the shared reader must be set before any of the GetData
                    // calls below, since they read the sheet with it.
                    if (checkBoxHasHeaders.Checked == true)
                    {
                        ExcellUtility.GetInstance().HDR = true;//For returning data along with header in case of excel reader is true
                    }
                    else
                    {
                        ExcellUtility.GetInstance().HDR = false;//For not returning data along with header in case of excel reader is false
                    }
                if (m_ModifiedData == null)
                {

                    // With a selected mapping, the data is read through that mapping. When the XML
                    // export flag is set the read is skipped, so m_ModifiedData is still null when
                    // it is handed to GetPreviewORImportData.
                    if (CommonUtilities.GetInstance().SelectedMapping != null || (CommonUtilities.GetInstance().XmlCheckExportFlag == true))
                    {
                        // The reader's current sheet is used only when no sheet was picked, and
                        // the reader's path is set only when it has none, so an earlier choice is
                        // kept.
                        if (SheetName == null)
                        {
                            SheetName = BriveVel.ExcellUtility.GetInstance().CurrentSheetName;
                        }
                        if (ExcellUtility.GetInstance().FilePath == string.Empty)
                        {
                            ExcellUtility.GetInstance().FilePath = textBoxFileName.Text;
                        }
                        // DataNumber carries TestCount into the reader before the read; both
                        // branches set it the same way.
                        BriveVel.ExcellUtility.GetInstance().DataNumber = this.TestCount;
                        FilePathTI = textBoxFileName.Text;
                        if ((CommonUtilities.GetInstance().XmlCheckExportFlag != true))
                        {
                            m_ModifiedData = BriveVel.ExcellUtility.GetInstance().GetDataForSelectedMapping(SheetName);
                        }

                    }
                    else
                    {
                        // Without a mapping, the whole sheet is read as it stands, by name.
                        if (SheetName == null)
                        {
                            SheetName = BriveVel.ExcellUtility.GetInstance().CurrentSheetName;
                        }
                        if (ExcellUtility.GetInstance().FilePath == string.Empty)
                        {
                            ExcellUtility.GetInstance().FilePath = textBoxFileName.Text;
                        }
                        FilePathTI = textBoxFileName.Text;
                        BriveVel.ExcellUtility.GetInstance().DataNumber = this.TestCount;
                        m_ModifiedData = BriveVel.ExcellUtility.GetInstance().GetDataBySheetName(SheetName);
                    }

                }
                // For a .txt source the sheet name is cleared and the path reset, so later use of
                // the shared reader treats the file as plain text rather than as a workbook sheet.
                if (Path.GetExtension(FilePathTI).ToLower() == ".txt")
                {
                    BriveVel.ExcellUtility.GetInstance().CurrentSheetName = string.Empty;
                    ExcellUtility.GetInstance().FilePath = FilePathTI;
                }
                // Order matters from here: the mapped data is produced first, column functions
                // then rewrite it, item lookups see the rewritten values, and only then is the
                // table bound to the grid.
                m_ModifiedData = GetPreviewORImportData(m_ModifiedData);

                SearchReplaceFunction();
                
                // The part number lookup runs only when it is enabled for this target, since it
                // opens qbXML sessions and fetches the full item lists.
                if ( MySqlDataAcess.GetVendorPartNumberLookupStatus("QuickBooks"))
                {
                    ReplaceItemFullName();
                }
                    bindingSourcePreviewData.DataSource = m_ModifiedData;
                    // A binding failure is swallowed, so the method still reports success with the
                    // data already prepared.
                    try
                    {
                        this.dataGridViewDataPreview.DataSource = this.bindingSourcePreviewData.DataSource;
                    }
                    catch { }
                }
                return true;
            }
            catch (TIException ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }
        private void ReplaceItemFullName()
        {
            // Reads Settings.xml and passes each user or constant mapping whose name equals
            // MapsNames to GetItemName, which swaps part numbers in the working table. Any
            // failure, such as a mapping node with no name child, is shown in a message box and
            // ends the scan.
            try
            {
                // Example: C:\Program Files\App\Settings.xml becomes
                // C:\Users\Public\Documents\App\Settings.xml, or the All Users documents folder on
                // XP. A path without Program Files is left unchanged, and a failure reading the OS
                // name keeps the unrewritten path.
                string path = Application.StartupPath;
                path += "\\Settings.xml";
                try
                {
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    {
                        path = path.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                    }
                    else
                    {
                        path = path.Replace("Program Files", @"Users\Public\Documents");
                    }
                }
                catch
                { }

                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                XmlNode docNode = doc.DocumentElement;
                //First get child
                for (int i = 0; i < docNode.ChildNodes.Count; i++)
                {
                    // Both mapping groups are searched, so a user mapping and a constant mapping
                    // with the same name would each be processed, in document order.
                    if (docNode.ChildNodes.Item(i).Name == "UserMappings")
                    {
                        XmlNodeList mappingNodes = docNode.ChildNodes.Item(i).ChildNodes;
                        foreach (XmlNode node in mappingNodes)
                        {
                            //If they select
                            if (node.SelectSingleNode("./name").InnerText.Equals(MapsNames))
                            {
                                GetItemName(node);
                            }
                        }
                    }
                    else if (docNode.ChildNodes.Item(i).Name == "ConstantMappings")
                    {
                        XmlNodeList mappingNodes = docNode.ChildNodes.Item(i).ChildNodes;
                        foreach (XmlNode node in mappingNodes)
                        {
                            //If they select
                            if (node.SelectSingleNode("./name").InnerText.Equals(MapsNames))
                            {
                                GetItemName(node);
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
        }
        private string GetItemQueryResponse(string queryReq)
        {
            string responseData = null;
            // Sends one item query with no filters and returns the raw response XML text, or null
            // when the COM call or parsing fails. GetItemName calls it once per item kind and
            // reuses the text for every row.
            try
            {
                XmlDocument inputXMLDoc = new XmlDocument();
                RequestProcessor2 rp = new RequestProcessor2Class();

                string requestXml = null;

                inputXMLDoc.AppendChild(inputXMLDoc.CreateXmlDeclaration("1.0", null, null));
                // The qbxml processing instruction carries the SDK version from CommonUtilities.
                // The request is nested as QBXML, then QBXMLMsgsRq, then the query element named
                // by queryReq.
                inputXMLDoc.AppendChild(inputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

                XmlElement qbXML = (XmlElement)inputXMLDoc.AppendChild(inputXMLDoc.CreateElement("QBXML"));

                XmlElement qbXMLMsgsRq = (XmlElement)qbXML.AppendChild(inputXMLDoc.CreateElement("QBXMLMsgsRq"));
                // continueOnError makes the processor return a response that carries a status
                // instead of stopping at the first error.
                qbXMLMsgsRq.SetAttribute("onError", "continueOnError");

                XmlElement itemQueryRq = (XmlElement)qbXMLMsgsRq.AppendChild(inputXMLDoc.CreateElement(queryReq));

                // OwnerID 0 asks for the public custom fields to be returned as DataExtRet
                // entries, which ParseItemResponse searches for the part number.
                XmlElement ownerID = (XmlElement)itemQueryRq.AppendChild(inputXMLDoc.CreateElement("OwnerID"));
                ownerID.InnerText = "0";

                requestXml = inputXMLDoc.OuterXml;

                // Connects to the local desktop installation and begins a session on the company
                // file that is open there; the empty file name and omDontCare leave the file and
                // mode to the running instance.
                rp.OpenConnection2("", "ZaldaBex", QBXMLRPConnectionType.localQBD);

                string sessionId = rp.BeginSession("", QBFileMode.omDontCare);

                // The finally block ends the session and closes the connection on every exit from
                // this inner block, including the early returns.
                try
                {
                    responseData = rp.ProcessRequest(sessionId, requestXml);

                    inputXMLDoc.LoadXml(responseData);

                    // The response node name follows the request: ItemInventoryQueryRs by default,
                    // or ItemNonInventoryQueryRs for the non-inventory request. A missing node or
                    // status attribute throws, and the outer catch then returns null.
                    XmlNodeList nodes = inputXMLDoc.GetElementsByTagName("ItemInventoryQueryRs");
                    if (queryReq.Equals("ItemNonInventoryQueryRq"))
                    {
                        nodes = inputXMLDoc.GetElementsByTagName("ItemNonInventoryQueryRs");
                    }
                    XmlNode inventoryQueryNode = nodes.Item(0);
                    XmlAttributeCollection attrCollecn = inventoryQueryNode.Attributes;
                    string statusCode = attrCollecn.GetNamedItem("statusCode").Value;
                    string statSeverity = attrCollecn.GetNamedItem("statusSeverity").Value;
                    string statusMessage = attrCollecn.GetNamedItem("statusMessage").Value;
                    // A non-negative status code returns the response text at this point.
                    if (Convert.ToInt32(statusCode) >= 0)
                    {
                        return responseData;
                    }
                }
                catch (COMException ex)
                {
                    System.Windows.Forms.MessageBox.Show("COM Exception Occurred :" + ex.Message);
                    return null;
                }
                finally
                {
                    if (sessionId != null)
                    {
                        rp.EndSession(sessionId);
                    }
                    if (rp != null)
                    {
                        rp.CloseConnection();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
                return null;
            }
            return responseData;
        }
        private string ItemQueryRq(string queryReq, string value)
        {
            string ItemName = string.Empty;
            // Builds the same unfiltered item query as GetItemQueryResponse but resolves one value
            // right away through ParseItemResponse. It returns the matching full name, an empty
            // string when nothing matches, or null after a COM or other failure.
            try
            {
                XmlDocument inputXMLDoc = new XmlDocument();
                RequestProcessor2 rp = new RequestProcessor2Class();

                string requestXml = null;

                string responseData = null;
                inputXMLDoc.AppendChild(inputXMLDoc.CreateXmlDeclaration("1.0", null, null));
                inputXMLDoc.AppendChild(inputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

                XmlElement qbXML = (XmlElement)inputXMLDoc.AppendChild(inputXMLDoc.CreateElement("QBXML"));

                XmlElement qbXMLMsgsRq = (XmlElement)qbXML.AppendChild(inputXMLDoc.CreateElement("QBXMLMsgsRq"));
                qbXMLMsgsRq.SetAttribute("onError", "continueOnError");

                XmlElement itemQueryRq = (XmlElement)qbXMLMsgsRq.AppendChild(inputXMLDoc.CreateElement(queryReq));

                XmlElement ownerID = (XmlElement)itemQueryRq.AppendChild(inputXMLDoc.CreateElement("OwnerID"));
                ownerID.InnerText = "0";

                requestXml = inputXMLDoc.OuterXml;

                rp.OpenConnection2("", "ZaldaBex", QBXMLRPConnectionType.localQBD);

                string sessionId = rp.BeginSession("", QBFileMode.omDontCare);

                try
                {
                    responseData = rp.ProcessRequest(sessionId, requestXml);
                    ItemName = ParseItemResponse(responseData, queryReq, value);
                }
                catch (COMException ex)
                {
                    System.Windows.Forms.MessageBox.Show("COM Exception Occurred :" + ex.Message);
                    return null;
                }
                finally
                {
                    if (sessionId != null)
                    {
                        rp.EndSession(sessionId);
                    }
                    if (rp != null)
                    {
                        rp.CloseConnection();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
                return null;
            }
            return ItemName;
        }
        private string ParseItemResponse(string response, string tagName, string value)
        {
            // Searches a query response for the item whose manufacturer part number equals value,
            // ignoring case, and returns that item's full name. It returns an empty string on a
            // negative status or no match, and null on any exception, including a null response
            // from a failed query, so callers test the result with IsNullOrEmpty.
            try
            {
                string itemName = string.Empty;
                XmlDocument inputXMLDoc = new XmlDocument();
                inputXMLDoc.LoadXml(response);

                XmlNodeList nodes = inputXMLDoc.GetElementsByTagName("ItemInventoryQueryRs");
                if (tagName.Equals("ItemNonInventoryQueryRq"))
                {
                    nodes = inputXMLDoc.GetElementsByTagName("ItemNonInventoryQueryRs");
                }
                // Example trace: the value abc-100 against an item with ManufacturerPartNumber
                // ABC-100 and FullName Hardware:Bolt returns Hardware:Bolt.
                XmlNode inventoryQueryNode = nodes.Item(0);
                XmlAttributeCollection attrCollecn = inventoryQueryNode.Attributes;
                string statusCode = attrCollecn.GetNamedItem("statusCode").Value;
                string statSeverity = attrCollecn.GetNamedItem("statusSeverity").Value;
                string statusMessage = attrCollecn.GetNamedItem("statusMessage").Value;
                bool flag = false;
                if (Convert.ToInt32(statusCode) >= 0)
                {
                    // The leading double slash searches from the document root, so every item
                    // record of the chosen kind in the response is scanned, not just the children
                    // of this node.
                    XmlNodeList accountnodes = inventoryQueryNode.SelectNodes("//ItemInventoryRet");
                    if (tagName.Equals("ItemNonInventoryQueryRq"))
                    {
                        accountnodes = inventoryQueryNode.SelectNodes("//ItemNonInventoryRet");
                    }
                    for (int index = 0; index < accountnodes.Count; index++)
                    {
                        XmlNode accountNode = accountnodes.Item(index);
                        // A value that already equals an item's full name stops the scan and
                        // returns the name found so far. That name is empty, because an earlier
                        // match would already have ended the loop.
                        if (accountNode.SelectSingleNode("./FullName").InnerText.Equals(value))
                        {
                            break;
                        }
                        // Items that carry the built-in ManufacturerPartNumber field are matched
                        // on that field only; items without it fall back to the custom field named
                        // Manufacturer Part Number.
                        if (accountNode.SelectSingleNode("./ManufacturerPartNumber") != null)
                        {
                            if (accountNode.SelectSingleNode("./ManufacturerPartNumber").InnerText.ToLower().Equals(value.ToLower()))
                            {
                                itemName = accountNode.SelectSingleNode("./FullName").InnerText;
                                flag = true;
                            }
                        }
                        else
                        {
                            XmlNodeList dataExtras = accountNode.SelectNodes("./DataExtRet");
                            for (int i = 0; i < dataExtras.Count; i++)
                            {
                                XmlNode dataExt = dataExtras.Item(i);
                                if (dataExt.SelectSingleNode("./DataExtName").InnerText.Equals("Manufacturer Part Number"))
                                {
                                    if (dataExt.SelectSingleNode("./DataExtValue").InnerText.ToLower().Equals(value.ToLower()))
                                    {
                                        itemName = accountNode.SelectSingleNode("./FullName").InnerText;
                                        flag = true;
                                    }
                                }
                            }

                        }
                        // The first match wins; later items with the same part number are not
                        // considered.
                        if (flag)
                        {
                            break;
                        }
                    }
                }
                return itemName;
            }
            catch {
                return null;
            }
        }

        private void GetItemName(XmlNode node)
        {
            // For a PurchaseOrder or Bill mapping, picks the data column that holds the item name.
            // When the table has that column and the mapping fills it, each cell that matches a
            // manufacturer part number is replaced with the item's full name. Both item lists are
            // fetched once up front, so two qbXML sessions serve any number of rows.
            try
            {
                string ItemName = string.Empty;
                string replaceName = string.Empty;
                if (node.SelectSingleNode("./ImportType").InnerText.Equals("PurchaseOrder") ||
                    node.SelectSingleNode("./ImportType").InnerText.Equals("Bill"))
                {
                    // Each import type keeps the item in a differently named column:
                    // ItemRefFullName for purchase orders and ItemFullName for bills.
                    if (node.SelectSingleNode("./ImportType").InnerText.Equals("PurchaseOrder"))
                    {
                        replaceName = "ItemRefFullName";
                    }
                    else if (node.SelectSingleNode("./ImportType").InnerText.Equals("Bill"))
                    {
                        replaceName = "ItemFullName";
                    }
                    else if (node.SelectSingleNode("./ImportType").InnerText.Equals("ItemReceipt"))
                    {
                        replaceName = "ItemLineAddItemFullName";
                    }
                    // node.SelectSingleNode(replaceName) looks for a child of the mapping node
                    // with the column's name. A blank value there means the mapping does not use
                    // the column, and no lookup is made.
                    if (m_ModifiedData.Columns.Contains(replaceName) && node.SelectSingleNode(replaceName) != null)
                    {
                        if (!string.IsNullOrEmpty(node.SelectSingleNode(replaceName).InnerText))
                        {
                            string itemInventoryResponse = GetItemQueryResponse("ItemInventoryQueryRq");

                            string itemNonInventory = GetItemQueryResponse("ItemNonInventoryQueryRq");
                            // Each row tries the inventory list first and falls back to the
                            // non-inventory list only when that finds nothing; a cell with no
                            // match in either keeps its text. Example: ABC-100 found only as a
                            // non-inventory part number becomes that item's full name.
                            for (int i = 0; i < m_ModifiedData.Rows.Count; i++)
                            {
                                ItemName = "";
                                ItemName = ParseItemResponse(itemInventoryResponse, "ItemInventoryQueryRq", m_ModifiedData.Rows[i][replaceName].ToString());
                                if (!string.IsNullOrEmpty(ItemName))
                                {
                                    m_ModifiedData.Rows[i][replaceName] = ItemName;
                                    
                                }
                                else
                                {
                                    ItemName = ParseItemResponse(itemNonInventory, "ItemNonInventoryQueryRq", m_ModifiedData.Rows[i][replaceName].ToString());
                                    if (!string.IsNullOrEmpty(ItemName))
                                    {
                                        m_ModifiedData.Rows[i][replaceName] = ItemName;
                                    }
                                }
                            }
                        }
                       
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
        }
        /// <summary>
        /// Searches the replace function.
        /// </summary>
        private void SearchReplaceFunction()
        {
            // Reads the function mappings in Settings.xml. For the mapping named MapsNames, every
            // child other than MappingName, MappingType and ImportType is taken as a column name
            // whose text names a function in Function.xml. Errors are shown in a message box and
            // leave the table rewritten as far as the loop had got.
            try
            {
                string path = Application.StartupPath;
                path += "\\Settings.xml";
                try
                {
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    {
                        path = path.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                    }
                    else
                    {
                        path = path.Replace("Program Files", @"Users\Public\Documents");
                    }
                }
                catch
                { }

                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                XmlNode docNode = doc.DocumentElement;
                //First get child
                for (int i = 0; i < docNode.ChildNodes.Count; i++)
                {
                    #region Function Mappings
                    // Only the FunctionMappings group is used here; user and constant mappings are
                    // handled by ReplaceItemFullName.
                    if (docNode.ChildNodes.Item(i).Name == "FunctionMappings")
                    {
                        XmlNodeList mappingNodes = docNode.ChildNodes.Item(i).ChildNodes;
                        foreach (XmlNode node in mappingNodes)
                        {
                            //If they select
                            if (node.SelectSingleNode("./MappingName").InnerText.Equals(MapsNames))
                            {
                                for (int j = 0; j < node.ChildNodes.Count; j++)
                                {
                                    //if it is other than these then check whether its empty or not
                                    if (!node.ChildNodes[j].Name.Equals("MappingName")
                                        && !node.ChildNodes[j].Name.Equals("MappingType") && !node.ChildNodes[j].Name.Equals("ImportType"))
                                    {
                                        string func = node.ChildNodes[j].InnerText;
                                        // Empty text means no function is set for that column.
                                        // Columns absent from the working table are skipped after
                                        // the function has been fetched.
                                        if (!string.IsNullOrEmpty(func))
                                        {
                                            DataTable functions = new DataTable();
                                            functions = FetchFunctionDetails(func);
                                            //i) get column name
                                            if (m_ModifiedData.Columns.Contains(node.ChildNodes[j].Name))
                                            {
                                                for (int k = 0; k < m_ModifiedData.Rows.Count; k++)
                                                {
                                                    // Pairs are applied to the cell in order, each on
                                                    // the result of the one before, and string.Replace
                                                    // matches case-sensitively. Example: the pairs (-,
                                                    // empty) then (AB, XY) turn AB-12 into XY12, so
                                                    // reordering pairs can change the result.
                                                    for (int l = 0; l < functions.Rows.Count; l++)
                                                    {
                                                        string src = m_ModifiedData.Rows[k][node.ChildNodes[j].Name].ToString();
                                                        string search = functions.Rows[l][0].ToString();
                                                        string replace = functions.Rows[l][1].ToString();
                                                        src = src.Replace(search, replace);
                                                        m_ModifiedData.Rows[k][node.ChildNodes[j].Name] = src;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
        }
        /// <summary>
        /// Gets the function file path.
        /// </summary>
        /// <returns></returns>
        private string GetFunctionFilePath()
        {
            // Returns Function.xml beside the executable, with Program Files rewritten to the
            // shared public documents folder in the same way as the Settings.xml path. A failure
            // reading the OS name keeps the unrewritten path.
            string filePath = string.Empty;
            try
            {
                filePath = Application.StartupPath;
                filePath += "\\Function.xml";
                try
                {
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    {
                        filePath = filePath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                    }
                    else
                    {
                        filePath = filePath.Replace("Program Files", @"Users\Public\Documents");
                    }
                }
                catch
                { }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            return filePath;
        }
        /// <summary>
        /// Fetches the function details.
        /// </summary>
        /// <param name="functionName">Name of the function.</param>
        /// <returns></returns>
        private DataTable FetchFunctionDetails(string functionName)
        {
            // Returns a two-column table of search and replace pairs for the named function under
            // the connected software's mapping type. If the file fails to load, the table has no
            // columns and no rows, so the callers' row loops do nothing.
            DataTable searchReplace = new DataTable();
            try
            {
                if (!string.IsNullOrEmpty(GetFunctionFilePath()))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(GetFunctionFilePath());
                    XmlNode docNode = doc.DocumentElement;
                    //Get the node with function name then get types with child nodes
                    XmlNodeList functionList = docNode.SelectNodes("//Function");
                    searchReplace.Clear();
                    DataColumn column = new DataColumn("search");
                    DataColumn columnT = new DataColumn("replace");
                    searchReplace.Columns.Add(column);
                    searchReplace.Columns.Add(columnT);
                    for (int i = 0; i < functionList.Count; i++)
                    {
                        XmlNode node = functionList.Item(i);
                        //get only software mappings
                        if (node.SelectSingleNode("./MappingType").InnerText.Equals(Mappings.GetInstance().ConnectedSoft))
                        {
                            if (functionName.Equals(node.SelectSingleNode("./Name").InnerText))
                            {
                                XmlNodeList stringNodes = node.SelectNodes("./string");
                                for (int j = 0; j < stringNodes.Count; j++)
                                {
                                    XmlNodeList searchNodes = stringNodes[j].SelectNodes("./search");
                                    XmlNodeList replaceNodes = stringNodes[j].SelectNodes("./replace");
                                    // A string group with unequal numbers of search and replace
                                    // entries is skipped entirely. Otherwise entries are paired by
                                    // position, so the third search maps to the third replace.
                                    if (searchNodes.Count == replaceNodes.Count)
                                    {
                                        int count = replaceNodes.Count;
                                        for (int k = 0; k < count; k++)
                                        {
                                            DataRow dr = searchReplace.NewRow();
                                            dr["search"] = searchNodes.Item(k).InnerText;
                                            dr["replace"] = replaceNodes.Item(k).InnerText;
                                            searchReplace.Rows.Add(dr);
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            return searchReplace;
        }
        /// <summary>
        /// Xmls the preview validate.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public Boolean XmlPreviewValidate(string fileName)
        {
            // Returns true when the file loads and its root is QBXML with QBXMLMsgsRq as its first
            // child, with names compared regardless of case. A load failure shows a message and
            // returns false; a structural failure clears the grid and returns false.
            XmlDocument doc = new XmlDocument();
            // A null resolver stops the loader from fetching external DTDs or entities named in
            // the file.
            doc.XmlResolver = null;

            try
            {
                doc.Load(fileName);
            }
            catch (XmlException xmle)
            {
                MessageBox.Show("Error while loading the file.Please check the xml.", "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            try
            {

                // The root's position depends on what precedes it. With both an XML declaration
                // and a qbxml processing instruction the document has three child nodes and the
                // root is the third; with only one of them the root is the second. Any other count
                // is accepted without a check.
                if (doc.ChildNodes.Count == 2)
                {
                    if ((doc.ChildNodes[1].Name.ToLower() != "qbxml") || (doc.ChildNodes[1].ChildNodes[0].Name.ToLower() != "qbxmlmsgsrq"))
                    {
                        dataGridViewDataPreview.DataSource = null;
                        return false;
                    }

                    return true;
                }
                else if (doc.ChildNodes.Count == 3)
                {
                    if ((doc.ChildNodes[2].Name.ToLower() != "qbxml") || (doc.ChildNodes[2].ChildNodes[0].Name.ToLower() != "qbxmlmsgsrq"))
                    {
                        dataGridViewDataPreview.DataSource = null;
                        return false;
                    }

                    return true;
                }
                else
                {
                    return true;
                }
            }
            catch (NullReferenceException nullExp)
            {
                // A root with no children makes ChildNodes[0] null, so reading its name throws and
                // the file counts as invalid.
                dataGridViewDataPreview.DataSource = null;
                return false;
            }

        }
        /// <summary>
        /// Xmls the preview.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void XmlPreview(string fileName)
        {
            // Loads a qbXML file and shows an error and stops when it does not parse or its third
            // top-level node is not QBXML with QBXMLMsgsRq first. A document with fewer than three
            // top-level nodes throws the null reference handled below. Otherwise the file is read
            // through an XmlReader and the grid is filled according to the selected mapping name.
            GetInstance();
            DataSet ds = new DataSet();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            try
            {
                doc.Load(fileName);
            }
            catch (XmlException xmle)
            {
                MessageBox.Show("Error while loading the file.Please check the xml.", "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            try
            {
                if (doc.ChildNodes[2].Name.ToLower() != "qbxml")
                {
                    MessageBox.Show("Invalid file.Please select a valid file.", "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    dataGridViewDataPreview.DataSource = null;
                    return;
                }
                if (doc.ChildNodes[2].ChildNodes[0].Name.ToLower() != "qbxmlmsgsrq")
                {
                    MessageBox.Show("Invalid file.Please select a valid file.", "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    dataGridViewDataPreview.DataSource = null;
                    return;
                }
            }
            catch (NullReferenceException nullExp)
            {
                MessageBox.Show("Invalid file.Please select a valid file.", "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Error);
                dataGridViewDataPreview.DataSource = null;
                return;
            }
            try
            {
                // DTDs are parsed while the resolver stays null, so internal declarations are
                // processed but no external resource is fetched. Only SecurityException is handled
                // here.
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                readerSettings.DtdProcessing = DtdProcessing.Parse;
                readerSettings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(fileName, readerSettings))
                {
                    ds.ReadXml(reader);
                }
            }
            catch (SecurityException)
            {
                MessageBox.Show("Security error occured.", "ZaldaBex",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // With no selected mapping, the browse-file preview is shown; a real mapping shows the
            // single row built from the XSL file; the two placeholder entries of the mapping list
            // leave the grid as it is.
            if (CommonUtilities.GetInstance().SelectedMappingName.Equals(String.Empty))
            {
                comboBoxXmlPreviewTable.Visible = false;
                dataGridViewDataPreview.DataSource = GetDataSourceForBrowseFilePreview();
            }
            else if (!CommonUtilities.GetInstance().SelectedMappingName.Equals("<Add New Mappings")
                 && !CommonUtilities.GetInstance().SelectedMappingName.Equals("<Edit Mappings>"))
            {
                comboBoxXmlPreviewTable.Visible = false;
                dataGridViewDataPreview.DataSource = GetDataSourceForXmlPreview();
            }
        }
        /// <summary>
        /// Gets the data source for XML preview.
        /// </summary>
        /// <returns></returns>
        private DataTable GetDataSourceForXmlPreview()
        {
            //get Xslpath
            string xslPath = BriveVel.CommonUtilities.GetInstance().getXslFile();
            // Builds a one-row table from the XSL mapping file. Columns come from
            // getColumHeaderName, and each position in the header, line and function node lists
            // describes one field. The XSL path is rewritten like the other settings paths, and a
            // load error is shown but the method carries on.
            try
            {
                if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    xslPath = xslPath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                }
                else
                {
                    xslPath = xslPath.Replace("Program Files", @"Users\Public\Documents");
                }
            }
            catch
            { }

            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(xslPath);
            }
            catch (XmlException xmle)
            {
                MessageBox.Show("Error while loading the file.Please check the xml.");
            }
            // get the nodeList in the XSL 
            XmlNode node = doc.DocumentElement;

            // The XSL is read by position: the root's second child, its first child, and then that
            // node's first three children hold the header, line and function lists, so the file
            // must keep that layout.
            XmlNodeList headerNodes = node.ChildNodes[1].ChildNodes[0].ChildNodes[0].ChildNodes;
            XmlNodeList lineNodes = node.ChildNodes[1].ChildNodes[0].ChildNodes[1].ChildNodes;
            XmlNodeList FunctionsNodes = node.ChildNodes[1].ChildNodes[0].ChildNodes[2].ChildNodes;

            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict = getColumHeaderName(headerNodes,lineNodes);
            
            // One column is added per dictionary key, in the dictionary's key order.
            dt = new DataTable();
            foreach (string key in dict.Keys)
            {
                dt.Columns.Add(key);
            }

            int headerCount = 0;
            int lineItemCount = 0;
            int functionsCount = 0;
            // Header
            string hdr = string.Empty;
            // The first three nodes of each list are skipped, and the rest are joined with tildes
            // so positions line up across the three lists. Example: header texts A, empty, B give
            // A~~B~; the trailing tilde is cut and the split yields A, empty, B, keeping the empty
            // slot.
            foreach (XmlNode header in headerNodes)
            {
                // To get the column name 
                // Escaping with first 3 nodes which is <?xml version="1.0" encoding="UTF-8"?><xsl:stylesheet version="1.0"  
                if (headerCount > 2)
                {
                    hdr = hdr + header.InnerText + "~";
                }
                headerCount++;
            }
            object[] hdrRowData = Regex.Split(hdr.Substring(0, hdr.Length - 1), "~");
            Dictionary<string, string> structureElements = new Dictionary<string, string>();
            // Each non-empty header entry is replaced by its value from GetElementValue. An entry
            // missing from that dictionary throws KeyNotFoundException, which is not caught here.
            structureElements = GetElementValue();
            {
                for (int i = 0; i < hdrRowData.Length; i++)
                {
                    if (hdrRowData[i].ToString() != string.Empty)
                    {
                        hdrRowData[i] = structureElements[hdrRowData[i].ToString()];
                    }
                }
                int hdrXslRow = 0;
                // A non-empty line node overrides the header value at the same position; an empty
                // line node keeps the mapped header value.
                foreach (XmlNode header in lineNodes)
                {

                    // To get the column data   
                    // Escaping with first 3 nodes which is <?xml version="1.0" encoding="UTF-8"?><xsl:stylesheet version="1.0"  
                    if (lineItemCount > 2)
                    {
                        if (header.InnerText != string.Empty)
                        {
                            hdrRowData[hdrXslRow] = header.InnerText;

                        }
                        hdrXslRow++;
                    }
                    lineItemCount++;
                }
                int functionXslRow = 0;
                // For a non-empty function name at a position, every search and replace pair of
                // that function is applied to that position's value. Each pass lowercases the
                // value before replacing, so matching ignores case and the result is lowercase
                // apart from the replacement text. Example: Net 30 with the pair net to N becomes
                // N 30.
                foreach (XmlNode header in FunctionsNodes)
                {

                    // To get the column data   
                    // Escaping with first 3 nodes which is <?xml version="1.0" encoding="UTF-8"?><xsl:stylesheet version="1.0"  
                    if (functionsCount > 2)
                    {
                        if (header.InnerText != string.Empty)
                        {
                            //function For Import
                            DataTable dtFunctionDetails = new DataTable();
                            dtFunctionDetails = FetchFunctionDetails(header.InnerText);
                            if (dtFunctionDetails.Rows.Count > 0)
                            {
                                for (int i = 0; i < dtFunctionDetails.Rows.Count; i++)
                                {
                                    string functionSearch = dtFunctionDetails.Rows[i][0].ToString();
                                    string functionReplace = dtFunctionDetails.Rows[i][1].ToString();
                                    string functionStringToReplace = hdrRowData[functionXslRow].ToString();

                                    functionStringToReplace = functionStringToReplace.ToLower().Replace(functionSearch.ToLower(), functionReplace);
                                    hdrRowData[functionXslRow] = functionStringToReplace;
                                }
                            }

                        }
                        functionXslRow++;
                    }
                    functionsCount++;
                }
                // Empty positions are dropped and the rest are packed in order, filling the
                // columns from left to right. Example: A, empty, B becomes the two-value row A, B.
                int nullCount = 0;
                for (int i = 0; i < hdrRowData.Length; i++)
                {
                    if (hdrRowData[i].ToString() != string.Empty)
                    {
                        nullCount++;
                    }
                }
                object[] rowData = new object[nullCount];
                int actual = 0;
                for (int i = 0; i < hdrRowData.Length; i++)
                {
                    if (hdrRowData[i].ToString() != string.Empty)
                    {
                        rowData[actual] = hdrRowData[i];
                        actual++;
                    }
                }
                //LoadDataRow:creates or overwrites the data to the new data table. 
                dt.LoadDataRow(rowData, true);

                // LoadDataRow with acceptChanges true adds the row in the unchanged state; the
                // freshly created table has no primary key, so the call adds a new row rather than
                // updating one.
                return dt;
            }
        }
    }


}
