/*
 * Drives two parts of the mapping form: a help link for the chosen import type and the function
 * column of the mapping grid. SetLinks writes a label text that GetLinks later uses as its lookup
 * key when the label is clicked, so the two switches must agree on every string. Functions live in
 * a Function.xml file found from the startup folder, with "Program Files" swapped for a shared
 * documents folder; each Function element carries ImportType, Name and MappingType children.
 * Several methods read that file into lists headed by <None> and <Add New Function>. Editing a
 * cell in grid column 3 wires ComboBox_SelectedIndexChanged, which opens the replaceFunction
 * dialog through ValidatePopUp and then refreshes the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using BriveVel;

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        #region Links Controls

        /// <summary>
        /// Set the Link for the respective Import Entity
        /// </summary>
        /// <param name="ImpType">import type</param>
        public void SetLinks(string ImpType)
        {
            // The label text set here is the key GetLinks matches when the label is clicked, so a
            // new case needs a matching string there. Matching is exact and case-sensitive:
            // "VendorCredit" sets "VendorCredits Help Link", which is the key GetLinks expects,
            // while "invoice" falls to the default.
            switch (ImpType)
            {
                case "Journal":
                    this.linkLabelImportType.Text = "Journal Help Link";
                    break;
                case "Estimate":
                    this.linkLabelImportType.Text = "Estimate Help Link";
                    break;
                case "SalesOrder":
                    this.linkLabelImportType.Text = "SalesOrder Help Link";
                    break;
                case "Invoice":
                    this.linkLabelImportType.Text = "Invoice Help Link";
                    break;
                case "SalesReceipt":
                    this.linkLabelImportType.Text = "SalesReceipt Help Link";
                    break;
                case "CreditMemo":
                    this.linkLabelImportType.Text = "CreditMemo Help Link";
                    break;
                // BillPaymentCreditCard and BillPaymentCheck get different label texts, but
                // GetLinks returns the same target string for both.
                case "BillPaymentCreditCard":
                    this.linkLabelImportType.Text = "BillPaymentCreditCard Help Link";
                    break;
                case "BillPaymentCheck":
                    this.linkLabelImportType.Text = "BillPaymentCheck Help Link";
                    break;
                case "Deposit":
                    this.linkLabelImportType.Text = "Deposit Help Link";
                    break;
                case "Bill":
                    this.linkLabelImportType.Text = "Bill Help Link";
                    break;
                case "CreditCardCharge":
                    this.linkLabelImportType.Text = "CreditCardCharge Help Link";
                    break;
                case "CreditCardCredit":
                    this.linkLabelImportType.Text = "CreditCardCredit Help Link";
                    break;
                case "Check":
                    this.linkLabelImportType.Text = "Check Help Link";
                    break;
                case "VendorCredit":
                    this.linkLabelImportType.Text = "VendorCredits Help Link";
                    break;
                case "TimeTracking":
                    this.linkLabelImportType.Text = "TimeTracking Help Link";
                    break;
                case "ReceivePayment":
                    this.linkLabelImportType.Text = "ReceivePayment Help Link";
                    break;
                case "PriceLevel":
                    this.linkLabelImportType.Text = "PriceLevel Help Link";
                    break;
                case "InventoryAdjustment":
                    this.linkLabelImportType.Text = "InventoryAdjustment Help Link";
                    break;
                case "PurchaseOrder":
                    this.linkLabelImportType.Text = "PurchaseOrder Help Link";
                    break;
                case "Customer":
                    this.linkLabelImportType.Text = "Customer Help Link";
                    break;
                case "Vendor":
                    this.linkLabelImportType.Text = "Vendor Help Link";
                    break;
                case "Employee":
                    this.linkLabelImportType.Text = "Employee Help Link";
                    break;
                // The item types use spaced label texts such as "Item Inventory Help Link", and
                // the GetLinks keys carry the same spacing.
                case "ItemInventory":
                    this.linkLabelImportType.Text = "Item Inventory Help Link";
                    break;
                case "ItemNonInventory":
                    this.linkLabelImportType.Text = "Item Non Inventory Help Link";
                    break;
                case "ItemReceipt":
                    this.linkLabelImportType.Text = "Item Receipt Help Link";
                    break;
                case "ItemService":
                    this.linkLabelImportType.Text = "Item Service Help Link";
                    break;
                case "TransferInventory":
                    this.linkLabelImportType.Text = "Transfer Inventory Help Link";
                    break;
                // Any type not listed empties the label. That includes the item kinds named only
                // in SetGridViewWidth, such as "ItemDiscount". A click then hands GetLinks an
                // empty key, and it returns an empty string.
                default:
                    this.linkLabelImportType.Text = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// Calls the Help link as per selected type
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">LinkLabelLinkClickedEventArgs object</param>
        private void linkLabelImportType_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Any failure to start the process is swallowed, so the click then has no visible
            // effect and shows no message.
            try
            {
                // Reads the label's current text rather than the import type, so the result
                // depends on SetLinks having run for the current type.
                string getLink = GetLinks(this.linkLabelImportType.Text);
                // Starts the browser executable by name with the looked-up string as its
                // command-line argument. For an unknown type that argument is empty.
                System.Diagnostics.Process.Start("IExplore.exe", getLink);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Get the Link for the respective Import Entity
        /// </summary>
        /// <param name="ImpType">import type</param>
        public string GetLinks(string ImpType)
        {
            // The keys are the exact label strings from SetLinks, not import type names: "Journal"
            // returns empty, while "Journal Help Link" returns its page.
            switch (ImpType)
            {
                case "Journal Help Link":
                    return "http://www.vendor-help.example/support/KB/a50/importing-journal-entries-into-quickbooks.aspx";
                case "Estimate Help Link":
                    return "http://www.vendor-help.example/support/KB/a96/importing-estimates-into-quickbooks.aspx";
                case "SalesOrder Help Link":
                    return "http://www.vendor-help.example/support/KB/a57/import-sales-orders-into-quickbooks.aspx";
                case "Invoice Help Link":
                    return "http://www.vendor-help.example/support/KB/a52/importing-invoices-into-quickbooks.aspx";
                case "SalesReceipt Help Link":
                    return "http://www.vendor-help.example/support/KB/a95/importing-sales-receipts-into-quickbooks.aspx";
                case "CreditMemo Help Link":
                    return "http://www.vendor-help.example/support/KB/a97/importing-credit-memos-into-quickbooks.aspx";
                // Both bill payment keys return the same target string.
                case "BillPaymentCreditCard Help Link":
                    return "http://www.vendor-help.example/support/KB/a82/importing-bill-payments-into-quickbooks.aspx";
                case "BillPaymentCheck Help Link":
                    return "http://www.vendor-help.example/support/KB/a82/importing-bill-payments-into-quickbooks.aspx";
                case "Deposit Help Link":
                    return "http://www.vendor-help.example/support/KB/a98/importing-deposits-into-quickbooks.aspx";
                case "Bill Help Link":
                    return "http://www.vendor-help.example/support/KB/a81/importing-bills-into-quickbooks.aspx";
                case "CreditCardCharge Help Link":
                    return "http://www.vendor-help.example/support/KB/a87/import-credit-card-charges-into-quickbooks.aspx";
                case "CreditCardCredit Help Link":
                    return "http://www.vendor-help.example/support/KB/a101/importing-credit-card-credits-into-quickbooks.aspx";
                case "Check Help Link":
                    return "http://www.vendor-help.example/support/KB/a100/importing-checks-into-quickbooks.aspx";
                case "VendorCredits Help Link":
                    return "http://www.vendor-help.example/support/KB/a99/importing-vendor-credits-into-quickbooks.aspx";
                case "TimeTracking Help Link":
                    return "http://www.vendor-help.example/support/KB/a51/importing-time-entries-into-quickbooks.aspx";
                case "ReceivePayment Help Link":
                    return "http://www.vendor-help.example/support/KB/a60/importing-receive-payments-into-quickbooks.aspx";
                case "PriceLevel Help Link":
                    return "http://www.vendor-help.example/support/KB/a59/importing-price-level-lists-into-quickbooks.aspx";
                case "InventoryAdjustment Help Link":
                    return "http://www.vendor-help.example/support/KB/a76/import-inventory-adjustment-into-quickbooks.aspx";
                case "PurchaseOrder Help Link":
                    return "http://www.vendor-help.example/support/KB/a72/import-purchase-orders-into-quickbooks.aspx";
                case "Customer Help Link":
                    return "http://www.vendor-help.example/support/KB/a134/importing-customer-lists-into-quickbooks.aspx";
                case "Vendor Help Link":
                    return "http://www.vendor-help.example/support/KB/a135/importing-vendor-lists-into-quickbooks.aspx";
                case "Employee Help Link":
                    return "http://www.vendor-help.example/support/KB/a136/importing-employee-lists-into-quickbooks.aspx";
                case "Item Inventory Help Link":
                    return "http://www.vendor-help.example/support/KB/a137/importing-inventory-items-into-quickbooks.aspx";
                case "Item Non Inventory Help Link":
                    return "http://www.vendor-help.example/support/KB/a139/how-to-import-non-inventory-items-into-quickbooks.aspx";
                case "Item Receipt Help Link":
                    return "http://www.vendor-help.example/support/KB/a140/how-to-import-item-receipts-into-quickbooks.aspx";
                case "Item Service Help Link":
                    return "http://www.vendor-help.example/support/KB/a141/importing-service-items-into-quickbooks.aspx";
                case "Transfer Inventory Help Link":
                    return "http://www.vendor-help.example/support/KB/a142/import-inventory-transfers-into-quickbooks.aspx";
                // Unmatched text, including the empty label, returns an empty string rather than
                // null.
                default:
                    return string.Empty;
            }
        }

        #endregion

        #region Function Mapping

        /// <summary>
        /// Pop Up Form For New and Edit Functions
        /// </summary>
        private void ValidatePopUp()
        {
            // The replaceFunction form is reused across calls. Its flagNewEdit field is set by the
            // caller before this runs, and its incomplete field is read after the dialog closes.
            DialogResult dr;
            // ShowDialog blocks until the replace form closes. Only OK and Cancel are acted on;
            // any other result leaves the grid combo untouched.
            dr = replaceFunction.ShowDialog();
            if (dr == DialogResult.OK)
            {
                // flagNewEdit 0 marks a new function, as set in the <Add New Function> branch of
                // the change handler; 1 marks an edit.
                if (replaceFunction.flagNewEdit == 0)
                {
                    // A positive incomplete count reopens the dialog through recursion. The user
                    // stays in it until it closes with incomplete at 0 or is cancelled, and each
                    // reopen adds a stack frame.
                    if (replaceFunction.incomplete > 0)
                    {
                        this.ValidatePopUp();
                    }
                    else
                    {
                        // The import type comes from the import type combo in New mode and from
                        // the stored m_importType in Select mode. In any other mode the list is
                        // not rebuilt, but the success message still shows.
                        if (GetInstance().Mode.ToString().Equals("New"))
                        {
                            // Clears the collection the column is currently bound to before the
                            // reference is replaced by the fresh one from GetFunctions.
                            functionNames.Clear();
                            functionNames = GetFunctions(comboBoxTmportType.SelectedItem.ToString());
                            // Rebinding DataSource puts the newly saved name into the column's
                            // drop-down list.
                            this.DataGridViewColumnsFunction.DataSource = this.functionNames;
                        }
                        else if (GetInstance().Mode.ToString().Equals("Select"))
                        {
                            functionNames.Clear();
                            functionNames = GetFunctions(this.m_importType);
                            this.DataGridViewColumnsFunction.DataSource = this.functionNames;
                        }
                        MessageBox.Show("Function Saved Successfully");
                        // Selects the new name, read from the dialog's textboxFunctionName, in the
                        // grid combo that opened the dialog. The change handler stored that combo
                        // in functionComboBox before the dialog opened.
                        this.functionComboBox.SelectedItem = replaceFunction.Controls["textboxFunctionName"].Text;
                    }
                }
                else if (replaceFunction.flagNewEdit == 1)
                {
                    if (replaceFunction.incomplete > 0)
                    {
                        this.ValidatePopUp();
                    }
                    else
                    {
                        MessageBox.Show("Function Updated Successfully");
                        // After an edit the selection is cleared, so the cell is not left on the
                        // <Edit Function> entry.
                        this.functionComboBox.SelectedIndex = -1;
                    }
                }
            }
            else if (dr == DialogResult.Cancel)
            {
                // Cancelling also clears the selection, so the cell does not keep the command
                // entry that opened the dialog.
                this.functionComboBox.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Set the Functions for a Import Entity.
        /// </summary>
        /// <param name="importType">importType parameter</param>
        private void SetFunctions(string importType)
        {
            // Fills the column's Items list directly rather than returning a list. For example,
            // two Invoice functions named A and B give <None>, <Add New Function>, <Edit
            // Function>, A, B.
            try
            {
                // Items are rebuilt from scratch on each call, and the two fixed entries always
                // come first.
                this.DataGridViewColumnsFunction.Items.Clear();
                this.DataGridViewColumnsFunction.Items.Add("<None>");
                this.DataGridViewColumnsFunction.Items.Add("<Add New Function>");
                string filePath = Application.StartupPath;
                filePath += @"\Function.xml";
                // Moves the path from under Program Files to a shared documents folder: the
                // all-users Documents folder on XP, the public Documents folder otherwise. On a
                // non-XP system, C:\Program Files\Tool\Function.xml becomes
                // C:\Users\Public\Documents\Tool\Function.xml. Replace changes nothing when the
                // path lacks "Program Files". If the OSName lookup throws, the path is kept as
                // built.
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
                {
                }
                // A missing file is created with an empty Functions root, so the Load below
                // succeeds and yields no functions. The folder must already exist, or Save throws
                // and the outer catch reports it.
                if (!File.Exists(filePath))
                {
                    XmlDocument doc = new XmlDocument();
                    XmlElement parentElement = doc.CreateElement("Functions");
                    doc.AppendChild(parentElement);
                    doc.Save(filePath);
                }
                XmlDocument functionsDocument = new XmlDocument();
                // A null XmlResolver keeps Load from fetching external DTDs or entities.
                functionsDocument.XmlResolver = null;
                functionsDocument.Load(filePath);
                XmlNode rootNode = functionsDocument.DocumentElement;
                functionsDocument.GetElementsByTagName("Functions");
                // The "//Function" query selects Function elements at any depth in the document,
                // not only children of the root.
                XmlNodeList functionNodeList = rootNode.SelectNodes("//Function");
                for (int k = 0; k < functionNodeList.Count; k++)
                {
                    XmlNode objXmlNode = functionNodeList.Item(k);
                    int childNodeCount = objXmlNode.ChildNodes.Count;

                    // ImportType text must match exactly and case-sensitively, and entries lacking
                    // ImportType or Name are skipped. MappingType is not checked here, unlike in
                    // SetFunctionsForReplaceForm.
                    if (objXmlNode.SelectSingleNode("./ImportType") != null && objXmlNode.SelectSingleNode("./ImportType").InnerText.Equals(importType) && objXmlNode.SelectSingleNode("./Name") != null)
                    {
                        // <Edit Function> is added once, just before the first matching name, so
                        // it appears only when at least one function exists for the type.
                        if (!this.DataGridViewColumnsFunction.Items.Contains("<Edit Function>"))
                        {
                            this.DataGridViewColumnsFunction.Items.Add("<Edit Function>");
                        }
                        this.DataGridViewColumnsFunction.Items.Add(objXmlNode.SelectSingleNode("./Name").InnerText);
                    }
                }
                // Commits any cell edit in progress in the mapping grid once the items have
                // changed.
                this.dataGridViewMapping.EndEdit();
            }
            catch (Exception ex)
            {
                // A bad file or a failed save shows its message, and the items already added stay
                // in the column.
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Set the Function List for a Import Entity
        /// </summary>
        /// <param name="importType">The import Type.</param>
        private Collection<string> SetFunctionList(string importType)
        {
            // Returns a list instead of changing the column, and never creates Function.xml. Here
            // the folder swap applies only when the startup path itself contains "Program Files".
            Collection<string> functionNamesList = new Collection<string>();
            try
            {
                functionNamesList.Clear();
                functionNamesList.Add("<None>");
                functionNamesList.Add("<Add New Function>");
                bool isXMLExists = false;
                string filePathXML = Application.StartupPath;
                string startupPath = filePathXML;
                // The folder swap is applied here when the startup path contains "Program Files".
                if (startupPath.Contains("Program Files"))
                {
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            filePathXML = filePathXML.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                        }
                        else
                        {
                            filePathXML = filePathXML.Replace("Program Files", @"Users\Public\Documents");
                        }
                    }
                    catch
                    {
                    }
                }
                // When the folder does not exist, it is created and only the two fixed entries are
                // returned, because the file search sits in the else branch. After the rewrite
                // above no "Program Files" text remains, so these Replace calls leave the path
                // unchanged.
                if (!Directory.Exists(filePathXML))
                {
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            filePathXML = filePathXML.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                        }
                        else
                        {
                            filePathXML = filePathXML.Replace("Program Files", @"Users\Public\Documents");
                        }
                    }
                    catch
                    {
                    }
                    Directory.CreateDirectory(filePathXML);
                }
                else
                {
                    DirectoryInfo objDirInfo = new DirectoryInfo(filePathXML);
                    // Scans the folder for a file named exactly "Function.xml" (case-sensitive).
                    // The break leaves i1 on that file's index.
                    FileInfo[] fileArray = objDirInfo.GetFiles();
                    int i1 = 0;
                    if (fileArray.Length > 0)
                    {
                        for (i1 = 0; i1 < fileArray.Length; i1++)
                        {
                            if (fileArray[i1].Name.Equals("Function.xml"))
                            {
                                isXMLExists = true;
                                break;
                            }
                        }
                    }
                    if (isXMLExists)
                    {
                        XmlDocument documentXML = new XmlDocument();
                        documentXML.XmlResolver = null;
                        // fileArray[i1] is the file found above, since isXMLExists is set just
                        // before the break.
                        documentXML.Load(fileArray[i1].FullName.ToString());
                        XmlNode xmlRootNode = documentXML.DocumentElement;
                        documentXML.GetElementsByTagName("Functions");
                        XmlNodeList functionNodeList = xmlRootNode.SelectNodes("//Function");
                        for (int k = 0; k < functionNodeList.Count; k++)
                        {
                            XmlNode objXmlNode = functionNodeList.Item(k);
                            int childNodeCount = objXmlNode.ChildNodes.Count;
                            // This is the same filter as in SetFunctions: an exact ImportType
                            // match with a Name child present.
                            if (objXmlNode.SelectSingleNode("./ImportType") != null
                                && objXmlNode.SelectSingleNode("./ImportType").InnerText.Equals(importType) && objXmlNode.SelectSingleNode("./Name") != null)
                            {
                                if (!functionNamesList.Contains("<Edit Function>"))
                                {
                                    functionNamesList.Add("<Edit Function>");
                                }
                                functionNamesList.Add(objXmlNode.SelectSingleNode("./Name").InnerText);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // On failure the message is shown and the list gathered so far is still returned,
                // so callers always get at least the two fixed entries.
                MessageBox.Show(exc.Message.ToString());
            }
            return functionNamesList;
        }

        /// <summary>
        /// Get the Function List for a Import Entity
        /// </summary>
        /// <param name="importType">The import Type.</param>
        private Collection<string> GetFunctions(string importType)
        {
            // Reads the same file as SetFunctions and returns the list, but never creates the file
            // and reports no errors. If the file is missing or malformed, only <None> and <Add New
            // Function> come back. ValidatePopUp uses this to rebind the column.
            Collection<string> functionNamesList = new Collection<string>();
            functionNamesList.Clear();
            functionNamesList.Add("<None>");
            functionNamesList.Add("<Add New Function>");
            try
            {
                string filePath = Application.StartupPath;
                filePath += @"\Function.xml";
                try
                {
                    // Applies the same folder swap as SetFunctions. A failed OSName lookup leaves
                    // the path under the startup folder.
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
                {
                }
                XmlDocument functionsDocument = new XmlDocument();
                functionsDocument.XmlResolver = null;
                functionsDocument.Load(filePath);
                XmlNode rootNode = functionsDocument.DocumentElement;
                functionsDocument.GetElementsByTagName("Functions");
                XmlNodeList functionNodeList = rootNode.SelectNodes("//Function");
                for (int k = 0; k < functionNodeList.Count; k++)
                {
                    XmlNode objXmlNode = functionNodeList.Item(k);
                    int childNodeCount = objXmlNode.ChildNodes.Count;

                    // Matches on exact ImportType text with a Name child present, adding <Edit
                    // Function> once before the first match.
                    if (objXmlNode.SelectSingleNode("./ImportType") != null && objXmlNode.SelectSingleNode("./ImportType").InnerText.Equals(importType) && objXmlNode.SelectSingleNode("./Name") != null)
                    {
                        if (!functionNamesList.Contains("<Edit Function>"))
                        {
                            functionNamesList.Add("<Edit Function>");
                        }
                        functionNamesList.Add(objXmlNode.SelectSingleNode("./Name").InnerText);
                    }
                }
            }
            catch
            {
            }
            // The returned list is never null, even when loading failed.
            return functionNamesList;
        }

        /// <summary>
        /// Set the Functions of the current Import Entity for the Replace Function form.
        /// </summary>
        private void SetFunctionsForReplaceForm()
        {
            // Fills the replace form's name combo rather than the grid. Unlike the other readers,
            // it searches the folder for the file and also requires MappingType to equal
            // ConnectedSoft.
            try
            {
                string filePathXML = string.Empty;
                string filePath = Application.StartupPath;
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
                {
                }
                // If the folder is missing, it is created and filePathXML stays empty. The Load
                // below then throws, and the empty catch leaves the name combo with no entries.
                if (!Directory.Exists(filePath))
                {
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
                    {
                    }
                    Directory.CreateDirectory(filePath);
                }
                else
                {
                    // Looks for a file named exactly "Function.xml" and keeps its full path for
                    // loading.
                    DirectoryInfo objDirInfo = new DirectoryInfo(filePath);
                    FileInfo[] fileArray = objDirInfo.GetFiles();
                    int i1 = 0;
                    if (fileArray.Length > 0)
                    {
                        for (i1 = 0; i1 < fileArray.Length; i1++)
                        {
                            if (fileArray[i1].Name.Equals("Function.xml"))
                            {
                                filePathXML = fileArray[i1].FullName;
                                break;
                            }
                        }
                    }
                }
                XmlDocument functionsDocument = new XmlDocument();
                functionsDocument.XmlResolver = null;
                // If no such file was found, filePathXML is still empty and Load throws into the
                // silent catch.
                functionsDocument.Load(filePathXML);
                XmlNode rootNode = functionsDocument.DocumentElement;
                functionsDocument.GetElementsByTagName("Functions");
                XmlNodeList functionNodeList = rootNode.SelectNodes("//Function");
                string type = "";
                // The import type comes from the import type combo in New mode and from
                // textBoxImportType in Select mode. In any other mode type stays empty, and only
                // entries with empty ImportType text match.
                if (GetInstance().Mode.ToString().Equals("New"))
                {
                    type = comboBoxTmportType.SelectedItem.ToString();
                }
                else if (GetInstance().Mode.ToString().Equals("Select"))
                {
                    type = this.textBoxImportType.Text;
                }
                for (int k = 0; k < functionNodeList.Count; k++)
                {
                    XmlNode objXmlNode = functionNodeList.Item(k);
                    int childNodeCount = objXmlNode.ChildNodes.Count;

                    // On top of the import type, MappingType text must equal ConnectedSoft.
                    // Functions saved for another mapping type are not offered for editing.
                    if (objXmlNode.SelectSingleNode("./ImportType") != null && objXmlNode.SelectSingleNode("./ImportType").InnerText.Equals(type) 
                        && objXmlNode.SelectSingleNode("./MappingType").InnerText.Equals(this.ConnectedSoft) && objXmlNode.SelectSingleNode("./Name") != null)
                    {
                        if (!this.DataGridViewColumnsFunction.Items.Contains("<Edit Function>"))
                        {
                            this.DataGridViewColumnsFunction.Items.Add("<Edit Function>");
                        }

                        ((ComboBox)this.replaceFunction.Controls["comboBoxFunctionName"]).Items.Add(objXmlNode.SelectSingleNode("./Name").InnerText);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Event Handler for Selection Change Event of Combo Box
        /// </summary>
        /// <param name="sender">sender Object</param>
        /// <param name="e">Event Parameter</param>
        private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // All failures are caught and shown, including a null selection cast or a dialog
            // control that is not found.
            try
            {
                object item = ((ComboBox)sender).SelectedItem;
                if (item != null)
                {
                    string selectedValue = ((ComboBox)sender).SelectedItem.ToString();
                    // Acts only while the editing control belongs to column 3, as recorded in
                    // comboBoxSelected by dataGridViewMapping_EditingControlShowing.
                    if (this.comboBoxSelected == "3")
                    {
                        if (selectedValue.Equals("<Add New Function>"))
                        {
                            // Stores the grid combo so ValidatePopUp can set or clear its
                            // selection after the dialog closes.
                            this.functionComboBox = (ComboBox)sender;
                            this.replaceFunction.CreateFunctionGrid();
                            // Puts the dialog in name-entry mode: the textbox is emptied and
                            // shown, and the name combo is hidden. flagNewEdit 0 then makes
                            // ValidatePopUp treat OK as a new function.
                            this.replaceFunction.Controls["textboxFunctionName"].Text = "";
                            this.replaceFunction.Controls["textboxFunctionName"].Visible = true;
                            this.replaceFunction.Controls["comboBoxFunctionName"].Visible = false;
                            this.replaceFunction.Controls["textboxFunctionName"].Focus();
                            this.replaceFunction.flagNewEdit = 0;
                            this.ValidatePopUp();
                            // Commits the cell once the dialog flow has finished.
                            this.dataGridViewMapping.EndEdit();
                        }
                        else if (selectedValue.Equals("<Edit Function>"))
                        {
                            this.functionComboBox = (ComboBox)sender;
                            this.replaceFunction.CreateFunctionGrid();
                            ((ComboBox)this.replaceFunction.Controls["comboBoxFunctionName"]).Items.Clear();
                            // Refills the name combo from the file, filtered by import type and
                            // ConnectedSoft. If this adds no names, the SelectedIndex = 0
                            // assignment that follows throws, and the catch below shows its
                            // message.
                            this.SetFunctionsForReplaceForm();
                            ((ComboBox)this.replaceFunction.Controls["comboBoxFunctionName"]).SelectedIndex = 0;
                            // incomplete is reset so the edit dialog does not start with a
                            // leftover count that would make ValidatePopUp reopen it. flagNewEdit
                            // 1 marks the flow as an edit.
                            this.replaceFunction.incomplete = 0;
                            this.replaceFunction.Controls["comboBoxFunctionName"].Visible = true;
                            this.replaceFunction.Controls["textboxFunctionName"].Visible = false;
                            this.replaceFunction.flagNewEdit = 1;
                            this.ValidatePopUp();
                            this.dataGridViewMapping.EndEdit();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Errors from the dialog flow are shown to the user rather than raised to the
                // grid.
                MessageBox.Show(exc.Message.ToString());
            }
        }

        /// <summary>
        /// Cell Editing the GridView
        /// </summary>
        /// <param name="sender">sender Object</param>
        /// <param name="e">EventParameter</param>
        private void dataGridViewMapping_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // A cell whose editing control is being shown is current, so CurrentCell is read from
            // the grid that raised the event.
            DataGridView grid = (DataGridView)sender;
            try
            {
                // Only column 3 hosts the function drop-down that opens the dialog.
                if (grid.CurrentCell.ColumnIndex == 3)
                {

                    ComboBox cb = e.Control as ComboBox;
                    if (cb != null)
                    {
                        // Records "3", the value ComboBox_SelectedIndexChanged checks before
                        // acting.
                        this.comboBoxSelected = grid.CurrentCell.ColumnIndex.ToString();
                        // The grid reuses its editing control across cells, so removing the
                        // handler before adding it keeps exactly one subscription. The dialog then
                        // opens once per selection.
                        cb.SelectedIndexChanged -= new EventHandler(this.ComboBox_SelectedIndexChanged);
                        cb.SelectedIndexChanged += new EventHandler(this.ComboBox_SelectedIndexChanged);
                    }
                }
                else if (grid.CurrentCell.ColumnIndex == 1)
                {
                    // In column 1 the handler is detached, so choices in that column's combo never
                    // open the function dialog. comboBoxSelected becomes "1".
                    ComboBox cb = e.Control as ComboBox;
                    this.comboBoxSelected = grid.CurrentCell.ColumnIndex.ToString();
                    cb.SelectedIndexChanged -= new EventHandler(this.ComboBox_SelectedIndexChanged);
                }
            }
            catch (Exception exc)
            {
                // Failures while wiring the editor are shown as a message.
                MessageBox.Show(exc.Message.ToString());
            }
        }
        #endregion
        /// <summary>
        /// Set Grid View width as per the ImportType
        /// </summary>
        /// <param name="operation">The operation.</param>
        public void SetGridViewWidth(string operation)
        {
            // The import types whose grid gets the narrower width. A match anywhere in the list
            // sets the flag, and the loop keeps going without a break.
            string[] importTypeList = {
                                          "Journal", "BillPaymentCreditCard",
                                          "BillPaymentCheck", "Deposit", 
                                          "TimeTracking", "ReceivePayment",
                                          "PriceLevel", "InventoryAdjustment",
                                          "ItemDiscount", "ItemFixedAsset",
                                          "ItemGroup", "ItemInventory",
                                          "ItemInventoryAssembly", "ItemNonInventory",
                                          "ItemOtherCharge", "ItemPayment",
                                          "ItemSalesTax", "ItemSalesTaxGroup",
                                          "ItemService", "ItemSubtotal",
                                          "TransferInventory", "DataExt"
                                      };
            bool isResized = false;
            foreach (string importType in importTypeList)
            {
                // "New" compares the import type combo's selection, and "Edit" compares
                // textBoxImportType. Any other operation leaves isResized false.
                if (operation.Equals("New"))
                {
                    if (this.comboBoxTmportType.SelectedItem.ToString().Equals(importType))
                    {
                        isResized = true;
                    }
                }
                else if (operation.Equals("Edit"))
                {
                    if (this.textBoxImportType.Text.Equals(importType))
                    {
                        isResized = true;
                    }
                }
            }
            // For example, New with Deposit selected gives 753, while Invoice, which is not in the
            // list, gives 770.
            if (isResized)
            {
                this.dataGridViewMapping.Width = 753;
            }
            else
            {
                this.dataGridViewMapping.Width = 770;
            }
        }

        /// <summary>
        /// An empty DataError handler, once attached to the grid, keeps it from showing its default
        /// error dialog for cell value failures.
        /// </summary>
        private void dataGridViewMapping_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose, not when called from
            // the finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // m_Mappings is cleared on every call, whatever the disposing flag, before the base
            // Form disposal runs.
            m_Mappings = null;
            base.Dispose(disposing);
        }
    }
}
