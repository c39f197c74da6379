/*
 * Reads lists of account names, tax codes, card names, job entries, account numbers and items from
 * the connected MYOB company file through the shared MYOBConnection. It also keeps
 * per-company-file default account settings in a Settings.xml file. Every list method runs one SQL
 * query and returns null when the query yields no DataSet or no rows; otherwise it copies the
 * first column of each row as a string, some lists with a leading "<None>" choice. The settings
 * methods locate Settings.xml under the startup folder, moved to a public documents folder by an
 * OS check, and look under the root's ItemSettings element for a MYOB block whose File text equals
 * CommonUtilities' current company file. SaveAccountSettings calls IsExists first to choose
 * between editing that block and appending a new one, and GetMYOBAccountsSettings reads the block
 * back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using BriveVel;
using Xcel = Microsoft.Office.Interop.Excel;
using System.Data.SqlClient;

namespace MYOBEntities
{
    /// <summary>
    /// Each instance carries one settings record in its properties. The list and settings methods
    /// read no instance fields, so they behave the same whether called on the shared instance or on
    /// a new one.
    /// </summary>
    public class MYOBAccounts
    {
        #region Private Members
        /// <summary>
        /// Backing field for GetInstance. It is created on the first call and then returned
        /// unchanged for the life of the process.
        /// </summary>
        private static MYOBAccounts m_MYOBAccounts;
        private string m_fileName;
        private string m_TaxCode;
        private string m_IncomeAccount;
        private string m_ExpenseAccount;
        private string m_AssetAccount;
        private string IsInventory;
        #endregion
        #region Constructor
        public MYOBAccounts()
        {
        }
        #endregion

        #region Properties
        public string File
        {
            get { return m_fileName; }
            set { m_fileName = value; }
        }
        public string TaxCode
        {
            get { return m_TaxCode; }
            set { m_TaxCode = value; }
        }
        public string IncomeAccount
        {
            get { return m_IncomeAccount; }
            set { m_IncomeAccount = value; }
        }
        public string ExpenseAccount
        {
            get { return m_ExpenseAccount; }
            set { m_ExpenseAccount = value; }
        }
        public string AssetAccount
        {
            get { return m_AssetAccount; }
            set { m_AssetAccount = value; }
        }
        public String IsInventoryitem
        {
            get { return IsInventory; }
            set { IsInventory = value; }
        }
        #endregion

        #region Factory
        /// <summary>
        /// Creates the shared instance lazily on the first call; later calls return the same
        /// object. GetMYOBAccountsSettings returns a separate new instance, so settings it reads
        /// never appear on this shared one.
        /// </summary>
        public static MYOBAccounts GetInstance()
        {
            if (m_MYOBAccounts == null)
            {
                m_MYOBAccounts = new MYOBAccounts();
            }
            return m_MYOBAccounts;
        }
        #endregion

        #region GetSalesTaxCodeList
        /// <summary>
        /// Returns the distinct tax codes that at least one item uses as its selling tax code,
        /// joined on SELLTAXCODEID. Unlike GetTaxCodeList there is no "&lt;None&gt;" entry, so
        /// index 0 is a real code.
        /// </summary>
        public object[] GetSalesTaxCodeList()
        {
            DataSet objData = null;
            objData = MYOBConnection.GetInstance().GetData("SELECT DISTINCT T.TAXCODE FROM TAXCODES T JOIN ITEMS I ON I.SELLTAXCODEID = T.TAXCODEID");
            if (objData == null)
            {
                return null;
            }
            // An empty result is reported as null rather than as an empty array, so callers must
            // check for null in both cases.
            if (objData.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            // One slot per row. Each value goes through ToString, so a DBNull cell becomes an
            // empty string.
            object[] taxcode = new object[objData.Tables[0].Rows.Count];
            for (int iCount = 0; iCount < objData.Tables[0].Rows.Count; iCount++)
            {
                taxcode[iCount] = objData.Tables[0].Rows[iCount][0].ToString();
            }
            objData.Dispose();
            return taxcode;
        }
        #endregion

        #region GetAssetAccountList
        /// <summary>
        /// Returns, by name, the active accounts (ISINACTIVE 'N') whose classification description
        /// is 'Asset' and whose ACCOUNTTYPEID is 'D' or 'B', in whatever order the query yields
        /// them.
        /// </summary>
        public object[] GetAssetAccountList()
        {
            DataSet objData = null;
            objData = MYOBConnection.GetInstance().GetData("SELECT ACCOUNTS.ACCOUNTNAME FROM ACCOUNTS JOIN ACCOUNTCLASSIFICATION ON ACCOUNTS.ACCOUNTCLASSIFICATIONID = ACCOUNTCLASSIFICATION.ACCOUNTCLASSIFICATIONID WHERE ACCOUNTCLASSIFICATION.DESCRIPTION='Asset' AND ACCOUNTS.ISINACTIVE='N' AND ACCOUNTS.ACCOUNTTYPEID IN ('D','B')");
            if (objData == null)
            {
                return null;
            }
            if (objData.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            object[] assets = new object[objData.Tables[0].Rows.Count];
            for (int iCount = 0; iCount < objData.Tables[0].Rows.Count; iCount++)
            {
                assets[iCount] = objData.Tables[0].Rows[iCount][0].ToString();
            }
            objData.Dispose();
            return assets;
        }
        #endregion

        #region GetIncomeAccountList
        /// <summary>
        /// Same query and shape as GetAssetAccountList, with the classification description
        /// 'Income'; there is no "&lt;None&gt;" entry.
        /// </summary>
        public object[] GetIncomeAccountList()
        {
            DataSet objData = null;
            objData = MYOBConnection.GetInstance().GetData("SELECT ACCOUNTS.ACCOUNTNAME FROM ACCOUNTS JOIN ACCOUNTCLASSIFICATION ON ACCOUNTS.ACCOUNTCLASSIFICATIONID = ACCOUNTCLASSIFICATION.ACCOUNTCLASSIFICATIONID WHERE ACCOUNTCLASSIFICATION.DESCRIPTION='Income' AND ACCOUNTS.ISINACTIVE='N' AND ACCOUNTS.ACCOUNTTYPEID IN ('D','B')");
            if (objData == null)
            {
                return null;
            }
            if (objData.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            object[] incomeAccounts = new object[objData.Tables[0].Rows.Count];
            for (int iCount = 0; iCount < objData.Tables[0].Rows.Count; iCount++)
            {
                incomeAccounts[iCount] = objData.Tables[0].Rows[iCount][0].ToString();
            }
            objData.Dispose();
            return incomeAccounts;
        }
        #endregion

        #region GetExpenseAccountList
        /// <summary>
        /// Same query and shape as GetAssetAccountList, with the classification description
        /// 'Expense'.
        /// </summary>
        public object[] GetExpenseAccountList()
        {
            DataSet objData = null;
            objData = MYOBConnection.GetInstance().GetData("SELECT ACCOUNTS.ACCOUNTNAME FROM ACCOUNTS JOIN ACCOUNTCLASSIFICATION ON ACCOUNTS.ACCOUNTCLASSIFICATIONID = ACCOUNTCLASSIFICATION.ACCOUNTCLASSIFICATIONID WHERE ACCOUNTCLASSIFICATION.DESCRIPTION='Expense' AND ACCOUNTS.ISINACTIVE='N' AND ACCOUNTS.ACCOUNTTYPEID IN ('D','B')");
            if (objData == null)
            {
                return null;
            }
            if (objData.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            object[] rExpenseAccounts = new object[objData.Tables[0].Rows.Count];
            for (int iCount = 0; iCount < objData.Tables[0].Rows.Count; iCount++)
            {
                rExpenseAccounts[iCount] = objData.Tables[0].Rows[iCount][0].ToString();
            }
            objData.Dispose();
            return rExpenseAccounts;
        }
        #endregion

        #region SaveAccountSettings
        /// <summary>
        /// objAccounts is read by position: [0] tax code, [1] income account, [2] expense account,
        /// [3] asset account and [4] company file name, the last used only when a new block is
        /// created. IsExists runs outside any try block, so a missing or malformed Settings.xml
        /// throws to this method's caller, while the two writers catch their own errors.
        /// </summary>
        public string SaveAccountSettings(object[] objAccounts)
        {
            string strResult = string.Empty;
            if (IsExists())
            {
                strResult = UpdateAccountSettings(objAccounts);
            }
            else
            {
                strResult = CreateNewAccountSettings(objAccounts);
            }
            return strResult;
        }
        #endregion

        #region IsExists
        /// <summary>
        /// Returns true as soon as any MYOB block, under any direct ItemSettings child of the root,
        /// has a File child matching the current company file. It scans every ItemSettings element,
        /// not just the first.
        /// </summary>
        public bool IsExists()
        {
            string strFilepath = System.Windows.Forms.Application.StartupPath;
            strFilepath = strFilepath + "\\Settings.xml";
            // To change the path
            try
            {
                // If the startup path contains "Program Files", that segment is swapped for a
                // public documents folder. For example, "C:\Program Files\App\Settings.xml"
                // becomes "C:\Users\Public\Documents\App\Settings.xml", or uses "Documents and
                // Settings\All Users\Documents" when OSName contains "XP". An exception while
                // reading OSName is swallowed and the unchanged path is used. The same block is
                // repeated in each settings method, so all of them must change together to keep
                // pointing at one file.
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    strFilepath = strFilepath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    strFilepath = strFilepath.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch { }
            // End of change the path
            XmlDocument xdoc = new XmlDocument();
            // Clearing XmlResolver stops Load from fetching external DTDs or entities referenced
            // by the settings file.
            xdoc.XmlResolver = null;
            // Load throws if the file is missing or is not well-formed XML, and nothing in this
            // method catches that.
            xdoc.Load(strFilepath);
            XmlNode nodeReqDoc = xdoc.DocumentElement;

            // Only direct children of the root are examined, so an ItemSettings element nested any
            // deeper is not found.
            for (int iCountIStngs = 0; iCountIStngs < nodeReqDoc.ChildNodes.Count; iCountIStngs++)
            {
                if (nodeReqDoc.ChildNodes.Item(iCountIStngs).Name == "ItemSettings")
                {
                    XmlNodeList nodeSetting = nodeReqDoc.ChildNodes.Item(iCountIStngs).ChildNodes;

                    foreach (XmlNode nodeMyob in nodeSetting)
                    {
                        if (nodeMyob.Name == "MYOB")
                        {
                            foreach (XmlNode node in nodeMyob.ChildNodes)
                            {
                                // Each File child of the block is tested, so a block with several
                                // File children matches if any one of them does.
                                if (node.Name == "File")
                                {
                                    if (IsFileExist(node) == true)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }
        #endregion

        #region IsFileExist
        /// <summary>
        /// Uses C# string equality, which is exact and case-sensitive. Two differently cased or
        /// differently written paths to the same company file do not match.
        /// </summary>
        private bool IsFileExist(XmlNode fileNode)
        {
            // An empty File element (settings saved while connected through a DSN, which names no
            // company file) matches an empty company file.
            if (fileNode.InnerText == CommonUtilities.GetInstance().MyobCompanyFile)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region CreateNewAccountSettings
        /// <summary>
        /// Appends a new MYOB block under the first direct ItemSettings child of the root, with
        /// children in the order File, TaxCode, IncomeAccount, ExpenseAccount, AssetAccount, then
        /// saves the document. If no ItemSettings element exists, nothing is appended but the file
        /// is still saved.
        /// </summary>
        private string CreateNewAccountSettings(object[] objAccounts)
        {
            string strFilepath = string.Empty;
            string strResult = string.Empty;
            try
            {
                strFilepath = System.Windows.Forms.Application.StartupPath;
                strFilepath = strFilepath + "\\Settings.xml";
                // To change the path
                try
                {
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    {
                        strFilepath = strFilepath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    }
                    else
                    {
                        strFilepath = strFilepath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                }
                catch { }
                // End of change the path

                XmlDocument xdoc = new XmlDocument();
                xdoc.XmlResolver = null;
                xdoc.Load(strFilepath);
                XmlNode nodeRequiredDoc = xdoc.DocumentElement;

                for (int iCountIStngs = 0; iCountIStngs < nodeRequiredDoc.ChildNodes.Count; iCountIStngs++)
                {
                    if (nodeRequiredDoc.ChildNodes.Item(iCountIStngs).Name == "ItemSettings")
                    {
                        XmlNode nodeSettings = nodeRequiredDoc.ChildNodes.Item(iCountIStngs).AppendChild(xdoc.CreateElement("MYOB"));
                        // File comes from objAccounts[4] and the other values from [0] to [3].
                        // Fewer than five elements, or a null element, throws, and the catch below
                        // logs it.
                        nodeSettings.AppendChild(xdoc.CreateElement("File")).InnerText = objAccounts[4].ToString();
                        nodeSettings.AppendChild(xdoc.CreateElement("TaxCode")).InnerText = objAccounts[0].ToString();
                        nodeSettings.AppendChild(xdoc.CreateElement("IncomeAccount")).InnerText = objAccounts[1].ToString();
                        nodeSettings.AppendChild(xdoc.CreateElement("ExpenseAccount")).InnerText = objAccounts[2].ToString();
                        nodeSettings.AppendChild(xdoc.CreateElement("AssetAccount")).InnerText = objAccounts[3].ToString();
                        // Stopping after the first ItemSettings element adds exactly one new block
                        // per call, even when the root holds several ItemSettings elements.
                        break;
                    }
                }
                // Save rewrites the whole file from the in-memory document, at the same adjusted
                // path it was loaded from.
                xdoc.Save(strFilepath);
                // Success and failure both return the text for the same message code, so the
                // result alone does not tell the caller whether the save happened; the error log
                // does.
                strResult = MessageCodes.GetValue("Zed Axis MSG094").ToString();
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, not its type or stack trace.
                CommonUtilities.WriteErrorLog(ex.Message);
                strResult = MessageCodes.GetValue("Zed Axis MSG094").ToString();
            }
            return strResult;
        }
        #endregion

        #region UpdateAccountSettings
        /// <summary>
        /// Overwrites TaxCode, IncomeAccount, ExpenseAccount and AssetAccount in the matching MYOB
        /// block, using objAccounts[0] to [3]; the File text is left as it is. If no block matches,
        /// the document is saved unchanged and the same message text is returned.
        /// </summary>
        private string UpdateAccountSettings(object[] objAccounts)
        {
            string strFilepath = string.Empty;
            string strResult = string.Empty;
            try
            {
                strFilepath = System.Windows.Forms.Application.StartupPath;
                strFilepath = strFilepath + "\\Settings.xml";
                // To change the path
                try
                {
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    {
                        strFilepath = strFilepath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    }
                    else
                    {
                        strFilepath = strFilepath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                }
                catch { }
                // End of change the path
                XmlDocument xdoc = new XmlDocument();
                xdoc.XmlResolver = null;
                xdoc.Load(strFilepath);
                XmlNode nodeReqDoc = xdoc.DocumentElement;
                for (int iCount = 0; iCount < nodeReqDoc.ChildNodes.Count; iCount++)
                {
                    if (nodeReqDoc.ChildNodes.Item(iCount).Name == "ItemSettings")
                    {
                        XmlNodeList nodeSetting = nodeReqDoc.ChildNodes.Item(iCount).ChildNodes;

                        foreach (XmlNode nodeMyob in nodeSetting)
                        {
                            // nodeMyob["File"] gives the first child element named File, and the
                            // block is chosen only when that first File child matches the current
                            // company file.
                            if (nodeMyob.Name == "MYOB" && IsFileExist(nodeMyob["File"]))
                            {
                                foreach (XmlNode node in nodeMyob.ChildNodes)
                                {
                                    if (node.Name == "File")
                                    {
                                        if (IsFileExist(node) == false)
                                        {
                                            break;
                                        }
                                    }
                                    // Only child elements already present in the block are
                                    // overwritten; a missing TaxCode or account element is not
                                    // created.
                                    if (node.Name == "TaxCode")
                                    {
                                        node.InnerText = objAccounts[0].ToString();
                                    }
                                    if (node.Name == "IncomeAccount")
                                    {
                                        node.InnerText = objAccounts[1].ToString();
                                    }
                                    if (node.Name == "ExpenseAccount")
                                    {
                                        node.InnerText = objAccounts[2].ToString();
                                    }
                                    if (node.Name == "AssetAccount")
                                    {
                                        node.InnerText = objAccounts[3].ToString();
                                    }
                                }
                                // Only the MYOB block of the current company file is
                                // updated.
                                break;
                            }
                        }
                        // Later ItemSettings elements are never searched, because the loop ends
                        // after the first one whether or not a block matched.
                        break;
                    }
                }
                xdoc.Save(strFilepath);
                strResult = MessageCodes.GetValue("Zed Axis MSG094").ToString();
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                strResult = MessageCodes.GetValue("Zed Axis MSG094").ToString();
            }
            return strResult;
        }
        #endregion

        #region GetMYOBAccountsSettings
        /// <summary>
        /// Builds a new MYOBAccounts from the matching block, setting TaxCode, IncomeAccount,
        /// ExpenseAccount and AssetAccount from their child text; File and IsInventoryitem stay
        /// null. Any exception, such as a missing or unreadable Settings.xml, yields null. A file
        /// without a matching block yields an object whose properties are all null.
        /// </summary>
        public MYOBAccounts GetMYOBAccountsSettings()
        {
            MYOBAccounts MYOBAccounts_List = new MYOBAccounts();
            string strFilepath;
            XmlDocument xdoc;
            XmlNode nodeRequiredDoc;
            int iCount;
            XmlNodeList nodeSetting;
            try
            {
                strFilepath = System.Windows.Forms.Application.StartupPath;
                strFilepath = strFilepath + "\\Settings.xml";
                // To change the path
                try
                {
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    {
                        strFilepath = strFilepath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    }
                    else
                    {
                        strFilepath = strFilepath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                }
                catch { }
                // End of change the path

                xdoc = new XmlDocument();
                xdoc.XmlResolver = null;
                xdoc.Load(strFilepath);
                nodeRequiredDoc = xdoc.DocumentElement;
                for (iCount = 0; iCount < nodeRequiredDoc.ChildNodes.Count; iCount++)
                {
                    if (nodeRequiredDoc.ChildNodes.Item(iCount).Name == "ItemSettings")
                    {
                        nodeSetting = nodeRequiredDoc.ChildNodes.Item(iCount).ChildNodes;
                        foreach (XmlNode nodeMyob in nodeSetting)
                        {
                            // Matches the same way as UpdateAccountSettings: within the first
                            // direct ItemSettings child, the first MYOB block whose first File
                            // child equals the current company file.
                            if (nodeMyob.Name == "MYOB" && IsFileExist(nodeMyob["File"]))
                            {
                                foreach (XmlNode node in nodeMyob.ChildNodes)
                                {
                                    if (node.Name == "File")
                                    {
                                        if (IsFileExist(node) == false)
                                        {
                                            break;
                                        }
                                    }
                                    if (node.Name == "TaxCode")
                                    {
                                        MYOBAccounts_List.TaxCode = node.InnerText;
                                    }
                                    if (node.Name == "IncomeAccount")
                                    {
                                        MYOBAccounts_List.IncomeAccount = node.InnerText;
                                    }
                                    if (node.Name == "ExpenseAccount")
                                    {
                                        MYOBAccounts_List.ExpenseAccount = node.InnerText;
                                    }
                                    if (node.Name == "AssetAccount")
                                    {
                                        MYOBAccounts_List.AssetAccount = node.InnerText;
                                    }
                                }
                                // Only the MYOB block of the current company file is read; with
                                // none, the returned object keeps null properties.
                                break;
                            }
                        }
                        break;
                    }
                }
                // An empty ItemSettings element, or no ItemSettings element at all, still reaches
                // here and returns the object with null properties.
                return MYOBAccounts_List;
            }
            catch
            {
                return null;
            }
        }
        #endregion

        #region GetBankAccountList
        /// <summary>
        /// Returns the names of accounts whose SUBACCOUNTCLASSIFICATIONID is 'B' or 'CC'. Unlike
        /// the asset, income and expense lists, inactive accounts are not filtered out, and there
        /// is no "&lt;None&gt;" entry.
        /// </summary>
        public object[] GetBankAccountList()
        {
            DataSet objData = null;
            objData = MYOBConnection.GetInstance().GetData("SELECT ACCOUNTNAME FROM ACCOUNTS WHERE SUBACCOUNTCLASSIFICATIONID IN ('B','CC')");
            if (objData == null)
            {
                return null;
            }
            if (objData.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            object[] banks = new object[objData.Tables[0].Rows.Count];
            for (int iCount = 0; iCount < objData.Tables[0].Rows.Count; iCount++)
            {
                banks[iCount] = objData.Tables[0].Rows[iCount][0].ToString();
            }
            objData.Dispose();
            return banks;
        }
        #endregion

        #region GetCardNamesList
        /// <summary>
        /// Returns every card name with "&lt;None&gt;" at index 0, so the array is one longer than
        /// the row count: three cards give a four-element array with the names at indexes 1 to 3.
        /// With no cards the method returns null rather than an array holding only "&lt;None&gt;".
        /// </summary>
        public object[] GetCardNamesList()
        {
            DataSet objData = null;
            objData = MYOBConnection.GetInstance().GetData("SELECT NAME FROM CARDS");
            if (objData == null)
            {
                return null;
            }
            if (objData.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            object[] cards = new object[objData.Tables[0].Rows.Count + 1];
            cards.SetValue("<None>", 0);
            for (int iCount = 0; iCount < objData.Tables[0].Rows.Count; iCount++)
            {
                cards[iCount + 1] = objData.Tables[0].Rows[iCount][0].ToString();
            }
            objData.Dispose();
            return cards;
        }
        #endregion

        #region GetCustomerList
        /// <summary>
        /// Returns the non-header job rows (ISHEADER 'N'), each built as JOBNUMBER, two spaces,
        /// then JOBNAME; for example, number "J1" and name "Fitout" give "J1  Fitout". Index 0 is
        /// "&lt;None&gt;", as in GetCardNamesList.
        /// </summary>
        public object[] GetCustomerList()
        {
            DataSet objData = null;
            objData = MYOBConnection.GetInstance().GetData("SELECT JOBNUMBER + '  ' + JOBNAME FROM JOBS WHERE ISHEADER = 'N'");
            if (objData == null)
            {
                return null;
            }
            if (objData.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            object[] customers = new object[objData.Tables[0].Rows.Count + 1];
            customers.SetValue("<None>", 0);
            for (int iCount = 0; iCount < objData.Tables[0].Rows.Count; iCount++)
            {
                customers[iCount + 1] = objData.Tables[0].Rows[iCount][0].ToString();
            }
            objData.Dispose();
            return customers;
        }
        #endregion

        #region GetTaxCodeList
        /// <summary>
        /// Returns all tax codes, not only those items use for selling as in GetSalesTaxCodeList,
        /// with "&lt;None&gt;" placed at index 0.
        /// </summary>
        public object[] GetTaxCodeList()
        {
            DataSet objData = null;
            objData = MYOBConnection.GetInstance().GetData("SELECT TAXCODE FROM TAXCODES");
            if (objData == null)
            {
                return null;
            }
            if (objData.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            object[] taxcodes = new object[objData.Tables[0].Rows.Count + 1];
            taxcodes.SetValue("<None>", 0);
            for (int iCount = 0; iCount < objData.Tables[0].Rows.Count; iCount++)
            {
                taxcodes[iCount + 1] = objData.Tables[0].Rows[iCount][0].ToString();
            }
            objData.Dispose();
            return taxcodes;
        }
        #endregion

        #region GetAccountList
        /// <summary>
        /// Returns the accounts with a non-zero TAXCODEID, ordered by ACCOUNTNUMBER and formatted
        /// as number, two spaces, name; for example, "100" and "Cash" give "100  Cash".
        /// "&lt;None&gt;" is inserted at index 0 after the loop, shifting every entry up by one. A
        /// caller mapping a selected index back to a query row must therefore subtract one.
        /// </summary>
        public List<string> GetAccountList()
        {
            DataSet objData = null;
            objData = MYOBConnection.GetInstance().GetData("SELECT ACCOUNTNUMBER + '  ' + ACCOUNTNAME FROM ACCOUNTS WHERE TAXCODEID != 0 ORDER BY ACCOUNTNUMBER");
            if (objData == null)
            {
                return null;
            }
            if (objData.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            // The capacity equals the row count, so the later Insert of "<None>" makes the list
            // grow once.
            List<string> accounts = new List<string>(objData.Tables[0].Rows.Count);

            for (int iCount = 0; iCount < objData.Tables[0].Rows.Count; iCount++)
            {
                accounts.Add(objData.Tables[0].Rows[iCount][0].ToString());
            }
            accounts.Insert(0, "<None>");
            objData.Dispose();
            return accounts;
        }
        #endregion

        #region GetAccountNumberList
        /// <summary>
        /// Returns every account number with no filter and no ORDER BY, so the order is whatever
        /// the database returns. "&lt;None&gt;" is inserted at index 0, as in GetAccountList.
        /// </summary>
        public List<string> GetAccountNumberList()
        {
            DataSet objData = null;
            objData = MYOBConnection.GetInstance().GetData("SELECT ACCOUNTNUMBER FROM ACCOUNTS");
            if (objData == null)
            {
                return null;
            }
            if (objData.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            List<string> accounts = new List<string>(objData.Tables[0].Rows.Count);

            for (int iCount = 0; iCount < objData.Tables[0].Rows.Count; iCount++)
            {
                accounts.Add(objData.Tables[0].Rows[iCount][0].ToString());
            }
            accounts.Insert(0, "<None>");
            objData.Dispose();
            return accounts;
        }
        #endregion

        #region GetItemList
        /// <summary>
        /// Returns items formatted as ITEMNUMBER, two spaces, ITEMNAME. Unlike the other methods
        /// that return List&lt;string&gt;, this one adds no "&lt;None&gt;" entry, so index 0 is the
        /// first item.
        /// </summary>
        public List<string> GetItemList()
        {
            DataSet objData = null;
            objData = MYOBConnection.GetInstance().GetData("SELECT ITEMNUMBER + '  ' + ITEMNAME FROM ITEMS");
            if (objData == null)
            {
                return null;
            }
            if (objData.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            List<string> items = new List<string>(objData.Tables[0].Rows.Count);
            for (int iCount = 0; iCount < objData.Tables[0].Rows.Count; iCount++)
            {
                items.Add(objData.Tables[0].Rows[iCount][0].ToString());
            }
            objData.Dispose();
            return items;
        }
        #endregion
    }
}
