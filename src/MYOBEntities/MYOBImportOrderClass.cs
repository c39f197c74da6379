/*
 * Turns the rows of an imported DataTable into MYOB order entries and, for each new order, queues
 * a customer card in IMPORT_CUSTOMER_CARDS when the CUSTOMERS table has no match.
 * ImportMYOBOrderData drives the flow: it groups rows by InvoiceNumber, has an import row reader
 * fill orders and item lines using the date pattern from GetMYOBRegionalDateFormat, and calls the
 * CardID-based or name-based customer method once per new order. Each CreateCustomerBy method
 * counts matching customers with SQL built by string formatting, passing values through EscapeSql,
 * and inserts only when that count is zero. Generated CUS codes share m_LastCardNumber across
 * calls on the same instance, which GetInstance keeps as one shared object. Each CreateCustomerBy
 * method swallows its own exceptions, so a failing lookup or insert adds no card and raises
 * nothing to the caller.
 */
using System;
using System.Data;
namespace MYOBEntities
{
    public partial class MYOBImportOrderClass
    {
        /// <summary>
        /// Shared instance, created on the first GetInstance call and kept for as long as the
        /// static field holds it.
        /// </summary>
        private static MYOBImportOrderClass m_MYOBImportOrderClass;

        public bool isIgnoreAll;

        /// <summary>
        /// The number of the last "CUS" customer code generated here. The new cards wait in
        /// IMPORT_CUSTOMER_CARDS, not in CARDS, so the next code of the same run counts on from this
        /// number when it is above the highest one in CARDS.
        /// </summary>
        private int m_LastCardNumber;

        /// <summary>
        /// The constructor is public, so code can also build separate instances, each with its own
        /// m_LastCardNumber counter that is not shared with the GetInstance object.
        /// </summary>
        public MYOBImportOrderClass()
        { }

        public static MYOBImportOrderClass GetInstance()
        {
            // The first call creates the instance and later calls return that same object, so
            // m_LastCardNumber carries over from one import run to the next within the process.
            if (m_MYOBImportOrderClass == null)
            {
                m_MYOBImportOrderClass = new MYOBImportOrderClass();
            }
            return m_MYOBImportOrderClass;
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a '...' literal in the formatted
        /// SQL, e.g. O'Neil becomes O''Neil. Null passes through unchanged, and string.Format
        /// renders a null argument as empty text.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Rewrites the current culture's short date pattern into a slash-separated pattern with
        /// two-digit day and month, which ImportMYOBOrderData computes once and hands to every
        /// ReadMYOBSale call.
        /// </summary>
        public string GetMYOBRegionalDateFormat()
        {

            // The pattern comes from the culture of the calling thread, so the result changes with
            // the regional settings of the machine and user.
            string sFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;

            string[] sElements;
            string FinalmatchFormat = string.Empty;
            try
            {
                // Only '/' separates elements here, so a pattern such as "yyyy-MM-dd" or
                // "dd.MM.yyyy" stays one element, matches no case below, and the method returns an
                // empty string.
                sElements = sFormat.Split(new char[] { Convert.ToChar("/") });
                for (int i = 0; i < sElements.Length; i++)
                {
                    switch (sElements[i])
                    {
                        // A one-letter day is widened: "d" plus "d/" gives "dd/". With "M/d/yyyy"
                        // the loop builds "MM/", then "MM/dd/", then "MM/dd/yyyy".
                        case "d":
                            FinalmatchFormat = FinalmatchFormat + sElements[i] + "d/";
                            break;
                        // A two-digit day is kept as it stands and followed by a slash, so
                        // "dd/MM/yyyy" comes out unchanged.
                        case "dd":
                            FinalmatchFormat = FinalmatchFormat + sElements[i] + "/";
                            break;
                        // A one-letter month is widened the same way as the day: "M" plus "M/"
                        // gives "MM/".
                        case "M":
                            FinalmatchFormat = FinalmatchFormat + sElements[i] + "M/";
                            break;
                        case "MM":
                            FinalmatchFormat = FinalmatchFormat + sElements[i] + "/";
                            break;
                        // The year is expected last, so no slash is appended after it. Any other
                        // element is dropped from the result.
                        case "yy":
                        case "yyyy":
                            FinalmatchFormat = FinalmatchFormat + sElements[i];
                            break;
                    }
                }
            }
            catch
            {

            }


            // If anything inside the try throws, the empty catch lets the method return whatever
            // was built up to that point.
            return FinalmatchFormat;
        }

        /// <summary>
        /// Queues a customer card only when CUSTOMERS has no row whose last name and first name
        /// both equal the row's CoLastName and FirstName; a missing column is treated as an empty
        /// name.
        /// </summary>
        public void CreateCustomerByFirstNameLastName(DataRow dr)
        {
            string sCoLastName = string.Empty;
            string sFirstName = string.Empty;

            // Reading through a column-existence check lets rows without these columns fall back
            // to empty strings; a DBNull cell also becomes an empty string through ToString.
            if (dr.Table.Columns.Contains("CoLastName") && dr["CoLastName"] != null)
            {
                sCoLastName = dr["CoLastName"].ToString();
            }
            if (dr.Table.Columns.Contains("FirstName") && dr["FirstName"] != null)
            {
                sFirstName = dr["FirstName"].ToString();
            }

            try
            {
                // Both names go into one COUNT query, so a customer is matched only when the last
                // and the first name are both equal to the row's values; an empty name is compared
                // as an empty string.
                object obj = MYOBConnection.GetInstance().GetSingleValues(string.Format("SELECT COUNT(*) FROM CUSTOMERS WHERE LASTNAME ='{0}' AND FIRSTNAME ='{1}'", EscapeSql(sCoLastName), EscapeSql(sFirstName)));

                // Only a count that prints as exactly "0" leads to an insert; a null result or any
                // nonzero count skips the row without any message.
                if (obj != null && obj.ToString() == "0")
                {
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

                    // The names are read again into the variables that feed the insert, with the
                    // same column checks as above.
                    if (dr.Table.Columns.Contains("FirstName") && dr["FirstName"] != null)
                    {
                        FirstName = dr["FirstName"].ToString();
                    }
                    if (dr.Table.Columns.Contains("CoLastName") && dr["CoLastName"] != null)
                    {
                        CoLastName = dr["CoLastName"].ToString();
                    }
                    // A non-empty CardId cell is used as given. An empty cell, or no CardId column
                    // at all, falls back to the last name and first name joined with no separator,
                    // e.g. "Smith" and "Jo" give "SmithJo"; this method never generates a CUS
                    // code.
                    if (dr.Table.Columns.Contains("CardId"))
                    {
                        if (dr["CardId"] != null && dr["CardId"].ToString() != string.Empty)
                        {
                            CardId = dr["CardId"].ToString();
                        }
                        else if (dr["CardId"] == null || dr["CardId"].ToString() == string.Empty)
                        {
                            CardId = CoLastName + FirstName;
                        }
                    }
                    else
                    {
                        CardId = CoLastName + FirstName;
                    }

                    // Each address, phone, fax and email value defaults to an empty string when
                    // its column is absent, so the insert always supplies all twelve values.
                    if (dr.Table.Columns.Contains("AddressLine1") && dr["AddressLine1"] != null)
                    {
                        AddressLine1 = dr["AddressLine1"].ToString();
                    }
                    if (dr.Table.Columns.Contains("AddressLine2") && dr["AddressLine2"] != null)
                    {
                        AddressLine2 = dr["AddressLine2"].ToString();
                    }
                    if (dr.Table.Columns.Contains("AddressLine3") && dr["AddressLine3"] != null)
                    {
                        AddressLine3 = dr["AddressLine3"].ToString();
                    }
                    if (dr.Table.Columns.Contains("AddressLine4") && dr["AddressLine4"] != null)
                    {
                        AddressLine4 = dr["AddressLine4"].ToString();
                    }
                    if (dr.Table.Columns.Contains("Phone1") && dr["Phone1"] != null)
                    {
                        Phone1 = dr["Phone1"].ToString();
                    }
                    if (dr.Table.Columns.Contains("Phone2") && dr["Phone2"] != null)
                    {
                        Phone2 = dr["Phone2"].ToString();
                    }
                    if (dr.Table.Columns.Contains("Phone3") && dr["Phone3"] != null)
                    {
                        Phone3 = dr["Phone3"].ToString();
                    }
                    if (dr.Table.Columns.Contains("Fax") && dr["Fax"] != null)
                    {
                        Fax = dr["Fax"].ToString();
                    }
                    if (dr.Table.Columns.Contains("Email") && dr["Email"] != null)
                    {
                        Email = dr["Email"].ToString();
                    }

                    // All twelve values are escaped and written as quoted text, so an empty field
                    // is stored as an empty string, not as NULL.
                    string strInsert = string.Format("INSERT INTO IMPORT_CUSTOMER_CARDS (CoLastName,FirstName,CardId,Address1AddressLine1,Address1AddressLine2,Address1AddressLine3,Address1AddressLine4,Address1Phone1,Address1Phone2,Address1Phone3,Address1Fax,Address1Email) VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}')", EscapeSql(CoLastName), EscapeSql(FirstName), EscapeSql(CardId), EscapeSql(AddressLine1), EscapeSql(AddressLine2), EscapeSql(AddressLine3), EscapeSql(AddressLine4), EscapeSql(Phone1), EscapeSql(Phone2), EscapeSql(Phone3), EscapeSql(Fax), EscapeSql(Email));

                    // The card goes into IMPORT_CUSTOMER_CARDS, while the count above reads
                    // CUSTOMERS, so a card queued earlier in the same run is not seen by a later
                    // count for the same names.
                    MYOBConnection.GetInstance().MYOBExecuteNonQuery(strInsert);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Queues a customer card when CUSTOMERS has no row with the same FIRSTNAME, giving it the
        /// row's CardId or a generated CUS code.
        /// </summary>
        public void CreateCustomerByFirstName(DataRow dr)
        {
            try
            {
                // FirstName is read without a column check; if the row has no such column the
                // indexer throws, the outer catch takes it, and nothing is inserted.
                object obj = MYOBConnection.GetInstance().GetSingleValues(string.Format("SELECT COUNT(*) FROM CUSTOMERS WHERE FIRSTNAME ='{0}'", EscapeSql(dr["FirstName"].ToString())));
                // As in the other methods, only a count of exactly "0" goes on to build and insert
                // the card.
                if (obj != null && obj.ToString() == "0")
                {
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

                    if (dr.Table.Columns.Contains("FirstName") && dr["FirstName"] != null)
                    {
                        FirstName = dr["FirstName"].ToString();
                    }
                    if (dr.Table.Columns.Contains("CoLastName") && dr["CoLastName"] != null)
                    {
                        CoLastName = dr["CoLastName"].ToString();
                    }
                    // A non-empty CardId cell is kept as given; an empty cell leads to a generated
                    // CUS code instead.
                    if (dr.Table.Columns.Contains("CardId"))
                    {
                        if (dr["CardId"] != null && dr["CardId"].ToString() != string.Empty)
                        {
                            CardId = dr["CardId"].ToString();
                        }
                        else if (dr["CardId"] == null || dr["CardId"].ToString() == string.Empty)
                        {
                            // Generates the next customer code from the highest existing customer
                            // card id, or from m_LastCardNumber when that is higher. Codes use a
                            // "CUS" prefix followed by a six-digit, zero-padded number.
                            object obj1 = MYOBConnection.GetInstance().GetSingleValues("SELECT MAX(CARDIDENTIFICATION) FROM CARDS WHERE CARDTYPEID = 'C'");
                            // When the MAX query returns null, CardId stays empty and the card is
                            // inserted with an empty id.
                            if (obj1 != null)
                            {
                                try
                                {
                                    // CardId is set before the number is parsed, so if
                                    // Convert.ToInt32 throws on a non-numeric highest id, the
                                    // inner catch leaves CardId holding that id with "CUS"
                                    // removed.
                                    CardId = obj1.ToString().Replace("CUS", string.Empty);
                                    // Worked case: the highest card is "CUS000041" and
                                    // m_LastCardNumber is 0, so Max gives 41, the increment gives
                                    // 42, and the code becomes "CUS000042". A second call in the
                                    // same run still reads 41 from CARDS but takes 42 from the
                                    // counter, giving "CUS000043".
                                    int newIdValue = Math.Max(Convert.ToInt32(CardId), m_LastCardNumber);
                                    newIdValue++;
                                    // Storing the number before it is formatted keeps the next
                                    // generated code above this one even though this card has not
                                    // reached CARDS yet.
                                    m_LastCardNumber = newIdValue;

                                    string paddString = string.Empty;
                                    // Each range adds enough zeros to make six digits after "CUS":
                                    // 7 becomes "CUS000007" and 1234 becomes "CUS001234".
                                    if (newIdValue >= 0 && newIdValue < 10)
                                    {
                                        paddString = "CUS00000" + newIdValue.ToString();
                                    }
                                    else if (newIdValue >= 10 && newIdValue < 100)
                                    {
                                        paddString = "CUS0000" + newIdValue.ToString();
                                    }
                                    else if (newIdValue >= 100 && newIdValue < 1000)
                                    {
                                        paddString = "CUS000" + newIdValue.ToString();
                                    }
                                    else if (newIdValue >= 1000 && newIdValue < 10000)
                                    {
                                        paddString = "CUS00" + newIdValue.ToString();
                                    }
                                    else if (newIdValue >= 10000 && newIdValue < 100000)
                                    {
                                        paddString = "CUS0" + newIdValue.ToString();
                                    }
                                    else if (newIdValue >= 100000 && newIdValue < 1000000)
                                    {
                                        paddString = "CUS" + newIdValue.ToString();
                                    }
                                    else
                                    {
                                        // Above 999999 the number is dropped and the current
                                        // millisecond (0 to 999) is used instead, unpadded, so the
                                        // code can be as short as "CUS0".
                                        paddString = "CUS" + DateTime.Now.Millisecond;
                                    }

                                    CardId = paddString;

                                }
                                catch
                                {

                                }
                            }

                        }
                    }
                    else
                    {
                        // With no CardId column at all, a code is always generated, with the same
                        // query, counter update and padding as in the empty-cell branch above.
                        object obj1 = MYOBConnection.GetInstance().GetSingleValues("SELECT MAX(CARDIDENTIFICATION) FROM CARDS WHERE CARDTYPEID = 'C'");
                        if (obj1 != null)
                        {
                            try
                            {
                                CardId = obj1.ToString().Replace("CUS", string.Empty);
                                // The same counter is read and raised here, so codes from both
                                // branches and from CreateCustomerByLastName count on from one
                                // sequence.
                                int newIdValue = Math.Max(Convert.ToInt32(CardId), m_LastCardNumber);
                                newIdValue++;
                                m_LastCardNumber = newIdValue;

                                string paddString = string.Empty;
                                if (newIdValue >= 0 && newIdValue < 10)
                                {
                                    paddString = "CUS00000" + newIdValue.ToString();
                                }
                                else if (newIdValue >= 10 && newIdValue < 100)
                                {
                                    paddString = "CUS0000" + newIdValue.ToString();
                                }
                                else if (newIdValue >= 100 && newIdValue < 1000)
                                {
                                    paddString = "CUS000" + newIdValue.ToString();
                                }
                                else if (newIdValue >= 1000 && newIdValue < 10000)
                                {
                                    paddString = "CUS00" + newIdValue.ToString();
                                }
                                else if (newIdValue >= 10000 && newIdValue < 100000)
                                {
                                    paddString = "CUS0" + newIdValue.ToString();
                                }
                                else if (newIdValue >= 100000 && newIdValue < 1000000)
                                {
                                    paddString = "CUS" + newIdValue.ToString();
                                }
                                else
                                {
                                    // As in the branch above, numbers past six digits give way to
                                    // the current millisecond.
                                    paddString = "CUS" + DateTime.Now.Millisecond;
                                }

                                CardId = paddString;

                            }
                            catch
                            {

                            }
                        }
                    }

                    // The remaining fields default to empty strings when their columns are absent,
                    // as in CreateCustomerByFirstNameLastName.
                    if (dr.Table.Columns.Contains("AddressLine1") && dr["AddressLine1"] != null)
                    {
                        AddressLine1 = dr["AddressLine1"].ToString();
                    }
                    if (dr.Table.Columns.Contains("AddressLine2") && dr["AddressLine2"] != null)
                    {
                        AddressLine2 = dr["AddressLine2"].ToString();
                    }
                    if (dr.Table.Columns.Contains("AddressLine3") && dr["AddressLine3"] != null)
                    {
                        AddressLine3 = dr["AddressLine3"].ToString();
                    }
                    if (dr.Table.Columns.Contains("AddressLine4") && dr["AddressLine4"] != null)
                    {
                        AddressLine4 = dr["AddressLine4"].ToString();
                    }
                    if (dr.Table.Columns.Contains("Phone1") && dr["Phone1"] != null)
                    {
                        Phone1 = dr["Phone1"].ToString();
                    }
                    if (dr.Table.Columns.Contains("Phone2") && dr["Phone2"] != null)
                    {
                        Phone2 = dr["Phone2"].ToString();
                    }
                    if (dr.Table.Columns.Contains("Phone3") && dr["Phone3"] != null)
                    {
                        Phone3 = dr["Phone3"].ToString();
                    }
                    if (dr.Table.Columns.Contains("Fax") && dr["Fax"] != null)
                    {
                        Fax = dr["Fax"].ToString();
                    }
                    if (dr.Table.Columns.Contains("Email") && dr["Email"] != null)
                    {
                        Email = dr["Email"].ToString();
                    }

                    // Every value is escaped and quoted; a generated CardId passes through
                    // EscapeSql like the rest.
                    string strInsert = string.Format("INSERT INTO IMPORT_CUSTOMER_CARDS (CoLastName,FirstName,CardId,Address1AddressLine1,Address1AddressLine2,Address1AddressLine3,Address1AddressLine4,Address1Phone1,Address1Phone2,Address1Phone3,Address1Fax,Address1Email) VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}')", EscapeSql(CoLastName), EscapeSql(FirstName), EscapeSql(CardId), EscapeSql(AddressLine1), EscapeSql(AddressLine2), EscapeSql(AddressLine3), EscapeSql(AddressLine4), EscapeSql(Phone1), EscapeSql(Phone2), EscapeSql(Phone3), EscapeSql(Fax), EscapeSql(Email));

                    // The card is staged in IMPORT_CUSTOMER_CARDS; the FIRSTNAME count reads
                    // CUSTOMERS, so another row with the same first name in this run is counted
                    // against CUSTOMERS alone.
                    MYOBConnection.GetInstance().MYOBExecuteNonQuery(strInsert);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Works like CreateCustomerByFirstName, but the existence check compares LASTNAME with the
        /// row's CoLastName value.
        /// </summary>
        public void CreateCustomerByLastName(DataRow dr)
        {
            try
            {
                // CoLastName is read without a column check; a row lacking that column throws here
                // and the outer catch leaves the card uninserted.
                object obj = MYOBConnection.GetInstance().GetSingleValues(string.Format("SELECT COUNT(*) FROM CUSTOMERS WHERE LASTNAME ='{0}'", EscapeSql(dr["CoLastName"].ToString())));
                if (obj != null && obj.ToString() == "0")
                {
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

                    if (dr.Table.Columns.Contains("FirstName") && dr["FirstName"] != null)
                    {
                        FirstName = dr["FirstName"].ToString();
                    }
                    if (dr.Table.Columns.Contains("CoLastName") && dr["CoLastName"] != null)
                    {
                        CoLastName = dr["CoLastName"].ToString();
                    }
                    // The CardId choice matches CreateCustomerByFirstName: a non-empty cell is
                    // used as given, an empty cell or a missing column leads to a generated code.
                    if (dr.Table.Columns.Contains("CardId"))
                    {
                        if (dr["CardId"] != null && dr["CardId"].ToString() != string.Empty)
                        {
                            CardId = dr["CardId"].ToString();
                        }
                        else if (dr["CardId"] == null || dr["CardId"].ToString() == string.Empty)
                        {
                            object obj1 = MYOBConnection.GetInstance().GetSingleValues("SELECT MAX(CARDIDENTIFICATION) FROM CARDS WHERE CARDTYPEID = 'C'");
                            if (obj1 != null)
                            {
                                try
                                {
                                    // As above, if the highest id is not numeric after removing
                                    // "CUS", the catch leaves CardId as that stripped text.
                                    CardId = obj1.ToString().Replace("CUS", string.Empty);
                                    // Shares m_LastCardNumber with CreateCustomerByFirstName, so
                                    // codes from the two methods in one run do not repeat each
                                    // other.
                                    int newIdValue = Math.Max(Convert.ToInt32(CardId), m_LastCardNumber);
                                    newIdValue++;
                                    m_LastCardNumber = newIdValue;

                                    string paddString = string.Empty;
                                    if (newIdValue >= 0 && newIdValue < 10)
                                    {
                                        paddString = "CUS00000" + newIdValue.ToString();
                                    }
                                    else if (newIdValue >= 10 && newIdValue < 100)
                                    {
                                        paddString = "CUS0000" + newIdValue.ToString();
                                    }
                                    else if (newIdValue >= 100 && newIdValue < 1000)
                                    {
                                        paddString = "CUS000" + newIdValue.ToString();
                                    }
                                    else if (newIdValue >= 1000 && newIdValue < 10000)
                                    {
                                        paddString = "CUS00" + newIdValue.ToString();
                                    }
                                    else if (newIdValue >= 10000 && newIdValue < 100000)
                                    {
                                        paddString = "CUS0" + newIdValue.ToString();
                                    }
                                    else if (newIdValue >= 100000 && newIdValue < 1000000)
                                    {
                                        paddString = "CUS" + newIdValue.ToString();
                                    }
                                    else
                                    {
                                        // Numbers past six digits fall back to "CUS" plus the
                                        // current millisecond, as in the other generation blocks.
                                        paddString = "CUS" + DateTime.Now.Millisecond;
                                    }

                                    CardId = paddString;

                                }
                                catch
                                {

                                }
                            }

                        }
                    }
                    else
                    {
                        // No CardId column: the code is generated the same way as in the
                        // empty-cell branch.
                        object obj1 = MYOBConnection.GetInstance().GetSingleValues("SELECT MAX(CARDIDENTIFICATION) FROM CARDS WHERE CARDTYPEID = 'C'");
                        if (obj1 != null)
                        {
                            try
                            {
                                CardId = obj1.ToString().Replace("CUS", string.Empty);
                                // Trace: highest "CUS000099" and a counter of 120 give Max 120,
                                // then 121, then "CUS000121".
                                int newIdValue = Math.Max(Convert.ToInt32(CardId), m_LastCardNumber);
                                newIdValue++;
                                m_LastCardNumber = newIdValue;

                                string paddString = string.Empty;
                                if (newIdValue >= 0 && newIdValue < 10)
                                {
                                    paddString = "CUS00000" + newIdValue.ToString();
                                }
                                else if (newIdValue >= 10 && newIdValue < 100)
                                {
                                    paddString = "CUS0000" + newIdValue.ToString();
                                }
                                else if (newIdValue >= 100 && newIdValue < 1000)
                                {
                                    paddString = "CUS000" + newIdValue.ToString();
                                }
                                else if (newIdValue >= 1000 && newIdValue < 10000)
                                {
                                    paddString = "CUS00" + newIdValue.ToString();
                                }
                                else if (newIdValue >= 10000 && newIdValue < 100000)
                                {
                                    paddString = "CUS0" + newIdValue.ToString();
                                }
                                else if (newIdValue >= 100000 && newIdValue < 1000000)
                                {
                                    paddString = "CUS" + newIdValue.ToString();
                                }
                                else
                                {
                                    paddString = "CUS" + DateTime.Now.Millisecond;
                                }

                                CardId = paddString;

                            }
                            catch
                            {

                            }
                        }
                    }

                    // Address, phone, fax and email fall back to empty strings when their columns
                    // are absent.
                    if (dr.Table.Columns.Contains("AddressLine1") && dr["AddressLine1"] != null)
                    {
                        AddressLine1 = dr["AddressLine1"].ToString();
                    }
                    if (dr.Table.Columns.Contains("AddressLine2") && dr["AddressLine2"] != null)
                    {
                        AddressLine2 = dr["AddressLine2"].ToString();
                    }
                    if (dr.Table.Columns.Contains("AddressLine3") && dr["AddressLine3"] != null)
                    {
                        AddressLine3 = dr["AddressLine3"].ToString();
                    }
                    if (dr.Table.Columns.Contains("AddressLine4") && dr["AddressLine4"] != null)
                    {
                        AddressLine4 = dr["AddressLine4"].ToString();
                    }
                    if (dr.Table.Columns.Contains("Phone1") && dr["Phone1"] != null)
                    {
                        Phone1 = dr["Phone1"].ToString();
                    }
                    if (dr.Table.Columns.Contains("Phone2") && dr["Phone2"] != null)
                    {
                        Phone2 = dr["Phone2"].ToString();
                    }
                    if (dr.Table.Columns.Contains("Phone3") && dr["Phone3"] != null)
                    {
                        Phone3 = dr["Phone3"].ToString();
                    }
                    if (dr.Table.Columns.Contains("Fax") && dr["Fax"] != null)
                    {
                        Fax = dr["Fax"].ToString();
                    }
                    if (dr.Table.Columns.Contains("Email") && dr["Email"] != null)
                    {
                        Email = dr["Email"].ToString();
                    }

                    // All twelve values are escaped and quoted before the insert is formatted.
                    string strInsert = string.Format("INSERT INTO IMPORT_CUSTOMER_CARDS (CoLastName,FirstName,CardId,Address1AddressLine1,Address1AddressLine2,Address1AddressLine3,Address1AddressLine4,Address1Phone1,Address1Phone2,Address1Phone3,Address1Fax,Address1Email) VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}')", EscapeSql(CoLastName), EscapeSql(FirstName), EscapeSql(CardId), EscapeSql(AddressLine1), EscapeSql(AddressLine2), EscapeSql(AddressLine3), EscapeSql(AddressLine4), EscapeSql(Phone1), EscapeSql(Phone2), EscapeSql(Phone3), EscapeSql(Fax), EscapeSql(Email));

                    // The insert goes into IMPORT_CUSTOMER_CARDS; any failure in it is swallowed
                    // by the catch below.
                    MYOBConnection.GetInstance().MYOBExecuteNonQuery(strInsert);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Matches on CARDIDENTIFICATION using the row's "CardID" column. DataTable column lookup ignores
        /// case when no other column differs only by case, so this can match a column named
        /// "CardId".
        /// </summary>
        public void CreateCustomerByCardId(DataRow dr)
        {
            // Any exception, including a missing CardID column, is caught at the end and leaves
            // nothing inserted.
            try
            {
                // An empty CardID cell is compared as an empty string, so when no customer has an
                // empty id a card with an empty id is queued.
                object obj = MYOBConnection.GetInstance().GetSingleValues(string.Format("SELECT Count(*) FROM CUSTOMERS WHERE CARDIDENTIFICATION ='{0}'", EscapeSql(dr["CardID"].ToString())));
                // Only a count of exactly "0" leads on to the insert.
                if (obj != null && obj.ToString() == "0")
                {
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

                    // Names are optional here; absent columns give empty strings in the queued
                    // card.
                    if (dr.Table.Columns.Contains("FirstName") && dr["FirstName"] != null)
                    {
                        FirstName = dr["FirstName"].ToString();
                    }
                    if (dr.Table.Columns.Contains("CoLastName") && dr["CoLastName"] != null)
                    {
                        CoLastName = dr["CoLastName"].ToString();
                    }
                   
                    // CardId is copied from the row's CardID value that the lookup matched on.
                    CardId = dr["CardID"].ToString();
                    // The remaining fields are read with the same column checks and empty-string
                    // defaults as in the other methods.
                    if (dr.Table.Columns.Contains("AddressLine1") && dr["AddressLine1"] != null)
                    {
                        AddressLine1 = dr["AddressLine1"].ToString();
                    }
                    if (dr.Table.Columns.Contains("AddressLine2") && dr["AddressLine2"] != null)
                    {
                        AddressLine2 = dr["AddressLine2"].ToString();
                    }
                    if (dr.Table.Columns.Contains("AddressLine3") && dr["AddressLine3"] != null)
                    {
                        AddressLine3 = dr["AddressLine3"].ToString();
                    }
                    if (dr.Table.Columns.Contains("AddressLine4") && dr["AddressLine4"] != null)
                    {
                        AddressLine4 = dr["AddressLine4"].ToString();
                    }
                    if (dr.Table.Columns.Contains("Phone1") && dr["Phone1"] != null)
                    {
                        Phone1 = dr["Phone1"].ToString();
                    }
                    if (dr.Table.Columns.Contains("Phone2") && dr["Phone2"] != null)
                    {
                        Phone2 = dr["Phone2"].ToString();
                    }
                    if (dr.Table.Columns.Contains("Phone3") && dr["Phone3"] != null)
                    {
                        Phone3 = dr["Phone3"].ToString();
                    }
                    if (dr.Table.Columns.Contains("Fax") && dr["Fax"] != null)
                    {
                        Fax = dr["Fax"].ToString();
                    }
                    if (dr.Table.Columns.Contains("Email") && dr["Email"] != null)
                    {
                        Email = dr["Email"].ToString();
                    }

                    // All values are escaped and quoted; CardId here is the row's own value, never
                    // a generated code.
                    string strInsert = string.Format("INSERT INTO IMPORT_CUSTOMER_CARDS (CoLastName,FirstName,CardId,Address1AddressLine1,Address1AddressLine2,Address1AddressLine3,Address1AddressLine4,Address1Phone1,Address1Phone2,Address1Phone3,Address1Fax,Address1Email) VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}')", EscapeSql(CoLastName), EscapeSql(FirstName), EscapeSql(CardId), EscapeSql(AddressLine1), EscapeSql(AddressLine2), EscapeSql(AddressLine3), EscapeSql(AddressLine4), EscapeSql(Phone1), EscapeSql(Phone2), EscapeSql(Phone3), EscapeSql(Fax), EscapeSql(Email));

                    // The card is staged in IMPORT_CUSTOMER_CARDS; the CUSTOMERS count above does
                    // not see cards staged earlier in this run.
                    MYOBConnection.GetInstance().MYOBExecuteNonQuery(strInsert);
                }
            }
            catch
            {

            }
        }

        #region ImportMYOBOrderData

        /// <summary>
        /// Builds one MYOB order per distinct InvoiceNumber from the mapped rows: the first row of
        /// a number fills the order and each later row of it one more item line
        /// (OrderMultipleItemAdd), every column checked for its MYOB length, number or date. The
        /// customer card of a new order is queued when MYOB lacks it (by CardID, else by name).
        /// Returns null when the import is cancelled or the user answers No to a prompt. No
        /// order is skipped here, so the skip count published for the summary is nought.
        /// </summary>
        public MYOBOrderEntryCollection ImportMYOBOrderData(DataTable dt, bool isSkip)
        {
            // Orders are collected here and looked up by invoice number as rows arrive, so rows of
            // one invoice need not be adjacent.
            MYOBOrderEntryCollection orderCollection = new MYOBOrderEntryCollection();
            BriveVel.ImportRowReader reader = new BriveVel.ImportRowReader("MYOB", string.Empty, null);
            // The date pattern is worked out once per import and passed to every ReadMYOBSale call
            // below.
            string dateFormat = GetMYOBRegionalDateFormat();
            // Row numbers are 1-based and go to ReadRow with the total row count.
            int rowcount = 1;
            foreach (DataRow dr in dt.Rows)
            {
                // Cancellation is checked before each row, and a cancelled import returns null,
                // dropping every order collected so far.
                if (reader.IsCancelled)
                    return null;
                // A row that ReadRow rejects is skipped, but it still uses up a row number because
                // rowcount is incremented in the call.
                if (!reader.ReadRow(dr, rowcount++, dt.Rows.Count))
                    continue;
                MYOBOrderEntry order = null;
                // Without an InvoiceNumber column no lookup happens, so every accepted row becomes
                // its own order.
                if (reader.Has("InvoiceNumber"))
                    order = orderCollection.FindMYOBOrderEntry(dr["InvoiceNumber"].ToString());
                // No order yet for this invoice: this row becomes the order header and first line.
                if (order == null)
                {
                    order = new MYOBOrderEntry();
                    // The reader fills the order and sets isQuit or isCancel as it goes, so both
                    // flags are checked right after the call.
                    reader.ReadMYOBSale(order, dateFormat);
                    // isQuit ends the whole import with null, discarding the orders built so far.
                    if (reader.isQuit)
                        return null;
                    // isCancel skips just this row; the order is not added, so a later row with
                    // the same invoice number starts a new order instead of becoming a line.
                    if (reader.isCancel)
                        continue;
                    // A customer card is queued only for a new order. A mapped CardID column takes
                    // precedence; otherwise either name column leads to the combined
                    // last-and-first-name check.
                    if (reader.Has("CardID"))
                        CreateCustomerByCardId(dr);
                    else if (reader.Has("CoLastName") || reader.Has("FirstName"))
                        CreateCustomerByFirstNameLastName(dr);
                    // The order is added after its customer step, so FindMYOBOrderEntry can match
                    // the following rows of the same invoice.
                    orderCollection.Add(order);
                }
                else
                {
                    // An order already exists for this invoice, so the row is read as one more
                    // item line on it.
                    OrderMultipleItemAdd orderLine = new OrderMultipleItemAdd();
                    reader.ReadMYOBSale(orderLine, dateFormat);
                    if (reader.isQuit)
                        return null;
                    // A cancelled line is dropped while the order and its earlier lines stay in
                    // the collection.
                    if (reader.isCancel)
                        continue;
                    order.OrderMultipleItems.Add(orderLine);
                }
            }
            // Nothing is counted as skipped in this method, so the shared skip count and its
            // message are cleared before the collection is returned.
            BriveVel.CommonUtilities.GetInstance().MYOBSkipCount = 0;
            BriveVel.CommonUtilities.GetInstance().MYOBSkipCountMessage = string.Empty;
            return orderCollection;
        }

        #endregion
    }
}
