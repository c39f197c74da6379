/*
 * Sets up the filter controls for purchase orders and invoices, then builds SQL SELECTs for
 * customers, items, sales orders, purchase orders and invoices and shows the first result table in
 * dataGridViewResult. The FilterCriteriaOf methods run when a data type is picked: they show,
 * hide, enable or clear checkboxes and panels, and prefill the From and To number boxes from
 * single-value queries on the MYOBConnection singleton. The Show methods then read those same
 * controls, run their query through GetData, and on rows bind the grid, tick checkBoxSelectAll and
 * show the export-format group. Sales order, purchase order and invoice queries are kept in
 * element 0 of their query arrays, and the end of any date window goes into ExportToDate and is
 * saved through exportSettings as the next last-export start.
 */
using System;
using System.Data;
using System.Windows.Forms;
using BriveVel;
using MYOBEntities;

namespace TransactionImporter
{
    public partial class TransactionImporter : System.Windows.Forms.Form
    {
        #region "methods"
        /// <summary>
        /// Method to disable the forms controls based on the settigs specified
        /// </summary>
       
        private void FilterCriteriaOfPurchaseOrder()
        {

            // With no connected software nothing can be queried, so the warning for that message
            // key is shown and comboBoxDatatype goes back to index 0 before any control is
            // changed.
            if (this.strConnectedSoftware == string.Empty)
            {

                MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG058"), "Zed Axis",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.comboBoxDatatype.SelectedIndex = 0;
                return;

            }
            // Only the MYOB value is handled; any other non-empty connection string leaves every
            // control as it was.
            if (this.strConnectedSoftware == "MYOB")
            {


                // Each filter checkbox is unchecked here so a filter ticked for the previous data
                // type does not carry into the next purchase order query; only last export and
                // date range stay enabled.
                checkBoxSend.Visible = false;
                checkBoxLastExport.Checked = false;
                checkBoxLastExport.Enabled = true;

                checkBoxDaterange.Checked = false;
                checkBoxDaterange.Enabled = true;

                checkBoxRefnumber.Checked = false;
                checkBoxRefnumber.Enabled = false;

                checkBoxUpdatednewnames.Checked = false;
                checkBoxUpdatednewnames.Enabled = false;

                checkBoxAppendItems.Checked = false;
                checkBoxAppendItems.Enabled = false;

                checkBoxMyobItemId.Visible = false;
                checkBoxMyobItemId.Checked = false;


                checkBoxCustomerIDMyob.Visible = false;
                checkBoxCustomerIDMyob.Checked = false;

                // A disabled panel disables every control inside it, so the date pickers cannot be
                // edited while this stays false.
                panelDateRange.Enabled = false;


                panelCustomerID.Visible = false;
                panelItemID.Visible = false;
                panelRefNumber.Visible = false;

                checkBoxMyobInvoiceNumber.Checked = false;

                checkBoxMyobInvoiceNumber.Visible = false;

                // The first query's result goes into the From box and the MAX query below fills
                // the To box, so the default range spans every purchase number with this status; a
                // null result leaves the box's earlier text in place.
                string queryMaxMinPurchase = "SELECT MIN(PURCHASENUMBER) FROM PURCHASES WHERE PurchaseStatusID='OR'";
                object maxMinValuePurchase = MYOBConnection.GetInstance().GetSingleValues(queryMaxMinPurchase);
                if (!(maxMinValuePurchase == null))
                {
                    textBoxFromPurchaseNumber.Text = Convert.ToString(maxMinValuePurchase);
                }


                // The same variable is reused for the upper bound and gets the same null check.
                queryMaxMinPurchase = "SELECT MAX(PURCHASENUMBER) FROM PURCHASES WHERE PurchaseStatusID='OR'";
                maxMinValuePurchase = MYOBConnection.GetInstance().GetSingleValues(queryMaxMinPurchase);
                if (!(maxMinValuePurchase == null))
                {
                    textBoxToPurchaseNumber.Text = Convert.ToString(maxMinValuePurchase);
                }


                // The grid is unbound and hidden, and the export-format group hidden, so rows from
                // the previous data type cannot be exported under this one.
                checkBoxPurchaseNumber.Visible = true;
                panelPurchaseOrder.Enabled = false;
                panelPurchaseOrder.Visible = true;
                groupBoxFilter.Visible = true;
                dataGridViewResult.DataSource = null;
                dataGridViewResult.Visible = false;
                groupBoxExportFormat.Visible = false;

            }


        }

        /// <summary>
        /// Method to disable the forms controls based on the settigs specified
        /// </summary>
        private void FilterCriteriaOfInvoice()
        {

            // Same guard as for purchase orders: warn, reset the data type combo to index 0 and
            // change nothing else.
            if (this.strConnectedSoftware == string.Empty)
            {

                MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG058"), "Zed Axis",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.comboBoxDatatype.SelectedIndex = 0;
                return;

            }
            if (this.strConnectedSoftware == "MYOB")
            {
                // Unlike the purchase order path, last export and date range keep their checked
                // state and are only enabled, and the item and customer checkboxes are hidden
                // without being unchecked.
                this.checkBoxSend.Visible = true;
                this.checkBoxSend.Checked = false;

                this.checkBoxLastExport.Enabled = true;
                this.checkBoxDaterange.Enabled = true;

                this.checkBoxRefnumber.Enabled = false;


                this.checkBoxUpdatednewnames.Enabled = false;


                this.checkBoxAppendItems.Enabled = false;


                this.checkBoxMyobItemId.Visible = false;


                this.checkBoxCustomerIDMyob.Visible = false;


                this.panelDateRange.Enabled = false;
                this.panelCustomerID.Visible = false;
                this.panelItemID.Visible = false;
                this.panelRefNumber.Visible = false;






                // The invoice number checkbox is shown while the purchase number one is cleared
                // and hidden, so only the invoice number filter can be used for this type.
                this.checkBoxMyobInvoiceNumber.Visible = true;

                this.checkBoxPurchaseNumber.Checked = false;
                this.checkBoxPurchaseNumber.Visible = false;
                this.groupBoxFilter.Visible = true;
                this.dataGridViewResult.DataSource = null;
                this.dataGridViewResult.Visible = false;
                this.groupBoxExportFormat.Visible = false;

                // The SQL for both bounds comes from SQLQueries.Queries; the first result fills
                // the From invoice box and the second the To box, each skipped when null.
                string queryMaxMinSales = SQLQueries.Queries.SQ0INV25;
                object maxMinValueSales = MYOBConnection.GetInstance().GetSingleValues(queryMaxMinSales);
                if (!(maxMinValueSales == null))
                {
                    this.textBoxFromInvoiceNumber.Text = Convert.ToString(maxMinValueSales);
                }

                queryMaxMinSales = SQLQueries.Queries.SQ0INV26;
                maxMinValueSales = MYOBConnection.GetInstance().GetSingleValues(queryMaxMinSales);


                if (!(maxMinValueSales == null))
                {
                    this.textBoxToInvoiceNumber.Text = Convert.ToString(maxMinValueSales);
                }
                // The sales order panel is shown but disabled, like panelPurchaseOrder in the
                // purchase order setup.
                panelSalesOrder.Enabled = false;
                panelSalesOrder.Visible = true;


            }

        }
        /// <summary>
        /// Querries the customers based on customer id and shows it in grid
        /// </summary>
        private void ShowCustomerGrid()
        {
            // Acts only while checkBoxCustomerIDMyob is visible; both FilterCriteria methods in
            // this file hide it, so after either has run this method does nothing.
            string strCustomerQuery = string.Empty;
            if (this.strConnectedSoftware == "MYOB" && this.checkBoxCustomerIDMyob.Visible)
            {
                if (this.checkBoxCustomerIDMyob.Checked)
                {
                    // Both bounds are required; the empty box gets focus so the user can type into
                    // it straight away.
                    if (this.textBoxFromCustomerID.Text == string.Empty)
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG060"), "Zed Axis",
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        this.textBoxFromCustomerID.Focus();
                        return;
                    }
                    if (this.textBoxToCustomerID.Text == string.Empty)
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG060"), "Zed Axis",
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        this.textBoxToCustomerID.Focus();
                        return;
                    }
                    long fromCustomerID, toCustomerID;
                    // Both bounds must parse as long, so "12a" fails and shows the same message.
                    // Parsed values are formatted back as numbers, so from 5 to 20 gives
                    // CUSTOMERID >= 5 AND CUSTOMERID <= 20. A reversed range simply returns no
                    // rows.
                    if (!long.TryParse(this.textBoxFromCustomerID.Text, out fromCustomerID) || !long.TryParse(this.textBoxToCustomerID.Text, out toCustomerID))
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG060"), "Zed Axis",
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    // The left join keeps customers that have no address row. The WHERE test on
                    // ADDRESS.LOCATION drops customers whose addresses all have a location other
                    // than 1.
                    strCustomerQuery = string.Format("SELECT CUSTOMERS.NAME, CUSTOMERS.CUSTOMERID , ADDRESS.CONTACTNAME,ADDRESS.PHONE1,ADDRESS.STREETLINE1,ADDRESS.STREETLINE2,ADDRESS.CITY,ADDRESS.STATE,ADDRESS.POSTCODE,ADDRESS.COUNTRY,ADDRESS.EMAIL FROM CUSTOMERS LEFT OUTER JOIN ADDRESS ON CUSTOMERS.CARDRECORDID = ADDRESS.CARDRECORDID  WHERE CUSTOMERS.CUSTOMERID >= {0} AND CUSTOMERS.CUSTOMERID <= {1} AND (ADDRESS.LOCATION = 1 OR ADDRESS.LOCATION IS NULL)",
                        fromCustomerID, toCustomerID);
                    // The grid is unbound before the query so that every failure path below leaves
                    // it empty.
                    this.dataGridViewResult.DataSource = null;
                    DataSet CustomerDs = null;
                    CustomerDs = MYOBConnection.GetInstance().GetData(strCustomerQuery);

                    // A null data set and an empty first table get the same message, and the grid
                    // is hidden; Tables[0] assumes GetData returns at least one table when not
                    // null.
                    if (CustomerDs == null)
                    {

                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG061"), "Zed Axis",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        this.dataGridViewResult.DataSource = null;
                        this.dataGridViewResult.Visible = false;
                        return;
                    }

                    if (CustomerDs.Tables[0].Rows.Count == 0)
                    {

                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG061"), "Zed Axis",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        this.dataGridViewResult.DataSource = null;
                        this.dataGridViewResult.Visible = false;
                        return;
                    }
                    else
                    {
                        this.dataGridViewResult.DataSource = CustomerDs.Tables[0];
                        this.dataGridViewResult.Visible = true;
                        this.checkBoxSelectAll.Visible = true;
                        // Setting Checked to false and then true raises CheckedChanged on every
                        // bind, even when the box was already ticked, so its handler always sees
                        // the new rows.
                        this.checkBoxSelectAll.Checked = false;
                        this.checkBoxSelectAll.Checked = true;
                        this.groupBoxExportFormat.Visible = true;



                    }

                }
                else
                {
                    // The checkbox is visible but unticked, so no query runs; the grid and
                    // export-format group are hidden.
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG059"), "Zed Axis",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    this.dataGridViewResult.DataSource = null;
                    this.dataGridViewResult.Visible = false;
                    this.groupBoxExportFormat.Visible = false;
                }
            }
        }
        /// <summary>
        /// Querries the items based on item id and shows it in grid
        /// </summary>
        private void ShowItemGrid()
        {
            string strItemQuery = string.Empty;

            // Same visibility gate as the customer grid: both FilterCriteria methods hide
            // checkBoxMyobItemId, so this runs only after something else shows it.
            if (this.strConnectedSoftware == "MYOB" && this.checkBoxMyobItemId.Visible)
            {
                if (this.checkBoxMyobItemId.Checked)
                {
                    if (this.textBoxFromItemId.Text == string.Empty)
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG069"), "Zed Axis",
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        this.textBoxFromItemId.Focus();
                        return;
                    }
                    if (this.textBoxToItemID.Text == string.Empty)
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG069"), "Zed Axis",
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        this.textBoxToItemID.Focus();
                        return;
                    }
                    long fromItemID, toItemID;
                    // Both item bounds must parse as long; a failure shows the item message and
                    // leaves the grid as it was.
                    if (!long.TryParse(this.textBoxFromItemId.Text, out fromItemID) || !long.TryParse(this.textBoxToItemID.Text, out toItemID))
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG069"), "Zed Axis",
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    // The ITEMS table is queried alone with no join, so each matching ITEMID gives
                    // exactly one row.
                    strItemQuery = string.Format("SELECT ItemID,ItemNumber,ItemName,SupplierItemNumber,BaseSellingPrice,SellUnitMeasure,CustomField1 FROM ITEMS WHERE ITEMID >= {0} AND ITEMID <= {1}",
                        fromItemID, toItemID);
                    this.dataGridViewResult.DataSource = null;
                    DataSet ItemDs = null;
                    ItemDs = MYOBConnection.GetInstance().GetData(strItemQuery);

                    // Null and zero-row results are handled alike: show the message, unbind and
                    // hide the grid.
                    if (ItemDs == null)
                    {

                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG061"), "Zed Axis",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        this.dataGridViewResult.DataSource = null;
                        this.dataGridViewResult.Visible = false;
                        return;
                    }

                    if (ItemDs.Tables[0].Rows.Count == 0)
                    {

                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG061"), "Zed Axis",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        this.dataGridViewResult.DataSource = null;
                        this.dataGridViewResult.Visible = false;
                        return;
                    }
                    else
                    {
                        this.dataGridViewResult.DataSource = ItemDs.Tables[0];
                        this.dataGridViewResult.Visible = true;
                        this.checkBoxSelectAll.Visible = true;
                        // The false-then-true toggle raises CheckedChanged so select-all runs on
                        // the newly bound item rows.
                        this.checkBoxSelectAll.Checked = false;
                        this.checkBoxSelectAll.Checked = true;
                        this.groupBoxExportFormat.Visible = true;


                    }

                }
                else
                {
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG059"), "Zed Axis",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    this.dataGridViewResult.DataSource = null;
                    this.dataGridViewResult.Visible = false;
                    this.groupBoxExportFormat.Visible = false;
                }
            }
        }


        /// <summary>
        /// Querries the sales orders based on date or invoice number and shows them in grid
        /// </summary>
        private void ShowSalesOrder()
        {

            // Any exception below ends in a message box showing only its text, with nothing
            // written to the error log.
            try
            {
                if (this.strConnectedSoftware == "MYOB")
                {
                    
                        // Both date checkboxes are re-enabled on each run.
                        this.checkBoxDaterange.Enabled = true;
                        this.checkBoxLastExport.Enabled = true;

                        // DateTime.MinValue marks "not set": a value still equal to MinValue at
                        // the end means no date filter ran, and then no last export date is saved.
                        System.DateTime FromDateonly = System.DateTime.MinValue, ToDateonly = System.DateTime.MinValue, LastExportTime = System.DateTime.MinValue;
                        try
                        {
                            // The last export time is read under the "Sales Order" key. Saving
                            // below uses comboBoxDatatype.SelectedItem text as the key, so the two
                            // match only when that text is "Sales Order".
                            if (this.checkBoxLastExport.Checked == true)
                            {
                                LastExportTime = this.exportSettings.GetLastExportDate("Sales Order");
                            }
                        }
                        catch (Exception err)
                        {
                            // When reading the saved time fails, the error and stack trace are
                            // logged and the method returns before any query is built.
                            CommonUtilities.WriteErrorLog(err.Message);
                            CommonUtilities.WriteErrorLog(err.StackTrace);
                            MessageBox.Show(MessageCodes.GetValue("Unable to open Registry."),
                                            "Zed Axis");
                            return;
                        }
                        // Date range window: from the From picker to the To picker, inclusive at
                        // both ends.
                        if (this.checkBoxDaterange.Checked == true)
                        {

                            FromDateonly = Convert.ToDateTime(this.dateTimePickerFrom.Value);
                            ToDateonly = Convert.ToDateTime(this.dateTimePickerTo.Value);
                            // With both boxes ticked, the end moves out to the last export time
                            // when that is later. Example: range day 1 to day 10 with last export
                            // on day 15 gives day 1 to day 15.
                            if (this.checkBoxLastExport.Checked && this.checkBoxDaterange.Checked)
                            {
                                if (LastExportTime > ToDateonly)
                                {
                                    ToDateonly = LastExportTime;
                                }
                            }
                            else if (this.checkBoxLastExport.Checked)
                            {
                                FromDateonly = LastExportTime;
                                ToDateonly = System.DateTime.Now;
                            }

                            // Both dates are written as yyyy-MM-dd HH:mm:ss inside quotes, so
                            // InvoiceDate is compared against that text form.
                            salesOrderQueries[0] = string.Format("SELECT sales.InvoiceNumber,Customers.CustomerID,sales.PromisedDate,sales.InvoiceDate,sales.ShipToAddress,sales.ShipToAddressLine1,sales.ShipToAddressline2,sales.ShipToAddressline3,sales.ShipToAddressline4,sales.CustomerPONumber,sales.Comment,ShippingMethods.ShippingMethod FROM sales Left outer join Customers on Sales.CardRecordid = Customers.CardRecordId left outer join ShippingMethods on sales.ShippingMethodID = ShippingMethods.ShippingMethodID WHERE sales.invoicestatusid ='OR'AND SALES.InvoiceDate >= '{0}' AND SALES.InvoiceDate <= '{1}'", FromDateonly.ToString("yyyy-MM-dd HH:mm:ss"), ToDateonly.ToString("yyyy-MM-dd HH:mm:ss"));

                        }


                        // This block also covers last export alone: the window then runs from the
                        // saved time to now. Example: last export at 09:00 today gives 09:00 today
                        // to the current time.
                        if (this.checkBoxLastExport.Checked == true || this.checkBoxDaterange.Checked == true)
                        {


                            if (this.checkBoxLastExport.Checked && this.checkBoxDaterange.Checked)
                            {
                                if (LastExportTime > ToDateonly)
                                {
                                    ToDateonly = LastExportTime;
                                }
                            }
                            else if (this.checkBoxLastExport.Checked)
                            {
                                FromDateonly = LastExportTime;
                                ToDateonly = System.DateTime.Now;
                            }

                            salesOrderQueries[0] = string.Format("SELECT sales.InvoiceNumber,Customers.CustomerID,sales.PromisedDate,sales.InvoiceDate,sales.ShipToAddress,sales.ShipToAddressLine1,sales.ShipToAddressline2,sales.ShipToAddressline3,sales.ShipToAddressline4,sales.CustomerPONumber,sales.Comment,ShippingMethods.ShippingMethod FROM sales Left outer join Customers on Sales.CardRecordid = Customers.CardRecordId left outer join ShippingMethods on sales.ShippingMethodID = ShippingMethods.ShippingMethodID WHERE sales.invoicestatusid ='OR'AND SALES.InvoiceDate >= '{0}' AND SALES.InvoiceDate <= '{1}'", FromDateonly.ToString("yyyy-MM-dd HH:mm:ss"), ToDateonly.ToString("yyyy-MM-dd HH:mm:ss"));

                        }


                        // With date range and invoice number both ticked, the number range is
                        // added on top of the date window built above.
                        if (this.checkBoxDaterange.Checked == true && this.checkBoxMyobInvoiceNumber.Checked == true)
                        {
                            // An empty bound shows the message and focuses that box; the query
                            // array and the saved date are left unchanged.
                            if (this.textBoxFromInvoiceNumber.Text == string.Empty)
                            {

                                MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG072"), "Zed Axis",
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                this.textBoxFromInvoiceNumber.Focus();
                                return;
                            }

                            if (this.textBoxToInvoiceNumber.Text == string.Empty)
                            {

                                MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG072"), "Zed Axis",
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                this.textBoxToInvoiceNumber.Focus();
                                return;
                            }

                            // Single quotes in the boxes are doubled, so a quote typed into a box
                            // stays inside its SQL string literal.
                            salesOrderQueries[0] = string.Format("SELECT sales.InvoiceNumber,Customers.CustomerID,sales.PromisedDate,sales.InvoiceDate,sales.ShipToAddress,sales.ShipToAddressLine1,sales.ShipToAddressline2,sales.ShipToAddressline3,sales.ShipToAddressline4,sales.CustomerPONumber,sales.Comment,ShippingMethods.ShippingMethod FROM sales Left outer join Customers on Sales.CardRecordid = Customers.CardRecordId left outer join ShippingMethods on sales.ShippingMethodID = ShippingMethods.ShippingMethodID WHERE sales.invoicestatusid ='OR'AND SALES.INVOICENUMBER >= '{0}' AND SALES.INVOICENUMBER <= '{1}' AND SALES.InvoiceDate >= '{2}' AND SALES.InvoiceDate <= '{3}'", this.textBoxFromInvoiceNumber.Text.Replace("'", "''"), this.textBoxToInvoiceNumber.Text.Replace("'", "''"), FromDateonly.ToString("yyyy-MM-dd HH:mm:ss"), ToDateonly.ToString("yyyy-MM-dd HH:mm:ss"));


                        }
                        else if (this.checkBoxMyobInvoiceNumber.Checked == true)
                        {
                            if (this.textBoxFromInvoiceNumber.Text == string.Empty)
                            {

                                MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG072"), "Zed Axis",
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                this.textBoxFromInvoiceNumber.Focus();
                                return;
                            }

                            if (this.textBoxToInvoiceNumber.Text == string.Empty)
                            {

                                MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG072"), "Zed Axis",
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                this.textBoxToInvoiceNumber.Focus();
                                return;
                            }


                            // Number-only filter: open sales rows whose INVOICENUMBER lies between
                            // the two quoted bounds.
                            salesOrderQueries[0] = string.Format("SELECT sales.InvoiceNumber,Customers.CustomerID,sales.PromisedDate,sales.InvoiceDate,sales.ShipToAddress,sales.ShipToAddressLine1,sales.ShipToAddressline2,sales.ShipToAddressline3,sales.ShipToAddressline4,sales.CustomerPONumber,sales.Comment,ShippingMethods.ShippingMethod FROM sales Left outer join  Customers on Sales.CardRecordid = Customers.CardRecordId left outer join ShippingMethods on sales.ShippingMethodID = ShippingMethods.ShippingMethodID WHERE sales.invoicestatusid ='OR' AND (SALES.INVOICENUMBER >= '{0}' AND SALES.INVOICENUMBER <= '{1}')", this.textBoxFromInvoiceNumber.Text.Replace("'", "''"), this.textBoxToInvoiceNumber.Text.Replace("'", "''"));
                        }

                        // The end of the queried window is recorded here. It is saved when the
                        // query returns a data set, including one with no rows, unless no date
                        // filter set it, so the next last-export run starts from this point.
                        ExportToDate = ToDateonly;
                        this.dataGridViewResult.DataSource = null;
                        DataSet myDataSet;
                        // With no box ticked, salesOrderQueries[0] keeps its previous value and
                        // that query runs again.
                        myDataSet = MYOBConnection.GetInstance().GetData(salesOrderQueries[0].ToString());
                        // A null data set returns before the save, so the last export date is not
                        // moved.
                        if (myDataSet == null)
                        {

                            MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG061"), "Zed Axis",
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            this.dataGridViewResult.DataSource = null;
                            this.dataGridViewResult.Visible = false;
                            return;
                        }
                        if (myDataSet.Tables[0].Rows.Count == 0)
                        {
                            MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG061"), "Zed Axis",
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            this.dataGridViewResult.DataSource = null;
                            this.dataGridViewResult.Visible = false;
                            if (ExportToDate != System.DateTime.MinValue)
                                this.exportSettings.SaveLastExportDate(this.comboBoxDatatype.SelectedItem.ToString(), ExportToDate);
                            return;
                        }
                        else
                        {
                            // The grid is bound to the first table and the select-all toggle below
                            // raises CheckedChanged for the new rows, as in the customer and item
                            // grids.
                            this.dataGridViewResult.DataSource = myDataSet.Tables[0];
                            this.dataGridViewResult.Visible = true;
                            this.checkBoxSelectAll.Visible = true;
                            this.checkBoxSelectAll.Checked = false;
                            this.checkBoxSelectAll.Checked = true;
                            this.groupBoxExportFormat.Visible = true;
                            if (ExportToDate != System.DateTime.MinValue)
                                this.exportSettings.SaveLastExportDate(this.comboBoxDatatype.SelectedItem.ToString(), ExportToDate);
                        }
                    
                    
                    
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());

            }
        }

        /// <summary>
        /// Querries the open purchase orders based on date or purchase number and shows them in
        /// grid
        /// </summary>
        private void ShowPurchaseOrder()
        {
            // Purchase orders read and save the last export date under "Purchase Order", filter
            // dates on PURCHASEDATE and numbers on PURCHASENUMBER, and use checkBoxPurchaseNumber
            // with the purchase number boxes.
            ShowMYOBRecords("Purchase Order", purchaseOrderQueries,
                "SELECT PURCHASES.PURCHASENUMBER,SUPPLIERS.SUPPLIERID,PURCHASES.PROMISEDDATE FROM purchases left outer join Suppliers ON Purchases.CardRecordid = Suppliers.CardRecordId WHERE PURCHASES.PurchaseStatusID='OR'",
                "PURCHASES.PURCHASEDATE", "PURCHASES.PURCHASENUMBER", checkBoxPurchaseNumber, textBoxFromPurchaseNumber, textBoxToPurchaseNumber);
        }

        /// <summary>
        /// Querries the open invoices based on date or invoice number and shows them in grid
        /// </summary>
        private void ShowInvoice()
        {
            // The base query filters on a different invoicestatusid value than ShowSalesOrder, so
            // invoices and sales orders list different sales rows; the last export date is kept
            // under "Invoices".
            ShowMYOBRecords("Invoices", invoiceQueries,
                "SELECT sales.InvoiceNumber,Customers.CustomerID,sales.PromisedDate,sales.InvoiceDate,sales.ShipToAddress,sales.ShipToAddressLine1,sales.ShipToAddressline2,sales.ShipToAddressline3,sales.ShipToAddressline4,sales.CustomerPONumber,sales.Comment,ShippingMethods.ShippingMethod FROM sales Left outer join Customers on Sales.CardRecordid = Customers.CardRecordId left outer join ShippingMethods on sales.ShippingMethodID = ShippingMethods.ShippingMethodID WHERE sales.invoicestatusid ='O'",
                "SALES.InvoiceDate", "SALES.INVOICENUMBER", checkBoxMyobInvoiceNumber, textBoxFromInvoiceNumber, textBoxToInvoiceNumber);
        }

        /// <summary>
        /// Shared by ShowPurchaseOrder and ShowInvoice, with the same filter rules as
        /// ShowSalesOrder: last export alone runs from the saved export time to now, a date range
        /// runs between the picked dates (its end pushed out to the last export time when that is
        /// later), and the number range is added on top. The query is kept in queries[0], which the
        /// export reruns, so grid row N stays row N of its result. The end of the window is saved
        /// as the last export date of dataType.
        /// </summary>
        private void ShowMYOBRecords(string dataType, string[] queries, string selectQuery, string dateColumn, string numberColumn,
            CheckBox numberFilter, TextBox fromNumber, TextBox toNumber)
        {
            // Any connection other than MYOB returns at once, without touching the grid or the
            // saved date.
            if (this.strConnectedSoftware != "MYOB")
            {
                return;
            }
            try
            {
                string query = selectQuery;
                System.DateTime fromDate = System.DateTime.MinValue, toDate = System.DateTime.MinValue;
                // With neither date box ticked, no date clause is added and toDate stays MinValue,
                // so nothing is saved after the query.
                if (this.checkBoxLastExport.Checked || this.checkBoxDaterange.Checked)
                {
                    System.DateTime lastExportTime = System.DateTime.MinValue;
                    // The saved time is read only when last export is ticked; otherwise
                    // lastExportTime stays MinValue and can never push the end of the window out.
                    if (this.checkBoxLastExport.Checked)
                    {
                        lastExportTime = this.exportSettings.GetLastExportDate(dataType);
                    }
                    if (this.checkBoxDaterange.Checked)
                    {
                        fromDate = this.dateTimePickerFrom.Value;
                        toDate = this.dateTimePickerTo.Value;
                        if (this.checkBoxLastExport.Checked && lastExportTime > toDate)
                        {
                            toDate = lastExportTime;
                        }
                    }
                    else
                    {
                        // Last export alone: from the saved time up to now.
                        fromDate = lastExportTime;
                        toDate = System.DateTime.Now;
                    }
                    // The clause starts with AND because each base query passed in already has a
                    // WHERE. Dates use the format yyyy-MM-dd HH:mm:ss, and both ends are
                    // inclusive.
                    query += string.Format(" AND {0} >= '{1}' AND {0} <= '{2}'", dateColumn, fromDate.ToString("yyyy-MM-dd HH:mm:ss"), toDate.ToString("yyyy-MM-dd HH:mm:ss"));
                }
                if (numberFilter.Checked)
                {
                    // Both bounds must be whole numbers, so only digits reach the SQL text.
                    long number;
                    // On failure focus goes to the From box even when only the To box is bad, and
                    // no query runs, so queries[0] and the saved date keep their old values.
                    if (!long.TryParse(fromNumber.Text, out number) || !long.TryParse(toNumber.Text, out number))
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG072"), "Zed Axis",
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        fromNumber.Focus();
                        return;
                    }
                    // long.TryParse accepts surrounding spaces and a sign, so the text is trimmed
                    // before it goes in. From 100 to 250 adds AND PURCHASES.PURCHASENUMBER >=
                    // '100' AND PURCHASES.PURCHASENUMBER <= '250'.
                    query += string.Format(" AND {0} >= '{1}' AND {0} <= '{2}'", numberColumn, fromNumber.Text.Trim(), toNumber.Text.Trim());
                }
                // The query is stored before it runs, so queries[0] is replaced even when the
                // query returns nothing or fails.
                queries[0] = query;
                ExportToDate = toDate;
                this.dataGridViewResult.DataSource = null;
                DataSet records = MYOBConnection.GetInstance().GetData(query);
                // A null data set and a zero-row first table share one message; the grid was
                // already unbound just above, so it is only hidden here.
                if (records == null || records.Tables[0].Rows.Count == 0)
                {
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG061"), "Zed Axis",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    this.dataGridViewResult.Visible = false;
                }
                else
                {
                    this.dataGridViewResult.DataSource = records.Tables[0];
                    this.dataGridViewResult.Visible = true;
                    this.checkBoxSelectAll.Visible = true;
                    // Unchecking and then checking raises CheckedChanged on each bind, even when
                    // select-all was already ticked.
                    this.checkBoxSelectAll.Checked = false;
                    this.checkBoxSelectAll.Checked = true;
                    this.groupBoxExportFormat.Visible = true;
                }
                // Not saved when the query failed or when no date filter set the end of the window.
                if (records != null && ExportToDate != System.DateTime.MinValue)
                    this.exportSettings.SaveLastExportDate(dataType, ExportToDate);
            }
            catch (Exception ex)
            {
                // Message and stack trace go to the error log, then the message is shown;
                // queries[0] may already hold the new query at this point.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                MessageBox.Show(ex.Message.ToString());
            }
        }
        #endregion
    }
}
