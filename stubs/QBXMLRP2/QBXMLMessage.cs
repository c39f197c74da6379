// Stand-in for QuickBooks Desktop (a host program that cannot run here) as reached through the
// qbXML Request Processor, namespace Interop.QBXMLRP2. See RequestProcessor2Class.
// This class answers one qbXML request message against a CompanyFile. It keeps no accounting
// rules: an *AddRq is stored as its *Ret with a new ListID or TxnID, an *ModRq replaces the
// fields it names, an *QueryRq returns the stored records that pass its filters (QBXMLQuery), a
// report query a report of the stored transaction lines (Report), and a request it cannot read
// is answered with a non-zero statusCode and a message.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

namespace Interop.QBXMLRP2
{
    /// <summary>
    /// Processes the requests of one QBXMLMsgsRq and builds the matching QBXMLMsgsRs.
    /// </summary>
    internal class QBXMLMessage
    {
        #region Private Members

        private const int E_PARSE = unchecked((int)0x80040400);

        /// <summary>List types other than the Item* lists; every other record type is a transaction.</summary>
        private static readonly string[] s_listTypes = {
            "Account", "Customer", "Vendor", "Employee", "OtherName", "Class", "PriceLevel", "SalesTaxCode",
            "StandardTerms", "DateDrivenTerms", "SalesRep", "PaymentMethod", "ShipMethod", "CustomerType",
            "VendorType", "JobType", "CustomerMsg", "Currency", "UnitOfMeasureSet", "InventorySite",
            "PayrollItemWage", "PayrollItemNonWage", "BillingRate", "Vehicle", "WorkersCompCode", "ToDo" };

        /// <summary>Lists whose names share one name space (QuickBooks' name list).</summary>
        private static readonly string[] s_entityTypes = { "Customer", "Vendor", "Employee", "OtherName" };

        private static readonly string[] s_itemTypes = {
            "ItemService", "ItemInventory", "ItemNonInventory", "ItemOtherCharge", "ItemDiscount", "ItemGroup",
            "ItemSubtotal", "ItemPayment", "ItemSalesTax", "ItemSalesTaxGroup", "ItemFixedAsset",
            "ItemInventoryAssembly" };

        private CompanyFile m_company;
        private XmlDocument m_response;
        private bool m_changed;

        #endregion

        #region Constructor

        private QBXMLMessage(CompanyFile company)
        {
            m_company = company;
        }

        #endregion

        #region Message

        /// <summary>
        /// Answers the request message. Text that is not a qbXML request message throws, as
        /// QuickBooks does; each request in it gets its own response with a status.
        /// </summary>
        public static string Process(CompanyFile company, string request)
        {
            XmlDocument requestDocument = new XmlDocument();
            XmlElement messages = null;
            try
            {
                requestDocument.LoadXml(request);
                messages = requestDocument.SelectSingleNode("/QBXML/QBXMLMsgsRq") as XmlElement;
            }
            catch (XmlException)
            {
            }
            if (messages == null)
            {
                throw new COMException("QuickBooks found an error when parsing the provided XML text stream.", E_PARSE);
            }
            return new QBXMLMessage(company).ProcessMessages(messages);
        }

        private string ProcessMessages(XmlElement messages)
        {
            m_response = new XmlDocument();
            XmlElement qbxml = m_response.CreateElement("QBXML");
            m_response.AppendChild(qbxml);
            XmlElement responses = m_response.CreateElement("QBXMLMsgsRs");
            qbxml.AppendChild(responses);
            bool continueOnError = messages.GetAttribute("onError") == "continueOnError";

            foreach (XmlNode node in messages.ChildNodes)
            {
                XmlElement request = node as XmlElement;
                if (request == null)
                {
                    continue;
                }
                XmlElement response = ProcessRequest(request);
                responses.AppendChild(response);
                if (response.GetAttribute("statusSeverity") == "Error" && !continueOnError)
                {
                    break;
                }
            }
            if (m_changed)
            {
                m_company.Save();
            }

            StringBuilder text = new StringBuilder("<?xml version=\"1.0\" ?>\n");
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.OmitXmlDeclaration = true;
            using (XmlWriter writer = XmlWriter.Create(new StringWriter(text, CultureInfo.InvariantCulture), settings))
            {
                qbxml.WriteTo(writer);
            }
            return text.ToString();
        }

        /// <summary>Answers one request element, such as CustomerAddRq.</summary>
        private XmlElement ProcessRequest(XmlElement request)
        {
            string name = request.Name;
            string operation = name.EndsWith("Rq", StringComparison.Ordinal) ? name.Substring(0, name.Length - 2) : name;
            XmlElement response = m_response.CreateElement(operation + "Rs");
            if (request.HasAttribute("requestID"))
            {
                response.SetAttribute("requestID", request.GetAttribute("requestID"));
            }
            try
            {
                if (operation == "HostQuery")
                {
                    response.AppendChild(m_response.ImportNode(m_company.HostRet, true));
                    SetStatus(response, 0, "Status OK");
                }
                else if (!name.EndsWith("Rq", StringComparison.Ordinal))
                {
                    throw new QBStatusException(-1, "QuickBooks does not know the request \"" + name + "\".");
                }
                else if (operation.EndsWith("ReportQuery", StringComparison.Ordinal))
                {
                    Report(request, response, operation.Substring(0, operation.Length - "Query".Length));
                }
                else if (operation.EndsWith("Query", StringComparison.Ordinal))
                {
                    new QBXMLQuery(m_company, request, TypeOfRequest(operation, "Query")).Answer(response);
                }
                else if (operation.EndsWith("Add", StringComparison.Ordinal))
                {
                    string type = TypeOfRequest(operation, "Add");
                    response.AppendChild(m_response.ImportNode(Add(type, Body(request, operation)), true));
                    SetStatus(response, 0, "Status OK");
                }
                else if (operation.EndsWith("Mod", StringComparison.Ordinal))
                {
                    string type = TypeOfRequest(operation, "Mod");
                    response.AppendChild(m_response.ImportNode(Mod(type, Body(request, operation)), true));
                    SetStatus(response, 0, "Status OK");
                }
                else
                {
                    throw new QBStatusException(-1, "QuickBooks does not know the request \"" + name + "\".");
                }
            }
            catch (QBStatusException exception)
            {
                while (response.HasChildNodes)
                {
                    response.RemoveChild(response.FirstChild);
                }
                SetStatus(response, exception.StatusCode, exception.Message);
            }
            return response;
        }

        /// <summary>Sets statusCode, statusSeverity and statusMessage; codes 1 to 999 are not errors.</summary>
        public static void SetStatus(XmlElement response, int code, string message)
        {
            string severity = code == 0 || code == 1 ? "Info" : (code > 1 && code < 1000 ? "Warn" : "Error");
            response.SetAttribute("statusCode", code.ToString(CultureInfo.InvariantCulture));
            response.SetAttribute("statusSeverity", severity);
            response.SetAttribute("statusMessage", message);
        }

        /// <summary>The record type a request is about: "Customer" for CustomerAdd.</summary>
        private static string TypeOfRequest(string operation, string suffix)
        {
            string type = operation.Substring(0, operation.Length - suffix.Length);
            if (type.Length == 0)
            {
                throw new QBStatusException(-1, "QuickBooks does not know the request \"" + operation + "Rq\".");
            }
            return type;
        }

        /// <summary>The request's body element, such as CustomerAdd inside CustomerAddRq.</summary>
        private static XmlElement Body(XmlElement request, string operation)
        {
            XmlElement body = request[operation];
            if (body == null)
            {
                throw new QBStatusException(-1, "The request " + request.Name + " has no " + operation + " element.");
            }
            return body;
        }

        #endregion

        #region Record types

        /// <summary>True for list types (records with a ListID), false for transactions (TxnID).</summary>
        public static bool IsList(string type)
        {
            return Array.IndexOf(s_listTypes, type) >= 0 || IsItem(type) || type == "DataExtDef";
        }

        /// <summary>True for the Item* lists.</summary>
        public static bool IsItem(string type)
        {
            return Array.IndexOf(s_itemTypes, type) >= 0;
        }

        /// <summary>Lists whose records sit under a parent and are named by their full path.</summary>
        private static bool IsHierarchical(string type)
        {
            return type == "Customer" || type == "Account" || type == "Class" || IsItem(type);
        }

        /// <summary>The record types a query or a list reference of this type covers.</summary>
        public static List<string> TypesOf(string type)
        {
            if (type == "Item")
            {
                return new List<string>(s_itemTypes);
            }
            if (type == "Entity")
            {
                return new List<string>(s_entityTypes);
            }
            return new List<string>(new string[] { type });
        }

        /// <summary>The types whose names a new record's name must not repeat.</summary>
        private static List<string> NameSpaceOf(string type)
        {
            if (Array.IndexOf(s_entityTypes, type) >= 0)
            {
                return new List<string>(s_entityTypes);
            }
            return IsItem(type) ? new List<string>(s_itemTypes) : new List<string>(new string[] { type });
        }

        /// <summary>
        /// The record types a reference element may point to: AccountRef and *AccountRef to
        /// accounts, ItemRef to items, EntityRef and PayeeEntityRef to the name list, ParentRef to
        /// the record's own list, any other XRef to the lists whose type name ends with X or that
        /// X ends with (TermsRef to StandardTerms, CustomerSalesTaxCodeRef to SalesTaxCode).
        /// </summary>
        public static List<string> TypesOfReference(string referenceName, string recordType)
        {
            string target = referenceName.Substring(0, referenceName.Length - "Ref".Length);
            if (target == "Parent")
            {
                return IsItem(recordType) ? TypesOf("Item") : TypesOf(recordType);
            }
            if (target.EndsWith("Account", StringComparison.Ordinal))
            {
                return TypesOf("Account");
            }
            if (target.EndsWith("Entity", StringComparison.Ordinal) || target == "ReceiveFrom" || target == "Payee")
            {
                return TypesOf("Entity");
            }
            if (target.StartsWith("Item", StringComparison.Ordinal) && !IsItem(target))
            {
                return TypesOf("Item");
            }
            List<string> types = new List<string>();
            foreach (string type in s_listTypes)
            {
                if (type.EndsWith(target, StringComparison.Ordinal) || target.EndsWith(type, StringComparison.Ordinal))
                {
                    types.Add(type);
                }
            }
            foreach (string type in s_itemTypes)
            {
                if (type == target)
                {
                    types.Add(type);
                }
            }
            return types;
        }

        #endregion

        #region Add

        /// <summary>The reference a transaction's *Add must hold, as the qbXML schema requires it.</summary>
        private static readonly Dictionary<string, string> RequiredReference = new Dictionary<string, string>
        {
            { "Invoice", "CustomerRef" }, { "SalesOrder", "CustomerRef" }, { "CreditMemo", "CustomerRef" },
            { "Estimate", "CustomerRef" }, { "Bill", "VendorRef" }, { "VendorCredit", "VendorRef" },
            { "ItemReceipt", "VendorRef" }, { "Check", "AccountRef" }, { "CreditCardCharge", "AccountRef" }
        };

        /// <summary>Stores the record of an *Add body and returns the stored *Ret.</summary>
        private XmlElement Add(string type, XmlElement body)
        {
            string required;
            if (RequiredReference.TryGetValue(type, out required) && body[required] == null)
            {
                throw new QBStatusException(-1, "The " + body.Name + " has no " + required + " element.");
            }
            if (type == "DataExtDef")
            {
                return AddDataExtDef(body);
            }
            if (type == "DataExt")
            {
                return SetDataExt(body);
            }
            XmlDocument document = m_company.Document;
            XmlElement record = document.CreateElement(type + "Ret");
            bool isList = IsList(type);
            string now = CompanyFile.Now();
            CompanyFile.AddText(record, isList ? "ListID" : "TxnID", isList ? m_company.NewListID() : m_company.NewTxnID());
            CompanyFile.AddText(record, "TimeCreated", now);
            CompanyFile.AddText(record, "TimeModified", now);
            CompanyFile.AddText(record, "EditSequence", CompanyFile.UnixTime().ToString(CultureInfo.InvariantCulture));
            if (!isList)
            {
                CompanyFile.AddText(record, "TxnNumber", m_company.NextNumber().ToString(CultureInfo.InvariantCulture));
            }
            foreach (XmlNode node in body.ChildNodes)
            {
                if (node is XmlElement)
                {
                    record.AppendChild(ToRet(document, (XmlElement)node, !isList));
                }
            }
            if (isList)
            {
                if (type == "Employee" && record["Name"] == null)
                {
                    AddEmployeeName(record);
                }
                if (record["IsActive"] == null)
                {
                    InsertAfterName(record, "IsActive", "true");
                }
                SetFullName(type, record, null);
            }
            else
            {
                if (record["TxnDate"] == null)
                {
                    InsertAfter(record, CompanyFile.AddText(record, "TxnDate", DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)), record["TxnNumber"]);
                }
                CheckDate(record["TxnDate"]);
            }
            ResolveReferences(type, record);
            m_company.Records.AppendChild(record);
            m_changed = true;
            return record;
        }

        /// <summary>
        /// Copies a request element into a stored one: an aggregate named *Add or *Mod becomes
        /// *Ret (InvoiceLineAdd becomes InvoiceLineRet, JournalLineMod the JournalDebitLine or
        /// JournalCreditLine its JournalLineType names), and a transaction line with no TxnLineID
        /// or the TxnLineID -1 gets a new TxnLineID. Attributes such as defMacro are not kept.
        /// </summary>
        private XmlElement ToRet(XmlDocument document, XmlElement source, bool isTransaction)
        {
            string name = source.Name;
            bool aggregate = source.SelectSingleNode("*") != null;
            if (name == "JournalLineMod")
            {
                name = source["JournalLineType"] != null && source["JournalLineType"].InnerText == "Credit" ? "JournalCreditLine" : "JournalDebitLine";
            }
            else if (aggregate && (name.EndsWith("Add", StringComparison.Ordinal) || name.EndsWith("Mod", StringComparison.Ordinal)))
            {
                name = name.Substring(0, name.Length - 3) + "Ret";
            }
            XmlElement copy = document.CreateElement(name);
            foreach (XmlNode child in source.ChildNodes)
            {
                if (child is XmlElement)
                {
                    if (child.Name != "JournalLineType" || source.Name != "JournalLineMod")
                    {
                        copy.AppendChild(ToRet(document, (XmlElement)child, isTransaction));
                    }
                }
                else if (child is XmlText || child is XmlCDataSection)
                {
                    copy.AppendChild(document.CreateTextNode(child.Value));
                }
            }
            if (isTransaction && IsLine(name))
            {
                XmlElement lineID = copy["TxnLineID"];
                if (lineID == null)
                {
                    lineID = document.CreateElement("TxnLineID");
                    copy.PrependChild(lineID);
                    lineID.InnerText = "-1";
                }
                if (lineID.InnerText == "-1")
                {
                    lineID.InnerText = m_company.NewTxnID();
                }
            }
            return copy;
        }

        /// <summary>Transaction lines: *LineRet, *LineGroupRet and the journal's debit and credit lines.</summary>
        public static bool IsLine(string name)
        {
            return name.EndsWith("LineRet", StringComparison.Ordinal) || name.EndsWith("LineGroupRet", StringComparison.Ordinal)
                || name == "JournalDebitLine" || name == "JournalCreditLine";
        }

        /// <summary>An employee added without a Name is named by its first, middle and last names.</summary>
        private static void AddEmployeeName(XmlElement record)
        {
            List<string> parts = new List<string>();
            foreach (string part in new string[] { "FirstName", "MiddleName", "LastName" })
            {
                if (record[part] != null && record[part].InnerText.Trim().Length > 0)
                {
                    parts.Add(record[part].InnerText.Trim());
                }
            }
            InsertAfter(record, CompanyFile.AddText(record, "Name", string.Join(" ", parts.ToArray())), record["EditSequence"]);
        }

        /// <summary>
        /// Checks the record's name and, for lists under a parent, sets FullName (the parent's
        /// FullName, a colon and the Name) and Sublevel. The parent must exist and the name must
        /// not be in use by another record of the same name list. oldFullName is the name before a
        /// Mod; the records under it are renamed with it.
        /// </summary>
        private void SetFullName(string type, XmlElement record, string oldFullName)
        {
            XmlElement nameElement = record["Name"];
            if (nameElement == null)
            {
                throw new QBStatusException(-1, "The " + type + " has no Name element.");
            }
            string fullName = nameElement.InnerText;
            if (IsHierarchical(type))
            {
                int sublevel = 0;
                XmlElement parentRef = record["ParentRef"];
                if (parentRef != null)
                {
                    XmlElement parent = FindReference(parentRef, TypesOfReference("ParentRef", type));
                    if (parent == null)
                    {
                        throw new QBStatusException(3140, "There is an invalid reference to QuickBooks " + type + " \"" + ReferenceText(parentRef) + "\" in the " + type + ".");
                    }
                    fullName = parent["FullName"].InnerText + ":" + fullName;
                    sublevel = int.Parse(parent["Sublevel"].InnerText, CultureInfo.InvariantCulture) + 1;
                }
                SetChild(record, "FullName", fullName, nameElement);
                SetChild(record, "Sublevel", sublevel.ToString(CultureInfo.InvariantCulture), parentRef != null ? parentRef : record["IsActive"]);
            }
            foreach (XmlElement other in m_company.RecordsOf(NameSpaceOf(type)))
            {
                if (other["ListID"].InnerText != record["ListID"].InnerText && SameName(NameOf(other), fullName))
                {
                    throw new QBStatusException(3100, "The name \"" + fullName + "\" of the list element is already in use.");
                }
            }
            if (oldFullName != null && !SameName(oldFullName, fullName))
            {
                foreach (XmlElement child in m_company.RecordsOf(TypesOf(type)))
                {
                    XmlElement childFullName = child["FullName"];
                    if (childFullName != null && childFullName.InnerText.StartsWith(oldFullName + ":", StringComparison.OrdinalIgnoreCase))
                    {
                        childFullName.InnerText = fullName + childFullName.InnerText.Substring(oldFullName.Length);
                    }
                }
            }
        }

        /// <summary>The name a list record is known by: its FullName, else its Name.</summary>
        public static string NameOf(XmlElement record)
        {
            if (record["FullName"] != null)
            {
                return record["FullName"].InnerText;
            }
            return record["Name"] != null ? record["Name"].InnerText : (record["DataExtName"] != null ? record["DataExtName"].InnerText : null);
        }

        /// <summary>
        /// Compares names as QuickBooks does: without regard to case, and with a trailing colon
        /// ("Acme:") naming the same record as the name without it.
        /// </summary>
        public static bool SameName(string name, string other)
        {
            if (name == null || other == null)
            {
                return false;
            }
            return string.Equals(name.TrimEnd(':'), other.TrimEnd(':'), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>A transaction date must be written yyyy-MM-dd.</summary>
        private static void CheckDate(XmlElement date)
        {
            DateTime value;
            if (!DateTime.TryParseExact(date.InnerText, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
            {
                throw new QBStatusException(3020, "There was an error when converting the date value \"" + date.InnerText + "\" in the field \"" + date.Name + "\".");
            }
        }

        #endregion

        #region Mod

        /// <summary>
        /// Applies an *Mod body to the stored record it names by ListID or TxnID and EditSequence,
        /// and returns the changed *Ret. Each element of the body replaces the stored elements of
        /// that name; transaction lines that the body names by TxnLineID keep the fields it leaves
        /// out, new lines (TxnLineID -1) are added, and lines of that kind it leaves out are removed.
        /// </summary>
        private XmlElement Mod(string type, XmlElement body)
        {
            if (type == "DataExtDef")
            {
                return ModDataExtDef(body);
            }
            if (type == "DataExt")
            {
                return SetDataExt(body);
            }
            bool isList = IsList(type);
            string idName = isList ? "ListID" : "TxnID";
            if (body[idName] == null || body["EditSequence"] == null)
            {
                throw new QBStatusException(-1, "The " + body.Name + " has no " + (body[idName] == null ? idName : "EditSequence") + " element.");
            }
            string id = body[idName].InnerText;
            XmlElement stored = null;
            foreach (XmlElement record in m_company.RecordsOf(TypesOf(type)))
            {
                if (record[idName] != null && record[idName].InnerText == id)
                {
                    stored = record;
                }
            }
            if (stored == null)
            {
                throw new QBStatusException(3120, "Object \"" + id + "\" specified in the request cannot be found.");
            }
            if (stored["EditSequence"].InnerText != body["EditSequence"].InnerText)
            {
                throw new QBStatusException(3200, "The provided edit sequence \"" + body["EditSequence"].InnerText + "\" is out-of-date.");
            }

            XmlDocument document = m_company.Document;
            XmlElement record2 = (XmlElement)stored.CloneNode(true);
            string oldFullName = NameOf(stored);
            List<string> replaced = new List<string>();
            foreach (XmlNode node in body.ChildNodes)
            {
                XmlElement change = node as XmlElement;
                if (change == null || change.Name == idName || change.Name == "EditSequence")
                {
                    continue;
                }
                XmlElement converted = ToRet(document, MergeLine(stored, change), !isList);
                List<string> names = new List<string>(new string[] { converted.Name });
                if (change.Name == "JournalLineMod")
                {
                    names = new List<string>(new string[] { "JournalDebitLine", "JournalCreditLine" });
                }
                // The first change of a name takes the place of the stored elements of that name
                // (of both journal line names for a journal line); later ones follow it.
                XmlNode position = null;
                foreach (XmlNode old in Children(record2))
                {
                    if (names.Contains(old.Name))
                    {
                        position = old;
                    }
                }
                if (position != null)
                {
                    record2.InsertAfter(converted, position);
                }
                else
                {
                    record2.AppendChild(converted);
                }
                foreach (string name in names)
                {
                    if (!replaced.Contains(name))
                    {
                        replaced.Add(name);
                        foreach (XmlNode old in Children(record2))
                        {
                            if (old.Name == name && old != converted)
                            {
                                record2.RemoveChild(old);
                            }
                        }
                    }
                }
            }
            record2["TimeModified"].InnerText = CompanyFile.Now();
            long editSequence = Math.Max(CompanyFile.UnixTime(), long.Parse(stored["EditSequence"].InnerText, CultureInfo.InvariantCulture) + 1);
            record2["EditSequence"].InnerText = editSequence.ToString(CultureInfo.InvariantCulture);
            if (isList)
            {
                SetFullName(type, record2, oldFullName);
            }
            else
            {
                CheckDate(record2["TxnDate"]);
            }
            ResolveReferences(type, record2);
            m_company.Records.ReplaceChild(record2, stored);
            m_changed = true;
            return record2;
        }

        /// <summary>
        /// A line change that names a stored line by its TxnLineID starts from that line: the
        /// fields it gives replace the line's fields of that name, the others stay.
        /// </summary>
        private static XmlElement MergeLine(XmlElement stored, XmlElement change)
        {
            XmlElement lineID = change["TxnLineID"];
            if (lineID == null || lineID.InnerText == "-1")
            {
                return change;
            }
            foreach (XmlNode node in stored.ChildNodes)
            {
                XmlElement line = node as XmlElement;
                if (line != null && line["TxnLineID"] != null && line["TxnLineID"].InnerText == lineID.InnerText)
                {
                    XmlElement merged = (XmlElement)change.OwnerDocument.ImportNode(line, true);
                    XmlElement result = change.OwnerDocument.CreateElement(change.Name);
                    List<string> given = new List<string>();
                    foreach (XmlNode field in Children(merged))
                    {
                        if (change[field.Name] == null)
                        {
                            result.AppendChild(field.CloneNode(true));
                        }
                        else if (!given.Contains(field.Name))
                        {
                            given.Add(field.Name);
                            foreach (XmlNode replacement in change.SelectNodes(field.Name))
                            {
                                result.AppendChild(replacement.CloneNode(true));
                            }
                        }
                    }
                    foreach (XmlNode field in Children(change))
                    {
                        if (merged[field.Name] == null)
                        {
                            result.AppendChild(field.CloneNode(true));
                        }
                    }
                    return result;
                }
            }
            return change;
        }

        /// <summary>The child elements of an element.</summary>
        private static List<XmlNode> Children(XmlElement element)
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

        #endregion

        #region References

        /// <summary>
        /// Completes each reference of the record (an element named *Ref) from the list record it
        /// names: a reference by FullName gets the ListID, one by ListID the FullName. A reference
        /// to a record the company does not have is kept as it was given.
        /// </summary>
        private void ResolveReferences(string type, XmlElement record)
        {
            foreach (XmlNode node in record.SelectNodes(".//*"))
            {
                XmlElement reference = (XmlElement)node;
                if (!reference.Name.EndsWith("Ref", StringComparison.Ordinal) || reference.Name.Length == 3)
                {
                    continue;
                }
                XmlElement target = FindReference(reference, TypesOfReference(reference.Name, type));
                if (target == null || target["ListID"] == null)
                {
                    continue;
                }
                if (reference["ListID"] == null)
                {
                    XmlElement listID = record.OwnerDocument.CreateElement("ListID");
                    listID.InnerText = target["ListID"].InnerText;
                    reference.PrependChild(listID);
                }
                if (reference["FullName"] == null)
                {
                    CompanyFile.AddText(reference, "FullName", NameOf(target));
                }
                else
                {
                    reference["FullName"].InnerText = NameOf(target);
                }
            }
        }

        /// <summary>The list record a reference names by ListID or FullName, or null.</summary>
        public XmlElement FindReference(XmlElement reference, List<string> types)
        {
            XmlElement listID = reference["ListID"];
            XmlElement fullName = reference["FullName"];
            foreach (XmlElement candidate in m_company.RecordsOf(types))
            {
                if (listID != null)
                {
                    if (candidate["ListID"] != null && candidate["ListID"].InnerText == listID.InnerText)
                    {
                        return candidate;
                    }
                }
                else if (fullName != null && SameName(NameOf(candidate), fullName.InnerText))
                {
                    return candidate;
                }
            }
            return null;
        }

        /// <summary>The FullName or ListID a reference gives, for messages.</summary>
        private static string ReferenceText(XmlElement reference)
        {
            return reference["FullName"] != null ? reference["FullName"].InnerText : (reference["ListID"] != null ? reference["ListID"].InnerText : string.Empty);
        }

        #endregion

        #region Custom fields

        /// <summary>Stores a custom field definition (DataExtDefAdd) and returns its DataExtDefRet.</summary>
        private XmlElement AddDataExtDef(XmlElement body)
        {
            string owner = body["OwnerID"] != null ? body["OwnerID"].InnerText : "0";
            if (body["DataExtName"] == null)
            {
                throw new QBStatusException(-1, "The DataExtDefAdd has no DataExtName element.");
            }
            if (FindDataExtDef(owner, body["DataExtName"].InnerText) != null)
            {
                throw new QBStatusException(3100, "The name \"" + body["DataExtName"].InnerText + "\" of the list element is already in use.");
            }
            XmlDocument document = m_company.Document;
            XmlElement definition = document.CreateElement("DataExtDefRet");
            CompanyFile.AddText(definition, "OwnerID", owner);
            CompanyFile.AddText(definition, "DataExtID", m_company.NextNumber().ToString(CultureInfo.InvariantCulture));
            foreach (XmlNode node in body.ChildNodes)
            {
                if (node is XmlElement && node.Name != "OwnerID")
                {
                    definition.AppendChild(ToRet(document, (XmlElement)node, false));
                }
            }
            m_company.Records.AppendChild(definition);
            m_changed = true;
            return definition;
        }

        /// <summary>
        /// Changes a custom field definition (DataExtDefMod) named by OwnerID and DataExtName:
        /// DataExtNewName renames it, every other element replaces the elements of its name.
        /// </summary>
        private XmlElement ModDataExtDef(XmlElement body)
        {
            string owner = body["OwnerID"] != null ? body["OwnerID"].InnerText : "0";
            string name = body["DataExtName"] != null ? body["DataExtName"].InnerText : string.Empty;
            XmlElement definition = FindDataExtDef(owner, name);
            if (definition == null)
            {
                throw new QBStatusException(3120, "Object \"" + name + "\" specified in the request cannot be found.");
            }
            List<string> replaced = new List<string>();
            foreach (XmlNode node in body.ChildNodes)
            {
                XmlElement change = node as XmlElement;
                if (change == null || change.Name == "OwnerID" || change.Name == "DataExtName")
                {
                    continue;
                }
                string fieldName = change.Name == "DataExtNewName" ? "DataExtName" : change.Name;
                if (!replaced.Contains(fieldName))
                {
                    replaced.Add(fieldName);
                    foreach (XmlNode old in new List<XmlNode>(Children(definition)))
                    {
                        if (old.Name == fieldName)
                        {
                            definition.RemoveChild(old);
                        }
                    }
                }
                CompanyFile.AddText(definition, fieldName, change.InnerText);
            }
            m_changed = true;
            return definition;
        }

        private XmlElement FindDataExtDef(string owner, string name)
        {
            foreach (XmlElement definition in m_company.RecordsOf(TypesOf("DataExtDef")))
            {
                if (definition["OwnerID"].InnerText == owner && SameName(definition["DataExtName"].InnerText, name))
                {
                    return definition;
                }
            }
            return null;
        }

        /// <summary>
        /// Sets a custom field's value (DataExtAdd or DataExtMod) on the list record named by
        /// ListDataExtType and ListObjRef, or on the transaction named by TxnDataExtType and TxnID,
        /// and returns the DataExtRet. The field must be defined unless its OwnerID is private.
        /// </summary>
        private XmlElement SetDataExt(XmlElement body)
        {
            string owner = body["OwnerID"] != null ? body["OwnerID"].InnerText : "0";
            if (body["DataExtName"] == null)
            {
                throw new QBStatusException(-1, "The " + body.Name + " has no DataExtName element.");
            }
            string name = body["DataExtName"].InnerText;
            XmlElement definition = FindDataExtDef(owner, name);
            if (definition == null && owner == "0")
            {
                throw new QBStatusException(3120, "Object \"" + name + "\" specified in the request cannot be found.");
            }
            XmlElement target = null;
            string targetText = string.Empty;
            if (body["ListDataExtType"] != null && body["ListObjRef"] != null)
            {
                target = FindReference(body["ListObjRef"], TypesOf(body["ListDataExtType"].InnerText));
                targetText = ReferenceText(body["ListObjRef"]);
            }
            else if (body["TxnDataExtType"] != null && body["TxnID"] != null)
            {
                targetText = body["TxnID"].InnerText;
                foreach (XmlElement record in m_company.RecordsOf(TypesOf(body["TxnDataExtType"].InnerText)))
                {
                    if (record["TxnID"] != null && record["TxnID"].InnerText == targetText)
                    {
                        target = record;
                    }
                }
            }
            if (target == null)
            {
                throw new QBStatusException(3120, "Object \"" + targetText + "\" specified in the request cannot be found.");
            }
            XmlElement value = null;
            foreach (XmlNode node in target.SelectNodes("DataExtRet"))
            {
                XmlElement field = (XmlElement)node;
                if (field["OwnerID"].InnerText == owner && SameName(field["DataExtName"].InnerText, name))
                {
                    value = field;
                }
            }
            if (value == null)
            {
                value = m_company.Document.CreateElement("DataExtRet");
                CompanyFile.AddText(value, "OwnerID", owner);
                CompanyFile.AddText(value, "DataExtName", definition != null ? definition["DataExtName"].InnerText : name);
                CompanyFile.AddText(value, "DataExtType", definition != null && definition["DataExtType"] != null ? definition["DataExtType"].InnerText : "STR255TYPE");
                CompanyFile.AddText(value, "DataExtValue", string.Empty);
                target.AppendChild(value);
            }
            value["DataExtValue"].InnerText = body["DataExtValue"] != null ? body["DataExtValue"].InnerText : string.Empty;
            m_changed = true;
            return value;
        }

        #endregion

        #region Reports

        /// <summary>The references that name a transaction's customer, vendor or payee.</summary>
        private static readonly string[] s_nameReferences = { "CustomerRef", "VendorRef", "PayeeEntityRef", "EntityRef" };

        /// <summary>
        /// Answers a GeneralDetailReportQueryRq or GeneralSummaryReportQueryRq, whatever report type
        /// it names, from the lines of the stored transactions dated within its ReportPeriod (all of
        /// them without one). The detail report has a row per line: the transaction's type, date,
        /// number and name, the line's item or account and its amount (Amount, else Quantity times
        /// Rate). The summary report has a row per name (per item or account for a transaction
        /// without one) with the total of its lines, and a total row.
        /// </summary>
        private void Report(XmlElement request, XmlElement response, string reportName)
        {
            XmlElement period = request["ReportPeriod"];
            List<string[]> lines = new List<string[]>();
            foreach (XmlNode node in m_company.Records.SelectNodes("*"))
            {
                XmlElement record = (XmlElement)node;
                string type = CompanyFile.TypeOf(record);
                if (IsList(type) || !QBXMLQuery.InDateRange(record["TxnDate"], period != null ? period["FromReportDate"] : null, period != null ? period["ToReportDate"] : null))
                {
                    continue;
                }
                string name = string.Empty;
                foreach (string reference in s_nameReferences)
                {
                    if (name.Length == 0 && record[reference] != null)
                    {
                        name = ReferenceText(record[reference]);
                    }
                }
                foreach (XmlNode child in record.SelectNodes("*"))
                {
                    XmlElement line = (XmlElement)child;
                    if (IsLine(line.Name))
                    {
                        XmlElement target = line["ItemRef"] != null ? line["ItemRef"] : line["AccountRef"];
                        lines.Add(new string[] { type, record["TxnDate"].InnerText, record["RefNumber"] != null ? record["RefNumber"].InnerText : string.Empty,
                            name, target != null ? ReferenceText(target) : string.Empty, LineAmount(line).ToString("0.00", CultureInfo.InvariantCulture) });
                    }
                }
            }

            List<string[]> rows = lines;
            string[] titles = { "Type", "Date", "Num", "Name", "Item/Account", "Amount" };
            decimal total = 0;
            if (reportName == "GeneralSummaryReport")
            {
                titles = new string[] { string.Empty, "Total" };
                SortedDictionary<string, decimal> totals = new SortedDictionary<string, decimal>(StringComparer.OrdinalIgnoreCase);
                foreach (string[] line in lines)
                {
                    string key = line[3].Length > 0 ? line[3] : line[4];
                    decimal amount = decimal.Parse(line[5], CultureInfo.InvariantCulture), sum;
                    totals.TryGetValue(key, out sum);
                    totals[key] = sum + amount;
                    total += amount;
                }
                rows = new List<string[]>();
                foreach (KeyValuePair<string, decimal> pair in totals)
                {
                    rows.Add(new string[] { pair.Key, pair.Value.ToString("0.00", CultureInfo.InvariantCulture) });
                }
            }
            bool totalRow = reportName == "GeneralSummaryReport" && rows.Count > 0;

            XmlElement report = m_response.CreateElement("ReportRet");
            response.AppendChild(report);
            XmlElement reportType = request[reportName + "Type"];
            CompanyFile.AddText(report, "ReportTitle", reportType != null ? reportType.InnerText : reportName);
            CompanyFile.AddText(report, "NumRows", (rows.Count + (totalRow ? 1 : 0)).ToString(CultureInfo.InvariantCulture));
            CompanyFile.AddText(report, "NumColumns", titles.Length.ToString(CultureInfo.InvariantCulture));
            foreach (string title in titles)
            {
                XmlElement columnTitle = m_response.CreateElement("ColTitle");
                columnTitle.SetAttribute("value", title);
                report.AppendChild(m_response.CreateElement("ColDesc")).AppendChild(columnTitle);
            }
            XmlElement reportData = m_response.CreateElement("ReportData");
            report.AppendChild(reportData);
            foreach (string[] row in rows)
            {
                AddReportRow(reportData, "DataRow", row);
            }
            if (totalRow)
            {
                AddReportRow(reportData, "TotalRow", new string[] { "Total", total.ToString("0.00", CultureInfo.InvariantCulture) });
            }
            SetStatus(response, 0, "Status OK");
        }

        /// <summary>A line's Amount, else its Quantity times its Rate.</summary>
        private static decimal LineAmount(XmlElement line)
        {
            return line["Amount"] != null ? Number(line["Amount"]) : Number(line["Quantity"]) * Number(line["Rate"]);
        }

        /// <summary>The element's text as a number; 0 for a missing element or text that is no number.</summary>
        private static decimal Number(XmlElement element)
        {
            decimal value;
            return element != null && decimal.TryParse(element.InnerText, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        /// <summary>Appends a report row (DataRow or TotalRow) with a ColData per value, colID counted from 1.</summary>
        private void AddReportRow(XmlElement reportData, string rowName, string[] values)
        {
            XmlElement row = m_response.CreateElement(rowName);
            reportData.AppendChild(row);
            for (int i = 0; i < values.Length; i++)
            {
                XmlElement cell = m_response.CreateElement("ColData");
                cell.SetAttribute("colID", (i + 1).ToString(CultureInfo.InvariantCulture));
                cell.SetAttribute("value", values[i]);
                row.AppendChild(cell);
            }
        }

        #endregion

        #region Helpers

        /// <summary>Sets the text of the record's child name, adding it after the node after when missing.</summary>
        private static void SetChild(XmlElement record, string name, string text, XmlNode after)
        {
            XmlElement child = record[name];
            if (child == null)
            {
                child = record.OwnerDocument.CreateElement(name);
                InsertAfter(record, child, after);
            }
            child.InnerText = text;
        }

        /// <summary>Inserts a list field after Name (or EditSequence).</summary>
        private static void InsertAfterName(XmlElement record, string name, string text)
        {
            XmlElement after = record["FullName"] != null ? record["FullName"] : (record["Name"] != null ? record["Name"] : record["EditSequence"]);
            SetChild(record, name, text, after);
        }

        /// <summary>Moves or inserts child right after the node after (at the end when after is null).</summary>
        private static void InsertAfter(XmlElement record, XmlElement child, XmlNode after)
        {
            if (child.ParentNode == record)
            {
                record.RemoveChild(child);
            }
            if (after == null)
            {
                record.AppendChild(child);
            }
            else
            {
                record.InsertAfter(child, after);
            }
        }

        #endregion
    }
}
