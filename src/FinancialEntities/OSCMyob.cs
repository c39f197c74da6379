/*
 * Reads pipe-delimited sales lines from an emailed attachment and writes them into the accounting
 * database reached through MYOBConnection, inserting rows into its IMPORT_ tables. Parse walks the
 * attachment line by line and hands each tagged line to ExportToMYOB. ExportToMYOB treats a line
 * with more than nine fields as an invoice header, kept in the shared instance's fields, and a
 * line with exactly nine fields as an item, appended to myobItems; it creates missing customers
 * and items along the way. When the next header arrives, and once more at the end,
 * AddInvoiceReceiveToMYOb turns the pending items and the header into IMPORT_ITEM_SALES rows and
 * empties the list. Header fields, counters and the item list all live on one lazily created
 * instance, so a header must come before its items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BriveVel;
using MYOBEntities;

namespace FinancialEntities

{
    /// <summary>
    /// Holds the header of the invoice being built and the item lines collected for it. Only the
    /// header branch of ExportToMYOB overwrites these fields, and only AddInvoiceReceiveToMYOb
    /// drains the item list.
    /// </summary>
    public class OSCMyob
    {
        /// <summary>
        /// Header field 1 with single quotes stripped, or null when auto numbering is on; a null
        /// value is formatted into the sales insert as an empty string.
        /// </summary>
        private string invoiceNumber;
        /// <summary>
        /// Header field 11 parsed as a date and reformatted with the pattern ExportToMYOB derives
        /// from the current culture.
        /// </summary>
        private string saleDate;
        /// <summary>
        /// Header field 10 with quotes stripped; nothing in this class reads it back.
        /// </summary>
        private string paymentMethod;
        /// <summary>
        /// Header field 13, trimmed but with quotes kept.
        /// </summary>
        private string shipVia;
        /// <summary>
        /// Header field 2 with quotes stripped, the same source as the card ID.
        /// </summary>
        private string addressLine1;
        /// <summary>
        /// Header field 3; it stays null when that field is blank.
        /// </summary>
        private string addressLine2;
        /// <summary>
        /// Header fields 5, 6 and 7 joined with commas, so "Town", "State" and "2000" become
        /// "Town,State,2000".
        /// </summary>
        private string addressLine3;
        /// <summary>
        /// Header field 8 with quotes stripped.
        /// </summary>
        private string addressLine4;
        /// <summary>
        /// Header field 12 kept as text and passed through unchanged to the FreightIncTaxAmount
        /// column.
        /// </summary>
        private string freightIncTaxAmount;
        private string taxCode;
        /// <summary>
        /// Value returned by CreateCustomerByLastName for header field 2. ExportToMYOB does not
        /// clear it between invoices, so a header with an empty field 2 keeps the previous card ID.
        /// </summary>
        private string cardId;
        public string InvoiceNumber
        {
            get { return invoiceNumber; }
            set { invoiceNumber = value; }
        }
        public string SaleDate
        {
            get { return saleDate; }
            set { saleDate = value; }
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
        public string TaxCode
        {
            get { return taxCode; }
            set { taxCode = value; }
        }
        public string CardId
        {
            get { return cardId; }
            set { cardId = value; }
        }
        //Object of OSCommerce
        private static OSCMyob m_MYOB;
        /// <summary>
        /// Multi-row insert being assembled by AddInvoiceReceiveToMYOb; it is reset by Parse and at
        /// the start of every flush.
        /// </summary>
        private string newQuery = string.Empty;
        /// <summary>
        /// Cleared by Parse and by every header, but never read in this class.
        /// </summary>
        private string strInvoiceReceiveQuery = string.Empty;
        /// <summary>
        /// Position of the next item within a multi-item invoice. The flush sets it to 1 before the
        /// first item, so 1 means "write the INSERT head" and anything higher means "append a row".
        /// </summary>
        int lineCount = 0;
        int num;
        /// <summary>
        /// Item lines of the current invoice, added by the nine-field branch of ExportToMYOB and
        /// cleared at the end of AddInvoiceReceiveToMYOb.
        /// </summary>
        private Collection<MYOBItems> myobItems = new Collection<MYOBItems>();
        public OSCMyob() { }
        /// <summary>
        /// Creates the shared instance on first use and returns the same one afterwards. The parser
        /// reads and writes its state through this instance.
        /// </summary>
        public static OSCMyob GetInstance()
        {
            if (m_MYOB == null)
            {
                m_MYOB = new OSCMyob();
            }
            return m_MYOB;
        }
        /// <summary>
        /// Doubles single quotes for SQL literals, turning O'Neil into O''Neil, and passes null
        /// through. Most other values in this class have their quotes stripped instead.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #region Public methods
        /// <summary>
        /// Method to call the subroutine methods
        /// </summary>
        /// <param name="attachmentContent">Attachment contents from the mail</param>
        /// <returns></returns>
        public string Parse(string attachmentContent)
        {
            string result = string.Empty;
            // Starts just after the first newline, so the first line of the attachment is skipped.
            // If there is no newline at all, IndexOf gives -1 and the start becomes 0, so the
            // single line is parsed in full.
            int endOfLinePosition = attachmentContent.IndexOf("\n") + "\n".Length;
            int nextEndOfLinePosition = 0;
            nextEndOfLinePosition = attachmentContent.IndexOf("\n", endOfLinePosition);
            // A final line with no trailing newline ends at the end of the content.
            nextEndOfLinePosition = nextEndOfLinePosition == -1 ? attachmentContent.Length : nextEndOfLinePosition;
            // Resets the per-run counters so a previous call's partial statement cannot carry
            // over.
            lineCount = 0;
            newQuery = string.Empty;
            strInvoiceReceiveQuery = string.Empty;
            num = 0;
            // The break below is what actually ends the loop, once the start position passes the
            // end of the content.
            while (nextEndOfLinePosition <= attachmentContent.Length)
            {
                // Each line becomes an array of fields split on '|'. A trailing carriage return
                // would stay in the last field, and Trim removes it wherever a field is read.
                string[] stream = attachmentContent.Substring(endOfLinePosition,
                                                              nextEndOfLinePosition - endOfLinePosition).Split("|".
                                                                                                                 ToCharArray());
                // A header line means the previous invoice is complete, so its pending items are
                // written before ExportToMYOB overwrites the header fields. The flush reads the
                // shared instance's list while ExportToMYOB appends to this instance's list; the
                // two agree when Parse is called on the instance GetInstance returns.
                if (stream.Length > 9 && GetInstance().myobItems.Count > 0 &&
                    (stream[0].Trim().Equals("OSCommerce1") || stream[0].Trim().Equals("OSCommerce2")))
                {
                    result += AddInvoiceReceiveToMYOb(GetInstance());
                    result += "\n";
                }
                // Only lines tagged "OSCommerce1" or "OSCommerce2" are processed, and both go
                // through the same export. ExportToMYOB decides header or item from the field
                // count.
                if (stream[0].Trim().Equals("OSCommerce1"))
                {
                    ExportToMYOB(stream);
                }
                //For COD 
                if (stream[0].Trim().Equals("OSCommerce2"))
                {
                    ExportToMYOB(stream);
                }
                // Moves the start past the newline. For content "a\nb" the second pass processes
                // "b", then the start reaches 4, which is at least the length of 3, and the loop
                // stops.
                endOfLinePosition = nextEndOfLinePosition + "\n".Length;
                if (endOfLinePosition >= attachmentContent.Length)
                {
                    break;
                }
                nextEndOfLinePosition = attachmentContent.IndexOf("\n", endOfLinePosition);
                nextEndOfLinePosition = nextEndOfLinePosition == -1 ? attachmentContent.Length : nextEndOfLinePosition;
            }
            // Flushes the last invoice, which has no following header to trigger it. Each flush
            // adds its own result text followed by a newline.
            result += AddInvoiceReceiveToMYOb(GetInstance());
            result += "\n";
            return result;
        }
        /// <summary>    
        /// Method to Create a MYob Customer by the Last Name
        /// </summary>
        /// <param name="stream">Attachment streams</param>
        /// <returns></returns>
        public string CreateCustomerByLastName(string[] stream)
        {
            // Any exception, including an index error on a line with fewer than nine fields, makes
            // the method return an empty card ID.
            try
            {
                // Checks whether a customer card already exists with field 2 as its
                // identification. The result is compared as text below, so "0" means no match.
                object custID = MYOBConnection.GetInstance().GetSingleValues(
                    string.Format(@"SELECT Count(*) FROM CUSTOMERS WHERE CardIdentification ='{0}'",
                                                                                EscapeSql(stream[2].Trim())));
                string cardID = string.Empty;
                string address2 = stream[3].Trim().Replace("'", string.Empty);
                string address3 = stream[4].Trim().Replace("'", string.Empty);
                string address4 = stream[5].Trim().Replace("'", string.Empty) + ","
                                  + stream[6].Trim().Replace("'", string.Empty) +
                                  "," + stream[7].Trim().Replace("'", string.Empty);
                string FaxNumer = stream[8].Trim();
                // A null count result returns an empty card ID, and no customer is created.
                if (custID != null)
                {
                    // For a new customer, field 2 is used as both the company or last name and the
                    // card ID, with an empty first name. The trimmed field 2 is returned whether
                    // the customer was inserted or already existed.
                    if (custID.ToString() == "0")
                    {
                        cardID = stream[2].Trim();
                        string strCustomerQuery = string.Format("INSERT INTO IMPORT_CUSTOMER_CARDS (CoLastName,FirstName,CardId,Address1AddressLine1,Address1AddressLine2,Address1AddressLine3,Address1AddressLine4) VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}')",
                                                  EscapeSql(cardID), string.Empty, EscapeSql(cardID),
                                                  address2, address3, address4, EscapeSql(FaxNumer));
                        MYOBConnection.GetInstance().MYOBExecuteNonQuery(strCustomerQuery);
                        return cardID;
                    }
                    cardID = stream[2].Trim();
                    return cardID;
                }
                return cardID;
            }
            catch
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Method to export the Sales details to MYOB
        /// </summary>
        /// <param name="osCommerceSalesStreams">Streams of Sales details</param>
        /// <returns></returns>
        public void ExportToMYOB(string[] osCommerceSalesStreams)
        {
            // The outer catch swallows every failure, so a malformed line is silently dropped. Any
            // header fields assigned before the failure are kept.
            try
            {
                string strRegionEnglishDateFormat = string.Empty;
                // Rebuilds the culture's short date pattern with two-digit day and month.
                // "M/d/yyyy" becomes "MM/dd/yyyy" and "dd/MM/yyyy" stays as it is.
                string str = DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
                try
                {
                    var j = str.Split(Convert.ToChar("/"));
                    // Parts other than d, dd, M, MM and yyyy are dropped. A pattern not separated
                    // by '/', such as "yyyy-MM-dd", yields an empty format, and DateTime.ToString
                    // then falls back to the general format.
                    for (int s = 0; s < j.Length; s++)
                    {
                        switch (j[s])
                        {
                            case "d":
                                strRegionEnglishDateFormat = strRegionEnglishDateFormat + j[s] + "d" + "/";
                                break;
                            case "dd":
                                strRegionEnglishDateFormat = strRegionEnglishDateFormat + j[s] + "/";
                                break;
                            case "M":
                                strRegionEnglishDateFormat = strRegionEnglishDateFormat + j[s] + "M" + "/";
                                break;
                            case "MM":
                                strRegionEnglishDateFormat = strRegionEnglishDateFormat + j[s] + "/";
                                break;
                            case "yyyy":
                                strRegionEnglishDateFormat = strRegionEnglishDateFormat + j[s];
                                break;
                        }
                    }
                }

                catch
                {
                }

                #region Sale header details
                // Header branch. It reads fields up to index 13, so a line of 10 to 13 fields
                // throws partway through, and the outer catch discards it.
                if (osCommerceSalesStreams.Length > 9)
                {
                    // Clears the previous invoice's header values so empty fields on this line
                    // don't inherit them. CardId and TaxCode are not cleared here.
                    GetInstance().addressLine1 = null;
                    GetInstance().addressLine2 = null;
                    GetInstance().addressLine3 = null;
                    GetInstance().addressLine4 = null;
                    GetInstance().InvoiceNumber = null;
                    GetInstance().SaleDate = null;
                    GetInstance().freightIncTaxAmount = null;
                    GetInstance().PaymentMethod = null;
                    GetInstance().ShipVia = null;
                    strInvoiceReceiveQuery = string.Empty;
                    lineCount = 0;
                    {
                        GetInstance().InvoiceNumber = osCommerceSalesStreams[1].Trim().Replace("'", string.Empty);
                        // With auto numbering enabled, the invoice number is dropped and an empty
                        // value is written to the import.
                        if (BriveVel.CommonUtilities.GetInstance().IsAutoNumbering)
                        {
                            GetInstance().InvoiceNumber = null;
                        }
                        try
                        {
                            // An empty date field leaves SaleDate null.
                            if (osCommerceSalesStreams[11].Trim() != string.Empty)
                            {
                                DateTime dt = new DateTime();
                                // A failed TryParse leaves dt at DateTime.MinValue, which is then
                                // formatted as if it were the sale date.
                                DateTime.TryParse(osCommerceSalesStreams[11].Trim(), out dt);
                                GetInstance().SaleDate = dt.ToString(strRegionEnglishDateFormat);
                            }
                        }
                        catch { }
                        if (osCommerceSalesStreams[2].Trim() != string.Empty)
                        {
                            string strCustomerId = string.Empty;
                            // Creates the customer card if needed before the address update, so
                            // the update receives the card ID just returned.
                            strCustomerId = CreateCustomerByLastName(osCommerceSalesStreams);
                            // Failures while updating the customer's address are ignored, so the
                            // sale is still recorded.
                            if (BriveVel.CommonUtilities.GetInstance().IsUpdateAddress)
                            {
                                try
                                {
                                    BriveVel.CommonUtilities.GetInstance().UpdateMYOBOscCustomerAddressDetails(osCommerceSalesStreams, strCustomerId);
                                }
                                catch { }
                            }
                            GetInstance().CardId = strCustomerId;
                            GetInstance().addressLine1 = osCommerceSalesStreams[2].Trim().Replace("'", string.Empty);
                        }

                        if (osCommerceSalesStreams[3].Trim() != string.Empty)
                        {
                            GetInstance().addressLine2 = osCommerceSalesStreams[3].Trim().Replace("'", string.Empty);
                        }
                        // Fields 5, 6 and 7 are joined unconditionally, so empty inputs still
                        // produce ",,".
                        GetInstance().addressLine3 = osCommerceSalesStreams[5].Trim().Replace("'", string.Empty) + ","
                                                     + osCommerceSalesStreams[6].Trim().Replace("'", string.Empty) +
                                                     "," + osCommerceSalesStreams[7].Trim().Replace("'", string.Empty);
                        GetInstance().addressLine4 = osCommerceSalesStreams[8].Trim().Replace("'", string.Empty);

                        if (osCommerceSalesStreams[10].Trim() != string.Empty)
                        {
                            GetInstance().PaymentMethod = osCommerceSalesStreams[10].Trim().Replace("'", string.Empty);
                        }
                        // Freight is stored only when field 12 is non-blank; otherwise it stays
                        // null and is written as an empty string.
                        if (osCommerceSalesStreams[12].Trim() != string.Empty)
                        {
                            GetInstance().freightIncTaxAmount = osCommerceSalesStreams[12].Trim().Replace("'", string.Empty);
                        }

                        if (osCommerceSalesStreams[13].Trim() != string.Empty)
                        {
                            GetInstance().ShipVia = osCommerceSalesStreams[13].Trim();
                        }
                    }
                }
                #endregion
                #region Sale Items Area
                // Item branch, for exactly nine fields: 0 tag, 2 item number, 3 description, 4
                // price including tax, 5 amount, 7 quantity, 8 amount paid. Field 6 is not read.
                if (osCommerceSalesStreams.Length == 9)
                {
                    MYOBItems objItems = new MYOBItems();
                    if (osCommerceSalesStreams[2].Trim() != string.Empty)
                    {
                        osCommerceSalesStreams[2] = osCommerceSalesStreams[2].Trim().Replace("'", string.Empty);
                        // Item numbers are cut to their first 30 characters. A 35-character value
                        // loses its last 5, and the shortened value is what is looked up, inserted
                        // and stored on the item.
                        if (osCommerceSalesStreams[2].Trim().Length > 30)
                        {
                            osCommerceSalesStreams[2] = osCommerceSalesStreams[2].Remove(30,
                                                                                         osCommerceSalesStreams[2].Trim
                                                                                             ().Length - 30);
                        }
                        // Checks whether the item number already exists. The number has had its
                        // quotes removed above, so it is placed in the query as is.
                        object itemNumberCount = MYOBConnection.GetInstance().GetSingleValues(
                        string.Format(@"SELECT Count(*) FROM ITEMS WHERE ITEMNUMBER='{0}'",
                                                    osCommerceSalesStreams[2].Trim()));
                        if (itemNumberCount != null)
                        {
                            // A new item is inserted only when the count is "0"; existing items
                            // are left unchanged.
                            if (itemNumberCount.ToString() == "0")
                            {
                                #region MYOB Import Item Query
                                // Loads the configured income, expense and asset account names for
                                // new items. Each name is looked up for its account number.
                                var objAccounts = new MYOBAccounts();
                                objAccounts = objAccounts.GetMYOBAccountsSettings();

                                object objIncomeAcctNo = null;
                                object objExpenseAcctNo = null;
                                object objAssetAcctNo = null;

                                // An empty configured name skips the lookup, and the column is
                                // written as an empty string.
                                if (objAccounts.IncomeAccount != string.Empty)
                                {
                                    objIncomeAcctNo =
                                        MYOBConnection.GetInstance().GetSingleValues(
                                            String.Format(
                                                @"SELECT ACCOUNTNUMBER FROM ACCOUNTS WHERE ACCOUNTNAME = '{0}'", EscapeSql(objAccounts.IncomeAccount)));
                                    if (objIncomeAcctNo != null && objIncomeAcctNo.ToString() != string.Empty)
                                    {
                                        // Hyphens are removed from the account number, so "4-1000"
                                        // becomes "41000".
                                        objIncomeAcctNo = objIncomeAcctNo.ToString().Replace("-", string.Empty);
                                    }
                                }
                                if (objAccounts.ExpenseAccount != string.Empty)
                                {
                                    objExpenseAcctNo =
                                        MYOBConnection.GetInstance().GetSingleValues(
                                            String.Format(
                                                @"SELECT ACCOUNTNUMBER FROM ACCOUNTS WHERE ACCOUNTNAME = '{0}'",
                                                EscapeSql(objAccounts.ExpenseAccount)));
                                    if (objExpenseAcctNo != null && objExpenseAcctNo.ToString() != string.Empty)
                                    {
                                        objExpenseAcctNo = objExpenseAcctNo.ToString().Replace("-", string.Empty);
                                    }
                                }
                                if (objAccounts.AssetAccount != string.Empty)
                                {
                                    objAssetAcctNo =
                                        MYOBConnection.GetInstance().GetSingleValues(
                                            String.Format(
                                                @"SELECT ACCOUNTNUMBER FROM ACCOUNTS WHERE ACCOUNTNAME = '{0}'",
                                                EscapeSql(objAccounts.AssetAccount)));
                                    if (objAssetAcctNo != null && objAssetAcctNo.ToString() != string.Empty)
                                    {
                                        objAssetAcctNo = objAssetAcctNo.ToString().Replace("-", string.Empty);
                                    }
                                }
                                // The price is escaped rather than stripped, and it decides which
                                // of the two insert forms is used.
                                string price = string.Empty;
                                if (osCommerceSalesStreams[4].Trim() != string.Empty)
                                {
                                    price = EscapeSql(osCommerceSalesStreams[4].Trim());
                                }
                                string desc =
                                                          string.Empty;

                                // The description has its quotes stripped. It fills ItemName,
                                // while the Description column receives an empty string.
                                desc = osCommerceSalesStreams[3].Trim().Replace("'", string.Empty);

                                string strItemQuery = string.Empty;
                                // With a price, the SellingPrice column is included; Sell and Buy
                                // are both fixed at '1', and the configured tax code goes to
                                // TaxCodeWhenSold.
                                if (price != string.Empty)
                                {
                                    strItemQuery =
                                        string.Format(
                                            @"INSERT INTO IMPORT_ITEMS (ITEMNUMBER,ASSETACCOUNT,INCOMEACCOUNT,EXPENSEACCOUNT,Sell,TaxCodeWhenSold,Buy,SellingPrice,ItemName,Description) VALUES('{0}','{1}','{2}','{3}','1','{4}','1','{5}','{6}','{7}')",
                                            osCommerceSalesStreams[2].Trim(),
                                            (objAssetAcctNo == null) ? string.Empty : objAssetAcctNo.ToString(),
                                            (objIncomeAcctNo == null) ? string.Empty : objIncomeAcctNo.ToString(),
                                            (objExpenseAcctNo == null) ? string.Empty : objExpenseAcctNo,
                                            (objAccounts.TaxCode == null) ? string.Empty : objAccounts.TaxCode, price, desc, string.Empty);
                                }
                                else
                                {
                                    // Without a price, the SellingPrice column is omitted entirely
                                    // instead of being sent as an empty value.
                                    strItemQuery =
                                        string.Format(
                                            @"INSERT INTO IMPORT_ITEMS (ITEMNUMBER,ASSETACCOUNT,INCOMEACCOUNT,EXPENSEACCOUNT,Sell,TaxCodeWhenSold,Buy,ItemName,Description) VALUES('{0}','{1}','{2}','{3}','1','{4}','1','{5}','{6}')",
                                            osCommerceSalesStreams[2].Trim(),
                                            (objAssetAcctNo == null) ? string.Empty : objAssetAcctNo.ToString(),
                                            (objIncomeAcctNo == null) ? string.Empty : objIncomeAcctNo.ToString(),
                                            (objExpenseAcctNo == null) ? string.Empty : objExpenseAcctNo,
                                            (objAccounts.TaxCode == null) ? string.Empty : objAccounts.TaxCode, desc, string.Empty);
                                }
                                // A failed item insert is ignored, and the item is still added to
                                // the invoice lines below.
                                try
                                {
                                    MYOBConnection.GetInstance().MYOBExecuteNonQuery(strItemQuery);
                                }

                                catch { }
                                #endregion
                            }
                        }
                        else
                        {
                            #region MYOB Import Item Query
                            // Reached when the count query returns null. The item is then inserted
                            // the same way as a new one.
                            var objAccounts = new MYOBAccounts();
                            objAccounts = objAccounts.GetMYOBAccountsSettings();

                            object objIncomeAcctNo = null;
                            object objExpenseAcctNo = null;
                            object objAssetAcctNo = null;

                            if (objAccounts.IncomeAccount != string.Empty)
                            {
                                objIncomeAcctNo =
                                    MYOBConnection.GetInstance().GetSingleValues(
                                                String.Format(
                                                    @"SELECT ACCOUNTNUMBER FROM ACCOUNTS WHERE ACCOUNTNAME = '{0}'",
                                                    EscapeSql(objAccounts.IncomeAccount)));
                                if (objIncomeAcctNo != null && objIncomeAcctNo.ToString() != string.Empty)
                                {
                                    objIncomeAcctNo = objIncomeAcctNo.ToString().Replace("-", string.Empty);
                                }
                            }
                            if (objAccounts.ExpenseAccount != string.Empty)
                            {
                                objExpenseAcctNo =
                                    MYOBConnection.GetInstance().GetSingleValues(
                                                String.Format(
                                                    @"SELECT ACCOUNTNUMBER FROM ACCOUNTS WHERE ACCOUNTNAME = '{0}'",
                                                    EscapeSql(objAccounts.ExpenseAccount)));
                                if (objExpenseAcctNo != null && objExpenseAcctNo.ToString() != string.Empty)
                                {
                                    objExpenseAcctNo = objExpenseAcctNo.ToString().Replace("-", string.Empty);
                                }
                            }
                            if (objAccounts.AssetAccount != string.Empty)
                            {
                                objAssetAcctNo =
                                    MYOBConnection.GetInstance().GetSingleValues(
                                                String.Format(
                                                    @"SELECT ACCOUNTNUMBER FROM ACCOUNTS WHERE ACCOUNTNAME = '{0}'",
                                                    EscapeSql(objAccounts.AssetAccount)));
                                if (objAssetAcctNo != null && objAssetAcctNo.ToString() != string.Empty)
                                {
                                    objAssetAcctNo = objAssetAcctNo.ToString().Replace("-", string.Empty);
                                }
                            }
                            string price = string.Empty;
                            if (osCommerceSalesStreams[4].Trim() != string.Empty)
                            {
                                price = EscapeSql(osCommerceSalesStreams[4].Trim());
                            }
                            string desc =
                                                      string.Empty;

                            desc = osCommerceSalesStreams[3].Trim().Replace("'", string.Empty);

                            string strItemQuery = string.Empty;
                            if (price != string.Empty)
                            {
                                strItemQuery =
                                    string.Format(
                                        @"INSERT INTO IMPORT_ITEMS (ITEMNUMBER,ASSETACCOUNT,INCOMEACCOUNT,EXPENSEACCOUNT,Sell,TaxCodeWhenSold,Buy,SellingPrice,ItemName,Description) VALUES('{0}','{1}','{2}','{3}','1','{4}','1','{5}','{6}','{7}')",
                                        osCommerceSalesStreams[2].Trim(),
                                        (objAssetAcctNo == null) ? string.Empty : objAssetAcctNo.ToString(),
                                        (objIncomeAcctNo == null) ? string.Empty : objIncomeAcctNo.ToString(),
                                        (objExpenseAcctNo == null) ? string.Empty : objExpenseAcctNo,
                                        (objAccounts.TaxCode == null) ? string.Empty : objAccounts.TaxCode, price, desc, string.Empty);
                            }
                            else
                            {
                                strItemQuery =
                                    string.Format(
                                        @"INSERT INTO IMPORT_ITEMS (ITEMNUMBER,ASSETACCOUNT,INCOMEACCOUNT,EXPENSEACCOUNT,Sell,TaxCodeWhenSold,Buy,ItemName,Description) VALUES('{0}','{1}','{2}','{3}','1','{4}','1','{5}','{6}')",
                                        osCommerceSalesStreams[2].Trim(),
                                        (objAssetAcctNo == null) ? string.Empty : objAssetAcctNo.ToString(),
                                        (objIncomeAcctNo == null) ? string.Empty : objIncomeAcctNo.ToString(),
                                        (objExpenseAcctNo == null) ? string.Empty : objExpenseAcctNo,
                                        (objAccounts.TaxCode == null) ? string.Empty : objAccounts.TaxCode, desc, string.Empty);
                            }
                            try
                            {
                                MYOBConnection.GetInstance().MYOBExecuteNonQuery(strItemQuery);
                            }

                            catch { }
                            #endregion
                        }
                        // ItemNumber is set only when field 2 is non-blank, so a line without an
                        // item number still becomes a line with a null number.
                        objItems.ItemNumber = osCommerceSalesStreams[2].Trim().Replace("'", string.Empty);
                    }
                    // Values are stored as text; the quantity and price strings are converted to
                    // decimals only when the invoice is flushed.
                    objItems.Description = osCommerceSalesStreams[3].Trim().Replace("'", string.Empty);
                    objItems.IncTaxPrice = osCommerceSalesStreams[4].Trim().Replace("'", string.Empty);
                    objItems.IncTaxAmount = osCommerceSalesStreams[5].Trim().Replace("'", string.Empty);
                    objItems.Quantity = osCommerceSalesStreams[7].Trim().Replace("'", string.Empty);
                    objItems.AmountPaid = osCommerceSalesStreams[8].Trim().Replace("'", string.Empty);
                    // Adds the line to this instance's list, where it waits for the next flush.
                    myobItems.Add(objItems);
                }
                #endregion
            }

            catch { }
        }
        /// <summary>
        /// Method to Insert the Invoice Receive to MYOB
        /// </summary>
        /// <param name="objInvoiceReceive"></param>
        /// <returns></returns>
        public string AddInvoiceReceiveToMYOb(OSCMyob objInvoiceReceive)
        {
            string insertQuery = string.Empty;
            string newLineItem = string.Empty;
            string result = string.Empty;
            // Resets the statement builder so that each call starts a fresh INSERT.
            lineCount = 0;
            newQuery = string.Empty;
            if (objInvoiceReceive.myobItems.Count > 0)
            {
                // The first item processed in the multi-item case sees lineCount 1 and writes the
                // INSERT head.
                lineCount++;
                foreach (MYOBItems items in objInvoiceReceive.myobItems)
                {
                    object price;
                    object tax = null;
                    object taxRate = null;
                    decimal newPrice = 0;
                    decimal taxAmount = 0;
                    decimal totalAmount = 0;
                    decimal totalTax = 0;
                    try
                    {
                        // Looks up the stored selling price, then the item's sell tax code ID,
                        // then that code's text, then its percentage rate. Each step uses the
                        // previous step's result.
                        String query = String.Format(@"SELECT BaseSellingPrice FROM ITEMS WHERE ITEMNUMBER='{0}'", items.ItemNumber);
                        price = MYOBConnection.GetInstance().GetSingleValues(query);
                        String selTaxId = String.Format(@"SELECT SellTaxCodeID FROM ITEMS WHERE ITEMNUMBER='{0}'", items.ItemNumber);
                        object taxId = MYOBConnection.GetInstance().GetSingleValues(selTaxId);
                        String selTaxCode = String.Format(@"SELECT TaxCode FROM TAXCODES WHERE TAXCODEID='{0}'", EscapeSql(Convert.ToString(taxId)));
                        tax = MYOBConnection.GetInstance().GetSingleValues(selTaxCode);
                        String strTaxPercentageRate = String.Format(@"SELECT TaxPercentageRate FROM TAXCODES WHERE TAXCODE='{0}'", EscapeSql(Convert.ToString(tax)));
                        taxRate = MYOBConnection.GetInstance().GetSingleValues(strTaxPercentageRate);
                        // Falls back to the line's own price when the item has no stored selling
                        // price.
                        if (price == null)
                        {
                            price = items.IncTaxPrice;
                        }
                        // Line total including tax. Quantity "2" and price "11" give 22. A
                        // non-numeric value throws, and the item is skipped by the catch below.
                        totalAmount = Convert.ToDecimal(items.Quantity) *Convert.ToDecimal(items.IncTaxPrice);
                        // Without a tax rate, the ex-tax price, ex-tax total and tax all stay 0 in
                        // the row.
                        if (taxRate != null)
                        {
                            var percentage = Convert.ToDecimal(taxRate);

                           
                            // Removes tax from inclusive amounts. At 10% with price 11 and total
                            // 22, newPrice is 10.00, taxAmount (the ex-tax total) is 20.00 and
                            // totalTax is 2.00.
                            newPrice = Convert.ToDecimal(price) * (100 / (100 + percentage));
                            taxAmount = Convert.ToDecimal(totalAmount) * (100 / (100 + percentage));

                            newPrice = Math.Round(newPrice, 2);
                            taxAmount = Math.Round(taxAmount, 2);
                            totalTax = totalAmount - taxAmount;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The error text goes into the result, and no row is written for this
                        // item. In the multi-item case, if the first item fails, lineCount is
                        // still 1, so the next item writes the INSERT head.
                        result += ex.Message + "\n";
                        continue;
                    }


                    // A one-item invoice is written as a single statement right away, with
                    // SaleStatus 'I', Inclusive '0' and GST used for both the tax code and the
                    // freight tax code.
                    if (objInvoiceReceive.myobItems.Count == 1)
                    {
                        insertQuery =
                            string.Format(
                                @"INSERT INTO IMPORT_ITEM_SALES(AddressLine1,AddressLine2,AddressLine3,AddressLine4,CardID,InvoiceNumber,SaleDate,ItemNumber,Quantity,SaleStatus,Inclusive,TaxCode,FreightIncTaxAmount,ExTaxPrice,ExTaxTotal,GSTAmount,FreightTaxCode) VALUES('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','I','0','{9}','{10}','{11}','{12}','{13}','GST')",
                                objInvoiceReceive.addressLine1, objInvoiceReceive.addressLine2, objInvoiceReceive.addressLine3, objInvoiceReceive.addressLine4, EscapeSql(objInvoiceReceive.CardId), objInvoiceReceive.InvoiceNumber, objInvoiceReceive.SaleDate, items.ItemNumber, EscapeSql(items.Quantity.ToString()), "GST", objInvoiceReceive.freightIncTaxAmount, newPrice, taxAmount, totalTax);
                        // Whatever MYOBExecuteNonQuery returns is appended to the result text.
                        result += MYOBConnection.GetInstance().MYOBExecuteNonQuery(insertQuery);
                        newLineItem = string.Empty;
                        // Clearing newQuery keeps the block after the loop from running this
                        // invoice again.
                        newQuery = string.Empty;
                    }
                    else
                    {
                        insertQuery = string.Empty;
                        // The first row carries the full header: addresses, card, date and
                        // freight. It opens with "VALUES((", which the extra ")" added at
                        // execution time balances.
                        if (lineCount == 1)
                        {
                            newQuery = string.Format(@"INSERT INTO IMPORT_ITEM_SALES(AddressLine1,AddressLine2,AddressLine3,AddressLine4,CardID,InvoiceNumber,SaleDate,ItemNumber,Quantity,SaleStatus,Inclusive,TaxCode,FreightIncTaxAmount,ExTaxPrice,ExTaxTotal,GSTAmount,FreightTaxCode) VALUES(('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','I','0','{9}','{10}','{11}','{12}','{13}','GST')",
            objInvoiceReceive.addressLine1,
            objInvoiceReceive.addressLine2,
            objInvoiceReceive.addressLine3,
            objInvoiceReceive.addressLine4,
            EscapeSql(objInvoiceReceive.CardId),
            objInvoiceReceive.InvoiceNumber,
            objInvoiceReceive.SaleDate,
            items.ItemNumber,
            EscapeSql(items.Quantity.ToString()),
            "GST", objInvoiceReceive.freightIncTaxAmount, newPrice, taxAmount, totalTax);
                        }
                        else if (lineCount > 1)
                        {
                            // Later rows repeat only the invoice number and the item values,
                            // leaving the header columns empty.
                            newLineItem = string.Format(@"('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','I','0','{9}','{10}','{11}','{12}','{13}','GST')",
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            objInvoiceReceive.InvoiceNumber,
            string.Empty,
            items.ItemNumber,
            EscapeSql(items.Quantity.ToString()),
            "GST", string.Empty, newPrice, taxAmount, totalTax);

                            // Rows are joined with commas inside the VALUES list of the same
                            // statement.
                            newQuery = newQuery + "," + newLineItem;
                        }
                        lineCount++;
                    }
                }

                {
                    // Runs the assembled multi-item statement once every item has been added.
                    if (newQuery != string.Empty)
                    {
                        if (objInvoiceReceive.myobItems.Count == 1)
                        {
                            result += MYOBConnection.GetInstance().MYOBExecuteNonQuery(insertQuery);
                        }
                        else
                        {
                            // Appends the closing parenthesis that matches the "((" opened in the
                            // first row.
                            result += MYOBConnection.GetInstance().MYOBExecuteNonQuery(newQuery + ")");
                        }
                    }
                }

            }
            // Empties the pending list so the next header starts a new invoice. The shared
            // instance's header fields stay in place until the next header line replaces them.
            objInvoiceReceive.myobItems.Clear();
            objInvoiceReceive = null;
            return result;
        }
        #endregion
    }

}
