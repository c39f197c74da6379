using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Data;
using EDI.Constant;
using Streams;
using QuickBookEntities;
using System.Configuration;
using System.IO;
using System.Data.OleDb;
using System.Xml.XPath;
using BriveVel.CreditModule;
using System.Globalization;
using BriveVel;

namespace BriveVel
{
    public partial class ImportCreditCardChargeClass
    {
        /// <summary>
        /// Builds charge entries from the imported rows in two passes. The first pass validates
        /// each row and groups rows by RefNumber into entries. The second pass creates any vendors,
        /// customers and items the rows name that the company file lacks. Returns null when the
        /// user stops the import, cancellation is pending, or defaultSettings is null.
        /// </summary>
        public CreditCardChargeEntryCollection ImportCreditCardChargeData(string QBFileName, DataTable dt, ref string logDirectory,DefaultAccountSettings defaultSettings)
        {
            CreditCardChargeEntryCollection creditCardChargeEntryCollections = new CreditCardChargeEntryCollection();
            // The progress worker is taken from the open TransactionImporter form, so that form
            // must be open when this runs.
            TransactionImporter.TransactionImporter ImportCCC = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            System.ComponentModel.BackgroundWorker backgroundWorkerImportInventoryDataProcessor = ImportCCC.backgroundWorkerProcessLoader;
            int rowcounter = 1;
            foreach (DataRow dr_CCC in dt.Rows)
            {
                if (backgroundWorkerImportInventoryDataProcessor.CancellationPending != true)
                {
                    // Each row waits 100 ms before reporting progress, so a 1000-row table spends
                    // at least 100 seconds here.
                    System.Threading.Thread.Sleep(100);
                    backgroundWorkerImportInventoryDataProcessor.ReportProgress(0);
                    CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + rowcounter++ + " of " + dt.Rows.Count + "...";
                    try
                    {
                        // A row is skipped only when every column is null. colCounter counts the
                        // null columns, and isRowEmpty stays true only when that count reaches the
                        // column total.
                        int colCounter = 0;
                        bool isRowEmpty = false;
                        for (int j = 0; j < dt.Columns.Count; j++)
                        {
                            isRowEmpty = dr_CCC.IsNull(dt.Columns[j]);
                            if (isRowEmpty)
                            {
                                colCounter++;
                                if (colCounter != dt.Columns.Count)
                                    isRowEmpty = false;
                            }
                        }
                        // A row with any non-null column falls through and is processed, even when
                        // all its values are empty strings.
                        if (isRowEmpty && colCounter == dt.Columns.Count)
                        { continue; }
                    }
                    catch
                    {
                    }
                    #region Checking of TxnDate datatype
                    DateTime TxnDate = new DateTime();
                    String TransactionDate = string.Empty;
                    #endregion
                    // With a RefNumber column, rows that share a reference number become lines of
                    // one entry. Without that column, every row becomes its own entry.
                    if (dt.Columns.Contains("RefNumber"))
                    {
                        CreditCardChargeEntry cccEntry = new CreditCardChargeEntry();
                        if (CommonUtilities.GetInstance().IsStatementFeature()) { cccEntry.IsTaxIncluded = "1"; }
                        // This replaces the entry made above, so the statement-feature default set
                        // on it is lost. A new entry is made again below when no match exists.
                        cccEntry = creditCardChargeEntryCollections.FindCreditCardChargeEntry(dr_CCC["RefNumber"].ToString());
                        if (cccEntry == null && dr_CCC["RefNumber"].ToString().Length > QBLengthConstants.MAXLENGTH_21)
                            cccEntry = creditCardChargeEntryCollections.FindCreditCardChargeEntry(dr_CCC["RefNumber"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_21));

                        // The first row of a reference number fills the header fields and its
                        // lines. Later rows with the same number only add lines (the else branch).
                        if (cccEntry == null)
                        {
                            cccEntry = new CreditCardChargeEntry();
                            // Under the statement feature, IsTaxIncluded starts as "1". A mapped
                            // IsTaxIncluded column overrides it below.
                            if (CommonUtilities.GetInstance().IsStatementFeature()) { cccEntry.IsTaxIncluded = "1"; }

                            #region CreditCardChargeAdd
                            if (dt.Columns.Contains("AccountFullName") && dr_CCC["AccountFullName"].ToString() != string.Empty)
                            {
                                string fullName = dr_CCC["AccountFullName"].ToString();
                                if (fullName.Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                                {
                                    // Prompt answers are handled the same way for every field.
                                    // Cancel skips this row only. No abandons the whole import by
                                    // returning null. Ignore truncates the value to the limit.
                                    // Abort keeps the full value and sets isIgnoreAll.
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This Account fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        // continue leaves this row; entries already added from
                                        // earlier rows are kept.
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            cccEntry.AccountRef = new AccountRef(dr_CCC["AccountFullName"].ToString());
                                            if (cccEntry.AccountRef.FullName == null)
                                            {
                                                cccEntry.AccountRef.FullName = null;
                                            }
                                            else
                                            {
                                                // Ignore keeps the first 1000 characters of the
                                                // account name.
                                                cccEntry.AccountRef = new AccountRef(dr_CCC["AccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000));
                                            }
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            // After Abort, isIgnoreAll suppresses every later
                                            // length and format prompt. Over-long values are then
                                            // passed on untruncated.
                                            isIgnoreAll = true;
                                            cccEntry.AccountRef = new AccountRef(dr_CCC["AccountFullName"].ToString());
                                            if (cccEntry.AccountRef.FullName == null)
                                            {
                                                cccEntry.AccountRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // With isIgnoreAll set, the over-long name is kept whole
                                        // and no prompt appears.
                                        cccEntry.AccountRef = new AccountRef(dr_CCC["AccountFullName"].ToString());
                                        if (cccEntry.AccountRef.FullName == null)
                                        {
                                            cccEntry.AccountRef.FullName = null;
                                        }
                                    }
                                }//If Ignore

                                else
                                {
                                    cccEntry.AccountRef = new AccountRef(dr_CCC["AccountFullName"].ToString());
                                    if (cccEntry.AccountRef.FullName == null)
                                    {
                                        cccEntry.AccountRef.FullName = null;
                                    }
                                }
                            }

                            if (dt.Columns.Contains("PayeeEntityFullName") && dr_CCC["PayeeEntityFullName"].ToString() != string.Empty)
                            {
                                string fullName = dr_CCC["PayeeEntityFullName"].ToString();
                                if (fullName.Length > 1000)
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This PayeeEntity fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            cccEntry.PayeeEntityRef = new PayeeEntityRef(dr_CCC["PayeeEntityFullName"].ToString());
                                            if (cccEntry.PayeeEntityRef.FullName == null)
                                            {
                                                cccEntry.PayeeEntityRef.FullName = null;
                                            }
                                            else
                                            {
                                                cccEntry.PayeeEntityRef = new PayeeEntityRef(dr_CCC["PayeeEntityFullName"].ToString().Substring(0, 1000));
                                            }
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            cccEntry.PayeeEntityRef = new PayeeEntityRef(dr_CCC["PayeeEntityFullName"].ToString());
                                            if (cccEntry.PayeeEntityRef.FullName == null)
                                            {
                                                cccEntry.PayeeEntityRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        cccEntry.PayeeEntityRef = new PayeeEntityRef(dr_CCC["PayeeEntityFullName"].ToString());
                                        if (cccEntry.PayeeEntityRef.FullName == null)
                                        {
                                            cccEntry.PayeeEntityRef.FullName = null;
                                        }
                                    }
                                }//If Ignore

                                else
                                {
                                    cccEntry.PayeeEntityRef = new PayeeEntityRef(dr_CCC["PayeeEntityFullName"].ToString());
                                    if (cccEntry.PayeeEntityRef.FullName == null)
                                    {
                                        cccEntry.PayeeEntityRef.FullName = null;
                                    }
                                }
                            }

                            if (dt.Columns.Contains("TxnDate"))
                            {
                                #region Assigning the Credit Card Charge Values

                                // "<None>" and empty text both mean no date was mapped, and
                                // TxnDate is left unset.
                                if (dr_CCC["TxnDate"].ToString() != "<None>" && dr_CCC["TxnDate"].ToString() != string.Empty)
                                {
                                    TransactionDate = dr_CCC["TxnDate"].ToString();
                                    // The date is parsed first in the current culture, then as
                                    // dd/MM/yyyy in the invariant culture. A value that parses
                                    // either way is stored as yyyy-MM-dd, so 31/01/2021 becomes
                                    // 2021-01-31.
                                    if (!DateTime.TryParse(TransactionDate, out TxnDate))
                                    {
                                        DateTime dt2 = new DateTime();
                                        Boolean canconvert = false;
                                        try
                                        {
                                            dt2 = DateTime.ParseExact(TransactionDate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                            canconvert = true;
                                        }
                                        catch
                                        {
                                            canconvert = false;
                                        }
                                        if (!canconvert)
                                        {
                                            if (isIgnoreAll != true)
                                            {
                                                string message = "This TxnDate (" + TransactionDate + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                                if (result3.ToString() == "Cancel")
                                                    continue;
                                                else if (result3.ToString() == "No")
                                                {


                                                    return null;
                                                }
                                                else if (result3.ToString() == "Ignore")
                                                {
                                                    // On Ignore, the unparsed text is passed on as
                                                    // typed. TxnDate keeps its default value.
                                                    cccEntry.TxnDate = TransactionDate;
                                                }
                                                else if (result3.ToString() == "Abort")
                                                {
                                                    isIgnoreAll = true;
                                                    cccEntry.TxnDate = TransactionDate;
                                                }
                                            }
                                            else
                                            {
                                                cccEntry.TxnDate = TransactionDate;
                                            }
                                        }
                                        else
                                        {
                                            TxnDate = dt2;
                                            cccEntry.TxnDate = dt2.ToString("yyyy-MM-dd");
                                        }

                                    }
                                    else
                                    {
                                        TxnDate = Convert.ToDateTime(TransactionDate);
                                        cccEntry.TxnDate = DateTime.Parse(TransactionDate).ToString("yyyy-MM-dd");

                                    }
                                }
                                #endregion
                            }

                            if (dt.Columns.Contains("RefNumber"))
                            {
                                #region Assigning the Credit Card Charge Values
                                // TransactionDate is set whenever date text was read, even if it
                                // failed to parse. In that case CreditCardChargeDate receives the
                                // default DateTime.
                                if (TransactionDate != string.Empty)
                                {
                                    cccEntry.CreditCardChargeDate = TxnDate;
                                }
                                if (dr_CCC["RefNumber"].ToString() != string.Empty)
                                {
                                    //field.length checking
                                    string refnum = dr_CCC["RefNumber"].ToString();
                                    // The reference number is limited to 21 characters. Ignore
                                    // keeps the first 21.
                                    if (refnum.Length > QBLengthConstants.MAXLENGTH_21)
                                    {
                                        if (isIgnoreAll != true)
                                        {
                                            string message = "This Ref Number (" + dr_CCC["RefNumber"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                            if (result3.ToString() == "Cancel")
                                                continue;
                                            else if (result3.ToString() == "No")
                                            {


                                                return null;
                                            }
                                            else if (result3.ToString() == "Ignore")
                                            {
                                                cccEntry.RefNumber = dr_CCC["RefNumber"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_21);
                                            }
                                            else if (result3.ToString() == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                // After Abort the full reference number is stored,
                                                // so it can exceed 21 characters.
                                                cccEntry.RefNumber = dr_CCC["RefNumber"].ToString();
                                            }
                                        }
                                        else
                                        {
                                            cccEntry.RefNumber = dr_CCC["RefNumber"].ToString();
                                        }
                                    }//If Ignore
                                    else
                                    {
                                        cccEntry.RefNumber = dr_CCC["RefNumber"].ToString();
                                    }
                                }

                                #endregion
                            }

                            if (dt.Columns.Contains("Memo") && dr_CCC["Memo"].ToString() != string.Empty)
                            {
                                // The memo is limited to 4000 characters. Ignore keeps the first
                                // 4000.
                                if (dr_CCC["Memo"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This Memo ( " + dr_CCC["Memo"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            string memo = dr_CCC["Memo"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                            cccEntry.Memo = memo;
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string memo = dr_CCC["Memo"].ToString();
                                            cccEntry.Memo = memo;
                                        }
                                    }
                                    else
                                    {
                                        string memo = dr_CCC["Memo"].ToString();
                                        cccEntry.Memo = memo;
                                    }
                                }//If Ignore
                                else
                                {
                                    string memo = dr_CCC["Memo"].ToString();
                                    cccEntry.Memo = memo;
                                }
                            }



                            // "<None>" means IsTaxIncluded is unmapped. An empty value is not
                            // excluded here, so it reaches the true/false checks and is reported
                            // as invalid.
                            if (dt.Columns.Contains("IsTaxIncluded") && dr_CCC["IsTaxIncluded"].ToString() != "<None>")
                            {
                                int intchk = 0;
                                if (Int32.TryParse(dr_CCC["IsTaxIncluded"].ToString(), out intchk))
                                {
                                    // Any integer above zero means tax is included: "2" gives
                                    // "true", "0" or "-1" gives "false".
                                    cccEntry.IsTaxIncluded = Convert.ToInt32(dr_CCC["IsTaxIncluded"].ToString()) > 0 ? "true" : "false";
                                }
                                else
                                {
                                    string invalidType = string.Empty;
                                    // Text values are compared case-insensitively. "True" is
                                    // stored as "true".
                                    if (dr_CCC["IsTaxIncluded"].ToString().ToLower() == "true")
                                    {
                                        cccEntry.IsTaxIncluded = dr_CCC["IsTaxIncluded"].ToString().ToLower();
                                    }
                                    else if (dr_CCC["IsTaxIncluded"].ToString().ToLower() != "false")
                                    {
                                        // Any value other than true or false, such as "yes",
                                        // raises the invalid prompt. Ignore or Abort still stores
                                        // it lower-cased.
                                        invalidType = "invalid";
                                    }
                                    else
                                    {
                                        cccEntry.IsTaxIncluded = dr_CCC["IsTaxIncluded"].ToString().ToLower();
                                    }
                                    if (invalidType != string.Empty)
                                    {
                                        if (isIgnoreAll != true)
                                        {
                                            string message = "This IsTaxIncluded (" + dr_CCC["IsTaxIncluded"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                            if (result3.ToString() == "Cancel")
                                                continue;
                                            else if (result3.ToString() == "No")
                                            {


                                                return null;
                                            }
                                            else if (result3.ToString() == "Ignore")
                                            {
                                                cccEntry.IsTaxIncluded = dr_CCC["IsTaxIncluded"].ToString().ToLower();
                                            }
                                            else if (result3.ToString() == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                cccEntry.IsTaxIncluded = dr_CCC["IsTaxIncluded"].ToString().ToLower();
                                            }
                                        }
                                        else
                                        {
                                            cccEntry.IsTaxIncluded = dr_CCC["IsTaxIncluded"].ToString().ToLower();
                                        }
                                    }
                                }

                            }
                            if (dt.Columns.Contains("SalesTaxCodeFullName") && dr_CCC["SalesTaxCodeFullName"].ToString() != string.Empty)
                            {
                                string fullName = dr_CCC["SalesTaxCodeFullName"].ToString();
                                // Sales tax code names longer than 3 characters are flagged.
                                // Ignore keeps the first 3.
                                if (fullName.Length > QBLengthConstants.TAXCODE3)
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This Sales Tax Code Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            cccEntry.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["SalesTaxCodeFullName"].ToString());
                                            if (cccEntry.SalesTaxCodeRef.FullName == null)
                                            {
                                                cccEntry.SalesTaxCodeRef.FullName = null;
                                            }
                                            else
                                            {
                                                cccEntry.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["SalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                            }
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            cccEntry.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["SalesTaxCodeFullName"].ToString());
                                            if (cccEntry.SalesTaxCodeRef.FullName == null)
                                            {
                                                cccEntry.SalesTaxCodeRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        cccEntry.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["SalesTaxCodeFullName"].ToString());
                                        if (cccEntry.SalesTaxCodeRef.FullName == null)
                                        {
                                            cccEntry.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                }//If Ignore

                                else
                                {
                                    cccEntry.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["SalesTaxCodeFullName"].ToString());
                                    if (cccEntry.SalesTaxCodeRef.FullName == null)
                                    {
                                        cccEntry.SalesTaxCodeRef.FullName = null;
                                    }
                                }
                            }
                            if (dt.Columns.Contains("ExchangeRate") && dr_CCC["ExchangeRate"].ToString() != string.Empty)
                            {
                                decimal ratecheck = 0;
                                // A rate that does not parse as a decimal is passed on as raw text
                                // when the user ignores it.
                                if (!decimal.TryParse(dr_CCC["ExchangeRate"].ToString(), out ratecheck))
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This ExchangeRate ( " + dr_CCC["ExchangeRate"].ToString() + ") is not valid .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            cccEntry.ExchangeRate = dr_CCC["ExchangeRate"].ToString();
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            cccEntry.ExchangeRate = dr_CCC["ExchangeRate"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        cccEntry.ExchangeRate = dr_CCC["ExchangeRate"].ToString();

                                    }
                                }//If Ignore 
                                else
                                {
                                    // Parsed rates are zero-padded to 8 integer digits and 6
                                    // decimals, so 1.25 becomes "00000001.250000".
                                    cccEntry.ExchangeRate = String.Format("{0:00000000.000000}", Convert.ToDouble(dr_CCC["ExchangeRate"].ToString()));
                                }
                            }

                            #endregion

                            #region Fileds of CreditCardCharge expense lineadd

                            CreditModule.ExpenseLineAdd exp_Add = new CreditModule.ExpenseLineAdd();
                            // defaultSettings is required to build lines. Its absence shows the
                            // message and ends the whole import with null.
                            if (defaultSettings == null)
                            {
                                CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return null;
                            }
                            string expSalesRate = string.Empty;
                            string expTaxCode = string.Empty;
                            // In gross-to-net mode, the expense tax code is looked up in the
                            // company file to get its rate. An empty rate disables the conversion
                            // below.
                            if (defaultSettings.GrossToNet == "1")
                            {
                                if (dt.Columns.Contains("ExpenseSalesTaxCodeFullName") && dr_CCC["ExpenseSalesTaxCodeFullName"].ToString() != string.Empty)
                                {
                                    string purchasetaxcode = dr_CCC["ExpenseSalesTaxCodeFullName"].ToString();
                                    expTaxCode = QBCommonUtilities.GetItemPurchaseTaxFullName(QBFileName, purchasetaxcode);
                                    expSalesRate = QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, expTaxCode);
                                }
                            }
                            if (dt.Columns.Contains("ExpenseAccountFullName") && dr_CCC["ExpenseAccountFullName"].ToString() != string.Empty)
                            {
                                string fullName = dr_CCC["ExpenseAccountFullName"].ToString();
                                if (fullName.Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This ExpenseAccount Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            exp_Add.AccountRef = new AccountRef(dr_CCC["ExpenseAccountFullName"].ToString());
                                            if (exp_Add.AccountRef.FullName == null)
                                            {
                                                exp_Add.AccountRef.FullName = null;
                                            }
                                            else
                                            {
                                                exp_Add.AccountRef = new AccountRef(dr_CCC["ExpenseAccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000));
                                            }
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            exp_Add.AccountRef = new AccountRef(dr_CCC["ExpenseAccountFullName"].ToString());
                                            if (exp_Add.AccountRef.FullName == null)
                                            {
                                                exp_Add.AccountRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        exp_Add.AccountRef = new AccountRef(dr_CCC["ExpenseAccountFullName"].ToString());
                                        if (exp_Add.AccountRef.FullName == null)
                                        {
                                            exp_Add.AccountRef.FullName = null;
                                        }
                                    }
                                }//If Ignore
                                else
                                {
                                    exp_Add.AccountRef = new AccountRef(dr_CCC["ExpenseAccountFullName"].ToString());
                                    if (exp_Add.AccountRef.FullName == null)
                                    {
                                        exp_Add.AccountRef.FullName = null;
                                    }
                                }

                            }
                            if (dt.Columns.Contains("ExpenseAmount") && dr_CCC["ExpenseAmount"].ToString() != string.Empty)
                            {
                                decimal amtcheck = 0;
                                // An amount that fails to parse gets the same prompt. On Ignore or
                                // Abort the raw text is stored unconverted.
                                if (!decimal.TryParse(dr_CCC["ExpenseAmount"].ToString(), out amtcheck))
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This ExpenseAmount ( " + dr_CCC["ExpenseAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            string amount = dr_CCC["ExpenseAmount"].ToString();
                                            exp_Add.Amount = amount;
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string amount = dr_CCC["ExpenseAmount"].ToString();
                                            exp_Add.Amount = amount;
                                        }
                                    }
                                    else
                                    {

                                        string amount = dr_CCC["ExpenseAmount"].ToString();
                                        exp_Add.Amount = amount;

                                    }
                                }//If Ignore
                                else
                                {
                                    if (defaultSettings.GrossToNet == "1")
                                    {
                                        // Conversion needs both a tax rate and an IsTaxIncluded
                                        // value on the entry. On appended rows that value comes
                                        // from the group's first row.
                                        if (expSalesRate != string.Empty && cccEntry.IsTaxIncluded != null && cccEntry.IsTaxIncluded != string.Empty)
                                        {
                                            if (cccEntry.IsTaxIncluded == "true" || cccEntry.IsTaxIncluded == "1")
                                            {
                                                // amtcheck already holds the parsed amount. Outside
                                                // AU, UK and CA it is only reformatted, not reduced
                                                // by tax.
                                                decimal withouttaxamt = Convert.ToDecimal(dr_CCC["ExpenseAmount"].ToString());
                                                if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                {
                                                    decimal salesrate = Convert.ToDecimal(expSalesRate);
                                                    // Net amount = gross / (1 + rate/100). For example,
                                                    // 110 at a rate of 10 gives 100, stored as
                                                    // "000100.00".
                                                    amtcheck = (withouttaxamt / (1 + salesrate / 100));

                                                }
                                                // Amounts are zero-padded to 6 integer digits with 2
                                                // decimals, so 12.5 becomes "000012.50".
                                                exp_Add.Amount = String.Format("{0:000000.00}", amtcheck);
                                            }
                                        }
                                        // Rows that skip the conversion still receive the padded
                                        // gross amount.
                                        if (exp_Add.Amount == null)
                                        {
                                            exp_Add.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr_CCC["ExpenseAmount"].ToString()));
                                        }
                                    }
                                    else
                                    {
                                        exp_Add.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr_CCC["ExpenseAmount"].ToString()));
                                    }

                                }
                            }
                            if (dt.Columns.Contains("ExpenseMemo") && dr_CCC["ExpenseMemo"].ToString() != string.Empty)
                            {
                                if (dr_CCC["ExpenseMemo"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This ExpenseMemo ( " + dr_CCC["ExpenseMemo"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            string memo = dr_CCC["ExpenseMemo"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                            exp_Add.Memo = memo;
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string memo = dr_CCC["ExpenseMemo"].ToString();
                                            exp_Add.Memo = memo;
                                        }
                                    }
                                    else
                                    {
                                        string memo = dr_CCC["ExpenseMemo"].ToString();
                                        exp_Add.Memo = memo;

                                    }
                                }//If Ignore
                                else
                                {
                                    string memo = dr_CCC["ExpenseMemo"].ToString();
                                    exp_Add.Memo = memo;

                                }
                            }
                            if (dt.Columns.Contains("ExpenseCustomerFullName") && dr_CCC["ExpenseCustomerFullName"].ToString() != string.Empty)
                            {
                                string fullName = dr_CCC["ExpenseCustomerFullName"].ToString();
                                if (fullName.Length > 1000)
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This ExpenseCustomer fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            exp_Add.CustomerRef = new CustomerRef(dr_CCC["ExpenseCustomerFullName"].ToString());
                                            if (exp_Add.CustomerRef.FullName == null)
                                            {
                                                exp_Add.CustomerRef.FullName = null;
                                            }
                                            else
                                            {
                                                exp_Add.CustomerRef = new CustomerRef(dr_CCC["ExpenseCustomerFullName"].ToString().Substring(0, 1000));
                                            }
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            exp_Add.CustomerRef = new CustomerRef(dr_CCC["ExpenseCustomerFullName"].ToString());
                                            if (exp_Add.CustomerRef.FullName == null)
                                            {
                                                exp_Add.CustomerRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        exp_Add.CustomerRef = new CustomerRef(dr_CCC["ExpenseCustomerFullName"].ToString());
                                        if (exp_Add.CustomerRef.FullName == null)
                                        {
                                            exp_Add.CustomerRef.FullName = null;
                                        }
                                    }
                                }//If Ignore
                                else
                                {
                                    exp_Add.CustomerRef = new CustomerRef(dr_CCC["ExpenseCustomerFullName"].ToString());
                                    if (exp_Add.CustomerRef.FullName == null)
                                    {
                                        exp_Add.CustomerRef.FullName = null;
                                    }
                                }
                            }
                            if (dt.Columns.Contains("ExpenseClassFullName") && dr_CCC["ExpenseClassFullName"].ToString() != string.Empty)
                            {
                                if (dr_CCC["ExpenseClassFullName"].ToString().Length > 1000)
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This ExpenseClass name (" + dr_CCC["ExpenseClassFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);

                                        if (result.ToString() == "Cancel")
                                            continue;

                                        else if (result.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result.ToString() == "Ignore")
                                        {
                                            exp_Add.ClassRef = new ClassRef(dr_CCC["ExpenseClassFullName"].ToString());
                                            if (exp_Add.ClassRef.FullName == null)
                                            {
                                                exp_Add.ClassRef.FullName = null;
                                            }
                                            else
                                            {
                                                exp_Add.ClassRef = new ClassRef(dr_CCC["ExpenseClassFullName"].ToString().Substring(0, 1000));
                                            }
                                        }
                                        else if (result.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            exp_Add.ClassRef = new ClassRef(dr_CCC["ExpenseClassFullName"].ToString());
                                            if (exp_Add.ClassRef.FullName == null)
                                            {
                                                exp_Add.ClassRef.FullName = null;
                                            }
                                        }
                                    }
                                }//If Ignore
                                else
                                {
                                    exp_Add.ClassRef = new ClassRef(dr_CCC["ExpenseClassFullName"].ToString());
                                    if (exp_Add.ClassRef.FullName == null)
                                    {
                                        exp_Add.ClassRef.FullName = null;
                                    }
                                }
                            }
                            if (dt.Columns.Contains("ExpenseSalesTaxCodeFullName") && dr_CCC["ExpenseSalesTaxCodeFullName"].ToString() != string.Empty)
                            {
                                string fullName = dr_CCC["ExpenseSalesTaxCodeFullName"].ToString();
                                if (fullName.Length > QBLengthConstants.TAXCODE3)
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This Expense Sales Tax Code Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            exp_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ExpenseSalesTaxCodeFullName"].ToString());
                                            if (exp_Add.SalesTaxCodeRef.FullName == null)
                                            {
                                                exp_Add.SalesTaxCodeRef.FullName = null;
                                            }
                                            else
                                            {
                                                exp_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ExpenseSalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                            }
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            exp_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ExpenseSalesTaxCodeFullName"].ToString());
                                            if (exp_Add.SalesTaxCodeRef.FullName == null)
                                            {
                                                exp_Add.SalesTaxCodeRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        exp_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ExpenseSalesTaxCodeFullName"].ToString());
                                        if (exp_Add.SalesTaxCodeRef.FullName == null)
                                        {
                                            exp_Add.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                }//If Ignore
                                else
                                {
                                    exp_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ExpenseSalesTaxCodeFullName"].ToString());
                                    if (exp_Add.SalesTaxCodeRef.FullName == null)
                                    {
                                        exp_Add.SalesTaxCodeRef.FullName = null;
                                    }
                                }
                            }
                            // The billable status is matched to the BillableStatus enum ignoring
                            // case, so "billable" is stored as the enum's spelling. Text that
                            // matches no member is stored as typed.
                            if (dt.Columns.Contains("ExpenseBillableStatus") && dr_CCC["ExpenseBillableStatus"].ToString() != string.Empty)
                            {
                                try
                                {
                                    exp_Add.BillableStatus = System.Convert.ToString((EDI.Constant.BillableStatus)Enum.Parse(typeof(EDI.Constant.BillableStatus), dr_CCC["ExpenseBillableStatus"].ToString(), true));
                                }
                                catch
                                {
                                    exp_Add.BillableStatus = dr_CCC["ExpenseBillableStatus"].ToString();

                                }

                            }


                            // An expense line is added only when at least one of its fields is
                            // set. This keeps item-only rows from producing an empty expense line.
                            if (exp_Add.AccountRef != null || exp_Add.Amount != null || exp_Add.BillableStatus != null || exp_Add.ClassRef != null || exp_Add.CustomerRef != null || exp_Add.Memo != null || exp_Add.SalesTaxCodeRef != null)
                            {
                                cccEntry.ExpenseLineAdd.Add(exp_Add);
                            }
                            #endregion

                            #region Fileds of CreditCardCharge item lineadd
                            CreditModule.ItemLineAdd item_Add = new CreditModule.ItemLineAdd();
                            if (defaultSettings == null)
                            {
                                CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return null;
                            }
                            // The rate is reset and looked up again from the item tax code, so
                            // expense and item lines can use different rates.
                            expSalesRate = string.Empty;
                            expTaxCode = string.Empty;
                            if (defaultSettings.GrossToNet == "1")
                            {
                                if (dt.Columns.Contains("ItemSalesTaxCodeFullName") && dr_CCC["ItemSalesTaxCodeFullName"].ToString() != string.Empty)
                                {
                                    string purchasetaxcode = dr_CCC["ItemSalesTaxCodeFullName"].ToString();
                                    expTaxCode = QBCommonUtilities.GetItemPurchaseTaxFullName(QBFileName, purchasetaxcode);
                                    expSalesRate = QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, expTaxCode);

                                }
                            }

                            if (dt.Columns.Contains("ItemFullName") && dr_CCC["ItemFullName"].ToString() != string.Empty)
                            {
                                item_Add.ItemRef = new ItemRef(dr_CCC["ItemFullName"].ToString());
                                if (item_Add.ItemRef.FullName == null)
                                {
                                    item_Add.ItemRef.FullName = null;
                                }
                            }
                            if (dt.Columns.Contains("Description") && dr_CCC["Description"].ToString() != string.Empty)
                            {
                                if (dr_CCC["Description"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This Description ( " + dr_CCC["Description"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            string desc = dr_CCC["Description"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                            item_Add.Desc = desc;
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string desc = dr_CCC["Description"].ToString();
                                            item_Add.Desc = desc;
                                        }
                                    }
                                    else
                                    {
                                        string desc = dr_CCC["Description"].ToString();
                                        item_Add.Desc = desc;
                                    }
                                }//If Ignore
                                else
                                {
                                    string desc = dr_CCC["Description"].ToString();
                                    item_Add.Desc = desc;
                                }
                            }
                            // Quantity is passed on as typed, without numeric checks.
                            if (dt.Columns.Contains("Quantity") && dr_CCC["Quantity"].ToString() != string.Empty)
                            {
                                string quantity = dr_CCC["Quantity"].ToString();
                                item_Add.Quantity = quantity;
                            }
                            if (dt.Columns.Contains("UnitOfMeasure") && dr_CCC["UnitOfMeasure"].ToString() != string.Empty)
                            {
                                // The unit of measure is limited to 31 characters. Ignore keeps
                                // the first 31.
                                if (dr_CCC["UnitOfMeasure"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This UnitOfMeasure ( " + dr_CCC["UnitOfMeasure"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            string uom = dr_CCC["UnitOfMeasure"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                            item_Add.UnitOfMeasure = uom;
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string uom = dr_CCC["UnitOfMeasure"].ToString();
                                            item_Add.UnitOfMeasure = uom;
                                        }
                                    }
                                    else
                                    {
                                        string uom = dr_CCC["UnitOfMeasure"].ToString();
                                        item_Add.UnitOfMeasure = uom;
                                    }
                                }//If Ignore
                                else
                                {
                                    string uom = dr_CCC["UnitOfMeasure"].ToString();
                                    item_Add.UnitOfMeasure = uom;
                                }
                            }
                            if (dt.Columns.Contains("Cost") && dr_CCC["Cost"].ToString() != string.Empty)
                            {
                                decimal costcheck = 0;
                                if (!decimal.TryParse(dr_CCC["Cost"].ToString(), out costcheck))
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This Cost ( " + dr_CCC["Cost"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            string cost = dr_CCC["Cost"].ToString();
                                            item_Add.Cost = cost;
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string cost = dr_CCC["Cost"].ToString();
                                            item_Add.Cost = cost;
                                        }
                                    }
                                    else
                                    {
                                        string cost = dr_CCC["Cost"].ToString();
                                        item_Add.Cost = cost;
                                    }
                                }//If Ignore
                                else
                                {
                                    if (defaultSettings.GrossToNet == "1")
                                    {
                                        if (expSalesRate != string.Empty && cccEntry.IsTaxIncluded != null && cccEntry.IsTaxIncluded != string.Empty)
                                        {
                                            if (cccEntry.IsTaxIncluded == "true" || cccEntry.IsTaxIncluded == "1")
                                            {
                                                decimal withouttaxcost = Convert.ToDecimal(dr_CCC["Cost"].ToString());
                                                if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                {

                                                    decimal salesrate = Convert.ToDecimal(expSalesRate);
                                                    // Same gross-to-net formula as amounts. Cost is
                                                    // rounded to 5 decimals instead of padded: 110 at 10
                                                    // gives "100".
                                                    costcheck = (withouttaxcost / (1 + salesrate / 100));

                                                }
                                                item_Add.Cost = Convert.ToString(System.Math.Round(costcheck, 5));
                                            }
                                        }
                                        // A cost left unset by the conversion is stored padded
                                        // like amounts, so 7 becomes "000007.00".
                                        if (item_Add.Cost == null)
                                        {
                                            item_Add.Cost = String.Format("{0:000000.00}", Convert.ToDouble(dr_CCC["Cost"].ToString()));
                                        }
                                    }
                                    else
                                    {
                                        item_Add.Cost = String.Format("{0:000000.00}", Convert.ToDouble(dr_CCC["Cost"].ToString()));
                                    }
                                }
                            }
                            if (dt.Columns.Contains("ItemAmount") && dr_CCC["ItemAmount"].ToString() != string.Empty)
                            {
                                decimal amtcheck = 0;
                                if (!decimal.TryParse(dr_CCC["ItemAmount"].ToString(), out amtcheck))
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This ItemAmount ( " + dr_CCC["ItemAmount"].ToString() + " ) is not valid .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            string amount = dr_CCC["ItemAmount"].ToString();
                                            item_Add.Amount = amount;
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string amount = dr_CCC["ItemAmount"].ToString();
                                            item_Add.Amount = amount;
                                        }
                                    }
                                    else
                                    {

                                        string amount = dr_CCC["ItemAmount"].ToString();
                                        item_Add.Amount = amount;

                                    }
                                }//If Ignore
                                else
                                {
                                    if (defaultSettings.GrossToNet == "1")
                                    {
                                        if (expSalesRate != string.Empty && cccEntry.IsTaxIncluded != null && cccEntry.IsTaxIncluded != string.Empty)
                                        {
                                            if (cccEntry.IsTaxIncluded == "true" || cccEntry.IsTaxIncluded == "1")
                                            {
                                                decimal withouttaxamt = Convert.ToDecimal(dr_CCC["ItemAmount"].ToString());
                                                if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                {

                                                    decimal salesrate = Convert.ToDecimal(expSalesRate);
                                                    amtcheck = (withouttaxamt / (1 + salesrate / 100));

                                                }
                                                item_Add.Amount = String.Format("{0:000000.00}", amtcheck);
                                            }
                                        }
                                        if (item_Add.Amount == null)
                                        {
                                            item_Add.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr_CCC["ItemAmount"].ToString()));
                                        }
                                    }
                                    else
                                    {
                                        item_Add.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr_CCC["ItemAmount"].ToString()));
                                    }

                                }
                            }
                            if (dt.Columns.Contains("ItemCustomerFullName") && dr_CCC["ItemCustomerFullName"].ToString() != string.Empty)
                            {
                                string fullName = dr_CCC["ItemCustomerFullName"].ToString();
                                if (fullName.Length > 1000)
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This Item Customer fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            item_Add.CustomerRef = new CustomerRef(dr_CCC["ItemCustomerFullName"].ToString());
                                            if (item_Add.CustomerRef.FullName == null)
                                            {
                                                item_Add.CustomerRef.FullName = null;
                                            }
                                            else
                                            {
                                                item_Add.CustomerRef = new CustomerRef(dr_CCC["ItemCustomerFullName"].ToString().Substring(0, 1000));
                                            }
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            item_Add.CustomerRef = new CustomerRef(dr_CCC["ItemCustomerFullName"].ToString());
                                            if (item_Add.CustomerRef.FullName == null)
                                            {
                                                item_Add.CustomerRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        item_Add.CustomerRef = new CustomerRef(dr_CCC["ItemCustomerFullName"].ToString());
                                        if (item_Add.CustomerRef.FullName == null)
                                        {
                                            item_Add.CustomerRef.FullName = null;
                                        }
                                    }
                                }//If Ignore
                                else
                                {
                                    item_Add.CustomerRef = new CustomerRef(dr_CCC["ItemCustomerFullName"].ToString());
                                    if (item_Add.CustomerRef.FullName == null)
                                    {
                                        item_Add.CustomerRef.FullName = null;
                                    }
                                }
                            }
                            if (dt.Columns.Contains("ItemClassFullName") && dr_CCC["ItemClassFullName"].ToString() != string.Empty)
                            {
                                if (dr_CCC["ItemClassFullName"].ToString().Length > 1000)
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This Item Class name (" + dr_CCC["ItemClassFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);

                                        if (result.ToString() == "Cancel")
                                            continue;

                                        else if (result.ToString() == "No")
                                        {

                                            return null;
                                        }
                                        else if (result.ToString() == "Ignore")
                                        {

                                            item_Add.ClassRef = new ClassRef(dr_CCC["ItemClassFullName"].ToString());
                                            if (item_Add.ClassRef.FullName == null)
                                            {
                                                item_Add.ClassRef.FullName = null;
                                            }
                                            // On Ignore, this line always replaces the class with
                                            // its first 1000 characters, whatever the check just
                                            // above found.
                                            item_Add.ClassRef = new ClassRef(dr_CCC["ItemClassFullName"].ToString().Substring(0, 1000));

                                        }
                                        else if (result.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            item_Add.ClassRef = new ClassRef(dr_CCC["ItemClassFullName"].ToString());
                                            if (item_Add.ClassRef.FullName == null)
                                            {
                                                item_Add.ClassRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        item_Add.ClassRef = new ClassRef(dr_CCC["ItemClassFullName"].ToString());
                                        if (item_Add.ClassRef.FullName == null)
                                        {
                                            item_Add.ClassRef.FullName = null;
                                        }
                                    }
                                }//If Ignore
                                else
                                {
                                    item_Add.ClassRef = new ClassRef(dr_CCC["ItemClassFullName"].ToString());
                                    if (item_Add.ClassRef.FullName == null)
                                    {
                                        item_Add.ClassRef.FullName = null;
                                    }
                                }
                            }
                            if (dt.Columns.Contains("ItemSalesTaxCodeFullName") && dr_CCC["ItemSalesTaxCodeFullName"].ToString() != string.Empty)
                            {
                                string fullName = dr_CCC["ItemSalesTaxCodeFullName"].ToString();
                                if (fullName.Length > QBLengthConstants.TAXCODE3)
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This Item Sales Tax Code Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            item_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ItemSalesTaxCodeFullName"].ToString());
                                            if (item_Add.SalesTaxCodeRef.FullName == null)
                                            {
                                                item_Add.SalesTaxCodeRef.FullName = null;
                                            }
                                            else
                                            {
                                                item_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ItemSalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                            }
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            item_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ItemSalesTaxCodeFullName"].ToString());
                                            if (item_Add.SalesTaxCodeRef.FullName == null)
                                            {
                                                item_Add.SalesTaxCodeRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        item_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ItemSalesTaxCodeFullName"].ToString());
                                        if (item_Add.SalesTaxCodeRef.FullName == null)
                                        {
                                            item_Add.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                }//If Ignore
                                else
                                {
                                    item_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ItemSalesTaxCodeFullName"].ToString());
                                    if (item_Add.SalesTaxCodeRef.FullName == null)
                                    {
                                        item_Add.SalesTaxCodeRef.FullName = null;
                                    }
                                }
                            }
                            if (dt.Columns.Contains("ItemBillableStatus") && dr_CCC["ItemBillableStatus"].ToString() != string.Empty)
                            {
                                try
                                {
                                    item_Add.BillableStatus = System.Convert.ToString((EDI.Constant.BillableStatus)Enum.Parse(typeof(EDI.Constant.BillableStatus), dr_CCC["ItemBillableStatus"].ToString(), true));
                                }
                                catch
                                {
                                    item_Add.BillableStatus = dr_CCC["ItemBillableStatus"].ToString();

                                }
                            }
                            if (dt.Columns.Contains("OverrideItemAccountFullName") && dr_CCC["OverrideItemAccountFullName"].ToString() != string.Empty)
                            {
                                string fullName = dr_CCC["OverrideItemAccountFullName"].ToString();
                                if (fullName.Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This OverrideItemAccount Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            item_Add.OverrideItemAccountRef = new OverrideItemAccountRef(dr_CCC["OverrideItemAccountFullName"].ToString());
                                            if (item_Add.OverrideItemAccountRef.FullName == null)
                                            {
                                                item_Add.OverrideItemAccountRef.FullName = null;
                                            }
                                            else
                                            {
                                                item_Add.OverrideItemAccountRef = new OverrideItemAccountRef(dr_CCC["OverrideItemAccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000));
                                            }
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            item_Add.OverrideItemAccountRef = new OverrideItemAccountRef(dr_CCC["OverrideItemAccountFullName"].ToString());
                                            if (item_Add.OverrideItemAccountRef.FullName == null)
                                            {
                                                item_Add.OverrideItemAccountRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        item_Add.OverrideItemAccountRef = new OverrideItemAccountRef(dr_CCC["OverrideItemAccountFullName"].ToString());
                                        if (item_Add.OverrideItemAccountRef.FullName == null)
                                        {
                                            item_Add.OverrideItemAccountRef.FullName = null;
                                        }
                                    }
                                }//If Ignore
                                else
                                {
                                    item_Add.OverrideItemAccountRef = new OverrideItemAccountRef(dr_CCC["OverrideItemAccountFullName"].ToString());
                                    if (item_Add.OverrideItemAccountRef.FullName == null)
                                    {
                                        item_Add.OverrideItemAccountRef.FullName = null;
                                    }
                                }
                            }
                            // An item line is added only when one of these fields is set.
                            // OverrideItemAccountRef is not among them, so a row with only that
                            // field adds no item line.
                            if (item_Add.Amount != null || item_Add.BillableStatus != null || item_Add.ClassRef != null || item_Add.Cost != null || item_Add.CustomerRef != null || item_Add.Desc != null || item_Add.ItemRef != null || item_Add.Quantity != null || item_Add.SalesTaxCodeRef != null || item_Add.UnitOfMeasure != null)
                            {
                                cccEntry.ItemLineAdd.Add(item_Add);
                            }
                            #endregion
                            // The new entry is added to the collection only after all of its
                            // fields and lines are set. A row skipped midway by Cancel leaves no
                            // partial entry.
                            creditCardChargeEntryCollections.Add(cccEntry);
                        }
                        else
                        {
                            // Appended row: only line fields are read. Header columns on this row
                            // are ignored in favour of the first row of the group.
                            CreditModule.ExpenseLineAdd exp_Add = new CreditModule.ExpenseLineAdd();
                            if (defaultSettings == null)
                            {
                                CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return null;
                            }
                            string expSalesRate = string.Empty;
                            string expTaxCode = string.Empty;
                            if (defaultSettings.GrossToNet == "1")
                            {
                                if (dt.Columns.Contains("ExpenseSalesTaxCodeFullName") && dr_CCC["ExpenseSalesTaxCodeFullName"].ToString() != string.Empty)
                                {
                                    string purchasetaxcode = dr_CCC["ExpenseSalesTaxCodeFullName"].ToString();
                                    expTaxCode = QBCommonUtilities.GetItemPurchaseTaxFullName(QBFileName, purchasetaxcode);
                                    expSalesRate = QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, expTaxCode);
                                }
                            }
                            if (dt.Columns.Contains("ExpenseAccountFullName") && dr_CCC["ExpenseAccountFullName"].ToString() != string.Empty)
                            {
                                string fullName = dr_CCC["ExpenseAccountFullName"].ToString();
                                if (fullName.Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This ExpenseAccount Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            exp_Add.AccountRef = new AccountRef(dr_CCC["ExpenseAccountFullName"].ToString());
                                            if (exp_Add.AccountRef.FullName == null)
                                            {
                                                exp_Add.AccountRef.FullName = null;
                                            }
                                            else
                                            {
                                                exp_Add.AccountRef = new AccountRef(dr_CCC["ExpenseAccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000));
                                            }
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            exp_Add.AccountRef = new AccountRef(dr_CCC["ExpenseAccountFullName"].ToString());
                                            if (exp_Add.AccountRef.FullName == null)
                                            {
                                                exp_Add.AccountRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        exp_Add.AccountRef = new AccountRef(dr_CCC["ExpenseAccountFullName"].ToString());
                                        if (exp_Add.AccountRef.FullName == null)
                                        {
                                            exp_Add.AccountRef.FullName = null;
                                        }
                                    }
                                }//If Ignore
                                else
                                {
                                    exp_Add.AccountRef = new AccountRef(dr_CCC["ExpenseAccountFullName"].ToString());
                                    if (exp_Add.AccountRef.FullName == null)
                                    {
                                        exp_Add.AccountRef.FullName = null;
                                    }
                                }

                            }
                            if (dt.Columns.Contains("ExpenseAmount") && dr_CCC["ExpenseAmount"].ToString() != string.Empty)
                            {
                                decimal amtcheck = 0;
                                if (!decimal.TryParse(dr_CCC["ExpenseAmount"].ToString(), out amtcheck))
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This ExpenseAmount ( " + dr_CCC["ExpenseAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            string amount = dr_CCC["ExpenseAmount"].ToString();
                                            exp_Add.Amount = amount;
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string amount = dr_CCC["ExpenseAmount"].ToString();
                                            exp_Add.Amount = amount;
                                        }
                                    }
                                    else
                                    {

                                        string amount = dr_CCC["ExpenseAmount"].ToString();
                                        exp_Add.Amount = amount;

                                    }
                                }//If Ignore
                                else
                                {
                                    if (defaultSettings.GrossToNet == "1")
                                    {
                                        if (expSalesRate != string.Empty && cccEntry.IsTaxIncluded != null && cccEntry.IsTaxIncluded != string.Empty)
                                        {
                                            if (cccEntry.IsTaxIncluded == "true" || cccEntry.IsTaxIncluded == "1")
                                            {
                                                decimal withouttaxamt = Convert.ToDecimal(dr_CCC["ExpenseAmount"].ToString());
                                                if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                {
                                                    decimal salesrate = Convert.ToDecimal(expSalesRate);
                                                    amtcheck = (withouttaxamt / (1 + salesrate / 100));

                                                }
                                                exp_Add.Amount = String.Format("{0:000000.00}", amtcheck);
                                            }
                                        }
                                        if (exp_Add.Amount == null)
                                        {
                                            exp_Add.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr_CCC["ExpenseAmount"].ToString()));
                                        }
                                    }
                                    else
                                    {
                                        exp_Add.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr_CCC["ExpenseAmount"].ToString()));
                                    }

                                }
                            }
                            if (dt.Columns.Contains("ExpenseMemo") && dr_CCC["ExpenseMemo"].ToString() != string.Empty)
                            {
                                if (dr_CCC["ExpenseMemo"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This ExpenseMemo ( " + dr_CCC["ExpenseMemo"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            string memo = dr_CCC["ExpenseMemo"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                            exp_Add.Memo = memo;
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string memo = dr_CCC["ExpenseMemo"].ToString();
                                            exp_Add.Memo = memo;
                                        }
                                    }
                                    else
                                    {
                                        string memo = dr_CCC["ExpenseMemo"].ToString();
                                        exp_Add.Memo = memo;

                                    }
                                }//If Ignore
                                else
                                {
                                    string memo = dr_CCC["ExpenseMemo"].ToString();
                                    exp_Add.Memo = memo;

                                }
                            }
                            if (dt.Columns.Contains("ExpenseCustomerFullName") && dr_CCC["ExpenseCustomerFullName"].ToString() != string.Empty)
                            {
                                string fullName = dr_CCC["ExpenseCustomerFullName"].ToString();
                                if (fullName.Length > 1000)
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This ExpenseCustomer fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            exp_Add.CustomerRef = new CustomerRef(dr_CCC["ExpenseCustomerFullName"].ToString());
                                            if (exp_Add.CustomerRef.FullName == null)
                                            {
                                                exp_Add.CustomerRef.FullName = null;
                                            }
                                            else
                                            {
                                                exp_Add.CustomerRef = new CustomerRef(dr_CCC["ExpenseCustomerFullName"].ToString().Substring(0, 1000));
                                            }
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            exp_Add.CustomerRef = new CustomerRef(dr_CCC["ExpenseCustomerFullName"].ToString());
                                            if (exp_Add.CustomerRef.FullName == null)
                                            {
                                                exp_Add.CustomerRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        exp_Add.CustomerRef = new CustomerRef(dr_CCC["ExpenseCustomerFullName"].ToString());
                                        if (exp_Add.CustomerRef.FullName == null)
                                        {
                                            exp_Add.CustomerRef.FullName = null;
                                        }
                                    }
                                }//If Ignore
                                else
                                {
                                    exp_Add.CustomerRef = new CustomerRef(dr_CCC["ExpenseCustomerFullName"].ToString());
                                    if (exp_Add.CustomerRef.FullName == null)
                                    {
                                        exp_Add.CustomerRef.FullName = null;
                                    }
                                }
                            }
                            if (dt.Columns.Contains("ExpenseClassFullName") && dr_CCC["ExpenseClassFullName"].ToString() != string.Empty)
                            {
                                if (dr_CCC["ExpenseClassFullName"].ToString().Length > 1000)
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This ExpenseClass name (" + dr_CCC["ExpenseClassFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);

                                        if (result.ToString() == "Cancel")
                                            continue;

                                        else if (result.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result.ToString() == "Ignore")
                                        {
                                            exp_Add.ClassRef = new ClassRef(dr_CCC["ExpenseClassFullName"].ToString());
                                            if (exp_Add.ClassRef.FullName == null)
                                            {
                                                exp_Add.ClassRef.FullName = null;
                                            }
                                            else
                                            {
                                                exp_Add.ClassRef = new ClassRef(dr_CCC["ExpenseClassFullName"].ToString().Substring(0, 1000));
                                            }
                                        }
                                        else if (result.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            exp_Add.ClassRef = new ClassRef(dr_CCC["ExpenseClassFullName"].ToString());
                                            if (exp_Add.ClassRef.FullName == null)
                                            {
                                                exp_Add.ClassRef.FullName = null;
                                            }
                                        }
                                    }
                                }//If Ignore
                                else
                                {
                                    exp_Add.ClassRef = new ClassRef(dr_CCC["ExpenseClassFullName"].ToString());
                                    if (exp_Add.ClassRef.FullName == null)
                                    {
                                        exp_Add.ClassRef.FullName = null;
                                    }
                                }
                            }
                            if (dt.Columns.Contains("ExpenseSalesTaxCodeFullName") && dr_CCC["ExpenseSalesTaxCodeFullName"].ToString() != string.Empty)
                            {
                                string fullName = dr_CCC["ExpenseSalesTaxCodeFullName"].ToString();
                                if (fullName.Length > QBLengthConstants.TAXCODE3)
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This Expense Sales Tax Code Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            exp_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ExpenseSalesTaxCodeFullName"].ToString());
                                            if (exp_Add.SalesTaxCodeRef.FullName == null)
                                            {
                                                exp_Add.SalesTaxCodeRef.FullName = null;
                                            }
                                            else
                                            {
                                                exp_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ExpenseSalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                            }
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            exp_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ExpenseSalesTaxCodeFullName"].ToString());
                                            if (exp_Add.SalesTaxCodeRef.FullName == null)
                                            {
                                                exp_Add.SalesTaxCodeRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        exp_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ExpenseSalesTaxCodeFullName"].ToString());
                                        if (exp_Add.SalesTaxCodeRef.FullName == null)
                                        {
                                            exp_Add.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                }//If Ignore
                                else
                                {
                                    exp_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ExpenseSalesTaxCodeFullName"].ToString());
                                    if (exp_Add.SalesTaxCodeRef.FullName == null)
                                    {
                                        exp_Add.SalesTaxCodeRef.FullName = null;
                                    }
                                }
                            }
                            if (dt.Columns.Contains("ExpenseBillableStatus") && dr_CCC["ExpenseBillableStatus"].ToString() != string.Empty)
                            {
                                try
                                {
                                    exp_Add.BillableStatus = System.Convert.ToString((EDI.Constant.BillableStatus)Enum.Parse(typeof(EDI.Constant.BillableStatus), dr_CCC["ExpenseBillableStatus"].ToString(), true));
                                }
                                catch
                                {
                                    exp_Add.BillableStatus = dr_CCC["ExpenseBillableStatus"].ToString();

                                }

                            }


                            CreditModule.ItemLineAdd item_Add = new CreditModule.ItemLineAdd();
                            if (defaultSettings == null)
                            {
                                CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return null;
                            }
                            expSalesRate = string.Empty;
                            expTaxCode = string.Empty;
                            if (defaultSettings.GrossToNet == "1")
                            {
                                if (dt.Columns.Contains("ItemSalesTaxCodeFullName") && dr_CCC["ItemSalesTaxCodeFullName"].ToString() != string.Empty)
                                {
                                    string purchasetaxcode = dr_CCC["ItemSalesTaxCodeFullName"].ToString();
                                    expTaxCode = QBCommonUtilities.GetItemPurchaseTaxFullName(QBFileName, purchasetaxcode);
                                    expSalesRate = QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, expTaxCode);

                                }
                            }

                            if (dt.Columns.Contains("ItemFullName") && dr_CCC["ItemFullName"].ToString() != string.Empty)
                            {
                                item_Add.ItemRef = new ItemRef(dr_CCC["ItemFullName"].ToString());
                                if (item_Add.ItemRef.FullName == null)
                                {
                                    item_Add.ItemRef.FullName = null;
                                }
                            }
                            if (dt.Columns.Contains("Description") && dr_CCC["Description"].ToString() != string.Empty)
                            {
                                if (dr_CCC["Description"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This Description ( " + dr_CCC["Description"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            string desc = dr_CCC["Description"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                            item_Add.Desc = desc;
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string desc = dr_CCC["Description"].ToString();
                                            item_Add.Desc = desc;
                                        }
                                    }
                                    else
                                    {
                                        string desc = dr_CCC["Description"].ToString();
                                        item_Add.Desc = desc;
                                    }
                                }//If Ignore
                                else
                                {
                                    string desc = dr_CCC["Description"].ToString();
                                    item_Add.Desc = desc;
                                }
                            }
                            if (dt.Columns.Contains("Quantity") && dr_CCC["Quantity"].ToString() != string.Empty)
                            {
                                string quantity = dr_CCC["Quantity"].ToString();
                                item_Add.Quantity = quantity;
                            }
                            if (dt.Columns.Contains("UnitOfMeasure") && dr_CCC["UnitOfMeasure"].ToString() != string.Empty)
                            {
                                if (dr_CCC["UnitOfMeasure"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This UnitOfMeasure ( " + dr_CCC["UnitOfMeasure"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            string uom = dr_CCC["UnitOfMeasure"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                            item_Add.UnitOfMeasure = uom;
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string uom = dr_CCC["UnitOfMeasure"].ToString();
                                            item_Add.UnitOfMeasure = uom;
                                        }
                                    }
                                    else
                                    {
                                        string uom = dr_CCC["UnitOfMeasure"].ToString();
                                        item_Add.UnitOfMeasure = uom;
                                    }
                                }//If Ignore
                                else
                                {
                                    string uom = dr_CCC["UnitOfMeasure"].ToString();
                                    item_Add.UnitOfMeasure = uom;
                                }
                            }
                            if (dt.Columns.Contains("Cost") && dr_CCC["Cost"].ToString() != string.Empty)
                            {
                                decimal costcheck = 0;
                                if (!decimal.TryParse(dr_CCC["Cost"].ToString(), out costcheck))
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This Cost ( " + dr_CCC["Cost"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            string cost = dr_CCC["Cost"].ToString();
                                            item_Add.Cost = cost;
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string cost = dr_CCC["Cost"].ToString();
                                            item_Add.Cost = cost;
                                        }
                                    }
                                    else
                                    {
                                        string cost = dr_CCC["Cost"].ToString();
                                        item_Add.Cost = cost;
                                    }
                                }//If Ignore
                                else
                                {
                                    if (defaultSettings.GrossToNet == "1")
                                    {
                                        if (expSalesRate != string.Empty && cccEntry.IsTaxIncluded != null && cccEntry.IsTaxIncluded != string.Empty)
                                        {
                                            if (cccEntry.IsTaxIncluded == "true" || cccEntry.IsTaxIncluded == "1")
                                            {
                                                decimal withouttaxcost = Convert.ToDecimal(dr_CCC["Cost"].ToString());
                                                if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                {

                                                    decimal salesrate = Convert.ToDecimal(expSalesRate);
                                                    costcheck = (withouttaxcost / (1 + salesrate / 100));

                                                }
                                                item_Add.Cost = Convert.ToString(System.Math.Round(costcheck, 5));
                                            }
                                        }
                                        if (item_Add.Cost == null)
                                        {
                                            item_Add.Cost = String.Format("{0:000000.00}", Convert.ToDouble(dr_CCC["Cost"].ToString()));
                                        }
                                    }
                                    else
                                    {
                                        item_Add.Cost = String.Format("{0:000000.00}", Convert.ToDouble(dr_CCC["Cost"].ToString()));
                                    }
                                }
                            }
                            if (dt.Columns.Contains("ItemAmount") && dr_CCC["ItemAmount"].ToString() != string.Empty)
                            {
                                decimal amtcheck = 0;
                                if (!decimal.TryParse(dr_CCC["ItemAmount"].ToString(), out amtcheck))
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This ItemAmount ( " + dr_CCC["ItemAmount"].ToString() + " ) is not valid .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            string amount = dr_CCC["ItemAmount"].ToString();
                                            item_Add.Amount = amount;
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string amount = dr_CCC["ItemAmount"].ToString();
                                            item_Add.Amount = amount;
                                        }
                                    }
                                    else
                                    {

                                        string amount = dr_CCC["ItemAmount"].ToString();
                                        item_Add.Amount = amount;

                                    }
                                }//If Ignore
                                else
                                {
                                    if (defaultSettings.GrossToNet == "1")
                                    {
                                        if (expSalesRate != string.Empty && cccEntry.IsTaxIncluded != null && cccEntry.IsTaxIncluded != string.Empty)
                                        {
                                            if (cccEntry.IsTaxIncluded == "true" || cccEntry.IsTaxIncluded == "1")
                                            {
                                                decimal withouttaxamt = Convert.ToDecimal(dr_CCC["ItemAmount"].ToString());
                                                if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                {

                                                    decimal salesrate = Convert.ToDecimal(expSalesRate);
                                                    amtcheck = (withouttaxamt / (1 + salesrate / 100));

                                                }
                                                item_Add.Amount = String.Format("{0:000000.00}", amtcheck);
                                            }
                                        }
                                        if (item_Add.Amount == null)
                                        {
                                            item_Add.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr_CCC["ItemAmount"].ToString()));
                                        }
                                    }
                                    else
                                    {
                                        item_Add.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr_CCC["ItemAmount"].ToString()));
                                    }

                                }
                            }
                            if (dt.Columns.Contains("ItemCustomerFullName") && dr_CCC["ItemCustomerFullName"].ToString() != string.Empty)
                            {
                                string fullName = dr_CCC["ItemCustomerFullName"].ToString();
                                if (fullName.Length > 1000)
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This Item Customer fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            item_Add.CustomerRef = new CustomerRef(dr_CCC["ItemCustomerFullName"].ToString());
                                            if (item_Add.CustomerRef.FullName == null)
                                            {
                                                item_Add.CustomerRef.FullName = null;
                                            }
                                            else
                                            {
                                                item_Add.CustomerRef = new CustomerRef(dr_CCC["ItemCustomerFullName"].ToString().Substring(0, 1000));
                                            }
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            item_Add.CustomerRef = new CustomerRef(dr_CCC["ItemCustomerFullName"].ToString());
                                            if (item_Add.CustomerRef.FullName == null)
                                            {
                                                item_Add.CustomerRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        item_Add.CustomerRef = new CustomerRef(dr_CCC["ItemCustomerFullName"].ToString());
                                        if (item_Add.CustomerRef.FullName == null)
                                        {
                                            item_Add.CustomerRef.FullName = null;
                                        }
                                    }
                                }//If Ignore
                                else
                                {
                                    item_Add.CustomerRef = new CustomerRef(dr_CCC["ItemCustomerFullName"].ToString());
                                    if (item_Add.CustomerRef.FullName == null)
                                    {
                                        item_Add.CustomerRef.FullName = null;
                                    }
                                }
                            }
                            if (dt.Columns.Contains("ItemClassFullName") && dr_CCC["ItemClassFullName"].ToString() != string.Empty)
                            {
                                if (dr_CCC["ItemClassFullName"].ToString().Length > 1000)
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This Item Class name (" + dr_CCC["ItemClassFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);

                                        if (result.ToString() == "Cancel")
                                            continue;

                                        else if (result.ToString() == "No")
                                        {

                                            return null;
                                        }
                                        else if (result.ToString() == "Ignore")
                                        {

                                            item_Add.ClassRef = new ClassRef(dr_CCC["ItemClassFullName"].ToString());
                                            if (item_Add.ClassRef.FullName == null)
                                            {
                                                item_Add.ClassRef.FullName = null;
                                            }
                                            else
                                            {
                                                item_Add.ClassRef = new ClassRef(dr_CCC["ItemClassFullName"].ToString().Substring(0, 1000));
                                            }

                                        }
                                        else if (result.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            item_Add.ClassRef = new ClassRef(dr_CCC["ItemClassFullName"].ToString());
                                            if (item_Add.ClassRef.FullName == null)
                                            {
                                                item_Add.ClassRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        item_Add.ClassRef = new ClassRef(dr_CCC["ItemClassFullName"].ToString());
                                        if (item_Add.ClassRef.FullName == null)
                                        {
                                            item_Add.ClassRef.FullName = null;
                                        }
                                    }
                                }//If Ignore
                                else
                                {
                                    item_Add.ClassRef = new ClassRef(dr_CCC["ItemClassFullName"].ToString());
                                    if (item_Add.ClassRef.FullName == null)
                                    {
                                        item_Add.ClassRef.FullName = null;
                                    }
                                }
                            }
                            if (dt.Columns.Contains("ItemSalesTaxCodeFullName") && dr_CCC["ItemSalesTaxCodeFullName"].ToString() != string.Empty)
                            {
                                string fullName = dr_CCC["ItemSalesTaxCodeFullName"].ToString();
                                if (fullName.Length > QBLengthConstants.TAXCODE3)
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This Item Sales Tax Code Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            item_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ItemSalesTaxCodeFullName"].ToString());
                                            if (item_Add.SalesTaxCodeRef.FullName == null)
                                            {
                                                item_Add.SalesTaxCodeRef.FullName = null;
                                            }
                                            else
                                            {
                                                item_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ItemSalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                            }
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            item_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ItemSalesTaxCodeFullName"].ToString());
                                            if (item_Add.SalesTaxCodeRef.FullName == null)
                                            {
                                                item_Add.SalesTaxCodeRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        item_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ItemSalesTaxCodeFullName"].ToString());
                                        if (item_Add.SalesTaxCodeRef.FullName == null)
                                        {
                                            item_Add.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                }//If Ignore
                                else
                                {
                                    item_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ItemSalesTaxCodeFullName"].ToString());
                                    if (item_Add.SalesTaxCodeRef.FullName == null)
                                    {
                                        item_Add.SalesTaxCodeRef.FullName = null;
                                    }
                                }
                            }
                            if (dt.Columns.Contains("ItemBillableStatus") && dr_CCC["ItemBillableStatus"].ToString() != string.Empty)
                            {
                                try
                                {
                                    item_Add.BillableStatus = System.Convert.ToString((EDI.Constant.BillableStatus)Enum.Parse(typeof(EDI.Constant.BillableStatus), dr_CCC["ItemBillableStatus"].ToString(), true));
                                }
                                catch
                                {
                                    item_Add.BillableStatus = dr_CCC["ItemBillableStatus"].ToString();

                                }

                            }
                            if (dt.Columns.Contains("OverrideItemAccountFullName") && dr_CCC["OverrideItemAccountFullName"].ToString() != string.Empty)
                            {
                                string fullName = dr_CCC["OverrideItemAccountFullName"].ToString();
                                if (fullName.Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This OverrideItemAccount Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            item_Add.OverrideItemAccountRef = new OverrideItemAccountRef(dr_CCC["OverrideItemAccountFullName"].ToString());
                                            if (item_Add.OverrideItemAccountRef.FullName == null)
                                            {
                                                item_Add.OverrideItemAccountRef.FullName = null;
                                            }
                                            else
                                            {
                                                item_Add.OverrideItemAccountRef = new OverrideItemAccountRef(dr_CCC["OverrideItemAccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000));
                                            }
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            item_Add.OverrideItemAccountRef = new OverrideItemAccountRef(dr_CCC["OverrideItemAccountFullName"].ToString());
                                            if (item_Add.OverrideItemAccountRef.FullName == null)
                                            {
                                                item_Add.OverrideItemAccountRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        item_Add.OverrideItemAccountRef = new OverrideItemAccountRef(dr_CCC["OverrideItemAccountFullName"].ToString());
                                        if (item_Add.OverrideItemAccountRef.FullName == null)
                                        {
                                            item_Add.OverrideItemAccountRef.FullName = null;
                                        }
                                    }
                                }//If Ignore
                                else
                                {
                                    item_Add.OverrideItemAccountRef = new OverrideItemAccountRef(dr_CCC["OverrideItemAccountFullName"].ToString());
                                    if (item_Add.OverrideItemAccountRef.FullName == null)
                                    {
                                        item_Add.OverrideItemAccountRef.FullName = null;
                                    }
                                }
                            }
                            // The entry is already in the collection, so the row's lines join it
                            // only here, once no value of the row was cancelled.
                            if (exp_Add.AccountRef != null || exp_Add.Amount != null || exp_Add.BillableStatus != null || exp_Add.ClassRef != null || exp_Add.CustomerRef != null || exp_Add.Memo != null || exp_Add.SalesTaxCodeRef != null)
                            {
                                cccEntry.ExpenseLineAdd.Add(exp_Add);
                            }
                            if (item_Add.Amount != null || item_Add.BillableStatus != null || item_Add.ClassRef != null || item_Add.Cost != null || item_Add.CustomerRef != null || item_Add.Desc != null || item_Add.ItemRef != null || item_Add.Quantity != null || item_Add.SalesTaxCodeRef != null || item_Add.UnitOfMeasure != null)
                            {
                                cccEntry.ItemLineAdd.Add(item_Add);
                            }

                        }
                    }
                    else
                    {
                        // Without a RefNumber column, every row is built as a separate entry with
                        // the same header and line rules as above.
                        CreditCardChargeEntry cccEntry = new CreditCardChargeEntry();
                        if (CommonUtilities.GetInstance().IsStatementFeature()) { cccEntry.IsTaxIncluded = "1"; }
                        #region CreditCardChargeAdd
                        if (dt.Columns.Contains("AccountFullName") && dr_CCC["AccountFullName"].ToString() != string.Empty)
                        {
                            string fullName = dr_CCC["AccountFullName"].ToString();
                            if (fullName.Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                            {
                                if (isIgnoreAll != true)
                                {
                                    string message = "This Account fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (result3.ToString() == "Cancel")
                                        continue;
                                    else if (result3.ToString() == "No")
                                    {


                                        return null;
                                    }
                                    else if (result3.ToString() == "Ignore")
                                    {
                                        cccEntry.AccountRef = new AccountRef(dr_CCC["AccountFullName"].ToString());
                                        if (cccEntry.AccountRef.FullName == null)
                                        {
                                            cccEntry.AccountRef.FullName = null;
                                        }
                                        else
                                        {
                                            cccEntry.AccountRef = new AccountRef(dr_CCC["AccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000));
                                        }
                                    }
                                    else if (result3.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        cccEntry.AccountRef = new AccountRef(dr_CCC["AccountFullName"].ToString());
                                        if (cccEntry.AccountRef.FullName == null)
                                        {
                                            cccEntry.AccountRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    cccEntry.AccountRef = new AccountRef(dr_CCC["AccountFullName"].ToString());
                                    if (cccEntry.AccountRef.FullName == null)
                                    {
                                        cccEntry.AccountRef.FullName = null;
                                    }
                                }
                            }//If Ignore

                            else
                            {
                                cccEntry.AccountRef = new AccountRef(dr_CCC["AccountFullName"].ToString());
                                if (cccEntry.AccountRef.FullName == null)
                                {
                                    cccEntry.AccountRef.FullName = null;
                                }
                            }
                        }

                        if (dt.Columns.Contains("PayeeEntityFullName") && dr_CCC["PayeeEntityFullName"].ToString() != string.Empty)
                        {
                            string fullName = dr_CCC["PayeeEntityFullName"].ToString();
                            if (fullName.Length > 1000)
                            {
                                if (isIgnoreAll != true)
                                {
                                    string message = "This PayeeEntity fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (result3.ToString() == "Cancel")
                                        continue;
                                    else if (result3.ToString() == "No")
                                    {


                                        return null;
                                    }
                                    else if (result3.ToString() == "Ignore")
                                    {
                                        cccEntry.PayeeEntityRef = new PayeeEntityRef(dr_CCC["PayeeEntityFullName"].ToString());
                                        if (cccEntry.PayeeEntityRef.FullName == null)
                                        {
                                            cccEntry.PayeeEntityRef.FullName = null;
                                        }
                                        else
                                        {
                                            cccEntry.PayeeEntityRef = new PayeeEntityRef(dr_CCC["PayeeEntityFullName"].ToString().Substring(0, 1000));
                                        }
                                    }
                                    else if (result3.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        cccEntry.PayeeEntityRef = new PayeeEntityRef(dr_CCC["PayeeEntityFullName"].ToString());
                                        if (cccEntry.PayeeEntityRef.FullName == null)
                                        {
                                            cccEntry.PayeeEntityRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    cccEntry.PayeeEntityRef = new PayeeEntityRef(dr_CCC["PayeeEntityFullName"].ToString());
                                    if (cccEntry.PayeeEntityRef.FullName == null)
                                    {
                                        cccEntry.PayeeEntityRef.FullName = null;
                                    }
                                }
                            }//If Ignore

                            else
                            {
                                cccEntry.PayeeEntityRef = new PayeeEntityRef(dr_CCC["PayeeEntityFullName"].ToString());
                                if (cccEntry.PayeeEntityRef.FullName == null)
                                {
                                    cccEntry.PayeeEntityRef.FullName = null;
                                }
                            }
                        }

                        if (dt.Columns.Contains("TxnDate"))
                        {
                            #region Assigning the Credit Card Charge Values

                            if (dr_CCC["TxnDate"].ToString() != "<None>" && dr_CCC["TxnDate"].ToString() != string.Empty)
                            {
                                TransactionDate = dr_CCC["TxnDate"].ToString();
                                if (!DateTime.TryParse(TransactionDate, out TxnDate))
                                {
                                    DateTime dt2 = new DateTime();
                                    Boolean canconvert = false;
                                    try
                                    {
                                        dt2 = DateTime.ParseExact(TransactionDate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                        canconvert = true;
                                    }
                                    catch
                                    {
                                        canconvert = false;
                                    }
                                    if (!canconvert)
                                    {
                                        if (isIgnoreAll != true)
                                        {
                                            string message = "This TxnDate (" + TransactionDate + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                            if (result3.ToString() == "Cancel")
                                                continue;
                                            else if (result3.ToString() == "No")
                                            {


                                                return null;
                                            }
                                            else if (result3.ToString() == "Ignore")
                                            {
                                                cccEntry.TxnDate = TransactionDate;
                                            }
                                            else if (result3.ToString() == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                cccEntry.TxnDate = TransactionDate;
                                            }
                                        }
                                        else
                                        {
                                            cccEntry.TxnDate = TransactionDate;
                                        }
                                    }
                                    else
                                    {
                                        TxnDate = dt2;
                                        cccEntry.TxnDate = dt2.ToString("yyyy-MM-dd");
                                    }

                                }
                                else
                                {
                                    TxnDate = Convert.ToDateTime(TransactionDate);
                                    cccEntry.TxnDate = DateTime.Parse(TransactionDate).ToString("yyyy-MM-dd");

                                }
                            }
                            #endregion
                        }

                        if (dt.Columns.Contains("RefNumber"))
                        {
                            #region Assigning the Credit Card Charge Values
                            // TransactionDate here is still the value this row set above. It is
                            // reset for every row.
                            if (TransactionDate != string.Empty)
                            {
                                cccEntry.CreditCardChargeDate = TxnDate;
                            }
                            if (dr_CCC["RefNumber"].ToString() != string.Empty)
                            {
                                //field.length checking
                                string refnum = dr_CCC["RefNumber"].ToString();
                                if (refnum.Length > QBLengthConstants.MAXLENGTH_21)
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This Ref Number (" + dr_CCC["RefNumber"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            cccEntry.RefNumber = dr_CCC["RefNumber"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_21);
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            cccEntry.RefNumber = dr_CCC["RefNumber"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        cccEntry.RefNumber = dr_CCC["RefNumber"].ToString();
                                    }
                                }//If Ignore
                                else
                                {
                                    cccEntry.RefNumber = dr_CCC["RefNumber"].ToString();
                                }
                            }

                            #endregion
                        }

                        if (dt.Columns.Contains("Memo") && dr_CCC["Memo"].ToString() != string.Empty)
                        {
                            if (dr_CCC["Memo"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                            {
                                if (isIgnoreAll != true)
                                {
                                    string message = "This Memo ( " + dr_CCC["Memo"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (result3.ToString() == "Cancel")
                                        continue;
                                    else if (result3.ToString() == "No")
                                    {


                                        return null;
                                    }
                                    else if (result3.ToString() == "Ignore")
                                    {
                                        string memo = dr_CCC["Memo"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                        cccEntry.Memo = memo;
                                    }
                                    else if (result3.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string memo = dr_CCC["Memo"].ToString();
                                        cccEntry.Memo = memo;
                                    }
                                }
                                else
                                {
                                    string memo = dr_CCC["Memo"].ToString();
                                    cccEntry.Memo = memo;
                                }
                            }//If Ignore
                            else
                            {
                                string memo = dr_CCC["Memo"].ToString();
                                cccEntry.Memo = memo;
                            }
                        }



                        if (dt.Columns.Contains("IsTaxIncluded") && dr_CCC["IsTaxIncluded"].ToString() != "<None>")
                        {
                            int intchk = 0;
                            if (Int32.TryParse(dr_CCC["IsTaxIncluded"].ToString(), out intchk))
                            {
                                cccEntry.IsTaxIncluded = Convert.ToInt32(dr_CCC["IsTaxIncluded"].ToString()) > 0 ? "true" : "false";
                            }
                            else
                            {
                                string invalidType = string.Empty;
                                if (dr_CCC["IsTaxIncluded"].ToString().ToLower() == "true")
                                {
                                    cccEntry.IsTaxIncluded = dr_CCC["IsTaxIncluded"].ToString().ToLower();
                                }
                                else if (dr_CCC["IsTaxIncluded"].ToString().ToLower() != "false")
                                {
                                    invalidType = "invalid";
                                }
                                else
                                {
                                    cccEntry.IsTaxIncluded = dr_CCC["IsTaxIncluded"].ToString().ToLower();
                                }
                                if (invalidType != string.Empty)
                                {
                                    if (isIgnoreAll != true)
                                    {
                                        string message = "This IsTaxIncluded (" + dr_CCC["IsTaxIncluded"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (result3.ToString() == "Cancel")
                                            continue;
                                        else if (result3.ToString() == "No")
                                        {


                                            return null;
                                        }
                                        else if (result3.ToString() == "Ignore")
                                        {
                                            cccEntry.IsTaxIncluded = dr_CCC["IsTaxIncluded"].ToString().ToLower();
                                        }
                                        else if (result3.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            cccEntry.IsTaxIncluded = dr_CCC["IsTaxIncluded"].ToString().ToLower();
                                        }
                                    }
                                    else
                                    {
                                        cccEntry.IsTaxIncluded = dr_CCC["IsTaxIncluded"].ToString().ToLower();
                                    }
                                }
                            }

                        }
                        if (dt.Columns.Contains("SalesTaxCodeFullName") && dr_CCC["SalesTaxCodeFullName"].ToString() != string.Empty)
                        {
                            string fullName = dr_CCC["SalesTaxCodeFullName"].ToString();
                            if (fullName.Length > QBLengthConstants.TAXCODE3)
                            {
                                if (isIgnoreAll != true)
                                {
                                    string message = "This Sales Tax Code Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (result3.ToString() == "Cancel")
                                        continue;
                                    else if (result3.ToString() == "No")
                                    {


                                        return null;
                                    }
                                    else if (result3.ToString() == "Ignore")
                                    {
                                        cccEntry.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["SalesTaxCodeFullName"].ToString());
                                        if (cccEntry.SalesTaxCodeRef.FullName == null)
                                        {
                                            cccEntry.SalesTaxCodeRef.FullName = null;
                                        }
                                        else
                                        {
                                            cccEntry.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["SalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                        }
                                    }
                                    else if (result3.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        cccEntry.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["SalesTaxCodeFullName"].ToString());
                                        if (cccEntry.SalesTaxCodeRef.FullName == null)
                                        {
                                            cccEntry.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    cccEntry.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["SalesTaxCodeFullName"].ToString());
                                    if (cccEntry.SalesTaxCodeRef.FullName == null)
                                    {
                                        cccEntry.SalesTaxCodeRef.FullName = null;
                                    }
                                }
                            }//If Ignore

                            else
                            {
                                cccEntry.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["SalesTaxCodeFullName"].ToString());
                                if (cccEntry.SalesTaxCodeRef.FullName == null)
                                {
                                    cccEntry.SalesTaxCodeRef.FullName = null;
                                }
                            }
                        }
                        if (dt.Columns.Contains("ExchangeRate") && dr_CCC["ExchangeRate"].ToString() != string.Empty)
                        {
                            decimal ratecheck = 0;
                            if (!decimal.TryParse(dr_CCC["ExchangeRate"].ToString(), out ratecheck))
                            {
                                if (isIgnoreAll != true)
                                {
                                    string message = "This ExchangeRate ( " + dr_CCC["ExchangeRate"].ToString() + ") is not valid .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (result3.ToString() == "Cancel")
                                        continue;
                                    else if (result3.ToString() == "No")
                                    {


                                        return null;
                                    }
                                    else if (result3.ToString() == "Ignore")
                                    {
                                        cccEntry.ExchangeRate = dr_CCC["ExchangeRate"].ToString();
                                    }
                                    else if (result3.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        cccEntry.ExchangeRate = dr_CCC["ExchangeRate"].ToString();
                                    }
                                }
                                else
                                {
                                    cccEntry.ExchangeRate = dr_CCC["ExchangeRate"].ToString();

                                }
                            }//If Ignore 
                            else
                            {
                                cccEntry.ExchangeRate = String.Format("{0:00000000.000000}", Convert.ToDouble(dr_CCC["ExchangeRate"].ToString()));
                            }
                        }

                        #endregion

                        #region Fileds of CreditCardCharge expense lineadd

                        CreditModule.ExpenseLineAdd exp_Add = new CreditModule.ExpenseLineAdd();
                        if (defaultSettings == null)
                        {
                            CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return null;
                        }
                        string expSalesRate = string.Empty;
                        string expTaxCode = string.Empty;
                        if (defaultSettings.GrossToNet == "1")
                        {
                            if (dt.Columns.Contains("ExpenseSalesTaxCodeFullName") && dr_CCC["ExpenseSalesTaxCodeFullName"].ToString() != string.Empty)
                            {
                                string purchasetaxcode = dr_CCC["ExpenseSalesTaxCodeFullName"].ToString();
                                expTaxCode = QBCommonUtilities.GetItemPurchaseTaxFullName(QBFileName, purchasetaxcode);
                                expSalesRate = QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, expTaxCode);
                            }
                        }
                        if (dt.Columns.Contains("ExpenseAccountFullName") && dr_CCC["ExpenseAccountFullName"].ToString() != string.Empty)
                        {
                            string fullName = dr_CCC["ExpenseAccountFullName"].ToString();
                            if (fullName.Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                            {
                                if (isIgnoreAll != true)
                                {
                                    string message = "This ExpenseAccount Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (result3.ToString() == "Cancel")
                                        continue;
                                    else if (result3.ToString() == "No")
                                    {


                                        return null;
                                    }
                                    else if (result3.ToString() == "Ignore")
                                    {
                                        exp_Add.AccountRef = new AccountRef(dr_CCC["ExpenseAccountFullName"].ToString());
                                        if (exp_Add.AccountRef.FullName == null)
                                        {
                                            exp_Add.AccountRef.FullName = null;
                                        }
                                        else
                                        {
                                            exp_Add.AccountRef = new AccountRef(dr_CCC["ExpenseAccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000));
                                        }
                                    }
                                    else if (result3.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        exp_Add.AccountRef = new AccountRef(dr_CCC["ExpenseAccountFullName"].ToString());
                                        if (exp_Add.AccountRef.FullName == null)
                                        {
                                            exp_Add.AccountRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    exp_Add.AccountRef = new AccountRef(dr_CCC["ExpenseAccountFullName"].ToString());
                                    if (exp_Add.AccountRef.FullName == null)
                                    {
                                        exp_Add.AccountRef.FullName = null;
                                    }
                                }
                            }//If Ignore
                            else
                            {
                                exp_Add.AccountRef = new AccountRef(dr_CCC["ExpenseAccountFullName"].ToString());
                                if (exp_Add.AccountRef.FullName == null)
                                {
                                    exp_Add.AccountRef.FullName = null;
                                }
                            }

                        }
                        if (dt.Columns.Contains("ExpenseAmount") && dr_CCC["ExpenseAmount"].ToString() != string.Empty)
                        {
                            decimal amtcheck = 0;
                            if (!decimal.TryParse(dr_CCC["ExpenseAmount"].ToString(), out amtcheck))
                            {
                                if (isIgnoreAll != true)
                                {
                                    string message = "This ExpenseAmount ( " + dr_CCC["ExpenseAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (result3.ToString() == "Cancel")
                                        continue;
                                    else if (result3.ToString() == "No")
                                    {


                                        return null;
                                    }
                                    else if (result3.ToString() == "Ignore")
                                    {
                                        string amount = dr_CCC["ExpenseAmount"].ToString();
                                        exp_Add.Amount = amount;
                                    }
                                    else if (result3.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string amount = dr_CCC["ExpenseAmount"].ToString();
                                        exp_Add.Amount = amount;
                                    }
                                }
                                else
                                {

                                    string amount = dr_CCC["ExpenseAmount"].ToString();
                                    exp_Add.Amount = amount;

                                }
                            }//If Ignore
                            else
                            {
                                if (defaultSettings.GrossToNet == "1")
                                {
                                    if (expSalesRate != string.Empty && cccEntry.IsTaxIncluded != null && cccEntry.IsTaxIncluded != string.Empty)
                                    {
                                        if (cccEntry.IsTaxIncluded == "true" || cccEntry.IsTaxIncluded == "1")
                                        {
                                            decimal withouttaxamt = Convert.ToDecimal(dr_CCC["ExpenseAmount"].ToString());
                                            if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                            {
                                                decimal salesrate = Convert.ToDecimal(expSalesRate);
                                                amtcheck = (withouttaxamt / (1 + salesrate / 100));

                                            }
                                            exp_Add.Amount = String.Format("{0:000000.00}", amtcheck);
                                        }
                                    }
                                    if (exp_Add.Amount == null)
                                    {
                                        exp_Add.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr_CCC["ExpenseAmount"].ToString()));
                                    }
                                }
                                else
                                {
                                    exp_Add.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr_CCC["ExpenseAmount"].ToString()));
                                }

                            }
                        }
                        if (dt.Columns.Contains("ExpenseMemo") && dr_CCC["ExpenseMemo"].ToString() != string.Empty)
                        {
                            if (dr_CCC["ExpenseMemo"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                            {
                                if (isIgnoreAll != true)
                                {
                                    string message = "This ExpenseMemo ( " + dr_CCC["ExpenseMemo"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (result3.ToString() == "Cancel")
                                        continue;
                                    else if (result3.ToString() == "No")
                                    {


                                        return null;
                                    }
                                    else if (result3.ToString() == "Ignore")
                                    {
                                        string memo = dr_CCC["ExpenseMemo"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                        exp_Add.Memo = memo;
                                    }
                                    else if (result3.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string memo = dr_CCC["ExpenseMemo"].ToString();
                                        exp_Add.Memo = memo;
                                    }
                                }
                                else
                                {
                                    string memo = dr_CCC["ExpenseMemo"].ToString();
                                    exp_Add.Memo = memo;

                                }
                            }//If Ignore
                            else
                            {
                                string memo = dr_CCC["ExpenseMemo"].ToString();
                                exp_Add.Memo = memo;

                            }
                        }
                        if (dt.Columns.Contains("ExpenseCustomerFullName") && dr_CCC["ExpenseCustomerFullName"].ToString() != string.Empty)
                        {
                            string fullName = dr_CCC["ExpenseCustomerFullName"].ToString();
                            if (fullName.Length > 1000)
                            {
                                if (isIgnoreAll != true)
                                {
                                    string message = "This ExpenseCustomer fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (result3.ToString() == "Cancel")
                                        continue;
                                    else if (result3.ToString() == "No")
                                    {


                                        return null;
                                    }
                                    else if (result3.ToString() == "Ignore")
                                    {
                                        exp_Add.CustomerRef = new CustomerRef(dr_CCC["ExpenseCustomerFullName"].ToString());
                                        if (exp_Add.CustomerRef.FullName == null)
                                        {
                                            exp_Add.CustomerRef.FullName = null;
                                        }
                                        else
                                        {
                                            exp_Add.CustomerRef = new CustomerRef(dr_CCC["ExpenseCustomerFullName"].ToString().Substring(0, 1000));
                                        }
                                    }
                                    else if (result3.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        exp_Add.CustomerRef = new CustomerRef(dr_CCC["ExpenseCustomerFullName"].ToString());
                                        if (exp_Add.CustomerRef.FullName == null)
                                        {
                                            exp_Add.CustomerRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    exp_Add.CustomerRef = new CustomerRef(dr_CCC["ExpenseCustomerFullName"].ToString());
                                    if (exp_Add.CustomerRef.FullName == null)
                                    {
                                        exp_Add.CustomerRef.FullName = null;
                                    }
                                }
                            }//If Ignore
                            else
                            {
                                exp_Add.CustomerRef = new CustomerRef(dr_CCC["ExpenseCustomerFullName"].ToString());
                                if (exp_Add.CustomerRef.FullName == null)
                                {
                                    exp_Add.CustomerRef.FullName = null;
                                }
                            }
                        }
                        if (dt.Columns.Contains("ExpenseClassFullName") && dr_CCC["ExpenseClassFullName"].ToString() != string.Empty)
                        {
                            if (dr_CCC["ExpenseClassFullName"].ToString().Length > 1000)
                            {
                                if (isIgnoreAll != true)
                                {
                                    string message = "This ExpenseClass name (" + dr_CCC["ExpenseClassFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);

                                    if (result.ToString() == "Cancel")
                                        continue;

                                    else if (result.ToString() == "No")
                                    {


                                        return null;
                                    }
                                    else if (result.ToString() == "Ignore")
                                    {
                                        exp_Add.ClassRef = new ClassRef(dr_CCC["ExpenseClassFullName"].ToString());
                                        if (exp_Add.ClassRef.FullName == null)
                                        {
                                            exp_Add.ClassRef.FullName = null;
                                        }
                                        else
                                        {
                                            exp_Add.ClassRef = new ClassRef(dr_CCC["ExpenseClassFullName"].ToString().Substring(0, 1000));
                                        }
                                    }
                                    else if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        exp_Add.ClassRef = new ClassRef(dr_CCC["ExpenseClassFullName"].ToString());
                                        if (exp_Add.ClassRef.FullName == null)
                                        {
                                            exp_Add.ClassRef.FullName = null;
                                        }
                                    }
                                }
                            }//If Ignore
                            else
                            {
                                exp_Add.ClassRef = new ClassRef(dr_CCC["ExpenseClassFullName"].ToString());
                                if (exp_Add.ClassRef.FullName == null)
                                {
                                    exp_Add.ClassRef.FullName = null;
                                }
                            }
                        }
                        if (dt.Columns.Contains("ExpenseSalesTaxCodeFullName") && dr_CCC["ExpenseSalesTaxCodeFullName"].ToString() != string.Empty)
                        {
                            string fullName = dr_CCC["ExpenseSalesTaxCodeFullName"].ToString();
                            if (fullName.Length > QBLengthConstants.TAXCODE3)
                            {
                                if (isIgnoreAll != true)
                                {
                                    string message = "This Expense Sales Tax Code Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (result3.ToString() == "Cancel")
                                        continue;
                                    else if (result3.ToString() == "No")
                                    {


                                        return null;
                                    }
                                    else if (result3.ToString() == "Ignore")
                                    {
                                        exp_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ExpenseSalesTaxCodeFullName"].ToString());
                                        if (exp_Add.SalesTaxCodeRef.FullName == null)
                                        {
                                            exp_Add.SalesTaxCodeRef.FullName = null;
                                        }
                                        else
                                        {
                                            exp_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ExpenseSalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                        }
                                    }
                                    else if (result3.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        exp_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ExpenseSalesTaxCodeFullName"].ToString());
                                        if (exp_Add.SalesTaxCodeRef.FullName == null)
                                        {
                                            exp_Add.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    exp_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ExpenseSalesTaxCodeFullName"].ToString());
                                    if (exp_Add.SalesTaxCodeRef.FullName == null)
                                    {
                                        exp_Add.SalesTaxCodeRef.FullName = null;
                                    }
                                }
                            }//If Ignore
                            else
                            {
                                exp_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ExpenseSalesTaxCodeFullName"].ToString());
                                if (exp_Add.SalesTaxCodeRef.FullName == null)
                                {
                                    exp_Add.SalesTaxCodeRef.FullName = null;
                                }
                            }
                        }
                        if (dt.Columns.Contains("ExpenseBillableStatus") && dr_CCC["ExpenseBillableStatus"].ToString() != string.Empty)
                        {
                            try
                            {
                                exp_Add.BillableStatus = System.Convert.ToString((EDI.Constant.BillableStatus)Enum.Parse(typeof(EDI.Constant.BillableStatus), dr_CCC["ExpenseBillableStatus"].ToString(), true));
                            }
                            catch
                            {
                                exp_Add.BillableStatus = dr_CCC["ExpenseBillableStatus"].ToString();

                            }

                        }


                        if (exp_Add.AccountRef != null || exp_Add.Amount != null || exp_Add.BillableStatus != null || exp_Add.ClassRef != null || exp_Add.CustomerRef != null || exp_Add.Memo != null || exp_Add.SalesTaxCodeRef != null)
                        {
                            cccEntry.ExpenseLineAdd.Add(exp_Add);
                        }
                        #endregion

                        #region Fileds of CreditCardCharge item lineadd
                        CreditModule.ItemLineAdd item_Add = new CreditModule.ItemLineAdd();
                        if (defaultSettings == null)
                        {
                            CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return null;
                        }
                        expSalesRate = string.Empty;
                        expTaxCode = string.Empty;
                        if (defaultSettings.GrossToNet == "1")
                        {
                            if (dt.Columns.Contains("ItemSalesTaxCodeFullName") && dr_CCC["ItemSalesTaxCodeFullName"].ToString() != string.Empty)
                            {
                                string purchasetaxcode = dr_CCC["ItemSalesTaxCodeFullName"].ToString();
                                expTaxCode = QBCommonUtilities.GetItemPurchaseTaxFullName(QBFileName, purchasetaxcode);
                                expSalesRate = QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, expTaxCode);

                            }
                        }

                        if (dt.Columns.Contains("ItemFullName") && dr_CCC["ItemFullName"].ToString() != string.Empty)
                        {
                            item_Add.ItemRef = new ItemRef(dr_CCC["ItemFullName"].ToString());
                            if (item_Add.ItemRef.FullName == null)
                            {
                                item_Add.ItemRef.FullName = null;
                            }
                        }
                        if (dt.Columns.Contains("Description") && dr_CCC["Description"].ToString() != string.Empty)
                        {
                            if (dr_CCC["Description"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                            {
                                if (isIgnoreAll != true)
                                {
                                    string message = "This Description ( " + dr_CCC["Description"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (result3.ToString() == "Cancel")
                                        continue;
                                    else if (result3.ToString() == "No")
                                    {


                                        return null;
                                    }
                                    else if (result3.ToString() == "Ignore")
                                    {
                                        string desc = dr_CCC["Description"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                        item_Add.Desc = desc;
                                    }
                                    else if (result3.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string desc = dr_CCC["Description"].ToString();
                                        item_Add.Desc = desc;
                                    }
                                }
                                else
                                {
                                    string desc = dr_CCC["Description"].ToString();
                                    item_Add.Desc = desc;
                                }
                            }//If Ignore
                            else
                            {
                                string desc = dr_CCC["Description"].ToString();
                                item_Add.Desc = desc;
                            }
                        }
                        if (dt.Columns.Contains("Quantity") && dr_CCC["Quantity"].ToString() != string.Empty)
                        {
                            string quantity = dr_CCC["Quantity"].ToString();
                            item_Add.Quantity = quantity;
                        }
                        if (dt.Columns.Contains("UnitOfMeasure") && dr_CCC["UnitOfMeasure"].ToString() != string.Empty)
                        {
                            if (dr_CCC["UnitOfMeasure"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (isIgnoreAll != true)
                                {
                                    string message = "This UnitOfMeasure ( " + dr_CCC["UnitOfMeasure"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (result3.ToString() == "Cancel")
                                        continue;
                                    else if (result3.ToString() == "No")
                                    {


                                        return null;
                                    }
                                    else if (result3.ToString() == "Ignore")
                                    {
                                        string uom = dr_CCC["UnitOfMeasure"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                        item_Add.UnitOfMeasure = uom;
                                    }
                                    else if (result3.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string uom = dr_CCC["UnitOfMeasure"].ToString();
                                        item_Add.UnitOfMeasure = uom;
                                    }
                                }
                                else
                                {
                                    string uom = dr_CCC["UnitOfMeasure"].ToString();
                                    item_Add.UnitOfMeasure = uom;
                                }
                            }//If Ignore
                            else
                            {
                                string uom = dr_CCC["UnitOfMeasure"].ToString();
                                item_Add.UnitOfMeasure = uom;
                            }
                        }
                        if (dt.Columns.Contains("Cost") && dr_CCC["Cost"].ToString() != string.Empty)
                        {
                            decimal costcheck = 0;
                            if (!decimal.TryParse(dr_CCC["Cost"].ToString(), out costcheck))
                            {
                                if (isIgnoreAll != true)
                                {
                                    string message = "This Cost ( " + dr_CCC["Cost"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (result3.ToString() == "Cancel")
                                        continue;
                                    else if (result3.ToString() == "No")
                                    {


                                        return null;
                                    }
                                    else if (result3.ToString() == "Ignore")
                                    {
                                        string cost = dr_CCC["Cost"].ToString();
                                        item_Add.Cost = cost;
                                    }
                                    else if (result3.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string cost = dr_CCC["Cost"].ToString();
                                        item_Add.Cost = cost;
                                    }
                                }
                                else
                                {
                                    string cost = dr_CCC["Cost"].ToString();
                                    item_Add.Cost = cost;
                                }
                            }//If Ignore
                            else
                            {
                                if (defaultSettings.GrossToNet == "1")
                                {
                                    if (expSalesRate != string.Empty && cccEntry.IsTaxIncluded != null && cccEntry.IsTaxIncluded != string.Empty)
                                    {
                                        if (cccEntry.IsTaxIncluded == "true" || cccEntry.IsTaxIncluded == "1")
                                        {
                                            decimal withouttaxcost = Convert.ToDecimal(dr_CCC["Cost"].ToString());
                                            if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                            {

                                                decimal salesrate = Convert.ToDecimal(expSalesRate);
                                                costcheck = (withouttaxcost / (1 + salesrate / 100));

                                            }
                                            item_Add.Cost = Convert.ToString(System.Math.Round(costcheck, 5));
                                        }
                                    }
                                    if (item_Add.Cost == null)
                                    {
                                        item_Add.Cost = String.Format("{0:000000.00}", Convert.ToDouble(dr_CCC["Cost"].ToString()));
                                    }
                                }
                                else
                                {
                                    item_Add.Cost = String.Format("{0:000000.00}", Convert.ToDouble(dr_CCC["Cost"].ToString()));
                                }
                            }
                        }
                        if (dt.Columns.Contains("ItemAmount") && dr_CCC["ItemAmount"].ToString() != string.Empty)
                        {
                            decimal amtcheck = 0;
                            if (!decimal.TryParse(dr_CCC["ItemAmount"].ToString(), out amtcheck))
                            {
                                if (isIgnoreAll != true)
                                {
                                    string message = "This ItemAmount ( " + dr_CCC["ItemAmount"].ToString() + " ) is not valid .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (result3.ToString() == "Cancel")
                                        continue;
                                    else if (result3.ToString() == "No")
                                    {


                                        return null;
                                    }
                                    else if (result3.ToString() == "Ignore")
                                    {
                                        string amount = dr_CCC["ItemAmount"].ToString();
                                        item_Add.Amount = amount;
                                    }
                                    else if (result3.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string amount = dr_CCC["ItemAmount"].ToString();
                                        item_Add.Amount = amount;
                                    }
                                }
                                else
                                {

                                    string amount = dr_CCC["ItemAmount"].ToString();
                                    item_Add.Amount = amount;

                                }
                            }//If Ignore
                            else
                            {
                                if (defaultSettings.GrossToNet == "1")
                                {
                                    if (expSalesRate != string.Empty && cccEntry.IsTaxIncluded != null && cccEntry.IsTaxIncluded != string.Empty)
                                    {
                                        if (cccEntry.IsTaxIncluded == "true" || cccEntry.IsTaxIncluded == "1")
                                        {
                                            decimal withouttaxamt = Convert.ToDecimal(dr_CCC["ItemAmount"].ToString());
                                            if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                            {

                                                decimal salesrate = Convert.ToDecimal(expSalesRate);
                                                amtcheck = (withouttaxamt / (1 + salesrate / 100));

                                            }
                                            item_Add.Amount = String.Format("{0:000000.00}", amtcheck);
                                        }
                                    }
                                    if (item_Add.Amount == null)
                                    {
                                        item_Add.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr_CCC["ItemAmount"].ToString()));
                                    }
                                }
                                else
                                {
                                    item_Add.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr_CCC["ItemAmount"].ToString()));
                                }

                            }
                        }
                        if (dt.Columns.Contains("ItemCustomerFullName") && dr_CCC["ItemCustomerFullName"].ToString() != string.Empty)
                        {
                            string fullName = dr_CCC["ItemCustomerFullName"].ToString();
                            if (fullName.Length > 1000)
                            {
                                if (isIgnoreAll != true)
                                {
                                    string message = "This Item Customer fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (result3.ToString() == "Cancel")
                                        continue;
                                    else if (result3.ToString() == "No")
                                    {


                                        return null;
                                    }
                                    else if (result3.ToString() == "Ignore")
                                    {
                                        item_Add.CustomerRef = new CustomerRef(dr_CCC["ItemCustomerFullName"].ToString());
                                        if (item_Add.CustomerRef.FullName == null)
                                        {
                                            item_Add.CustomerRef.FullName = null;
                                        }
                                        else
                                        {
                                            item_Add.CustomerRef = new CustomerRef(dr_CCC["ItemCustomerFullName"].ToString().Substring(0, 1000));
                                        }
                                    }
                                    else if (result3.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        item_Add.CustomerRef = new CustomerRef(dr_CCC["ItemCustomerFullName"].ToString());
                                        if (item_Add.CustomerRef.FullName == null)
                                        {
                                            item_Add.CustomerRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    item_Add.CustomerRef = new CustomerRef(dr_CCC["ItemCustomerFullName"].ToString());
                                    if (item_Add.CustomerRef.FullName == null)
                                    {
                                        item_Add.CustomerRef.FullName = null;
                                    }
                                }
                            }//If Ignore
                            else
                            {
                                item_Add.CustomerRef = new CustomerRef(dr_CCC["ItemCustomerFullName"].ToString());
                                if (item_Add.CustomerRef.FullName == null)
                                {
                                    item_Add.CustomerRef.FullName = null;
                                }
                            }
                        }
                        if (dt.Columns.Contains("ItemClassFullName") && dr_CCC["ItemClassFullName"].ToString() != string.Empty)
                        {
                            if (dr_CCC["ItemClassFullName"].ToString().Length > 1000)
                            {
                                if (isIgnoreAll != true)
                                {
                                    string message = "This Item Class name (" + dr_CCC["ItemClassFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);

                                    if (result.ToString() == "Cancel")
                                        continue;

                                    else if (result.ToString() == "No")
                                    {

                                        return null;
                                    }
                                    else if (result.ToString() == "Ignore")
                                    {

                                        item_Add.ClassRef = new ClassRef(dr_CCC["ItemClassFullName"].ToString());
                                        if (item_Add.ClassRef.FullName == null)
                                        {
                                            item_Add.ClassRef.FullName = null;
                                        }
                                        else
                                        {
                                            item_Add.ClassRef = new ClassRef(dr_CCC["ItemClassFullName"].ToString().Substring(0, 1000));
                                        }

                                    }
                                    else if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        item_Add.ClassRef = new ClassRef(dr_CCC["ItemClassFullName"].ToString());
                                        if (item_Add.ClassRef.FullName == null)
                                        {
                                            item_Add.ClassRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    item_Add.ClassRef = new ClassRef(dr_CCC["ItemClassFullName"].ToString());
                                    if (item_Add.ClassRef.FullName == null)
                                    {
                                        item_Add.ClassRef.FullName = null;
                                    }
                                }
                            }//If Ignore
                            else
                            {
                                item_Add.ClassRef = new ClassRef(dr_CCC["ItemClassFullName"].ToString());
                                if (item_Add.ClassRef.FullName == null)
                                {
                                    item_Add.ClassRef.FullName = null;
                                }
                            }
                        }
                        if (dt.Columns.Contains("ItemSalesTaxCodeFullName") && dr_CCC["ItemSalesTaxCodeFullName"].ToString() != string.Empty)
                        {
                            string fullName = dr_CCC["ItemSalesTaxCodeFullName"].ToString();
                            if (fullName.Length > QBLengthConstants.TAXCODE3)
                            {
                                if (isIgnoreAll != true)
                                {
                                    string message = "This Item Sales Tax Code Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (result3.ToString() == "Cancel")
                                        continue;
                                    else if (result3.ToString() == "No")
                                    {


                                        return null;
                                    }
                                    else if (result3.ToString() == "Ignore")
                                    {
                                        item_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ItemSalesTaxCodeFullName"].ToString());
                                        if (item_Add.SalesTaxCodeRef.FullName == null)
                                        {
                                            item_Add.SalesTaxCodeRef.FullName = null;
                                        }
                                        else
                                        {
                                            item_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ItemSalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                        }
                                    }
                                    else if (result3.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        item_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ItemSalesTaxCodeFullName"].ToString());
                                        if (item_Add.SalesTaxCodeRef.FullName == null)
                                        {
                                            item_Add.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    item_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ItemSalesTaxCodeFullName"].ToString());
                                    if (item_Add.SalesTaxCodeRef.FullName == null)
                                    {
                                        item_Add.SalesTaxCodeRef.FullName = null;
                                    }
                                }
                            }//If Ignore
                            else
                            {
                                item_Add.SalesTaxCodeRef = new SalesTaxCodeRef(dr_CCC["ItemSalesTaxCodeFullName"].ToString());
                                if (item_Add.SalesTaxCodeRef.FullName == null)
                                {
                                    item_Add.SalesTaxCodeRef.FullName = null;
                                }
                            }
                        }
                        if (dt.Columns.Contains("ItemBillableStatus") && dr_CCC["ItemBillableStatus"].ToString() != string.Empty)
                        {
                            try
                            {
                                item_Add.BillableStatus = System.Convert.ToString((EDI.Constant.BillableStatus)Enum.Parse(typeof(EDI.Constant.BillableStatus), dr_CCC["ItemBillableStatus"].ToString(), true));
                            }
                            catch
                            {
                                item_Add.BillableStatus = dr_CCC["ItemBillableStatus"].ToString();

                            }
                        }
                        if (dt.Columns.Contains("OverrideItemAccountFullName") && dr_CCC["OverrideItemAccountFullName"].ToString() != string.Empty)
                        {
                            string fullName = dr_CCC["OverrideItemAccountFullName"].ToString();
                            if (fullName.Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                            {
                                if (isIgnoreAll != true)
                                {
                                    string message = "This OverrideItemAccount Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (result3.ToString() == "Cancel")
                                        continue;
                                    else if (result3.ToString() == "No")
                                    {


                                        return null;
                                    }
                                    else if (result3.ToString() == "Ignore")
                                    {
                                        item_Add.OverrideItemAccountRef = new OverrideItemAccountRef(dr_CCC["OverrideItemAccountFullName"].ToString());
                                        if (item_Add.OverrideItemAccountRef.FullName == null)
                                        {
                                            item_Add.OverrideItemAccountRef.FullName = null;
                                        }
                                        else
                                        {
                                            item_Add.OverrideItemAccountRef = new OverrideItemAccountRef(dr_CCC["OverrideItemAccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000));
                                        }
                                    }
                                    else if (result3.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        item_Add.OverrideItemAccountRef = new OverrideItemAccountRef(dr_CCC["OverrideItemAccountFullName"].ToString());
                                        if (item_Add.OverrideItemAccountRef.FullName == null)
                                        {
                                            item_Add.OverrideItemAccountRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    item_Add.OverrideItemAccountRef = new OverrideItemAccountRef(dr_CCC["OverrideItemAccountFullName"].ToString());
                                    if (item_Add.OverrideItemAccountRef.FullName == null)
                                    {
                                        item_Add.OverrideItemAccountRef.FullName = null;
                                    }
                                }
                            }//If Ignore
                            else
                            {
                                item_Add.OverrideItemAccountRef = new OverrideItemAccountRef(dr_CCC["OverrideItemAccountFullName"].ToString());
                                if (item_Add.OverrideItemAccountRef.FullName == null)
                                {
                                    item_Add.OverrideItemAccountRef.FullName = null;
                                }
                            }
                        }
                        if (item_Add.Amount != null || item_Add.BillableStatus != null || item_Add.ClassRef != null || item_Add.Cost != null || item_Add.CustomerRef != null || item_Add.Desc != null || item_Add.ItemRef != null || item_Add.Quantity != null || item_Add.SalesTaxCodeRef != null || item_Add.UnitOfMeasure != null)
                        {
                            cccEntry.ItemLineAdd.Add(item_Add);
                        }
                        #endregion
                        creditCardChargeEntryCollections.Add(cccEntry);
                    }
                }
                else { return null; }
            }
            // Second pass: runs only after every row was validated, so the names it sees already
            // passed the prompts. It works from the raw row values, including rows that were
            // skipped with Cancel.
            foreach (DataRow dr_CCC in dt.Rows)
            {
                #region CustomerCode

                if (backgroundWorkerImportInventoryDataProcessor.CancellationPending != true)
                {
                    // The payee is always looked up and created as a vendor, whatever kind of name
                    // it is.
                    if (dt.Columns.Contains("PayeeEntityFullName") && dr_CCC["PayeeEntityFullName"].ToString() != string.Empty)
                    {
                        string qbQueryInvoice = string.Empty;
                        #region qbxml Query to Check existing record in Vendor

                        XmlDocument inputXmlDocInvQry = new XmlDocument();
                        inputXmlDocInvQry.AppendChild(inputXmlDocInvQry.CreateXmlDeclaration("1.0", null, null));
                        inputXmlDocInvQry.AppendChild(inputXmlDocInvQry.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

                        XmlElement qbXML = inputXmlDocInvQry.CreateElement("QBXML");
                        inputXmlDocInvQry.AppendChild(qbXML);
                        XmlElement qbXMLMsgsRq = inputXmlDocInvQry.CreateElement("QBXMLMsgsRq");
                        qbXML.AppendChild(qbXMLMsgsRq);
                        // stopOnError makes the session stop at the first failing request in the
                        // message set. Each message here holds one request.
                        qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
                        XmlElement CreditCardQueryRq = inputXmlDocInvQry.CreateElement("VendorQueryRq");
                        qbXMLMsgsRq.AppendChild(CreditCardQueryRq);
                        CreditCardQueryRq.SetAttribute("requestID", "1");


                        XmlElement FullName = inputXmlDocInvQry.CreateElement("FullName");
                        FullName.InnerText = dr_CCC["PayeeEntityFullName"].ToString();
                        CreditCardQueryRq.AppendChild(FullName);

                        qbQueryInvoice = inputXmlDocInvQry.OuterXml;

                        string resp = string.Empty;
                        #endregion
                        try
                        {
                            if (CommonUtilities.GetInstance().QBRequestProcessor != null)
                            {
                                // Without a request processor, resp stays empty and no vendor is
                                // created.
                                resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXmlDocInvQry.OuterXml);
                            }
                        }
                        catch (Exception ex)
                        {
                            CommonUtilities.WriteErrorLog(ex.Message);
                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                        }

                        finally
                        {
                            // This runs even after an exception is logged. An empty response skips
                            // the add.
                            if (resp != string.Empty)
                            {
                                XmlDocument responseXmlDoc = new XmlDocument();
                                responseXmlDoc.LoadXml(resp);
                                string strStatusSeverity = string.Empty;
                                // When several query responses exist, the severity of the last one
                                // is used.
                                foreach (XmlNode QbXmlNodeExch in responseXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/VendorQueryRs"))
                                {
                                    strStatusSeverity = QbXmlNodeExch.Attributes["statusSeverity"].Value.ToString();
                                }
                                responseXmlDoc.RemoveAll();
                                // An Error or Warn status on the query is treated as "vendor not
                                // found", and an add is attempted.
                                if (strStatusSeverity == "Error" || strStatusSeverity == "Warn")
                                {
                                    XmlDocument inputXmlDoc = new XmlDocument();
                                    inputXmlDoc.AppendChild(inputXmlDoc.CreateXmlDeclaration("1.0", null, null));
                                    inputXmlDoc.AppendChild(inputXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

                                    XmlElement QBXML = inputXmlDoc.CreateElement("QBXML");
                                    inputXmlDoc.AppendChild(QBXML);
                                    XmlElement QBXMLMsgsRq = inputXmlDoc.CreateElement("QBXMLMsgsRq");
                                    QBXML.AppendChild(QBXMLMsgsRq);
                                    QBXMLMsgsRq.SetAttribute("onError", "stopOnError");
                                    XmlElement CreditCardAddRq = inputXmlDoc.CreateElement("VendorAddRq");
                                    QBXMLMsgsRq.AppendChild(CreditCardAddRq);
                                    CreditCardAddRq.SetAttribute("requestID", "1");

                                    XmlElement CreditCardAdd = inputXmlDoc.CreateElement("VendorAdd");
                                    CreditCardAddRq.AppendChild(CreditCardAdd);

                                    XmlElement Name = inputXmlDoc.CreateElement("Name");
                                    Name.InnerText = dr_CCC["PayeeEntityFullName"].ToString();
                                    CreditCardAdd.AppendChild(Name);

                                    qbQueryInvoice = inputXmlDoc.OuterXml;

                                    string result = string.Empty;
                                    try
                                    {
                                        if (CommonUtilities.GetInstance().QBRequestProcessor != null)
                                        {
                                            result = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXmlDoc.OuterXml);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        CommonUtilities.WriteErrorLog(ex.Message);
                                        CommonUtilities.WriteErrorLog(ex.StackTrace);
                                    }

                                    finally
                                    {
                                        if (result != string.Empty)
                                        {
                                            XmlDocument responseXmlDocInv = new XmlDocument();
                                            responseXmlDocInv.LoadXml(result);
                                            foreach (XmlNode QbXmlNodeExch in responseXmlDocInv.SelectNodes("/QBXML/QBXMLMsgsRs/VendorAddRs"))
                                            {
                                                string strSeverityStatusInv = QbXmlNodeExch.Attributes["statusSeverity"].Value.ToString();
                                                if (strSeverityStatusInv == "Error")
                                                {
                                                    // A failed vendor add is shown and logged, and the
                                                    // import continues.
                                                    string strmessage = "New Vendor(PayeeEntity) could not be created into QuickBooks \n ";
                                                    strmessage = strmessage + QbXmlNodeExch.Attributes["statusMessage"].Value.ToString() + "\n";
                                                    ErrorSummary dlgsummary = new ErrorSummary(strmessage);
                                                    dlgsummary.ShowDialog();
                                                    CommonUtilities.WriteErrorLog(strmessage);

                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }

                    }
                    if (dt.Columns.Contains("ExpenseCustomerFullName") && dr_CCC["ExpenseCustomerFullName"].ToString() != string.Empty)
                    {
                        string accountName = dr_CCC["ExpenseCustomerFullName"].ToString();
                        // A name without ':' fills only slot 0. The other 14 slots stay null and
                        // are skipped by the loop below.
                        string[] accountList = new string[15];
                        if (accountName.Contains(":"))
                        {
                            // A name with ':' is split into its levels, so "A:B" gives "A" and
                            // "B". Each level is checked and created in order, parent first.
                            accountList = accountName.Split(':');
                        }
                        else
                        {
                            accountList[0] = dr_CCC["ExpenseCustomerFullName"].ToString();
                        }
                        for (int i = 0; i < accountList.Length; i++)
                        {
                            int j = 0;
                            int k = 0;
                            if (accountList[i] != null && accountList[i] != string.Empty)
                            {
                                #region Check and add existing customers
                                string qbQueryInvoice = string.Empty;

                                XmlDocument inputXmlDocInvQry = new XmlDocument();
                                inputXmlDocInvQry.AppendChild(inputXmlDocInvQry.CreateXmlDeclaration("1.0", null, null));
                                inputXmlDocInvQry.AppendChild(inputXmlDocInvQry.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

                                XmlElement qbXML = inputXmlDocInvQry.CreateElement("QBXML");
                                inputXmlDocInvQry.AppendChild(qbXML);
                                XmlElement qbXMLMsgsRq = inputXmlDocInvQry.CreateElement("QBXMLMsgsRq");
                                qbXML.AppendChild(qbXMLMsgsRq);
                                qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
                                XmlElement CreditCardQueryRq = inputXmlDocInvQry.CreateElement("CustomerQueryRq");
                                qbXMLMsgsRq.AppendChild(CreditCardQueryRq);
                                CreditCardQueryRq.SetAttribute("requestID", "1");

                                // Levels after the first are queried by their path with a trailing
                                // colon: for "A:B", level 1 queries "A:B:". Empty segments are
                                // dropped from the path.
                                if (i > 0)
                                {
                                    if (accountList[i] != null && accountList[i] != string.Empty)
                                    {
                                        XmlElement FullName = inputXmlDocInvQry.CreateElement("FullName");
                                        k = 0;
                                        for (k = 0; k <= i; k++)
                                        {
                                            // All segments up to i must be non-null, which holds
                                            // for split results.
                                            if (accountList[k].Trim() != string.Empty)
                                                FullName.InnerText = FullName.InnerText + accountList[k].Trim() + ":";
                                        }
                                        if (FullName.InnerText != string.Empty)
                                            CreditCardQueryRq.AppendChild(FullName);
                                    }
                                }
                                else
                                {

                                    XmlElement FullName = inputXmlDocInvQry.CreateElement("FullName");
                                    FullName.InnerText = accountList[i];
                                    CreditCardQueryRq.AppendChild(FullName);
                                }
                                qbQueryInvoice = inputXmlDocInvQry.OuterXml;

                                string resp = string.Empty;
                                try
                                {
                                    if (CommonUtilities.GetInstance().QBRequestProcessor != null)
                                    {
                                        resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXmlDocInvQry.OuterXml);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    CommonUtilities.WriteErrorLog(ex.Message);
                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                }

                                finally
                                {
                                    if (resp != string.Empty)
                                    {
                                        XmlDocument responseXmlDoc = new XmlDocument();
                                        responseXmlDoc.LoadXml(resp);
                                        string strStatusSeverity = string.Empty;
                                        foreach (XmlNode QbXmlNodeExch in responseXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerQueryRs"))
                                        {
                                            strStatusSeverity = QbXmlNodeExch.Attributes["statusSeverity"].Value.ToString();
                                        }
                                        responseXmlDoc.RemoveAll();
                                        if (strStatusSeverity == "Error" || strStatusSeverity == "Warn")
                                        {
                                            XmlDocument inputXmlDoc = new XmlDocument();
                                            inputXmlDoc.AppendChild(inputXmlDoc.CreateXmlDeclaration("1.0", null, null));
                                            inputXmlDoc.AppendChild(inputXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

                                            XmlElement QBXML = inputXmlDoc.CreateElement("QBXML");
                                            inputXmlDoc.AppendChild(QBXML);
                                            XmlElement QBXMLMsgsRq = inputXmlDoc.CreateElement("QBXMLMsgsRq");
                                            QBXML.AppendChild(QBXMLMsgsRq);
                                            QBXMLMsgsRq.SetAttribute("onError", "stopOnError");
                                            XmlElement CreditCardAddRq = inputXmlDoc.CreateElement("CustomerAddRq");
                                            QBXMLMsgsRq.AppendChild(CreditCardAddRq);
                                            CreditCardAddRq.SetAttribute("requestID", "1");


                                            XmlElement CreditCardAdd = inputXmlDoc.CreateElement("CustomerAdd");
                                            CreditCardAddRq.AppendChild(CreditCardAdd);

                                            XmlElement Name = inputXmlDoc.CreateElement("Name");
                                            Name.InnerText = accountList[i];
                                            CreditCardAdd.AppendChild(Name);
                                            // A sub-customer is created with only its own segment
                                            // as Name, and the parent path ("A:" for "A:B") goes
                                            // in ParentRef.
                                            if (i > 0)
                                            {
                                                if (accountList[i] != null && accountList[i] != string.Empty)
                                                {
                                                    XmlElement Pname = inputXmlDoc.CreateElement("FullName");
                                                    j = 0;
                                                    for (j = 0; j <= i - 1; j++)
                                                    {
                                                        if (accountList[j].Trim() != string.Empty)
                                                            Pname.InnerText = Pname.InnerText + accountList[j].Trim() + ":";
                                                    }
                                                    if (Pname.InnerText != string.Empty)
                                                    {
                                                        XmlElement PnameAdd = inputXmlDoc.CreateElement("ParentRef");
                                                        CreditCardAdd.AppendChild(PnameAdd);
                                                        PnameAdd.AppendChild(Pname);
                                                    }
                                                }
                                            }
                                            #region Set Billing and Shipping Addresses :20/12/2010
                                            #region Set BillAddress Fields
                                            // The address block is created when any address column
                                            // exists, even if every value on this row is empty.
                                            if (dt.Columns.Contains("BillAddr1") || dt.Columns.Contains("BillAddr2") || dt.Columns.Contains("BillAddr3") || dt.Columns.Contains("BillAddr4") || dt.Columns.Contains("BillAddr5") ||
                                                dt.Columns.Contains("BillCity") || dt.Columns.Contains("BillState") || dt.Columns.Contains("BillPostalCode") || dt.Columns.Contains("BillCountry") || dt.Columns.Contains("BillNote"))
                                            {

                                                XmlElement BillAddress = inputXmlDoc.CreateElement("BillAddress");
                                                CreditCardAdd.AppendChild(BillAddress);

                                                #region Optional Fields
                                                if (dt.Columns.Contains("BillAddr1") && dr_CCC["BillAddr1"].ToString() != string.Empty)
                                                {
                                                    XmlElement Billaddr1 = inputXmlDoc.CreateElement("Addr1");
                                                    Billaddr1.InnerText = dr_CCC["BillAddr1"].ToString();
                                                    BillAddress.AppendChild(Billaddr1);
                                                }

                                                if (dt.Columns.Contains("BillAddr2") && dr_CCC["BillAddr2"].ToString() != string.Empty)
                                                {
                                                    XmlElement Billaddr2 = inputXmlDoc.CreateElement("Addr2");
                                                    Billaddr2.InnerText = dr_CCC["BillAddr2"].ToString();
                                                    BillAddress.AppendChild(Billaddr2);
                                                }

                                                if (dt.Columns.Contains("BillAddr3") && dr_CCC["BillAddr3"].ToString() != string.Empty)
                                                {
                                                    XmlElement Billaddr3 = inputXmlDoc.CreateElement("Addr3");
                                                    Billaddr3.InnerText = dr_CCC["BillAddr3"].ToString();
                                                    BillAddress.AppendChild(Billaddr3);
                                                }

                                                if (dt.Columns.Contains("BillAddr4") && dr_CCC["BillAddr4"].ToString() != string.Empty)
                                                {
                                                    XmlElement Billaddr4 = inputXmlDoc.CreateElement("Addr4");
                                                    Billaddr4.InnerText = dr_CCC["BillAddr4"].ToString();
                                                    BillAddress.AppendChild(Billaddr4);
                                                }

                                                if (dt.Columns.Contains("BillAddr5") && dr_CCC["BillAddr5"].ToString() != string.Empty)
                                                {
                                                    XmlElement Billaddr5 = inputXmlDoc.CreateElement("Addr5");
                                                    Billaddr5.InnerText = dr_CCC["BillAddr5"].ToString();
                                                    BillAddress.AppendChild(Billaddr5);
                                                }

                                                if (dt.Columns.Contains("BillCity") && dr_CCC["BillCity"].ToString() != string.Empty)
                                                {
                                                    XmlElement BillCity = inputXmlDoc.CreateElement("City");
                                                    BillCity.InnerText = dr_CCC["BillCity"].ToString();
                                                    BillAddress.AppendChild(BillCity);
                                                }

                                                if (dt.Columns.Contains("BillState") && dr_CCC["BillState"].ToString() != string.Empty)
                                                {
                                                    XmlElement BillState = inputXmlDoc.CreateElement("State");
                                                    BillState.InnerText = dr_CCC["BillState"].ToString();
                                                    BillAddress.AppendChild(BillState);
                                                }

                                                if (dt.Columns.Contains("BillPostalCode") && dr_CCC["BillPostalCode"].ToString() != string.Empty)
                                                {
                                                    XmlElement BillPostalCode = inputXmlDoc.CreateElement("PostalCode");
                                                    BillPostalCode.InnerText = dr_CCC["BillPostalCode"].ToString();
                                                    BillAddress.AppendChild(BillPostalCode);
                                                }

                                                if (dt.Columns.Contains("BillCountry") && dr_CCC["BillCountry"].ToString() != string.Empty)
                                                {
                                                    XmlElement BillCountry = inputXmlDoc.CreateElement("Country");
                                                    BillCountry.InnerText = dr_CCC["BillCountry"].ToString();
                                                    BillAddress.AppendChild(BillCountry);
                                                }

                                                if (dt.Columns.Contains("BillNote") && dr_CCC["BillNote"].ToString() != string.Empty)
                                                {
                                                    XmlElement BillNote = inputXmlDoc.CreateElement("Note");
                                                    BillNote.InnerText = dr_CCC["BillNote"].ToString();
                                                    BillAddress.AppendChild(BillNote);
                                                }
                                                #endregion
                                            }
                                            #endregion

                                            #region Set ShipAddress Fields
                                            if (dt.Columns.Contains("ShipAddr1") || dt.Columns.Contains("ShipAddr2") || dt.Columns.Contains("ShipAddr3") || dt.Columns.Contains("ShipAddr4") || dt.Columns.Contains("ShipAddr5") ||
                                                dt.Columns.Contains("ShipCity") || dt.Columns.Contains("ShipState") || dt.Columns.Contains("ShipPostalCode") || dt.Columns.Contains("ShipCountry") || dt.Columns.Contains("ShipNote"))
                                            {

                                                // This ShipAddress element reuses the BillAddress
                                                // variable name, but it holds only Ship* values.
                                                XmlElement BillAddress = inputXmlDoc.CreateElement("ShipAddress");
                                                CreditCardAdd.AppendChild(BillAddress);

                                                #region Optional Fields
                                                if (dt.Columns.Contains("ShipAddr1") && dr_CCC["ShipAddr1"].ToString() != string.Empty)
                                                {
                                                    XmlElement Billaddr1 = inputXmlDoc.CreateElement("Addr1");
                                                    Billaddr1.InnerText = dr_CCC["ShipAddr1"].ToString();
                                                    BillAddress.AppendChild(Billaddr1);
                                                }

                                                if (dt.Columns.Contains("ShipAddr2") && dr_CCC["ShipAddr2"].ToString() != string.Empty)
                                                {
                                                    XmlElement Billaddr2 = inputXmlDoc.CreateElement("Addr2");
                                                    Billaddr2.InnerText = dr_CCC["ShipAddr2"].ToString();
                                                    BillAddress.AppendChild(Billaddr2);
                                                }

                                                if (dt.Columns.Contains("ShipAddr3") && dr_CCC["ShipAddr3"].ToString() != string.Empty)
                                                {
                                                    XmlElement Billaddr3 = inputXmlDoc.CreateElement("Addr3");
                                                    Billaddr3.InnerText = dr_CCC["ShipAddr3"].ToString();
                                                    BillAddress.AppendChild(Billaddr3);
                                                }

                                                if (dt.Columns.Contains("ShipAddr4") && dr_CCC["ShipAddr4"].ToString() != string.Empty)
                                                {
                                                    XmlElement Billaddr4 = inputXmlDoc.CreateElement("Addr4");
                                                    Billaddr4.InnerText = dr_CCC["ShipAddr4"].ToString();
                                                    BillAddress.AppendChild(Billaddr4);
                                                }

                                                if (dt.Columns.Contains("ShipAddr5") && dr_CCC["ShipAddr5"].ToString() != string.Empty)
                                                {
                                                    XmlElement Billaddr5 = inputXmlDoc.CreateElement("Addr5");
                                                    Billaddr5.InnerText = dr_CCC["ShipAddr5"].ToString();
                                                    BillAddress.AppendChild(Billaddr5);
                                                }

                                                if (dt.Columns.Contains("ShipCity") && dr_CCC["ShipCity"].ToString() != string.Empty)
                                                {
                                                    XmlElement BillCity = inputXmlDoc.CreateElement("City");
                                                    BillCity.InnerText = dr_CCC["ShipCity"].ToString();
                                                    BillAddress.AppendChild(BillCity);
                                                }

                                                if (dt.Columns.Contains("ShipState") && dr_CCC["ShipState"].ToString() != string.Empty)
                                                {
                                                    XmlElement BillState = inputXmlDoc.CreateElement("State");
                                                    BillState.InnerText = dr_CCC["ShipState"].ToString();
                                                    BillAddress.AppendChild(BillState);
                                                }

                                                if (dt.Columns.Contains("ShipPostalCode") && dr_CCC["ShipPostalCode"].ToString() != string.Empty)
                                                {
                                                    XmlElement BillPostalCode = inputXmlDoc.CreateElement("PostalCode");
                                                    BillPostalCode.InnerText = dr_CCC["ShipPostalCode"].ToString();
                                                    BillAddress.AppendChild(BillPostalCode);
                                                }

                                                if (dt.Columns.Contains("ShipCountry") && dr_CCC["ShipCountry"].ToString() != string.Empty)
                                                {
                                                    XmlElement BillCountry = inputXmlDoc.CreateElement("Country");
                                                    BillCountry.InnerText = dr_CCC["ShipCountry"].ToString();
                                                    BillAddress.AppendChild(BillCountry);
                                                }

                                                if (dt.Columns.Contains("ShipNote") && dr_CCC["ShipNote"].ToString() != string.Empty)
                                                {
                                                    XmlElement BillNote = inputXmlDoc.CreateElement("Note");
                                                    BillNote.InnerText = dr_CCC["ShipNote"].ToString();
                                                    BillAddress.AppendChild(BillNote);
                                                }
                                                #endregion
                                            }
                                            #endregion
                                            #endregion

                                            qbQueryInvoice = inputXmlDoc.OuterXml;

                                            string result = string.Empty;
                                            try
                                            {
                                                if (CommonUtilities.GetInstance().QBRequestProcessor != null)
                                                {
                                                    result = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXmlDoc.OuterXml);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                CommonUtilities.WriteErrorLog(ex.Message);
                                                CommonUtilities.WriteErrorLog(ex.StackTrace);
                                            }

                                            finally
                                            {
                                                if (result != string.Empty)
                                                {
                                                    XmlDocument responseXmlDocInv = new XmlDocument();
                                                    responseXmlDocInv.LoadXml(result);
                                                    foreach (XmlNode QbXmlNodeExch in responseXmlDocInv.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerAddRs"))
                                                    {
                                                        string strSeverityStatusInv = QbXmlNodeExch.Attributes["statusSeverity"].Value.ToString();
                                                        if (strSeverityStatusInv == "Error")
                                                        {
                                                            string strmessage = "New Customer could not be created into QuickBooks \n ";
                                                            strmessage = strmessage + QbXmlNodeExch.Attributes["statusMessage"].Value.ToString() + "\n";
                                                            ErrorSummary dlgsummary = new ErrorSummary(strmessage);
                                                            dlgsummary.ShowDialog();
                                                            CommonUtilities.WriteErrorLog(strmessage);

                                                        }
                                                    }
                                                }

                                            }
                                        }
                                    }
                                }
                                #endregion Check and add existing customers
                            }

                        }
                    }
                    #endregion
                    #region ItemCode

                    // Unlike the expense customer, the item customer is not split on ':'. The
                    // whole text is queried and created as one top-level name.
                    if (dt.Columns.Contains("ItemCustomerFullName") && dr_CCC["ItemCustomerFullName"].ToString() != string.Empty)
                    {
                        string qbQueryInvoice = string.Empty;
                        #region qbxml Query to Check existing record in Customer

                        XmlDocument inputXmlDocInvQry = new XmlDocument();
                        inputXmlDocInvQry.AppendChild(inputXmlDocInvQry.CreateXmlDeclaration("1.0", null, null));
                        inputXmlDocInvQry.AppendChild(inputXmlDocInvQry.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

                        XmlElement qbXML = inputXmlDocInvQry.CreateElement("QBXML");
                        inputXmlDocInvQry.AppendChild(qbXML);
                        XmlElement qbXMLMsgsRq = inputXmlDocInvQry.CreateElement("QBXMLMsgsRq");
                        qbXML.AppendChild(qbXMLMsgsRq);
                        qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
                        XmlElement CreditCardQueryRq = inputXmlDocInvQry.CreateElement("CustomerQueryRq");
                        qbXMLMsgsRq.AppendChild(CreditCardQueryRq);
                        CreditCardQueryRq.SetAttribute("requestID", "1");

                        XmlElement FullName = inputXmlDocInvQry.CreateElement("FullName");
                        FullName.InnerText = dr_CCC["ItemCustomerFullName"].ToString();
                        CreditCardQueryRq.AppendChild(FullName);


                        qbQueryInvoice = inputXmlDocInvQry.OuterXml;

                        string resp = string.Empty;
                        #endregion
                        try
                        {
                            if (CommonUtilities.GetInstance().QBRequestProcessor != null)
                            {
                                resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXmlDocInvQry.OuterXml);
                            }
                        }
                        catch (Exception ex)
                        {
                            CommonUtilities.WriteErrorLog(ex.Message);
                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                        }

                        finally
                        {
                            if (resp != string.Empty)
                            {
                                XmlDocument responseXmlDoc = new XmlDocument();
                                responseXmlDoc.LoadXml(resp);
                                string strStatusSeverity = string.Empty;
                                foreach (XmlNode QbXmlNodeExch in responseXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerQueryRs"))
                                {
                                    strStatusSeverity = QbXmlNodeExch.Attributes["statusSeverity"].Value.ToString();
                                }
                                responseXmlDoc.RemoveAll();
                                if (strStatusSeverity == "Error" || strStatusSeverity == "Warn")
                                {
                                    XmlDocument inputXmlDoc = new XmlDocument();
                                    inputXmlDoc.AppendChild(inputXmlDoc.CreateXmlDeclaration("1.0", null, null));
                                    inputXmlDoc.AppendChild(inputXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

                                    XmlElement QBXML = inputXmlDoc.CreateElement("QBXML");
                                    inputXmlDoc.AppendChild(QBXML);
                                    XmlElement QBXMLMsgsRq = inputXmlDoc.CreateElement("QBXMLMsgsRq");
                                    QBXML.AppendChild(QBXMLMsgsRq);
                                    QBXMLMsgsRq.SetAttribute("onError", "stopOnError");
                                    XmlElement CreditCardAddRq = inputXmlDoc.CreateElement("CustomerAddRq");
                                    QBXMLMsgsRq.AppendChild(CreditCardAddRq);
                                    CreditCardAddRq.SetAttribute("requestID", "1");


                                    XmlElement CreditCardAdd = inputXmlDoc.CreateElement("CustomerAdd");
                                    CreditCardAddRq.AppendChild(CreditCardAdd);

                                    XmlElement Name = inputXmlDoc.CreateElement("Name");
                                    Name.InnerText = dr_CCC["ItemCustomerFullName"].ToString();
                                    CreditCardAdd.AppendChild(Name);

                                    #region Set Billing and Shipping Addresses :20/12/2010
                                    #region Set BillAddress Fields
                                    if (dt.Columns.Contains("BillAddr1") || dt.Columns.Contains("BillAddr2") || dt.Columns.Contains("BillAddr3") || dt.Columns.Contains("BillAddr4") || dt.Columns.Contains("BillAddr5") ||
                                        dt.Columns.Contains("BillCity") || dt.Columns.Contains("BillState") || dt.Columns.Contains("BillPostalCode") || dt.Columns.Contains("BillCountry") || dt.Columns.Contains("BillNote"))
                                    {

                                        XmlElement BillAddress = inputXmlDoc.CreateElement("BillAddress");
                                        CreditCardAdd.AppendChild(BillAddress);

                                        #region Optional Fields
                                        if (dt.Columns.Contains("BillAddr1") && dr_CCC["BillAddr1"].ToString() != string.Empty)
                                        {
                                            XmlElement Billaddr1 = inputXmlDoc.CreateElement("Addr1");
                                            Billaddr1.InnerText = dr_CCC["BillAddr1"].ToString();
                                            BillAddress.AppendChild(Billaddr1);
                                        }

                                        if (dt.Columns.Contains("BillAddr2") && dr_CCC["BillAddr2"].ToString() != string.Empty)
                                        {
                                            XmlElement Billaddr2 = inputXmlDoc.CreateElement("Addr2");
                                            Billaddr2.InnerText = dr_CCC["BillAddr2"].ToString();
                                            BillAddress.AppendChild(Billaddr2);
                                        }

                                        if (dt.Columns.Contains("BillAddr3") && dr_CCC["BillAddr3"].ToString() != string.Empty)
                                        {
                                            XmlElement Billaddr3 = inputXmlDoc.CreateElement("Addr3");
                                            Billaddr3.InnerText = dr_CCC["BillAddr3"].ToString();
                                            BillAddress.AppendChild(Billaddr3);
                                        }

                                        if (dt.Columns.Contains("BillAddr4") && dr_CCC["BillAddr4"].ToString() != string.Empty)
                                        {
                                            XmlElement Billaddr4 = inputXmlDoc.CreateElement("Addr4");
                                            Billaddr4.InnerText = dr_CCC["BillAddr4"].ToString();
                                            BillAddress.AppendChild(Billaddr4);
                                        }

                                        if (dt.Columns.Contains("BillAddr5") && dr_CCC["BillAddr5"].ToString() != string.Empty)
                                        {
                                            XmlElement Billaddr5 = inputXmlDoc.CreateElement("Addr5");
                                            Billaddr5.InnerText = dr_CCC["BillAddr5"].ToString();
                                            BillAddress.AppendChild(Billaddr5);
                                        }

                                        if (dt.Columns.Contains("BillCity") && dr_CCC["BillCity"].ToString() != string.Empty)
                                        {
                                            XmlElement BillCity = inputXmlDoc.CreateElement("City");
                                            BillCity.InnerText = dr_CCC["BillCity"].ToString();
                                            BillAddress.AppendChild(BillCity);
                                        }

                                        if (dt.Columns.Contains("BillState") && dr_CCC["BillState"].ToString() != string.Empty)
                                        {
                                            XmlElement BillState = inputXmlDoc.CreateElement("State");
                                            BillState.InnerText = dr_CCC["BillState"].ToString();
                                            BillAddress.AppendChild(BillState);
                                        }

                                        if (dt.Columns.Contains("BillPostalCode") && dr_CCC["BillPostalCode"].ToString() != string.Empty)
                                        {
                                            XmlElement BillPostalCode = inputXmlDoc.CreateElement("PostalCode");
                                            BillPostalCode.InnerText = dr_CCC["BillPostalCode"].ToString();
                                            BillAddress.AppendChild(BillPostalCode);
                                        }

                                        if (dt.Columns.Contains("BillCountry") && dr_CCC["BillCountry"].ToString() != string.Empty)
                                        {
                                            XmlElement BillCountry = inputXmlDoc.CreateElement("Country");
                                            BillCountry.InnerText = dr_CCC["BillCountry"].ToString();
                                            BillAddress.AppendChild(BillCountry);
                                        }

                                        if (dt.Columns.Contains("BillNote") && dr_CCC["BillNote"].ToString() != string.Empty)
                                        {
                                            XmlElement BillNote = inputXmlDoc.CreateElement("Note");
                                            BillNote.InnerText = dr_CCC["BillNote"].ToString();
                                            BillAddress.AppendChild(BillNote);
                                        }
                                        #endregion
                                    }
                                    #endregion

                                    #region Set ShipAddress Fields
                                    if (dt.Columns.Contains("ShipAddr1") || dt.Columns.Contains("ShipAddr2") || dt.Columns.Contains("ShipAddr3") || dt.Columns.Contains("ShipAddr4") || dt.Columns.Contains("ShipAddr5") ||
                                        dt.Columns.Contains("ShipCity") || dt.Columns.Contains("ShipState") || dt.Columns.Contains("ShipPostalCode") || dt.Columns.Contains("ShipCountry") || dt.Columns.Contains("ShipNote"))
                                    {

                                        XmlElement BillAddress = inputXmlDoc.CreateElement("ShipAddress");
                                        CreditCardAdd.AppendChild(BillAddress);

                                        #region Optional Fields
                                        if (dt.Columns.Contains("ShipAddr1") && dr_CCC["ShipAddr1"].ToString() != string.Empty)
                                        {
                                            XmlElement Billaddr1 = inputXmlDoc.CreateElement("Addr1");
                                            Billaddr1.InnerText = dr_CCC["ShipAddr1"].ToString();
                                            BillAddress.AppendChild(Billaddr1);
                                        }

                                        if (dt.Columns.Contains("ShipAddr2") && dr_CCC["ShipAddr2"].ToString() != string.Empty)
                                        {
                                            XmlElement Billaddr2 = inputXmlDoc.CreateElement("Addr2");
                                            Billaddr2.InnerText = dr_CCC["ShipAddr2"].ToString();
                                            BillAddress.AppendChild(Billaddr2);
                                        }

                                        if (dt.Columns.Contains("ShipAddr3") && dr_CCC["ShipAddr3"].ToString() != string.Empty)
                                        {
                                            XmlElement Billaddr3 = inputXmlDoc.CreateElement("Addr3");
                                            Billaddr3.InnerText = dr_CCC["ShipAddr3"].ToString();
                                            BillAddress.AppendChild(Billaddr3);
                                        }

                                        if (dt.Columns.Contains("ShipAddr4") && dr_CCC["ShipAddr4"].ToString() != string.Empty)
                                        {
                                            XmlElement Billaddr4 = inputXmlDoc.CreateElement("Addr4");
                                            Billaddr4.InnerText = dr_CCC["ShipAddr4"].ToString();
                                            BillAddress.AppendChild(Billaddr4);
                                        }

                                        if (dt.Columns.Contains("ShipAddr5") && dr_CCC["ShipAddr5"].ToString() != string.Empty)
                                        {
                                            XmlElement Billaddr5 = inputXmlDoc.CreateElement("Addr5");
                                            Billaddr5.InnerText = dr_CCC["ShipAddr5"].ToString();
                                            BillAddress.AppendChild(Billaddr5);
                                        }

                                        if (dt.Columns.Contains("ShipCity") && dr_CCC["ShipCity"].ToString() != string.Empty)
                                        {
                                            XmlElement BillCity = inputXmlDoc.CreateElement("City");
                                            BillCity.InnerText = dr_CCC["ShipCity"].ToString();
                                            BillAddress.AppendChild(BillCity);
                                        }

                                        if (dt.Columns.Contains("ShipState") && dr_CCC["ShipState"].ToString() != string.Empty)
                                        {
                                            XmlElement BillState = inputXmlDoc.CreateElement("State");
                                            BillState.InnerText = dr_CCC["ShipState"].ToString();
                                            BillAddress.AppendChild(BillState);
                                        }

                                        if (dt.Columns.Contains("ShipPostalCode") && dr_CCC["ShipPostalCode"].ToString() != string.Empty)
                                        {
                                            XmlElement BillPostalCode = inputXmlDoc.CreateElement("PostalCode");
                                            BillPostalCode.InnerText = dr_CCC["ShipPostalCode"].ToString();
                                            BillAddress.AppendChild(BillPostalCode);
                                        }

                                        if (dt.Columns.Contains("ShipCountry") && dr_CCC["ShipCountry"].ToString() != string.Empty)
                                        {
                                            XmlElement BillCountry = inputXmlDoc.CreateElement("Country");
                                            BillCountry.InnerText = dr_CCC["ShipCountry"].ToString();
                                            BillAddress.AppendChild(BillCountry);
                                        }

                                        if (dt.Columns.Contains("ShipNote") && dr_CCC["ShipNote"].ToString() != string.Empty)
                                        {
                                            XmlElement BillNote = inputXmlDoc.CreateElement("Note");
                                            BillNote.InnerText = dr_CCC["ShipNote"].ToString();
                                            BillAddress.AppendChild(BillNote);
                                        }
                                        #endregion
                                    }
                                    #endregion
                                    #endregion

                                    qbQueryInvoice = inputXmlDoc.OuterXml;

                                    string result = string.Empty;
                                    try
                                    {
                                        if (CommonUtilities.GetInstance().QBRequestProcessor != null)
                                        {
                                            result = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXmlDoc.OuterXml);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        CommonUtilities.WriteErrorLog(ex.Message);
                                        CommonUtilities.WriteErrorLog(ex.StackTrace);
                                    }

                                    finally
                                    {
                                        if (result != string.Empty)
                                        {
                                            XmlDocument responseXmlDocInv = new XmlDocument();
                                            responseXmlDocInv.LoadXml(result);
                                            foreach (XmlNode QbXmlNodeExch in responseXmlDocInv.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerAddRs"))
                                            {
                                                string strSeverityStatusInv = QbXmlNodeExch.Attributes["statusSeverity"].Value.ToString();
                                                if (strSeverityStatusInv == "Error")
                                                {
                                                    string strmessage = "New Customer could not be created into QuickBooks \n ";
                                                    strmessage = strmessage + QbXmlNodeExch.Attributes["statusMessage"].Value.ToString() + "\n";
                                                    ErrorSummary dlgsummary = new ErrorSummary(strmessage);
                                                    dlgsummary.ShowDialog();
                                                    CommonUtilities.WriteErrorLog(strmessage);

                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }

                    }

                    // Item names are split on ':' the same way as customer names, and each level
                    // is checked and created.
                    if (dt.Columns.Contains("ItemFullName") && dr_CCC["ItemFullName"].ToString() != string.Empty)
                    {
                        string qbQueryInvoice = string.Empty;
                        string accountName = dr_CCC["ItemFullName"].ToString();
                        string[] accountList = new string[15];
                        if (accountName.Contains(":"))
                        {
                            accountList = accountName.Split(':');
                        }
                        else
                        {
                            accountList[0] = dr_CCC["ItemFullName"].ToString();
                        }
                        if (defaultSettings == null)
                        {
                            CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return null;
                        }
                        string expSalesRate = string.Empty;
                        string expTaxCode = string.Empty;
                        string expIsTaxInc = string.Empty;
                        string cost = string.Empty;
                        // In gross-to-net mode, the price for a new item is the net cost.
                        // Otherwise the cost text is used as typed.
                        if (defaultSettings.GrossToNet == "1")
                        {
                            if (dt.Columns.Contains("ItemSalesTaxCodeFullName") && dr_CCC["ItemSalesTaxCodeFullName"].ToString() != string.Empty)
                            {
                                string purchasetaxcode = dr_CCC["ItemSalesTaxCodeFullName"].ToString();
                                expTaxCode = QBCommonUtilities.GetItemPurchaseTaxFullName(QBFileName, purchasetaxcode);
                                expSalesRate = QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, expTaxCode);

                            }
                            // This reads IsTaxIncluded from the row itself, not from the entry,
                            // and does not apply the statement-feature default.
                            if (dt.Columns.Contains("IsTaxIncluded") && dr_CCC["IsTaxIncluded"].ToString() != string.Empty && dr_CCC["IsTaxIncluded"].ToString() != "<None>")
                            {
                                int intchk = 0;
                                if (Int32.TryParse(dr_CCC["IsTaxIncluded"].ToString(), out intchk))
                                {
                                    expIsTaxInc = Convert.ToInt32(dr_CCC["IsTaxIncluded"].ToString()) > 0 ? "true" : "false";
                                }
                                else
                                {
                                    if (dr_CCC["IsTaxIncluded"].ToString().ToLower() == "true")
                                    {
                                        expIsTaxInc = dr_CCC["IsTaxIncluded"].ToString().ToLower();
                                    }
                                    else
                                    {
                                        expIsTaxInc = dr_CCC["IsTaxIncluded"].ToString().ToLower();
                                    }
                                }
                            }
                            if (dt.Columns.Contains("Cost") && dr_CCC["Cost"].ToString() != string.Empty)
                            {
                                decimal costcheck = 0;
                                if (expSalesRate != string.Empty && expIsTaxInc != string.Empty)
                                {
                                    if (expIsTaxInc == "true" || expIsTaxInc == "1")
                                    {
                                        // A cost that does not parse is used as typed for the
                                        // price.
                                        if (!decimal.TryParse(dr_CCC["Cost"].ToString(), out costcheck))
                                        {
                                            cost = dr_CCC["Cost"].ToString();

                                        }
                                        else
                                        {
                                            decimal withouttaxcost = Convert.ToDecimal(dr_CCC["Cost"].ToString());
                                            if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                            {

                                                decimal salesrate = Convert.ToDecimal(expSalesRate);
                                                costcheck = (withouttaxcost / (1 + salesrate / 100));

                                            }
                                            // Net price = cost / (1 + rate/100), rounded to 5
                                            // decimals. For example, 55 at a rate of 10 gives
                                            // "50".
                                            cost = Convert.ToString(System.Math.Round(costcheck, 5));
                                        }
                                    }
                                }
                                // When no conversion applied, the price falls back to the raw cost
                                // text.
                                if (cost == string.Empty)
                                {
                                    cost = dr_CCC["Cost"].ToString();
                                }
                            }
                        }
                        else if (dt.Columns.Contains("Cost") && dr_CCC["Cost"].ToString() != string.Empty)
                        {
                            cost = dr_CCC["Cost"].ToString();
                        }
                        #region qbxml Query to Check existing record in Inventory/NonInventory/Service

                        for (int i = 0; i < accountList.Length; i++)
                        {
                            int j = 0;
                            int k = 0;
                            if (accountList[i] != null && accountList[i] != string.Empty)
                            {


                                XmlDocument inputXmlDocInvQry = new XmlDocument();
                                inputXmlDocInvQry.AppendChild(inputXmlDocInvQry.CreateXmlDeclaration("1.0", null, null));
                                inputXmlDocInvQry.AppendChild(inputXmlDocInvQry.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

                                XmlElement qbXML = inputXmlDocInvQry.CreateElement("QBXML");
                                inputXmlDocInvQry.AppendChild(qbXML);
                                XmlElement qbXMLMsgsRq = inputXmlDocInvQry.CreateElement("QBXMLMsgsRq");
                                qbXML.AppendChild(qbXMLMsgsRq);
                                qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
                                XmlElement CreditCardQueryRq = inputXmlDocInvQry.CreateElement("ItemQueryRq");
                                qbXMLMsgsRq.AppendChild(CreditCardQueryRq);
                                CreditCardQueryRq.SetAttribute("requestID", "1");
                                if (i > 0)
                                {
                                    if (accountList[i] != null && accountList[i] != string.Empty)
                                    {
                                        XmlElement FullName = inputXmlDocInvQry.CreateElement("FullName");
                                        k = 0;
                                        for (k = 0; k <= i; k++)
                                        {
                                            if (accountList[k].Trim() != string.Empty)
                                                FullName.InnerText = FullName.InnerText + accountList[k].Trim() + ":";
                                        }
                                        if (FullName.InnerText != string.Empty)
                                            CreditCardQueryRq.AppendChild(FullName);
                                    }
                                }
                                else
                                {

                                    XmlElement FullName = inputXmlDocInvQry.CreateElement("FullName");
                                    FullName.InnerText = accountList[i];
                                    CreditCardQueryRq.AppendChild(FullName);
                                }
                                qbQueryInvoice = inputXmlDocInvQry.OuterXml;

                                string resp = string.Empty;
                                #endregion
                                try
                                {
                                    if (CommonUtilities.GetInstance().QBRequestProcessor != null)
                                    {
                                        resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXmlDocInvQry.OuterXml);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    CommonUtilities.WriteErrorLog(ex.Message);
                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                }

                                finally
                                {
                                    if (resp != string.Empty)
                                    {
                                        XmlDocument responseXmlDoc = new XmlDocument();
                                        responseXmlDoc.LoadXml(resp);
                                        string strStatusSeverity = string.Empty;
                                        foreach (XmlNode QbXmlNodeExch in responseXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemQueryRs"))
                                        {
                                            strStatusSeverity = QbXmlNodeExch.Attributes["statusSeverity"].Value.ToString();
                                        }
                                        responseXmlDoc.RemoveAll();
                                        if (strStatusSeverity == "Error" || strStatusSeverity == "Warn")
                                        {
                                            // defaultSettings.Type decides which kind of item is
                                            // created: NonInventoryPart, Service or InventoryPart.
                                            // Any other value creates nothing.
                                            if (defaultSettings.Type == "NonInventoryPart")
                                            {
                                                XmlDocument inputXmlDoc = new XmlDocument();
                                                inputXmlDoc.AppendChild(inputXmlDoc.CreateXmlDeclaration("1.0", null, null));
                                                inputXmlDoc.AppendChild(inputXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

                                                XmlElement QBXML = inputXmlDoc.CreateElement("QBXML");
                                                inputXmlDoc.AppendChild(QBXML);
                                                XmlElement QBXMLMsgsRq = inputXmlDoc.CreateElement("QBXMLMsgsRq");
                                                QBXML.AppendChild(QBXMLMsgsRq);
                                                QBXMLMsgsRq.SetAttribute("onError", "stopOnError");
                                                XmlElement CreditCardAddRq = inputXmlDoc.CreateElement("ItemNonInventoryAddRq");
                                                QBXMLMsgsRq.AppendChild(CreditCardAddRq);
                                                CreditCardAddRq.SetAttribute("requestID", "1");

                                                XmlElement CreditCardAdd = inputXmlDoc.CreateElement("ItemNonInventoryAdd");
                                                CreditCardAddRq.AppendChild(CreditCardAdd);

                                                XmlElement Name = inputXmlDoc.CreateElement("Name");
                                                Name.InnerText = accountList[i];
                                                CreditCardAdd.AppendChild(Name);

                                                // Every missing level is created with the same Type,
                                                // including parent levels.
                                                if (i > 0)
                                                {
                                                    if (accountList[i] != null && accountList[i] != string.Empty)
                                                    {
                                                        XmlElement Pname = inputXmlDoc.CreateElement("FullName");
                                                        j = 0;
                                                        for (j = 0; j <= i - 1; j++)
                                                        {
                                                            if (accountList[j].Trim() != string.Empty)
                                                                Pname.InnerText = Pname.InnerText + accountList[j].Trim() + ":";
                                                        }
                                                        if (Pname.InnerText != string.Empty)
                                                        {
                                                            XmlElement PnameAdd = inputXmlDoc.CreateElement("ParentRef");
                                                            CreditCardAdd.AppendChild(PnameAdd);
                                                            PnameAdd.AppendChild(Pname);
                                                        }
                                                    }
                                                }

                                                // The default tax code is sent only when it is 1 to
                                                // 3 characters long.
                                                if (defaultSettings.TaxCode != string.Empty && defaultSettings.TaxCode.Length < 4)
                                                {

                                                    XmlElement CnameAdd = inputXmlDoc.CreateElement("SalesTaxCodeRef");
                                                    CreditCardAdd.AppendChild(CnameAdd);
                                                    XmlElement Cname = inputXmlDoc.CreateElement("FullName");
                                                    Cname.InnerText = defaultSettings.TaxCode;
                                                    CnameAdd.AppendChild(Cname);
                                                }


                                                // SalesOrPurchase is attached only when it holds a
                                                // description, a price or an account. This avoids
                                                // sending an empty element.
                                                XmlElement SalesOrPurchaseAdd = inputXmlDoc.CreateElement("SalesOrPurchase");
                                                bool isSalesOrPurchaseAdd = false;
                                                if (dt.Columns.Contains("Description") && dr_CCC["Description"].ToString() != string.Empty)
                                                {
                                                    XmlElement Desc = inputXmlDoc.CreateElement("Desc");
                                                    Desc.InnerText = dr_CCC["Description"].ToString();
                                                    SalesOrPurchaseAdd.AppendChild(Desc);
                                                    isSalesOrPurchaseAdd = true;
                                                }

                                                // Price is added whenever a Cost column has a value.
                                                // Its text is the converted or raw cost worked out
                                                // above.
                                                if (dt.Columns.Contains("Cost") && dr_CCC["Cost"].ToString() != string.Empty)
                                                {
                                                    XmlElement Price = inputXmlDoc.CreateElement("Price");
                                                    Price.InnerText = cost;
                                                    SalesOrPurchaseAdd.AppendChild(Price);
                                                    isSalesOrPurchaseAdd = true;
                                                }

                                                if (defaultSettings.IncomeAccount != string.Empty)
                                                {
                                                    XmlElement CnameAdd = inputXmlDoc.CreateElement("AccountRef");
                                                    SalesOrPurchaseAdd.AppendChild(CnameAdd);
                                                    XmlElement Cname = inputXmlDoc.CreateElement("FullName");
                                                    Cname.InnerText = defaultSettings.IncomeAccount;
                                                    CnameAdd.AppendChild(Cname);
                                                    isSalesOrPurchaseAdd = true;
                                                }
                                                if (isSalesOrPurchaseAdd)
                                                {
                                                    CreditCardAdd.AppendChild(SalesOrPurchaseAdd);

                                                }

                                                qbQueryInvoice = inputXmlDoc.OuterXml;

                                                string result = string.Empty;
                                                try
                                                {
                                                    // Exceptions from the request or from parsing its
                                                    // response are caught and logged, and the loop moves
                                                    // on to the next level.
                                                    result = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXmlDoc.OuterXml);
                                                    XmlDocument responseXmlDocInv = new XmlDocument();
                                                    responseXmlDocInv.LoadXml(result);
                                                    string strSeverityStatusInv = string.Empty;
                                                    string strmessage = string.Empty;
                                                    foreach (XmlNode QbXmlNodeExch in responseXmlDocInv.SelectNodes("/QBXML/QBXMLMsgsRs/ItemNonInventoryAddRs"))
                                                    {
                                                        strSeverityStatusInv = QbXmlNodeExch.Attributes["statusSeverity"].Value.ToString();
                                                        strmessage = QbXmlNodeExch.Attributes["statusMessage"].Value.ToString();
                                                    }
                                                    responseXmlDocInv.RemoveAll();
                                                    // Here Warn as well as Error is shown to the user as
                                                    // a failure.
                                                    if (strSeverityStatusInv == "Error" || strSeverityStatusInv == "Warn")
                                                    {

                                                        ErrorSummary dlgsummary = new ErrorSummary(strmessage);
                                                        dlgsummary.ShowDialog();
                                                        CommonUtilities.WriteErrorLog(strmessage);
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    CommonUtilities.WriteErrorLog(ex.Message);
                                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                                }
                                            }
                                            if (defaultSettings.Type == "Service")
                                            {
                                                XmlDocument inputXmlDoc = new XmlDocument();
                                                inputXmlDoc.AppendChild(inputXmlDoc.CreateXmlDeclaration("1.0", null, null));
                                                inputXmlDoc.AppendChild(inputXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

                                                XmlElement QBXML = inputXmlDoc.CreateElement("QBXML");
                                                inputXmlDoc.AppendChild(QBXML);
                                                XmlElement QBXMLMsgsRq = inputXmlDoc.CreateElement("QBXMLMsgsRq");
                                                QBXML.AppendChild(QBXMLMsgsRq);
                                                QBXMLMsgsRq.SetAttribute("onError", "stopOnError");
                                                XmlElement CreditCardAddRq = inputXmlDoc.CreateElement("ItemServiceAddRq");
                                                QBXMLMsgsRq.AppendChild(CreditCardAddRq);
                                                CreditCardAddRq.SetAttribute("requestID", "1");

                                                XmlElement CreditCardAdd = inputXmlDoc.CreateElement("ItemServiceAdd");
                                                CreditCardAddRq.AppendChild(CreditCardAdd);

                                                XmlElement Name = inputXmlDoc.CreateElement("Name");
                                                Name.InnerText = accountList[i];
                                                CreditCardAdd.AppendChild(Name);

                                                if (i > 0)
                                                {
                                                    if (accountList[i] != null && accountList[i] != string.Empty)
                                                    {
                                                        XmlElement Pname = inputXmlDoc.CreateElement("FullName");
                                                        j = 0;
                                                        for (j = 0; j <= i - 1; j++)
                                                        {
                                                            if (accountList[j].Trim() != string.Empty)
                                                                Pname.InnerText = Pname.InnerText + accountList[j].Trim() + ":";
                                                        }
                                                        if (Pname.InnerText != string.Empty)
                                                        {
                                                            XmlElement PnameAdd = inputXmlDoc.CreateElement("ParentRef");
                                                            CreditCardAdd.AppendChild(PnameAdd);
                                                            PnameAdd.AppendChild(Pname);
                                                        }
                                                    }
                                                }

                                                if (defaultSettings.TaxCode != string.Empty && defaultSettings.TaxCode.Length < 4)
                                                {

                                                    XmlElement CnameAdd = inputXmlDoc.CreateElement("SalesTaxCodeRef");
                                                    CreditCardAdd.AppendChild(CnameAdd);
                                                    XmlElement Cname = inputXmlDoc.CreateElement("FullName");
                                                    Cname.InnerText = defaultSettings.TaxCode;
                                                    CnameAdd.AppendChild(Cname);
                                                }


                                                XmlElement SalesOrPurchaseAdd = inputXmlDoc.CreateElement("SalesOrPurchase");
                                                bool isSalesOrPurchaseAdd = false;

                                                if (dt.Columns.Contains("Description") && dr_CCC["Description"].ToString() != string.Empty)
                                                {
                                                    XmlElement Desc = inputXmlDoc.CreateElement("Desc");
                                                    Desc.InnerText = dr_CCC["Description"].ToString();
                                                    SalesOrPurchaseAdd.AppendChild(Desc);
                                                    isSalesOrPurchaseAdd = true;
                                                }

                                                if (dt.Columns.Contains("Cost") && dr_CCC["Cost"].ToString() != string.Empty)
                                                {
                                                    XmlElement Price = inputXmlDoc.CreateElement("Price");
                                                    Price.InnerText = cost;
                                                    SalesOrPurchaseAdd.AppendChild(Price);
                                                    isSalesOrPurchaseAdd = true;
                                                }

                                                if (defaultSettings.IncomeAccount != string.Empty)
                                                {
                                                    XmlElement CnameAdd = inputXmlDoc.CreateElement("AccountRef");
                                                    SalesOrPurchaseAdd.AppendChild(CnameAdd);
                                                    XmlElement Cname = inputXmlDoc.CreateElement("FullName");
                                                    Cname.InnerText = defaultSettings.IncomeAccount;
                                                    CnameAdd.AppendChild(Cname);
                                                    isSalesOrPurchaseAdd = true;
                                                }
                                                if (isSalesOrPurchaseAdd)
                                                {
                                                    CreditCardAdd.AppendChild(SalesOrPurchaseAdd);

                                                }
                                                qbQueryInvoice = inputXmlDoc.OuterXml;

                                                string result = string.Empty;
                                                try
                                                {
                                                    result = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXmlDoc.OuterXml);
                                                    XmlDocument responseXmlDocInv = new XmlDocument();
                                                    responseXmlDocInv.LoadXml(result);
                                                    string strSeverityStatusInv = string.Empty;
                                                    string strmessage = string.Empty;

                                                    foreach (XmlNode QbXmlNodeExch in responseXmlDocInv.SelectNodes("/QBXML/QBXMLMsgsRs/ItemServiceAddRs"))
                                                    {
                                                        strSeverityStatusInv = QbXmlNodeExch.Attributes["statusSeverity"].Value.ToString();
                                                        strmessage = QbXmlNodeExch.Attributes["statusMessage"].Value.ToString();
                                                    }
                                                    responseXmlDocInv.RemoveAll();
                                                    if (strSeverityStatusInv == "Error" || strSeverityStatusInv == "Warn")
                                                    {
                                                        ErrorSummary dlgsummary = new ErrorSummary(strmessage);
                                                        dlgsummary.ShowDialog();
                                                        CommonUtilities.WriteErrorLog(strmessage);

                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    CommonUtilities.WriteErrorLog(ex.Message);
                                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                                }
                                            }
                                            if (defaultSettings.Type == "InventoryPart")
                                            {
                                                XmlDocument inputXmlDoc = new XmlDocument();
                                                inputXmlDoc.AppendChild(inputXmlDoc.CreateXmlDeclaration("1.0", null, null));
                                                inputXmlDoc.AppendChild(inputXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

                                                XmlElement QBXML = inputXmlDoc.CreateElement("QBXML");
                                                inputXmlDoc.AppendChild(QBXML);
                                                XmlElement QBXMLMsgsRq = inputXmlDoc.CreateElement("QBXMLMsgsRq");
                                                QBXML.AppendChild(QBXMLMsgsRq);
                                                QBXMLMsgsRq.SetAttribute("onError", "stopOnError");
                                                XmlElement CreditCardAddRq = inputXmlDoc.CreateElement("ItemInventoryAddRq");
                                                QBXMLMsgsRq.AppendChild(CreditCardAddRq);
                                                CreditCardAddRq.SetAttribute("requestID", "1");

                                                XmlElement CreditCardAdd = inputXmlDoc.CreateElement("ItemInventoryAdd");
                                                CreditCardAddRq.AppendChild(CreditCardAdd);

                                                XmlElement Name = inputXmlDoc.CreateElement("Name");
                                                Name.InnerText = accountList[i];
                                                CreditCardAdd.AppendChild(Name);

                                                if (i > 0)
                                                {
                                                    if (accountList[i] != null && accountList[i] != string.Empty)
                                                    {
                                                        XmlElement Pname = inputXmlDoc.CreateElement("FullName");
                                                        j = 0;
                                                        for (j = 0; j <= i - 1; j++)
                                                        {
                                                            if (accountList[j].Trim() != string.Empty)
                                                                Pname.InnerText = Pname.InnerText + accountList[j].Trim() + ":";
                                                        }
                                                        if (Pname.InnerText != string.Empty)
                                                        {
                                                            XmlElement PnameAdd = inputXmlDoc.CreateElement("ParentRef");
                                                            CreditCardAdd.AppendChild(PnameAdd);
                                                            PnameAdd.AppendChild(Pname);
                                                        }
                                                    }
                                                }

                                                if (defaultSettings.TaxCode != string.Empty && defaultSettings.TaxCode.Length < 4)
                                                {

                                                    XmlElement CnameAdd = inputXmlDoc.CreateElement("SalesTaxCodeRef");
                                                    CreditCardAdd.AppendChild(CnameAdd);
                                                    XmlElement Cname = inputXmlDoc.CreateElement("FullName");
                                                    Cname.InnerText = defaultSettings.TaxCode;
                                                    CnameAdd.AppendChild(Cname);
                                                }
                                                // Inventory parts put the description and price
                                                // directly on the item as SalesDesc and SalesPrice,
                                                // with no SalesOrPurchase wrapper.
                                                if (dt.Columns.Contains("Description") && dr_CCC["Description"].ToString() != string.Empty)
                                                {
                                                    XmlElement Desc = inputXmlDoc.CreateElement("SalesDesc");
                                                    Desc.InnerText = dr_CCC["Description"].ToString();
                                                    CreditCardAdd.AppendChild(Desc);
                                                }

                                                if (dt.Columns.Contains("Cost") && dr_CCC["Cost"].ToString() != string.Empty)
                                                {
                                                    XmlElement Price = inputXmlDoc.CreateElement("SalesPrice");
                                                    Price.InnerText = cost;
                                                    CreditCardAdd.AppendChild(Price);
                                                }

                                                if (defaultSettings.IncomeAccount != string.Empty)
                                                {
                                                    XmlElement CnameAdd = inputXmlDoc.CreateElement("IncomeAccountRef");
                                                    CreditCardAdd.AppendChild(CnameAdd);
                                                    XmlElement Cname = inputXmlDoc.CreateElement("FullName");
                                                    Cname.InnerText = defaultSettings.IncomeAccount;
                                                    CnameAdd.AppendChild(Cname);
                                                }

                                                if (defaultSettings.COGSAccount != string.Empty)
                                                {
                                                    XmlElement CnameAdd = inputXmlDoc.CreateElement("COGSAccountRef");
                                                    CreditCardAdd.AppendChild(CnameAdd);
                                                    XmlElement Cname = inputXmlDoc.CreateElement("FullName");
                                                    Cname.InnerText = defaultSettings.COGSAccount;
                                                    CnameAdd.AppendChild(Cname);
                                                }

                                                if (defaultSettings.AssetAccount != string.Empty)
                                                {
                                                    XmlElement CnameAdd = inputXmlDoc.CreateElement("AssetAccountRef");
                                                    CreditCardAdd.AppendChild(CnameAdd);
                                                    XmlElement Cname = inputXmlDoc.CreateElement("FullName");
                                                    Cname.InnerText = defaultSettings.AssetAccount;
                                                    CnameAdd.AppendChild(Cname);
                                                }
                                                qbQueryInvoice = inputXmlDoc.OuterXml;

                                                string result = string.Empty;
                                                try
                                                {
                                                    result = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXmlDoc.OuterXml);
                                                    XmlDocument responseXmlDocInv = new XmlDocument();
                                                    responseXmlDocInv.LoadXml(result);
                                                    string strSeverityStatusInv = string.Empty;
                                                    string strmessage = string.Empty;

                                                    foreach (XmlNode QbXmlNodeExch in responseXmlDocInv.SelectNodes("/QBXML/QBXMLMsgsRs/ItemInventoryAddRs"))
                                                    {
                                                        strSeverityStatusInv = QbXmlNodeExch.Attributes["statusSeverity"].Value.ToString();
                                                        strmessage = QbXmlNodeExch.Attributes["statusMessage"].Value.ToString();
                                                    }
                                                    responseXmlDocInv.RemoveAll();
                                                    if (strSeverityStatusInv == "Error" || strSeverityStatusInv == "Warn")
                                                    {
                                                        ErrorSummary dlgsummary = new ErrorSummary(strmessage);
                                                        dlgsummary.ShowDialog();
                                                        CommonUtilities.WriteErrorLog(strmessage);

                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    CommonUtilities.WriteErrorLog(ex.Message);
                                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                    #endregion ItemCode

                }
                else
                {
                    // A cancellation during the second pass discards all entries and returns null.
                    return null;
                }
            }
            #region DeleteLogger File if avaliable
            // The LOGS setting is read on every successful run. A leading separator marks it as
            // relative to the startup folder.
            logDirectory = ConfigurationManager.AppSettings.Get("LOGS");
            if (logDirectory.StartsWith(Path.DirectorySeparatorChar.ToString()))
            {
                logDirectory = Application.StartupPath + logDirectory;
                try
                {
                    // "Program Files" in the path is swapped for a shared documents folder, chosen
                    // by whether the OS name contains "XP".
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        logDirectory = logDirectory.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    else
                        logDirectory = logDirectory.Replace("Program Files", "Users\\Public\\Documents");
                }
                catch { }

            }
            // The same swap is applied to a configured absolute path that does not exist before
            // the directory is created.
            if (!Directory.Exists(logDirectory))
            {
                try
                {
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        logDirectory = logDirectory.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    else
                        logDirectory = logDirectory.Replace("Program Files", "Users\\Public\\Documents");
                }
                catch { }
                Directory.CreateDirectory(logDirectory);

            }

            // Every file in the log directory whose path contains "TI_Request" is deleted before
            // the entries are returned.
            string[] filenames = Directory.GetFiles(logDirectory);
            foreach (string file in filenames)
            {
                if (file.Contains("TI_Request"))
                {
                    File.Delete(file);
                }
            }
            #endregion
            return creditCardChargeEntryCollections;
        }
    }
}
