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
    }
}
