/*
 * Holds one mail message's fields and attachment list as settable properties, and offers three
 * rule checks that a caller can combine. Each check passes at once when its rule value is null or
 * empty. A failing check writes the rule name, followed by a text from MessageCodes, to the error
 * log and returns false, so the caller gets only a bool and the reason is found in the log.
 */
using System;
using System.Collections.Generic;
using BriveVel;
using BriveVel.MailSettings;

namespace EDI.Message
{
    /// <summary>
    /// One mailbox message as kept in message_schema, with its attachments. It checks itself
    /// against a rule's trading partner and subject conditions.
    /// </summary>
    public class Message
    {
        #region Local Variable

        private int m_messageId;
        private DateTime m_messageDate;
        private DateTime m_archiveDate;
        private string m_fromAddress;
        private string m_toAddress;
        private string m_cc;
        private string m_refMessageId;
        private string m_subject;
        private string m_body;
        private string m_status;
        private int m_readFlag;
        /// <summary>
        /// Starts as an empty list, so MailAttachment is null only if a caller assigns null.
        /// </summary>
        private List<MailAttachment> m_mailAttachment = new List<MailAttachment>();

        #endregion

        #region Properties

        public int MessageID
        {
            get { return m_messageId; }
            set { m_messageId = value; }
        }
        public DateTime MessageDate
        {
            get { return m_messageDate; }
            set { m_messageDate = value; }
        }
        public DateTime ArchiveDate
        {
            get { return m_archiveDate; }
            set { m_archiveDate = value; }
        }
        public string FromAddress
        {
            get { return m_fromAddress; }
            set { m_fromAddress = value; }
        }
        public string ToAddress
        {
            get { return m_toAddress; }
            set { m_toAddress = value; }
        }
        public string Cc
        {
            get { return m_cc; }
            set { m_cc = value; }
        }
        public string RefMessageId
        {
            get { return m_refMessageId; }
            set { m_refMessageId = value; }
        }
        public string Subject
        {
            get { return m_subject; }
            set { m_subject = value; }
        }
        public string Body
        {
            get { return m_body; }
            set { m_body = value; }
        }
        public string Status
        {
            get { return m_status; }
            set { m_status = value; }
        }
        public int ReadFlag
        {
            get { return m_readFlag; }
            set { m_readFlag = value; }
        }
        public List<MailAttachment> MailAttachment
        {
            get { return m_mailAttachment; }
            set { m_mailAttachment = value; }
        }

        #endregion

        #region Rule conditions

        /// <summary>
        /// An empty rule value means "any trading partner" and passes. Otherwise the sender must
        /// hold the e-mail address of the trading partner with that id, in any case.
        /// </summary>
        public bool IsTradingPartner(string tradingPartnerId, string ruleName)
        {
            // An empty rule value skips the trading partner lookup entirely.
            if (string.IsNullOrEmpty(tradingPartnerId))
            {
                return true;
            }
            try
            {
                // Called on every check, before the e-mail lookup.
                MessageRules.GetTradingPartner();
                // A non-numeric id such as "abc" makes Convert.ToInt32 throw FormatException; the
                // catch below logs it and the check returns false.
                string emailId = MessageRules.GetTradingPartnerEmailId(Convert.ToInt32(tradingPartnerId));
                if (emailId != string.Empty && m_fromAddress.ToLower().Contains(emailId.ToLower()))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged, and control then falls through to the rule-failure
                // entry, so both entries are written.
                CommonUtilities.WriteErrorLog(ex.Message);
            }
            CommonUtilities.WriteErrorLog(ruleName + MessageCodes.GetValue("TradingPartnerRuleMsg"));
            return false;
        }

        /// <summary>
        /// An empty rule value passes. Otherwise the subject must match exactly, including case.
        /// </summary>
        public bool IsSubjectEqual(string subject, string ruleName)
        {
            if (string.IsNullOrEmpty(subject))
            {
                return true;
            }
            // An ordinal, case-sensitive comparison: a subject "Order 12" fails against the rule
            // value "order 12", and a null message subject always fails.
            if (subject.Equals(m_subject))
            {
                return true;
            }
            CommonUtilities.WriteErrorLog(ruleName + MessageCodes.GetValue("ExactSubjectRuleMsg"));
            return false;
        }

        /// <summary>
        /// An empty rule value passes. Otherwise the subject must contain it, in any case.
        /// </summary>
        public bool IsSubjectMatch(string subjectMatch, string ruleName)
        {
            if (string.IsNullOrEmpty(subjectMatch))
            {
                return true;
            }
            // A culture-aware search that ignores case under the current UI culture, e.g. the
            // subject "PO 1001 from shop" matches "po 1001"; the null test keeps IndexOf from
            // throwing on a message that has no subject.
            if (m_subject != null && System.Globalization.CultureInfo.CurrentUICulture.CompareInfo.IndexOf(m_subject, subjectMatch, System.Globalization.CompareOptions.IgnoreCase) != -1)
            {
                return true;
            }
            CommonUtilities.WriteErrorLog(ruleName + MessageCodes.GetValue("SpecificSubjectRuleMsg"));
            return false;
        }

        #endregion
    }
}
