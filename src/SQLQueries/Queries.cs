namespace SQLQueries
{
    /// <summary>
    /// The SQL the program sends. Most run on its own EDI database (the tables of MySqlScript.txt)
    /// through DBConnection.MySqlDataAcess; SQ017-SQ020, SQ025, SQ026 and SQ0INV25/26 run on the MYOB
    /// company file, and OSCommerceMaxStatusID, SelectPendingStatus, UpdateStatus,
    /// UpdatePendingStatus and InsertStatus on an online store's database. Callers fill the {n}
    /// slots with string.Format, escaping text themselves; a "?" slot binds a parameter.
    /// </summary>
    public class Queries
    {
        #region Messages

        /// <summary>{0} date, {1} archive date, {2} from, {3} to, {4} reference, {5} subject, {6} body, {7} status, {8} read flag.</summary>
        public const string SQ001 = "INSERT INTO message_schema (MessageDate, ArchiveDate, FromAddress, ToAddress, RefMessageID, Subject, Body, Status, ReadFlag) VALUES ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}', {7}, {8})";

        /// <summary>Messages of the four statuses {0}-{3}, newest first, with their status names.</summary>
        public const string SQ014 = "SELECT m.MessageID, m.FromAddress, m.ToAddress, m.Subject, m.MessageDate, s.Name, m.ReadFlag FROM message_schema m LEFT JOIN message_status s ON s.StatusId = m.Status WHERE m.Status IN ({0}, {1}, {2}, {3}) ORDER BY m.MessageDate DESC, m.MessageID DESC";

        /// <summary>As SQ001, with {9} cc.</summary>
        public const string SQ021 = "INSERT INTO message_schema (MessageDate, ArchiveDate, FromAddress, ToAddress, RefMessageID, Subject, Body, Status, ReadFlag, Cc) VALUES ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}', {7}, {8}, '{9}')";

        /// <summary>Message {0} when its status is one of {1}-{4}.</summary>
        public const string SQ023 = "SELECT MessageID, MessageDate, ArchiveDate, FromAddress, ToAddress, RefMessageID, Subject, Body, Status, Cc, ReadFlag FROM message_schema WHERE MessageID = {0} AND Status IN ({1}, {2}, {3}, {4})";

        /// <summary>{0} date, {1} archive date, {2} from, {3} to, {4} reference, {5} subject, {6} body, {7} status, {8} cc of message {9}.</summary>
        public const string SQ024 = "UPDATE message_schema SET MessageDate = '{0}', ArchiveDate = '{1}', FromAddress = '{2}', ToAddress = '{3}', RefMessageID = '{4}', Subject = '{5}', Body = '{6}', Status = {7}, Cc = '{8}' WHERE MessageID = {9}";

        public const string SQ027 = "SELECT MAX(MessageID) FROM message_schema";

        /// <summary>{0} message, {1} name, {2} the file ("?"), {3} status.</summary>
        public const string SQ028 = "INSERT INTO mail_attachment (MessageID, AttachName, AttachFile, Status) VALUES ({0}, '{1}', {2}, {3})";

        /// <summary>Attachment names of message {0} with status {1}-{4}.</summary>
        public const string SQ029 = "SELECT AttachName FROM mail_attachment WHERE MessageID = {0} AND Status IN ({1}, {2}, {3}, {4})";

        /// <summary>Names and files of the attachments of message {0} with status {1}-{3}.</summary>
        public const string SQ030 = "SELECT AttachName, AttachFile FROM mail_attachment WHERE MessageID = {0} AND Status IN ({1}, {2}, {3})";

        /// <summary>File of attachment {2} of message {0} with status {1}, {3}, {4} or {5}.</summary>
        public const string SQ031 = "SELECT AttachFile FROM mail_attachment WHERE MessageID = {0} AND AttachName = '{2}' AND Status IN ({1}, {3}, {4}, {5})";

        /// <summary>Sets status {1} on message {0}.</summary>
        public const string SQ032 = "UPDATE message_schema SET Status = {1} WHERE MessageID = {0}";

        /// <summary>Sets status {1} on the attachments of message {0}.</summary>
        public const string SQ033 = "UPDATE mail_attachment SET Status = {1} WHERE MessageID = {0}";

        /// <summary>{0} date, {1} from, {2} to, {3} subject, {4} body, {5} status, {6} cc of message {7}.</summary>
        public const string SQ034 = "UPDATE message_schema SET MessageDate = '{0}', FromAddress = '{1}', ToAddress = '{2}', Subject = '{3}', Body = '{4}', Status = {5}, Cc = '{6}' WHERE MessageID = {7}";

        /// <summary>Messages of status {0} to send, in the column order Outlook.Send reads.</summary>
        public const string SQ035 = "SELECT MessageID, ToAddress, Cc, Subject, Body FROM message_schema WHERE Status = {0}";

        public const string SQ036 = "UPDATE message_schema SET ReadFlag = 1 WHERE MessageID = {0}";

        public const string SQ037 = "SELECT COUNT(*) FROM message_schema WHERE Status = {0}";

        /// <summary>The newest unread message.</summary>
        public const string SQ048 = "SELECT MessageID, MessageDate, ArchiveDate, FromAddress, ToAddress, RefMessageID, Subject, Body, Status, Cc, ReadFlag FROM message_schema WHERE ReadFlag = 0 ORDER BY MessageID DESC LIMIT 1";

        /// <summary>Attachments of message {0}.</summary>
        public const string SQ049 = "SELECT AttachID, AttachName, AttachFile, MessageID, Status FROM mail_attachment WHERE MessageID = {0}";

        /// <summary>Sets status {0} on the attachments of message {1}.</summary>
        public const string SQ051 = "UPDATE mail_attachment SET Status = '{0}' WHERE MessageID = {1}";

        public const string SQ052 = "SELECT MailProtocolID FROM message_schema WHERE MessageID = {0}";

        /// <summary>Sets status {0} on message {1}.</summary>
        public const string SQ053 = "UPDATE message_schema SET Status = '{0}' WHERE MessageID = {1}";

        public const string SQ055 = "SELECT Protocol FROM mail_protocol WHERE MailProtocolID = {0}";

        /// <summary>Sets status {0} on message {1}.</summary>
        public const string SQ059 = "UPDATE message_schema SET Status = {0} WHERE MessageID = {1}";

        /// <summary>Sets status {0} on the attachments of message {1}.</summary>
        public const string SQ060 = "UPDATE mail_attachment SET Status = {0} WHERE MessageID = {1}";

        /// <summary>Received messages not yet read, for the message rules.</summary>
        public const string SQLGetMsg = "SELECT MessageID, MessageDate, ArchiveDate, FromAddress, ToAddress, RefMessageID, Subject, Body, Status, Cc, ReadFlag FROM message_schema WHERE ReadFlag = 0 AND Status = 3";

        public const string SQLDeleteMail = "DELETE FROM message_schema WHERE MessageID = {0}";

        public const string SQLDeleteAttachment = "DELETE FROM mail_attachment WHERE MessageID = {0}";

        #endregion

        #region Mail setup

        /// <summary>{0} protocol, {1} in port, {2} out port, {3} SSL, {4} incoming server, {5} outgoing server, {6} user, {7} e-mail, {8} password, {9} auto, {10} send, {11} receive, {12} minutes.</summary>
        public const string SQ006 = "INSERT INTO mail_setup_schema (MailProtocolID, InPort, OutPort, IsSSL, IncomingServer, OutgoingServer, UserName, Email, Password, AutoFlag, OutboundFlag, InboundFlag, ScheduleInMin) VALUES ({0}, {1}, {2}, {3}, '{4}', '{5}', '{6}', '{7}', '{8}', {9}, {10}, {11}, {12})";

        /// <summary>As SQ006 without the password: {8} auto, {9} send, {10} receive, {11} minutes.</summary>
        public const string SQ007 = "INSERT INTO mail_setup_schema (MailProtocolID, InPort, OutPort, IsSSL, IncomingServer, OutgoingServer, UserName, Email, AutoFlag, OutboundFlag, InboundFlag, ScheduleInMin) VALUES ({0}, {1}, {2}, {3}, '{4}', '{5}', '{6}', '{7}', {8}, {9}, {10}, {11})";

        public const string SQ008 = "DELETE FROM mail_setup_schema";

        /// <summary>The mail setup row; Outlook reads its columns by position.</summary>
        public const string SQ015 = "SELECT MailSetupID, MailProtocolID, InPort, OutPort, IsSSL, IncomingServer, OutgoingServer, UserName, Email, Password, AutoFlag, OutboundFlag, InboundFlag, ScheduleInMin FROM mail_setup_schema";

        /// <summary>Rows kept for export type {0}.</summary>
        public const string SQ016 = "SELECT COUNT(*) FROM export_schema WHERE DataType = '{0}'";

        #endregion

        #region Trading partners and message rules

        public const string SQ041 = "SELECT TradingPartnerID, TPName, EmailID FROM trading_partner_schema ORDER BY TPName";

        /// <summary>The statuses a message rule can set.</summary>
        public const string SQ042 = "SELECT StatusId, Name FROM message_status WHERE StatusId <= 7 ORDER BY StatusId";

        /// <summary>{0} name, {1} trading partner, {2} subject equals, {3} subject contains, {4} file equals, {5} file contains, {6} transaction type, {7} mapping, {8} success status, {9} error status, {10} rule status, {11} chime, {12} alarm.</summary>
        public const string SQ043 = "INSERT INTO message_rule_schema (Name, TradingPartnerID, CondSubEquals, CondSubMatches, CondFileEquals, CondFileMatches, ActTransType, ActUsingMappingId, OnCompleteStatusID, OnCompleteErrStatusID, RuleStatus, SoundChime, SoundAlarm) VALUES ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}', '{7}', '{8}', '{9}', '{10}', {11}, {12})";

        /// <summary>As SQ043, for rule {13}.</summary>
        public const string SQ044 = "UPDATE message_rule_schema SET Name = '{0}', TradingPartnerID = '{1}', CondSubEquals = '{2}', CondSubMatches = '{3}', CondFileEquals = '{4}', CondFileMatches = '{5}', ActTransType = '{6}', ActUsingMappingId = '{7}', OnCompleteStatusID = '{8}', OnCompleteErrStatusID = '{9}', RuleStatus = '{10}', SoundChime = {11}, SoundAlarm = {12} WHERE RuleID = {13}";

        public const string SQ045 = "SELECT RuleID, Name, TradingPartnerID, CondSubEquals, CondSubMatches, CondFileEquals, CondFileMatches, ActTransType, ActUsingMappingId, OnCompleteStatusID, OnCompleteErrStatusID, RuleStatus, SoundChime, SoundAlarm FROM message_rule_schema ORDER BY Name";

        public const string SQ046 = "DELETE FROM message_rule_schema WHERE RuleID = {0}";

        /// <summary>Other rules than rule {1} named {0}.</summary>
        public const string SQ047 = "SELECT COUNT(*) FROM message_rule_schema WHERE Name = '{0}' AND RuleID <> {1}";

        public const string SQ050 = "SELECT RuleID, Name, TradingPartnerID, CondSubEquals, CondSubMatches, CondFileEquals, CondFileMatches, ActTransType, ActUsingMappingId, OnCompleteStatusID, OnCompleteErrStatusID, RuleStatus, SoundChime, SoundAlarm FROM message_rule_schema WHERE RuleStatus = 'Active' ORDER BY RuleID";

        /// <summary>Every message status.</summary>
        public const string SQ054 = "SELECT StatusId, Name FROM message_status ORDER BY StatusId";

        /// <summary>The protocols a trading partner or the mail setup can use.</summary>
        public const string SQMServiceName = "SELECT MailProtocolID, Protocol FROM mail_protocol ORDER BY MailProtocolID";

        /// <summary>Trading partners that are online stores: eBay, osCommerce, X-Cart and Zen Cart.</summary>
        public const string TPWithEBayOSCommerce = "SELECT * FROM trading_partner_schema WHERE MailProtocolID IN (4, 5, 7, 8)";

        /// <summary>Trading partner {0}.</summary>
        public const string TPWithOSCommerce = "SELECT * FROM trading_partner_schema WHERE TradingPartnerID = {0}";

        /// <summary>Date of the last order fetched for trading partner {0}; no row before the first.</summary>
        public const string TPGetLastUpdatedDate = "SELECT LastUpdatedDate FROM trading_partner_schema WHERE TradingPartnerID = {0} AND LastUpdatedDate IS NOT NULL";

        /// <summary>Trading partner of message {0}.</summary>
        public const string TPGetTradingPartnerID = "SELECT TradingPartnerID FROM message_schema WHERE MessageID = {0}";

        public const string TPGeteBayItemMapping = "SELECT eBayItemMapping FROM trading_partner_schema WHERE TradingPartnerID = {0}";

        public const string TPGeteBayShippingItem = "SELECT eBayShippingItem FROM trading_partner_schema WHERE TradingPartnerID = {0}";

        public const string TPGeteBayDiscountItem = "SELECT eBayDiscountItem FROM trading_partner_schema WHERE TradingPartnerID = {0}";

        /// <summary>Id of the protocol named by the parameter.</summary>
        public const string TPProtocolID = "SELECT MailProtocolID FROM mail_protocol WHERE Protocol = ?";

        public const string TPAddressDetails = "SELECT TPName, EmailID FROM trading_partner_schema WHERE EmailID <> '' ORDER BY TPName";

        /// <summary>The trading partner named by the parameter.</summary>
        public const string TPByName = "SELECT * FROM trading_partner_schema WHERE TPName = ?";

        public const string TPAll = "SELECT * FROM trading_partner_schema ORDER BY TradingPartnerID";

        public const string TPInsert = "INSERT INTO trading_partner_schema (TPName, MailProtocolID, EmailID, CompanyName, UserName, Password, OSCWebStoreUrl, OSCDatabase, XSDLocation, eBayAuthToken, eBayDevId, eBayAppId, eBayCertID, eBayItemMapping, eBayShippingItem, eBayDiscountItem) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

        public const string TPUpdate = "UPDATE trading_partner_schema SET TPName = ?, MailProtocolID = ?, EmailID = ?, CompanyName = ?, UserName = ?, Password = ?, OSCWebStoreUrl = ?, OSCDatabase = ?, XSDLocation = ?, eBayAuthToken = ?, eBayDevId = ?, eBayAppId = ?, eBayCertID = ?, eBayItemMapping = ?, eBayShippingItem = ?, eBayDiscountItem = ? WHERE TradingPartnerID = ?";

        public const string TPDelete = "DELETE FROM trading_partner_schema WHERE TradingPartnerID = ?";

        /// <summary>Address of the shipping web service.</summary>
        public const string SQ056 = "SELECT XMLURL FROM shipping_setup_schema";

        /// <summary>Transaction name sent to the shipping web service.</summary>
        public const string SQ057 = "SELECT XMLTransaction FROM shipping_setup_schema";

        #endregion

        #region MYOB company file

        public const string SQ017 = "SELECT MIN(CustomerID) FROM Customers";

        public const string SQ018 = "SELECT MAX(CustomerID) FROM Customers";

        public const string SQ019 = "SELECT MIN(ItemID) FROM Items";

        public const string SQ020 = "SELECT MAX(ItemID) FROM Items";

        /// <summary>Lowest sales order number.</summary>
        public const string SQ025 = "SELECT MIN(InvoiceNumber) FROM Sales WHERE InvoiceStatusID = 'OR'";

        /// <summary>Highest sales order number.</summary>
        public const string SQ026 = "SELECT MAX(InvoiceNumber) FROM Sales WHERE InvoiceStatusID = 'OR'";

        public const string SQ0INV25 = "SELECT MIN(InvoiceNumber) FROM Sales WHERE InvoiceStatusID = 'OR'";

        public const string SQ0INV26 = "SELECT MAX(InvoiceNumber) FROM Sales WHERE InvoiceStatusID = 'OR'";

        #endregion

        #region Online store database

        /// <summary>Latest status of order {1}; {0} is the table prefix.</summary>
        public const string OSCommerceMaxStatusID = "SELECT MAX(orders_status_id) FROM {0}orders_status_history WHERE orders_id = {1}";

        /// <summary>Id of the Pending order status; {0} is the table prefix.</summary>
        public const string SelectPendingStatus = "SELECT orders_status_id FROM {0}orders_status WHERE orders_status_name = 'Pending'";

        /// <summary>Sets status {2} on order {1}; {0} is the table prefix.</summary>
        public const string UpdatePendingStatus = "UPDATE {0}orders SET orders_status = {2}, last_modified = NOW() WHERE orders_id = {1}";

        /// <summary>Rewrites the date {1} and comment {2} of status {4} of order {3}; {0} is the table prefix.</summary>
        public const string UpdateStatus = "UPDATE {0}orders_status_history SET date_added = '{1}', comments = '{2}' WHERE orders_id = {3} AND orders_status_id = {4}";

        /// <summary>Adds status {2} at date {3} with comment {4} to order {1}; {0} is the table prefix.</summary>
        public const string InsertStatus = "INSERT INTO {0}orders_status_history (orders_id, orders_status_id, date_added, customer_notified, comments) VALUES ({1}, {2}, '{3}', 1, '{4}')";

        #endregion
    }
}
