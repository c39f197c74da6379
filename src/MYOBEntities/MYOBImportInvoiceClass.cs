/*
 * Queues MYOB customer cards and builds invoice entries from mapped import rows.
 * ImportMYOBInvoiceData passes each row of a DataTable through a row reader and groups rows by
 * invoice number. For the first row of each new invoice it calls CreateCustomerByCardId or
 * CreateCustomerByFirstNameLastName; these count matching rows in CUSTOMERS and, when the count is
 * zero, insert a row into IMPORT_CUSTOMER_CARDS. Every SQL statement is built as text through
 * FormatSql. The first-name and last-name variants also generate "CUS" card IDs from the highest
 * customer card in CARDS and from m_LastCardNumber, a counter shared by all calls on one instance.
 * Exceptions while queuing a card are swallowed, so the import goes on without that card.
 */
using System;
using System.Data;

namespace MYOBEntities
{
    public partial class MYOBImportInvoiceClass
    {
        #region Properties
       /// <summary>
       /// Holds the instance that GetInstance hands out. It stays null until the first call to
       /// GetInstance.
       /// </summary>
       private static MYOBImportInvoiceClass m_MYOBImportInvoiceClass;

       public bool isIgnoreAll = false;

       /// <summary>
       /// The number of the last "CUS" card ID generated here. The new cards wait in
       /// IMPORT_CUSTOMER_CARDS, not in CARDS, so the next card of the same run counts on from this
       /// number when it is above the highest one in CARDS.
       /// </summary>
       private int m_LastCardNumber;
        #endregion

        /// <summary>
        /// Parameterless Constructor
        /// </summary>
        public MYOBImportInvoiceClass()
        { }
        /// <summary>
        /// To create unique instance of
        /// MYOBImportInvoiceClass
        /// </summary>
        public static MYOBImportInvoiceClass GetInstance()
        {
            // The first call creates the instance and later calls return that same object. Its
            // fields, including m_LastCardNumber, therefore carry over from one import to the next
            // for as long as the process runs. The public constructor can still make separate
            // instances, and each of those keeps its own counter.
            if (m_MYOBImportInvoiceClass == null)
            {
                m_MYOBImportInvoiceClass = new MYOBImportInvoiceClass();
            }
            return m_MYOBImportInvoiceClass;
        }
        /// <summary>
        /// Formats a SQL statement, doubling single quotes in string values
        /// </summary>
        private static string FormatSql(string format, params object[] args)
        {
            // The escaped values go into a new array, so the caller's argument array keeps its
            // original, unescaped values.
            object[] escaped = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                // For anything that is not a string (numbers, dates, null), "as string" gives
                // null, so the value passes to string.Format unchanged. A string such as "O'Neil"
                // becomes "O''Neil", which SQL reads back as O'Neil inside a quoted literal.
                string value = args[i] as string;
                escaped[i] = value != null ? value.Replace("'", "''") : args[i];
            }
            // Only the escaping happens here. The quotes around each placeholder must already be
            // in the format text, as in '{0}'.
            return string.Format(format, escaped);
        }
        /// <summary>
        /// Get date Format
        /// </summary>
        public string GetMYOBRegionalDateFormat()
        {
            // Uses the current culture of the running thread, so the result depends on the
            // machine's regional settings.
            string strDateFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
            string[] strSplit;
            string strDateTime = string.Empty;
            try
            {
                // Example: "M/d/yyyy" splits into M, d and yyyy and gives "MM/dd/yyyy";
                // "dd/MM/yyyy" comes back unchanged. A pattern with no '/' separator, such as
                // "yyyy-MM-dd", is a single part that matches no case, so the result is empty.
                strSplit = strDateFormat.Split(Convert.ToChar("/"));
                for (int iItem = 0; iItem < strSplit.Length; iItem++)
                {
                    switch (strSplit[iItem])
                    {
                        // A single-letter day is widened: "d" + "d/" gives "dd/", so days always
                        // have two digits.
                        case "d":
                            strDateTime += strSplit[iItem] + "d/";
                            break;
                        case "dd":
                            strDateTime += strSplit[iItem] + "/";
                            break;
                        // A single-letter month is widened the same way: "M" + "M/" gives "MM/".
                        case "M":
                            strDateTime += strSplit[iItem] + "M/";
                            break;
                        case "MM":
                            strDateTime += strSplit[iItem] + "/";
                            break;
                        // The year part is appended as given, with no trailing slash, so the
                        // result keeps two- or four-digit years as the culture has them.
                        case "yy":
                        case "yyyy":
                            strDateTime += strSplit[iItem];
                            break;
                        // Parts such as "MMM" match no case and are left out of the result
                        // entirely.
                        default:
                            break;
                    }
                }
            }
            catch { }
            // If anything in the loop throws, the exception is swallowed and whatever text was
            // built so far is returned, which may be empty.
            return strDateTime;
        }
        /// <summary>
        /// To create the new customer using FirstName and LastName
        /// </summary>
        public void CreateCustomerByFirstNameLastName(DataRow dr)
        {
            string strFirstName = string.Empty;
            string strLastName = string.Empty;
            // A DataRow field is never null; a missing value is DBNull, whose ToString() is empty.
            // So an absent value, or a column missing from the table, leaves the name as an empty
            // string.
            if (dr.Table.Columns.Contains("CoLastName"))
            {
                if (dr["CoLastName"] != null)
                {
                    strLastName = dr["CoLastName"].ToString();
                }
            }
            if (dr.Table.Columns.Contains("FirstName"))
            {
                if (dr["FirstName"] != null)
                {
                    strFirstName = dr["FirstName"].ToString();
                }
            }
            // Any exception from building the SQL, the count query or the insert is swallowed. The
            // caller gets no sign that no card was queued.
            try
            {
                // Both names must match exactly. Example: a row with "Smith" and "John" counts
                // CUSTOMERS rows with LASTNAME 'Smith' and FIRSTNAME 'John'. If one of the columns
                // is missing, that name is compared as ''.
                object objCount = MYOBConnection.GetInstance().GetSingleValues(
                     FormatSql("SELECT COUNT(*) FROM CUSTOMERS WHERE LASTNAME ='{0}' AND FIRSTNAME ='{1}'",
                     strLastName, strFirstName));
                // A null result ends the method with nothing inserted.
                if (objCount != null)
                {
                    // The count is compared as text, so only a result whose string form is "0"
                    // leads to an insert.
                    if (objCount.ToString() == "0")
                    {
                        string strFirstNameCard = string.Empty;
                        string strLastNameCard = string.Empty;
                        string strCardId = string.Empty;
                        string strAddress1Line1 = string.Empty;
                        string strAddress1Line2 = string.Empty;
                        string strAddress1Line3 = string.Empty;
                        string strAddress1Line4 = string.Empty;
                        string strAddress1Phone1 = string.Empty;
                        string strAddress1Phone2 = string.Empty;
                        string strAddress1Phone3 = string.Empty;
                        string strAddress1Fax = string.Empty;
                        string strAddress1Email = string.Empty;

                        // The names are read a second time by the same rules, so the card fields
                        // hold the same values as strFirstName and strLastName above.
                        if (dr.Table.Columns.Contains("FirstName"))
                        {
                            if (dr["FirstName"] != null)
                            {
                                strFirstNameCard = dr["FirstName"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("CoLastName"))
                        {
                            if (dr["CoLastName"] != null)
                            {
                                strLastNameCard = dr["CoLastName"].ToString();
                            }
                        }
                        // A non-empty CardId value is used as it stands. Otherwise the last name
                        // and first name are joined with no space: "Smith" and "John" give
                        // "SmithJohn". This method never reads or changes m_LastCardNumber.
                        if (dr.Table.Columns.Contains("CardId"))
                        {
                            if (dr["CardId"] != null && dr["CardId"].ToString() != string.Empty)
                            {
                                strCardId = dr["CardId"].ToString();
                            }
                            else if (dr["CardId"] == null || dr["CardId"].ToString() == string.Empty)
                            {
                                strCardId = strLastNameCard + strFirstNameCard;
                            }
                        }
                        else
                        {
                            strCardId = strLastNameCard + strFirstNameCard;
                        }
                        // The address, phone, fax and email columns are optional. Any that are
                        // missing stay empty and are inserted as ''.
                        if (dr.Table.Columns.Contains("AddressLine1"))
                        {
                            if (dr["AddressLine1"] != null)
                            {
                                strAddress1Line1 = dr["AddressLine1"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("AddressLine2"))
                        {
                            if (dr["AddressLine2"] != null)
                            {
                                strAddress1Line2 = dr["AddressLine2"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("AddressLine3"))
                        {
                            if (dr["AddressLine3"] != null)
                            {
                                strAddress1Line3 = dr["AddressLine3"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("AddressLine4"))
                        {
                            if (dr["AddressLine4"] != null)
                            {
                                strAddress1Line4 = dr["AddressLine4"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("Phone1"))
                        {
                            if (dr["Phone1"] != null)
                            {
                                strAddress1Phone1 = dr["Phone1"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("Phone2"))
                        {
                            if (dr["Phone2"] != null)
                            {
                                strAddress1Phone2 = dr["Phone2"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("Phone3"))
                        {
                            if (dr["Phone3"] != null)
                            {
                                strAddress1Phone3 = dr["Phone3"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("Fax"))
                        {
                            if (dr["Fax"] != null)
                            {
                                strAddress1Fax = dr["Fax"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("Email"))
                        {
                            if (dr["Email"] != null)
                            {
                                strAddress1Email = dr["Email"].ToString();
                            }
                        }


                        // All twelve values are written as quoted text. The row's AddressLine,
                        // Phone, Fax and Email columns go into the card's Address1 fields.
                        string strQuery = FormatSql("INSERT INTO IMPORT_CUSTOMER_CARDS " +
                            "(CoLastName,FirstName,CardId,Address1AddressLine1,Address1AddressLine2,Address1AddressLine3,Address1AddressLine4,Address1Phone1,Address1Phone2,Address1Phone3,Address1Fax,Address1Email) " +
                            "VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}')",
strLastNameCard, strFirstNameCard, strCardId, strAddress1Line1, strAddress1Line2, strAddress1Line3, strAddress1Line4, strAddress1Phone1, strAddress1Phone2, strAddress1Phone3, strAddress1Fax, strAddress1Email);

                        // The card is only queued; CUSTOMERS is not written here. A second call
                        // for the same name, before CUSTOMERS changes, still counts 0 and queues
                        // another row.
                        MYOBConnection.GetInstance().MYOBExecuteNonQuery(strQuery);

                    }
                }
            }
            catch
            { }
        }
        /// <summary>
        /// To create the new customer using FirstName
        /// </summary>
        public void CreateCustomerByFirstName(DataRow dr)
        {
            // dr["FirstName"] is read below with no column check. If the table lacks that column,
            // the indexer throws, and the empty catch at the end of the method leaves without
            // queuing anything.
            try
            {
                // Only the first name is matched. Any customer with that first name, whatever the
                // last name, stops the insert.
                object objCount = MYOBConnection.GetInstance().GetSingleValues(
                   FormatSql("SELECT COUNT(*) FROM CUSTOMERS WHERE FIRSTNAME ='{0}'",
                   dr["FirstName"].ToString()));
                if (objCount != null)
                {
                    if (objCount.ToString() == "0")
                    {
                        string strFirstName = string.Empty;
                        string strLastName = string.Empty;
                        string strCardId = string.Empty;
                        string strAddress1Line1 = string.Empty;
                        string strAddress1Line2 = string.Empty;
                        string strAddress1Line3 = string.Empty;
                        string strAddress1Line4 = string.Empty;
                        string strAddress1Phone1 = string.Empty;
                        string strAddress1Phone2 = string.Empty;
                        string strAddress1Phone3 = string.Empty;
                        string strAddress1Fax = string.Empty;
                        string strAddress1Email = string.Empty;

                        // The name fields follow the same rule as elsewhere: a missing column or a
                        // DBNull value leaves an empty string.
                        if (dr.Table.Columns.Contains("FirstName"))
                        {
                            if (dr["FirstName"] != null)
                            {
                                strFirstName = dr["FirstName"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("CoLastName"))
                        {
                            if (dr["CoLastName"] != null)
                            {
                                strLastName = dr["CoLastName"].ToString();
                            }
                        }
                        // A non-empty CardId is used as given and leaves m_LastCardNumber
                        // unchanged. An empty value, or no CardId column at all, leads to a newly
                        // generated "CUS" number.
                        if (dr.Table.Columns.Contains("CardId"))
                        {
                            if (dr["CardId"] != null && dr["CardId"].ToString() != string.Empty)
                            {
                                strCardId = dr["CardId"].ToString();
                            }
                            else if (dr["CardId"] == null || dr["CardId"].ToString() == string.Empty)
                            {
                                // The next number comes from the highest existing customer card
                                // ID, or from m_LastCardNumber when that is higher, so it follows
                                // the last one issued. Two imports running at once can read the
                                // same maximum.
                                object objCustomerCard = MYOBConnection.GetInstance().GetSingleValues("SELECT MAX(CARDIDENTIFICATION) FROM CARDS WHERE CARDTYPEID = 'C'");
                                // If the query returns null, strCardId stays empty and the card is
                                // queued with an empty ID.
                                if (objCustomerCard != null)
                                {
                                    try
                                    {
                                        // Every "CUS" in the text is removed and the rest must
                                        // parse as a whole number; "CUS000041" gives 41. If the
                                        // text does not parse (empty text, other letters, a value
                                        // too large for an int), the exception is swallowed below.
                                        // In that case strCardId keeps the stripped text and
                                        // m_LastCardNumber stays as it was.
                                        strCardId = objCustomerCard.ToString().Replace("CUS", string.Empty);
                                        // Worked example: a MAX of "CUS000041" with
                                        // m_LastCardNumber at 0 gives 42, so the ID is
                                        // "CUS000042". A second call in the same run, with CARDS
                                        // unchanged, takes max(41, 42) = 42 and yields
                                        // "CUS000043".
                                        int iCardId = Math.Max(Convert.ToInt32(strCardId), m_LastCardNumber);
                                        iCardId++;
                                        // The counter is stored before the ID is formatted. The
                                        // next generated ID from either name-based method on this
                                        // instance then counts on from it.
                                        m_LastCardNumber = iCardId;
                                        string strNewCardID = string.Empty;
                                        // This ladder pads the number to six digits after "CUS": 7
                                        // gives "CUS000007", 4821 gives "CUS004821", and 123456
                                        // gives "CUS123456".
                                        if (iCardId >= 0 && iCardId < 10)
                                        {
                                            strNewCardID = "CUS00000" + iCardId.ToString();
                                        }
                                        else if (iCardId >= 10 && iCardId < 100)
                                        {
                                            strNewCardID = "CUS0000" + iCardId.ToString();
                                        }
                                        else if (iCardId >= 100 && iCardId < 1000)
                                        {
                                            strNewCardID = "CUS000" + iCardId.ToString();

                                        }
                                        else if (iCardId >= 1000 && iCardId < 10000)
                                        {
                                            strNewCardID = "CUS00" + iCardId.ToString();
                                        }
                                        else if (iCardId >= 10000 && iCardId < 100000)
                                        {
                                            strNewCardID = "CUS0" + iCardId.ToString();
                                        }
                                        else if (iCardId >= 100000 && iCardId < 1000000)
                                        {
                                            strNewCardID = "CUS" + iCardId.ToString();
                                        }
                                        else
                                        {
                                            // From 1,000,000 upward, the ID is "CUS" followed by
                                            // the current millisecond (0 to 999), for example
                                            // "CUS512", instead of the next number.
                                            // m_LastCardNumber still holds the large value.
                                            strNewCardID = "CUS" + DateTime.Now.Millisecond;
                                        }
                                        strCardId = strNewCardID;
                                    }
                                    catch { }
                                }
                            }
                        }
                        else
                        {
                            // With no CardId column at all, the same generation runs as for an
                            // empty CardId value, and it advances the same counter.
                            object objCustomerCard = MYOBConnection.GetInstance().GetSingleValues("SELECT MAX(CARDIDENTIFICATION) FROM CARDS WHERE CARDTYPEID = 'C'");
                            if (objCustomerCard != null)
                            {
                                try
                                {
                                    strCardId = objCustomerCard.ToString().Replace("CUS", string.Empty);
                                    // This is the same step as above: take the larger of the
                                    // parsed MAX and m_LastCardNumber, add one, and store the
                                    // result back.
                                    int iCardId = Math.Max(Convert.ToInt32(strCardId), m_LastCardNumber);
                                    iCardId++;
                                    m_LastCardNumber = iCardId;
                                    string strNewCardID = string.Empty;
                                    // The padding is the same as above: the digits after "CUS"
                                    // always total six below 1,000,000.
                                    if (iCardId >= 0 && iCardId < 10)
                                    {
                                        strNewCardID = "CUS00000" + iCardId.ToString();
                                    }
                                    else if (iCardId >= 10 && iCardId < 100)
                                    {
                                        strNewCardID = "CUS0000" + iCardId.ToString();
                                    }
                                    else if (iCardId >= 100 && iCardId < 1000)
                                    {
                                        strNewCardID = "CUS000" + iCardId.ToString();

                                    }
                                    else if (iCardId >= 1000 && iCardId < 10000)
                                    {
                                        strNewCardID = "CUS00" + iCardId.ToString();
                                    }
                                    else if (iCardId >= 10000 && iCardId < 100000)
                                    {
                                        strNewCardID = "CUS0" + iCardId.ToString();
                                    }
                                    else if (iCardId >= 100000 && iCardId < 1000000)
                                    {
                                        strNewCardID = "CUS" + iCardId.ToString();
                                    }
                                    else
                                    {
                                        strNewCardID = "CUS" + DateTime.Now.Millisecond;
                                    }
                                    strCardId = strNewCardID;
                                }
                                catch { }
                            }
                        }
                        // The contact columns are optional. Missing columns and DBNull values are
                        // inserted as empty text.
                        if (dr.Table.Columns.Contains("AddressLine1"))
                        {
                            if (dr["AddressLine1"] != null)
                            {
                                strAddress1Line1 = dr["AddressLine1"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("AddressLine2"))
                        {
                            if (dr["AddressLine2"] != null)
                            {
                                strAddress1Line2 = dr["AddressLine2"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("AddressLine3"))
                        {
                            if (dr["AddressLine3"] != null)
                            {
                                strAddress1Line3 = dr["AddressLine3"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("AddressLine4"))
                        {
                            if (dr["AddressLine4"] != null)
                            {
                                strAddress1Line4 = dr["AddressLine4"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("Phone1"))
                        {
                            if (dr["Phone1"] != null)
                            {
                                strAddress1Phone1 = dr["Phone1"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("Phone2"))
                        {
                            if (dr["Phone2"] != null)
                            {
                                strAddress1Phone2 = dr["Phone2"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("Phone3"))
                        {
                            if (dr["Phone3"] != null)
                            {
                                strAddress1Phone3 = dr["Phone3"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("Fax"))
                        {
                            if (dr["Fax"] != null)
                            {
                                strAddress1Fax = dr["Fax"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("Email"))
                        {
                            if (dr["Email"] != null)
                            {
                                strAddress1Email = dr["Email"].ToString();
                            }
                        }

                        // The column list and value order match the other three methods, so each
                        // of them queues the same card layout.
                        string strQuery = FormatSql("INSERT INTO IMPORT_CUSTOMER_CARDS " +
                                "(CoLastName,FirstName,CardId,Address1AddressLine1,Address1AddressLine2,Address1AddressLine3,Address1AddressLine4,Address1Phone1,Address1Phone2,Address1Phone3,Address1Fax,Address1Email) " +
                                "VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}')",
   strLastName, strFirstName, strCardId, strAddress1Line1, strAddress1Line2, strAddress1Line3, strAddress1Line4, strAddress1Phone1, strAddress1Phone2, strAddress1Phone3, strAddress1Fax, strAddress1Email);

                        // Only IMPORT_CUSTOMER_CARDS is written. A later call with the same first
                        // name still checks CUSTOMERS alone.
                        MYOBConnection.GetInstance().MYOBExecuteNonQuery(strQuery);
                    }
                }
            }
            catch 
            { }
        }
        /// <summary>
        /// To create the new customer using LastName
        /// </summary>
        public void CreateCustomerByLastName(DataRow dr)
        {
            // dr["CoLastName"] is read with no column check. A table without that column throws
            // here, and the empty catch at the end leaves the method with nothing queued.
            try
            {
                // Only the last name is matched. Any existing customer with that last name,
                // whatever the first name, stops the insert.
                object objCount = MYOBConnection.GetInstance().GetSingleValues(
                    FormatSql("SELECT COUNT(*) FROM CUSTOMERS WHERE LASTNAME ='{0}'",
                    dr["CoLastName"].ToString()));
                if (objCount != null)
                {
                    if (objCount.ToString() == "0")
                    {
                        string strFirstName = string.Empty;
                        string strLastName = string.Empty;
                        string strCardId = string.Empty;
                        string strAddress1Line1 = string.Empty;
                        string strAddress1Line2 = string.Empty;
                        string strAddress1Line3 = string.Empty;
                        string strAddress1Line4 = string.Empty;
                        string strAddress1Phone1 = string.Empty;
                        string strAddress1Phone2 = string.Empty;
                        string strAddress1Phone3 = string.Empty;
                        string strAddress1Fax = string.Empty;
                        string strAddress1Email = string.Empty;

                        // The first and last name are taken from the row when their columns exist.
                        // Absent or DBNull values stay empty.
                        if (dr.Table.Columns.Contains("FirstName"))
                        {
                            if (dr["FirstName"] != null)
                            {
                                strFirstName = dr["FirstName"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("CoLastName"))
                        {
                            if (dr["CoLastName"] != null)
                            {
                                strLastName = dr["CoLastName"].ToString();
                            }
                        }
                        // A non-empty CardId is used verbatim. An empty value, or a missing
                        // column, generates the next "CUS" number from CARDS and m_LastCardNumber.
                        if (dr.Table.Columns.Contains("CardId"))
                        {
                            if (dr["CardId"] != null && dr["CardId"].ToString() != string.Empty)
                            {
                                strCardId = dr["CardId"].ToString();
                            }
                            else if (dr["CardId"] == null || dr["CardId"].ToString() == string.Empty)
                            {
                                // The next card number is one past the highest customer card ID
                                // (or m_LastCardNumber when that is higher), with the "CUS"
                                // prefix.
                                object objCustomerCard = MYOBConnection.GetInstance().GetSingleValues("SELECT MAX(CARDIDENTIFICATION) FROM CARDS WHERE CARDTYPEID = 'C'");
                                // If the result is null, no ID is generated and the card is queued
                                // with an empty CardId.
                                if (objCustomerCard != null)
                                {
                                    try
                                    {
                                        // Removes every "CUS" and parses what is left. If parsing
                                        // fails, the exception is swallowed and strCardId keeps
                                        // the stripped text.
                                        strCardId = objCustomerCard.ToString().Replace("CUS", string.Empty);
                                        // m_LastCardNumber is the same field that
                                        // CreateCustomerByFirstName advances, so IDs from both
                                        // methods in one run form a single sequence. After that
                                        // method issues 42, this one gives 43, even if CARDS still
                                        // tops out at 41.
                                        int iCardId = Math.Max(Convert.ToInt32(strCardId), m_LastCardNumber);
                                        iCardId++;
                                        m_LastCardNumber = iCardId;
                                        string strNewCardID = string.Empty;
                                        // Pads to six digits: 42 becomes "CUS000042" and 99999
                                        // becomes "CUS099999".
                                        if (iCardId >= 0 && iCardId < 10)
                                        {
                                            strNewCardID = "CUS00000" + iCardId.ToString();
                                        }
                                        else if (iCardId >= 10 && iCardId < 100)
                                        {
                                            strNewCardID = "CUS0000" + iCardId.ToString();
                                        }
                                        else if (iCardId >= 100 && iCardId < 1000)
                                        {
                                            strNewCardID = "CUS000" + iCardId.ToString();

                                        }
                                        else if (iCardId >= 1000 && iCardId < 10000)
                                        {
                                            strNewCardID = "CUS00" + iCardId.ToString();
                                        }
                                        else if (iCardId >= 10000 && iCardId < 100000)
                                        {
                                            strNewCardID = "CUS0" + iCardId.ToString();
                                        }
                                        else if (iCardId >= 100000 && iCardId < 1000000)
                                        {
                                            strNewCardID = "CUS" + iCardId.ToString();
                                        }
                                        else
                                        {
                                            // Numbers of 1,000,000 or more fall back to "CUS" plus
                                            // the current millisecond, not a sequential value.
                                            strNewCardID = "CUS" + DateTime.Now.Millisecond;
                                        }
                                        strCardId = strNewCardID;
                                    }
                                    catch { }
                                }
                            }
                        }
                        else
                        {
                            // With no CardId column, the generated number follows the same rules
                            // as for an empty CardId.
                            object objCustomerCard = MYOBConnection.GetInstance().GetSingleValues("SELECT MAX(CARDIDENTIFICATION) FROM CARDS WHERE CARDTYPEID = 'C'");
                            if (objCustomerCard != null)
                            {
                                try
                                {
                                    strCardId = objCustomerCard.ToString().Replace("CUS", string.Empty);
                                    // The counter advances here as well, so the next generated ID
                                    // on this instance is one higher.
                                    int iCardId = Math.Max(Convert.ToInt32(strCardId), m_LastCardNumber);
                                    iCardId++;
                                    m_LastCardNumber = iCardId;
                                    string strNewCardID = string.Empty;
                                    if (iCardId >= 0 && iCardId < 10)
                                    {
                                        strNewCardID = "CUS00000" + iCardId.ToString();
                                    }
                                    else if (iCardId >= 10 && iCardId < 100)
                                    {
                                        strNewCardID = "CUS0000" + iCardId.ToString();
                                    }
                                    else if (iCardId >= 100 && iCardId < 1000)
                                    {
                                        strNewCardID = "CUS000" + iCardId.ToString();

                                    }
                                    else if (iCardId >= 1000 && iCardId < 10000)
                                    {
                                        strNewCardID = "CUS00" + iCardId.ToString();
                                    }
                                    else if (iCardId >= 10000 && iCardId < 100000)
                                    {
                                        strNewCardID = "CUS0" + iCardId.ToString();
                                    }
                                    else if (iCardId >= 100000 && iCardId < 1000000)
                                    {
                                        strNewCardID = "CUS" + iCardId.ToString();
                                    }
                                    else
                                    {
                                        strNewCardID = "CUS" + DateTime.Now.Millisecond;
                                    }
                                    strCardId = strNewCardID;
                                }
                                catch { }
                            }
                        }
                        // The address and contact fields are optional and stay empty when their
                        // column is absent.
                        if (dr.Table.Columns.Contains("AddressLine1"))
                        {
                            if (dr["AddressLine1"] != null)
                            {
                                strAddress1Line1 = dr["AddressLine1"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("AddressLine2"))
                        {
                            if (dr["AddressLine2"] != null)
                            {
                                strAddress1Line2 = dr["AddressLine2"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("AddressLine3"))
                        {
                            if (dr["AddressLine3"] != null)
                            {
                                strAddress1Line3 = dr["AddressLine3"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("AddressLine4"))
                        {
                            if (dr["AddressLine4"] != null)
                            {
                                strAddress1Line4 = dr["AddressLine4"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("Phone1"))
                        {
                            if (dr["Phone1"] != null)
                            {
                                strAddress1Phone1 = dr["Phone1"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("Phone2"))
                        {
                            if (dr["Phone2"] != null)
                            {
                                strAddress1Phone2 = dr["Phone2"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("Phone3"))
                        {
                            if (dr["Phone3"] != null)
                            {
                                strAddress1Phone3 = dr["Phone3"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("Fax"))
                        {
                            if (dr["Fax"] != null)
                            {
                                strAddress1Fax = dr["Fax"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("Email"))
                        {
                            if (dr["Email"] != null)
                            {
                                strAddress1Email = dr["Email"].ToString();
                            }
                        }
                        // Writes the same twelve columns as the other methods, with every value
                        // quoted through FormatSql.
                        string strQuery = FormatSql("INSERT INTO IMPORT_CUSTOMER_CARDS " +
                                "(CoLastName,FirstName,CardId,Address1AddressLine1,Address1AddressLine2,Address1AddressLine3,Address1AddressLine4,Address1Phone1,Address1Phone2,Address1Phone3,Address1Fax,Address1Email) " +
                                "VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}')",
   strLastName, strFirstName, strCardId, strAddress1Line1, strAddress1Line2, strAddress1Line3, strAddress1Line4, strAddress1Phone1, strAddress1Phone2, strAddress1Phone3, strAddress1Fax, strAddress1Email);

                        // The card is queued only. CUSTOMERS is unchanged, so the count check
                        // above does not see it.
                        MYOBConnection.GetInstance().MYOBExecuteNonQuery(strQuery);
                    }
                }
            }
            catch
            { }
        }
        /// <summary>
        /// To create the new customer using CardId
        /// </summary>
        public void CreateCustomerByCardId(DataRow dr)
        {
            // dr["CardID"] is read with no column check. A missing column throws, and the empty
            // catch at the end ends the method with no card queued.
            try
            {
                // Compares the row's CardID text against CARDIDENTIFICATION in CUSTOMERS.
                object objCount = MYOBConnection.GetInstance().GetSingleValues(
                    FormatSql("SELECT Count(*) FROM CUSTOMERS WHERE CARDIDENTIFICATION ='{0}'",
                    dr["CardID"].ToString()));
                // A null result means no insert.
                if (objCount != null)
                {
                    // An empty CardID (DBNull or blank) is counted as ''. If no customer has an
                    // empty ID, a card with an empty ID is queued.
                    if (objCount.ToString() == "0")
                    {
                        // The card ID is taken from the row exactly as given, with no generation,
                        // so the queued card carries the same ID that was just counted.
                        // m_LastCardNumber is not used here.
                        string strFirstName = string.Empty;
                        string strLastName = string.Empty;
                        string strCardId = string.Empty;
                        string strAddress1Line1 = string.Empty;
                        string strAddress1Line2 = string.Empty;
                        string strAddress1Line3 = string.Empty;
                        string strAddress1Line4 = string.Empty;
                        string strAddress1Phone1 = string.Empty;
                        string strAddress1Phone2 = string.Empty;
                        string strAddress1Phone3 = string.Empty;
                        string strAddress1Fax = string.Empty;
                        string strAddress1Email = string.Empty;
                        // The card ID, name and contact fields are read from the row.
                        strCardId = dr["CardID"].ToString();
                        // The name and contact columns are optional. Missing ones and DBNull
                        // values go into the insert as empty text.
                        if (dr.Table.Columns.Contains("FirstName"))
                        {
                            if (dr["FirstName"] != null)
                            {
                                strFirstName = dr["FirstName"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("CoLastName"))
                        {
                            if (dr["CoLastName"] != null)
                            {
                                strLastName = dr["CoLastName"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("AddressLine1"))
                        {
                            if (dr["AddressLine1"] != null)
                            {
                                strAddress1Line1 = dr["AddressLine1"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("AddressLine2"))
                        {
                            if (dr["AddressLine2"] != null)
                            {
                                strAddress1Line2 = dr["AddressLine2"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("AddressLine3"))
                        {
                            if (dr["AddressLine3"] != null)
                            {
                                strAddress1Line3 = dr["AddressLine3"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("AddressLine4"))
                        {
                            if (dr["AddressLine4"] != null)
                            {
                                strAddress1Line4 = dr["AddressLine4"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("Phone1"))
                        {
                            if (dr["Phone1"] != null)
                            {
                                strAddress1Phone1 = dr["Phone1"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("Phone2"))
                        {
                            if (dr["Phone2"] != null)
                            {
                                strAddress1Phone2 = dr["Phone2"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("Phone3"))
                        {
                            if (dr["Phone3"] != null)
                            {
                                strAddress1Phone3 = dr["Phone3"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("Fax"))
                        {
                            if (dr["Fax"] != null)
                            {
                                strAddress1Fax = dr["Fax"].ToString();
                            }
                        }
                        if (dr.Table.Columns.Contains("Email"))
                        {
                            if (dr["Email"] != null)
                            {
                                strAddress1Email = dr["Email"].ToString();
                            }
                        }

                        // Same layout and column order as in the name-based methods. CardId here
                        // is always the row's own value.
                        string strQuery = FormatSql("INSERT INTO IMPORT_CUSTOMER_CARDS " +
                                "(CoLastName,FirstName,CardId,Address1AddressLine1,Address1AddressLine2,Address1AddressLine3,Address1AddressLine4,Address1Phone1,Address1Phone2,Address1Phone3,Address1Fax,Address1Email) " +
                                "VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}')",
   strLastName, strFirstName, strCardId, strAddress1Line1, strAddress1Line2, strAddress1Line3, strAddress1Line4, strAddress1Phone1, strAddress1Phone2, strAddress1Phone3, strAddress1Fax, strAddress1Email);
                        // Only IMPORT_CUSTOMER_CARDS is written. Another call with the same
                        // CardID, before CUSTOMERS changes, queues another row.
                        MYOBConnection.GetInstance().MYOBExecuteNonQuery(strQuery);
                    }
                }
            }
            catch
            { }

        }

        #region ImportMYOBInvoiceData

        /// <summary>
        /// Builds one MYOB invoice per distinct InvoiceNumber from the mapped rows: the first row of
        /// a number fills the invoice and each later row of it one more item line
        /// (InvoiceMultipleItemAdd), every column checked for its MYOB length, number or date. The
        /// customer card of a new invoice is queued when MYOB lacks it (by CardID, else by name).
        /// Returns null when the import is cancelled or the user answers No to a prompt. No
        /// invoice is skipped here, so the skip count published for the summary is nought.
        /// </summary>
        public MYOBInvoiceEntryCollection ImportMYOBInvoiceData(DataTable dt, bool isSkip)
        {
            // Invoices collect here in the order their first row is read. Later rows find them
            // again by number.
            MYOBInvoiceEntryCollection invoiceCollection = new MYOBInvoiceEntryCollection();
            // One reader serves the whole table. Its cancel and quit flags are checked after each
            // call below.
            BriveVel.ImportRowReader reader = new BriveVel.ImportRowReader("MYOB", string.Empty, null);
            // The regional date pattern is worked out once and passed to every ReadMYOBSale call.
            string dateFormat = GetMYOBRegionalDateFormat();
            // Row numbering starts at 1 and goes up for every row handed to ReadRow, including the
            // rows it rejects.
            int rowcount = 1;
            foreach (DataRow dr in dt.Rows)
            {
                // A cancel before a row throws away everything built so far. The caller gets null,
                // not the partial collection.
                if (reader.IsCancelled)
                    return null;
                // A row that ReadRow rejects is skipped: it adds neither an invoice nor an item
                // line, and no customer card is queued for it.
                if (!reader.ReadRow(dr, rowcount++, dt.Rows.Count))
                    continue;
                MYOBInvoiceEntry invoice = null;
                // Without an InvoiceNumber column, invoice stays null for every row, so each row
                // becomes an invoice of its own. A DBNull number is looked up as empty text.
                if (reader.Has("InvoiceNumber"))
                    invoice = invoiceCollection.FindMYOBInvoiceEntry(dr["InvoiceNumber"].ToString());
                if (invoice == null)
                {
                    invoice = new MYOBInvoiceEntry();
                    // The invoice is filled before the customer check and before it is added to
                    // the collection.
                    reader.ReadMYOBSale(invoice, dateFormat);
                    if (reader.isQuit)
                        return null;
                    // A cancelled first row is dropped without being added. The next row with the
                    // same number then finds no invoice and becomes the invoice itself. No
                    // customer card is queued for the dropped row.
                    if (reader.isCancel)
                        continue;
                    // The customer check runs once per invoice, on its first accepted row. A
                    // CardID mapping takes precedence over the names. On the name path the queued
                    // card's ID falls back to last name plus first name. With neither mapping,
                    // nothing is queued.
                    if (reader.Has("CardID"))
                        CreateCustomerByCardId(dr);
                    else if (reader.Has("CoLastName") || reader.Has("FirstName"))
                        CreateCustomerByFirstNameLastName(dr);
                    // Added only after a successful read, so later rows with this number attach to
                    // it as item lines.
                    invoiceCollection.Add(invoice);
                }
                else
                {
                    // A later row of a known invoice is read as an extra item line. No customer
                    // check is made for it.
                    InvoiceMultipleItemAdd invoiceLine = new InvoiceMultipleItemAdd();
                    reader.ReadMYOBSale(invoiceLine, dateFormat);
                    if (reader.isQuit)
                        return null;
                    // A cancelled item line is dropped. The invoice keeps the lines it already
                    // had.
                    if (reader.isCancel)
                        continue;
                    invoice.InvoiceMultipleItems.Add(invoiceLine);
                }
            }
            // Reached only when the loop finishes. The early null returns leave the previous skip
            // count and message as they were.
            BriveVel.CommonUtilities.GetInstance().MYOBSkipCount = 0;
            BriveVel.CommonUtilities.GetInstance().MYOBSkipCountMessage = string.Empty;
            // The collection may be empty if every row was rejected or cancelled.
            return invoiceCollection;
        }

        #endregion
    }
}
