/*
 * Stages missing customer cards for a MYOB import and groups imported rows into quotes.
 * ImportMYOBQuoteData walks a DataTable: the first row of each invoice number becomes a quote and
 * later rows become its item lines. For each new quote it calls CreateCustomerByCardId or
 * CreateCustomerByFirstNameLastName. Each Create method counts matching CUSTOMERS rows with a SQL
 * string; when the count reads "0" it copies the row's name, address, phone, fax and email into
 * one INSERT into IMPORT_CUSTOMER_CARDS. Three of them can build a "CUS" card ID, and through the
 * single instance they share m_LastCardNumber, so IDs made in one process keep rising.
 */
using System;
using System.Globalization;
using System.Data;
namespace MYOBEntities
{
    /// <summary>
    /// Customer MYOBImport Class 
    /// </summary>
    /// <Description>This class is to store MYOB Customer Import Details.</Description>
    public class MYOBImportQuoteClass
    {
        /// <summary>
        /// Backing field for GetInstance. Every caller shares this one object, so m_LastCardNumber
        /// and isIgnoreAll keep their values for the life of the process. Nothing in this class
        /// resets them between imports.
        /// </summary>
        private static MYOBImportQuoteClass m_MYOBImportQuoteClass;
        public bool isIgnoreAll = false;

        /// <summary>
        /// The number of the last "CUS" card ID generated here. The new cards wait in
        /// IMPORT_CUSTOMER_CARDS, not in CARDS, so the next card of the same run counts on from this
        /// number when it is above the highest one in CARDS.
        /// </summary>
        private int m_LastCardNumber;

        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call.
        /// Because the card-number counter lives on this object, a number generated during one
        /// import still counts when the next import builds its IDs.
        /// </summary>
        public static MYOBImportQuoteClass GetInstance()
        {
            if (m_MYOBImportQuoteClass == null)
            {
                m_MYOBImportQuoteClass = new MYOBImportQuoteClass();
            }
            return m_MYOBImportQuoteClass;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' literal in the SQL strings
        /// built with string.Format below. For example, O'Brien becomes O''Brien. A null value
        /// becomes an empty string, which the queries then compare or store as ''. Every value this
        /// class places inside a query or insert passes through here first.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// To get current regional format of date
        /// </summary>
        /// <returns>Regional format</returns>
        public string GetMYOBRegionalDateFormat()
        {
            // Get Current Regional Format
            string dateStrPattern = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
            string[] strDatArr;
            // Built up token by token from the pattern. It stays empty when no token matches a
            // case below, and that empty string is what the caller then receives.
            string regionalDateFormat = string.Empty;
            // Any exception inside the loop ends it. The method then returns whatever tokens had
            // been appended so far.
            try
            {
                // Splits the culture's short date pattern on '/'. "d/M/yyyy" gives the tokens d, M
                // and yyyy and ends as "dd/MM/yyyy", while "M/d/yy" ends as "MM/dd/yy". A pattern
                // that uses another separator, such as "dd.MM.yyyy" or "yyyy-MM-dd", stays one
                // token that matches no case, so the method returns an empty string.
                strDatArr = dateStrPattern.Split(Convert.ToChar("/"));

                for (int i = 0; i < strDatArr.Length; i++)
                {
                    switch (strDatArr[i])
                    {
                        case "d":
                            // A one-letter day token is widened to two letters: "d" plus "d/"
                            // gives "dd/". A pattern whose day already has two letters keeps it as
                            // it is.
                            regionalDateFormat = regionalDateFormat + strDatArr[i] + "d/";
                            break;
                        case "dd":
                            regionalDateFormat = regionalDateFormat + strDatArr[i] + "/";
                            break;
                        case "M":
                            // A one-letter month token is widened the same way: "M" plus "M/"
                            // gives "MM/".
                            regionalDateFormat = regionalDateFormat + strDatArr[i] + "M/";
                            break;
                        case "MM":
                            regionalDateFormat = regionalDateFormat + strDatArr[i] + "/";
                            break;
                        case "yy":
                        case "yyyy":
                            // Two- and four-digit year tokens are copied as they are, with no
                            // trailing '/'. The slash written after each day or month token is
                            // what separates it from the token that follows.
                            regionalDateFormat = regionalDateFormat + strDatArr[i];
                            break;
                        // Any other token is dropped.
                        default:
                            break;
                    }

                }
            }
            catch
            { }
            return regionalDateFormat;
        }

        /// <summary>
        /// Stages a card when no customer has both this last name and this first name. A missing
        /// column leaves its name empty, so the count then looks for customers whose name in that
        /// place is empty. When the row has no usable CardId, the ID is the two names joined, not a
        /// generated "CUS" number, so m_LastCardNumber is left untouched here.
        /// </summary>
        public void CreateCustomerByFirstNameLastName(DataRow dr)
        {

            string FirstName = string.Empty;
            string CoLastName = string.Empty;
            // DataRow's indexer returns DBNull.Value rather than null for an empty cell. The null
            // test therefore passes for any column that is present, and DBNull's ToString yields
            // an empty string.
            if (dr.Table.Columns.Contains("CoLastName") && (dr["CoLastName"] != null))
            {
                CoLastName = dr["CoLastName"].ToString();
            }

            if (dr.Table.Columns.Contains("FirstName") && (dr["FirstName"] != null))
            {
                FirstName = dr["FirstName"].ToString();
            }

            try
            {
                // Counts customers whose LASTNAME and FIRSTNAME both equal the row's values. The
                // check reads CUSTOMERS only, not IMPORT_CUSTOMER_CARDS, so a customer staged by
                // an earlier row of the same run is not found here and would be staged again.
                object returnValue = MYOBConnection.GetInstance().GetSingleValues(string.Format("SELECT COUNT(*) FROM CUSTOMERS WHERE LASTNAME ='{0}' AND FIRSTNAME ='{1}'", EscapeSqlValue(CoLastName), EscapeSqlValue(FirstName)));
                if (returnValue != null)
                {
                    // The count is compared as text. A null result, or any count other than "0",
                    // means a match exists, and nothing is staged.
                    if (returnValue.ToString() == "0")
                    {
                        //Need To Insert New Records in IMPORT_CUSTOMER_CARDS
                        string Colastname = string.Empty;
                        string Firstname = string.Empty;
                        string Cardid = string.Empty;
                        string AddressLine1 = string.Empty;
                        string AddressLine2 = string.Empty;
                        string AddressLine3 = string.Empty;
                        string AddressLine4 = string.Empty;
                        string Phone1 = string.Empty;
                        string Phone2 = string.Empty;
                        string Phone3 = string.Empty;
                        string Fax = string.Empty;
                        string Email = string.Empty;
                        // The names are read again into separate locals. They hold the same values
                        // as FirstName and CoLastName read at the top of the method.
                        if (dr.Table.Columns.Contains("FirstName") && (dr["FirstName"] != null))
                        {
                            Firstname = dr["FirstName"].ToString();
                        }

                        if (dr.Table.Columns.Contains("CoLastName") && (dr["CoLastName"] != null))
                        {
                            Colastname = dr["CoLastName"].ToString();
                        }
                        // A present, non-empty CardId cell is copied as text. When the column is
                        // absent or the cell is blank, the ID is last
                        // name followed by first name, e.g. "Smith" and "John" give "SmithJohn".
                        if (dr.Table.Columns.Contains("CardId"))
                        {
                            if (dr["CardId"] != null && dr["CardId"].ToString() != string.Empty)
                            {
                                Cardid = dr["CardId"].ToString();
                            }
                            else if ((dr["CardId"] == null) || (dr["CardId"].ToString() == string.Empty))
                            {
                                Cardid = (Colastname + Firstname);
                            }
                        }
                        else
                        {
                            Cardid = (Colastname + Firstname);
                        }

                        // Each optional column is copied as text when present. An absent column
                        // leaves its value empty, and the INSERT below then stores '' for it.
                        if (dr.Table.Columns.Contains("AddressLine1") && (dr["AddressLine1"] != null))
                        {
                            AddressLine1 = dr["AddressLine1"].ToString();
                        }

                        if (dr.Table.Columns.Contains("AddressLine2") && (dr["AddressLine2"] != null))
                        {
                            AddressLine2 = dr["AddressLine2"].ToString();
                        }

                        if (dr.Table.Columns.Contains("AddressLine3") && (dr["AddressLine3"] != null))
                        {
                            AddressLine3 = dr["AddressLine3"].ToString();
                        }
                        if (dr.Table.Columns.Contains("AddressLine4") && (dr["AddressLine4"] != null))
                        {
                            AddressLine4 = dr["AddressLine4"].ToString();
                        }

                        if (dr.Table.Columns.Contains("Phone1") && (dr["Phone1"] != null))
                        {
                            Phone1 = dr["Phone1"].ToString();
                        }

                        if (dr.Table.Columns.Contains("Phone2") && (dr["Phone2"] != null))
                        {
                            Phone2 = dr["Phone2"].ToString();
                        }

                        if (dr.Table.Columns.Contains("Phone3") && (dr["Phone3"] != null))
                        {
                            Phone3 = dr["Phone3"].ToString();
                        }

                        if (dr.Table.Columns.Contains("Fax") && (dr["Fax"] != null))
                        {
                            Fax = dr["Fax"].ToString();
                        }

                        if (dr.Table.Columns.Contains("Email") && (dr["Email"] != null))
                        {
                            Email = dr["Email"].ToString();
                        }


                        // Twelve values in the listed column order. AddressLine1 to 4, Phone1 to
                        // 3, Fax and Email go to the Address1 columns of IMPORT_CUSTOMER_CARDS,
                        // and each value is escaped for its quoted literal.
                        string str2 = String.Format("INSERT INTO IMPORT_CUSTOMER_CARDS (CoLastName,FirstName,CardId,Address1AddressLine1,Address1AddressLine2,Address1AddressLine3,Address1AddressLine4,Address1Phone1,Address1Phone2,Address1Phone3,Address1Fax,Address1Email) VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}')", EscapeSqlValue(Colastname), EscapeSqlValue(Firstname), EscapeSqlValue(Cardid), EscapeSqlValue(AddressLine1), EscapeSqlValue(AddressLine2), EscapeSqlValue(AddressLine3), EscapeSqlValue(AddressLine4), EscapeSqlValue(Phone1), EscapeSqlValue(Phone2), EscapeSqlValue(Phone3), EscapeSqlValue(Fax), EscapeSqlValue(Email));
                        // Runs the insert. An exception from the count or the insert is swallowed
                        // by the catch below, so the caller gets no sign that the card was not
                        // staged.
                        MYOBConnection.GetInstance().MYOBExecuteNonQuery(str2);
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Checks by first name alone, then by first and last name together. When no customer has
        /// this first name, the card is staged. When one does and the row has a non-empty
        /// CoLastName, the pair is counted and the card is staged only if that pair is new. A
        /// first-name match with no last name stages nothing. A row without a FirstName column
        /// throws on the first read and stages nothing. A row with no CardId value gets a generated
        /// "CUS" ID.
        /// </summary>
        public void CreateCustomerByFirstName(DataRow dr)
        {
            try
            {
                // Counts customers with this first name only. This read does not check that the
                // column exists, so a missing FirstName column ends the method at the catch.
                object returnValue = MYOBConnection.GetInstance().GetSingleValues(String.Format("SELECT COUNT(*) FROM CUSTOMERS WHERE FIRSTNAME ='{0}'", EscapeSqlValue(dr["FirstName"].ToString())));
                if (returnValue != null)
                {
                    if (returnValue.ToString() == "0")
                    {
                        //Need To Insert New Records in IMPORT_CUSTOMER_CARDS
                        string FirstName = string.Empty;
                        string CoLastName = string.Empty;
                        string CardId = string.Empty;
                        string AddressLine1 = string.Empty;
                        string AddressLine2 = string.Empty;
                        string AddressLine3 = string.Empty;
                        string AddressLine4 = string.Empty;
                        string Phone1 = string.Empty;
                        string Phone2 = string.Empty;
                        string Phone3 = string.Empty;
                        string Fax = string.Empty;
                        string Email = string.Empty;
                        if (dr.Table.Columns.Contains("FirstName") && (dr["FirstName"] != null))
                        {
                            FirstName = dr["FirstName"].ToString();
                        }

                        if (dr.Table.Columns.Contains("CoLastName") && (dr["CoLastName"] != null))
                        {
                            CoLastName = dr["CoLastName"].ToString();
                        }
                        // A present, non-empty CardId is copied as it stands. A blank or DBNull
                        // cell, or an absent column, leads to a generated ID built from CARDS and
                        // the shared counter.
                        if (dr.Table.Columns.Contains("CardId"))
                        {
                            if (dr["CardId"] != null && dr["CardId"].ToString() != string.Empty)
                            {
                                CardId = dr["CardId"].ToString();
                            }
                            else if ((dr["CardId"] == null) || (dr["CardId"].ToString() == string.Empty))
                            {
                                // Takes the highest customer card ID (type 'C'), or
                                // m_LastCardNumber when that is higher, and builds the next one
                                // from it.
                                object newCardRecordID = MYOBConnection.GetInstance().GetSingleValues("SELECT MAX(CARDIDENTIFICATION) FROM CARDS WHERE CARDTYPEID = 'C'");
                                // A null result skips generation, so CardId stays empty and the
                                // card is staged with an empty ID.
                                if (newCardRecordID != null)
                                {
                                    try
                                    {
                                        // Removes every "CUS" in the highest ID and parses what is
                                        // left. If the rest is not a whole number, for example an
                                        // empty string, Convert.ToInt32 throws. The catch below
                                        // then keeps the stripped text as CardId and leaves
                                        // m_LastCardNumber unchanged.
                                        CardId = newCardRecordID.ToString().Replace("CUS", string.Empty);
                                        // Taking the larger value keeps IDs rising across rows
                                        // whose cards are only staged. If MAX is "CUS000041" and
                                        // the counter is 0, c becomes 42 and the counter stores
                                        // 42. The next row still sees 41 in CARDS, but Math.Max
                                        // picks 42, so that row gets 43.
                                        int c = Math.Max(Convert.ToInt32(CardId), m_LastCardNumber);
                                        c = c + 1;
                                        m_LastCardNumber = c;
                                        string strCardId = string.Empty;
                                        // Pads the number to six digits after "CUS": 7 gives
                                        // "CUS000007", 1234 gives "CUS001234" and 123456 gives
                                        // "CUS123456". For a c outside 0 to 999999, the ID is
                                        // "CUS" followed by the current millisecond of the clock
                                        // (0 to 999), while the counter still keeps c.
                                        if (c >= 0 && c < 10)
                                        {
                                            strCardId = "CUS00000" + c.ToString();
                                        }
                                        else if (c >= 10 && c < 100)
                                        {
                                            strCardId = "CUS0000" + c.ToString();
                                        }
                                        else if (c >= 100 && c < 1000)
                                        {
                                            strCardId = "CUS000" + c.ToString();
                                        }
                                        else if (c >= 1000 && c < 10000)
                                        {
                                            strCardId = "CUS00" + c.ToString();
                                        }
                                        else if (c >= 10000 && c < 100000)
                                        {
                                            strCardId = "CUS0" + c.ToString();
                                        }
                                        else if (c >= 100000 && c < 1000000)
                                        {
                                            strCardId = "CUS" + c.ToString();
                                        }
                                        else
                                        {
                                            strCardId = "CUS" + DateTime.Now.Millisecond;
                                        }
                                        CardId = strCardId;
                                    }
                                    catch
                                    { }
                                }
                            }
                        }
                        else
                        {
                            // With no CardId column at all, the ID is generated the same way as
                            // for a blank cell. This advances the counter that every method of
                            // this instance shares.
                            object newCardRecordID = MYOBConnection.GetInstance().GetSingleValues("SELECT MAX(CARDIDENTIFICATION) FROM CARDS WHERE CARDTYPEID = 'C'");
                            if (newCardRecordID != null)
                            {
                                try
                                {
                                    CardId = newCardRecordID.ToString().Replace("CUS", string.Empty);
                                    int c = Math.Max(Convert.ToInt32(CardId), m_LastCardNumber);
                                    c = c + 1;
                                    m_LastCardNumber = c;
                                    string NewCardId = string.Empty;
                                    if (c >= 0 && c < 10)
                                    {
                                        NewCardId = "CUS00000" + c.ToString();
                                    }
                                    else if (c >= 10 && c < 100)
                                    {
                                        NewCardId = "CUS0000" + c.ToString();
                                    }
                                    else if (c >= 100 && c < 1000)
                                    {
                                        NewCardId = "CUS000" + c.ToString();
                                    }
                                    else if (c >= 1000 && c < 10000)
                                    {
                                        NewCardId = "CUS00" + c.ToString();
                                    }
                                    else if (c >= 10000 && c < 100000)
                                    {
                                        NewCardId = "CUS0" + c.ToString();
                                    }
                                    else if (c >= 100000 && c < 1000000)
                                    {
                                        NewCardId = "CUS" + c.ToString();
                                    }
                                    else
                                    {
                                        NewCardId = "CUS" + DateTime.Now.Millisecond;
                                    }
                                    CardId = NewCardId;
                                }
                                catch
                                { }
                            }
                        }
                        // Optional columns are copied when present and stay empty otherwise,
                        // exactly as in the other Create methods.
                        if (dr.Table.Columns.Contains("AddressLine1") && (dr["AddressLine1"] != null))
                        {
                            AddressLine1 = dr["AddressLine1"].ToString();
                        }

                        if (dr.Table.Columns.Contains("AddressLine2") && (dr["AddressLine2"] != null))
                        {
                            AddressLine2 = dr["AddressLine2"].ToString();
                        }

                        if (dr.Table.Columns.Contains("AddressLine3") && (dr["AddressLine3"] != null))
                        {
                            AddressLine3 = dr["AddressLine3"].ToString();
                        }
                        if (dr.Table.Columns.Contains("AddressLine4") && (dr["AddressLine4"] != null))
                        {
                            AddressLine4 = dr["AddressLine4"].ToString();
                        }

                        if (dr.Table.Columns.Contains("Phone1") && (dr["Phone1"] != null))
                        {
                            Phone1 = dr["Phone1"].ToString();
                        }

                        if (dr.Table.Columns.Contains("Phone2") && (dr["Phone2"] != null))
                        {
                            Phone2 = dr["Phone2"].ToString();
                        }

                        if (dr.Table.Columns.Contains("Phone3") && (dr["Phone3"] != null))
                        {
                            Phone3 = dr["Phone3"].ToString();
                        }

                        if (dr.Table.Columns.Contains("Fax") && (dr["Fax"] != null))
                        {
                            Fax = dr["Fax"].ToString();
                        }

                        if (dr.Table.Columns.Contains("Email") && (dr["Email"] != null))
                        {
                            Email = dr["Email"].ToString();
                        }


                        // Stages the card for a first name that no customer has yet. The escaped
                        // values go in the same column order as every other insert in this class.
                        string str2 = String.Format("INSERT INTO IMPORT_CUSTOMER_CARDS (CoLastName,FirstName,CardId,Address1AddressLine1,Address1AddressLine2,Address1AddressLine3,Address1AddressLine4,Address1Phone1,Address1Phone2,Address1Phone3,Address1Fax,Address1Email) VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}')", EscapeSqlValue(CoLastName), EscapeSqlValue(FirstName), EscapeSqlValue(CardId), EscapeSqlValue(AddressLine1), EscapeSqlValue(AddressLine2), EscapeSqlValue(AddressLine3), EscapeSqlValue(AddressLine4), EscapeSqlValue(Phone1), EscapeSqlValue(Phone2), EscapeSqlValue(Phone3), EscapeSqlValue(Fax), EscapeSqlValue(Email));
                        MYOBConnection.GetInstance().MYOBExecuteNonQuery(str2);

                    }
                    else
                    {
                        // Reached when at least one customer already has this first name. The pair
                        // check runs only when the row carries a non-empty CoLastName; without
                        // one, the row is treated as an existing customer and nothing is staged.
                        if (dr.Table.Columns.Contains("CoLastName") && (dr["CoLastName"] != null) && (dr["CoLastName"].ToString() != string.Empty))
                        { string LastName = dr["CoLastName"].ToString();
                            // Counts customers with this last name and first name together.
                            // FirstName is read from the row again here rather than from a local.
                            object returnValue1 = MYOBConnection.GetInstance().GetSingleValues(string.Format("SELECT COUNT(*) FROM CUSTOMERS WHERE LASTNAME ='{0}' AND FIRSTNAME ='{1}'", EscapeSqlValue(LastName), EscapeSqlValue(dr["FirstName"].ToString())));
                        if (returnValue1 != null)
                        {
                            // A count of "0" means the name pair is new. The row is then staged
                            // with the same field copying and ID rules as the branch above.
                            if (returnValue1.ToString() == "0")
                            {
                                //Need To Insert New Records in IMPORT_CUSTOMER_CARDS
                                string FirstName = string.Empty;
                                string CoLastName = string.Empty;
                                string CardId = string.Empty;
                                string AddressLine1 = string.Empty;
                                string AddressLine2 = string.Empty;
                                string AddressLine3 = string.Empty;
                                string AddressLine4 = string.Empty;
                                string Phone1 = string.Empty;
                                string Phone2 = string.Empty;
                                string Phone3 = string.Empty;
                                string Fax = string.Empty;
                                string Email = string.Empty;
                                if (dr.Table.Columns.Contains("FirstName") && (dr["FirstName"] != null))
                                {
                                    FirstName = dr["FirstName"].ToString();
                                }

                                if (dr.Table.Columns.Contains("CoLastName") && (dr["CoLastName"] != null))
                                {
                                    CoLastName = dr["CoLastName"].ToString();
                                }
                                // Same CardId rule as above: a non-empty cell is copied, and a
                                // blank cell or absent column leads to generation.
                                if (dr.Table.Columns.Contains("CardId"))
                                {
                                    if (dr["CardId"] != null && dr["CardId"].ToString() != string.Empty)
                                    {
                                        CardId = dr["CardId"].ToString();
                                    }
                                    else if ((dr["CardId"] == null) || (dr["CardId"].ToString() == string.Empty))
                                    {
                                        object newCardRecordID = MYOBConnection.GetInstance().GetSingleValues("SELECT MAX(CARDIDENTIFICATION) FROM CARDS WHERE CARDTYPEID = 'C'");
                                        if (newCardRecordID != null)
                                        {
                                            try
                                            {
                                                CardId = newCardRecordID.ToString().Replace("CUS", string.Empty);
                                                // The counter is shared by every branch and every
                                                // method of the instance. An ID generated here
                                                // therefore follows one generated in
                                                // CreateCustomerByLastName or in the first branch
                                                // earlier in the process: a counter of 57 yields
                                                // "CUS000058" even if CARDS still tops out at 41.
                                                int c = Math.Max(Convert.ToInt32(CardId), m_LastCardNumber);
                                                c = c + 1;
                                                m_LastCardNumber = c;
                                                string strCardId = string.Empty;
                                                if (c >= 0 && c < 10)
                                                {
                                                    strCardId = "CUS00000" + c.ToString();
                                                }
                                                else if (c >= 10 && c < 100)
                                                {
                                                    strCardId = "CUS0000" + c.ToString();
                                                }
                                                else if (c >= 100 && c < 1000)
                                                {
                                                    strCardId = "CUS000" + c.ToString();
                                                }
                                                else if (c >= 1000 && c < 10000)
                                                {
                                                    strCardId = "CUS00" + c.ToString();
                                                }
                                                else if (c >= 10000 && c < 100000)
                                                {
                                                    strCardId = "CUS0" + c.ToString();
                                                }
                                                else if (c >= 100000 && c < 1000000)
                                                {
                                                    strCardId = "CUS" + c.ToString();
                                                }
                                                else
                                                {
                                                    strCardId = "CUS" + DateTime.Now.Millisecond;
                                                }
                                                CardId = strCardId;
                                            }
                                            catch
                                            { }
                                        }
                                    }
                                }
                                else
                                {
                                    // An absent CardId column generates an ID the same way, moving
                                    // the shared counter on by one.
                                    object newCardRecordID = MYOBConnection.GetInstance().GetSingleValues("SELECT MAX(CARDIDENTIFICATION) FROM CARDS WHERE CARDTYPEID = 'C'");
                                    if (newCardRecordID != null)
                                    {
                                        try
                                        {
                                            CardId = newCardRecordID.ToString().Replace("CUS", string.Empty);
                                            int c = Math.Max(Convert.ToInt32(CardId), m_LastCardNumber);
                                            c = c + 1;
                                            m_LastCardNumber = c;
                                            string NewCardId = string.Empty;
                                            if (c >= 0 && c < 10)
                                            {
                                                NewCardId = "CUS00000" + c.ToString();
                                            }
                                            else if (c >= 10 && c < 100)
                                            {
                                                NewCardId = "CUS0000" + c.ToString();
                                            }
                                            else if (c >= 100 && c < 1000)
                                            {
                                                NewCardId = "CUS000" + c.ToString();
                                            }
                                            else if (c >= 1000 && c < 10000)
                                            {
                                                NewCardId = "CUS00" + c.ToString();
                                            }
                                            else if (c >= 10000 && c < 100000)
                                            {
                                                NewCardId = "CUS0" + c.ToString();
                                            }
                                            else if (c >= 100000 && c < 1000000)
                                            {
                                                NewCardId = "CUS" + c.ToString();
                                            }
                                            else
                                            {
                                                NewCardId = "CUS" + DateTime.Now.Millisecond;
                                            }
                                            CardId = NewCardId;
                                        }
                                        catch
                                        { }
                                    }
                                }

                                // Optional columns, copied when present and left empty otherwise.
                                if (dr.Table.Columns.Contains("AddressLine1") && (dr["AddressLine1"] != null))
                                {
                                    AddressLine1 = dr["AddressLine1"].ToString();
                                }

                                if (dr.Table.Columns.Contains("AddressLine2") && (dr["AddressLine2"] != null))
                                {
                                    AddressLine2 = dr["AddressLine2"].ToString();
                                }

                                if (dr.Table.Columns.Contains("AddressLine3") && (dr["AddressLine3"] != null))
                                {
                                    AddressLine3 = dr["AddressLine3"].ToString();
                                }
                                if (dr.Table.Columns.Contains("AddressLine4") && (dr["AddressLine4"] != null))
                                {
                                    AddressLine4 = dr["AddressLine4"].ToString();
                                }

                                if (dr.Table.Columns.Contains("Phone1") && (dr["Phone1"] != null))
                                {
                                    Phone1 = dr["Phone1"].ToString();
                                }

                                if (dr.Table.Columns.Contains("Phone2") && (dr["Phone2"] != null))
                                {
                                    Phone2 = dr["Phone2"].ToString();
                                }

                                if (dr.Table.Columns.Contains("Phone3") && (dr["Phone3"] != null))
                                {
                                    Phone3 = dr["Phone3"].ToString();
                                }

                                if (dr.Table.Columns.Contains("Fax") && (dr["Fax"] != null))
                                {
                                    Fax = dr["Fax"].ToString();
                                }

                                if (dr.Table.Columns.Contains("Email") && (dr["Email"] != null))
                                {
                                    Email = dr["Email"].ToString();
                                }


                                // Stages the card for a new first and last name pair, using the
                                // same insert as the other branches.
                                string str2 = String.Format("INSERT INTO IMPORT_CUSTOMER_CARDS (CoLastName,FirstName,CardId,Address1AddressLine1,Address1AddressLine2,Address1AddressLine3,Address1AddressLine4,Address1Phone1,Address1Phone2,Address1Phone3,Address1Fax,Address1Email) VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}')", EscapeSqlValue(CoLastName), EscapeSqlValue(FirstName), EscapeSqlValue(CardId), EscapeSqlValue(AddressLine1), EscapeSqlValue(AddressLine2), EscapeSqlValue(AddressLine3), EscapeSqlValue(AddressLine4), EscapeSqlValue(Phone1), EscapeSqlValue(Phone2), EscapeSqlValue(Phone3), EscapeSqlValue(Fax), EscapeSqlValue(Email));
                                MYOBConnection.GetInstance().MYOBExecuteNonQuery(str2);
                            }
                        }

                    }
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Stages a card only when no customer has this last name. Unlike
        /// CreateCustomerByFirstName, there is no second check: a row whose last name already
        /// exists is never staged, whatever its first name. Reading CoLastName without checking the
        /// column means a row lacking it throws, stages nothing and returns quietly. Card IDs
        /// follow the same rule as CreateCustomerByFirstName, using the shared counter.
        /// </summary>
        public void CreateCustomerByLastName(DataRow dr)
        {
            try
            {
                // Counts customers by last name alone.
                object returnValue = MYOBConnection.GetInstance().GetSingleValues(String.Format("SELECT COUNT(*) FROM CUSTOMERS WHERE LASTNAME ='{0}'", EscapeSqlValue(dr["CoLastName"].ToString())));
                if (returnValue != null)
                {
                    if (returnValue.ToString() == "0")
                    {
                        //Need To Insert New Records in IMPORT_CUSTOMER_CARDS
                        string FirstName = string.Empty;
                        string CoLastName = string.Empty;
                        string CardId = string.Empty;
                        string AddressLine1 = string.Empty;
                        string AddressLine2 = string.Empty;
                        string AddressLine3 = string.Empty;
                        string AddressLine4 = string.Empty;
                        string Phone1 = string.Empty;
                        string Phone2 = string.Empty;
                        string Phone3 = string.Empty;
                        string Fax = string.Empty;
                        string Email = string.Empty;
                        if (dr.Table.Columns.Contains("FirstName") && (dr["FirstName"] != null))
                        {
                            FirstName = dr["FirstName"].ToString();
                        }

                        if (dr.Table.Columns.Contains("CoLastName") && (dr["CoLastName"] != null))
                        {
                            CoLastName = dr["CoLastName"].ToString();
                        }
                        // A non-empty CardId cell is copied. A blank cell or an absent column
                        // leads to a generated "CUS" number.
                        if (dr.Table.Columns.Contains("CardId"))
                        {
                            if (dr["CardId"] != null && dr["CardId"].ToString() != string.Empty)
                            {
                                CardId = dr["CardId"].ToString();
                            }
                            else if ((dr["CardId"] == null) || (dr["CardId"].ToString() == string.Empty))
                            {
                                // Reads the highest customer card ID from CARDS. Cards staged
                                // earlier in the run are not there yet, which is why the counter
                                // is consulted next.
                                object newCardRecordID = MYOBConnection.GetInstance().GetSingleValues("SELECT MAX(CARDIDENTIFICATION) FROM CARDS WHERE CARDTYPEID = 'C'");
                                if (newCardRecordID != null)
                                {
                                    try
                                    {
                                        CardId = newCardRecordID.ToString().Replace("CUS", string.Empty);
                                        // With MAX "CUS000099" and a counter of 120 from earlier
                                        // rows, c is 120, then 121, giving "CUS000121" and a
                                        // counter of 121.
                                        int c = Math.Max(Convert.ToInt32(CardId), m_LastCardNumber);
                                        c = c + 1;
                                        m_LastCardNumber = c;
                                        string NewCardId = string.Empty;
                                        if (c >= 0 && c < 10)
                                        {
                                            NewCardId = "CUS00000" + c.ToString();
                                        }
                                        else if (c >= 10 && c < 100)
                                        {
                                            NewCardId = "CUS0000" + c.ToString();
                                        }
                                        else if (c >= 100 && c < 1000)
                                        {
                                            NewCardId = "CUS000" + c.ToString();
                                        }
                                        else if (c >= 1000 && c < 10000)
                                        {
                                            NewCardId = "CUS00" + c.ToString();
                                        }
                                        else if (c >= 10000 && c < 100000)
                                        {
                                            NewCardId = "CUS0" + c.ToString();
                                        }
                                        else if (c >= 100000 && c < 1000000)
                                        {
                                            NewCardId = "CUS" + c.ToString();
                                        }
                                        else
                                        {
                                            NewCardId = "CUS" + DateTime.Now.Millisecond;
                                        }
                                        CardId = NewCardId;
                                    }
                                    catch
                                    { }
                                }
                            }
                        }
                        else
                        {
                            // Without a CardId column the ID is generated in the same way, using
                            // the same shared counter.
                            object newCardRecordID = MYOBConnection.GetInstance().GetSingleValues("SELECT MAX(CARDIDENTIFICATION) FROM CARDS WHERE CARDTYPEID = 'C'");
                            if (newCardRecordID != null)
                            {
                                try
                                {
                                    CardId = newCardRecordID.ToString().Replace("CUS", string.Empty);
                                    int c = Math.Max(Convert.ToInt32(CardId), m_LastCardNumber);
                                    c = c + 1;
                                    m_LastCardNumber = c;
                                    string NewCardId = string.Empty;
                                    if (c >= 0 && c < 10)
                                    {
                                        NewCardId = "CUS00000" + c.ToString();
                                    }
                                    else if (c >= 10 && c < 100)
                                    {
                                        NewCardId = "CUS0000" + c.ToString();
                                    }
                                    else if (c >= 100 && c < 1000)
                                    {
                                        NewCardId = "CUS000" + c.ToString();
                                    }
                                    else if (c >= 1000 && c < 10000)
                                    {
                                        NewCardId = "CUS00" + c.ToString();
                                    }
                                    else if (c >= 10000 && c < 100000)
                                    {
                                        NewCardId = "CUS0" + c.ToString();
                                    }
                                    else if (c >= 100000 && c < 1000000)
                                    {
                                        NewCardId = "CUS" + c.ToString();
                                    }
                                    else
                                    {
                                        NewCardId = "CUS" + DateTime.Now.Millisecond;
                                    }
                                    CardId = NewCardId;
                                }
                                catch
                                { }
                            }
                        }
                        // Optional columns, copied when present and left empty otherwise.
                        if (dr.Table.Columns.Contains("AddressLine1") && (dr["AddressLine1"] != null))
                        {
                            AddressLine1 = dr["AddressLine1"].ToString();
                        }

                        if (dr.Table.Columns.Contains("AddressLine2") && (dr["AddressLine2"] != null))
                        {
                            AddressLine2 = dr["AddressLine2"].ToString();
                        }

                        if (dr.Table.Columns.Contains("AddressLine3") && (dr["AddressLine3"] != null))
                        {
                            AddressLine3 = dr["AddressLine3"].ToString();
                        }
                        if (dr.Table.Columns.Contains("AddressLine4") && (dr["AddressLine4"] != null))
                        {
                            AddressLine4 = dr["AddressLine4"].ToString();
                        }

                        if (dr.Table.Columns.Contains("Phone1") && (dr["Phone1"] != null))
                        {
                            Phone1 = dr["Phone1"].ToString();
                        }

                        if (dr.Table.Columns.Contains("Phone2") && (dr["Phone2"] != null))
                        {
                            Phone2 = dr["Phone2"].ToString();
                        }

                        if (dr.Table.Columns.Contains("Phone3") && (dr["Phone3"] != null))
                        {
                            Phone3 = dr["Phone3"].ToString();
                        }

                        if (dr.Table.Columns.Contains("Fax") && (dr["Fax"] != null))
                        {
                            Fax = dr["Fax"].ToString();
                        }

                        if (dr.Table.Columns.Contains("Email") && (dr["Email"] != null))
                        {
                            Email = dr["Email"].ToString();
                        }


                        // Stages the card for a last name that no customer has, with the same
                        // column order as the other inserts.
                        string str2 = String.Format("INSERT INTO IMPORT_CUSTOMER_CARDS (CoLastName,FirstName,CardId,Address1AddressLine1,Address1AddressLine2,Address1AddressLine3,Address1AddressLine4,Address1Phone1,Address1Phone2,Address1Phone3,Address1Fax,Address1Email) VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}')", EscapeSqlValue(CoLastName), EscapeSqlValue(FirstName), EscapeSqlValue(CardId), EscapeSqlValue(AddressLine1), EscapeSqlValue(AddressLine2), EscapeSqlValue(AddressLine3), EscapeSqlValue(AddressLine4), EscapeSqlValue(Phone1), EscapeSqlValue(Phone2), EscapeSqlValue(Phone3), EscapeSqlValue(Fax), EscapeSqlValue(Email));
                        MYOBConnection.GetInstance().MYOBExecuteNonQuery(str2);
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Checks existence by the row's CardID value against CARDIDENTIFICATION and stages a card when
        /// nothing matches.
        /// </summary>
        public void CreateCustomerByCardId(DataRow dr)
        {
            // Any exception, including a missing CardID column, is caught at the end, and nothing
            // is staged.
            try
            {
                // The row must have a CardID column. DataColumnCollection falls back to a
                // case-insensitive match when exactly one column fits, so a "CardId" column is
                // found too. With no such column the indexer throws.
                object returnValue = MYOBConnection.GetInstance().GetSingleValues(String.Format("SELECT Count(*) FROM CUSTOMERS WHERE CARDIDENTIFICATION ='{0}'", EscapeSqlValue(dr["CardID"].ToString())));
                if (returnValue != null)
                {
                    // A count of "0" means no customer carries this card ID, so the row is staged.
                    if (returnValue.ToString() == "0")
                    {
                        //Need To Insert New Records in IMPORT_CUSTOMER_CARDS
                        string FirstName = string.Empty;
                        string CoLastName = string.Empty;
                        // The row's CardID value is used for the existence check and is also
                        // staged as the card ID.
                        string CardId = dr["CardID"].ToString();
                        string AddressLine1 = string.Empty;
                        string AddressLine2 = string.Empty;
                        string AddressLine3 = string.Empty;
                        string AddressLine4 = string.Empty;
                        string Phone1 = string.Empty;
                        string Phone2 = string.Empty;
                        string Phone3 = string.Empty;
                        string Fax = string.Empty;
                        string Email = string.Empty;
                        // No ID is generated in this method. A blank CardID is counted as ''; when
                        // no customer has an empty card ID, the row is staged with '' as its ID.
                        if (dr.Table.Columns.Contains("FirstName") && (dr["FirstName"] != null))
                        {
                            FirstName = dr["FirstName"].ToString();
                        }

                        if (dr.Table.Columns.Contains("CoLastName") && (dr["CoLastName"] != null))
                        {
                            CoLastName = dr["CoLastName"].ToString();
                        }

                        // Optional address, phone, fax and email columns are copied when present
                        // and left empty otherwise.
                        if (dr.Table.Columns.Contains("AddressLine1") && (dr["AddressLine1"] != null))
                        {
                            AddressLine1 = dr["AddressLine1"].ToString();
                        }

                        if (dr.Table.Columns.Contains("AddressLine2") && (dr["AddressLine2"] != null))
                        {
                            AddressLine2 = dr["AddressLine2"].ToString();
                        }

                        if (dr.Table.Columns.Contains("AddressLine3") && (dr["AddressLine3"] != null))
                        {
                            AddressLine3 = dr["AddressLine3"].ToString();
                        }
                        if (dr.Table.Columns.Contains("AddressLine4") && (dr["AddressLine4"] != null))
                        {
                            AddressLine4 = dr["AddressLine4"].ToString();
                        }

                        if (dr.Table.Columns.Contains("Phone1") && (dr["Phone1"] != null))
                        {
                            Phone1 = dr["Phone1"].ToString();
                        }

                        if (dr.Table.Columns.Contains("Phone2") && (dr["Phone2"] != null))
                        {
                            Phone2 = dr["Phone2"].ToString();
                        }

                        if (dr.Table.Columns.Contains("Phone3") && (dr["Phone3"] != null))
                        {
                            Phone3 = dr["Phone3"].ToString();
                        }

                        if (dr.Table.Columns.Contains("Fax") && (dr["Fax"] != null))
                        {
                            Fax = dr["Fax"].ToString();
                        }

                        if (dr.Table.Columns.Contains("Email") && (dr["Email"] != null))
                        {
                            Email = dr["Email"].ToString();
                        }


                        // Stages the card under the row's own ID, with the same column order as
                        // the other inserts.
                        string str2 = String.Format("INSERT INTO IMPORT_CUSTOMER_CARDS (CoLastName,FirstName,CardId,Address1AddressLine1,Address1AddressLine2,Address1AddressLine3,Address1AddressLine4,Address1Phone1,Address1Phone2,Address1Phone3,Address1Fax,Address1Email) VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}')", EscapeSqlValue(CoLastName), EscapeSqlValue(FirstName), EscapeSqlValue(CardId), EscapeSqlValue(AddressLine1), EscapeSqlValue(AddressLine2), EscapeSqlValue(AddressLine3), EscapeSqlValue(AddressLine4), EscapeSqlValue(Phone1), EscapeSqlValue(Phone2), EscapeSqlValue(Phone3), EscapeSqlValue(Fax), EscapeSqlValue(Email));
                        MYOBConnection.GetInstance().MYOBExecuteNonQuery(str2);
                    }
                }
            }
            catch
            { }
        }

        #region ImportMYOBQuoteData

        /// <summary>
        /// Builds one MYOB quote per distinct InvoiceNumber from the mapped rows: the first row of
        /// a number fills the quote and each later row of it one more item line
        /// (QuoteMultipleItemAdd), every column checked for its MYOB length, number or date. The
        /// customer card of a new quote is queued when MYOB lacks it (by CardID, else by name).
        /// Returns null when the import is cancelled or the user answers No to a prompt. No
        /// quote is skipped here, so the skip count published for the summary is nought.
        /// </summary>
        public MYOBQuoteEntryCollection ImportMYOBQuoteData(DataTable dt, bool isSkip)
        {
            // Filled across the loop and returned only at the end. Every early return gives null,
            // so quotes built so far are dropped, while cards already inserted into
            // IMPORT_CUSTOMER_CARDS for earlier rows stay there.
            MYOBQuoteEntryCollection quoteCollection = new MYOBQuoteEntryCollection();
            // One reader serves all rows. Its IsCancelled, isQuit and isCancel flags are set while
            // it reads, and the loop checks them to decide whether to stop, skip the row or go on.
            BriveVel.ImportRowReader reader = new BriveVel.ImportRowReader("MYOB", string.Empty, null);
            // The date format is worked out once and handed to the reader for every quote and item
            // line.
            string dateFormat = GetMYOBRegionalDateFormat();
            // Starts at 1 and is post-incremented inside the ReadRow call. Each row therefore
            // passes its 1-based position with the total, for example 3 of 10, even when that row
            // is later skipped.
            int rowcount = 1;
            foreach (DataRow dr in dt.Rows)
            {
                // Checked before each row. Once set, the whole import ends with null.
                if (reader.IsCancelled)
                    return null;
                // A false result skips the row entirely, so it adds neither a quote nor a line.
                if (!reader.ReadRow(dr, rowcount++, dt.Rows.Count))
                    continue;
                MYOBQuoteEntry quote = null;
                // Groups rows by the InvoiceNumber text found in the collection, so rows of one
                // number need not be adjacent. Without the column, quote stays null and every row
                // starts its own quote.
                if (reader.Has("InvoiceNumber"))
                    quote = quoteCollection.FindMYOBQuoteEntry(dr["InvoiceNumber"].ToString());
                if (quote == null)
                {
                    // The first row of an invoice number fills the quote's own fields.
                    quote = new MYOBQuoteEntry();
                    reader.ReadMYOBSale(quote, dateFormat);
                    // isQuit ends the import with null, even after earlier quotes were built.
                    if (reader.isQuit)
                        return null;
                    // A cancelled first row is not added and stages no card. A later row with the
                    // same number then finds no quote and is read as a new first row.
                    if (reader.isCancel)
                        continue;
                    // Card staging happens only for the first row of each quote, before the quote
                    // is added. CardID takes priority over the names, and a row with neither
                    // stages nothing.
                    if (reader.Has("CardID"))
                        CreateCustomerByCardId(dr);
                    else if (reader.Has("CoLastName") || reader.Has("FirstName"))
                        CreateCustomerByFirstNameLastName(dr);
                    // Adding the quote here lets later rows with the same number find it and
                    // attach their lines.
                    quoteCollection.Add(quote);
                }
                else
                {
                    // Any later row with a known number becomes one more item line of that quote,
                    // read with the same date format.
                    QuoteMultipleItemAdd quoteLine = new QuoteMultipleItemAdd();
                    reader.ReadMYOBSale(quoteLine, dateFormat);
                    if (reader.isQuit)
                        return null;
                    // A cancelled line is dropped, while the quote keeps the lines it already has.
                    if (reader.isCancel)
                        continue;
                    quote.QuoteMultipleItems.Add(quoteLine);
                }
            }
            // This method skips no quote, so the shared skip count and its message are reset
            // before the collection is returned.
            BriveVel.CommonUtilities.GetInstance().MYOBSkipCount = 0;
            BriveVel.CommonUtilities.GetInstance().MYOBSkipCountMessage = string.Empty;
            return quoteCollection;
        }

        #endregion
    }
}
