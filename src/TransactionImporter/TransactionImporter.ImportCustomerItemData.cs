/*
 * Makes sure that every customer, account, vendor, item and item group named in an imported data
 * set exists in the open QuickBooks company file, and adds any that a lookup does not find. It
 * first reopens a session with the company file shown on the form. It then walks the tables of the
 * data set in five passes. Each pass builds a qbXML query for every referenced FullName and, on an
 * Error or Warn reply, a matching add request, both sent through the shared request processor and
 * session ticket. Failures go to the error log rather than to the user, and IsSameParentRow ties
 * vendor address rows to their own transaction.
 */
namespace TransactionImporter
{
    using BriveVel;
    using EDI.Constant;
    using QuickBookEntities;
    using Streams;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Diagnostics;
    using System.IO;
    using System.Net.Mail;
    using System.Web.Services.Protocols;
    using System.Windows.Forms;
    using System.Xml;
    using System.Net.NetworkInformation;
    using Interop.QBXMLRP2;
    using System.Runtime.InteropServices.ComTypes;
     
      
    public partial class TransactionImporter : Form
    {
                  
        #region ImportFunctions
       
      
        /// <summary>
        /// True when the two rows hang under the same parent row of the data set, that is the same
        /// transaction of a nested XML file, or when either table has no parent.
        /// </summary>
        private static bool IsSameParentRow(DataRow first, DataRow second)
        {
            // A table with no parent relation is flat, so there is no parent to compare and the
            // rows are treated as belonging together. A flat data set, such as one built from a
            // single transaction, therefore has its address rows accepted without any filtering.
            if (first.Table.ParentRelations.Count == 0 || second.Table.ParentRelations.Count == 0)
                return true;
            // Each parent relation of the first table is tried against each parent relation of the
            // second. Rows linked through differently named relations still match, as long as both
            // relations lead to the very same parent row.
            foreach (DataRelation firstRelation in first.Table.ParentRelations)
            {
                // GetParentRow returns null for an orphan row. A null parent is never counted as a
                // match, so a row without a parent under any relation matches only when the other
                // table has no relations at all and the early return above applies.
                DataRow parent = first.GetParentRow(firstRelation);
                foreach (DataRelation secondRelation in second.Table.ParentRelations)
                {
                    // For DataRow, == compares references, not contents. Two distinct parent rows
                    // with identical values do not match. Example: a VendorRef row and a
                    // VendorAddress row that both hang under the third Bill row give true. If the
                    // address row hangs under the fourth Bill row instead, every pairing fails and
                    // the loops fall through.
                    if (parent != null && second.GetParentRow(secondRelation) == parent)
                        return true;
                }
            }
            // Reached only when both tables have relations and every pairing of those relations
            // gave a different parent row, or a null one.
            return false;
        }

        /// <summary>
        /// Takes the company file path from the form label, not from QBFileName. QBFileName is used
        /// only by the sales tax rate lookup in the gross-to-net step of the item pass. The data
        /// set is only read here and is never changed, so the caller can reuse it after the import.
        /// </summary>
        private void ImportCustomerItemData(string QBFileName, DataSet ds)
        {
            UserMappingsCollection userMappingCollection = new UserMappingsCollection();
            userMappingCollection.GetUserMapping(MapsNames);
            #region Open the Company File
            // Closes any session left over from an earlier run before a new one is opened. The
            // empty catch swallows every exception, so an EndSession call with no session open, or
            // with a stale ticket, does not stop the import.
            try
            {
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch (Exception) { }
            // Once a connection exists, the label holds the company file path; the fixed text "Not
            // connected to QuickBooks" marks the disconnected state. In that state only a warning
            // is shown and the method keeps going. Every request below then runs with whatever
            // ticket is already stored, and any exception it raises is caught and logged by its
            // own handler.
            if (growLabelQBCompanyFile.Text != "Not connected to QuickBooks")
            {
                // qbFileOpenDoNotCare lets QuickBooks open the file in whichever single-user or
                // multi-user mode it is already in. The new ticket is stored on the shared
                // CommonUtilities instance, and every ProcessRequest call in this method reads it
                // from there. An exception from BeginSession is not caught at this level, so it
                // leaves the method before any import pass runs.
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(growLabelQBCompanyFile.Text, QBFileMode.qbFileOpenDoNotCare);
            }
            else
            {
                // The method does not return after this message box. All five passes still run
                // without a new session, and each request that fails only adds entries to the
                // error log.
                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG045"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            #endregion
            // Any exception not caught by an inner handler lands in the catch at the bottom of the
            // method, and the sections after it are skipped.
            try
            {
                    #region import customerRef details
                    // Pass one, customers. Every table whose name merely contains "CustomerRef" is
                    // scanned, so names with other text around CustomerRef are handled too. The
                    // account, item and item group passes below test for an exact table name
                    // instead.
                    foreach (DataTable transactionTable in ds.Tables)
                    {
                        if (transactionTable.TableName.Contains("CustomerRef"))
                        {
                            foreach (DataRow transactionRow in transactionTable.Rows)
                            {
                                // Rows with an empty FullName are skipped. The same name on
                                // several rows is looked up once per row. After the first row has
                                // created the customer, later lookups find it and nothing more is
                                // added. A table without a FullName column is skipped quietly.
                                if (transactionTable.Columns.Contains("FullName") && transactionRow["FullName"].ToString() != string.Empty)
                                {
                                    #region find for the customer with Full name
                                    // The lookup is a minimal qbXML document: an XML declaration,
                                    // a qbxml processing instruction with the supported version,
                                    // then QBXML/QBXMLMsgsRq/CustomerQueryRq with a single
                                    // FullName filter. Every request in this method uses this same
                                    // skeleton and requestID 1, since each document carries
                                    // exactly one request.
                                    XmlDocument findCustomerDoc = new XmlDocument();
                                    findCustomerDoc.AppendChild(findCustomerDoc.CreateXmlDeclaration("1.0", null, null));
                                    // The version text comes from the shared SuportedVersion
                                    // setting, so every request this method sends declares the
                                    // same qbXML version.
                                    findCustomerDoc.AppendChild(findCustomerDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                    XmlElement findQBXML = findCustomerDoc.CreateElement("QBXML");
                                    findCustomerDoc.AppendChild(findQBXML);
                                    XmlElement findqbXMLMsgRq = findCustomerDoc.CreateElement("QBXMLMsgsRq");
                                    findQBXML.AppendChild(findqbXMLMsgRq);
                                    // With onError set to stopOnError, QuickBooks stops processing
                                    // the message set at the first failing request. Each document
                                    // here holds only one request, so the setting affects only
                                    // that request.
                                    findqbXMLMsgRq.SetAttribute("onError", "stopOnError");
                                    XmlElement findCustomerQuery = findCustomerDoc.CreateElement("CustomerQueryRq");
                                    findqbXMLMsgRq.AppendChild(findCustomerQuery);
                                    findCustomerQuery.SetAttribute("requestID", "1");
                                    XmlElement findItemName = findCustomerDoc.CreateElement("FullName");
                                    // The name is set as element text, so XmlDocument escapes
                                    // characters such as & and < when OuterXml is built. Names
                                    // that contain those characters still produce well-formed
                                    // requests.
                                    findItemName.InnerText = transactionRow["FullName"].ToString();
                                    findCustomerQuery.AppendChild(findItemName);
                                    // The request text is built once, after the tree is complete.
                                    // Changes to the tree after this line would not reach
                                    // QuickBooks.
                                    string findCustomerDocString = findCustomerDoc.OuterXml;
                                    string findCustomerResponse = string.Empty;
                                    // A failed call is only logged. findCustomerResponse then
                                    // stays empty and the finally block skips the add for this
                                    // row, so a customer whose lookup failed is not created
                                    // either.
                                    try
                                    {
                                        findCustomerResponse = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, findCustomerDocString);
                                    }
                                    catch (Exception ex)
                                    {
                                        CommonUtilities.WriteErrorLog(ex.Message);
                                        CommonUtilities.WriteErrorLog(ex.StackTrace);
                                    }
                                    finally
                                    {
                                        // The finally block runs after a successful call and after
                                        // a logged failure alike. The empty-string test is what
                                        // tells the two cases apart.
                                        if (findCustomerResponse != string.Empty)
                                        {
                                            XmlDocument outCustomerXMLDoc = new XmlDocument();
                                            // LoadXml runs inside finally and outside any inner
                                            // try. Malformed reply text throws into the outer
                                            // catch at the end of the method, and all later rows
                                            // and passes are skipped.
                                            outCustomerXMLDoc.LoadXml(findCustomerResponse);
                                            string findCustomerStatusmessage = string.Empty;
                                            // The loop keeps only the severity of the last
                                            // CustomerQueryRs node. With a single request sent,
                                            // one node is expected. The severity is copied into a
                                            // string, which keeps it available after RemoveAll
                                            // clears the document.
                                            foreach (XmlNode findCustomerNode in outCustomerXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerQueryRs"))
                                            {
                                                findCustomerStatusmessage = findCustomerNode.Attributes["statusSeverity"].Value.ToString();
                                            }
                                            outCustomerXMLDoc.RemoveAll();
                                            // Error or Warn is taken to mean that no customer with
                                            // this name exists, and an add follows. Any other
                                            // severity, Info for a found customer or an empty
                                            // string when no CustomerQueryRs node came back, leads
                                            // to no add.
                                            if (findCustomerStatusmessage == "Error" || findCustomerStatusmessage == "Warn")
                                            {
                                    #endregion

                                                #region Import customerADDRq
                                                // The add request reuses the query skeleton with
                                                // CustomerAddRq and CustomerAdd. The full FullName
                                                // text goes into Name, so a value such as
                                                // "Parent:Child" is sent as one name and no
                                                // ParentRef is built for customers.
                                                XmlDocument createCustomerAddXMLDoc = new XmlDocument();
                                                createCustomerAddXMLDoc.AppendChild(createCustomerAddXMLDoc.CreateXmlDeclaration("1.0", null, null));
                                                createCustomerAddXMLDoc.AppendChild(createCustomerAddXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                                XmlElement createCustomerAddXML = createCustomerAddXMLDoc.CreateElement("QBXML");
                                                createCustomerAddXMLDoc.AppendChild(createCustomerAddXML);
                                                XmlElement createCustomerAddXMLMsg = createCustomerAddXMLDoc.CreateElement("QBXMLMsgsRq");
                                                createCustomerAddXML.AppendChild(createCustomerAddXMLMsg);
                                                createCustomerAddXMLMsg.SetAttribute("onError", "stopOnError");
                                                XmlElement createCustomerAddRq = createCustomerAddXMLDoc.CreateElement("CustomerAddRq");
                                                createCustomerAddXMLMsg.AppendChild(createCustomerAddRq);
                                                createCustomerAddRq.SetAttribute("requestID", "1");
                                                XmlElement createCustomerAdd = createCustomerAddXMLDoc.CreateElement("CustomerAdd");
                                                createCustomerAddRq.AppendChild(createCustomerAdd);
                                                XmlElement createCustomerName = createCustomerAddXMLDoc.CreateElement("Name");
                                                // Child elements are appended in this order: Name,
                                                // then any BillAddress elements, then Phone, Fax and
                                                // Email, then any ShipAddress elements. The order
                                                // follows the loops below, not the column order of
                                                // the source tables.
                                                createCustomerName.InnerText = transactionRow["FullName"].ToString();
                                                createCustomerAdd.AppendChild(createCustomerName);

                                                // Billing details are collected from every table
                                                // whose name contains "BillAddress" across the whole
                                                // data set, not only from rows linked to the current
                                                // CustomerRef row. Each qualifying row appends its
                                                // own BillAddress element. A file with three
                                                // BillAddress rows therefore produces three
                                                // BillAddress elements in one CustomerAdd, whichever
                                                // customer is being added.
                                                foreach (DataTable customerTable in ds.Tables)
                                                {
                                                    if (customerTable.TableName.Contains("BillAddress"))
                                                    {
                                                        foreach (DataRow customerRow in customerTable.Rows)
                                                        {
                                                            // This test looks at the table's columns, not at the
                                                            // row's values. A row whose address fields are all
                                                            // empty still appends an empty BillAddress element.
                                                            if (customerTable.Columns.Contains("Addr1") || customerTable.Columns.Contains("Addr2") || customerTable.Columns.Contains("Addr3") || customerTable.Columns.Contains("Addr4") || customerTable.Columns.Contains("Addr5") || customerTable.Columns.Contains("City") || customerTable.Columns.Contains("State") || customerTable.Columns.Contains("BillPostalCode") || customerTable.Columns.Contains("Country") || customerTable.Columns.Contains("Note"))
                                                            {
                                                                XmlElement BillAddress = createCustomerAddXMLDoc.CreateElement("BillAddress");
                                                                createCustomerAdd.AppendChild(BillAddress);

                                                                // A field is copied only when its column exists and
                                                                // the cell, turned into text, is not empty.
                                                                // DBNull.ToString gives an empty string, so null
                                                                // cells are dropped just like blank ones.
                                                                if (customerTable.Columns.Contains("Addr1") && customerRow["Addr1"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement Addr1 = createCustomerAddXMLDoc.CreateElement("Addr1");
                                                                    Addr1.InnerText = customerRow["Addr1"].ToString();
                                                                    BillAddress.AppendChild(Addr1);
                                                                }

                                                                if (customerTable.Columns.Contains("Addr2") && customerRow["Addr2"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement Addr2 = createCustomerAddXMLDoc.CreateElement("Addr2");
                                                                    Addr2.InnerText = customerRow["Addr2"].ToString();
                                                                    BillAddress.AppendChild(Addr2);
                                                                }

                                                                // Addr3 to Addr5 follow the same rule. A gap, such
                                                                // as Addr2 empty with Addr3 filled, is not closed
                                                                // up: Addr3 is sent under its own name.
                                                                if (customerTable.Columns.Contains("Addr3") && customerRow["Addr3"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement Addr3 = createCustomerAddXMLDoc.CreateElement("Addr3");
                                                                    Addr3.InnerText = customerRow["Addr3"].ToString();
                                                                    BillAddress.AppendChild(Addr3);
                                                                }

                                                                if (customerTable.Columns.Contains("Addr4") && customerRow["Addr4"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement Addr4 = createCustomerAddXMLDoc.CreateElement("Addr4");
                                                                    Addr4.InnerText = customerRow["Addr4"].ToString();
                                                                    BillAddress.AppendChild(Addr4);
                                                                }

                                                                if (customerTable.Columns.Contains("Addr5") && customerRow["Addr5"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement Addr5 = createCustomerAddXMLDoc.CreateElement("Addr5");
                                                                    Addr5.InnerText = customerRow["Addr5"].ToString();
                                                                    BillAddress.AppendChild(Addr5);
                                                                }
                                                                // City, State, PostalCode, Country and Note follow
                                                                // the same existence-and-non-empty rule. Each value
                                                                // is copied as raw text, without trimming or any
                                                                // check on length.
                                                                if (customerTable.Columns.Contains("City") && customerRow["City"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement City = createCustomerAddXMLDoc.CreateElement("City");
                                                                    City.InnerText = customerRow["City"].ToString();
                                                                    BillAddress.AppendChild(City);
                                                                }

                                                                if (customerTable.Columns.Contains("State") && customerRow["State"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement State = createCustomerAddXMLDoc.CreateElement("State");
                                                                    State.InnerText = customerRow["State"].ToString();
                                                                    BillAddress.AppendChild(State);
                                                                }
                                                                // Inside the element the PostalCode column name is
                                                                // tested, and its value goes into a PostalCode
                                                                // element.
                                                                if (customerTable.Columns.Contains("PostalCode") && customerRow["PostalCode"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement PostalCode = createCustomerAddXMLDoc.CreateElement("PostalCode");
                                                                    PostalCode.InnerText = customerRow["PostalCode"].ToString();
                                                                    BillAddress.AppendChild(PostalCode);
                                                                }
                                                                if (customerTable.Columns.Contains("Country") && customerRow["Country"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement Country = createCustomerAddXMLDoc.CreateElement("Country");
                                                                    Country.InnerText = customerRow["Country"].ToString();
                                                                    BillAddress.AppendChild(Country);
                                                                }
                                                                // Note is the last child of the address. Each
                                                                // element is created from the same document that
                                                                // owns createCustomerAdd, which AppendChild
                                                                // requires.
                                                                if (customerTable.Columns.Contains("Note") && customerRow["Note"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement Note = createCustomerAddXMLDoc.CreateElement("Note");
                                                                    Note.InnerText = customerRow["Note"].ToString();
                                                                    BillAddress.AppendChild(Note);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }


                                                // Phone, Fax and Email are read from every table in
                                                // the data set, with no check on the table's name.
                                                // Each non-empty value is appended directly to
                                                // CustomerAdd, so a field can appear once for every
                                                // row that carries it. Two rows with Phone values
                                                // give two Phone elements.
                                                foreach (DataTable customerTable in ds.Tables)
                                                {
                                                    foreach (DataRow customerRow in customerTable.Rows)
                                                    {
                                                        // Tables without any of the three columns are passed
                                                        // over. The per-column tests below then decide which
                                                        // elements a row adds, so a table with only an Email
                                                        // column adds only Email elements.
                                                        if (customerTable.Columns.Contains("Phone") || customerTable.Columns.Contains("Fax") || customerTable.Columns.Contains("Email"))
                                                        {
                                                            // The column test comes first in each condition, so
                                                            // the row indexer is never reached for a column the
                                                            // table lacks, which would throw an
                                                            // ArgumentException.
                                                            if (customerTable.Columns.Contains("Phone") && customerRow["Phone"].ToString() != string.Empty)
                                                            {
                                                                XmlElement Phone = createCustomerAddXMLDoc.CreateElement("Phone");
                                                                Phone.InnerText = customerRow["Phone"].ToString();
                                                                createCustomerAdd.AppendChild(Phone);
                                                            }
                                                            if (customerTable.Columns.Contains("Fax") && customerRow["Fax"].ToString() != string.Empty)
                                                            {
                                                                XmlElement Fax = createCustomerAddXMLDoc.CreateElement("Fax");
                                                                Fax.InnerText = customerRow["Fax"].ToString();
                                                                createCustomerAdd.AppendChild(Fax);
                                                            }
                                                            if (customerTable.Columns.Contains("Email") && customerRow["Email"].ToString() != string.Empty)
                                                            {
                                                                XmlElement Email = createCustomerAddXMLDoc.CreateElement("Email");
                                                                Email.InnerText = customerRow["Email"].ToString();
                                                                createCustomerAdd.AppendChild(Email);
                                                            }
                                                        }
                                                    }
                                                }
                                                // Shipping details come from every table whose name
                                                // contains "ShipAddress". They are handled like the
                                                // billing address, but appended as ShipAddress
                                                // elements after the contact fields.
                                                foreach (DataTable customerTable in ds.Tables)
                                                {
                                                    if (customerTable.TableName.Contains("ShipAddress"))
                                                    {
                                                        foreach (DataRow customerRow in customerTable.Rows)
                                                        {
                                                            // As with BillAddress, a table that has any address
                                                            // column appends one ShipAddress element per row,
                                                            // even when every value in that row is empty.
                                                            if (customerTable.Columns.Contains("Addr1") || customerTable.Columns.Contains("Addr2") || customerTable.Columns.Contains("Addr3") || customerTable.Columns.Contains("Addr4") || customerTable.Columns.Contains("Addr5") || customerTable.Columns.Contains("City") || customerTable.Columns.Contains("State") || customerTable.Columns.Contains("BillPostalCode") || customerTable.Columns.Contains("Country") || customerTable.Columns.Contains("Note"))
                                                            {
                                                                XmlElement ShipAddress = createCustomerAddXMLDoc.CreateElement("ShipAddress");
                                                                createCustomerAdd.AppendChild(ShipAddress);

                                                                // Each ShipAddress child is created from
                                                                // createCustomerAddXMLDoc and is appended to the
                                                                // ShipAddress element made for this row, never to
                                                                // one from an earlier row.
                                                                if (customerTable.Columns.Contains("Addr1") && customerRow["Addr1"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement Addr1 = createCustomerAddXMLDoc.CreateElement("Addr1");
                                                                    Addr1.InnerText = customerRow["Addr1"].ToString();
                                                                    ShipAddress.AppendChild(Addr1);
                                                                }

                                                                if (customerTable.Columns.Contains("Addr2") && customerRow["Addr2"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement Addr2 = createCustomerAddXMLDoc.CreateElement("Addr2");
                                                                    Addr2.InnerText = customerRow["Addr2"].ToString();
                                                                    ShipAddress.AppendChild(Addr2);
                                                                }

                                                                if (customerTable.Columns.Contains("Addr3") && customerRow["Addr3"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement Addr3 = createCustomerAddXMLDoc.CreateElement("Addr3");
                                                                    Addr3.InnerText = customerRow["Addr3"].ToString();
                                                                    ShipAddress.AppendChild(Addr3);
                                                                }

                                                                if (customerTable.Columns.Contains("Addr4") && customerRow["Addr4"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement Addr4 = createCustomerAddXMLDoc.CreateElement("Addr4");
                                                                    Addr4.InnerText = customerRow["Addr4"].ToString();
                                                                    ShipAddress.AppendChild(Addr4);
                                                                }

                                                                if (customerTable.Columns.Contains("Addr5") && customerRow["Addr5"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement Addr5 = createCustomerAddXMLDoc.CreateElement("Addr5");
                                                                    Addr5.InnerText = customerRow["Addr5"].ToString();
                                                                    ShipAddress.AppendChild(Addr5);
                                                                }
                                                                if (customerTable.Columns.Contains("City") && customerRow["City"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement City = createCustomerAddXMLDoc.CreateElement("City");
                                                                    City.InnerText = customerRow["City"].ToString();
                                                                    ShipAddress.AppendChild(City);
                                                                }

                                                                if (customerTable.Columns.Contains("State") && customerRow["State"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement State = createCustomerAddXMLDoc.CreateElement("State");
                                                                    State.InnerText = customerRow["State"].ToString();
                                                                    ShipAddress.AppendChild(State);
                                                                }
                                                                if (customerTable.Columns.Contains("PostalCode") && customerRow["PostalCode"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement PostalCode = createCustomerAddXMLDoc.CreateElement("PostalCode");
                                                                    PostalCode.InnerText = customerRow["PostalCode"].ToString();
                                                                    ShipAddress.AppendChild(PostalCode);
                                                                }
                                                                if (customerTable.Columns.Contains("Country") && customerRow["Country"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement Country = createCustomerAddXMLDoc.CreateElement("Country");
                                                                    Country.InnerText = customerRow["Country"].ToString();
                                                                    ShipAddress.AppendChild(Country);
                                                                }
                                                                if (customerTable.Columns.Contains("Note") && customerRow["Note"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement Note = createCustomerAddXMLDoc.CreateElement("Note");
                                                                    Note.InnerText = customerRow["Note"].ToString();
                                                                    ShipAddress.AppendChild(Note);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                // The finished document is turned into text once and
                                                // sent. The reply is checked only for errors;
                                                // nothing from a successful reply, such as the new
                                                // record's identifiers, is kept.
                                                string creatCustomerAddString = createCustomerAddXMLDoc.OuterXml;
                                                string creatCustomerAddResponse = string.Empty;

                                                // A thrown exception is logged and leaves
                                                // creatCustomerAddResponse empty, and the finally
                                                // block uses that to skip parsing.
                                                try
                                                {
                                                    creatCustomerAddResponse = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, creatCustomerAddString);
                                                }
                                                catch (Exception ex)
                                                {
                                                    CommonUtilities.WriteErrorLog(ex.Message);
                                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                                }
                                                finally
                                                {

                                                    // Only the Error severity is logged for this add; a
                                                    // Warn reply passes without an entry. The text
                                                    // logged is the statusMessage attribute of each
                                                    // CustomerAddRs node.
                                                    if (creatCustomerAddResponse != string.Empty)
                                                    {
                                                        XmlDocument ouputcreatCustomerAddXML = new XmlDocument();
                                                        // As with the lookup, a parse failure here sits in a
                                                        // finally block with no inner try, so it ends the
                                                        // whole import through the outer catch.
                                                        ouputcreatCustomerAddXML.LoadXml(creatCustomerAddResponse);
                                                        foreach (XmlNode customerAddNode in ouputcreatCustomerAddXML.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerAddRs"))
                                                        {
                                                            string outcustomerAddStatusmessage = customerAddNode.Attributes["statusSeverity"].Value.ToString();
                                                            if (outcustomerAddStatusmessage == "Error")
                                                            {
                                                                CommonUtilities.WriteErrorLog(customerAddNode.Attributes["statusMessage"].Value.ToString());
                                                            }
                                                        }
                                                    }
                                                }
                                                #endregion
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                    #region import accountRef details
                    // Here the test is on the table name: only the table named "AccountRef" (the
                    // account lines) is handled, not APAccountRef, ARAccountRef and the like. The
                    // FullName that is read comes from the same row of that table.
                    foreach (DataTable transactionTable in ds.Tables)
                    {
                        if (transactionTable.TableName.Equals("AccountRef"))
                        {
                            // Each row is handled on its own. A name that appears on several rows
                            // is queried once per row, and only the first row that finds it
                            // missing creates it, because later lookups then succeed.
                            foreach (DataRow transactionRow in transactionTable.Rows)
                            {
                                // A matched table without a FullName column is skipped quietly.
                                if (transactionTable.Columns.Contains("FullName") && transactionRow["FullName"].ToString() != string.Empty)
                                {
                                    #region find for the account with Full name
                                    // Same lookup skeleton as for customers, with AccountQueryRq
                                    // and the row's FullName as the only filter.
                                    XmlDocument findAccountDoc = new XmlDocument();
                                    findAccountDoc.AppendChild(findAccountDoc.CreateXmlDeclaration("1.0", null, null));
                                    findAccountDoc.AppendChild(findAccountDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                    XmlElement findQBXML = findAccountDoc.CreateElement("QBXML");
                                    findAccountDoc.AppendChild(findQBXML);
                                    XmlElement findqbXMLMsgRq = findAccountDoc.CreateElement("QBXMLMsgsRq");
                                    findQBXML.AppendChild(findqbXMLMsgRq);
                                    findqbXMLMsgRq.SetAttribute("onError", "stopOnError");
                                    XmlElement findAccountQuery = findAccountDoc.CreateElement("AccountQueryRq");
                                    findqbXMLMsgRq.AppendChild(findAccountQuery);
                                    findAccountQuery.SetAttribute("requestID", "1");
                                    XmlElement findAccountName = findAccountDoc.CreateElement("FullName");
                                    findAccountName.InnerText = transactionRow["FullName"].ToString();
                                    findAccountQuery.AppendChild(findAccountName);
                                    string findAccountDocString = findAccountDoc.OuterXml;
                                    string findAccountResponse = string.Empty;
                                    try
                                    {
                                        // On an exception the reply stays empty, the finally block
                                        // does nothing, and no account is added for this row.
                                        findAccountResponse = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, findAccountDocString);
                                    }
                                    catch (Exception ex)
                                    {
                                        CommonUtilities.WriteErrorLog(ex.Message);
                                        CommonUtilities.WriteErrorLog(ex.StackTrace);
                                    }
                                    finally
                                    {
                                        if (findAccountResponse != string.Empty)
                                        {
                                            XmlDocument outAccountXMLDoc = new XmlDocument();
                                            // As in the customer pass, a parse failure here is
                                            // outside every inner try and ends the whole import in
                                            // the outer catch.
                                            outAccountXMLDoc.LoadXml(findAccountResponse);
                                            string findAccountStatusmessage = string.Empty;
                                            // Only the last AccountQueryRs severity is kept, and
                                            // it is copied out before RemoveAll clears the reply.
                                            foreach (XmlNode findAccountNode in outAccountXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/AccountQueryRs"))
                                            {
                                                findAccountStatusmessage = findAccountNode.Attributes["statusSeverity"].Value.ToString();
                                            }
                                            outAccountXMLDoc.RemoveAll();
                                            // Error or Warn is taken to mean that the account does
                                            // not exist, and it is added. Info or an empty
                                            // severity leaves the account alone.
                                            if (findAccountStatusmessage == "Error" || findAccountStatusmessage == "Warn")
                                            {
                                    #endregion

                                                #region Import accountADDRq
                                                XmlDocument createAccountAddXMLDoc = new XmlDocument();
                                                createAccountAddXMLDoc.AppendChild(createAccountAddXMLDoc.CreateXmlDeclaration("1.0", null, null));
                                                createAccountAddXMLDoc.AppendChild(createAccountAddXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                                XmlElement createAccountAddXML = createAccountAddXMLDoc.CreateElement("QBXML");
                                                createAccountAddXMLDoc.AppendChild(createAccountAddXML);
                                                XmlElement createAccountAddXMLMsg = createAccountAddXMLDoc.CreateElement("QBXMLMsgsRq");
                                                createAccountAddXML.AppendChild(createAccountAddXMLMsg);
                                                createAccountAddXMLMsg.SetAttribute("onError", "stopOnError");
                                                XmlElement createAccountAddRq = createAccountAddXMLDoc.CreateElement("AccountAddRq");
                                                createAccountAddXMLMsg.AppendChild(createAccountAddRq);
                                                createAccountAddRq.SetAttribute("requestID", "1");
                                                XmlElement createAccountAdd = createAccountAddXMLDoc.CreateElement("AccountAdd");
                                                createAccountAddRq.AppendChild(createAccountAdd);
                                                // The whole FullName becomes the account Name, so a
                                                // colon-separated path such as "Expenses:Travel" is
                                                // sent as a single name and no parent account is
                                                // referenced.
                                                XmlElement createAccountName = createAccountAddXMLDoc.CreateElement("Name");
                                                createAccountName.InnerText = transactionRow["FullName"].ToString();
                                                createAccountAdd.AppendChild(createAccountName);

                                                // Every account that this pass adds gets the fixed
                                                // AccountType Expense, whatever the transaction line
                                                // it came from.
                                                XmlElement createAccountType = createAccountAddXMLDoc.CreateElement("AccountType");
                                                createAccountType.InnerText = "Expense";
                                                createAccountAdd.AppendChild(createAccountType);
                                                string creatAccountAddString = createAccountAddXMLDoc.OuterXml;
                                                string creatAccountAddResponse = string.Empty;

                                                try
                                                {
                                                    // The reply is parsed, but its status is never read.
                                                    // Only exceptions from the call or from LoadXml
                                                    // reach the log; a rejection reported inside the
                                                    // reply does not. When ProcessRequest throws,
                                                    // LoadXml is skipped, because both calls share this
                                                    // try.
                                                    creatAccountAddResponse = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, creatAccountAddString);
                                                    XmlDocument ouputcreatAccountAddXML = new XmlDocument();
                                                    ouputcreatAccountAddXML.LoadXml(creatAccountAddResponse);
                                                }
                                                catch (Exception ex)
                                                {
                                                    CommonUtilities.WriteErrorLog(ex.Message);
                                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                                }
                                                #endregion
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    #region import vendorRef details
                    // Pass three, vendors, from every table whose name contains "VendorRef".
                    // Lookup and add follow the customer pass, but address rows are tied to the
                    // vendor's own transaction through IsSameParentRow.
                    foreach (DataTable transactionTable in ds.Tables)
                    {
                        if (transactionTable.TableName.Contains("VendorRef"))
                        {
                            foreach (DataRow transactionRow in transactionTable.Rows)
                            {
                                if (transactionTable.Columns.Contains("FullName") && transactionRow["FullName"].ToString() != string.Empty)
                                {
                                    #region find for the vendor with Full name
                                    // VendorQueryRq uses the same skeleton as the other lookups,
                                    // with the row's FullName as the only filter.
                                    XmlDocument findVendorDoc = new XmlDocument();
                                    findVendorDoc.AppendChild(findVendorDoc.CreateXmlDeclaration("1.0", null, null));
                                    findVendorDoc.AppendChild(findVendorDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                    XmlElement findQBXML = findVendorDoc.CreateElement("QBXML");
                                    findVendorDoc.AppendChild(findQBXML);
                                    XmlElement findqbXMLMsgRq = findVendorDoc.CreateElement("QBXMLMsgsRq");
                                    findQBXML.AppendChild(findqbXMLMsgRq);
                                    findqbXMLMsgRq.SetAttribute("onError", "stopOnError");
                                    XmlElement findVendorQuery = findVendorDoc.CreateElement("VendorQueryRq");
                                    findqbXMLMsgRq.AppendChild(findVendorQuery);
                                    findVendorQuery.SetAttribute("requestID", "1");
                                    XmlElement findVendorName = findVendorDoc.CreateElement("FullName");
                                    findVendorName.InnerText = transactionRow["FullName"].ToString();
                                    findVendorQuery.AppendChild(findVendorName);
                                    string findVendorDocString = findVendorDoc.OuterXml;
                                    string findVendorResponse = string.Empty;
                                    try
                                    {
                                        // If the call throws, the reply stays empty and neither a
                                        // parse nor an add happens for this vendor.
                                        findVendorResponse = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, findVendorDocString);
                                    }
                                    catch (Exception ex)
                                    {
                                        CommonUtilities.WriteErrorLog(ex.Message);
                                        CommonUtilities.WriteErrorLog(ex.StackTrace);
                                    }
                                    finally
                                    {
                                        if (findVendorResponse != string.Empty)
                                        {
                                            XmlDocument outVendorXMLDoc = new XmlDocument();
                                            // LoadXml sits in a finally block without an inner
                                            // try, so a malformed reply ends the import through
                                            // the outer catch.
                                            outVendorXMLDoc.LoadXml(findVendorResponse);
                                            string findVendorStatusmessage = string.Empty;
                                            foreach (XmlNode findVendorNode in outVendorXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/VendorQueryRs"))
                                            {
                                                findVendorStatusmessage = findVendorNode.Attributes["statusSeverity"].Value.ToString();
                                            }
                                            outVendorXMLDoc.RemoveAll();
                                            // Error or Warn means that no vendor with this name
                                            // was found, and the add below runs.
                                            if (findVendorStatusmessage == "Error" || findVendorStatusmessage == "Warn")
                                            {
                                    #endregion

                                                #region Import vendorADDRq
                                                XmlDocument createVendorAddXMLDoc = new XmlDocument();
                                                createVendorAddXMLDoc.AppendChild(createVendorAddXMLDoc.CreateXmlDeclaration("1.0", null, null));
                                                createVendorAddXMLDoc.AppendChild(createVendorAddXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                                XmlElement createVendorAddXML = createVendorAddXMLDoc.CreateElement("QBXML");
                                                createVendorAddXMLDoc.AppendChild(createVendorAddXML);
                                                XmlElement createVendorAddXMLMsg = createVendorAddXMLDoc.CreateElement("QBXMLMsgsRq");
                                                createVendorAddXML.AppendChild(createVendorAddXMLMsg);
                                                createVendorAddXMLMsg.SetAttribute("onError", "stopOnError");
                                                XmlElement createVendorAddRq = createVendorAddXMLDoc.CreateElement("VendorAddRq");
                                                createVendorAddXMLMsg.AppendChild(createVendorAddRq);
                                                createVendorAddRq.SetAttribute("requestID", "1");
                                                XmlElement createVendorAdd = createVendorAddXMLDoc.CreateElement("VendorAdd");
                                                createVendorAddRq.AppendChild(createVendorAdd);
                                                XmlElement createVendorName = createVendorAddXMLDoc.CreateElement("Name");
                                                // The whole FullName goes into Name; colons are not
                                                // split into a hierarchy for vendors.
                                                createVendorName.InnerText = transactionRow["FullName"].ToString();
                                                createVendorAdd.AppendChild(createVendorName);
                                                // The rows come from tables whose name contains
                                                // "VendorAddress", and whether a column exists is
                                                // tested on that same table. Only the address of the
                                                // transaction that holds this vendor reference is sent.
                                                foreach (DataTable customerTable in ds.Tables)
                                                {
                                                    if (customerTable.TableName.Contains("VendorAddress"))
                                                    {
                                                        foreach (DataRow customerRow in customerTable.Rows)
                                                        {
                                                            // Skips address rows that belong to another
                                                            // transaction. Example: a file with two Bills, each
                                                            // with its own VendorRef and VendorAddress, sends
                                                            // only the first Bill's address when adding the
                                                            // first vendor. When either table is flat, every
                                                            // VendorAddress row passes.
                                                            if (!IsSameParentRow(transactionRow, customerRow))
                                                                continue;
                                                            // Unlike the customer pass, this test includes
                                                            // PostalCode and the contact columns. A table that
                                                            // has only Phone, Fax or Email among these still
                                                            // appends a VendorAddress element for each linked
                                                            // row, and that element stays empty.
                                                            if (customerTable.Columns.Contains("Addr1") || customerTable.Columns.Contains("Addr2") || customerTable.Columns.Contains("Addr3") || customerTable.Columns.Contains("Addr4") || customerTable.Columns.Contains("Addr5") || customerTable.Columns.Contains("City") || customerTable.Columns.Contains("State") || customerTable.Columns.Contains("PostalCode") || customerTable.Columns.Contains("Country") || customerTable.Columns.Contains("Note") || customerTable.Columns.Contains("Phone") || customerTable.Columns.Contains("Fax") || customerTable.Columns.Contains("Email"))
                                                            {
                                                                // One VendorAddress element is appended for each
                                                                // linked row, so a transaction with two linked
                                                                // address rows produces two elements.
                                                                XmlElement venAddress = createVendorAddXMLDoc.CreateElement("VendorAddress");
                                                                createVendorAdd.AppendChild(venAddress);

                                                                // Address fields go inside the VendorAddress element
                                                                // created for this row, under the same rule as for
                                                                // customers: the column must exist and the cell text
                                                                // must not be empty.
                                                                if (customerTable.Columns.Contains("Addr1") && customerRow["Addr1"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement Addr1 = createVendorAddXMLDoc.CreateElement("Addr1");
                                                                    Addr1.InnerText = customerRow["Addr1"].ToString();
                                                                    venAddress.AppendChild(Addr1);
                                                                }

                                                                if (customerTable.Columns.Contains("Addr2") && customerRow["Addr2"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement Addr2 = createVendorAddXMLDoc.CreateElement("Addr2");
                                                                    Addr2.InnerText = customerRow["Addr2"].ToString();
                                                                    venAddress.AppendChild(Addr2);
                                                                }

                                                                if (customerTable.Columns.Contains("Addr3") && customerRow["Addr3"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement Addr3 = createVendorAddXMLDoc.CreateElement("Addr3");
                                                                    Addr3.InnerText = customerRow["Addr3"].ToString();
                                                                    venAddress.AppendChild(Addr3);
                                                                }

                                                                if (customerTable.Columns.Contains("Addr4") && customerRow["Addr4"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement Addr4 = createVendorAddXMLDoc.CreateElement("Addr4");
                                                                    Addr4.InnerText = customerRow["Addr4"].ToString();
                                                                    venAddress.AppendChild(Addr4);
                                                                }

                                                                if (customerTable.Columns.Contains("Addr5") && customerRow["Addr5"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement Addr5 = createVendorAddXMLDoc.CreateElement("Addr5");
                                                                    Addr5.InnerText = customerRow["Addr5"].ToString();
                                                                    venAddress.AppendChild(Addr5);
                                                                }
                                                                if (customerTable.Columns.Contains("City") && customerRow["City"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement City = createVendorAddXMLDoc.CreateElement("City");
                                                                    City.InnerText = customerRow["City"].ToString();
                                                                    venAddress.AppendChild(City);
                                                                }

                                                                if (customerTable.Columns.Contains("State") && customerRow["State"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement State = createVendorAddXMLDoc.CreateElement("State");
                                                                    State.InnerText = customerRow["State"].ToString();
                                                                    venAddress.AppendChild(State);
                                                                }
                                                                // Here the PostalCode column is used both in the
                                                                // test above and for the value.
                                                                if (customerTable.Columns.Contains("PostalCode") && customerRow["PostalCode"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement PostalCode = createVendorAddXMLDoc.CreateElement("PostalCode");
                                                                    PostalCode.InnerText = customerRow["PostalCode"].ToString();
                                                                    venAddress.AppendChild(PostalCode);
                                                                }
                                                                if (customerTable.Columns.Contains("Country") && customerRow["Country"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement Country = createVendorAddXMLDoc.CreateElement("Country");
                                                                    Country.InnerText = customerRow["Country"].ToString();
                                                                    venAddress.AppendChild(Country);
                                                                }
                                                                if (customerTable.Columns.Contains("Note") && customerRow["Note"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement Note = createVendorAddXMLDoc.CreateElement("Note");
                                                                    Note.InnerText = customerRow["Note"].ToString();
                                                                    venAddress.AppendChild(Note);
                                                                }
                                                                // Phone, Fax and Email come from the same address
                                                                // row but are appended to VendorAdd itself, after
                                                                // the VendorAddress element, not inside it.
                                                                if (customerTable.Columns.Contains("Phone") && customerRow["Phone"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement Phone = createVendorAddXMLDoc.CreateElement("Phone");
                                                                    Phone.InnerText = customerRow["Phone"].ToString();
                                                                    createVendorAdd.AppendChild(Phone);
                                                                }
                                                                if (customerTable.Columns.Contains("Fax") && customerRow["Fax"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement Fax = createVendorAddXMLDoc.CreateElement("Fax");
                                                                    Fax.InnerText = customerRow["Fax"].ToString();
                                                                    createVendorAdd.AppendChild(Fax);
                                                                }
                                                                if (customerTable.Columns.Contains("Email") && customerRow["Email"].ToString() != string.Empty)
                                                                {
                                                                    XmlElement Email = createVendorAddXMLDoc.CreateElement("Email");
                                                                    Email.InnerText = customerRow["Email"].ToString();
                                                                    createVendorAdd.AppendChild(Email);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                                // The request is sent once, after every linked
                                                // address row has been added.
                                                string creatVendoronAddString = createVendorAddXMLDoc.OuterXml;
                                                string creatVendoronAddResponse = string.Empty;
                                                try
                                                {
                                                    // An exception is logged and leaves the reply empty,
                                                    // and the finally block then skips parsing.
                                                    creatVendoronAddResponse = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, creatVendoronAddString);
                                                }
                                                catch (Exception ex)
                                                {
                                                    CommonUtilities.WriteErrorLog(ex.Message);
                                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                                }
                                                finally
                                                {
                                                    // Only Error is logged. The entry is a fixed line
                                                    // saying the vendor could not be created, then the
                                                    // statusMessage from QuickBooks, then a newline.
                                                    // Warn replies are not logged.
                                                    if (creatVendoronAddResponse != string.Empty)
                                                    {
                                                        XmlDocument ouputcreatVendorAddXML = new XmlDocument();
                                                        // This parse also runs in a finally block with no
                                                        // inner try, so malformed reply text ends the
                                                        // import.
                                                        ouputcreatVendorAddXML.LoadXml(creatVendoronAddResponse);
                                                        foreach (XmlNode vendorAddNode in ouputcreatVendorAddXML.SelectNodes("/QBXML/QBXMLMsgsRs/VendorAddRs"))
                                                        {
                                                            string outVendorAddStatusmessage = vendorAddNode.Attributes["statusSeverity"].Value.ToString();
                                                            if (outVendorAddStatusmessage == "Error")
                                                            {
                                                                string vendorAddStatusmessage = "New Supplier or Vendor could not be created into QuickBooks \n ";
                                                                vendorAddStatusmessage = vendorAddStatusmessage + vendorAddNode.Attributes["statusMessage"].Value.ToString() + "\n";
                                                                CommonUtilities.WriteErrorLog(vendorAddStatusmessage);
                                                            }
                                                        }
                                                    }
                                                }
                                    #endregion

                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                    #region import Items
                    // Pass four, items, from the table named exactly "ItemRef". Unlike the other
                    // passes, an item name is split at its colons, and each level of the hierarchy
                    // is looked up and, if missing, created with a reference to its parent.
                    foreach (DataTable transactionTable in ds.Tables)
                    {
                        if (transactionTable.TableName.Equals("ItemRef"))
                        {
                            foreach (System.Data.DataRow transactionRow in transactionTable.Rows)
                            {
                                if (transactionTable.Columns.Contains("FullName") && transactionRow["FullName"].ToString() != string.Empty)
                                {
                                    string Fullname = transactionRow["FullName"].ToString();
                                    // The array is sized for the no-colon case. Split replaces it
                                    // with an array exactly as long as the number of segments, and
                                    // empty segments from a leading, trailing or doubled colon
                                    // stay in it as empty strings.
                                    string[] ItemNames = new string[15];
                                    if (Fullname.Contains(":"))
                                    {
                                        // Example: "Parts:Bolts:M6" gives the three segments
                                        // Parts, Bolts and M6, and the array then has length
                                        // three.
                                        ItemNames = Fullname.Split(':');
                                    }
                                    else
                                    {
                                        // Without a colon only slot 0 is filled. The other
                                        // fourteen slots stay null and are skipped by the segment
                                        // loop below.
                                        ItemNames[0] = transactionRow["FullName"].ToString();
                                    }
                                    #region get Item details

                                    // These four strings are reset for each ItemRef row, but they
                                    // are filled from the whole data set, not from the line that
                                    // holds this item reference. Items from different lines of the
                                    // same file can therefore receive the same description, price
                                    // and cost values.
                                    string ratePercent = string.Empty;
                                    string isTaxincluded = string.Empty;
                                    string setRate = string.Empty;
                                    string setCost = string.Empty;

                                    // With GrossToNet set to "1", tax-inclusive prices are
                                    // converted to net amounts before they are sent as item
                                    // prices. Any other value takes the else branch, which copies
                                    // prices as they stand, rounded to five places.
                                    if (defaultSettings.GrossToNet == "1")
                                    {
                                        // ratePercent ends up as the tax rate for the last
                                        // non-empty SalesTaxCodeRef FullName in the data set.
                                        // Every such row triggers a lookup through
                                        // GetTaxRateFromSalesTaxCode against QBFileName, and each
                                        // result replaces the one before.
                                        foreach (DataTable Itemtable in ds.Tables)
                                        {
                                            if (Itemtable.TableName.Contains("SalesTaxCodeRef"))
                                            {
                                                foreach (DataRow dataRow in Itemtable.Rows)
                                                {
                                                    if (Itemtable.Columns.Contains("FullName") && dataRow["FullName"].ToString() != string.Empty)
                                                    {
                                                        string salesTaxName = dataRow["FullName"].ToString();
                                                        ratePercent = QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, salesTaxName);
                                                    }
                                                }
                                            }
                                        }
                                        // isTaxincluded is taken from any table with an
                                        // IsTaxIncluded column, and the last qualifying row wins.
                                        // Blank cells and the text "<None>" are ignored and leave
                                        // the previous value in place.
                                        foreach (DataTable Itemtable in ds.Tables)
                                        {
                                            foreach (DataRow dataRow in Itemtable.Rows)
                                            {
                                                if (Itemtable.Columns.Contains("IsTaxIncluded") && dataRow["IsTaxIncluded"].ToString() != string.Empty && dataRow["IsTaxIncluded"].ToString() != "<None>")
                                                {
                                                    int taxInt = 0;
                                                    // Integer text maps to "true" when it is greater
                                                    // than zero and to "false" otherwise: "1" gives
                                                    // "true", "0" and "-1" give "false". The value has
                                                    // already passed int.TryParse, so the
                                                    // Convert.ToInt32 call below cannot fail.
                                                    if (int.TryParse(dataRow["IsTaxIncluded"].ToString(), out taxInt))
                                                    {
                                                        isTaxincluded = Convert.ToInt32(dataRow["IsTaxIncluded"].ToString()) > 0 ? "true" : "false";
                                                    }
                                                    else
                                                    {
                                                        // Both branches store the same lower-case text.
                                                        // "True" becomes "true", which later turns on the
                                                        // conversion; any other word is kept in lower case
                                                        // and counts as not tax-inclusive.
                                                        if (dataRow["IsTaxIncluded"].ToString().ToLower() == "true")
                                                        {
                                                            isTaxincluded = dataRow["IsTaxIncluded"].ToString().ToLower();
                                                        }
                                                        else
                                                        {
                                                            isTaxincluded = dataRow["IsTaxIncluded"].ToString().ToLower();
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // Rate is read from the table named exactly ImportType
                                        // followed by "LineAdd"; with an ImportType of "Invoice"
                                        // that is a table named InvoiceLineAdd.
                                        foreach (DataTable Itemtable in ds.Tables)
                                        {
                                            if (Itemtable.TableName.Equals(CommonUtilities.GetInstance().ImportType + "LineAdd"))
                                            {
                                                foreach (DataRow dataRow in Itemtable.Rows)
                                                {
                                                    if (Itemtable.Columns.Contains("Rate") && dataRow["Rate"].ToString() != string.Empty)
                                                    {
                                                        decimal setItemRate = 0;
                                                        // The conversion needs both a tax rate and an
                                                        // inclusive flag. If either is empty, this block is
                                                        // skipped and the rate falls through to the plain
                                                        // copy below.
                                                        if (ratePercent != string.Empty && isTaxincluded != string.Empty)
                                                        {
                                                            if (isTaxincluded == "true" || isTaxincluded == "1")
                                                            {
                                                                if (!decimal.TryParse(dataRow["Rate"].ToString(), out setItemRate))
                                                                {
                                                                    setRate = Convert.ToString(Math.Round(Convert.ToDecimal(dataRow["Rate"]), 5));
                                                                }
                                                                else
                                                                {
                                                                    // decimal.TryParse has already filled setItemRate
                                                                    // with the parsed gross rate. For the AU, UK and CA
                                                                    // country versions it is divided by one plus the
                                                                    // percentage, so a Rate of 110 with ratePercent "10"
                                                                    // gives 110 / 1.1 = 100. For any other country
                                                                    // version setItemRate keeps the gross value and is
                                                                    // only rounded.
                                                                    decimal rate = Convert.ToDecimal(dataRow["Rate"].ToString());
                                                                    if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                                    {
                                                                        decimal ratePercentvalue = Convert.ToDecimal(ratePercent);
                                                                        setItemRate = rate / (1 + (ratePercentvalue / 100));
                                                                    }
                                                                    // Rounding keeps five decimal places before the
                                                                    // value is turned into text. Example: 100 at a rate
                                                                    // of "15" gives 100 / 1.15 = 86.956521739…, sent as
                                                                    // 86.95652.
                                                                    setRate = Convert.ToString(Math.Round(setItemRate, 5));
                                                                }
                                                            }
                                                        }
                                                        // When no conversion took place, the first row with
                                                        // a parsable Rate sets setRate, and later rows leave
                                                        // it alone, because this fallback runs only while
                                                        // setRate is empty. In the tax-inclusive path each
                                                        // row overwrites setRate, so there the last row
                                                        // wins.
                                                        if (setRate == string.Empty)
                                                        {
                                                            try
                                                            {
                                                                // A FormatException from text that does not parse is
                                                                // swallowed, and setRate stays empty for a later row
                                                                // to fill.
                                                                setRate = Convert.ToString(Math.Round(Convert.ToDecimal(dataRow["Rate"]), 5));
                                                            }
                                                            catch (FormatException) { }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // Cost goes through the same conversion as Rate, but text
                                        // that does not parse is kept as it is rather than
                                        // dropped. Example: in an AU file, a Cost of 55 with
                                        // ratePercent "10" gives 55 / 1.1 = 50.
                                        foreach (DataTable Itemtable in ds.Tables)
                                        {
                                            if (Itemtable.TableName.Equals(CommonUtilities.GetInstance().ImportType + "LineAdd"))
                                            {
                                                foreach (DataRow dataRow in Itemtable.Rows)
                                                {
                                                    if (Itemtable.Columns.Contains("Cost") && dataRow["Cost"].ToString() != string.Empty)
                                                    {
                                                        decimal CostItemRate = 0;
                                                        if (ratePercent != string.Empty && isTaxincluded != string.Empty)
                                                        {
                                                            if (isTaxincluded == "true" || isTaxincluded == "1")
                                                            {
                                                                // When parsing fails, the raw Cost text is stored
                                                                // and the division is skipped.
                                                                if (!decimal.TryParse(dataRow["Cost"].ToString(), out CostItemRate))
                                                                {
                                                                    setCost = dataRow["Cost"].ToString();
                                                                }
                                                                else
                                                                {
                                                                    try
                                                                    {
                                                                        decimal rate = Convert.ToDecimal(dataRow["Cost"].ToString());
                                                                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                                        {
                                                                            decimal ratePercentvalue = Convert.ToDecimal(ratePercent);
                                                                            // CostItemRate already holds the parsed gross cost,
                                                                            // so country versions other than AU, UK and CA send
                                                                            // it unchanged apart from rounding to five places.
                                                                            CostItemRate = rate / (1 + (ratePercentvalue / 100));
                                                                        }
                                                                        setCost = Convert.ToString(Math.Round(CostItemRate, 5));

                                                                    }
                                                                    catch (FormatException) { }
                                                                }
                                                            }
                                                        }
                                                        // Without conversion, the raw text of the first
                                                        // non-empty Cost is used, and later rows do not
                                                        // replace it. In the converted path every row
                                                        // overwrites setCost, so the last row wins.
                                                        if (setCost == string.Empty)
                                                        {
                                                            setCost = dataRow["Cost"].ToString();
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // The same Rate handling is repeated for the table named
                                        // exactly "ItemLineAdd", after the ImportType line table.
                                        // In the tax-inclusive path each row here overwrites
                                        // setRate; otherwise setRate changes only if the earlier
                                        // table left it empty.
                                        foreach (DataTable itemLineAddtable in ds.Tables)
                                        {
                                            if (itemLineAddtable.TableName.Equals("ItemLineAdd"))
                                            {
                                                foreach (DataRow dataRow in itemLineAddtable.Rows)
                                                {
                                                    if (itemLineAddtable.Columns.Contains("Rate") && dataRow["Rate"].ToString() != string.Empty)
                                                    {
                                                        decimal setItemRate = 0;
                                                        if (ratePercent != string.Empty && isTaxincluded != string.Empty)
                                                        {
                                                            if (isTaxincluded == "true" || isTaxincluded == "1")
                                                            {
                                                                // Here both the text that does not parse and the
                                                                // conversion sit inside their own FormatException
                                                                // handlers, so a bad value leaves setRate as it was.
                                                                if (!decimal.TryParse(dataRow["Rate"].ToString(), out setItemRate))
                                                                {
                                                                    try
                                                                    {
                                                                        setRate = Convert.ToString(Math.Round(Convert.ToDecimal(dataRow["Rate"]), 5));
                                                                    }
                                                                    catch (FormatException) { }
                                                                }
                                                                else
                                                                {
                                                                    try
                                                                    {
                                                                        decimal rate = Convert.ToDecimal(dataRow["Rate"].ToString());
                                                                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                                        {
                                                                            decimal ratePercentvalue = Convert.ToDecimal(ratePercent);
                                                                            // Same formula as above: a gross 220 at a rate of
                                                                            // "10" gives 200 for AU, UK and CA. Other country
                                                                            // versions keep the parsed gross rate.
                                                                            setItemRate = rate / (1 + (ratePercentvalue / 100));
                                                                        }
                                                                        setRate = Convert.ToString(Math.Round(setItemRate, 5));
                                                                    }
                                                                    catch (FormatException) { }
                                                                }
                                                            }
                                                        }
                                                        // The plain copy fills setRate only if neither table
                                                        // has set it yet.
                                                        if (setRate == string.Empty)
                                                        {
                                                            try
                                                            {
                                                                setRate = Convert.ToString(Math.Round(Convert.ToDecimal(dataRow["Rate"]), 5));
                                                            }
                                                            catch (FormatException) { }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // Cost from the "ItemLineAdd" table follows the same
                                        // first-or-last rule as the Cost block above, depending on
                                        // whether the conversion path ran.
                                        foreach (DataTable itemLineAddtable in ds.Tables)
                                        {
                                            if (itemLineAddtable.TableName.Equals("ItemLineAdd"))
                                            {
                                                foreach (DataRow dataRow in itemLineAddtable.Rows)
                                                {
                                                    if (itemLineAddtable.Columns.Contains("Cost") && dataRow["Cost"].ToString() != string.Empty)
                                                    {
                                                        decimal CostItemRate = 0;
                                                        if (ratePercent != string.Empty && isTaxincluded != string.Empty)
                                                        {
                                                            if (isTaxincluded == "true" || isTaxincluded == "1")
                                                            {
                                                                if (!decimal.TryParse(dataRow["Cost"].ToString(), out CostItemRate))
                                                                {
                                                                    // Text that does not parse is kept as the cost, just
                                                                    // as for the ImportType line table.
                                                                    setCost = dataRow["Cost"].ToString();
                                                                }
                                                                else
                                                                {
                                                                    try
                                                                    {
                                                                        decimal rate = Convert.ToDecimal(dataRow["Cost"].ToString());
                                                                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                                        {
                                                                            decimal ratePercentvalue = Convert.ToDecimal(ratePercent);
                                                                            CostItemRate = rate / (1 + (ratePercentvalue / 100));
                                                                        }
                                                                        // The net cost is rounded to five places, so 10 at a
                                                                        // rate of "15" becomes 8.69565.
                                                                        setCost = Convert.ToString(Math.Round(CostItemRate, 5));
                                                                    }
                                                                    catch (FormatException) { }
                                                                }
                                                            }
                                                        }
                                                        if (setCost == string.Empty)
                                                        {
                                                            setCost = dataRow["Cost"].ToString();
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Without gross-to-net, Rate comes from every table whose
                                        // name contains ImportType plus "LineAdd". Each parsable
                                        // row overwrites setRate, so the last row's rate, rounded
                                        // to five places, is kept. Contains also matches longer
                                        // table names that hold that text.
                                        foreach (DataTable Itemtable in ds.Tables)
                                        {
                                            if (Itemtable.TableName.Contains(CommonUtilities.GetInstance().ImportType + "LineAdd"))
                                            {
                                                foreach (DataRow dataRow in Itemtable.Rows)
                                                {
                                                    if (Itemtable.Columns.Contains("Rate") && dataRow["Rate"].ToString() != string.Empty)
                                                    {
                                                        try
                                                        {
                                                            // Text that cannot be converted is skipped through
                                                            // the swallowed FormatException, and the previous
                                                            // value stays.
                                                            setRate = Convert.ToString(Math.Round(Convert.ToDecimal(dataRow["Rate"]), 5));
                                                        }
                                                        catch (FormatException) { }
                                                    }
                                                }
                                            }
                                        }
                                        // Cost is copied as raw text, and again the last non-empty
                                        // row wins.
                                        foreach (DataTable Itemtable in ds.Tables)
                                        {
                                            if (Itemtable.TableName.Contains(CommonUtilities.GetInstance().ImportType + "LineAdd"))
                                            {
                                                foreach (DataRow dataRow in Itemtable.Rows)
                                                {
                                                    if (Itemtable.Columns.Contains("Cost") && dataRow["Cost"].ToString() != string.Empty)
                                                    {
                                                        setCost = dataRow["Cost"].ToString();
                                                    }
                                                }
                                            }
                                        }
                                        // Tables whose name contains "ItemLineAdd" are read next,
                                        // and any parsable Rate there overwrites the value found
                                        // above.
                                        foreach (DataTable itemLineAddtable in ds.Tables)
                                        {
                                            if (itemLineAddtable.TableName.Contains("ItemLineAdd"))
                                            {
                                                foreach (DataRow dataRow in itemLineAddtable.Rows)
                                                {
                                                    if (itemLineAddtable.Columns.Contains("Rate") && dataRow["Rate"].ToString() != string.Empty)
                                                    {
                                                        try
                                                        {
                                                            setRate = Convert.ToString(Math.Round(Convert.ToDecimal(dataRow["Rate"]), 5));

                                                        }
                                                        catch (FormatException) { }
                                                    }
                                                }
                                            }
                                        }
                                        // Cost here is read from tables whose name contains
                                        // "ItemLineLineAdd", which is a different name from the
                                        // one used for the rate just above.
                                        foreach (DataTable itemLineAddtable in ds.Tables)
                                        {
                                            if (itemLineAddtable.TableName.Contains("ItemLineLineAdd"))
                                            {
                                                foreach (DataRow dataRow in itemLineAddtable.Rows)
                                                {
                                                    if (itemLineAddtable.Columns.Contains("Cost") && dataRow["Cost"].ToString() != string.Empty)
                                                    {
                                                        setCost = dataRow["Cost"].ToString();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    #endregion

                                    // Walks the name segments from the top of the hierarchy down,
                                    // so a missing parent is added before the child that refers to
                                    // it in ParentRef. For "Parts:Bolts:M6", j = 0 handles Parts,
                                    // j = 1 handles Bolts under Parts, and j = 2 handles M6 under
                                    // Parts:Bolts.
                                    for (int j = 0; j < ItemNames.Length; j++)
                                    {
                                        // k builds the parent path and h builds the query path;
                                        // both start at zero for every segment.
                                        int k = 0;
                                        int h = 0;
                                        // Null slots and empty segments left by stray colons are
                                        // skipped, so no request is sent for them and the loop
                                        // goes on to the next slot.
                                        if (ItemNames[j] != null && ItemNames[j] != string.Empty)
                                        {
                                            #region find item details
                                            // ItemQueryRq is used rather than a query for one
                                            // type, so an existing item of any type with this name
                                            // counts as found.
                                            XmlDocument xml = new XmlDocument();
                                            xml.AppendChild(xml.CreateXmlDeclaration("1.0", null, null));
                                            xml.AppendChild(xml.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                            XmlElement qbXML = xml.CreateElement("QBXML");
                                            xml.AppendChild(qbXML);
                                            XmlElement qbXMLMsgsRq = xml.CreateElement("QBXMLMsgsRq");
                                            qbXML.AppendChild(qbXMLMsgsRq);
                                            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
                                            XmlElement ItemQueryRq = xml.CreateElement("ItemQueryRq");
                                            qbXMLMsgsRq.AppendChild(ItemQueryRq);
                                            ItemQueryRq.SetAttribute("requestID", "1");
                                            // For a nested segment, FullName is rebuilt from every
                                            // segment up to and including this one, each trimmed
                                            // and followed by a colon. For j = 1 of
                                            // "Parts:Bolts:M6" the text is "Parts:Bolts:", with a
                                            // trailing colon; empty segments are left out of the
                                            // path.
                                            if (j > 0)
                                            {
                                                if (ItemNames[j] != null && ItemNames[j] != string.Empty)
                                                {
                                                    XmlElement Item = xml.CreateElement("FullName");
                                                    h = 0;
                                                    for (; h <= j; h++)
                                                    {
                                                        // Segments are never null here, because j > 0 occurs
                                                        // only when the array came from Split and therefore
                                                        // has no null slots.
                                                        if (ItemNames[h].Trim() != string.Empty)
                                                        {
                                                            Item.InnerText = Item.InnerText + ItemNames[h].Trim() + ':';
                                                        }
                                                    }
                                                    // If every segment up to j is blank after trimming,
                                                    // no FullName is added and the query is sent without
                                                    // a filter.
                                                    if (Item.InnerText != string.Empty)
                                                    {
                                                        ItemQueryRq.AppendChild(Item);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // The top segment is sent exactly as it stands,
                                                // without trimming, while nested levels use trimmed
                                                // parts.
                                                XmlElement FullName = xml.CreateElement("FullName");
                                                FullName.InnerText = ItemNames[j];
                                                ItemQueryRq.AppendChild(FullName);
                                            }
                                            string requestXML = xml.OuterXml;
                                            string responseXML = string.Empty;
                                            try
                                            {
                                                // A failed call leaves responseXML empty, so no item
                                                // is created for this segment. The loop still goes
                                                // on to the deeper segments, whose parent may then
                                                // be absent.
                                                responseXML = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, requestXML);
                                            }
                                            catch (Exception ex)
                                            {
                                                CommonUtilities.WriteErrorLog(ex.Message);
                                                CommonUtilities.WriteErrorLog(ex.StackTrace);
                                            }
                                            finally
                                            {
                                                if (responseXML != string.Empty)
                                                {
                                                    XmlDocument oTransXMLDoc = new XmlDocument();
                                                    // A malformed reply throws out of this finally block
                                                    // into the outer catch and ends the whole import,
                                                    // including any remaining segments and item groups.
                                                    oTransXMLDoc.LoadXml(responseXML);
                                                    string statusMessage1 = string.Empty;
                                                    foreach (XmlNode oTransNode in oTransXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemQueryRs"))
                                                    {
                                                        statusMessage1 = oTransNode.Attributes["statusSeverity"].Value.ToString();
                                                    }
                                                    oTransXMLDoc.RemoveAll();
                                                    // Error or Warn means the item was not found. The
                                                    // add request that follows depends on
                                                    // defaultSettings.Type: NonInventoryPart, Service or
                                                    // InventoryPart. Any other value adds nothing.
                                                    if (statusMessage1 == "Error" || statusMessage1 == "Warn")
                                                    {
                                                        #endregion
                                                        if (defaultSettings.Type == "NonInventoryPart")
                                                        {
                                                            #region Import Non Inventory Items
                                                            // The non-inventory item add holds Name, an optional
                                                            // ParentRef, an optional tax code and a
                                                            // SalesOrPurchase block that carries the
                                                            // description, price and income account.
                                                            XmlDocument ItemNonInventoryAddXMLDoc = new XmlDocument();
                                                            ItemNonInventoryAddXMLDoc.AppendChild(ItemNonInventoryAddXMLDoc.CreateXmlDeclaration("1.0", null, null));
                                                            ItemNonInventoryAddXMLDoc.AppendChild(ItemNonInventoryAddXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                                            XmlElement ItemNonInventoryAddRs = ItemNonInventoryAddXMLDoc.CreateElement("QBXML");
                                                            ItemNonInventoryAddXMLDoc.AppendChild(ItemNonInventoryAddRs);
                                                            XmlElement ItemNonInventoryAddMsgsRq = ItemNonInventoryAddXMLDoc.CreateElement("QBXMLMsgsRq");
                                                            ItemNonInventoryAddRs.AppendChild(ItemNonInventoryAddMsgsRq);
                                                            ItemNonInventoryAddMsgsRq.SetAttribute("onError", "stopOnError");
                                                            XmlElement ItemNonInventoryAddRq = ItemNonInventoryAddXMLDoc.CreateElement("ItemNonInventoryAddRq");
                                                            ItemNonInventoryAddMsgsRq.AppendChild(ItemNonInventoryAddRq);
                                                            ItemNonInventoryAddRq.SetAttribute("requestID", "1");
                                                            XmlElement ItemNonInventoryAdd = ItemNonInventoryAddXMLDoc.CreateElement("ItemNonInventoryAdd");
                                                            ItemNonInventoryAddRq.AppendChild(ItemNonInventoryAdd);
                                                            XmlElement ItemName = ItemNonInventoryAddXMLDoc.CreateElement("Name");
                                                            // Name holds only this segment, untrimmed. The
                                                            // hierarchy is carried by ParentRef, not by colons
                                                            // in the name.
                                                            ItemName.InnerText = ItemNames[j];
                                                            ItemNonInventoryAdd.AppendChild(ItemName);
                                                            // ParentRef FullName is built from segments 0 to j -
                                                            // 1, each trimmed and followed by a colon. For M6 in
                                                            // "Parts:Bolts:M6" it is "Parts:Bolts:". The top
                                                            // segment (j = 0) gets no ParentRef.
                                                            if (j > 0)
                                                            {
                                                                if (ItemNames[j] != null && ItemNames[j] != string.Empty)
                                                                {
                                                                    XmlElement Item = ItemNonInventoryAddXMLDoc.CreateElement("FullName");
                                                                    k = 0;
                                                                    for (; k <= j - 1; k++)
                                                                    {
                                                                        if (ItemNames[k].Trim() != string.Empty)
                                                                        {
                                                                            Item.InnerText = Item.InnerText + ItemNames[k].Trim() + ':';
                                                                        }
                                                                    }
                                                                    // ParentRef is appended only when the parent path
                                                                    // text is not empty, for example not when every
                                                                    // earlier segment was blank.
                                                                    if (Item.InnerText != string.Empty)
                                                                    {
                                                                        XmlElement ParentRef = ItemNonInventoryAddXMLDoc.CreateElement("ParentRef");
                                                                        ItemNonInventoryAdd.AppendChild(ParentRef);
                                                                        ParentRef.AppendChild(Item);
                                                                    }
                                                                }
                                                            }
                                                            // The default tax code is sent only when it is
                                                            // non-empty and at most three characters long. A
                                                            // longer setting is left out, and the item then gets
                                                            // no SalesTaxCodeRef.
                                                            if (defaultSettings.TaxCode != string.Empty && defaultSettings.TaxCode.Length < 4)
                                                            {
                                                                XmlElement SalesTaxCodeRef = ItemNonInventoryAddXMLDoc.CreateElement("SalesTaxCodeRef");
                                                                ItemNonInventoryAdd.AppendChild(SalesTaxCodeRef);
                                                                XmlElement FullName = ItemNonInventoryAddXMLDoc.CreateElement("FullName");
                                                                FullName.InnerText = defaultSettings.TaxCode;
                                                                SalesTaxCodeRef.AppendChild(FullName);
                                                            }
                                                            //Pricing Information
                                                            XmlElement SalesOrPurchase = ItemNonInventoryAddXMLDoc.CreateElement("SalesOrPurchase");
                                                            // This flag is set whenever a child is added to
                                                            // SalesOrPurchase. The block is attached only when
                                                            // it has content, so an item without description,
                                                            // price or income account gets no SalesOrPurchase
                                                            // element.
                                                            bool IsItemInfoForPriceInfo = false;
                                                            // Takes the first non-empty Desc of each table whose
                                                            // name contains ImportType plus "LineAdd". The break
                                                            // ends only the row loop, so each matching table can
                                                            // add its own Desc element.
                                                            foreach (DataTable salesTaxTable in ds.Tables)
                                                            {
                                                                if (salesTaxTable.TableName.Contains(CommonUtilities.GetInstance().ImportType + "LineAdd"))
                                                                {
                                                                    foreach (DataRow salesTaxRow in salesTaxTable.Rows)
                                                                    {
                                                                        if (salesTaxTable.Columns.Contains("Desc") && salesTaxRow["Desc"].ToString() != string.Empty)
                                                                        {
                                                                            XmlElement Description = ItemNonInventoryAddXMLDoc.CreateElement("Desc");
                                                                            Description.InnerText = salesTaxRow["Desc"].ToString();
                                                                            SalesOrPurchase.AppendChild(Description);
                                                                            IsItemInfoForPriceInfo = true;
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            // A Price element is added for the first row with a
                                                            // Rate in each matching table, but its text is the
                                                            // setRate computed earlier, not that row's own
                                                            // value. setRate is empty when no rate could be
                                                            // parsed.
                                                            foreach (DataTable dataTable in ds.Tables)
                                                            {                                                           
                                                                    if (dataTable.TableName.Contains(CommonUtilities.GetInstance().ImportType + "LineAdd"))
                                                                    {
                                                                        foreach (DataRow dataRow in dataTable.Rows)
                                                                        {
                                                                            if (dataTable.Columns.Contains("Rate") && dataRow["Rate"].ToString() != string.Empty)
                                                                            {
                                                                                XmlElement SalesPrice = ItemNonInventoryAddXMLDoc.CreateElement("Price");
                                                                                SalesPrice.InnerText = setRate;
                                                                                SalesOrPurchase.AppendChild(SalesPrice);
                                                                                IsItemInfoForPriceInfo = true;
                                                                                break;
                                                                            }
                                                                        }
                                                                    }
                                                            }
                                                            foreach (DataTable itemLineAddtable in ds.Tables)
                                                            {
                                                                if (itemLineAddtable.TableName.Contains(CommonUtilities.GetInstance().ImportType + "LineAdd"))
                                                                {
                                                                    foreach (DataRow dataRow in itemLineAddtable.Rows)
                                                                    {
                                                                        if (itemLineAddtable.Columns.Contains("Cost") && dataRow["Cost"].ToString() != string.Empty)
                                                                        {
                                                                            setCost = dataRow["Cost"].ToString();
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            foreach (DataTable itemLineAddtable in ds.Tables)
                                                            {
                                                                if (itemLineAddtable.TableName.Contains("ItemLineLineAdd"))
                                                                {
                                                                    foreach (DataRow dataRow in itemLineAddtable.Rows)
                                                                    {
                                                                        if (itemLineAddtable.Columns.Contains("Cost") && dataRow["Cost"].ToString() != string.Empty)
                                                                        {
                                                                            setCost = dataRow["Cost"].ToString();
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            // Desc and Price are also taken from tables whose
                                                            // name contains "ItemLineAdd". When both kinds of
                                                            // table are present, SalesOrPurchase can hold more
                                                            // than one Desc or Price.
                                                            foreach (DataTable itemLineAddtable in ds.Tables)
                                                            {
                                                                if (itemLineAddtable.TableName.Contains("ItemLineAdd"))
                                                                {
                                                                    foreach (DataRow dataRow in itemLineAddtable.Rows)
                                                                    {
                                                                        if (itemLineAddtable.Columns.Contains("Desc") && dataRow["Desc"].ToString() != string.Empty)
                                                                        {
                                                                            XmlElement Description = ItemNonInventoryAddXMLDoc.CreateElement("Desc");
                                                                            Description.InnerText = dataRow["Desc"].ToString();
                                                                            SalesOrPurchase.AppendChild(Description);
                                                                            IsItemInfoForPriceInfo = true;
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            foreach (DataTable itemLineAddtable in ds.Tables)
                                                            {
                                                                if (itemLineAddtable.TableName.Contains("ItemLineAdd"))
                                                                {
                                                                    foreach (DataRow dataRow in itemLineAddtable.Rows)
                                                                    {
                                                                        if (itemLineAddtable.Columns.Contains("Rate") && dataRow["Rate"].ToString() != string.Empty)
                                                                        {
                                                                            XmlElement SalesPrice = ItemNonInventoryAddXMLDoc.CreateElement("Price");
                                                                            SalesPrice.InnerText = setRate;
                                                                            SalesOrPurchase.AppendChild(SalesPrice);
                                                                            IsItemInfoForPriceInfo = true;
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            // The income account comes from the default
                                                            // settings, not from the data set. Setting it alone
                                                            // is enough to attach SalesOrPurchase.
                                                            if (defaultSettings.IncomeAccount != string.Empty)
                                                            {
                                                                XmlElement AccountRef = ItemNonInventoryAddXMLDoc.CreateElement("AccountRef");
                                                                SalesOrPurchase.AppendChild(AccountRef);
                                                                XmlElement FullName = ItemNonInventoryAddXMLDoc.CreateElement("FullName");
                                                                FullName.InnerText = defaultSettings.IncomeAccount;
                                                                AccountRef.AppendChild(FullName);
                                                                IsItemInfoForPriceInfo = true;
                                                            }
                                                            if (IsItemInfoForPriceInfo)
                                                            {
                                                                ItemNonInventoryAdd.AppendChild(SalesOrPurchase);
                                                            }
                                                            string requestXML1 = ItemNonInventoryAddXMLDoc.OuterXml;
                                                            string responseXML1 = string.Empty;
                                                            try
                                                            {
                                                                // Here the call, the parse and the status check
                                                                // share one try. Any exception, including a parse
                                                                // error on an empty reply, is logged, and the loop
                                                                // moves on to the next segment instead of ending the
                                                                // import.
                                                                responseXML1 = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, requestXML1);
                                                                XmlDocument oTransXMLDoc1 = new XmlDocument();
                                                                oTransXMLDoc1.LoadXml(responseXML1);
                                                                string statusMessageval = string.Empty;
                                                                string statusmsg = string.Empty;
                                                                // Severity and message come from the last
                                                                // ItemNonInventoryAddRs node. Both Error and Warn
                                                                // are logged here, unlike the customer and vendor
                                                                // adds, which log only Error.
                                                                foreach (XmlNode oTransNode1 in oTransXMLDoc1.SelectNodes("/QBXML/QBXMLMsgsRs/ItemNonInventoryAddRs"))
                                                                {
                                                                    statusMessageval = oTransNode1.Attributes["statusSeverity"].Value.ToString();
                                                                    statusmsg = oTransNode1.Attributes["statusMessage"].Value.ToString();
                                                                }
                                                                oTransXMLDoc1.RemoveAll();
                                                                if (statusMessageval == "Error" || statusMessageval == "Warn")
                                                                {
                                                                    CommonUtilities.WriteErrorLog(statusmsg);
                                                                }
                                                            }
                                                            catch (Exception ex1)
                                                            {
                                                                CommonUtilities.WriteErrorLog(ex1.Message);
                                                                CommonUtilities.WriteErrorLog(ex1.StackTrace);
                                                            }
                                                            #endregion

                                                        }
                                                        else if (defaultSettings.Type == "Service")
                                                        {
                                                            #region Import Item Services
                                                            // The service item add is built like the
                                                            // non-inventory add, with ItemServiceAddRq and
                                                            // ItemServiceAdd and the same Name, ParentRef, tax
                                                            // code and SalesOrPurchase rules.
                                                            XmlDocument ItemServiceAddXMLDoc = new XmlDocument();
                                                            ItemServiceAddXMLDoc.AppendChild(ItemServiceAddXMLDoc.CreateXmlDeclaration("1.0", null, null));
                                                            ItemServiceAddXMLDoc.AppendChild(ItemServiceAddXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                                            XmlElement ItemServiceAddRs = ItemServiceAddXMLDoc.CreateElement("QBXML");
                                                            ItemServiceAddXMLDoc.AppendChild(ItemServiceAddRs);
                                                            XmlElement ItemServiceAddMsgsRq = ItemServiceAddXMLDoc.CreateElement("QBXMLMsgsRq");
                                                            ItemServiceAddRs.AppendChild(ItemServiceAddMsgsRq);
                                                            ItemServiceAddMsgsRq.SetAttribute("onError", "stopOnError");
                                                            XmlElement ItemServiceAddRq = ItemServiceAddXMLDoc.CreateElement("ItemServiceAddRq");
                                                            ItemServiceAddMsgsRq.AppendChild(ItemServiceAddRq);
                                                            ItemServiceAddRq.SetAttribute("requestID", "1");
                                                            XmlElement ItemServiceAdd = ItemServiceAddXMLDoc.CreateElement("ItemServiceAdd");
                                                            ItemServiceAddRq.AppendChild(ItemServiceAdd);
                                                            XmlElement ItemName = ItemServiceAddXMLDoc.CreateElement("Name");
                                                            ItemName.InnerText = ItemNames[j];
                                                            ItemServiceAdd.AppendChild(ItemName);
                                                            // The parent path uses segments 0 to j - 1, trimmed
                                                            // and joined with a trailing colon, as in the
                                                            // non-inventory branch.
                                                            if (j > 0)
                                                            {
                                                                if (ItemNames[j] != null && ItemNames[j] != string.Empty)
                                                                {
                                                                    XmlElement Item = ItemServiceAddXMLDoc.CreateElement("FullName");
                                                                    k = 0;
                                                                    for (; k <= j - 1; k++)
                                                                    {
                                                                        if (ItemNames[k].Trim() != string.Empty)
                                                                        {
                                                                            Item.InnerText = Item.InnerText + ItemNames[k].Trim() + ':';
                                                                        }
                                                                    }
                                                                    if (Item.InnerText != string.Empty)
                                                                    {
                                                                        XmlElement ParentRef = ItemServiceAddXMLDoc.CreateElement("ParentRef");
                                                                        ItemServiceAdd.AppendChild(ParentRef);
                                                                        ParentRef.AppendChild(Item);
                                                                    }
                                                                }
                                                            }
                                                            // The same limit applies: the tax code is sent only
                                                            // when it is non-empty and shorter than four
                                                            // characters.
                                                            if (defaultSettings.TaxCode != string.Empty && defaultSettings.TaxCode.Length < 4)
                                                            {
                                                                XmlElement SalesTaxCodeRef = ItemServiceAddXMLDoc.CreateElement("SalesTaxCodeRef");
                                                                ItemServiceAdd.AppendChild(SalesTaxCodeRef);
                                                                XmlElement FullName = ItemServiceAddXMLDoc.CreateElement("FullName");
                                                                FullName.InnerText = defaultSettings.TaxCode;
                                                                SalesTaxCodeRef.AppendChild(FullName);
                                                            }
                                                            //Pricing Information
                                                            XmlElement SalesOrPurchase = ItemServiceAddXMLDoc.CreateElement("SalesOrPurchase");
                                                            // SalesOrPurchase is attached only when at least one
                                                            // Desc, Price or AccountRef has been placed in it.
                                                            bool IsItemInfoForPriceInfo = false;


                                                            // Desc is the first non-empty one in each table
                                                            // whose name contains ImportType plus "LineAdd";
                                                            // each matching table can add one.
                                                            foreach (DataTable dataTable in ds.Tables)
                                                            {                                                            
                                                                    if (dataTable.TableName.Contains(CommonUtilities.GetInstance().ImportType + "LineAdd"))
                                                                    {
                                                                        foreach (DataRow dataRow in dataTable.Rows)
                                                                        {
                                                                            if (dataTable.Columns.Contains("Desc") && dataRow["Desc"].ToString() != string.Empty)
                                                                            {
                                                                                XmlElement Description = ItemServiceAddXMLDoc.CreateElement("Desc");
                                                                                Description.InnerText = dataRow["Desc"].ToString();
                                                                                SalesOrPurchase.AppendChild(Description);
                                                                                IsItemInfoForPriceInfo = true;
                                                                                break;
                                                                            }
                                                                        }
                                                                    }
                                                            }
                                                            // Price again carries setRate for the first row with
                                                            // a Rate in each matching table, whatever that row's
                                                            // own Rate value is.
                                                            foreach (DataTable dataTable in ds.Tables)
                                                            {
                                                                                                                     
                                                                    if (dataTable.TableName.Contains(CommonUtilities.GetInstance().ImportType + "LineAdd"))
                                                                    {
                                                                        foreach (DataRow dataRow in dataTable.Rows)
                                                                        {
                                                                            if (dataTable.Columns.Contains("Rate") && dataRow["Rate"].ToString() != string.Empty)
                                                                            {
                                                                                XmlElement SalesPrice = ItemServiceAddXMLDoc.CreateElement("Price");
                                                                                SalesPrice.InnerText = setRate;
                                                                                SalesOrPurchase.AppendChild(SalesPrice);
                                                                                IsItemInfoForPriceInfo = true;
                                                                                break;
                                                                            }
                                                                        }
                                                                    }
                                                            }
                                                            foreach (DataTable dataTable in ds.Tables)
                                                            {                                                            
                                                                    if (dataTable.TableName.Contains(CommonUtilities.GetInstance().ImportType + "LineAdd"))
                                                                    {
                                                                        foreach (DataRow dataRow in dataTable.Rows)
                                                                        {
                                                                            if (dataTable.Columns.Contains("Cost") && dataRow["Cost"].ToString() != string.Empty)
                                                                            {
                                                                                setCost = dataRow["Cost"].ToString();
                                                                            }
                                                                        }
                                                                    }
                                                            }
                                                            foreach (DataTable dataTable in ds.Tables)
                                                            {                                                             
                                                                    if (dataTable.TableName.Contains("ItemLineLineAdd"))
                                                                    {
                                                                        foreach (DataRow dataRow in dataTable.Rows)
                                                                        {
                                                                            if (dataTable.Columns.Contains("Cost") && dataRow["Cost"].ToString() != string.Empty)
                                                                            {
                                                                                setCost = dataRow["Cost"].ToString();
                                                                            }
                                                                        }
                                                                    }
                                                            }
                                                            // Tables containing "ItemLineAdd" add their first
                                                            // Desc and Price as well, so both sources can
                                                            // contribute elements.
                                                            foreach (DataTable dataTable in ds.Tables)
                                                            {                                                            
                                                                    if (dataTable.TableName.Contains("ItemLineAdd"))
                                                                    {
                                                                        foreach (DataRow dataRow in dataTable.Rows)
                                                                        {
                                                                            if (dataTable.Columns.Contains("Desc") && dataRow["Desc"].ToString() != string.Empty)
                                                                            {
                                                                                XmlElement Description = ItemServiceAddXMLDoc.CreateElement("Desc");
                                                                                Description.InnerText = dataRow["Desc"].ToString();
                                                                                SalesOrPurchase.AppendChild(Description);
                                                                                IsItemInfoForPriceInfo = true;
                                                                                break;
                                                                            }
                                                                        }
                                                                    }
                                                            }
                                                            foreach (DataTable dataTable in ds.Tables)
                                                            {                                                            
                                                                    if (dataTable.TableName.Contains("ItemLineAdd"))
                                                                    {
                                                                        foreach (DataRow dataRow in dataTable.Rows)
                                                                        {
                                                                            if (dataTable.Columns.Contains("Rate") && dataRow["Rate"].ToString() != string.Empty)
                                                                            {
                                                                                XmlElement SalesPrice = ItemServiceAddXMLDoc.CreateElement("Price");
                                                                                SalesPrice.InnerText = setRate;
                                                                                SalesOrPurchase.AppendChild(SalesPrice);
                                                                                IsItemInfoForPriceInfo = true;
                                                                                break;
                                                                            }
                                                                        }
                                                                    }
                                                            }

                                                            // The income account from the default settings
                                                            // becomes the AccountRef inside SalesOrPurchase.
                                                            if (defaultSettings.IncomeAccount != string.Empty)
                                                            {
                                                                XmlElement AccountRef = ItemServiceAddXMLDoc.CreateElement("AccountRef");
                                                                SalesOrPurchase.AppendChild(AccountRef);
                                                                XmlElement FullName = ItemServiceAddXMLDoc.CreateElement("FullName");
                                                                FullName.InnerText = defaultSettings.IncomeAccount;
                                                                AccountRef.AppendChild(FullName);
                                                                IsItemInfoForPriceInfo = true;
                                                            }
                                                            if (IsItemInfoForPriceInfo)
                                                            {
                                                                ItemServiceAdd.AppendChild(SalesOrPurchase);
                                                            }
                                                            string requestXML1 = ItemServiceAddXMLDoc.OuterXml;
                                                            string responseXML1 = string.Empty;
                                                            // As with non-inventory items, exceptions and status
                                                            // problems are logged and the segment loop
                                                            // continues.
                                                            try
                                                            {
                                                                responseXML1 = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, requestXML1);
                                                                XmlDocument oTransXMLDoc1 = new XmlDocument();
                                                                oTransXMLDoc1.LoadXml(responseXML1);
                                                                string statusMessageval = string.Empty;
                                                                string statusmsg = string.Empty;
                                                                // Only the last ItemServiceAddRs node is read, and
                                                                // both Error and Warn write its statusMessage to the
                                                                // log.
                                                                foreach (XmlNode oTransNode1 in oTransXMLDoc1.SelectNodes("/QBXML/QBXMLMsgsRs/ItemServiceAddRs"))
                                                                {
                                                                    statusMessageval = oTransNode1.Attributes["statusSeverity"].Value.ToString();
                                                                    statusmsg = oTransNode1.Attributes["statusMessage"].Value.ToString();
                                                                }
                                                                oTransXMLDoc1.RemoveAll();
                                                                if (statusMessageval == "Error" || statusMessageval == "Warn")
                                                                {
                                                                    CommonUtilities.WriteErrorLog(statusmsg);
                                                                }
                                                            }
                                                            catch (Exception ex1)
                                                            {
                                                                CommonUtilities.WriteErrorLog(ex1.Message);
                                                                CommonUtilities.WriteErrorLog(ex1.StackTrace);
                                                            }
                                                            #endregion
                                                        }
                                                        else if (defaultSettings.Type == "InventoryPart")
                                                        {
                                                            #region Import Inventory Items
                                                            // Inventory item add. Unlike the other two types,
                                                            // description and price are direct children named
                                                            // SalesDesc and SalesPrice, and up to three account
                                                            // references from the default settings follow.
                                                            XmlDocument ItemInventoryAddXMLDoc = new XmlDocument();
                                                            ItemInventoryAddXMLDoc.AppendChild(ItemInventoryAddXMLDoc.CreateXmlDeclaration("1.0", null, null));
                                                            ItemInventoryAddXMLDoc.AppendChild(ItemInventoryAddXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                                            XmlElement ItemInventoryAddRs = ItemInventoryAddXMLDoc.CreateElement("QBXML");
                                                            ItemInventoryAddXMLDoc.AppendChild(ItemInventoryAddRs);
                                                            XmlElement ItemInventoryAddMsgsRq = ItemInventoryAddXMLDoc.CreateElement("QBXMLMsgsRq");
                                                            ItemInventoryAddRs.AppendChild(ItemInventoryAddMsgsRq);
                                                            ItemInventoryAddMsgsRq.SetAttribute("onError", "stopOnError");
                                                            XmlElement ItemInventoryAddRq = ItemInventoryAddXMLDoc.CreateElement("ItemInventoryAddRq");
                                                            ItemInventoryAddMsgsRq.AppendChild(ItemInventoryAddRq);
                                                            ItemInventoryAddRq.SetAttribute("requestID", "1");
                                                            XmlElement ItemInventoryAdd = ItemInventoryAddXMLDoc.CreateElement("ItemInventoryAdd");
                                                            ItemInventoryAddRq.AppendChild(ItemInventoryAdd);
                                                            XmlElement ItemName = ItemInventoryAddXMLDoc.CreateElement("Name");
                                                            ItemName.InnerText = ItemNames[j];
                                                            ItemInventoryAdd.AppendChild(ItemName);
                                                            // The ParentRef path is built the same way as for
                                                            // the other item types: segments 0 to j - 1,
                                                            // trimmed, each followed by a colon.
                                                            if (j > 0)
                                                            {
                                                                if (ItemNames[j] != null && ItemNames[j] != string.Empty)
                                                                {
                                                                    XmlElement Item = ItemInventoryAddXMLDoc.CreateElement("FullName");
                                                                    k = 0;
                                                                    for (; k <= j - 1; k++)
                                                                    {
                                                                        if (ItemNames[k].Trim() != string.Empty)
                                                                        {
                                                                            Item.InnerText = Item.InnerText + ItemNames[k].Trim() + ':';
                                                                        }
                                                                    }
                                                                    if (Item.InnerText != string.Empty)
                                                                    {
                                                                        XmlElement ParentRef = ItemInventoryAddXMLDoc.CreateElement("ParentRef");
                                                                        ItemInventoryAdd.AppendChild(ParentRef);
                                                                        ParentRef.AppendChild(Item);
                                                                    }
                                                                }
                                                            }
                                                            // The tax code rule is the same: it must be
                                                            // non-empty and at most three characters long.
                                                            if (defaultSettings.TaxCode != string.Empty && defaultSettings.TaxCode.Length < 4)
                                                            {
                                                                XmlElement SalesTaxCodeRef = ItemInventoryAddXMLDoc.CreateElement("SalesTaxCodeRef");
                                                                ItemInventoryAdd.AppendChild(SalesTaxCodeRef);
                                                                XmlElement FullName = ItemInventoryAddXMLDoc.CreateElement("FullName");
                                                                FullName.InnerText = defaultSettings.TaxCode;
                                                                SalesTaxCodeRef.AppendChild(FullName);
                                                            }


                                                            //Pricing Information
                                                            foreach (DataTable dataTable in ds.Tables)
                                                            {

                                                                // SalesDesc comes from the first non-empty Desc of
                                                                // each table whose name contains ImportType plus
                                                                // "LineAdd", and each matching table can add one.
                                                                if (dataTable.TableName.Contains(CommonUtilities.GetInstance().ImportType + "LineAdd"))
                                                                {
                                                                    foreach (DataRow dataRow in dataTable.Rows)
                                                                    {
                                                                        if (dataTable.Columns.Contains("Desc") && dataRow["Desc"].ToString() != string.Empty)
                                                                        {
                                                                            XmlElement SalesDesc = ItemInventoryAddXMLDoc.CreateElement("SalesDesc");
                                                                            SalesDesc.InnerText = dataRow["Desc"].ToString();
                                                                            ItemInventoryAdd.AppendChild(SalesDesc);
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            // SalesPrice is appended with setRate for the first
                                                            // row with a Rate in each matching table. No flag
                                                            // guards these elements, since they sit directly on
                                                            // ItemInventoryAdd.
                                                            foreach (DataTable dataTable in ds.Tables)
                                                            {                                                             
                                                                    if (dataTable.TableName.Contains(CommonUtilities.GetInstance().ImportType + "LineAdd"))
                                                                    {
                                                                        foreach (DataRow dataRow in dataTable.Rows)
                                                                        {
                                                                            if (dataTable.Columns.Contains("Rate") && dataRow["Rate"].ToString() != string.Empty)
                                                                            {
                                                                                XmlElement SalesPrice = ItemInventoryAddXMLDoc.CreateElement("SalesPrice");
                                                                                SalesPrice.InnerText = setRate;
                                                                                ItemInventoryAdd.AppendChild(SalesPrice);
                                                                                break;
                                                                            }
                                                                        }
                                                                    }
                                                            }
                                                            foreach (DataTable dataTable in ds.Tables)
                                                            {                                                        
                                                                    if (dataTable.TableName.Contains(CommonUtilities.GetInstance().ImportType + "LineAdd"))
                                                                    {
                                                                        foreach (DataRow dataRow in dataTable.Rows)
                                                                        {
                                                                            if (dataTable.Columns.Contains("Cost") && dataRow["Cost"].ToString() != string.Empty)
                                                                            {
                                                                                setCost = dataRow["Cost"].ToString();
                                                                            }
                                                                        }
                                                                    }
                                                            }
                                                            foreach (DataTable dataTable in ds.Tables)
                                                            {                                                    
                                                                    if (dataTable.TableName.Contains("ItemLineLineAdd"))
                                                                    {
                                                                        foreach (DataRow dataRow in dataTable.Rows)
                                                                        {
                                                                            if (dataTable.Columns.Contains("Cost") && dataRow["Cost"].ToString() != string.Empty)
                                                                            {
                                                                                setCost = dataRow["Cost"].ToString();
                                                                            }
                                                                        }
                                                                    }
                                                            }
                                                            // Tables containing "ItemLineAdd" can add a further
                                                            // SalesDesc and SalesPrice after those from the
                                                            // ImportType line tables.
                                                            foreach (DataTable dataTable in ds.Tables)
                                                            {                                                        
                                                                    if (dataTable.TableName.Contains("ItemLineAdd"))
                                                                    {
                                                                        foreach (DataRow dataRow in dataTable.Rows)
                                                                        {
                                                                            if (dataTable.Columns.Contains("Desc") && dataRow["Desc"].ToString() != string.Empty)
                                                                            {
                                                                                XmlElement SalesDesc = ItemInventoryAddXMLDoc.CreateElement("SalesDesc");
                                                                                SalesDesc.InnerText = dataRow["Desc"].ToString();
                                                                                ItemInventoryAdd.AppendChild(SalesDesc);
                                                                                break;
                                                                            }
                                                                        }
                                                                    }
                                                            }
                                                            foreach (DataTable dataTable in ds.Tables)
                                                            {
                                                               
                                                                    if (dataTable.TableName.Contains("ItemLineAdd"))
                                                                    {
                                                                        foreach (DataRow dataRow in dataTable.Rows)
                                                                        {
                                                                            if (dataTable.Columns.Contains("Rate") && dataRow["Rate"].ToString() != string.Empty)
                                                                            {
                                                                                XmlElement SalesPrice = ItemInventoryAddXMLDoc.CreateElement("SalesPrice");
                                                                                SalesPrice.InnerText = setRate;
                                                                                ItemInventoryAdd.AppendChild(SalesPrice);
                                                                                break;
                                                                            }
                                                                        }
                                                                    }
                                                            }
                                                            // Income, cost-of-goods-sold and asset accounts all
                                                            // come from the default settings. Each is sent only
                                                            // when it is set, and all are appended after the
                                                            // description and price elements.
                                                            if (defaultSettings.IncomeAccount != string.Empty)
                                                            {
                                                                //Income Accounting
                                                                XmlElement IncomeAccountRef = ItemInventoryAddXMLDoc.CreateElement("IncomeAccountRef");
                                                                ItemInventoryAdd.AppendChild(IncomeAccountRef);
                                                                XmlElement FullName = ItemInventoryAddXMLDoc.CreateElement("FullName");
                                                                FullName.InnerText = defaultSettings.IncomeAccount;
                                                                IncomeAccountRef.AppendChild(FullName);

                                                            }
                                                            if (defaultSettings.COGSAccount != string.Empty)
                                                            {
                                                                //Cost of Goods Sold Account
                                                                XmlElement COGSAccountRef = ItemInventoryAddXMLDoc.CreateElement("COGSAccountRef");
                                                                ItemInventoryAdd.AppendChild(COGSAccountRef);
                                                                XmlElement FullName = ItemInventoryAddXMLDoc.CreateElement("FullName");
                                                                FullName.InnerText = defaultSettings.COGSAccount;
                                                                COGSAccountRef.AppendChild(FullName);
                                                            }
                                                            if (defaultSettings.AssetAccount != string.Empty)
                                                            {
                                                                //Inventory Information
                                                                XmlElement AssetAccountRef = ItemInventoryAddXMLDoc.CreateElement("AssetAccountRef");
                                                                ItemInventoryAdd.AppendChild(AssetAccountRef);
                                                                XmlElement FullName = ItemInventoryAddXMLDoc.CreateElement("FullName");
                                                                FullName.InnerText = defaultSettings.AssetAccount;
                                                                AssetAccountRef.AppendChild(FullName);
                                                            }

                                                            string requestXML1 = ItemInventoryAddXMLDoc.OuterXml;
                                                            string responseXML1 = string.Empty;
                                                            try
                                                            {
                                                                // Call, parse and status check share one try. Any
                                                                // failure is logged and the next segment is still
                                                                // processed.
                                                                responseXML1 = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, requestXML1);
                                                                XmlDocument oTransXMLDoc1 = new XmlDocument();
                                                                oTransXMLDoc1.LoadXml(responseXML1);
                                                                string statusMessageval = string.Empty;
                                                                string statusmsg = string.Empty;
                                                                // Only the last ItemInventoryAddRs node is read, and
                                                                // both Error and Warn write its statusMessage to the
                                                                // log.
                                                                foreach (XmlNode oTransNode1 in oTransXMLDoc1.SelectNodes("/QBXML/QBXMLMsgsRs/ItemInventoryAddRs"))
                                                                {
                                                                    statusMessageval = oTransNode1.Attributes["statusSeverity"].Value.ToString();
                                                                    statusmsg = oTransNode1.Attributes["statusMessage"].Value.ToString();
                                                                }
                                                                oTransXMLDoc1.RemoveAll();
                                                                if (statusMessageval == "Error" || statusMessageval == "Warn")
                                                                {
                                                                    CommonUtilities.WriteErrorLog(statusmsg);
                                                                }
                                                            }
                                                            catch (Exception ex1)
                                                            {
                                                                CommonUtilities.WriteErrorLog(ex1.Message);
                                                                CommonUtilities.WriteErrorLog(ex1.StackTrace);
                                                            }
                                                            #endregion
                                                        }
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

                    #region import ItemGroupRef details
                    // Pass five, item groups, from the table named exactly "ItemGroupRef". A group
                    // is created with only a Name; the add lists no member items.
                    foreach (DataTable transactionTable in ds.Tables)
                    {
                        if (transactionTable.TableName.Equals("ItemGroupRef"))
                        {
                            foreach (DataRow transactionRow in transactionTable.Rows)
                            {
                                if (transactionTable.Columns.Contains("FullName") && transactionRow["FullName"].ToString() != string.Empty)
                                {
                                    #region find for the ItemGroup with Full name
                                    // ItemGroupQueryRq uses the same skeleton as the other
                                    // lookups, with the row's FullName as the only filter.
                                    XmlDocument findItemGroupDoc = new XmlDocument();
                                    findItemGroupDoc.AppendChild(findItemGroupDoc.CreateXmlDeclaration("1.0", null, null));
                                    findItemGroupDoc.AppendChild(findItemGroupDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                    XmlElement findQBXML = findItemGroupDoc.CreateElement("QBXML");
                                    findItemGroupDoc.AppendChild(findQBXML);
                                    XmlElement findqbXMLMsgRq = findItemGroupDoc.CreateElement("QBXMLMsgsRq");
                                    findQBXML.AppendChild(findqbXMLMsgRq);
                                    findqbXMLMsgRq.SetAttribute("onError", "stopOnError");
                                    XmlElement findItemGroupQuery = findItemGroupDoc.CreateElement("ItemGroupQueryRq");
                                    findqbXMLMsgRq.AppendChild(findItemGroupQuery);
                                    findItemGroupQuery.SetAttribute("requestID", "1");
                                    XmlElement findItemGroupName = findItemGroupDoc.CreateElement("FullName");
                                    findItemGroupName.InnerText = transactionRow["FullName"].ToString();
                                    findItemGroupQuery.AppendChild(findItemGroupName);
                                    string findItemGroupDocString = findItemGroupDoc.OuterXml;
                                    string findItemGroupResponse = string.Empty;
                                    try
                                    {
                                        // If the call throws, the reply stays empty and no group
                                        // is added for this row.
                                        findItemGroupResponse = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, findItemGroupDocString);
                                    }
                                    catch (Exception ex)
                                    {
                                        CommonUtilities.WriteErrorLog(ex.Message);
                                        CommonUtilities.WriteErrorLog(ex.StackTrace);
                                    }
                                    finally
                                    {
                                        if (findItemGroupResponse != string.Empty)
                                        {
                                            XmlDocument outItemGroupXMLDoc = new XmlDocument();
                                            // This parse runs in a finally block without an inner
                                            // try, so a malformed reply ends the import through
                                            // the outer catch.
                                            outItemGroupXMLDoc.LoadXml(findItemGroupResponse);
                                            string findItemGroupStatusmessage = string.Empty;
                                            foreach (XmlNode findItemGroupNode in outItemGroupXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemGroupQueryRs"))
                                            {
                                                findItemGroupStatusmessage = findItemGroupNode.Attributes["statusSeverity"].Value.ToString();
                                            }
                                            outItemGroupXMLDoc.RemoveAll();
                                            // Error or Warn means that no group with this name
                                            // exists, and it is added.
                                            if (findItemGroupStatusmessage == "Error" || findItemGroupStatusmessage == "Warn")
                                            {
                                    #endregion

                                                #region Import ItemGroupADDRq
                                                XmlDocument createItemGroupAddXMLDoc = new XmlDocument();
                                                createItemGroupAddXMLDoc.AppendChild(createItemGroupAddXMLDoc.CreateXmlDeclaration("1.0", null, null));
                                                createItemGroupAddXMLDoc.AppendChild(createItemGroupAddXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                                XmlElement createItemGroupAddXML = createItemGroupAddXMLDoc.CreateElement("QBXML");
                                                createItemGroupAddXMLDoc.AppendChild(createItemGroupAddXML);
                                                XmlElement createItemGroupAddXMLMsg = createItemGroupAddXMLDoc.CreateElement("QBXMLMsgsRq");
                                                createItemGroupAddXML.AppendChild(createItemGroupAddXMLMsg);
                                                createItemGroupAddXMLMsg.SetAttribute("onError", "stopOnError");
                                                XmlElement createItemGroupAddRq = createItemGroupAddXMLDoc.CreateElement("ItemGroupAddRq");
                                                createItemGroupAddXMLMsg.AppendChild(createItemGroupAddRq);
                                                createItemGroupAddRq.SetAttribute("requestID", "1");
                                                XmlElement createItemGroupAdd = createItemGroupAddXMLDoc.CreateElement("ItemGroupAdd");
                                                createItemGroupAddRq.AppendChild(createItemGroupAdd);
                                                XmlElement createItemGroupName = createItemGroupAddXMLDoc.CreateElement("Name");
                                                // The whole FullName is the group Name; colons are
                                                // not split into a hierarchy here.
                                                createItemGroupName.InnerText = transactionRow["FullName"].ToString();
                                                createItemGroupAdd.AppendChild(createItemGroupName);
                                                string creatItemGroupAddString = createItemGroupAddXMLDoc.OuterXml;
                                                string creatItemGroupAddResponse = string.Empty;
                                                try
                                                {
                                                    // A thrown exception is logged and leaves the reply
                                                    // empty, so the finally block skips parsing.
                                                    creatItemGroupAddResponse = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, creatItemGroupAddString);
                                                }
                                                catch (Exception ex)
                                                {
                                                    CommonUtilities.WriteErrorLog(ex.Message);
                                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                                }
                                                finally
                                                {
                                                    // Only Error is logged, with the statusMessage of
                                                    // each ItemGroupAddRs node; Warn replies are not
                                                    // logged.
                                                    if (creatItemGroupAddResponse != string.Empty)
                                                    {
                                                        XmlDocument ouputcreatItemGroupAddXML = new XmlDocument();
                                                        ouputcreatItemGroupAddXML.LoadXml(creatItemGroupAddResponse);
                                                        foreach (XmlNode ItemGroupAddNode in ouputcreatItemGroupAddXML.SelectNodes("/QBXML/QBXMLMsgsRs/ItemGroupAddRs"))
                                                        {
                                                            string outItemGroupAddStatusmessage = ItemGroupAddNode.Attributes["statusSeverity"].Value.ToString();
                                                            if (outItemGroupAddStatusmessage == "Error")
                                                            {
                                                                CommonUtilities.WriteErrorLog(ItemGroupAddNode.Attributes["statusMessage"].Value.ToString());
                                                            }
                                                        }
                                                    }
                                                }
                                                #endregion
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    #endregion
            }
            catch (Exception ex)
            {
                // Reached by any exception that no inner try handles, such as a parse error in a
                // finally block or a conversion that throws outside its own handler. Only the
                // message and stack trace are logged. The session opened above stays open, and the
                // caller gets no sign that the import stopped early.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
           
        }
        #endregion
    }
}
