/*
 * Turns the SA lines of a pipe-delimited attachment into rows of a data table and hands that table
 * to the MYOB connection for import. Parse builds the table and resets the row count, then calls
 * ExportToMYOB for each SA line. ExportToMYOB parses the fields into a fresh adjustment object and
 * passes it to AddInventoryAdjustmentsToMYOb, which prices it from ITEMS and appends the row to
 * the table of the instance it runs on. The table and count live on the instance, so Parse must
 * run first, and the shared instance from GetInstance carries them between calls.
 */
using System;
using BriveVel;
using System.Data;
using MYOBConnection=MYOBEntities.MYOBConnection;
using System.Windows.Forms;
using System.Globalization;

using System.ServiceProcess;
using System.Net.Mail;
using System.IO.Ports;
using System.Management;


namespace MYOBEntities
{
    public class AddInventoryAdjustments
    {
        #region Member Variables
        private static AddInventoryAdjustments m_AddInventoryAdjustmetns;
        private string m_AdjustmentDate;
        private string m_ItemNumber;
        private int m_Quantity;
        private string m_Memo;
        private decimal m_Amount;

        /// <summary>
        /// Built anew by each Parse; AddInventoryAdjustmentsToMYOb adds rows only while it is set,
        /// so rows added before any Parse are dropped.
        /// </summary>
        DataTable dtInvAdju = null;
        /// <summary>
        /// Rows added since the last Parse; reset there and raised once per call of
        /// AddInventoryAdjustmentsToMYOb, even when no table exists.
        /// </summary>
        int count = 0;

        #endregion

        public AddInventoryAdjustments()
        {
        }

        public string AdjustmentDate
        {
            get { return this.m_AdjustmentDate; }
            set { this.m_AdjustmentDate = value; }
        }

        public string ItemNumber
        {
            get { return this.m_ItemNumber; }
            set { this.m_ItemNumber = value; }
        }

        public int Quantity
        {
            get { return this.m_Quantity; }
            set { this.m_Quantity = value; }
        }
        

        public string Memo
        {
            get { return this.m_Memo; }
            set { this.m_Memo = value; }
        }

        public decimal Amount
        {
            get { return this.m_Amount; }
            set { this.m_Amount = value; }
        }


        /// <summary>
        /// Creates the shared instance on the first call and returns that same one afterwards, so
        /// its table and count are shared by every caller.
        /// </summary>
        public static AddInventoryAdjustments GetInstance()
        {
            if (m_AddInventoryAdjustmetns == null)
            {
                m_AddInventoryAdjustmetns = new AddInventoryAdjustments();
            }
            return m_AddInventoryAdjustmetns;
        }

        /// <summary>
        /// Imports the stock adjustments of an attachment into MYOB. The first line is the header;
        /// each SA line after it becomes a row of the adjustment table through ExportToMYOB, and
        /// the rows of one date go to IMPORT_INVENTORY_ADJUSTMENTS in one insert, as one
        /// adjustment. Returns the result of each insert ("true" or the driver's message), each on
        /// its own line.
        /// </summary>
        /// <param name="attachmentContent">The attachment text, lines split by "\n" and fields by "|"</param>
        public string Parse(string attachmentContent)
        {
            // Column order follows the row AddInventoryAdjustmentsToMYOb builds.
            dtInvAdju = new DataTable();
            foreach (string column in new string[] { "AdjustmentDate", "Memo", "ItemNumber", "Quantity", "Amount", "UnitCost" })
            {
                dtInvAdju.Columns.Add(column);
            }
            count = 0;
            // Drops everything up to and including the first newline, which is the header; with no
            // newline IndexOf gives -1, so the whole text is kept.
            string records = attachmentContent.Substring(attachmentContent.IndexOf("\n") + 1);
            foreach (string record in records.Split(Convert.ToChar("\n")))
            {
                string[] invAdjuStreams = record.Split(Convert.ToChar("|"));
                // Only lines whose first field is SA are imported; other lines and blank lines are
                // skipped.
                if (invAdjuStreams[0].Trim() == "SA")
                {
                    ExportToMYOB(invAdjuStreams);
                }
            }
            return MYOBConnection.GetInstance().ImportRows("IMPORT_INVENTORY_ADJUSTMENTS", dtInvAdju, "AdjustmentDate");
        }

        public string AddInventoryAdjustmentsToMYOb(AddInventoryAdjustments objAddInvAdj)
        {
            string sSql = string.Empty;
            string sqlPrice = string.Empty;
            // Single quotes are doubled so the item number can sit inside the quoted SQL literal.
            string itemNumber = objAddInvAdj.ItemNumber == null ? null : objAddInvAdj.ItemNumber.Replace("'", "''");
            sqlPrice = string.Format(@"SELECT TaxInclusiveLastPurchasePrice FROM ITEMS WHERE ITEMNUMBER='{0}'", itemNumber);
            decimal itemprice = 0;
            object price = 0;
            try
            {
                // A failed lookup is swallowed and leaves the price at 0, as does a null result
                // below.
                price = MYOBConnection.GetInstance().GetSingleValues(sqlPrice);
            }
            catch { }
            if (price == null)
            {
                price = 0;
            }
            // Line cost is the unit price times the quantity, e.g. a price of 2.50 for -4 units
            // gives -10.00.
            itemprice = Convert.ToDecimal(price) * Convert.ToDecimal(objAddInvAdj.Quantity);
            object[] objArray = new object[] { objAddInvAdj.AdjustmentDate, objAddInvAdj.Memo, objAddInvAdj.ItemNumber, objAddInvAdj.Quantity, itemprice.ToString(), price.ToString()};
            if (dtInvAdju != null)
            {
                // With no primary key on the table, LoadDataRow appends a new row, and the true
                // argument accepts it at once.
                dtInvAdju.LoadDataRow(objArray, true);
            }
            count = count + 1;

            // Always empty, so ExportToMYOB's result carries no import outcome; the insert result
            // comes from Parse.
            return string.Empty;

        }

        public string ExportToMYOB(string[] InvAdjuStreams)
        {
            string sResult;
            try
            {
                sResult = string.Empty;

                // This object only carries the parsed fields; the row is added through the current
                // instance, whose table Parse built.
                AddInventoryAdjustments objAddInvAdj = new AddInventoryAdjustments();

                DateTime tmpDate;
                string displayFormat = DateTimeFormatInfo.CurrentInfo.ShortDatePattern;

                string placeholderDate = string.Empty;
                try
                {
                    // Builds a .NET format from the local short date pattern with one-letter day
                    // and month parts padded to two, e.g. d/MM/yyyy gives dd/MM/yyyy and M/d/yyyy
                    // gives MM/dd/yyyy. Each "/" in it prints as the current culture's date
                    // separator.
                    String[] datecountry = displayFormat.Split(new char[] { '/', '.', '-' });
                    // Parts other than d, dd, M, MM, yy and yyyy are skipped; "/", "." and "-" are
                    // accepted as separators in the local pattern.
                    for (int i = 0; i < datecountry.Length; i++)
                    {
                        switch (datecountry[i].Trim())
                        {
                            case "d":
                                placeholderDate = placeholderDate + datecountry[i].Trim() + "d/";

                                break;
                            case "dd":
                                placeholderDate = placeholderDate + datecountry[i].Trim() + "/";

                                break;
                            case "M":
                                placeholderDate = placeholderDate + datecountry[i].Trim() + "M/";

                                break;
                            case "MM":
                                placeholderDate = placeholderDate + datecountry[i].Trim() + "/";

                                break;
                            case "yy":
                            case "yyyy":
                                placeholderDate = placeholderDate + datecountry[i].Trim() + "/";

                                break;

                        }

                    }
                    placeholderDate = placeholderDate.TrimEnd('/');
                }
                catch
                {
                }

                // An empty date, item or quantity only raises a warning box; the line is still
                // processed.
                if (InvAdjuStreams[1].Trim() == string.Empty)
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG087"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                if (InvAdjuStreams[2].Trim() == string.Empty)
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG084"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                }
                if (InvAdjuStreams[4].Trim() == string.Empty)
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG085"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                try
                {
                    // The date field must be exactly yyyyMMddHHmmss; on failure AdjustmentDate
                    // stays null and the row is still added.
                    tmpDate = DateTime.ParseExact(InvAdjuStreams[1].Trim(), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);

                    objAddInvAdj.AdjustmentDate = tmpDate.ToString(placeholderDate);
                }
                catch
                {
                }

                string strLogo = InvAdjuStreams[2].Trim();
                    objAddInvAdj.ItemNumber = strLogo;
                    try
                    {
                        // Field 3 is joined in front of field 4, so a sign such as "-" with "5"
                        // gives -5; if the pair does not parse, field 4 is tried alone.
                        objAddInvAdj.Quantity = Convert.ToInt32(InvAdjuStreams[3].Trim() + InvAdjuStreams[4].Trim());
                    }
                    catch
                    {
                        // If this also fails, the outer catch skips the line.
                        objAddInvAdj.Quantity = Convert.ToInt32(InvAdjuStreams[4].Trim());
                    }
                    objAddInvAdj.Memo = InvAdjuStreams[5].Trim();


                    sResult = AddInventoryAdjustmentsToMYOb(objAddInvAdj);
                

            }
            catch
            {
                // Any other error, such as a line with fewer than six fields, skips the line
                // without adding a row.
                sResult = string.Empty;

            }
            return sResult;
        }
    }
}
