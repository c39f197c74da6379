/*
 * Writes the sales receipts held in this collection out as pipe-delimited .ism text files and
 * returns the paths written. The batch method puts every receipt's order lines in one file and
 * sends customer and item records to companion RC and IT files beside it. The per-receipt method
 * writes one file per receipt, with the customer and item records appended into that same file.
 * Both fetch customer and item data by name from QBFileName through QBCommonUtilities and format
 * it with that class's ISIS helpers. No state is shared between calls apart from the receipts and
 * the XmlFileData field.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using EDI.Constant;
using System.ServiceProcess;

using System.Net.NetworkInformation;
using System.Management;
using TransactionImporter;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Win32;
using Outlook = Microsoft.Office.Interop.Outlook; namespace Streams
{
    public partial class QBSalesReceiptListCollection : Collection<SalesReceiptList>
    {
        #region Members
        String XmlFileData = string.Empty;
        #endregion

        #region Public Methods
        /// <summary>
        /// Writes the whole collection into one order file, with an RC customer file and an IT item
        /// file beside it, and returns the order file path. Each receipt yields an OR1 line, one
        /// OR2 line per named item, then an OR4 line. Customer and item records are appended to the
        /// companion files at most once per distinct name.
        /// </summary>
        public string GenerateISISFileFormatEDI_OUTBOX(String clientID, String filePath,String QBFileName)
        {
            #region Initial declaration
            EDI.Constant.StaticMessages c = new EDI.Constant.StaticMessages();
            string[] filepath;
            // The ISM folder from StaticMessages is created if absent, or else emptied before the
            // run; a failed delete is swallowed and that file is left in place.
            if (!System.IO.Directory.Exists(c.ISMFilePath))
            {
                System.IO.Directory.CreateDirectory(c.ISMFilePath);
            }
            else
            {
                filepath = Directory.GetFiles(c.ISMFilePath);
                foreach (string file in filepath)
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (Exception exc)
                    {
                    }
                }
            }
            #endregion
            try
            {
                #region File creation
                // The name is OR plus the current time to the second, then .ism; two calls within
                // the same second get the same name, which the else branch deletes and recreates
                // as an empty file.
                string strOrderListPath = filePath + @"\OR" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".ism";
                if (!File.Exists(strOrderListPath))
                {
                    var orderFile = File.Create(strOrderListPath);
                    orderFile.Close();
                }
                else
                {
                    File.Delete(strOrderListPath);
                    var orderFile1 = File.Create(strOrderListPath);
                    orderFile1.Close();
                    
                }
                // Append mode on the freshly created empty file makes the header below its first
                // line.
                System.IO.StreamWriter sw = new System.IO.StreamWriter(strOrderListPath, true);
                // With clientID C1 the header reads HD|C1|OR.
                sw.WriteLine("HD" + '|'.ToString() + clientID + '|'.ToString() + "OR");
                // The customer and item file paths come from replacing the "OR" of the order
                // file name; the directory part is kept as given.
                String strCustListPath = Path.Combine(Path.GetDirectoryName(strOrderListPath), Path.GetFileName(strOrderListPath).Replace("OR", "RC"));
                String strItemListPath = Path.Combine(Path.GetDirectoryName(strOrderListPath), Path.GetFileName(strOrderListPath).Replace("OR", "IT"));
                // While a counter is zero, the next receipt with a customer, or with an item
                // array, writes the HD header to that companion file first; later receipts skip
                // it.
                int custallow = 0;
                int itemallow = 0;
                // Names already sent to the companion files in this call; HashSet.Add returns
                // false for a repeat, which skips the lookup.
                HashSet<string> customersWritten = new HashSet<string>();
                HashSet<string> itemsWritten = new HashSet<string>();
                // OR1 fields in order: action A, RefNumber, customer ListID, ship date twice,
                // TxnID, TxnDate, the address fields, ship method and memo, with dates as
                // yyyyMMddHHmmss.
                foreach (SalesReceiptList list in this)
                {
                    //Writing order in order file.
                    sw.WriteLine("OR1" + '|'.ToString() + 'A' + '|'.ToString() + list.RefNumber + '|'.ToString()
                        + list.CustomerListID+'|'.ToString()+Convert.ToDateTime(list.ShipDate).ToString("yyyyMMddHHmmss")+'|'.ToString()+
                        Convert.ToDateTime(list.ShipDate).ToString("yyyyMMddHHmmss") + '|'.ToString() + list.TxnID + '|'.ToString() + Convert.ToDateTime(list.TxnDate).ToString("yyyyMMddHHmmss") + '|'.ToString() + list.Addr1 + '|'.ToString() + list.Addr2 + '|'.ToString() + list.City + '|'.ToString() + list.State + '|'.ToString() + list.PostalCode + '|'.ToString() + list.Country + '|'.ToString() + 
                        list.ShipMethodRefFullName + '|' + list.Memo);

                    if (list.CustomerRefFullName != null)
                    {
                        if (custallow == 0)
                        {
                            // The header goes in before any lookup, so the file is nonempty by the
                            // time the read below checks it.
                            StreamWriter qw = new StreamWriter(strCustListPath, true);
                            qw.WriteLine("HD|" + clientID + "|RC");
                            qw.Close();
                        }
                        // The customer file is re-read in full for each receipt; a customer already
                        // written in this batch, by exact full name, is not looked up and appended
                        // a second time.
                        StreamReader qSr = new StreamReader(strCustListPath, true);
                        string qData = qSr.ReadToEnd();
                        qSr.Close();
                        // The check passes once the header is present; against an empty file the
                        // customer would be neither looked up nor counted.
                        if (qData != string.Empty)
                        {
                            if (customersWritten.Add(list.CustomerRefFullName.ToString()))
                            {
                                // The customer is looked up by full name in QBFileName and the
                                // result is formatted into the RC file.
                                string strCustLbyName=QBCommonUtilities.GetCustomerListByName(QBFileName, list.CustomerRefFullName);
                                QBCommonUtilities.GenerateISISCustomerFormat(strCustLbyName, strCustListPath, clientID);
                            }
                            custallow++;
                        }
                    }
                    if (list.ItemFullName != null)
                    {
                        if (itemallow == 0)
                        {
                            StreamWriter sw1 = new StreamWriter(strItemListPath, true);
                            sw1.WriteLine("HD|" + clientID + "|IT");
                            sw1.Close();
                        }
                        // Quantity is read at the same index as ItemFullName, so it must be at
                        // least as long; otherwise the index error reaches the catch below.
                        for (int index = 0; index < list.ItemFullName.Length; index++)
                        {
                            if (list.ItemFullName[index] != null)
                            {
                                StreamReader sReader1 = new StreamReader(strItemListPath, true);
                                string reader1 = sReader1.ReadToEnd();
                                sReader1.Close();
                                if (reader1 != string.Empty)
                                {
                                    // For RefNumber 1001, item Widget and quantity 2 the line is
                                    // OR2|A|1001||Widget|2; the fourth field is always empty, and
                                    // a null quantity leaves the last field empty.
                                    string strorder2 = "OR2" + '|'.ToString() + 'A' + '|'.ToString() + list.RefNumber + '|'.ToString()
                                        +string.Empty+'|'.ToString() +
                                    (list.ItemFullName[index].ToString() != null ? list.ItemFullName[index].ToString() : string.Empty) + '|'.ToString() + (list.Quantity[index].HasValue ? list.Quantity[index].ToString() : string.Empty);
                                    // OR2 lines go to the order file, not the item file, so they
                                    // sit between the receipt's OR1 and OR4 lines.
                                    sw.WriteLine(strorder2);
                                    // Item records are looked up only for an item not yet
                                    // written in this batch, by exact name, so each distinct item
                                    // is appended at most once per batch.
                                    if (itemsWritten.Add(list.ItemFullName[index].ToString()))
                                    {
                                        string strItemLinePath=QBCommonUtilities.GetItemList(QBFileName, list.ItemFullName[index].ToString());
                                        QBCommonUtilities.GenerateISISItemFormat(strItemLinePath, strItemListPath, clientID);
                                    }
                                }
                            }
                        }
                        // Counted once per receipt with an item array, even if every slot was
                        // null.
                        itemallow++;
                    }
                    
                    // Ends the receipt's block as OR4|A|RefNumber|||Memo.
                    sw.WriteLine("OR4" + '|'.ToString() + 'A' + '|'.ToString() + list.RefNumber + '|'.ToString() +string.Empty+ '|'.ToString() + string.Empty + '|'.ToString() + list.Memo  );

                }
                sw.Close();
                // Only the order path is returned; the RC and IT paths follow from it by the same
                // OR replacement.
                return strOrderListPath;
                #endregion
            }
            catch (Exception exc)
            {
                // Callers receive a plain Exception with only the original message; the original
                // exception type and stack trace are not carried over.
                throw new Exception(exc.Message);
            }
        }
        /// <summary>
        /// Writes one order file per receipt and returns their paths in collection order. Unlike
        /// the batch method, customer and item records go into the same file as the order lines,
        /// there are no RC or IT files and no OR4 line, and the OR1 and OR2 lines carry no A field.
        /// </summary>
        public List<string> GenerateISISFileFormat(String clientID, String filePath, String QBFileName)
        {
            #region Initial declaration
            string filepath = string.Empty;
            List<string> fileListformat = new List<string>();
            int count = 0;
            #endregion
            try
            {
                foreach (SalesReceiptList list in this)
                {
                    #region File creation
                    // count sits on both sides of the timestamp, so the third receipt, with count
                    // 2, gives OR2, the timestamp, then 2.ism, and receipts written within the
                    // same second still get distinct names.
                    filepath = filePath + @"\OR" + count +System.DateTime.Now.ToString("yyyyMMddHHmmss")+ count+ ".ism";
                    if (!File.Exists(filepath))
                    {
                        var orderFile = File.Create(filepath);
                        orderFile.Close();
                    }
                    else
                    {
                        File.Delete(filepath);
                        var orderFile1 = File.Create(filepath);
                        orderFile1.Close();
                    }
                    StreamWriter sinshipWriter = new StreamWriter(filepath, true);
                    sinshipWriter.WriteLine("HD" + '|'.ToString() + clientID + '|'.ToString() + "OR");
                    // The doubled pipe after ShipAddr2 leaves an empty field, and the line ends
                    // with a trailing pipe.
                    string orderData = "OR1" + '|'.ToString() + list.RefNumber + '|'.ToString() + list.CustomerRefFullName + "|" + list.ShipAddr1 + '|'.ToString() + list.ShipAddr2 + '|'.ToString() +
                         '|'.ToString() + list.ShipCity + '|'.ToString() + list.ShipState + '|'.ToString() + list.ShipPostalCode + '|'.ToString() + list.ShipCountry + '|';
                     if (list.CustomerRefFullName != null)
                     {
                         // Closing flushes the header to disk, so the read below sees it and the
                         // helper can append to the same path.
                         sinshipWriter.Close();
                         StreamReader sReader = new StreamReader(filepath, true);
                         string reader = sReader.ReadToEnd();
                         sReader.Close();
                         if (reader != string.Empty)
                         {
                             string strCustLbyName = QBCommonUtilities.GetCustomerListByName(QBFileName, list.CustomerRefFullName);
                             // The OR1 text is passed to the helper along with the customer data
                             // instead of being written here.
                             QBCommonUtilities.GenerateISISCustomerFormatNew( orderData , strCustLbyName, filepath, clientID);
                         }
                     }
                     else
                     {
                         // Without a customer the OR1 line is written directly through the
                         // still-open writer.
                         sinshipWriter.WriteLine(orderData);
                     }

                    if (list.ItemFullName != null)
                    {
                        HashSet<string> itemsWritten = new HashSet<string>();
                        for (int index = 0; index < list.ItemFullName.Length; index++)
                        {
                            // Closed on every pass so the file can be read and reopened; closing a
                            // writer that is already closed has no effect.
                            sinshipWriter.Close();
                            if (list.ItemFullName[index] != null)
                            {
                                StreamReader sReader1 = new StreamReader(filepath);
                                string reader1 = sReader1.ReadToEnd();
                                sReader1.Close();
                                if (reader1 != string.Empty)
                                {
                                    string strorder2 = "OR2" + '|'.ToString() + list.RefNumber + '|'.ToString()
                                    + string.Empty + '|'.ToString() +
                                    (list.ItemFullName[index].ToString() != null ? list.ItemFullName[index].ToString() : string.Empty) + '|'.ToString() + (list.Quantity[index].HasValue ? list.Quantity[index].ToString() : string.Empty);
                                    // A new append-mode writer for each line keeps the file closed
                                    // while the item helper appends to it.
                                    sinshipWriter = new StreamWriter(filepath, true);
                                    sinshipWriter.WriteLine(strorder2);
                                    sinshipWriter.Close();
                                    // The set holds the items of this receipt's own file only,
                                    // so an item is looked up once per file, not once per
                                    // batch.
                                    if (itemsWritten.Add(list.ItemFullName[index].ToString()))
                                    {
                                        string strItemLinePath = QBCommonUtilities.GetItemList(QBFileName, list.ItemFullName[index].ToString());
                                        QBCommonUtilities.GenerateISISItemFormat(strItemLinePath,  filepath, clientID);
                                    }
                                }
                            }
                        }
                    }
                    // When no earlier step closed the writer, this flushes the header and OR1
                    // line; otherwise it has no effect.
                    sinshipWriter.Close();
                    fileListformat.Add(filepath);
                    count++;
                    #endregion
                }
                return fileListformat;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
        }
        /// <summary>
        /// Returns the field as it stands; it starts as an empty string.
        /// </summary>
        public string GetXmlFileData()
        {
            return XmlFileData;
        }
        #endregion
    }
}
