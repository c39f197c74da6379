/*
 * Writes the sales orders in this collection out as pipe-delimited .ism text files under a given
 * folder, and has QBCommonUtilities fetch and format the matching customer and item records.
 * GenerateISISFileFormat writes one OR file per order, each starting with an HD header and holding
 * OR2 item lines, and hands the order's OR1 text to the customer formatter. The two EDI methods
 * write a single OR file for the whole batch, with OR1, OR2 and OR4 lines per order, plus
 * companion RC and IT files that share its time stamp and receive customer and item records. The
 * OUTBOX variant differs only in that it rewrites ship and transaction dates as yyyyMMddHHmmss.
 * File names carry the local time to the second, so two runs in the same second reuse a name.
 */
#region using directives

using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

#endregion

namespace Streams
{
    public partial class QBSalesOrderCollection : Collection<SalesOrderList>
    {
        /// <summary>
        /// Starts as the empty string, and GetXmlFileData returns it unchanged; none of the
        /// generator methods assigns it.
        /// </summary>
        private string XmlFileData = string.Empty;

        /// <summary>
        /// Generate ISISIMS file for Sales Order
        /// </summary>
        /// <param name="clientID"></param>
        /// <param name="filePath"></param>
        /// <param name="QBFileName"></param>
        public List<string> GenerateISISFileFormat(string clientID, string filePath, string QBFileName)
        {
            string fileOutBoundName = string.Empty;
            // Collects one path per order, in collection order; an empty collection returns an
            // empty list and creates no files.
            List<string> arrFileOutBoundNameList = new List<string>();

            // Index of the current order; it appears twice in the file name, so orders written in
            // the same second still get distinct names.
            int count = 0;
            try
            {
                foreach (SalesOrderList so in this)
                {
                    // For the order at index 2 the name is OR2, then the 14-digit local time
                    // stamp, then 2 and .ism, joined to filePath with a backslash.
                    fileOutBoundName = filePath + "\\OR" + count + DateTime.Now.ToString("yyyyMMddHHmmss") + count + ".ism";
                    //Create the Or file
                    if (!File.Exists(fileOutBoundName))
                    {
                        // Either branch leaves an empty file at the path, so a leftover file of
                        // the same name is replaced rather than appended to.
                        FileStream fs = File.Create(fileOutBoundName);
                        fs.Close();
                    }
                    else
                    {
                        File.Delete(fileOutBoundName);
                        FileStream fs = File.Create(fileOutBoundName);
                        fs.Close();
                    }
                    // Opened in append mode on the now-empty file; the header stays buffered until
                    // the writer is closed.
                    StreamWriter w = new StreamWriter(fileOutBoundName, true);

                    w.WriteLine("HD" + "|".ToString() +
                                clientID + "|".ToString() +
                                "OR");

                    // This method never writes this text itself and only passes it to
                    // GenerateISISCustomerFormatNew, so an order with a null CustomerFullName gets
                    // no OR1 text. Every field is followed by a pipe, so the line ends with one,
                    // and null fields become empty text.
                    string ordDetail = "OR1" + "|".ToString() +
                                   so.RefNumber + "|".ToString() +
                                   so.CustomerFullName + "|" +
                                   so.ShipToAdd1 + "|".ToString() +
                                   so.ShipToAdd2 + "|".ToString() +
                                   so.ShipToAdd3 + "|".ToString() +
                                   so.ShipCity + "|".ToString() +
                                   so.ShipState + "|".ToString() +
                                   so.ShipPostalCode + "|".ToString() +
                                   so.ShipCountry + "|".ToString();

                    if (so.CustomerFullName != null)
                    {
                        // Closing flushes the HD line to disk before the file is read back;
                        // without it the read could find an empty file and skip the customer step.
                        w.Close();

                        StreamReader srEmptyCheck = new StreamReader(fileOutBoundName, true);
                        string fileData = srEmptyCheck.ReadToEnd();
                        srEmptyCheck.Close();
                        // The customer is looked up by full name, and the formatter is given the
                        // OR1 text, the customer data, this order's file path and the client ID.
                        if (fileData != string.Empty)
                        {
                            //Start Generating Customer Data
                            string customerXmlFileData = QBCommonUtilities.GetCustomerListByName(QBFileName, so.CustomerFullName);

                            //Generate ISIS customer Format
                            QBCommonUtilities.GenerateISISCustomerFormatNew(ordDetail, customerXmlFileData, fileOutBoundName, clientID);
                        }
                    }
                    if (so.ItemFullName != null)
                    {
                        // Created anew for each order, so deduplication never crosses files: an
                        // item that appears on two orders is fetched for both.
                        HashSet<string> itemsWritten = new HashSet<string>();
                        for (int i = 0; i < so.ItemFullName.Length; i++)
                        {
                            // If there was no customer step, the writer still holds the buffered
                            // header, and closing it here flushes that before the read. Closing a
                            // writer that is already closed does nothing.
                            w.Close();
                            if (so.ItemFullName[i] != null)
                            {

                                StreamReader srEmptyCheck = new StreamReader(fileOutBoundName, true);
                                string fileData = srEmptyCheck.ReadToEnd();
                                srEmptyCheck.Close();
                                if (fileData != string.Empty)
                                {
                                    // Example: RefNumber 1001, item Widget and quantity 5 give
                                    // OR2|1001||Widget|5, and a null quantity leaves the last
                                    // field empty. Quantity is indexed in step with ItemFullName,
                                    // so it needs at least as many entries.
                                    string ordItemDet = "OR2" + "|".ToString() +
                                        so.RefNumber + "|".ToString() +
                                        string.Empty + "|".ToString() +

                                        (so.ItemFullName[i].ToString() != null ?
                                        so.ItemFullName[i].ToString() :
                                        string.Empty) + "|".ToString() +

                                        (so.Quantity[i].HasValue ?
                                        so.Quantity[i].ToString() :
                                        string.Empty);

                                    // Each item line gets its own short-lived writer that is
                                    // closed at once, so the line is on disk before the item
                                    // formatter, which is handed the same path, runs.
                                    w = new StreamWriter(fileOutBoundName, true);
                                    w.WriteLine(ordItemDet);
                                    w.Close();

                                    // The set holds each item already looked up for this file, so
                                    // an item's record is fetched and written at most once per
                                    // file.
                                    if (itemsWritten.Add(so.ItemFullName[i].ToString()))
                                    {
                                        //Start Generating Item Data
                                        string itemXmlFileData = QBCommonUtilities.GetItemList(QBFileName, so.ItemFullName[i].ToString());
                                        QBCommonUtilities.GenerateISISItemFormat(itemXmlFileData, fileOutBoundName, clientID);

                                    }
                                }
                            }
                        }
                    }



                    // Closes whichever writer w last refers to. The path is recorded even when no
                    // customer or item step ran.
                    w.Close();
                    // Add FileNames in Output FileNamesList
                    arrFileOutBoundNameList.Add(fileOutBoundName);
                    count++;
                }
                return arrFileOutBoundNameList;
            }
            catch (Exception ev)
            {
                // Any failure stops the loop, and files already written stay on disk. The caller
                // receives a new plain Exception that carries only the original message.
                throw new Exception(ev.Message);
            }
        }



        /// <summary>
        /// Generate ISISIMS file for Advanced Sales Order EDI Mode
        /// </summary>
        /// <param name="clientID"></param>
        /// <param name="filePath"></param>
        /// <param name="QBFileName"></param>
        public string GenerateISISFileFormatEDI(string clientID, string filePath, string QBFileName)
        {
            try
            {
                // One OR file for the whole batch, named OR plus the 14-digit time stamp; unlike
                // the per-order method, the name has no index.
                string fileNameOR = filePath + "\\OR" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".ism";
                //Create the Or file
                if (!File.Exists(fileNameOR))
                {
                    // An existing file of that name is replaced, leaving an empty file either way.
                    FileStream fs = File.Create(fileNameOR);
                    fs.Close();
                }
                else
                {
                    File.Delete(fileNameOR);
                    FileStream fs = File.Create(fileNameOR);
                    fs.Close();
                }

                // This writer stays open for the whole loop and buffers every order's OR1, OR2 and
                // OR4 lines until the Close after the loop.
                StreamWriter sw = new StreamWriter(fileNameOR, true);
                sw.WriteLine("HD" + "|".ToString() +
                           clientID + "|".ToString() +
                           "OR");

                // Only the file-name part is rewritten, so a folder whose name contains OR is left
                // alone. The stamp is all digits and the extension is .ism, so only the OR prefix
                // is replaced, giving RC plus the same stamp.
                string fileNameRC = Path.Combine(Path.GetDirectoryName(fileNameOR), Path.GetFileName(fileNameOR).Replace("OR", "RC"));
                // Same derivation, giving IT plus the same stamp for the item file.
                string fileNameIT = Path.Combine(Path.GetDirectoryName(fileNameOR), Path.GetFileName(fileNameOR).Replace("OR", "IT"));
                //Initialize counter
                int counterRC = 0;
                // Each counter stays zero until the first order that needs its file, and that is
                // when the file's HD header is appended.
                int counterIT = 0;
                HashSet<string> itemsWritten = new HashSet<string>();
                foreach (SalesOrderList alpDate in this)
                {

                    // Fields after OR1: A, reference, customer list ID, ship date twice,
                    // transaction ID, transaction date, address fields, note, ship method, PO
                    // number and memo. Dates are written as their default text.
                    sw.WriteLine("OR1" + "|".ToString() +
                                 "A" + "|".ToString() +
                         alpDate.RefNumber + "|".ToString() +
                         alpDate.CustomerListID + "|".ToString() +
                         alpDate.ShipDate + "|".ToString() +
                         alpDate.ShipDate + "|".ToString() +
                         alpDate.TxnID + "|".ToString() +
                         alpDate.TxnDate + "|".ToString() +
                         alpDate.Addr1 + "|".ToString() +
                         alpDate.Addr2 + "|".ToString() +
                         alpDate.City + "|".ToString() +
                         alpDate.State + "|".ToString() +
                         alpDate.PostalCode + "|".ToString() +
                         alpDate.Country + "|".ToString() +
                         alpDate.Note + "|".ToString() +
                         alpDate.ShipMethodFullName + "|" +
                         alpDate.PONumber + "|" +
                         alpDate.Memo
                         );

                    //IFF Constumer List ID is not null
                    if (alpDate.CustomerListID != null)
                    {

                        // The RC file is never cleared and is opened in append mode, so if one
                        // already exists from the same second, the header is added after its
                        // content.
                        if (counterRC == 0)
                        {

                            StreamWriter srRCHeader = new StreamWriter(fileNameRC, true);
                            srRCHeader.WriteLine("HD|" + clientID + "|RC");
                            srRCHeader.Close();
                        }


                        // Reading back the whole RC file provides both the non-empty test and the
                        // text for the duplicate check below; on the first order, the header
                        // written above is what makes the file non-empty.
                        StreamReader srRC = new StreamReader(fileNameRC, true);
                        string fileDataRC = srRC.ReadToEnd();
                        srRC.Close();

                        if (fileDataRC != string.Empty)
                        {

                            // A substring search over the whole file: a list ID whose text appears
                            // anywhere in the RC file, header and other records included, counts
                            // as already written and is not fetched again.
                            if (!fileDataRC.Contains(alpDate.CustomerListID.ToString()))
                            {

                                // Here customers are looked up by list ID, whereas the per-order
                                // method looks them up by full name; the formatter is given the RC
                                // path.
                                string customerXmlFileData = QBCommonUtilities.GetCustomerList(QBFileName, alpDate.CustomerListID);



                                QBCommonUtilities.GenerateISISCustomerFormat
                                    (customerXmlFileData, fileNameRC, clientID);

                            }
                            // Advances only when the read-back text was non-empty; while it stays
                            // zero, the header step above runs again on the next order.
                            counterRC++;
                        }
                    }

                    //Check if item is included
                    if (alpDate.ItemFullName != null)
                    {
                        // The IT header is appended once, before the first order that has an item
                        // list; an IT file left from the same second would be appended to.
                        if (counterIT == 0)
                        {

                            StreamWriter srFileHeader = new StreamWriter(fileNameIT, true);
                            srFileHeader.WriteLine("HD|" + clientID + "|IT");
                            srFileHeader.Close();
                        }
                        //Start generating Item Format
                        for (int i = 0; i < alpDate.ItemFullName.Length; i++)
                        {
                            if (alpDate.ItemFullName[i] != null)
                            {
                                // The IT file is read only to test that it is non-empty; its
                                // content is not otherwise used.
                                StreamReader srIT = new StreamReader(fileNameIT, true);
                                string fileDataIT = srIT.ReadToEnd();
                                srIT.Close();
                                if (fileDataIT != string.Empty)
                                {

                                    // Same layout as the per-order OR2 line with an added A field,
                                    // e.g. OR2|A|1001||Widget|5. It goes to the OR file through
                                    // sw, not to the IT file.
                                    string ordItemDet = "OR2" + "|".ToString() +
                                    "A" +
                                    "|".ToString() +
                                    alpDate.RefNumber + "|".ToString() +
                                    string.Empty + "|".ToString() +
                                    (alpDate.ItemFullName[i].ToString() != null ?
                                    alpDate.ItemFullName[i].ToString() :
                                    string.Empty) + "|".ToString() +
                                    (alpDate.Quantity[i].HasValue ?
                                    alpDate.Quantity[i].ToString() :
                                    string.Empty);

                                    sw.WriteLine(ordItemDet);

                                    // The set holds each item already written to the IT file, so
                                    // an item repeated in this batch is fetched only once.
                                    if (itemsWritten.Add(alpDate.ItemFullName[i].ToString()))
                                    {

                                        string itemXmlFileData = QBCommonUtilities.GetItemList(QBFileName, alpDate.ItemFullName[i].ToString());
                                        QBCommonUtilities.GenerateISISItemFormat(
                                            itemXmlFileData, fileNameIT, clientID);
                                    }
                                }
                            }
                        }
                        // Counts orders whose item list is non-null, even when every entry in it
                        // was null.
                        counterIT++;
                    }
                    // Ends each order with an OR4 line holding A, the reference, two empty fields
                    // and the memo, e.g. OR4|A|1001|||memo text.
                    sw.WriteLine("OR4" + "|".ToString() +
                                 "A" + "|".ToString() +
                                 alpDate.RefNumber + "|".ToString() +
                                 string.Empty + "|".ToString() +
                                 string.Empty + "|".ToString() +
                                 alpDate.Memo);
                }



                // Writes all the buffered OR lines to disk; if an exception is thrown earlier,
                // this Close is never reached.
                sw.Close();

                // Only the OR path is returned; the RC and IT paths are not reported to the
                // caller.
                return fileNameOR;
            }
            catch (Exception ev)
            {
                // Rethrows as a plain Exception with only the message; the RC and IT content
                // written so far stays on disk.
                throw new Exception(ev.Message);
            }
        }

        /// <summary>
        /// Generate ISISIMS file for Advanced Sales Order EDI_OUTBOX Mode
        /// </summary>
        /// <param name="clientID"></param>
        /// <param name="filePath"></param>
        /// <param name="QBFileName"></param>
        public string GenerateISISFileFormatEDI_OUTBOX(string clientID, string filePath, string QBFileName)
        {
            try
            {
                // File naming and setup match the EDI method; the only difference is how the OR1
                // dates are written.
                string fileNameOR = filePath + "\\OR" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".ism";
                //Create the Or file
                if (!File.Exists(fileNameOR))
                {
                    FileStream fs = File.Create(fileNameOR);
                    fs.Close();
                }
                else
                {
                    File.Delete(fileNameOR);
                    FileStream fs = File.Create(fileNameOR);
                    fs.Close();
                }

                StreamWriter sw = new StreamWriter(fileNameOR, true);
                sw.WriteLine("HD" + "|".ToString() +
                           clientID + "|".ToString() +
                           "OR");

                string fileNameRC = Path.Combine(Path.GetDirectoryName(fileNameOR), Path.GetFileName(fileNameOR).Replace("OR", "RC"));
                string fileNameIT = Path.Combine(Path.GetDirectoryName(fileNameOR), Path.GetFileName(fileNameOR).Replace("OR", "IT"));
                //Initialize counter
                int counterRC = 0;
                int counterIT = 0;
                // Shared by all orders in the batch, so each distinct item name reaches the item
                // formatter once.
                HashSet<string> itemsWritten = new HashSet<string>();
                foreach (SalesOrderList alpDate in this)
                {

                    sw.WriteLine("OR1" + "|".ToString() +
                                 "A" + "|".ToString() +
                         alpDate.RefNumber + "|".ToString() +
                         alpDate.CustomerListID + "|".ToString() +
                         Convert.ToDateTime(alpDate.ShipDate).ToString("yyyyMMddHHmmss") + "|".ToString() +
                         Convert.ToDateTime(alpDate.ShipDate).ToString("yyyyMMddHHmmss") + "|".ToString() +
                         alpDate.TxnID + "|".ToString() +
                         Convert.ToDateTime(alpDate.TxnDate).ToString("yyyyMMddHHmmss") + "|".ToString() +
                         alpDate.Addr1 + "|".ToString() +
                         alpDate.Addr2 + "|".ToString() +
                         alpDate.City + "|".ToString() +
                         alpDate.State + "|".ToString() +
                         alpDate.PostalCode + "|".ToString() +
                         alpDate.Country + "|".ToString() +
                         alpDate.Note + "|".ToString() +
                         alpDate.ShipMethodFullName + "|" +
                         alpDate.PONumber + "|" +
                         alpDate.Memo
                         );

                    //IFF Constumer List ID is not null
                    if (alpDate.CustomerListID != null)
                    {

                        if (counterRC == 0)
                        {

                            StreamWriter srRCHeader = new StreamWriter(fileNameRC, true);
                            srRCHeader.WriteLine("HD|" + clientID + "|RC");
                            srRCHeader.Close();
                        }


                        // As in the EDI method, the read-back text serves both as the non-empty
                        // test and as the source for the substring duplicate check on the list ID.
                        StreamReader srRC = new StreamReader(fileNameRC, true);
                        string fileDataRC = srRC.ReadToEnd();
                        srRC.Close();

                        if (fileDataRC != string.Empty)
                        {

                            if (!fileDataRC.Contains(alpDate.CustomerListID.ToString()))
                            {

                                string customerXmlFileData = QBCommonUtilities.GetCustomerList(QBFileName, alpDate.CustomerListID);



                                QBCommonUtilities.GenerateISISCustomerFormat
                                    (customerXmlFileData, fileNameRC, clientID);

                            }
                            counterRC++;
                        }
                    }

                    //Check if item is included
                    if (alpDate.ItemFullName != null)
                    {
                        if (counterIT == 0)
                        {

                            StreamWriter srFileHeader = new StreamWriter(fileNameIT, true);
                            srFileHeader.WriteLine("HD|" + clientID + "|IT");
                            srFileHeader.Close();
                        }
                        //Start generating Item Format
                        for (int i = 0; i < alpDate.ItemFullName.Length; i++)
                        {
                            if (alpDate.ItemFullName[i] != null)
                            {
                                StreamReader srIT = new StreamReader(fileNameIT, true);
                                string fileDataIT = srIT.ReadToEnd();
                                srIT.Close();
                                if (fileDataIT != string.Empty)
                                {

                                    string ordItemDet = "OR2" + "|".ToString() +
                                    "A" +
                                    "|".ToString() +
                                    alpDate.RefNumber + "|".ToString() +
                                    string.Empty + "|".ToString() +
                                    (alpDate.ItemFullName[i].ToString() != null ?
                                    alpDate.ItemFullName[i].ToString() :
                                    string.Empty) + "|".ToString() +
                                    (alpDate.Quantity[i].HasValue ?
                                    alpDate.Quantity[i].ToString() :
                                    string.Empty);

                                    // Item lines go to the OR file; only the item formatter is
                                    // handed the IT path.
                                    sw.WriteLine(ordItemDet);

                                    if (itemsWritten.Add(alpDate.ItemFullName[i].ToString()))
                                    {

                                        string itemXmlFileData = QBCommonUtilities.GetItemList(QBFileName, alpDate.ItemFullName[i].ToString());
                                        QBCommonUtilities.GenerateISISItemFormat(
                                            itemXmlFileData, fileNameIT, clientID);
                                    }
                                }
                            }
                        }
                        counterIT++;
                    }
                    // The OR4 trailer is written for every order, including orders with no
                    // customer and no items.
                    sw.WriteLine("OR4" + "|".ToString() +
                                 "A" + "|".ToString() +
                                 alpDate.RefNumber + "|".ToString() +
                                 string.Empty + "|".ToString() +
                                 string.Empty + "|".ToString() +
                                 alpDate.Memo);
                }



                sw.Close();

                return fileNameOR;
            }
            catch (Exception ev)
            {
                throw new Exception(ev.Message);
            }
        }


        /// <summary>
        /// Get Xml File Data
        /// </summary>
        public string GetXmlFileData()
        {
            return this.XmlFileData;
        }
    }
}
