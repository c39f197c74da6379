/*
 * Turns the rows of an imported sheet into a MYOBMoneyReceivedCollection of money-received
 * entries. Each mapped column is checked against a length limit or a number or date format, and
 * when a value fails, CommonUtilities.ShowMessage asks the user what to do. While it reads a row's
 * name and card id columns, it queues a customer card in IMPORT_CUSTOMER_CARDS whenever the
 * CUSTOMERS table has no matching customer, and it derives each entry's ex-tax amount from the
 * row's inc-tax amount and its tax code's rate. One shared instance comes from GetInstance and
 * carries isIgnoreAll, the last customer row and the last generated card number between calls;
 * only isIgnoreAll is reset at the start of each import run. Every database call goes through
 * MYOBConnection.GetInstance(), and text taken from the sheet passes through EscapeSqlValues
 * before it is spliced into SQL.
 */
namespace MYOBEntities
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;
    using BriveVel;

    public class MYOBImportMoneyReceived
    {
        /// <summary>
        /// Holds the instance handed out by GetInstance. It is created on the first call and never
        /// cleared, so m_LastCustomerRow and m_LastCardNumber keep their values from one import run
        /// to the next within the same process. A card number generated in one run therefore raises
        /// the starting point for the next run, even if the queued cards of the earlier run never
        /// reached CARDS.
        /// </summary>
        private static MYOBImportMoneyReceived m_MYOBImportMoneyreceived = null;

        /// <summary>
        /// When true, every later length or format check in the run accepts the value as if Ignore
        /// had been chosen, and no dialog appears. Only the Abort answer to a dialog sets it.
        /// ImportMYOBMoneyReceivedData sets it back to false before its first row, so an Abort in
        /// one run does not silence the prompts of the next. An instance made with the public
        /// constructor keeps its own flag, separate from the shared one.
        /// </summary>
        public bool isIgnoreAll = false;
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

        /// <summary>
        /// Builds a date format from the current culture's short date pattern by splitting on "/",
        /// widening day and month to two digits and a two-digit year to four. For example,
        /// "d/M/yyyy" becomes "dd/MM/yyyy". A pattern with another separator, such as "yyyy-MM-dd",
        /// splits into one piece that matches no case, so the result is empty and callers fall back
        /// to their own fixed format.
        /// </summary>
        public string GetMYOBRegionalDateFormat()
        {
            // The pattern is read from the current thread's culture each time the method runs, so
            // a culture change shows up on the next call. For the common M/d/yyyy pattern the
            // pieces are M, d and yyyy, and the loop appends MM/ then dd/ then yyyy, giving
            // MM/dd/yyyy.
            string strMYOBDateFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
            string[] strRegionalsettingArray;
            string strMYOBRegionalSetting = string.Empty;
            try
            {
                // Convert.ToChar on the one-character string gives the slash itself. The pieces
                // are visited in pattern order, so the output keeps the culture's day-month order.
                // A piece such as ddd or MMM, or a whole pattern joined by dots or dashes, matches
                // no case and adds nothing.
                strRegionalsettingArray = strMYOBDateFormat.Split(Convert.ToChar("/"));
                for (int i = 0; i < strRegionalsettingArray.Length; i++)
                {
                    // Each day or month piece appends its two-digit form followed by a slash,
                    // while a year piece appends four y characters and no slash. The cases compare
                    // whole pieces, so the exact spelling in the culture pattern decides whether
                    // anything is added for that piece.
                    switch (strRegionalsettingArray[i])
                    {
                        case "d": strMYOBRegionalSetting = strMYOBRegionalSetting + "dd/";
                            break;
                        case "dd": strMYOBRegionalSetting = strMYOBRegionalSetting + "dd/";
                            break;
                        case "M": strMYOBRegionalSetting = strMYOBRegionalSetting + "MM/";
                            break;
                        case "MM": strMYOBRegionalSetting = strMYOBRegionalSetting + "MM/";
                            break;
                        // A two-digit year in the culture pattern is widened to yyyy. Formatted
                        // dates therefore always show the full year, and ParseExact with this
                        // pattern needs four year digits. Text with a two-digit year fails the
                        // regional parse in ImportMYOBMoneyReceivedData and is left to its
                        // dd/MM/yy fallback.
                        case "yy":
                        case "yyyy":strMYOBRegionalSetting = strMYOBRegionalSetting + "yyyy";
                            break;
                    }
                }
            }
            catch { }            
            return strMYOBRegionalSetting;            
        }       
        
        /// <summary>
        /// This public constructor sits beside GetInstance, so code can also build separate
        /// instances. Each such instance starts with isIgnoreAll false, no last customer row and a
        /// last card number of zero, and shares none of that state with the instance from
        /// GetInstance.
        /// </summary>
        public MYOBImportMoneyReceived()
        { }
        
        /// <summary>
        /// Creates the shared instance the first time it is called and returns that same object on
        /// every later call. The static field is never reset, so the instance and its fields live
        /// for the rest of the process, and every caller of GetInstance sees the same counters and
        /// flag.
        /// </summary>
        public static MYOBImportMoneyReceived GetInstance()
        {

            if (m_MYOBImportMoneyreceived == null)
            {
                m_MYOBImportMoneyreceived = new MYOBImportMoneyReceived();
            }

            return m_MYOBImportMoneyreceived;
        }

        /// <summary>
        /// Doubles every single quote in the text form of each value so the value can sit inside a
        /// quoted SQL literal; for example, it's becomes it''s, which the database reads back as
        /// it's. A null value stays null, and string.Format renders a null argument as empty text,
        /// so it becomes ''. Values that are not strings are turned into text with ToString under
        /// the current culture. The result is an object array, so it binds straight to
        /// string.Format's params argument, with element zero filling {0} and so on.
        /// </summary>
        private static object[] EscapeSqlValues(params object[] values)
        {
            object[] escaped = new object[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                escaped[i] = values[i] == null ? null : values[i].ToString().Replace("'", "''");
            }
            return escaped;
        }

        /// <summary>
        /// Queues a card only when no CUSTOMERS row has exactly this LASTNAME and FIRSTNAME. A
        /// missing column counts as an empty name, so a row with neither column compares both
        /// fields with empty text. The card goes to IMPORT_CUSTOMER_CARDS, not CUSTOMERS, so the
        /// count stays zero for the rest of the run: two different rows with the same names each
        /// queue a card.
        /// </summary>
        public void CreateCustomerByFirstNameLastName(DataRow dr)
        {
            string firstName = string.Empty;
            string lastName = string.Empty;
            // DataRow is compared by reference, so this guard fires only for the very same row
            // object. ImportMYOBMoneyReceivedData calls this method from both its CoLastName block
            // and its FirstName block, and the guard lets the second call for a row return at
            // once. Only the most recent row is remembered, so returning to an earlier row would
            // check it again.
            if (dr == m_LastCustomerRow)
            {
                return;
            }
            // The row is recorded before the query runs. A row whose count or insert throws is
            // therefore still treated as handled, and the FirstName block's later call for that
            // row does nothing.
            m_LastCustomerRow = dr;
            // A DataRow indexer returns DBNull.Value, not null, for an empty cell, and DBNull's
            // text is empty. The null test therefore passes for every column that exists, and an
            // empty cell reads as an empty name.
            if (dr.Table.Columns.Contains("CoLastName") && dr["CoLastName"] != null)
            {
                lastName = dr["CoLastName"].ToString();
            }
            if (dr.Table.Columns.Contains("FirstName") && dr["FirstName"] != null)
            {
                firstName = dr["FirstName"].ToString();
            }
            try
            {
                // Both names are matched exactly after quote doubling. The count is compared as
                // text with 0, so a non-zero count, a null result or an exception from the query
                // leaves the row without a queued card. The outer catch hides any exception.
                object objCount = MYOBConnection.GetInstance().GetSingleValues(string.Format("SELECT COUNT(*) FROM CUSTOMERS WHERE LASTNAME ='{0}' AND FIRSTNAME ='{1}'", EscapeSqlValues(lastName, firstName)));
                if (objCount != null)
                {
                    if (objCount.ToString() == "0")
                    {
                        // These locals are read again from the same columns as firstName and
                        // lastName above and hold the same text. The insert below uses these
                        // copies.
                        string fName = string.Empty;
                        string lName = string.Empty;
                        string cardId = string.Empty;
                        string addressLine1 = string.Empty;
                        string addressLine2 = string.Empty;
                        string addressLine3 = string.Empty;
                        string addressLine4 = string.Empty;
                        string p1 = string.Empty;
                        string p2 = string.Empty;
                        string p3 = string.Empty;
                        string fax = string.Empty;
                        string email = string.Empty;
                        if (dr.Table.Columns.Contains("FirstName") && dr["FirstName"] != null)
                        {
                            fName = dr["FirstName"].ToString();
                        }
                        if (dr.Table.Columns.Contains("CoLastName") && dr["CoLastName"] != null)
                        {
                            lName = dr["CoLastName"].ToString();
                        }
                        // The card id is the sheet's CardId when that is non-empty. Otherwise it
                        // is the last name followed directly by the first name: CoLastName ab and
                        // FirstName cd give abcd, and a row with neither gives an empty id. Unlike
                        // the other Create methods, this method never generates a numbered CUS id
                        // and never touches m_LastCardNumber.
                        if (dr.Table.Columns.Contains("CardId"))
                        {
                            if (dr["CardId"] != null && dr["CardId"].ToString() != string.Empty)
                            {
                                cardId = dr["CardId"].ToString();
                            }
                            else if (dr["CardId"] == null || dr["CardId"].ToString() == string.Empty)
                            {
                                cardId = lName + fName;
                            }
                        }
                        else
                        {
                            cardId = lName + fName;
                        }

                        // The address, phone, fax and email columns are optional. A missing column
                        // leaves empty text, and a present one is copied as is, with no length
                        // check, into the matching Address1 field of the card.
                        if (dr.Table.Columns.Contains("AddressLine1") && dr["AddressLine1"] != null)
                        {
                            addressLine1 = dr["AddressLine1"].ToString();
                        }
                        if (dr.Table.Columns.Contains("AddressLine2") && dr["AddressLine2"] != null)
                        {
                            addressLine2 = dr["AddressLine2"].ToString();
                        }
                        if (dr.Table.Columns.Contains("AddressLine3") && dr["AddressLine3"] != null)
                        {
                            addressLine3 = dr["AddressLine3"].ToString();
                        }
                        if (dr.Table.Columns.Contains("AddressLine4") && dr["AddressLine4"] != null)
                        {
                            addressLine4 = dr["AddressLine4"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Phone1") && dr["Phone1"] != null)
                        {
                            p1 = dr["Phone1"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Phone2") && dr["Phone2"] != null)
                        {
                            p2 = dr["Phone2"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Phone3") && dr["Phone3"] != null)
                        {
                            p3 = dr["Phone3"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Fax") && dr["Fax"] != null)
                        {
                            fax = dr["Fax"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Email") && dr["Email"] != null)
                        {
                            email = dr["Email"].ToString();
                        }
                       
                        // The twelve values are escaped together and fill the placeholders in the
                        // same order as the column list, each as a quoted text literal. The card
                        // lands in IMPORT_CUSTOMER_CARDS, not CUSTOMERS, and nothing here removes
                        // it if the row is later dropped.
                        string query = string.Format("INSERT INTO IMPORT_CUSTOMER_CARDS (CoLastName,FirstName,CardId,Address1AddressLine1,Address1AddressLine2,Address1AddressLine3,Address1AddressLine4,Address1Phone1,Address1Phone2,Address1Phone3,Address1Fax,Address1Email) VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}')", EscapeSqlValues(lName, fName, cardId, addressLine1, addressLine2, addressLine3, addressLine4, p1, p2, p3, fax, email));
                        // The insert runs at once. A failure is hidden by the catch and leaves no
                        // card, and the caller is not told either way.
                        MYOBConnection.GetInstance().MYOBExecuteNonQuery(query);
                    }
                }
            }
            catch { }
        }
      
        /// <summary>
        /// Queues a card by first name, in up to two steps. If no CUSTOMERS row has this FIRSTNAME,
        /// it queues a card at once. If one or more do and CoLastName is non-empty, it queues a
        /// card only when no customer has both names. Otherwise nothing happens. FirstName is read
        /// without a column check, so a table without that column throws, and the outer catch ends
        /// the call quietly. Unlike CreateCustomerByFirstNameLastName, it has no same-row guard.
        /// </summary>
        public void CreateCustomerByFirstName(DataRow dr)
        {
            try
            {
                object objCount = MYOBConnection.GetInstance().GetSingleValues(string.Format("SELECT COUNT(*) FROM CUSTOMERS WHERE FIRSTNAME ='{0}'", EscapeSqlValues(dr["FirstName"].ToString())));
                if (objCount != null)
                {
                    if (objCount.ToString() == "0")
                    {
                        string fName = string.Empty;
                        string lName = string.Empty;
                        string cardId = string.Empty;
                        string addressLine1 = string.Empty;
                        string addressLine2 = string.Empty;
                        string addressLine3 = string.Empty;
                        string addressLine4 = string.Empty;
                        string p1 = string.Empty;
                        string p2 = string.Empty;
                        string p3 = string.Empty;
                        string fax = string.Empty;
                        string email = string.Empty;
                        if (dr.Table.Columns.Contains("FirstName") && dr["FirstName"] != null)
                        {
                            fName = dr["FirstName"].ToString();
                        }
                        if (dr.Table.Columns.Contains("CoLastName") && dr["CoLastName"] != null)
                        {
                            lName = dr["CoLastName"].ToString();
                        }
                        // A non-empty sheet CardId is kept. An empty CardId, or no CardId column
                        // at all, leads to an id generated from the highest customer card in
                        // CARDS. The two generating blocks that follow run the same steps and must
                        // change together.
                        if (dr.Table.Columns.Contains("CardId"))
                        {
                            if (dr["CardId"] != null && dr["CardId"].ToString() != string.Empty)
                            {
                                cardId = dr["CardId"].ToString();
                            }
                            else if (dr["CardId"] == null || dr["CardId"].ToString() == string.Empty)
                            {
                                // MAX on CARDIDENTIFICATION compares text. The six-digit padding
                                // below keeps CUS ids in numeric order under that comparison,
                                // since CUS000100 sorts above CUS000099. An id that sorts above
                                // every CUS id, such as one starting with a letter after C, is
                                // returned instead and fails the number conversion. A null result
                                // leaves the card id empty.
                                object objId = MYOBConnection.GetInstance().GetSingleValues("SELECT MAX(CARDIDENTIFICATION) FROM CARDS WHERE CARDTYPEID = 'C'");
                                if (objId != null)
                                {
                                    try
                                    {
                                        // Every CUS is removed and the rest is converted to an
                                        // int. cardId is assigned before the conversion, so when
                                        // the conversion throws, the inner catch leaves cardId
                                        // holding the stripped text. The insert then uses that
                                        // text, and m_LastCardNumber is unchanged.
                                        cardId = objId.ToString().Replace("CUS", string.Empty);
                                        // New cards wait in IMPORT_CUSTOMER_CARDS, so MAX over
                                        // CARDS does not move during a run; taking the larger of
                                        // that value and m_LastCardNumber keeps the numbers
                                        // climbing. If CUS000041 is the highest id in CARDS and
                                        // m_LastCardNumber is 0, id becomes 42 and is stored. The
                                        // next card in the run starts from max(41, 42) and gets
                                        // 43.
                                        int id = Math.Max(Convert.ToInt32(cardId), m_LastCardNumber);
                                        id = id + 1;
                                        m_LastCardNumber = id;
                                        string cardid = string.Empty;
                                        // The number is padded with zeros to six digits after CUS:
                                        // 7 gives CUS000007, 42 gives CUS000042 and 123456 gives
                                        // CUS123456. A number of 1,000,000 or more, or below zero,
                                        // falls to the last case. That case appends the current
                                        // millisecond, 0 to 999, with no padding, while
                                        // m_LastCardNumber keeps the large number.
                                        if (id >= 0 && id < 10)
                                            cardid = "CUS00000" + id.ToString();
                                        else if (id >= 10 && id < 100)
                                            cardid = "CUS0000" + id.ToString();
                                        else if (id >= 100 && id < 1000)
                                            cardid = "CUS000" + id.ToString();
                                        else if (id >= 1000 && id < 10000)
                                            cardid = "CUS00" + id.ToString();
                                        else if (id >= 10000 && id < 100000)
                                            cardid = "CUS0" + id.ToString();
                                        else if (id >= 100000 && id < 1000000)
                                            cardid = "CUS" + id.ToString();
                                        else
                                            cardid = "CUS" + System.DateTime.Now.Millisecond;

                                        // cardId takes the padded id only when every step above
                                        // succeeded; a failed conversion skips this assignment.
                                        cardId = cardid;
                                    }
                                    catch { }
                                }
                            }
                        }
                        else
                        {
                            // With no CardId column, a generated id is always used. This block
                            // repeats the generation above step for step, including the update of
                            // m_LastCardNumber.
                            object objId = MYOBConnection.GetInstance().GetSingleValues("SELECT MAX(CARDIDENTIFICATION) FROM CARDS WHERE CARDTYPEID = 'C'");
                            if (objId != null)
                            {
                                try
                                {
                                    cardId = objId.ToString().Replace("CUS", string.Empty);
                                    int id = Math.Max(Convert.ToInt32(cardId), m_LastCardNumber);
                                    id = id + 1;
                                    m_LastCardNumber = id;
                                    string cardid = string.Empty;
                                    if (id >= 0 && id < 10)
                                        cardid = "CUS00000" + id.ToString();
                                    else if (id >= 10 && id < 100)
                                        cardid = "CUS0000" + id.ToString();
                                    else if (id >= 100 && id < 1000)
                                        cardid = "CUS000" + id.ToString();
                                    else if (id >= 1000 && id < 10000)
                                        cardid = "CUS00" + id.ToString();
                                    else if (id >= 10000 && id < 100000)
                                        cardid = "CUS0" + id.ToString();
                                    else if (id >= 100000 && id < 1000000)
                                        cardid = "CUS" + id.ToString();
                                    else
                                        cardid = "CUS" + System.DateTime.Now.Millisecond;

                                    cardId = cardid;
                                }
                                catch { }
                            }
                        }

                        // The contact columns are copied as in CreateCustomerByFirstNameLastName.
                        // Reading them comes after the card id has been settled, so a failed id
                        // generation still leaves these fields to fill.
                        if (dr.Table.Columns.Contains("AddressLine1") && dr["AddressLine1"] != null)
                        {
                            addressLine1 = dr["AddressLine1"].ToString();
                        }
                        if (dr.Table.Columns.Contains("AddressLine2") && dr["AddressLine2"] != null)
                        {
                            addressLine2 = dr["AddressLine2"].ToString();
                        }
                        if (dr.Table.Columns.Contains("AddressLine3") && dr["AddressLine3"] != null)
                        {
                            addressLine3 = dr["AddressLine3"].ToString();
                        }
                        if (dr.Table.Columns.Contains("AddressLine4") && dr["AddressLine4"] != null)
                        {
                            addressLine4 = dr["AddressLine4"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Phone1") && dr["Phone1"] != null)
                        {
                            p1 = dr["Phone1"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Phone2") && dr["Phone2"] != null)
                        {
                            p2 = dr["Phone2"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Phone3") && dr["Phone3"] != null)
                        {
                            p3 = dr["Phone3"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Fax") && dr["Fax"] != null)
                        {
                            fax = dr["Fax"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Email") && dr["Email"] != null)
                        {
                            email = dr["Email"].ToString();
                        }
                       

                        // This insert covers a first name that is new to CUSTOMERS. The two-name
                        // case below builds and inserts its own card with the same twelve columns.
                        string query = string.Format("INSERT INTO IMPORT_CUSTOMER_CARDS (CoLastName,FirstName,CardId,Address1AddressLine1,Address1AddressLine2,Address1AddressLine3,Address1AddressLine4,Address1Phone1,Address1Phone2,Address1Phone3,Address1Fax,Address1Email) VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}')", EscapeSqlValues(lName,fName,cardId,addressLine1,addressLine2,addressLine3,addressLine4,p1,p2,p3,fax,email)); 
                        MYOBConnection.GetInstance().MYOBExecuteNonQuery(query);
                    }
                    else if (dr.Table.Columns.Contains("CoLastName") && dr["CoLastName"] != null && dr["CoLastName"].ToString() != string.Empty)
                    {
                        string lastName = dr["CoLastName"].ToString();
                        // This count matches both names exactly. A known first name with a new
                        // last name therefore still queues a card: if FirstName cd is known but no
                        // customer pairs it with CoLastName ab, the count is 0.
                        object objLastName = MYOBConnection.GetInstance().GetSingleValues(string.Format("SELECT COUNT(*) FROM CUSTOMERS WHERE LASTNAME ='{0}' AND FIRSTNAME ='{1}'", EscapeSqlValues(lastName, dr["FirstName"].ToString())));
                        if (objLastName != null)
                        {
                            if (objLastName.ToString() == "0")
                            {
                                string fName = string.Empty;
                                string lName = string.Empty;
                                string cardId = string.Empty;
                                string addressLine1 = string.Empty;
                                string addressLine2 = string.Empty;
                                string addressLine3 = string.Empty;
                                string addressLine4 = string.Empty;
                                string p1 = string.Empty;
                                string p2 = string.Empty;
                                string p3 = string.Empty;
                                string fax = string.Empty;
                                string email = string.Empty;
                                if (dr.Table.Columns.Contains("FirstName") && dr["FirstName"] != null)
                                {
                                    fName = dr["FirstName"].ToString();
                                }
                                if (dr.Table.Columns.Contains("CoLastName") && dr["CoLastName"] != null)
                                {
                                    lName = dr["CoLastName"].ToString();
                                }
                                // The card id rules repeat those of the first step: the sheet
                                // CardId when it is non-empty, otherwise the next generated CUS
                                // number.
                                if (dr.Table.Columns.Contains("CardId"))
                                {
                                    if (dr["CardId"] != null && dr["CardId"].ToString() != string.Empty)
                                    {
                                        cardId = dr["CardId"].ToString();
                                    }
                                    else if (dr["CardId"] == null || dr["CardId"].ToString() == string.Empty)
                                    {
                                        // This draw shares m_LastCardNumber with every other
                                        // generating block of the instance. Cards queued by
                                        // different methods in one run therefore number upward in
                                        // a single series.
                                        object objId = MYOBConnection.GetInstance().GetSingleValues("SELECT MAX(CARDIDENTIFICATION) FROM CARDS WHERE CARDTYPEID = 'C'");
                                        if (objId != null)
                                        {
                                            try
                                            {
                                                cardId = objId.ToString().Replace("CUS", string.Empty);
                                                int id = Math.Max(Convert.ToInt32(cardId), m_LastCardNumber);
                                                id = id + 1;
                                                m_LastCardNumber = id;
                                                string cardid = string.Empty;
                                                if (id >= 0 && id < 10)
                                                    cardid = "CUS00000" + id.ToString();
                                                else if (id >= 10 && id < 100)
                                                    cardid = "CUS0000" + id.ToString();
                                                else if (id >= 100 && id < 1000)
                                                    cardid = "CUS000" + id.ToString();
                                                else if (id >= 1000 && id < 10000)
                                                    cardid = "CUS00" + id.ToString();
                                                else if (id >= 10000 && id < 100000)
                                                    cardid = "CUS0" + id.ToString();
                                                else if (id >= 100000 && id < 1000000)
                                                    cardid = "CUS" + id.ToString();
                                                else
                                                    cardid = "CUS" + System.DateTime.Now.Millisecond;

                                                cardId = cardid;
                                            }
                                            catch { }
                                        }
                                    }
                                }
                                else
                                {
                                    object objId = MYOBConnection.GetInstance().GetSingleValues("SELECT MAX(CARDIDENTIFICATION) FROM CARDS WHERE CARDTYPEID = 'C'");
                                    if (objId != null)
                                    {
                                        try
                                        {
                                            cardId = objId.ToString().Replace("CUS", string.Empty);
                                            int id = Math.Max(Convert.ToInt32(cardId), m_LastCardNumber);
                                            id = id + 1;
                                            m_LastCardNumber = id;
                                            string cardid = string.Empty;
                                            if (id >= 0 && id < 10)
                                                cardid = "CUS00000" + id.ToString();
                                            else if (id >= 10 && id < 100)
                                                cardid = "CUS0000" + id.ToString();
                                            else if (id >= 100 && id < 1000)
                                                cardid = "CUS000" + id.ToString();
                                            else if (id >= 1000 && id < 10000)
                                                cardid = "CUS00" + id.ToString();
                                            else if (id >= 10000 && id < 100000)
                                                cardid = "CUS0" + id.ToString();
                                            else if (id >= 100000 && id < 1000000)
                                                cardid = "CUS" + id.ToString();
                                            else
                                                cardid = "CUS" + System.DateTime.Now.Millisecond;

                                            cardId = cardid;
                                        }
                                        catch { }
                                    }
                                }
                                if (dr.Table.Columns.Contains("AddressLine1") && dr["AddressLine1"] != null)
                                {
                                    addressLine1 = dr["AddressLine1"].ToString();
                                }
                                if (dr.Table.Columns.Contains("AddressLine2") && dr["AddressLine2"] != null)
                                {
                                    addressLine2 = dr["AddressLine2"].ToString();
                                }
                                if (dr.Table.Columns.Contains("AddressLine3") && dr["AddressLine3"] != null)
                                {
                                    addressLine3 = dr["AddressLine3"].ToString();
                                }
                                if (dr.Table.Columns.Contains("AddressLine4") && dr["AddressLine4"] != null)
                                {
                                    addressLine4 = dr["AddressLine4"].ToString();
                                }
                                if (dr.Table.Columns.Contains("Phone1") && dr["Phone1"] != null)
                                {
                                    p1 = dr["Phone1"].ToString();
                                }
                                if (dr.Table.Columns.Contains("Phone2") && dr["Phone2"] != null)
                                {
                                    p2 = dr["Phone2"].ToString();
                                }
                                if (dr.Table.Columns.Contains("Phone3") && dr["Phone3"] != null)
                                {
                                    p3 = dr["Phone3"].ToString();
                                }
                                if (dr.Table.Columns.Contains("Fax") && dr["Fax"] != null)
                                {
                                    fax = dr["Fax"].ToString();
                                }
                                if (dr.Table.Columns.Contains("Email") && dr["Email"] != null)
                                {
                                    email = dr["Email"].ToString();
                                }
                                               

                                string query = string.Format("INSERT INTO IMPORT_CUSTOMER_CARDS (CoLastName,FirstName,CardId,Address1AddressLine1,Address1AddressLine2,Address1AddressLine3,Address1AddressLine4,Address1Phone1,Address1Phone2,Address1Phone3,Address1Fax,Address1Email) VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}')", EscapeSqlValues(lName, fName, cardId, addressLine1, addressLine2, addressLine3, addressLine4, p1, p2, p3, fax, email)); 
                                MYOBConnection.GetInstance().MYOBExecuteNonQuery(query);
                            }

                        }
                    }                
                }
            }
            catch { }
        }

        /// <summary>
        /// Queues a card when no CUSTOMERS row has this LASTNAME, whatever the first name is. Once
        /// any customer has the last name, nothing is queued, even for a new first name. CoLastName
        /// is read without a column check, so a table without it throws, and the outer catch ends
        /// the call quietly. Card ids and contact fields follow the same rules as in
        /// CreateCustomerByFirstName.
        /// </summary>
        public void CreateCustomerByLastName(DataRow dr)
        {
            try
            {
                object objCount = MYOBConnection.GetInstance().GetSingleValues(string.Format("SELECT COUNT(*) FROM CUSTOMERS WHERE LASTNAME ='{0}'", EscapeSqlValues(dr["CoLastName"].ToString())));
                if (objCount != null)
                {
                    if (objCount.ToString() == "0")
                    {
                        string fName = string.Empty;
                        string lName = string.Empty;
                        string cardId = string.Empty;
                        string addressLine1 = string.Empty;
                        string addressLine2 = string.Empty;
                        string addressLine3 = string.Empty;
                        string addressLine4 = string.Empty;
                        string p1 = string.Empty;
                        string p2 = string.Empty;
                        string p3 = string.Empty;
                        string fax = string.Empty;
                        string email = string.Empty;
                        if (dr.Table.Columns.Contains("FirstName") && dr["FirstName"] != null)
                        {
                            fName = dr["FirstName"].ToString();
                        }
                        if (dr.Table.Columns.Contains("CoLastName") && dr["CoLastName"] != null)
                        {
                            lName = dr["CoLastName"].ToString();
                        }
                        // As elsewhere, a non-empty sheet CardId wins over a generated one. An id
                        // is generated whether the column is empty or absent, and the draw
                        // advances m_LastCardNumber.
                        if (dr.Table.Columns.Contains("CardId"))
                        {
                            if (dr["CardId"] != null && dr["CardId"].ToString() != string.Empty)
                            {
                                cardId = dr["CardId"].ToString();
                            }
                            else if (dr["CardId"] == null || dr["CardId"].ToString() == string.Empty)
                            {                                
                                object objId = MYOBConnection.GetInstance().GetSingleValues("SELECT MAX(CARDIDENTIFICATION) FROM CARDS WHERE CARDTYPEID = 'C'");
                                if (objId != null)
                                {
                                    try
                                    {
                                        cardId = objId.ToString().Replace("CUS", string.Empty);
                                        int id = Math.Max(Convert.ToInt32(cardId), m_LastCardNumber);
                                        id = id + 1;
                                        m_LastCardNumber = id;
                                        string cardid = string.Empty;
                                        if (id >= 0 && id < 10)
                                            cardid = "CUS00000" + id.ToString();
                                        else if (id >= 10 && id < 100)
                                            cardid = "CUS0000" + id.ToString();
                                        else if (id >= 100 && id < 1000)
                                            cardid = "CUS000" + id.ToString();
                                        else if (id >= 1000 && id < 10000)
                                            cardid = "CUS00" + id.ToString();
                                        else if (id >= 10000 && id < 100000)
                                            cardid = "CUS0" + id.ToString();
                                        else if (id >= 100000 && id < 1000000)
                                            cardid = "CUS" + id.ToString();
                                        else
                                            cardid = "CUS" + System.DateTime.Now.Millisecond;

                                        cardId = cardid;
                                    }
                                    catch { }
                                }
                            }
                        }
                        else
                        {
                            object objId = MYOBConnection.GetInstance().GetSingleValues("SELECT MAX(CARDIDENTIFICATION) FROM CARDS WHERE CARDTYPEID = 'C'");
                            if (objId != null)
                            {
                                try
                                {
                                    cardId = objId.ToString().Replace("CUS", string.Empty);
                                    int id = Math.Max(Convert.ToInt32(cardId), m_LastCardNumber);
                                    id = id + 1;
                                    m_LastCardNumber = id;
                                    string cardid = string.Empty;
                                    if (id >= 0 && id < 10)
                                        cardid = "CUS00000" + id.ToString();
                                    else if (id >= 10 && id < 100)
                                        cardid = "CUS0000" + id.ToString();
                                    else if (id >= 100 && id < 1000)
                                        cardid = "CUS000" + id.ToString();
                                    else if (id >= 1000 && id < 10000)
                                        cardid = "CUS00" + id.ToString();
                                    else if (id >= 10000 && id < 100000)
                                        cardid = "CUS0" + id.ToString();
                                    else if (id >= 100000 && id < 1000000)
                                        cardid = "CUS" + id.ToString();
                                    else
                                        cardid = "CUS" + System.DateTime.Now.Millisecond;

                                    cardId = cardid;
                                }
                                catch { }
                            }
                        }

                        if (dr.Table.Columns.Contains("AddressLine1") && dr["AddressLine1"] != null)
                        {
                            addressLine1 = dr["AddressLine1"].ToString();
                        }
                        if (dr.Table.Columns.Contains("AddressLine2") && dr["AddressLine2"] != null)
                        {
                            addressLine2 = dr["AddressLine2"].ToString();
                        }
                        if (dr.Table.Columns.Contains("AddressLine3") && dr["AddressLine3"] != null)
                        {
                            addressLine3 = dr["AddressLine3"].ToString();
                        }
                        if (dr.Table.Columns.Contains("AddressLine4") && dr["AddressLine4"] != null)
                        {
                            addressLine4 = dr["AddressLine4"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Phone1") && dr["Phone1"] != null)
                        {
                            p1 = dr["Phone1"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Phone2") && dr["Phone2"] != null)
                        {
                            p2 = dr["Phone2"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Phone3") && dr["Phone3"] != null)
                        {
                            p3 = dr["Phone3"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Fax") && dr["Fax"] != null)
                        {
                            fax = dr["Fax"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Email") && dr["Email"] != null)
                        {
                            email = dr["Email"].ToString();
                        }
                       
                        // The insert is the last step. Any failure before it, in the count, in
                        // reading the row or in id generation outside its inner catch, leaves
                        // nothing queued.
                        string query = string.Format("INSERT INTO IMPORT_CUSTOMER_CARDS (CoLastName,FirstName,CardId,Address1AddressLine1,Address1AddressLine2,Address1AddressLine3,Address1AddressLine4,Address1Phone1,Address1Phone2,Address1Phone3,Address1Fax,Address1Email) VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}')", EscapeSqlValues(lName, fName, cardId, addressLine1, addressLine2, addressLine3, addressLine4, p1, p2, p3, fax, email));
                        MYOBConnection.GetInstance().MYOBExecuteNonQuery(query);
                    }
                }
            }
            catch { }

        }       

        /// <summary>
        /// Adds a card when no customer's card identification equals the sheet's CardID. The sheet value
        /// is used as the new card id unchanged.
        /// </summary>
        public void CreateCustomerByCardId(DataRow dr)
        {
            try
            {
                // The subquery finds the card records whose CARDIDENTIFICATION equals the sheet
                // text, and the count asks whether any customer owns one of them. CardID is read
                // without a column check, so a missing column throws, and the outer catch ends the
                // call.
                object objCount = MYOBConnection.GetInstance().GetSingleValues(string.Format("SELECT Count(*) FROM CUSTOMERS WHERE CARDRECORDID IN (SELECT CARDRECORDID FROM CARDS WHERE CARDIDENTIFICATION ='{0}')", EscapeSqlValues(dr["CardID"].ToString())));
                if (objCount != null)
                {
                    if (objCount.ToString() == "0")
                    {
                        string fName = string.Empty;
                        string lName = string.Empty;
                        // The sheet text becomes the card id unchanged. There is no CUS generation
                        // and no change to m_LastCardNumber, and an over-long id accepted at the
                        // CardID prompt is queued as it stands.
                        string cardId = dr["CardID"].ToString();
                        string addressLine1 = string.Empty;
                        string addressLine2 = string.Empty;
                        string addressLine3 = string.Empty;
                        string addressLine4 = string.Empty;
                        string p1 = string.Empty;
                        string p2 = string.Empty;
                        string p3 = string.Empty;
                        string fax = string.Empty;
                        string email = string.Empty;

                        if (dr.Table.Columns.Contains("FirstName") && dr["FirstName"] != null)
                        {
                            fName = dr["FirstName"].ToString();
                        }
                        if (dr.Table.Columns.Contains("CoLastName") && dr["CoLastName"] != null)
                        {
                            lName = dr["CoLastName"].ToString();
                        }
                        if (dr.Table.Columns.Contains("AddressLine1") && dr["AddressLine1"] != null)
                        {
                            addressLine1 = dr["AddressLine1"].ToString();
                        }
                        if (dr.Table.Columns.Contains("AddressLine2") && dr["AddressLine2"] != null)
                        {
                            addressLine2 = dr["AddressLine2"].ToString();
                        }
                        if (dr.Table.Columns.Contains("AddressLine3") && dr["AddressLine3"] != null)
                        {
                            addressLine3 = dr["AddressLine3"].ToString();
                        }
                        if (dr.Table.Columns.Contains("AddressLine4") && dr["AddressLine4"] != null)
                        {
                            addressLine4 = dr["AddressLine4"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Phone1") && dr["Phone1"] != null)
                        {
                            p1 = dr["Phone1"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Phone2") && dr["Phone2"] != null)
                        {
                            p2 = dr["Phone2"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Phone3") && dr["Phone3"] != null)
                        {
                            p3 = dr["Phone3"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Fax") && dr["Fax"] != null)
                        {
                            fax = dr["Fax"].ToString();
                        }
                        if (dr.Table.Columns.Contains("Email") && dr["Email"] != null)
                        {
                            email = dr["Email"].ToString();
                        }                        

                        // Two rows with the same CardID both see a count of 0, because the first
                        // card waits in IMPORT_CUSTOMER_CARDS, so both queue a card. This method
                        // has no same-row or same-id guard.
                        string query = string.Format("INSERT INTO IMPORT_CUSTOMER_CARDS (CoLastName,FirstName,CardId,Address1AddressLine1,Address1AddressLine2,Address1AddressLine3,Address1AddressLine4,Address1Phone1,Address1Phone2,Address1Phone3,Address1Fax,Address1Email) VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}')", EscapeSqlValues(lName, fName, cardId, addressLine1, addressLine2, addressLine3, addressLine4, p1, p2, p3, fax, email));
                        MYOBConnection.GetInstance().MYOBExecuteNonQuery(query);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Builds one entry per accepted row, in table order, and returns the collection. It
        /// returns null instead when the user answers No to any prompt or when the background
        /// worker is asked to cancel, and the entries built so far are then discarded. An entry
        /// field is set only when its column is in the table, so absent columns leave the entry's
        /// own defaults. Customer cards queued while reading a row stay queued whatever happens to
        /// the row.
        /// </summary>
        public MYOBMoneyReceivedCollection ImportMYOBMoneyReceivedData(DataTable dt,bool isSkip)
        {
            MYOBMoneyReceivedCollection MYOBMoneyReceivedEntryCollection = new MYOBMoneyReceivedCollection();
            // Cleared at the start so that an Abort answered in an earlier run does not carry over
            // and silence this run's prompts.
            isIgnoreAll = false;
            // Starts at 1 and is raised as each row's status text is built. This happens before
            // the empty-row check, so empty and dropped rows are counted too.
            int intValidationCount = 1;
            int skipCount = 0;           
            string errorLogMessage = string.Empty;

            // The running main form is looked up by name among the open forms and cast to
            // TransactionImporter.TransactionImporter. This method needs that form open, because
            // its background worker serves both the cancel check and the progress reports.
            TransactionImporter.TransactionImporter mainform = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];

            BackgroundWorker bkWorker = mainform.backgroundWorkerProcessLoader;
            foreach (DataRow dr in dt.Rows)
            {
                // Cancellation is checked once per row, before any work on that row. Once it is
                // requested, the next row's turn returns null and everything collected is dropped,
                // though cards already queued stay in IMPORT_CUSTOMER_CARDS.
                if (!bkWorker.CancellationPending)
                {
                    // Each row waits 100 milliseconds before it is checked, so 200 rows take at
                    // least 20 seconds. The progress report carries 0 percent; the row counter
                    // itself travels through CommonUtilities.ValidateRowCount.
                    System.Threading.Thread.Sleep(100);
                    bkWorker.ReportProgress(0);
                    // For the third row of twenty, the text reads Validating row 3 of 20.... The
                    // total is the full row count, empty rows included.
                    CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + intValidationCount++ + " of " + dt.Rows.Count + "...";

                    int cnt = 0;
                    bool isEmptyRow = false;
                    try
                    {
                        // Counts the cells that hold DBNull. isEmptyRow ends up reflecting only
                        // the last column, so the skip below also needs cnt to equal the column
                        // count. With three columns all null, cnt reaches 3 and the row is
                        // skipped; one non-null cell keeps cnt at 2, and the row is read. A cell
                        // holding empty text is not DBNull, so it stops the skip.
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            isEmptyRow = dr.IsNull(dt.Columns[i]);
                            if (isEmptyRow)
                            {
                                cnt++;
                                if (cnt != dt.Columns.Count)
                                    isEmptyRow = false;
                            }
                        }
                        // An all-null row is skipped with continue: it gets no entry, no prompt
                        // and no card, yet it was already counted in the status text.
                        if (isEmptyRow && cnt == dt.Columns.Count)
                            continue;
                    }
                    catch { }

                    // dtCheck and strdate are shared by the ReceiptDate and ExpiryDate blocks, and
                    // each block overwrites them before use. dtCheck serves only as the out target
                    // of TryParse.
                    DateTime dtCheck = new DateTime();
                    string strdate = string.Empty;

                    // A fresh entry is made for each row. Every field block below writes into it,
                    // and it joins the collection only if no prompt drops the row.
                    MYOBMoneyReceivedEntry MYOBMoneyReceivedEntryData = new MYOBMoneyReceivedEntry();

                    // Every length-checked column follows this pattern. Empty text stores empty
                    // text, and text within the limit, here five characters, is stored. Longer
                    // text opens a dialog while isIgnoreAll is false. Cancel drops the row with
                    // continue, Ignore keeps the value, No ends the whole import with null, and
                    // Abort keeps the value and sets isIgnoreAll so later checks pass silently.
                    // Any other answer stores nothing for the field, and the row goes on.
                    if (dt.Columns.Contains("DepositAccount"))
                    {
                        if (dr["DepositAccount"].ToString() != string.Empty)
                        {
                            if (dr["DepositAccount"].ToString().Length > 5)
                            {
                                // The dialog appears only while isIgnoreAll is false. After an
                                // Abort, the else path below stores over-long values straight away
                                // for the rest of the run.
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This DepositAccount is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    // The DialogResult is compared through its enum name, so each
                                    // branch matches one button. Which buttons the dialog offers
                                    // is decided inside ShowMessage.
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        MYOBMoneyReceivedEntryData.DepositAccount = dr["DepositAccount"].ToString();
                                    }

                                    else if (Convert.ToString(result) == "No")
                                    {
                                        // No abandons the whole import. The method returns null,
                                        // the entries built so far are lost and the skip values
                                        // are not written, though any cards already queued remain.
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        MYOBMoneyReceivedEntryData.DepositAccount = dr["DepositAccount"].ToString();
                                    }
                                }
                                else
                                {
                                    MYOBMoneyReceivedEntryData.DepositAccount = dr["DepositAccount"].ToString();
                                }
                            }
                            else
                            {
                                MYOBMoneyReceivedEntryData.DepositAccount = dr["DepositAccount"].ToString();
                            }
                        }
                        else
                        {
                            MYOBMoneyReceivedEntryData.DepositAccount = string.Empty;
                        }                       
                    }
                    // TransactionID follows the common pattern with a limit of eight characters. A
                    // nine-character value opens the dialog, and an eight-character one is stored
                    // without it.
                    if (dt.Columns.Contains("TransactionID"))
                    {
                        if (dr["TransactionID"].ToString() != string.Empty)
                        {
                            if (dr["TransactionID"].ToString().Length > 8)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This TransactionID is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        MYOBMoneyReceivedEntryData.TransactionID = dr["TransactionID"].ToString();
                                    }

                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        MYOBMoneyReceivedEntryData.TransactionID = dr["TransactionID"].ToString();
                                    }
                                }
                                else
                                {
                                    MYOBMoneyReceivedEntryData.TransactionID = dr["TransactionID"].ToString();
                                }
                            }
                            else
                            {
                                MYOBMoneyReceivedEntryData.TransactionID = dr["TransactionID"].ToString();
                            }
                        }
                        else
                        {
                            MYOBMoneyReceivedEntryData.TransactionID = string.Empty;
                        }                       
                    }

                    // ReceiptDate stores empty text for <None> and for empty cells. Other text is
                    // tried first against the current culture, then against the regional pattern,
                    // then against dd/MM/yy. The dialog appears only when all three fail, and a
                    // value accepted there is stored as the raw sheet text.
                    if (dt.Columns.Contains("ReceiptDate"))
                    {
                        if (dr["ReceiptDate"].ToString() != "<None>" && dr["ReceiptDate"].ToString() != string.Empty)
                        {
                            // The regional pattern is rebuilt for each row. It is empty when the
                            // culture pattern does not split on slashes.
                            string regionaldateformat = GetMYOBRegionalDateFormat();
                            strdate = dr["ReceiptDate"].ToString();
                            // TryParse uses the current culture. When it succeeds, the text goes
                            // to the final else, where it is parsed again and reformatted.
                            if (!DateTime.TryParse(strdate, out dtCheck))
                            {
                                DateTime parsedDate = new DateTime();
                                bool parsed = false;
                                try
                                {
                                    // ParseExact with the invariant culture needs the text to fit
                                    // the regional pattern exactly, including a four-digit year.
                                    // An empty regional pattern makes ParseExact throw, and the
                                    // catch turns that into a failed parse.
                                    parsedDate = DateTime.ParseExact(strdate, regionaldateformat, System.Globalization.CultureInfo.InvariantCulture);
                                    parsed = true;
                                }
                                catch
                                {
                                    parsed = false;
                                }
                                if (parsed == false) //Some other dateformat
                                {
                                    try
                                    {
                                        // This fallback reads the day first and a two-digit year.
                                        // Text the culture rejects, as when the culture puts the
                                        // month first and the sheet has a day above 12 in front,
                                        // can still be read here, and it is then written out in
                                        // the regional pattern.
                                        parsedDate = DateTime.ParseExact(strdate, "dd/MM/yy", System.Globalization.CultureInfo.InvariantCulture);
                                        parsed = true;
                                    }
                                    catch
                                    {
                                        parsed = false;
                                    }
                                    if (parsed == false)
                                    {
                                        // Reached only when all three parses fail. Ignore and
                                        // Abort keep the sheet text unchanged, so the stored date
                                        // is not reformatted.
                                        if (isIgnoreAll == false)
                                        {
                                            string strMessage = "This ReceiptDate (" + strdate + ") is not valid for this mapping.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                            System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                MYOBMoneyReceivedEntryData.ReceiptDate = dr["ReceiptDate"].ToString();
                                            }

                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                MYOBMoneyReceivedEntryData.ReceiptDate = dr["ReceiptDate"].ToString();
                                            }
                                        }
                                        else
                                        {
                                            MYOBMoneyReceivedEntryData.ReceiptDate = dr["ReceiptDate"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        // A successful fallback parse is written in the regional
                                        // pattern, or as dd/MM/yyyy when that pattern is empty.
                                        // Every reformatted date therefore has a four-digit year.
                                        if (regionaldateformat != string.Empty)
                                            MYOBMoneyReceivedEntryData.ReceiptDate = parsedDate.ToString(regionaldateformat);
                                        else
                                            MYOBMoneyReceivedEntryData.ReceiptDate = parsedDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                else
                                {
                                    // This branch follows a successful parse with the regional
                                    // pattern, so parsedDate already holds the parsed date.
                                    if (regionaldateformat != string.Empty)
                                        MYOBMoneyReceivedEntryData.ReceiptDate = parsedDate.ToString(regionaldateformat);
                                    else
                                        MYOBMoneyReceivedEntryData.ReceiptDate = parsedDate.ToString("dd/MM/yyyy");
                                }
                            }
                            else
                            {
                                // Convert.ToDateTime uses the same current culture as TryParse, so
                                // it succeeds wherever TryParse did. The date is then written in
                                // the regional pattern, or as dd/MM/yyyy when that pattern is
                                // empty.
                                if (regionaldateformat != string.Empty)
                                    MYOBMoneyReceivedEntryData.ReceiptDate = Convert.ToDateTime(dr["ReceiptDate"].ToString()).ToString(regionaldateformat);
                                else
                                    MYOBMoneyReceivedEntryData.ReceiptDate = Convert.ToDateTime(dr["ReceiptDate"].ToString()).ToString("dd/MM/yyyy");
                            }
                        }
                        else
                        {
                            MYOBMoneyReceivedEntryData.ReceiptDate = string.Empty;
                        }                        
                    }
                    // CoLastName has a 50-character limit. In every path that keeps the value, the
                    // customer card is queued first and the name stored after; a Cancel here drops
                    // the row before any card is queued. The queuing runs at once, so a Cancel on
                    // a later field, or a later No, drops the entry but leaves the card in
                    // IMPORT_CUSTOMER_CARDS.
                    if (dt.Columns.Contains("CoLastName"))
                    {
                        if (dr["CoLastName"].ToString() != string.Empty)
                        {
                            if (dr["CoLastName"].ToString().Length > 50)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This CoLastName is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        // Ignore queues the card from the full over-long name and
                                        // keeps that name on the entry.
                                        CreateCustomerByFirstNameLastName(dr);
                                        MYOBMoneyReceivedEntryData.CoLastName = dr["CoLastName"].ToString();
                                    }

                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        CreateCustomerByFirstNameLastName(dr);
                                        MYOBMoneyReceivedEntryData.CoLastName = dr["CoLastName"].ToString();
                                    }
                                }
                                else
                                {
                                    CreateCustomerByFirstNameLastName(dr);
                                    MYOBMoneyReceivedEntryData.CoLastName = dr["CoLastName"].ToString();
                                }
                            }
                            else
                            {
                                // A card may be created here or in the FirstName block below;
                                // CreateCustomerByFirstNameLastName queues one card a row at most.
                                CreateCustomerByFirstNameLastName(dr);
                                MYOBMoneyReceivedEntryData.CoLastName = dr["CoLastName"].ToString();
                            }
                        }
                        else
                        {
                            MYOBMoneyReceivedEntryData.CoLastName = string.Empty;
                        }                       
                    }
                    // FirstName has a 20-character limit and queues through the same method. When
                    // the CoLastName block has already run for this row, the same-row guard makes
                    // this call return at once. When CoLastName is absent or empty, this is the
                    // row's first call, and the lookup pairs the first name with an empty last
                    // name. FirstName cd alone then queues a card with card id cd, unless the
                    // sheet has a CardId.
                    if (dt.Columns.Contains("FirstName"))
                    {
                        if (dr["FirstName"].ToString() != string.Empty)
                        {
                            if (dr["FirstName"].ToString().Length > 20)
                            {
                                if (isIgnoreAll==false)
                                {
                                    string strMessage = "This FirstName is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        CreateCustomerByFirstNameLastName(dr);
                                        MYOBMoneyReceivedEntryData.FirstName = dr["FirstName"].ToString();
                                    }

                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        CreateCustomerByFirstNameLastName(dr);
                                        MYOBMoneyReceivedEntryData.FirstName = dr["FirstName"].ToString();
                                    }
                                }
                                else
                                {
                                    CreateCustomerByFirstNameLastName(dr);
                                    MYOBMoneyReceivedEntryData.FirstName = dr["FirstName"].ToString();
                                }

                            }
                            else
                            {
                                CreateCustomerByFirstNameLastName(dr);
                                MYOBMoneyReceivedEntryData.FirstName = dr["FirstName"].ToString();
                            }
                        }
                        else
                        {
                            MYOBMoneyReceivedEntryData.FirstName = string.Empty;
                        }                        
                    }
                    // Memo allows 255 characters, so a 256-character memo opens the dialog.
                    if (dt.Columns.Contains("Memo"))
                    {
                        if (dr["Memo"].ToString() != string.Empty)
                        {
                            if (dr["Memo"].ToString().Length > 255)
                            {
                                if (isIgnoreAll==false)
                                {
                                    string strMessage = "This Memo is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        MYOBMoneyReceivedEntryData.Memo = dr["Memo"].ToString();
                                    }

                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        MYOBMoneyReceivedEntryData.Memo = dr["Memo"].ToString();
                                    }
                                }
                                else
                                {
                                    MYOBMoneyReceivedEntryData.Memo = dr["Memo"].ToString();
                                }

                            }
                            else
                            {
                                MYOBMoneyReceivedEntryData.Memo = dr["Memo"].ToString();
                            }
                        }
                        else
                        {
                            MYOBMoneyReceivedEntryData.Memo = string.Empty;
                        }
                        
                    }
                    // Inclusive allows a single character. Unlike the other text fields, an empty
                    // cell stores 1 rather than empty text, while an absent column leaves the
                    // field unset.
                    if (dt.Columns.Contains("Inclusive"))
                    {
                        if (dr["Inclusive"].ToString() != string.Empty)
                        {
                            if (dr["Inclusive"].ToString().Length > 1)
                            {
                                if (isIgnoreAll==false)
                                {
                                    string strMessage = "This Inclusive is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        MYOBMoneyReceivedEntryData.Inclusive = dr["Inclusive"].ToString();
                                    }

                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        MYOBMoneyReceivedEntryData.Inclusive = dr["Inclusive"].ToString();
                                    }
                                }
                                else
                                {
                                    MYOBMoneyReceivedEntryData.Inclusive = dr["Inclusive"].ToString();
                                }
                            }
                            else
                            {
                                MYOBMoneyReceivedEntryData.Inclusive = dr["Inclusive"].ToString();
                            }
                        }
                        else {
                            MYOBMoneyReceivedEntryData.Inclusive = "1";
                        }                       
                    }
                    // AllocationAccount shares the five-character limit of DepositAccount and is
                    // stored as given, without being matched against any account here.
                    if (dt.Columns.Contains("AllocationAccount"))
                    {
                        if (dr["AllocationAccount"].ToString() != string.Empty)
                        {
                            if (dr["AllocationAccount"].ToString().Length > 5)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This AllocationAccount is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        MYOBMoneyReceivedEntryData.AllocationAccount = dr["AllocationAccount"].ToString();
                                    }

                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        MYOBMoneyReceivedEntryData.AllocationAccount = dr["AllocationAccount"].ToString();
                                    }
                                }
                                else
                                {
                                    MYOBMoneyReceivedEntryData.AllocationAccount = dr["AllocationAccount"].ToString();
                                }
                            }
                            else
                            {
                                MYOBMoneyReceivedEntryData.AllocationAccount = dr["AllocationAccount"].ToString();
                            }
                        }
                        else
                        {
                            MYOBMoneyReceivedEntryData.AllocationAccount = string.Empty;
                        }                        
                    }
                    // The ExTaxAmount column only switches this on; its own cell is never read.
                    // The value is computed from IncTaxAmount and TaxCode before IncTaxAmount is
                    // checked below. An IncTaxAmount that later fails its check, or is accepted at
                    // the prompt, still gave this field whatever CalculateExTaxAmount made of it,
                    // often empty text.
                    if (dt.Columns.Contains("ExTaxAmount"))
                    {                        
                        MYOBMoneyReceivedEntryData.ExTaxAmount = CalculateExTaxAmount(dr);                        
                    }
                    // IncTaxAmount is checked as a number rather than by length. The check uses
                    // decimal.TryParse under the current culture, so the decimal separator must
                    // match that culture.
                    if (dt.Columns.Contains("IncTaxAmount"))
                    {
                        if (dr["IncTaxAmount"].ToString() != string.Empty)
                        {
                            decimal amt;
                            if (!decimal.TryParse(dr["IncTaxAmount"].ToString(), out amt))
                            {                               
                                if (isIgnoreAll == false)
                                {                                   
                                    string strMessage = "This IncTaxAmount ( " + dr["IncTaxAmount"].ToString() + " ) is not valid .If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {                                        
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                       // Ignore keeps the unparseable text as it stands, with no
                                       // padding, so the entry may hold text that is not a number.
                                       MYOBMoneyReceivedEntryData.IncTaxAmount = dr["IncTaxAmount"].ToString();                                            
                                    }
                                    else if (Convert.ToString(result) == "No")
                                    {                              
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {                                       
                                        isIgnoreAll = true;
                                        MYOBMoneyReceivedEntryData.IncTaxAmount = dr["IncTaxAmount"].ToString();                                            
                                    }
                                }
                                else
                                {                                   
                                    MYOBMoneyReceivedEntryData.IncTaxAmount = dr["IncTaxAmount"].ToString();                                                                    
                                }
                            }
                            else
                            {
                                // A parsed amount is stored as its absolute value with six integer
                                // digits and two decimals, so -123.456 becomes 000123.46 and 5
                                // becomes 000005.00. Amounts of a million or more simply show more
                                // digits. The sign is dropped.
                                MYOBMoneyReceivedEntryData.IncTaxAmount = string.Format("{0:000000.00}", Math.Abs(Convert.ToDouble(dr["IncTaxAmount"].ToString())));;
                            }
                        }
                        else
                        {
                            // An empty amount stores 000000.00, a zero in the same padded shape.
                            MYOBMoneyReceivedEntryData.IncTaxAmount = "000000.00";
                        }                       
                    }
                    // Job allows 30 characters and is stored as given; it is not checked against
                    // any job list here.
                    if (dt.Columns.Contains("Job"))
                    {
                        if (dr["Job"].ToString() != string.Empty)
                        {
                            if (dr["Job"].ToString().Length > 30)
                            {
                                if (isIgnoreAll==false)
                                {
                                    string strMessage = "This Job is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        MYOBMoneyReceivedEntryData.Job = dr["Job"].ToString();
                                    }

                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        MYOBMoneyReceivedEntryData.Job = dr["Job"].ToString();
                                    }
                                }
                                else
                                {
                                    MYOBMoneyReceivedEntryData.Job = dr["Job"].ToString();
                                }

                            }
                            else
                            {
                                MYOBMoneyReceivedEntryData.Job = dr["Job"].ToString();
                            }                            
                        }
                        else
                        {
                            MYOBMoneyReceivedEntryData.Job = string.Empty;
                        }
                        
                    }
                    // TaxCode allows three characters. The stored code is the sheet text, and
                    // CalculateExTaxAmount has already looked it up in TAXCODES, whatever its
                    // length.
                    if (dt.Columns.Contains("TaxCode"))
                    {
                        if (dr["TaxCode"].ToString() != string.Empty)
                        {
                            if (dr["TaxCode"].ToString().Length > 3)
                            {
                                if (isIgnoreAll==false)
                                {
                                    string strMessage = "This TaxCode is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        MYOBMoneyReceivedEntryData.TaxCode = dr["TaxCode"].ToString();
                                    }

                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        MYOBMoneyReceivedEntryData.TaxCode = dr["TaxCode"].ToString();
                                    }
                                }
                                else
                                {
                                    MYOBMoneyReceivedEntryData.TaxCode = dr["TaxCode"].ToString();
                                }

                            }
                            else
                            {
                                MYOBMoneyReceivedEntryData.TaxCode = dr["TaxCode"].ToString();
                            }
                        }
                        else
                        {
                            MYOBMoneyReceivedEntryData.TaxCode = string.Empty;
                        }
                        
                    }
                    // CurrencyCode shares the three-character limit and is not compared with any
                    // list of currencies here.
                    if (dt.Columns.Contains("CurrencyCode"))
                    {
                        if (dr["CurrencyCode"].ToString() != string.Empty)
                        {
                            if (dr["CurrencyCode"].ToString().Length > 3)
                            {
                                if (isIgnoreAll==false)
                                {
                                    string strMessage = "This CurrencyCode is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        MYOBMoneyReceivedEntryData.CurrencyCode = dr["CurrencyCode"].ToString();
                                    }

                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        MYOBMoneyReceivedEntryData.CurrencyCode = dr["CurrencyCode"].ToString();
                                    }
                                }
                                else
                                {
                                    MYOBMoneyReceivedEntryData.CurrencyCode = dr["CurrencyCode"].ToString();
                                }
                            }
                            else
                            {
                                MYOBMoneyReceivedEntryData.CurrencyCode = dr["CurrencyCode"].ToString();
                            }
                        }
                        else
                        {
                            MYOBMoneyReceivedEntryData.CurrencyCode = string.Empty;
                        }                        
                    }
                    if (dt.Columns.Contains("ExchangeRate"))
                    {
                        if (dr["ExchangeRate"].ToString() != string.Empty)
                        {
                            decimal amt;
                            // ExchangeRate is checked with decimal.TryParse, like IncTaxAmount,
                            // and unparseable text accepted at the prompt is kept raw.
                            if (!decimal.TryParse(dr["ExchangeRate"].ToString(), out amt))
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ExchangeRate ( " + dr["ExchangeRate"].ToString() + " ) is not valid .If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        MYOBMoneyReceivedEntryData.ExchangeRate = dr["ExchangeRate"].ToString();
                                    }
                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        MYOBMoneyReceivedEntryData.ExchangeRate = dr["ExchangeRate"].ToString();
                                    }
                                }
                                else
                                {
                                    MYOBMoneyReceivedEntryData.ExchangeRate = dr["ExchangeRate"].ToString();
                                }
                            }
                            else
                            {
                                // ExchangeRate is padded like amounts but keeps its extra
                                // decimals. For example, 0.7531 becomes "000000.7531".
                                MYOBMoneyReceivedEntryData.ExchangeRate = string.Format("{0:000000.00##########}", Math.Abs(Convert.ToDouble(dr["ExchangeRate"].ToString())));
                            }
                        }
                        else
                        {
                            // Unlike IncTaxAmount, an empty rate stores empty text, not a padded
                            // zero.
                            MYOBMoneyReceivedEntryData.ExchangeRate = string.Empty;
                        }                        
                    }
                    // PaymentMethod allows 20 characters and is stored as given.
                    if (dt.Columns.Contains("PaymentMethod"))
                    {
                        if (dr["PaymentMethod"].ToString() != string.Empty)
                        {
                            if (dr["PaymentMethod"].ToString().Length > 20)
                            {
                                if (isIgnoreAll==false)
                                {
                                    string strMessage = "This PaymentMethod is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        MYOBMoneyReceivedEntryData.PaymentMethod = dr["PaymentMethod"].ToString();
                                    }

                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        MYOBMoneyReceivedEntryData.PaymentMethod = dr["PaymentMethod"].ToString();
                                    }
                                }
                                else
                                {
                                    MYOBMoneyReceivedEntryData.PaymentMethod = dr["PaymentMethod"].ToString();
                                }
                            }
                            else
                            {
                                MYOBMoneyReceivedEntryData.PaymentMethod = dr["PaymentMethod"].ToString();
                            }
                        }
                        else
                        {
                            MYOBMoneyReceivedEntryData.PaymentMethod = string.Empty;
                        }
                       
                    }
                    // DrawerAccountName allows 32 characters and follows the common prompt
                    // pattern.
                    if (dt.Columns.Contains("DrawerAccountName"))
                    {
                        if (dr["DrawerAccountName"].ToString() != string.Empty)
                        {
                            if (dr["DrawerAccountName"].ToString().Length > 32)
                            {
                                if (isIgnoreAll==false)
                                {
                                    string strMessage = "This DrawerAccountName is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        MYOBMoneyReceivedEntryData.DrawerAccountName = dr["DrawerAccountName"].ToString();
                                    }

                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        MYOBMoneyReceivedEntryData.DrawerAccountName = dr["DrawerAccountName"].ToString();
                                    }
                                }
                                else
                                {
                                    MYOBMoneyReceivedEntryData.DrawerAccountName = dr["DrawerAccountName"].ToString();
                                }

                            }
                            else
                            {
                                MYOBMoneyReceivedEntryData.DrawerAccountName = dr["DrawerAccountName"].ToString();
                            }
                        }
                        else
                        {
                            MYOBMoneyReceivedEntryData.DrawerAccountName = string.Empty;
                        }                        
                    }
                    // DrawerBSB has no length or format check and never prompts; any non-empty
                    // text is stored unchanged.
                    if (dt.Columns.Contains("DrawerBSB"))
                    {
                        if (dr["DrawerBSB"].ToString() != string.Empty)
                        {
                            MYOBMoneyReceivedEntryData.DrawerBSB = dr["DrawerBSB"].ToString();
                        }
                        else
                        {
                            MYOBMoneyReceivedEntryData.DrawerBSB = string.Empty;
                        }                        
                    }
                    // DrawerAccountNumber allows nine characters. The check counts characters, so
                    // spaces or dashes count toward the limit.
                    if (dt.Columns.Contains("DrawerAccountNumber"))
                    {
                        if (dr["DrawerAccountNumber"].ToString() != string.Empty)
                        {
                            if (dr["DrawerAccountNumber"].ToString().Length > 9)
                            {
                                if (isIgnoreAll==false)
                                {
                                    string strMessage = "This DrawerAccountNumber is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        MYOBMoneyReceivedEntryData.DrawerAccountNumber = dr["DrawerAccountNumber"].ToString();
                                    }

                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        MYOBMoneyReceivedEntryData.DrawerAccountNumber = dr["DrawerAccountNumber"].ToString();
                                    }
                                }
                                else
                                {
                                    MYOBMoneyReceivedEntryData.DrawerAccountNumber = dr["DrawerAccountNumber"].ToString();
                                }

                            }
                            else
                            {
                                MYOBMoneyReceivedEntryData.DrawerAccountNumber = dr["DrawerAccountNumber"].ToString();
                            }
                        }
                        else
                        {
                            MYOBMoneyReceivedEntryData.DrawerAccountNumber = string.Empty;
                        }
                        
                    }
                    // DrawerChequeNumber allows 25 characters, as does CardNumber below.
                    if (dt.Columns.Contains("DrawerChequeNumber"))
                    {
                        if (dr["DrawerChequeNumber"].ToString() != string.Empty)
                        {
                            if (dr["DrawerChequeNumber"].ToString().Length > 25)
                            {
                                if (isIgnoreAll==false)
                                {
                                    string strMessage = "This DrawerChequeNumber is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        MYOBMoneyReceivedEntryData.DrawerChequeNumber = dr["DrawerChequeNumber"].ToString();
                                    }

                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        MYOBMoneyReceivedEntryData.DrawerChequeNumber = dr["DrawerChequeNumber"].ToString();
                                    }
                                }
                                else
                                {
                                    MYOBMoneyReceivedEntryData.DrawerChequeNumber = dr["DrawerChequeNumber"].ToString();
                                }

                            }
                            else
                            {
                                MYOBMoneyReceivedEntryData.DrawerChequeNumber = dr["DrawerChequeNumber"].ToString();
                            }
                        }
                        else
                        {
                            MYOBMoneyReceivedEntryData.DrawerChequeNumber = string.Empty;
                        }                        
                    }
                    // CardNumber is checked for length only; its characters are not checked as
                    // digits.
                    if (dt.Columns.Contains("CardNumber"))
                    {
                        if (dr["CardNumber"].ToString() != string.Empty)
                        {
                            if (dr["CardNumber"].ToString().Length > 25)
                            {
                                if (isIgnoreAll==false)
                                {
                                    string strMessage = "This CardNumber is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;

                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        MYOBMoneyReceivedEntryData.CardNumber = dr["CardNumber"].ToString();
                                    }

                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        MYOBMoneyReceivedEntryData.CardNumber = dr["CardNumber"].ToString();
                                    }
                                }
                                else
                                {
                                    MYOBMoneyReceivedEntryData.CardNumber = dr["CardNumber"].ToString();
                                }
                            }
                            else
                            {
                                MYOBMoneyReceivedEntryData.CardNumber = dr["CardNumber"].ToString();
                            }
                        }
                        else
                        {
                            MYOBMoneyReceivedEntryData.CardNumber = string.Empty;
                        }                        
                    }
                    // NameOnCard shares CoLastName's 50-character limit but queues no customer
                    // card.
                    if (dt.Columns.Contains("NameOnCard"))
                    {
                        if (dr["NameOnCard"].ToString() != string.Empty)
                        {
                            if (dr["NameOnCard"].ToString().Length > 50)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This NameOnCard is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;

                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        MYOBMoneyReceivedEntryData.NameOnCard = dr["NameOnCard"].ToString();
                                    }

                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        MYOBMoneyReceivedEntryData.NameOnCard = dr["NameOnCard"].ToString();
                                    }
                                }
                                else
                                {
                                    MYOBMoneyReceivedEntryData.NameOnCard = dr["NameOnCard"].ToString();
                                }

                            }
                            else
                            {
                                MYOBMoneyReceivedEntryData.NameOnCard = dr["NameOnCard"].ToString();
                            }
                        }
                        else
                        {
                            MYOBMoneyReceivedEntryData.NameOnCard = string.Empty;
                        }
                       
                    }
                    // ExpiryDate goes through the same three parse attempts and the same prompt as
                    // ReceiptDate. The one difference is the fallback output pattern used when the
                    // regional pattern is empty: MM/dd/yyyy here, against dd/MM/yyyy for
                    // ReceiptDate.
                    if (dt.Columns.Contains("ExpiryDate"))
                    {
                        if (dr["ExpiryDate"].ToString() != "<None>" && dr["ExpiryDate"].ToString() != string.Empty)
                        {
                            string regionaldateformat = GetMYOBRegionalDateFormat();
                            strdate = dr["ExpiryDate"].ToString();
                            if (!DateTime.TryParse(strdate, out dtCheck))
                            {
                                DateTime parsedDate = new DateTime();
                                bool parsed = false;
                                try
                                {
                                    parsedDate = DateTime.ParseExact(strdate, regionaldateformat, System.Globalization.CultureInfo.InvariantCulture);
                                    parsed = true;
                                }
                                catch
                                {
                                    parsed = false;
                                }
                                if (parsed == false) //Some other dateformat
                                {
                                    try
                                    {
                                        // As for ReceiptDate, this last attempt reads the day
                                        // first, even though this block writes the month first
                                        // when no regional pattern exists.
                                        parsedDate = DateTime.ParseExact(strdate, "dd/MM/yy", System.Globalization.CultureInfo.InvariantCulture);
                                        parsed = true;
                                    }
                                    catch
                                    {
                                        parsed = false;
                                    }
                                    if (parsed == false)
                                    {
                                        if (isIgnoreAll==false)
                                        {
                                            string strMessage = "This ExpiryDate (" + strdate + ") is not valid for this mapping.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                            System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                MYOBMoneyReceivedEntryData.ExpiryDate = dr["ExpiryDate"].ToString();
                                            }

                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                MYOBMoneyReceivedEntryData.ExpiryDate = dr["ExpiryDate"].ToString();
                                            }
                                        }
                                        else
                                        {
                                            MYOBMoneyReceivedEntryData.ExpiryDate = dr["ExpiryDate"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        if (regionaldateformat != string.Empty)
                                            MYOBMoneyReceivedEntryData.ExpiryDate = parsedDate.ToString(regionaldateformat);
                                        else
                                            MYOBMoneyReceivedEntryData.ExpiryDate = parsedDate.ToString("MM/dd/yyyy");
                                    }
                                }
                                else
                                {
                                    if (regionaldateformat != string.Empty)
                                        MYOBMoneyReceivedEntryData.ExpiryDate = parsedDate.ToString(regionaldateformat);
                                    else
                                        MYOBMoneyReceivedEntryData.ExpiryDate = parsedDate.ToString("MM/dd/yyyy");
                                }
                            }
                            else
                            {
                                // Here TryParse succeeded, so the text is read again under the
                                // current culture. It is written month first when no regional
                                // pattern exists.
                                if (regionaldateformat != string.Empty)
                                    MYOBMoneyReceivedEntryData.ExpiryDate = Convert.ToDateTime(dr["ExpiryDate"].ToString()).ToString(regionaldateformat);
                                else
                                    MYOBMoneyReceivedEntryData.ExpiryDate = Convert.ToDateTime(dr["ExpiryDate"].ToString()).ToString("MM/dd/yyyy");
                            }
                        }
                        else
                        {
                            MYOBMoneyReceivedEntryData.ExpiryDate = string.Empty;
                        }                       
                    }
                    // AuthorisationCode, PaymentNotes and AllocationMemo below all allow 255
                    // characters, matching Memo.
                    if (dt.Columns.Contains("AuthorisationCode"))
                    {
                        if (dr["AuthorisationCode"].ToString() != string.Empty)
                        {
                            if (dr["AuthorisationCode"].ToString().Length > 255)
                            {
                                if (isIgnoreAll==false)
                                {
                                    string strMessage = "This AuthorisationCode is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;

                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        MYOBMoneyReceivedEntryData.AuthorisationCode = dr["AuthorisationCode"].ToString();
                                    }

                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        MYOBMoneyReceivedEntryData.AuthorisationCode = dr["AuthorisationCode"].ToString();
                                    }
                                }
                                else
                                {
                                    MYOBMoneyReceivedEntryData.AuthorisationCode = dr["AuthorisationCode"].ToString();
                                }

                            }
                            else
                            {
                                MYOBMoneyReceivedEntryData.AuthorisationCode = dr["AuthorisationCode"].ToString();
                            }
                        }
                        else
                        {
                            MYOBMoneyReceivedEntryData.AuthorisationCode = string.Empty;
                        }
                       
                    }
                    if (dt.Columns.Contains("PaymentNotes"))
                    {
                        if (dr["PaymentNotes"].ToString() != string.Empty)
                        {
                            if (dr["PaymentNotes"].ToString().Length > 255)
                            {
                                if (isIgnoreAll==false)
                                {
                                    string strMessage = "This PaymentNotes is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        MYOBMoneyReceivedEntryData.PaymentNotes = dr["PaymentNotes"].ToString();
                                    }

                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        MYOBMoneyReceivedEntryData.PaymentNotes = dr["PaymentNotes"].ToString();
                                    }
                                }
                                else
                                {
                                    MYOBMoneyReceivedEntryData.PaymentNotes = dr["PaymentNotes"].ToString();
                                }

                            }
                            else
                            {
                                MYOBMoneyReceivedEntryData.PaymentNotes = dr["PaymentNotes"].ToString();
                            }
                        }
                        else
                        {
                            MYOBMoneyReceivedEntryData.PaymentNotes = string.Empty;
                        }
                        
                    }
                    if (dt.Columns.Contains("AllocationMemo"))
                    {
                        if (dr["AllocationMemo"].ToString() != string.Empty)
                        {
                            if (dr["AllocationMemo"].ToString().Length > 255)
                            {
                                if (isIgnoreAll==false)
                                {
                                    string strMessage = "This AllocationMemo is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        MYOBMoneyReceivedEntryData.AllocationMemo = dr["AllocationMemo"].ToString();
                                    }

                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        MYOBMoneyReceivedEntryData.AllocationMemo = dr["AllocationMemo"].ToString();
                                    }
                                }
                                else
                                {
                                    MYOBMoneyReceivedEntryData.AllocationMemo = dr["AllocationMemo"].ToString();
                                }

                            }
                            else
                            {
                                MYOBMoneyReceivedEntryData.AllocationMemo = dr["AllocationMemo"].ToString();
                            }
                        }
                        else
                        {
                            MYOBMoneyReceivedEntryData.AllocationMemo = string.Empty;
                        }

                        
                    }
                    // Category allows 15 characters and is stored as given.
                    if (dt.Columns.Contains("Category"))
                    {
                        if (dr["Category"].ToString() != string.Empty)
                        {
                            if (dr["Category"].ToString().Length > 15)
                            {
                                if (isIgnoreAll==false)
                                {
                                    string strMessage = "This Category is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        MYOBMoneyReceivedEntryData.Category = dr["Category"].ToString();
                                    }

                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        MYOBMoneyReceivedEntryData.Category = dr["Category"].ToString();
                                    }
                                }
                                else
                                {
                                    MYOBMoneyReceivedEntryData.Category = dr["Category"].ToString();
                                }

                            }
                            else
                            {
                                MYOBMoneyReceivedEntryData.Category = dr["Category"].ToString();
                            }
                        }
                        else
                        {
                            MYOBMoneyReceivedEntryData.Category = string.Empty;
                        }
                        
                    }
                    // With a CardID column, a non-empty id has a 15-character limit. In every path
                    // that keeps the id, CreateCustomerByCardId first queues a card for it when no
                    // customer owns it. An empty cell stores empty text and queues nothing.
                    if (dt.Columns.Contains("CardID"))
                    {
                        if (dr["CardID"].ToString() != string.Empty)
                        {
                            if (dr["CardID"].ToString().Length > 15)
                            {
                                if (isIgnoreAll==false)
                                {
                                    string strMessage = "This CardID is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        CreateCustomerByCardId(dr);
                                        MYOBMoneyReceivedEntryData.CardID = dr["CardID"].ToString();
                                    }

                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        CreateCustomerByCardId(dr);
                                        MYOBMoneyReceivedEntryData.CardID = dr["CardID"].ToString();
                                    }
                                }
                                else
                                {
                                    CreateCustomerByCardId(dr);
                                    MYOBMoneyReceivedEntryData.CardID = dr["CardID"].ToString();
                                }

                            }
                            else
                            {
                                CreateCustomerByCardId(dr);
                                MYOBMoneyReceivedEntryData.CardID = dr["CardID"].ToString();
                            }
                        }
                        else
                        {
                            MYOBMoneyReceivedEntryData.CardID = string.Empty;
                        }
                    }
                    else
                    {
                        // Without a CardID column, the id is looked up from the customer whose
                        // first and last names match the row.
                        string firstName = string.Empty;
                        string lastName = string.Empty;
                        // The row indexer returns DBNull for an empty cell, and its text is empty,
                        // so an empty or absent name is matched as empty text.
                        if (dt.Columns.Contains("CoLastName") && dr["CoLastName"] != null)
                        {
                            lastName = dr["CoLastName"].ToString();
                        }
                        if (dt.Columns.Contains("FirstName") && dr["FirstName"] != null)
                        {
                            firstName = dr["FirstName"].ToString();
                        }
                        // The inner select matches CUSTOMERS on both names exactly, and the outer
                        // select returns that customer's card identification. A customer queued
                        // earlier in this run sits in IMPORT_CUSTOMER_CARDS, not CUSTOMERS, so it
                        // is not found here.
                        object objCardId = MYOBConnection.GetInstance().GetSingleValues(string.Format("SELECT CARDIDENTIFICATION FROM CARDS WHERE CARDRECORDID = (SELECT CARDRECORDID FROM CUSTOMERS WHERE FIRSTNAME='{0}' AND LASTNAME='{1}')", EscapeSqlValues(firstName, lastName)));
                        if (objCardId != null)
                        {
                            MYOBMoneyReceivedEntryData.CardID = objCardId.ToString();
                        }
                        else
                        {
                            // No result stores null. This differs from the empty text stored when
                            // a CardID column exists but its cell is empty.
                            MYOBMoneyReceivedEntryData.CardID = null;
                        }
                    }

                    // RecordID allows ten characters and is the last field read, so a Cancel here
                    // drops a row whose card may already be queued.
                    if (dt.Columns.Contains("RecordID"))
                    {
                        if (dr["RecordID"].ToString() != string.Empty)
                        {
                            if (dr["RecordID"].ToString().Length > 10)
                            {
                                if (isIgnoreAll==false)
                                {
                                    string strMessage = "This RecordID is exceeded maximum length of MYOB.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        MYOBMoneyReceivedEntryData.RecordID = dr["RecordID"].ToString();
                                    }

                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        MYOBMoneyReceivedEntryData.RecordID = dr["RecordID"].ToString();
                                    }
                                }
                                else
                                {
                                    MYOBMoneyReceivedEntryData.RecordID = dr["RecordID"].ToString();
                                }
                            }
                            else
                            {
                                MYOBMoneyReceivedEntryData.RecordID = dr["RecordID"].ToString();
                            }
                        }
                        else
                        {
                            MYOBMoneyReceivedEntryData.RecordID = string.Empty;
                        }                        
                    }

                    // Only rows that got through every block without a Cancel reach this point,
                    // and they are added in table order.
                    MYOBMoneyReceivedEntryCollection.Add(MYOBMoneyReceivedEntryData);
                }
                else
                {
                    // A pending cancellation returns null at once. Rows already collected are
                    // dropped, and the skip values are not written.
                    return null;
                }
            }
            // These values reach CommonUtilities only after the last row. Any early return of null
            // leaves whatever an earlier run stored there.
            BriveVel.CommonUtilities.GetInstance().MYOBSkipCount = skipCount;
            BriveVel.CommonUtilities.GetInstance().MYOBSkipCountMessage = errorLogMessage;
            // A table with no rows, or with only empty rows, gives an empty collection rather than
            // null.
            return MYOBMoneyReceivedEntryCollection;
        }


        //Calculate Ex Tax Amount using IncTaxAmount.

        public string CalculateExTaxAmount(System.Data.DataRow drow)
        {
            // Works out the amount before tax by taking the tax share out of the inc-tax amount:
            // share = amount × rate / (100 + rate). The rate comes from TAXCODES, summed over
            // element codes for a code of type C. Any exception, whether from a query, a null type
            // or text that is not a number, returns empty text.
            try
            {
                double taxpercentagerate;
                double extaxamount;
                string exTaxAmount = string.Empty;
                string taxamount = string.Empty;
                object taxRate=null;
                object taxThreshold = null;
                object sCode = null;
                object scId=null;
                object Code=null;
                if (drow.Table.Columns.Contains("IncTaxAmount"))
                {
                    taxamount = drow["IncTaxAmount"].ToString();

                }
                if (drow.Table.Columns.Contains("TaxCode"))
                {                    
                    // ToString never gives null, and an empty cell gives empty text. The check
                    // below therefore always passes, and the lookups run with an empty code when
                    // the cell is empty.
                    Code = drow["TaxCode"].ToString();
                   
                    if (Code != null)
                    {
                        string strCode = string.Format("SELECT TAXCODETYPEID FROM TAXCODES WHERE TAXCODE = '{0}'", EscapeSqlValues(Code));
                        
                        // If this query gives null, the Equals call below throws, and the method
                        // returns empty text.
                        sCode = MYOBConnection.GetInstance().GetSingleValues(strCode);

                        string strTax = string.Format("SELECT TAXTHRESHOLD FROM TAXCODES WHERE TAXCODE = '{0}'", EscapeSqlValues(Code));
                        // The threshold decides below whether the amount is reduced at all.
                        taxThreshold = MYOBConnection.GetInstance().GetSingleValues(strTax);
                     
                        // For type C, the rate is the sum of the TaxPercentageRate of every code
                        // listed as an element of this one in TaxCodeConsolidations; element rates
                        // of 10 and 5 give 15.
                        if (sCode.Equals("C"))
                        {
                            string sCodeId = string.Format("select taxcodeid from taxcodes where taxcode = '{0}'", EscapeSqlValues(Code));
 
                            scId = MYOBConnection.GetInstance().GetSingleValues(sCodeId);

                            // scId comes from the database, not the sheet, and is inserted as a
                            // quoted literal.
                            string str = string.Format("select sum(TaxPercentageRate) from TaxCodeConsolidations t JOIN TaxCodes c ON t.ElementTaxCodeID = c.TaxCodeID where consolidatedTaxcodeId = '{0}'", scId);
                            
                            taxRate = MYOBConnection.GetInstance().GetSingleValues(str);
                        }
                        else
                        {
                            // Any other type takes the code's own TAXPERCENTAGERATE.
                            string strTaxPercentageRate = string.Format("SELECT TAXPERCENTAGERATE FROM TAXCODES WHERE TAXCODE = '{0}'", EscapeSqlValues(Code));
                            taxRate = MYOBConnection.GetInstance().GetSingleValues(strTaxPercentageRate);
                        }
                    }                    
                }
                if (Convert.ToDouble(taxRate) != 0 || taxRate != null)
                {
                    // A zero threshold reduces the amount. Any other threshold returns the sheet's
                    // IncTaxAmount text unchanged and unpadded.
                    if (Convert.ToDouble(taxThreshold) == 0) //TAXTHRESHOLD
                    {
                        // With an amount of 110 and a rate of 10, the share is 110 × 10 / 110 = 10
                        // and the ex-tax amount is 100. A zero rate leaves the amount whole. An
                        // amount of -110 gives -100, which Math.Abs turns into 100.
                        taxpercentagerate = Convert.ToDouble(taxamount) * (Convert.ToDouble(taxRate) / (100 + Convert.ToDouble(taxRate)));
                        extaxamount = Convert.ToDouble(taxamount) - taxpercentagerate;
                        // The format pads to six integer digits and rounds to two decimals, the
                        // same shape used for IncTaxAmount on the entry, so 100 becomes 000100.00.
                        exTaxAmount = string.Format("{0:000000.00}", Math.Abs(extaxamount));
                    }
                    else
                        exTaxAmount = drow["IncTaxAmount"].ToString();
                }
                else
                    exTaxAmount = drow["IncTaxAmount"].ToString();


                return exTaxAmount;

            }
            catch
            {
                // An empty or non-numeric IncTaxAmount with any tax code, a missing IncTaxAmount
                // column or a failed lookup all end here with empty text.
                return string.Empty;
            }
        }
    }
}
