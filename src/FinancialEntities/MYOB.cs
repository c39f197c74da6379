/*
 * Turns a pipe-delimited, newline-separated sales export into rows for an accounting database's
 * import tables, creating missing customer cards and items along the way. Parse skips the first
 * line and sends each row tagged eBay1 or eBay2 to ExportToMYOB. It then calls
 * AddInvoiceReceiveToMYOb once to build and run the sale insert. ExportToMYOB writes header values
 * (customer, invoice number, dates, address, freight) into the shared instance from GetInstance,
 * but adds line items to the running instance's myobItems, so Parse must run on that shared
 * instance for the items to be written. GetItemCustomFields and CreateMYOBItem read and write
 * Length, Width and Height values held in an item's three custom list slots.
 */
using System;
using System.Data;
using BriveVel;
using System.Collections.ObjectModel;

namespace FinancialEntities
{
    /// <summary>
    /// Holds one invoice's header values between ExportToMYOB and AddInvoiceReceiveToMYOb, as
    /// strings placed straight into quoted SQL literals, with single quotes already removed or
    /// doubled when ExportToMYOB stores them.
    /// </summary>
    public class MYOB
    {
        /// <summary>
        /// Null when auto numbering is on; otherwise field 3 of a header row with quotes removed.
        /// </summary>
        private string invoiceNumber;
        /// <summary>
        /// Field 1 of the header row, kept as text.
        /// </summary>
        private string amountPaid;
        /// <summary>
        /// Field 2 of the header row with quotes removed; it goes into the CustomersNumber column.
        /// </summary>
        private string customersNumber;
        /// <summary>
        /// The card id returned by CreateCustomerByLastName, which is empty when that lookup
        /// failed.
        /// </summary>
        private string customercardID;
        /// <summary>
        /// Formatted with the pattern ExportToMYOB builds from the current culture's short date
        /// pattern.
        /// </summary>
        private string saleDate;
        private string shippingDate;
        private string paymentMethod;
        private string shipVia;
        /// <summary>
        /// addressLine2 joins fields 8 and 9 with a comma, addressLine3 joins fields 10 to 12, and
        /// addressLine4 is field 13 with quotes doubled rather than removed.
        /// </summary>
        private string addressLine1;
        private string addressLine2;
        private string addressLine3;
        private string addressLine4;
        /// <summary>
        /// Field 18 when non-empty, else field 15 when non-empty, else null.
        /// </summary>
        private string freightIncTaxAmount;

        /// <summary>
        /// Lazily created by GetInstance and not replaced afterwards, so its header fields carry
        /// over between calls until ExportToMYOB clears them for a new header row.
        /// </summary>
        private static MYOB m_MYOB;

        /// <summary>
        /// Line items for the current invoice in order of arrival; AddInvoiceReceiveToMYOb reads
        /// the list and clears it when done.
        /// </summary>
        Collection<MYOBItems> myobItems = new Collection<MYOBItems>();

        /// <summary>
        /// Builds the multi-line INSERT: the first item gives the full statement head and later
        /// items append value tuples.
        /// </summary>
        private string newQuery = string.Empty;
        string strInvoiceReceiveQuery = string.Empty;
        /// <summary>
        /// Position counter used by AddInvoiceReceiveToMYOb. It is set to 1 before its loop, so the
        /// first multi-line item starts newQuery and later ones append to it.
        /// </summary>
        int lineCount;
        int num = 0;

        public string InvoiceNumber
        {
            get { return invoiceNumber; }
            set { invoiceNumber = value; }
        }
        public string AmountPaid
        {
            get { return amountPaid; }
            set { amountPaid = value; }
        }
        public string CustomersNumber
        {
            get { return customersNumber; }
            set { customersNumber = value; }
        }
        public string CustomersCardID
        {
            get { return customercardID; }
            set { customercardID = value; }
        }
        public string SaleDate
        {
            get { return saleDate; }
            set { saleDate = value; }
        }
        public string ShippingDate
        {
            get { return shippingDate; }
            set { shippingDate = value; }
        }
        public string PaymentMethod
        {
            get { return paymentMethod; }
            set { paymentMethod = value; }
        }
        public string ShipVia
        {
            get { return shipVia; }
            set { shipVia = value; }
        }

        public MYOB()
        {

        }

        /// <summary>
        /// Returns the shared instance, creating it on the first call.
        /// </summary>
        public static MYOB GetInstance()
        {
            if (m_MYOB == null)
            {
                m_MYOB = new MYOB();
            }

            return m_MYOB;
        }

        string itemMapping;
        /// <summary>
        /// Item number used for the payment-fee line built from field 21 of a header row.
        /// AddInvoiceReceiveToMYOb resets it to empty, so it must be set again before each Parse
        /// for a fee line to appear.
        /// </summary>
        public string ItemMapping
        {
            get { return itemMapping; }
            set { itemMapping = value; }
        }

        /// <summary>
        /// Walks the content line by line and returns the status text from the final insert plus a
        /// newline. Each line is split on '|', and only lines whose first field trims to eBay1 or
        /// eBay2 are passed on; other lines are ignored. Example: for "hdr\neBay1|...\neBay1|..."
        /// the first line is skipped and both later lines reach ExportToMYOB.
        /// </summary>
        public string Parse(string attachmentContent)
        {
            string invoiceReceipt = string.Empty;
            // Skips the first line. With no newline at all, IndexOf returns -1, start becomes 0,
            // and the whole text is treated as one row.
            int start = attachmentContent.IndexOf("\n") + "\n".Length;
            int index = 0;
            index = attachmentContent.IndexOf("\n", start);
            // A last line without a trailing newline ends at the string end.
            index = index == -1 ? attachmentContent.Length : index;

            MYOB objInvoiceReceive = new MYOB();

            objInvoiceReceive.myobItems = new Collection<MYOBItems>();
            // Resets this instance's per-run counters and query text before any row is read.
            lineCount = 0;
            newQuery = string.Empty;
            strInvoiceReceiveQuery = string.Empty;
            num = 0;
            // The break below stops the loop after the last line, so a trailing newline does not
            // produce an empty extra row; without one, index reaches the length and start passes
            // it.
            while (index <= attachmentContent.Length)
            {
                // Fields keep surrounding spaces and any carriage return; later code trims each
                // field it reads.
                string[] eBaySalesStreams = attachmentContent.Substring(start, index - start).Split("|".ToCharArray());

                // Both tags take the same path; ExportToMYOB tells header rows and item rows apart
                // by field count, not by tag.
                if (eBaySalesStreams[0].Trim().Equals("eBay1"))
                {
                    ExportToMYOB(eBaySalesStreams);
                }

                if (eBaySalesStreams[0].Trim().Equals("eBay2"))
                {
                    ExportToMYOB(eBaySalesStreams);
                }

                start = index + "\n".Length;
                if (start >= attachmentContent.Length) break;
                index = attachmentContent.IndexOf("\n", start);
                index = index == -1 ? attachmentContent.Length : index;
            }
            // Runs once after all rows, so the insert uses the header values left by the last
            // header row together with every item collected. It reads the items of the GetInstance
            // object, which are the ones gathered above only when Parse was called on that same
            // object.
            invoiceReceipt = AddInvoiceReceiveToMYOb(MYOB.GetInstance());
            invoiceReceipt += "\n";
            return invoiceReceipt;
        }


        /// <summary>
        /// Makes sure a customer card exists whose identification equals field 2 of a header row,
        /// and returns that card id. When the count query returns 0, a card is queued in
        /// IMPORT_CUSTOMER_CARDS with field 2 as both last name and card id, an empty first name
        /// and four address lines. A non-zero count returns field 2 without inserting. A null count
        /// returns an empty string, and any exception also yields an empty string.
        /// </summary>
        public string CreateCustomerByLastName(string[] stream)
        {
            try
            {
                #region Customer
                // Single quotes are doubled so the value fits inside the quoted literal.
                object countNumber = MYOBEntities.MYOBConnection.GetInstance().GetSingleValues(string.Format("SELECT Count(*) FROM CUSTOMERS WHERE CardIdentification ='{0}'", stream[2].Trim().Replace("'", "''")));
                string customerNumber = string.Empty;
                string name = stream[2].Trim();
                string address1 = stream[6].Trim();
                // Address lines are built the same way as in ExportToMYOB; e.g. fields 8 and 9
                // holding "A" and "B" give "A,B".
                string address2 = stream[8].Trim() + "," + stream[9].Trim(); ;
                string address3 = stream[10].Trim() + "," + stream[11].Trim() + "," + stream[12].Trim();
                string address4 = stream[13].Trim();

                if (countNumber != null)
                {
                    // The count comes back as an object, so it is compared as text.
                    if (countNumber.ToString() == "0")
                    {
                        customerNumber = stream[2].Trim();
                        string queryCustomer = string.Format("INSERT INTO IMPORT_CUSTOMER_CARDS (CoLastName,FirstName,CardId,Address1AddressLine1,Address1AddressLine2,Address1AddressLine3,Address1AddressLine4) VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}')",
                                                                               customerNumber.Replace("'", "''"), string.Empty, customerNumber.Replace("'", "''"), address1.Replace("'", "''"), address2.Replace("'", "''"), address3.Replace("'", "''"), address4.Replace("'", "''"));
                        MYOBEntities.MYOBConnection.GetInstance().MYOBExecuteNonQuery(queryCustomer);
                        return customerNumber;
                    }
                    else
                    {
                        customerNumber = stream[2].Trim();
                        return customerNumber;
                    }
                }
                else
                {
                    return customerNumber;
                }

                #endregion
            }
            catch  
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Handles one row. Rows with more than 7 fields are header rows: they clear the shared
        /// header values, fill them from the row, create the customer if needed, and may add a
        /// payment-fee line. Rows with exactly 7 fields are item rows: they create the item when it
        /// is not found and add an invoice line. Rows with fewer than 7 fields do nothing, and any
        /// exception ends the row silently.
        /// </summary>
        public void ExportToMYOB(string[] eBaySalesStreams)
        {
            try
            {
                string dateSeperator = string.Empty;
                string dateFormat = System.Globalization.RegionInfo.CurrentRegion.DisplayName;
                string shortDatePattern = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;

                try
                {
                    // Builds a .NET format string from the culture's short date pattern, padding
                    // single-letter day and month to two letters. Example: "d/MM/yyyy" splits to
                    // d, MM, yyyy and gives "dd/MM/yyyy"; "M/d/yyyy" gives "MM/dd/yyyy". Parts not
                    // matched, such as a two-digit year or a pattern not separated by '/', are
                    // left out, and an empty result makes ToString use its default format.
                    string[] arrShortDatePattern = shortDatePattern.Split(Convert.ToChar("/"));

                    for (int countsh = 0; countsh < arrShortDatePattern.Length; countsh++)
                    {
                        switch (arrShortDatePattern[countsh])
                        {
                            case "d": dateSeperator = dateSeperator + arrShortDatePattern[countsh] + "d/";
                                break;
                            case "dd": dateSeperator = dateSeperator + arrShortDatePattern[countsh] + "/";
                                break;
                            case "M": dateSeperator = dateSeperator + arrShortDatePattern[countsh] + "M/";
                                break;
                            case "MM": dateSeperator = dateSeperator + arrShortDatePattern[countsh] + "/";
                                break;
                            case "yyyy": dateSeperator = dateSeperator + arrShortDatePattern[countsh];
                                break;
                        }
                    }
                }
                catch
                {
                }

                // Header row. Fields used: 1 amount paid, 2 customer, 3 invoice number, 4 sale
                // date, 5 ship date, 6 and 8 to 13 address, 15 and 18 freight, 21 payment fee. A
                // row too short for fields 6 to 18 stops at the first missing index, and the outer
                // catch ends it with the values set so far kept; a missing field 21 only skips the
                // fee line.
                if (eBaySalesStreams.Length > 7)
                {
                    #region Clearing MYOB Instances
                    // Clears values left by an earlier header row so that a field this row does
                    // not set cannot carry over; PaymentMethod and ShipVia are not cleared here.
                    MYOB.GetInstance().addressLine1 = null;
                    MYOB.GetInstance().addressLine2 = null;
                    MYOB.GetInstance().addressLine3 = null;
                    MYOB.GetInstance().addressLine4 = null;
                    MYOB.GetInstance().AmountPaid = null;
                    MYOB.GetInstance().customersNumber = null;
                    MYOB.GetInstance().CustomersCardID = null;
                    MYOB.GetInstance().InvoiceNumber = null;
                    MYOB.GetInstance().SaleDate = null;
                    MYOB.GetInstance().ShippingDate = null;
                    MYOB.GetInstance().freightIncTaxAmount = null;
                    strInvoiceReceiveQuery = string.Empty;
                    lineCount = 0;
                    #endregion

                    #region Line1
                    MYOB.GetInstance().AmountPaid = eBaySalesStreams[1].Trim();

                    // An empty customer field leaves CustomersNumber and CustomersCardID null, as
                    // cleared above.
                    if (eBaySalesStreams[2].Trim() != string.Empty)
                    {
                        string customerNumber = CreateCustomerByLastName(eBaySalesStreams);
                        // The address update is optional and its failures are ignored, so a failed
                        // update does not stop the invoice.
                        if (CommonUtilities.GetInstance().IsUpdateAddress)
                        {
                            try
                            {
                                CommonUtilities.GetInstance().UpdateMYOBEbayCustomerAddressDetails(eBaySalesStreams,customerNumber);
                            }
                            catch
                            {
                            }
                        }
                        MYOB.GetInstance().CustomersNumber = eBaySalesStreams[2].Trim().Replace("'", string.Empty);
                        MYOB.GetInstance().CustomersCardID = customerNumber;
                    }
                    // With auto numbering on, the invoice number stays null instead of taking
                    // field 3.
                    if (CommonUtilities.GetInstance().IsAutoNumbering)
                    {
                        MYOB.GetInstance().InvoiceNumber = null;
                    }
                    else
                    {
                        MYOB.GetInstance().InvoiceNumber = eBaySalesStreams[3].Trim().Replace("'", string.Empty);
                    }
                    try
                    {
                        if (eBaySalesStreams[4].Trim() != string.Empty)
                        {
                            DateTime saleDate = new DateTime();
                            // If parsing fails, saleDate stays at DateTime.MinValue, and that
                            // value is formatted and stored; the ship date below behaves the same.
                            DateTime.TryParse(eBaySalesStreams[4].Trim(), out saleDate);
                            MYOB.GetInstance().SaleDate = saleDate.ToString(dateSeperator);
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        if (eBaySalesStreams[5].Trim() != string.Empty)
                        {
                            DateTime shippingDate = new DateTime();
                            DateTime.TryParse(eBaySalesStreams[5].Trim(), out shippingDate);
                            MYOB.GetInstance().ShippingDate = shippingDate.ToString(dateSeperator);
                        }
                    }
                    catch
                    {
                    }
                    MYOB.GetInstance().addressLine1 = eBaySalesStreams[6].Trim().Replace("'", string.Empty);
                    MYOB.GetInstance().addressLine2 = eBaySalesStreams[8].Trim().Replace("'", string.Empty) + "," + eBaySalesStreams[9].Trim().Replace("'", string.Empty);
                    MYOB.GetInstance().addressLine3 = eBaySalesStreams[10].Trim().Replace("'", string.Empty) + "," + eBaySalesStreams[11].Trim().Replace("'", string.Empty) + "," + eBaySalesStreams[12].Trim().Replace("'", string.Empty);
                    // Unlike the other address lines, quotes here are doubled instead of removed.
                    MYOB.GetInstance().addressLine4 = eBaySalesStreams[13].Trim().Replace("'", "''");

                    // Field 18 is checked after field 15, so it wins when both are non-empty; e.g.
                    // 15 = "5.00" and 18 = "7.50" store "7.50".
                    if (eBaySalesStreams[15].Trim() != string.Empty)
                    {
                        MYOB.GetInstance().freightIncTaxAmount = eBaySalesStreams[15].Trim().Replace("'", string.Empty);
                    }
                    if (eBaySalesStreams[18].Trim() != string.Empty)
                    {
                        MYOB.GetInstance().freightIncTaxAmount = eBaySalesStreams[18].Trim().Replace("'", string.Empty);
                    }
                    #endregion

                    #region Line2(Other Charges)

                    #region PayPal

                    try
                    {
                        // Field 21 is a payment fee. A non-zero number becomes one extra line of
                        // quantity 1, priced at the fee and using the ItemMapping item number.
                        if (eBaySalesStreams[21].Trim() != string.Empty)
                        {
                            try
                            {
                                double paymentFee = 0;


                                // Non-numeric text or zero adds no line; TryParse reads the number
                                // using the current culture.
                                if (Double.TryParse(eBaySalesStreams[21].Trim(), out paymentFee))
                                {
                                    if (paymentFee != 0)
                                    {
                                        if (itemMapping != string.Empty)
                                        {
                                            MYOBItems value = new MYOBItems();

                                            value.ItemNumber = itemMapping;
                                            value.Quantity = "1";
                                            value.IncTaxPrice = paymentFee.ToString();
                                            value.IncTaxAmount = paymentFee.ToString();

                                            // Added to this instance's list, not the shared one,
                                            // like the item rows below.
                                            myobItems.Add(value);
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    catch
                    {
                    }
                    #endregion
                    #endregion
                }

                // Item row: field 3 is the item number, 4 the description, 5 the quantity and 6
                // the price.
                if (eBaySalesStreams.Length == 7)
                {
                    #region  Line 3
                    MYOBItems objInvoiceReceiptItems = new MYOBItems();
                    // Without an item number, the line still gets its description, quantity and
                    // price, but ItemNumber stays null.
                    if (eBaySalesStreams[3].Trim() != string.Empty)
                    {
                        eBaySalesStreams[3] = eBaySalesStreams[3].Trim().Replace("'", string.Empty);
                        // Quotes are stripped from field 3 in the array itself, so the item number
                        // used in the insert and the one stored on the line match.
                        object itemCount = MYOBEntities.MYOBConnection.GetInstance().GetSingleValues(string.Format("SELECT Count(*) FROM ITEMS WHERE ITEMNUMBER='{0}'", eBaySalesStreams[3].Trim()));

                        // Creates the item only when the count is 0; a null count takes the else
                        // branch, which creates it as well.
                        if (itemCount != null)
                        {
                            if (itemCount.ToString() == "0")
                            {
                                #region CreateItem
                                MYOBEntities.MYOBAccounts objAccounts = new MYOBEntities.MYOBAccounts();
                                // Account settings name the income, expense and asset accounts.
                                // Each name is looked up to an account number with dashes removed,
                                // e.g. "4-1000" becomes "41000"; an empty name or a missing
                                // account leaves an empty value.
                                objAccounts = objAccounts.GetMYOBAccountsSettings();

                                object tmpMYOBIncomeAccountID = null;
                                object tmpMYOBExpenseAccountID = null;
                                object tmpMYOBAssetAccountID = null;

                                if (objAccounts.IncomeAccount != string.Empty)
                                {
                                    tmpMYOBIncomeAccountID = MYOBEntities.MYOBConnection.GetInstance().GetSingleValues(string.Format("SELECT ACCOUNTNUMBER FROM ACCOUNTS WHERE ACCOUNTNAME = '{0}'", objAccounts.IncomeAccount));
                                    if (tmpMYOBIncomeAccountID != null && tmpMYOBIncomeAccountID.ToString() != string.Empty)
                                    {
                                        tmpMYOBIncomeAccountID = tmpMYOBIncomeAccountID.ToString().Replace("-", string.Empty);
                                    }
                                }
                                if (objAccounts.ExpenseAccount != string.Empty)
                                {
                                    tmpMYOBExpenseAccountID = MYOBEntities.MYOBConnection.GetInstance().GetSingleValues(string.Format("SELECT ACCOUNTNUMBER FROM ACCOUNTS WHERE ACCOUNTNAME = '{0}'", objAccounts.ExpenseAccount));
                                    if (tmpMYOBExpenseAccountID != null && tmpMYOBExpenseAccountID.ToString() != string.Empty)
                                    {
                                        tmpMYOBExpenseAccountID = tmpMYOBExpenseAccountID.ToString().Replace("-", string.Empty);
                                    }
                                }
                                if (objAccounts.AssetAccount != string.Empty)
                                {
                                    tmpMYOBAssetAccountID = MYOBEntities.MYOBConnection.GetInstance().GetSingleValues(string.Format("SELECT ACCOUNTNUMBER FROM ACCOUNTS WHERE ACCOUNTNAME = '{0}'", objAccounts.AssetAccount));
                                    if (tmpMYOBAssetAccountID != null && tmpMYOBAssetAccountID.ToString() != string.Empty)
                                    {
                                        tmpMYOBAssetAccountID = tmpMYOBAssetAccountID.ToString().Replace("-", string.Empty);
                                    }
                                }


                                string quantity = string.Empty;




                                // The local named quantity holds field 6, the price, and is
                                // written as SellingPrice; when field 6 is empty, the insert omits
                                // SellingPrice.
                                if (eBaySalesStreams[6].Trim() != string.Empty)
                                {
                                    quantity = eBaySalesStreams[6].Trim();
                                }

                                string itemName = string.Empty;
                                itemName = eBaySalesStreams[3].Trim();

                                String strInsertItems = string.Empty;
                                string desc = string.Empty;
                                // Item name and item number are both field 3; the description has
                                // its quotes removed.
                                desc = eBaySalesStreams[4].Trim().Replace("'", string.Empty);
                                if (quantity != string.Empty)
                                {
                                    strInsertItems = string.Format("INSERT INTO IMPORT_ITEMS (ITEMNUMBER,ASSETACCOUNT,INCOMEACCOUNT,EXPENSEACCOUNT,Sell,TaxCodeWhenSold,Buy,SellingPrice,ItemName,Description) VALUES('{0}','{1}','{2}','{3}','1','{4}','1','{5}','{6}','{7}')",
                                                                    eBaySalesStreams[3].Trim(), tmpMYOBAssetAccountID == null ? string.Empty : tmpMYOBAssetAccountID.ToString(),
                                                                    tmpMYOBIncomeAccountID == null ? string.Empty : tmpMYOBIncomeAccountID.ToString(), tmpMYOBExpenseAccountID == null ? string.Empty : tmpMYOBExpenseAccountID,
                                                                    objAccounts.TaxCode == null ? string.Empty : objAccounts.TaxCode, quantity, itemName, desc);
                                }
                                else
                                {
                                    strInsertItems = string.Format("INSERT INTO IMPORT_ITEMS (ITEMNUMBER,ASSETACCOUNT,INCOMEACCOUNT,EXPENSEACCOUNT,Sell,TaxCodeWhenSold,Buy,ItemName,Description) VALUES('{0}','{1}','{2}','{3}','1','{4}','1','{5}','{6}')",
                                                                    eBaySalesStreams[3].Trim(), tmpMYOBAssetAccountID == null ? string.Empty : tmpMYOBAssetAccountID.ToString(),
                                                                    tmpMYOBIncomeAccountID == null ? string.Empty : tmpMYOBIncomeAccountID.ToString(), tmpMYOBExpenseAccountID == null ? string.Empty : tmpMYOBExpenseAccountID,
                                                                    objAccounts.TaxCode == null ? string.Empty : objAccounts.TaxCode, itemName, desc);
                                }

                                // Insert failures are ignored; the line is still added with this
                                // item number.
                                try
                                {
                                    MYOBEntities.MYOBConnection.GetInstance().MYOBExecuteNonQuery(strInsertItems);
                                }
                                catch
                                {
                                }

                                #endregion
                            }
                        }
                        else
                        {
                            #region CreateItem
                            // Same creation steps as above, reached when the count query returns
                            // null.
                            MYOBEntities.MYOBAccounts objAccounts = new MYOBEntities.MYOBAccounts();
                            objAccounts = objAccounts.GetMYOBAccountsSettings();
                            object tmpMYOBIncomeAccountID = null;
                            object tmpMYOBExpenseAccountID = null;
                            object tmpMYOBAssetAccountID = null;

                            if (objAccounts.IncomeAccount != string.Empty)
                            {
                                tmpMYOBIncomeAccountID = MYOBEntities.MYOBConnection.GetInstance().GetSingleValues(string.Format("SELECT ACCOUNTNUMBER FROM ACCOUNTS WHERE ACCOUNTNAME = '{0}'", objAccounts.IncomeAccount));
                                if (tmpMYOBIncomeAccountID != null && tmpMYOBIncomeAccountID.ToString() != string.Empty)
                                {
                                    tmpMYOBIncomeAccountID = tmpMYOBIncomeAccountID.ToString().Replace("-", string.Empty);
                                }
                            }
                            if (objAccounts.ExpenseAccount != string.Empty)
                            {
                                tmpMYOBExpenseAccountID = MYOBEntities.MYOBConnection.GetInstance().GetSingleValues(string.Format("SELECT ACCOUNTNUMBER FROM ACCOUNTS WHERE ACCOUNTNAME = '{0}'", objAccounts.ExpenseAccount));
                                if (tmpMYOBExpenseAccountID != null && tmpMYOBExpenseAccountID.ToString() != string.Empty)
                                {
                                    tmpMYOBExpenseAccountID = tmpMYOBExpenseAccountID.ToString().Replace("-", string.Empty);
                                }
                            }
                            if (objAccounts.AssetAccount != string.Empty)
                            {
                                tmpMYOBAssetAccountID = MYOBEntities.MYOBConnection.GetInstance().GetSingleValues(string.Format("SELECT ACCOUNTNUMBER FROM ACCOUNTS WHERE ACCOUNTNAME = '{0}'", objAccounts.AssetAccount));
                                if (tmpMYOBAssetAccountID != null && tmpMYOBAssetAccountID.ToString() != string.Empty)
                                {
                                    tmpMYOBAssetAccountID = tmpMYOBAssetAccountID.ToString().Replace("-", string.Empty);
                                }
                            }

                            string quantity = string.Empty;




                            if (eBaySalesStreams[6].Trim() != string.Empty)
                            {
                                quantity = eBaySalesStreams[6].Trim();
                            }

                            string itemName = string.Empty;
                            itemName = eBaySalesStreams[3].Trim();
                            String strInsertItems = string.Empty;
                            string desc = string.Empty;
                            desc = eBaySalesStreams[4].Trim().Replace("'", string.Empty);

                            if (quantity != string.Empty)
                            {
                                strInsertItems = string.Format("INSERT INTO IMPORT_ITEMS (ITEMNUMBER,ASSETACCOUNT,INCOMEACCOUNT,EXPENSEACCOUNT,Sell,TaxCodeWhenSold,Buy,SellingPrice,ItemName,Description) VALUES('{0}','{1}','{2}','{3}','1','{4}','1','{5}','{6}','{7}')",
                                                               eBaySalesStreams[3].Trim(), tmpMYOBAssetAccountID == null ? string.Empty : tmpMYOBAssetAccountID.ToString(),
                                                               tmpMYOBIncomeAccountID == null ? string.Empty : tmpMYOBIncomeAccountID.ToString(), tmpMYOBExpenseAccountID == null ? string.Empty : tmpMYOBExpenseAccountID,
                                                               objAccounts.TaxCode == null ? string.Empty : objAccounts.TaxCode, quantity, itemName, desc);
                            }
                            else
                            {
                                strInsertItems = string.Format("INSERT INTO IMPORT_ITEMS (ITEMNUMBER,ASSETACCOUNT,INCOMEACCOUNT,EXPENSEACCOUNT,Sell,TaxCodeWhenSold,Buy,ItemName,Description) VALUES('{0}','{1}','{2}','{3}','1','{4}','1','{5}','{6}')",
                                                               eBaySalesStreams[3].Trim(), tmpMYOBAssetAccountID == null ? string.Empty : tmpMYOBAssetAccountID.ToString(),
                                                               tmpMYOBIncomeAccountID == null ? string.Empty : tmpMYOBIncomeAccountID.ToString(), tmpMYOBExpenseAccountID == null ? string.Empty : tmpMYOBExpenseAccountID,
                                                               objAccounts.TaxCode == null ? string.Empty : objAccounts.TaxCode, itemName, desc);
                            }
                            try
                            {

                                MYOBEntities.MYOBConnection.GetInstance().MYOBExecuteNonQuery(strInsertItems);
                            }
                            catch
                            {
                            }

                            #endregion
                        }
                        // Set only when field 3 was non-empty.
                        objInvoiceReceiptItems.ItemNumber = eBaySalesStreams[3].Trim().Replace("'", string.Empty);
                    }
                    objInvoiceReceiptItems.Description = eBaySalesStreams[4].Trim().Replace("'", string.Empty);
                    // Quantity and price stay text here; AddInvoiceReceiveToMYOb converts them to
                    // decimal.
                    objInvoiceReceiptItems.Quantity = eBaySalesStreams[5].Trim().Replace("'", string.Empty);
                    objInvoiceReceiptItems.IncTaxPrice = eBaySalesStreams[6].Trim().Replace("'", string.Empty);
                    myobItems.Add(objInvoiceReceiptItems);
                    #endregion
                }
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Turns the collected lines into IMPORT_ITEM_SALES rows and returns the joined results of
        /// the executed statements plus any per-line error messages. A single line is inserted at
        /// once with the header values. With several lines, the first carries the header values and
        /// the rest carry only the invoice number, all joined into one statement that runs after
        /// the loop. Afterwards the item list and itemMapping are cleared, so each call uses up
        /// what was collected.
        /// </summary>
        public string AddInvoiceReceiveToMYOb(MYOB objInvoiceReceive)
        {
            string strInvoiceReceipt = string.Empty;
            string strInvoiceReceiveItems = string.Empty;
            string result = string.Empty;

            lineCount = 0;
            // With no lines, nothing is executed and result stays empty, though the list and
            // mapping are still cleared below.
            if (objInvoiceReceive.myobItems.Count > 0)
            {
                // Starts at 1 so the first multi-line item takes the branch that writes the
                // statement head.
                lineCount++;
                foreach (MYOBItems objItems in objInvoiceReceive.myobItems)
                {
                    object price = (object)0, taxRate = null, taxCodeID = null, taxCode = null;
                    decimal tmpIncTaxPrice = (decimal)0, tmpIncTaxTotal = (decimal)0, tmpExTaxPrice = (decimal)0, tmpExTaxTotal = (decimal)0, tmpGSTAmt = (decimal)0;

                    try
                    {
                        // Price and tax code come from the stored item; a line whose item number
                        // is not found falls back to its own price.
                        string sqlPriceQry = string.Format("SELECT BaseSellingPrice FROM ITEMS WHERE ITEMNUMBER='{0}'", objItems.ItemNumber);
                        price = MYOBEntities.MYOBConnection.GetInstance().GetSingleValues(sqlPriceQry);


                        string sqlTaxCodeID = string.Format("SELECT SellTaxCodeID FROM ITEMS WHERE ITEMNUMBER='{0}'", objItems.ItemNumber);
                        taxCodeID = MYOBEntities.MYOBConnection.GetInstance().GetSingleValues(sqlTaxCodeID);

                        // The tax code id leads to the tax code, which leads to its percentage
                        // rate.
                        string sqlTaxCode = string.Format("SELECT TaxCode FROM TAXCODES WHERE TAXCODEID='{0}'", taxCodeID);
                        taxCode = MYOBEntities.MYOBConnection.GetInstance().GetSingleValues(sqlTaxCode);

                        string sqlTaxRate = string.Format("SELECT TaxPercentageRate FROM TAXCODES WHERE TAXCODE='{0}'", taxCode);
                        taxRate = MYOBEntities.MYOBConnection.GetInstance().GetSingleValues(sqlTaxRate);

                        // Fallback when the item has no stored selling price.
                        if (price == null)
                            price = objItems.IncTaxPrice;

                        // The tax-inclusive total is quantity times the line's own price, not the
                        // stored price; e.g. quantity "2" and price "110" give 220.
                        tmpIncTaxTotal = System.Convert.ToDecimal(objItems.Quantity) * System.Convert.ToDecimal(objItems.IncTaxPrice);

                        // Tax-exclusive values come from dividing out the rate: with rate 10, 220
                        // * 100/110 rounds to 200.00 and the GST amount is 20. tmpIncTaxPrice
                        // receives the stored price with tax removed, e.g. 110 becomes 100.00.
                        // Without a rate these values stay 0.
                        if (taxRate != null)
                        {
                            decimal tmpTaxRate = System.Convert.ToDecimal(taxRate);

                            tmpIncTaxPrice = System.Convert.ToDecimal(price) * (100 / (100 + tmpTaxRate));
                            tmpExTaxTotal = System.Convert.ToDecimal(tmpIncTaxTotal) * (100 / (100 + tmpTaxRate));

                            tmpIncTaxPrice = Math.Round(tmpIncTaxPrice, 2);
                            tmpExTaxTotal = Math.Round(tmpExTaxTotal, 2);

                            tmpGSTAmt = tmpIncTaxTotal - tmpExTaxTotal;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing line, such as one with a non-numeric quantity, is reported in
                        // result and skipped; later lines still run.
                        result += ex.Message + "\n";
                        continue;
                    }
                    // Single-line invoice: it is executed immediately, and newQuery is emptied so
                    // the step after the loop runs nothing.
                    if (objInvoiceReceive.myobItems.Count == 1)
                    {
                        strInvoiceReceipt = string.Format("INSERT INTO IMPORT_ITEM_SALES(AddressLine1,AddressLine2,AddressLine3,AddressLine4,CardID,InvoiceNumber,SaleDate,CustomersNumber,ItemNumber,Description,Quantity,ShippingDate,SaleStatus,Inclusive,IncTaxPrice,TaxCode,FreightIncTaxAmount,IncTaxTotal,ExTaxPrice,ExTaxTotal,GSTAmount,FreightTaxCode) VALUES('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}','I','1','{12}','GST','{13}','{14}','{15}','{16}','{18}','GST')",
                               objInvoiceReceive.addressLine1, objInvoiceReceive.addressLine2, objInvoiceReceive.addressLine3, objInvoiceReceive.addressLine4, objInvoiceReceive.CustomersCardID, objInvoiceReceive.InvoiceNumber, objInvoiceReceive.SaleDate, objInvoiceReceive.CustomersNumber, objItems.ItemNumber, objItems.Description,
                               objItems.Quantity.ToString(), objInvoiceReceive.ShippingDate, price, objInvoiceReceive.freightIncTaxAmount, tmpIncTaxTotal, tmpIncTaxPrice, tmpExTaxTotal, tmpExTaxPrice, tmpGSTAmt);
                        result += MYOBEntities.MYOBConnection.GetInstance().MYOBExecuteNonQuery(strInvoiceReceipt);

                        strInvoiceReceiveItems = string.Empty;
                        newQuery = string.Empty;
                    }
                    else
                    {

                        strInvoiceReceipt = string.Empty;
                        if (lineCount == 1)
                        {

                            // The first line of a multi-line invoice starts the statement with the
                            // full header values.
                            newQuery = string.Format("INSERT INTO IMPORT_ITEM_SALES(AddressLine1,AddressLine2,AddressLine3,AddressLine4,CardID,InvoiceNumber,SaleDate,CustomersNumber,ItemNumber,Description,Quantity,ShippingDate,SaleStatus,Inclusive,IncTaxPrice,TaxCode,FreightIncTaxAmount,IncTaxTotal,ExTaxPrice,ExTaxTotal,GSTAmount,FreightTaxCode) VALUES(('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}','I','1','{12}','GST','{13}','{14}','{15}','{16}','{18}','GST')",
                                objInvoiceReceive.addressLine1, objInvoiceReceive.addressLine2, objInvoiceReceive.addressLine3, objInvoiceReceive.addressLine4, objInvoiceReceive.CustomersCardID, objInvoiceReceive.InvoiceNumber, objInvoiceReceive.SaleDate, objInvoiceReceive.CustomersNumber, objItems.ItemNumber, objItems.Description,
                                objItems.Quantity.ToString(), objInvoiceReceive.ShippingDate, price, objInvoiceReceive.freightIncTaxAmount, tmpIncTaxTotal, tmpIncTaxPrice, tmpExTaxTotal, tmpExTaxPrice, tmpGSTAmt);

                        }
                        else if (lineCount > 1)
                        {
                            // Later lines leave address, card, dates, customer number and freight
                            // empty and repeat only the invoice number; e.g. three lines give the
                            // head followed by two appended tuples.
                            strInvoiceReceiveItems = string.Format("('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}','I','1','{12}','GST','{13}','{14}','{15}','{16}','{18}','GST')",
                                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, objInvoiceReceive.InvoiceNumber, string.Empty, string.Empty, objItems.ItemNumber, objItems.Description,
                                objItems.Quantity.ToString(), string.Empty, price, string.Empty, tmpIncTaxTotal, tmpIncTaxPrice, tmpExTaxTotal, tmpExTaxPrice, tmpGSTAmt);
                            newQuery = newQuery + "," + strInvoiceReceiveItems;
                        }
                        lineCount++;

                    }
                }

                if (newQuery != string.Empty)
                {
                    if (objInvoiceReceive.myobItems.Count == 1)
                    {
                        result += MYOBEntities.MYOBConnection.GetInstance().MYOBExecuteNonQuery(strInvoiceReceipt);
                    }
                    else
                    {
                        // Runs the joined statement for all lines in one call.
                        result += MYOBEntities.MYOBConnection.GetInstance().MYOBExecuteNonQuery(newQuery + ")");
                    }
                }
            }
            // Empties the shared list before the next Parse; setting the parameter to null affects
            // only this method.
            objInvoiceReceive.myobItems.Clear();
            objInvoiceReceive.itemMapping = string.Empty;
            objInvoiceReceive = null;

            return result;
        }

        /// <summary>
        /// Looks up Length, Width and Height values stored in an item's three custom fields and
        /// writes them to the ref arguments. For each slot 1 to 3, the query joins the item to that
        /// slot's custom list and keeps the row only when the list text is Length, Width or Height;
        /// the field value then goes to the matching argument. Arguments not found keep the value
        /// passed in, and nothing is set unless exactly one item matches.
        /// </summary>
        public void GetItemCustomFields(string itemName, string QBFileName, ref string length, ref string width, ref string height)
        {
            // The name is cut the same way as in CreateMYOBItem: quotes removed, then the first 30
            // characters kept; e.g. a 35-character name keeps characters 0 to 29.
            itemName = itemName.Replace("'", string.Empty);

            if (itemName.Length > 30)
            {
                itemName = itemName.Substring(0, 30);
            }

            int countItem = (int)MYOBEntities.MYOBConnection.GetInstance().GetSingleValues(string.Format("SELECT Count(*) FROM ITEMS WHERE ITEMNUMBER='{0}'", itemName));
            DataTable customList = null;
            string query = string.Empty;
            string[] ItemValues = null;

            if (countItem == 1)
            {
                for (int i = 1; i <= 3; i++)
                {
                    if (i == 1)
                    {
                        customList = null;
                        query = string.Format("SELECT C.CustomListText,I.CustomField1 FROM ITEMS I,CUSTOMLISTS C WHERE I.ITEMNUMBER = '{0}' And I.CustomList1ID = C.CustomListID And C.CustomListText in ('Length','Width','Height')", itemName);
                        customList = MYOBEntities.MYOBConnection.GetInstance().GetItemData(query);   
                    }
                    if (i == 2)
                    {
                        customList = null;
                        query = string.Format("SELECT C.CustomListText,I.CustomField2 FROM ITEMS I,CUSTOMLISTS C WHERE I.ITEMNUMBER = '{0}' And I.CustomList2ID = C.CustomListID And C.CustomListText in ('Length','Width','Height')", itemName);
                        customList = MYOBEntities.MYOBConnection.GetInstance().GetItemData(query);
                    }
                    if (i == 3)
                    {
                        customList = null;
                        query = string.Format("SELECT C.CustomListText,I.CustomField3 FROM ITEMS I,CUSTOMLISTS C WHERE I.ITEMNUMBER = '{0}' And I.CustomList3ID = C.CustomListID And C.CustomListText in ('Length','Width','Height')", itemName);
                        customList = MYOBEntities.MYOBConnection.GetInstance().GetItemData(query);
                    }
                    
                    if (customList != null)
                    {
                        // Only the first row of each result is used.
                        ItemValues = GetItemData(customList);
                        if (ItemValues != null)
                        {
                            if (ItemValues[0] != string.Empty)
                            {
                                switch (ItemValues[0])
                                {
                                    case "Length":
                                        length = ItemValues[1];
                                        break;
                                    case "Width":
                                        width = ItemValues[1];
                                        break;
                                    case "Height":
                                        height = ItemValues[1];
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Queues an item whose number and name are both the cut item name, with custom lists 1 to
        /// 3 set to Length, Width and Height and custom fields holding the given values. The three
        /// custom list definitions are inserted on each call, before the item. Null dimensions
        /// become empty strings, and quotes in them are doubled. A response other than empty or
        /// "true" is written to the error log.
        /// </summary>
        public void CreateMYOBItem(string itemName, string length, string width, string height)
        {
            string tmpLength = string.Empty;
            string tmpWidth = string.Empty;

            itemName = itemName.Replace("'", string.Empty);
            if (itemName.Length > 30)
            {
                itemName = itemName.Substring(0, 30);
            }

            // Definitions go in as item lists numbered 1 to 3, matching the order of CUSTOMLIST1
            // to CUSTOMLIST3 in the item insert below.
            MYOBEntities.MYOBConnection.GetInstance().MYOBExecuteNonQuery(string.Format("INSERT INTO IMPORT_CUSTOM_LIST (CustomListName, Type, Number) VALUES ('{0}', 'I', '{1}')", "Length", "1"));
            MYOBEntities.MYOBConnection.GetInstance().MYOBExecuteNonQuery(string.Format("INSERT INTO IMPORT_CUSTOM_LIST (CustomListName, Type, Number) VALUES ('{0}', 'I', '{1}')", "Width", "2"));
            MYOBEntities.MYOBConnection.GetInstance().MYOBExecuteNonQuery(string.Format("INSERT INTO IMPORT_CUSTOM_LIST (CustomListName, Type, Number) VALUES ('{0}', 'I', '{1}')", "Height", "3"));

            int countItem = (int)MYOBEntities.MYOBConnection.GetInstance().GetSingleValues(string.Format("SELECT Count(*) FROM ITEMS WHERE ITEMNUMBER='{0}'", itemName));

            string mGrpQuery = string.Empty;

            MYOBEntities.MYOBAccounts objAccounts = new MYOBEntities.MYOBAccounts();
            objAccounts = objAccounts.GetMYOBAccountsSettings();

            object tmpMYOBIncomeAccountID = null;
            object tmpMYOBExpenseAccountID = null;
            object tmpMYOBAssetAccountID = null;
            // Accounts are resolved the same way as in ExportToMYOB: name to account number with
            // dashes removed.
            if (objAccounts.IncomeAccount != string.Empty)
            {
                tmpMYOBIncomeAccountID = MYOBEntities.MYOBConnection.GetInstance().GetSingleValues(string.Format("SELECT ACCOUNTNUMBER FROM ACCOUNTS WHERE ACCOUNTNAME = '{0}'", objAccounts.IncomeAccount));
                if (tmpMYOBIncomeAccountID != null && tmpMYOBIncomeAccountID.ToString() != string.Empty)
                {
                    tmpMYOBIncomeAccountID = tmpMYOBIncomeAccountID.ToString().Replace("-", string.Empty);
                }
            }
            if (objAccounts.ExpenseAccount != string.Empty)
            {
                tmpMYOBExpenseAccountID = MYOBEntities.MYOBConnection.GetInstance().GetSingleValues(string.Format("SELECT ACCOUNTNUMBER FROM ACCOUNTS WHERE ACCOUNTNAME = '{0}'", objAccounts.ExpenseAccount));
                if (tmpMYOBExpenseAccountID != null && tmpMYOBExpenseAccountID.ToString() != string.Empty)
                {
                    tmpMYOBExpenseAccountID = tmpMYOBExpenseAccountID.ToString().Replace("-", string.Empty);
                }
            }
            if (objAccounts.AssetAccount != string.Empty)
            {
                tmpMYOBAssetAccountID = MYOBEntities.MYOBConnection.GetInstance().GetSingleValues(string.Format("SELECT ACCOUNTNUMBER FROM ACCOUNTS WHERE ACCOUNTNAME = '{0}'", objAccounts.AssetAccount));
                if (tmpMYOBAssetAccountID != null && tmpMYOBAssetAccountID.ToString() != string.Empty)
                {
                    tmpMYOBAssetAccountID = tmpMYOBAssetAccountID.ToString().Replace("-", string.Empty);
                }
            }
            
            string varResponse = string.Empty;

            // Sell and Buy are both set to 1.
            varResponse = MYOBEntities.MYOBConnection.GetInstance().MYOBExecuteNonQuery(string.Format("INSERT INTO IMPORT_ITEMS (ITEMNUMBER,ITEMNAME,ASSETACCOUNT,INCOMEACCOUNT,EXPENSEACCOUNT,Sell,Buy,CUSTOMLIST1,CUSTOMLIST2,CUSTOMLIST3,CUSTOMFIELD1,CUSTOMFIELD2,CUSTOMFIELD3) VALUES ('{0}','{1}','{2}','{3}','{4}','1','1','Length','Width','Height','{5}','{6}','{7}')",
                itemName, itemName, tmpMYOBAssetAccountID == null ? string.Empty : tmpMYOBAssetAccountID.ToString(), tmpMYOBIncomeAccountID == null ? string.Empty : tmpMYOBIncomeAccountID.ToString(), tmpMYOBExpenseAccountID == null ? string.Empty : tmpMYOBExpenseAccountID.ToString(),
                (length ?? string.Empty).Replace("'", "''"), (width ?? string.Empty).Replace("'", "''"), (height ?? string.Empty).Replace("'", "''")
            ));

            if (varResponse != string.Empty && varResponse != "true")
            {
                CommonUtilities.WriteErrorLog(varResponse);
            }

            
        }

        /// <summary>
        /// Returns the first row's first two columns as text, e.g. {"Width", "12"}, or null for a
        /// null or empty table; the table must have at least two columns.
        /// </summary>
        private string[] GetItemData(DataTable dt)
        {
            if (dt == null)
            {
                return null;
            }
            if (dt.Rows.Count == 0)
            {
                return null;
            }

            string[] ItemValues = new string[2];
            for (int i = 0; i <= 1; i++)
            {
                // Columns are the list text, then the field value, matching the select order in
                // GetItemCustomFields.
                ItemValues[i] = dt.Rows[0][i].ToString();
            }

            return ItemValues;
        }
    }

    /// <summary>
    /// One invoice line held as text. Item rows fill ItemNumber, Description, Quantity and
    /// IncTaxPrice; the fee line fills ItemNumber, Quantity, IncTaxPrice and IncTaxAmount.
    /// </summary>
    public class MYOBItems
    {
        private string itemNumber;
        private string description;
        private string quantity;
        private string incTaxPrice;
        private string incTaxAmount;
        private string amountPaid;

        public string ItemNumber
        {
            get { return itemNumber; }
            set { itemNumber = value; }
        }
        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        /// <summary>
        /// Text that is not a number in the current culture makes AddInvoiceReceiveToMYOb report an
        /// error and skip the line; the same holds for IncTaxPrice.
        /// </summary>
        public string Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }
        public string IncTaxPrice
        {
            get { return incTaxPrice; }
            set { incTaxPrice = value; }
        }
        public string IncTaxAmount
        {
            get { return incTaxAmount; }
            set { incTaxAmount = value; }
        }
        public string AmountPaid
        {
            get { return amountPaid; }
            set { amountPaid = value; }
        }
    }
}
