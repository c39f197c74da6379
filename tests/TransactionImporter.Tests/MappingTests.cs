using System;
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
        private readonly string m_Name = "core-" + Guid.NewGuid().ToString("N");

        /// <summary>A bill mapping made as the mapping dialog's Save makes it.</summary>
        private static UserMappings BillMapping(string name, string vendorColumn)
        {
            global::TransactionImporter.Mappings.GetInstance().ConnectedSoft = "QuickBooks";
            CommonUtilities.GetInstance().SelectedImportType = ImportType.Bill;
            UserMappings mapping = new UserMappings();
            mapping.Name = name;
            mapping.ImType = ImportType.Bill.ToString();
            mapping.MappingType = "QuickBooks";
            mapping.Mappings["VendorFullName"] = vendorColumn;
            mapping.ConstantMappings["APAccountFullName"] = "Accounts Payable";
            return mapping;
        }

        /// <summary>How many entries of the name each mapping section of Settings.xml holds.</summary>
        private static int EntriesNamed(string name)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(Application.StartupPath, "Settings.xml"));
            return doc.SelectNodes("/Settings/UserMappings/mapping[name='" + name + "'] | /Settings/ConstantMappings/mapping[name='" + name
                + "'] | /Settings/FunctionMappings/mapping[MappingName='" + name + "']").Count;
        }

        [Fact]
        public void SavedMappingIsReadBackFromSettingsXml()
        {
            BillMapping(m_Name, "Vendor").Save();
            try
            {
                UserMappings read = new UserMappingsCollection().GetUserMapping(m_Name);

                Assert.Equal("Bill", read.ImType);
                Assert.Equal("Vendor", read.Mappings["VendorFullName"]);
                Assert.Equal("Accounts Payable", read.ConstantMappings["APAccountFullName"]);
            }
            finally
            {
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

                Assert.Equal(3, EntriesNamed(m_Name));
                Assert.Equal("Supplier", new UserMappingsCollection().GetUserMapping(m_Name).Mappings["VendorFullName"]);
                XmlDocument doc = new XmlDocument();
                doc.Load(Path.Combine(Application.StartupPath, "Settings.xml"));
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
            BillMapping(other, "Vendor").Save();
            try
            {
                BillMapping(m_Name, "Vendor").Remove();

                Assert.Equal(0, EntriesNamed(m_Name));
                Assert.Equal(3, EntriesNamed(other));
            }
            finally
            {
                BillMapping(other, "Vendor").Remove();
            }
        }

        [Fact]
        public void ExportMappingButtonWritesTheChosenMappingToThePickedFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), m_Name);
            string companyFile = Environment.GetEnvironmentVariable("QB_COMPANY_FILE");
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("QB_COMPANY_FILE", Path.Combine(folder, "company.qbw"));
            BillMapping(m_Name, "Vendor").Save();
            try
            {
                string bills = Path.Combine(folder, "bills.csv"), exported = Path.Combine(folder, "exported.xml");
                File.WriteAllText(bills, "Vendor,Ref\r\nAcme,B-1\r\n");
                using (Fixtures.MainWindow main = new Fixtures.MainWindow())
                using (new Fixtures.DialogCloser())
                {
                    Fixtures.MainWindow.Find<Button>(main.Window, "buttonQuickBooksConnect").PerformClick();
                    Fixtures.MainWindow.ShowTab(main.Window, "tabPageFileImport");
                    using (new Fixtures.FileDialogAnswer(Fixtures.MainWindow.Field<FileDialog>(main.Window, "openFileDialogBrowseFile"), bills))
                        Fixtures.MainWindow.Find<Button>(main.Window, "buttonBrowseFile").PerformClick();
                    Fixtures.MainWindow.Find<ComboBox>(main.Window, "comboBoxMappings").SelectedItem = m_Name;
                    using (new Fixtures.FileDialogAnswer(Fixtures.MainWindow.Field<FileDialog>(main.Window, "saveFileDialogExportMapping"), exported))
                        Fixtures.MainWindow.Find<Button>(main.Window, "buttonExportMapping").PerformClick();
                }

                XmlDocument doc = new XmlDocument();
                doc.Load(exported);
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
            global::TransactionImporter.Mappings.GetInstance().ConnectedSoft = software;
            if (software == "MYOB")
                CommonUtilities.GetInstance().SelectedMYOBImportType = (MYOBImportType)Enum.Parse(typeof(MYOBImportType), importType);
            else
                CommonUtilities.GetInstance().SelectedImportType = (ImportType)Enum.Parse(typeof(ImportType), importType);
            UserMappings mapping = new UserMappings();
            mapping.Name = m_Name;
            mapping.ImType = importType;
            mapping.MappingType = software;
            foreach (string key in mapping.Mappings.AllKeys)
                mapping.FunctionMappings.Set(key, key == field ? "Upper" : string.Empty);
            mapping.Save();
            try
            {
                UserMappings read = new UserMappingsCollection().GetUserMapping(m_Name);

                Assert.Equal("Upper", read.FunctionMappings.Get(Array.IndexOf(read.Mappings.AllKeys, field)));
            }
            finally
            {
                mapping.Remove();
                global::TransactionImporter.Mappings.GetInstance().ConnectedSoft = "QuickBooks";
            }
        }

        [Fact]
        public void SelectListFindsAMappedColumnWhoseHeaderHasADash()
        {
            System.Data.DataTable sheet = new System.Data.DataTable();
            sheet.Columns.Add();
            sheet.Columns.Add();
            sheet.Rows.Add("Ref", "Vendor-Name");

            Assert.Equal("[Column2] As [VendorFullName]", BillMapping(m_Name, "Vendor-Name").GetSelectList(sheet));
        }

        /// <summary>
        /// Editing a function in the Replace Function dialog rewrites the one of the mapping's import type and
        /// leaves a function of the same name kept for another import type as it was.
        /// </summary>
        [Fact]
        public void EditingAFunctionLeavesTheSameNameOfAnotherImportType()
        {
            string path = Path.Combine(Application.StartupPath, "Function.xml"), kept = path + "." + m_Name;
            if (File.Exists(path))
                File.Move(path, kept);
            global::TransactionImporter.Mappings mappings = global::TransactionImporter.Mappings.GetInstance();
            MappingMode mode = mappings.m_Mode;
            mappings.ConnectedSoft = "QuickBooks";
            mappings.m_Mode = MappingMode.Select;
            mappings.Controls["textBoxImportType"].Text = "Invoice";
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
                Assert.Equal(1, doc.SelectNodes("/Functions/Function[ImportType='Bill'][string/replace='b']").Count);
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
    }
}
