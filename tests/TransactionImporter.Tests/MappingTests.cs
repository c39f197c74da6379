/*
 * Checks how UserMappings are saved to, read from and removed from Settings.xml in the program's
 * start folder. It also checks how the mapping dialog (the Mappings singleton), the Replace
 * Function dialog, the coding-template editor and the main window's export button write them.
 * Before each call the tests set the CommonUtilities and Mappings singletons (connected software,
 * import type, selected mapping, browse extension, mode), and most put them back in finally
 * blocks. Each test uses a name built from a Guid and removes it again. Where a test changes
 * Settings.xml or Function.xml directly, it keeps the file's text or the file itself and puts it
 * back afterwards. Private dialog handlers are called through reflection, while DialogCloser or a
 * timer answers the modal dialogs they open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using BriveVel;
using Xunit;

namespace TransactionImporter.Tests
{
    /// <summary>
    /// Mappings kept in Settings.xml beside the program, saved and removed as the mapping dialog does it.
    /// Each test uses names of its own and removes them again.
    /// </summary>
    [Collection("Program")]
    public class MappingTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own Guid name and
        /// cannot meet another test's entries.
        /// </summary>
        private readonly string m_Name = "core-" + Guid.NewGuid().ToString("N");

        /// <summary>A bill mapping made as the mapping dialog's Save makes it.</summary>
        private static UserMappings BillMapping(string name, string vendorColumn)
        {
            // The singletons are set before the UserMappings is built, as they would be when the
            // dialog's Save runs. The finally blocks also remove mappings through this helper.
            global::TransactionImporter.Mappings.GetInstance().ConnectedSoft = "QuickBooks";
            CommonUtilities.GetInstance().SelectedImportType = ImportType.Bill;
            UserMappings mapping = new UserMappings();
            mapping.Name = name;
            mapping.ImType = ImportType.Bill.ToString();
            mapping.MappingType = "QuickBooks";
            // One column mapping and one constant, so a saved mapping has an entry in the
            // UserMappings and ConstantMappings sections, besides its FunctionMappings entry.
            mapping.Mappings["VendorFullName"] = vendorColumn;
            mapping.ConstantMappings["APAccountFullName"] = "Accounts Payable";
            return mapping;
        }

        /// <summary>How many entries of the name each mapping section of Settings.xml holds.</summary>
        private static int EntriesNamed(string name)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(Application.StartupPath, "Settings.xml"));
            // A union of three paths. The first two sections match on a name child,
            // FunctionMappings on MappingName. The name goes between quotes, which Guid-based
            // names never contain.
            return doc.SelectNodes("/Settings/UserMappings/mapping[name='" + name + "'] | /Settings/ConstantMappings/mapping[name='" + name
                + "'] | /Settings/FunctionMappings/mapping[MappingName='" + name + "']").Count;
        }

        [Fact]
        public void SavedMappingIsReadBackFromSettingsXml()
        {
            BillMapping(m_Name, "Vendor").Save();
            try
            {
                // A new collection reads Settings.xml again instead of using anything held in
                // memory.
                UserMappings read = new UserMappingsCollection().GetUserMapping(m_Name);

                Assert.Equal("Bill", read.ImType);
                Assert.Equal("Vendor", read.Mappings["VendorFullName"]);
                Assert.Equal("Accounts Payable", read.ConstantMappings["APAccountFullName"]);
            }
            finally
            {
                // Removing through a fresh mapping of the same name shows that Remove finds
                // entries by name.
                BillMapping(m_Name, "Vendor").Remove();
            }
        }

        [Fact]
        public void SavingAnExistingNameUpdatesItsEntriesInPlace()
        {
            BillMapping(m_Name, "Vendor").Save();
            try
            {
                BillMapping(m_Name, "Supplier").Save();

                // Still one entry in each of the three sections: the second Save replaced the
                // first rather than adding to it.
                Assert.Equal(3, EntriesNamed(m_Name));
                Assert.Equal("Supplier", new UserMappingsCollection().GetUserMapping(m_Name).Mappings["VendorFullName"]);
                XmlDocument doc = new XmlDocument();
                doc.Load(Path.Combine(Application.StartupPath, "Settings.xml"));
                // The ConstantMappings entry also carries the software the mapping belongs to.
                Assert.Equal("QuickBooks", doc.SelectSingleNode("/Settings/ConstantMappings/mapping[name='" + m_Name + "']/MappingType").InnerText);
            }
            finally
            {
                BillMapping(m_Name, "Vendor").Remove();
            }
        }

        [Fact]
        public void RemoveTakesTheNamedMappingOutOfEverySectionAndLeavesTheOthers()
        {
            string other = m_Name + "-other";
            BillMapping(m_Name, "Vendor").Save();
            // A second mapping, to show that Remove takes out only the name it is given.
            BillMapping(other, "Vendor").Save();
            try
            {
                BillMapping(m_Name, "Vendor").Remove();

                Assert.Equal(0, EntriesNamed(m_Name));
                // All three entries of the other name remain.
                Assert.Equal(3, EntriesNamed(other));
            }
            finally
            {
                BillMapping(other, "Vendor").Remove();
            }
        }

        [Fact]
        public void AMappingTheDeleteDialogRemovedIsNotFoundAgain()
        {
            BillMapping(m_Name, "Vendor").Save();
            try
            {
                // The import screen's delete dialog leaves the mapping's FunctionMappings entry.
                BillMapping(m_Name, "Vendor").RemoveForDeleteDialog();

                // The lookup finds nothing once the delete dialog's removal has run, even with an
                // entry left behind. The finally block's Remove clears that entry.
                Assert.Null(new UserMappingsCollection().GetUserMapping(m_Name));
            }
            finally
            {
                BillMapping(m_Name, "Vendor").Remove();
            }
        }

        [Fact]
        public void TheDeleteLookupOfASettingsFileWithConstantMappingsFirstDoesNotThrow()
        {
            string settingsPath = Path.Combine(Application.StartupPath, "Settings.xml");
            string settings = File.ReadAllText(settingsPath);
            try
            {
                // A settings file whose ConstantMappings section comes before UserMappings; the
                // lookup stops after that section, so the name is not found.
                XmlDocument doc = new XmlDocument();
                doc.Load(settingsPath);
                // PrependChild on a node already in the document moves it, so the section becomes
                // the first child without being copied.
                doc.DocumentElement.PrependChild(doc.DocumentElement["ConstantMappings"]);
                doc.Save(settingsPath);
                BillMapping(m_Name, "Vendor").Save();

                // Null shows that the call returned without throwing and did not find the saved
                // name.
                Assert.Null(new UserMappingsCollection().GetUserMappingForDelete(m_Name));
            }
            finally
            {
                File.WriteAllText(settingsPath, settings);
            }
        }

        /// <summary>Opens a coding template of the rules in the editor, as the statement import does, and hands it to use.</summary>
        private void WithTemplateEditor(List<string[]> rules, Action<EditTemplate> use)
        {
            string settingsPath = Path.Combine(Application.StartupPath, "Settings.xml");
            string settings = File.ReadAllText(settingsPath);
            CommonUtilities common = CommonUtilities.GetInstance();
            try
            {
                // The coding template and editor are handled as for MYOB.
                common.ConnectedSoftware = "MYOB";
                // Writes an empty template under this test's name, which the next lines select and
                // fill with the rules.
                common.WriteCodingTemplateFile(m_Name);
                common.NewTemplateName = string.Empty;
                // Both the name being edited and the selected template point to the new template.
                common.CodingTemplateName = common.SelectedCodingTemplate = m_Name;
                common.ModifyCodingXML(rules);
                using (EditTemplate editor = new EditTemplate())
                {
                    editor.ConnectedSoft = "MYOB";
                    // A throwaway grid is passed; the editor fills its own dataset from the
                    // template.
                    editor.CreateDatasetForEditTemplatePreview(new DataGridView(), false);
                    // Shown so the buttons can be selected: Button.PerformClick only clicks a
                    // control whose CanSelect is true.
                    editor.Show();
                    use(editor);
                }
            }
            finally
            {
                // Restoring the text also drops the coding template written under m_Name.
                File.WriteAllText(settingsPath, settings);
            }
        }

        [Fact]
        public void TheTemplateEditorsCloseButtonHandsARuleOverWithItsBillableWordAndItsOperator()
        {
            // A coding template with one billable "contains" rule.
            WithTemplateEditor(new List<string[]> { new[] { "RENT", "Landlord", "Rent", "", "", "Billable", "contains", "0" } },
                editor => Fixtures.MainWindow.Find<Button>(editor, "buttonCancel").PerformClick());

            CommonUtilities common = CommonUtilities.GetInstance();
            // Indexes 0, 5 and 6 are the keyword, billable word and operator, handed over by the
            // close button in EditGridviewData.
            Assert.Equal(new[] { "RENT", "Billable", "contains" }, new[] { common.EditGridviewData[0][0], common.EditGridviewData[0][5], common.EditGridviewData[0][6] });
        }

        [Fact]
        public void TheTemplateEditorsSaveButtonWritesIntoTheRowItShowsAfterAHeaderClickOrADelete()
        {
            WithTemplateEditor(new List<string[]> { new[] { "RENT", "", "", "", "", "", "contains", "0" },
                new[] { "WATER", "", "", "", "", "", "contains", "0" }, new[] { "POWER", "", "", "", "", "", "contains", "0" } }, editor =>
            {
                DataGridView grid = Fixtures.MainWindow.Find<DataGridView>(editor, "dataGridViewEditTemplate");
                TextBox keyword = Fixtures.MainWindow.Find<TextBox>(editor, "textBoxKeyword");
                // The screen rectangle of column 0 in row 1. Clicks 5 pixels inside it land on
                // that row's first cell.
                System.Drawing.Rectangle row1 = grid.GetCellDisplayRectangle(0, 1, false);
                // Calls the editor's private mouse handler directly with a left click at the given
                // point in the grid.
                Action<int, int> click = (x, y) => typeof(EditTemplate).GetMethod("dataGridViewEditTemplate_MouseClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(editor, new object[] { grid, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });

                // Row 1 is clicked and edited, then the column header is clicked before Save.
                click(row1.X + 5, row1.Y + 5);
                keyword.Text = "GAS";
                // y = 2 lies in the column header above row 0, so this is the header click made
                // between the edit and Save.
                click(row1.X + 5, 2);
                Fixtures.MainWindow.Find<Button>(editor, "buttonSave").PerformClick();
                // Row 1, WATER before, now holds GAS.
                Assert.Equal("GAS", grid.Rows[1].Cells[0].Value);

                // Row 1 is deleted through the menu; the editor then shows row 0, which Save edits.
                click(row1.X + 5, row1.Y + 5);
                grid.ClearSelection();
                // The row the delete menu acts on.
                grid.Rows[1].Selected = true;
                typeof(EditTemplate).GetMethod("deleteRowsToolStripMenuItem_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(editor, new object[] { null, EventArgs.Empty });
                keyword.Text = "RATES";
                Fixtures.MainWindow.Find<Button>(editor, "buttonSave").PerformClick();
                // Rows were RENT, GAS, POWER. Deleting row 1 leaves RENT and POWER, and Save
                // writes RATES into row 0.
                Assert.Equal(new object[] { "RATES", "POWER" }, new[] { grid.Rows[0].Cells[0].Value, grid.Rows[1].Cells[0].Value });
            });
        }

        [Fact]
        public void ExportMappingButtonWritesTheChosenMappingToThePickedFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), m_Name);
            string companyFile = Environment.GetEnvironmentVariable("QB_COMPANY_FILE");
            Directory.CreateDirectory(folder);
            // The main window opened below reads this variable as its company file; it is restored
            // in the finally block.
            Environment.SetEnvironmentVariable("QB_COMPANY_FILE", Path.Combine(folder, "company.qbw"));
            BillMapping(m_Name, "Vendor").Save();
            try
            {
                string bills = Path.Combine(folder, "bills.csv"), exported = Path.Combine(folder, "exported.xml");
                // A CSV whose header row has the column Vendor, which the saved mapping uses.
                File.WriteAllText(bills, "Vendor,Ref\r\nAcme,B-1\r\n");
                // A second main window of its own, closed when the block ends.
                using (Fixtures.MainWindow main = new Fixtures.MainWindow())
                using (new Fixtures.DialogCloser())
                {
                    Fixtures.MainWindow.Find<Button>(main.Window, "buttonQuickBooksConnect").PerformClick();
                    Fixtures.MainWindow.ShowTab(main.Window, "tabPageFileImport");
                    // FileDialogAnswer makes the window's own open dialog return the bills path.
                    using (new Fixtures.FileDialogAnswer(Fixtures.MainWindow.Field<FileDialog>(main.Window, "openFileDialogBrowseFile"), bills))
                        Fixtures.MainWindow.Find<Button>(main.Window, "buttonBrowseFile").PerformClick();
                    // Picks the saved mapping by name in the import screen's list.
                    Fixtures.MainWindow.Find<ComboBox>(main.Window, "comboBoxMappings").SelectedItem = m_Name;
                    using (new Fixtures.FileDialogAnswer(Fixtures.MainWindow.Field<FileDialog>(main.Window, "saveFileDialogExportMapping"), exported))
                        Fixtures.MainWindow.Find<Button>(main.Window, "buttonExportMapping").PerformClick();
                }

                XmlDocument doc = new XmlDocument();
                doc.Load(exported);
                // The exported file has an ExportMapping root with the mapping's UserMappings and
                // ConstantMappings entries.
                Assert.Equal("Vendor", doc.SelectSingleNode("/ExportMapping/UserMappings/mapping[name='" + m_Name + "']/VendorFullName").InnerText);
                Assert.Equal("Accounts Payable", doc.SelectSingleNode("/ExportMapping/ConstantMappings/mapping[name='" + m_Name + "']/APAccountFullName").InnerText);
            }
            finally
            {
                BillMapping(m_Name, "Vendor").Remove();
                Environment.SetEnvironmentVariable("QB_COMPANY_FILE", companyFile);
                Directory.Delete(folder, true);
            }
        }

        /// <summary>The mapping dialog reopens a saved mapping's functions by row position, as Mappings.cs does.</summary>
        [Theory]
        [InlineData("QuickBooks", "SalesReceipt", "Freight")]
        [InlineData("QuickBooks", "Employee", "EmployeePayrollVacationHoursHoursAvailable")]
        [InlineData("MYOB", "MYOBQuote", "AddressLine2")]
        public void SavedFunctionsComeBackOnTheRowsOfTheirFields(string software, string importType, string field)
        {
            // The field list a new UserMappings has depends on the connected software and the
            // selected import type, so both are set before it is built.
            global::TransactionImporter.Mappings.GetInstance().ConnectedSoft = software;
            if (software == "MYOB")
                CommonUtilities.GetInstance().SelectedMYOBImportType = (MYOBImportType)Enum.Parse(typeof(MYOBImportType), importType);
            else
                CommonUtilities.GetInstance().SelectedImportType = (ImportType)Enum.Parse(typeof(ImportType), importType);
            UserMappings mapping = new UserMappings();
            mapping.Name = m_Name;
            mapping.ImType = importType;
            mapping.MappingType = software;
            // Every key gets a function entry: "Upper" for the field under test and an empty
            // string for all others, so the function's position decides the result.
            foreach (string key in mapping.Mappings.AllKeys)
                mapping.FunctionMappings.Set(key, key == field ? "Upper" : string.Empty);
            mapping.Save();
            try
            {
                UserMappings read = new UserMappingsCollection().GetUserMapping(m_Name);

                // The function is read at the index of its field among the mapping's keys, so the
                // two lists must come back in the same order.
                Assert.Equal("Upper", read.FunctionMappings.Get(Array.IndexOf(read.Mappings.AllKeys, field)));
            }
            finally
            {
                mapping.Remove();
                // Puts the software back, as the other tests expect QuickBooks.
                global::TransactionImporter.Mappings.GetInstance().ConnectedSoft = "QuickBooks";
            }
        }

        [Fact]
        public void SelectListFindsAMappedColumnWhoseHeaderHasADash()
        {
            // Columns added without names are called Column1 and Column2. The header texts sit in
            // the first data row.
            System.Data.DataTable sheet = new System.Data.DataTable();
            sheet.Columns.Add();
            sheet.Columns.Add();
            sheet.Rows.Add("Ref", "Vendor-Name");

            // "Vendor-Name" is found in the second column, and both names come back in brackets,
            // so the dash is kept inside a bracketed name.
            Assert.Equal("[Column2] As [VendorFullName]", BillMapping(m_Name, "Vendor-Name").GetSelectList(sheet));
        }

        /// <summary>
        /// Editing a function in the Replace Function dialog rewrites the one of the mapping's import type and
        /// leaves a function of the same name kept for another import type as it was.
        /// </summary>
        [Fact]
        public void EditingAFunctionLeavesTheSameNameOfAnotherImportType()
        {
            // An existing Function.xml is moved to a name ending in this test's Guid and moved
            // back in the finally block.
            string path = Path.Combine(Application.StartupPath, "Function.xml"), kept = path + "." + m_Name;
            if (File.Exists(path))
                File.Move(path, kept);
            global::TransactionImporter.Mappings mappings = global::TransactionImporter.Mappings.GetInstance();
            // The mode is kept so it can be put back, as the test switches the dialog to Select.
            MappingMode mode = mappings.m_Mode;
            mappings.ConnectedSoft = "QuickBooks";
            mappings.m_Mode = MappingMode.Select;
            // The dialog takes the mapping's import type from this text box.
            mappings.Controls["textBoxImportType"].Text = "Invoice";
            // Two functions named Tidy, one for Bill and one for Invoice, each replacing "a" with
            // "b".
            File.WriteAllText(path, "<Functions>"
                + "<Function><Name>Tidy</Name><MappingType>QuickBooks</MappingType><ImportType>Bill</ImportType><string><search>a</search><replace>b</replace></string></Function>"
                + "<Function><Name>Tidy</Name><MappingType>QuickBooks</MappingType><ImportType>Invoice</ImportType><string><search>a</search><replace>b</replace></string></Function>"
                + "</Functions>");
            try
            {
                ReplaceFunction dialog = ReplaceFunction.GetInstance();
                ComboBox names = (ComboBox)dialog.Controls["comboBoxFunctionName"];
                names.Items.Clear();
                names.Items.Add("Tidy");
                names.SelectedIndex = 0;
                ((System.Data.DataTable)((DataGridView)dialog.Controls["dataGridViewFunction"]).DataSource).Rows[0][1] = "c";
                dialog.flagNewEdit = 1;
                using (new Fixtures.DialogCloser())
                    typeof(ReplaceFunction).GetMethod("buttonOK_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(dialog, new object[] { null, EventArgs.Empty });

                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                // The Bill function still replaces with "b".
                Assert.Equal(1, doc.SelectNodes("/Functions/Function[ImportType='Bill'][string/replace='b']").Count);
                // Only the Invoice function was rewritten, and not duplicated.
                Assert.Equal(1, doc.SelectNodes("/Functions/Function[ImportType='Invoice'][string/replace='c']").Count);
            }
            finally
            {
                mappings.m_Mode = mode;
                File.Delete(path);
                if (File.Exists(kept))
                    File.Move(kept, path);
            }
        }

        /// <summary>
        /// Presses Save As on the mapping dialog in Edit mode for the import type, names the copy in the
        /// name dialog and answers every other dialog with the given result; returns their texts. The grid
        /// holds the given rows, the sheet the columns Note and Ref.
        /// </summary>
        private static System.Collections.Generic.List<string> PressSaveAs(ImportType importType, string name, DialogResult answer, params object[][] rows)
        {
            global::TransactionImporter.Mappings mappings = global::TransactionImporter.Mappings.GetInstance();
            MappingMode mode = mappings.m_Mode;
            // Each setting changed below is kept here and restored before returning.
            string extension = CommonUtilities.GetInstance().BrowseFileExtension, path = ExcellUtility.GetInstance().FilePath;
            bool headers = ExcellUtility.GetInstance().HDR;
            string sheet = Path.Combine(Path.GetTempPath(), name + ".csv");
            mappings.ConnectedSoft = "QuickBooks";
            mappings.m_Mode = MappingMode.Edit;
            CommonUtilities.GetInstance().SelectedImportType = importType;
            CommonUtilities.GetInstance().BrowseFileExtension = "csv";
            // A sheet with the columns Note and Ref and one data row, read with headers because of
            // HDR = true.
            File.WriteAllText(sheet, "Note,Ref\r\nA,1\r\n");
            ExcellUtility.GetInstance().FilePath = sheet;
            ExcellUtility.GetInstance().HDR = true;
            // Rows hold the field name, the sheet column, the constant and a fourth cell, as the
            // callers pass them.
            DataGridView grid = (DataGridView)mappings.Controls["dataGridViewMapping"];
            grid.Rows.Clear();
            foreach (object[] row in rows)
                grid.Rows.Add(row);
            System.Collections.Generic.List<string> texts = new System.Collections.Generic.List<string>();
            // The timer ticks on the UI thread while the modal dialogs run their own message
            // loops, so it can answer them as they open.
            using (Timer timer = new Timer())
            {
                timer.Interval = 200;
                timer.Tick += delegate
                {
                    // Iterates over a copy because closing a form changes Application.OpenForms
                    // during the loop.
                    foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
                    {
                        // The name prompt gets the copy's name and OK instead of the given answer,
                        // and its text is not recorded.
                        if (form is MessageMapping)
                        {
                            form.Controls["textBoxMapName"].Text = name;
                            ((Button)form.Controls["buttonOK"]).PerformClick();
                        }
                        else if (form.Modal)
                        {
                            // The program's message boxes keep their text in the private
                            // msgbox_text field. Other dialogs are recorded by their caption.
                            System.Reflection.FieldInfo text = form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                            texts.Add(text != null ? (string)text.GetValue(form) : form.Text);
                            form.DialogResult = answer;
                            form.Close();
                        }
                    }
                };
                timer.Start();
                // Runs Save As through its private handler. The call returns only after every
                // dialog it opened has been answered.
                typeof(global::TransactionImporter.Mappings).GetMethod("buttonSaveAs_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(mappings, new object[] { null, EventArgs.Empty });
            }
            // Processes the closes still queued after the timer is disposed, so they do not reach
            // the next dialog a test opens.
            Application.DoEvents();
            File.Delete(sheet);
            mappings.m_Mode = mode;
            CommonUtilities.GetInstance().BrowseFileExtension = extension;
            ExcellUtility.GetInstance().FilePath = path;
            ExcellUtility.GetInstance().HDR = headers;
            return texts;
        }

        /// <summary>
        /// Save As in the mapping dialog before any mapping is picked (no selected mapping) saves the grid under
        /// the new name, as a mapping of the connected software that is found again.
        /// </summary>
        [Fact]
        public void SaveAsWithNoMappingSelectedSavesTheGridUnderTheNewName()
        {
            // No mapping selected, the state the test name describes.
            CommonUtilities.GetInstance().SelectedMapping = null;
            try
            {
                // A customer mapping whose only row sets Name to the constant Acme; OK answers
                // every dialog.
                System.Collections.Generic.List<string> texts = PressSaveAs(ImportType.Customer, m_Name, DialogResult.OK, new object[] { "Name", null, "Acme", null });

                UserMappings read = new UserMappingsCollection().GetUserMapping(m_Name);
                // The recorded dialog texts are the failure message, so an unexpected prompt is
                // shown if the save did not happen.
                Assert.True(read != null, string.Join(" | ", texts.ToArray()));
                Assert.Equal("Customer", read.ImType);
                Assert.Equal("Acme", read.ConstantMappings["Name"]);
                XmlDocument doc = new XmlDocument();
                doc.Load(Path.Combine(Application.StartupPath, "Settings.xml"));
                // The saved copy belongs to the software the dialog was connected to.
                Assert.Equal("QuickBooks", doc.SelectSingleNode("/Settings/UserMappings/mapping[name='" + m_Name + "']/MappingType").InnerText);
            }
            finally
            {
                // Removal works by name alone, so the bill helper clears the customer mapping too.
                BillMapping(m_Name, "Vendor").Remove();
            }
        }

        /// <summary>
        /// Save As of an estimate mapping under a new name leaves the chosen mapping as it was, also where Ignore
        /// on the markup warning saves the chosen mapping again.
        /// </summary>
        [Fact]
        public void EstimateSaveAsLeavesTheChosenMappingAsItWas()
        {
            string chosen = m_Name + "-chosen";
            global::TransactionImporter.Mappings.GetInstance().ConnectedSoft = "QuickBooks";
            CommonUtilities.GetInstance().SelectedImportType = ImportType.Estimate;
            UserMappings mapping = new UserMappings();
            mapping.Name = chosen;
            mapping.ImType = ImportType.Estimate.ToString();
            mapping.Mappings["Memo"] = "Note";
            // The chosen mapping maps Memo to the column Note.
            mapping.Save();
            try
            {
                CommonUtilities.GetInstance().SelectedMapping = new UserMappingsCollection().GetUserMapping(chosen);

                // The copy sets Memo to a constant and fills both MarkupRate and
                // MarkupRatePercent. Ignore answers the markup warning this raises.
                System.Collections.Generic.List<string> texts = PressSaveAs(ImportType.Estimate, m_Name, DialogResult.Ignore, new object[] { "CustomerRefFullName", null, "Acme", null },
                    new object[] { "Memo", null, "Fixed", null }, new object[] { "MarkupRate", null, "1", null }, new object[] { "MarkupRatePercent", null, "2", null });

                UserMappings copy = new UserMappingsCollection().GetUserMapping(m_Name);
                Assert.True(copy != null, string.Join(" | ", texts.ToArray()));
                // The copy holds the grid's constant.
                Assert.Equal("Fixed", copy.ConstantMappings["Memo"]);
                // The chosen mapping, read again from the file, still maps Memo to Note.
                Assert.Equal("Note", new UserMappingsCollection().GetUserMapping(chosen).Mappings["Memo"]);
            }
            finally
            {
                mapping.Remove();
                BillMapping(m_Name, "Vendor").Remove();
                CommonUtilities.GetInstance().SelectedMapping = null;
            }
        }

        /// <summary>
        /// A Save As of an item non-inventory mapping that is cancelled at the mixed sales fields warning leaves
        /// the selected mapping's columns as they were in memory.
        /// </summary>
        [Fact]
        public void CancelledSaveAsLeavesTheSelectedMappingsColumnsAsTheyWere()
        {
            global::TransactionImporter.Mappings.GetInstance().ConnectedSoft = "QuickBooks";
            CommonUtilities.GetInstance().SelectedImportType = ImportType.ItemNonInventory;
            UserMappings selected = new UserMappings();
            selected.Name = m_Name + "-chosen";
            selected.Mappings["SalesOrPurchaseDesc"] = "Note";
            // The selected mapping lives only in memory and is never saved.
            CommonUtilities.GetInstance().SelectedMapping = selected;
            try
            {
                // SalesOrPurchaseDesc is taken from a column and SalesAndPurchaseSalesDesc from a
                // constant, which raises the mixed sales fields warning. Cancel answers it.
                System.Collections.Generic.List<string> texts = PressSaveAs(ImportType.ItemNonInventory, m_Name, DialogResult.Cancel, new object[] { "Name", null, "Widget", null },
                    new object[] { "SalesOrPurchaseDesc", "Ref", null, null }, new object[] { "SalesAndPurchaseSalesDesc", null, "Fixed", null });

                // Exactly one dialog, the warning, and nothing saved under the new name.
                Assert.True(texts.Count == 1 && new UserMappingsCollection().GetUserMapping(m_Name) == null, string.Join(" | ", texts.ToArray()));
                // The in-memory mapping still maps SalesOrPurchaseDesc to Note.
                Assert.Equal("Note", CommonUtilities.GetInstance().SelectedMapping.Mappings["SalesOrPurchaseDesc"]);
            }
            finally
            {
                BillMapping(m_Name, "Vendor").Remove();
                CommonUtilities.GetInstance().SelectedMapping = null;
            }
        }

        /// <summary>Fills the mapping dialog's grid with the fields of a fresh mapping and presses Save.</summary>
        private static void SaveThroughDialog(global::TransactionImporter.Mappings mappings, params object[] rows)
        {
            DataGridView grid = (DataGridView)mappings.Controls["dataGridViewMapping"];
            // One grid row for each field of a new mapping, in the mapping's key order.
            string[] keys = new UserMappings().Mappings.AllKeys;
            grid.Rows.Clear();
            grid.RowCount = keys.Length;
            for (int index = 0; index < keys.Length; index++)
            {
                grid.Rows[index].Cells[0].Value = keys[index];
                // rows is read in groups of three (field, column, constant). For example, ("Name",
                // "Column1", null) puts Column1 and null on the Name row.
                for (int row = 0; row < rows.Length; row += 3)
                    if ((string)rows[row] == keys[index])
                    {
                        grid.Rows[index].Cells[1].Value = rows[row + 1];
                        grid.Rows[index].Cells[2].Value = rows[row + 2];
                    }
            }
            // Calls the dialog's private Save handler with the grid as filled.
            typeof(global::TransactionImporter.Mappings).GetMethod("buttonSave_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(mappings, new object[] { null, EventArgs.Empty });
        }

        /// <summary>Updating a stored mapping whose column left the sheet saves the column now chosen in the grid.</summary>
        [Fact]
        public void UpdatingAMappingSavesTheColumnRemappedInTheGrid()
        {
            string folder = Path.Combine(Path.GetTempPath(), m_Name), sheet = Path.Combine(folder, "payments.csv");
            Directory.CreateDirectory(folder);
            // The sheet's only line, "Fee,Bank", is read as data because HDR is false.
            File.WriteAllText(sheet, "Fee,Bank\r\n");
            global::TransactionImporter.Mappings mappings = global::TransactionImporter.Mappings.GetInstance();
            mappings.ConnectedSoft = "QuickBooks";
            MappingMode mode = mappings.m_Mode;
            CommonUtilities.GetInstance().SelectedImportType = ImportType.ItemPayment;
            string extension = CommonUtilities.GetInstance().BrowseFileExtension;
            CommonUtilities.GetInstance().BrowseFileExtension = "csv";
            ExcellUtility.GetInstance().FilePath = sheet;
            bool headers = ExcellUtility.GetInstance().HDR;
            ExcellUtility.GetInstance().HDR = false;
            UserMappings stored = new UserMappings();
            stored.Name = m_Name;
            stored.ImType = ImportType.ItemPayment.ToString();
            stored.MappingType = "QuickBooks";
            // The stored mapping points Name to a column the sheet does not have.
            stored.Mappings["Name"] = "OldItem";
            stored.Save();
            try
            {
                // Edit mode with the stored mapping selected: Save updates that mapping.
                mappings.m_Mode = MappingMode.Edit;
                CommonUtilities.GetInstance().SelectedMapping = new UserMappingsCollection().GetUserMapping(m_Name);
                // Without a header row the sheet's columns are named Column1, Column2.
                using (new Fixtures.DialogCloser())
                    SaveThroughDialog(mappings, "Name", "Column1", null);

                // The file now holds the column picked in the grid instead of OldItem.
                Assert.Equal("Column1", new UserMappingsCollection().GetUserMapping(m_Name).Mappings["Name"]);
            }
            finally
            {
                stored.Remove();
                mappings.m_Mode = mode;
                ExcellUtility.GetInstance().HDR = headers;
                CommonUtilities.GetInstance().BrowseFileExtension = extension;
                CommonUtilities.GetInstance().SelectedMapping = null;
                Directory.Delete(folder, true);
            }
        }

        /// <summary>A Name row with an emptied constant and the None column is asked about and not stored as a column.</summary>
        [Fact]
        public void NameLeftAtNoneWithAnEmptiedConstantIsAskedAboutAndNotStored()
        {
            global::TransactionImporter.Mappings mappings = global::TransactionImporter.Mappings.GetInstance();
            mappings.ConnectedSoft = "QuickBooks";
            MappingMode mode = mappings.m_Mode;
            CommonUtilities.GetInstance().SelectedImportType = ImportType.ItemNonInventory;
            string extension = CommonUtilities.GetInstance().BrowseFileExtension;
            CommonUtilities.GetInstance().BrowseFileExtension = "csv";
            try
            {
                // New mode saves under the name in the text box.
                mappings.m_Mode = MappingMode.New;
                mappings.Controls["textBoxMappingName"].Text = m_Name;
                using (new Fixtures.DialogCloser(DialogResult.Ignore))
                    SaveThroughDialog(mappings, "Name", "<None>", string.Empty, "SalesOrPurchaseDesc", null, "Widget");

                // Ignore on the blank-name prompt is kept in m_CustomerNameIndex.
                Assert.Equal(1, typeof(global::TransactionImporter.Mappings).GetField("m_CustomerNameIndex", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(mappings));
                // Name is saved with no column.
                Assert.Equal(string.Empty, new UserMappingsCollection().GetUserMapping(m_Name).Mappings["Name"]);
            }
            finally
            {
                UserMappings saved = new UserMappingsCollection().GetUserMapping(m_Name);
                if (saved != null)
                    saved.Remove();
                mappings.m_Mode = mode;
                // The private index is put back to 0 so later saves on the singleton dialog start
                // from it again.
                typeof(global::TransactionImporter.Mappings).GetField("m_CustomerNameIndex", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(mappings, 0);
                CommonUtilities.GetInstance().BrowseFileExtension = extension;
                CommonUtilities.GetInstance().SelectedMapping = null;
            }
        }

        /// <summary>A new employee mapping stores a payroll field left at None as unmapped.</summary>
        [Fact]
        public void NewEmployeeMappingStoresAPayrollFieldLeftAtNoneAsUnmapped()
        {
            global::TransactionImporter.Mappings mappings = global::TransactionImporter.Mappings.GetInstance();
            mappings.ConnectedSoft = "QuickBooks";
            MappingMode mode = mappings.m_Mode;
            CommonUtilities.GetInstance().SelectedImportType = ImportType.Employee;
            string extension = CommonUtilities.GetInstance().BrowseFileExtension;
            CommonUtilities.GetInstance().BrowseFileExtension = "csv";
            try
            {
                // A new mapping, saved under the name in the text box.
                mappings.m_Mode = MappingMode.New;
                mappings.Controls["textBoxMappingName"].Text = m_Name;
                using (new Fixtures.DialogCloser(DialogResult.Ignore))
                    SaveThroughDialog(mappings, "Notes", null, "Staff", "EmployeePayrollVacationHoursHoursAvailable", "<None>", null);

                // The payroll field is stored as an empty string, not as the text <None>.
                Assert.Equal(string.Empty, new UserMappingsCollection().GetUserMapping(m_Name).Mappings["EmployeePayrollVacationHoursHoursAvailable"]);
            }
            finally
            {
                UserMappings saved = new UserMappingsCollection().GetUserMapping(m_Name);
                if (saved != null)
                    saved.Remove();
                mappings.m_Mode = mode;
                CommonUtilities.GetInstance().BrowseFileExtension = extension;
                CommonUtilities.GetInstance().SelectedMapping = null;
            }
        }
    }
}
