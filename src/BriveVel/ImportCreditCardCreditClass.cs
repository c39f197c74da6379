#region Using Directives

using System;
using System.Xml;
using System.Windows.Forms;
using Streams;

using System.Data;
using EDI.Constant;

#endregion

namespace BriveVel
{
    public class ImportCreditCardCreditClass
    {
        private static ImportCreditCardCreditClass m_ImportCreditCardCreditClass;

        public bool isIgnoreAll = false;
        #region Constructors

        public ImportCreditCardCreditClass()
        {
        }

        #endregion

        public static ImportCreditCardCreditClass GetInstance()
        {
            if (m_ImportCreditCardCreditClass == null)
                m_ImportCreditCardCreditClass = new ImportCreditCardCreditClass();
            return m_ImportCreditCardCreditClass;
        }

        public BriveVel.CreditCardModule.CreditCardCreditEntryCollection ImportCreditCardCreditData
            (string QBFileName, System.Data.DataTable dt, ref string logDirectory, DefaultAccountSettings defaultSettings)
        {
            BriveVel.CreditCardModule.CreditCardCreditEntryCollection creditCardCreditEntryCollections = new BriveVel.CreditCardModule.CreditCardCreditEntryCollection();
            isIgnoreAll = false;
            int rowCount = 1;
            TransactionImporter.TransactionImporter Tform = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            System.ComponentModel.BackgroundWorker bgworker = Tform.backgroundWorkerProcessLoader;
            #region Validations of DataTable

            //Validation for the DataRow of DataTable 
            foreach (DataRow dr in dt.Rows)
            {
                if (bgworker.CancellationPending != true)
                {
                    System.Threading.Thread.Sleep(100);
                    bgworker.ReportProgress(0);
                    #region Checking for Empty Row
                    CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + rowCount++ + " of " + dt.Rows.Count + "...";
                    try
                    {
                        int emptyRowCount = 0;
                        bool isemptyrow = false;

                        for (int k = 0; k < dt.Columns.Count; k++)
                        {
                            isemptyrow = dr.IsNull(dt.Columns[k]);
                            if (isemptyrow == true)
                            {
                                emptyRowCount++;
                                if (emptyRowCount != dt.Columns.Count)
                                {
                                    isemptyrow = false;
                                }
                            }
                        }
                        if (isemptyrow == true && emptyRowCount == dt.Columns.Count)
                        {
                            continue;
                        }
                    }
                    catch
                    {

                    }
                    #endregion
                    DateTime txnDate = new DateTime();
                    string strTxnDate = string.Empty;
                    if (dt.Columns.Contains("RefNumber"))
                    {
                        BriveVel.CreditCardModule.CreditCardCreditEntry creditcardCreditEx = new BriveVel.CreditCardModule.CreditCardCreditEntry();
                        if (CommonUtilities.GetInstance().IsStatementFeature() == true)
                        {
                            creditcardCreditEx.IsTaxIncluded = "true";
                        }
                        creditcardCreditEx = creditCardCreditEntryCollections.FindCreditCardCreditEntry(dr["RefNumber"].ToString());
                        if (creditcardCreditEx == null)
                        {
                            BriveVel.CreditCardModule.CreditCardCreditEntry creditcardCreditEntry = new BriveVel.CreditCardModule.CreditCardCreditEntry();

                            if (CommonUtilities.GetInstance().IsStatementFeature() == true)
                            {
                                creditcardCreditEntry.IsTaxIncluded = "true";
                            }


                            #region Accounts Payable Selection
                            if (dt.Columns.Contains("AccountFullName"))
                            {
                                if (dr["AccountFullName"].ToString() != string.Empty)
                                {
                                    string AccountFullNameString = dr["AccountFullName"].ToString();
                                    if (AccountFullNameString.Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strdata = "This Account fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                creditcardCreditEntry.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString());
                                                if (creditcardCreditEntry.AccountRef.FullName == null)
                                                {
                                                    creditcardCreditEntry.AccountRef.FullName = null;
                                                }
                                                else
                                                {
                                                    creditcardCreditEntry.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000));
                                                }
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                creditcardCreditEntry.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString());
                                                if (creditcardCreditEntry.AccountRef.FullName == null)
                                                {
                                                    creditcardCreditEntry.AccountRef.FullName = null;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            creditcardCreditEntry.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString());
                                            if (creditcardCreditEntry.AccountRef.FullName == null)
                                            {
                                                creditcardCreditEntry.AccountRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        creditcardCreditEntry.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString());
                                        if (creditcardCreditEntry.AccountRef.FullName == null)
                                        {
                                            creditcardCreditEntry.AccountRef.FullName = null;
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region Payee Selection

                            if (dt.Columns.Contains("PayeeEntityFullName"))
                            {
                                if (dr["PayeeEntityFullName"].ToString() != string.Empty)
                                {
                                    string PayeeEntityFullNameString = dr["PayeeEntityFullName"].ToString();
                                    if (PayeeEntityFullNameString.Length > 1000)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strdata = "This PayeeEntity fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                creditcardCreditEntry.PayeeEntityRef = new BriveVel.PayeeEntityRef(dr["PayeeEntityFullName"].ToString());
                                                if (creditcardCreditEntry.PayeeEntityRef.FullName == null)
                                                {
                                                    creditcardCreditEntry.PayeeEntityRef.FullName = null;
                                                }
                                                else
                                                {
                                                    creditcardCreditEntry.PayeeEntityRef = new BriveVel.PayeeEntityRef(dr["PayeeEntityFullName"].ToString().Substring(0, 1000));
                                                }
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                creditcardCreditEntry.PayeeEntityRef = new BriveVel.PayeeEntityRef(dr["PayeeEntityFullName"].ToString());
                                                if (creditcardCreditEntry.PayeeEntityRef.FullName == null)
                                                {
                                                    creditcardCreditEntry.PayeeEntityRef.FullName = null;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            creditcardCreditEntry.PayeeEntityRef = new BriveVel.PayeeEntityRef(dr["PayeeEntityFullName"].ToString());
                                            if (creditcardCreditEntry.PayeeEntityRef.FullName == null)
                                            {
                                                creditcardCreditEntry.PayeeEntityRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {

                                        creditcardCreditEntry.PayeeEntityRef = new BriveVel.PayeeEntityRef(dr["PayeeEntityFullName"].ToString());
                                        if (creditcardCreditEntry.PayeeEntityRef.FullName == null)
                                        {
                                            creditcardCreditEntry.PayeeEntityRef.FullName = null;
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region TxnDate
                            if (dt.Columns.Contains("TxnDate"))
                            {
                                if (dr["TxnDate"].ToString() != "<None>" && dr["TxnDate"].ToString() != string.Empty)
                                {
                                    strTxnDate = dr["TxnDate"].ToString();

                                    if (!DateTime.TryParse(strTxnDate, out txnDate))
                                    {
                                        DateTime invoiceDate = new DateTime();
                                        bool flag = false;
                                        try
                                        {
                                            invoiceDate = DateTime.ParseExact(strTxnDate, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                            flag = true;
                                        }
                                        catch
                                        {
                                            flag = false;
                                        }

                                        if (!flag)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This TxnDate (" + strTxnDate + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(result) == "Cancel")
                                                {
                                                    continue;
                                                }
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    creditcardCreditEntry.TxnDate = strTxnDate;
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {
                                                    isIgnoreAll = true;
                                                    creditcardCreditEntry.TxnDate = strTxnDate;
                                                }
                                            }
                                            else
                                            {
                                                creditcardCreditEntry.TxnDate = strTxnDate;
                                            }
                                        }
                                        else
                                        {
                                            txnDate = invoiceDate;
                                            creditcardCreditEntry.TxnDate = invoiceDate.ToString("yyyy-MM-dd");
                                        }
                                    }
                                    else
                                    {
                                        txnDate = Convert.ToDateTime(strTxnDate);
                                        // Check for Date Format
                                        creditcardCreditEntry.TxnDate = DateTime.Parse(strTxnDate).ToString("yyyy-MM-dd");
                                    }
                                }
                            }
                            #endregion

                            if (dt.Columns.Contains("RefNumber"))
                            {
                                if (strTxnDate != string.Empty)
                                {
                                    creditcardCreditEntry.CreditCardCreditDate = txnDate;
                                }
                                if (dr["RefNumber"].ToString() != string.Empty)
                                {
                                    string refNumberString = dr["RefNumber"].ToString();
                                    if (refNumberString.Length > QBLengthConstants.MAXLENGTH_21)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strRef = "This Ref Number (" + dr["RefNumber"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strRef, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                creditcardCreditEntry.RefNumber = dr["RefNumber"].ToString();
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                creditcardCreditEntry.RefNumber = dr["RefNumber"].ToString();
                                            }
                                        }
                                        else
                                        {
                                            creditcardCreditEntry.RefNumber = dr["RefNumber"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        creditcardCreditEntry.RefNumber = dr["RefNumber"].ToString();
                                    }
                                }
                            }
                            #region Memo
                            if (dt.Columns.Contains("Memo"))
                            {
                                if (dr["Memo"].ToString() != string.Empty)
                                {
                                    if (dr["Memo"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strRef = "This Memo ( " + dr["Memo"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strRef, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                string str = dr["Memo"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                                creditcardCreditEntry.Memo = str;
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                string str = dr["Memo"].ToString();
                                                creditcardCreditEntry.Memo = str;
                                            }
                                        }
                                        else
                                        {
                                            string str = dr["Memo"].ToString();
                                            creditcardCreditEntry.Memo = str;
                                        }
                                    }
                                    else
                                    {
                                        string strdata = dr["Memo"].ToString();
                                        creditcardCreditEntry.Memo = strdata;
                                    }
                                }
                            }
                            #endregion

                            #region IsTaxIncluded
                            if (dt.Columns.Contains("IsTaxIncluded"))
                            {
                                if (dr["IsTaxIncluded"].ToString() != "<None>")
                                {
                                    int isTaxVal = 0;
                                    if (int.TryParse(dr["IsTaxIncluded"].ToString(), out isTaxVal))
                                    {
                                        creditcardCreditEntry.IsTaxIncluded = Convert.ToInt32(dr["IsTaxIncluded"].ToString()) > 0 ? "true" : "false";
                                    }
                                    else
                                    {
                                        string strError = string.Empty;
                                        if (dr["IsTaxIncluded"].ToString().ToLower() == "true")
                                        {
                                            creditcardCreditEntry.IsTaxIncluded = dr["IsTaxIncluded"].ToString().ToLower();
                                        }
                                        else if (dr["IsTaxIncluded"].ToString().ToLower() != "false")
                                        {
                                            strError = "invalid";
                                        }
                                        else
                                        {
                                            creditcardCreditEntry.IsTaxIncluded = dr["IsTaxIncluded"].ToString().ToLower();
                                        }

                                        if (strError != string.Empty)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strdata = "This IsTaxIncluded (" + dr["IsTaxIncluded"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(result) == "Cancel")
                                                {
                                                    continue;
                                                }
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    creditcardCreditEntry.IsTaxIncluded = dr["IsTaxIncluded"].ToString().ToLower();
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {
                                                    isIgnoreAll = true;
                                                    creditcardCreditEntry.IsTaxIncluded = dr["IsTaxIncluded"].ToString().ToLower();
                                                }
                                            }
                                            else
                                            {
                                                creditcardCreditEntry.IsTaxIncluded = dr["IsTaxIncluded"].ToString().ToLower();
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region SalesTaxCodeRef FullName

                            if (dt.Columns.Contains("SalesTaxCodeRefFullName"))
                            {
                                if (dr["SalesTaxCodeRefFullName"].ToString() != string.Empty)
                                {
                                    string salestaxString = dr["SalesTaxCodeRefFullName"].ToString();
                                    if (salestaxString.Length > QBLengthConstants.TAXCODE3)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strdata = "This Sales Tax Code Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                creditcardCreditEntry.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeRefFullName"].ToString());
                                                if (creditcardCreditEntry.SalesTaxCodeRef.FullName == null)
                                                {
                                                    creditcardCreditEntry.SalesTaxCodeRef = null;
                                                }
                                                else
                                                {
                                                    creditcardCreditEntry.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeRefFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                                }
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                creditcardCreditEntry.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeRefFullName"].ToString());
                                                if (creditcardCreditEntry.SalesTaxCodeRef.FullName == null)
                                                {
                                                    creditcardCreditEntry.SalesTaxCodeRef = null;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            creditcardCreditEntry.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeRefFullName"].ToString());
                                            if (creditcardCreditEntry.SalesTaxCodeRef.FullName == null)
                                            {
                                                creditcardCreditEntry.SalesTaxCodeRef = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        creditcardCreditEntry.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeRefFullName"].ToString());
                                        if (creditcardCreditEntry.SalesTaxCodeRef.FullName == null)
                                        {
                                            creditcardCreditEntry.SalesTaxCodeRef = null;
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region ExchangeRate
                            if (dt.Columns.Contains("ExchangeRate"))
                            {
                                if (dr["ExchangeRate"].ToString() != string.Empty)
                                {
                                    decimal checkExcRate = 0;
                                    if (!(decimal.TryParse(dr["ExchangeRate"].ToString(), out checkExcRate)))
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strdata = "This ExchangeRate ( " + dr["ExchangeRate"].ToString() + ") is not valid.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);

                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                creditcardCreditEntry.ExchangeRate = dr["ExchangeRate"].ToString();
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                creditcardCreditEntry.ExchangeRate = dr["ExchangeRate"].ToString();
                                            }
                                        }
                                        else
                                        {
                                            creditcardCreditEntry.ExchangeRate = dr["ExchangeRate"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        creditcardCreditEntry.ExchangeRate = string.Format("{0:00000000.000000}", Convert.ToDouble(dr["ExchangeRate"].ToString()));
                                    }
                                }
                            }
                            #endregion

                            #region ExpenseLineAdd

                            BriveVel.CreditCardModule.ExpenseLineAdd expenseLineAdd = new BriveVel.CreditCardModule.ExpenseLineAdd();

                            if (defaultSettings == null)
                            {
                                CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return null;
                            }
                            string txnLineStrTaxRate = string.Empty;
                            string ExpenselinesalestaxData = string.Empty;
                            if (defaultSettings.GrossToNet == "1")
                            {
                                if (dt.Columns.Contains("ExpenseSalesTaxCodeFullName"))
                                {
                                    if (dr["ExpenseSalesTaxCodeFullName"].ToString() != string.Empty)
                                    {
                                        string taxCode = dr["ExpenseSalesTaxCodeFullName"].ToString();
                                        ExpenselinesalestaxData = Streams.QBCommonUtilities.GetItemPurchaseTaxFullName(QBFileName, taxCode);
                                        txnLineStrTaxRate = Streams.QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, ExpenselinesalestaxData);
                                    }
                                }
                            }

                            #region Account
                            if (dt.Columns.Contains("ExpenseAccountFullName"))
                            {
                                if (dr["ExpenseAccountFullName"].ToString() != string.Empty)
                                {
                                    string ExpenseAccountFullNameString = dr["ExpenseAccountFullName"].ToString();
                                    if (ExpenseAccountFullNameString.Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strdata = "This ExpenseAccount Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                expenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["ExpenseAccountFullName"].ToString());
                                                if (expenseLineAdd.AccountRef.FullName == null)
                                                {
                                                    expenseLineAdd.AccountRef.FullName = null;
                                                }
                                                else
                                                {
                                                    expenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["ExpenseAccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000));
                                                }
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                expenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["ExpenseAccountFullName"].ToString());
                                                if (expenseLineAdd.AccountRef.FullName == null)
                                                {
                                                    expenseLineAdd.AccountRef.FullName = null;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            expenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["ExpenseAccountFullName"].ToString());
                                            if (expenseLineAdd.AccountRef.FullName == null)
                                            {
                                                expenseLineAdd.AccountRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        expenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["ExpenseAccountFullName"].ToString());
                                        if (expenseLineAdd.AccountRef.FullName == null)
                                        {
                                            expenseLineAdd.AccountRef.FullName = null;
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region Amount

                            if (dt.Columns.Contains("ExpenseAmount"))
                            {
                                if (dr["ExpenseAmount"].ToString() != string.Empty)
                                {
                                    //check that Amount is valid or not   
                                    decimal amount = 0;
                                    if (!(decimal.TryParse(dr["ExpenseAmount"].ToString(), out amount)))
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strdata = "This ExpenseAmount ( " + dr["ExpenseAmount"].ToString() + " ) is not valid for Quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                string str = dr["ExpenseAmount"].ToString();
                                                expenseLineAdd.Amount = str;
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                string str = dr["ExpenseAmount"].ToString();
                                                expenseLineAdd.Amount = str;
                                            }
                                        }
                                        else
                                        {
                                            string str = dr["ExpenseAmount"].ToString();
                                            expenseLineAdd.Amount = str;
                                        }
                                    }
                                    else
                                    {
                                        if (defaultSettings.GrossToNet == "1")
                                        {
                                            if (txnLineStrTaxRate != string.Empty)
                                            {
                                                if (creditcardCreditEntry.IsTaxIncluded != null && creditcardCreditEntry.IsTaxIncluded != string.Empty)
                                                {
                                                    if (creditcardCreditEntry.IsTaxIncluded == "true" || creditcardCreditEntry.IsTaxIncluded == "1")
                                                    {
                                                        decimal amountValue = Convert.ToDecimal(dr["ExpenseAmount"].ToString());
                                                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                        {
                                                            decimal cgstRateValue = Convert.ToDecimal(txnLineStrTaxRate);
                                                            amount = amountValue / ((cgstRateValue / 100) + 1);

                                                        }
                                                        expenseLineAdd.Amount = string.Format("{0:000000.00}", amount);
                                                    }
                                                }

                                            }
                                            if (expenseLineAdd.Amount == null)
                                            {
                                                expenseLineAdd.Amount = string.Format("{0:000000.00}", Convert.ToDouble(dr["ExpenseAmount"].ToString()));
                                            }
                                        }
                                        else
                                        {
                                            expenseLineAdd.Amount = string.Format("{0:000000.00}", Convert.ToDouble(dr["ExpenseAmount"].ToString()));
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region Memo
                            if (dt.Columns.Contains("ExpenseMemo"))
                            {
                                if (dr["ExpenseMemo"].ToString() != string.Empty)
                                {
                                    if (dr["ExpenseMemo"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strRef = "This ExpenseMemo ( " + dr["ExpenseMemo"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strRef, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                string str = dr["ExpenseMemo"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                                expenseLineAdd.Memo = str;
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                string str = dr["ExpenseMemo"].ToString();
                                                expenseLineAdd.Memo = str;
                                            }
                                        }
                                        else
                                        {
                                            string str = dr["ExpenseMemo"].ToString();
                                            expenseLineAdd.Memo = str;
                                        }
                                    }
                                    else
                                    {
                                        string strdata = dr["ExpenseMemo"].ToString();
                                        expenseLineAdd.Memo = strdata;
                                    }
                                }
                            }
                            #endregion

                            #region Expense Line Customer
                            if (dt.Columns.Contains("ExpenseCustomerFullName"))
                            {
                                if (dr["ExpenseCustomerFullName"].ToString() != string.Empty)
                                {
                                    string customerString = dr["ExpenseCustomerFullName"].ToString();
                                    if (customerString.Length > 1000)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strdata = "This ExpenseCustomer fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                expenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ExpenseCustomerFullName"].ToString());
                                                if (expenseLineAdd.CustomerRef.FullName == null)
                                                {
                                                    expenseLineAdd.CustomerRef.FullName = null;
                                                }
                                                else
                                                {
                                                    expenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ExpenseCustomerFullName"].ToString().Substring(0, 1000));
                                                }
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                expenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ExpenseCustomerFullName"].ToString());
                                                if (expenseLineAdd.CustomerRef.FullName == null)
                                                {
                                                    expenseLineAdd.CustomerRef.FullName = null;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            expenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ExpenseCustomerFullName"].ToString());
                                            if (expenseLineAdd.CustomerRef.FullName == null)
                                            {
                                                expenseLineAdd.CustomerRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {

                                        expenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ExpenseCustomerFullName"].ToString());
                                        if (expenseLineAdd.CustomerRef.FullName == null)
                                        {
                                            expenseLineAdd.CustomerRef.FullName = null;
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region Class
                            if (dt.Columns.Contains("ExpenseClassFullName"))
                            {
                                if (dr["ExpenseClassFullName"].ToString() != string.Empty)
                                {
                                    if (dr["ExpenseClassFullName"].ToString().Length > 1000)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strdata = "This ExpenseClass name (" + dr["ExpenseClassFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                expenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ExpenseClassFullName"].ToString());
                                                if (expenseLineAdd.ClassRef.FullName == null)
                                                {
                                                    expenseLineAdd.ClassRef.FullName = null;
                                                }
                                                else
                                                {
                                                    expenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ExpenseClassFullName"].ToString().Substring(0, 1000));
                                                }
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                expenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ExpenseClassFullName"].ToString());
                                                if (expenseLineAdd.ClassRef.FullName == null)
                                                {
                                                    expenseLineAdd.ClassRef.FullName = null;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            expenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ExpenseClassFullName"].ToString());
                                            if (expenseLineAdd.ClassRef.FullName == null)
                                            {
                                                expenseLineAdd.ClassRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        expenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ExpenseClassFullName"].ToString());
                                        if (expenseLineAdd.ClassRef.FullName == null)
                                        {
                                            expenseLineAdd.ClassRef.FullName = null;
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region Sales Tax Code Ref
                            if (dt.Columns.Contains("ExpenseSalesTaxCodeFullName"))
                            {
                                if (dr["ExpenseSalesTaxCodeFullName"].ToString() != string.Empty)
                                {
                                    string expensesalestaxString = dr["ExpenseSalesTaxCodeFullName"].ToString();
                                    if (expensesalestaxString.Length > QBLengthConstants.TAXCODE3)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strdata = "This Expense Sales Tax Code Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                expenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ExpenseSalesTaxCodeFullName"].ToString());
                                                if (expenseLineAdd.SalesTaxCodeRef.FullName == null)
                                                {
                                                    expenseLineAdd.SalesTaxCodeRef.FullName = null;
                                                }
                                                else
                                                {
                                                    expenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ExpenseSalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                                }

                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                expenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ExpenseSalesTaxCodeFullName"].ToString());
                                                if (expenseLineAdd.SalesTaxCodeRef.FullName == null)
                                                {
                                                    expenseLineAdd.SalesTaxCodeRef.FullName = null;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            expenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ExpenseSalesTaxCodeFullName"].ToString());
                                            if (expenseLineAdd.SalesTaxCodeRef.FullName == null)
                                            {
                                                expenseLineAdd.SalesTaxCodeRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {

                                        expenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ExpenseSalesTaxCodeFullName"].ToString());
                                        if (expenseLineAdd.SalesTaxCodeRef.FullName == null)
                                        {
                                            expenseLineAdd.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region BillableStatus
                            if (dt.Columns.Contains("ExpenseBillableStatus"))
                            {
                                if (dr["ExpenseBillableStatus"].ToString() != string.Empty)
                                {
                                    //chech for Billable                     
                                    try
                                    {
                                        expenseLineAdd.BillableStatus = Convert.ToString((EDI.Constant.BillableStatus)Enum.Parse(typeof(EDI.Constant.BillableStatus), dr["ExpenseBillableStatus"].ToString(), true));

                                    }
                                    catch
                                    {
                                        expenseLineAdd.BillableStatus = dr["ExpenseBillableStatus"].ToString();
                                    }
                                }
                            }
                            #endregion

                            if (expenseLineAdd.AccountRef != null || expenseLineAdd.Amount != null || expenseLineAdd.BillableStatus != null || expenseLineAdd.ClassRef != null || expenseLineAdd.CustomerRef != null || expenseLineAdd.Memo != null || expenseLineAdd.SalesTaxCodeRef != null)
                            {
                                creditcardCreditEntry.ExpenseLineAdd.Add(expenseLineAdd);
                            }
                            #endregion

                            #region ItemLineAdd

                            BriveVel.CreditCardModule.ItemLineAdd ItemLineAdd = new BriveVel.CreditCardModule.ItemLineAdd();



                            if (defaultSettings == null)
                            {
                                CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return null;
                            }
                            txnLineStrTaxRate = string.Empty;
                            ExpenselinesalestaxData = string.Empty;
                            if (defaultSettings.GrossToNet == "1")
                            {
                                if (dt.Columns.Contains("ItemSalesTaxCodeFullName"))
                                {
                                    if (dr["ItemSalesTaxCodeFullName"].ToString() != string.Empty)
                                    {
                                        string taxCode = dr["ItemSalesTaxCodeFullName"].ToString();
                                        ExpenselinesalestaxData = Streams.QBCommonUtilities.GetItemPurchaseTaxFullName(QBFileName, taxCode);
                                        txnLineStrTaxRate = Streams.QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, ExpenselinesalestaxData);
                                    }
                                }
                            }

                            #region Item

                            if (dt.Columns.Contains("ItemFullName"))
                            {
                                if (dr["ItemFullName"].ToString() != string.Empty)
                                {
                                    ItemLineAdd.ItemRef = new QuickBookEntities.ItemRef(dr["ItemFullName"].ToString());
                                    if (ItemLineAdd.ItemRef.FullName == null)
                                    {
                                        ItemLineAdd.ItemRef.FullName = null;
                                    }
                                }

                            }

                            #endregion

                            #region Description

                            if (dt.Columns.Contains("Description"))
                            {
                                if (dr["Description"].ToString() != string.Empty)
                                {
                                    if (dr["Description"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strRef = "This Description ( " + dr["Description"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strRef, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                string str = dr["Description"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                                ItemLineAdd.Desc = str;
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                string str = dr["Description"].ToString();
                                                ItemLineAdd.Desc = str;
                                            }
                                        }
                                        else
                                        {
                                            string str = dr["Description"].ToString();
                                            ItemLineAdd.Desc = str;
                                        }
                                    }
                                    else
                                    {
                                        string str = dr["Description"].ToString();
                                        ItemLineAdd.Desc = str;
                                    }
                                }

                            }
                            #endregion

                            #region Quantity
                            if (dt.Columns.Contains("Quantity"))
                            {
                                if (dr["Quantity"].ToString() != string.Empty)
                                {
                                    string strdata = dr["Quantity"].ToString();
                                    ItemLineAdd.Quantity = strdata;
                                }
                            }
                            #endregion

                            #region UnitOfMeasure
                            if (dt.Columns.Contains("UnitOfMeasure"))
                            {
                                if (dr["UnitOfMeasure"].ToString() != string.Empty)
                                {
                                    if (dr["UnitOfMeasure"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strRef = "This UnitOfMeasure ( " + dr["UnitOfMeasure"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strRef, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                string str = dr["UnitOfMeasure"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                                ItemLineAdd.UnitOfMeasure = str;
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                string str = dr["UnitOfMeasure"].ToString();
                                                ItemLineAdd.UnitOfMeasure = str;
                                            }
                                        }
                                        else
                                        {
                                            string str = dr["UnitOfMeasure"].ToString();
                                            ItemLineAdd.UnitOfMeasure = str;
                                        }
                                    }
                                    else
                                    {
                                        string strdata = dr["UnitOfMeasure"].ToString();
                                        ItemLineAdd.UnitOfMeasure = strdata;
                                    }
                                }
                            }
                            #endregion

                            #region Item Price

                            if (dt.Columns.Contains("Cost"))
                            {
                                if (dr["Cost"].ToString() != string.Empty)
                                {
                                    decimal checkItemCost = 0;
                                    if (!(decimal.TryParse(dr["Cost"].ToString(), out checkItemCost)))
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strdata = "This Cost ( " + dr["Cost"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                string str = dr["Cost"].ToString();
                                                ItemLineAdd.Cost = str;
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                string str = dr["Cost"].ToString();
                                                ItemLineAdd.Cost = str;
                                            }
                                        }
                                        else
                                        {
                                            string str = dr["Cost"].ToString();
                                            ItemLineAdd.Cost = str;
                                        }
                                    }
                                    else
                                    {
                                        if (defaultSettings.GrossToNet == "1")
                                        {
                                            if (txnLineStrTaxRate != string.Empty)
                                            {
                                                if (creditcardCreditEntry.IsTaxIncluded != null && creditcardCreditEntry.IsTaxIncluded != string.Empty)
                                                {
                                                    if (creditcardCreditEntry.IsTaxIncluded == "true" || creditcardCreditEntry.IsTaxIncluded == "1")
                                                    {
                                                        decimal amountValue = Convert.ToDecimal(dr["Cost"].ToString());
                                                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                        {
                                                            decimal cgstRateValue = Convert.ToDecimal(txnLineStrTaxRate);
                                                            checkItemCost = amountValue / ((cgstRateValue / 100) + 1);

                                                        }
                                                        ItemLineAdd.Cost = Convert.ToString(Math.Round(checkItemCost, 5));
                                                    }
                                                }
                                            }
                                            if (ItemLineAdd.Cost == null)
                                            {
                                                ItemLineAdd.Cost = string.Format("{0:000000.00}", Convert.ToDouble(dr["Cost"].ToString()));
                                            }
                                        }
                                        else
                                        {
                                            ItemLineAdd.Cost = string.Format("{0:000000.00}", Convert.ToDouble(dr["Cost"].ToString()));
                                        }
                                    }
                                }

                            }
                            #endregion

                            #region Item Amount

                            if (dt.Columns.Contains("ItemAmount"))
                            {
                                if (dr["ItemAmount"].ToString() != string.Empty)
                                {
                                    //check that Amount is valid or not    
                                    decimal itemAmount = 0;
                                    if (!(decimal.TryParse(dr["ItemAmount"].ToString(), out itemAmount)))
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strdata = "This ItemAmount ( " + dr["ItemAmount"].ToString() + " ) is not valid .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                string str = dr["ItemAmount"].ToString();
                                                ItemLineAdd.Amount = str;
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                string str = dr["ItemAmount"].ToString();
                                                ItemLineAdd.Amount = str;
                                            }
                                        }
                                        else
                                        {
                                            string str = dr["ItemAmount"].ToString();
                                            ItemLineAdd.Amount = str;
                                        }
                                    }
                                    else
                                    {
                                        if (defaultSettings.GrossToNet == "1")
                                        {
                                            if (txnLineStrTaxRate != string.Empty)
                                            {
                                                if (creditcardCreditEntry.IsTaxIncluded != null && creditcardCreditEntry.IsTaxIncluded != string.Empty)
                                                {
                                                    if (creditcardCreditEntry.IsTaxIncluded == "true" || creditcardCreditEntry.IsTaxIncluded == "1")
                                                    {
                                                        decimal amountValue = Convert.ToDecimal(dr["ItemAmount"].ToString());
                                                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                        {
                                                            decimal cgstRateValue = Convert.ToDecimal(txnLineStrTaxRate);
                                                            itemAmount = amountValue / ((cgstRateValue / 100) + 1);

                                                        }
                                                        ItemLineAdd.Amount = string.Format("{0:000000.00}", itemAmount);
                                                    }
                                                }

                                            }
                                            if (ItemLineAdd.Amount == null)
                                            {
                                                ItemLineAdd.Amount = string.Format("{0:000000.00}", Convert.ToDouble(dr["ItemAmount"].ToString()));
                                            }
                                        }
                                        else
                                        {
                                            ItemLineAdd.Amount = string.Format("{0:000000.00}", Convert.ToDouble(dr["ItemAmount"].ToString()));
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region Item Customer
                            if (dt.Columns.Contains("ItemCustomerFullName"))
                            {
                                if (dr["ItemCustomerFullName"].ToString() != string.Empty)
                                {
                                    string ItemCustomerFullNameString = dr["ItemCustomerFullName"].ToString();
                                    if (ItemCustomerFullNameString.Length > 1000)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strdata = "This Item Customer fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                ItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString());
                                                if (ItemLineAdd.CustomerRef.FullName == null)
                                                {
                                                    ItemLineAdd.CustomerRef.FullName = null;
                                                }
                                                else
                                                {
                                                    ItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString().Substring(0, 1000));
                                                }
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                ItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString());
                                                if (ItemLineAdd.CustomerRef.FullName == null)
                                                {
                                                    ItemLineAdd.CustomerRef.FullName = null;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            ItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString());
                                            if (ItemLineAdd.CustomerRef.FullName == null)
                                            {
                                                ItemLineAdd.CustomerRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        ItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString());
                                        if (ItemLineAdd.CustomerRef.FullName == null)
                                        {
                                            ItemLineAdd.CustomerRef.FullName = null;
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region Item Line Class

                            if (dt.Columns.Contains("ItemClassFullName"))
                            {
                                if (dr["ItemClassFullName"].ToString() != string.Empty)
                                {
                                    if (dr["ItemClassFullName"].ToString().Length > 1000)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strdata = "This Item Class name (" + dr["ItemClassFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                ItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString());
                                                if (ItemLineAdd.ClassRef.FullName == null)
                                                {
                                                    ItemLineAdd.ClassRef.FullName = null;
                                                }
                                                else
                                                {
                                                    ItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString().Substring(0, 1000));
                                                }
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                ItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString());
                                                if (ItemLineAdd.ClassRef.FullName == null)
                                                {
                                                    ItemLineAdd.ClassRef.FullName = null;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            ItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString());
                                            if (ItemLineAdd.ClassRef.FullName == null)
                                            {
                                                ItemLineAdd.ClassRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        ItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString());
                                        if (ItemLineAdd.ClassRef.FullName == null)
                                        {
                                            ItemLineAdd.ClassRef.FullName = null;
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region Item Sales Tax Code Ref
                            if (dt.Columns.Contains("ItemSalesTaxCodeFullName"))
                            {
                                if (dr["ItemSalesTaxCodeFullName"].ToString() != string.Empty)
                                {
                                    string itemsalestaxString = dr["ItemSalesTaxCodeFullName"].ToString();
                                    if (itemsalestaxString.Length > QBLengthConstants.TAXCODE3)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strdata = "This Item Sales Tax Code Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                ItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString());
                                                if (ItemLineAdd.SalesTaxCodeRef.FullName == null)
                                                {
                                                    ItemLineAdd.SalesTaxCodeRef.FullName = null;
                                                }
                                                else
                                                {
                                                    ItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                                }
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                ItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString());
                                                if (ItemLineAdd.SalesTaxCodeRef.FullName == null)
                                                {
                                                    ItemLineAdd.SalesTaxCodeRef.FullName = null;
                                                }

                                            }
                                        }
                                        else
                                        {
                                            ItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString());
                                            if (ItemLineAdd.SalesTaxCodeRef.FullName == null)
                                            {
                                                ItemLineAdd.SalesTaxCodeRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {

                                        ItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString());
                                        if (ItemLineAdd.SalesTaxCodeRef.FullName == null)
                                        {
                                            ItemLineAdd.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region Item Line BillableStatus
                            if (dt.Columns.Contains("ItemBillableStatus"))
                            {
                                if (dr["ItemBillableStatus"].ToString() != string.Empty)
                                {
                                    //chech for Billable                     
                                    try
                                    {
                                        ItemLineAdd.BillableStatus = Convert.ToString((EDI.Constant.BillableStatus)Enum.Parse(typeof(EDI.Constant.BillableStatus), dr["ItemBillableStatus"].ToString(), true));

                                    }
                                    catch
                                    {
                                        ItemLineAdd.BillableStatus = dr["ItemBillableStatus"].ToString();
                                    }


                                }

                            }

                            #endregion

                            #region Item Line Override Item Account

                            if (dt.Columns.Contains("OverrideItemAccountFullName"))
                            {
                                if (dr["OverrideItemAccountFullName"].ToString() != string.Empty)
                                {
                                    string OverrideItemAccountFullNameString = dr["OverrideItemAccountFullName"].ToString();
                                    if (OverrideItemAccountFullNameString.Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strdata = "This OverrideItemAccount Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                ItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                                if (ItemLineAdd.OverrideItemAccountRef.FullName == null)
                                                {
                                                    ItemLineAdd.OverrideItemAccountRef.FullName = null;
                                                }
                                                else
                                                {
                                                    ItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000));
                                                }
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                ItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                                if (ItemLineAdd.OverrideItemAccountRef.FullName == null)
                                                {
                                                    ItemLineAdd.OverrideItemAccountRef.FullName = null;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            ItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                            if (ItemLineAdd.OverrideItemAccountRef.FullName == null)
                                            {
                                                ItemLineAdd.OverrideItemAccountRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        ItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                        if (ItemLineAdd.OverrideItemAccountRef.FullName == null)
                                        {
                                            ItemLineAdd.OverrideItemAccountRef.FullName = null;
                                        }
                                    }
                                }
                            }
                            #endregion

                            if (ItemLineAdd.Amount != null || ItemLineAdd.BillableStatus != null || ItemLineAdd.ClassRef != null || ItemLineAdd.Cost != null || ItemLineAdd.CustomerRef != null || ItemLineAdd.Desc != null || ItemLineAdd.ItemRef != null || ItemLineAdd.Quantity != null || ItemLineAdd.SalesTaxCodeRef != null || ItemLineAdd.UnitOfMeasure != null)
                            {
                                creditcardCreditEntry.ItemLineAdd.Add(ItemLineAdd);
                            }

                            #endregion

                            creditCardCreditEntryCollections.Add(creditcardCreditEntry);
                        }
                        else
                        {
                            #region ExpenseLineAdd

                            BriveVel.CreditCardModule.ExpenseLineAdd expenseLineAdd = new BriveVel.CreditCardModule.ExpenseLineAdd();

                            if (defaultSettings == null)
                            {
                                CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return null;
                            }
                            string txnLineStrTaxRate = string.Empty;
                            string ExpenselinesalestaxData = string.Empty;
                            if (defaultSettings.GrossToNet == "1")
                            {
                                if (dt.Columns.Contains("ExpenseSalesTaxCodeFullName"))
                                {
                                    if (dr["ExpenseSalesTaxCodeFullName"].ToString() != string.Empty)
                                    {
                                        string taxCode = dr["ExpenseSalesTaxCodeFullName"].ToString();
                                        ExpenselinesalestaxData = Streams.QBCommonUtilities.GetItemPurchaseTaxFullName(QBFileName, taxCode);
                                        txnLineStrTaxRate = Streams.QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, ExpenselinesalestaxData);
                                    }
                                }
                            }

                            #region Account
                            if (dt.Columns.Contains("ExpenseAccountFullName"))
                            {
                                if (dr["ExpenseAccountFullName"].ToString() != string.Empty)
                                {
                                    string ExpenseAccountFullNameString = dr["ExpenseAccountFullName"].ToString();
                                    if (ExpenseAccountFullNameString.Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strdata = "This ExpenseAccount Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                expenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["ExpenseAccountFullName"].ToString());
                                                if (expenseLineAdd.AccountRef.FullName == null)
                                                {
                                                    expenseLineAdd.AccountRef.FullName = null;
                                                }
                                                else
                                                {
                                                    expenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["ExpenseAccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000));
                                                }
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                expenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["ExpenseAccountFullName"].ToString());
                                                if (expenseLineAdd.AccountRef.FullName == null)
                                                {
                                                    expenseLineAdd.AccountRef.FullName = null;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            expenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["ExpenseAccountFullName"].ToString());
                                            if (expenseLineAdd.AccountRef.FullName == null)
                                            {
                                                expenseLineAdd.AccountRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        expenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["ExpenseAccountFullName"].ToString());
                                        if (expenseLineAdd.AccountRef.FullName == null)
                                        {
                                            expenseLineAdd.AccountRef.FullName = null;
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region Amount

                            if (dt.Columns.Contains("ExpenseAmount"))
                            {
                                if (dr["ExpenseAmount"].ToString() != string.Empty)
                                {
                                    //check that Amount is valid or not   
                                    decimal amount = 0;
                                    if (!(decimal.TryParse(dr["ExpenseAmount"].ToString(), out amount)))
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strdata = "This ExpenseAmount ( " + dr["ExpenseAmount"].ToString() + " ) is not valid for Quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                string str = dr["ExpenseAmount"].ToString();
                                                expenseLineAdd.Amount = str;
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                string str = dr["ExpenseAmount"].ToString();
                                                expenseLineAdd.Amount = str;
                                            }
                                        }
                                        else
                                        {
                                            string str = dr["ExpenseAmount"].ToString();
                                            expenseLineAdd.Amount = str;
                                        }
                                    }
                                    else
                                    {
                                        if (defaultSettings.GrossToNet == "1")
                                        {
                                            if (txnLineStrTaxRate != string.Empty)
                                            {
                                                if (creditcardCreditEx.IsTaxIncluded != null && creditcardCreditEx.IsTaxIncluded != string.Empty)
                                                {
                                                    if (creditcardCreditEx.IsTaxIncluded == "true" || creditcardCreditEx.IsTaxIncluded == "1")
                                                    {
                                                        decimal amountValue = Convert.ToDecimal(dr["ExpenseAmount"].ToString());
                                                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                        {
                                                            decimal cgstRateValue = Convert.ToDecimal(txnLineStrTaxRate);
                                                            amount = amountValue / ((cgstRateValue / 100) + 1);

                                                        }
                                                        expenseLineAdd.Amount = string.Format("{0:000000.00}", amount);
                                                    }
                                                }

                                            }
                                            if (expenseLineAdd.Amount == null)
                                            {
                                                expenseLineAdd.Amount = string.Format("{0:000000.00}", Convert.ToDouble(dr["ExpenseAmount"].ToString()));
                                            }
                                        }
                                        else
                                        {
                                            expenseLineAdd.Amount = string.Format("{0:000000.00}", Convert.ToDouble(dr["ExpenseAmount"].ToString()));
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region Memo
                            if (dt.Columns.Contains("ExpenseMemo"))
                            {
                                if (dr["ExpenseMemo"].ToString() != string.Empty)
                                {
                                    if (dr["ExpenseMemo"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strRef = "This ExpenseMemo ( " + dr["ExpenseMemo"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strRef, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                string str = dr["ExpenseMemo"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                                expenseLineAdd.Memo = str;
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                string str = dr["ExpenseMemo"].ToString();
                                                expenseLineAdd.Memo = str;
                                            }
                                        }
                                        else
                                        {
                                            string str = dr["ExpenseMemo"].ToString();
                                            expenseLineAdd.Memo = str;
                                        }
                                    }
                                    else
                                    {
                                        string strdata = dr["ExpenseMemo"].ToString();
                                        expenseLineAdd.Memo = strdata;
                                    }
                                }
                            }
                            #endregion

                            #region Expense Line Customer
                            if (dt.Columns.Contains("ExpenseCustomerFullName"))
                            {
                                if (dr["ExpenseCustomerFullName"].ToString() != string.Empty)
                                {
                                    string customerString = dr["ExpenseCustomerFullName"].ToString();
                                    if (customerString.Length > 1000)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strdata = "This ExpenseCustomer fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                expenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ExpenseCustomerFullName"].ToString());
                                                if (expenseLineAdd.CustomerRef.FullName == null)
                                                {
                                                    expenseLineAdd.CustomerRef.FullName = null;
                                                }
                                                else
                                                {
                                                    expenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ExpenseCustomerFullName"].ToString().Substring(0, 1000));
                                                }
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                expenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ExpenseCustomerFullName"].ToString());
                                                if (expenseLineAdd.CustomerRef.FullName == null)
                                                {
                                                    expenseLineAdd.CustomerRef.FullName = null;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            expenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ExpenseCustomerFullName"].ToString());
                                            if (expenseLineAdd.CustomerRef.FullName == null)
                                            {
                                                expenseLineAdd.CustomerRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        expenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ExpenseCustomerFullName"].ToString());
                                        if (expenseLineAdd.CustomerRef.FullName == null)
                                        {
                                            expenseLineAdd.CustomerRef.FullName = null;
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region Class
                            if (dt.Columns.Contains("ExpenseClassFullName"))
                            {
                                if (dr["ExpenseClassFullName"].ToString() != string.Empty)
                                {
                                    if (dr["ExpenseClassFullName"].ToString().Length > 1000)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strdata = "This ExpenseClass name (" + dr["ExpenseClassFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                expenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ExpenseClassFullName"].ToString());
                                                if (expenseLineAdd.ClassRef.FullName == null)
                                                {
                                                    expenseLineAdd.ClassRef.FullName = null;
                                                }
                                                else
                                                {
                                                    expenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ExpenseClassFullName"].ToString().Substring(0, 1000));
                                                }
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                expenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ExpenseClassFullName"].ToString());
                                                if (expenseLineAdd.ClassRef.FullName == null)
                                                {
                                                    expenseLineAdd.ClassRef.FullName = null;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            expenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ExpenseClassFullName"].ToString());
                                            if (expenseLineAdd.ClassRef.FullName == null)
                                            {
                                                expenseLineAdd.ClassRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        expenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ExpenseClassFullName"].ToString());
                                        if (expenseLineAdd.ClassRef.FullName == null)
                                        {
                                            expenseLineAdd.ClassRef.FullName = null;
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region Sales Tax Code Ref
                            if (dt.Columns.Contains("ExpenseSalesTaxCodeFullName"))
                            {
                                if (dr["ExpenseSalesTaxCodeFullName"].ToString() != string.Empty)
                                {
                                    string expensesalestaxString = dr["ExpenseSalesTaxCodeFullName"].ToString();
                                    if (expensesalestaxString.Length > QBLengthConstants.TAXCODE3)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strdata = "This Expense Sales Tax Code Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                expenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ExpenseSalesTaxCodeFullName"].ToString());
                                                if (expenseLineAdd.SalesTaxCodeRef.FullName == null)
                                                {
                                                    expenseLineAdd.SalesTaxCodeRef.FullName = null;
                                                }
                                                else
                                                {
                                                    expenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ExpenseSalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                                }
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                expenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ExpenseSalesTaxCodeFullName"].ToString());
                                                if (expenseLineAdd.SalesTaxCodeRef.FullName == null)
                                                {
                                                    expenseLineAdd.SalesTaxCodeRef.FullName = null;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            expenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ExpenseSalesTaxCodeFullName"].ToString());
                                            if (expenseLineAdd.SalesTaxCodeRef.FullName == null)
                                            {
                                                expenseLineAdd.SalesTaxCodeRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        expenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ExpenseSalesTaxCodeFullName"].ToString());
                                        if (expenseLineAdd.SalesTaxCodeRef.FullName == null)
                                        {
                                            expenseLineAdd.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region BillableStatus
                            if (dt.Columns.Contains("ExpenseBillableStatus"))
                            {
                                if (dr["ExpenseBillableStatus"].ToString() != string.Empty)
                                {
                                    try
                                    {
                                        expenseLineAdd.BillableStatus = Convert.ToString((EDI.Constant.BillableStatus)Enum.Parse(typeof(EDI.Constant.BillableStatus), dr["ExpenseBillableStatus"].ToString(), true));
                                    }
                                    catch
                                    {
                                        expenseLineAdd.BillableStatus = dr["ExpenseBillableStatus"].ToString();
                                    }
                                }
                            }
                            #endregion

                            #endregion

                            #region ItemLineAdd

                            BriveVel.CreditCardModule.ItemLineAdd ItemLineAdd = new BriveVel.CreditCardModule.ItemLineAdd();

                            if (defaultSettings == null)
                            {
                                CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return null;
                            }
                            txnLineStrTaxRate = string.Empty;
                            ExpenselinesalestaxData = string.Empty;
                            if (defaultSettings.GrossToNet == "1")
                            {
                                if (dt.Columns.Contains("ItemSalesTaxCodeFullName"))
                                {
                                    if (dr["ItemSalesTaxCodeFullName"].ToString() != string.Empty)
                                    {
                                        string taxCode = dr["ItemSalesTaxCodeFullName"].ToString();
                                        ExpenselinesalestaxData = Streams.QBCommonUtilities.GetItemPurchaseTaxFullName(QBFileName, taxCode);
                                        txnLineStrTaxRate = Streams.QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, ExpenselinesalestaxData);
                                    }
                                }
                            }

                            #region Item

                            if (dt.Columns.Contains("ItemFullName"))
                            {
                                if (dr["ItemFullName"].ToString() != string.Empty)
                                {
                                    ItemLineAdd.ItemRef = new QuickBookEntities.ItemRef(dr["ItemFullName"].ToString());
                                    if (ItemLineAdd.ItemRef.FullName == null)
                                    {
                                        ItemLineAdd.ItemRef.FullName = null;
                                    }
                                }
                            }

                            #endregion

                            #region Description

                            if (dt.Columns.Contains("Description"))
                            {
                                if (dr["Description"].ToString() != string.Empty)
                                {
                                    if (dr["Description"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strRef = "This Description ( " + dr["Description"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strRef, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                string str = dr["Description"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                                ItemLineAdd.Desc = str;
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                string str = dr["Description"].ToString();
                                                ItemLineAdd.Desc = str;
                                            }
                                        }
                                        else
                                        {
                                            string str = dr["Description"].ToString();
                                            ItemLineAdd.Desc = str;
                                        }
                                    }
                                    else
                                    {
                                        string str = dr["Description"].ToString();
                                        ItemLineAdd.Desc = str;
                                    }
                                }
                            }
                            #endregion

                            #region Quantity
                            if (dt.Columns.Contains("Quantity"))
                            {
                                if (dr["Quantity"].ToString() != string.Empty)
                                {
                                    string strdata = dr["Quantity"].ToString();
                                    ItemLineAdd.Quantity = strdata;
                                }
                            }
                            #endregion

                            #region UnitOfMeasure
                            if (dt.Columns.Contains("UnitOfMeasure"))
                            {
                                if (dr["UnitOfMeasure"].ToString() != string.Empty)
                                {
                                    if (dr["UnitOfMeasure"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strRef = "This UnitOfMeasure ( " + dr["UnitOfMeasure"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strRef, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                string str = dr["UnitOfMeasure"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                                ItemLineAdd.UnitOfMeasure = str;
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                string str = dr["UnitOfMeasure"].ToString();
                                                ItemLineAdd.UnitOfMeasure = str;
                                            }
                                        }
                                        else
                                        {
                                            string str = dr["UnitOfMeasure"].ToString();
                                            ItemLineAdd.UnitOfMeasure = str;
                                        }
                                    }
                                    else
                                    {
                                        string strdata = dr["UnitOfMeasure"].ToString();
                                        ItemLineAdd.UnitOfMeasure = strdata;
                                    }
                                }
                            }
                            #endregion

                            #region Item Price

                            if (dt.Columns.Contains("Cost"))
                            {
                                if (dr["Cost"].ToString() != string.Empty)
                                {
                                    decimal checkItemCost = 0;
                                    if (!(decimal.TryParse(dr["Cost"].ToString(), out checkItemCost)))
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strdata = "This Cost ( " + dr["Cost"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                string str = dr["Cost"].ToString();
                                                ItemLineAdd.Cost = str;
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                string str = dr["Cost"].ToString();
                                                ItemLineAdd.Cost = str;
                                            }
                                        }
                                        else
                                        {
                                            string str = dr["Cost"].ToString();
                                            ItemLineAdd.Cost = str;
                                        }
                                    }
                                    else
                                    {
                                        if (defaultSettings.GrossToNet == "1")
                                        {
                                            if (txnLineStrTaxRate != string.Empty)
                                            {
                                                if (creditcardCreditEx.IsTaxIncluded != null && creditcardCreditEx.IsTaxIncluded != string.Empty)
                                                {
                                                    if (creditcardCreditEx.IsTaxIncluded == "true" || creditcardCreditEx.IsTaxIncluded == "1")
                                                    {
                                                        decimal amountValue = Convert.ToDecimal(dr["Cost"].ToString());
                                                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                        {
                                                            decimal cgstRateValue = Convert.ToDecimal(txnLineStrTaxRate);
                                                            checkItemCost = amountValue / ((cgstRateValue / 100) + 1);
                                                        }
                                                        ItemLineAdd.Cost = Convert.ToString(Math.Round(checkItemCost, 5));
                                                    }
                                                }
                                            }
                                            if (ItemLineAdd.Cost == null)
                                            {
                                                ItemLineAdd.Cost = string.Format("{0:000000.00}", Convert.ToDouble(dr["Cost"].ToString()));
                                            }
                                        }
                                        else
                                        {
                                            ItemLineAdd.Cost = string.Format("{0:000000.00}", Convert.ToDouble(dr["Cost"].ToString()));
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region Item Amount

                            if (dt.Columns.Contains("ItemAmount"))
                            {
                                if (dr["ItemAmount"].ToString() != string.Empty)
                                {
                                    //check that Amount is valid or not    
                                    decimal itemAmount = 0;
                                    if (!(decimal.TryParse(dr["ItemAmount"].ToString(), out itemAmount)))
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strdata = "This ItemAmount ( " + dr["ItemAmount"].ToString() + " ) is not valid .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                string str = dr["ItemAmount"].ToString();
                                                ItemLineAdd.Amount = str;
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                string str = dr["ItemAmount"].ToString();
                                                ItemLineAdd.Amount = str;
                                            }
                                        }
                                        else
                                        {
                                            string str = dr["ItemAmount"].ToString();
                                            ItemLineAdd.Amount = str;
                                        }
                                    }
                                    else
                                    {
                                        if (defaultSettings.GrossToNet == "1")
                                        {
                                            if (txnLineStrTaxRate != string.Empty)
                                            {
                                                if (creditcardCreditEx.IsTaxIncluded != null && creditcardCreditEx.IsTaxIncluded != string.Empty)
                                                {
                                                    if (creditcardCreditEx.IsTaxIncluded == "true" || creditcardCreditEx.IsTaxIncluded == "1")
                                                    {
                                                        decimal amountValue = Convert.ToDecimal(dr["ItemAmount"].ToString());
                                                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                        {
                                                            decimal cgstRateValue = Convert.ToDecimal(txnLineStrTaxRate);
                                                            itemAmount = amountValue / ((cgstRateValue / 100) + 1);
                                                        }
                                                        ItemLineAdd.Amount = string.Format("{0:000000.00}", itemAmount);
                                                    }
                                                }
                                            }
                                            if (ItemLineAdd.Amount == null)
                                            {
                                                ItemLineAdd.Amount = string.Format("{0:000000.00}", Convert.ToDouble(dr["ItemAmount"].ToString()));
                                            }
                                        }
                                        else
                                        {
                                            ItemLineAdd.Amount = string.Format("{0:000000.00}", Convert.ToDouble(dr["ItemAmount"].ToString()));
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region Item Customer
                            if (dt.Columns.Contains("ItemCustomerFullName"))
                            {
                                if (dr["ItemCustomerFullName"].ToString() != string.Empty)
                                {
                                    string ItemCustomerFullNameString = dr["ItemCustomerFullName"].ToString();
                                    if (ItemCustomerFullNameString.Length > 1000)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strdata = "This Item Customer fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                ItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString());
                                                if (ItemLineAdd.CustomerRef.FullName == null)
                                                {
                                                    ItemLineAdd.CustomerRef.FullName = null;
                                                }
                                                else
                                                {
                                                    ItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString().Substring(0, 1000));
                                                }
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                ItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString());
                                                if (ItemLineAdd.CustomerRef.FullName == null)
                                                {
                                                    ItemLineAdd.CustomerRef.FullName = null;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            ItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString());
                                            if (ItemLineAdd.CustomerRef.FullName == null)
                                            {
                                                ItemLineAdd.CustomerRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        ItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString());
                                        if (ItemLineAdd.CustomerRef.FullName == null)
                                        {
                                            ItemLineAdd.CustomerRef.FullName = null;
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region Item Line Class

                            if (dt.Columns.Contains("ItemClassFullName"))
                            {
                                if (dr["ItemClassFullName"].ToString() != string.Empty)
                                {
                                    if (dr["ItemClassFullName"].ToString().Length > 1000)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strdata = "This Item Class name (" + dr["ItemClassFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                ItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString());
                                                if (ItemLineAdd.ClassRef.FullName == null)
                                                {
                                                    ItemLineAdd.ClassRef.FullName = null;
                                                }
                                                else
                                                {
                                                    ItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString().Substring(0, 1000));
                                                }
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                ItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString());
                                                if (ItemLineAdd.ClassRef.FullName == null)
                                                {
                                                    ItemLineAdd.ClassRef.FullName = null;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            ItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString());
                                            if (ItemLineAdd.ClassRef.FullName == null)
                                            {
                                                ItemLineAdd.ClassRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        ItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString());
                                        if (ItemLineAdd.ClassRef.FullName == null)
                                        {
                                            ItemLineAdd.ClassRef.FullName = null;
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region Item Sales Tax Code Ref
                            if (dt.Columns.Contains("ItemSalesTaxCodeFullName"))
                            {
                                if (dr["ItemSalesTaxCodeFullName"].ToString() != string.Empty)
                                {
                                    string itemsalestaxString = dr["ItemSalesTaxCodeFullName"].ToString();
                                    if (itemsalestaxString.Length > QBLengthConstants.TAXCODE3)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strdata = "This Item Sales Tax Code Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                ItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString());
                                                if (ItemLineAdd.SalesTaxCodeRef.FullName == null)
                                                {
                                                    ItemLineAdd.SalesTaxCodeRef.FullName = null;
                                                }
                                                else
                                                {
                                                    ItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                                }
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                ItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString());
                                                if (ItemLineAdd.SalesTaxCodeRef.FullName == null)
                                                {
                                                    ItemLineAdd.SalesTaxCodeRef.FullName = null;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            ItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString());
                                            if (ItemLineAdd.SalesTaxCodeRef.FullName == null)
                                            {
                                                ItemLineAdd.SalesTaxCodeRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        ItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString());
                                        if (ItemLineAdd.SalesTaxCodeRef.FullName == null)
                                        {
                                            ItemLineAdd.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region Item Line BillableStatus
                            if (dt.Columns.Contains("ItemBillableStatus"))
                            {
                                if (dr["ItemBillableStatus"].ToString() != string.Empty)
                                {
                                    try
                                    {
                                        ItemLineAdd.BillableStatus = Convert.ToString((EDI.Constant.BillableStatus)Enum.Parse(typeof(EDI.Constant.BillableStatus), dr["ItemBillableStatus"].ToString(), true));
                                    }
                                    catch
                                    {
                                        ItemLineAdd.BillableStatus = dr["ItemBillableStatus"].ToString();
                                    }
                                }
                            }
                            #endregion

                            #region Item Line Override Item Account

                            if (dt.Columns.Contains("OverrideItemAccountFullName"))
                            {
                                if (dr["OverrideItemAccountFullName"].ToString() != string.Empty)
                                {
                                    string OverrideItemAccountFullNameString = dr["OverrideItemAccountFullName"].ToString();
                                    if (OverrideItemAccountFullNameString.Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strdata = "This OverrideItemAccount Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                ItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                                if (ItemLineAdd.OverrideItemAccountRef.FullName == null)
                                                {
                                                    ItemLineAdd.OverrideItemAccountRef.FullName = null;
                                                }
                                                else
                                                {
                                                    ItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000));
                                                }
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                ItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                                if (ItemLineAdd.OverrideItemAccountRef.FullName == null)
                                                {
                                                    ItemLineAdd.OverrideItemAccountRef.FullName = null;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            ItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                            if (ItemLineAdd.OverrideItemAccountRef.FullName == null)
                                            {
                                                ItemLineAdd.OverrideItemAccountRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        ItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                        if (ItemLineAdd.OverrideItemAccountRef.FullName == null)
                                        {
                                            ItemLineAdd.OverrideItemAccountRef.FullName = null;
                                        }
                                    }
                                }
                            }
                            #endregion

                            // The credit is already in the collection, so the row's lines join it
                            // only here, once no value of the row was cancelled.
                            if (expenseLineAdd.AccountRef != null || expenseLineAdd.Amount != null || expenseLineAdd.BillableStatus != null || expenseLineAdd.ClassRef != null || expenseLineAdd.CustomerRef != null || expenseLineAdd.Memo != null || expenseLineAdd.SalesTaxCodeRef != null)
                            {
                                creditcardCreditEx.ExpenseLineAdd.Add(expenseLineAdd);
                            }
                            if (ItemLineAdd.Amount != null || ItemLineAdd.BillableStatus != null || ItemLineAdd.ClassRef != null || ItemLineAdd.Cost != null || ItemLineAdd.CustomerRef != null || ItemLineAdd.Desc != null || ItemLineAdd.ItemRef != null || ItemLineAdd.Quantity != null || ItemLineAdd.SalesTaxCodeRef != null || ItemLineAdd.UnitOfMeasure != null)
                            {
                                creditcardCreditEx.ItemLineAdd.Add(ItemLineAdd);
                            }

                            #endregion
                        }

                    }
                    else
                    {
                        BriveVel.CreditCardModule.CreditCardCreditEntry creditcardCreditEntry = new BriveVel.CreditCardModule.CreditCardCreditEntry();

                        if (CommonUtilities.GetInstance().IsStatementFeature() == true)
                        {
                            creditcardCreditEntry.IsTaxIncluded = "true";
                        }
                        #region Accounts Payable Selection
                        if (dt.Columns.Contains("AccountFullName"))
                        {
                            if (dr["AccountFullName"].ToString() != string.Empty)
                            {
                                string AccountFullNameString = dr["AccountFullName"].ToString();
                                if (AccountFullNameString.Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strdata = "This Account fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            creditcardCreditEntry.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString());
                                            if (creditcardCreditEntry.AccountRef.FullName == null)
                                            {
                                                creditcardCreditEntry.AccountRef.FullName = null;
                                            }
                                            else
                                            {
                                                creditcardCreditEntry.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000));
                                            }
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            creditcardCreditEntry.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString());
                                            if (creditcardCreditEntry.AccountRef.FullName == null)
                                            {
                                                creditcardCreditEntry.AccountRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        creditcardCreditEntry.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString());
                                        if (creditcardCreditEntry.AccountRef.FullName == null)
                                        {
                                            creditcardCreditEntry.AccountRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    creditcardCreditEntry.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString());
                                    if (creditcardCreditEntry.AccountRef.FullName == null)
                                    {
                                        creditcardCreditEntry.AccountRef.FullName = null;
                                    }
                                }
                            }
                        }
                        #endregion

                        #region Payee Selection
                        if (dt.Columns.Contains("PayeeEntityFullName"))
                        {
                            if (dr["PayeeEntityFullName"].ToString() != string.Empty)
                            {
                                string PayeeEntityFullNameString = dr["PayeeEntityFullName"].ToString();
                                if (PayeeEntityFullNameString.Length > 1000)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strdata = "This PayeeEntity fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            creditcardCreditEntry.PayeeEntityRef = new BriveVel.PayeeEntityRef(dr["PayeeEntityFullName"].ToString());
                                            if (creditcardCreditEntry.PayeeEntityRef.FullName == null)
                                            {
                                                creditcardCreditEntry.PayeeEntityRef.FullName = null;
                                            }
                                            else
                                            {
                                                creditcardCreditEntry.PayeeEntityRef = new BriveVel.PayeeEntityRef(dr["PayeeEntityFullName"].ToString().Substring(0, 1000));
                                            }
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            creditcardCreditEntry.PayeeEntityRef = new BriveVel.PayeeEntityRef(dr["PayeeEntityFullName"].ToString());
                                            if (creditcardCreditEntry.PayeeEntityRef.FullName == null)
                                            {
                                                creditcardCreditEntry.PayeeEntityRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        creditcardCreditEntry.PayeeEntityRef = new BriveVel.PayeeEntityRef(dr["PayeeEntityFullName"].ToString());
                                        if (creditcardCreditEntry.PayeeEntityRef.FullName == null)
                                        {
                                            creditcardCreditEntry.PayeeEntityRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {

                                    creditcardCreditEntry.PayeeEntityRef = new BriveVel.PayeeEntityRef(dr["PayeeEntityFullName"].ToString());
                                    if (creditcardCreditEntry.PayeeEntityRef.FullName == null)
                                    {
                                        creditcardCreditEntry.PayeeEntityRef.FullName = null;
                                    }
                                }
                            }
                        }
                        #endregion

                        #region TxnDate
                        if (dt.Columns.Contains("TxnDate"))
                        {
                            if (dr["TxnDate"].ToString() != "<None>" && dr["TxnDate"].ToString() != string.Empty)
                            {
                                strTxnDate = dr["TxnDate"].ToString();

                                if (!DateTime.TryParse(strTxnDate, out txnDate))
                                {
                                    DateTime invoiceDate = new DateTime();
                                    bool flag = false;
                                    try
                                    {
                                        invoiceDate = DateTime.ParseExact(strTxnDate, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                        flag = true;
                                    }
                                    catch
                                    {
                                        flag = false;
                                    }

                                    if (!flag)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strMessage = "This TxnDate (" + strTxnDate + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                creditcardCreditEntry.TxnDate = strTxnDate;
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                creditcardCreditEntry.TxnDate = strTxnDate;
                                            }
                                        }
                                        else
                                        {
                                            creditcardCreditEntry.TxnDate = strTxnDate;
                                        }
                                    }
                                    else
                                    {
                                        txnDate = invoiceDate;
                                        creditcardCreditEntry.TxnDate = invoiceDate.ToString("yyyy-MM-dd");
                                    }
                                }
                                else
                                {
                                    txnDate = Convert.ToDateTime(strTxnDate);
                                    // Check for Date Format
                                    creditcardCreditEntry.TxnDate = DateTime.Parse(strTxnDate).ToString("yyyy-MM-dd");
                                }
                            }
                        }
                        #endregion

                        if (dt.Columns.Contains("RefNumber"))
                        {
                            if (strTxnDate != string.Empty)
                            {
                                creditcardCreditEntry.CreditCardCreditDate = txnDate;
                            }
                            if (dr["RefNumber"].ToString() != string.Empty)
                            {
                                string refNumberString = dr["RefNumber"].ToString();
                                if (refNumberString.Length > QBLengthConstants.MAXLENGTH_21)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strRef = "This Ref Number (" + dr["RefNumber"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strRef, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            creditcardCreditEntry.RefNumber = dr["RefNumber"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_21);
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            creditcardCreditEntry.RefNumber = dr["RefNumber"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        creditcardCreditEntry.RefNumber = dr["RefNumber"].ToString();
                                    }
                                }
                                else
                                {
                                    creditcardCreditEntry.RefNumber = dr["RefNumber"].ToString();
                                }
                            }
                        }
                        #region Memo
                        if (dt.Columns.Contains("Memo"))
                        {
                            if (dr["Memo"].ToString() != string.Empty)
                            {
                                if (dr["Memo"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strRef = "This Memo ( " + dr["Memo"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strRef, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            string str = dr["Memo"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                            creditcardCreditEntry.Memo = str;
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string str = dr["Memo"].ToString();
                                            creditcardCreditEntry.Memo = str;
                                        }
                                    }
                                    else
                                    {
                                        string str = dr["Memo"].ToString();
                                        creditcardCreditEntry.Memo = str;
                                    }
                                }
                                else
                                {
                                    string strdata = dr["Memo"].ToString();
                                    creditcardCreditEntry.Memo = strdata;
                                }
                            }
                        }
                        #endregion

                        #region IsTaxIncluded
                        if (dt.Columns.Contains("IsTaxIncluded"))
                        {
                            if (dr["IsTaxIncluded"].ToString() != "<None>")
                            {
                                int isTaxVal = 0;
                                if (int.TryParse(dr["IsTaxIncluded"].ToString(), out isTaxVal))
                                {
                                    creditcardCreditEntry.IsTaxIncluded = Convert.ToInt32(dr["IsTaxIncluded"].ToString()) > 0 ? "true" : "false";
                                }
                                else
                                {
                                    string strError = string.Empty;
                                    if (dr["IsTaxIncluded"].ToString().ToLower() == "true")
                                    {
                                        creditcardCreditEntry.IsTaxIncluded = dr["IsTaxIncluded"].ToString().ToLower();
                                    }
                                    else if (dr["IsTaxIncluded"].ToString().ToLower() != "false")
                                    {
                                        strError = "invalid";
                                    }
                                    else
                                    {
                                        creditcardCreditEntry.IsTaxIncluded = dr["IsTaxIncluded"].ToString().ToLower();
                                    }

                                    if (strError != string.Empty)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strdata = "This IsTaxIncluded (" + dr["IsTaxIncluded"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                creditcardCreditEntry.IsTaxIncluded = dr["IsTaxIncluded"].ToString().ToLower();
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                creditcardCreditEntry.IsTaxIncluded = dr["IsTaxIncluded"].ToString().ToLower();
                                            }
                                        }
                                        else
                                        {
                                            creditcardCreditEntry.IsTaxIncluded = dr["IsTaxIncluded"].ToString().ToLower();
                                        }
                                    }
                                }
                            }
                        }
                        #endregion

                        #region SalesTaxCodeRef FullName

                        if (dt.Columns.Contains("SalesTaxCodeRefFullName"))
                        {
                            if (dr["SalesTaxCodeRefFullName"].ToString() != string.Empty)
                            {
                                string salestaxString = dr["SalesTaxCodeRefFullName"].ToString();
                                if (salestaxString.Length > QBLengthConstants.TAXCODE3)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strdata = "This Sales Tax Code Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            creditcardCreditEntry.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeRefFullName"].ToString());
                                            if (creditcardCreditEntry.SalesTaxCodeRef.FullName == null)
                                            {
                                                creditcardCreditEntry.SalesTaxCodeRef = null;
                                            }
                                            else
                                            {
                                                creditcardCreditEntry.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeRefFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                            }
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            creditcardCreditEntry.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeRefFullName"].ToString());
                                            if (creditcardCreditEntry.SalesTaxCodeRef.FullName == null)
                                            {
                                                creditcardCreditEntry.SalesTaxCodeRef = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        creditcardCreditEntry.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeRefFullName"].ToString());
                                        if (creditcardCreditEntry.SalesTaxCodeRef.FullName == null)
                                        {
                                            creditcardCreditEntry.SalesTaxCodeRef = null;
                                        }
                                    }
                                }
                                else
                                {
                                    creditcardCreditEntry.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeRefFullName"].ToString());
                                    if (creditcardCreditEntry.SalesTaxCodeRef.FullName == null)
                                    {
                                        creditcardCreditEntry.SalesTaxCodeRef = null;
                                    }
                                }
                            }
                        }
                        #endregion

                        #region ExchangeRate
                        if (dt.Columns.Contains("ExchangeRate"))
                        {
                            if (dr["ExchangeRate"].ToString() != string.Empty)
                            {
                                decimal checkExcRate = 0;
                                if (!(decimal.TryParse(dr["ExchangeRate"].ToString(), out checkExcRate)))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strdata = "This ExchangeRate ( " + dr["ExchangeRate"].ToString() + ") is not valid.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);

                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            creditcardCreditEntry.ExchangeRate = dr["ExchangeRate"].ToString();
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            creditcardCreditEntry.ExchangeRate = dr["ExchangeRate"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        creditcardCreditEntry.ExchangeRate = dr["ExchangeRate"].ToString();
                                    }
                                }
                                else
                                {
                                    creditcardCreditEntry.ExchangeRate = string.Format("{0:00000000.000000}", Convert.ToDouble(dr["ExchangeRate"].ToString()));
                                }
                            }
                        }
                        #endregion

                        #region ExpenseLineAdd

                        BriveVel.CreditCardModule.ExpenseLineAdd expenseLineAdd = new BriveVel.CreditCardModule.ExpenseLineAdd();

                        if (defaultSettings == null)
                        {
                            CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return null;
                        }
                        string txnLineStrTaxRate1 = string.Empty;
                        string ExpenselinesalestaxData1 = string.Empty;
                        if (defaultSettings.GrossToNet == "1")
                        {
                            if (dt.Columns.Contains("ExpenseSalesTaxCodeFullName"))
                            {
                                if (dr["ExpenseSalesTaxCodeFullName"].ToString() != string.Empty)
                                {
                                    string taxCode = dr["ExpenseSalesTaxCodeFullName"].ToString();
                                    ExpenselinesalestaxData1 = Streams.QBCommonUtilities.GetItemPurchaseTaxFullName(QBFileName, taxCode);
                                    txnLineStrTaxRate1 = Streams.QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, ExpenselinesalestaxData1);
                                }
                            }
                        }

                        #region Account
                        if (dt.Columns.Contains("ExpenseAccountFullName"))
                        {
                            if (dr["ExpenseAccountFullName"].ToString() != string.Empty)
                            {
                                string ExpenseAccountFullNameString = dr["ExpenseAccountFullName"].ToString();
                                if (ExpenseAccountFullNameString.Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strdata = "This ExpenseAccount Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            expenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["ExpenseAccountFullName"].ToString());
                                            if (expenseLineAdd.AccountRef.FullName == null)
                                            {
                                                expenseLineAdd.AccountRef.FullName = null;
                                            }
                                            else
                                            {
                                                expenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["ExpenseAccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000));
                                            }
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            expenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["ExpenseAccountFullName"].ToString());
                                            if (expenseLineAdd.AccountRef.FullName == null)
                                            {
                                                expenseLineAdd.AccountRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        expenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["ExpenseAccountFullName"].ToString());
                                        if (expenseLineAdd.AccountRef.FullName == null)
                                        {
                                            expenseLineAdd.AccountRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    expenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["ExpenseAccountFullName"].ToString());
                                    if (expenseLineAdd.AccountRef.FullName == null)
                                    {
                                        expenseLineAdd.AccountRef.FullName = null;
                                    }
                                }
                            }
                        }
                        #endregion

                        #region Amount

                        if (dt.Columns.Contains("ExpenseAmount"))
                        {
                            if (dr["ExpenseAmount"].ToString() != string.Empty)
                            {
                                //check that Amount is valid or not   
                                decimal amount = 0;
                                if (!(decimal.TryParse(dr["ExpenseAmount"].ToString(), out amount)))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strdata = "This ExpenseAmount ( " + dr["ExpenseAmount"].ToString() + " ) is not valid for Quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            string str = dr["ExpenseAmount"].ToString();
                                            expenseLineAdd.Amount = str;
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string str = dr["ExpenseAmount"].ToString();
                                            expenseLineAdd.Amount = str;
                                        }
                                    }
                                    else
                                    {
                                        string str = dr["ExpenseAmount"].ToString();
                                        expenseLineAdd.Amount = str;
                                    }
                                }
                                else
                                {
                                    if (defaultSettings.GrossToNet == "1")
                                    {
                                        if (txnLineStrTaxRate1 != string.Empty)
                                        {
                                            if (creditcardCreditEntry.IsTaxIncluded != null && creditcardCreditEntry.IsTaxIncluded != string.Empty)
                                            {
                                                if (creditcardCreditEntry.IsTaxIncluded == "true" || creditcardCreditEntry.IsTaxIncluded == "1")
                                                {
                                                    decimal amountValue = Convert.ToDecimal(dr["ExpenseAmount"].ToString());
                                                    if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                    {
                                                        decimal cgstRateValue = Convert.ToDecimal(txnLineStrTaxRate1);
                                                        amount = amountValue / ((cgstRateValue / 100) + 1);

                                                    }
                                                    expenseLineAdd.Amount = string.Format("{0:000000.00}", amount);
                                                }
                                            }

                                        }
                                        if (expenseLineAdd.Amount == null)
                                        {
                                            expenseLineAdd.Amount = string.Format("{0:000000.00}", Convert.ToDouble(dr["ExpenseAmount"].ToString()));
                                        }
                                    }
                                    else
                                    {
                                        expenseLineAdd.Amount = string.Format("{0:000000.00}", Convert.ToDouble(dr["ExpenseAmount"].ToString()));
                                    }
                                }
                            }
                        }
                        #endregion

                        #region Memo
                        if (dt.Columns.Contains("ExpenseMemo"))
                        {
                            if (dr["ExpenseMemo"].ToString() != string.Empty)
                            {
                                if (dr["ExpenseMemo"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strRef = "This ExpenseMemo ( " + dr["ExpenseMemo"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strRef, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            string str = dr["ExpenseMemo"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                            expenseLineAdd.Memo = str;
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string str = dr["ExpenseMemo"].ToString();
                                            expenseLineAdd.Memo = str;
                                        }
                                    }
                                    else
                                    {
                                        string str = dr["ExpenseMemo"].ToString();
                                        expenseLineAdd.Memo = str;
                                    }
                                }
                                else
                                {
                                    string strdata = dr["ExpenseMemo"].ToString();
                                    expenseLineAdd.Memo = strdata;
                                }
                            }
                        }
                        #endregion

                        #region Expense Line Customer
                        if (dt.Columns.Contains("ExpenseCustomerFullName"))
                        {
                            if (dr["ExpenseCustomerFullName"].ToString() != string.Empty)
                            {
                                string customerString = dr["ExpenseCustomerFullName"].ToString();
                                if (customerString.Length > 1000)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strdata = "This ExpenseCustomer fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            expenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ExpenseCustomerFullName"].ToString());
                                            if (expenseLineAdd.CustomerRef.FullName == null)
                                            {
                                                expenseLineAdd.CustomerRef.FullName = null;
                                            }
                                            else
                                            {
                                                expenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ExpenseCustomerFullName"].ToString().Substring(0, 1000));
                                            }
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            expenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ExpenseCustomerFullName"].ToString());
                                            if (expenseLineAdd.CustomerRef.FullName == null)
                                            {
                                                expenseLineAdd.CustomerRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        expenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ExpenseCustomerFullName"].ToString());
                                        if (expenseLineAdd.CustomerRef.FullName == null)
                                        {
                                            expenseLineAdd.CustomerRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {

                                    expenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ExpenseCustomerFullName"].ToString());
                                    if (expenseLineAdd.CustomerRef.FullName == null)
                                    {
                                        expenseLineAdd.CustomerRef.FullName = null;
                                    }
                                }
                            }
                        }
                        #endregion

                        #region Class
                        if (dt.Columns.Contains("ExpenseClassFullName"))
                        {
                            if (dr["ExpenseClassFullName"].ToString() != string.Empty)
                            {
                                if (dr["ExpenseClassFullName"].ToString().Length > 1000)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strdata = "This ExpenseClass name (" + dr["ExpenseClassFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            expenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ExpenseClassFullName"].ToString());
                                            if (expenseLineAdd.ClassRef.FullName == null)
                                            {
                                                expenseLineAdd.ClassRef.FullName = null;
                                            }
                                            else
                                            {
                                                expenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ExpenseClassFullName"].ToString().Substring(0, 1000));
                                            }
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            expenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ExpenseClassFullName"].ToString());
                                            if (expenseLineAdd.ClassRef.FullName == null)
                                            {
                                                expenseLineAdd.ClassRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        expenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ExpenseClassFullName"].ToString());
                                        if (expenseLineAdd.ClassRef.FullName == null)
                                        {
                                            expenseLineAdd.ClassRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    expenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ExpenseClassFullName"].ToString());
                                    if (expenseLineAdd.ClassRef.FullName == null)
                                    {
                                        expenseLineAdd.ClassRef.FullName = null;
                                    }
                                }
                            }
                        }
                        #endregion

                        #region Sales Tax Code Ref
                        if (dt.Columns.Contains("ExpenseSalesTaxCodeFullName"))
                        {
                            if (dr["ExpenseSalesTaxCodeFullName"].ToString() != string.Empty)
                            {
                                string expensesalestaxString = dr["ExpenseSalesTaxCodeFullName"].ToString();
                                if (expensesalestaxString.Length > QBLengthConstants.TAXCODE3)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strdata = "This Expense Sales Tax Code Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            expenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ExpenseSalesTaxCodeFullName"].ToString());
                                            if (expenseLineAdd.SalesTaxCodeRef.FullName == null)
                                            {
                                                expenseLineAdd.SalesTaxCodeRef.FullName = null;
                                            }
                                            else
                                            {
                                                expenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ExpenseSalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                            }

                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            expenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ExpenseSalesTaxCodeFullName"].ToString());
                                            if (expenseLineAdd.SalesTaxCodeRef.FullName == null)
                                            {
                                                expenseLineAdd.SalesTaxCodeRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        expenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ExpenseSalesTaxCodeFullName"].ToString());
                                        if (expenseLineAdd.SalesTaxCodeRef.FullName == null)
                                        {
                                            expenseLineAdd.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {

                                    expenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ExpenseSalesTaxCodeFullName"].ToString());
                                    if (expenseLineAdd.SalesTaxCodeRef.FullName == null)
                                    {
                                        expenseLineAdd.SalesTaxCodeRef.FullName = null;
                                    }
                                }
                            }
                        }
                        #endregion

                        #region BillableStatus
                        if (dt.Columns.Contains("ExpenseBillableStatus"))
                        {
                            if (dr["ExpenseBillableStatus"].ToString() != string.Empty)
                            {
                                //chech for Billable                     
                                try
                                {
                                    expenseLineAdd.BillableStatus = Convert.ToString((EDI.Constant.BillableStatus)Enum.Parse(typeof(EDI.Constant.BillableStatus), dr["ExpenseBillableStatus"].ToString(), true));

                                }
                                catch
                                {
                                    expenseLineAdd.BillableStatus = dr["ExpenseBillableStatus"].ToString();
                                }
                            }
                        }
                        #endregion

                        if (expenseLineAdd.AccountRef != null || expenseLineAdd.Amount != null || expenseLineAdd.BillableStatus != null || expenseLineAdd.ClassRef != null || expenseLineAdd.CustomerRef != null || expenseLineAdd.Memo != null || expenseLineAdd.SalesTaxCodeRef != null)
                        {
                            creditcardCreditEntry.ExpenseLineAdd.Add(expenseLineAdd);
                        }
                        #endregion

                        #region ItemLineAdd

                        BriveVel.CreditCardModule.ItemLineAdd ItemLineAdd = new BriveVel.CreditCardModule.ItemLineAdd();



                        if (defaultSettings == null)
                        {
                            CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return null;
                        }
                        txnLineStrTaxRate1 = string.Empty;
                        ExpenselinesalestaxData1 = string.Empty;
                        if (defaultSettings.GrossToNet == "1")
                        {
                            if (dt.Columns.Contains("ItemSalesTaxCodeFullName"))
                            {
                                if (dr["ItemSalesTaxCodeFullName"].ToString() != string.Empty)
                                {
                                    string taxCode = dr["ItemSalesTaxCodeFullName"].ToString();
                                    ExpenselinesalestaxData1 = Streams.QBCommonUtilities.GetItemPurchaseTaxFullName(QBFileName, taxCode);
                                    txnLineStrTaxRate1 = Streams.QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, ExpenselinesalestaxData1);
                                }
                            }
                        }

                        #region Item

                        if (dt.Columns.Contains("ItemFullName"))
                        {
                            if (dr["ItemFullName"].ToString() != string.Empty)
                            {
                                ItemLineAdd.ItemRef = new QuickBookEntities.ItemRef(dr["ItemFullName"].ToString());
                                if (ItemLineAdd.ItemRef.FullName == null)
                                {
                                    ItemLineAdd.ItemRef.FullName = null;
                                }
                            }

                        }

                        #endregion

                        #region Description

                        if (dt.Columns.Contains("Description"))
                        {
                            if (dr["Description"].ToString() != string.Empty)
                            {
                                if (dr["Description"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strRef = "This Description ( " + dr["Description"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strRef, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            string str = dr["Description"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                            ItemLineAdd.Desc = str;
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string str = dr["Description"].ToString();
                                            ItemLineAdd.Desc = str;
                                        }
                                    }
                                    else
                                    {
                                        string str = dr["Description"].ToString();
                                        ItemLineAdd.Desc = str;
                                    }
                                }
                                else
                                {
                                    string str = dr["Description"].ToString();
                                    ItemLineAdd.Desc = str;
                                }
                            }

                        }
                        #endregion

                        #region Quantity
                        if (dt.Columns.Contains("Quantity"))
                        {
                            if (dr["Quantity"].ToString() != string.Empty)
                            {
                                string strdata = dr["Quantity"].ToString();
                                ItemLineAdd.Quantity = strdata;
                            }
                        }
                        #endregion

                        #region UnitOfMeasure
                        if (dt.Columns.Contains("UnitOfMeasure"))
                        {
                            if (dr["UnitOfMeasure"].ToString() != string.Empty)
                            {
                                if (dr["UnitOfMeasure"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strRef = "This UnitOfMeasure ( " + dr["UnitOfMeasure"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strRef, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            string str = dr["UnitOfMeasure"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                            ItemLineAdd.UnitOfMeasure = str;
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string str = dr["UnitOfMeasure"].ToString();
                                            ItemLineAdd.UnitOfMeasure = str;
                                        }
                                    }
                                    else
                                    {
                                        string str = dr["UnitOfMeasure"].ToString();
                                        ItemLineAdd.UnitOfMeasure = str;
                                    }
                                }
                                else
                                {
                                    string strdata = dr["UnitOfMeasure"].ToString();
                                    ItemLineAdd.UnitOfMeasure = strdata;
                                }
                            }
                        }
                        #endregion

                        #region Item Price

                        if (dt.Columns.Contains("Cost"))
                        {
                            if (dr["Cost"].ToString() != string.Empty)
                            {
                                decimal checkItemCost = 0;
                                if (!(decimal.TryParse(dr["Cost"].ToString(), out checkItemCost)))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strdata = "This Cost ( " + dr["Cost"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            string str = dr["Cost"].ToString();
                                            ItemLineAdd.Cost = str;
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string str = dr["Cost"].ToString();
                                            ItemLineAdd.Cost = str;
                                        }
                                    }
                                    else
                                    {
                                        string str = dr["Cost"].ToString();
                                        ItemLineAdd.Cost = str;
                                    }
                                }
                                else
                                {
                                    if (defaultSettings.GrossToNet == "1")
                                    {
                                        if (txnLineStrTaxRate1 != string.Empty)
                                        {
                                            if (creditcardCreditEntry.IsTaxIncluded != null && creditcardCreditEntry.IsTaxIncluded != string.Empty)
                                            {
                                                if (creditcardCreditEntry.IsTaxIncluded == "true" || creditcardCreditEntry.IsTaxIncluded == "1")
                                                {
                                                    decimal amountValue = Convert.ToDecimal(dr["Cost"].ToString());
                                                    if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                    {
                                                        decimal cgstRateValue = Convert.ToDecimal(txnLineStrTaxRate1);
                                                        checkItemCost = amountValue / ((cgstRateValue / 100) + 1);

                                                    }
                                                    ItemLineAdd.Cost = Convert.ToString(Math.Round(checkItemCost, 5));
                                                }
                                            }
                                        }
                                        if (ItemLineAdd.Cost == null)
                                        {
                                            ItemLineAdd.Cost = string.Format("{0:000000.00}", Convert.ToDouble(dr["Cost"].ToString()));
                                        }
                                    }
                                    else
                                    {
                                        ItemLineAdd.Cost = string.Format("{0:000000.00}", Convert.ToDouble(dr["Cost"].ToString()));
                                    }
                                }
                            }

                        }
                        #endregion

                        #region Item Amount

                        if (dt.Columns.Contains("ItemAmount"))
                        {
                            if (dr["ItemAmount"].ToString() != string.Empty)
                            {
                                //check that Amount is valid or not    
                                decimal itemAmount = 0;
                                if (!(decimal.TryParse(dr["ItemAmount"].ToString(), out itemAmount)))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strdata = "This ItemAmount ( " + dr["ItemAmount"].ToString() + " ) is not valid .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            string str = dr["ItemAmount"].ToString();
                                            ItemLineAdd.Amount = str;
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string str = dr["ItemAmount"].ToString();
                                            ItemLineAdd.Amount = str;
                                        }
                                    }
                                    else
                                    {
                                        string str = dr["ItemAmount"].ToString();
                                        ItemLineAdd.Amount = str;
                                    }
                                }
                                else
                                {
                                    if (defaultSettings.GrossToNet == "1")
                                    {
                                        if (txnLineStrTaxRate1 != string.Empty)
                                        {
                                            if (creditcardCreditEntry.IsTaxIncluded != null && creditcardCreditEntry.IsTaxIncluded != string.Empty)
                                            {
                                                if (creditcardCreditEntry.IsTaxIncluded == "true" || creditcardCreditEntry.IsTaxIncluded == "1")
                                                {
                                                    decimal amountValue = Convert.ToDecimal(dr["ItemAmount"].ToString());
                                                    if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                    {
                                                        decimal cgstRateValue = Convert.ToDecimal(txnLineStrTaxRate1);
                                                        itemAmount = amountValue / ((cgstRateValue / 100) + 1);

                                                    }
                                                    ItemLineAdd.Amount = string.Format("{0:000000.00}", itemAmount);
                                                }
                                            }

                                        }
                                        if (ItemLineAdd.Amount == null)
                                        {
                                            ItemLineAdd.Amount = string.Format("{0:000000.00}", Convert.ToDouble(dr["ItemAmount"].ToString()));
                                        }
                                    }
                                    else
                                    {
                                        ItemLineAdd.Amount = string.Format("{0:000000.00}", Convert.ToDouble(dr["ItemAmount"].ToString()));
                                    }
                                }
                            }
                        }
                        #endregion

                        #region Item Customer
                        if (dt.Columns.Contains("ItemCustomerFullName"))
                        {
                            if (dr["ItemCustomerFullName"].ToString() != string.Empty)
                            {
                                string ItemCustomerFullNameString = dr["ItemCustomerFullName"].ToString();
                                if (ItemCustomerFullNameString.Length > 1000)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strdata = "This Item Customer fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            ItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString());
                                            if (ItemLineAdd.CustomerRef.FullName == null)
                                            {
                                                ItemLineAdd.CustomerRef.FullName = null;
                                            }
                                            else
                                            {
                                                ItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString().Substring(0, 1000));
                                            }
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            ItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString());
                                            if (ItemLineAdd.CustomerRef.FullName == null)
                                            {
                                                ItemLineAdd.CustomerRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        ItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString());
                                        if (ItemLineAdd.CustomerRef.FullName == null)
                                        {
                                            ItemLineAdd.CustomerRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    ItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString());
                                    if (ItemLineAdd.CustomerRef.FullName == null)
                                    {
                                        ItemLineAdd.CustomerRef.FullName = null;
                                    }
                                }
                            }
                        }
                        #endregion

                        #region Item Line Class

                        if (dt.Columns.Contains("ItemClassFullName"))
                        {
                            if (dr["ItemClassFullName"].ToString() != string.Empty)
                            {
                                if (dr["ItemClassFullName"].ToString().Length > 1000)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strdata = "This Item Class name (" + dr["ItemClassFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            ItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString());
                                            if (ItemLineAdd.ClassRef.FullName == null)
                                            {
                                                ItemLineAdd.ClassRef.FullName = null;
                                            }
                                            else
                                            {
                                                ItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString().Substring(0, 1000));
                                            }
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            ItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString());
                                            if (ItemLineAdd.ClassRef.FullName == null)
                                            {
                                                ItemLineAdd.ClassRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        ItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString());
                                        if (ItemLineAdd.ClassRef.FullName == null)
                                        {
                                            ItemLineAdd.ClassRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    ItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString());
                                    if (ItemLineAdd.ClassRef.FullName == null)
                                    {
                                        ItemLineAdd.ClassRef.FullName = null;
                                    }
                                }
                            }
                        }
                        #endregion

                        #region Item Sales Tax Code Ref
                        if (dt.Columns.Contains("ItemSalesTaxCodeFullName"))
                        {
                            if (dr["ItemSalesTaxCodeFullName"].ToString() != string.Empty)
                            {
                                string itemsalestaxString = dr["ItemSalesTaxCodeFullName"].ToString();
                                if (itemsalestaxString.Length > QBLengthConstants.TAXCODE3)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strdata = "This Item Sales Tax Code Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            ItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString());
                                            if (ItemLineAdd.SalesTaxCodeRef.FullName == null)
                                            {
                                                ItemLineAdd.SalesTaxCodeRef.FullName = null;
                                            }
                                            else
                                            {
                                                ItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                            }
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            ItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString());
                                            if (ItemLineAdd.SalesTaxCodeRef.FullName == null)
                                            {
                                                ItemLineAdd.SalesTaxCodeRef.FullName = null;
                                            }

                                        }
                                    }
                                    else
                                    {
                                        ItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString());
                                        if (ItemLineAdd.SalesTaxCodeRef.FullName == null)
                                        {
                                            ItemLineAdd.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {

                                    ItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString());
                                    if (ItemLineAdd.SalesTaxCodeRef.FullName == null)
                                    {
                                        ItemLineAdd.SalesTaxCodeRef.FullName = null;
                                    }
                                }
                            }
                        }
                        #endregion

                        #region Item Line BillableStatus
                        if (dt.Columns.Contains("ItemBillableStatus"))
                        {
                            if (dr["ItemBillableStatus"].ToString() != string.Empty)
                            {
                                //chech for Billable                     
                                try
                                {
                                    ItemLineAdd.BillableStatus = Convert.ToString((EDI.Constant.BillableStatus)Enum.Parse(typeof(EDI.Constant.BillableStatus), dr["ItemBillableStatus"].ToString(), true));

                                }
                                catch
                                {
                                    ItemLineAdd.BillableStatus = dr["ItemBillableStatus"].ToString();
                                }


                            }

                        }

                        #endregion

                        #region Item Line Override Item Account

                        if (dt.Columns.Contains("OverrideItemAccountFullName"))
                        {
                            if (dr["OverrideItemAccountFullName"].ToString() != string.Empty)
                            {
                                string OverrideItemAccountFullNameString = dr["OverrideItemAccountFullName"].ToString();
                                if (OverrideItemAccountFullNameString.Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strdata = "This OverrideItemAccount Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strdata, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            ItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                            if (ItemLineAdd.OverrideItemAccountRef.FullName == null)
                                            {
                                                ItemLineAdd.OverrideItemAccountRef.FullName = null;
                                            }
                                            else
                                            {
                                                ItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000));
                                            }
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            ItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                            if (ItemLineAdd.OverrideItemAccountRef.FullName == null)
                                            {
                                                ItemLineAdd.OverrideItemAccountRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        ItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                        if (ItemLineAdd.OverrideItemAccountRef.FullName == null)
                                        {
                                            ItemLineAdd.OverrideItemAccountRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    ItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                    if (ItemLineAdd.OverrideItemAccountRef.FullName == null)
                                    {
                                        ItemLineAdd.OverrideItemAccountRef.FullName = null;
                                    }
                                }
                            }
                        }
                        #endregion

                        if (ItemLineAdd.Amount != null || ItemLineAdd.BillableStatus != null || ItemLineAdd.ClassRef != null || ItemLineAdd.Cost != null || ItemLineAdd.CustomerRef != null || ItemLineAdd.Desc != null || ItemLineAdd.ItemRef != null || ItemLineAdd.Quantity != null || ItemLineAdd.SalesTaxCodeRef != null || ItemLineAdd.UnitOfMeasure != null)
                        {
                            creditcardCreditEntry.ItemLineAdd.Add(ItemLineAdd);
                        }

                        #endregion

                        creditCardCreditEntryCollections.Add(creditcardCreditEntry);
                    }
                }
                else
                {
                    return null;
                }
            }
            #endregion

            // For Creating Customer and Item in QuickBooks
            foreach (DataRow dr in dt.Rows)
            {
                if (bgworker.CancellationPending != true)
                {
                    // For Create Customer name in QuickBooks
                    if (dt.Columns.Contains("ExpenseCustomerFullName"))
                    {
                        if (dr["ExpenseCustomerFullName"].ToString() != string.Empty)
                        {
                            string s = dr["ExpenseCustomerFullName"].ToString();
                            string[] split = new string[15];
                            if (s.Contains(":"))
                                split = s.Split(':');
                            else
                                split[0] = dr["ExpenseCustomerFullName"].ToString();

                            for (int i = 0; i < split.Length; i++)
                            {

                                int k = 0;
                                int j = 0;

                                #region Customer Query Request

                                if (split[i] != null && split[i] != string.Empty)
                                {
                                    #region CreateMessageSetRequest
                                    System.Xml.XmlDocument inputxmlDoc = new System.Xml.XmlDocument();
                                    inputxmlDoc.AppendChild(inputxmlDoc.CreateXmlDeclaration("1.0", null, null));
                                    inputxmlDoc.AppendChild(inputxmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                    System.Xml.XmlElement qbXML = inputxmlDoc.CreateElement("QBXML");
                                    inputxmlDoc.AppendChild(qbXML);
                                    System.Xml.XmlElement qbXMLMsgsRq = inputxmlDoc.CreateElement("QBXMLMsgsRq");
                                    qbXML.AppendChild(qbXMLMsgsRq);
                                    qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
                                    System.Xml.XmlElement customerQueryRq = inputxmlDoc.CreateElement("CustomerQueryRq");
                                    qbXMLMsgsRq.AppendChild(customerQueryRq);
                                    customerQueryRq.SetAttribute("requestID", "1");

                                    if (i > 0)
                                    {
                                        if (split[i] != null && split[i] != string.Empty)
                                        {
                                            System.Xml.XmlElement fullName = inputxmlDoc.CreateElement("FullName");
                                            j = 0;

                                            for (j = 0; j <= i; j++)
                                            {
                                                if (split[j].Trim() != string.Empty)
                                                    fullName.InnerText += split[j].Trim() + ":";
                                            }
                                            if (fullName.InnerText != string.Empty)
                                                customerQueryRq.AppendChild(fullName);
                                        }
                                    }
                                    else
                                    {
                                        System.Xml.XmlElement fullName = inputxmlDoc.CreateElement("FullName");
                                        fullName.InnerText = split[i];
                                        customerQueryRq.AppendChild(fullName);
                                    }
                                    string strrequestXML = inputxmlDoc.OuterXml;
                                    string quickbooksApplication = string.Empty;
                                    try
                                    {
                                        quickbooksApplication = (CommonUtilities.GetInstance().QBRequestProcessor as Interop.QBXMLRP2.IRequestProcessor4).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, strrequestXML);
                                    }
                                    catch (Exception ex)
                                    {
                                        CommonUtilities.WriteErrorLog(ex.Message);
                                        CommonUtilities.WriteErrorLog(ex.StackTrace);
                                    }
                                    finally
                                    {
                                        if (quickbooksApplication != string.Empty)
                                        {
                                            #region Validating CustomerQueryRs
                                            System.Xml.XmlDocument outputxmlDoc = new System.Xml.XmlDocument();
                                            outputxmlDoc.XmlResolver = null;
                                            outputxmlDoc.LoadXml(quickbooksApplication);
                                            string statusSeverity = string.Empty;
                                            foreach (System.Xml.XmlNode checkstatus in outputxmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerQueryRs"))
                                            {
                                                statusSeverity = checkstatus.Attributes["statusSeverity"].Value.ToString();
                                            }
                                            outputxmlDoc.RemoveAll();
                                            #endregion

                                            #region Creating Customer In QuickBooks
                                            if (statusSeverity == "Error" || statusSeverity == "Warn")
                                            {
                                                // For Create Customer in quickbooks 
                                                System.Xml.XmlDocument wrapperxmlDoc = new System.Xml.XmlDocument();
                                                wrapperxmlDoc.AppendChild(wrapperxmlDoc.CreateXmlDeclaration("1.0", null, null));
                                                wrapperxmlDoc.AppendChild(wrapperxmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                                System.Xml.XmlElement qbXML1 = wrapperxmlDoc.CreateElement("QBXML");
                                                wrapperxmlDoc.AppendChild(qbXML1);
                                                System.Xml.XmlElement qbXMLMsgsRq1 = wrapperxmlDoc.CreateElement("QBXMLMsgsRq");
                                                qbXML1.AppendChild(qbXMLMsgsRq1);
                                                qbXMLMsgsRq1.SetAttribute("onError", "stopOnError");
                                                System.Xml.XmlElement customerAddRq = wrapperxmlDoc.CreateElement("CustomerAddRq");
                                                qbXMLMsgsRq1.AppendChild(customerAddRq);
                                                customerAddRq.SetAttribute("requestID", "1");
                                                System.Xml.XmlElement customerAdd = wrapperxmlDoc.CreateElement("CustomerAdd");
                                                customerAddRq.AppendChild(customerAdd);
                                                System.Xml.XmlElement customerName = wrapperxmlDoc.CreateElement("Name");
                                                customerName.InnerText = split[i];
                                                customerAdd.AppendChild(customerName);

                                                #region Customer Parent
                                                if (i > 0 && split[i] != null && split[i] != string.Empty)
                                                {
                                                    System.Xml.XmlElement fullName = wrapperxmlDoc.CreateElement("FullName");
                                                    k = 0;
                                                    for (k = 0; k <= i - 1; k++)
                                                    {
                                                        if (split[k].Trim() != string.Empty)
                                                            fullName.InnerText += split[k].Trim() + ":";
                                                    }
                                                    if (fullName.InnerText != string.Empty)
                                                    {
                                                        System.Xml.XmlElement parentRef = wrapperxmlDoc.CreateElement("ParentRef");
                                                        customerAdd.AppendChild(parentRef);
                                                        parentRef.AppendChild(fullName);
                                                    }
                                                }
                                                #endregion

                                                #region Bill Address
                                                if (dt.Columns.Contains("BillAddr1") || dt.Columns.Contains("BillAddr2") || dt.Columns.Contains("BillAddr3") || dt.Columns.Contains("BillAddr4") || dt.Columns.Contains("BillAddr5") || dt.Columns.Contains("BillCity") || dt.Columns.Contains("BillState") || dt.Columns.Contains("BillPostalCode") || dt.Columns.Contains("BillCountry") || dt.Columns.Contains("BillNote"))
                                                {
                                                    System.Xml.XmlElement billaddress = wrapperxmlDoc.CreateElement("BillAddress");
                                                    customerAdd.AppendChild(billaddress);

                                                    if (dt.Columns.Contains("BillAddr1"))
                                                    {
                                                        if (dr["BillAddr1"].ToString() != string.Empty)
                                                        {
                                                            System.Xml.XmlElement address1 = wrapperxmlDoc.CreateElement("Addr1");
                                                            address1.InnerText = dr["BillAddr1"].ToString();
                                                            billaddress.AppendChild(address1);
                                                        }
                                                    }

                                                    if (dt.Columns.Contains("BillAddr2"))
                                                    {
                                                        if (dr["BillAddr2"].ToString() != string.Empty)
                                                        {
                                                            System.Xml.XmlElement address2 = wrapperxmlDoc.CreateElement("Addr2");
                                                            address2.InnerText = dr["BillAddr2"].ToString();
                                                            billaddress.AppendChild(address2);
                                                        }
                                                    }

                                                    if (dt.Columns.Contains("BillAddr3"))
                                                    {
                                                        if (dr["BillAddr3"].ToString() != string.Empty)
                                                        {
                                                            System.Xml.XmlElement address3 = wrapperxmlDoc.CreateElement("Addr3");
                                                            address3.InnerText = dr["BillAddr3"].ToString();
                                                            billaddress.AppendChild(address3);
                                                        }
                                                    }
                                                    if (dt.Columns.Contains("BillAddr4"))
                                                    {
                                                        if (dr["BillAddr4"].ToString() != string.Empty)
                                                        {
                                                            System.Xml.XmlElement address4 = wrapperxmlDoc.CreateElement("Addr4");
                                                            address4.InnerText = dr["BillAddr4"].ToString();
                                                            billaddress.AppendChild(address4);
                                                        }
                                                    }

                                                    if (dt.Columns.Contains("BillAddr5"))
                                                    {
                                                        if (dr["BillAddr5"].ToString() != string.Empty)
                                                        {
                                                            System.Xml.XmlElement address5 = wrapperxmlDoc.CreateElement("Addr5");
                                                            address5.InnerText = dr["BillAddr5"].ToString();
                                                            billaddress.AppendChild(address5);
                                                        }
                                                    }
                                                    if (dt.Columns.Contains("BillCity"))
                                                    {
                                                        if (dr["BillCity"].ToString() != string.Empty)
                                                        {
                                                            System.Xml.XmlElement address6 = wrapperxmlDoc.CreateElement("City");
                                                            address6.InnerText = dr["BillCity"].ToString();
                                                            billaddress.AppendChild(address6);
                                                        }
                                                    }
                                                    if (dt.Columns.Contains("BillState"))
                                                    {
                                                        if (dr["BillState"].ToString() != string.Empty)
                                                        {
                                                            System.Xml.XmlElement address7 = wrapperxmlDoc.CreateElement("State");
                                                            address7.InnerText = dr["BillState"].ToString();
                                                            billaddress.AppendChild(address7);
                                                        }
                                                    }
                                                    if (dt.Columns.Contains("BillPostalCode"))
                                                    {
                                                        if (dr["BillPostalCode"].ToString() != string.Empty)
                                                        {
                                                            System.Xml.XmlElement address8 = wrapperxmlDoc.CreateElement("PostalCode");
                                                            address8.InnerText = dr["BillPostalCode"].ToString();
                                                            billaddress.AppendChild(address8);
                                                        }
                                                    }
                                                    if (dt.Columns.Contains("BillCountry"))
                                                    {
                                                        if (dr["BillCountry"].ToString() != string.Empty)
                                                        {
                                                            System.Xml.XmlElement address9 = wrapperxmlDoc.CreateElement("Country");
                                                            address9.InnerText = dr["BillCountry"].ToString();
                                                            billaddress.AppendChild(address9);
                                                        }
                                                    }
                                                    if (dt.Columns.Contains("BillNote"))
                                                    {
                                                        if (dr["BillNote"].ToString() != string.Empty)
                                                        {
                                                            System.Xml.XmlElement address10 = wrapperxmlDoc.CreateElement("Note");
                                                            address10.InnerText = dr["BillNote"].ToString();
                                                            billaddress.AppendChild(address10);
                                                        }
                                                    }
                                                }
                                                #endregion

                                                #region Ship Address
                                                if (dt.Columns.Contains("ShipAddr1") || dt.Columns.Contains("ShipAddr2") || dt.Columns.Contains("ShipAddr3") || dt.Columns.Contains("ShipAddr4") || dt.Columns.Contains("ShipAddr5") || dt.Columns.Contains("ShipCity") || dt.Columns.Contains("ShipState") || dt.Columns.Contains("ShipPostalCode") || dt.Columns.Contains("ShipCountry") || dt.Columns.Contains("ShipNote"))
                                                {
                                                    System.Xml.XmlElement shipaddress = wrapperxmlDoc.CreateElement("ShipAddress");
                                                    customerAdd.AppendChild(shipaddress);
                                                    // For Column "ShipAddr1"
                                                    if (dt.Columns.Contains("ShipAddr1"))
                                                    {
                                                        if (dr["ShipAddr1"].ToString() != string.Empty)
                                                        {
                                                            System.Xml.XmlElement address1 = wrapperxmlDoc.CreateElement("Addr1");
                                                            address1.InnerText = dr["ShipAddr1"].ToString();
                                                            shipaddress.AppendChild(address1);
                                                        }
                                                    }

                                                    // For Column "ShipAddr2"
                                                    if (dt.Columns.Contains("ShipAddr2"))
                                                    {
                                                        if (dr["ShipAddr2"].ToString() != string.Empty)
                                                        {
                                                            System.Xml.XmlElement address2 = wrapperxmlDoc.CreateElement("Addr2");
                                                            address2.InnerText = dr["ShipAddr2"].ToString();
                                                            shipaddress.AppendChild(address2);
                                                        }
                                                    }

                                                    // For Column "ShipAddr3"
                                                    if (dt.Columns.Contains("ShipAddr3"))
                                                    {
                                                        if (dr["ShipAddr3"].ToString() != string.Empty)
                                                        {
                                                            System.Xml.XmlElement address3 = wrapperxmlDoc.CreateElement("Addr3");
                                                            address3.InnerText = dr["ShipAddr3"].ToString();
                                                            shipaddress.AppendChild(address3);
                                                        }
                                                    }
                                                    // For Column "ShipAddr4"
                                                    if (dt.Columns.Contains("ShipAddr4"))
                                                    {
                                                        if (dr["ShipAddr4"].ToString() != string.Empty)
                                                        {
                                                            System.Xml.XmlElement address4 = wrapperxmlDoc.CreateElement("Addr4");
                                                            address4.InnerText = dr["ShipAddr4"].ToString();
                                                            shipaddress.AppendChild(address4);
                                                        }
                                                    }

                                                    // For Column "ShipAddr5"
                                                    if (dt.Columns.Contains("ShipAddr5"))
                                                    {
                                                        if (dr["ShipAddr5"].ToString() != string.Empty)
                                                        {
                                                            System.Xml.XmlElement address5 = wrapperxmlDoc.CreateElement("Addr5");
                                                            address5.InnerText = dr["ShipAddr5"].ToString();
                                                            shipaddress.AppendChild(address5);
                                                        }
                                                    }
                                                    // For Column "ShipCity"
                                                    if (dt.Columns.Contains("ShipCity"))
                                                    {
                                                        if (dr["ShipCity"].ToString() != string.Empty)
                                                        {
                                                            System.Xml.XmlElement address6 = wrapperxmlDoc.CreateElement("City");
                                                            address6.InnerText = dr["ShipCity"].ToString();
                                                            shipaddress.AppendChild(address6);
                                                        }
                                                    }
                                                    // For Column "ShipState"
                                                    if (dt.Columns.Contains("ShipState"))
                                                    {
                                                        if (dr["ShipState"].ToString() != string.Empty)
                                                        {
                                                            System.Xml.XmlElement address7 = wrapperxmlDoc.CreateElement("State");
                                                            address7.InnerText = dr["ShipState"].ToString();
                                                            shipaddress.AppendChild(address7);
                                                        }
                                                    }
                                                    // For Column "ShipPostalCode"
                                                    if (dt.Columns.Contains("ShipPostalCode"))
                                                    {
                                                        if (dr["ShipPostalCode"].ToString() != string.Empty)
                                                        {
                                                            System.Xml.XmlElement address8 = wrapperxmlDoc.CreateElement("PostalCode");
                                                            address8.InnerText = dr["ShipPostalCode"].ToString();
                                                            shipaddress.AppendChild(address8);
                                                        }
                                                    }
                                                    // For Column "ShipCountry"
                                                    if (dt.Columns.Contains("ShipCountry"))
                                                    {
                                                        if (dr["ShipCountry"].ToString() != string.Empty)
                                                        {
                                                            System.Xml.XmlElement address9 = wrapperxmlDoc.CreateElement("Country");
                                                            address9.InnerText = dr["ShipCountry"].ToString();
                                                            shipaddress.AppendChild(address9);
                                                        }
                                                    }
                                                    // For Column "ShipNote"
                                                    if (dt.Columns.Contains("ShipNote"))
                                                    {
                                                        if (dr["ShipNote"].ToString() != string.Empty)
                                                        {
                                                            System.Xml.XmlElement address10 = wrapperxmlDoc.CreateElement("Note");
                                                            address10.InnerText = dr["ShipNote"].ToString();
                                                            shipaddress.AppendChild(address10);
                                                        }
                                                    }
                                                }
                                                #endregion

                                                string strCustomerrequestXML = wrapperxmlDoc.OuterXml;
                                                string resp = string.Empty;
                                                try
                                                {
                                                    resp = (CommonUtilities.GetInstance().QBRequestProcessor as Interop.QBXMLRP2.IRequestProcessor4).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, strCustomerrequestXML);
                                                    // Parsing to manage error messages.
                                                    System.Xml.XmlDocument nameOuptputXMLDoc = new System.Xml.XmlDocument();
                                                    nameOuptputXMLDoc.XmlResolver = null;
                                                    nameOuptputXMLDoc.LoadXml(resp);
                                                    foreach (System.Xml.XmlNode checkstatus in nameOuptputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerAddRs"))
                                                    {
                                                        string statusSeverity1 = checkstatus.Attributes["statusSeverity"].Value.ToString();
                                                        if (statusSeverity1 == "Error")
                                                        {
                                                            string WarningStatus = "New Customer could not be created into QuickBooks \n ";
                                                            WarningStatus += checkstatus.Attributes["statusMessage"].Value.ToString() + "\n";
                                                            ErrorSummary newUI = new ErrorSummary(WarningStatus);
                                                            newUI.ShowDialog();
                                                            CommonUtilities.WriteErrorLog(WarningStatus);
                                                        }
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    CommonUtilities.WriteErrorLog(ex.Message);
                                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                                }
                                            }
                                            #endregion
                                        }
                                    }
                                    #endregion
                                }
                                #endregion
                            }
                        }
                    }

                    // For Creating Customer list Items
                    if (dt.Columns.Contains("ItemCustomerFullName"))
                    {
                        if (dr["ItemCustomerFullName"].ToString() != string.Empty)
                        {

                            #region Customer Query Request

                            System.Xml.XmlDocument inputxmlDoc = new System.Xml.XmlDocument();
                            inputxmlDoc.AppendChild(inputxmlDoc.CreateXmlDeclaration("1.0", null, null));
                            inputxmlDoc.AppendChild(inputxmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                            System.Xml.XmlElement qbXML = inputxmlDoc.CreateElement("QBXML");
                            inputxmlDoc.AppendChild(qbXML);
                            System.Xml.XmlElement qbXMLMsgsRq = inputxmlDoc.CreateElement("QBXMLMsgsRq");
                            qbXML.AppendChild(qbXMLMsgsRq);
                            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
                            System.Xml.XmlElement customerQueryRq = inputxmlDoc.CreateElement("CustomerQueryRq");
                            qbXMLMsgsRq.AppendChild(customerQueryRq);
                            customerQueryRq.SetAttribute("requestID", "1");

                            System.Xml.XmlElement fullName = inputxmlDoc.CreateElement("FullName");
                            fullName.InnerText = dr["ItemCustomerFullName"].ToString();
                            customerQueryRq.AppendChild(fullName);

                            string strrequestXML = inputxmlDoc.OuterXml;
                            string quickbooksApplication = string.Empty;
                            #region Processing Request

                            try
                            {
                                quickbooksApplication = (CommonUtilities.GetInstance().QBRequestProcessor as Interop.QBXMLRP2.IRequestProcessor4).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, strrequestXML);
                            }
                            catch (Exception ex)
                            {
                                CommonUtilities.WriteErrorLog(ex.Message);
                                CommonUtilities.WriteErrorLog(ex.StackTrace);
                            }
                            finally
                            {
                                if (quickbooksApplication != string.Empty)
                                {
                                    #region Validating CustomerQueryRs

                                    System.Xml.XmlDocument outputxmlDoc = new System.Xml.XmlDocument();
                                    outputxmlDoc.XmlResolver = null;
                                    outputxmlDoc.LoadXml(quickbooksApplication);
                                    string statusSeverity = string.Empty;
                                    foreach (System.Xml.XmlNode checkstatus in outputxmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerQueryRs"))
                                    {
                                        statusSeverity = checkstatus.Attributes["statusSeverity"].Value.ToString();
                                    }
                                    outputxmlDoc.RemoveAll();
                                    #endregion

                                    #region Creating Customer In QuickBooks
                                    if (statusSeverity == "Error" || statusSeverity == "Warn")
                                    {
                                        // For Create Customer in quickbooks 
                                        System.Xml.XmlDocument wrapperxmlDoc = new System.Xml.XmlDocument();
                                        wrapperxmlDoc.AppendChild(wrapperxmlDoc.CreateXmlDeclaration("1.0", null, null));
                                        wrapperxmlDoc.AppendChild(wrapperxmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                        System.Xml.XmlElement qbXML1 = wrapperxmlDoc.CreateElement("QBXML");
                                        wrapperxmlDoc.AppendChild(qbXML1);
                                        System.Xml.XmlElement qbXMLMsgsRq1 = wrapperxmlDoc.CreateElement("QBXMLMsgsRq");
                                        qbXML1.AppendChild(qbXMLMsgsRq1);
                                        qbXMLMsgsRq1.SetAttribute("onError", "stopOnError");
                                        System.Xml.XmlElement customerAddRq = wrapperxmlDoc.CreateElement("CustomerAddRq");
                                        qbXMLMsgsRq1.AppendChild(customerAddRq);
                                        customerAddRq.SetAttribute("requestID", "1");
                                        System.Xml.XmlElement customerAdd = wrapperxmlDoc.CreateElement("CustomerAdd");
                                        customerAddRq.AppendChild(customerAdd);
                                        System.Xml.XmlElement customerName = wrapperxmlDoc.CreateElement("Name");
                                        customerName.InnerText = dr["ItemCustomerFullName"].ToString();
                                        customerAdd.AppendChild(customerName);



                                        #region Bill Address
                                        if (dt.Columns.Contains("BillAddr1") || dt.Columns.Contains("BillAddr2") || dt.Columns.Contains("BillAddr3") || dt.Columns.Contains("BillAddr4") || dt.Columns.Contains("BillAddr5") || dt.Columns.Contains("BillCity") || dt.Columns.Contains("BillState") || dt.Columns.Contains("BillPostalCode") || dt.Columns.Contains("BillCountry") || dt.Columns.Contains("BillNote"))
                                        {
                                            System.Xml.XmlElement billaddress = wrapperxmlDoc.CreateElement("BillAddress");
                                            customerAdd.AppendChild(billaddress);

                                            if (dt.Columns.Contains("BillAddr1"))
                                            {
                                                if (dr["BillAddr1"].ToString() != string.Empty)
                                                {
                                                    System.Xml.XmlElement address1 = wrapperxmlDoc.CreateElement("Addr1");
                                                    address1.InnerText = dr["BillAddr1"].ToString();
                                                    billaddress.AppendChild(address1);
                                                }
                                            }

                                            if (dt.Columns.Contains("BillAddr2"))
                                            {
                                                if (dr["BillAddr2"].ToString() != string.Empty)
                                                {
                                                    System.Xml.XmlElement address2 = wrapperxmlDoc.CreateElement("Addr2");
                                                    address2.InnerText = dr["BillAddr2"].ToString();
                                                    billaddress.AppendChild(address2);
                                                }
                                            }

                                            if (dt.Columns.Contains("BillAddr3"))
                                            {
                                                if (dr["BillAddr3"].ToString() != string.Empty)
                                                {
                                                    System.Xml.XmlElement address3 = wrapperxmlDoc.CreateElement("Addr3");
                                                    address3.InnerText = dr["BillAddr3"].ToString();
                                                    billaddress.AppendChild(address3);
                                                }
                                            }
                                            if (dt.Columns.Contains("BillAddr4"))
                                            {
                                                if (dr["BillAddr4"].ToString() != string.Empty)
                                                {
                                                    System.Xml.XmlElement address4 = wrapperxmlDoc.CreateElement("Addr4");
                                                    address4.InnerText = dr["BillAddr4"].ToString();
                                                    billaddress.AppendChild(address4);
                                                }
                                            }

                                            if (dt.Columns.Contains("BillAddr5"))
                                            {
                                                if (dr["BillAddr5"].ToString() != string.Empty)
                                                {
                                                    System.Xml.XmlElement address5 = wrapperxmlDoc.CreateElement("Addr5");
                                                    address5.InnerText = dr["BillAddr5"].ToString();
                                                    billaddress.AppendChild(address5);
                                                }
                                            }
                                            if (dt.Columns.Contains("BillCity"))
                                            {
                                                if (dr["BillCity"].ToString() != string.Empty)
                                                {
                                                    System.Xml.XmlElement address6 = wrapperxmlDoc.CreateElement("City");
                                                    address6.InnerText = dr["BillCity"].ToString();
                                                    billaddress.AppendChild(address6);
                                                }
                                            }
                                            if (dt.Columns.Contains("BillState"))
                                            {
                                                if (dr["BillState"].ToString() != string.Empty)
                                                {
                                                    System.Xml.XmlElement address7 = wrapperxmlDoc.CreateElement("State");
                                                    address7.InnerText = dr["BillState"].ToString();
                                                    billaddress.AppendChild(address7);
                                                }
                                            }
                                            if (dt.Columns.Contains("BillPostalCode"))
                                            {
                                                if (dr["BillPostalCode"].ToString() != string.Empty)
                                                {
                                                    System.Xml.XmlElement address8 = wrapperxmlDoc.CreateElement("PostalCode");
                                                    address8.InnerText = dr["BillPostalCode"].ToString();
                                                    billaddress.AppendChild(address8);
                                                }
                                            }
                                            if (dt.Columns.Contains("BillCountry"))
                                            {
                                                if (dr["BillCountry"].ToString() != string.Empty)
                                                {
                                                    System.Xml.XmlElement address9 = wrapperxmlDoc.CreateElement("Country");
                                                    address9.InnerText = dr["BillCountry"].ToString();
                                                    billaddress.AppendChild(address9);
                                                }
                                            }
                                            if (dt.Columns.Contains("BillNote"))
                                            {
                                                if (dr["BillNote"].ToString() != string.Empty)
                                                {
                                                    System.Xml.XmlElement address10 = wrapperxmlDoc.CreateElement("Note");
                                                    address10.InnerText = dr["BillNote"].ToString();
                                                    billaddress.AppendChild(address10);
                                                }
                                            }
                                        }
                                        #endregion

                                        #region Ship Address
                                        if (dt.Columns.Contains("ShipAddr1") || dt.Columns.Contains("ShipAddr2") || dt.Columns.Contains("ShipAddr3") || dt.Columns.Contains("ShipAddr4") || dt.Columns.Contains("ShipAddr5") || dt.Columns.Contains("ShipCity") || dt.Columns.Contains("ShipState") || dt.Columns.Contains("ShipPostalCode") || dt.Columns.Contains("ShipCountry") || dt.Columns.Contains("ShipNote"))
                                        {
                                            System.Xml.XmlElement shipaddress = wrapperxmlDoc.CreateElement("ShipAddress");
                                            customerAdd.AppendChild(shipaddress);
                                            // For Column "ShipAddr1"
                                            if (dt.Columns.Contains("ShipAddr1"))
                                            {
                                                if (dr["ShipAddr1"].ToString() != string.Empty)
                                                {
                                                    System.Xml.XmlElement address1 = wrapperxmlDoc.CreateElement("Addr1");
                                                    address1.InnerText = dr["ShipAddr1"].ToString();
                                                    shipaddress.AppendChild(address1);
                                                }
                                            }

                                            // For Column "ShipAddr2"
                                            if (dt.Columns.Contains("ShipAddr2"))
                                            {
                                                if (dr["ShipAddr2"].ToString() != string.Empty)
                                                {
                                                    System.Xml.XmlElement address2 = wrapperxmlDoc.CreateElement("Addr2");
                                                    address2.InnerText = dr["ShipAddr2"].ToString();
                                                    shipaddress.AppendChild(address2);
                                                }
                                            }

                                            // For Column "ShipAddr3"
                                            if (dt.Columns.Contains("ShipAddr3"))
                                            {
                                                if (dr["ShipAddr3"].ToString() != string.Empty)
                                                {
                                                    System.Xml.XmlElement address3 = wrapperxmlDoc.CreateElement("Addr3");
                                                    address3.InnerText = dr["ShipAddr3"].ToString();
                                                    shipaddress.AppendChild(address3);
                                                }
                                            }
                                            // For Column "ShipAddr4"
                                            if (dt.Columns.Contains("ShipAddr4"))
                                            {
                                                if (dr["ShipAddr4"].ToString() != string.Empty)
                                                {
                                                    System.Xml.XmlElement address4 = wrapperxmlDoc.CreateElement("Addr4");
                                                    address4.InnerText = dr["ShipAddr4"].ToString();
                                                    shipaddress.AppendChild(address4);
                                                }
                                            }

                                            // For Column "ShipAddr5"
                                            if (dt.Columns.Contains("ShipAddr5"))
                                            {
                                                if (dr["ShipAddr5"].ToString() != string.Empty)
                                                {
                                                    System.Xml.XmlElement address5 = wrapperxmlDoc.CreateElement("Addr5");
                                                    address5.InnerText = dr["ShipAddr5"].ToString();
                                                    shipaddress.AppendChild(address5);
                                                }
                                            }
                                            // For Column "ShipCity"
                                            if (dt.Columns.Contains("ShipCity"))
                                            {
                                                if (dr["ShipCity"].ToString() != string.Empty)
                                                {
                                                    System.Xml.XmlElement address6 = wrapperxmlDoc.CreateElement("City");
                                                    address6.InnerText = dr["ShipCity"].ToString();
                                                    shipaddress.AppendChild(address6);
                                                }
                                            }
                                            // For Column "ShipState"
                                            if (dt.Columns.Contains("ShipState"))
                                            {
                                                if (dr["ShipState"].ToString() != string.Empty)
                                                {
                                                    System.Xml.XmlElement address7 = wrapperxmlDoc.CreateElement("State");
                                                    address7.InnerText = dr["ShipState"].ToString();
                                                    shipaddress.AppendChild(address7);
                                                }
                                            }
                                            // For Column "ShipPostalCode"
                                            if (dt.Columns.Contains("ShipPostalCode"))
                                            {
                                                if (dr["ShipPostalCode"].ToString() != string.Empty)
                                                {
                                                    System.Xml.XmlElement address8 = wrapperxmlDoc.CreateElement("PostalCode");
                                                    address8.InnerText = dr["ShipPostalCode"].ToString();
                                                    shipaddress.AppendChild(address8);
                                                }
                                            }
                                            // For Column "ShipCountry"
                                            if (dt.Columns.Contains("ShipCountry"))
                                            {
                                                if (dr["ShipCountry"].ToString() != string.Empty)
                                                {
                                                    System.Xml.XmlElement address9 = wrapperxmlDoc.CreateElement("Country");
                                                    address9.InnerText = dr["ShipCountry"].ToString();
                                                    shipaddress.AppendChild(address9);
                                                }
                                            }
                                            // For Column "ShipNote"
                                            if (dt.Columns.Contains("ShipNote"))
                                            {
                                                if (dr["ShipNote"].ToString() != string.Empty)
                                                {
                                                    System.Xml.XmlElement address10 = wrapperxmlDoc.CreateElement("Note");
                                                    address10.InnerText = dr["ShipNote"].ToString();
                                                    shipaddress.AppendChild(address10);
                                                }
                                            }
                                        }
                                        #endregion

                                        string strCustomerrequestXML = wrapperxmlDoc.OuterXml;
                                        string resp = string.Empty;
                                        #region Processing Request
                                        try
                                        {
                                            resp = (CommonUtilities.GetInstance().QBRequestProcessor as Interop.QBXMLRP2.IRequestProcessor4).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, strCustomerrequestXML);
                                            // Parsing to manage error messages.
                                            System.Xml.XmlDocument nameOuptputXMLDoc = new System.Xml.XmlDocument();
                                            nameOuptputXMLDoc.XmlResolver = null;
                                            nameOuptputXMLDoc.LoadXml(resp);
                                            foreach (System.Xml.XmlNode checkstatus1 in nameOuptputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerAddRs"))
                                            {
                                                string statusSeverity1 = checkstatus1.Attributes["statusSeverity"].Value.ToString();
                                                if (statusSeverity1 == "Error")
                                                {
                                                    string WarningStatus = "New Customer could not be created into QuickBooks \n ";
                                                    WarningStatus += checkstatus1.Attributes["statusMessage"].Value.ToString() + "\n";
                                                    ErrorSummary newUI = new ErrorSummary(WarningStatus);
                                                    newUI.ShowDialog();
                                                    CommonUtilities.WriteErrorLog(WarningStatus);
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            CommonUtilities.WriteErrorLog(ex.Message);
                                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                                        }
                                        #endregion
                                    }
                                    #endregion
                                }
                            }
                            #endregion

                            #endregion
                        }
                    }

                    if (dt.Columns.Contains("ItemFullName"))
                    {
                        if (dr["ItemFullName"].ToString() != string.Empty)
                        {
                            string s = dr["ItemFullName"].ToString();
                            string[] split = new string[15];
                            if (s.Contains(":"))
                                split = s.Split(':');
                            else
                                split[0] = dr["ItemFullName"].ToString();

                            if (defaultSettings == null)
                            {
                                CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return null;
                            }
                            string txnLineStrTaxRate = string.Empty;
                            string IstaxIncludedVal = string.Empty;
                            string taxData = string.Empty;
                            string strCost = string.Empty;

                            if (defaultSettings.GrossToNet == "1")
                            {
                                if (dt.Columns.Contains("ItemSalesTaxCodeFullName"))
                                {
                                    if (dr["ItemSalesTaxCodeFullName"].ToString() != string.Empty)
                                    {
                                        string taxCode = dr["ItemSalesTaxCodeFullName"].ToString();
                                        taxData = Streams.QBCommonUtilities.GetItemPurchaseTaxFullName(QBFileName, taxCode);
                                        txnLineStrTaxRate = Streams.QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, taxData);
                                    }
                                }

                                if (dt.Columns.Contains("IsTaxIncluded"))
                                {
                                    if (dr["IsTaxIncluded"].ToString() != string.Empty && dr["IsTaxIncluded"].ToString() != "<None>")
                                    {
                                        int isTaxVal = 0;
                                        if (int.TryParse(dr["IsTaxIncluded"].ToString(), out isTaxVal))
                                        {
                                            IstaxIncludedVal = Convert.ToInt32(dr["IsTaxIncluded"].ToString()) > 0 ? "true" : "false";
                                        }
                                        else
                                        {
                                            if (dr["IsTaxIncluded"].ToString().ToLower() == "true")
                                            {
                                                IstaxIncludedVal = dr["IsTaxIncluded"].ToString().ToLower();
                                            }
                                            else
                                            {
                                                IstaxIncludedVal = dr["IsTaxIncluded"].ToString().ToLower();
                                            }
                                        }
                                    }
                                }
                                if (dt.Columns.Contains("Cost"))
                                {
                                    if (dr["Cost"].ToString() != string.Empty)
                                    {
                                        decimal checkItemCost = 0;

                                        if (txnLineStrTaxRate != string.Empty)
                                        {
                                            if (IstaxIncludedVal != string.Empty)
                                            {
                                                if (IstaxIncludedVal == "true" || IstaxIncludedVal == "1")
                                                {
                                                    if (!(decimal.TryParse(dr["Cost"].ToString(), out checkItemCost)))
                                                    {
                                                        strCost = dr["Cost"].ToString();
                                                    }
                                                    else
                                                    {
                                                        decimal amountValue = Convert.ToDecimal(dr["Cost"].ToString());
                                                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                        {
                                                            decimal cgstRateValue = Convert.ToDecimal(txnLineStrTaxRate);
                                                            checkItemCost = amountValue / ((cgstRateValue / 100) + 1);

                                                        }
                                                        strCost = Convert.ToString(Math.Round(checkItemCost, 5));
                                                    }
                                                }
                                            }
                                        }
                                        if (strCost == string.Empty)
                                        {
                                            strCost = dr["Cost"].ToString();
                                        }
                                    }
                                }
                            }
                            else if (dt.Columns.Contains("Cost"))
                            {
                                if (dr["Cost"].ToString() != string.Empty)
                                {
                                    strCost = dr["Cost"].ToString();
                                }
                            }
                            for (int i = 0; i < split.Length; i++)
                            {
                                int k = 0;
                                int j = 0;
                                #region ItemInventory Query Request
                                if (split[i] != null && split[i] != string.Empty)
                                {
                                    #region CreateMessageSetRequest
                                    System.Xml.XmlDocument inputxmlDoc = new System.Xml.XmlDocument();
                                    inputxmlDoc.AppendChild(inputxmlDoc.CreateXmlDeclaration("1.0", null, null));
                                    inputxmlDoc.AppendChild(inputxmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                    System.Xml.XmlElement qbXML = inputxmlDoc.CreateElement("QBXML");
                                    inputxmlDoc.AppendChild(qbXML);
                                    System.Xml.XmlElement qbXMLMsgsRq = inputxmlDoc.CreateElement("QBXMLMsgsRq");
                                    qbXML.AppendChild(qbXMLMsgsRq);
                                    qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
                                    System.Xml.XmlElement itemQueryRq = inputxmlDoc.CreateElement("ItemQueryRq");
                                    qbXMLMsgsRq.AppendChild(itemQueryRq);
                                    itemQueryRq.SetAttribute("requestID", "1");

                                    if (i > 0)
                                    {
                                        if (split[i] != null && split[i] != string.Empty)
                                        {
                                            System.Xml.XmlElement fullName = inputxmlDoc.CreateElement("FullName");
                                            j = 0;

                                            for (j = 0; j <= i; j++)
                                            {
                                                if (split[j].Trim() != string.Empty)
                                                    fullName.InnerText += split[j].Trim() + ":";
                                            }
                                            if (fullName.InnerText != string.Empty)
                                                itemQueryRq.AppendChild(fullName);
                                        }
                                    }
                                    else
                                    {
                                        System.Xml.XmlElement fullName = inputxmlDoc.CreateElement("FullName");
                                        fullName.InnerText = split[i];
                                        itemQueryRq.AppendChild(fullName);
                                    }
                                    string strrequestXML = inputxmlDoc.OuterXml;
                                    string quickbooksApplication = string.Empty;
                                    try
                                    {
                                        quickbooksApplication = (CommonUtilities.GetInstance().QBRequestProcessor as Interop.QBXMLRP2.IRequestProcessor4).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, strrequestXML);

                                    }
                                    catch (Exception ex)
                                    {
                                        CommonUtilities.WriteErrorLog(ex.Message);
                                        CommonUtilities.WriteErrorLog(ex.StackTrace);
                                    }
                                    finally
                                    {
                                        if (quickbooksApplication != string.Empty)
                                        {
                                            #region Validating ItemQueryRs

                                            System.Xml.XmlDocument outputxmlDoc = new System.Xml.XmlDocument();
                                            outputxmlDoc.XmlResolver = null;
                                            outputxmlDoc.LoadXml(quickbooksApplication);
                                            string statusSeverity = string.Empty;
                                            foreach (System.Xml.XmlNode checkstatus in outputxmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemQueryRs"))
                                            {
                                                statusSeverity = checkstatus.Attributes["statusSeverity"].Value.ToString();
                                            }
                                            outputxmlDoc.RemoveAll();
                                            #endregion

                                            #region CreateItemInQuickBooks
                                            if (statusSeverity == "Error" || statusSeverity == "Warn")
                                            {
                                                // For ItemNonInventory
                                                if (defaultSettings.Type == "NonInventoryPart")
                                                {
                                                    // For Create ItemNonInventory in quickbooks 
                                                    System.Xml.XmlDocument wrapperxmlDoc = new System.Xml.XmlDocument();
                                                    wrapperxmlDoc.AppendChild(wrapperxmlDoc.CreateXmlDeclaration("1.0", null, null));
                                                    wrapperxmlDoc.AppendChild(wrapperxmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                                    System.Xml.XmlElement qbXML1 = wrapperxmlDoc.CreateElement("QBXML");
                                                    wrapperxmlDoc.AppendChild(qbXML1);
                                                    System.Xml.XmlElement qbXMLMsgsRq1 = wrapperxmlDoc.CreateElement("QBXMLMsgsRq");
                                                    qbXML1.AppendChild(qbXMLMsgsRq1);
                                                    qbXMLMsgsRq1.SetAttribute("onError", "stopOnError");
                                                    System.Xml.XmlElement itemNonInventoryAddRq = wrapperxmlDoc.CreateElement("ItemNonInventoryAddRq");
                                                    qbXMLMsgsRq1.AppendChild(itemNonInventoryAddRq);
                                                    itemNonInventoryAddRq.SetAttribute("requestID", "1");
                                                    System.Xml.XmlElement itemNonInventoryAdd = wrapperxmlDoc.CreateElement("ItemNonInventoryAdd");
                                                    itemNonInventoryAddRq.AppendChild(itemNonInventoryAdd);
                                                    System.Xml.XmlElement itemName = wrapperxmlDoc.CreateElement("Name");
                                                    itemName.InnerText = split[i];
                                                    itemNonInventoryAdd.AppendChild(itemName);

                                                    #region ItemNonInventory Parent
                                                    if (i > 0 && split[i] != null && split[i] != string.Empty)
                                                    {
                                                        System.Xml.XmlElement fullName = wrapperxmlDoc.CreateElement("FullName");
                                                        k = 0;
                                                        for (k = 0; k <= i - 1; k++)
                                                        {
                                                            if (split[k].Trim() != string.Empty)
                                                                fullName.InnerText += split[k].Trim() + ":";
                                                        }
                                                        if (fullName.InnerText != string.Empty)
                                                        {
                                                            System.Xml.XmlElement parentRef = wrapperxmlDoc.CreateElement("ParentRef");
                                                            itemNonInventoryAdd.AppendChild(parentRef);
                                                            parentRef.AppendChild(fullName);
                                                        }

                                                    }
                                                    #endregion

                                                    if (defaultSettings.TaxCode != string.Empty && defaultSettings.TaxCode.Length < 4)
                                                    {
                                                        System.Xml.XmlElement salesTaxCodeRef = wrapperxmlDoc.CreateElement("SalesTaxCodeRef");
                                                        itemNonInventoryAdd.AppendChild(salesTaxCodeRef);
                                                        System.Xml.XmlElement fullName = wrapperxmlDoc.CreateElement("FullName");
                                                        fullName.InnerText = defaultSettings.TaxCode;
                                                        salesTaxCodeRef.AppendChild(fullName);
                                                    }

                                                    System.Xml.XmlElement salesOrPurchase = wrapperxmlDoc.CreateElement("SalesOrPurchase");
                                                    bool isSalesOrPurchase = false;
                                                    if (dt.Columns.Contains("Description") && dr["Description"].ToString() != string.Empty)
                                                    {
                                                        System.Xml.XmlElement desc = wrapperxmlDoc.CreateElement("Desc");
                                                        desc.InnerText = dr["Description"].ToString();
                                                        salesOrPurchase.AppendChild(desc);
                                                        isSalesOrPurchase = true;
                                                    }
                                                    if (dt.Columns.Contains("Cost") && dr["Cost"].ToString() != string.Empty)
                                                    {
                                                        System.Xml.XmlElement price = wrapperxmlDoc.CreateElement("Price");
                                                        price.InnerText = strCost;
                                                        salesOrPurchase.AppendChild(price);
                                                        isSalesOrPurchase = true;
                                                    }
                                                    if (defaultSettings.IncomeAccount != string.Empty)
                                                    {
                                                        System.Xml.XmlElement incomAccountRef = wrapperxmlDoc.CreateElement("AccountRef");
                                                        salesOrPurchase.AppendChild(incomAccountRef);
                                                        System.Xml.XmlElement fullName = wrapperxmlDoc.CreateElement("FullName");
                                                        fullName.InnerText = defaultSettings.IncomeAccount;
                                                        incomAccountRef.AppendChild(fullName);
                                                        isSalesOrPurchase = true;
                                                    }
                                                    if (isSalesOrPurchase)
                                                    {
                                                        itemNonInventoryAdd.AppendChild(salesOrPurchase);
                                                    }
                                                    string strItemNonInventorysrequestXML = wrapperxmlDoc.OuterXml;
                                                    string resp = string.Empty;

                                                    try
                                                    {
                                                        resp = (CommonUtilities.GetInstance().QBRequestProcessor as Interop.QBXMLRP2.IRequestProcessor4).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, strItemNonInventorysrequestXML);
                                                        // Parsing to manage error messages.
                                                        System.Xml.XmlDocument ouptputXMLDoc = new System.Xml.XmlDocument();
                                                        ouptputXMLDoc.XmlResolver = null;
                                                        ouptputXMLDoc.LoadXml(resp);
                                                        string ItemNonInventorystatusSeverity = string.Empty;
                                                        string ItemNonInventorystatusMessage = string.Empty;
                                                        foreach (System.Xml.XmlNode checkstatus in ouptputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemNonInventoryAddRs"))
                                                        {
                                                            ItemNonInventorystatusSeverity = checkstatus.Attributes["statusSeverity"].Value.ToString();
                                                            ItemNonInventorystatusMessage = checkstatus.Attributes["statusMessage"].Value.ToString();
                                                        }
                                                        ouptputXMLDoc.RemoveAll();
                                                        if (ItemNonInventorystatusSeverity == "Error" || ItemNonInventorystatusSeverity == "Warn")
                                                        {
                                                            ErrorSummary newUI = new ErrorSummary(ItemNonInventorystatusMessage);
                                                            newUI.ShowDialog();
                                                            CommonUtilities.WriteErrorLog(ItemNonInventorystatusMessage);
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        CommonUtilities.WriteErrorLog(ex.Message);
                                                        CommonUtilities.WriteErrorLog(ex.StackTrace);
                                                    }
                                                }

                                                // For Service
                                                else if (defaultSettings.Type == "Service")
                                                {
                                                    // For Create ItemService in quickbooks 
                                                    System.Xml.XmlDocument wrapperxmlDoc = new System.Xml.XmlDocument();
                                                    wrapperxmlDoc.AppendChild(wrapperxmlDoc.CreateXmlDeclaration("1.0", null, null));
                                                    wrapperxmlDoc.AppendChild(wrapperxmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                                    System.Xml.XmlElement qbXML1 = wrapperxmlDoc.CreateElement("QBXML");
                                                    wrapperxmlDoc.AppendChild(qbXML1);
                                                    System.Xml.XmlElement qbXMLMsgsRq1 = wrapperxmlDoc.CreateElement("QBXMLMsgsRq");
                                                    qbXML1.AppendChild(qbXMLMsgsRq1);
                                                    qbXMLMsgsRq1.SetAttribute("onError", "stopOnError");
                                                    System.Xml.XmlElement itemServiceAddRq = wrapperxmlDoc.CreateElement("ItemServiceAddRq");
                                                    qbXMLMsgsRq1.AppendChild(itemServiceAddRq);
                                                    itemServiceAddRq.SetAttribute("requestID", "1");
                                                    System.Xml.XmlElement itemServiceAdd = wrapperxmlDoc.CreateElement("ItemServiceAdd");
                                                    itemServiceAddRq.AppendChild(itemServiceAdd);
                                                    System.Xml.XmlElement itemName = wrapperxmlDoc.CreateElement("Name");
                                                    itemName.InnerText = split[i];
                                                    itemServiceAdd.AppendChild(itemName);

                                                    #region ItemService Parent
                                                    if (i > 0 && split[i] != null && split[i] != string.Empty)
                                                    {
                                                        System.Xml.XmlElement fullName = wrapperxmlDoc.CreateElement("FullName");
                                                        k = 0;
                                                        for (k = 0; k <= i - 1; k++)
                                                        {
                                                            if (split[k].Trim() != string.Empty)
                                                                fullName.InnerText += split[k].Trim() + ":";
                                                        }

                                                        if (fullName.InnerText != string.Empty)
                                                        {
                                                            System.Xml.XmlElement parentRef = wrapperxmlDoc.CreateElement("ParentRef");
                                                            itemServiceAdd.AppendChild(parentRef);
                                                            parentRef.AppendChild(fullName);
                                                        }
                                                    }
                                                    #endregion

                                                    if (defaultSettings.TaxCode != string.Empty && defaultSettings.TaxCode.Length < 4)
                                                    {
                                                        System.Xml.XmlElement salesTaxCodeRef = wrapperxmlDoc.CreateElement("SalesTaxCodeRef");
                                                        itemServiceAdd.AppendChild(salesTaxCodeRef);
                                                        System.Xml.XmlElement fullName = wrapperxmlDoc.CreateElement("FullName");
                                                        fullName.InnerText = defaultSettings.TaxCode;
                                                        salesTaxCodeRef.AppendChild(fullName);
                                                    }

                                                    System.Xml.XmlElement salesOrPurchase = wrapperxmlDoc.CreateElement("SalesOrPurchase");
                                                    bool isSalesOrPurchase = false;
                                                    if (dt.Columns.Contains("Description") && dr["Description"].ToString() != string.Empty)
                                                    {
                                                        System.Xml.XmlElement desc = wrapperxmlDoc.CreateElement("Desc");
                                                        desc.InnerText = dr["Description"].ToString();
                                                        salesOrPurchase.AppendChild(desc);
                                                        isSalesOrPurchase = true;
                                                    }
                                                    if (dt.Columns.Contains("Cost") && dr["Cost"].ToString() != string.Empty)
                                                    {
                                                        System.Xml.XmlElement price = wrapperxmlDoc.CreateElement("Price");
                                                        price.InnerText = strCost;
                                                        salesOrPurchase.AppendChild(price);
                                                        isSalesOrPurchase = true;
                                                    }
                                                    if (defaultSettings.IncomeAccount != string.Empty)
                                                    {
                                                        System.Xml.XmlElement incomeAccountRef = wrapperxmlDoc.CreateElement("AccountRef");
                                                        salesOrPurchase.AppendChild(incomeAccountRef);
                                                        System.Xml.XmlElement fullName = wrapperxmlDoc.CreateElement("FullName");
                                                        fullName.InnerText = defaultSettings.IncomeAccount;
                                                        incomeAccountRef.AppendChild(fullName);
                                                        isSalesOrPurchase = true;
                                                    }
                                                    if (isSalesOrPurchase)
                                                    {
                                                        itemServiceAdd.AppendChild(salesOrPurchase);
                                                    }
                                                    string strItemNonInventorysrequestXML = wrapperxmlDoc.OuterXml;
                                                    string resp = string.Empty;

                                                    try
                                                    {
                                                        resp = (CommonUtilities.GetInstance().QBRequestProcessor as Interop.QBXMLRP2.IRequestProcessor4).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, strItemNonInventorysrequestXML);
                                                        // Parsing to manage error messages.
                                                        System.Xml.XmlDocument ouptputXMLDoc = new System.Xml.XmlDocument();
                                                        ouptputXMLDoc.XmlResolver = null;
                                                        ouptputXMLDoc.LoadXml(resp);
                                                        string ItemNonInventorystatusSeverity = string.Empty;
                                                        string ItemNonInventorystatusMessage = string.Empty;
                                                        foreach (System.Xml.XmlNode checkstatus in ouptputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemServiceAddRs"))
                                                        {
                                                            ItemNonInventorystatusSeverity = checkstatus.Attributes["statusSeverity"].Value.ToString();
                                                            ItemNonInventorystatusMessage = checkstatus.Attributes["statusMessage"].Value.ToString();
                                                        }
                                                        ouptputXMLDoc.RemoveAll();
                                                        if (ItemNonInventorystatusSeverity == "Error" || ItemNonInventorystatusSeverity == "Warn")
                                                        {
                                                            ErrorSummary newUI = new ErrorSummary(ItemNonInventorystatusMessage);
                                                            newUI.ShowDialog();
                                                            CommonUtilities.WriteErrorLog(ItemNonInventorystatusMessage);
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        CommonUtilities.WriteErrorLog(ex.Message);
                                                        CommonUtilities.WriteErrorLog(ex.StackTrace);
                                                    }
                                                }

                                                // For InventoryPart
                                                else if (defaultSettings.Type == "InventoryPart")
                                                {
                                                    // For Create ItemInventory in quickbooks 
                                                    System.Xml.XmlDocument wrapperxmlDoc = new System.Xml.XmlDocument();
                                                    wrapperxmlDoc.AppendChild(wrapperxmlDoc.CreateXmlDeclaration("1.0", null, null));
                                                    wrapperxmlDoc.AppendChild(wrapperxmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                                    System.Xml.XmlElement qbXML1 = wrapperxmlDoc.CreateElement("QBXML");
                                                    wrapperxmlDoc.AppendChild(qbXML1);
                                                    System.Xml.XmlElement qbXMLMsgsRq1 = wrapperxmlDoc.CreateElement("QBXMLMsgsRq");
                                                    qbXML1.AppendChild(qbXMLMsgsRq1);
                                                    qbXMLMsgsRq1.SetAttribute("onError", "stopOnError");
                                                    System.Xml.XmlElement itemInventoryAddRq = wrapperxmlDoc.CreateElement("ItemInventoryAddRq");
                                                    qbXMLMsgsRq1.AppendChild(itemInventoryAddRq);
                                                    itemInventoryAddRq.SetAttribute("requestID", "1");
                                                    System.Xml.XmlElement itemInventoryAdd = wrapperxmlDoc.CreateElement("ItemInventoryAdd");
                                                    itemInventoryAddRq.AppendChild(itemInventoryAdd);
                                                    System.Xml.XmlElement itemName = wrapperxmlDoc.CreateElement("Name");
                                                    itemName.InnerText = split[i];
                                                    itemInventoryAdd.AppendChild(itemName);

                                                    #region ItemInventory Parent
                                                    if (i > 0 && split[i] != null && split[i] != string.Empty)
                                                    {
                                                        System.Xml.XmlElement fullName = wrapperxmlDoc.CreateElement("FullName");
                                                        k = 0;
                                                        for (k = 0; k <= i - 1; k++)
                                                        {
                                                            if (split[k].Trim() != string.Empty)
                                                                fullName.InnerText += split[k].Trim() + ":";
                                                        }
                                                        if (fullName.InnerText != string.Empty)
                                                        {
                                                            System.Xml.XmlElement parentRef = wrapperxmlDoc.CreateElement("ParentRef");
                                                            itemInventoryAdd.AppendChild(parentRef);
                                                            parentRef.AppendChild(fullName);
                                                        }
                                                    }
                                                    #endregion

                                                    if (defaultSettings.TaxCode != string.Empty && defaultSettings.TaxCode.Length < 4)
                                                    {
                                                        System.Xml.XmlElement salesTaxCodeRef = wrapperxmlDoc.CreateElement("SalesTaxCodeRef");
                                                        itemInventoryAdd.AppendChild(salesTaxCodeRef);
                                                        System.Xml.XmlElement fullName = wrapperxmlDoc.CreateElement("FullName");
                                                        fullName.InnerText = defaultSettings.TaxCode;
                                                        salesTaxCodeRef.AppendChild(fullName);
                                                    }

                                                    if (dt.Columns.Contains("Description") && dr["Description"].ToString() != string.Empty)
                                                    {
                                                        System.Xml.XmlElement desc = wrapperxmlDoc.CreateElement("SalesDesc");
                                                        desc.InnerText = dr["Description"].ToString();
                                                        itemInventoryAdd.AppendChild(desc);
                                                    }
                                                    if (dt.Columns.Contains("Cost") && dr["Cost"].ToString() != string.Empty)
                                                    {
                                                        System.Xml.XmlElement price = wrapperxmlDoc.CreateElement("SalesPrice");
                                                        price.InnerText = strCost;
                                                        itemInventoryAdd.AppendChild(price);
                                                    }
                                                    if (defaultSettings.IncomeAccount != string.Empty)
                                                    {
                                                        System.Xml.XmlElement incomeAccountRef = wrapperxmlDoc.CreateElement("IncomeAccountRef");
                                                        itemInventoryAdd.AppendChild(incomeAccountRef);
                                                        System.Xml.XmlElement fullName = wrapperxmlDoc.CreateElement("FullName");
                                                        fullName.InnerText = defaultSettings.IncomeAccount;
                                                        incomeAccountRef.AppendChild(fullName);
                                                    }
                                                    if (defaultSettings.COGSAccount != string.Empty)
                                                    {
                                                        System.Xml.XmlElement cogsAccountRef = wrapperxmlDoc.CreateElement("COGSAccountRef");
                                                        itemInventoryAdd.AppendChild(cogsAccountRef);
                                                        System.Xml.XmlElement fullName = wrapperxmlDoc.CreateElement("FullName");
                                                        fullName.InnerText = defaultSettings.COGSAccount;
                                                        cogsAccountRef.AppendChild(fullName);
                                                    }
                                                    if (defaultSettings.AssetAccount != string.Empty)
                                                    {
                                                        System.Xml.XmlElement assetAccountRef = wrapperxmlDoc.CreateElement("AssetAccountRef");
                                                        itemInventoryAdd.AppendChild(assetAccountRef);
                                                        System.Xml.XmlElement fullName = wrapperxmlDoc.CreateElement("FullName");
                                                        fullName.InnerText = defaultSettings.AssetAccount;
                                                        assetAccountRef.AppendChild(fullName);
                                                    }
                                                    string strItemInventorysrequestXML = wrapperxmlDoc.OuterXml;
                                                    string resp = string.Empty;
                                                    try
                                                    {
                                                        resp = (CommonUtilities.GetInstance().QBRequestProcessor as Interop.QBXMLRP2.IRequestProcessor4).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, strItemInventorysrequestXML);
                                                        // Parsing to manage error messages.
                                                        System.Xml.XmlDocument ouptputXMLDoc = new System.Xml.XmlDocument();
                                                        ouptputXMLDoc.XmlResolver = null;
                                                        ouptputXMLDoc.LoadXml(resp);
                                                        string ItemInventorystatusSeverity = string.Empty;
                                                        string ItemInventorystatusMessage = string.Empty;
                                                        foreach (System.Xml.XmlNode checkstatus in ouptputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemInventoryAddRs"))
                                                        {
                                                            ItemInventorystatusSeverity = checkstatus.Attributes["statusSeverity"].Value.ToString();
                                                            ItemInventorystatusMessage = checkstatus.Attributes["statusMessage"].Value.ToString();
                                                        }
                                                        ouptputXMLDoc.RemoveAll();
                                                        if (ItemInventorystatusSeverity == "Error" || ItemInventorystatusSeverity == "Warn")
                                                        {
                                                            ErrorSummary newUI = new ErrorSummary(ItemInventorystatusMessage);
                                                            newUI.ShowDialog();
                                                            CommonUtilities.WriteErrorLog(ItemInventorystatusMessage);
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        CommonUtilities.WriteErrorLog(ex.Message);
                                                        CommonUtilities.WriteErrorLog(ex.StackTrace);
                                                    }
                                                }
                                            }
                                            #endregion
                                        }
                                    }
                                    #endregion
                                }
                                #endregion
                            }
                        }
                    }
                }
                else
                {
                    return null;
                }
            }
            #region Return
            logDirectory = System.Configuration.ConfigurationManager.AppSettings.Get("LOGS");
            if (logDirectory.StartsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                logDirectory = Application.StartupPath + logDirectory;
                try
                {
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    {
                        logDirectory = logDirectory.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    }
                    else
                    {
                        logDirectory = logDirectory.Replace("Program Files", "Users\\Public\\Documents");
                    }
                }
                catch
                {
                }
            }
            if (!System.IO.Directory.Exists(logDirectory))
            {
                try
                {
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    {
                        logDirectory = logDirectory.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    }
                    else
                    {
                        logDirectory = logDirectory.Replace("Program Files", "Users\\Public\\Documents");
                    }
                }
                catch
                {
                }
                System.IO.Directory.CreateDirectory(logDirectory);
            }
            string[] sFiles = System.IO.Directory.GetFiles(logDirectory);
            foreach (string str in sFiles)
            {
                if (str.Contains("TI_Request"))
                {
                    System.IO.File.Delete(str);
                }
            }
            return creditCardCreditEntryCollections;
            #endregion
        }
    }
}
