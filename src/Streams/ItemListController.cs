using System;
using System.Collections;
using System.Collections.Generic;
using BriveVel;
using System.IO;

namespace Streams
{
    /// <summary>
    /// Holds MYOB item records and writes them as pipe-separated IT stream lines. FileName holds the
    /// path of the last file written.
    /// </summary>
    public class ItemListController : CollectionBase
    {
        List<MyobItemList> itemList;
        string m_FileName = string.Empty;

        public ItemListController()
        {
            itemList = new List<MyobItemList>();
        }

        public string FileName
        {
            get { return m_FileName; }
            set { m_FileName = value; }
        }

        public void Add(MyobItemList item)
        {
            itemList.Add(item);
        }

        /// <summary>
        /// The item records are cleared with the collection.
        /// </summary>
        protected override void OnClear()
        {
            itemList.Clear();
        }

        /// <summary>
        /// Appends one IT record to the stream file at FilePath, creating the file when it is
        /// missing: item number, name, supplier item number, selling price, unit and custom field 1,
        /// in the positions of the IT record written for QuickBooks items.
        /// </summary>
        public string ConvertToISISstreams(MyobItemList itemdata, string FilePath)
        {
            try
            {
                string filepath = FilePath;
                FileStream fsStream;
                if (!File.Exists(filepath))
                {
                    fsStream = File.Create(filepath);
                    fsStream.Close();
                }

                StreamWriter item_data = new StreamWriter(filepath, true);
                item_data.WriteLine("IT" + "|" + "U" + "|" + itemdata.ItemNumber + "|" + itemdata.ItemName + "|" +
                                    itemdata.SupplierItemNumber + "|" + itemdata.BaseSellingPrice + "|" +
                                    itemdata.SellUnitMeasure + "|" + itemdata.CustomField1);
                FileName = filepath;
                item_data.Close();
                return filepath;
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                throw new Exception();
            }
        }

        /// <summary>
        /// Starts a new stream file named IT followed by the time as yyyyMMddHHmmss, with extension
        /// .ism, in the folder FilePath, and writes the HD header.
        /// </summary>
        public string ConvertToISISstreams(string FilePath, string ClientID)
        {
            try
            {
                string date = System.DateTime.Now.ToString("yyyyMMddHHmmss");
                string filepath = FilePath + @"\IT" + date + ".ism";
                if (File.Exists(filepath))
                {
                    File.Delete(filepath);
                }
                FileStream fsStream = File.Create(filepath);
                fsStream.Close();
                StreamWriter item_data = new StreamWriter(filepath, true);
                item_data.WriteLine("HD" + "|" + ClientID + "|" + "IT");
                FileName = filepath;
                item_data.Close();
                return filepath;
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
