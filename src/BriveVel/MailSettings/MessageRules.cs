/*
 * Holds one mail message rule, saves it to a MySQL database through SQL templates, and offers
 * static lookups for trading partners, service names and message statuses. The loader methods
 * store their query result in static tables shared by all instances, and the id and name lookups
 * only scan those tables, so a loader must succeed before its lookups run. GetSuccessMessageStatus
 * and GetMessageStatus fill the same table. Saving picks one of two templates by the rule id. Two
 * further methods read Settings.xml from a public documents folder to check whether a transaction
 * type suits the accounting software that a named mapping is set up for.
 */
using System;
using System.Data;
using BriveVel;
using DBConnection;

namespace BriveVel.MailSettings
{
    /// <summary>
    /// Description for MessageRules
    /// </summary>
    class MessageRules
    {
        private long m_RuleId;
        private string m_Name;
        private string m_TradingPartner;
        private string m_MsgExactMatch;
        private string m_MsgSpecificWordMatch;
        private string m_FileExactMatch;
        private string m_FileSpecificWordMatch;
        private string m_TransactionType;
        private string m_UseMapping;
        private string m_SuccessStatus;
        private string m_ErrorStatus;
        /// <summary>
        /// Set by the full constructor to "Active" or "NotActive", not to the raw flag passed in.
        /// </summary>
        private string m_RuleStatus;
        private bool m_SoundChime;
        private bool m_SoundAlarm;
        /// <summary>
        /// These static tables start as null and are filled only by the loader methods below; a
        /// failed load keeps the previous table.
        /// </summary>
        private static DataTable m_dtTradingPartner;
        private static DataTable m_serviceName;
        /// <summary>
        /// Filled by both GetSuccessMessageStatus and GetMessageStatus, so the success-status
        /// lookups scan whichever of the two ran last.
        /// </summary>
        private static DataTable m_dtSuccessStatus;
        private static DataTable m_dtErrorStatus;
        /// <summary>
        /// Assigned only by the single-string constructor.
        /// </summary>
        private string m_ConnectedSoftware;

        /// <summary>
        /// Constructor
        /// </summary>
        public MessageRules(long RuleId, string Name, string TradingPartner, string MsgExactMatch, string MsgSpecificWordMatch, string FileExactMatch, string FileSpecificWordMatch, string TransactionType, string UseMapping, string SuccessStatus, string ErrorStatus, string RuleStatus, bool Chime, bool Alarm)
        {
            m_RuleId = RuleId;
            m_Name = Name;
            m_TradingPartner = TradingPartner;
            m_MsgExactMatch = MsgExactMatch;
            m_MsgSpecificWordMatch = MsgSpecificWordMatch;
            m_FileExactMatch = FileExactMatch;
            m_FileSpecificWordMatch = FileSpecificWordMatch;
            m_TransactionType = TransactionType;
            m_UseMapping = UseMapping;
            m_SuccessStatus = SuccessStatus;
            m_ErrorStatus = ErrorStatus;
            // Exact, case-sensitive test: "True" gives "Active", while "true", "1" or null all
            // give "NotActive".
            if (RuleStatus == "True")
                m_RuleStatus = "Active";
            else
                m_RuleStatus = "NotActive";
            m_SoundChime = Chime;
            m_SoundAlarm = Alarm;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public MessageRules()
        {
        }

        /// <summary>
        /// Sets only the connected software name; the rule fields keep their defaults, so m_RuleId
        /// is 0, and a save from such an instance takes the SQ044 branch.
        /// </summary>
        public MessageRules(string strConnectedSoftware)
        {
            // Because ToString is called on the argument, a null argument throws
            // NullReferenceException here.
            m_ConnectedSoftware = strConnectedSoftware.ToString();
        }

        /// <summary>
        /// MySqlHelper.EscapeString escapes characters such as quotes and backslashes so that a
        /// value placed inside a quoted literal cannot end it; null stays null, which string.Format
        /// then writes as an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : MySql.Data.MySqlClient.MySqlHelper.EscapeString(value);
        }

        /// <summary>
        /// Compares to objects to check all the common details
        /// and if matches than return TRUE else FALSE.
        /// </summary>
        public bool Equal(MessageRules msgRules)
        {
            if (msgRules == null)
                return false;
            // Fields are compared in declaration order with ordinal, case-sensitive string Equals,
            // and the first difference returns false. m_RuleStatus, the chime and alarm flags and
            // the connected software are not compared. Each string field of this instance must be
            // non-null because Equals is called on it, while a null field in msgRules just
            // compares unequal.
            if (m_RuleId.Equals(msgRules.m_RuleId))
            {
                if (m_Name.Equals(msgRules.m_Name))
                {
                    if (m_TradingPartner.Equals(msgRules.m_TradingPartner))
                    {
                        if (m_MsgExactMatch.Equals(msgRules.m_MsgExactMatch))
                        {
                            if (m_MsgSpecificWordMatch.Equals(msgRules.m_MsgSpecificWordMatch))
                            {
                                if (m_FileExactMatch.Equals(msgRules.m_FileExactMatch))
                                {
                                    if (m_FileSpecificWordMatch.Equals(msgRules.m_FileSpecificWordMatch))
                                    {
                                        if (m_TransactionType.Equals(msgRules.m_TransactionType))
                                        {
                                            if (m_UseMapping.Equals(msgRules.m_UseMapping))
                                            {
                                                if (m_SuccessStatus.Equals(msgRules.m_SuccessStatus))
                                                {
                                                    if (m_ErrorStatus.Equals(msgRules.m_ErrorStatus))
                                                    {
                                                        // Reached only when the id and all ten string fields
                                                        // match.
                                                        return true;
                                                    }
                                                    else
                                                        return false;
                                                }
                                                else
                                                    return false;
                                            }
                                            else
                                                return false;
                                        }
                                        else
                                            return false;
                                    }
                                    else
                                        return false;
                                }
                                else
                                    return false;
                            }
                            else
                                return false;
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Returns the datatable containing trading partners.
        /// </summary>
        public static DataTable GetTradingPartner()
        {
            string strQuery = SQLQueries.Queries.SQ041;

            try
            {
                DataSet ds = MySqlDataAcess.ExecuteDataset(strQuery);
                // Replaces the static table that GetTradingPartnerId and GetTradingPartnerEmailId
                // scan.
                m_dtTradingPartner = ds.Tables[0];
            }
            catch (Exception ex)
            {

                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                // On any failure, including a result with no tables, the static table is left as
                // it was, and that older table is returned, or null if none was ever loaded.
                return m_dtTradingPartner;
            }
            return m_dtTradingPartner;
        }

        /// <summary>
        /// Returns the datatable containing Service Id.
        /// </summary>
        public static DataTable GetServiceName()
        {
            string strQuery = SQLQueries.Queries.SQMServiceName;

            try
            {
                DataSet ds = MySqlDataAcess.ExecuteDataset(strQuery);
                m_serviceName = ds.Tables[0];
            }
            catch (Exception ex)
            {

                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                // As with the trading partner loader, a failure returns the previously stored
                // table or null.
                return m_serviceName;
            }
            return m_serviceName;
        }

        /// <summary>
        /// Returns the Id of the specified trading partner from the local datatable,
        /// if not present returns 0.
        /// </summary>
        public static int GetTradingPartnerId(string tradingPartnerEmailId)
        {
            int ID = 0;
            // Reads only the stored table and never queries the database, so GetTradingPartner
            // must have succeeded first; while the table is null this loop throws.
            foreach (DataRow dr in m_dtTradingPartner.Rows)
            {
                // Exact, case-sensitive match on the EmailID column, and the first matching row
                // wins. Example: two rows with the same address and ids 3 and 7 give 3, and an
                // address found in no row gives 0.
                if (dr[TradingPartnerColumns.EmailID.ToString()].ToString() == tradingPartnerEmailId)
                {
                    ID = System.Convert.ToInt32(dr[TradingPartnerColumns.TradingPartnerID.ToString()]);
                    break;
                }
            }
            return ID;
        }

        /// <summary>
        /// Returns the emailID of the specified trading partner from the local datatable,
        /// </summary>
        public static string GetTradingPartnerEmailId(int Id)
        {
            string emailId = string.Empty;
            foreach (DataRow dr in m_dtTradingPartner.Rows)
            {
                // Each row's id column is converted to int before comparing; when no row matches,
                // the empty string is returned.
                if (System.Convert.ToInt32(dr[TradingPartnerColumns.TradingPartnerID.ToString()]) == Id)
                {
                    emailId = dr[TradingPartnerColumns.EmailID.ToString()].ToString();
                    break;
                }
            }
            return emailId;
        }

        /// <summary>
        /// Returns the datatable containing Message Status.
        /// </summary>
        public static DataTable GetSuccessMessageStatus()
        {
            string strQuery = SQLQueries.Queries.SQ042;

            try
            {
                DataSet ds = MySqlDataAcess.ExecuteDataset(strQuery);
                // The same query, SQ042, is run by GetErrorMessageStatus into its own table.
                m_dtSuccessStatus = ds.Tables[0];
            }
            catch (Exception ex)
            {

                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return m_dtSuccessStatus;
            }
            return m_dtSuccessStatus;
        }

        /// <summary>
        /// Returns the datatable containing Message Status.
        /// </summary>
        public static DataTable GetMessageStatus()
        {
            string strQuery = SQLQueries.Queries.SQ054;

            try
            {
                DataSet ds = MySqlDataAcess.ExecuteDataset(strQuery);
                // Writes the same table as GetSuccessMessageStatus but from query SQ054, so the
                // success-status lookups then search this result instead.
                m_dtSuccessStatus = ds.Tables[0];
            }
            catch (Exception ex)
            {

                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return m_dtSuccessStatus;
            }
            return m_dtSuccessStatus;
        }

        /// <summary>
        /// Returns the Id of the Status from the local datatable,
        /// if not present returns 0.
        /// </summary>
        public static int GetSuccessMessageStatusId(string status)
        {
            int ID = 0;

            // Scans whichever table GetSuccessMessageStatus or GetMessageStatus loaded last. Names
            // must match exactly, and a name found in no row gives 0.
            foreach (DataRow dr in m_dtSuccessStatus.Rows)
            {
                if (dr[MessageStatusColumns.Name.ToString()].ToString() == status)
                {
                    ID = System.Convert.ToInt32(dr[MessageStatusColumns.StatusId.ToString()]);
                    break;
                }
            }
            return ID;
        }

        /// <summary>
        /// Returns the name of the specified Status Id from the local datatable,
        /// </summary>
        public static string GetSuccessMessageStatus(int Id)
        {
            string status = string.Empty;
            foreach (DataRow dr in m_dtSuccessStatus.Rows)
            {
                // Reverse of GetSuccessMessageStatusId over the same table; an id found in no row
                // gives the empty string.
                if (System.Convert.ToInt32(dr[MessageStatusColumns.StatusId.ToString()]) == Id)
                {
                    status = dr[MessageStatusColumns.Name.ToString()].ToString();
                    break;
                }
            }
            return status;
        }

        /// <summary>
        /// Returns the datatable containing Message Status.
        /// </summary>
        public static DataTable GetErrorMessageStatus()
        {
            // Runs the same SQ042 query as GetSuccessMessageStatus but keeps the result in the
            // separate error-status table, so loading one never changes the other's lookups.
            string strQuery = SQLQueries.Queries.SQ042;

            try
            {
                DataSet ds = MySqlDataAcess.ExecuteDataset(strQuery);
                m_dtErrorStatus = ds.Tables[0];
            }
            catch (Exception ex)
            {

                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return m_dtErrorStatus;
            }
            return m_dtErrorStatus;
        }

        /// <summary>
        /// Returns the Id of the Status from the local datatable,
        /// if not present returns 0.
        /// </summary>
        public static int GetErrorMessageStatusId(string status)
        {
            int ID = 0;

            // Needs GetErrorMessageStatus to have loaded the table first; names match exactly, and
            // 0 comes back when none match.
            foreach (DataRow dr in m_dtErrorStatus.Rows)
            {
                if (dr[MessageStatusColumns.Name.ToString()].ToString() == status)
                {
                    ID = System.Convert.ToInt32(dr[MessageStatusColumns.StatusId.ToString()]);
                    break;
                }
            }
            return ID;
        }

        /// <summary>
        /// Returns the name of the specified Status Id from the local datatable,
        /// </summary>
        public static string GetErrorMessageStatus(int Id)
        {
            string status = string.Empty;
            foreach (DataRow dr in m_dtErrorStatus.Rows)
            {
                // Reverse of GetErrorMessageStatusId; an unknown id gives the empty string.
                if (System.Convert.ToInt32(dr[MessageStatusColumns.StatusId.ToString()]) == Id)
                {
                    status = dr[MessageStatusColumns.Name.ToString()].ToString();
                    break;
                }
            }
            return status;
        }


        /// <summary>
        /// Save or Update the details regarding a message rule.
        /// </summary>
        public bool SaveMessageRuleDetails()
        {
            string strQuery = string.Empty;
            // An id of -1 selects SQ043, which gets thirteen arguments. Any other id, including 0
            // from the shorter constructors, selects SQ044, which also gets the id as argument
            // {13}. The ten strings are escaped. The status word is passed as is, and the two
            // bools are formatted as True or False.
            if (m_RuleId == -1)
                strQuery = string.Format(SQLQueries.Queries.SQ043, EscapeSql(m_Name), EscapeSql(m_TradingPartner), EscapeSql(m_MsgExactMatch), EscapeSql(m_MsgSpecificWordMatch), EscapeSql(m_FileExactMatch), EscapeSql(m_FileSpecificWordMatch), EscapeSql(m_TransactionType), EscapeSql(m_UseMapping), EscapeSql(m_SuccessStatus), EscapeSql(m_ErrorStatus), m_RuleStatus, m_SoundChime, m_SoundAlarm);
            else
                strQuery = string.Format(SQLQueries.Queries.SQ044, EscapeSql(m_Name), EscapeSql(m_TradingPartner), EscapeSql(m_MsgExactMatch), EscapeSql(m_MsgSpecificWordMatch), EscapeSql(m_FileExactMatch), EscapeSql(m_FileSpecificWordMatch), EscapeSql(m_TransactionType), EscapeSql(m_UseMapping), EscapeSql(m_SuccessStatus), EscapeSql(m_ErrorStatus), m_RuleStatus, m_SoundChime, m_SoundAlarm, m_RuleId);

            try
            {
                int result = MySqlDataAcess.ExecuteNonQuery(strQuery);
                // Success means at least one row was affected. Zero rows, for example an id that
                // matches nothing, returns false, just as an exception does.
                if (result > 0)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {

                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Returns the datatable containing list of message rules.
        /// </summary>
        public static DataSet GetMessageRulesDetails()
        {
            string strQuery = SQLQueries.Queries.SQ045;

            try
            {
                // Returned directly and not stored; null means the query failed and was logged.
                return MySqlDataAcess.ExecuteDataset(strQuery);
            }
            catch (Exception ex)
            {

                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Delete messages rule
        /// </summary>
        public static int DeleteMessageRuleByID(long ID)
        {
            // The id is a number formatted straight into the template, so it is not escaped.
            string strQuery = string.Format(SQLQueries.Queries.SQ046, ID);

            try
            {
                return MySqlDataAcess.ExecuteNonQuery(strQuery);
            }
            catch (Exception ex)
            {

                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                // A failure returns 0, the same value as a delete that matched no row.
                return 0;
            }
        }

        /// <summary>
        /// Check whether the name of the rule already exist or not.
        /// </summary>
        public static bool IsExistRule(string ruleName, long ID)
        {
            string strQuery = string.Empty;

            // Both the escaped name and the id are formatted into SQ047.
            strQuery = string.Format(SQLQueries.Queries.SQ047, EscapeSql(ruleName), ID);

            try
            {
                // Convert.ToInt32 turns a null scalar into 0, so an empty result reads as no
                // existing rule. An error also returns false, the same answer as not found.
                int result = Convert.ToInt32(MySqlDataAcess.ExecuteScaler(strQuery));
                if (result > 0)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {

                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return false;
            }
        }
        
        /// <summary>
        /// Returns the datatable containing list of active message rules.
        /// </summary>
        public static DataSet ActiveMessageRuleDetails()
        {
            string strQuery = SQLQueries.Queries.SQ050;

            try
            {
                return MySqlDataAcess.ExecuteDataset(strQuery);
            }
            catch (Exception ex)
            {

                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Returns true when the first mapping element whose first child's text equals mapping
        /// names MYOB or QuickBooks as its software and type is one of that software's import type
        /// names. A matching mapping with any other software name is passed over, and the search
        /// goes on.
        /// </summary>
        public bool MatchTypeWithMapping(string type, string mapping)
        {
            string path = string.Empty;
            path = System.Windows.Forms.Application.StartupPath;
            path += "\\Settings.xml";

            try
            {
                // When the OS name contains "XP", the Program Files part of the startup path
                // becomes the shared documents folder of that system, and otherwise
                // Users\Public\Documents. The replace is case-sensitive, so a path without
                // "Program Files" is left unchanged, and an error while reading the OS name leaves
                // the startup path as it was.
                if (CommonUtilities.GetInstance().OSName.Contains("XP") == true)
                {
                    path = path.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    path = path.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch (Exception ex)
            {
            }

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // With no resolver, the loader fetches no external DTDs or entities that the file
            // refers to.
            doc.XmlResolver = null;
            try
            {
                // A load failure is ignored; with no readable file, DocumentElement below is null
                // and the loop that follows throws to the caller.
                doc.Load(path);
            }
            catch (Exception ex)
            {
            }

            System.Xml.XmlNode node = doc.DocumentElement;
            // Only root children named UserMappings start the search, but GetElementsByTagName
            // runs on the whole document, so mapping elements anywhere count and are scanned again
            // for each such child.
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                if (node.ChildNodes.Item(i).Name == "UserMappings")
                {
                    System.Xml.XmlNodeList nodeList = doc.GetElementsByTagName("mapping");
                    for (int j = 0; j < nodeList.Count; j++)
                    {
                        // The first child holds the mapping name and the second holds the software
                        // name; the compare is exact.
                        if (nodeList[j].ChildNodes[0].InnerText == mapping)
                        {
                            string strSoftware = nodeList[j].ChildNodes[1].InnerText;
                            switch (strSoftware)
                            {
                                case "MYOB":
                                    // Enum ToString gives the member name, so type must be exactly
                                    // "MYOBInvoice", "MYOBOrder" or "MYOBQuote".
                                    if (MYOBImportType.MYOBInvoice.ToString().Equals(type) || MYOBImportType.MYOBOrder.ToString().Equals(type) || MYOBImportType.MYOBQuote.ToString().Equals(type))
                                    {
                                        return true;
                                    }
                                    else
                                        return false;

                                case "QuickBooks":
                                    // Nineteen import type names are accepted. Example: type
                                    // "Invoice" with a QuickBooks mapping returns true, while the
                                    // same type with a MYOB mapping returns false, because the
                                    // MYOB names all carry the MYOB prefix.
                                    if (ImportType.Bill.ToString().Equals(type) || ImportType.BillPaymentCheck.ToString().Equals(type) || ImportType.BillPaymentCreditCard.ToString().Equals(type) || ImportType.Check.ToString().Equals(type)
                                        || ImportType.CreditCardCharge.ToString().Equals(type) || ImportType.CreditCardCredit.ToString().Equals(type) || ImportType.CreditMemo.ToString().Equals(type) || ImportType.Deposit.ToString().Equals(type) || ImportType.Estimate.ToString().Equals(type) || ImportType.InventoryAdjustment.ToString().Equals(type)
                                        || ImportType.Invoice.ToString().Equals(type) || ImportType.Journal.ToString().Equals(type) || ImportType.PriceLevel.ToString().Equals(type) || ImportType.PurchaseOrder.ToString().Equals(type) || ImportType.ReceivePayment.ToString().Equals(type) || ImportType.SalesOrder.ToString().Equals(type)
                                        || ImportType.SalesReceipt.ToString().Equals(type) || ImportType.TimeTracking.ToString().Equals(type) || ImportType.VendorCredits.ToString().Equals(type))
                                    {
                                        return true;
                                    }
                                    else
                                        return false;
                            }
                        }
                    }
                }
            }
            // Reached when no mapping has this name, when every matching one names other software,
            // or when there is no UserMappings child.
            return false;
        }

        /// <summary>
        /// Does the same lookup as MatchTypeWithMapping, and also requires connected to equal the
        /// mapping's software name exactly.
        /// </summary>
        public bool CheckSoftwareType(string type, string mapping, string connected)
        {
            string path = string.Empty;
            path = System.Windows.Forms.Application.StartupPath;
            path += "\\Settings.xml";

            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP") == true)
                {
                    path = path.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    path = path.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch (Exception ex)
            {
            }

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.Load(path);
            }
            catch (Exception ex)
            {
            }

            System.Xml.XmlNode node = doc.DocumentElement;
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                if (node.ChildNodes.Item(i).Name == "UserMappings")
                {
                    System.Xml.XmlNodeList nodeList = doc.GetElementsByTagName("mapping");
                    for (int j = 0; j < nodeList.Count; j++)
                    {
                        if (nodeList[j].ChildNodes[0].InnerText == mapping)
                        {
                            string strSoftware = nodeList[j].ChildNodes[1].InnerText;
                            switch (strSoftware)
                            {
                                case "MYOB":
                                    if (MYOBImportType.MYOBInvoice.ToString().Equals(type) || MYOBImportType.MYOBOrder.ToString().Equals(type) || MYOBImportType.MYOBQuote.ToString().Equals(type))
                                    {
                                        if (connected == strSoftware)
                                        {
                                            return true;
                                        }
                                    }
                                    // Example: type "Invoice", a QuickBooks mapping and connected
                                    // "MYOB" pass the type test but fail the name test, so this
                                    // message is logged and false is returned; a type that does
                                    // not belong to the software logs the same message.
                                    CommonUtilities.WriteErrorLog("Rule Failed : Selected Transaction Type is different from the Connected Software.");
                                    return false;

                                case "QuickBooks":
                                    if (ImportType.Bill.ToString().Equals(type) || ImportType.BillPaymentCheck.ToString().Equals(type) || ImportType.BillPaymentCreditCard.ToString().Equals(type) || ImportType.Check.ToString().Equals(type)
                                        || ImportType.CreditCardCharge.ToString().Equals(type) || ImportType.CreditCardCredit.ToString().Equals(type) || ImportType.CreditMemo.ToString().Equals(type) || ImportType.Deposit.ToString().Equals(type) || ImportType.Estimate.ToString().Equals(type) || ImportType.InventoryAdjustment.ToString().Equals(type)
                                        || ImportType.Invoice.ToString().Equals(type) || ImportType.Journal.ToString().Equals(type) || ImportType.PriceLevel.ToString().Equals(type) || ImportType.PurchaseOrder.ToString().Equals(type) || ImportType.ReceivePayment.ToString().Equals(type) || ImportType.SalesOrder.ToString().Equals(type)
                                        || ImportType.SalesReceipt.ToString().Equals(type) || ImportType.TimeTracking.ToString().Equals(type) || ImportType.VendorCredits.ToString().Equals(type))
                                    {
                                        if (connected == strSoftware)
                                        {
                                            return true;
                                        }
                                    }
                                    CommonUtilities.WriteErrorLog("Rule Failed : Selected Transaction Type is different from the Connected Software.");
                                    return false;
                            }
                        }
                    }
                }
            }
            return false;
        }
    }
}
