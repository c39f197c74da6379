using System;
using System.Windows.Forms;

namespace TransactionImporter
{
    partial class TransactionImporter
    {
        private void textBoxToRefNumber_KeyPress(object sender, KeyPressEventArgs e)
        {
            string numbers = "\b0123456789";
            if (!numbers.Contains(e.KeyChar.ToString()))
            {
                e.Handled = true;
                return;
            }
        }

        private void checkBoxCustomerIDMyob_CheckedChanged(object sender, EventArgs e)
        {
            if (this.checkBoxCustomerIDMyob.Checked)
            {
                this.toolTipInfo.Show("This is largest customer id of Myob", this.textBoxToCustomerID);
                this.panelCustomerID.Enabled = true;
                this.panelCustomerID.Visible = true;
                this.panelItemID.Visible = false;
                this.panelPurchaseOrder.Visible = false;
                this.panelSalesOrder.Visible = false;
                this.panelRefNumber.Visible = false;

            }
            else
            {
                this.toolTipInfo.Hide(this.textBoxToCustomerID);
                this.panelCustomerID.Enabled = false;
                this.panelCustomerID.Visible = true;
                this.panelItemID.Visible = false;
                this.panelPurchaseOrder.Visible = false;
                this.panelSalesOrder.Visible = false;
                this.panelRefNumber.Visible = false;
            }
        }

        private void checkBoxMyobInvoiceNumber_CheckedChanged(object sender, EventArgs e)
        {
            if (this.checkBoxMyobInvoiceNumber.Checked)
            {
                this.panelSalesOrder.Enabled = true;
                this.panelItemID.Visible = false;
                this.panelCustomerID.Visible = false;
                this.panelRefNumber.Visible = false;
                this.panelSalesOrder.Visible = true;
                this.panelPurchaseOrder.Visible = false;

            }

            else
            {
                this.panelSalesOrder.Enabled = false;
                this.panelSalesOrder.Visible = true;
                this.panelItemID.Visible = false;
                this.panelCustomerID.Visible = false;
                this.panelRefNumber.Visible = false;
                this.panelPurchaseOrder.Visible = false;
            }
        }
        private void textBoxFromCustomerID_KeyPress(object sender, KeyPressEventArgs e)
        {
            string numbers = "\b0123456789";
            if (!numbers.Contains(e.KeyChar.ToString()))
            {
                e.Handled = true;
                return;
            }
        }

        private void textBoxToCustomerID_KeyPress(object sender, KeyPressEventArgs e)
        {
            string numbers = "\b0123456789";
            if (!numbers.Contains(e.KeyChar.ToString()))
            {
                e.Handled = true;
                return;
            }
        }
    }
}
