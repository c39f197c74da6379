/*
 * Turns pipe-delimited order text into IMPORT_ITEM_SALES insert statements and runs them through
 * MYOBConnection. Parse walks the text line by line and hands each line that starts with OS1 or
 * OS2 to ExportToMYOB. ExportToMYOB reads header lines (more than four fields) into the shared
 * singleton's order fields and item lines (three or four fields) into its item fields.
 * AddInvoiceReceiveToMYOb looks up price, tax code, discount and salesperson for each item and
 * grows a multi-row statement, and AddInvoiceReceiveCommentToMYOb adds a consignment note row.
 * Parse closes and runs that statement once a further header has been read, and again at the end
 * of the text. Record data lives on the GetInstance singleton, while counters and pending SQL live
 * in the fields of the object Parse runs on.
 */
using System;
using BriveVel;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Globalization;

namespace MYOBEntities
{
    /// <summary>
    /// Serves both as the record for one order and its current item line and as the holder of the
    /// parsing counters and the SQL being built.
    /// </summary>
    public class InvoiceReceive
    {
        /// <summary>
        /// Lazily created shared instance returned by GetInstance; ExportToMYOB writes every parsed
        /// value into it.
        /// </summary>
        private static InvoiceReceive m_InvoiceReceive;
        /// <summary>
        /// Set from field 2 of a header and replaced by field 14 when that field is present and
        /// non-empty.
        /// </summary>
        private string m_CustomersNumber;
        /// <summary>
        /// Taken from field 2 of a header; it goes into the RecordId column of every row, including
        /// item rows after the first.
        /// </summary>
        private string m_CardId;
        /// <summary>
        /// Holds the date already reformatted to the local short date pattern, or an empty string
        /// when the input date could not be parsed; the sale date below works the same way.
        /// </summary>
        private string m_ShippingDate;
        private string m_SaleDate;
        private string m_CoLastName;
        private string m_AddressLine1;
        private string m_AddressLine2;
        private string m_AddressLine3;
        private string m_AddressLine4;
        private string m_Comment;
        private string m_ShipVia;
        private string m_InvoiceNumber;
        /// <summary>
        /// Reset to 0 for each header and parsed with the invariant culture when field 17 is given.
        /// </summary>
        private double m_FreightIncTaxAmount;
        private string m_ItemNumber;
        private string m_Description;
        /// <summary>
        /// AddInvoiceReceiveToMYOb skips the line while this is 0 and sets it back to 0 after using
        /// it.
        /// </summary>
        private int m_Quantity;
        /// <summary>
        /// Item lines added for the current order; a value of 1 starts a new multi-row statement
        /// and higher values append to it.
        /// </summary>
        private int lineCount;
        private string m_ConsignmentRef;
        private string m_No_of_cartons;
        private string m_No_of_pallets;
        /// <summary>
        /// Multi-row INSERT under construction; its VALUES list stays open until Parse appends the
        /// closing parenthesis just before running it.
        /// </summary>
        string newQuery=string.Empty;
        /// <summary>
        /// Complete single-row INSERT for the order's first item; Parse runs it only when no
        /// multi-row statement is pending.
        /// </summary>
        string strInvoiceReceiveQuery = string.Empty;
        /// <summary>
        /// Headers read since the last flush; once it passes 1, Parse runs the pending statement
        /// before handling the next line and sets it back to 1.
        /// </summary>
        int num;

        public InvoiceReceive()
        {
        }

        //Public Properties
        public string CustomersNumber
        {
            get
            {
                return m_CustomersNumber;
            }
            set
            {
                m_CustomersNumber = value;
            }
        }
        public string CardID
        {
            get
            {
                return m_CardId;
            }
            set
            {
                m_CardId = value;
            }
        }

        public string ShippingDate
        {
            get
            {
                return m_ShippingDate;
            }
            set
            {
                m_ShippingDate = value;
            }
        }

        public string SaleDate
        {
            get
            {
                return m_SaleDate;
            }
            set
            {
                m_SaleDate = value;
            }
        }

        public string CoLastName
        {
            get
            {
                return m_CoLastName;
            }
            set
            {
                m_CoLastName = value;
            }
        }

        public string AddressLine1
        {
            get
            {
                return m_AddressLine1;
            }
            set
            {
                m_AddressLine1 = value;
            }
        }

        public string AddressLine2
        {
            get
            {
                return m_AddressLine2;
            }
            set
            {
                m_AddressLine2 = value;
            }
        }

        public string AddressLine3
        {
            get
            {
                return m_AddressLine3;
            }
            set
            {
                m_AddressLine3 = value;
            }
        }

        public string AddressLine4
        {
            get
            {
                return m_AddressLine4;
            }
            set
            {
                m_AddressLine4 = value;
            }
        }

        public string Comment
        {
            get
            {
                return m_Comment;
            }
            set
            {
                m_Comment = value;
            }
        }

        public string ShipVia
        {
            get
            {
                return m_ShipVia;
            }
            set
            {
                m_ShipVia = value;
            }
        }

        public string ConsignmentRef
        {
            get
            {
                return m_ConsignmentRef;
            }
            set
            {
                m_ConsignmentRef = value;
            }
        }

        public string No_of_cartons
        {
            get
            {
                return m_No_of_cartons;
            }
            set
            {
                m_No_of_cartons = value;
            }
        }

        public string No_of_pallets
        {
            get
            {
                return m_No_of_pallets;
            }
            set
            {
                m_No_of_pallets = value;
            }
        }

        public string InvoiceNumber
        {
            get
            {
                return m_InvoiceNumber;
            }
            set
            {
                m_InvoiceNumber = value;
            }
        }

        public double FreightIncTaxAmount
        {
            get
            {
                return m_FreightIncTaxAmount;
            }
            set
            {
                m_FreightIncTaxAmount = value;
            }
        }

        public string ItemNumber
        {
            get
            {
                return m_ItemNumber;
            }
            set
            {
                m_ItemNumber = value;
            }
        }


        public int Quantity
        {
            get
            {
                return m_Quantity;
            }
            set
            {
                m_Quantity = value;
            }
        }

        public string Description
        {
            get
            {
                return m_Description;
            }
            set
            {
                m_Description = value;
            }
        }

        /// <summary>
        /// Creates the shared instance on the first call and returns that same object afterwards,
        /// so values from one line or order stay on it until overwritten.
        /// </summary>
        public static InvoiceReceive GetInstance()
        {
            if (m_InvoiceReceive == null)
            {
                m_InvoiceReceive = new InvoiceReceive();
            }
            return m_InvoiceReceive;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
        /// it's becomes it''s; null gives an empty string, and any other object goes through
        /// ToString.
        /// </summary>
        private static string EscapeSql(object value)
        {
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Acts only when the record has a non-empty item number and a non-zero quantity; otherwise
        /// nothing changes. It always returns an empty string; its real output is the SQL left in
        /// newQuery and strInvoiceReceiveQuery for Parse to run.
        /// </summary>
        public string AddInvoiceReceiveToMYOb(InvoiceReceive objInvoiceReceive)
        {
            string rtnResult = string.Empty;
            string strSQL =string.Empty;
            string firstLineQuery = string.Empty;
            string query = string.Empty;
            if (objInvoiceReceive.ItemNumber != null && objInvoiceReceive.ItemNumber != string.Empty)
            {
                if (objInvoiceReceive.Quantity != 0)
                {
                    // The line is counted before the lookups, so it is counted even if every
                    // lookup below fails.
                    lineCount = lineCount + 1;
                    query = string.Format("SELECT BaseSellingPrice FROM ITEMS WHERE ITEMNUMBER='{0}'", EscapeSql(objInvoiceReceive.ItemNumber));
                    // Starts at 0 and stays 0 if the query throws, since the exception is
                    // swallowed; a null result is also turned into 0.
                    object value=0;
                    try
                    {
                        value = MYOBEntities.MYOBConnection.GetInstance().GetSingleValues(query);
                    }
                    catch{}
                    if (value == null)
                        value = 0;

                    // Price times quantity, for example a price of 12.50 and a quantity of 4 give
                    // 50.00.
                    decimal lineTotal = Convert.ToDecimal(value) * Convert.ToDecimal(objInvoiceReceive.Quantity);
                    // The tax code is reached through the item's SELLTAXCODEID; a failed or empty
                    // lookup leaves it as an empty string.
                    string taxQuery = string.Format("SELECT T.TAXCODE FROM TAXCODES T JOIN ITEMS I ON I.SELLTAXCODEID = T.TAXCODEID WHERE I.ITEMNUMBER ='{0}'", EscapeSql(objInvoiceReceive.ItemNumber));
                    object objTax=null;
                    try
                    {
                        objTax = MYOBEntities.MYOBConnection.GetInstance().GetSingleValues(taxQuery);
                    }
                    catch{}
                    string taxCode = string.Empty;
                    if (objTax != null)
                    {
                        taxCode = objTax.ToString();
                    }

                    // Discount is read from the sale lines of an existing sale with the same
                    // invoice number; a failed or empty lookup leaves it empty.
                    string strDiscount = string.Format("SELECT Discount FROM ITEMSALELINESALL WHERE SALEID = (SELECT SALEID FROM SALES WHERE INVOICENUMBER='{0}')", EscapeSql(objInvoiceReceive.InvoiceNumber));
                    object objDiscount=null;
                    try
                    {
                        objDiscount = MYOBEntities.MYOBConnection.GetInstance().GetSingleValues(strDiscount);
                    }
                    catch{}

                    string discount = string.Empty;
                    if (objDiscount != null)
                    {
                        discount = objDiscount.ToString();
                    }

                    // First and last names of that sale's salesperson come from CARDS through two
                    // separate lookups, each of which falls back to an empty string.
                    string salesPersonFirstNameQuery = string.Format("SELECT FIRSTNAME FROM CARDS WHERE CARDRECORDID = (SELECT SALESPERSONID FROM SALES WHERE INVOICENUMBER='{0}')", EscapeSql(objInvoiceReceive.InvoiceNumber));
                    object objSalesPersonFirstName=null;
                    try
                    {
                        objSalesPersonFirstName = MYOBEntities.MYOBConnection.GetInstance().GetSingleValues(salesPersonFirstNameQuery);
                    }
                    catch{}
                    string salesPersonFirstName = string.Empty;
                    if (objSalesPersonFirstName != null)
                    {
                        salesPersonFirstName = objSalesPersonFirstName.ToString();
                    }

                    string salesPersonSecondNameQuery = string.Format("SELECT LASTNAME FROM CARDS WHERE CARDRECORDID = (SELECT SALESPERSONID FROM SALES WHERE INVOICENUMBER='{0}')", EscapeSql(objInvoiceReceive.InvoiceNumber));
                    object objSalesPersonLastName=null;
                    try
                    {
                        objSalesPersonLastName = MYOBEntities.MYOBConnection.GetInstance().GetSingleValues(salesPersonSecondNameQuery);
                    }
                    catch{}
                    string salesPersonLastName = string.Empty;
                    if (objSalesPersonLastName != null)
                    {
                        salesPersonLastName = objSalesPersonLastName.ToString();
                    }

                    string invoiceReceiveQuery = "INSERT INTO IMPORT_ITEM_SALES(AddressLine1,AddressLine2,AddressLine3,AddressLine4,InvoiceNumber,SaleDate,CustomersNumber,ShipVia,ItemNumber,Quantity,Description,Comment,SaleStatus,ShippingDate,Inclusive,RecordId,IncTaxPrice,IncTaxTotal,TaxCode,Discount,SalespersonFirstName,SalespersonLastName,FreightIncTaxAmount) VALUES('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}',{9},'{10}','{11}','I','{12}','1','{13}',{14},{15},'{16}','{17}','{18}','{19}','{20}')";

                    // Price and total are written with the invariant culture, so they always use a
                    // decimal point, for example 12.5 and not 12,5.
                    strSQL = string.Format(invoiceReceiveQuery, EscapeSql(objInvoiceReceive.AddressLine1), EscapeSql(objInvoiceReceive.AddressLine2),
                           EscapeSql(objInvoiceReceive.AddressLine3),
                           EscapeSql(objInvoiceReceive.AddressLine4),
                           EscapeSql(objInvoiceReceive.InvoiceNumber), EscapeSql(objInvoiceReceive.SaleDate),
                           EscapeSql(objInvoiceReceive.CustomersNumber), 
                           EscapeSql(objInvoiceReceive.ShipVia),EscapeSql(objInvoiceReceive.ItemNumber),
                           objInvoiceReceive.Quantity.ToString(), EscapeSql(objInvoiceReceive.Description),
                           EscapeSql(objInvoiceReceive.Comment), EscapeSql(objInvoiceReceive.ShippingDate), 
                           EscapeSql(objInvoiceReceive.CardID),Convert.ToString(value, CultureInfo.InvariantCulture),lineTotal.ToString(CultureInfo.InvariantCulture),EscapeSql(taxCode),EscapeSql(discount),
                           EscapeSql(salesPersonFirstName),EscapeSql(salesPersonLastName),objInvoiceReceive.FreightIncTaxAmount);

                    // Same row as strSQL but with an extra opening parenthesis after VALUES. That
                    // list stays open so later rows can be added as ",(...)", and Parse closes it
                    // with ")", giving VALUES((row1),(row2)).
                    firstLineQuery = string.Format("INSERT INTO IMPORT_ITEM_SALES(AddressLine1,AddressLine2,AddressLine3,AddressLine4,InvoiceNumber,SaleDate,CustomersNumber,ShipVia,ItemNumber,Quantity,Description,Comment,SaleStatus,ShippingDate,Inclusive,RecordId,IncTaxPrice,IncTaxTotal,TaxCode,Discount,SalespersonFirstName,SalespersonLastName,FreightIncTaxAmount) VALUES(('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}',{9},'{10}','{11}','I','{12}','1','{13}',{14},{15},'{16}','{17}','{18}','{19}','{20}')",
                             EscapeSql(objInvoiceReceive.AddressLine1), EscapeSql(objInvoiceReceive.AddressLine2),
                             EscapeSql(objInvoiceReceive.AddressLine3), EscapeSql(objInvoiceReceive.AddressLine4),
                             EscapeSql(objInvoiceReceive.InvoiceNumber), EscapeSql(objInvoiceReceive.SaleDate),
                             EscapeSql(objInvoiceReceive.CustomersNumber), 
                             EscapeSql(objInvoiceReceive.ShipVia),
                             EscapeSql(objInvoiceReceive.ItemNumber),
                             objInvoiceReceive.Quantity.ToString(), EscapeSql(objInvoiceReceive.Description),
                             EscapeSql(objInvoiceReceive.Comment), EscapeSql(objInvoiceReceive.ShippingDate),
                             EscapeSql(objInvoiceReceive.CardID),
                             Convert.ToString(value, CultureInfo.InvariantCulture),lineTotal.ToString(CultureInfo.InvariantCulture),EscapeSql(taxCode),EscapeSql(discount),
                             EscapeSql(salesPersonFirstName),EscapeSql(salesPersonLastName),
                             objInvoiceReceive.FreightIncTaxAmount);

                    // The first item of an order starts both statements and replaces whatever they
                    // held before.
                    if (lineCount == 1)
                    {
                        strInvoiceReceiveQuery = strSQL;
                        newQuery = firstLineQuery;

                        // Clearing the item fields keeps a later call from adding the same item
                        // again, such as the call ExportToMYOB makes after reading a header.
                        objInvoiceReceive.ItemNumber = null;
                        objInvoiceReceive.Description = null;
                        objInvoiceReceive.Quantity = 0;
                    }

                    if (lineCount > 1)
                    {
                        // Rows after the first repeat only the invoice number, item, quantity,
                        // description, card ID, pricing, tax, discount, salesperson and freight.
                        // Address, dates, customer, ship via and comment are left empty, and every
                        // value here is quoted.
                        query = string.Format("('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}','I','{12}','1','{13}','{14}','{15}','{16}','{17}','{18}','{19}','{20}')",
                            string.Empty, string.Empty, string.Empty,
                            string.Empty, EscapeSql(objInvoiceReceive.InvoiceNumber),
                            string.Empty, string.Empty, string.Empty,
                            EscapeSql(objInvoiceReceive.ItemNumber),
                            objInvoiceReceive.Quantity.ToString(), EscapeSql(objInvoiceReceive.Description),
                            string.Empty, string.Empty,
                            EscapeSql(objInvoiceReceive.CardID),value.ToString(),lineTotal.ToString(),EscapeSql(taxCode),EscapeSql(discount),
                             EscapeSql(salesPersonFirstName),EscapeSql(salesPersonLastName),objInvoiceReceive.FreightIncTaxAmount);
                        // The leading comma relies on newQuery already holding the first row.
                        newQuery = newQuery + "," + query;

                        objInvoiceReceive.ItemNumber = null;
                        objInvoiceReceive.Description = null;
                        objInvoiceReceive.Quantity = 0;
                    }
                }
            }
            return rtnResult;
        }


        /// <summary>
        /// Adds a note row when any of consignment reference, cartons or pallets is non-empty, and
        /// always returns an empty string. Parse calls it only while newQuery is non-empty, so the
        /// leading comma joins the note onto existing rows.
        /// </summary>
        public string AddInvoiceReceiveCommentToMYOb(InvoiceReceive objInvoiceReceive)
        {
            string strSQL = string.Empty;
            string query = string.Empty;
            string comment = string.Empty;
            if ((objInvoiceReceive.ConsignmentRef != null && objInvoiceReceive.ConsignmentRef != string.Empty ) || 
                (objInvoiceReceive.No_of_cartons != null && objInvoiceReceive.No_of_cartons != string.Empty ) || 
                (objInvoiceReceive.No_of_pallets != null && objInvoiceReceive.No_of_pallets != string.Empty))
            {
                // Missing parts show as empty text; for example, a reference of C1 with 3 cartons
                // and no pallets gives "Consignment Ref:C1 No of cartons:3 No of pallets:".
                comment = "Consignment Ref:" + objInvoiceReceive.ConsignmentRef + " " + 
                          "No of cartons:" + objInvoiceReceive.No_of_cartons  + " " +
                         "No of pallets:" + objInvoiceReceive.No_of_pallets;
                // The note row uses the literal backslash-c as its item number and carries the
                // note text in the Description column; every other column except the invoice
                // number is empty.
                strSQL = string.Format("('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}','I','{12}','1','{13}','{14}','{15}','{16}','{17}','{18}','{19}','{20}')",
                           string.Empty, string.Empty, string.Empty,
                           string.Empty, EscapeSql(objInvoiceReceive.InvoiceNumber),
                           string.Empty, string.Empty, string.Empty,
                           "\\c",
                           string.Empty, EscapeSql(comment),
                           string.Empty, string.Empty,
                           string.Empty, string.Empty, string.Empty,string.Empty,string.Empty,
                           string.Empty,string.Empty,string.Empty);
                newQuery = newQuery + "," + strSQL;

                // The item fields are cleared here as well, in the same way as after an item row.
                objInvoiceReceive.ItemNumber = null;
                objInvoiceReceive.Description = null;
                objInvoiceReceive.Quantity = 0;
            }

            return string.Empty;
        
        }

        /// <summary>
        /// Skips the text up to the first newline, then feeds each following line to ExportToMYOB.
        /// It returns whatever the executed statements return, joined with newlines. Text with no
        /// newline at all is handled as a single line.
        /// </summary>
        public string Parse(string attachmentContent)
        {
            string rtnResult = string.Empty;

            // With no newline, IndexOf gives -1 and index becomes 0, so nothing is skipped.
            int index = attachmentContent.IndexOf("\n") + "\n".Length;

            int indexValue = 0;

            indexValue = attachmentContent.IndexOf("\n", index);

            // The last line may have no trailing newline, so its end is the length of the text.
            indexValue = (indexValue == -1) ? attachmentContent.Length : indexValue;

            InvoiceReceive invoiceReceive = InvoiceReceive.GetInstance();

            // Clears the counters and pending SQL so nothing carries over from an earlier call;
            // record fields on the singleton are not cleared.
            lineCount = 0;
            newQuery = string.Empty;
            strInvoiceReceiveQuery = string.Empty;
            num = 0;

            // This condition never ends the loop in practice; the loop leaves through the break
            // statements once the end of the text is reached.
            while (indexValue <= attachmentContent.Length)
            {
                string strPacketStreams = attachmentContent.Substring(index, indexValue - index);
                // Splitting keeps empty fields, so field positions stay fixed; for example,
                // "OS2|A1|4|" gives four fields with the last one empty.
                string[] strInvoiceReceiveStreams = strPacketStreams.Split(new string[] { "|" }, StringSplitOptions.None);
                // Only lines whose first field is OS1 or OS2 are handled, and any other line is
                // skipped. Whether a line is a header or an item depends on its field count, not
                // on which of the two codes it carries.
                if (strInvoiceReceiveStreams[0].Trim().Equals("OS1") || strInvoiceReceiveStreams[0].Trim().Equals("OS2"))
                {
                    // num passes 1 once a second header has been read since the last flush; the
                    // pending statement is then finished and run before this line is handled.
                    if (num > 1)
                    {
                        if (newQuery != string.Empty)
                        {
                            //Add Comments
                            AddInvoiceReceiveCommentToMYOb(invoiceReceive);
                            // Closes the VALUES list left open by firstLineQuery.
                            newQuery += ")";
                            // Results from the connection are collected as text; an empty result
                            // adds nothing.
                            rtnResult += MYOBConnection.GetInstance().MYOBExecuteNonQuery(newQuery);
                            newQuery = string.Empty;

                            if (rtnResult != string.Empty)
                            {
                                rtnResult += "\n";
                            }
                        }
                        else
                        {
                            // The single-row statement runs only when no multi-row statement is
                            // pending, and it is cleared whether or not it ran.
                            if (strInvoiceReceiveQuery != string.Empty)
                            {
                                rtnResult += MYOBConnection.GetInstance().MYOBExecuteNonQuery(strInvoiceReceiveQuery);
                            }

                            strInvoiceReceiveQuery = string.Empty;

                            if (rtnResult != string.Empty)
                            {
                                rtnResult += "\n";
                            }
                        }
                        // Counts the header just read as the first header of the next flush cycle.
                        num = 1;
                    }
                    ExportToMYOB(strInvoiceReceiveStreams);

                    if (rtnResult != string.Empty)
                    {
                        rtnResult += "\n";
                    }
                }
                // Moves past the newline; when that reaches or passes the end of the text, the
                // last order is flushed and the loop stops.
                index = indexValue + "\n".Length;
                if (index < attachmentContent.Length)
                {
                    indexValue = attachmentContent.IndexOf("\n", index);
                    indexValue = (indexValue == -1) ? attachmentContent.Length : indexValue;
                }
                else
                {
                    // At the end of the text, the note row is added and the statement is closed
                    // and run, just as in the flush above.
                    if (newQuery != string.Empty)
                    {
                        AddInvoiceReceiveCommentToMYOb(invoiceReceive);
                        newQuery += ")";
                        rtnResult += MYOBConnection.GetInstance().MYOBExecuteNonQuery(newQuery);
                        newQuery = string.Empty;

                        if (rtnResult != string.Empty)
                        {
                            rtnResult += "\n";
                        }
                        break;
                    }
                    else
                    {
                        if (strInvoiceReceiveQuery != string.Empty)
                        {
                            rtnResult += MYOBConnection.GetInstance().MYOBExecuteNonQuery(strInvoiceReceiveQuery);
                        }

                        strInvoiceReceiveQuery = string.Empty;

                        if (rtnResult != string.Empty)
                        {
                            rtnResult += "\n";
                        }
                        break;
                    }
                }
            }

            return rtnResult;
        }

        /// <summary>
        /// Reads one split line into the shared record: more than four fields make a header, three
        /// or four fields an item line, and other counts set nothing. It then passes the record to
        /// AddInvoiceReceiveToMYOb; any exception returns an empty string and leaves the fields set
        /// so far in place.
        /// </summary>
        public string ExportToMYOB(string[] InvoiceReceiveStreams)
        {
            try
            {
                string result = string.Empty;
                string logValue = string.Empty;

                string currentRegion = System.Globalization.RegionInfo.CurrentRegion.DisplayName;
                string dateTimeFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;

                string formattedShortDateTime = string.Empty;
                try
                {
                    
                    // Rebuilds the culture's short date pattern with two-digit day and month, for
                    // example "M/d/yyyy" becomes "MM/dd/yyyy". Only parts named d, dd, M, MM, yy or
                    // yyyy are kept. A pattern not separated by "/" (such as "yyyy-MM-dd") matches
                    // no part and leaves the format empty.
                    string[] strFormat = dateTimeFormat.Split(Convert.ToChar("/"));
                    for (int i = 0; i < strFormat.Length;i++ )
                    {
                        switch (strFormat[i])
                        {
                            case "d":
                                {
                                    
                                    formattedShortDateTime = formattedShortDateTime + strFormat[i] + "d/";
                                    break;
                                }
                            case "dd":
                                {
                                    
                                    formattedShortDateTime = formattedShortDateTime + strFormat[i] + "/";
                                    break;
                                }
                            case "M":
                                {
                                    
                                    formattedShortDateTime = formattedShortDateTime  + strFormat[i] + "M/";
                                    break;
                                }
                            case "MM":
                                {
                                    
                                    formattedShortDateTime = formattedShortDateTime  + strFormat[i] + "/";
                                    break;
                                }
                            case "yy":
                            case "yyyy":
                                {
                                    
                                    formattedShortDateTime = formattedShortDateTime  + strFormat[i];
                                    break;
                                }
                        }
                    }
                    
                }
                catch
                {
                    //do nothing
                }

                // Header layout: 1 invoice number, 2 card ID, 3 shipping date, 4 sale date, 6 to 9
                // address lines, 11 comment and 13 ship via; fields 5, 10 and 12 are not read. A
                // header with fewer than 14 fields throws on this indexing, and the outer catch
                // returns an empty string.
                if (InvoiceReceiveStreams.Length > 4)
                {
                    // A new header resets the first-row statement and the item counter but leaves
                    // newQuery, so the previous order's rows stay pending until Parse flushes
                    // them.
                    strInvoiceReceiveQuery = string.Empty;

                    lineCount = 0;
                    num = num + 1;


                    // With auto numbering the invoice number is left null, which EscapeSql writes
                    // as an empty string.
                    if (CommonUtilities.GetInstance().IsAutoNumbering)
                    {
                        GetInstance().InvoiceNumber = null;
                    }
                    else
                    {
                        GetInstance().InvoiceNumber = InvoiceReceiveStreams[1].Trim();
                    }

                    // An empty card ID shows a warning, but parsing continues with the empty
                    // value.
                    if (InvoiceReceiveStreams[2].Trim() == string.Empty)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG083"),
                            "Zed Axis",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                    GetInstance().CardID = InvoiceReceiveStreams[2].Trim();
                    GetInstance().CustomersNumber = InvoiceReceiveStreams[2].Trim();

                    try
                    {
                        // Dates must be exactly yyyyMMddHHmmss, for example 20240131143000. If
                        // parsing fails, the date is left empty.
                        DateTime datetime = DateTime.ParseExact(InvoiceReceiveStreams[3].Trim(), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                        // With an empty format string, ToString uses the general date and time
                        // pattern.
                        GetInstance().ShippingDate = datetime.ToString(formattedShortDateTime);
                    }
                    catch
                    {
                        GetInstance().ShippingDate = string.Empty;
                    }

                    try
                    {
                        DateTime datetime = DateTime.ParseExact(InvoiceReceiveStreams[4].Trim(), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                        GetInstance().SaleDate = datetime.ToString(formattedShortDateTime);
                    }
                    catch
                    {
                        GetInstance().SaleDate = string.Empty;
                    }

                    GetInstance().AddressLine1 = InvoiceReceiveStreams[6].Trim();
                    GetInstance().AddressLine2 = InvoiceReceiveStreams[7].Trim();
                    GetInstance().AddressLine3 = InvoiceReceiveStreams[8].Trim();
                    GetInstance().AddressLine4 = InvoiceReceiveStreams[9].Trim();
                    GetInstance().Comment = InvoiceReceiveStreams[11].Trim();
                    GetInstance().ShipVia = InvoiceReceiveStreams[13].Trim();

                    // Optional trailing fields 14 to 20 are set only when present and non-empty.
                    // Otherwise freight, consignment reference, cartons and pallets stay cleared
                    // for this order.
                    if (InvoiceReceiveStreams.Length > 14)
                    {
                        // The check runs before trimming, so a field of spaces still replaces the
                        // customer number with an empty string.
                        if (InvoiceReceiveStreams[14] != null && InvoiceReceiveStreams[14]!=string.Empty)
                        GetInstance().CustomersNumber = InvoiceReceiveStreams[14].Trim();
                    }

                    GetInstance().FreightIncTaxAmount = 0;
                    // Field 17 must use a decimal point, for example "12.50" gives 12.5. Text that
                    // is not a number throws, and the outer catch then returns before the
                    // consignment fields below are cleared.
                    if (InvoiceReceiveStreams.Length > 17)
                    {
                        if (InvoiceReceiveStreams[17] != null && InvoiceReceiveStreams[17] != string.Empty)
                            GetInstance().FreightIncTaxAmount = Convert.ToDouble(InvoiceReceiveStreams[17].Trim(), CultureInfo.InvariantCulture);
                    }
                    // These are cleared for every header, so consignment details from one order do
                    // not reach the next unless given again.
                    GetInstance().ConsignmentRef = null;
                    GetInstance().No_of_cartons = null;
                    GetInstance().No_of_pallets = null;
                    if (InvoiceReceiveStreams.Length > 18)
                    {
                        if (InvoiceReceiveStreams[18] != null && InvoiceReceiveStreams[18] != string.Empty)
                            GetInstance().ConsignmentRef = InvoiceReceiveStreams[18].Trim();
                    }
                    if (InvoiceReceiveStreams.Length > 19)
                    {
                        if (InvoiceReceiveStreams[19] != null && InvoiceReceiveStreams[19] != string.Empty)
                            GetInstance().No_of_cartons = InvoiceReceiveStreams[19].Trim();
                    }
                    if (InvoiceReceiveStreams.Length > 20)
                    {
                        if (InvoiceReceiveStreams[20] != null && InvoiceReceiveStreams[20] != string.Empty)
                            GetInstance().No_of_pallets = InvoiceReceiveStreams[20].Trim();
                    }
                }

                // Item layout: 1 item number, 2 quantity and an optional 3 description.
                if (InvoiceReceiveStreams.Length == 3 || InvoiceReceiveStreams.Length == 4)
                {
                    // An empty item number shows a warning and is stored as empty, which makes
                    // AddInvoiceReceiveToMYOb skip the line.
                    if (InvoiceReceiveStreams[1].Trim() == string.Empty)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG084"),  
                            "Zed Axis",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                    GetInstance().ItemNumber = InvoiceReceiveStreams[1].Trim();

                    if (InvoiceReceiveStreams[2].Trim() == string.Empty)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG085"), 
                            "Zed Axis",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                    // An empty or non-integer quantity, such as 2.5, makes this throw, so the
                    // outer catch returns and the line is not added. A quantity of 0 parses but is
                    // skipped by AddInvoiceReceiveToMYOb.
                    GetInstance().Quantity = Convert.ToInt32(InvoiceReceiveStreams[2].Trim());


                    // With only three fields the description is not set here and keeps its current
                    // value, which after an added line is the null set by the reset; EscapeSql
                    // writes that null as an empty string.
                    if (InvoiceReceiveStreams.Length > 3)
                    {
                        if (InvoiceReceiveStreams[3] == null)
                        {
                            GetInstance().Description = string.Empty;
                        }
                        else if (InvoiceReceiveStreams[3].Trim() == string.Empty)
                        {
                            GetInstance().Description = string.Empty;
                        }
                        else
                        {
                            // Embedded NUL characters are removed from the description.
                            GetInstance().Description = InvoiceReceiveStreams[3].Trim().Replace("\0", "");
                        }
                    }
                }
                // This also runs for headers, where it normally adds nothing because the item
                // fields are reset after each added line.
                result = AddInvoiceReceiveToMYOb(GetInstance());

                return result;
            }
            catch
            {
                // Any failure above, such as a missing field or a number that cannot be parsed,
                // ends here with an empty string.
                return string.Empty;
            }
        }
    }
}
