/*
 * Checks invoice rows held in a DataTable and writes pipe-delimited ISM order messages to a text
 * file. ISMInvoiceValidation walks the rows and tests the PromisedDate, InvoiceDate and Quantity
 * columns. When a value is bad, it asks the user through a dialog whether to drop the row.
 * ConvertToISISstreams builds a timestamped .ism file in a folder, starts it empty with an HD
 * header line and returns its path. The OR1, OR2 and OR4 methods each append one record for a
 * MYOBInvoiceList to a given path, creating the file if it is missing. Every writer stores the
 * path it used in FileName, and on any failure it logs the error and throws a new exception.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Xml.Serialization;
using BriveVel;
using QuickBookEntities;
using System.Windows.Forms;
using System.Data;
using System.Xml.Schema;

using System.Globalization;
using System.IO;
using System.Diagnostics;
using System.Linq.Expressions;

namespace Streams
{
    /// <summary>
    /// Derives from CollectionBase but keeps the invoices passed to Add in its own list rather than
    /// in the base collection.
    /// </summary>
    public class InvoiceListController:CollectionBase
    {
        #region member variables

       
        /// <summary>
        /// Holds the invoices passed to Add, in call order.
        /// </summary>
        List<MYOBInvoiceList> myobInvoiceList;

        /// <summary>
        /// Path most recently written by one of the ConvertTo methods; it stays empty until one of
        /// them has written its line, unless a caller sets FileName directly.
        /// </summary>
        string m_FileName = string.Empty; 
        #endregion
        #region public constructor
        public InvoiceListController()
        {
            myobInvoiceList = new List<MYOBInvoiceList>();
        }
        #endregion
        #region public properties
        /// <summary>
        /// returns the file name
        /// </summary>
        public string FileName
        {
            get { return m_FileName; }
            set { m_FileName = value; }
        }
        #endregion

        /// <summary>
        /// Adds a MYOBInvoiceList entity
        /// </summary>
        /// <param name="invoice"></param>
        public void Add(MYOBInvoiceList invoice)
        {
            this.myobInvoiceList.Add(invoice);    
        }
               

        /// <summary>
        /// Function for ISM Invoice Validation.
        /// </summary>
        /// <param name="InvoiceData">DataTable containing the Invoice Details</param>
        /// <returns>Returns the Data table</returns>
        public DataTable ISMInvoiceValidation(DataTable InvoiceData)
        {

            // Rows.Count is re-read on every pass, so the loop ends correctly as rows are removed,
            // and the index is stepped back after a removal so the row that slides into position i
            // is checked next instead of skipped.
            for (int i = 0; i < InvoiceData.Rows.Count; i++)
            {
                // The check runs only when the column exists and the cell is not empty, so an
                // absent or blank promised date passes without a prompt.
                if (InvoiceData.Columns.Contains(Convert.ToString(MyobInvoiceColumns.PromisedDate).ToUpper()) == true
                    && InvoiceData.Rows[i][Convert.ToString(MyobInvoiceColumns.PromisedDate)].ToString() != string.Empty)
                {
                    DateTime PromisedDate = default(DateTime);
                    // DateTime.TryParse uses the current culture; a value it rejects gets a second
                    // try against the exact invariant pattern yyyy-MM-dd before the user is
                    // prompted, so a value such as "abc" fails both and brings up the dialog.
                    if (DateTime.TryParse(InvoiceData.Rows[i][Convert.ToString(MyobInvoiceColumns.PromisedDate).ToUpper()].ToString(), out PromisedDate) == false)
                    {
                        Boolean dtFlag = false;
                        try
                        {
                            // The parsed value is discarded; only whether ParseExact throws
                            // matters, and the flag records that.
                            DateTime.ParseExact(InvoiceData.Rows[i][Convert.ToString(MyobInvoiceColumns.PromisedDate).ToUpper()].ToString(), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                            dtFlag = true;
                        }
                        catch
                        {
                            dtFlag = false;
                        }
                        if (dtFlag == false)
                        {
                            string dateMsg = "The Invoice Promised date is not valid for ISM Message." +
                               "If you press cancel this record will not be added to ISM Message." +
                               "If Ignore it will proceed.";
                            DialogResult myResult = BriveVel.CommonUtilities.ShowMappingMessage(dateMsg, MessageBoxIcon.Exclamation);
                            // Only a Cancel result drops the row; any other button, such as
                            // Ignore, leaves the row in place and moves on to the next check.
                            if (Convert.ToString(myResult) == "Cancel")
                            {
                                // Removing the row, committing the change, decrementing i and
                                // skipping the remaining checks keeps the loop from reading the
                                // other columns of a row that is gone.
                                InvoiceData.Rows.Remove(InvoiceData.Rows[i]);
                                InvoiceData.AcceptChanges();
                                i--;
                                continue;
                            }
                        }
                    }
                }
                // The same two-step date check as the promised date, applied to the invoice date,
                // with the same Cancel handling.
                if (InvoiceData.Columns.Contains(Convert.ToString(MyobInvoiceColumns.InvoiceDate).ToUpper()) == true
                    && InvoiceData.Rows[i][Convert.ToString(MyobInvoiceColumns.InvoiceDate)].ToString() != string.Empty)
                {
                    DateTime InvoiceDate = default(DateTime);
                    if (DateTime.TryParse(InvoiceData.Rows[i][Convert.ToString(MyobInvoiceColumns.InvoiceDate).ToUpper()].ToString(), out InvoiceDate) == false)
                    {
                        Boolean dtFlag = false;
                        try
                        {
                            DateTime.ParseExact(InvoiceData.Rows[i][Convert.ToString(MyobInvoiceColumns.InvoiceDate).ToUpper()].ToString(), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                            dtFlag = true;
                        }
                        catch
                        {
                            dtFlag = false;
                        }
                        if (dtFlag == false)
                        {
                            string dateMsg = "The Invoice date is not valid for ISM Message." +
                               "If you press cancel this record will not be added to ISM Message." +
                               "If Ignore it will proceed.";
                            DialogResult myResult = BriveVel.CommonUtilities.ShowMappingMessage(dateMsg, MessageBoxIcon.Exclamation);
                            if (Convert.ToString(myResult) == "Cancel")
                            {
                                InvoiceData.Rows.Remove(InvoiceData.Rows[i]);
                                InvoiceData.AcceptChanges();
                                i--;
                                continue;
                            }
                        }
                    }

                }
                // Quantity must parse as a whole number with int.TryParse, so a value such as 2.5
                // fails and prompts; unlike the dates, there is no second format to fall back on.
                if (InvoiceData.Columns.Contains(Convert.ToString(MyobInvoiceColumns.Quantity).ToUpper()) == true
                    && InvoiceData.Rows[i][Convert.ToString(MyobInvoiceColumns.Quantity)].ToString() != string.Empty)
                {
                    int quantity = 0;
                    if (int.TryParse(InvoiceData.Rows[i][Convert.ToString(MyobInvoiceColumns.Quantity).ToUpper()].ToString(), out quantity) == false)
                    {
                        string dateMsg = "The Invoice Quantity is not valid for ISM Message." +
                              "If you press cancel this record will not be added to ISM Message." +
                              "If Ignore it will proceed.";
                        DialogResult myResult = BriveVel.CommonUtilities.ShowMappingMessage(dateMsg, MessageBoxIcon.Exclamation);
                        if (Convert.ToString(myResult) == "Cancel")
                        {
                            InvoiceData.Rows.Remove(InvoiceData.Rows[i]);
                            InvoiceData.AcceptChanges();
                            // No continue is needed because this is the last check; the loop
                            // increment undoes the decrement, so the row that shifted into
                            // position i is read next.
                            i--;
                        }
                    }

                }
            }
            // Commits any remaining pending changes so every row in the returned table is in the
            // Unchanged state.
            InvoiceData.AcceptChanges();
            return InvoiceData;
        }

        /// <summary>
        /// Function for OR1 ISM message.
        /// </summary>
        /// <param name="invoiceData">MYOBInvoiceList with the invoice details.</param>
        /// <param name="FilePath">File path to create ISM File.</param>
        /// <returns>ISM File Name with Entire path.</returns>
        public string ConvertToOR1ISISstreams(MYOBInvoiceList invoiceData, string FilePath)
        {
            try
            {
                string myFilePath = FilePath;
                // Creates an empty file only when none exists; an existing file keeps its content
                // because the writer below opens in append mode.
                if (!File.Exists(myFilePath))
                {
                    FileStream fsClose = File.Create(myFilePath);
                    fsClose.Close();
                }
               
                // Append mode adds this record after whatever header or records the file already
                // holds.
                StreamWriter SWstk = new StreamWriter(myFilePath, true);

                string strLine = "OR1" + "|".ToString() + "A" + "|".ToString() + invoiceData.InvoiceNumber
                + "|".ToString() + invoiceData.CustomerID + "|".ToString() + invoiceData.PromisedDate
                + "|".ToString() + invoiceData.PromisedDate + "|".ToString() + string.Empty + "|".ToString()
                + invoiceData.InvoiceDate + "|".ToString() + invoiceData.ShipToAddressLine1 + "|".ToString()
                + invoiceData.ShipToAddressLine1 + "|".ToString() + invoiceData.ShipToAddressLine2
                + "|".ToString() + invoiceData.ShipToAddressLine3 + "|".ToString() + invoiceData.ShipToAddressLine4
                + "|".ToString() + string.Empty + "|".ToString() + string.Empty + "|".ToString()
                + invoiceData.ShippingMethod + "|" + invoiceData.CustomerPONumber + "|" + invoiceData.Comment;

                SWstk.WriteLine(strLine);
                m_FileName = myFilePath;
                SWstk.Close();
                return myFilePath;
                
            }
            catch (Exception ex)
            {
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                // The message and stack trace are logged first because the new exception carries
                // neither the original message nor an inner exception.
                throw new Exception();
            }
        }

        /// <summary>
        /// Function for OR2 ISM Message.
        /// </summary>
        /// <param name="invoiceData">MYOBInvoiceList with the invoice details.</param>
        /// <param name="FilePath">File path to create ISM File.</param>
        /// <returns>ISM File Name with Entire path.</returns>
        public string ConvertToOR2ISISstreams(MYOBInvoiceList invoiceData, string FilePath)
        {
            try
            {
                string myFilePath = FilePath;
                if (!File.Exists(myFilePath))
                {
                    FileStream fsClose = File.Create(myFilePath);
                    fsClose.Close();
                }                

                StreamWriter SWstk = new StreamWriter(myFilePath, true);

                // Writes six fields: OR2, A, invoice number, an empty field, item number and
                // quantity, appended under the same file rules as the OR1 record.
                SWstk.WriteLine("OR2" + "|".ToString() + "A" + "|".ToString() + invoiceData.InvoiceNumber
                     + "|".ToString() + string.Empty + "|".ToString() + invoiceData.ItemNumber + "|".ToString()
                     + invoiceData.Quantity.ToString());
                m_FileName = myFilePath;
                SWstk.Close();
                return myFilePath;
                
            }
            catch (Exception ex)
            {
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                // Same logging and rethrow as the OR1 writer.
                throw new Exception();
            }
        }

        /// <summary>
        /// Function for OR4 ISM Message.
        /// </summary>
        /// <param name="invoiceData">MYOBInvoiceList with the invoice details.</param>
        /// <param name="FilePath">File path to create ISM File.</param>
        /// <returns>ISM File Name with Entire path.</returns>
        public string ConvertToOR4ISISstreams(MYOBInvoiceList invoiceData, string FilePath)
        {
            try
            {
                string myFilePath = FilePath;
                if (!File.Exists(myFilePath))
                {
                    FileStream fsClose = File.Create(myFilePath);
                    fsClose.Close();
                }
                

                StreamWriter SWstk = new StreamWriter(myFilePath, true);

                // Writes six fields: OR4, A, invoice number, two empty fields and the comment.
                SWstk.WriteLine("OR4" + "|".ToString() + "A" + "|".ToString() + invoiceData.InvoiceNumber
                     + "|".ToString() + string.Empty + "|".ToString() + string.Empty + "|".ToString()
                     + invoiceData.Comment);
                m_FileName = myFilePath;
                SWstk.Close();
                return myFilePath;
               
            }
            catch (Exception ex)
            {
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                throw new Exception();
            }
        }
        /// <summary>
        /// Function to convert to ISM Format.
        /// </summary>
        /// <param name="FilePath">File path to create ISM File.</param>
        /// <param name="ClientID">ClientID for which we need to create ISM file.</param>
        /// <returns>ISM File Name with Entire path.</returns>
        public string ConvertToISISstreams(string FilePath, string ClientID)
        {
            try
            {
                // The file name is "OR" plus the local time to the second in yyyyMMddHHmmss form
                // (14 digits) plus ".ism", so two calls within the same second resolve to the same
                // path.
                string myFilePath = FilePath + "\\OR" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".ism";
                if (!File.Exists(myFilePath))
                {
                    FileStream fsClose = File.Create(myFilePath);
                    fsClose.Close();
                }
                else
                {
                   // When the path already exists it is deleted and recreated, so the HD line
                   // below is always the first line and anything written to that file earlier is
                   // lost.
                   File.Delete(myFilePath);
                   FileStream fsClose = File.Create(myFilePath);
                   fsClose.Close();                 
                }
                StreamWriter SWstk = new StreamWriter(myFilePath, true);
                // The header line is HD|ClientID|OR; passing the returned path to the OR1, OR2 and
                // OR4 methods places their records after this header.
                SWstk.WriteLine("HD" + "|".ToString() + ClientID + "|".ToString() + "OR");
                m_FileName = myFilePath;
                SWstk.Close();
                return myFilePath;
                
            }
            catch (Exception ex)
            {
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                throw new Exception();
            }           
        }

     
    }
}
