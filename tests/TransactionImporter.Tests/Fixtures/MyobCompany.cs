using System;
using System.Data;
using System.IO;
using MYOBEntities;
using Xunit;

namespace TransactionImporter.Tests.Fixtures
{
    /// <summary>
    /// A copy of the MYOB stand-in's company file (stubs/MYOB), opened as the Connection tab opens a
    /// company file without a DSN. The template, the drivers and the DSN come from
    /// `sh stubs/MYOB/setup.sh /tmp/myob-tests.myo MYOBTests`, run after the build.
    /// </summary>
    public sealed class MyobCompany : IDisposable
    {
        public static readonly string Template = Path.Combine(Path.GetTempPath(), "myob-tests.myo");
        public const string Dsn = "MYOBTests";
        public readonly string FileName = Path.Combine(Path.GetTempPath(), "myob-" + Guid.NewGuid().ToString("N") + ".myo");

        public MyobCompany()
        {
            File.Copy(Template, FileName);
            Assert.Equal("True", Connect());
        }

        public string Connect()
        {
            return MYOBConnection.GetInstance().OpenConnectionMYOB("Administrator", string.Empty, FileName, "/opt/MYOB/myobp.exe", "KEY");
        }

        /// <summary>The rows of a query, each as its values joined by spaces.</summary>
        public string[] Rows(string query)
        {
            DataTable table = MYOBConnection.GetInstance().GetItemData(query);
            string[] rows = new string[table.Rows.Count];
            for (int i = 0; i < rows.Length; i++)
                rows[i] = string.Join(" ", Array.ConvertAll(table.Rows[i].ItemArray, Convert.ToString));
            return rows;
        }

        public void Dispose()
        {
            MYOBConnection.GetInstance().CloseConnection();
            File.Delete(FileName);
        }
    }
}
