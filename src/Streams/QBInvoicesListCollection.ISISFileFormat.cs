/*
 * Writes the invoices held in this collection as pipe-separated text files with the .ism
 * extension. GenerateISISFileFormatEDI_OUTBOX puts every invoice into one order file. It hands
 * customer and item data, looked up by name through QBCommonUtilities, to helpers along with the
 * paths of companion RC and IT files. GenerateISISFileFormat instead writes one order file per
 * invoice and passes that same file's path to the customer and item helpers. Both methods start
 * each file with an HD line carrying the client ID, and both rethrow any failure as a plain
 * Exception.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BriveVel;
using System.Windows.Forms;
using System.IO;
using TransactionImporter;

namespace Streams
{
    public partial class QBInvoicesListCollection : Collection<InvoicesList>
    {
        /// <summary>
        /// This method generate a text file for Invoices.
        /// </summary>
        public string GenerateISISFileFormatEDI_OUTBOX(string clientID, string filePath, string QBFileName)
        {
            try
            {
                Collection<InvoicesList> isisInvoicesList = this;
                // The name is OR followed by the current time as 14 digits running from year to
                // second. Two calls within the same second produce the same path.
                string strisisOUTBOXFilePath = filePath + "\\" + "OR" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".ism";
                // Either branch leaves an empty file at the path, because an existing file is
                // deleted and recreated.
                if (!File.Exists(strisisOUTBOXFilePath))
                {
                    FileStream isisFile = File.Create(strisisOUTBOXFilePath);
                    isisFile.Close();
                }
                else
                {
                    File.Delete(strisisOUTBOXFilePath);
                    FileStream fileStream = File.Create(strisisOUTBOXFilePath);
                    fileStream.Close();
                }

                // Opened in append mode on the file that was just emptied, and kept open through
                // the whole loop. Every OR1, OR2 and OR4 line goes through this writer.
                StreamWriter sw = new StreamWriter(strisisOUTBOXFilePath, true);
                sw.WriteLine("HD" + "|".ToString() + clientID + "|".ToString() + "OR");

                // Replace changes only the file name prefix; the folder part is kept as given.
                string isisReferenceItemFilePath = filePath + "\\" + Path.GetFileName(strisisOUTBOXFilePath).Replace("OR", "RC");
                // Both companion names keep the order file's timestamp, so the three files pair up
                // by name. The swap touches only the prefix because the digits and .ism contain no
                // OR. Unlike the order file, these files are opened for append and are not emptied
                // first.
                string isisReferenceItemLineFilePath = filePath + "\\" + Path.GetFileName(strisisOUTBOXFilePath).Replace("OR", "IT");

                var countInvoices = 0;
                var countInvoiceItems = 0;
                // Both sets live for the whole call, so a customer or item shared by several
                // invoices is looked up and passed to its helper once per run.
                HashSet<string> exportedCustomers = new HashSet<string>();
                HashSet<string> exportedItems = new HashSet<string>();

                foreach (InvoicesList invoiceInfo in isisInvoicesList)
                {
                    // Writes one OR1 line per invoice. The ship date fills both the input-date and
                    // shipping-date fields.
                    sw.WriteLine("OR1" + "|".ToString() + "A" + "|".ToString() + invoiceInfo.RefNumber //Reference Number
                        + "|".ToString() + invoiceInfo.CustomerListID//Customer ID
                        + "|".ToString() + Convert.ToDateTime(invoiceInfo.ShipDate).ToString("yyyyMMddHHmmss")//Input Date
                        + "|".ToString() + Convert.ToDateTime(invoiceInfo.ShipDate).ToString("yyyyMMddHHmmss") //Shipping Date
                        + "|".ToString() + invoiceInfo.TxnID
                        + "|".ToString() + Convert.ToDateTime(invoiceInfo.TxnDate).ToString("yyyyMMddHHmmss") //Transaction Date
                        + "|".ToString() + invoiceInfo.Addr1 //Shipping Add 1
                        + "|".ToString() + invoiceInfo.Addr2 //Shipping  Add 2
                        + "|".ToString() + invoiceInfo.City //City
                        + "|".ToString() + invoiceInfo.State //State
                        + "|".ToString() + invoiceInfo.PostalCode //Zip Code
                        + "|".ToString() + invoiceInfo.Country //Country
                        + "|".ToString() + invoiceInfo.ShipMethodFullName //Shipping Type
                        + "|" + invoiceInfo.PONumber //P.O. Number
                        + "|" + invoiceInfo.Memo);//Notes
                    //if the Customer is New, It will create "ReferenceCustomerFormat"
                    if (invoiceInfo.CustomerFullName != null)
                    {
                        // countInvoices rises only after a customer has been handled, so the RC
                        // header is written before the first customer and not again. Invoices
                        // without a customer name do not count.
                        if (countInvoices == 0)
                        {
                            StreamWriter swCUSTOMER = new StreamWriter(isisReferenceItemFilePath, true);
                            swCUSTOMER.WriteLine("HD" + "|" + clientID + "|" + "RC");
                            swCUSTOMER.Close();
                        }
                        StreamReader sr = new StreamReader(isisReferenceItemFilePath, true);
                        String CheckCustomer = sr.ReadToEnd();
                        sr.Close();
                        // The file is re-read for every invoice; a customer is written only
                        // once it holds at least its header.
                        if (CheckCustomer != string.Empty)
                        {
                            // The duplicate check compares exact names already exported in
                            // this run.
                            if (exportedCustomers.Add(invoiceInfo.CustomerFullName.ToString()))
                            {
                                string customerData = QBCommonUtilities.GetCustomerListByName(QBFileName, invoiceInfo.CustomerFullName);
                                QBCommonUtilities.GenerateISISCustomerFormat(customerData, isisReferenceItemFilePath, clientID);
                            }
                            countInvoices++;
                        }
                    }

                    if (invoiceInfo.ItemFullName != null)
                    {
                        // countInvoiceItems rises after every invoice that has an item array, so
                        // the IT header is written only for the first such invoice.
                        if (countInvoiceItems == 0)
                        {
                            StreamWriter swITEM = new StreamWriter(isisReferenceItemLineFilePath, true);
                            swITEM.WriteLine("HD" + "|" + clientID + "|" + "IT");
                            swITEM.Close();
                        }
                        // ItemFullName and Quantity are read with the same index j, so they are
                        // treated as parallel arrays. Null entries in ItemFullName are skipped.
                        for (int j = 0; j < invoiceInfo.ItemFullName.Length; j++)
                        {

                            if (invoiceInfo.ItemFullName[j] != null)
                            {
                                StreamReader sr = new StreamReader(isisReferenceItemLineFilePath, true);
                                string CheckItem = sr.ReadToEnd();
                                sr.Close();
                                if (CheckItem != string.Empty)
                                {
                                    string data = "OR2" + "|".ToString() + "A" + "|".ToString() + invoiceInfo.RefNumber //Reference Number
                                         + "|".ToString() + (string.Empty) //Invoice Number
                                         + "|".ToString() + (invoiceInfo.ItemFullName[j].ToString() != null ? invoiceInfo.ItemFullName[j].ToString() : string.Empty) //Product ID(Number)
                                         + "|".ToString() + (invoiceInfo.Quantity[j].HasValue ? invoiceInfo.Quantity[j].ToString() : string.Empty);//Quantity
                                    // Written to the order file for every line, even when the item
                                    // name repeats. Only the IT reference lookup is deduplicated.
                                    sw.WriteLine(data);
                                    // Exact name check against items already exported in this
                                    // run, as with customers.
                                    if (exportedItems.Add(invoiceInfo.ItemFullName[j].ToString()))
                                    {
                                        string itemInfo = QBCommonUtilities.GetItemList(QBFileName, invoiceInfo.ItemFullName[j].ToString());
                                        QBCommonUtilities.GenerateISISItemFormat(itemInfo, isisReferenceItemLineFilePath, clientID);
                                    }
                                }
                            }
                        }
                        countInvoiceItems++;

                    }
                    // An OR4 line closes every invoice, with two empty fields before the memo.
                    sw.WriteLine("OR4" + "|".ToString() + "A" + "|".ToString() + invoiceInfo.RefNumber
                         + "|" + string.Empty
                         + "|" + string.Empty
                         + "|" + invoiceInfo.Memo);
                }
                // Closing the writer after the last invoice flushes all buffered lines to the
                // file.
                sw.Close();
                return strisisOUTBOXFilePath;
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception carrying only the original message. The
                // original exception type and stack trace are not passed on.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// This method generate a text file for each invoice.
        /// </summary>
        public List<string> GenerateISISFileFormat(string clientID, string filePath, string QBFileName)
        {
            string strisisFilePath = string.Empty;
            List<string> arrFileNames = new List<string>(); int k = 0;

            try
            {
                foreach (InvoicesList invoiceInfo in this)
                {
                    // k appears twice, before and after the timestamp, so files created within the
                    // same second still get distinct names. For example, the fourth invoice (k =
                    // 3) gets OR3, then the 14 timestamp digits, then 3.ism.
                    strisisFilePath = filePath + "\\" + "OR" + k + DateTime.Now.ToString("yyyyMMddHHmmss") + k + ".ism";
                    if (!File.Exists(strisisFilePath))
                    {
                        FileStream isisFile = File.Create(strisisFilePath);
                        isisFile.Close();
                    }
                    else
                    {
                        File.Delete(strisisFilePath);
                        FileStream fileStream = File.Create(strisisFilePath);
                        fileStream.Close();
                    }
                    StreamWriter sw = new StreamWriter(strisisFilePath, true);
                    sw.WriteLine("HD" + "|".ToString() + clientID + "|".ToString() + "OR");

                    // Built but not written here. It is passed with the customer data to
                    // GenerateISISCustomerFormatNew, so for an invoice without a customer name
                    // this text is never used. The field after ShipAddr2 is left empty, and the
                    // string ends with a separator.
                    string orderHeaderDetail = "OR1" + "|".ToString() + invoiceInfo.RefNumber + "|".ToString() + invoiceInfo.CustomerFullName
                                         + "|" + invoiceInfo.shipAddr1 + "|".ToString()
                                         + invoiceInfo.ShipAddr2 + "|".ToString()
                                         + "|".ToString()
                                         + invoiceInfo.ShipCity + "|".ToString()
                                         + invoiceInfo.ShipState + "|".ToString()
                                         + invoiceInfo.ShipPostalCode + "|".ToString()
                                         + invoiceInfo.ShipCountry + "|".ToString();//Country

                    if (invoiceInfo.CustomerFullName != null)
                    {

                        // The writer must be closed before the file is read back and before the
                        // helper is given the same path. Closing also flushes the header, so the
                        // read is not empty.
                        sw.Close();
                        StreamReader sr = new StreamReader(strisisFilePath, true);
                        String CheckCustomer = sr.ReadToEnd();
                        sr.Close();
                        if (CheckCustomer != string.Empty)
                        {
                            string customerData = QBCommonUtilities.GetCustomerListByName(QBFileName, invoiceInfo.CustomerFullName);
                            QBCommonUtilities.GenerateISISCustomerFormatNew(orderHeaderDetail, customerData, strisisFilePath, clientID);
                        }
                    }

                    if (invoiceInfo.ItemFullName != null)
                    {
                        // Unlike the single-file export, this set is created per invoice. An item
                        // repeated across invoices is looked up again for each invoice's file, but
                        // only once within one file.
                        HashSet<string> itemsWritten = new HashSet<string>();
                        for (int j = 0; j < invoiceInfo.ItemFullName.Length; j++)
                        {
                            // Closed at the start of each pass because the helper below receives
                            // this same file path. Closing an already closed writer has no effect.
                            sw.Close();
                            if (invoiceInfo.ItemFullName[j] != null)
                            {
                                StreamReader sr = new StreamReader(strisisFilePath, true);
                                string CheckItem = sr.ReadToEnd();
                                sr.Close();
                                if (CheckItem != string.Empty)
                                {
                                    string data = "OR2" + "|".ToString() + invoiceInfo.RefNumber //Reference Number
                                         + "|".ToString() + (string.Empty) //Invoice Number
                                         + "|".ToString() + (invoiceInfo.ItemFullName[j].ToString() != null ? invoiceInfo.ItemFullName[j].ToString() : string.Empty) //Product ID(Number)
                                               + "|".ToString() + (invoiceInfo.Quantity[j].HasValue ? invoiceInfo.Quantity[j].ToString() : string.Empty);//Quantity
                                    // Each OR2 line reopens the file in append mode and closes it
                                    // right away, so the line lands after whatever the helpers
                                    // have already written.
                                    sw = new StreamWriter(strisisFilePath, true);
                                    sw.WriteLine(data);
                                    sw.Close();
                                    if (itemsWritten.Add(invoiceInfo.ItemFullName[j].ToString()))
                                    {
                                        string itemInfo = QBCommonUtilities.GetItemList(QBFileName, invoiceInfo.ItemFullName[j].ToString());
                                        QBCommonUtilities.GenerateISISItemFormat(itemInfo, strisisFilePath, clientID);
                                    }
                                }
                            }
                        }
                    }
                    // Closes the writer for invoices that had neither a customer name nor items,
                    // where it is still open.
                    sw.Close();
                    arrFileNames.Add(strisisFilePath);
                    k++;
                }
                return arrFileNames;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// GetXmlFileData returns this field, which starts as an empty string.
        /// </summary>
        private string XmlFileData = string.Empty;
        public string GetXmlFileData()
        {
            return XmlFileData;
        }
    }
}
