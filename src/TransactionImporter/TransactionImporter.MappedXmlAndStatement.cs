/*
 * Builds a qbXML add request from a mapping and a template file, and handles several controls on
 * the importer form. getMappedXmlForPreview and getMappedXml each build a table of template
 * element names and values. The preview takes them from the first row of a DataTable. getMappedXml
 * runs Settings.xml through an XSL transform and reads the result with getMappedList. Both then
 * load the template at CommonUtilities.BrowseFileName, create an empty
 * QBXML/QBXMLMsgsRq/{type}AddRq/{type}Add request and let the recursive getXmlElements copy mapped
 * template elements into it, saving the file and returning its path. The event handlers store the
 * chosen statement, coding template, report type and filter on the CommonUtilities singleton and
 * static holders, open the template editor and preview dialogs, and keep the grid's tick column in
 * step with the Select All box through the varCount counter.
 */
namespace TransactionImporter
{
    #region NameSpace

    using BriveVel;
    using MYOBEntities;
    using Streams;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;

    #endregion NameSpace

    /// <summary>
    ///  This class was the form which in high bulk of work is being don here.
    /// </summary>
    public partial class TransactionImporter : System.Windows.Forms.Form
    {
        #region Private Methods

        /// <summary>
        /// Gets the mapped XML for preview.
        /// </summary>
        /// <param name="selectedMapping">The selected mapping.</param>
        /// <param name="dt">The dt.</param>
        /// <returns></returns>
        public string getMappedXmlForPreview(string selectedMapping, DataTable dt)
        {
            // Keys are the mapped names that headerDictionary gives for each column header, and
            // values are the cell text of the first row only. An empty table throws at Rows[0],
            // and two headers that map to one name make Hashtable.Add throw.
            Hashtable columnNames = new Hashtable();
            for (int j = 0; j < dt.Rows[0].Table.Columns.Count; j++)
            {
                columnNames.Add(headerDictionary[dt.Rows[0].Table.Columns[j].ToString()], dt.Rows[0].ItemArray[j].ToString());
            }

            // Cleared first so that a template whose type name can't be read below leaves an empty
            // prefix, not the one from an earlier call.
            this.importTypeName = string.Empty;

            XmlDocument xmlDocument = new XmlDocument();
            // A file that isn't well-formed XML is ignored here and leaves xmlDocument empty;
            // other load errors, such as a missing file, are not caught and reach the caller.
            try
            {
                xmlDocument.Load(CommonUtilities.GetInstance().BrowseFileName);
            }
            catch (XmlException)
            {
            }

            string typeName = string.Empty;

            try
            {
                // The document's third child is taken as the root, which holds when an XML
                // declaration and a processing instruction come first; three levels below it is
                // the element whose name gives the type. Dropping the last three characters turns
                // a name such as ItemAdd into Item, which is rebuilt below as ItemAddRq and
                // ItemAdd. Any failure here, including a name shorter than three characters, is
                // swallowed and leaves importTypeName empty.
                typeName = xmlDocument.ChildNodes[2].ChildNodes[0].ChildNodes[0].ChildNodes[0].Name;
                this.importTypeName = typeName.Substring(0, typeName.Length - 3);
            }
            catch
            {
            }

            string fileName = string.Empty;
            // The preview writes to the same finalPreview.xml every time, so each preview replaces
            // the last one.
            fileName = Application.StartupPath + "\\" + "finalPreview.xml";
            try
            {
                // A start-up path under Program Files is moved to the same relative path under the
                // shared public documents folder, whose location depends on whether the OS name
                // contains XP; a path without Program Files is left as it is.
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    fileName = fileName.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                }
                else
                {
                    fileName = fileName.Replace("Program Files", @"Users\Public\Documents");
                }
            }
            catch
            {
            }
            // The request gets an XML declaration, a qbxml processing instruction carrying the
            // supported version, and nested QBXML, QBXMLMsgsRq (set to stop on the first error),
            // {type}AddRq and {type}Add elements; intuit is the innermost element, which
            // getXmlElements fills.
            XmlDocument requestXmlDoc = new XmlDocument();
            requestXmlDoc.AppendChild(requestXmlDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            requestXmlDoc.AppendChild(requestXmlDoc.CreateProcessingInstruction("qbxml", @"version=""" + CommonUtilities.GetInstance().SuportedVersion + @""""));
            XmlElement qbXML = requestXmlDoc.CreateElement("QBXML");
            requestXmlDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = requestXmlDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            // With an empty importTypeName these elements are named plain AddRq and Add.
            XmlElement rqType = requestXmlDoc.CreateElement(this.importTypeName + "AddRq");
            qbXMLMsgsRq.AppendChild(rqType);
            XmlElement intuit = requestXmlDoc.CreateElement(this.importTypeName + "Add");
            rqType.AppendChild(intuit);
            // When the root is the document's third child, this reaches the same element whose
            // name was read above, so its children are the template fields walked below. This step
            // is outside any try block, so an empty or shallower template raises an exception to
            // the caller.
            XmlNode docElement = xmlDocument.DocumentElement;
            XmlNode node = docElement.ChildNodes[0].ChildNodes[0].ChildNodes[0];
            // Saving before the walk leaves a valid request file on disk even if the template node
            // has no children; getXmlElements then overwrites it.
            requestXmlDoc.Save(fileName);
            // coll starts empty and the same list is passed to every recursive call, so a name
            // recorded at one depth is seen at all others; the empty startwith marks the top
            // level.
            List<string> coll = new List<string>();
            string startwith = string.Empty;
            this.getXmlElements(node, columnNames, intuit, requestXmlDoc, coll, startwith, fileName, typeName);

            // The caller gets the path of the saved request, not its contents.
            return fileName;
        }

        /// <summary>
        /// Gets the mapped XML.
        /// </summary>
        /// <param name="selectedMapping">The selected mapping.</param>
        /// <returns></returns>
        public string getMappedXml(string selectedMapping)
        {
            // The XSL file, the Settings.xml input and the transform output path each pass through
            // the same XP-dependent Program Files redirection before the transform runs.
            string xslFileName = CommonUtilities.GetInstance().getXslFile();
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    xslFileName = xslFileName.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                }
                else
                {
                    xslFileName = xslFileName.Replace("Program Files", @"Users\Public\Documents");
                }
            }
            catch
            {
            }

            string xmlFileName = Application.StartupPath + "\\" + "Settings.xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    xmlFileName = xmlFileName.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                }
                else
                {
                    xmlFileName = xmlFileName.Replace("Program Files", @"Users\Public\Documents");
                }
            }
            catch
            {
            }

            string outputFileName = CommonUtilities.GetInstance().XslTransformXmlFileName;
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    outputFileName = outputFileName.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                }
                else
                {
                    outputFileName = outputFileName.Replace("Program Files", @"Users\Public\Documents");
                }
            }
            catch
            {
            }
            // The path returned by getTransformXml goes through the same redirection, so a result
            // under Program Files is read from the public documents folder.
            string fileName = CommonUtilities.GetInstance().getTransformXml(
                xmlFileName, xslFileName, outputFileName);
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    fileName = fileName.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                }
                else
                {
                    fileName = fileName.Replace("Program Files", @"Users\Public\Documents");
                }
            }
            catch
            {
            }
            Hashtable columnNames = new Hashtable();

            // getMappedList reads the transform output into the name-to-value table and deletes
            // the file. User mappings carry null values, so their text later comes from the
            // template, while constant mappings carry their own value.
            columnNames = this.getMappedList(fileName);

            this.importTypeName = string.Empty;

            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                xmlDocument.Load(CommonUtilities.GetInstance().BrowseFileName);
            }
            catch (XmlException)
            {
            }

            string typeName = string.Empty;

            try
            {
                // Same type-name lookup as in getMappedXmlForPreview, with the same silent
                // fallback to an empty prefix.
                typeName = xmlDocument.ChildNodes[2].ChildNodes[0].ChildNodes[0].ChildNodes[0].Name;
                this.importTypeName = typeName.Substring(0, typeName.Length - 3);
            }
            catch
            {
            }

            string fileName1 = string.Empty;
            // Unlike the preview, each call gets a new file named by the current tick count, so
            // earlier requests are not overwritten.
            fileName1 = Application.StartupPath + Path.DirectorySeparatorChar + DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    fileName1 = fileName1.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                }
                else
                {
                    fileName1 = fileName1.Replace("Program Files", @"Users\Public\Documents");
                }
            }
            catch
            {
            }
            XmlDocument requestXmlDoc = new XmlDocument();
            requestXmlDoc.AppendChild(requestXmlDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            requestXmlDoc.AppendChild(requestXmlDoc.CreateProcessingInstruction("qbxml", @"version=""" + CommonUtilities.GetInstance().SuportedVersion + @""""));
            XmlElement qbXML = requestXmlDoc.CreateElement("QBXML");
            requestXmlDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = requestXmlDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement rqType = requestXmlDoc.CreateElement(this.importTypeName + "AddRq");
            qbXMLMsgsRq.AppendChild(rqType);
            XmlElement intuit = requestXmlDoc.CreateElement(this.importTypeName + "Add");
            rqType.AppendChild(intuit);
            XmlNode docElement = xmlDocument.DocumentElement;
            XmlNode node = docElement.ChildNodes[0].ChildNodes[0].ChildNodes[0];
            requestXmlDoc.Save(fileName1);
            List<string> coll = new List<string>();
            string startwith = string.Empty;
            // The walk uses the table built from Settings.xml rather than row values, so fields
            // get constant values or the template's own text.
            this.getXmlElements(node, columnNames, intuit, requestXmlDoc, coll, startwith, fileName1, typeName);

            return fileName1;
        }

        /// <summary>
        /// Gets the XML elements.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="mapList">The map list.</param>
        /// <param name="parentNode1">The parent node1.</param>
        /// <param name="requestXmlDoc">The request XML DOC.</param>
        /// <param name="coll">The coll.</param>
        /// <param name="startwith">The startwith.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="baseParentTag">The base parent tag.</param>
        private void getXmlElements(XmlNode node, Hashtable mapList, XmlElement parentNode1,
           XmlDocument requestXmlDoc, List<string> coll, string startwith, string fileName, string baseParentTag)
        {
            // The outer loop follows the template's child order, so the request keeps the
            // template's element order whatever order the table enumerates in. For each child the
            // whole table is scanned, and the key tests are substring tests, so a key such as
            // ShipAddressCity is considered for children named ShipAddress, Address or City.
            for (int j = 0; j < node.ChildNodes.Count; j++)
            {

                foreach (DictionaryEntry element in mapList)
                {
                    if (element.Key.ToString().Contains(node.ChildNodes[j].Name))
                    {
                        // First case: the key begins with the child's name. The first such entry
                        // claims the name in coll, so later entries that also start with that
                        // name, in whatever order the Hashtable yields them, add nothing here.
                        if (element.Key.ToString().StartsWith(node.ChildNodes[j].Name))
                        {
                            if (!coll.Contains(node.ChildNodes[j].Name))
                            {
                                coll.Add(node.ChildNodes[j].Name);
                                // A child whose first child is an element is a container. An empty
                                // element of the same name is appended and filled by recursion
                                // with the name added to startwith, and then the table scan for
                                // this child stops.
                                if (node.ChildNodes[j].ChildNodes.Count > 0
                                    && !node.ChildNodes[j].FirstChild.Name.Equals("#text"))
                                {
                                    XmlElement element1 = requestXmlDoc.CreateElement(node.ChildNodes[j].Name);
                                    parentNode1.AppendChild(element1);
                                    if (node.ChildNodes[j].ChildNodes.Count > 0
                                        && !node.ChildNodes[j].Name.Equals("#text"))
                                    {
                                        this.getXmlElements(node.ChildNodes[j], mapList, element1, requestXmlDoc,
                                            coll, startwith + node.ChildNodes[j].Name, fileName, baseParentTag);
                                    }
                                    break;
                                }
                                else
                                {
                                    // Otherwise the child is a leaf and is appended at once,
                                    // taking the table value when there is one and the template's
                                    // own text when the value is null, as for every user mapping
                                    // from getMappedList.
                                    XmlElement element1 = requestXmlDoc.CreateElement(node.ChildNodes[j].Name);
                                    if (element.Value != null)
                                    {
                                        element1.InnerText = element.Value.ToString();
                                    }
                                    else
                                    {
                                        element1.InnerText = node.ChildNodes[j].InnerText;
                                    }
                                    parentNode1.AppendChild(element1);
                                }
                            }
                        }
                        else if (element.Key.ToString().EndsWith(node.ChildNodes[j].Name)
                            && element.Key.ToString().Contains(parentNode1.Name))
                        {
                            // Second case: the key ends with the child's name and contains the
                            // current parent's name. When the parent sits directly under an
                            // element named baseParentTag and the key starts with the parent's
                            // name, the key minus the startwith prefix must equal the child's name
                            // exactly. With startwith ShipAddress (11 characters) and key
                            // ShipAddressCity, restOfKey is City, so only a child named City is
                            // added.
                            if (parentNode1.ParentNode.Name.Equals(baseParentTag) &&
                                element.Key.ToString().StartsWith(parentNode1.Name))
                            {
                                int len = startwith.Length;
                                string restOfKey = element.Key.ToString().Substring(len);
                                if (restOfKey.Equals(node.ChildNodes[j].Name))
                                {
                                    XmlElement element1 = requestXmlDoc.CreateElement(node.ChildNodes[j].Name);
                                    if (element.Value != null)
                                    {
                                        element1.InnerText = element.Value.ToString();
                                    }
                                    else
                                    {
                                        element1.InnerText = node.ChildNodes[j].InnerText;
                                    }
                                    parentNode1.AppendChild(element1);

                                }
                            }
                            else if (element.Key.ToString().Contains(parentNode1.ParentNode.Name))
                            {
                                // Otherwise the key need only contain the grandparent's name, and
                                // the same exact-remainder test on restOfKey decides whether the
                                // leaf is added.
                                int len = startwith.Length;
                                string restOfKey = element.Key.ToString().Substring(len);
                                if (restOfKey.Equals(node.ChildNodes[j].Name))
                                {
                                    XmlElement element1 = requestXmlDoc.CreateElement(node.ChildNodes[j].Name);
                                    if (element.Value != null)
                                    {
                                        element1.InnerText = element.Value.ToString();
                                    }
                                    else
                                    {
                                        element1.InnerText = node.ChildNodes[j].InnerText;
                                    }
                                    parentNode1.AppendChild(element1);

                                }
                            }
                        }
                        else if (element.Key.ToString().Contains(node.ChildNodes[j].Name)
                            && element.Key.ToString().StartsWith(startwith)
                            && !startwith.Equals(string.Empty)) //addded for spl 'ID/XX' tag
                        {
                            // Third case, reached only below the top level because startwith must
                            // be non-empty: the key contains the child's name and starts with the
                            // accumulated startwith path. Only container children are handled
                            // here, and leaf children that match this way are skipped.
                            if (node.ChildNodes[j].ChildNodes.Count > 0
                                    && !node.ChildNodes[j].FirstChild.Name.Equals("#text"))
                            {
                                // A container name not yet in coll is claimed and built exactly as
                                // in the first case, then the scan for this child stops.
                                if (!coll.Contains(node.ChildNodes[j].Name))
                                {
                                    coll.Add(node.ChildNodes[j].Name);
                                    XmlElement element1 = requestXmlDoc.CreateElement(node.ChildNodes[j].Name);
                                    parentNode1.AppendChild(element1);
                                    if (node.ChildNodes[j].ChildNodes.Count > 0
                                        && !node.ChildNodes[j].Name.Equals("#text"))
                                    {
                                        this.getXmlElements(node.ChildNodes[j], mapList, element1, requestXmlDoc,
                                            coll, startwith + node.ChildNodes[j].Name, fileName, baseParentTag);
                                    }
                                    break;
                                }
                                else if (coll.Contains(node.ChildNodes[j].Name))
                                {
                                    // A name already in coll is built again only if its first
                                    // recorded position is not the last entry. IndexOf finds the
                                    // first occurrence, so with coll = [Line, Amount] a second
                                    // Line container is added (index 0 is not 1), while with coll
                                    // = [Line] it is not. Each repeat appends the name again, so
                                    // coll can hold duplicates.
                                    if (!coll.IndexOf(node.ChildNodes[j].Name).Equals(coll.Count - 1))
                                    {
                                        coll.Add(node.ChildNodes[j].Name);
                                        XmlElement element1 = requestXmlDoc.CreateElement(node.ChildNodes[j].Name);
                                        parentNode1.AppendChild(element1);
                                        if (node.ChildNodes[j].ChildNodes.Count > 0
                                            && !node.ChildNodes[j].Name.Equals("#text"))
                                        {
                                            this.getXmlElements(node.ChildNodes[j], mapList, element1, requestXmlDoc,
                                                coll, startwith + node.ChildNodes[j].Name, fileName, baseParentTag);
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Each level saves the whole document when it finishes, so the file is rewritten once
            // per recursive call and the top-level call's save holds the complete request.
            requestXmlDoc.Save(fileName);
        }

        /// <summary>
        /// Gets the mapped list.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns></returns>
        private Hashtable getMappedList(string fileName)
        {
            Hashtable columnNames = new Hashtable();
            XmlDocument xmlDocument = new XmlDocument();
            // The file must exist and be well-formed. A load failure throws before the delete
            // below, so the file is kept and the exception reaches getMappedXml's caller.
            xmlDocument.Load(fileName);
            XmlNode node = xmlDocument.DocumentElement;
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                // Only the root's direct children named UserMappings and ConstantMappings are
                // read; other sections are ignored.
                if (node.ChildNodes.Item(i).Name == "UserMappings")
                {
                    XmlNodeList nodelist = node.ChildNodes.Item(i).ChildNodes;
                    foreach (XmlNode textNode in nodelist)
                    {
                        // In UserMappings each field's text names a template element and becomes a
                        // key with a null value. The mappingName, MappingType and ImportType
                        // fields, empty texts and texts already present as keys are skipped.
                        if (!textNode.Name.Equals("mappingName") && !textNode.Name.Equals("MappingType") && !textNode.Name.Equals("ImportType")
                            && !textNode.InnerText.Equals(string.Empty) && !columnNames.Contains(textNode.InnerText))
                        {
                            columnNames.Add(textNode.InnerText, null);
                        }
                    }
                }
                if (node.ChildNodes.Item(i).Name == "ConstantMappings")
                {
                    XmlNodeList nodelist = node.ChildNodes.Item(i).ChildNodes;
                    foreach (XmlNode textNode in nodelist)
                    {
                        // In ConstantMappings the element's own name is the key and its text is
                        // the fixed value. There is no duplicate check here, so a constant whose
                        // name equals a key already added makes Hashtable.Add throw an
                        // ArgumentException.
                        if (!textNode.Name.Equals("mappingName") && !textNode.Name.Equals("MappingType") && !textNode.Name.Equals("ImportType")
                            && !textNode.InnerText.Equals(string.Empty))
                        {
                            columnNames.Add(textNode.Name, textNode.InnerText);
                        }
                    }
                }
            }
            // The transform output is deleted once read, so each getMappedXml call must produce it
            // again.
            File.Delete(fileName);
            return columnNames;
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the comboBoxCodingTemplate control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void comboBoxCodingTemplate_SelectedIndexChanged(object sender, EventArgs e)
        {
            CommonUtilities.GetInstance().IsImportProcess = false;
            try
            {
                // Index 0 is the entry for creating a new template: the stored template name is
                // cleared and the template editor opens with a fresh preview.
                if (this.comboBoxCodingTemplate.SelectedIndex == 0)
                {
                    CommonUtilities.GetInstance().CodingTemplateName = string.Empty;
                    EditTemplate objEditTemplate = EditTemplate.GetInstance();
                    if (strConnectedSoftware == "QuickBooks")
                        objEditTemplate.ConnectedSoft = "QuickBooks";
                    else if (strConnectedSoftware == "MYOB")
                        objEditTemplate.ConnectedSoft = "MYOB";
                    List<string> CodingTemplateList = new List<string>();
                    // Template names are reread from file and stored on the singleton; empty names
                    // are left out of the editor's list.
                    CodingTemplateList = CommonUtilities.GetInstance().getCodingTemplateNameFromFile();
                    CommonUtilities.GetInstance().CodingTemplateList = CodingTemplateList;
                    foreach (string item in CodingTemplateList)
                    {
                        if (!string.IsNullOrEmpty(item))
                        {
                            objEditTemplate.comboBoxTemplate.Items.Add(item);
                        }
                    }
                    DataGridView dataGridResults = new System.Windows.Forms.DataGridView();
                    objEditTemplate.CreateDatasetForEditTemplatePreview(null, true);
                    DialogResult Editresults = objEditTemplate.ShowDialog();

                    // Closing the editor with Cancel leads on to a preview of the statement file
                    // at BrowseFileName using the template named by NewTemplateName; any other
                    // result ends the handler.
                    if (Editresults == DialogResult.Cancel)
                    {
                        CodingTemplatePreview previewform = CodingTemplatePreview.GetInstance();
                        if (strConnectedSoftware == "QuickBooks")
                            previewform.ConnectedSoft = "QuickBooks";
                        else if (strConnectedSoftware == "MYOB")
                            previewform.ConnectedSoft = "MYOB";
                        List<string> CodingTemplateList1 = new List<string>();
                        CodingTemplateList1 = CommonUtilities.GetInstance().getCodingTemplateNameFromFile();
                        CommonUtilities.GetInstance().CodingTemplateList = CodingTemplateList1;
                        foreach (string item in CodingTemplateList1)
                        {
                            if (!string.IsNullOrEmpty(item))
                            {
                                previewform.comboBoxPreviewCodingTemplate.Items.Add(item);
                            }
                        }
                        DataGridView dataGridResultsPreview = new System.Windows.Forms.DataGridView();
                        dataGridResultsPreview = previewform.CreateDatasetForCodingTemplatePreview(CommonUtilities.GetInstance().BrowseFileName, CommonUtilities.GetInstance().NewTemplateName, false);

                        previewform.dataGridViewPreviewCodingTemplate.DataSource = dataGridResultsPreview.DataSource;

                        // An empty preview shows message MSG0135 instead of the dialog, and the
                        // preview form is disposed only when it closes with OK.
                        if (!dataGridResultsPreview.Rows.Count.Equals(0))
                        {
                            DialogResult PreviewResults = previewform.ShowDialog();
                            if (PreviewResults == DialogResult.OK)
                            {
                                previewform.Dispose();
                            }
                        }
                        else
                        {
                            MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG0135"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }
                }
                else if ((this.comboBoxCodingTemplate.SelectedIndex != -1) && (this.comboBoxCodingTemplate.SelectedIndex != 0))
                {
                    // Any other real selection is checked by a separate CommonUtilities instance,
                    // not the singleton, after it is given the connected software. The name is
                    // stored on the singleton only if ValidateCodingTemplate returns true.
                    CommonUtilities objComapreTemplate = new CommonUtilities();
                    if (strConnectedSoftware == "QuickBooks")
                        objComapreTemplate.ConnectedSoftware = "QuickBooks";
                    else if (strConnectedSoftware == "MYOB")
                        objComapreTemplate.ConnectedSoftware = "MYOB";

                    bool isContinue = objComapreTemplate.ValidateCodingTemplate(comboBoxCodingTemplate.SelectedItem.ToString());
                    if (isContinue)
                    {
                        CommonUtilities.GetInstance().CodingTemplateName = comboBoxCodingTemplate.SelectedItem.ToString();
                    }
                    else
                    {
                        MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG0138"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        // Resetting to -1 clears the choice and raises this handler again, where
                        // neither branch runs for index -1.
                        comboBoxCodingTemplate.SelectedIndex = -1;
                        return;
                    }
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Handles the Click event of the buttonPreviewImportStatement control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void buttonPreviewImportStatement_Click(object sender, EventArgs e)
        {
            List<string> AccountsData = null;
            List<string> ItemData = null;
            CommonUtilities.GetInstance().IsImportProcess = false;
            CommonUtilities.GetInstance().ConnectedSoftware = strConnectedSoftware;
            // Both a statement and a coding template must be chosen; each missing choice has its
            // own message and ends the handler.
            if (this.comboBoxImportStatement.SelectedIndex == -1)
            {
                MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG0133"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (this.comboBoxCodingTemplate.SelectedIndex == -1)
            {
                MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG0134"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // For MYOB the item names are appended to the account list so the preview gets one
            // combined list; for QuickBooks AccountItemList is set to null.
            if (strConnectedSoftware == "MYOB")
            {
                AccountsData = MYOBAccounts.GetInstance().GetAccountList();
                ItemData = MYOBAccounts.GetInstance().GetItemList();
                foreach (string item in ItemData)
                {
                    AccountsData.Add(item); //account and items list
                }
            }
            CommonUtilities.GetInstance().AccountItemList = AccountsData;
            CommonUtilities.GetInstance().CodingTemplateName = this.comboBoxCodingTemplate.SelectedItem.ToString();
            // Index 0, the new-template entry, stops here after its name is stored; only an
            // existing template is previewed.
            if (this.comboBoxCodingTemplate.SelectedIndex != 0)
            {
                CodingTemplatePreview objPreview = CodingTemplatePreview.GetInstance();
                if (strConnectedSoftware == "QuickBooks")
                    objPreview.ConnectedSoft = "QuickBooks";
                else if (strConnectedSoftware == "MYOB")
                    objPreview.ConnectedSoft = "MYOB";
                //populate coding template combobox
                List<string> CodingTemplateList = new List<string>();
                CodingTemplateList = CommonUtilities.GetInstance().getCodingTemplateNameFromFile();
                CommonUtilities.GetInstance().CodingTemplateList = CodingTemplateList;
                foreach (string item in CodingTemplateList)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        objPreview.comboBoxPreviewCodingTemplate.Items.Add(item);
                    }
                }

                // With no statement table on the singleton, the preview reads the file at
                // BrowseFileName. Otherwise the table already loaded is reused with the selected
                // template, and no empty-result check is made.
                if (CommonUtilities.GetInstance().StatementDataTable == null)
                {
                    DataGridView dataGridResults = new System.Windows.Forms.DataGridView();
                    dataGridResults = objPreview.CreateDatasetForCodingTemplatePreview(CommonUtilities.GetInstance().BrowseFileName, this.comboBoxCodingTemplate.SelectedItem.ToString(), false);
                    objPreview.dataGridViewPreviewCodingTemplate.DataSource = dataGridResults.DataSource;
                    // A preview with no rows shows MSG0135; otherwise the dialog opens, and the
                    // form is disposed when it returns OK.
                    if (!dataGridResults.Rows.Count.Equals(0))
                    {
                        DialogResult results = objPreview.ShowDialog();


                        if (results == DialogResult.OK)
                        {
                            objPreview.Dispose();
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG0135"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }
                else
                {
                    objPreview.CreateDataForExistingDataTable(CommonUtilities.GetInstance().StatementDataTable, this.comboBoxCodingTemplate.SelectedItem.ToString());
                    DialogResult results = objPreview.ShowDialog();

                    if (results == DialogResult.OK)
                    {
                        objPreview.Dispose();
                    }

                }
            }

        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the comboBoxImportStatement control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void comboBoxImportStatement_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An index of -1 means nothing is selected, so the stored mapping values stay as they
            // were.
            if (this.comboBoxImportStatement.SelectedIndex != -1)
            {
                if (strConnectedSoftware == "QuickBooks")
                {
                    // For QuickBooks the combo holds data rows; the row's second column is stored
                    // as the mapping and its first column as the mapping name.
                    CommonUtilities.GetInstance().ComboBoxImportMapping = ((DataRowView)this.comboBoxImportStatement.SelectedItem).Row.ItemArray[1].ToString();
                    CommonUtilities.GetInstance().ComboBoxImportMappingName = ((DataRowView)this.comboBoxImportStatement.SelectedItem).Row.ItemArray[0].ToString();
                }
                else if (strConnectedSoftware == "MYOB")
                {
                    object classificationID = null;
                    object AccountNumber = null;
                    object accountName = this.comboBoxImportStatement.SelectedItem.ToString();
                    // For MYOB the item text is the account name. Single quotes are doubled so it
                    // can sit inside a SQL string literal, so Owner's Capital is sent as Owner''s
                    // Capital.
                    string escapedAccountName = accountName.ToString().Replace("'", "''");
                    //<>Get the classification id
                    string query = string.Format("SELECT SUBACCOUNTCLASSIFICATIONID FROM ACCOUNTS WHERE ACCOUNTNAME = '{0}'", escapedAccountName);
                    // The classification ID and the account number come from two separate
                    // single-value queries on ACCOUNTS. A null result from either makes the
                    // ToString calls below throw, and nothing here catches it.
                    classificationID = MYOBConnection.GetInstance().GetSingleValues(query);
                    //<>Get the Account Number
                    string query1 = string.Format("SELECT ACCOUNTNUMBER FROM ACCOUNTS WHERE ACCOUNTNAME = '{0}'", escapedAccountName);
                    AccountNumber = MYOBConnection.GetInstance().GetSingleValues(query1);
                    // Hyphens are stripped from the account number, so 1-1100 is stored as 11100.
                    AccountNumber = AccountNumber.ToString().Replace("-", string.Empty);
                    CommonUtilities.GetInstance().ComboBoxImportMapping = classificationID.ToString();
                    CommonUtilities.GetInstance().ComboBoxImportMappingName = accountName.ToString();
                    CommonUtilities.GetInstance().ComboBoxImportAccountNumber = AccountNumber.ToString();
                }
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the checkBoxSelectAll control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void checkBoxSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            // varCount counts clicks on single tick cells since Select All was last ticked;
            // ticking Select All resets that count, sets selectedrowFlag to 1 and ticks column 0
            // in every row.
            if (this.checkBoxSelectAll.Checked)
            {
                varCount = 0;
                this.selectedrowFlag = 1;
                for (int i = 0; i < this.dataGridViewResult.Rows.Count; i++)
                {
                    this.dataGridViewResult.Rows[i].Cells[0].Value = true;
                }
            }
            else
            {

                // Unticking clears the rows only when no single cell has been clicked since.
                // dataGridViewResult_CellContentClick raises the count before it unticks this box,
                // so its own change of Checked does not wipe the other rows.
                if (varCount == 0)
                {
                    for (int i = 0; i < this.dataGridViewResult.Rows.Count; i++)
                    {
                        if (this.dataGridViewResult.Rows[i].Cells[0].Value != null)
                        {
                            // Rows are cleared from the top until a cell already reading false is
                            // met, and the handler stops there, leaving later rows ticked. Null
                            // cells are skipped, and selectedrowFlag becomes 0 only once a row is
                            // cleared.
                            if (this.dataGridViewResult.Rows[i].Cells[0].Value.ToString().ToLower() == "false")
                            {
                                return;
                            }
                            this.dataGridViewResult.Rows[i].Cells[0].Value = false;
                            this.selectedrowFlag = 0;
                        }
                    }
                }
            }



        }

        /// <summary>
        /// Handles the CellContentClick event of the dataGridViewResult control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellEventArgs"/> instance containing the event data.</param>
        private void dataGridViewResult_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
            {

                // Only the first column holds the tick boxes; clicks in other columns change
                // nothing.
                if (e.ColumnIndex == 0)
                {
                    // The value is toggled by hand: an empty cell becomes true, true becomes false
                    // and anything else becomes true. Each case unticks Select All, and the last
                    // two raise varCount first so that checkBoxSelectAll_CheckedChanged leaves the
                    // other rows alone.
                    DataGridViewCheckBoxCell dataGridViewCheckBoxCell = (DataGridViewCheckBoxCell)this.dataGridViewResult.CurrentCell;
                    if (dataGridViewCheckBoxCell != null)
                    {
                        if (dataGridViewCheckBoxCell.Value == null)
                        {
                            this.checkBoxSelectAll.Checked = false;
                            dataGridViewCheckBoxCell.Value = true;

                        }
                        else if (dataGridViewCheckBoxCell.Value.ToString().ToLower() == "true")
                        {
                            dataGridViewCheckBoxCell.Value = false;
                            varCount++;
                            this.checkBoxSelectAll.Checked = false;
                        }
                        else
                        {

                            varCount++;
                            dataGridViewCheckBoxCell.Value = true;
                            this.checkBoxSelectAll.Checked = false;
                        }
                        // UpdateCellValue makes the grid redraw the cell with the value just set.
                        this.dataGridViewResult.UpdateCellValue(e.ColumnIndex, e.RowIndex);

                    }
                }
            }
            else
            {
                // A row index of -1 is the header row; a click there unticks Select All without
                // changing any cell.
                this.checkBoxSelectAll.Checked = false;
            }
        }

        /// <summary>
        /// Ticking Report type lists the reports of the selected data type (detail reports also load
        /// the accounts for MissingChecks); unticking it empties the list.
        /// </summary>
        private void checkBoxReportType_CheckedChanged(object sender, EventArgs e)
        {
            // Clearing first means ticking the box again does not list the same reports twice.
            comboBoxReportType.Items.Clear();
            if (checkBoxReportType.Checked && selectedDataTypes == "GeneralDetailReport")
            {
                FilterCriteriaForMissingChecks();
                FilterCriteriaOfDetailReport();
            }
            else if (checkBoxReportType.Checked)
                FilterCriteriaOfSummaryReport();
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the comboBoxReportType control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void comboBoxReportType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The chosen report name is written to two static holders, one on QBCommonUtilities
            // and one on GenerateExportData, which then hold the same value.
            QBCommonUtilities.GeneralDetailReportValue = this.comboBoxReportType.SelectedItem.ToString();
            GenerateExportData.GeneralReportValue = this.comboBoxReportType.SelectedItem.ToString();
            // The account type filter is usable only for MissingChecks; any other report disables
            // the box without clearing its value.
            if (this.comboBoxReportType.SelectedItem.ToString() == "MissingChecks")
            {
                this.comboBoxAccountTypeFilter.Enabled = true;
            }
            else
            {
                this.comboBoxAccountTypeFilter.Enabled = false;
            }
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the comboBoxAccountTypeFilter control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void comboBoxAccountTypeFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Disabling the filter box in comboBoxReportType_SelectedIndexChanged does not reset
            // this stored value.
            QBCommonUtilities.AccountTypeFilterValue = this.comboBoxAccountTypeFilter.SelectedItem.ToString();

        }
        private void dataGridViewResult_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A header click on any column after the first two shows a plain Error message;
            // headers of columns 0 and 1 do nothing.
            if (e.ColumnIndex > 1)
            {
                MessageBox.Show("Error");
            }
        }
        #endregion Private Members

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer-held components are released only on an explicit Dispose, not from a
            // finaliser, and the base form is disposed in both cases.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
