/*
 * Runs the importer's core against test doubles. One test writes an .xlsx with NPOI and reads a
 * chosen sheet back through ExcellUtility. Another opens a session on the QuickBooks request
 * processor held by CommonUtilities, imports two bills through ImportBillClass and exports them. A
 * third checks the validation messages for a bill and for qbXML text. The class is in the xUnit
 * "Program" collection, so it never runs in parallel with other tests of that collection; this
 * matters because these tests share the instances returned by CommonUtilities.GetInstance and
 * ExcellUtility.GetInstance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using BriveVel;
using Interop.QBXMLRP2;
using NPOI.XSSF.UserModel;
using QuickBookEntities;
using Xunit;

namespace TransactionImporter.Tests
{
    /// <summary>
    /// The core the jobs run through: a file read into the preview table, a small import sent
    /// through CommonUtilities to the QuickBooks stand-in, and the checks, counters and lookups they use.
    /// The mappings' own round trip through Settings.xml is in MappingTests.
    /// </summary>
    [Collection("Program")]
    public class CoreTests
    {
        [Fact]
        public void WorksheetChosenInThePreviewIsReadThroughTheOleDbReplacement()
        {
            // A fresh GUID in the name keeps runs from colliding, and the finally block removes
            // the file.
            string path = Path.Combine(Path.GetTempPath(), "core-" + Guid.NewGuid().ToString("N") + ".xlsx");
            XSSFWorkbook workbook = new XSSFWorkbook();
            // Notes is created before Bills, yet the assertion below expects Bills first, so it
            // checks the order GetExcelSheetNames returns rather than the workbook's order.
            workbook.CreateSheet("Notes").CreateRow(0).CreateCell(0).SetCellValue("March");
            NPOI.SS.UserModel.ISheet bills = workbook.CreateSheet("Bills");
            bills.CreateRow(0).CreateCell(0).SetCellValue("RefNo");
            bills.GetRow(0).CreateCell(1).SetCellValue("Amount");
            bills.CreateRow(1).CreateCell(0).SetCellValue("X-1");
            bills.GetRow(1).CreateCell(1).SetCellValue(22.75);
            using (FileStream file = File.Create(path))
            {
                workbook.Write(file);
            }
            try
            {
                // As the main window does when a workbook is browsed and a sheet is picked.
                ExcellUtility.CreateInstance(path);
                // With HDR on, row 0 becomes the column names, so the two written rows give
                // columns RefNo and Amount and a single data row.
                ExcellUtility.GetInstance().HDR = true;
                Assert.Equal(new[] { "Bills", "Notes" }, ExcellUtility.GetInstance().GetExcelSheetNames());
                DataTable preview = ExcellUtility.GetInstance().GetDataBySheetName("Bills");

                Assert.Equal("RefNo", preview.Columns[0].ColumnName);
                Assert.Equal(1, preview.Rows.Count);
                // The invariant culture keeps 22.75 from being written with a comma on machines
                // that use one as the decimal separator.
                Assert.Equal("22.75", Convert.ToString(preview.Rows[0]["Amount"], System.Globalization.CultureInfo.InvariantCulture));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void BillsGoThroughCommonUtilitiesToTheStandInAndOneWithoutVendorIsRefused()
        {
            string companyFile = Path.Combine(Path.GetTempPath(), "core-" + Guid.NewGuid().ToString("N") + ".qbw");
            CommonUtilities common = CommonUtilities.GetInstance();
            using (new Fixtures.MainWindow())
            {
                // With an empty file name, a throwaway session is begun while QB_COMPANY_FILE
                // names the new company file, then ended at once, and the variable's earlier value
                // is put back. Only then is the session kept in QBSessionTicket begun, naming the
                // file outright.
                common.QBRequestProcessor.OpenConnection2(string.Empty, "tests", QBXMLRPConnectionType.localQBD);
                string openFile = Environment.GetEnvironmentVariable("QB_COMPANY_FILE");
                Environment.SetEnvironmentVariable("QB_COMPANY_FILE", companyFile);
                common.QBRequestProcessor.EndSession(common.QBRequestProcessor.BeginSession(string.Empty, QBFileMode.qbFileOpenDoNotCare));
                Environment.SetEnvironmentVariable("QB_COMPANY_FILE", openFile);
                common.QBSessionTicket = common.QBRequestProcessor.BeginSession(companyFile, QBFileMode.qbFileOpenDoNotCare);
                common.SuportedVersion = "13.0";
                DefaultAccountSettings settings = new DefaultAccountSettings();
                settings.Type = "Service";
                settings.IncomeAccount = "Sales";

                DataTable sheet = new DataTable();
                foreach (string column in new[] { "VendorFullName", "RefNumber", "TxnDate", "AccountFullName", "ExpenseAmount" })
                {
                    sheet.Columns.Add(column);
                }
                sheet.Rows.Add("Acme Supplies", "B-1", "2024-03-05", "Office Supplies", "120.50");
                // This row has an empty VendorFullName; it is the bill expected to be refused,
                // with VendorRef in the status.
                sheet.Rows.Add("", "B-2", "2024-03-06", "Office Supplies", "80");
                string logs = string.Empty;
                BillEntryCollection bills;
                using (new Fixtures.DialogCloser())
                {
                    bills = ImportBillClass.GetInstance().ImportBillData(companyFile, sheet, ref logs, settings);
                }

                // The counter still shows the last row handled, 2 of 2, after the import returns.
                Assert.Equal("Validating row 2 of 2...", common.ValidateRowCount);
                string status = string.Empty, request = string.Empty;
                // The status is passed as the assertion message, so a failing export shows its
                // reason.
                Assert.True(bills[0].ExportToQuickBooks(ref status, ref request, 1, companyFile), status);
                Assert.False(bills[1].ExportToQuickBooks(ref status, ref request, 2, companyFile));
                Assert.Contains("VendorRef", status);
                Assert.Equal(1, CommonUtilities.CheckAndGetRefNoExistsInQuickBooks("Bill", "B-1", companyFile).Count);
                Assert.Equal(0, CommonUtilities.CheckAndGetRefNoExistsInQuickBooks("Bill", "B-2", companyFile).Count);
            }
            File.Delete(companyFile);
        }

        [Fact]
        public void ValidMessageNamesTheMissingReferenceAndEachValueOfTheWrongType()
        {
            CommonUtilities common = CommonUtilities.GetInstance();
            BillEntry bill = new BillEntry();
            // This value is reported with its text, while 2024-02-29 below is accepted, leap day
            // included.
            bill.TxnDate = "03/05/2024";
            ExpenseLineAdd line = new ExpenseLineAdd();
            line.Amount = "ten";
            bill.ExpenseLineAdd.Add(line);

            string message = common.ValidMessageofBill(bill);
            Assert.Contains("VendorRef", message);
            Assert.Contains("TxnDate (03/05/2024)", message);
            Assert.Contains("Amount (ten)", message);

            bill.VendorRef = new VendorRef("Acme Supplies");
            bill.TxnDate = "2024-02-29";
            line.Amount = "10.00";
            Assert.Equal(string.Empty, common.ValidMessageofBill(bill));

            // An unclosed qbXML fragment must give some message; the second call checks that a
            // wrong IsActive value is named with the value itself.
            Assert.NotEqual(string.Empty, common.ValidMessageofqbXML("<QBXML><QBXMLMsgsRq>"));
            Assert.Contains("IsActive (yes)", common.ValidMessageofqbXML("<QBXML><CustomerAdd><IsActive>yes</IsActive></CustomerAdd></QBXML>"));
        }
    }
}
