/*
 * Writes purchase orders to a pipe-delimited ".ism" text file, after an optional check that
 * prompts the user about short purchase numbers. ConvertToISISstreams builds a timestamped file
 * name in a folder, starts that file fresh and writes the HD header line, then returns the path.
 * ConvertToPT1ISISstreams and ConvertToPT2ISISstreams append one PT1 or PT2 line to a given path,
 * creating the file if it is absent. Every writer stores the path it wrote to in FileName.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using BriveVel;

namespace Streams
{
    /// <summary>
    /// This class will hold the MyobPurchaseOrderList objects in a list. This class will also provide methods to validate the purchase orders and to create an ISS file.
    /// </summary>
    public class PurchaseOrderListController : System.Collections.CollectionBase
    {
        /// <summary>
        /// Add stores orders only here. Nothing in this class touches the CollectionBase InnerList,
        /// so base members such as Count and Clear do not reflect this list.
        /// </summary>
        List<MyobPurchaseOrderList> myobPurchaseOrderList;
        /// <summary>
        /// Starts empty and afterwards holds the path last written by any of the three convert
        /// methods.
        /// </summary>
        string m_FileName = string.Empty;

        public PurchaseOrderListController()
        {
            myobPurchaseOrderList = new List<MyobPurchaseOrderList>();
        }
        public string FileName
        {
            get { return m_FileName; }
            set { m_FileName = value; }
        }
        public void Add(MyobPurchaseOrderList purchaseOrder)
        {
            myobPurchaseOrderList.Add(purchaseOrder);
        }
        /// <summary>
        /// This function will remove rows with a too short purchase number from the data set when the user cancels.
        /// </summary>
        public DataSet ISMPurchaseOrderValidation(DataSet PurchaseOrderData)
        {
            // Only the first table is checked. Rows.Count is read again on every pass because
            // removing a row shrinks it.
            for (int i = 0; i < PurchaseOrderData.Tables[0].Rows.Count; i++)
            {

                // The prompt appears only when the purchase number column exists, the value is not
                // empty and the value is shorter than 4 characters. For example, "PO1" (3
                // characters) prompts, while "PO12" and an empty value do not.
                if (PurchaseOrderData.Tables[0].Columns.Contains(MyobPurchaseOrderColumns.PurchaseNumber.ToString().ToUpper())
                    && PurchaseOrderData.Tables[0].Rows[i][MyobPurchaseOrderColumns.PurchaseNumber.ToString()].ToString() != string.Empty
                    && PurchaseOrderData.Tables[0].Rows[i][MyobPurchaseOrderColumns.PurchaseNumber.ToString().ToUpper()].ToString().Length < 4)
                {
                    string message = "The Purchase number should be at least 4 character long.If you press cancel this record will not be added to ISM Message.If Ignore it will proceed.";
                    DialogResult result = CommonUtilities.ShowMappingMessage(message, System.Windows.Forms.MessageBoxIcon.Warning);
                    // The DialogResult is compared through its name, so only Cancel removes the
                    // row; any other choice keeps it.
                    if ((Convert.ToString(result)) == "Cancel")
                    {
                        PurchaseOrderData.Tables[0].Rows.Remove(PurchaseOrderData.Tables[0].Rows[i]);
                        PurchaseOrderData.Tables[0].AcceptChanges();
                        // After a removal the next row moves down into index i, so i is stepped
                        // back to check that row. With rows 0 to 4, removing row 2 moves the old
                        // row 3 to index 2; i goes to 1, and the loop's increment brings it back
                        // to 2.
                        i--;
                    }
                }
            }

            PurchaseOrderData.Tables[0].AcceptChanges();
            // The same DataSet that was passed in is changed in place and returned.
            return PurchaseOrderData;


        }
        /// <summary>
        /// This function will convert the PurchaseOrder list to ISS file format.
        /// </summary>
        public string ConvertToPT1ISISstreams(MyobPurchaseOrderList purchaseOrderData, string FilePath)
        {
            try
            {
                string filename = FilePath;
                // The StreamWriter below opens the file in append mode, so the PT1 line is added
                // after whatever the file already holds.
                if (!File.Exists(filename))
                {
                    FileStream fs = File.Create(filename);
                    fs.Close();
                }
                StreamWriter sw = new StreamWriter(filename, true);
                // Writes "PT1|A|<PurchaseNumber>||<SupplierID>|<PromisedDate>", with an empty
                // fourth field.
                sw.WriteLine(@"PT1" + "|".ToString() + "A" + "|".ToString() + purchaseOrderData.PurchaseNumber + "|".ToString() + string.Empty + "|".ToString() + purchaseOrderData.SupplierID + "|".ToString() + purchaseOrderData.PromisedDate);
                FileName = filename;
                sw.Close();
                return filename;
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                // On failure the message and stack trace go to the error log and the caller gets
                // an empty string instead of a path.
                return string.Empty;
            }
        }
        public string ConvertToPT2ISISstreams(MyobPurchaseOrderList purchaseOrderData, string FilePath)
        {
            try
            {
                string filename = FilePath;
                if (!File.Exists(filename))
                {
                    FileStream fs = File.Create(filename);
                    fs.Close();
                }
                StreamWriter sw = new StreamWriter(filename, true);
                // Writes "PT2||<PurchaseNumber>|<ItemNumber>|<Quantity>", one line for each call.
                sw.WriteLine(@"PT2" + "|".ToString() + string.Empty + "|".ToString() + purchaseOrderData.PurchaseNumber + "|".ToString() + purchaseOrderData.ItemNumber + "|".ToString() + purchaseOrderData.Quantity);
                FileName = filename;
                sw.Close();
                return filename;
            }

            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                // Unlike PT1, this method throws a new exception that carries no message, so the
                // original error detail is found only in the log.
                throw new Exception();
            }
        }

        /// <summary>
        /// This function will create the ISS file and write its header line.
        /// </summary>
        /// <param name="FilePath"></param>
        /// <param name="ClientID"></param>
        public string ConvertToISISstreams(string FilePath, string ClientID)
        {
            try
            {
                // The name is the folder, then "\PT", then a yyyyMMddHHmmss timestamp, then
                // ".ism". Two calls within the same second build the same name.
                string filename = FilePath + @"\PT" + DateTime.Now.ToString("yyyyMMddHHmmss") + @".ism";
                if (!File.Exists(filename))
                {
                    FileStream fs = File.Create(filename);
                    fs.Close();
                }
                else
                {
                    // An existing file of that name is deleted and recreated, so the HD line is
                    // always the first line in the file.
                    File.Delete(filename);
                    FileStream fs = File.Create(filename);
                    fs.Close();
                }
                StreamWriter sw = new StreamWriter(filename, true);
                // Writes "HD|<ClientID>|PT".
                sw.WriteLine(@"HD" + "|".ToString() + ClientID + "|".ToString() + "PT");
                FileName = filename;
                sw.Close();
                return filename;
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                throw new Exception();
            }


        }

    }

}
