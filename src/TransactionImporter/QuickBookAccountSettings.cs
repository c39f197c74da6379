/*
 * Lets the user pick an item type, a tax code and three accounts from lists read from the company
 * file named by the static QBFileName, then saves these choices with a gross-amount flag as a
 * DefaultAccountSettings record. Load fills every list first and only then selects the saved
 * values, so a selection can only match an entry the queries returned. OK requires an income
 * account, writes every field and closes; Cancel closes without saving. GetInstance and Dispose
 * together keep the static field either null or pointing at a live form.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using BriveVel;

namespace TransactionImporter
{
    /// <summary>
    /// Dialog for the QuickBooks defaults used when an import creates a missing item: the item
    /// type, tax code, income, cost of goods sold and asset accounts, and whether amounts are
    /// gross. They are saved per company file through DefaultAccountSettings, which the imports
    /// read. One shared instance is handed out by GetInstance.
    /// </summary>
    public class QuickBookAccountSettings : Form
    {
        #region Member Variables
        /// <summary>
        /// Shared instance; Dispose sets it back to null so the next GetInstance call builds a
        /// fresh form.
        /// </summary>
        private static QuickBookAccountSettings m_QuickBookAccountSettings = null;
        /// <summary>
        /// Company file the lists are read from and the settings are saved against.
        /// </summary>
        private static string m_QBFileName = string.Empty;
        #endregion

        #region Controls
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBoxAccounts;
        private System.Windows.Forms.Label labelType;
        private System.Windows.Forms.ComboBox comboBoxType;
        private System.Windows.Forms.Label labelTaxCode;
        private System.Windows.Forms.ComboBox comboBoxTaxCode;
        private System.Windows.Forms.Label labelIncomeAccount;
        private System.Windows.Forms.ComboBox comboBoxIncomeAccount;
        private System.Windows.Forms.Label labelCOGSAccount;
        private System.Windows.Forms.ComboBox comboBoxCOGSAccount;
        private System.Windows.Forms.Label labelAssetAccount;
        private System.Windows.Forms.ComboBox comboBoxAssetAccount;
        private System.Windows.Forms.CheckBox checkBoxGrossToNet;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        #endregion

        #region Constructor
        public QuickBookAccountSettings()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Static, so it must be set before the dialog loads: Load queries every list with it, and
        /// OK stores it as the saved record's File.
        /// </summary>
        public static string QBFileName
        {
            get { return m_QBFileName; }
            set { m_QBFileName = value; }
        }
        #endregion

        /// <summary>
        /// Returns the shared dialog, building a new one after the last was disposed.
        /// </summary>
        public static QuickBookAccountSettings GetInstance()
        {
            // Either case builds a new form; otherwise the same form is returned with its current
            // selections.
            if (m_QuickBookAccountSettings == null || m_QuickBookAccountSettings.IsDisposed)
            {
                m_QuickBookAccountSettings = new QuickBookAccountSettings();
            }
            return m_QuickBookAccountSettings;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Cleared on both the disposing and the finalizer path, because it sits outside the
            // components check.
            m_QuickBookAccountSettings = null;
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// All five lists are drop-down lists, so only entries added here or in Load can be chosen,
        /// and the item type list holds exactly three fixed values. OK and Cancel carry no
        /// DialogResult, and the form sets no AcceptButton or CancelButton, so the dialog closes
        /// only through their Click handlers or the window's close box.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxAccounts = new System.Windows.Forms.GroupBox();
            this.labelType = new System.Windows.Forms.Label();
            this.comboBoxType = new System.Windows.Forms.ComboBox();
            this.labelTaxCode = new System.Windows.Forms.Label();
            this.comboBoxTaxCode = new System.Windows.Forms.ComboBox();
            this.labelIncomeAccount = new System.Windows.Forms.Label();
            this.comboBoxIncomeAccount = new System.Windows.Forms.ComboBox();
            this.labelCOGSAccount = new System.Windows.Forms.Label();
            this.comboBoxCOGSAccount = new System.Windows.Forms.ComboBox();
            this.labelAssetAccount = new System.Windows.Forms.Label();
            this.comboBoxAssetAccount = new System.Windows.Forms.ComboBox();
            this.checkBoxGrossToNet = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxAccounts.SuspendLayout();
            this.SuspendLayout();
            // 
            // labels and combos, one row each
            // 
            this.labelType.AutoSize = true;
            this.labelType.Location = new System.Drawing.Point(15, 28);
            this.labelType.Name = "labelType";
            this.labelType.Text = "Item Type :";
            this.comboBoxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxType.Items.AddRange(new object[] { "InventoryPart", "NonInventoryPart", "Service" });
            this.comboBoxType.Location = new System.Drawing.Point(150, 25);
            this.comboBoxType.Name = "comboBoxType";
            this.comboBoxType.Size = new System.Drawing.Size(220, 21);
            this.labelTaxCode.AutoSize = true;
            this.labelTaxCode.Location = new System.Drawing.Point(15, 58);
            this.labelTaxCode.Name = "labelTaxCode";
            this.labelTaxCode.Text = "Tax Code :";
            this.comboBoxTaxCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTaxCode.Location = new System.Drawing.Point(150, 55);
            this.comboBoxTaxCode.Name = "comboBoxTaxCode";
            this.comboBoxTaxCode.Size = new System.Drawing.Size(220, 21);
            this.labelIncomeAccount.AutoSize = true;
            this.labelIncomeAccount.Location = new System.Drawing.Point(15, 88);
            this.labelIncomeAccount.Name = "labelIncomeAccount";
            this.labelIncomeAccount.Text = "Income Account :";
            this.comboBoxIncomeAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxIncomeAccount.Location = new System.Drawing.Point(150, 85);
            this.comboBoxIncomeAccount.Name = "comboBoxIncomeAccount";
            this.comboBoxIncomeAccount.Size = new System.Drawing.Size(220, 21);
            this.labelCOGSAccount.AutoSize = true;
            this.labelCOGSAccount.Location = new System.Drawing.Point(15, 118);
            this.labelCOGSAccount.Name = "labelCOGSAccount";
            this.labelCOGSAccount.Text = "COGS Account :";
            this.comboBoxCOGSAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCOGSAccount.Location = new System.Drawing.Point(150, 115);
            this.comboBoxCOGSAccount.Name = "comboBoxCOGSAccount";
            this.comboBoxCOGSAccount.Size = new System.Drawing.Size(220, 21);
            this.labelAssetAccount.AutoSize = true;
            this.labelAssetAccount.Location = new System.Drawing.Point(15, 148);
            this.labelAssetAccount.Name = "labelAssetAccount";
            this.labelAssetAccount.Text = "Asset Account :";
            this.comboBoxAssetAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAssetAccount.Location = new System.Drawing.Point(150, 145);
            this.comboBoxAssetAccount.Name = "comboBoxAssetAccount";
            this.comboBoxAssetAccount.Size = new System.Drawing.Size(220, 21);
            this.checkBoxGrossToNet.AutoSize = true;
            this.checkBoxGrossToNet.Location = new System.Drawing.Point(150, 177);
            this.checkBoxGrossToNet.Name = "checkBoxGrossToNet";
            this.checkBoxGrossToNet.Text = "Amounts are gross (tax included)";
            // 
            // groupBoxAccounts
            // 
            this.groupBoxAccounts.Controls.Add(this.labelType);
            this.groupBoxAccounts.Controls.Add(this.comboBoxType);
            this.groupBoxAccounts.Controls.Add(this.labelTaxCode);
            this.groupBoxAccounts.Controls.Add(this.comboBoxTaxCode);
            this.groupBoxAccounts.Controls.Add(this.labelIncomeAccount);
            this.groupBoxAccounts.Controls.Add(this.comboBoxIncomeAccount);
            this.groupBoxAccounts.Controls.Add(this.labelCOGSAccount);
            this.groupBoxAccounts.Controls.Add(this.comboBoxCOGSAccount);
            this.groupBoxAccounts.Controls.Add(this.labelAssetAccount);
            this.groupBoxAccounts.Controls.Add(this.comboBoxAssetAccount);
            this.groupBoxAccounts.Controls.Add(this.checkBoxGrossToNet);
            this.groupBoxAccounts.Location = new System.Drawing.Point(12, 12);
            this.groupBoxAccounts.Name = "groupBoxAccounts";
            this.groupBoxAccounts.Size = new System.Drawing.Size(390, 210);
            this.groupBoxAccounts.Text = "Create Items";
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(246, 232);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.Text = "&OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(327, 232);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // QuickBookAccountSettings
            // 
            this.ClientSize = new System.Drawing.Size(414, 267);
            this.Controls.Add(this.groupBoxAccounts);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QuickBookAccountSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "QuickBooks Account Settings for Items";
            this.Load += new System.EventHandler(this.QuickBookAccountSettings_Load);
            this.groupBoxAccounts.ResumeLayout(false);
            this.groupBoxAccounts.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        #region Events
        /// <summary>
        /// Fills the lists from the company file and selects the values saved for it.
        /// </summary>
        private void QuickBookAccountSettings_Load(object sender, EventArgs e)
        {
            // One try covers every query: if, say, the COGS query throws, the asset and tax code
            // lists are not filled and no saved values are selected.
            try
            {
                QBAccountQueryListCollection accounts = new QBAccountQueryListCollection();
                // Each FillAccounts call clears its list before adding, so loading again does not
                // duplicate entries.
                FillAccounts(comboBoxIncomeAccount, accounts.PopulateIncomeAccountQuery(QBFileName));
                FillAccounts(comboBoxCOGSAccount, new QBAccountQueryListCollection().PopulateCOGSAccountQuery(QBFileName));
                FillAccounts(comboBoxAssetAccount, new QBAccountQueryListCollection().PopulateAssetAccountQuery(QBFileName));
                comboBoxTaxCode.Items.Clear();
                foreach (QBTaxCodeList taxCode in new QBTaxCodeListCollection().PopulateTaxCodeList(QBFileName))
                {
                    comboBoxTaxCode.Items.Add(taxCode.Name);
                }
                // A null result means nothing was saved, and every list keeps no selection.
                DefaultAccountSettings saved = new DefaultAccountSettings().GetDefaultAccountSettings();
                if (saved != null)
                {
                    comboBoxType.SelectedItem = saved.Type;
                    comboBoxTaxCode.SelectedItem = saved.TaxCode;
                    comboBoxIncomeAccount.SelectedItem = saved.IncomeAccount;
                    comboBoxCOGSAccount.SelectedItem = saved.COGSAccount;
                    comboBoxAssetAccount.SelectedItem = saved.AssetAccount;
                    // Only the exact string "1" ticks the box; "0", null or any other text leaves
                    // it unticked, which matches the "1" or "0" written by OK.
                    checkBoxGrossToNet.Checked = saved.GrossToNet == "1";
                }
            }
            catch (Exception ex)
            {
                // Logs the message and then the stack trace before warning; the dialog stays open
                // showing whatever lists were filled before the failure.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG090"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// The income account is required, as in the MYOB settings; the rest may stay empty.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Only the income account is checked; the other lists may be left unselected and are
            // saved as empty strings.
            if (comboBoxIncomeAccount.SelectedItem == null)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG091"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Close runs only after save returns, so a failed save keeps the dialog open with the
            // user's choices intact.
            try
            {
                DefaultAccountSettings settings = new DefaultAccountSettings();
                settings.File = QBFileName;
                settings.Type = SelectedText(comboBoxType);
                settings.TaxCode = SelectedText(comboBoxTaxCode);
                settings.IncomeAccount = SelectedText(comboBoxIncomeAccount);
                settings.COGSAccount = SelectedText(comboBoxCOGSAccount);
                settings.AssetAccount = SelectedText(comboBoxAssetAccount);
                settings.GrossToNet = checkBoxGrossToNet.Checked ? "1" : "0";
                settings.save();
                this.Close();
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG095"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Closes without writing anything, so selections made since Load are lost.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Clears the list, then adds each account's FullName in the order the query returned them.
        /// </summary>
        private static void FillAccounts(ComboBox comboBox, Collection<QBAccountQueryList> accounts)
        {
            comboBox.Items.Clear();
            foreach (QBAccountQueryList account in accounts)
            {
                comboBox.Items.Add(account.FullName);
            }
        }

        /// <summary>
        /// Example: with no COGS account chosen, comboBoxCOGSAccount.SelectedItem is null, so this
        /// returns an empty string, and OK saves that as the COGS account.
        /// </summary>
        private static string SelectedText(ComboBox comboBox)
        {
            return comboBox.SelectedItem == null ? string.Empty : comboBox.SelectedItem.ToString();
        }
        #endregion
    }
}
