/*
 * Builds outgoing order files from the connected accounting data, sends them to the EDI outbox and
 * handles several form events. SendToISIS loads purchase orders and then sales orders changed
 * since each type's last saved export date, saving a new date after each load. It then empties the
 * output folder and branches on strConnectedSoftware: the "MYOB" branch queries the data source
 * and writes order, party and item streams, and the "QuickBooks" branch calls ExportData to write
 * files from the loaded collections. The collections, file-path fields, ExportToDate and status
 * are shared form state, so ExportData depends on SendToISIS having filled them first.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using System.Management;
using System.Xml;
using MySql.Data;
using Streams;
using BriveVel;
namespace TransactionImporter
{
    public partial class TransactionImporter : Form
    {
        #region Methods

        /// <summary>
        /// Runs the whole export in a fixed order: load and date-stamp purchase orders, then sales
        /// orders, then clear the output folder, then write and send files for the connected
        /// software. A failure to read either last export date returns at once and skips every
        /// later stage. A failure while loading only sets status to false and lets the method go
        /// on.
        /// </summary>
        private void SendToISIS()
        {
            // Supplies ISMFilePath, the one folder where every generated file is written and which
            // is emptied before each run.
            EDI.Constant.StaticMessages staticReference = new EDI.Constant.StaticMessages();
            // status begins true and becomes false only when the purchase order or sales order
            // load throws.
            status = true;

            // The parts are not zero-padded, so 09:05:07 gives "9", ":", "5", ":", "7".
            string[] MyDateTimeComponents ={ DateTime.Now.TimeOfDay.Hours.ToString(), ":",
                                             DateTime.Now.TimeOfDay.Minutes.ToString(),":",
                                             DateTime.Now.TimeOfDay.Seconds.ToString()};

            // Joins the five parts into text such as "9:5:7", which Convert.ToDateTime later reads
            // as 09:05:07 on the date it is placed after.
            string time = MyDateTimeComponents[0].ToString() + MyDateTimeComponents[1].ToString() + MyDateTimeComponents[2].ToString() + MyDateTimeComponents[3].ToString() + MyDateTimeComponents[4].ToString();

            // transactionType is the key for reading and saving the last export date, so this
            // stage's date is stored apart from the sales order date.
            string transactionType = "Purchase Order";

            // Starts at DateTime.MinValue so a value is always set, though a failed read returns
            // before it is used.
            DateTime lastExportDate = DateTime.MinValue;
            string fromSelectedDateTime = string.Empty;
            string toSelectedDateTime = string.Empty;

            try
            {
                // Gives the lower bound of the purchase order range, the point where the previous
                // successful load ended.
                lastExportDate = exportSettings.GetLastExportDate(transactionType);
            }
            catch (Exception ex)
            {
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                // Returning here skips both loads and all file output, not only the purchase order
                // stage.
                return;
            }

            // The picker date in current-culture short form plus the captured time, parsed back
            // below with the same culture.
            fromSelectedDateTime = dateTimePickerFrom.Value.ToShortDateString() + " " + time;
            toSelectedDateTime = dateTimePickerTo.Value.ToShortDateString() + " " + time;

            // These picker-based values are replaced inside the try below, where the range becomes
            // last export date to now.
            DateTime fromDate = Convert.ToDateTime(fromSelectedDateTime);
            DateTime toDate = Convert.ToDateTime(toSelectedDateTime);
            try
            {
                // Today's date plus the time captured at the start, so every stage in this run
                // uses the same end second.
                string selectedDate = DateTime.Now.ToShortDateString() + " " + time;
                // The range begins at the saved date; with DateTime.MinValue nothing is bounded
                // from below.
                fromDate = lastExportDate;
                toDate = Convert.ToDateTime(selectedDate);
                // A new collection each run, so orders from an earlier run are not carried over.
                QBPurchaseOrderColl = new QBPurchaseOrderCollection();
                // The end of the range is passed as text made by toDate.ToString() in the current
                // culture, while the start is passed as a DateTime.
                QBPurchaseOrderColl.ModifiedPopulatePurchaseOrderList(growLabelQBCompanyFile.Text, fromDate, toDate.ToString());
                // xmlFileContent is overwritten by the sales order stage below, so it keeps the
                // purchase order XML only if that stage fails first.
                xmlFileContent = QBPurchaseOrderColl.GetXmlFileData();
                // ExportToDate keeps this end point for the database filter update made after a
                // successful send.
                ExportToDate = toDate;
                // The new date is saved right after the load and before any file is sent, so the
                // next run starts from here whatever happens later.
                exportSettings.SaveLastExportDate(transactionType, ExportToDate);
            }
            catch (COMException ex)
            {
                // A COM failure is logged and the method goes on to sales orders, leaving
                // QBPurchaseOrderColl as far as it got.
                status = false;
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            catch (Exception ex)
            {
                // Any other failure is handled the same way, including a failed date save.
                status = false;
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
            }

            // Resets the shared locals so the sales order stage repeats the purchase order steps
            // with its own key.
            lastExportDate = DateTime.MinValue;
            fromSelectedDateTime = string.Empty;
            toSelectedDateTime = string.Empty;
            // From here the last export date is read and saved under the sales order key.
            transactionType = "Sales Order";

            try
            {
                lastExportDate = exportSettings.GetLastExportDate(transactionType);
            }
            catch (Exception ex)
            {
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                // As above, a failure to read the date stops the method before any output is
                // written.
                return;
            }

            fromSelectedDateTime = dateTimePickerFrom.Value.ToShortDateString() + " " + time;
            toSelectedDateTime = dateTimePickerTo.Value.ToShortDateString() + " " + time;

            fromDate = Convert.ToDateTime(fromSelectedDateTime);
            toDate = Convert.ToDateTime(toSelectedDateTime);
            // Same range rule as purchase orders: from the saved sales order date to today at the
            // captured time.
            try
            {
                string selectedDate = DateTime.Now.ToShortDateString() + " " + time;
                fromDate = lastExportDate;
                toDate = Convert.ToDateTime(selectedDate);
                // A fresh collection, later read by the "QuickBooks" branch for its count and file
                // output.
                QBSalesOrderListColl = new QBSalesOrderCollection();
                QBSalesOrderListColl.ModifiedPopulateSalesOrderList(growLabelQBCompanyFile.Text, fromDate, toDate.ToString());
                // Replaces the purchase order XML in xmlFileContent with sales order XML.
                xmlFileContent = QBSalesOrderListColl.GetXmlFileData();
                ExportToDate = toDate;
                // Saves the sales order end date before any file is sent, as for purchase orders.
                exportSettings.SaveLastExportDate(transactionType, ExportToDate);
            }
            catch (COMException ex)
            {
                status = false;
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            catch (Exception ex)
            {
                status = false;
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
            }

            // Hands the loaded data to the ExportQuickBooksData singleton; other connected
            // software leaves it untouched.
            if (strConnectedSoftware.Equals("QuickBooks"))
            {
                // Cleared first so an empty run does not leave a table from an earlier run.
                BriveVel.ExportQuickBooksData.GetInstance().ExportDataTable = null;

                // When both collections hold rows, the purchase order table set below replaces
                // this one, so the singleton keeps only one table.
                if (QBSalesOrderListColl.Count > 0)
                {
                    DataTable dtSalesOrderdata = new DataTable();
                    dtSalesOrderdata = BriveVel.GenerateExportData.GetInstance().CreateSalesOrderDataTable(QBSalesOrderListColl);
                    BriveVel.ExportQuickBooksData.GetInstance().ExportDataTable = dtSalesOrderdata;
                }

                if (QBPurchaseOrderColl.Count > 0)
                {
                    DataTable dtPurchaseOrder = new DataTable();
                    dtPurchaseOrder = BriveVel.GenerateExportData.GetInstance().CreatePurchaseOrderDataTable(QBPurchaseOrderColl);
                    BriveVel.ExportQuickBooksData.GetInstance().ExportDataTable = dtPurchaseOrder;
                }

                // Receives whichever XML was stored last, normally the sales order XML.
                BriveVel.ExportQuickBooksData.GetInstance().FileXmlData = xmlFileContent;
            }

            try
            {


                // The output folder is created if missing; otherwise every file already in it is
                // deleted so this run's files are the only ones there.
                if (!System.IO.Directory.Exists(staticReference.ISMFilePath))
                {
                    System.IO.Directory.CreateDirectory(staticReference.ISMFilePath);
                }
                else
                {
                    string[] files = Directory.GetFiles(staticReference.ISMFilePath);
                    foreach (string file in files)
                    {
                        try
                        {
                            // A file that cannot be deleted is skipped silently and stays in the
                            // folder.
                            File.Delete(file);
                        }
                        catch
                        {
                        }
                    }
                }

                // One stamp shared by all files and outbox calls in this run. "hh" is the 12-hour
                // hour, so 14:05:07 on 2 March gives "0302020507".
                string dateTimeStamp = DateTime.Now.ToString("MMddhhmmss");

                // The "MYOB" branch builds everything from direct queries and does not use the
                // collections loaded above.
                if (strConnectedSoftware == "MYOB")
                {
                    // The time is captured again so this branch's range ends at the current
                    // second, not the one captured at the start.
                    MyDateTimeComponents = new string[] { DateTime.Now.TimeOfDay.Hours.ToString(), ":",
                                             DateTime.Now.TimeOfDay.Minutes.ToString(),":",
                                             DateTime.Now.TimeOfDay.Seconds.ToString()};

                    time = MyDateTimeComponents[0].ToString() + MyDateTimeComponents[1].ToString() + MyDateTimeComponents[2].ToString() + MyDateTimeComponents[3].ToString() + MyDateTimeComponents[4].ToString();



                    lastExportDate = DateTime.MinValue;
                    try
                    {
                        // Reads the purchase order date again. It is the value just saved by the
                        // load stage above, if that save succeeded.
                        lastExportDate = exportSettings.GetLastExportDate("Purchase Order");
                    }
                    catch (Exception ex)
                    {
                        BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                        BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                        // This return is inside the outer try, so sales orders are also skipped
                        // for this software.
                        return;
                    }

                    fromSelectedDateTime = dateTimePickerFrom.Value.ToShortDateString() + " " + time;
                    toSelectedDateTime = dateTimePickerTo.Value.ToShortDateString() + " " + time;

                    fromDate = Convert.ToDateTime(fromSelectedDateTime);
                    toDate = Convert.ToDateTime(toSelectedDateTime);

                    // The range is again last export date to today at the newly captured time.
                    string selectedDate = DateTime.Now.ToShortDateString() + " " + time;
                    fromDate = lastExportDate;
                    toDate = Convert.ToDateTime(selectedDate);

                    PurchaseOrderListController poListController = new PurchaseOrderListController();
                    // Formats both bounds as "yyyy-MM-dd HH:mm:ss", which is independent of
                    // culture; DateTime.MinValue becomes "0001-01-01 00:00:00". Only purchases
                    // whose PurchaseStatusID is 'OR' are selected.
                    purchaseOrderQueries[0] = string.Format(@"SELECT PURCHASES.PURCHASENUMBER,SUPPLIERS.SUPPLIERID,PURCHASES.PROMISEDDATE FROM purchases left outer join Suppliers ON Purchases.CardRecordid = Suppliers.CardRecordId WHERE (PURCHASES.PURCHASEDATE >= '{0}' AND PURCHASES.PURCHASEDATE <= '{1}') AND (PURCHASES.PurchaseStatusID='OR')", fromDate.ToString("yyyy-MM-dd HH:mm:ss"), toDate.ToString("yyyy-MM-dd HH:mm:ss"));
                    DataSet purchaseOrderDs = MYOBEntities.MYOBConnection.GetInstance().GetData(purchaseOrderQueries[0].ToString());

                    // The validation result takes the place of the raw query result; a null here
                    // means no purchase order files are written.
                    DataSet dsPO = poListController.ISMPurchaseOrderValidation(purchaseOrderDs);

                    // These hold the last path returned by each generator, and an empty
                    // strPurchase later means nothing is sent.
                    string strSupplier = string.Empty;
                    string strPurchase = string.Empty;
                    string strItem = string.Empty;
                    if (dsPO != null)
                    {
                        PurchaseOrderListController purchaseOrderController = new PurchaseOrderListController();
                        // Each controller returns the file path that the generator calls below
                        // write into, all under ISMFilePath with the shared stamp.
                        string purchaseOrderfilepath = purchaseOrderController.ConvertToISISstreams(staticReference.ISMFilePath.ToString(), dateTimeStamp);


                        CustomerListController SupplierController = new CustomerListController();
                        string fileNameSupplierList = SupplierController.ConvertToISISstreams(staticReference.ISMFilePath, dateTimeStamp);

                        DataSet dsVenodarDetails;

                        // First pass: one supplier detail query per purchase order row, so a
                        // supplier used by several orders is passed to the generator once per
                        // order.
                        foreach (DataRow drPO in dsPO.Tables[0].Rows)
                        {
                            // The LOCATION condition keeps the address with location 1, or a null
                            // location when the left join found no address at all, so a supplier
                            // without an address still returns a row. SupplierID is inserted
                            // unquoted, as a number.
                            dsVenodarDetails = MYOBEntities.MYOBConnection.GetInstance().GetData(@"SELECT SUPPLIERS.NAME, SUPPLIERS.SUPPLIERID , ADDRESS.CONTACTNAME,ADDRESS.PHONE1,ADDRESS.STREETLINE1,ADDRESS.STREETLINE2,ADDRESS.CITY,ADDRESS.STATE,ADDRESS.POSTCODE,ADDRESS.COUNTRY,ADDRESS.EMAIL FROM SUPPLIERS LEFT OUTER JOIN ADDRESS ON SUPPLIERS.CARDRECORDID = ADDRESS.CARDRECORDID  WHERE SUPPLIERS.SUPPLIERID = " + drPO["SupplierID"].ToString() + " AND (ADDRESS.LOCATION = 1 OR ADDRESS.LOCATION IS NULL)");

                            if (dsVenodarDetails != null)
                            {
                                if (dsVenodarDetails.Tables[0].Rows.Count != 0)
                                {
                                    // Only the last returned value is kept, and it is used below
                                    // to attach the supplier file.
                                    strSupplier = MYOBEntities.MYOBConnection.GetInstance().GenerateISMSupplierStream(dsVenodarDetails.Tables[0], dateTimeStamp, fileNameSupplierList);
                                }
                                // Disposed once its table has been used. A query with no rows is
                                // disposed without writing anything.
                                dsVenodarDetails.Dispose();
                            }
                        }
                        ItemListController itemsController = new ItemListController();
                        string fileNameItemList = itemsController.ConvertToISISstreams(staticReference.ISMFilePath, dateTimeStamp);

                        // Second pass: reads each order's item lines and writes the order stream
                        // and one item stream per line.
                        foreach (DataRow drPO in dsPO.Tables[0].Rows)
                        {
                            // Single quotes in the purchase number are doubled, so O'Neil is sent
                            // as 'O''Neil'.
                            DataSet itempurchaselines = MYOBEntities.MYOBConnection.GetInstance().GetData(@"SELECT PURCHASES.PURCHASENUMBER,ITEMS.ITEMNUMBER,ITEMS.ITEMID,ItemPurchaseLines.QUANTITY FROM purchases join ItempurchaseLines on purchases.purchaseId=ItempurchaseLines.purchaseId join Items on ItemPurchaseLines.ItemID = Items.Itemid WHERE PURCHASES.PURCHASENUMBER = '" + drPO["PurchaseNumber"].ToString().Replace("'", "''") + "'");

                            // Called even when the line query returned null. The generator
                            // receives both the order row and its lines.
                            strPurchase = MYOBEntities.MYOBConnection.GetInstance().GenerateISMPurchaseOrderStream(drPO, itempurchaselines, dateTimeStamp, purchaseOrderfilepath);

                            if (itempurchaselines != null)
                            {
                                foreach (DataRow drItem in itempurchaselines.Tables[0].Rows)
                                {
                                    // One query per line, so an item that appears on several lines
                                    // is passed to the item generator each time.
                                    DataSet dsItem = MYOBEntities.MYOBConnection.GetInstance().GetData(@"SELECT ItemID,ItemNumber,ItemName,SupplierItemNumber,BaseSellingPrice,SellUnitMeasure,CustomField1 FROM ITEMS WHERE ITEMID = " + drItem["ItemID"].ToString() + " ");
                                    if (dsItem != null)
                                    {
                                        if (dsItem.Tables[0].Rows.Count != 0)
                                        {
                                            strItem = MYOBEntities.MYOBConnection.GetInstance().GenerateISMItemStream(dsItem.Tables[0], dateTimeStamp, fileNameItemList);
                                        }
                                        dsItem.Dispose();
                                    }
                                    // Runs after every line, whether or not an item row was found.
                                    itemsController.Clear();
                                }
                                itempurchaselines.Dispose();
                            }
                            if (itempurchaselines != null)
                            {
                                itempurchaselines.Dispose();
                                itempurchaselines = null;
                            }

                        }

                        dsPO.Dispose();
                    }
                    // An empty strPurchase means no order stream was produced, and none of the
                    // supplier or item files are sent either.
                    if (strPurchase != string.Empty)
                    {
                        string strMessageSubject = "Purchase Order list update";
                        // The purchase order file goes as the message, and the supplier and item
                        // files below go as attachments under the same stamp.
                        bool blnPurchaseOrderEDI = EDI.Exports.Exports.ExportISMtoOutBox(strPurchase.ToString(), dateTimeStamp, strMessageSubject);

                        if (strSupplier != string.Empty)
                        {
                            MYOBEntities.MYOBConnection.GetInstance().ExportAttachmentISMtoOutBox(strSupplier.ToString(), dateTimeStamp);
                        }

                        if (strItem != string.Empty)
                        {
                            MYOBEntities.MYOBConnection.GetInstance().ExportAttachmentISMtoOutBox(strItem.ToString(), dateTimeStamp);
                        }


                        // Dates are advanced only when the outbox accepted the main file. A failed
                        // attachment does not affect this check.
                        if (blnPurchaseOrderEDI)
                        {
                            // The database filter gets the ExportToDate left by the sales order
                            // load above. ExportToDate is then reset to this branch's end time and
                            // saved under the purchase order key.
                            DBConnection.MySqlDataAcess.UpdateExprotFilter(ExportToDate, "Purchase Order");
                            BriveVel.CommonUtilities.WriteErrorLog(BriveVel.MessageCodes.GetValue("Zed Axis MSG077"));
                            ExportToDate = toDate;
                            exportSettings.SaveLastExportDate("Purchase Order", ExportToDate);
                            try
                            {
                                // The sent order file is removed. A failure to delete is ignored,
                                // and the outer folder cleanup removes it on the next run if it
                                // can.
                                File.Delete(strPurchase);
                            }
                            catch
                            {

                            }
                        }
                        else
                        {
                            BriveVel.CommonUtilities.WriteErrorLog(BriveVel.MessageCodes.GetValue("Zed Axis MSG078"));
                        }
                    }
                    else
                    {
                        BriveVel.CommonUtilities.WriteErrorLog(BriveVel.MessageCodes.GetValue("Zed Axis ER011"));
                    }

                    // Captures the time again so the sales order range ends at the current second.
                    MyDateTimeComponents = new string[] { DateTime.Now.TimeOfDay.Hours.ToString(), ":",
                                             DateTime.Now.TimeOfDay.Minutes.ToString(), ":",
                                             DateTime.Now.TimeOfDay.Seconds.ToString() };

                    time = MyDateTimeComponents[0].ToString() + MyDateTimeComponents[1].ToString() + MyDateTimeComponents[2].ToString() + MyDateTimeComponents[3].ToString() + MyDateTimeComponents[4].ToString();

                    lastExportDate = DateTime.MinValue;
                    try
                    {
                        lastExportDate = exportSettings.GetLastExportDate("Sales Order");
                    }
                    catch (Exception ex)
                    {
                        BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                        BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                        // Returning here means no sales order files are sent.
                        return;
                    }

                    fromSelectedDateTime = dateTimePickerFrom.Value.ToShortDateString() + " " + time;
                    toSelectedDateTime = dateTimePickerTo.Value.ToShortDateString() + " " + time;

                    fromDate = Convert.ToDateTime(fromSelectedDateTime);
                    toDate = Convert.ToDateTime(toSelectedDateTime);

                    // selectedDate is the variable declared earlier in this branch, now holding
                    // today plus the new time.
                    selectedDate = DateTime.Now.ToShortDateString() + " " + time;
                    fromDate = lastExportDate;
                    toDate = Convert.ToDateTime(selectedDate);

                    // Only sales whose invoicestatusid is 'OR' are selected, with InvoiceDate
                    // inside the same culture-independent range format as purchase orders.
                    salesOrderQueries[0] = string.Format(@"SELECT sales.InvoiceNumber,Customers.CustomerID,sales.PromisedDate,sales.InvoiceDate,sales.ShipToAddress,sales.ShipToAddressLine1,sales.ShipToAddressline2,sales.ShipToAddressline3,sales.ShipToAddressline4,sales.CustomerPONumber,sales.Comment,ShippingMethods.ShippingMethod FROM sales Left outer join Customers on Sales.CardRecordid = Customers.CardRecordId left outer join ShippingMethods on sales.ShippingMethodID = ShippingMethods.ShippingMethodID WHERE sales.invoicestatusid ='OR'AND SALES.InvoiceDate >= '{0}' AND SALES.InvoiceDate <= '{1}'", fromDate.ToString("yyyy-MM-dd HH:mm:ss"), toDate.ToString("yyyy-MM-dd HH:mm:ss"));
                    DataSet salesOrderDs = MYOBEntities.MYOBConnection.GetInstance().GetData(salesOrderQueries[0].ToString());
                    // Resets the tracking strings so supplier and item files from the purchase
                    // order pass are not attached to the sales order message.
                    string strSales = string.Empty;
                    strSupplier = string.Empty;
                    strItem = string.Empty;

                    // Unlike purchase orders, the raw query result is used here without a
                    // validation step.
                    if (salesOrderDs != null)
                    {
                        SalesOrderController salesOrderController = new SalesOrderController();
                        string salesOrderfilepath = salesOrderController.ConvertToISISstreams(staticReference.ISMFilePath.ToString(), dateTimeStamp);

                        CustomerListController SupplierController = new CustomerListController();
                        string fileNameSupplierList = SupplierController.ConvertToISISstreams(staticReference.ISMFilePath, dateTimeStamp);

                        ItemListController itemsController = new ItemListController();

                        DataSet dsVenodarDetails;
                        // First pass: one customer detail query per sale row. The customer stream
                        // goes into the file path made by CustomerListController.
                        foreach (DataRow drSales in salesOrderDs.Tables[0].Rows)
                        {

                            // Same address rule as for suppliers: location 1, or no address row at
                            // all.
                            dsVenodarDetails = MYOBEntities.MYOBConnection.GetInstance().GetData(@"SELECT CUSTOMERS.NAME, CUSTOMERS.CUSTOMERID , ADDRESS.CONTACTNAME,ADDRESS.PHONE1,ADDRESS.STREETLINE1,ADDRESS.STREETLINE2,ADDRESS.CITY,ADDRESS.STATE,ADDRESS.POSTCODE,ADDRESS.COUNTRY,ADDRESS.EMAIL FROM CUSTOMERS LEFT OUTER JOIN ADDRESS ON CUSTOMERS.CARDRECORDID = ADDRESS.CARDRECORDID  WHERE CUSTOMERS.CUSTOMERID = " + drSales["CustomerID"].ToString() + " AND (ADDRESS.LOCATION = 1 OR ADDRESS.LOCATION IS NULL)");

                            if (dsVenodarDetails != null)
                            {
                                if (dsVenodarDetails.Tables[0].Rows.Count != 0)
                                {
                                    strSupplier = MYOBEntities.MYOBConnection.GetInstance().GenerateISMCustomerStream(dsVenodarDetails.Tables[0], dateTimeStamp, fileNameSupplierList);
                                }
                                dsVenodarDetails.Dispose();
                            }
                        }
                        // The item file path is created only after every customer stream has been
                        // written.
                        string fileNameItemList = itemsController.ConvertToISISstreams(staticReference.ISMFilePath, dateTimeStamp);

                        foreach (DataRow drSales in salesOrderDs.Tables[0].Rows)
                        {
                            // The line query repeats the 'OR' status check and doubles single
                            // quotes in the invoice number.
                            DataSet itemsalelines = MYOBEntities.MYOBConnection.GetInstance().GetData(@"SELECT SALES.InvoiceNumber,ItemSaleLines.LineNumber,Items.ItemNumber,ItemSaleLines.Quantity,Items.Itemid FROM SALES JOIN ITEMSALELINES ON SALES.SaleId = ItemSaleLines.SaleId JOIN Items ON ItemSaleLines.ItemID = Items.Itemid WHERE SALES.INVOICESTATUSID ='OR' AND SALES.INVOICENUMBER='" + drSales["InvoiceNumber"].ToString().Replace("'", "''") + "'");

                            // strSales keeps the path from the last sale processed, and that path
                            // is what gets sent.
                            strSales = MYOBEntities.MYOBConnection.GetInstance().GenerateISMSalesOrderStream(drSales, itemsalelines, dateTimeStamp, salesOrderfilepath);

                            if (itemsalelines != null)
                            {
                                foreach (DataRow drItem in itemsalelines.Tables[0].Rows)
                                {
                                    DataSet dsItem = MYOBEntities.MYOBConnection.GetInstance().GetData(@"SELECT ItemID,ItemNumber,ItemName,SupplierItemNumber,BaseSellingPrice,SellUnitMeasure,CustomField1 FROM ITEMS WHERE ITEMID = " + drItem["ItemID"].ToString() + " ");
                                    if (dsItem != null)
                                    {
                                        if (dsItem.Tables[0].Rows.Count != 0)
                                        {
                                            strItem = MYOBEntities.MYOBConnection.GetInstance().GenerateISMItemStream(dsItem.Tables[0], dateTimeStamp, fileNameItemList);
                                        }
                                        dsItem.Dispose();
                                    }
                                    itemsController.Clear();
                                }
                                itemsalelines.Dispose();
                            }
                            if (itemsalelines != null)
                            {
                                itemsalelines.Dispose();
                            }
                        }
                        salesOrderDs.Dispose();
                    }

                    // Only a non-empty strSales leads to a send. Otherwise an error message box is
                    // shown, unlike the purchase order stage, which only logs.
                    if (strSales != string.Empty)
                    {
                        // The result grid and export format group are cleared and hidden before
                        // the send.
                        dataGridViewResult.DataSource = null;
                        dataGridViewResult.Visible = false;
                        groupBoxExportFormat.Visible = false;
                        string strMessageSubject = "Sales Order list update";
                        bool blnExportEDIStatus = EDI.Exports.Exports.ExportISMtoOutBox(strSales.ToString(), dateTimeStamp, strMessageSubject);

                        if (strSupplier != string.Empty)
                        {
                            MYOBEntities.MYOBConnection.GetInstance().ExportAttachmentISMtoOutBox(strSupplier.ToString(), dateTimeStamp);
                        }

                        if (strItem != string.Empty)
                        {
                            MYOBEntities.MYOBConnection.GetInstance().ExportAttachmentISMtoOutBox(strItem.ToString(), dateTimeStamp);
                        }


                        // On success the filter is updated under the name selected in
                        // comboBoxDatatype, so an item must be selected there. The sales order
                        // date is then saved.
                        if (blnExportEDIStatus)
                        {
                            DBConnection.MySqlDataAcess.UpdateExprotFilter(ExportToDate, comboBoxDatatype.SelectedItem.ToString());
                            BriveVel.CommonUtilities.WriteErrorLog(BriveVel.MessageCodes.GetValue("Zed Axis MSG073"));
                            ExportToDate = toDate;
                            exportSettings.SaveLastExportDate("Sales Order", ExportToDate);
                            try
                            {
                                // As for purchase orders, a file that cannot be deleted is left
                                // for the next folder cleanup.
                                File.Delete(strSales);
                            }
                            catch
                            {

                            }
                        }
                        else
                        {
                            // A failed send shows a warning box and does not advance the sales
                            // order date.
                            MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG074"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    else
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis ER011"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                else if (strConnectedSoftware.Equals("QuickBooks"))
                {
                    try
                    {
                        // Set before ExportData, which passes QB_Connected_FileName to both file
                        // generators.
                        QB_Connected_FileName = growLabelQBCompanyFile.Text;

                        // Nothing is written or sent when the sales order load found no orders.
                        if (QBSalesOrderListColl.Count > 0)
                        {
                            // ExportData writes both the sales and purchase order files. The sales
                            // path is then read from strSalesOrderQBpath.
                            ExportData();
                            string filePath = strSalesOrderQBpath;
                            string strMessageSubject = "Sales Order list update";
                            // The outbox call receives the generated file path directly.
                            bool blnExportEDIStatus = EDI.Exports.Exports.ExportISMtoOutBox(filePath, dateTimeStamp, strMessageSubject);
                            if (blnExportEDIStatus)
                            {
                                // Only the file name's "OR" is replaced; the folder part is kept
                                // as given, as the generator names the files.
                                string receivedFilePath = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).Replace("OR", "RC"));

                                // Companion files are attached only if they exist, so a missing
                                // one is skipped without error.
                                if (File.Exists(receivedFilePath))
                                {
                                    MYOBEntities.MYOBConnection.GetInstance().ExportAttachmentISMtoOutBox(receivedFilePath, dateTimeStamp);
                                }

                                // The same replacement with "IT", for example "SO_OR1.txt" to
                                // "SO_IT1.txt". Every "OR" in the file name is replaced, not only
                                // the first.
                                string invoiceFilePath = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).Replace("OR", "IT"));

                                if (File.Exists(invoiceFilePath))
                                {
                                    MYOBEntities.MYOBConnection.GetInstance().ExportAttachmentISMtoOutBox(invoiceFilePath, dateTimeStamp);
                                }

                                // Runs only after the main file was accepted. SQ027 runs after the
                                // filter update and message log.
                                DBConnection.MySqlDataAcess.UpdateExprotFilter(ExportToDate, "Sales Order");
                                BriveVel.CommonUtilities.WriteErrorLog(BriveVel.MessageCodes.GetValue("Zed Axis MSG073"));
                                DBConnection.MySqlDataAcess.ExecuteScaler(SQLQueries.Queries.SQ027);
                            }
                            else
                            {
                                BriveVel.CommonUtilities.WriteErrorLog(BriveVel.MessageCodes.GetValue("Zed Axis MSG074"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors in the sales order part are logged and the purchase order part
                        // still runs.
                        BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                        BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                    }

                    try
                    {
                        // ExportData is called again here, so both files are written a second time
                        // with a new stamp before the purchase order file is sent.
                        if (QBPurchaseOrderColl.Count > 0)
                        {
                            ExportData();
                            string filePath = strQBISMFilePath;
                            string strMessageSubject = "Purchase Order list update";
                            // The purchase order file path comes from strQBISMFilePath, set by the
                            // ExportData call just above.
                            bool blnExportEDIStatus = EDI.Exports.Exports.ExportISMtoOutBox(filePath, dateTimeStamp, strMessageSubject);
                            if (blnExportEDIStatus)
                            {
                                // Only the file name's "PT" is replaced, in the same way as "OR"
                                // is replaced for sales orders.
                                string receivedFilePath = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).Replace("PT", "RC"));

                                if (File.Exists(receivedFilePath))
                                {
                                    MYOBEntities.MYOBConnection.GetInstance().ExportAttachmentISMtoOutBox(receivedFilePath, dateTimeStamp);
                                }

                                // The same companion file lookup, with "PT" replaced by "IT".
                                string invoiceFilePath = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).Replace("PT", "IT"));

                                if (File.Exists(invoiceFilePath))
                                {
                                    MYOBEntities.MYOBConnection.GetInstance().ExportAttachmentISMtoOutBox(invoiceFilePath, dateTimeStamp);
                                }


                                // Updates the filter under the purchase order key, logs success
                                // and runs SQ027, in the same order as for sales orders.
                                DBConnection.MySqlDataAcess.UpdateExprotFilter(ExportToDate, "Purchase Order");
                                BriveVel.CommonUtilities.WriteErrorLog("Purchase order exported successfully");
                                DBConnection.MySqlDataAcess.ExecuteScaler(SQLQueries.Queries.SQ027);

                            }
                            else
                            {
                                BriveVel.CommonUtilities.WriteErrorLog("Purchase order data could not exported successfully");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                        BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                    }
                }
                else
                {
                    // Any other value of strConnectedSoftware writes only a log message. The
                    // output folder has already been emptied by then.
                    BriveVel.CommonUtilities.WriteErrorLog(BriveVel.MessageCodes.GetValue("Zed Axis MSG061"));
                }
            }
            catch (Exception ex)
            {
                // Catches failures from folder handling and the "MYOB" branch, so one bad query
                // stops the remaining steps of that branch.
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
        }

        /// <summary>
        /// Writes the sales order and purchase order files from the loaded collections into
        /// ISMFilePath, and stores their paths in strSalesOrderQBpath and strQBISMFilePath for
        /// SendToISIS to send. It needs QBSalesOrderListColl, QBPurchaseOrderColl and
        /// QB_Connected_FileName set first.
        /// </summary>
        private void ExportData()
        {
            EDI.Constant.StaticMessages staticReference = new EDI.Constant.StaticMessages();

            // A new "MMddhhmmss" stamp on every call, so each call can produce different file
            // names from SendToISIS's own stamp.
            string extension = DateTime.Now.ToString("MMddhhmmss");

            try
            {
                // Both files share one try. If the sales order file throws, the purchase order
                // path is not refreshed and keeps its earlier value.
                strSalesOrderQBpath = QBSalesOrderListColl.GenerateISISFileFormatEDI_OUTBOX(extension, staticReference.ISMFilePath, QB_Connected_FileName);
                strQBISMFilePath = QBPurchaseOrderColl.GenerateISISFileFormat(extension, staticReference.ISMFilePath, QB_Connected_FileName);
            }
            catch (Exception ex)
            {
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
        }

        #endregion

        #region FileSystem Watcher Events

        /// <summary>
        /// Enables menu items by which folder view is open, checked in the order inbox, outbox,
        /// sent items. The inbox enables both items, the outbox only the second, and sent items
        /// neither. If no flag is set, the items keep their previous state.
        /// </summary>
        private void contextMenuStripAddTo_Opening(object sender, CancelEventArgs e)
        {
            if (isInboxOpen)
            {
                contextMenuStripAddTo.Items[0].Enabled = true;
                contextMenuStripAddTo.Items[1].Enabled = true;
            }
            else if (isOutboxOpen)
            {
                contextMenuStripAddTo.Items[0].Enabled = false;
                contextMenuStripAddTo.Items[1].Enabled = true;
            }
            else if (isSentItemsOpen)
            {
                contextMenuStripAddTo.Items[0].Enabled = false;
                contextMenuStripAddTo.Items[1].Enabled = false;
            }
        }

        #endregion        

        /// <summary>
        /// Checking enables the entity combo box and fills it through
        /// FilterCriteriaForEntityFilter. Unchecking clears its data source and disables it, while
        /// entityFilter keeps its last value.
        /// </summary>
        private void checkBoxEntityFilter_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxEntityFilter.Checked)
            {
                comboBoxEntityFilter.Enabled = true;
                this.FilterCriteriaForEntityFilter();
            }
            else
            {
                comboBoxEntityFilter.DataSource = null;
                comboBoxEntityFilter.Enabled = false;
            }
        }

        private void comboBoxEntityFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, for example after the data source is
            // cleared. In that case entityFilter is left as it was.
            if (comboBoxEntityFilter.SelectedIndex != -1)
            {
                entityFilter = comboBoxEntityFilter.SelectedItem.ToString();
            }
        }

        /// <summary>
        /// Shows the same fixed warning for every data error in the EDI grid, whatever the cause.
        /// </summary>
        private void radGridViewEDI_DataError(object sender, GridViewDataErrorEventArgs e)
        {
            MessageBox.Show("There are no messages available in EDI", "Zed Axis", MessageBoxButtons.OK,
                  MessageBoxIcon.Warning);
        }

        private void checkBoxLastExport_CheckedChanged(object sender, EventArgs e)
        {
            // Checking this clears the date range box so the two options are not both on.
            // Unchecking it does not turn the date range back on.
            if (checkBoxLastExport.Checked)
            {
                checkBoxDaterange.Checked = false;
            }
        }

        /// <summary>
        /// Copies the file name into the shared BrowseFileName and does nothing when it is empty.
        /// With more than three mappings in the list, it exports the selected mapping through a
        /// save dialog. Otherwise it checks the file and opens the mapping dialog for a new
        /// mapping.
        /// </summary>
        private void buttonExportMapping_Click(object sender, EventArgs e)
        {
            CommonUtilities.GetInstance().BrowseFileName = textBoxFileName.Text;
            if (CommonUtilities.GetInstance().BrowseFileName != string.Empty)
            {
                if (comboBoxMappings.Items.Count > 3)
                {
                    // The "<Import Mapping>" entry and no selection are both refused, so only a
                    // saved mapping name reaches GetExportMappingFile.
                    if (comboBoxMappings.SelectedIndex == -1)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG036"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        comboBoxMappings.Focus();
                        return;
                    }
                    else
                    {
                        if (comboBoxMappings.SelectedItem.ToString() == "<Import Mapping>")
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG036"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            comboBoxMappings.Focus();
                            return;
                        }
                    }

                    saveFileDialogExportMapping.FileName = string.Empty;

                    // The mapping XML is fetched before the dialog opens. The ExportMapping
                    // handler on FileOk then writes it to the chosen file.
                    ExportQuickBooksData.GetInstance().FileExportMappingXmlData = new UserMappingsCollection().GetExportMappingFile(comboBoxMappings.SelectedItem.ToString());
                    exportCount = 1;
                    saveFileDialogExportMapping.Filter = "Xml File |*.xml";
                    saveFileDialogExportMapping.FileOk += new System.ComponentModel.CancelEventHandler(ExportMapping);
                    saveFileDialogExportMapping.ShowDialog();
                }
                else
                {
                    // The null check comes first so the ToString call is not reached when nothing
                    // is selected.
                    if ((comboBoxMappings.SelectedItem != null) && (comboBoxMappings.SelectedItem.ToString() == "<Import Mapping>"))
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG036"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        comboBoxMappings.Focus();
                        return;
                    }
                    else
                    {
                        // The mapping dialog opens only if the user answers Yes.
                        if (MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG023"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            // Mappings is a shared instance, so the sheet name and connected
                            // software are set on it each time before it is shown.
                            Mappings currentMappingSettingsDialog = Mappings.GetInstance();
                            currentMappingSettingsDialog.TestSheetName = comboBoxWorkSheet.Text;
                            currentMappingSettingsDialog.SheetName = comboBoxWorkSheet.Text;
                            currentMappingSettingsDialog.ConnectedSoft = strConnectedSoftware;

                            // Only files ending in ".xml", in any letter case, are loaded and
                            // checked before the dialog opens. Other files go straight to the
                            // dialog.
                            if (System.IO.Path.GetExtension(textBoxFileName.Text).ToLower() == ".xml")
                            {
                                XmlDocument xdoc = new XmlDocument();
                                // With no resolver, external DTDs or entities that the file
                                // references are not fetched while loading.
                                xdoc.XmlResolver = null;
                                try
                                {
                                    // Loads from the path in the text box, the same path that was
                                    // checked above.
                                    xdoc.Load(textBoxFileName.Text);
                                }
                                catch (XmlException)
                                {
                                    // A badly formed file shows an error and stops before the
                                    // dialog opens.
                                    MessageBox.Show("Error while loading the file.Please check the xml.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }

                                try
                                {
                                    // Reads the document's third child node, which is the root
                                    // element in a file that has an XML declaration and one
                                    // processing instruction before the root. The root must be
                                    // qbxml and its first child qbxmlmsgsrq, in any letter case.
                                    if (xdoc.ChildNodes[2].Name.ToLower() != "qbxml")
                                    {
                                        MessageBox.Show("Invalid file.Please select a valid file.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        return;
                                    }
                                    else
                                    {
                                        if (xdoc.ChildNodes[2].ChildNodes[0].Name.ToLower() != "qbxmlmsgsrq")
                                        {
                                            MessageBox.Show("Invalid file.Please select a valid file.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            return;
                                        }
                                    }

                                }
                                catch (NullReferenceException)
                                {
                                    // With fewer child nodes than expected, the indexer returns
                                    // null and reading Name throws. This catch turns that into the
                                    // same invalid-file message.
                                    MessageBox.Show("Invalid file.Please select a valid file.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }
                            }

                            // The dialog is put in New mode before it is shown.
                            currentMappingSettingsDialog.Mode = BriveVel.MappingMode.New;
                            DialogResult result = currentMappingSettingsDialog.ShowDialog();
                            // OK reloads the mapping list through FillMappings. Any other result
                            // clears the selection.
                            if (result == DialogResult.OK)
                            {
                                FillMappings();
                            }
                            else
                            {
                                comboBoxMappings.SelectedIndex = -1;
                            }
                            // The shared dialog instance is disposed after each use, whatever the
                            // result.
                            currentMappingSettingsDialog.Dispose();
                        }

                    }
                }
            }
        }
    }
}
