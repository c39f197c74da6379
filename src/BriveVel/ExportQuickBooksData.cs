/*
 * Writes either a data table or prepared XML text to a file, and the file's extension picks the
 * format. Files ending in .xls and .xlsx go through ExcellUtility, .txt is written here as
 * tab-separated text, and .xml gets the stored string unchanged. A caller sets ExportFilePath with
 * ExportDataTable or FileXmlData, or sets ExportMappingFilePath with FileExportMappingXmlData, and
 * then calls Export or ExportMappingFile. Both entry points show a warning and stop when their
 * path is empty. Failures are shown in message boxes and logged through CommonUtilities instead of
 * being thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using System.IO;

using System.Windows.Forms;

using _Excel = Microsoft.Office.Interop.Excel;
using Excel = Microsoft.Office.Interop.Excel;


namespace BriveVel
{
    /// <summary>
    /// This class contains methods for exporting data to excel, text and XML file formats.
    /// </summary>
    public class ExportQuickBooksData
    {
        private string m_filePath;
        private string m_exportMappingfilePath;

        private System.Data.DataTable m_exportData;
        /// <summary>
        /// Shared instance, created lazily by GetInstance. The constructor is public as well, so an
        /// instance built with new keeps its own separate property values.
        /// </summary>
        private static ExportQuickBooksData m_ExportQuickBooksData = null;

        private string m_fileDataContent;
        private string m_FileExportMappingXmlData;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ExportQuickBooksData()
        {

        }

        /// <summary>
        /// Gets or sets the property of exporting data table
        /// </summary>
        public System.Data.DataTable ExportDataTable
        {
            get { return m_exportData; }
            set { m_exportData = value; }
        }

        /// <summary>
        /// Gets or sets the property of export file path
        /// </summary>
        public string ExportFilePath
        {
            get
            {
                return m_filePath;
            }
            set
            {
                m_filePath = value;
            }
        }
        /// <summary>
        /// Gets or sets the property of export Mapping file path
        /// </summary>
        public string ExportMappingFilePath
        {
            get
            {
                return m_exportMappingfilePath;
            }
            set
            {
                m_exportMappingfilePath = value;
            }
        }
        /// <summary>
        /// Gets or sets the XML data content of the exporting file
        /// </summary>
        public string FileXmlData
        {
            get
            {
                return m_fileDataContent;
            }
            set
            {
                m_fileDataContent = value;
            }
        }
        /// <summary>
        /// Gets or sets the XML data content of the exporting mapping file
        /// </summary>
        public string FileExportMappingXmlData
        {
            get
            {
                return m_FileExportMappingXmlData;
            }
            set
            {
                m_FileExportMappingXmlData = value;
            }
        }

        /// <summary>
        /// Returns the static instance of the class to be called.
        /// </summary>
        /// <returns></returns>
        public static ExportQuickBooksData GetInstance()
        {
            // The first call creates the instance and every later call returns that same object.
            if (m_ExportQuickBooksData == null)
            {
                m_ExportQuickBooksData = new ExportQuickBooksData();
            }

            return m_ExportQuickBooksData;
        }
        public void ExportMappingFile()
        {
            // The check reads the shared instance's path, but the write below uses this instance's
            // field, so the two agree only when this method is called on the instance from
            // GetInstance.
            if (string.IsNullOrEmpty(GetInstance().ExportMappingFilePath))
            {
                MessageBox.Show("Please select file to export data", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            Cursor.Current = Cursors.WaitCursor;

            string fileExtension = string.Empty;
           

            string xmldata = string.Empty;
            
            xmldata = FileExportMappingXmlData;

           

            // The extension comparison is case-sensitive, so "map.XML" yields ".XML", no branch
            // runs and nothing is written.
            fileExtension = Path.GetExtension(m_exportMappingfilePath);

            if (fileExtension == ".xml")
            {
                this.ExportXmlFile(xmldata, m_exportMappingfilePath);
            }
           
        }

        /// <summary>
        /// Exports the data according the extension(.xls / .txt / .xlsx / .xml) types
        /// Reads the file path, data table and xml data file.
        /// Extracts the extension and exports data accordingly.
        /// </summary>
        public void Export()
        {
            // Only the four extensions listed below produce output; any other extension falls
            // through and the method finishes without writing a file.
            try
            {
                if (string.IsNullOrEmpty(ExportFilePath))
                {
                    MessageBox.Show("Please select file to export data", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                Cursor.Current = Cursors.WaitCursor;

                string fileExtension = string.Empty;
                string xmldata = string.Empty;
                ExcellUtility excellHelper = new ExcellUtility();
                // Create New DataSet & DataTable  

                DataSet ds = null;
                ds = new DataSet();
                System.Data.DataTable myTable = new System.Data.DataTable();
                // myTable now refers to the caller's own table, not a copy, so adding it to ds
                // makes that table a member of ds.
                myTable = ExportDataTable;


                xmldata = FileXmlData;

                try
                {
                    // Adding throws if the table is null or already belongs to another DataSet;
                    // the error is logged and the export continues, so the Excel branches then
                    // receive a DataSet without the table.
                    ds.Tables.Add(myTable);
                }
                catch (Exception a)
                {
                    CommonUtilities.WriteErrorLog(a.Message.ToString());
                    CommonUtilities.WriteErrorLog(a.StackTrace.ToString());
                }

                // For example, "report.xlsx" gives ".xlsx" and takes the ExportToExcel2007 branch,
                // while "report.xls" gives ".xls" and takes ExportToExcel.
                fileExtension = Path.GetExtension(m_filePath);

                if (fileExtension == ".xls")
                {
                    excellHelper.ExportToExcel(ds, m_filePath);
                }
                else if (fileExtension == ".txt")
                {
                    this.ExportTextFile(myTable, m_filePath);
                }
                else if (fileExtension == ".xlsx")
                {
                    excellHelper.ExportToExcel2007(ds, m_filePath);
                }
                else if (fileExtension == ".xml")
                {
                    this.ExportXmlFile(xmldata, m_filePath);
                }

                Cursor.Current = Cursors.Default;
                // A DataTable can belong to only one DataSet at a time, so detaching it here lets
                // a later Export add the same table to a new DataSet.
                ds.Tables.Remove(myTable);
                ds = null;


            }
            catch (COMException cex)
            {
                // The COM error code is compared as a decimal string: two specific codes show
                // their own messages, and any other code shows the exception's message.
                switch (cex.ErrorCode.ToString())
                {
                    case "-2147221164": if (Convert.ToString(cex.ErrorCode) == "-2147221164")
                        {
                            MessageBox.Show("Microsoft Office is not Installed on your System.", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        break;
                    case "-2146827284":
                        if (Convert.ToString(cex.ErrorCode) == "-2146827284")
                        {
                            MessageBox.Show("Microsoft Office requires Activation.", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        break;

                    default:
                        MessageBox.Show("Unable to Write Excel File<<" + cex.Message + ">>");
                        break;
                }
            }
            catch (Exception A)
            {
                // Non-COM failures are only logged, with no message box, so the user sees no
                // feedback for them here.
                CommonUtilities.WriteErrorLog(A.Message.ToString());
                CommonUtilities.WriteErrorLog(A.StackTrace.ToString());
            }
        }
        /// <summary>
        /// Exports the data table content with text file
        /// </summary>
        /// <param name="dt">dt type of DataTable</param>
        /// <param name="FilePath">FilePath type string</param>
        private void ExportTextFile(DataTable dt, string FilePath)
        {
            // i is declared outside the loops because its final value, Count - 1, indexes the last
            // column or cell written without a trailing tab.
            int i;
            StreamWriter sw = null;

            try
            {
                // Passing false overwrites any existing file at FilePath instead of appending to
                // it.
                sw = new StreamWriter(FilePath, false);
                // Each column name except the last is followed by a tab, so columns Name and
                // Amount give the header line "Name\tAmount".
                for (i = 0; i < dt.Columns.Count - 1; i++)
                {
                    sw.Write(dt.Columns[i].ColumnName + "\t");
                }
                sw.Write(dt.Columns[i].ColumnName);
                sw.WriteLine();

                foreach (DataRow row in dt.Rows)
                {
                    // Null cells are held as DBNull, whose ToString is empty, so a row ("Acme",
                    // DBNull) is written as "Acme\t".
                    object[] array = row.ItemArray;

                    for (i = 0; i < array.Length - 1; i++)
                    {
                        sw.Write(array[i].ToString() + "\t");
                    }
                    sw.Write(array[i].ToString());
                    sw.WriteLine();
                }

                sw.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Invalid Operation : \n" + ex.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                CommonUtilities.WriteErrorLog(ex.Message.ToString());
                CommonUtilities.WriteErrorLog(ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Exports the data table content with an xml file
        /// </summary>
        /// <param name="FileData">FileData type string</param>
        /// <param name="FilePath">FilePath type string</param>
        private void ExportXmlFile(string FileData, string FilePath)
        {
            StreamWriter sw = null;
            try
            {
                // The string is written exactly as given and is not checked for well-formed XML,
                // replacing any existing file.
                sw = new StreamWriter(FilePath, false);
                sw.Write(FileData);

                sw.Close();
            }
            catch (UnauthorizedAccessException ex)
            {
                MessageBox.Show("Unauthorized Access : \n" + ex.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                CommonUtilities.WriteErrorLog(ex.Message.ToString());
                CommonUtilities.WriteErrorLog(ex.StackTrace.ToString());
            }
            catch (System.Security.SecurityException seEx)
            {
                MessageBox.Show("Security Error : \n" + seEx.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                CommonUtilities.WriteErrorLog(seEx.Message.ToString());
                CommonUtilities.WriteErrorLog(seEx.StackTrace.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show("Invalid Operation : \n" + ex.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                CommonUtilities.WriteErrorLog(ex.Message.ToString());
                CommonUtilities.WriteErrorLog(ex.StackTrace.ToString());
            }
        }
    }
}
