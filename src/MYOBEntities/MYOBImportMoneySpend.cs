/*
 * Turns the rows of an imported DataTable into a MYOBMoneySpendCollection, one MYOBMoneySpendEntry
 * for each row that is not skipped. Each mapped column is checked against a length limit or a
 * number or date parse, and CommonUtilities.ShowMessage asks the user what to do with a value that
 * fails. While it checks the name, payee and CardID fields, the import also inserts a row into
 * IMPORT_CUSTOMER_CARDS for a payee that CUSTOMERS does not hold, and CalculateExTaxAmount derives
 * the ex-tax amount from the TAXCODES rate. The work runs on the object from GetInstance, whose
 * fields carry state between calls: isIgnoreAll stops prompts for the rest of a run,
 * m_LastCustomerRow keeps one row from queuing two cards, and m_LastCardNumber lets generated CUS
 * card IDs count on past the highest one in CARDS. Every SQL string is built by FormatSql, which
 * doubles single quotes in the values first.
 */
#region NameSpaces
using System;
using System.Windows.Forms;
using System.Data;
using BriveVel;
using System.ComponentModel;
using System.Threading;
using System.Data.Common;
using System.ServiceProcess;
using System.Management;
using System.Configuration.Install;
using Microsoft.Win32;
using System.Data.OleDb;
#endregion

namespace MYOBEntities
{
    /// <summary>
    /// All state lives in instance fields. Callers that go through GetInstance therefore share one
    /// set of flags and counters across imports, while an object made with the public constructor
    /// starts with its own.
    /// </summary>
    public class MYOBImportMoneySpend
    {
        #region Members
        /// <summary>
        /// Holds the shared instance. It is assigned only in GetInstance, and only while it is
        /// still null, so once created it is not replaced by this class.
        /// </summary>
        private static MYOBImportMoneySpend m_MYOBImportMoneyspend;
        /// <summary>
        /// Set to true when the user answers a validation prompt with Abort. While it is true,
        /// every later overlong or unparseable value in the run is kept as it stands and no prompt
        /// appears. ImportMYOBMoneySpendData resets it to false at its start, so the choice lasts
        /// for one run. Because the field is public, other code can also read or set it between or
        /// during runs.
        /// </summary>
        public bool isIgnoreAll;
        /// <summary>
        /// The last row handled by CreateCustomerByFirstNameLastName, so one row queues at most one card.
        /// </summary>
        private DataRow m_LastCustomerRow;

        /// <summary>
        /// The number of the last "CUS" card ID generated here. The new cards wait in
        /// IMPORT_CUSTOMER_CARDS, not in CARDS, so the next card of the same run counts on from this
        /// number when it is above the highest one in CARDS.
        /// </summary>
        private int m_LastCardNumber;
        #endregion

        #region Constructor
        /// <summary>
        /// Does no work. m_LastCardNumber starts at 0 and the other fields at null or false, so the
        /// first generated card ID rests entirely on what CARDS holds.
        /// </summary>
        public MYOBImportMoneySpend()
        {
        }

        #endregion

        #region Methods

        #region GetInstance
        /// <summary>
        /// Creates the shared instance on the first call and returns that same object on every
        /// later call. Its fields are never reset here, so m_LastCardNumber and m_LastCustomerRow
        /// keep their values from one import run to the next.
        /// </summary>
        public static MYOBImportMoneySpend GetInstance()
        {
            if (m_MYOBImportMoneyspend == null)
            {
                m_MYOBImportMoneyspend = new MYOBImportMoneySpend();
            }
            return m_MYOBImportMoneyspend;
        }
        #endregion

        #region FormatSql
        /// <summary>
        /// Builds SQL text by escaping each value and then handing the escaped copies to
        /// string.Format. The format string itself is not escaped, so it must already carry the
        /// quotes around each placeholder, as in '{0}'. For example the value O'Brien becomes
        /// O''Brien, which the SQL literal '{0}' reads back as O'Brien.
        /// </summary>
        private static string FormatSql(string format, params object[] values)
        {
            // A fresh array is filled so the caller's values are left as they were. Its length
            // matches the values passed, so every placeholder index used in the format must be
            // below that count.
            object[] quoted = new object[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                // Each value is turned into text with ToString, so numbers and dates follow the
                // current culture, and every single quote is doubled. A null value stays null, and
                // string.Format writes a null argument as empty text, so a null ends up as '' in
                // the SQL.
                quoted[i] = values[i] == null ? null : values[i].ToString().Replace("'", "''");
            }
            // If the format refers to a placeholder index at or beyond the number of values,
            // string.Format throws a FormatException here, and the calling method's catch decides
            // what happens next.
            return string.Format(format, quoted);
        }
        #endregion

        #region To find MYOB Regional Settings Date Format
        /// <summary>
        /// Derives a .NET date format from the current culture's short date pattern by splitting it
        /// on '/' and widening single-letter day and month parts to two letters. For example
        /// d/M/yyyy gives dd/MM/yyyy, and MM/dd/yy stays MM/dd/yy. A pattern with another
        /// separator, such as yyyy-MM-dd, yields a single part that matches no case, so the result
        /// is empty and callers fall back to dd/MM/yyyy.
        /// </summary>
        public string GetMYOBRegionalDateFormat()
        {
            // Read from the current culture on each call, so ImportMYOBMoneySpendData, which calls
            // this once for each row with a date, picks up a culture change between rows.
            string myDateFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
            string[] dformat;
            string myDate = string.Empty;
            try
            {
                // Only the literal slash character is split on, not the culture's DateSeparator,
                // so a dotted or dashed pattern is never broken into parts.
                dformat = myDateFormat.Split(Convert.ToChar("/"));
                for (int i = 0; i < dformat.Length; i++)
                {
                    switch (dformat[i])
                    {
                        case "d":
                            // A single d is doubled to dd, so dates written with the result carry
                            // two-digit days; the M case below does the same for months.
                            myDate = myDate + dformat[i] + "d" + "/";
                            break;
                        case "dd":
                            myDate = myDate + dformat[i] + "/";
                            break;
                        case "M":
                            myDate = myDate + dformat[i] + "M" + "/";
                            break;
                        case "MM":
                            myDate = myDate + dformat[i] + "/";
                            break;
                        // The year gets no trailing slash, so the result only ends cleanly when
                        // the year comes last. Parts that match no case are dropped.
                        case "yy":
                        case "yyyy":
                            myDate = myDate + dformat[i];
                            break;
                        default:
                            break;
                    }
                }
            }
            catch { }
            // The result may be empty, and the caller tests for that before using it either as a
            // parse pattern or as an output format.
            return myDate;
        }
        #endregion

        #region CreateCustomerByFirstNameLastName
        /// <summary>
        /// Queues a new customer card in IMPORT_CUSTOMER_CARDS when CUSTOMERS has no row with both
        /// the row's CoLastName as LASTNAME and its FirstName as FIRSTNAME. The card ID is the
        /// CardId cell, or, when that cell is empty or the column is missing, the last name
        /// followed by the first name, so Smith and Jo give SmithJo. Every failure inside the try
        /// is swallowed, so nothing is queued and the caller is not told.
        /// </summary>
        public void CreateCustomerByFirstNameLastName(DataRow dr)
        {
            // Both names default to empty text, so a row without those columns looks for a
            // customer whose first and last names both match empty text.
            string firstName = string.Empty, coLastName = string.Empty;
            // DataRow objects compare by reference here, so the guard catches repeated calls with
            // the same row object. ImportMYOBMoneySpendData calls this once for each non-empty
            // CoLastName, FirstName and PayeeLine1 to PayeeLine4 cell, up to six times per row,
            // and only the first call gets past this point.
            if (dr == m_LastCustomerRow)
            {
                return;
            }
            // The row is recorded before the lookup, so even when the lookup or insert throws,
            // later calls for the same row return at once and never retry.
            m_LastCustomerRow = dr;
            // A DataRow returns DBNull.Value rather than null for an empty cell, so the null test
            // passes whenever the column exists, and a DBNull cell becomes empty text through
            // ToString.
            if (dr.Table.Columns.Contains("CoLastName") && dr["CoLastName"] != null)
            {
                coLastName = dr["CoLastName"].ToString();
            }
            if (dr.Table.Columns.Contains("FirstName") && dr["FirstName"] != null)
            {
                firstName = dr["FirstName"].ToString();
            }
            try
            {
                object cmpCnt = null;
                // COUNT(*) comes back as an object whose text is compared with "0". A null result
                // or any non-zero count leaves the card unqueued. The names go through FormatSql,
                // so a quote in a name is doubled rather than ending the literal.
                cmpCnt = MYOBConnection.GetInstance().GetSingleValues(FormatSql("SELECT COUNT(*) FROM CUSTOMERS WHERE LASTNAME ='{0}' AND FIRSTNAME ='{1}'", coLastName, firstName));
                // Only a count whose text is exactly "0" leads to an insert; one or more existing
                // customers with this name pair means no card is queued.
                if (cmpCnt != null && cmpCnt.ToString() == "0")
                {
                    string firstName1 = string.Empty;
                    string lastName1 = string.Empty;
                    string cardId1 = string.Empty;
                    string payeeLine11 = string.Empty;
                    string payeeLine21 = string.Empty;
                    string payeeLine31 = string.Empty;
                    string payeeLine41 = string.Empty;
                    string phone11 = string.Empty;
                    string phone21 = string.Empty;
                    string phone31 = string.Empty;
                    string fax1 = string.Empty;
                    string email1 = string.Empty;
                    // The names are read again into fresh locals for the insert. They hold the
                    // same text as firstName and coLastName above, read the same way.
                    if (dr.Table.Columns.Contains("FirstName") && dr["FirstName"] != null)
                    {
                        firstName1 = dr["FirstName"].ToString();
                    }
                    if (dr.Table.Columns.Contains("CoLastName") && dr["CoLastName"] != null)
                    {
                        lastName1 = dr["CoLastName"].ToString();
                    }
                    // With a CardId column, a non-empty cell is used as given. An empty or DBNull
                    // cell reads as empty text and falls to the name-based ID. The else-if test is
                    // the exact complement of the first, so one of the two branches runs whenever
                    // the column exists.
                    if (dr.Table.Columns.Contains("CardId"))
                    {
                        if (dr["CardId"] != null && dr["CardId"].ToString() != string.Empty)
                        {
                            cardId1 = dr["CardId"].ToString();
                        }
                        else if (dr["CardId"] == null || dr["CardId"].ToString() == string.Empty)
                        {
                            // Unlike the other CreateCustomer methods, no CUS number is generated
                            // here and m_LastCardNumber is left alone. With both names empty the
                            // card ID is empty too.
                            cardId1 = lastName1 + firstName1;
                        }
                    }
                    else
                    {
                        cardId1 = lastName1 + firstName1;
                    }
                    // The four payee lines fill Address1AddressLine1 to 4 of the queued card, and
                    // the phones, fax and email fill the matching Address1 columns. Missing
                    // columns leave empty text.
                    if (dr.Table.Columns.Contains("PayeeLine1") && dr["PayeeLine1"] != null)
                    {
                        payeeLine11 = dr["PayeeLine1"].ToString();
                    }
                    if (dr.Table.Columns.Contains("PayeeLine2") && dr["PayeeLine2"] != null)
                    {
                        payeeLine21 = dr["PayeeLine2"].ToString();
                    }
                    if (dr.Table.Columns.Contains("PayeeLine3") && dr["PayeeLine3"] != null)
                    {
                        payeeLine31 = dr["PayeeLine3"].ToString();
                    }
                    if (dr.Table.Columns.Contains("PayeeLine4") && dr["PayeeLine4"] != null)
                    {
                        payeeLine41 = dr["PayeeLine4"].ToString();
                    }
                    if (dr.Table.Columns.Contains("Phone1") && dr["Phone1"] != null)
                    {
                        phone11 = dr["Phone1"].ToString();
                    }
                    if (dr.Table.Columns.Contains("Phone2") && dr["Phone2"] != null)
                    {
                        phone21 = dr["Phone2"].ToString();
                    }
                    if (dr.Table.Columns.Contains("Phone3") && dr["Phone3"] != null)
                    {
                        phone31 = dr["Phone3"].ToString();
                    }
                    if (dr.Table.Columns.Contains("Fax") && dr["Fax"] != null)
                    {
                        fax1 = dr["Fax"].ToString();
                    }
                    if (dr.Table.Columns.Contains("Email") && dr["Email"] != null)
                    {
                        email1 = dr["Email"].ToString();
                    }
                    // All twelve values are quoted by FormatSql and inserted as text, in the order
                    // of the column list: last name, first name, card ID, four address lines,
                    // three phones, fax and email. The placeholder numbers must stay in step with
                    // that list if a column is added.
                    string strSQl = FormatSql(@"INSERT INTO IMPORT_CUSTOMER_CARDS (CoLastName,FirstName,CardId,Address1AddressLine1,Address1AddressLine2,Address1AddressLine3,Address1AddressLine4,Address1Phone1,Address1Phone2,Address1Phone3,Address1Fax,Address1Email) VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}')", lastName1, firstName1, cardId1, payeeLine11, payeeLine21, payeeLine31, payeeLine41, phone11, phone21, phone31, fax1, email1);
                    // The card is only queued in IMPORT_CUSTOMER_CARDS. The COUNT check above
                    // reads CUSTOMERS only, not rows already queued in this table.
                    MYOBConnection.GetInstance().MYOBExecuteNonQuery(strSQl);
                }
            }
            catch { }
            return;
        }
        #endregion

        #region CreateCustomerByFirstName
        /// <summary>
        /// Queues a customer card when no CUSTOMERS row has the row's FirstName, or, when some do,
        /// when none has both that first name and the row's non-empty CoLastName. The card ID is
        /// the CardId cell or, failing that, the next CUS number after the larger of the highest
        /// customer card in CARDS and m_LastCardNumber. Any exception, including a missing
        /// FirstName column at the first lookup, ends the method with nothing queued.
        /// </summary>
        public void CreateCustomerByFirstName(DataRow dr)
        {
            try
            {
                object cmpCnt = null;
                // dr["FirstName"] is read without a column check, so a table without that column
                // throws here and the catch at the end skips the whole method.
                cmpCnt = MYOBConnection.GetInstance().GetSingleValues(FormatSql("SELECT COUNT(*) FROM CUSTOMERS WHERE FIRSTNAME ='{0}'", dr["FirstName"].ToString()));
                // A null count skips everything: no card is queued and the name-pair check below
                // is not tried either.
                if (cmpCnt != null)
                {
                    // No customer has this first name, so a card is queued whatever the last name
                    // is. There is no m_LastCustomerRow guard here, so calling this twice for one
                    // row can queue two cards.
                    if (cmpCnt.ToString() == "0")
                    {
                        string firstName = string.Empty;
                        string lastName = string.Empty;
                        string cardId = string.Empty;
                        string payeeLine1 = string.Empty;
                        string payeeLine2 = string.Empty;
                        string payeeLine3 = string.Empty;
                        string payeeLine4 = string.Empty;
                        string phone1 = string.Empty;
                        string phone2 = string.Empty;
                        string phone3 = string.Empty;
                        string fax = string.Empty;
                        string email = string.Empty;
                        if (dr.Table.Columns.Contains("FirstName") && dr["FirstName"] != null)
                        {
                            firstName = dr["FirstName"].ToString();
                        }
                        if (dr.Table.Columns.Contains("CoLastName") && dr["CoLastName"] != null)
                        {
                            lastName = dr["CoLastName"].ToString();
                        }
                        // The ID comes from the CardId cell when the column exists and the cell is
                        // non-empty. In the other two cases, an empty cell or no column at all, a
                        // CUS number is generated by the same steps.
                        if (dr.Table.Columns.Contains("CardId"))
                        {
                            if (dr["CardId"] != null && dr["CardId"].ToString() != string.Empty)
                            {
                                cardId = dr["CardId"].ToString();
                            }
                            else if (dr["CardId"] == null || dr["CardId"].ToString() == string.Empty)
                            {
                                // Card IDs are generated from the highest existing customer card
                                // identification in CARDS, which is a text comparison of values
                                // such as "CUS000041", or from m_LastCardNumber when that is higher.
                                object newCsId = MYOBConnection.GetInstance().GetSingleValues("SELECT MAX(CARDIDENTIFICATION) FROM CARDS WHERE CARDTYPEID = 'C'");
                                // When the query gives null, no number is generated and cardId
                                // stays empty, so the card is queued with an empty ID.
                                if (newCsId != null)
                                {
                                    try
                                    {
                                        // Stripping "CUS" leaves the numeric part, so "CUS000041"
                                        // gives "000041", which Convert.ToInt32 reads as 41. If
                                        // the remainder is not a whole number, ToInt32 throws, the
                                        // catch below swallows it, and cardId keeps the stripped
                                        // text instead of a generated ID.
                                        cardId = newCsId.ToString().Replace("CUS", string.Empty);
                                        // Taking the larger number lets later cards of the same
                                        // run go past IDs generated earlier in it. For example,
                                        // with CUS000041 the highest in CARDS and m_LastCardNumber
                                        // 42 after one card, the next number is 43.
                                        int newCardId = Math.Max(Convert.ToInt32(cardId), m_LastCardNumber);
                                        newCardId = newCardId + 1;
                                        // Stored before the ID text is built, so the number counts
                                        // as used even if the insert later fails.
                                        m_LastCardNumber = newCardId;
                                        string id = string.Empty;
                                        // Pads the number to six digits after CUS: 42 gives
                                        // CUS000042, 1234 gives CUS001234 and 123456 gives
                                        // CUS123456. The ranges start at 0, so a negative number
                                        // falls through to the last branch.
                                        if (newCardId >= 0 && newCardId < 10)
                                        {
                                            id = "CUS00000" + newCardId.ToString();
                                        }
                                        else if (newCardId >= 10 && newCardId < 100)
                                        {
                                            id = "CUS0000" + newCardId.ToString();
                                        }
                                        else if (newCardId >= 100 && newCardId < 1000)
                                        {
                                            id = "CUS000" + newCardId.ToString();
                                        }
                                        else if (newCardId >= 1000 && newCardId < 10000)
                                        {
                                            id = "CUS00" + newCardId.ToString();
                                        }
                                        else if (newCardId >= 10000 && newCardId < 100000)
                                        {
                                            id = "CUS0" + newCardId.ToString();
                                        }
                                        else if (newCardId >= 100000 && newCardId < 1000000)
                                        {
                                            id = "CUS" + newCardId.ToString();
                                        }
                                        else
                                        {
                                            // A number of 1,000,000 or more, or a negative one,
                                            // gets CUS followed by the current millisecond, 0 to
                                            // 999, with no padding. m_LastCardNumber still holds
                                            // the number computed above.
                                            id = "CUS" + DateTime.Now.Millisecond;
                                        }
                                        // cardId now holds the generated ID, which goes into the
                                        // insert below in place of the empty CardId cell.
                                        cardId = id;
                                    }
                                    catch { }
                                }
                            }
                        }
                        else
                        {
                            // Without a CardId column the ID is generated by the same steps as for
                            // an empty cell above.
                            object newCsId = MYOBConnection.GetInstance().GetSingleValues("SELECT MAX(CARDIDENTIFICATION) FROM CARDS WHERE CARDTYPEID = 'C'");
                            // A null query result again leaves cardId empty.
                            if (newCsId != null)
                            {
                                try
                                {
                                    // Same stripping as above. The stripped text replaces the
                                    // empty default, so a parse failure queues that text as the
                                    // ID.
                                    cardId = newCsId.ToString().Replace("CUS", string.Empty);
                                    // Example: CARDS at CUS000099 and m_LastCardNumber 0 give 99,
                                    // then 100, which lands in the third range and yields
                                    // CUS000100.
                                    int newCardId = Math.Max(Convert.ToInt32(cardId), m_LastCardNumber);
                                    newCardId = newCardId + 1;
                                    m_LastCardNumber = newCardId;
                                    string id = string.Empty;
                                    if (newCardId >= 0 && newCardId < 10)
                                    {
                                        id = "CUS00000" + newCardId.ToString();
                                    }
                                    else if (newCardId >= 10 && newCardId < 100)
                                    {
                                        id = "CUS0000" + newCardId.ToString();
                                    }
                                    else if (newCardId >= 100 && newCardId < 1000)
                                    {
                                        id = "CUS000" + newCardId.ToString();
                                    }
                                    else if (newCardId >= 1000 && newCardId < 10000)
                                    {
                                        id = "CUS00" + newCardId.ToString();
                                    }
                                    else if (newCardId >= 10000 && newCardId < 100000)
                                    {
                                        id = "CUS0" + newCardId.ToString();
                                    }
                                    else if (newCardId >= 100000 && newCardId < 1000000)
                                    {
                                        id = "CUS" + newCardId.ToString();
                                    }
                                    else
                                    {
                                        // Same fallback for numbers outside 0 to 999,999: the
                                        // millisecond of the clock, unpadded.
                                        id = "CUS" + DateTime.Now.Millisecond;
                                    }
                                    cardId = id;
                                }
                                catch { }
                            }
                        }
                        // The contact cells are read only after the card ID is settled; their
                        // reads are the same as in CreateCustomerByFirstNameLastName.
                        if (dr.Table.Columns.Contains("PayeeLine1") && dr["PayeeLine1"] != null)
                        {
                            payeeLine1 = dr["PayeeLine1"].ToString();
                        }
                        if (dr.Table.Columns.Contains("PayeeLine2") && dr["PayeeLine2"] != null)
                        {
                            payeeLine2 = dr["PayeeLine2"].ToString();
                        }
                        if (dr.Table.Columns.Contains("PayeeLine3") && dr["PayeeLine3"] != null)
                        {
                            payeeLine3 = dr["PayeeLine3"].ToString();
                        }
                        if (dr.Table.Columns.Contains("PayeeLine4") && dr["PayeeLine4"] != null)
                        {
                            payeeLine4 = dr["PayeeLine4"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Phone1") && dr["Phone1"] != null)
                        {
                            phone1 = dr["Phone1"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Phone2") && dr["Phone2"] != null)
                        {
                            phone2 = dr["Phone2"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Phone3") && dr["Phone3"] != null)
                        {
                            phone3 = dr["Phone3"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Fax") && dr["Fax"] != null)
                        {
                            fax = dr["Fax"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Email") && dr["Email"] != null)
                        {
                            email = dr["Email"].ToString();
                        }
                        // Same column order as the other inserts. lastName here is the CoLastName
                        // cell, or empty when that column is missing.
                        string strSQl = FormatSql(@"INSERT INTO IMPORT_CUSTOMER_CARDS (CoLastName,FirstName,CardId,Address1AddressLine1,Address1AddressLine2,Address1AddressLine3,Address1AddressLine4,Address1Phone1,Address1Phone2,Address1Phone3,Address1Fax,Address1Email) VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}')", lastName, firstName, cardId, payeeLine1, payeeLine2, payeeLine3, payeeLine4, phone1, phone2, phone3, fax, email);
                        // The insert runs only in the zero-match branch; an exception here is
                        // swallowed by the outer catch like every other failure in the method.
                        MYOBConnection.GetInstance().MYOBExecuteNonQuery(strSQl);
                    }
                    else if (dr.Table.Columns.Contains("CoLastName") && dr["CoLastName"] != null && dr["CoLastName"].ToString() != string.Empty)
                    {
                        // Read once for the lookup; the cell is read again below into lastName1
                        // for the insert.
                        string lastName = dr["CoLastName"].ToString();
                        object cmpCnt1 = null;
                        // The last name fills LASTNAME and the first name fills FIRSTNAME.
                        // FirstName is read again without a column check, which is safe here
                        // because the first lookup already read it.
                        cmpCnt1 = MYOBConnection.GetInstance().GetSingleValues(FormatSql("SELECT COUNT(*) FROM CUSTOMERS WHERE LASTNAME ='{0}' AND FIRSTNAME ='{1}'", lastName, dr["FirstName"].ToString()));
                        // Only a count of exactly "0" queues a card; a null result or any match
                        // ends the method with nothing added.
                        if (cmpCnt1 != null && cmpCnt1.ToString() == "0")
                        {
                            string firstName = string.Empty;
                            string lastName1 = string.Empty;
                            string cardId = string.Empty;
                            string payeeLine1 = string.Empty;
                            string payeeLine2 = string.Empty;
                            string payeeLine3 = string.Empty;
                            string payeeLine4 = string.Empty;
                            string phone1 = string.Empty;
                            string phone2 = string.Empty;
                            string phone3 = string.Empty;
                            string fax = string.Empty;
                            string email = string.Empty;
                            if (dr.Table.Columns.Contains("FirstName") && dr["FirstName"] != null)
                            {
                                firstName = dr["FirstName"].ToString();
                            }
                            if (dr.Table.Columns.Contains("CoLastName") && dr["CoLastName"] != null)
                            {
                                lastName1 = dr["CoLastName"].ToString();
                            }
                            // Card ID choice repeats the one above: the CardId cell if non-empty,
                            // otherwise a generated CUS number.
                            if (dr.Table.Columns.Contains("CardId"))
                            {
                                if (dr["CardId"] != null && dr["CardId"].ToString() != string.Empty)
                                {
                                    cardId = dr["CardId"].ToString();
                                }
                                else if (dr["CardId"] == null || dr["CardId"].ToString() == string.Empty)
                                {
                                    // The highest customer card identification in CARDS, compared
                                    // as text, is the starting point again.
                                    object newCsId = MYOBConnection.GetInstance().GetSingleValues("SELECT MAX(CARDIDENTIFICATION) FROM CARDS WHERE CARDTYPEID = 'C'");
                                    // A null result leaves cardId empty, and the card is queued
                                    // without an ID.
                                    if (newCsId != null)
                                    {
                                        try
                                        {
                                            // A stripped value that is not a whole number makes
                                            // the next line throw; the catch below then leaves
                                            // this stripped text as the ID.
                                            cardId = newCsId.ToString().Replace("CUS", string.Empty);
                                            // Example: if CARDS tops out at CUS000010 but this run
                                            // already generated CUS000015, the larger value 15
                                            // wins, giving 16 and the ID CUS000016.
                                            int newCardId = Math.Max(Convert.ToInt32(cardId), m_LastCardNumber);
                                            newCardId = newCardId + 1;
                                            m_LastCardNumber = newCardId;
                                            string id = string.Empty;
                                            if (newCardId >= 0 && newCardId < 10)
                                            {
                                                id = "CUS00000" + newCardId.ToString();
                                            }
                                            else if (newCardId >= 10 && newCardId < 100)
                                            {
                                                id = "CUS0000" + newCardId.ToString();
                                            }
                                            else if (newCardId >= 100 && newCardId < 1000)
                                            {
                                                id = "CUS000" + newCardId.ToString();
                                            }
                                            else if (newCardId >= 1000 && newCardId < 10000)
                                            {
                                                id = "CUS00" + newCardId.ToString();
                                            }
                                            else if (newCardId >= 10000 && newCardId < 100000)
                                            {
                                                id = "CUS0" + newCardId.ToString();
                                            }
                                            else if (newCardId >= 100000 && newCardId < 1000000)
                                            {
                                                id = "CUS" + newCardId.ToString();
                                            }
                                            else
                                            {
                                                // Numbers outside 0 to 999,999 fall back to the
                                                // clock's current millisecond, as in the other
                                                // copies.
                                                id = "CUS" + DateTime.Now.Millisecond;
                                            }
                                            cardId = id;
                                        }
                                        catch { }
                                    }
                                }
                            }
                            else
                            {
                                // Without a CardId column the number is always the generated one
                                // when CARDS returns a value.
                                object newCsId = MYOBConnection.GetInstance().GetSingleValues("SELECT MAX(CARDIDENTIFICATION) FROM CARDS WHERE CARDTYPEID = 'C'");
                                if (newCsId != null)
                                {
                                    try
                                    {
                                        // Same stripping and parse as above; the catch below keeps
                                        // the stripped text on failure.
                                        cardId = newCsId.ToString().Replace("CUS", string.Empty);
                                        // Example: 9 from CARDS and 0 in m_LastCardNumber give 10,
                                        // which moves into the second range and yields CUS000010.
                                        int newCardId = Math.Max(Convert.ToInt32(cardId), m_LastCardNumber);
                                        newCardId = newCardId + 1;
                                        m_LastCardNumber = newCardId;
                                        string id = string.Empty;
                                        if (newCardId >= 0 && newCardId < 10)
                                        {
                                            id = "CUS00000" + newCardId.ToString();
                                        }
                                        else if (newCardId >= 10 && newCardId < 100)
                                        {
                                            id = "CUS0000" + newCardId.ToString();
                                        }
                                        else if (newCardId >= 100 && newCardId < 1000)
                                        {
                                            id = "CUS000" + newCardId.ToString();
                                        }
                                        else if (newCardId >= 1000 && newCardId < 10000)
                                        {
                                            id = "CUS00" + newCardId.ToString();
                                        }
                                        else if (newCardId >= 10000 && newCardId < 100000)
                                        {
                                            id = "CUS0" + newCardId.ToString();
                                        }
                                        else if (newCardId >= 100000 && newCardId < 1000000)
                                        {
                                            id = "CUS" + newCardId.ToString();
                                        }
                                        else
                                        {
                                            // Same unpadded millisecond fallback for numbers
                                            // outside the padded ranges.
                                            id = "CUS" + DateTime.Now.Millisecond;
                                        }
                                        cardId = id;
                                    }
                                    catch { }
                                }
                            }
                            // Contact cells are read exactly as in the first branch of this
                            // method.
                            if (dr.Table.Columns.Contains("PayeeLine1") && dr["PayeeLine1"] != null)
                            {
                                payeeLine1 = dr["PayeeLine1"].ToString();
                            }
                            if (dr.Table.Columns.Contains("PayeeLine2") && dr["PayeeLine2"] != null)
                            {
                                payeeLine2 = dr["PayeeLine2"].ToString();
                            }
                            if (dr.Table.Columns.Contains("PayeeLine3") && dr["PayeeLine3"] != null)
                            {
                                payeeLine3 = dr["PayeeLine3"].ToString();
                            }
                            if (dr.Table.Columns.Contains("PayeeLine4") && dr["PayeeLine4"] != null)
                            {
                                payeeLine4 = dr["PayeeLine4"].ToString();
                            }
                            if (dr.Table.Columns.Contains("Phone1") && dr["Phone1"] != null)
                            {
                                phone1 = dr["Phone1"].ToString();
                            }
                            if (dr.Table.Columns.Contains("Phone2") && dr["Phone2"] != null)
                            {
                                phone2 = dr["Phone2"].ToString();
                            }
                            if (dr.Table.Columns.Contains("Phone3") && dr["Phone3"] != null)
                            {
                                phone3 = dr["Phone3"].ToString();
                            }
                            if (dr.Table.Columns.Contains("Fax") && dr["Fax"] != null)
                            {
                                fax = dr["Fax"].ToString();
                            }
                            if (dr.Table.Columns.Contains("Email") && dr["Email"] != null)
                            {
                                email = dr["Email"].ToString();
                            }
                            // Inserts with lastName1, the CoLastName cell read for this branch;
                            // the column order matches the other inserts.
                            string strSQl = FormatSql(@"INSERT INTO IMPORT_CUSTOMER_CARDS (CoLastName,FirstName,CardId,Address1AddressLine1,Address1AddressLine2,Address1AddressLine3,Address1AddressLine4,Address1Phone1,Address1Phone2,Address1Phone3,Address1Fax,Address1Email) VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}')", lastName1, firstName, cardId, payeeLine1, payeeLine2, payeeLine3, payeeLine4, phone1, phone2, phone3, fax, email);
                            MYOBConnection.GetInstance().MYOBExecuteNonQuery(strSQl);
                        }
                    }
                }
            }
            catch { }
            return;
        }
        #endregion

        #region CreateCustomerByLastName
        /// <summary>
        /// Queues a customer card when no CUSTOMERS row has the row's CoLastName as LASTNAME.
        /// Unlike CreateCustomerByFirstName there is no second check on the name pair, so any
        /// existing customer with the same last name means nothing is queued. Card ID selection and
        /// the insert follow the same steps as there, and failures are swallowed.
        /// </summary>
        public void CreateCustomerByLastName(DataRow dr)
        {
            try
            {
                object cmpCnt = null;
                // CoLastName is read without a column check; a missing column throws and the catch
                // skips the method.
                cmpCnt = MYOBConnection.GetInstance().GetSingleValues(FormatSql("SELECT COUNT(*) FROM CUSTOMERS WHERE LASTNAME ='{0}'", dr["CoLastName"].ToString()));
                if (cmpCnt != null)
                {
                    // A non-zero count ends the method with nothing queued; there is no else
                    // branch.
                    if (cmpCnt.ToString() == "0")
                    {
                        string firstName = string.Empty;
                        string lastName = string.Empty;
                        string cardId = string.Empty;
                        string payeeLine1 = string.Empty;
                        string payeeLine2 = string.Empty;
                        string payeeLine3 = string.Empty;
                        string payeeLine4 = string.Empty;
                        string phone1 = string.Empty;
                        string phone2 = string.Empty;
                        string phone3 = string.Empty;
                        string fax = string.Empty;
                        string email = string.Empty;
                        if (dr.Table.Columns.Contains("FirstName") && dr["FirstName"] != null)
                        {
                            firstName = dr["FirstName"].ToString();
                        }
                        if (dr.Table.Columns.Contains("CoLastName") && dr["CoLastName"] != null)
                        {
                            lastName = dr["CoLastName"].ToString();
                        }
                        // The CardId cell is used when present and non-empty; otherwise a CUS
                        // number is generated.
                        if (dr.Table.Columns.Contains("CardId"))
                        {
                            if (dr["CardId"] != null && dr["CardId"].ToString() != string.Empty)
                            {
                                cardId = dr["CardId"].ToString();
                            }
                            else if (dr["CardId"] == null || dr["CardId"].ToString() == string.Empty)
                            {
                                // The starting point is the highest customer card identification
                                // in CARDS, compared as text.
                                object newCsId = MYOBConnection.GetInstance().GetSingleValues("SELECT MAX(CARDIDENTIFICATION) FROM CARDS WHERE CARDTYPEID = 'C'");
                                if (newCsId != null)
                                {
                                    try
                                    {
                                        // Same stripping of "CUS"; non-numeric remainders make the
                                        // next line throw, leaving this text as the ID.
                                        cardId = newCsId.ToString().Replace("CUS", string.Empty);
                                        // Example: CARDS at CUS000999 and m_LastCardNumber 0 give
                                        // 999, then 1000, which lands in the fourth range and
                                        // yields CUS001000.
                                        int newCardId = Math.Max(Convert.ToInt32(cardId), m_LastCardNumber);
                                        newCardId = newCardId + 1;
                                        m_LastCardNumber = newCardId;
                                        string id = string.Empty;
                                        if (newCardId >= 0 && newCardId < 10)
                                        {
                                            id = "CUS00000" + newCardId.ToString();
                                        }
                                        else if (newCardId >= 10 && newCardId < 100)
                                        {
                                            id = "CUS0000" + newCardId.ToString();
                                        }
                                        else if (newCardId >= 100 && newCardId < 1000)
                                        {
                                            id = "CUS000" + newCardId.ToString();
                                        }
                                        else if (newCardId >= 1000 && newCardId < 10000)
                                        {
                                            id = "CUS00" + newCardId.ToString();
                                        }
                                        else if (newCardId >= 10000 && newCardId < 100000)
                                        {
                                            id = "CUS0" + newCardId.ToString();
                                        }
                                        else if (newCardId >= 100000 && newCardId < 1000000)
                                        {
                                            id = "CUS" + newCardId.ToString();
                                        }
                                        else
                                        {
                                            // Numbers outside 0 to 999,999 fall back to the
                                            // clock's millisecond without padding.
                                            id = "CUS" + DateTime.Now.Millisecond;
                                        }
                                        cardId = id;
                                    }
                                    catch { }
                                }
                            }
                        }
                        else
                        {
                            // No CardId column, so the ID is generated whenever CARDS returns a
                            // value.
                            object newCsId = MYOBConnection.GetInstance().GetSingleValues("SELECT MAX(CARDIDENTIFICATION) FROM CARDS WHERE CARDTYPEID = 'C'");
                            if (newCsId != null)
                            {
                                try
                                {
                                    cardId = newCsId.ToString().Replace("CUS", string.Empty);
                                    // Example: 99999 becomes 100000, the first value of the last
                                    // padded range, which gives CUS100000 with no zeros added.
                                    int newCardId = Math.Max(Convert.ToInt32(cardId), m_LastCardNumber);
                                    newCardId = newCardId + 1;
                                    m_LastCardNumber = newCardId;
                                    string id = string.Empty;
                                    if (newCardId >= 0 && newCardId < 10)
                                    {
                                        id = "CUS00000" + newCardId.ToString();
                                    }
                                    else if (newCardId >= 10 && newCardId < 100)
                                    {
                                        id = "CUS0000" + newCardId.ToString();
                                    }
                                    else if (newCardId >= 100 && newCardId < 1000)
                                    {
                                        id = "CUS000" + newCardId.ToString();
                                    }
                                    else if (newCardId >= 1000 && newCardId < 10000)
                                    {
                                        id = "CUS00" + newCardId.ToString();
                                    }
                                    else if (newCardId >= 10000 && newCardId < 100000)
                                    {
                                        id = "CUS0" + newCardId.ToString();
                                    }
                                    else if (newCardId >= 100000 && newCardId < 1000000)
                                    {
                                        id = "CUS" + newCardId.ToString();
                                    }
                                    else
                                    {
                                        // Same unpadded millisecond fallback as in the other
                                        // copies.
                                        id = "CUS" + DateTime.Now.Millisecond;
                                    }
                                    cardId = id;
                                }
                                catch { }
                            }
                        }
                        // Contact cells are read after the card ID, the same way as in the other
                        // CreateCustomer methods.
                        if (dr.Table.Columns.Contains("PayeeLine1") && dr["PayeeLine1"] != null)
                        {
                            payeeLine1 = dr["PayeeLine1"].ToString();
                        }
                        if (dr.Table.Columns.Contains("PayeeLine2") && dr["PayeeLine2"] != null)
                        {
                            payeeLine2 = dr["PayeeLine2"].ToString();
                        }
                        if (dr.Table.Columns.Contains("PayeeLine3") && dr["PayeeLine3"] != null)
                        {
                            payeeLine3 = dr["PayeeLine3"].ToString();
                        }
                        if (dr.Table.Columns.Contains("PayeeLine4") && dr["PayeeLine4"] != null)
                        {
                            payeeLine4 = dr["PayeeLine4"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Phone1") && dr["Phone1"] != null)
                        {
                            phone1 = dr["Phone1"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Phone2") && dr["Phone2"] != null)
                        {
                            phone2 = dr["Phone2"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Phone3") && dr["Phone3"] != null)
                        {
                            phone3 = dr["Phone3"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Fax") && dr["Fax"] != null)
                        {
                            fax = dr["Fax"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Email") && dr["Email"] != null)
                        {
                            email = dr["Email"].ToString();
                        }
                        // Same twelve-column insert; lastName is the CoLastName cell that the
                        // lookup above matched on.
                        string strSQl = FormatSql(@"INSERT INTO IMPORT_CUSTOMER_CARDS (CoLastName,FirstName,CardId,Address1AddressLine1,Address1AddressLine2,Address1AddressLine3,Address1AddressLine4,Address1Phone1,Address1Phone2,Address1Phone3,Address1Fax,Address1Email) VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}')", lastName, firstName, cardId, payeeLine1, payeeLine2, payeeLine3, payeeLine4, phone1, phone2, phone3, fax, email);
                        MYOBConnection.GetInstance().MYOBExecuteNonQuery(strSQl);
                    }
                }
            }
            catch { }
            return;
        }
        #endregion

        #region CreateCustomerByCardId
        /// <summary>
        /// Queues a customer card when CUSTOMERS has no row whose card identification equals the CardID
        /// cell.
        /// </summary>
        public void CreateCustomerByCardId(DataRow dr)
        {
            // A lookup or insert failure is swallowed by the catch, so the caller keeps the row's
            // CardID on the entry whether or not a card was queued.
            try
            {
                object cmpCnt = null;
                // The CardID text is matched against the card identification in CARDS.
                cmpCnt = MYOBConnection.GetInstance().GetSingleValues(FormatSql("SELECT Count(*) FROM CUSTOMERS WHERE CARDRECORDID IN (SELECT CARDRECORDID FROM CARDS WHERE CARDIDENTIFICATION ='{0}')", dr["CardID"].ToString()));
                // A null count from the lookup queues nothing.
                if (cmpCnt != null)
                {
                    // A card is queued only when no customer holds this card identification. There
                    // is no per-row guard here, but ImportMYOBMoneySpendData calls this at most
                    // once for each row, from its CardID block.
                    if (cmpCnt.ToString() == "0")
                    {
                        string firstName = string.Empty;
                        string lastName = string.Empty;
                        string cardId = string.Empty;
                        string payeeLine1 = string.Empty;
                        string payeeLine2 = string.Empty;
                        string payeeLine3 = string.Empty;
                        string payeeLine4 = string.Empty;
                        string phone1 = string.Empty;
                        string phone2 = string.Empty;
                        string phone3 = string.Empty;
                        string fax = string.Empty;
                        string email = string.Empty;
                        if (dr.Table.Columns.Contains("FirstName") && dr["FirstName"] != null)
                        {
                            firstName = dr["FirstName"].ToString();
                        }
                        if (dr.Table.Columns.Contains("CoLastName") && dr["CoLastName"] != null)
                        {
                            lastName = dr["CoLastName"].ToString();
                        }
                        if (dr.Table.Columns.Contains("PayeeLine1") && dr["PayeeLine1"] != null)
                        {
                            payeeLine1 = dr["PayeeLine1"].ToString();
                        }
                        if (dr.Table.Columns.Contains("PayeeLine2") && dr["PayeeLine2"] != null)
                        {
                            payeeLine2 = dr["PayeeLine2"].ToString();
                        }
                        if (dr.Table.Columns.Contains("PayeeLine3") && dr["PayeeLine3"] != null)
                        {
                            payeeLine3 = dr["PayeeLine3"].ToString();
                        }
                        if (dr.Table.Columns.Contains("PayeeLine4") && dr["PayeeLine4"] != null)
                        {
                            payeeLine4 = dr["PayeeLine4"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Phone1") && dr["Phone1"] != null)
                        {
                            phone1 = dr["Phone1"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Phone2") && dr["Phone2"] != null)
                        {
                            phone2 = dr["Phone2"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Phone3") && dr["Phone3"] != null)
                        {
                            phone3 = dr["Phone3"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Fax") && dr["Fax"] != null)
                        {
                            fax = dr["Fax"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Email") && dr["Email"] != null)
                        {
                            email = dr["Email"].ToString();
                        }
                        // The CardId column of the inserted row gets the row's CardID value.
                        cardId = dr["CardID"].ToString();
                        // No CUS number is generated, so m_LastCardNumber is untouched. A CardID
                        // longer than 15 characters that the user chose to keep is queued in full.
                        string strSQl = FormatSql(@"INSERT INTO IMPORT_CUSTOMER_CARDS (CoLastName,FirstName,CardId,Address1AddressLine1,Address1AddressLine2,Address1AddressLine3,Address1AddressLine4,Address1Phone1,Address1Phone2,Address1Phone3,Address1Fax,Address1Email) VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}')", lastName, firstName, cardId, payeeLine1, payeeLine2, payeeLine3, payeeLine4, phone1, phone2, phone3, fax, email);
                        // As in the other methods, only IMPORT_CUSTOMER_CARDS changes; the COUNT
                        // above reads CUSTOMERS and CARDS only.
                        MYOBConnection.GetInstance().MYOBExecuteNonQuery(strSQl);
                    }
                }
            }
            catch { }
            return;
        }
        #endregion

        #region ImportMYOBMoneySpendData
        /// <summary>
        /// ImportMYOBMoneySpendData
        /// </summary>
        public MYOBMoneySpendCollection ImportMYOBMoneySpendData(DataTable dt,bool isSkip)
        {
            // Entries are added in row order, one for each row that is not skipped. Fully null
            // rows and rows cancelled at a prompt are left out, so an entry's position need not
            // match its row's position.
            MYOBMoneySpendCollection myobMoneySpendCollection = new MYOBMoneySpendCollection();
            // Clears an Abort choice from any earlier run so the user is asked again this time.
            isIgnoreAll = false;
            // Counts from 1 for the progress text and goes up for every row taken from the table,
            // including rows later skipped.
            int rowcount = 1;
            int skipcount = 0;
            string skipmeg=string.Empty;
             // Needs a form named TransactionImporter to be open. If Application.OpenForms has
             // none, the cast yields null and the next line throws a NullReferenceException before
             // any row is read; a form of another type with that name makes the cast throw.
             TransactionImporter.TransactionImporter transactionimporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The form's BackgroundWorker is checked for a cancel request before each row and
            // receives a progress report for each row.
            BackgroundWorker bwPrc = transactionimporter.backgroundWorkerProcessLoader;
            foreach (DataRow dr in dt.Rows)
            {
                // Cancellation is checked once per row, before validation starts. A cancel request
                // makes the whole method return null, dropping entries already built, but it does
                // not stop a prompt or lookup already under way for the current row.
                if (!bwPrc.CancellationPending)
                {
                    // Pauses 100 milliseconds per row, so a table of 600 rows spends at least a
                    // minute in these pauses alone.
                    Thread.Sleep(100);
                    // The percentage passed is always 0; the row position goes out separately
                    // through ValidateRowCount on the next line.
                    bwPrc.ReportProgress(0);
                    // Example: the third row of a 10-row table sets "Validating row 3 of 10...".
                    // rowcount is read before it is incremented.
                    CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + (rowcount++) + " of " + dt.Rows.Count + "...";
                    try
                    {
                        // Finds rows in which every column is null. isnull is forced back to false
                        // unless the null just counted completes the count, so after the loop it
                        // is true only when all columns, the last included, are null. A table with
                        // no columns never skips a row.
                        int nullCount = 0;
                        bool isnull = false;
                        for (int cCount = 0; cCount < dt.Columns.Count; cCount++)
                        {
                            isnull = dr.IsNull(dt.Columns[cCount]);
                            if (isnull)
                            {
                                nullCount = nullCount + 1;
                                if (nullCount != dt.Columns.Count)
                                    isnull = false;
                            }
                        }
                        // A fully null row is skipped with no entry and no prompt; its row number
                        // still shows in the progress text.
                        if (isnull && nullCount == dt.Columns.Count)
                            continue;
                    }
                    catch { }
                    // ChequeDate only receives the output of TryParse; paymentdate keeps the raw
                    // cell text so the prompt can show it.
                    DateTime ChequeDate = new DateTime(); string paymentdate = string.Empty; 
                    // Fields whose column is missing from the table are never set, so they keep
                    // the entry's own defaults.
                    MYOBMoneySpendEntry myobMoneySpendEntry = new MYOBMoneySpendEntry();
                    // Each block below follows one pattern: an empty cell gives a default, a value
                    // within the limit is kept, and a longer one raises a prompt unless
                    // isIgnoreAll is set. ChequeAccount's limit is 5 characters.
                    if (dt.Columns.Contains("ChequeAccount"))
                    {
                        if (dr["ChequeAccount"].ToString() != string.Empty)
                        {
                            // The length is of the cell's text; a numeric cell is measured after
                            // ToString under the current culture.
                            if (dr["ChequeAccount"].ToString().Length > 5)
                            {
                                // Without an earlier Abort, the user decides what happens to the
                                // overlong value.
                                if (!isIgnoreAll)
                                {
                                    string message = "This ChequeAccount is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    // The answer decides: Cancel skips the whole row with no
                                    // entry, Ignore keeps the value, No ends the import and
                                    // returns null, and Abort keeps the value and sets isIgnoreAll
                                    // so no later field in this run prompts. Any other answer
                                    // leaves the field unset and validation goes on.
                                    DialogResult dlg = CommonUtilities.ShowMessage(message, MessageBoxIcon.Warning);
                                    // The DialogResult is compared by its enum name through
                                    // Convert.ToString, so "Cancel" matches DialogResult.Cancel.
                                    if (Convert.ToString(dlg) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(dlg) == "Ignore")
                                        myobMoneySpendEntry.ChequeAccount = dr["ChequeAccount"].ToString();
                                    else if (Convert.ToString(dlg) == "No")
                                        return null;
                                    else if (Convert.ToString(dlg) == "Abort")
                                    {
                                        // From here on, every later check in this run keeps the
                                        // value silently, including fields of this same row.
                                        isIgnoreAll = true;
                                        myobMoneySpendEntry.ChequeAccount = dr["ChequeAccount"].ToString();
                                    }
                                }
                                else
                                {
                                    // isIgnoreAll was set by an earlier Abort, so the overlong
                                    // value is kept without asking.
                                    myobMoneySpendEntry.ChequeAccount = dr["ChequeAccount"].ToString();
                                }
                            }
                            else
                                myobMoneySpendEntry.ChequeAccount = dr["ChequeAccount"].ToString();
                        }
                        else
                        {
                            // An empty cell stores empty text rather than leaving the field unset.
                            myobMoneySpendEntry.ChequeAccount = string.Empty;
                        }
                    }
                    // ChequeNumber is checked for length only, with a limit of 8 characters; its
                    // content is not parsed.
                    if (dt.Columns.Contains("ChequeNumber"))
                    {
                        if (dr["ChequeNumber"].ToString() != string.Empty)
                        {
                            // A value of up to 8 characters is kept as typed, including any
                            // leading zeros, because it is stored as text.
                            if (dr["ChequeNumber"].ToString().Length > 8)
                            {
                                if (!isIgnoreAll)
                                {
                                    string message = "This ChequeNumber is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult dlg = CommonUtilities.ShowMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dlg) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(dlg) == "Ignore")
                                        myobMoneySpendEntry.ChequeNumber = dr["ChequeNumber"].ToString();
                                    else if (Convert.ToString(dlg) == "No")
                                        return null;
                                    else if (Convert.ToString(dlg) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        myobMoneySpendEntry.ChequeNumber = dr["ChequeNumber"].ToString();
                                    }
                                }
                                else
                                {
                                    myobMoneySpendEntry.ChequeNumber = dr["ChequeNumber"].ToString();
                                }
                            }
                            else
                                myobMoneySpendEntry.ChequeNumber = dr["ChequeNumber"].ToString();
                        }
                        else
                        {
                            myobMoneySpendEntry.ChequeNumber = string.Empty;
                        }
                    }
                    // PaymentDate is parsed rather than measured. Up to three parses are tried,
                    // and a date that parses is rewritten in the derived regional format so the
                    // stored text is uniform.
                    if (dt.Columns.Contains("PaymentDate"))
                    {
                        // "<None>" is treated like an empty cell and gives an empty PaymentDate.
                        if(dr["PaymentDate"].ToString() !="<None>" && dr["PaymentDate"].ToString()!=string.Empty)
                        { 
                        // Computed for each row from the current culture; it serves both as the
                        // pattern for the second parse and as the output format.
                        string myDateFormat = GetMYOBRegionalDateFormat();
                        paymentdate = dr["PaymentDate"].ToString();
                        // First attempt: any text the current culture can read as a date. On
                        // success the cell is converted again further down with
                        // Convert.ToDateTime, which follows the same culture rules.
                        if(!DateTime.TryParse(paymentdate, out ChequeDate))
                        {
                            // dt1 holds the result of whichever of the two exact parses succeeds;
                            // check records whether one did.
                            DateTime dt1 = new DateTime(); bool check = false;
                            try
                            {
                              // Second attempt: an exact match to the derived format in the
                              // invariant culture. With an empty format, ParseExact throws, check
                              // stays false and the third attempt follows.
                              dt1 = DateTime.ParseExact(paymentdate, myDateFormat, System.Globalization.CultureInfo.InvariantCulture);
                              check = true;
                            }
                            catch { check = false;}
                           if(check==false)
                           {
                               try
                               {
                                   // Third attempt: two-digit day, two-digit month and two-digit
                                   // year separated by slashes, still an exact match.
                                   dt1 = DateTime.ParseExact(paymentdate, "dd/MM/yy", System.Globalization.CultureInfo.InvariantCulture);
                                   check = true;
                               }
                               catch { check = false; }
                              // None of the three parses worked, so the user is asked, with the
                              // raw text shown in the message.
                              if(check==false)
                              {
                                // After an earlier Abort, the unparsed text is kept without
                                // asking.
                                if (!isIgnoreAll)
                                {
                                    // Unlike the length prompts, this message includes the
                                    // offending value so the user can see which date failed.
                                    string message = "This PaymentDate ("+paymentdate+") is not valid for this mapping.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";

                                    DialogResult dlg = CommonUtilities.ShowMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dlg) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(dlg) == "Ignore")
                                        myobMoneySpendEntry.PaymentDate = dr["PaymentDate"].ToString();
                                    else if (Convert.ToString(dlg) == "No")
                                        return null;
                                    else if (Convert.ToString(dlg) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        myobMoneySpendEntry.PaymentDate = dr["PaymentDate"].ToString();
                                    }
                                }
                                else
                                {
                                    // With isIgnoreAll set, the unparsed text is stored as it
                                    // stands, not reformatted.
                                    myobMoneySpendEntry.PaymentDate = dr["PaymentDate"].ToString();
                                }
                             }
                              else if (myDateFormat != string.Empty)
                              {
                                  // The third parse succeeded; the date is written back in the
                                  // derived format, so the stored text follows the culture's order
                                  // with two-digit days and months.
                                  myobMoneySpendEntry.PaymentDate = dt1.ToString(myDateFormat);
                              }
                             else
                              {
                               // With no derived format, dd/MM/yyyy is used. In a custom .NET
                               // format the / is replaced by the current culture's date separator.
                               myobMoneySpendEntry.PaymentDate = dt1.ToString("dd/MM/yyyy");
                              }
                          }
                            else if (myDateFormat != string.Empty)
                            {
                               // Reached when the second parse, on the derived format itself,
                               // succeeded; the output uses the same format.
                               myobMoneySpendEntry.PaymentDate = dt1.ToString(myDateFormat);
                            }
                            else
                            {
                                  myobMoneySpendEntry.PaymentDate = dt1.ToString("dd/MM/yyyy");
                            }
                        }
                        else if (myDateFormat != string.Empty)
                        {
                          // Parses the cell a second time. This works because TryParse above
                          // already succeeded under the same current culture.
                          myobMoneySpendEntry.PaymentDate = Convert.ToDateTime(dr["PaymentDate"].ToString()).ToString(myDateFormat);
                        }
                        else
                        {
                          // The culture could read the date but no regional format could be
                          // derived, so the fixed day-first format is used.
                          myobMoneySpendEntry.PaymentDate = Convert.ToDateTime(dr["PaymentDate"].ToString()).ToString("dd/MM/yyyy");
                        }
                    }
                        else
                        {
                            // An empty or "<None>" cell gives empty text.
                            myobMoneySpendEntry.PaymentDate = string.Empty; 
                        }
                    }
                    // Inclusive has a limit of one character. An empty cell defaults to "1";
                    // IncTaxAmount is the only other field here with a non-empty default.
                    if (dt.Columns.Contains("Inclusive"))
                    {
                        if (dr["Inclusive"].ToString() != string.Empty)
                        {
                            // Any single character is accepted as it stands; the content is not
                            // checked.
                            if (dr["Inclusive"].ToString().Length > 1)
                            {
                                if (!isIgnoreAll)
                                {
                                    string message = "This Inclusive is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult dlg = CommonUtilities.ShowMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dlg) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(dlg) == "Ignore")
                                        myobMoneySpendEntry.Inclusive = dr["Inclusive"].ToString();
                                    else if (Convert.ToString(dlg) == "No")
                                        return null;
                                    else if (Convert.ToString(dlg) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        myobMoneySpendEntry.Inclusive = dr["Inclusive"].ToString();
                                    }
                                }
                                else
                                {
                                    myobMoneySpendEntry.Inclusive = dr["Inclusive"].ToString();
                                }
                            }
                            else
                                myobMoneySpendEntry.Inclusive = dr["Inclusive"].ToString();
                        }
                        else
                        {
                            // Default for an empty Inclusive cell; a missing column leaves the
                            // field unset instead.
                            myobMoneySpendEntry.Inclusive = "1";
                        }
                    }                    
                    // CoLastName has a limit of 50. A non-empty last name that is kept on any path
                    // also calls CreateCustomerByFirstNameLastName; an empty one neither sets a
                    // name nor queues a card here, though a later name or payee field may.
                    if (dt.Columns.Contains("CoLastName"))
                    {
                        if (dr["CoLastName"].ToString() != string.Empty)
                        {
                            if (dr["CoLastName"].ToString().Length > 50)
                            {
                                if (!isIgnoreAll)
                                {
                                    string message = "This CoLastName is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult dlg = CommonUtilities.ShowMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dlg) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(dlg) == "Ignore")
                                    {
                                        // Customer cards are queued as a side effect of checking
                                        // name and payee fields, before the remaining fields are
                                        // checked. A row cancelled later in validation may
                                        // therefore already have added a card. Only the first call
                                        // for a row checks CUSTOMERS.
                                        CreateCustomerByFirstNameLastName(dr);
                                        myobMoneySpendEntry.CoLastName = dr["CoLastName"].ToString();
                                    }
                                    else if (Convert.ToString(dlg) == "No")
                                        return null;
                                    else if (Convert.ToString(dlg) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        CreateCustomerByFirstNameLastName(dr);
                                        myobMoneySpendEntry.CoLastName = dr["CoLastName"].ToString();
                                    }
                                }
                                else
                                {
                                    // With isIgnoreAll set, an overlong last name is kept without
                                    // a prompt and still leads to the card check.
                                    CreateCustomerByFirstNameLastName(dr);
                                    myobMoneySpendEntry.CoLastName = dr["CoLastName"].ToString();
                                }
                            }
                            else
                            {
                                // Within the limit, the card check runs first and the name is
                                // stored after.
                                CreateCustomerByFirstNameLastName(dr);
                                myobMoneySpendEntry.CoLastName = dr["CoLastName"].ToString();
                            }
                        }
                        else
                        {
                            // An empty last name calls no card check from this block.
                            myobMoneySpendEntry.CoLastName = string.Empty;
                        }
                    }
                    // FirstName has a limit of 20 characters and the same card check as
                    // CoLastName.
                    if (dt.Columns.Contains("FirstName"))
                    {
                        if (dr["FirstName"].ToString() != string.Empty)
                        {
                            if (dr["FirstName"].ToString().Length > 20)
                            {
                                if (!isIgnoreAll)
                                {
                                    string message = "This FirstName is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult dlg = CommonUtilities.ShowMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dlg) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(dlg) == "Ignore")
                                    {
                                        // When CoLastName was non-empty and kept, the earlier call
                                        // already handled this row and this one returns at once;
                                        // it does work only when no earlier field made the call.
                                        CreateCustomerByFirstNameLastName(dr);
                                        myobMoneySpendEntry.FirstName = dr["FirstName"].ToString();
                                    }
                                    else if (Convert.ToString(dlg) == "No") return null;
                                    else if (Convert.ToString(dlg) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        CreateCustomerByFirstNameLastName(dr);
                                        myobMoneySpendEntry.FirstName = dr["FirstName"].ToString();
                                    }
                                  
                                }
                                else
                                {
                                    CreateCustomerByFirstNameLastName(dr);
                                    myobMoneySpendEntry.FirstName = dr["FirstName"].ToString();
                                }
                            }
                            else
                            {
                                // Within the limit, the name is kept and the card check is made,
                                // which returns at once if the last name already made it.
                                CreateCustomerByFirstNameLastName(dr);
                                myobMoneySpendEntry.FirstName = dr["FirstName"].ToString();
                            }
                        }
                        else
                        {
                            myobMoneySpendEntry.FirstName = string.Empty;
                        }
                    }
                    // PayeeLine1 has a limit of 255 characters. Payee fields also trigger the card
                    // check, so a row with payee lines but empty names still checks CUSTOMERS for
                    // a customer with empty names and may queue one.
                    if (dt.Columns.Contains("PayeeLine1"))
                    {
                        if (dr["PayeeLine1"].ToString() != string.Empty)
                        {
                            if (dr["PayeeLine1"].ToString().Length > 255)
                            {
                                if (!isIgnoreAll)
                                {
                                    string message = "This PayeeLine1 is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult dlg = CommonUtilities.ShowMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dlg) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(dlg) == "Ignore")
                                    {
                                        // Ignoring an overlong payee line still passes it in full
                                        // to the card check, which copies it into
                                        // Address1AddressLine1.
                                        CreateCustomerByFirstNameLastName(dr);
                                        myobMoneySpendEntry.PayeeLine1 = dr["PayeeLine1"].ToString();
                                    }
                                    else if (Convert.ToString(dlg) == "No")
                                        return null;
                                    else if (Convert.ToString(dlg) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        CreateCustomerByFirstNameLastName(dr);
                                        myobMoneySpendEntry.PayeeLine1 = dr["PayeeLine1"].ToString();
                                    }
                                }
                                else
                                {
                                    CreateCustomerByFirstNameLastName(dr);
                                    myobMoneySpendEntry.PayeeLine1 = dr["PayeeLine1"].ToString();
                                }
                            }
                            else
                            {
                                CreateCustomerByFirstNameLastName(dr);
                                myobMoneySpendEntry.PayeeLine1 = dr["PayeeLine1"].ToString();
                            }
                        }
                        else
                        {
                            myobMoneySpendEntry.PayeeLine1 = string.Empty;
                        }
                    }
                    // PayeeLine2 has a limit of 253 characters and triggers the same card check.
                    if (dt.Columns.Contains("PayeeLine2"))
                    {
                        if (dr["PayeeLine2"].ToString() != string.Empty)
                        {
                            if (dr["PayeeLine2"].ToString().Length > 253)
                            {
                                if (!isIgnoreAll)
                                {
                                    string message = "This PayeeLine2 is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult dlg = CommonUtilities.ShowMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dlg) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(dlg) == "Ignore")
                                    {
                                        CreateCustomerByFirstNameLastName(dr);
                                        myobMoneySpendEntry.PayeeLine2 = dr["PayeeLine2"].ToString();
                                    }
                                    else if (Convert.ToString(dlg) == "No")
                                        return null;
                                    else if (Convert.ToString(dlg) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        CreateCustomerByFirstNameLastName(dr);
                                        myobMoneySpendEntry.PayeeLine2 = dr["PayeeLine2"].ToString();
                                    }
                                }
                                else
                                {
                                    CreateCustomerByFirstNameLastName(dr);
                                    myobMoneySpendEntry.PayeeLine2 = dr["PayeeLine2"].ToString();
                                }
                            }
                            else
                            {
                                CreateCustomerByFirstNameLastName(dr);
                                myobMoneySpendEntry.PayeeLine2 = dr["PayeeLine2"].ToString();
                            }
                        }
                        else
                        {
                            myobMoneySpendEntry.PayeeLine2 = string.Empty;
                        }
                    }
                    // PayeeLine3 has a limit of 251 characters and triggers the same card check.
                    if (dt.Columns.Contains("PayeeLine3"))
                    {
                        if (dr["PayeeLine3"].ToString() != string.Empty)
                        {
                            if (dr["PayeeLine3"].ToString().Length > 251)
                            {
                                if (!isIgnoreAll)
                                {
                                    string message = "This PayeeLine3 is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult dlg = CommonUtilities.ShowMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dlg) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(dlg) == "Ignore")
                                    {
                                        CreateCustomerByFirstNameLastName(dr);
                                        myobMoneySpendEntry.PayeeLine3 = dr["PayeeLine3"].ToString();
                                    }
                                    else if (Convert.ToString(dlg) == "No")
                                        return null;
                                    else if (Convert.ToString(dlg) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        CreateCustomerByFirstNameLastName(dr);
                                        myobMoneySpendEntry.PayeeLine3 = dr["PayeeLine3"].ToString();
                                    }
                                }
                                else
                                {
                                    CreateCustomerByFirstNameLastName(dr);
                                    myobMoneySpendEntry.PayeeLine3 = dr["PayeeLine3"].ToString();
                                }
                            }
                            else
                            {
                                CreateCustomerByFirstNameLastName(dr);
                                myobMoneySpendEntry.PayeeLine3 = dr["PayeeLine3"].ToString();
                            }
                        }
                        else
                        {
                            myobMoneySpendEntry.PayeeLine3 = string.Empty;
                        }
                    }
                    // PayeeLine4 has a limit of 249 characters and triggers the same card check.
                    if (dt.Columns.Contains("PayeeLine4"))
                    {
                        if (dr["PayeeLine4"].ToString() != string.Empty)
                        {
                            if (dr["PayeeLine4"].ToString().Length > 249)
                            {
                                if (!isIgnoreAll)
                                {

                                    string message = "This PayeeLine4 is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult dlg = CommonUtilities.ShowMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dlg) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(dlg) == "Ignore")
                                    {
                                        CreateCustomerByFirstNameLastName(dr);
                                        myobMoneySpendEntry.PayeeLine4 = dr["PayeeLine4"].ToString();
                                    }
                                    else if (Convert.ToString(dlg) == "No")
                                        return null;
                                    else if (Convert.ToString(dlg) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        CreateCustomerByFirstNameLastName(dr);
                                        myobMoneySpendEntry.PayeeLine4 = dr["PayeeLine4"].ToString();
                                    }
                                }
                                else
                                {
                                    CreateCustomerByFirstNameLastName(dr);
                                    myobMoneySpendEntry.PayeeLine4 = dr["PayeeLine4"].ToString();
                                }
                            }
                            else
                            {
                                CreateCustomerByFirstNameLastName(dr);
                                myobMoneySpendEntry.PayeeLine4 = dr["PayeeLine4"].ToString();
                            }
                        }
                        else
                        {
                            myobMoneySpendEntry.PayeeLine4 = string.Empty;
                        }
                    }
                    // Memo has a limit of 255 characters and no side effects.
                    if (dt.Columns.Contains("Memo"))
                    {
                        if (dr["Memo"].ToString() != string.Empty)
                        {
                            if (dr["Memo"].ToString().Length > 255)
                            {
                                if (!isIgnoreAll)
                                {
                                    string message = "This Memo is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult dlg = CommonUtilities.ShowMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dlg) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(dlg) == "Ignore")
                                        myobMoneySpendEntry.Memo = dr["Memo"].ToString();
                                    else if (Convert.ToString(dlg) == "No")
                                        return null;
                                    else if (Convert.ToString(dlg) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        myobMoneySpendEntry.Memo = dr["Memo"].ToString();
                                    }
                                }
                                else
                                {
                                    myobMoneySpendEntry.Memo = dr["Memo"].ToString();
                                }
                            }
                            else
                                myobMoneySpendEntry.Memo = dr["Memo"].ToString();
                        }
                        else
                        {
                            myobMoneySpendEntry.Memo = string.Empty;
                        }
                    }
                    // AllocationAccount has a limit of 5 characters; it is not looked up anywhere
                    // in this method.
                    if (dt.Columns.Contains("AllocationAccount"))
                    {
                        if (dr["AllocationAccount"].ToString() != string.Empty)
                        {
                            if (dr["AllocationAccount"].ToString().Length > 5)
                            {
                                if (!isIgnoreAll)
                                {
                                    string message = "This AllocationAccount is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult dlg = CommonUtilities.ShowMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dlg) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(dlg) == "Ignore")
                                        myobMoneySpendEntry.AllocationAccount = dr["AllocationAccount"].ToString();
                                    else if (Convert.ToString(dlg) == "No")
                                        return null;
                                    else if (Convert.ToString(dlg) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        myobMoneySpendEntry.AllocationAccount = dr["AllocationAccount"].ToString();
                                    }
                                }
                                else
                                {
                                    myobMoneySpendEntry.AllocationAccount = dr["AllocationAccount"].ToString();
                                }
                            }
                            else
                                myobMoneySpendEntry.AllocationAccount = dr["AllocationAccount"].ToString();
                        }
                        else
                        {
                            myobMoneySpendEntry.AllocationAccount =string.Empty; 
                        }
                    }
                    // The ex-tax amount is always derived by CalculateExTaxAmount from
                    // IncTaxAmount and TaxCode, and the ExTaxAmount cell is never read; the column
                    // only has to exist.
                    if (dt.Columns.Contains("ExTaxAmount"))
                    {
                        // The calculation uses the raw IncTaxAmount cell, before the check below,
                        // so an invalid amount gives empty text here even if the user later
                        // chooses Ignore for it.
                        myobMoneySpendEntry.ExTaxAmount = CalculateExTaxAmount(dr);
                    }
                    // IncTaxAmount is checked by parsing rather than length. A value that parses
                    // is stored as its absolute value with at least six integer digits and two
                    // decimals, so -12.5 becomes 000012.50; an empty cell gives 000000.00.
                    if (dt.Columns.Contains("IncTaxAmount"))
                    {
                        if (dr["IncTaxAmount"].ToString() != string.Empty)
                        {
                            decimal decimalValue;
                            // decimal.TryParse uses the current culture, so the decimal and
                            // thousands separators must match it.
                            if (!decimal.TryParse(dr["IncTaxAmount"].ToString(), out decimalValue))
                            {
                                if (!isIgnoreAll)
                                {
                                    string message = "This IncTaxAmount ( " + dr["IncTaxAmount"].ToString() + " ) is not valid .If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult dlg = CommonUtilities.ShowMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dlg) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(dlg) == "Ignore")
                                        myobMoneySpendEntry.IncTaxAmount = dr["IncTaxAmount"].ToString();
                                    else if (Convert.ToString(dlg) == "No")
                                        return null;
                                    else if (Convert.ToString(dlg) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        myobMoneySpendEntry.IncTaxAmount = dr["IncTaxAmount"].ToString();
                                    }
                                }
                                else
                                {
                                    myobMoneySpendEntry.IncTaxAmount = dr["IncTaxAmount"].ToString();
                                }
                            }
                            else
                            {
                                // The value is converted again through double after validation.
                                // The zeros set a minimum width only, so 1234567.89 keeps all
                                // seven integer digits and 1234.5 gives 001234.50.
                                myobMoneySpendEntry.IncTaxAmount = string.Format("{0:000000.00}", Math.Abs(Convert.ToDouble(dr["IncTaxAmount"].ToString())));
                            }
                        }
                        else
                        {
                            // An empty cell gives zeros, not empty text, unlike NonGSTImportAmount
                            // and ImportDutyAmount.
                            myobMoneySpendEntry.IncTaxAmount = "000000.00";
                        }
                    }
                    // Job has a limit of 30 characters and is not looked up anywhere here.
                    if (dt.Columns.Contains("Job"))
                    {
                        if (dr["Job"].ToString() != string.Empty)
                        {
                            if (dr["Job"].ToString().Length > 30)
                            {
                                if (!isIgnoreAll)
                                {
                                    string message = "This Job is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult dlg = CommonUtilities.ShowMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dlg) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(dlg) == "Ignore")
                                        myobMoneySpendEntry.Job = dr["Job"].ToString();
                                    else if (Convert.ToString(dlg) == "No")
                                        return null;
                                    else if (Convert.ToString(dlg) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        myobMoneySpendEntry.Job = dr["Job"].ToString();
                                    }
                                }
                                else
                                {
                                    myobMoneySpendEntry.Job = dr["Job"].ToString();
                                }
                            }
                            else
                                myobMoneySpendEntry.Job = dr["Job"].ToString();
                        }
                        else
                        {
                            myobMoneySpendEntry.Job = string.Empty;
                        }
                    }
                    // TaxCode has a limit of 3 characters. CalculateExTaxAmount has already looked
                    // the raw code up in TAXCODES, even when it is longer.
                    if (dt.Columns.Contains("TaxCode"))
                    {
                        if (dr["TaxCode"].ToString() != string.Empty)
                        {
                            if (dr["TaxCode"].ToString().Length > 3)
                            {
                                if (!isIgnoreAll)
                                {
                                    string message = "This TaxCode is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult dlg = CommonUtilities.ShowMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dlg) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(dlg) == "Ignore")
                                        myobMoneySpendEntry.TaxCode = dr["TaxCode"].ToString();
                                    else if (Convert.ToString(dlg) == "No")
                                        return null;
                                    else if (Convert.ToString(dlg) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        myobMoneySpendEntry.TaxCode = dr["TaxCode"].ToString();
                                    }
                                }
                                else
                                {
                                    myobMoneySpendEntry.TaxCode = dr["TaxCode"].ToString();
                                }
                            }
                            else
                                myobMoneySpendEntry.TaxCode = dr["TaxCode"].ToString();
                        }
                        else
                        {
                            myobMoneySpendEntry.TaxCode = string.Empty; 
                        }
                    }
                    // Same parse and padding as IncTaxAmount, but an empty cell gives empty text
                    // instead of zeros.
                    if (dt.Columns.Contains("NonGSTImportAmount"))
                    {
                        if (dr["NonGSTImportAmount"].ToString() != string.Empty)
                        {
                            decimal decimalValue;
                            if (!decimal.TryParse(dr["NonGSTImportAmount"].ToString(), out decimalValue))
                            {
                                if (!isIgnoreAll)
                                {
                                    string message = "This NonGSTImportAmount ( " + dr["NonGSTImportAmount"].ToString() + " ) is not valid .If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult dlg = CommonUtilities.ShowMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dlg) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(dlg) == "Ignore")
                                        myobMoneySpendEntry.NonGSTImportAmount = dr["NonGSTImportAmount"].ToString();
                                    else if (Convert.ToString(dlg) == "No")
                                        return null;
                                    else if (Convert.ToString(dlg) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        myobMoneySpendEntry.NonGSTImportAmount = dr["NonGSTImportAmount"].ToString();
                                    }
                                }
                                else
                                {
                                    myobMoneySpendEntry.NonGSTImportAmount = dr["NonGSTImportAmount"].ToString();
                                }
                            }
                            else
                            {
                                // The sign is dropped by Math.Abs, so -5 is stored as 000005.00.
                                myobMoneySpendEntry.NonGSTImportAmount = string.Format("{0:000000.00}", Math.Abs(Convert.ToDouble(dr["NonGSTImportAmount"].ToString())));
                            }
                        }
                        else
                            myobMoneySpendEntry.NonGSTImportAmount = string.Empty;
                    }
                    // ImportDutyAmount follows the same parse, padding and empty-text rules as
                    // NonGSTImportAmount.
                    if (dt.Columns.Contains("ImportDutyAmount"))
                    {
                        if (dr["ImportDutyAmount"].ToString() != string.Empty)
                        {
                            decimal decimalValue;
                            if (!decimal.TryParse(dr["ImportDutyAmount"].ToString(), out decimalValue))
                            {
                                if (!isIgnoreAll)
                                {
                                    string message = "This ImportDutyAmount ( " + dr["ImportDutyAmount"].ToString() + " ) is not valid .If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult dlg = CommonUtilities.ShowMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dlg) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(dlg) == "Ignore")
                                        myobMoneySpendEntry.ImportDutyAmount = dr["ImportDutyAmount"].ToString();
                                    else if (Convert.ToString(dlg) == "No")
                                        return null;
                                    else if (Convert.ToString(dlg) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        myobMoneySpendEntry.ImportDutyAmount = dr["ImportDutyAmount"].ToString();
                                    }
                                }
                                else
                                {
                                    myobMoneySpendEntry.ImportDutyAmount = dr["ImportDutyAmount"].ToString();
                                }
                            }
                            else
                            {
                                // Example: 7.5 is stored as 000007.50.
                                myobMoneySpendEntry.ImportDutyAmount = string.Format("{0:000000.00}", Math.Abs(Convert.ToDouble(dr["ImportDutyAmount"].ToString())));
                            }
                        }
                        else
                        {
                            myobMoneySpendEntry.ImportDutyAmount = string.Empty; 
                        }
                    }
                    // AlreadyPrinted has a limit of one character, and any single character is
                    // accepted.
                    if (dt.Columns.Contains("AlreadyPrinted"))
                    {
                        if (dr["AlreadyPrinted"].ToString() != string.Empty)
                        {
                            if (dr["AlreadyPrinted"].ToString().Length > 1)
                            {
                                if (!isIgnoreAll)
                                {
                                    string message = "This AlreadyPrinted is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult dlg = CommonUtilities.ShowMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dlg) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(dlg) == "Ignore")
                                        myobMoneySpendEntry.AlreadyPrinted = dr["AlreadyPrinted"].ToString();
                                    else if (Convert.ToString(dlg) == "No")
                                        return null;
                                    else if (Convert.ToString(dlg) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        myobMoneySpendEntry.AlreadyPrinted = dr["AlreadyPrinted"].ToString();
                                    }
                                }
                                else
                                {
                                    myobMoneySpendEntry.AlreadyPrinted = dr["AlreadyPrinted"].ToString();
                                }
                            }
                            else
                                myobMoneySpendEntry.AlreadyPrinted = dr["AlreadyPrinted"].ToString();
                        }
                        else
                        {
                            myobMoneySpendEntry.AlreadyPrinted = string.Empty;
                        }
                    }
                    // CurrencyCode has a limit of 3 characters; it is not checked against any
                    // table.
                    if (dt.Columns.Contains("CurrencyCode"))
                    {
                        if (dr["CurrencyCode"].ToString() != string.Empty)
                        {
                            if (dr["CurrencyCode"].ToString().Length > 3)
                            {
                                if (!isIgnoreAll)
                                {
                                    string message = "This CurrencyCode is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult dlg = CommonUtilities.ShowMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dlg) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(dlg) == "Ignore")
                                        myobMoneySpendEntry.CurrencyCode = dr["CurrencyCode"].ToString();
                                    else if (Convert.ToString(dlg) == "No")
                                        return null;
                                    else if (Convert.ToString(dlg) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        myobMoneySpendEntry.CurrencyCode = dr["CurrencyCode"].ToString();
                                    }
                                }
                                else
                                {
                                    myobMoneySpendEntry.CurrencyCode = dr["CurrencyCode"].ToString();
                                }
                            }
                            else
                                myobMoneySpendEntry.CurrencyCode = dr["CurrencyCode"].ToString();
                        }
                        else
                        {
                            myobMoneySpendEntry.CurrencyCode = string.Empty;
                        }
                    }
                    // ExchangeRate is checked by parsing, then stored with extra decimal places
                    // kept, unlike the amounts.
                    if (dt.Columns.Contains("ExchangeRate"))
                    {
                        if (dr["ExchangeRate"].ToString() != string.Empty)
                        {
                            decimal decimalValue;
                            // A rate that fails the decimal parse under the current culture raises
                            // the prompt that shows its value.
                            if (!decimal.TryParse(dr["ExchangeRate"].ToString(), out decimalValue))
                            {
                                if (!isIgnoreAll)
                                {
                                    string message = "This ExchangeRate ( " + dr["ExchangeRate"].ToString() + " ) is not valid .If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult dlg = CommonUtilities.ShowMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dlg) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(dlg) == "Ignore")
                                        myobMoneySpendEntry.ExchangeRate = dr["ExchangeRate"].ToString();
                                    else if (Convert.ToString(dlg) == "No")
                                        return null;
                                    else if (Convert.ToString(dlg) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        myobMoneySpendEntry.ExchangeRate = dr["ExchangeRate"].ToString();
                                    }
                                }
                                else
                                {
                                    myobMoneySpendEntry.ExchangeRate = dr["ExchangeRate"].ToString();
                                }
                            }
                            else
                            {
                                // The exchange rate is padded like amounts but keeps its extra
                                // decimals. For example, 0.6789 becomes "000000.6789".
                                myobMoneySpendEntry.ExchangeRate = string.Format("{0:000000.00##########}", Math.Abs(Convert.ToDouble(dr["ExchangeRate"].ToString())));
                            }
                        }
                        else
                        {
                            // An empty rate gives empty text rather than a zero rate.
                            myobMoneySpendEntry.ExchangeRate = string.Empty;
                        }
                    }
                    // StatementText has a limit of 18 characters.
                    if (dt.Columns.Contains("StatementText"))
                    {
                        if (dr["StatementText"].ToString() != string.Empty)
                        {
                            if (dr["StatementText"].ToString().Length > 18)
                            {
                                if (!isIgnoreAll)
                                {
                                    string message = "This StatementText is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult dlg = CommonUtilities.ShowMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dlg) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(dlg) == "Ignore")
                                        myobMoneySpendEntry.StatementText = dr["StatementText"].ToString();
                                    else if (Convert.ToString(dlg) == "No")
                                        return null;
                                    else if (Convert.ToString(dlg) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        myobMoneySpendEntry.StatementText = dr["StatementText"].ToString();
                                    }
                                }
                                else
                                {
                                    myobMoneySpendEntry.StatementText = dr["StatementText"].ToString();
                                }
                            }
                            else
                                myobMoneySpendEntry.StatementText = dr["StatementText"].ToString();
                        }
                        else
                        {
                            myobMoneySpendEntry.StatementText = string.Empty;
                        }
                    }
                    // AllocationMemo has a limit of 255 characters.
                    if (dt.Columns.Contains("AllocationMemo"))
                    {
                        if (dr["AllocationMemo"].ToString() != string.Empty)
                        {
                            if (dr["AllocationMemo"].ToString().Length > 255)
                            {
                                if (!isIgnoreAll)
                                {
                                    string message = "This AllocationMemo is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult dlg = CommonUtilities.ShowMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dlg) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(dlg) == "Ignore")
                                        myobMoneySpendEntry.AllocationMemo = dr["AllocationMemo"].ToString();
                                    else if (Convert.ToString(dlg) == "No")
                                        return null;
                                    else if (Convert.ToString(dlg) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        myobMoneySpendEntry.AllocationMemo = dr["AllocationMemo"].ToString();
                                    }
                                }
                                else
                                {
                                    myobMoneySpendEntry.AllocationMemo = dr["AllocationMemo"].ToString();
                                }
                            }
                            else
                                myobMoneySpendEntry.AllocationMemo = dr["AllocationMemo"].ToString();
                        }
                        else
                            myobMoneySpendEntry.AllocationMemo = string.Empty;
                    }
                    // Category has a limit of 15 characters.
                    if (dt.Columns.Contains("Category"))
                    {
                        if (dr["Category"].ToString() != string.Empty)
                        {
                            if (dr["Category"].ToString().Length > 15)
                            {
                                if (!isIgnoreAll)
                                {
                                    string message = "This Category is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult dlg = CommonUtilities.ShowMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dlg) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(dlg) == "Ignore")
                                        myobMoneySpendEntry.Category = dr["Category"].ToString();
                                    else if (Convert.ToString(dlg) == "No")
                                        return null;
                                    else if (Convert.ToString(dlg) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        myobMoneySpendEntry.Category = dr["Category"].ToString();
                                    }
                                }
                                else
                                {
                                    myobMoneySpendEntry.Category = dr["Category"].ToString();
                                }
                            }
                            else
                                myobMoneySpendEntry.Category = dr["Category"].ToString();
                        }
                        else
                        {
                            myobMoneySpendEntry.Category =string.Empty;
                        }
                    }
                    // With a CardID column, a non-empty CardID sets the entry and calls
                    // CreateCustomerByCardId, which queues a card when CUSTOMERS lacks it. An
                    // empty cell gives empty text and no card check. Without the column, the ID is
                    // looked up by name in the else branch.
                    if (dt.Columns.Contains("CardID"))
                    {
                        if (dr["CardID"].ToString() != string.Empty)
                        {
                            if (dr["CardID"].ToString().Length > 15)
                            {
                                if (!isIgnoreAll)
                                {
                                    string message = "This CardID is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult dlg = CommonUtilities.ShowMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dlg) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(dlg) == "Ignore")
                                    {
                                        // An overlong CardID kept by Ignore is also used in full
                                        // for the customer lookup and for the queued card.
                                        CreateCustomerByCardId(dr);
                                        myobMoneySpendEntry.CardID = dr["CardID"].ToString();
                                    }
                                    else if (Convert.ToString(dlg) == "No")
                                        return null;
                                    else if (Convert.ToString(dlg) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        CreateCustomerByCardId(dr);
                                        myobMoneySpendEntry.CardID = dr["CardID"].ToString();
                                    }
                                }
                                else
                                {
                                    CreateCustomerByCardId(dr);
                                    myobMoneySpendEntry.CardID = dr["CardID"].ToString();
                                }
                            }
                            else
                            {
                                // Within 15 characters, the card check runs before the ID is
                                // stored on the entry.
                                CreateCustomerByCardId(dr);
                                myobMoneySpendEntry.CardID = dr["CardID"].ToString();
                            }
                        }
                        else
                        {
                            // An empty CardID gives empty text here; the name lookup in the else
                            // branch runs only when the column is missing.
                            myobMoneySpendEntry.CardID = string.Empty;
                        }
                    }
                    else
                    {
                        // No CardID column, so the card identification of an existing customer
                        // with the row's first and last names is looked up instead.
                        string firstName = string.Empty; string coname = string.Empty;
                        if (dt.Columns.Contains("CoLastName") && dr["CoLastName"] != null)
                        {
                            coname = dr["CoLastName"].ToString();
                        }
                        if (dt.Columns.Contains("FirstName") && dr["FirstName"] != null)
                        {
                            firstName = dr["FirstName"].ToString();
                        }
                        // This lookup is not inside a try, so an exception from it leaves this
                        // method. It reads CUSTOMERS and CARDS, not the IMPORT_CUSTOMER_CARDS rows
                        // queued above for this row.
                        object cmpCnt = MYOBConnection.GetInstance().GetSingleValues(FormatSql("SELECT CARDIDENTIFICATION FROM CARDS WHERE CARDRECORDID = (SELECT CARDRECORDID FROM CUSTOMERS WHERE FIRSTNAME='{0}' AND LASTNAME='{1}')", firstName, coname));
                        if (cmpCnt != null)
                        {
                            // The card identification of the matching customer becomes the entry's
                            // CardID.
                            myobMoneySpendEntry.CardID = cmpCnt.ToString();
                        }
                        else {
                            // A null here differs from the empty text the CardID column gives for
                            // an empty cell.
                            myobMoneySpendEntry.CardID = null;
                        }
                    }
                    // RecordID has a limit of 10 characters.
                    if (dt.Columns.Contains("RecordID"))
                    {
                        if (dr["RecordID"].ToString() != string.Empty)
                        {
                            if (dr["RecordID"].ToString().Length > 10)
                            {
                                if (!isIgnoreAll)
                                {
                                    string message = "This RecordID is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult dlg = CommonUtilities.ShowMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dlg) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(dlg) == "Ignore")
                                        myobMoneySpendEntry.RecordID = dr["RecordID"].ToString();
                                    else if (Convert.ToString(dlg) == "No")
                                        return null;
                                    else if (Convert.ToString(dlg) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        myobMoneySpendEntry.RecordID = dr["RecordID"].ToString();
                                    }
                                }
                                else
                                {
                                    myobMoneySpendEntry.RecordID = dr["RecordID"].ToString();
                                }
                            }
                            else
                                myobMoneySpendEntry.RecordID = dr["RecordID"].ToString();
                        }
                        else
                        {
                            myobMoneySpendEntry.RecordID = string.Empty;
                        }
                    }
                    // DeliveryStatus has a limit of one character, and any single character is
                    // accepted.
                    if (dt.Columns.Contains("DeliveryStatus"))
                    {
                        if (dr["DeliveryStatus"].ToString() != string.Empty)
                        {
                            if (dr["DeliveryStatus"].ToString().Length > 1)
                            {
                                if (!isIgnoreAll)
                                {
                                    string message = "This DeliveryStatus is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult dlg = CommonUtilities.ShowMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dlg) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(dlg) == "Ignore")
                                        myobMoneySpendEntry.DeliveryStatus = dr["DeliveryStatus"].ToString();
                                    else if (Convert.ToString(dlg) == "No")
                                        return null;
                                    else if (Convert.ToString(dlg) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        myobMoneySpendEntry.DeliveryStatus = dr["DeliveryStatus"].ToString();
                                    }
                                }
                                else
                                {
                                    myobMoneySpendEntry.DeliveryStatus = dr["DeliveryStatus"].ToString();
                                }
                            }
                            else
                                myobMoneySpendEntry.DeliveryStatus = dr["DeliveryStatus"].ToString();
                        }
                        else
                        {
                            myobMoneySpendEntry.DeliveryStatus = string.Empty;
                        }
                    }
                    // Reached only when no prompt answer cancelled the row or ended the import.
                    myobMoneySpendCollection.Add(myobMoneySpendEntry);
                }
                else
                    return null;
            }
            // Written only when the loop finishes; a cancel request or a No answer returns null
            // before these lines.
            CommonUtilities.GetInstance().MYOBSkipCount = skipcount;
            CommonUtilities.GetInstance().MYOBSkipCountMessage = skipmeg;
            // Returns the collection even if it is empty, for example when every row was cancelled
            // or fully null. Null comes back only for a cancel request or a No answer.
            return myobMoneySpendCollection;
        }
        #endregion

        #region CalculateExTaxAmount
        /// <summary>
        /// Derives the ex-tax amount from the row's IncTaxAmount and the rate of its TaxCode in
        /// TAXCODES by taking out the tax share r/(100+r) of the inclusive amount. For example, 110
        /// with a rate of 10 gives tax 110 × 10/110 = 10 and a result of 000100.00. When the code
        /// has a non-zero TAXTHRESHOLD, or no rate is found, the raw IncTaxAmount text comes back
        /// unchanged; any exception gives empty text.
        /// </summary>
        public string CalculateExTaxAmount(DataRow drow)
        {
            try
            {
                // nIncTaxRate holds the tax amount taken out of the inclusive amount, not a rate.
                double nIncTaxRate = 0;
                double nExTaxAmtResult=0;
                string exTaxAmt = string.Empty;
                string incTaxAmt = string.Empty;
                object taxRate = null;
                object taxThreshold = null;
                if (drow.Table.Columns.Contains("IncTaxAmount"))
                {
                    incTaxAmt = drow["IncTaxAmount"].ToString();
                }
                if (drow.Table.Columns.Contains("TaxCode"))
                {
                    // An empty TaxCode cell still runs both lookups, with an empty code.
                    object taxCode = drow["TaxCode"].ToString();
                    if (taxCode != null) {
                        string strSQl = FormatSql(@"SELECT TAXPERCENTAGERATE FROM TAXCODES WHERE TAXCODE = '{0}'", taxCode);
                        // The rate and the threshold are fetched by two separate queries on the
                        // same code.
                        taxRate = MYOBConnection.GetInstance().GetSingleValues(strSQl);
                        string strSQl1 = FormatSql(@"SELECT TAXTHRESHOLD FROM TAXCODES WHERE TAXCODE = '{0}'", taxCode);
                        taxThreshold = MYOBConnection.GetInstance().GetSingleValues(strSQl1);
                    }
                }
                if (Convert.ToDouble(taxRate) != 0 || taxRate != null) {
                    // A null threshold also converts to 0, so a code without one is treated like a
                    // zero threshold.
                    if (Convert.ToDouble(taxThreshold) == 0)
                    {
                        // Negative amounts give a negative result that Math.Abs turns positive:
                        // -110 at 10 gives 000100.00.
                        nIncTaxRate = Convert.ToDouble(incTaxAmt) * (Convert.ToDouble(taxRate) / (100 + Convert.ToDouble(taxRate)));
                        nExTaxAmtResult = Convert.ToDouble(incTaxAmt) - nIncTaxRate;
                        // Formatted with the same six-digit pattern as the stored amounts, so the
                        // ex-tax and inclusive amounts line up.
                        exTaxAmt = string.Format("{0:000000.00}", Math.Abs(nExTaxAmtResult));
                    }
                    else
                        exTaxAmt = drow["IncTaxAmount"].ToString();
                }
                else
                    exTaxAmt = drow["IncTaxAmount"].ToString();
                // The raw-text paths return the cell as typed, without the six-digit padding of
                // the computed path. A missing IncTaxAmount column there throws and becomes empty
                // text.
                return exTaxAmt;
            }
            catch { 
                // Any failure, including a missing column or an unparseable amount, returns empty
                // text, which the caller stores as the entry's ExTaxAmount.
                return string.Empty; 
            }
        }
        #endregion

        #endregion
    }
}
