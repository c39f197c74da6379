/*
 * Event handlers for the import form's item-loading step and its item-ID range filter. Progress
 * from the background worker that loads items goes both to a shared utility and to the status-bar
 * progress bar. A checkbox switches the item-ID panel on and off and hides the other filter
 * panels, and the two range text boxes accept only digits.
 */
using System;
using System.Linq;
using System.Management.Instrumentation;
using System.Windows.Forms;
using System.ComponentModel;
using BriveVel;
using System.ServiceProcess;
#region Converter API
using System.Net.Sockets;


#endregion

namespace TransactionImporter
{
    public partial class TransactionImporter : Form
    {
        /// <summary>
        /// Reports progress of the backgroundworker that loads qb items
        /// </summary>
        private void backgroundWorkerQBItemLoader_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // The percentage is sent to the shared utility first; the progress bar's Value setter
            // throws if it lies outside the bar's Minimum–Maximum range.
            BriveVel.CommonUtilities.SetPercentageComplete(e.ProgressPercentage);
            toolStripProgressBarIndicator.Value = e.ProgressPercentage;
        }

        private void checkBoxMyobItemId_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxMyobItemId.Checked)
            {
                toolTipInfo.Show("This is largest item id of Myob", textBoxToItemID);
                panelCustomerID.Visible = false;
                panelItemID.Enabled = true;
                panelItemID.Visible = true;
                panelSalesOrder.Visible = false;
                panelRefNumber.Visible = false;
                panelPurchaseOrder.Visible = false;
            }
            else
            {
                // Unchecking keeps the item-ID panel visible but disabled, so only Enabled differs
                // between the two branches.
                toolTipInfo.Hide(textBoxToItemID);
                panelItemID.Enabled = false;
                panelItemID.Visible = true;
                panelCustomerID.Visible = false;
                panelSalesOrder.Visible = false;
                panelRefNumber.Visible = false;
                panelPurchaseOrder.Visible = false;
            }
        }

        /// <summary>
        /// Allow only numeric value keypress
        /// </summary>
        private void textBoxFromItemId_KeyPress(object sender, KeyPressEventArgs e)
        {
            // "\b" is backspace, kept so the user can delete; setting Handled suppresses any other
            // key, so '7' passes and 'a' is dropped.
            string keyPressAllow = "\b0123456789";
            e.Handled = (keyPressAllow.Contains(e.KeyChar.ToString()) == false);
        }

        /// <summary>
        /// Allow only numeric value keypress
        /// </summary>
        private void textBoxToItemID_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Same digit-and-backspace rule as the from-ID box.
            string keyPressAllow = "\b0123456789";
            e.Handled = (keyPressAllow.Contains(e.KeyChar.ToString()) == false);
        }
    }
}
