/*
 * Dialog that lets the user pick a tax code and income, expense and asset accounts from lists
 * supplied by MYOBAccounts, with previously saved choices preselected. It saves those choices
 * together with the static MYOBFileName. GetInstance hands out one shared form, and Dispose clears
 * it, so the next request after closing builds a new form. On Load, LoadMYOBAccountList binds each
 * combo box and restores the saved values. OK requires an income account, packs the selections
 * into an array for SaveAccountSettings and closes, while Reset only clears the selections. Load
 * and save failures are logged and shown as a warning box instead of being thrown to the caller.
 */
using System;
using System.Data;
using System.Windows.Forms;
using BriveVel;
using MYOBEntities;

namespace BriveVel
{
    public class MYOBAccountSettings : Form
    {
        /// <summary>
        /// The single shared form handed out by GetInstance; Dispose sets it back to null so a
        /// disposed form is not handed out again.
        /// </summary>
        static MYOBAccountSettings m_MYOBAccountSettings = null;
        /// <summary>
        /// Becomes the fifth element of the saved settings; because it is static, the caller must
        /// set it before OK is clicked, and a null value makes the ToString call in buttonOK_Click
        /// throw into its catch block.
        /// </summary>
        static string m_MYOBFileName = null;

        public static string MYOBFileName
        {
            get { return MYOBAccountSettings.m_MYOBFileName; }
            set { MYOBAccountSettings.m_MYOBFileName = value; }
        }

        /// <summary>
        /// Builds the controls only; the combo boxes stay empty until the Load event fills them.
        /// </summary>
        public MYOBAccountSettings()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }        

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            // Runs on both dispose paths, not only when disposing is true, so GetInstance builds a
            // new form after this one is disposed.
            m_MYOBAccountSettings = null;
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MYOBAccountSettings));
            this.groupBoxAccounts = new System.Windows.Forms.GroupBox();
            this.labelIncomeMandatory = new System.Windows.Forms.Label();
            this.comboBoxAssetAccount = new System.Windows.Forms.ComboBox();
            this.labelAssetAccount = new System.Windows.Forms.Label();
            this.comboBoxExpenseAccount = new System.Windows.Forms.ComboBox();
            this.labelExpenseAccount = new System.Windows.Forms.Label();
            this.comboBoxIncomeAccount = new System.Windows.Forms.ComboBox();
            this.labelIncomeAccount = new System.Windows.Forms.Label();
            this.comboBoxTaxCode = new System.Windows.Forms.ComboBox();
            this.labelTaxCode = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonReset = new System.Windows.Forms.Button();
            this.groupBoxAccounts.SuspendLayout();
            this.SuspendLayout();

            //
            // groupBoxAccounts
            //
            this.groupBoxAccounts.Controls.Add(this.labelIncomeMandatory);
            this.groupBoxAccounts.Controls.Add(this.comboBoxAssetAccount);
            this.groupBoxAccounts.Controls.Add(this.labelAssetAccount);
            this.groupBoxAccounts.Controls.Add(this.comboBoxExpenseAccount);
            this.groupBoxAccounts.Controls.Add(this.labelExpenseAccount);
            this.groupBoxAccounts.Controls.Add(this.comboBoxIncomeAccount);
            this.groupBoxAccounts.Controls.Add(this.labelIncomeAccount);
            this.groupBoxAccounts.Controls.Add(this.comboBoxTaxCode);
            this.groupBoxAccounts.Controls.Add(this.labelTaxCode);
            this.groupBoxAccounts.Location = new System.Drawing.Point(41, 39);
            this.groupBoxAccounts.Name = "groupBoxAccounts";
            this.groupBoxAccounts.Size = new System.Drawing.Size(409, 211);
            this.groupBoxAccounts.TabIndex = 0;
            this.groupBoxAccounts.TabStop = false;
            this.groupBoxAccounts.Text = "Create Items";

            //
            // labelIncomeMandatory
            //
            this.labelIncomeMandatory.AutoSize = true;
            this.labelIncomeMandatory.ForeColor = System.Drawing.Color.Red;
            this.labelIncomeMandatory.Location = new System.Drawing.Point(318, 70);
            this.labelIncomeMandatory.Name = "labelIncomeMandatory";
            this.labelIncomeMandatory.Size = new System.Drawing.Size(14, 13);
            this.labelIncomeMandatory.TabIndex = 9;
            this.labelIncomeMandatory.Text = "*";

            //
            // comboBoxAssetAccount
            //
            this.comboBoxAssetAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAssetAccount.FormattingEnabled = true;
            this.comboBoxAssetAccount.Location = new System.Drawing.Point(132, 144);
            this.comboBoxAssetAccount.Name = "comboBoxAssetAccount";
            this.comboBoxAssetAccount.Size = new System.Drawing.Size(180, 21);
            this.comboBoxAssetAccount.TabIndex = 7;

            //
            // labelAssetAccount
            //
            this.labelAssetAccount.AutoSize = true;
            this.labelAssetAccount.Location = new System.Drawing.Point(25, 152);
            this.labelAssetAccount.Name = "labelAssetAccount";
            this.labelAssetAccount.Size = new System.Drawing.Size(96, 13);
            this.labelAssetAccount.TabIndex = 6;
            this.labelAssetAccount.Text = "Asset Account :";

            //
            // comboBoxExpenseAccount
            //
            this.comboBoxExpenseAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxExpenseAccount.FormattingEnabled = true;
            this.comboBoxExpenseAccount.Location = new System.Drawing.Point(132, 107);
            this.comboBoxExpenseAccount.Name = "comboBoxExpenseAccount";
            this.comboBoxExpenseAccount.Size = new System.Drawing.Size(180, 21);
            this.comboBoxExpenseAccount.TabIndex = 5;

            //
            // labelExpenseAccount
            //
            this.labelExpenseAccount.AutoSize = true;
            this.labelExpenseAccount.Location = new System.Drawing.Point(8, 107);
            this.labelExpenseAccount.Name = "labelExpenseAccount";
            this.labelExpenseAccount.Size = new System.Drawing.Size(113, 13);
            this.labelExpenseAccount.TabIndex = 4;
            this.labelExpenseAccount.Text = "Expense Account :";

            //
            // comboBoxIncomeAccount
            //
            this.comboBoxIncomeAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxIncomeAccount.FormattingEnabled = true;
            this.comboBoxIncomeAccount.Location = new System.Drawing.Point(132, 67);
            this.comboBoxIncomeAccount.Name = "comboBoxIncomeAccount";
            this.comboBoxIncomeAccount.Size = new System.Drawing.Size(180, 21);
            this.comboBoxIncomeAccount.TabIndex = 3;

            //
            // labelIncomeAccount
            //
            this.labelIncomeAccount.AutoSize = true;
            this.labelIncomeAccount.Location = new System.Drawing.Point(13, 67);
            this.labelIncomeAccount.Name = "labelIncomeAccount";
            this.labelIncomeAccount.Size = new System.Drawing.Size(108, 13);
            this.labelIncomeAccount.TabIndex = 2;
            this.labelIncomeAccount.Text = "Income Account :";

            //
            // comboBoxTaxCode
            //
            this.comboBoxTaxCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTaxCode.FormattingEnabled = true;
            this.comboBoxTaxCode.Location = new System.Drawing.Point(132, 29);
            this.comboBoxTaxCode.Name = "comboBoxTaxCode";
            this.comboBoxTaxCode.Size = new System.Drawing.Size(180, 21);
            this.comboBoxTaxCode.TabIndex = 1;

            //
            // labelTaxCode
            //
            this.labelTaxCode.AutoSize = true;
            this.labelTaxCode.Location = new System.Drawing.Point(50, 29);
            this.labelTaxCode.Name = "labelTaxCode";
            this.labelTaxCode.Size = new System.Drawing.Size(71, 13);
            this.labelTaxCode.TabIndex = 0;
            this.labelTaxCode.Text = "Tax Code :";

            //
            // buttonOK
            //
            this.buttonOK.Location = new System.Drawing.Point(180, 267);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 9;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);

            //
            // buttonCancel
            //
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(278, 267);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 10;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);

            //
            // buttonReset
            //
            this.buttonReset.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonReset.Location = new System.Drawing.Point(371, 267);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new System.Drawing.Size(75, 23);
            this.buttonReset.TabIndex = 11;
            this.buttonReset.Text = "Reset";
            this.buttonReset.UseVisualStyleBackColor = true;
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);

            //
            // MYOBAccountSettings
            //
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.ClientSize = new System.Drawing.Size(462, 317);
            this.Controls.Add(this.buttonReset);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBoxAccounts);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MYOBAccountSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MYOB Account Settings for Items";
            this.Load += new System.EventHandler(this.MYOBAccountSettings_Load);
            this.groupBoxAccounts.ResumeLayout(false);
            this.groupBoxAccounts.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
        
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.GroupBox groupBoxAccounts;
        private System.Windows.Forms.ComboBox comboBoxTaxCode;
        private System.Windows.Forms.Label labelTaxCode;
        private System.Windows.Forms.ComboBox comboBoxIncomeAccount;
        private System.Windows.Forms.Label labelIncomeAccount;
        private System.Windows.Forms.ComboBox comboBoxAssetAccount;
        private System.Windows.Forms.Label labelAssetAccount;
        private System.Windows.Forms.ComboBox comboBoxExpenseAccount;
        private System.Windows.Forms.Label labelExpenseAccount;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        /// <summary>
        /// The red asterisk beside the income account box; that is the only selection
        /// buttonOK_Click insists on.
        /// </summary>
        private System.Windows.Forms.Label labelIncomeMandatory;
        private System.Windows.Forms.Button buttonReset;


        /// <summary>
        /// Creates the shared form lazily on the first call and returns that same object on every
        /// later call until Dispose clears it.
        /// </summary>
        public static MYOBAccountSettings GetInstance()
        {
            if (m_MYOBAccountSettings == null)
            {
                m_MYOBAccountSettings = new MYOBAccountSettings();
            }
            return m_MYOBAccountSettings;
        }

        /// <summary>
        /// Closes without saving anything, so no selection made in this session is kept.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Shows the status text returned by the save and then closes; any exception is logged and
        /// reported with a warning, and the dialog stays open.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Stops before anything is saved when no income account is chosen, leaving the
                // dialog open for another try.
                if (comboBoxIncomeAccount.SelectedItem == null || comboBoxIncomeAccount.SelectedItem.ToString() == String.Empty)
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG091"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Fixed positions passed to SaveAccountSettings: 0 tax code, 1 income, 2 expense,
                // 3 asset account, 4 file name; a box with nothing selected contributes an empty
                // string.
                object[] MYOBAccountSettings = new Object[5];
                if (comboBoxTaxCode.SelectedItem == null)
                {
                    MYOBAccountSettings[0] = string.Empty;
                }
                else
                {
                    MYOBAccountSettings[0] = comboBoxTaxCode.SelectedItem.ToString();
                }
                if (comboBoxIncomeAccount.SelectedItem == null)
                {
                    MYOBAccountSettings[1] = string.Empty;
                }
                else
                {
                    MYOBAccountSettings[1] = comboBoxIncomeAccount.SelectedItem.ToString();
                }
                if (comboBoxExpenseAccount.SelectedItem == null)
                {
                    MYOBAccountSettings[2] = string.Empty;
                }
                else
                {
                    MYOBAccountSettings[2] = comboBoxExpenseAccount.SelectedItem.ToString();
                }
                if (comboBoxAssetAccount.SelectedItem == null)
                {
                    MYOBAccountSettings[3] = string.Empty;
                }
                else
                {
                    MYOBAccountSettings[3] = comboBoxAssetAccount.SelectedItem.ToString();
                }
                MYOBAccountSettings[4] = MYOBFileName.ToString();
                // The save reports its outcome as text, which is shown to the user unchanged.
                string status = MYOBAccounts.GetInstance().SaveAccountSettings(MYOBAccountSettings);
                MessageBox.Show(status, MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.Close();
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; the user sees a fixed failure message from
                // MessageCodes instead.
                CommonUtilities.WriteErrorLog(ex.Message.ToString());
                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG095"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK,MessageBoxIcon.Warning);
            }
        }

        private void MYOBAccountSettings_Load(object sender, EventArgs e)
        {
            LoadMYOBAccountList();
        }

        /// <summary>
        /// Fills each combo box from MYOBAccounts and restores the saved selection. A null list
        /// leaves that box unbound, and an exception stops the remaining boxes from loading before
        /// the warning is shown.
        /// </summary>
        protected void LoadMYOBAccountList()
        {
            try
            {
                MYOBAccounts objMYOBAccounts = new MYOBAccounts();
                // The saved settings come from a freshly created MYOBAccounts object, while the
                // four lists come from the shared instance.
                objMYOBAccounts = objMYOBAccounts.GetMYOBAccountsSettings();
                object[] taxcodelist = MYOBAccounts.GetInstance().GetSalesTaxCodeList();
                object[] assetAccountList = MYOBAccounts.GetInstance().GetAssetAccountList();
                object[] incomeAccountList = MYOBAccounts.GetInstance().GetIncomeAccountList();
                object[] expenseAccountList = MYOBAccounts.GetInstance().GetExpenseAccountList();
                if (taxcodelist != null)
                {
                    comboBoxTaxCode.DataSource = taxcodelist;
                    // Binding a data source selects the first item automatically, so the index is
                    // reset to -1 so that nothing appears chosen unless a saved value exists.
                    comboBoxTaxCode.SelectedIndex = -1;
                    taxcodelist = null;
                    // The saved value is matched by string form. If nothing matches, i stays 0 and
                    // the first item is selected: a saved "X" against items "A","B" selects "A".
                    if (objMYOBAccounts.TaxCode != null && objMYOBAccounts.TaxCode != String.Empty)
                    {
                        int i = 0;
                        for (int index = 0; index < comboBoxTaxCode.Items.Count; index++)
                        {
                            if (objMYOBAccounts.TaxCode.ToString() == comboBoxTaxCode.Items[index].ToString())
                            {
                                i = index;
                                break;
                            }
                        }
                        comboBoxTaxCode.SelectedIndex = i;
                    }
                }
                if (assetAccountList != null)
                {
                    // Same bind, clear and restore steps as the tax code box, applied to the asset
                    // account list.
                    comboBoxAssetAccount.DataSource = assetAccountList;
                    comboBoxAssetAccount.SelectedIndex = -1;
                    assetAccountList = null;
                    if (objMYOBAccounts.AssetAccount != null && objMYOBAccounts.AssetAccount != String.Empty)
                    {
                        int i = 0;
                        for (int index = 0; index < comboBoxAssetAccount.Items.Count; index++)
                        {
                            if (objMYOBAccounts.AssetAccount.ToString() == comboBoxAssetAccount.Items[index].ToString())
                            {
                                i = index;
                                break;
                            }
                        }
                        comboBoxAssetAccount.SelectedIndex = i;
                    }
                }
                if (incomeAccountList != null)
                {
                    // Same steps again for the income account, the selection that OK requires.
                    comboBoxIncomeAccount.DataSource = incomeAccountList;
                    comboBoxIncomeAccount.SelectedIndex = -1;
                    incomeAccountList = null;
                    if (objMYOBAccounts.IncomeAccount != null && objMYOBAccounts.IncomeAccount != String.Empty)
                    {
                        int i = 0;
                        for (int index = 0; index < comboBoxIncomeAccount.Items.Count; index++)
                        {
                            if (objMYOBAccounts.IncomeAccount.ToString() == comboBoxIncomeAccount.Items[index].ToString())
                            {
                                i = index;
                                break;
                            }
                        }
                        comboBoxIncomeAccount.SelectedIndex = i;
                    }
                }
                if (expenseAccountList != null)
                {
                    // Same steps for the expense account list.
                    comboBoxExpenseAccount.DataSource = expenseAccountList;
                    comboBoxExpenseAccount.SelectedIndex = -1;
                    expenseAccountList = null;
                    if (objMYOBAccounts.ExpenseAccount != null && objMYOBAccounts.ExpenseAccount != String.Empty)
                    {
                        int i = 0;
                        for (int index = 0; index < comboBoxExpenseAccount.Items.Count; index++)
                        {
                            if (objMYOBAccounts.ExpenseAccount.ToString() == comboBoxExpenseAccount.Items[index].ToString())
                            {
                                i = index;
                                break;
                            }
                        }
                        comboBoxExpenseAccount.SelectedIndex = i;
                    }
                }
                objMYOBAccounts = null;
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message.ToString());
                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG090"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Clears the selections on screen only. Nothing is saved until OK, and the dialog stays
        /// open so new choices can be made.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            // Only the selection is cleared; each box keeps its bound list, so values can be
            // picked again before OK saves them.
            if (comboBoxTaxCode.Items != null)
            {
                comboBoxTaxCode.SelectedIndex = -1;
            }
            if (comboBoxAssetAccount.Items != null)
            {
                comboBoxAssetAccount.SelectedIndex = -1;
            }
            if (comboBoxIncomeAccount.Items != null)
            {
                comboBoxIncomeAccount.SelectedIndex = -1;
            }
            if (comboBoxExpenseAccount.Items != null)
            {
                comboBoxExpenseAccount.SelectedIndex = -1;
            }
        }
    }
}
