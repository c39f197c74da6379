// Stand-in for QuickBooks Desktop (a host program that cannot run here) as reached through the
// qbXML Request Processor, namespace Interop.QBXMLRP2. See RequestProcessor2Class.
// This class answers an *QueryRq with the stored records of its type that pass its filters.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Interop.QBXMLRP2
{
    /// <summary>
    /// One query request: ListID, FullName, TxnID and RefNumber ask for those records; otherwise
    /// the filters ActiveStatus, FromModifiedDate/ToModifiedDate, ModifiedDateRangeFilter,
    /// TxnDateRangeFilter, NameFilter, NameRangeFilter, EntityFilter, TimeTrackingEntityFilter,
    /// AccountFilter, RefNumberFilter, RefNumberRangeFilter, PaidStatus, AccountType (any of those given) and
    /// MaxReturned choose them.
    /// IncludeLineItems, OwnerID and IncludeRetElement shape what each returned record holds.
    /// </summary>
    internal class QBXMLQuery
    {
        #region Private Members

        private static readonly string[] s_identifiers = { "ListID", "FullName", "TxnID", "RefNumber" };

        private CompanyFile m_company;
        private XmlElement m_request;
        private string m_type;

        #endregion

        #region Constructor

        public QBXMLQuery(CompanyFile company, XmlElement request, string type)
        {
            m_company = company;
            m_request = request;
            m_type = type;
        }

        #endregion

        #region Methods

        /// <summary>Adds the matching records to the response and sets its status.</summary>
        public void Answer(XmlElement response)
        {
            List<string> types = QBXMLMessage.TypesOf(m_type);
            bool isList = QBXMLMessage.IsList(types[0]);
            List<XmlElement> records = m_company.RecordsOf(types);
            List<XmlElement> found = new List<XmlElement>();
            string missing = null;

            List<XmlElement> identifiers = new List<XmlElement>();
            foreach (XmlNode node in m_request.ChildNodes)
            {
                if (node is XmlElement && Array.IndexOf(s_identifiers, node.Name) >= 0)
                {
                    identifiers.Add((XmlElement)node);
                }
            }
            if (identifiers.Count > 0)
            {
                foreach (XmlElement identifier in identifiers)
                {
                    bool matched = false;
                    foreach (XmlElement record in records)
                    {
                        if (IsIdentifiedBy(record, identifier))
                        {
                            matched = true;
                            if (!found.Contains(record))
                            {
                                found.Add(record);
                            }
                        }
                    }
                    if (!matched && missing == null)
                    {
                        missing = identifier.InnerText;
                    }
                }
            }
            else
            {
                int maxReturned = m_request["MaxReturned"] != null ? int.Parse(m_request["MaxReturned"].InnerText, CultureInfo.InvariantCulture) : int.MaxValue;
                foreach (XmlElement record in records)
                {
                    if (found.Count < maxReturned && Passes(record, isList))
                    {
                        found.Add(record);
                    }
                }
            }

            foreach (XmlElement record in found)
            {
                response.AppendChild(Shape((XmlElement)response.OwnerDocument.ImportNode(record, true), isList));
            }
            if (missing != null)
            {
                QBXMLMessage.SetStatus(response, 500, "The company file has no record \"" + missing + "\" named in the query; the records it has are returned.");
            }
            else if (found.Count == 0)
            {
                QBXMLMessage.SetStatus(response, 1, "A query request did not find a matching object in QuickBooks");
            }
            else
            {
                QBXMLMessage.SetStatus(response, 0, "Status OK");
            }
        }

        /// <summary>True when the record is the one a ListID, FullName, TxnID or RefNumber element names.</summary>
        private static bool IsIdentifiedBy(XmlElement record, XmlElement identifier)
        {
            if (identifier.Name == "FullName")
            {
                return QBXMLMessage.SameName(QBXMLMessage.NameOf(record), identifier.InnerText);
            }
            XmlElement value = record[identifier.Name];
            return value != null && value.InnerText == identifier.InnerText;
        }

        /// <summary>True when the record passes every filter of the request.</summary>
        private bool Passes(XmlElement record, bool isList)
        {
            if (isList && !PassesActiveStatus(record))
            {
                return false;
            }
            XmlElement filter;
            if (!InTimeRange(record["TimeModified"], m_request["FromModifiedDate"], m_request["ToModifiedDate"]))
            {
                return false;
            }
            filter = m_request["ModifiedDateRangeFilter"];
            if (filter != null && !InTimeRange(record["TimeModified"], filter["FromModifiedDate"], filter["ToModifiedDate"]))
            {
                return false;
            }
            filter = m_request["TxnDateRangeFilter"];
            if (filter != null && !InDateRange(record["TxnDate"], filter["FromTxnDate"], filter["ToTxnDate"]))
            {
                return false;
            }
            filter = m_request["NameFilter"];
            if (filter != null && !Matches(QBXMLMessage.NameOf(record), filter["MatchCriterion"], filter["Name"]))
            {
                return false;
            }
            filter = m_request["NameRangeFilter"];
            if (filter != null && !InRange(QBXMLMessage.NameOf(record), filter["FromName"], filter["ToName"]))
            {
                return false;
            }
            filter = m_request["EntityFilter"] != null ? m_request["EntityFilter"] : m_request["TimeTrackingEntityFilter"];
            if (filter != null && !HasReference(record, filter, "Entity"))
            {
                return false;
            }
            filter = m_request["AccountFilter"];
            if (filter != null && !HasReference(record, filter, "Account"))
            {
                return false;
            }
            filter = m_request["RefNumberFilter"];
            if (filter != null && !Matches(Text(record["RefNumber"]), filter["MatchCriterion"], filter["RefNumber"]))
            {
                return false;
            }
            filter = m_request["RefNumberRangeFilter"];
            if (filter != null && !InRange(Text(record["RefNumber"]), filter["FromRefNumber"], filter["ToRefNumber"]))
            {
                return false;
            }
            filter = m_request["PaidStatus"];
            if (filter != null && filter.InnerText != "All" && (filter.InnerText == "PaidOnly") != (Text(record["IsPaid"]) == "true"))
            {
                return false;
            }
            List<string> accountTypes = new List<string>();
            foreach (XmlNode node in m_request.SelectNodes("AccountType"))
            {
                accountTypes.Add(node.InnerText);
            }
            return accountTypes.Count == 0 || accountTypes.Contains(Text(record["AccountType"]));
        }

        /// <summary>ActiveOnly (the default) passes active records, InactiveOnly the others, All every one.</summary>
        private bool PassesActiveStatus(XmlElement record)
        {
            string status = m_request["ActiveStatus"] != null ? m_request["ActiveStatus"].InnerText : "ActiveOnly";
            bool active = Text(record["IsActive"]) != "false";
            return status == "All" || (status == "InactiveOnly") != active;
        }

        /// <summary>
        /// True when the record has a reference (at any depth) of the kind ("Entity", "Account")
        /// to the record the filter names by ListID, FullName, ListIDWithChildren or
        /// FullNameWithChildren.
        /// </summary>
        private bool HasReference(XmlElement record, XmlElement filter, string kind)
        {
            foreach (XmlNode node in record.SelectNodes(".//*"))
            {
                XmlElement reference = (XmlElement)node;
                if (!reference.Name.EndsWith("Ref", StringComparison.Ordinal) || reference.Name.Length == 3)
                {
                    continue;
                }
                bool ofKind = false;
                foreach (string type in QBXMLMessage.TypesOfReference(reference.Name, m_type))
                {
                    ofKind = ofKind || QBXMLMessage.TypesOf(kind).Contains(type);
                }
                if (!ofKind)
                {
                    continue;
                }
                string listID = Text(reference["ListID"]);
                string fullName = Text(reference["FullName"]);
                foreach (XmlNode criterionNode in filter.ChildNodes)
                {
                    XmlElement criterion = criterionNode as XmlElement;
                    if (criterion == null)
                    {
                        continue;
                    }
                    string value = criterion.InnerText;
                    if ((criterion.Name == "ListID" || criterion.Name == "ListIDWithChildren") && listID == value
                        || criterion.Name == "FullName" && QBXMLMessage.SameName(fullName, value)
                        || criterion.Name == "FullNameWithChildren" && fullName != null
                            && (QBXMLMessage.SameName(fullName, value) || fullName.StartsWith(value.TrimEnd(':') + ":", StringComparison.OrdinalIgnoreCase)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>MatchCriterion StartsWith, Contains or EndsWith, without regard to case.</summary>
        private static bool Matches(string value, XmlElement criterion, XmlElement pattern)
        {
            if (pattern == null)
            {
                return true;
            }
            if (value == null)
            {
                return false;
            }
            string text = value.ToUpperInvariant();
            string part = pattern.InnerText.ToUpperInvariant();
            switch (criterion != null ? criterion.InnerText : "StartsWith")
            {
                case "Contains":
                    return text.Contains(part);
                case "EndsWith":
                    return text.EndsWith(part, StringComparison.Ordinal);
                default:
                    return text.StartsWith(part, StringComparison.Ordinal);
            }
        }

        /// <summary>
        /// True when value lies between from and to (either may be missing); numbers compare as
        /// numbers, other text without regard to case.
        /// </summary>
        private static bool InRange(string value, XmlElement from, XmlElement to)
        {
            if (value == null)
            {
                return from == null && to == null;
            }
            return (from == null || Compare(value, from.InnerText) >= 0) && (to == null || Compare(value, to.InnerText) <= 0);
        }

        private static int Compare(string value, string other)
        {
            decimal number, otherNumber;
            if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number)
                && decimal.TryParse(other, NumberStyles.Number, CultureInfo.InvariantCulture, out otherNumber))
            {
                return number.CompareTo(otherNumber);
            }
            return string.Compare(value, other, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>True when the date (yyyy-MM-dd) lies between the dates from and to, both included.</summary>
        internal static bool InDateRange(XmlElement date, XmlElement from, XmlElement to)
        {
            DateTime value, bound;
            if (date == null || !TryParseDate(date.InnerText, out value))
            {
                return false;
            }
            if (from != null && TryParseDate(from.InnerText, out bound) && value < bound)
            {
                return false;
            }
            if (to != null && TryParseDate(to.InnerText, out bound) && value > bound)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True when the time lies between from and to, both included; a bound given as a date
        /// alone covers that whole day, an empty bound is no bound.
        /// </summary>
        private static bool InTimeRange(XmlElement time, XmlElement from, XmlElement to)
        {
            DateTimeOffset value, bound;
            if (from == null && to == null)
            {
                return true;
            }
            if (time == null || !TryParseTime(time.InnerText, false, out value))
            {
                return false;
            }
            if (from != null && TryParseTime(from.InnerText, false, out bound) && value < bound)
            {
                return false;
            }
            if (to != null && TryParseTime(to.InnerText, true, out bound) && value > bound)
            {
                return false;
            }
            return true;
        }

        /// <summary>Reads the date at the start of the text (yyyy-MM-dd).</summary>
        private static bool TryParseDate(string text, out DateTime value)
        {
            text = text.Trim();
            return DateTime.TryParseExact(text.Length > 10 ? text.Substring(0, 10) : text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out value);
        }

        /// <summary>
        /// Reads a qbXML date and time, with or without its UTC offset (local time without one); a
        /// date alone is the start of that day, or its end when endOfDay is true.
        /// </summary>
        private static bool TryParseTime(string text, bool endOfDay, out DateTimeOffset value)
        {
            text = text.Trim();
            DateTime local;
            if (text.Length == 10 && TryParseDate(text, out local))
            {
                value = new DateTimeOffset(endOfDay ? local.AddDays(1).AddTicks(-1) : local);
                return true;
            }
            if (DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out value))
            {
                return true;
            }
            if (text.Length > 19 && DateTime.TryParseExact(text.Substring(0, 19), "yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out local))
            {
                value = new DateTimeOffset(local);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shapes a returned record: transaction lines only with IncludeLineItems true, custom
        /// fields only of the OwnerIDs asked for, and only the IncludeRetElement elements when the
        /// request names any.
        /// </summary>
        private XmlElement Shape(XmlElement record, bool isList)
        {
            bool includeLines = Text(m_request["IncludeLineItems"]) == "true" || Text(m_request["IncludeLineItems"]) == "1";
            List<string> owners = new List<string>();
            List<string> included = new List<string>();
            foreach (XmlNode node in m_request.ChildNodes)
            {
                if (node.Name == "OwnerID")
                {
                    owners.Add(node.InnerText);
                }
                else if (node.Name == "IncludeRetElement" && node.InnerText != string.Empty)
                {
                    included.Add(node.InnerText);
                }
            }
            foreach (XmlNode node in new List<XmlNode>(ChildElements(record)))
            {
                bool remove = !isList && !includeLines && QBXMLMessage.IsLine(node.Name)
                    || node.Name == "DataExtRet" && !owners.Contains(Text(((XmlElement)node)["OwnerID"]))
                    || included.Count > 0 && !included.Contains(node.Name);
                if (remove)
                {
                    record.RemoveChild(node);
                }
            }
            return record;
        }

        private static List<XmlNode> ChildElements(XmlElement element)
        {
            List<XmlNode> children = new List<XmlNode>();
            foreach (XmlNode node in element.ChildNodes)
            {
                if (node is XmlElement)
                {
                    children.Add(node);
                }
            }
            return children;
        }

        /// <summary>The element's text, or null when there is no element.</summary>
        private static string Text(XmlElement element)
        {
            return element != null ? element.InnerText : null;
        }

        #endregion
    }
}
