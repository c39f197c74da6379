using System;
using System.Data;
using BriveVel;
using System.Windows.Forms;


namespace MYOBEntities
{
    /// <summary>
    /// Turns one exported receipt row into a receipt line and appends it to the receipt table. Each
    /// row goes through ExportToMYOB, which then calls AddItemReceiptToMYOb.
    /// </summary>
    public class ItemReceipt
    {/*Centralized class contains all the details to import Item/Inventroy Receipts in MYOB*/
        #region Private Veriables
        /// <summary>
        /// One shared instance created on first request. The null check takes no lock.
        /// </summary>
        static ItemReceipt m_ItemReceipt;
        string m_PurchaseNumber;
        string m_CoLastName;
        string m_ShippingDate;
        string m_ItemNumber;
        int m_Quantity;
        string m_Comment;
        DataTable dtItmRpt;
        int count;
        #endregion

        #region Constructor
        public ItemReceipt()
        {
        }
        #endregion

        #region Public Properties

        public string PurchaseNumber
        {
            get { return m_PurchaseNumber; }
            set { m_PurchaseNumber = value; }
        }

        public string ShippingDate
        {
            get { return m_ShippingDate; }
            set { m_ShippingDate = value; }
        }

        public string CoLastName
        {
            get { return m_CoLastName; }
            set { m_CoLastName = value; }
        }
        public string Comment
        {
            get { return m_Comment; }
            set { m_Comment = value; }
        }
        public string ItemNumber
        {
            get { return m_ItemNumber; }
            set { m_ItemNumber = value; }
        }

        public int Quantity
        {
            get { return m_Quantity; }
            set { m_Quantity = value; }
        }

        #endregion

        #region Public methods
        /// <summary>
        /// creates an instance if object not exists
        /// </summary>
        public static ItemReceipt GetInstance()
        {
            // Creation is lazy. Every later call returns the same object, so its table and count
            // build up across calls.
            if (m_ItemReceipt == null)
            {
                m_ItemReceipt = new ItemReceipt();
            }
            return m_ItemReceipt;
        }

        /// <summary>
        /// Imports the item receipts of an attachment into MYOB. The first line is the header;
        /// each TP line after it becomes a row of the receipt table through ExportToMYOB, and the
        /// rows of one purchase number go to IMPORT_ITEM_PURCHASES in one insert. Returns the
        /// result of each insert ("true" or the driver's message), each on its own line.
        /// </summary>
        /// <param name="attachmentContent">The attachment text, lines split by "\n" and fields by "|"</param>
        public string Parse(string attachmentContent)
        {
            // Column order follows the row AddItemReceiptToMYOb builds: the quantity fills the
            // ordered, received and billed quantities.
            dtItmRpt = new DataTable();
            foreach (string column in new string[] { "PurchaseNumber", "CoLastName", "ShippingDate", "ItemNumber", "Quantity", "Received", "Billed", "Comment", "IncTaxPrice", "IncTaxTotal", "TaxCode" })
            {
                dtItmRpt.Columns.Add(column);
            }
            count = 0;
            string records = attachmentContent.Substring(attachmentContent.IndexOf("\n") + 1);
            foreach (string record in records.Split(Convert.ToChar("\n")))
            {
                string[] itemReceiveStreams = record.Split(Convert.ToChar("|"));
                if (itemReceiveStreams[0].Trim() == "TP")
                {
                    ExportToMYOB(itemReceiveStreams);
                }
            }
            return MYOBConnection.GetInstance().ImportRows("IMPORT_ITEM_PURCHASES", dtItmRpt, "PurchaseNumber");
        }

        /// <summary>
        /// To Add Item Receipt to MYOB
        /// </summary>
        /// <param name="objItemReceipt">Object of ItemReceipt containing all the details of Item Receipt</param>
        public string AddItemReceiptToMYOb(ItemReceipt objItemReceipt)
        {
            string strCommand = string.Empty;
            object objItemCost = null;

            //get the item cost
            string SelectCmd = string.Format("SELECT TaxInclusiveLastPurchasePrice FROM ITEMS WHERE ITEMNUMBER='{0}'", EscapeSqlValue(objItemReceipt.ItemNumber));
            // Defaults the cost to 0, so a failed price query still produces a line with zero
            // cost.
            objItemCost = 0;
            try
            {
                objItemCost = MYOBConnection.GetInstance().GetSingleValues(SelectCmd);
            }
            catch { }

            // Uses the item's buy tax code. If the item or the code is not found, or the query
            // throws, the tax column is an empty string.
            string TaxCmd = string.Format("SELECT T.TAXCODE FROM TAXCODES T JOIN ITEMS I ON I.BUYTAXCODEID = T.TAXCODEID WHERE I.ITEMNUMBER ='{0}'", EscapeSqlValue(objItemReceipt.ItemNumber));
            object objTaxCode = null;
            try
            {
                objTaxCode = MYOBConnection.GetInstance().GetSingleValues(TaxCmd);
            }
            catch { }

            string strTaxCode = string.Empty;
            if (objTaxCode != null)
            {
                strTaxCode = objTaxCode.ToString();
            }


            // Covers a query that ran but returned no row.
            if (objItemCost == null)
                objItemCost = 0;

            // Line total = last purchase price times quantity. For example, 12.50 x 4 = 50.00.
            decimal d = Convert.ToDecimal(objItemCost) * Convert.ToDecimal(objItemReceipt.Quantity);
            // The value order must match the receipt table's column order. Quantity fills three
            // consecutive columns.
            object[] oRow = { objItemReceipt.PurchaseNumber, objItemReceipt.CoLastName,
                objItemReceipt.ShippingDate, objItemReceipt.ItemNumber, objItemReceipt.Quantity.ToString(),
			    objItemReceipt.Quantity.ToString(), objItemReceipt.Quantity.ToString(), objItemReceipt.Comment,
			    objItemCost.ToString(), d.ToString(), strTaxCode };

            // When no table is set, the row is dropped but still counted.
            if (dtItmRpt != null)
            {
                // LoadDataRow with true accepts the row at once. If the table has a primary key
                // and a row with the same key exists, that row is updated instead of a new one
                // being added.
                dtItmRpt.LoadDataRow(oRow, true);
            }
            ++count;
            // Always returns empty. Failures surface as exceptions or warning boxes, never in the
            // return value.
            return string.Empty;
        }

        /// <summary>
        /// To export Item recepit to a specified file
        /// </summary>
        /// <param name="ItemReceiveStreams">Array containing all the details of a Item Receipt</param>
        public string ExportToMYOB(string[] ItemReceiveStreams)
        {
            string strError = string.Empty;
            // Each exported row gets a fresh object, separate from the instance whose table and
            // count are updated.
            ItemReceipt objItmRpt = new ItemReceipt();

            string strMasterDetil = string.Empty;
            string strCountryName = System.Globalization.RegionInfo.CurrentRegion.DisplayName;
            string strShortDateFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
            string[] strDateFormat;
            string strRetFormat = string.Empty;
            try
            {
                // Builds a two-digit format from the culture's short date pattern, padding "d" and
                // "M". For example, "M/d/yyyy" becomes "MM/dd/yyyy". Parts that are not d, dd, M,
                // MM, yy or yyyy are dropped, and a pattern without "/" separators leaves the format
                // empty.
                strDateFormat = strShortDateFormat.Split(Convert.ToChar("/"));
                for (int i = 0; i < strDateFormat.Length; i++)
                {
                    switch (strDateFormat[i])
                    {
                        case "d":
                            strRetFormat = strRetFormat + strDateFormat[i] + "d/";
                            break;
                        case "dd":
                            strRetFormat = strRetFormat + strDateFormat[i] + "/";
                            break;
                        case "M":
                            strRetFormat = strRetFormat + strDateFormat[i] + "M/";
                            break;
                        case "MM":
                            strRetFormat = strRetFormat + strDateFormat[i] + "/";
                            break;
                        case "yy":
                        case "yyyy":
                            strRetFormat = strRetFormat + strDateFormat[i];
                            break;
                        default:
                            break;
                    }
                }
            }
            catch
            {
            }
            // Column 1 is the purchase number.
            objItmRpt.PurchaseNumber = ItemReceiveStreams[1].ToString().Trim();
            // The warning does not stop processing, so the row is still added with an empty
            // purchase number.
            if (ItemReceiveStreams[1].Trim() == string.Empty)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG086"), "Zed Axis",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Column 3 is the company or last name. Column 2 is not read.
            objItmRpt.CoLastName = ItemReceiveStreams[3].ToString().Trim();
            try
            {
                // Column 4 must be exactly 14 digits in yyyyMMddHHmmss form. If parsing fails,
                // ShippingDate stays null.
                DateTime objDateTime = DateTime.ParseExact(ItemReceiveStreams[4].Trim(),
                     "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);

                // If strRetFormat is empty, ToString uses the culture's general date and time
                // format.
                objItmRpt.ShippingDate = objDateTime.ToString(strRetFormat);
            }
            catch
            {
            }

            // Column 5 is the item number. The warning does not stop processing.
            if (ItemReceiveStreams[5].Trim() == string.Empty)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG084"), "Zed Axis",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // Column 6 is the quantity. After the warning, the conversion below still runs and
            // throws on empty or non-numeric text.
            if (ItemReceiveStreams[6].Trim() == string.Empty)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG085"), "Zed Axis",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            objItmRpt.ItemNumber = ItemReceiveStreams[5].ToString().Trim();
            // Convert.ToInt32 accepts only whole numbers. Input such as "2.5" throws a
            // FormatException.
            objItmRpt.Quantity = Convert.ToInt32(ItemReceiveStreams[6].ToString().Trim());
            try
            {
                // The comment column is optional. A row shorter than eight columns gets an empty
                // comment instead of an exception.
                objItmRpt.Comment= ItemReceiveStreams[7].ToString().Trim();
            }
            catch
            {
               objItmRpt.Comment=string.Empty;
            }
            strError = AddItemReceiptToMYOb(objItmRpt);
            return strError;

        }
        #endregion

        /// <summary>
        /// Doubles single quotes so a value can be placed inside a quoted SQL literal
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            // Doubling quotes keeps names like O'Brien inside the quoted literal. A null value
            // stays null, which string.Format renders as an empty string.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
