/*
 * Parses a raw mail text, as returned by the POP3 client, with plain string and regex searches
 * rather than a MIME library. The constructor runs ParseMessage once, splitting the text on its
 * MIME boundaries into m_splitMessage for the outer multipart/mixed or multipart/related parts and
 * m_splitMessage1 for the body's parts. The header getters search a lowercased copy of the whole
 * text for a tag and cut the value from the original text, so its casing is kept. GetBody reads
 * part 1 of the inner array, while GetAttachmentName and GetAttachment scan the outer array with
 * the same filter so their lists line up by index. Parsing errors are logged and turned into empty
 * strings, the current time or null.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using BriveVel;

namespace EDI.Message
{
    /// <summary>
    /// POP3 message class.Contains methods to Extract data from plain text mail message.
    /// </summary>
    class POP3Message
    {
        private const string SPACE = " ";
        private string m_message;
        /// <summary>
        /// Outer parts after splitting on the top-level boundary: index 0 is the text before the
        /// first boundary, index 1 the body part, and the last element what follows the closing
        /// boundary. Stays null unless the message is multipart/mixed or multipart/related with a
        /// boundary.
        /// </summary>
        private string[] m_splitMessage;
        /// <summary>
        /// Body parts: the alternatives split on the body's own boundary, or a two-element array
        /// holding plain text at index 1. GetBody reads only index 1.
        /// </summary>
        private string[] m_splitMessage1;
        /// <summary>
        /// Lowercase patterns compared against lowercased text and referenced by index throughout:
        /// 0 mixed, 1 related, 2 alternative, 3 plain text, 4 octet-stream. Each has exactly one
        /// space after the colon, so a header written without that space does not match.
        /// </summary>
        private static string[] ContentType = new string[] { "content-type: multipart/mixed", "content-type: multipart/relative", "content-type: multipart/alternative", "content-type: text/plain", "content-type: application/octet-stream" };
        /// <summary>
        /// Header tags referenced by index: 0 date, 1 to, 2 from, 3 subject, 4 cc. The trailing
        /// space is part of each match.
        /// </summary>
        private static string[] MessageTags = new string[] { "date: ", "to: ", "from: ", "subject: ", "cc: " };

        internal string Message
        {
            get { return m_message; }
        }

        /// <summary>
        /// This constructor gets plain text from the mail and calls a method to parse the message.
        /// </summary>
        /// <param name="message"></param>
        internal POP3Message(string message)
        {
            // Parsing runs once here and the getters read the arrays it fills; a null message
            // leaves both arrays null.
            m_message = message;
            ParseMessage();
        }

        /// <summary>
        /// Method to get the to address from the message
        /// </summary>
        /// <returns></returns>
        internal string GetToAddress()
        {
            try
            {
                // The tag is matched only at the start of a line, so text such as "reply-to: "
                // does not count. With no match, Substring(-1) throws ArgumentOutOfRangeException,
                // which is logged and gives an empty string.
                Match toMatch = Regex.Match(m_message.ToLower(), "^" + MessageTags[1], RegexOptions.Multiline);
                string temp = m_message.Substring(toMatch.Success ? toMatch.Index : -1);
                int toAddressStartIndex = temp.IndexOf(SPACE, 0, temp.Length) + 1;
                int toAddressEndIndex = temp.IndexOf(":", toAddressStartIndex, temp.Length - toAddressStartIndex);
                int address = temp.Substring(toAddressStartIndex, toAddressEndIndex - toAddressStartIndex).LastIndexOf("\r\n");
                return temp.Substring(toAddressStartIndex, address).Replace("<", "[").Replace(">", "]").Replace("\"", String.Empty).Trim();
            }
            catch (ArgumentOutOfRangeException ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message );
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return String.Empty;
            }
            catch (ArgumentException ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return String.Empty;
            }
            
        }
        internal string GetCcAddress()
        {
            try
            {
                // Unlike GetToAddress, the tag is found by a plain substring search of the
                // lowercased text and its first occurrence is used; text without it gives an empty
                // string without logging. The value is then cut the same way as the To value.
                if (m_message.ToLower().Contains(MessageTags[4].ToString()))
                {
                    string temp = m_message.Substring(m_message.ToLower().IndexOf(MessageTags[4], 0));
                    int toAddressStartIndex = temp.IndexOf(SPACE, 0, temp.Length) + 1;
                    int toAddressEndIndex = temp.IndexOf(":", toAddressStartIndex, temp.Length - toAddressStartIndex);
                    int address = temp.Substring(toAddressStartIndex, toAddressEndIndex - toAddressStartIndex).LastIndexOf("\r\n");
                    return temp.Substring(toAddressStartIndex, address).Replace("<", "[").Replace(">", "]").Replace("\"", String.Empty).Trim();
                }
                return string.Empty;
            }
            catch (ArgumentOutOfRangeException ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return String.Empty;
            }
            catch (ArgumentException ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return string.Empty;
            }
        }
        /// <summary>
        /// Method to get the from address from the message
        /// </summary>
        /// <returns></returns>
        internal string GetFromAddress()
        {
            try
            {
                // A missing tag makes IndexOf return -1 and Substring throw, which is logged and
                // gives an empty string. The value ends at the first line break, so only the first
                // line of a folded header is read; angle brackets become [ ] and quotes are
                // removed.
                string temp = m_message.Substring(m_message.ToLower().IndexOf(MessageTags[2], 0));
                int fromAddressStartIndex = temp.IndexOf(SPACE, 0, temp.Length) + 1;
                int fromAddressEndIndex = temp.IndexOf("\r\n", fromAddressStartIndex, temp.Length - fromAddressStartIndex);
                return temp.Substring(fromAddressStartIndex, fromAddressEndIndex - fromAddressStartIndex).Replace("<", "[").Replace(">", "]").Replace("\"", String.Empty).Trim();
            }
            catch (ArgumentOutOfRangeException ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return String.Empty;
            }
            catch (ArgumentException ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return String.Empty;
            }
        }

        /// <summary>
        /// Method to get the subject from the message
        /// </summary>
        /// <returns></returns>
        internal string GetSubject()
        {
            try
            {
                // Same cut as GetFromAddress without the bracket and quote changes; the subject is
                // returned as it appears in the text, with no decoding.
                string temp = m_message.Substring(m_message.ToLower().IndexOf(MessageTags[3], 0));
                int subjectStartIndex = temp.IndexOf(SPACE, 0, temp.Length) + 1;
                int subjectEndIndex = temp.IndexOf("\r\n", subjectStartIndex, temp.Length - subjectStartIndex);
                return temp.Substring(subjectStartIndex, subjectEndIndex - subjectStartIndex).Trim();
            }
            catch (ArgumentOutOfRangeException ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return String.Empty;
            }
            catch (ArgumentException ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return String.Empty;
            }
        }

        /// <summary>
        /// Method to get the date from the message
        /// </summary>
        /// <returns></returns>
        internal DateTime GetMessageDate()
        {
            try
            {
                string temp = m_message.Substring(m_message.ToLower().IndexOf(MessageTags[0], 0));
                int messageDateStartIndex;
                // A comma in the first 20 characters after the tag marks a weekday prefix, so the
                // value starts after that comma; otherwise it starts after the first space. For
                // "Date: Www, DD Mon YYYY hh:mm:ss +zzzz" the value begins after "Www,"; a line
                // shorter than this window throws and falls to the handlers below.
                if (temp.Substring(MessageTags[0].Length, 20).Contains(","))
                {
                    messageDateStartIndex = temp.IndexOf(",", 0, temp.Length) + 1;
                }
                else
                {
                    messageDateStartIndex = temp.IndexOf(SPACE, 0, temp.Length) + 1;
                }
                int messageDateEndIndex;
                // The end is the first "+" after the start if a "+" appears in the first 31
                // characters after the tag, else the first "-", which cuts off a numeric zone
                // offset; the example above passes on " DD Mon YYYY hh:mm:ss ".
                if (temp.Substring(MessageTags[0].Length, 31).Contains("+"))
                {
                    messageDateEndIndex = temp.IndexOf("+", messageDateStartIndex, temp.Length - messageDateStartIndex);
                }
                else
                {
                    messageDateEndIndex = temp.IndexOf("-", messageDateStartIndex, temp.Length - messageDateStartIndex);
                }
                // The slice never runs past the end of the Date line.
                int messageDateLineEndIndex = temp.IndexOf("\r\n", messageDateStartIndex, temp.Length - messageDateStartIndex);
                if (messageDateLineEndIndex >= 0 && (messageDateEndIndex < 0 || messageDateEndIndex > messageDateLineEndIndex))
                {
                    messageDateEndIndex = messageDateLineEndIndex;
                }
                // Convert.ToDateTime parses with the current culture; a parse failure, a missing
                // tag or a too-short line is logged and the current local time is returned
                // instead.
                return Convert.ToDateTime(temp.Substring(messageDateStartIndex, messageDateEndIndex - messageDateStartIndex));
            }
            catch (ArgumentOutOfRangeException ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return DateTime.Now;
            }
            catch (ArgumentException ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return DateTime.Now;
            }
            catch (FormatException ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return DateTime.Now;
            }
            catch (InvalidCastException ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return DateTime.Now;
            }
        }

        /// <summary>
        /// Method to get the body from the plain text message
        /// </summary>
        /// <returns></returns>
        internal string GetBody()
        {
            try
            {
                // A body is returned only when part 1 of the body array contains a plain-text
                // content type; an HTML-only body or a message without body parts gives an empty
                // string.
                if (m_splitMessage1 != null && m_splitMessage1[1].ToLower().Contains(ContentType[3]))
                {

                    // The body is the text from the part's first blank line, which ends its
                    // headers, to the end of the part, trimmed.
                    return m_splitMessage1[1].Substring(m_splitMessage1[1].IndexOf("\r\n\r\n"), m_splitMessage1[1].Length - m_splitMessage1[1].IndexOf("\r\n\r\n")).Trim();
                }
                else
                {
                    return String.Empty;
                }
            }
            catch (ArgumentOutOfRangeException ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return String.Empty;
            }
            catch (ArgumentNullException ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return String.Empty;
            }
            catch (ArgumentException ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return String.Empty;
            }
        }

        /// <summary>
        /// Method to get the attachment name from the plain text message
        /// </summary>
        /// <returns></returns>
        internal List<string> GetAttachmentName()
        {
            // Returns null when the message has no outer parts, and also when reading any part
            // throws, which makes Outlook.Save skip all attachments.
            if (m_splitMessage != null)
            {
                const string EXPRESSION_TO_SEARCH = "name=";
                const string CONTENT_INLINE = "content-disposition: inline";
                const string CONTENT_ATTACHMENT = "content-disposition: attachment";
                List<string> attachmentNames = new List<string>();
                try
                {
                    // Index 0 and index 1 are skipped as the preamble and the body part, and the
                    // last element as the text after the closing boundary.
                    for (int splitCounter = 2; splitCounter < m_splitMessage.Length - 1; splitCounter++)
                    {
                        // A part qualifies if it has attachment disposition together with a
                        // plain-text content type, or mentions application/octet-stream, or has
                        // inline disposition. GetAttachment uses this same test so both lists keep
                        // the same length and order.
                        if (m_splitMessage != null &&  (m_splitMessage[splitCounter].ToLower().Contains(CONTENT_ATTACHMENT)
                            && m_splitMessage[splitCounter].ToLower().Contains(ContentType[3])) || m_splitMessage[splitCounter].ToLower().Contains(ContentType[4]) ||  m_splitMessage[splitCounter].ToLower().Contains(CONTENT_INLINE))
                        {
                            // The search is case-sensitive and takes the first "name=", which can
                            // be the one in Content-Type rather than in filename=. If the part has
                            // none, an empty name is added so the list stays aligned.
                            int contentnameIndex = m_splitMessage[splitCounter].IndexOf(EXPRESSION_TO_SEARCH);
                            if (contentnameIndex < 0)
                            {
                                attachmentNames.Add(String.Empty);
                                continue;
                            }
                            // The name runs from after "name=" to the end of that line, with
                            // quotes turned into spaces and trimmed; for "Content-Type:
                            // application/octet-stream; name=\"a.pdf\"\r\n" the result is "a.pdf".
                            attachmentNames.Add(m_splitMessage[splitCounter].Substring(contentnameIndex + EXPRESSION_TO_SEARCH.Length, m_splitMessage[splitCounter].IndexOf("\r\n", contentnameIndex) - (contentnameIndex + EXPRESSION_TO_SEARCH.Length)).Replace('\"', ' ').Trim());
                        }
                    }
                    return attachmentNames;
                }
                catch (ArgumentOutOfRangeException ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    return null;
                }
                catch (ArgumentNullException ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    return null;
                }
                catch (ArgumentException ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Method to get the attachment from the plain text message
        /// </summary>
        /// <returns></returns>
        internal List<string> GetAttachment()
        {
            // Returns null when the message has no outer parts or when a part's content cannot be
            // read or decoded.
            if (m_splitMessage != null)
            {
                try
                {
                    const string CONTENT_ATTACHMENT = "content-disposition: attachment";
                    const string CONTENT_INLINE = "content-disposition: inline";
                    const string ENCODE_TYPE = "content-transfer-encoding: base64";
                    const string QP_ENCODE_TYPE = "content-transfer-encoding: quoted-printable";
                    List<string> attachments = new List<string>();
                    // Walks the same parts with the same test as GetAttachmentName, adding exactly
                    // one entry per qualifying part unless an exception ends the whole call.
                    for (int splitCounter = 2; splitCounter < m_splitMessage.Length - 1; splitCounter++)
                    {
                        if (m_splitMessage != null && (m_splitMessage[splitCounter].ToLower().Contains(CONTENT_ATTACHMENT)
                            && m_splitMessage[splitCounter].ToLower().Contains(ContentType[3])) || m_splitMessage[splitCounter].ToLower().Contains(ContentType[4]) || m_splitMessage[splitCounter].ToLower().Contains(CONTENT_INLINE))
                        {
                            int isPadRemovalneeded = 0;
                            // These replacements undo quoted-printable soft line breaks and some
                            // encoded characters in quoted-printable parts. They write back into
                            // m_splitMessage, so a later call on the same object sees the
                            // already-altered text.
                            if (m_splitMessage[splitCounter].ToLower().Contains(QP_ENCODE_TYPE))
                            {
                                m_splitMessage[splitCounter] = m_splitMessage[splitCounter].Replace("=0A=\r\n", "\n");
                                m_splitMessage[splitCounter] = m_splitMessage[splitCounter].Replace("=\r\n", string.Empty);
                                m_splitMessage[splitCounter] = m_splitMessage[splitCounter].Replace("=0A=", string.Empty);
                                // "=20" (an encoded space) is turned into a space.
                                m_splitMessage[splitCounter] = m_splitMessage[splitCounter].Replace("=20", " ");
                            }
                            try
                            {
                                if (m_splitMessage[splitCounter].ToLower().Contains(ENCODE_TYPE))
                                {
                                    // The content is the text after the part's first blank line,
                                    // trimmed; base64 parts are decoded and their bytes kept as a
                                    // string through Encoding.Default, which Outlook.Save reverses
                                    // when writing the file.
                                    string temp = m_splitMessage[splitCounter].Substring(m_splitMessage[splitCounter].IndexOf("\r\n\r\n"), m_splitMessage[splitCounter].Length - m_splitMessage[splitCounter].IndexOf("\r\n\r\n")).Trim();                                   
                                    attachments.Add(System.Text.Encoding.Default.GetString(Convert.FromBase64String(temp)));
                                }
                                else
                                {
                                    // Parts in any other transfer encoding are stored as the text
                                    // after their headers.
                                    attachments.Add(m_splitMessage[splitCounter].Substring(m_splitMessage[splitCounter].IndexOf("\r\n\r\n"), m_splitMessage[splitCounter].Length - m_splitMessage[splitCounter].IndexOf("\r\n\r\n")).Trim());
                                }
                            }
                            catch
                            {
                                // Any exception from the first attempt, including a base64 decode
                                // error, switches to the retries below.
                                isPadRemovalneeded = 1;
                            }
                            if (isPadRemovalneeded == 1)
                            {
                                // Base64 parts are retried with rebuilt padding; other parts
                                // repeat the same slice, so an error in that slice reaches the
                                // outer handlers and the method returns null.
                                if (m_splitMessage[splitCounter].ToLower().Contains(ENCODE_TYPE))
                                {
                                    try
                                    {
                                        string temp = m_splitMessage[splitCounter].Substring(m_splitMessage[splitCounter].IndexOf("\r\n\r\n"), m_splitMessage[splitCounter].Length - m_splitMessage[splitCounter].IndexOf("\r\n\r\n")).Trim();                                     
                                        if (temp.Contains("="))
                                        {
                                            temp = temp.Replace("=", string.Empty);
                                        }
                                        // With '=' removed, one "=" completes a length that is one
                                        // short of a multiple of four. For "TWE" the attempt is
                                        // "TWE=", which decodes to two bytes.
                                        temp += "=";
                                        attachments.Add(System.Text.Encoding.Default.GetString(Convert.FromBase64String(temp)));
                                    }
                                    catch
                                    {
                                        isPadRemovalneeded = 2;
                                    }
                                    // Second retry: with '=' stripped, "==" completes a length two
                                    // short of a multiple of four, so "TQ" becomes "TQ==", which
                                    // decodes to one byte. If this also fails, the FormatException
                                    // is not caught here and the whole method returns null.
                                    if (isPadRemovalneeded > 1)
                                    {
                                        string temp = m_splitMessage[splitCounter].Substring(m_splitMessage[splitCounter].IndexOf("\r\n\r\n"), m_splitMessage[splitCounter].Length - m_splitMessage[splitCounter].IndexOf("\r\n\r\n")).Trim();
                                        if (temp.Contains("="))
                                        {
                                            temp = temp.Replace("=", string.Empty);
                                        }
                                        temp += "==";
                                        attachments.Add(System.Text.Encoding.Default.GetString(Convert.FromBase64String(temp)));
                                    }
                                }
                                else
                                {
                                    attachments.Add(m_splitMessage[splitCounter].Substring(m_splitMessage[splitCounter].IndexOf("\r\n\r\n"), m_splitMessage[splitCounter].Length - m_splitMessage[splitCounter].IndexOf("\r\n\r\n")).Trim());
                                }
                            }
                        }
                    }
                    return attachments;
                }
                catch (FormatException ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message + "\nAttachment not appropriate.");
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    return null;
                }
                catch (ArgumentOutOfRangeException ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    return null;
                }
                catch (ArgumentNullException ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    return null;
                }
                catch (ArgumentException ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// This method makes use of regex utilities to split the plain text according to the multipart tag in which it is while putting the data in string array
        /// </summary>
        /// <param name="contentType"></param>
        /// <param name="message"></param>
        /// <param name="splitMessage"></param>
        internal void ContentTypeSplit(string contentType, string message, ref string[] splitMessage)
        {
            try
            {
                // Any type other than plain text is split on "--" plus its boundary, giving the
                // preamble, the parts and the text after the closing boundary; an empty boundary
                // leaves splitMessage as it was. Plain text is wrapped in a two-element array with
                // the text at index 1, so callers read index 1 in both cases. Exceptions are
                // logged and likewise leave splitMessage unchanged.
                if (!contentType.Equals(ContentType[3]))
                {
                    string boundaryValue = GetBoundaryValue(contentType, message);
                    if (message != null && boundaryValue != String.Empty)
                    {
                        // The boundary is escaped so any regex metacharacters in it are matched
                        // as literal text.
                        splitMessage = Regex.Split(message, "--" + Regex.Escape(boundaryValue));
                    }
                }
                else
                {
                    splitMessage = new string[2];
                    splitMessage[1] = message;
                }
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
        }
        internal string GetBoundaryValue(string content, string message)
        {
            try
            {
                const string EXPRESSION_TO_SEARCH = "boundary=";
                // The presence test reads the whole stored message, while the search runs in the
                // message argument from the position of the content type in its lowercased text.
                // If that type is absent from the argument, IndexOf gets a start of -1 and throws,
                // which gives an empty string.
                if (m_message != null && m_message.ToLower().Contains(content))
                {
                    int boundaryStartIndex = message.IndexOf(EXPRESSION_TO_SEARCH, message.ToLower().IndexOf(content));
                    // The value runs from after "boundary=" to the end of that line, which may be
                    // the next line when the header is folded; for "boundary=\"XYZ\"" the quotes
                    // become spaces and "XYZ" is returned. The search for "boundary=" is
                    // case-sensitive.
                    return message.Substring(boundaryStartIndex + EXPRESSION_TO_SEARCH.Length, message.IndexOf("\r\n", boundaryStartIndex) - (boundaryStartIndex + EXPRESSION_TO_SEARCH.Length)).Replace('\"', ' ').Trim();
                }
                else
                {
                    return String.Empty;
                }
            }
            catch (ArgumentOutOfRangeException ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return String.Empty;
            }
            catch (ArgumentException ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return String.Empty;
            }
        }
        /// <summary>
        /// Parses the message to get the various content types like multipart/mixed and populates a global string array
        /// </summary>
        internal void ParseMessage()
        {
            // Types are tried in a fixed order: multipart/mixed, multipart/related,
            // multipart/alternative, plain text with a MIME-Version header, then a fallback. The
            // first type found anywhere in the lowercased text decides the branch, even if it
            // occurs inside a part rather than in the top headers.
            if (m_message != null && m_message.ToLower().Contains(ContentType[0])) //parent multi part
            {
                ContentTypeSplit(ContentType[0], m_message, ref m_splitMessage);
                // Under multipart/mixed, part 1 is the body: it is split again if it is
                // multipart/alternative and wrapped if it is plain text; otherwise the body array
                // stays null and GetBody returns empty.
                if (m_splitMessage != null && m_splitMessage[1] != null && m_splitMessage[1].ToLower().Contains(ContentType[2])) //then body is multipart/alternative
                {
                    ContentTypeSplit(ContentType[2], m_splitMessage[1], ref m_splitMessage1);
                }
                else if (m_splitMessage != null && m_splitMessage[1] != null && m_splitMessage[1].ToLower().Contains(ContentType[3]))
                {
                    ContentTypeSplit(ContentType[3], m_splitMessage[1], ref m_splitMessage1);
                }
            }
            else if (m_message != null && m_message.ToLower().Contains(ContentType[1])) //parent multi part
            {
                ContentTypeSplit(ContentType[1], m_message, ref m_splitMessage);
                // Under multipart/related, part 1 is always split as multipart/alternative; if it
                // has no such type, GetBoundaryValue returns empty and the body array stays null.
                if (m_splitMessage != null)
                {
                    ContentTypeSplit(ContentType[2], m_splitMessage[1], ref m_splitMessage1);
                }
            }
            else if (m_message != null && m_message.ToLower().Contains(ContentType[2])) //then body is multipart/alternative
            {
                // Without a mixed or related wrapper only the body array is filled, so no
                // attachments are reported.
                ContentTypeSplit(ContentType[2], m_message, ref m_splitMessage1);
            }
            else if (m_message != null && m_message.ToLower().Contains("mime-version: 1.0") && m_message.ToLower().Contains(ContentType[3]))
            {
                ContentTypeSplit(ContentType[3], m_message, ref m_splitMessage1);
            }
            else
            {
                // The fallback passes a blank-line string as the type. It is not plain text, so a
                // boundary is searched for after the first blank line; when none is found, the
                // body array stays null.
                ContentTypeSplit("\r\n\r\n", m_message, ref m_splitMessage1);
            }
        }
    }
}
