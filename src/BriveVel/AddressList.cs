/*
 * Shows one checkable entry per row of the DataSet's first table and, on OK, joins the EmailID
 * values of the checked rows into Addresses. Entry positions match row positions, so the OK
 * handler maps each checked index straight back to its row; Cancel closes the dialog without
 * setting Addresses.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace BriveVel
{
    /// <summary>
    /// Lists the trading partners' mail addresses (TPName, EmailID rows) to pick recipients from.
    /// Addresses holds the checked addresses joined by "; " after OK, and null after Cancel.
    /// </summary>
    public class AddressList : Form
    {
        #region Member Variables
        private DataSet m_AddressDetails;
        /// <summary>
        /// Stays null until OK is clicked, which lets callers tell a cancel from an empty
        /// selection.
        /// </summary>
        private string m_Addresses = null;
        #endregion

        #region Controls
        private System.Windows.Forms.CheckedListBox checkedListBoxAddresses;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        #endregion

        #region Constructor
        /// <summary>
        /// Lists one entry per row of the first table: "TPName [EmailID]". A null set lists
        /// nothing.
        /// </summary>
        public AddressList(DataSet addressDetails)
        {
            InitializeComponent();
            m_AddressDetails = addressDetails;
            if (m_AddressDetails != null && m_AddressDetails.Tables.Count > 0)
            {
                foreach (DataRow row in m_AddressDetails.Tables[0].Rows)
                {
                    // Entries are added in row order; buttonOK_Click depends on that to find each
                    // checked entry's row.
                    checkedListBoxAddresses.Items.Add(row["TPName"].ToString() + " [" + row["EmailID"].ToString() + "]");
                }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The checked addresses joined by "; ", empty when none is checked, null when cancelled.
        /// </summary>
        public string Addresses
        {
            get { return m_Addresses; }
        }
        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.checkedListBoxAddresses = new System.Windows.Forms.CheckedListBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // checkedListBoxAddresses
            // 
            this.checkedListBoxAddresses.CheckOnClick = true;
            this.checkedListBoxAddresses.Location = new System.Drawing.Point(12, 12);
            this.checkedListBoxAddresses.Name = "checkedListBoxAddresses";
            this.checkedListBoxAddresses.Size = new System.Drawing.Size(360, 214);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(216, 236);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.Text = "&OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(297, 236);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.Text = "&Cancel";
            // 
            // AddressList
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(384, 271);
            this.Controls.Add(this.checkedListBoxAddresses);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddressList";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Address Book";
            this.ResumeLayout(false);
        }
        #endregion

        #region Events
        private void buttonOK_Click(object sender, EventArgs e)
        {
            List<string> selected = new List<string>();
            foreach (int index in checkedListBoxAddresses.CheckedIndices)
            {
                // No entries exist without a first table, so this lookup only runs when that table
                // is present.
                selected.Add(m_AddressDetails.Tables[0].Rows[index]["EmailID"].ToString());
            }
            m_Addresses = string.Join("; ", selected.ToArray());
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        #endregion
    }
}
