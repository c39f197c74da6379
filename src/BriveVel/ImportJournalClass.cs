/*
 * Turns the rows of a DataTable into a collection of QuickBooks journal entries. ImportJournalData
 * walks the rows on the importer form's background worker and builds header fields for each entry.
 * It passes each Debit or Credit cell that has text to GetDebitLine or GetCreditLine, which return
 * a line or null. When a RefNumber column exists, rows are grouped into entries by RefNumber;
 * otherwise each row becomes its own entry. Invalid or over-long values raise a message box, and
 * the answer decides whether to skip the row, keep the value, stop asking, or quit; the
 * isIgnoreAll and isQuit flags carry that answer across rows and helper calls. After the rows, the
 * method resolves the log folder and deletes earlier request files there before returning the
 * collection.
 */
using System;
using System.IO;
using System.Configuration;
using System.Data;
using QuickBookEntities;
using System.Xml.Xsl;
using System.Windows.Forms;
using EDI.Constant;
using System.Globalization;

namespace BriveVel
{
    /// <summary>
    /// Holds the two prompt flags and all the parsing logic. ImportJournalData is the public entry
    /// point. The private helpers GetDebitLine and GetCreditLine are called only from it, and only
    /// for a row whose Debit or Credit cell has text.
    /// </summary>
    public class ImportJournalClass
    {
        /// <summary>
        /// Cached instance handed out by GetInstance. It stays null until the first call and is
        /// reused after that, so callers that go through GetInstance share the same flag values.
        /// The public constructor still allows separate instances, each with its own flags.
        /// </summary>
        private static ImportJournalClass m_ImportJournalClass;
        /// <summary>
        /// isIgnoreAll is set when the user answers Abort to any prompt; every prompt sits behind a
        /// check of it, so afterwards no prompt appears and the raw or full-length value is kept.
        /// isQuit is set by a No answer, and each check of it in ImportJournalData makes the import
        /// return null. ImportJournalData clears both flags at its start.
        /// </summary>
        public bool isIgnoreAll, isQuit;
        /// <summary>
        /// Constructor for ImportJournalClass 
        /// </summary>
        public ImportJournalClass()
        {
        }
        /// <summary>
        /// This methos is used to get the instance of ImportJournalClass.Only one instance is created.
        /// </summary>
        /// <returns></returns>
        public static ImportJournalClass GetInstance()
        {
            // Creates the instance lazily on the first call; every later call returns that same
            // object.
            if (m_ImportJournalClass == null)
                m_ImportJournalClass = new ImportJournalClass();

            return m_ImportJournalClass;
        }
        /// <summary>
        /// This method is used to get the debit part from the data row for parsing.
        /// </summary>
        /// <param name="dr">Datarow</param>
        /// <returns></returns>
        private JournalDebitLine GetDebitLine(DataRow dr)
        {
            // The parsed decimal serves only as a validity test. The line stores either the cell
            // text or a string rebuilt from it, never this value.
            Decimal amount;
            // Set to 1 when unparsable Debit text is kept as typed, which tells the formatting
            // step further down to leave Amount alone. It stays 0 when the text parsed as a
            // decimal.
            int IsValid = 0;
            JournalDebitLine debitLine = new JournalDebitLine();
            // Callers reach this method only when the Debit cell has text, so this check only lets
            // validation be skipped when the cell is empty.
            if (dr["Debit"].ToString() != string.Empty)
            {
                // Decimal.TryParse uses the current culture, so the decimal and group separators
                // it accepts follow the machine's regional settings.
                if (!Decimal.TryParse(dr["Debit"].ToString(), out amount))
                {
                    // The import-wide error setting decides what happens. StopOnError asks the
                    // user, while ExcludeError drops the whole line by returning null without any
                    // prompt.
                    if (CommonUtilities.GetInstance().ErrorHandlingType == ImportErrorType.StopOnError)
                    {
                        // Once an earlier Abort has set isIgnoreAll, the prompt is skipped and the
                        // else branch keeps the text silently.
                        if (!isIgnoreAll)
                        {
                            string strMessage = "This Debit amount (" + dr["Debit"].ToString() + ") is not valid for this mapping."
                                                    + "If you press cancel this record will not be added to QuickBooks."
                                                    + "If Ignore it will proceed.";
                            // ShowMessage returns the button the user chose. Each answer below is
                            // compared by its enum name, and exactly one of the branches can
                            // match.
                            DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                            // Cancel returns null without touching isQuit. The caller then has no
                            // debit line for this row, but the import goes on.
                            if (Convert.ToString(result1) == DialogResult.Cancel.ToString())
                                return null;
                            // No records in isQuit that the whole import should stop, then returns
                            // null. ImportJournalData sees the flag and gives up with a null
                            // result.
                            if (Convert.ToString(result1) == DialogResult.No.ToString())
                            {
                                isQuit = true;
                                return null;
                            }
                            else if (Convert.ToString(result1) == DialogResult.Ignore.ToString())
                            {
                                // Ignore keeps the Debit text exactly as typed and sets IsValid,
                                // so the formatting step does not try to convert it.
                                debitLine.Amount = dr["Debit"].ToString();
                                IsValid = 1;
                            }
                            if (Convert.ToString(result1) == DialogResult.Abort.ToString())
                            {
                                // Abort keeps the text like Ignore does and also sets isIgnoreAll.
                                // From then on, this and every later problem in the import is
                                // accepted without asking.
                                isIgnoreAll = true;
                                #region Ignore the Record
                                debitLine.Amount = dr["Debit"].ToString();
                                IsValid = 1;
                                #endregion
                            }
                        }
                        else
                        {
                            // With isIgnoreAll already set, the invalid text is kept silently,
                            // just as an Ignore answer would keep it.
                            debitLine.Amount = dr["Debit"].ToString();
                            IsValid = 1;
                        }
                    }
                    else if (CommonUtilities.GetInstance().ErrorHandlingType == ImportErrorType.ExcludeError)
                        return null;
                }
            }
            // Memo is an optional column. The literal "<None>" leaves Memo unset, while any other
            // text, including an empty string, goes through the length check.
            if (dr.Table.Columns.Contains("Memo"))
            {
                if (dr["Memo"].ToString() != "<None>")
                {
                    // Only text longer than the QBLengthConstants memo limit raises a prompt.
                    // Shorter text is copied unchanged in the else branch.
                    if (dr["Memo"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                    {
                        if (!isIgnoreAll)
                        {
                            string strMessage = "This Memo (" + dr["Memo"].ToString() + ") is exceeded maximum length of QuickBooks."
                                                            + "If you press cancel this record will not be added to QuickBooks."
                                                            + "If Ignore it will proceed.";
                            // Unlike the amount prompt, Cancel here keeps the line and drops only
                            // the memo. No still abandons the line and sets isQuit.
                            DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);

                            // Cancel clears the memo but the method goes on to build the rest of
                            // the line.
                            if (Convert.ToString(result) == DialogResult.Cancel.ToString())
                                debitLine.Memo = null;
                            if (Convert.ToString(result) == DialogResult.Ignore.ToString())
                            {
                                // Ignore cuts the memo to exactly the limit, keeping its leading
                                // characters.
                                debitLine.Memo = dr["Memo"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                            }
                            if (Convert.ToString(result) == DialogResult.Abort.ToString())
                            {
                                // Abort keeps the whole over-long memo and turns off all later
                                // prompts.
                                isIgnoreAll = true;
                                #region Ignore the Record
                                debitLine.Memo = dr["Memo"].ToString();
                                #endregion
                            }
                            // No abandons the line and flags the import to stop, like the No
                            // answer on the amount.
                            if (Convert.ToString(result) == DialogResult.No.ToString())
                            {
                                isQuit = true;
                                return null;
                            }
                        }
                        else
                            debitLine.Memo = dr["Memo"].ToString();

                    }
                    else
                        debitLine.Memo = dr["Memo"].ToString();
                }
            }
            // When the Debit text parsed, Amount is rebuilt from it. Math.Abs drops the sign and
            // the format pads the value to six integer digits and two decimals, so "-1234.5"
            // becomes "001234.50". The side of the entry is therefore set by the column, not by
            // the sign.
            if (IsValid != 1)
            {
                if (debitLine.Amount != "00.00")
                    debitLine.Amount = string.Format("{0:000000.00}", Math.Abs(Convert.ToDouble(dr["Debit"].ToString())));
            }
            #region Parsing Static Fields
            // An AccountListID column takes priority. The reference gets both the ListID and the
            // full name, and the AccountFullName cell is read without checking for it, so a table
            // with AccountListID is expected to carry AccountFullName as well.
            if (dr.Table.Columns.Contains("AccountListID"))
            {
                debitLine.AccountRef = new QuickBookEntities.AccountRef(dr["AccountListID"].ToString(), dr["AccountFullName"].ToString());
            }
            else if (dr.Table.Columns.Contains("AccountFullName"))
            {
                // On the debit side, an empty full name still produces an AccountRef, with both
                // ListID and name empty.
                if (dr["AccountFullName"].ToString() != string.Empty)
                {
                    // Names longer than the QBLengthConstants account limit raise a prompt. Within
                    // the limit, the name is used whole with an empty ListID.
                    if (dr["AccountFullName"].ToString().Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                    {
                        if (!isIgnoreAll)
                        {
                            string strMessage = "This Account Full name (" + dr["AccountFullName"].ToString() + ") is exceeded maximum length of QuickBooks."
                                                        + "If you press cancel this record will not be added to QuickBooks."
                                                        + "If Ignore it will proceed.";
                            DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);

                            // Cancel leaves the line without an account reference but still
                            // returns the line.
                            if (Convert.ToString(result) == DialogResult.Cancel.ToString())
                                debitLine.AccountRef = null;
                            if (Convert.ToString(result) == DialogResult.Ignore.ToString())
                            {
                                // Ignore keeps the first characters of the name, up to the limit.
                                debitLine.AccountRef = new QuickBookEntities.AccountRef(string.Empty, dr["AccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000));
                            }
                            if (Convert.ToString(result) == DialogResult.Abort.ToString())
                            {
                                isIgnoreAll = true;
                                // On the debit side, Abort also truncates the name to the limit,
                                // then stops all later prompts.
                                debitLine.AccountRef = new QuickBookEntities.AccountRef(string.Empty, dr["AccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000));                                
                            }
                            if (Convert.ToString(result) == DialogResult.No.ToString())
                            {
                                // No abandons the line and sets isQuit, as in the other prompts.
                                isQuit = true;
                                return null;
                            }
                        }
                        else
                            debitLine.AccountRef = new QuickBookEntities.AccountRef(string.Empty, dr["AccountFullName"].ToString());
                    }
                    else
                        debitLine.AccountRef = new QuickBookEntities.AccountRef(string.Empty, dr["AccountFullName"].ToString());
                }
                else
                    debitLine.AccountRef = new QuickBookEntities.AccountRef(string.Empty, string.Empty);
            }
            // On the debit side the entity comes only from EntityRefFullName. An EntityRefListID
            // column, if present, is not read here.
            if (dr.Table.Columns.Contains("EntityRefFullName"))
            {
                // "<None>" leaves EntityRef unset. Any other text, empty included, builds a
                // reference.
                if (dr["EntityRefFullName"].ToString() != "<None>")
                {
                    // Entity names longer than 1000 characters raise a prompt.
                    if (dr["EntityRefFullName"].ToString().Length > 1000)
                    {

                        if (!isIgnoreAll)
                        {
                            string strMessage = "This Entiry Ref Full name (" + dr["EntityRefFullName"].ToString() + ") is exceeded maximum length of QuickBooks."
                                                            + "If you press cancel this record will not be added to QuickBooks."
                                                            + "If Ignore it will proceed.";
                            DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);

                            // Cancel drops the entity reference and keeps the rest of the line.
                            if (Convert.ToString(result) == DialogResult.Cancel.ToString())
                                debitLine.EntityRef = null;
                            if (Convert.ToString(result) == DialogResult.Ignore.ToString())
                            {
                                debitLine.EntityRef = new QuickBookEntities.EntityRef(string.Empty, dr["EntityRefFullName"].ToString());
                                // The reference is thrown away when the constructed object reports
                                // both FullName and ListID as null. Otherwise it is rebuilt from
                                // the first 1000 characters of the name.
                                if (debitLine.EntityRef.FullName == null && debitLine.EntityRef.ListID == null)
                                    debitLine.EntityRef = null;
                                else
                                    debitLine.EntityRef = new QuickBookEntities.EntityRef(string.Empty, dr["EntityRefFullName"].ToString().Substring(0, 1000));
                            }
                            if (Convert.ToString(result) == DialogResult.Abort.ToString())
                            {
                                // Abort keeps the full name, subject to the same null check, and
                                // stops later prompts.
                                isIgnoreAll = true;
                                #region Ignore the Record
                                debitLine.EntityRef = new QuickBookEntities.EntityRef(string.Empty, dr["EntityRefFullName"].ToString());
                                if (debitLine.EntityRef.FullName == null && debitLine.EntityRef.ListID == null)
                                    debitLine.EntityRef = null;
                                #endregion
                            }
                            // No abandons the line and sets isQuit.
                            if (Convert.ToString(result) == DialogResult.No.ToString())
                            {
                                isQuit = true;
                                return null;
                            }
                        }
                        else
                        {
                            // After an ignore-all, the full over-long name is kept silently, with
                            // the same null check.
                            debitLine.EntityRef = new QuickBookEntities.EntityRef(string.Empty, dr["EntityRefFullName"].ToString());
                            if (debitLine.EntityRef.FullName == null && debitLine.EntityRef.ListID == null)
                                debitLine.EntityRef = null;
                        }
                    }
                    else
                    {
                        // Within 1000 characters the name is used whole. The null check drops a
                        // reference whose constructor left both parts null.
                        debitLine.EntityRef = new QuickBookEntities.EntityRef(string.Empty, dr["EntityRefFullName"].ToString());
                        if (debitLine.EntityRef.FullName == null && debitLine.EntityRef.ListID == null)
                            debitLine.EntityRef = null;
                    }
                }
            }
            // TxnLineID is copied only when the cell is neither empty nor "<None>"; otherwise it
            // stays unset.
            if (dr.Table.Columns.Contains("TxnLineID"))
            {
                if (dr["TxnLineID"].ToString() != string.Empty)
                {
                    if (dr["TxnLineID"].ToString() != "<None>")
                        debitLine.TxnLineID = dr["TxnLineID"].ToString();
                }
            }
            // The class reference source is picked in this order: both ListID and FullName
            // columns, then ListID alone with an empty name, then FullName alone with a length
            // check.
            if (dr.Table.Columns.Contains("ClassRefListID") && dr.Table.Columns.Contains("ClassRefFullName"))
            {
                debitLine.ClassRef = new QuickBookEntities.ClassRef(dr["ClassRefListID"].ToString(), dr["ClassRefFullName"].ToString());
                // The same null check as for entities drops a reference that has neither part set.
                if (debitLine.ClassRef.FullName == null && debitLine.ClassRef.ListID == null)
                    debitLine.ClassRef = null;
            }
            else if (dr.Table.Columns.Contains("ClassRefListID"))
            {
                // With only a ListID column, the name is passed as empty and the ListID cell is
                // used as is.
                debitLine.ClassRef = new QuickBookEntities.ClassRef(dr["ClassRefListID"].ToString(), string.Empty);
                if (debitLine.ClassRef.FullName == null && debitLine.ClassRef.ListID == null)
                    debitLine.ClassRef = null;
            }
            else if (dr.Table.Columns.Contains("ClassRefFullName"))
            {
                // On the FullName-only path, an empty cell leaves ClassRef unset.
                if (dr["ClassRefFullName"].ToString() != string.Empty)
                {
                    // Class names longer than 1000 characters raise a prompt with the same choices
                    // as for entity names.
                    if (dr["ClassRefFullName"].ToString().Length > 1000)
                    {
                        if (!isIgnoreAll)
                        {
                            string strMessage = "This Class Full name (" + dr["ClassRefFullName"].ToString() + ") is exceeded maximum length of QuickBooks."
                                                        + "If you press cancel this record will not be added to QuickBooks."
                                                        + "If Ignore it will proceed.";
                            DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);

                            // Cancel drops the class reference and keeps the line.
                            if (Convert.ToString(result) == DialogResult.Cancel.ToString())
                                debitLine.ClassRef = null;
                            if (Convert.ToString(result) == DialogResult.Ignore.ToString())
                            {
                                // Ignore keeps the first 1000 characters, unless the null check
                                // discards the reference.
                                debitLine.ClassRef = new QuickBookEntities.ClassRef(string.Empty, dr["ClassRefFullName"].ToString());
                                if (debitLine.ClassRef.FullName == null && debitLine.ClassRef.ListID == null)
                                    debitLine.ClassRef = null;
                                else
                                    debitLine.ClassRef = new QuickBookEntities.ClassRef(string.Empty, dr["ClassRefFullName"].ToString().Substring(0, 1000));
                            }
                            if (Convert.ToString(result) == DialogResult.Abort.ToString())
                            {
                                isIgnoreAll = true;
                                #region Ignore the Record
                                // Abort truncates to 1000 characters here, like Ignore, and then
                                // stops all later prompts.
                                debitLine.ClassRef = new QuickBookEntities.ClassRef(string.Empty, dr["ClassRefFullName"].ToString());
                                if (debitLine.ClassRef.FullName == null && debitLine.ClassRef.ListID == null)
                                    debitLine.ClassRef = null;
                                else
                                    debitLine.ClassRef = new QuickBookEntities.ClassRef(string.Empty, dr["ClassRefFullName"].ToString().Substring(0, 1000));
                                #endregion
                            }
                            // No abandons the line and sets isQuit.
                            if (Convert.ToString(result) == DialogResult.No.ToString())
                            {
                                isQuit = true;
                                return null;
                            }
                        }
                        else
                        {
                            // After an ignore-all, the full name is kept silently.
                            debitLine.ClassRef = new QuickBookEntities.ClassRef(string.Empty, dr["ClassRefFullName"].ToString());
                            if (debitLine.ClassRef.FullName == null && debitLine.ClassRef.ListID == null)
                                debitLine.ClassRef = null;
                        }
                    }
                    else
                    {
                        // Within 1000 characters the name is used whole.
                        debitLine.ClassRef = new QuickBookEntities.ClassRef(string.Empty, dr["ClassRefFullName"].ToString());
                        if (debitLine.ClassRef.FullName == null && debitLine.ClassRef.ListID == null)
                            debitLine.ClassRef = null;
                    }
                }
            }
            // The sales-tax item reference follows the same three-way column choice as the class
            // reference but has no length check. If it ends up non-null, ImportJournalData sets
            // IsVarifyBalance on the entry.
            if (dr.Table.Columns.Contains("ItemSalesTaxRefListID") && dr.Table.Columns.Contains("ItemSalesTaxRefFullName"))
            {
                debitLine.ItemSalesTaxRef = new QuickBookEntities.ItemSalesTaxRef(dr["ItemSalesTaxRefListID"].ToString(), dr["ItemSalesTaxRefFullName"].ToString());
                if (debitLine.ItemSalesTaxRef.FullName == null && debitLine.ItemSalesTaxRef.ListID == null)
                    debitLine.ItemSalesTaxRef = null;
            }
            else if (dr.Table.Columns.Contains("ItemSalesTaxRefListID"))
            {
                debitLine.ItemSalesTaxRef = new QuickBookEntities.ItemSalesTaxRef(dr["ItemSalesTaxRefListID"].ToString(), string.Empty);
                if (debitLine.ItemSalesTaxRef.FullName == null && debitLine.ItemSalesTaxRef.ListID == null)
                    debitLine.ItemSalesTaxRef = null;
            }
            else if (dr.Table.Columns.Contains("ItemSalesTaxRefFullName"))
            {
                // The FullName-only case skips empty cells and leaves ItemSalesTaxRef unset.
                if (dr["ItemSalesTaxRefFullName"].ToString() != string.Empty)
                {
                    debitLine.ItemSalesTaxRef = new QuickBookEntities.ItemSalesTaxRef(string.Empty, dr["ItemSalesTaxRefFullName"].ToString());
                    if (debitLine.ItemSalesTaxRef.FullName == null && debitLine.ItemSalesTaxRef.ListID == null)
                        debitLine.ItemSalesTaxRef = null;
                }
            }
            #region BillableCheckBox
            // BillableStatus is optional; an empty cell leaves the field unset.
            if (dr.Table.Columns.Contains("BillableStatus"))
            {
                if (dr["BillableStatus"].ToString() != string.Empty)
                {
                    try
                    {
                        // Enum.Parse with ignoreCase accepts the member name in any letter case,
                        // or a numeric string. Converting the result back gives the enum's own
                        // text, so a defined value is stored with the member name as declared.
                        debitLine.BillableStatus = Convert.ToString((BillableStatus)Enum.Parse(typeof(BillableStatus), dr["BillableStatus"].ToString(), true));
                    }
                    catch
                    {
                        // Text that names no member ends up here and is stored as an empty string.
                        // There is no prompt and the line is not dropped.
                        debitLine.BillableStatus = string.Empty;
                    }
                }
            }
            #endregion
            #endregion

            // The line is returned even when Cancel answers cleared some of its references. Only
            // amount failures and No answers make this method return null.
            return debitLine;
        }
        /// <summary>
        /// This method is used to get the credit part from the data row for parsing.
        /// </summary>
        /// <param name="dr">Datarow</param>
        /// <returns></returns>
        private JournalCreditLine GetCreditLine(DataRow dr)
        {
            // Credit counterpart of GetDebitLine: the same steps in the same order, with the
            // differences noted below. The decimal is again only a parse test.
            Decimal amount;
            // IsValid works as in GetDebitLine: 1 means the raw Credit text is kept and the
            // formatting step is skipped.
            int IsValid = 0;
            JournalCreditLine journalCreditLine = new JournalCreditLine();
            // Callers reach this method only when the Credit cell has text.
            if (dr["Credit"].ToString() != string.Empty)
            {
                // The parse follows the current culture, as on the debit side.
                if (!Decimal.TryParse(dr["Credit"].ToString(), out amount))
                {
                    // Under StopOnError the user is asked; under ExcludeError the line is dropped
                    // silently by returning null.
                    if (CommonUtilities.GetInstance().ErrorHandlingType == ImportErrorType.StopOnError)
                    {
                        if (!isIgnoreAll)
                        {
                            string strMessage = "This Credit amount (" + dr["Credit"].ToString() + ") is not valid for this mapping." +
                                        "If you press cancel this record will not be added to QuickBooks." +
                                        "If Ignore it will proceed.";
                            // Prompt answers for the amount: Cancel drops the line, Ignore and
                            // Abort keep the raw text, and No drops the line and sets isQuit.
                            DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                            // Cancel returns null and leaves isQuit alone, so only this credit
                            // line is lost.
                            if (Convert.ToString(result1) == DialogResult.Cancel.ToString())
                                return null;
                            if (Convert.ToString(result1) == DialogResult.Ignore.ToString())
                            {
                                journalCreditLine.Amount = dr["Credit"].ToString();
                                IsValid = 1;
                            }
                            // Here Abort is checked before No. Each answer is a single value, so
                            // the order of the checks does not change the outcome.
                            if (Convert.ToString(result1) == DialogResult.Abort.ToString())
                            {
                                isIgnoreAll = true;
                                #region Ignore the Record
                                journalCreditLine.Amount = dr["Credit"].ToString();
                                IsValid = 1;
                                #endregion

                            }
                            // No flags the whole import to stop and returns null.
                            if (Convert.ToString(result1) == DialogResult.No.ToString())
                            {
                                isQuit = true;
                                return null;
                            }
                        }
                        else
                        {
                            // With isIgnoreAll set, the invalid credit text is kept without
                            // asking.
                            journalCreditLine.Amount = dr["Credit"].ToString();
                            IsValid = 1;
                        }
                    }
                    else if (CommonUtilities.GetInstance().ErrorHandlingType == ImportErrorType.ExcludeError)
                        return null;
                }
            }
            // Memo is handled as on the debit side: "<None>" skips it, and over-long text is
            // prompted for.
            if (dr.Table.Columns.Contains("Memo"))
            {
                if (dr["Memo"].ToString() != "<None>")
                {
                    if (dr["Memo"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                    {
                        if (!isIgnoreAll)
                        {
                            string strMessage = "This Memo (" + dr["Memo"].ToString() + ") is exceeded maximum length of QuickBooks."
                                                            + "If you press cancel this record will not be added to QuickBooks."
                                                            + "If Ignore it will proceed.";
                            // Cancel keeps the line without its memo, Ignore truncates, Abort
                            // keeps the full memo, and No abandons the line.
                            DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);

                            if (Convert.ToString(result) == DialogResult.Cancel.ToString())
                                journalCreditLine.Memo = null;
                            if (Convert.ToString(result) == DialogResult.Ignore.ToString())
                            {
                                // Ignore keeps the leading characters, up to the QBLengthConstants
                                // limit.
                                journalCreditLine.Memo = dr["Memo"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                            }
                            if (Convert.ToString(result) == DialogResult.Abort.ToString())
                            {
                                isIgnoreAll = true;
                                #region Ignore the Record
                                // Abort keeps the entire memo and stops later prompts.
                                journalCreditLine.Memo = dr["Memo"].ToString();
                                #endregion

                            }
                            // No abandons the line and sets isQuit.
                            if (Convert.ToString(result) == DialogResult.No.ToString())
                            {
                                isQuit = true;
                                return null;
                            }
                        }
                        else
                            journalCreditLine.Memo = dr["Memo"].ToString();
                    }
                    else
                        journalCreditLine.Memo = dr["Memo"].ToString();
                }
            }
            // A parsed credit is rebuilt in the same padded two-decimal form: "250" becomes
            // "000250.00". Because of Math.Abs, a credit typed as "-75.25" is stored as
            // "000075.25".
            if (IsValid != 1)
            {
                if (journalCreditLine.Amount != "00.00")
                    journalCreditLine.Amount = string.Format("{0:000000.00}", Math.Abs(Convert.ToDouble(dr["Credit"].ToString())));
            }
            #region Parsing Static Fields
            // As on the debit side, an AccountListID column wins, and AccountFullName is read
            // alongside it without a check.
            if (dr.Table.Columns.Contains("AccountListID"))
            {
                journalCreditLine.AccountRef = new QuickBookEntities.AccountRef(dr["AccountListID"].ToString(), dr["AccountFullName"].ToString());
            }
            else if (dr.Table.Columns.Contains("AccountFullName"))
            {
                // On the credit side, an empty AccountFullName leaves AccountRef unset instead of
                // building an empty reference.
                if (dr["AccountFullName"].ToString() != string.Empty)
                {
                    // Names beyond the QBLengthConstants account limit raise a prompt.
                    if (dr["AccountFullName"].ToString().Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                    {
                        if (!isIgnoreAll)
                        {
                            string strMessage = "This Account Full name (" + dr["AccountFullName"].ToString() + ") is exceeded maximum length of QuickBooks."
                                                        + "If you press cancel this record will not be added to QuickBooks."
                                                        + "If Ignore it will proceed.";
                            DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);

                            // Cancel leaves the line without an account reference.
                            if (Convert.ToString(result) == DialogResult.Cancel.ToString())
                                journalCreditLine.AccountRef = null;
                            if (Convert.ToString(result) == DialogResult.Ignore.ToString())
                            {
                                // Ignore keeps the name up to the limit.
                                journalCreditLine.AccountRef = new QuickBookEntities.AccountRef(string.Empty, dr["AccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000));
                            }
                            if (Convert.ToString(result) == DialogResult.Abort.ToString())
                            {
                                isIgnoreAll = true;
                                #region Ignore the Record
                                // On the credit side, Abort keeps the full account name rather
                                // than truncating it.
                                journalCreditLine.AccountRef = new QuickBookEntities.AccountRef(string.Empty, dr["AccountFullName"].ToString());
                                #endregion

                            }
                            // No abandons the line and sets isQuit.
                            if (Convert.ToString(result) == DialogResult.No.ToString())
                            {
                                isQuit = true;
                                return null;
                            }
                        }
                        else
                            journalCreditLine.AccountRef = new QuickBookEntities.AccountRef(string.Empty, dr["AccountFullName"].ToString());
                    }
                    else
                        journalCreditLine.AccountRef = new QuickBookEntities.AccountRef(string.Empty, dr["AccountFullName"].ToString());

                }
            }
            // When both entity columns exist, the reference is first built from the ListID and
            // FullName cells.
            if (dr.Table.Columns.Contains("EntityRefListID") && dr.Table.Columns.Contains("EntityRefFullName"))
            {
                journalCreditLine.EntityRef = new QuickBookEntities.EntityRef(dr["EntityRefListID"].ToString(), dr["EntityRefFullName"].ToString());
                if (journalCreditLine.EntityRef.FullName == null && journalCreditLine.EntityRef.ListID == null)
                    journalCreditLine.EntityRef = null;
            }
            // This check is separate from the one above, so it also runs when both columns exist.
            // A ListID other than "<None>" rebuilds the reference from both cells, reading
            // EntityRefFullName without a check, while "<None>" keeps whatever the first block
            // produced.
            if (dr.Table.Columns.Contains("EntityRefListID"))
            {
                if (dr["EntityRefListID"].ToString() != "<None>")
                {
                    journalCreditLine.EntityRef = new QuickBookEntities.EntityRef(dr["EntityRefListID"].ToString(), dr["EntityRefFullName"].ToString());
                    if (journalCreditLine.EntityRef.FullName == null && journalCreditLine.EntityRef.ListID == null)
                        journalCreditLine.EntityRef = null;
                }
            }
            else if (dr.Table.Columns.Contains("EntityRefFullName"))
            {
                // The FullName-only path, with its 1000-character check, runs only when the table
                // has no EntityRefListID column.
                if (dr["EntityRefFullName"].ToString() != "<None>")
                {
                    // Entity names longer than 1000 characters raise a prompt.
                    if (dr["EntityRefFullName"].ToString().Length > 1000)
                    {
                        if (!isIgnoreAll)
                        {
                            string strMessage = "This Entity Full name (" + dr["EntityRefFullName"].ToString() + ") is exceeded maximum length of QuickBooks."
                                                            + "If you press cancel this record will not be added to QuickBooks."
                                                            + "If Ignore it will proceed.";
                            DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);

                            // Cancel drops the entity reference and keeps the line.
                            if (Convert.ToString(result) == DialogResult.Cancel.ToString())
                                journalCreditLine.EntityRef = null;
                            if (Convert.ToString(result) == DialogResult.Ignore.ToString())
                            {
                                // Ignore keeps the first 1000 characters, unless the null check
                                // discards the reference.
                                journalCreditLine.EntityRef = new QuickBookEntities.EntityRef(string.Empty, dr["EntityRefFullName"].ToString());
                                if (journalCreditLine.EntityRef.FullName == null && journalCreditLine.EntityRef.ListID == null)
                                    journalCreditLine.EntityRef = null;
                                else
                                    journalCreditLine.EntityRef = new QuickBookEntities.EntityRef(string.Empty, dr["EntityRefFullName"].ToString().Substring(0, 1000));
                            }
                            if (Convert.ToString(result) == DialogResult.Abort.ToString())
                            {
                                isIgnoreAll = true;
                                #region Ignore the Record
                                // On the credit side, Abort also truncates the entity name to 1000
                                // characters, then stops later prompts.
                                journalCreditLine.EntityRef = new QuickBookEntities.EntityRef(string.Empty, dr["EntityRefFullName"].ToString());
                                if (journalCreditLine.EntityRef.FullName == null && journalCreditLine.EntityRef.ListID == null)
                                    journalCreditLine.EntityRef = null;
                                else
                                    journalCreditLine.EntityRef = new QuickBookEntities.EntityRef(string.Empty, dr["EntityRefFullName"].ToString().Substring(0, 1000));
                                #endregion
                            }
                            // No abandons the line and sets isQuit.
                            if (Convert.ToString(result) == DialogResult.No.ToString())
                            {
                                isQuit = true;
                                return null;
                            }
                        }
                        else
                        {
                            // After an ignore-all, the full name is kept silently.
                            journalCreditLine.EntityRef = new QuickBookEntities.EntityRef(string.Empty, dr["EntityRefFullName"].ToString());
                            if (journalCreditLine.EntityRef.FullName == null && journalCreditLine.EntityRef.ListID == null)
                                journalCreditLine.EntityRef = null;
                        }
                    }
                    else
                    {

                        // Within 1000 characters the name is used whole, subject to the null
                        // check.
                        journalCreditLine.EntityRef = new QuickBookEntities.EntityRef(string.Empty, dr["EntityRefFullName"].ToString());
                        if (journalCreditLine.EntityRef.FullName == null && journalCreditLine.EntityRef.ListID == null)
                            journalCreditLine.EntityRef = null;
                    }
                }
            }
            // Credit lines copy TxnLineID whenever the cell is non-empty, so the text "<None>" is
            // copied as it stands.
            if (dr.Table.Columns.Contains("TxnLineID"))
            {
                if (dr["TxnLineID"].ToString() != string.Empty)
                    journalCreditLine.TxnLineID = dr["TxnLineID"].ToString();
            }
            // The class reference uses the same three-way column choice as on the debit side.
            if (dr.Table.Columns.Contains("ClassRefListID") && dr.Table.Columns.Contains("ClassRefFullName"))
            {
                journalCreditLine.ClassRef = new QuickBookEntities.ClassRef(dr["ClassRefListID"].ToString(), dr["ClassRefFullName"].ToString());
                if (journalCreditLine.ClassRef.FullName == null && journalCreditLine.ClassRef.ListID == null)
                    journalCreditLine.ClassRef = null;
            }
            else if (dr.Table.Columns.Contains("ClassRefListID"))
            {
                journalCreditLine.ClassRef = new QuickBookEntities.ClassRef(dr["ClassRefListID"].ToString(), string.Empty);
                if (journalCreditLine.ClassRef.FullName == null && journalCreditLine.ClassRef.ListID == null)
                    journalCreditLine.ClassRef = null;
            }
            else if (dr.Table.Columns.Contains("ClassRefFullName"))
            {
                if (dr["ClassRefFullName"].ToString() != string.Empty)
                {
                    // Class names longer than 1000 characters raise a prompt.
                    if (dr["ClassRefFullName"].ToString().Length > 1000)
                    {
                        if (!isIgnoreAll)
                        {
                            string strMessage = "This Class Full name (" + dr["ClassRefFullName"].ToString() + ") is exceeded maximum length of QuickBooks."
                                                        + "If you press cancel this record will not be added to QuickBooks."
                                                        + "If Ignore it will proceed.";
                            DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);

                            // Cancel drops the class reference and keeps the line.
                            if (Convert.ToString(result) == DialogResult.Cancel.ToString())
                                journalCreditLine.ClassRef = null;
                            if (Convert.ToString(result) == DialogResult.Ignore.ToString())
                            {
                                journalCreditLine.ClassRef = new QuickBookEntities.ClassRef(string.Empty, dr["ClassRefFullName"].ToString());
                                if (journalCreditLine.ClassRef.FullName == null && journalCreditLine.ClassRef.ListID == null)
                                    journalCreditLine.ClassRef = null;
                                else
                                    journalCreditLine.ClassRef = new QuickBookEntities.ClassRef(string.Empty, dr["ClassRefFullName"].ToString().Substring(0, 1000));
                            }
                            // Abort truncates to 1000 characters and stops later prompts.
                            if (Convert.ToString(result) == DialogResult.Abort.ToString())
                            {
                                isIgnoreAll = true;
                                #region Ignore the Record
                                journalCreditLine.ClassRef = new QuickBookEntities.ClassRef(string.Empty, dr["ClassRefFullName"].ToString());
                                if (journalCreditLine.ClassRef.FullName == null && journalCreditLine.ClassRef.ListID == null)
                                    journalCreditLine.ClassRef = null;
                                else
                                    journalCreditLine.ClassRef = new QuickBookEntities.ClassRef(string.Empty, dr["ClassRefFullName"].ToString().Substring(0, 1000));
                                #endregion
                            }
                            // No abandons the line and sets isQuit.
                            if (Convert.ToString(result) == DialogResult.No.ToString())
                            {
                                isQuit = true;
                                return null;
                            }
                        }
                        else
                        {
                            // After an ignore-all, the full class name is kept silently.
                            journalCreditLine.ClassRef = new QuickBookEntities.ClassRef(string.Empty, dr["ClassRefFullName"].ToString());
                            if (journalCreditLine.ClassRef.FullName == null && journalCreditLine.ClassRef.ListID == null)
                                journalCreditLine.ClassRef = null;
                        }
                    }
                    else
                    {

                        journalCreditLine.ClassRef = new QuickBookEntities.ClassRef(string.Empty, dr["ClassRefFullName"].ToString());
                        if (journalCreditLine.ClassRef.FullName == null && journalCreditLine.ClassRef.ListID == null)
                            journalCreditLine.ClassRef = null;
                    }
                }
            }
            // Sales-tax item reference chosen by the same column order. A non-null result makes
            // ImportJournalData set IsVarifyBalance.
            if (dr.Table.Columns.Contains("ItemSalesTaxRefListID") && dr.Table.Columns.Contains("ItemSalesTaxRefFullName"))
            {
                journalCreditLine.ItemSalesTaxRef = new QuickBookEntities.ItemSalesTaxRef(dr["ItemSalesTaxRefListID"].ToString(), dr["ItemSalesTaxRefFullName"].ToString());
                if (journalCreditLine.ItemSalesTaxRef.FullName == null && journalCreditLine.ItemSalesTaxRef.ListID == null)
                    journalCreditLine.ItemSalesTaxRef = null;
            }
            else if (dr.Table.Columns.Contains("ItemSalesTaxRefListID"))
            {
                journalCreditLine.ItemSalesTaxRef = new QuickBookEntities.ItemSalesTaxRef(dr["ItemSalesTaxRefListID"].ToString(), string.Empty);
                if (journalCreditLine.ItemSalesTaxRef.FullName == null && journalCreditLine.ItemSalesTaxRef.ListID == null)
                    journalCreditLine.ItemSalesTaxRef = null;
            }
            else if (dr.Table.Columns.Contains("ItemSalesTaxRefFullName"))
            {
                // Here the FullName-only case does not skip empty cells; the null check alone
                // decides whether the reference is kept.
                journalCreditLine.ItemSalesTaxRef = new QuickBookEntities.ItemSalesTaxRef(string.Empty, dr["ItemSalesTaxRefFullName"].ToString());
                if (journalCreditLine.ItemSalesTaxRef.FullName == null && journalCreditLine.ItemSalesTaxRef.ListID == null)
                    journalCreditLine.ItemSalesTaxRef = null;
            }
            #region BillableCheckBox
            // BillableStatus is parsed as on the debit side.
            if (dr.Table.Columns.Contains("BillableStatus"))
            {
                if (dr["BillableStatus"].ToString() != string.Empty)
                {
                    try
                    {
                        // A case-insensitive name match is stored in the enum's declared spelling.
                        journalCreditLine.BillableStatus = Convert.ToString((BillableStatus)Enum.Parse(typeof(BillableStatus), dr["BillableStatus"].ToString(), true));
                    }
                    catch
                    {
                        // An unrecognised value becomes an empty string without a prompt.
                        journalCreditLine.BillableStatus = string.Empty;
                    }
                }
            }
            #endregion
            #endregion
            // Returned unless an amount failure or a No answer ended the method early.
            return journalCreditLine;
        }
        /// <summary>
        /// This mehtod is uused to parse the data from the excels into the journalentry class and then 
        /// convert the journalentry into a collection class.
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="logDirectory"></param>
        /// <returns></returns>
        public JournalQBEntryCollection ImportJournalData(DataTable dt, ref string logDirectory)
        {
            // Collects every entry built from the rows. Any early null return throws it away and
            // hands the caller null instead.
            JournalQBEntryCollection journalCollections = new JournalQBEntryCollection();
            // Looks up the open form named TransactionImporter and casts it. The import therefore
            // needs that form to be open, because its background worker drives progress and
            // cancellation.
            TransactionImporter.TransactionImporter objTransactionImporter
                         = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker is checked for CancellationPending before each row and each log file, and
            // ReportProgress is called once per row that is processed.
            System.ComponentModel.BackgroundWorker backgroundWorkerProcessLoader = objTransactionImporter.backgroundWorkerProcessLoader;
            // Both prompt flags start cleared for each import, so an ignore-all or quit from an
            // earlier run does not carry over.
            isIgnoreAll = false;
            isQuit = false;
            // Counter for the progress text. It is post-incremented, so the first row reads as row
            // 1.
            int rowCount = 1;
            foreach (DataRow dr in dt.Rows)
            {
                // A pending cancellation ends the import at once with null, in the else branch
                // below.
                if (!backgroundWorkerProcessLoader.CancellationPending)
                {
                    // Pauses 100 ms per row, so a 600-row table spends at least a minute sleeping
                    // on that alone.
                    System.Threading.Thread.Sleep(100);
                    // The percentage is always 0; the progress users see is carried by the
                    // ValidateRowCount text set next.
                    backgroundWorkerProcessLoader.ReportProgress(0);
                    // For example, the third row of a ten-row table sets "Validating row 3 of
                    // 10...".
                    CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + rowCount++ + " of " + dt.Rows.Count + "...";
                    #region Checking for empty records
                    // The quit check and the empty-row test sit in a try whose catch swallows any
                    // exception, so the row goes on to be processed if the test itself throws.
                    try
                    {
                        // A No answer given inside GetDebitLine or GetCreditLine on an earlier row
                        // is turned into a null result here, before any more prompts.
                        if (isQuit)
                            return null;
                        // Counts DBNull cells in the row. Empty strings are not DBNull and do not
                        // count.
                        Int32 emptyRecordCount = 0;
                        Boolean isNull = false;
                        // isNull is forced back to false until the count reaches the column total,
                        // so after the loop it is true only when every cell was DBNull. With three
                        // columns all null, the count goes 1, 2, 3 and isNull stays true; with one
                        // non-null cell the count never reaches 3.
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            isNull = dr.IsNull(dt.Columns[i]);
                            if (isNull)
                            {
                                emptyRecordCount = emptyRecordCount + 1;
                                if (emptyRecordCount != dt.Columns.Count)
                                    isNull = false;
                            }
                        }
                        // Fully empty rows are skipped without adding anything. The row counter
                        // has already moved on, so the progress text still counts them.
                        if (isNull && emptyRecordCount == dt.Columns.Count)
                            continue;
                    }
                    catch
                    {
                    }
                    #endregion
                    // With a RefNumber column, rows sharing a RefNumber are gathered into one
                    // journal entry. Without it, each row becomes its own entry in the else
                    // branch.
                    if (dt.Columns.Contains("RefNumber"))
                    {
                        #region Get each Transaction from the data table
                        // result receives the TryParse output for TxnDate and is copied into
                        // JournalDate when the date cell has text.
                        DateTime result = new DateTime();
                        // strRefNumber stays empty when the cell is empty, is "<None>", or is
                        // rejected. It serves only to decide later whether the entry's RefNumber
                        // is set.
                        string strTxnDate = string.Empty, strRefNumber = string.Empty;

                        if (dt.Columns.Contains("RefNumber"))
                        {
                            // Empty or "<None>" RefNumbers skip the length check altogether.
                            if (dr["RefNumber"].ToString() != "<None>" && dr["RefNumber"].ToString() != string.Empty)
                            {
                                // RefNumbers longer than the QBLengthConstants limit raise a
                                // prompt. None of the answers truncate them; the value is kept
                                // whole or the row is dropped.
                                if (dr["RefNumber"].ToString().Length > QBLengthConstants.MAXLENGTH_21)
                                {

                                    if (!isIgnoreAll)
                                    {
                                        string strMessage = "This RefNumber (" + dr["RefNumber"].ToString() + ") is exceeded maximum length of QuickBooks."
                                                                        + "If you press cancel this record will not be added to QuickBooks."
                                                                        + "If Ignore it will proceed.";
                                        DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                        // Abort keeps the full RefNumber and stops all later
                                        // prompts.
                                        if (Convert.ToString(result1) == DialogResult.Abort.ToString())
                                        {
                                            isIgnoreAll = true;
                                            #region Ignore the Record
                                            strRefNumber = dr["RefNumber"].ToString();
                                            #endregion
                                        }
                                        // Cancel moves on to the next row. Nothing from this row
                                        // has been stored yet, so it leaves no trace.
                                        if (Convert.ToString(result1) == DialogResult.Cancel.ToString())
                                            continue;
                                        // No sets isQuit and ends the import with null.
                                        if (Convert.ToString(result1) == DialogResult.No.ToString())
                                        {
                                            isQuit = true;
                                            return null;
                                        }
                                        // Ignore keeps the over-long RefNumber unchanged.
                                        if (Convert.ToString(result1) == DialogResult.Ignore.ToString())
                                        {
                                            strRefNumber = dr["RefNumber"].ToString();
                                        }
                                    }
                                    else
                                        strRefNumber = dr["RefNumber"].ToString();
                                }
                                else
                                    strRefNumber = dr["RefNumber"].ToString();
                            }
                        }
                        #endregion
                        // Looks for an entry already built for this RefNumber, using the raw cell
                        // text whether or not strRefNumber was accepted.
                        JournalQBEntry Journalcoll = journalCollections.FindJournalEntry(dr["RefNumber"].ToString());
                        #region Parsing Data to JournalQBEntry object
                        // No entry found: this row opens a new one, fills its header fields and
                        // adds its first line. It then skips the section meant for later rows by
                        // means of the continue at the end of this block.
                        if (Journalcoll == null)
                        {
                            Journalcoll = new JournalQBEntry();
                            if (dt.Columns.Contains("TxnDate"))
                            {
                                // "<None>" or an empty cell leaves TxnDate unset.
                                if (dr["TxnDate"].ToString() != "<None>" && dr["TxnDate"].ToString() != string.Empty)
                                {
                                    strTxnDate = dr["TxnDate"].ToString();
                                    DateTime d = new DateTime();
                                    // DateTime.TryParse follows the current culture. When it
                                    // fails, an exact day/month/year form with slashes is tried
                                    // before the user is asked.
                                    if (!DateTime.TryParse(dr["TxnDate"].ToString(), out result))
                                    {
                                        bool isValid = false;
                                        try
                                        {
                                            // ParseExact with the invariant culture accepts a
                                            // two-digit day, a two-digit month and a four-digit
                                            // year, in that order. It therefore catches, for
                                            // example, a value whose first part is above 12, which
                                            // a month-first culture rejects.
                                            d = DateTime.ParseExact(strTxnDate, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                            isValid = true;
                                        }
                                        catch
                                        {
                                            isValid = false;
                                        }
                                        // Neither format matched, so the prompt decides whether
                                        // the raw text is stored unchanged.
                                        if (!isValid)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This TxnDate (" + dr["TxnDate"].ToString() + ") is not valid for this mapping."
                                                                        + "If you press cancel this record will not be added to QuickBooks."
                                                                        + "If Ignore it will proceed.";
                                                DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                                // Abort stores the raw date text and stops later
                                                // prompts.
                                                if (Convert.ToString(result1) == DialogResult.Abort.ToString())
                                                {
                                                    isIgnoreAll = true;
                                                    Journalcoll.TxnDate = dr["TxnDate"].ToString();
                                                }
                                                // Cancel skips the row before the new entry is added
                                                // to the collection, so the entry is dropped along
                                                // with it.
                                                if (Convert.ToString(result1) == DialogResult.Cancel.ToString())
                                                    continue;
                                                // No ends the import with null.
                                                if (Convert.ToString(result1) == DialogResult.No.ToString())
                                                {
                                                    isQuit = true;
                                                    return null;
                                                }
                                                // Ignore stores the date text exactly as typed.
                                                if (Convert.ToString(result1) == DialogResult.Ignore.ToString())
                                                {
                                                    Journalcoll.TxnDate = dr["TxnDate"].ToString();
                                                }
                                            }
                                            else
                                                Journalcoll.TxnDate = dr["TxnDate"].ToString();
                                        }
                                        else
                                            Journalcoll.TxnDate = d.ToString("yyyy-MM-dd");
                                    }
                                    else
                                        Journalcoll.TxnDate = DateTime.Parse(dr["TxnDate"].ToString()).ToString("yyyy-MM-dd");
                                }
                                if (strTxnDate != string.Empty)
                                    Journalcoll.JournalDate = result;
                            }
                            // RefNumber is set only when the value passed the checks above; an
                            // empty or "<None>" cell leaves it unset.
                            if (strRefNumber != string.Empty)
                                Journalcoll.RefNumber = dr["RefNumber"].ToString();
                            // IsAdjustment accepts an integer or the words true and false, in any
                            // letter case.
                            if (dt.Columns.Contains("IsAdjustment"))
                            {
                                if (dr["IsAdjustment"].ToString() != "<None>" && dr["IsAdjustment"].ToString() != string.Empty)
                                {
                                    Int32 i = 0;
                                    // Integers map to "true" when above zero and to "false"
                                    // otherwise, so "2" gives "true" while "0" and "-1" give
                                    // "false".
                                    if (int.TryParse(dr["IsAdjustment"].ToString(), out i))
                                        Journalcoll.IsAdjustment = Convert.ToString(Convert.ToInt32(dr["IsAdjustment"].ToString()) > 0 ? "true" : "false");
                                    else
                                    {
                                        string strMessageValidation = string.Empty;
                                        // The words are compared and stored in lower case, so
                                        // "TRUE" becomes "true".
                                        if (dr["IsAdjustment"].ToString().ToLower() == "true")
                                            Journalcoll.IsAdjustment = dr["IsAdjustment"].ToString().ToLower();
                                        else if (dr["IsAdjustment"].ToString().ToLower() == "false")
                                            Journalcoll.IsAdjustment = dr["IsAdjustment"].ToString().ToLower();
                                        else strMessageValidation = "invalid";

                                        // strMessageValidation only marks that the text was
                                        // neither an integer nor one of the two words.
                                        if (strMessageValidation != string.Empty)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This IsAdjustment (" + dr["IsAdjustment"].ToString() + ") is invalid for this mapping."
                                                                        + "If you press cancel this record will not be added to QuickBooks."
                                                                        + "If Ignore it will proceed.";
                                                DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                                // Abort stores the raw text and stops later prompts.
                                                if (Convert.ToString(result1) == DialogResult.Abort.ToString())
                                                {
                                                    isIgnoreAll = true;
                                                    Journalcoll.IsAdjustment = dr["IsAdjustment"].ToString();
                                                }
                                                // Cancel drops the row and the entry it would have
                                                // opened.
                                                if (Convert.ToString(result1) == DialogResult.Cancel.ToString())
                                                    continue;
                                                if (Convert.ToString(result1) == DialogResult.Ignore.ToString())
                                                {
                                                    Journalcoll.IsAdjustment = dr["IsAdjustment"].ToString();
                                                }
                                                // No ends the import with null.
                                                if (Convert.ToString(result1) == DialogResult.No.ToString())
                                                {
                                                    isQuit = true;
                                                    return null;
                                                }
                                            }
                                            else
                                                Journalcoll.IsAdjustment = dr["IsAdjustment"].ToString();

                                        }
                                    }
                                }
                            }
                            // IsHomeCurrencyAdjustment uses the same integer-or-word rule and the
                            // same prompt as IsAdjustment.
                            if (dt.Columns.Contains("IsHomeCurrencyAdjustment"))
                            {
                                if (dr["IsHomeCurrencyAdjustment"].ToString() != "<None>" && dr["IsHomeCurrencyAdjustment"].ToString() != string.Empty)
                                {
                                    Int32 i = 0;
                                    if (int.TryParse(dr["IsHomeCurrencyAdjustment"].ToString(), out i))
                                        Journalcoll.IsHomeCurrencyAdjustment = Convert.ToString(Convert.ToInt32(dr["IsHomeCurrencyAdjustment"].ToString()) > 0 ? "true" : "false");
                                    else
                                    {
                                        string strMessageValidation = string.Empty;
                                        if (dr["IsHomeCurrencyAdjustment"].ToString().ToLower() == "true")
                                            Journalcoll.IsHomeCurrencyAdjustment = dr["IsHomeCurrencyAdjustment"].ToString().ToLower();
                                        else if (dr["IsHomeCurrencyAdjustment"].ToString().ToLower() == "false")
                                            Journalcoll.IsHomeCurrencyAdjustment = dr["IsHomeCurrencyAdjustment"].ToString().ToLower();
                                        else strMessageValidation = "invalid";

                                        if (strMessageValidation != string.Empty)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This IsHomeCurrencyAdjustment (" + dr["IsHomeCurrencyAdjustment"].ToString() + ") is invalid for this mapping."
                                                                        + "If you press cancel this record will not be added to QuickBooks."
                                                                        + "If Ignore it will proceed.";
                                                DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                                // Here Cancel is checked first. Each answer is a
                                                // single value, so the order of the checks does not
                                                // matter.
                                                if (Convert.ToString(result1) == DialogResult.Cancel.ToString())
                                                    continue;
                                                if (Convert.ToString(result1) == DialogResult.No.ToString())
                                                {
                                                    isQuit = true;
                                                    return null;
                                                }
                                                if (Convert.ToString(result1) == DialogResult.Abort.ToString())
                                                {
                                                    isIgnoreAll = true;
                                                    Journalcoll.IsHomeCurrencyAdjustment = dr["IsHomeCurrencyAdjustment"].ToString();
                                                }
                                                if (Convert.ToString(result1) == DialogResult.Ignore.ToString())
                                                {
                                                    Journalcoll.IsHomeCurrencyAdjustment = dr["IsHomeCurrencyAdjustment"].ToString();
                                                }
                                            }
                                            else
                                                Journalcoll.IsHomeCurrencyAdjustment = dr["IsHomeCurrencyAdjustment"].ToString();
                                        }
                                    }
                                }
                            }
                            // IsAmountsEnteredInHomeCurrency follows the same integer-or-word rule
                            // again.
                            if (dt.Columns.Contains("IsAmountsEnteredInHomeCurrency"))
                            {
                                if (dr["IsAmountsEnteredInHomeCurrency"].ToString() != "<None>" && dr["IsAmountsEnteredInHomeCurrency"].ToString() != string.Empty)
                                {
                                    Int32 i = 0;
                                    if (int.TryParse(dr["IsAmountsEnteredInHomeCurrency"].ToString(), out i))
                                        Journalcoll.IsAmountsEnteredInHomeCurrency = Convert.ToString(Convert.ToInt32(dr["IsAmountsEnteredInHomeCurrency"].ToString()) > 0 ? "true" : "false");
                                    else
                                    {
                                        string strMessageValidation = string.Empty;
                                        if (dr["IsAmountsEnteredInHomeCurrency"].ToString().ToLower() == "true")
                                            Journalcoll.IsAmountsEnteredInHomeCurrency = dr["IsAmountsEnteredInHomeCurrency"].ToString().ToLower();
                                        else if (dr["IsAmountsEnteredInHomeCurrency"].ToString().ToLower() == "false")
                                            Journalcoll.IsAmountsEnteredInHomeCurrency = dr["IsAmountsEnteredInHomeCurrency"].ToString().ToLower();
                                        else strMessageValidation = "invalid";

                                        if (strMessageValidation != string.Empty)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This IsAmountsEnteredInHomeCurrency (" + dr["IsAmountsEnteredInHomeCurrency"].ToString() + ") is invalid for this mapping."
                                                                        + "If you press cancel this record will not be added to QuickBooks."
                                                                        + "If Ignore it will proceed.";
                                                DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                                // Cancel drops this row and its new entry.
                                                if (Convert.ToString(result1) == DialogResult.Cancel.ToString())
                                                    continue;
                                                if (Convert.ToString(result1) == DialogResult.No.ToString())
                                                {
                                                    isQuit = true;
                                                    return null;
                                                }
                                                if (Convert.ToString(result1) == DialogResult.Abort.ToString())
                                                {
                                                    isIgnoreAll = true;
                                                    Journalcoll.IsAmountsEnteredInHomeCurrency = dr["IsAmountsEnteredInHomeCurrency"].ToString();
                                                }
                                                if (Convert.ToString(result1) == DialogResult.Ignore.ToString())
                                                {
                                                    Journalcoll.IsAmountsEnteredInHomeCurrency = dr["IsAmountsEnteredInHomeCurrency"].ToString();
                                                }
                                            }
                                            else
                                                Journalcoll.IsAmountsEnteredInHomeCurrency = dr["IsAmountsEnteredInHomeCurrency"].ToString();
                                        }
                                    }
                                }
                            }
                            // Currency names longer than 64 characters raise a prompt; "<None>"
                            // and empty cells leave CurrencyRef unset.
                            if (dt.Columns.Contains("CurrencyFullName"))
                            {
                                if (dr["CurrencyFullName"].ToString() != "<None>" && dr["CurrencyFullName"].ToString() != string.Empty)
                                {
                                    if (dr["CurrencyFullName"].ToString().Length > 64)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strMessage = "This Currency Ref Full name (" + dr["CurrencyFullName"].ToString() + ") is exceeded maximum length of QuickBooks." +
                                                                        "If you press cancel this record will not be added to QuickBooks." +
                                                                        "If Ignore it will proceed.";
                                            DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                            // Cancel drops the row and its unsaved entry.
                                            if (Convert.ToString(result1) == DialogResult.Cancel.ToString())
                                                continue;
                                            if (Convert.ToString(result1) == DialogResult.Abort.ToString())
                                            {
                                                isIgnoreAll = true;
                                                // Abort keeps the full currency name. The reference
                                                // is dropped if its FullName comes back null.
                                                Journalcoll.CurrencyRef = new QuickBookEntities.CurrencyRef(dr["CurrencyFullName"].ToString());
                                                if (Journalcoll.CurrencyRef.FullName == null)
                                                    Journalcoll.CurrencyRef = null;
                                            }
                                            // No ends the import with null.
                                            if (Convert.ToString(result1) == DialogResult.No.ToString())
                                            {
                                                isQuit = true;
                                                return null;
                                            }
                                            if (Convert.ToString(result1) == DialogResult.Ignore.ToString())
                                            {
                                                // Ignore keeps the first 64 characters of the name.
                                                Journalcoll.CurrencyRef = new QuickBookEntities.CurrencyRef(dr["CurrencyFullName"].ToString());
                                                if (Journalcoll.CurrencyRef.FullName == null)
                                                    Journalcoll.CurrencyRef = null;
                                                else
                                                    Journalcoll.CurrencyRef = new QuickBookEntities.CurrencyRef(dr["CurrencyFullName"].ToString().Substring(0, 64));
                                            }
                                        }
                                        else
                                        {
                                            // After an ignore-all, the full name is kept silently.
                                            Journalcoll.CurrencyRef = new QuickBookEntities.CurrencyRef(dr["CurrencyFullName"].ToString());
                                            if (Journalcoll.CurrencyRef.FullName == null)
                                                Journalcoll.CurrencyRef = null;
                                        }
                                    }
                                    else
                                    {
                                        // Within 64 characters the name is used whole.
                                        Journalcoll.CurrencyRef = new QuickBookEntities.CurrencyRef(dr["CurrencyFullName"].ToString());
                                        if (Journalcoll.CurrencyRef.FullName == null)
                                            Journalcoll.CurrencyRef = null;
                                    }
                                }
                            }
                            // ExchangeRate is optional; an empty cell leaves it unset.
                            if (dt.Columns.Contains("ExchangeRate"))
                            {
                                if (dr["ExchangeRate"].ToString() != string.Empty)
                                {
                                    Decimal exchangeRate;
                                    // A rate that parses as a decimal is kept to six places and
                                    // zero-padded. For example, "1.2345" becomes "00000001.234500".
                                    if (!Decimal.TryParse(dr["ExchangeRate"].ToString(), out exchangeRate))
                                    {
                                        // Unparsable rates raise a prompt, and both Ignore and
                                        // Abort store the raw text.
                                        if (!isIgnoreAll)
                                        {
                                            string strMessage = "This ExchangeRate ( " + dr["ExchangeRate"].ToString() + " ) is not valid for quickbooks ." +
                                                                          "If you press cancel this record will not be added to QuickBooks." +
                                                                          "If Ignore it will proceed.";
                                            DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                            // Cancel drops the row and its unsaved entry.
                                            if (Convert.ToString(result1) == DialogResult.Cancel.ToString())
                                                continue;
                                            if (Convert.ToString(result1) == DialogResult.Abort.ToString())
                                            {
                                                isIgnoreAll = true;
                                                Journalcoll.ExchangeRate = dr["ExchangeRate"].ToString();
                                            }
                                            // No ends the import with null.
                                            if (Convert.ToString(result1) == DialogResult.No.ToString())
                                            {
                                                isQuit = true;
                                                return null;
                                            }
                                            if (Convert.ToString(result1) == DialogResult.Ignore.ToString())
                                            {
                                                string strExchangeRate = dr["ExchangeRate"].ToString();
                                                Journalcoll.ExchangeRate = strExchangeRate;
                                            }
                                        }
                                        else
                                            Journalcoll.ExchangeRate = dr["ExchangeRate"].ToString();
                                    }
                                    else
                                        Journalcoll.ExchangeRate = string.Format("{0:00000000.000000}", Convert.ToDouble(dr["ExchangeRate"].ToString()));
                                }
                            }
                            // IsBillable uses the same integer-or-word rule as the adjustment
                            // flags.
                            if (dt.Columns.Contains("IsBillable"))
                            {
                                if (dr["IsBillable"].ToString() != "<None>" && dr["IsBillable"].ToString() != string.Empty)
                                {
                                    Int32 i = 0;
                                    if (int.TryParse(dr["IsBillable"].ToString(), out i))
                                        Journalcoll.IsBillable = Convert.ToString(Convert.ToInt32(dr["IsBillable"].ToString()) > 0 ? "true" : "false");
                                    else
                                    {
                                        string strMessageValidation = string.Empty;
                                        if (dr["IsBillable"].ToString().ToLower() == "true")
                                            Journalcoll.IsBillable = dr["IsBillable"].ToString().ToLower();
                                        else if (dr["IsBillable"].ToString().ToLower() == "false")
                                            Journalcoll.IsBillable = dr["IsBillable"].ToString().ToLower();
                                        else strMessageValidation = "invalid";

                                        if (strMessageValidation != string.Empty)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This IsBillable (" + dr["IsBillable"].ToString() + ") is invalid for this mapping."
                                                                        + "If you press cancel this record will not be added to QuickBooks."
                                                                        + "If Ignore it will proceed.";
                                                DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                                // Cancel drops the row and its unsaved entry.
                                                if (Convert.ToString(result1) == DialogResult.Cancel.ToString())
                                                    continue;
                                                if (Convert.ToString(result1) == DialogResult.No.ToString())
                                                {
                                                    isQuit = true;
                                                    return null;
                                                }
                                                if (Convert.ToString(result1) == DialogResult.Ignore.ToString())
                                                {
                                                    Journalcoll.IsBillable = dr["IsBillable"].ToString();
                                                }
                                                if (Convert.ToString(result1) == DialogResult.Abort.ToString())
                                                {
                                                    isIgnoreAll = true;
                                                    Journalcoll.IsBillable = dr["IsBillable"].ToString();
                                                }
                                            }
                                            else
                                                Journalcoll.IsBillable = dr["IsBillable"].ToString();
                                        }
                                    }
                                }
                            }
                            if (dt.Columns.Contains("IsBillable"))
                            {
                                if (dr["IsBillable"].ToString() != "<None>" && dr["IsBillable"].ToString() != string.Empty)
                                {
                                    Int32 i = 0;
                                    if (int.TryParse(dr["IsBillable"].ToString(), out i))
                                        Journalcoll.IsBillable = Convert.ToString(Convert.ToInt32(dr["IsBillable"].ToString()) > 0 ? "true" : "false");
                                    else
                                    {
                                        string strMessageValidation = string.Empty;
                                        if (dr["IsBillable"].ToString().ToLower() == "true")
                                            Journalcoll.IsBillable = dr["IsBillable"].ToString().ToLower();
                                        else if (dr["IsBillable"].ToString().ToLower() == "false")
                                            Journalcoll.IsBillable = dr["IsBillable"].ToString().ToLower();
                                        else strMessageValidation = "invalid";

                                        if (strMessageValidation != string.Empty)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This IsBillable (" + dr["IsBillable"].ToString() + ") is invalid for this mapping."
                                                                        + "If you press cancel this record will not be added to QuickBooks."
                                                                        + "If Ignore it will proceed.";
                                                DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(result1) == DialogResult.Cancel.ToString())
                                                    continue;
                                                if (Convert.ToString(result1) == DialogResult.No.ToString())
                                                {
                                                    isQuit = true;
                                                    return null;
                                                }
                                                if (Convert.ToString(result1) == DialogResult.Ignore.ToString())
                                                {
                                                    Journalcoll.IsBillable = dr["IsBillable"].ToString();
                                                }
                                                if (Convert.ToString(result1) == DialogResult.Abort.ToString())
                                                {
                                                    isIgnoreAll = true;
                                                    Journalcoll.IsBillable = dr["IsBillable"].ToString();
                                                }
                                            }
                                            else
                                                Journalcoll.IsBillable = dr["IsBillable"].ToString();
                                        }
                                    }
                                }
                            }
                            #region Checking for Debit and Credit Columns
                            // On this path, entries are added to the collection only inside this
                            // block, once their line has been built.
                            if (dt.Columns.Contains("Debit") && dt.Columns.Contains("Credit"))
                            {
                                // A row with neither amount still adds the entry with its header
                                // fields only.
                                if (dr["Debit"].ToString() == string.Empty && dr["Credit"].ToString() == string.Empty)
                                    journalCollections.Add(Journalcoll);
                                if (dr["Debit"].ToString() != string.Empty && dr["Credit"].ToString() == string.Empty)
                                {
                                    // Debit only. A null line, from Cancel, ExcludeError or No,
                                    // skips the row and leaves the new entry out of the
                                    // collection.
                                    JournalDebitLine ar = GetDebitLine(dr);
                                    if (ar == null)
                                        continue;
                                    Journalcoll.JournalDebitLine.Add(ar);
                                    // Any line with a sales-tax item reference marks the entry
                                    // with IsVarifyBalance.
                                    if (ar.ItemSalesTaxRef != null)
                                        Journalcoll.IsVarifyBalance = true;
                                    try
                                    {
                                        // Running debit total: "000100.00" and "000250.50" on two
                                        // rows add up to 350.50. Raw text kept after an Ignore
                                        // answer may not convert, and the empty catch then leaves
                                        // the total unchanged.
                                        Journalcoll.DrAmount = Journalcoll.DrAmount + Convert.ToDecimal(ar.Amount);
                                    }
                                    catch
                                    {
                                    }
                                    // The entry joins the collection together with its first line.
                                    journalCollections.Add(Journalcoll);
                                }
                                else if (dr["Debit"].ToString() == string.Empty && dr["Credit"].ToString() != string.Empty)
                                {
                                    // Credit only, handled the same way as the debit-only case.
                                    JournalCreditLine ar = GetCreditLine(dr);
                                    if (ar == null)
                                        continue;
                                    Journalcoll.JournalCreditLine.Add(ar);
                                    if (ar.ItemSalesTaxRef != null)
                                        Journalcoll.IsVarifyBalance = true;
                                    try
                                    {
                                        // Running credit total, summed the same way as the debit
                                        // total.
                                        Journalcoll.CrAmount = Journalcoll.CrAmount + Convert.ToDecimal(ar.Amount);
                                    }
                                    catch
                                    {

                                    }
                                    journalCollections.Add(Journalcoll);
                                }
                                else if (dr["Debit"].ToString() != string.Empty && dr["Credit"].ToString() != string.Empty)
                                {
                                    // Both amounts on one row give the entry one debit and one
                                    // credit line, and each side is added if it was built.
                                    JournalDebitLine journalDebitLine = GetDebitLine(dr);
                                    JournalCreditLine journalCreditLine = GetCreditLine(dr);
                                    if (journalDebitLine != null)
                                    {
                                        Journalcoll.JournalDebitLine.Add(journalDebitLine);
                                        if (journalDebitLine.ItemSalesTaxRef != null)
                                            Journalcoll.IsVarifyBalance = true;
                                        try
                                        {
                                            Journalcoll.DrAmount = Journalcoll.DrAmount + Convert.ToDecimal(journalDebitLine.Amount);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (journalCreditLine != null)
                                    {
                                        Journalcoll.JournalCreditLine.Add(journalCreditLine);
                                        if (journalCreditLine.ItemSalesTaxRef != null)
                                            Journalcoll.IsVarifyBalance = true;
                                        try
                                        {
                                            Journalcoll.CrAmount = Journalcoll.CrAmount + Convert.ToDecimal(journalCreditLine.Amount);
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    // The entry is added even if one of its two sides was dropped.
                                    journalCollections.Add(Journalcoll);
                                    // Only when both sides came back null does the whole import
                                    // stop with null; the entry has already been added at that
                                    // point.
                                    if (journalDebitLine == null && journalCreditLine == null)
                                        return null;
                                }
                            }
                            // The first row of the entry is complete here. Skipping ahead keeps
                            // the section for later rows from attaching this row's lines a second
                            // time.
                            continue;
                        }
                        #endregion
                        #region Parsing the Second Row after the JournalQBEntry object
                        // An entry was found, but its RefNumber differs from this row's non-empty
                        // value. A fresh entry is then built from this row's header fields, as for
                        // a first row.
                        if (Journalcoll.RefNumber != dr["RefNumber"].ToString() && dr["RefNumber"].ToString() != string.Empty)
                        {
                            Journalcoll = new JournalQBEntry();
                            if (dt.Columns.Contains("TxnDate"))
                            {
                                // Date handling repeats the culture-then-day-first parsing used
                                // for a first row.
                                if (dr["TxnDate"].ToString() != "<None>" && dr["TxnDate"].ToString() != string.Empty)
                                {
                                    strTxnDate = dr["TxnDate"].ToString();
                                    DateTime d = new DateTime();
                                    if (!DateTime.TryParse(dr["TxnDate"].ToString(), out result))
                                    {
                                        bool isValid = false;
                                        try
                                        {
                                            d = DateTime.ParseExact(strTxnDate, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                            isValid = true;
                                        }
                                        catch
                                        {
                                            isValid = false;
                                        }
                                        if (!isValid)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This TxnDate (" + dr["TxnDate"].ToString() + ") is not valid for this mapping."
                                                                        + "If you press cancel this record will not be added to QuickBooks."
                                                                        + "If Ignore it will proceed.";
                                                DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                                // Cancel skips the row; the fresh entry has not been
                                                // added yet, so it is dropped.
                                                if (Convert.ToString(result1) == DialogResult.Cancel.ToString())
                                                    continue;
                                                if (Convert.ToString(result1) == DialogResult.Ignore.ToString())
                                                {
                                                    Journalcoll.TxnDate = dr["TxnDate"].ToString();
                                                }
                                                // No ends the import with null.
                                                if (Convert.ToString(result1) == DialogResult.No.ToString())
                                                {
                                                    isQuit = true;
                                                    return null;
                                                }
                                                if (Convert.ToString(result1) == DialogResult.Abort.ToString())
                                                {
                                                    isIgnoreAll = true;
                                                    Journalcoll.TxnDate = dr["TxnDate"].ToString();
                                                }
                                            }
                                            else
                                                Journalcoll.TxnDate = dr["TxnDate"].ToString();
                                        }
                                        else
                                            Journalcoll.TxnDate = d.ToString("yyyy-MM-dd");
                                    }
                                    else
                                        Journalcoll.TxnDate = DateTime.Parse(dr["TxnDate"].ToString()).ToString("yyyy-MM-dd");
                                }
                                if (strTxnDate != string.Empty)
                                    Journalcoll.JournalDate = result;
                            }
                            // RefNumber is set only when it passed the earlier checks.
                            if (strRefNumber != string.Empty)
                                Journalcoll.RefNumber = dr["RefNumber"].ToString();
                            if (dt.Columns.Contains("IsAdjustment"))
                            {
                                // Only "<None>" is excluded here, so an empty cell goes on to the
                                // checks below.
                                if (dr["IsAdjustment"].ToString() != "<None>")
                                {
                                    Int32 i = 0;
                                    if (int.TryParse(dr["IsAdjustment"].ToString(), out i))
                                        Journalcoll.IsAdjustment = Convert.ToString(Convert.ToInt32(dr["IsAdjustment"].ToString()) > 0 ? "true" : "false");
                                    else
                                    {
                                        string strMessageValidation = string.Empty;
                                        if (dr["IsAdjustment"].ToString().ToLower() == "true")
                                            Journalcoll.IsAdjustment = dr["IsAdjustment"].ToString().ToLower();
                                        else if (dr["IsAdjustment"].ToString().ToLower() == "false")
                                            Journalcoll.IsAdjustment = dr["IsAdjustment"].ToString().ToLower();
                                        else strMessageValidation = "invalid";
                                        if (strMessageValidation != string.Empty)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This IsAdjustment (" + dr["IsAdjustment"].ToString() + ") is invalid for this mapping."
                                                                        + "If you press cancel this record will not be added to QuickBooks."
                                                                        + "If Ignore it will proceed.";
                                                DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                                // Cancel skips the row and its fresh entry.
                                                if (Convert.ToString(result1) == DialogResult.Cancel.ToString())
                                                    continue;
                                                if (Convert.ToString(result1) == DialogResult.Ignore.ToString())
                                                {
                                                    Journalcoll.IsAdjustment = dr["IsAdjustment"].ToString();
                                                }
                                                if (Convert.ToString(result1) == DialogResult.No.ToString())
                                                {
                                                    isQuit = true;
                                                    return null;
                                                }
                                                if (Convert.ToString(result1) == DialogResult.Abort.ToString())
                                                {
                                                    isIgnoreAll = true;
                                                    Journalcoll.IsAdjustment = dr["IsAdjustment"].ToString();
                                                }
                                            }
                                            else
                                                Journalcoll.IsAdjustment = dr["IsAdjustment"].ToString();
                                        }

                                    }
                                }
                            }
                            // Same integer-or-word handling as in the first-row section.
                            if (dt.Columns.Contains("IsHomeCurrencyAdjustment"))
                            {
                                if (dr["IsHomeCurrencyAdjustment"].ToString() != "<None>" && dr["IsHomeCurrencyAdjustment"].ToString() != string.Empty)
                                {
                                    Int32 i = 0;
                                    if (int.TryParse(dr["IsHomeCurrencyAdjustment"].ToString(), out i))
                                        Journalcoll.IsHomeCurrencyAdjustment = Convert.ToString(Convert.ToInt32(dr["IsHomeCurrencyAdjustment"].ToString()) > 0 ? "true" : "false");
                                    else
                                    {
                                        string strMessageValidation = string.Empty;
                                        if (dr["IsHomeCurrencyAdjustment"].ToString().ToLower() == "true")
                                            Journalcoll.IsHomeCurrencyAdjustment = dr["IsHomeCurrencyAdjustment"].ToString().ToLower();
                                        else if (dr["IsHomeCurrencyAdjustment"].ToString().ToLower() == "false")
                                            Journalcoll.IsHomeCurrencyAdjustment = dr["IsHomeCurrencyAdjustment"].ToString().ToLower();
                                        else strMessageValidation = "invalid";
                                        if (strMessageValidation != string.Empty)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This IsHomeCurrencyAdjustment (" + dr["IsHomeCurrencyAdjustment"].ToString() + ") is invalid for this mapping."
                                                                        + "If you press cancel this record will not be added to QuickBooks."
                                                                        + "If Ignore it will proceed.";
                                                DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(result1) == DialogResult.Cancel.ToString())
                                                    continue;
                                                if (Convert.ToString(result1) == DialogResult.Ignore.ToString())
                                                {
                                                    Journalcoll.IsHomeCurrencyAdjustment = dr["IsHomeCurrencyAdjustment"].ToString();
                                                }
                                                if (Convert.ToString(result1) == DialogResult.No.ToString())
                                                {
                                                    isQuit = true;
                                                    return null;
                                                }
                                                if (Convert.ToString(result1) == DialogResult.Abort.ToString())
                                                {
                                                    isIgnoreAll = true;
                                                    Journalcoll.IsHomeCurrencyAdjustment = dr["IsHomeCurrencyAdjustment"].ToString();
                                                }
                                            }
                                            else
                                                Journalcoll.IsHomeCurrencyAdjustment = dr["IsHomeCurrencyAdjustment"].ToString();
                                        }
                                    }
                                }
                            }
                            // Same rule again for IsAmountsEnteredInHomeCurrency.
                            if (dt.Columns.Contains("IsAmountsEnteredInHomeCurrency"))
                            {
                                if (dr["IsAmountsEnteredInHomeCurrency"].ToString() != "<None>" && dr["IsAmountsEnteredInHomeCurrency"].ToString() != string.Empty)
                                {
                                    Int32 i = 0;
                                    if (int.TryParse(dr["IsAmountsEnteredInHomeCurrency"].ToString(), out i))
                                        Journalcoll.IsAmountsEnteredInHomeCurrency = Convert.ToString(Convert.ToInt32(dr["IsAmountsEnteredInHomeCurrency"].ToString()) > 0 ? "true" : "false");
                                    else
                                    {
                                        string strMessageValidation = string.Empty;
                                        if (dr["IsAmountsEnteredInHomeCurrency"].ToString().ToLower() == "true")
                                            Journalcoll.IsAmountsEnteredInHomeCurrency = dr["IsAmountsEnteredInHomeCurrency"].ToString().ToLower();
                                        else if (dr["IsAmountsEnteredInHomeCurrency"].ToString().ToLower() == "false")
                                            Journalcoll.IsAmountsEnteredInHomeCurrency = dr["IsAmountsEnteredInHomeCurrency"].ToString().ToLower();
                                        else strMessageValidation = "invalid";
                                        if (strMessageValidation != string.Empty)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This IsAmountsEnteredInHomeCurrency (" + dr["IsAmountsEnteredInHomeCurrency"].ToString() + ") is invalid for this mapping."
                                                            + "If you press cancel this record will not be added to QuickBooks."
                                                            + "If Ignore it will proceed.";
                                                DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(result1) == DialogResult.Cancel.ToString())
                                                    continue;
                                                if (Convert.ToString(result1) == DialogResult.No.ToString())
                                                {
                                                    isQuit = true;
                                                    return null;
                                                }
                                                if (Convert.ToString(result1) == DialogResult.Ignore.ToString())
                                                {
                                                    Journalcoll.IsAmountsEnteredInHomeCurrency = dr["IsAmountsEnteredInHomeCurrency"].ToString();
                                                }
                                                if (Convert.ToString(result1) == DialogResult.Abort.ToString())
                                                {
                                                    isIgnoreAll = true;
                                                    Journalcoll.IsAmountsEnteredInHomeCurrency = dr["IsAmountsEnteredInHomeCurrency"].ToString();
                                                }
                                            }
                                            else
                                                Journalcoll.IsAmountsEnteredInHomeCurrency = dr["IsAmountsEnteredInHomeCurrency"].ToString();
                                        }
                                    }
                                }
                            }
                            // Currency names are checked against the same 64-character limit as in
                            // the first-row section.
                            if (dt.Columns.Contains("CurrencyFullName"))
                            {
                                if (dr["CurrencyFullName"].ToString() != "<None>" && dr["CurrencyFullName"].ToString() != string.Empty)
                                {
                                    if (dr["CurrencyFullName"].ToString().Length > 64)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strMessage = "This Currency Ref Full name (" + dr["CurrencyFullName"].ToString() + ") is exceeded maximum length of QuickBooks."
                                                                                            + "If you press cancel this record will not be added to QuickBooks."
                                                                                            + "If Ignore it will proceed.";
                                            DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result1) == DialogResult.Cancel.ToString())
                                                continue;
                                            if (Convert.ToString(result1) == DialogResult.Ignore.ToString())
                                            {
                                                Journalcoll.CurrencyRef = new QuickBookEntities.CurrencyRef(dr["CurrencyFullName"].ToString());
                                                if (Journalcoll.CurrencyRef.FullName == null)
                                                    Journalcoll.CurrencyRef = null;
                                                else
                                                    Journalcoll.CurrencyRef = new QuickBookEntities.CurrencyRef(dr["CurrencyFullName"].ToString().Substring(0, 64));
                                            }
                                            if (Convert.ToString(result1) == DialogResult.No.ToString())
                                            {
                                                isQuit = true;
                                                return null;
                                            }
                                            if (Convert.ToString(result1) == DialogResult.Abort.ToString())
                                            {
                                                isIgnoreAll = true;
                                                Journalcoll.CurrencyRef = new QuickBookEntities.CurrencyRef(dr["CurrencyFullName"].ToString());
                                                if (Journalcoll.CurrencyRef.FullName == null)
                                                    Journalcoll.CurrencyRef = null;
                                            }
                                        }
                                        else
                                        {
                                            Journalcoll.CurrencyRef = new QuickBookEntities.CurrencyRef(dr["CurrencyFullName"].ToString());
                                            if (Journalcoll.CurrencyRef.FullName == null)
                                                Journalcoll.CurrencyRef = null;
                                        }
                                    }
                                    else
                                    {
                                        Journalcoll.CurrencyRef = new QuickBookEntities.CurrencyRef(dr["CurrencyFullName"].ToString());
                                        if (Journalcoll.CurrencyRef.FullName == null)
                                            Journalcoll.CurrencyRef = null;
                                    }
                                }
                            }
                            // The rate is parsed and formatted as in the first-row section.
                            if (dt.Columns.Contains("ExchangeRate"))
                            {
                                if (dr["ExchangeRate"].ToString() != string.Empty)
                                {
                                    Decimal exchangeRate;
                                    if (!Decimal.TryParse(dr["ExchangeRate"].ToString(), out exchangeRate))
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strMessage = "This ExchangeRate ( " + dr["ExchangeRate"].ToString() + " ) is not valid for quickbooks ." +
                                                                          "If you press cancel this record will not be added to QuickBooks." +
                                                                          "If Ignore it will proceed.";
                                            DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result1) == DialogResult.Cancel.ToString())
                                                continue;
                                            if (Convert.ToString(result1) == DialogResult.No.ToString())
                                            {
                                                isQuit = true;
                                                return null;
                                            }
                                            if (Convert.ToString(result1) == DialogResult.Ignore.ToString())
                                            {
                                                string strExchangeRate = dr["ExchangeRate"].ToString();
                                                Journalcoll.ExchangeRate = strExchangeRate;
                                            }
                                            if (Convert.ToString(result1) == DialogResult.Abort.ToString())
                                            {
                                                isIgnoreAll = true;
                                                Journalcoll.ExchangeRate = dr["ExchangeRate"].ToString();
                                            }
                                        }
                                        else
                                            Journalcoll.ExchangeRate = dr["ExchangeRate"].ToString();
                                    }
                                    else
                                        Journalcoll.ExchangeRate = string.Format("{0:00000000.000000}", Convert.ToDouble(dr["ExchangeRate"].ToString()));
                                }
                            }
                            // As with IsAdjustment in this section, only "<None>" is excluded
                            // before parsing.
                            if (dt.Columns.Contains("IsBillable"))
                            {
                                if (dr["IsBillable"].ToString() != "<None>")
                                {
                                    Int32 i = 0;
                                    if (int.TryParse(dr["IsBillable"].ToString(), out i))
                                        Journalcoll.IsBillable = Convert.ToString(Convert.ToInt32(dr["IsBillable"].ToString()) > 0 ? "true" : "false");
                                    else
                                    {
                                        string strMessageValidation = string.Empty;
                                        if (dr["IsBillable"].ToString().ToLower() == "true")
                                            Journalcoll.IsBillable = dr["IsBillable"].ToString().ToLower();
                                        else if (dr["IsBillable"].ToString().ToLower() == "false")
                                            Journalcoll.IsBillable = dr["IsBillable"].ToString().ToLower();
                                        else strMessageValidation = "invalid";
                                        if (strMessageValidation != string.Empty)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This IsBillable (" + dr["IsBillable"].ToString() + ") is invalid for this mapping."
                                                                        + "If you press cancel this record will not be added to QuickBooks."
                                                                        + "If Ignore it will proceed.";
                                                DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(result1) == DialogResult.Cancel.ToString())
                                                    continue;
                                                if (Convert.ToString(result1) == DialogResult.No.ToString())
                                                {
                                                    isQuit = true;
                                                    return null;
                                                }
                                                if (Convert.ToString(result1) == DialogResult.Ignore.ToString())
                                                {
                                                    Journalcoll.IsBillable = dr["IsBillable"].ToString();
                                                }
                                                if (Convert.ToString(result1) == DialogResult.Abort.ToString())
                                                {
                                                    isIgnoreAll = true;
                                                    Journalcoll.IsBillable = dr["IsBillable"].ToString();
                                                }
                                            }
                                            else
                                                Journalcoll.IsBillable = dr["IsBillable"].ToString();
                                        }
                                    }
                                }
                            }
                            // The rebuilt entry is added before its lines are attached below.
                            journalCollections.Add(Journalcoll);
                        }
                        #endregion
                        #region Checking For Debit and Credit Columns for the Second Row onwards.
                        // Lines for a row that joins an existing entry, or for the rebuilt one,
                        // are attached here. A null line is simply left out and the entry is kept.
                        if (dt.Columns.Contains("Debit") && dt.Columns.Contains("Credit"))
                        {
                            if (isQuit)
                                return null;
                            if (dr["Debit"].ToString() != string.Empty && dr["Credit"].ToString() == string.Empty)
                            {
                                if (isQuit)
                                    return null;
                                // GetDebitLine may set isQuit and return null. The line is then
                                // left out, and the check at the top of the next row ends the
                                // import.
                                JournalDebitLine debitLine = GetDebitLine(dr);
                                if (debitLine != null)
                                {
                                    Journalcoll.JournalDebitLine.Add(debitLine);
                                    if (debitLine.ItemSalesTaxRef != null)
                                        Journalcoll.IsVarifyBalance = true;
                                    try
                                    {
                                        // The debit total grows only when Amount converts to a
                                        // decimal.
                                        Journalcoll.DrAmount = Journalcoll.DrAmount + Convert.ToDecimal(debitLine.Amount);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            else if (dr["Debit"].ToString() == string.Empty && dr["Credit"].ToString() != string.Empty)
                            {
                                if (isQuit)
                                    return null;
                                // Credit-only rows are handled like debit-only rows.
                                JournalCreditLine journalCreditLine = GetCreditLine(dr);
                                if (journalCreditLine != null)
                                {
                                    Journalcoll.JournalCreditLine.Add(journalCreditLine);
                                    if (journalCreditLine.ItemSalesTaxRef != null)
                                        Journalcoll.IsVarifyBalance = true;
                                    try
                                    {
                                        // The credit total grows only when Amount converts to a
                                        // decimal.
                                        Journalcoll.CrAmount = Journalcoll.CrAmount + Convert.ToDecimal(journalCreditLine.Amount);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            else if (dr["Debit"].ToString() != string.Empty && dr["Credit"].ToString() != string.Empty)
                            {
                                // Both lines are built first, and isQuit is checked afterwards,
                                // returning null if either helper was answered No.
                                JournalDebitLine journalDebitLine = GetDebitLine(dr);
                                JournalCreditLine journalCreditLine = GetCreditLine(dr);
                                if (isQuit)
                                    return null;

                                if (journalDebitLine != null)
                                {
                                    Journalcoll.JournalDebitLine.Add(journalDebitLine);
                                    if (journalDebitLine.ItemSalesTaxRef != null)
                                        Journalcoll.IsVarifyBalance = true;
                                    try
                                    {
                                        Journalcoll.DrAmount = Journalcoll.DrAmount + Convert.ToDecimal(journalDebitLine.Amount);
                                    }
                                    catch
                                    {
                                    }
                                }
                                if (journalCreditLine != null)
                                {
                                    Journalcoll.JournalCreditLine.Add(journalCreditLine);
                                    if (journalCreditLine.ItemSalesTaxRef != null)
                                        Journalcoll.IsVarifyBalance = true;
                                    try
                                    {
                                        Journalcoll.CrAmount = Journalcoll.CrAmount + Convert.ToDecimal(journalCreditLine.Amount);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        #endregion
                        #endregion
                    }
                    else
                    {
                        #region Get each Transaction from the data table
                        // Without a RefNumber column there is no grouping: every row gets a new
                        // entry and no lookup is done.
                        DateTime result = new DateTime();
                        string strTxnDate = string.Empty;
                        #endregion
                        #region Parsing Data to JournalQBEntry object
                        // Each row's entry is independent, so a Cancel drops only this row.
                        JournalQBEntry Journalcoll = new JournalQBEntry();
                        #region Parsing Static Fields
                        // TxnDate uses the same culture-then-day-first parsing; only TxnDate is
                        // filled on this path.
                        if (dt.Columns.Contains("TxnDate"))
                        {
                            if (dr["TxnDate"].ToString() != "<None>" && dr["TxnDate"].ToString() != string.Empty)
                            {
                                strTxnDate = dr["TxnDate"].ToString();
                                DateTime d = new DateTime();
                                if (!DateTime.TryParse(dr["TxnDate"].ToString(), out result))
                                {
                                    bool isValid = false;
                                    try
                                    {
                                        d = DateTime.ParseExact(strTxnDate, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                        isValid = true;
                                    }
                                    catch
                                    {
                                        isValid = false;
                                    }
                                    if (!isValid)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strMessage = "This TxnDate (" + dr["TxnDate"].ToString() + ") is not valid for this mapping."
                                                                    + "If you press cancel this record will not be added to QuickBooks."
                                                                    + "If Ignore it will proceed.";
                                            DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                            // Cancel skips the row, and its entry is never added.
                                            if (Convert.ToString(result1) == DialogResult.Cancel.ToString())
                                                continue;
                                            if (Convert.ToString(result1) == DialogResult.Ignore.ToString())
                                            {
                                                Journalcoll.TxnDate = dr["TxnDate"].ToString();
                                            }
                                            // No ends the import with null.
                                            if (Convert.ToString(result1) == DialogResult.No.ToString())
                                            {
                                                isQuit = true;
                                                return null;
                                            }
                                            if (Convert.ToString(result1) == DialogResult.Abort.ToString())
                                            {
                                                isIgnoreAll = true;
                                                Journalcoll.TxnDate = dr["TxnDate"].ToString();
                                            }
                                        }
                                        else
                                            Journalcoll.TxnDate = dr["TxnDate"].ToString();
                                    }
                                    else
                                        Journalcoll.TxnDate = d.ToString("yyyy-MM-dd");

                                }
                                else
                                    Journalcoll.TxnDate = DateTime.Parse(dr["TxnDate"].ToString()).ToString("yyyy-MM-dd");
                            }
                        }
                        // IsAdjustment uses the integer-or-word rule.
                        if (dt.Columns.Contains("IsAdjustment"))
                        {
                            if (dr["IsAdjustment"].ToString() != "<None>" && dr["IsAdjustment"].ToString() != string.Empty)
                            {
                                Int32 i = 0;
                                if (int.TryParse(dr["IsAdjustment"].ToString(), out i))
                                    Journalcoll.IsAdjustment = Convert.ToString(Convert.ToInt32(dr["IsAdjustment"].ToString()) > 0 ? "true" : "false");
                                else
                                {
                                    string strMessageValidation = string.Empty;
                                    if (dr["IsAdjustment"].ToString().ToLower() == "true")
                                        Journalcoll.IsAdjustment = dr["IsAdjustment"].ToString().ToLower();
                                    else if (dr["IsAdjustment"].ToString().ToLower() == "false")
                                        Journalcoll.IsAdjustment = dr["IsAdjustment"].ToString().ToLower();
                                    else strMessageValidation = "invalid";

                                    if (strMessageValidation != string.Empty)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strMessage = "This IsAdjustment (" + dr["IsAdjustment"].ToString() + ") is invalid for this mapping."
                                                                    + "If you press cancel this record will not be added to QuickBooks."
                                                                    + "If Ignore it will proceed.";
                                            DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                            // Cancel skips the row and its entry.
                                            if (Convert.ToString(result1) == DialogResult.Cancel.ToString())
                                                continue;
                                            if (Convert.ToString(result1) == DialogResult.No.ToString())
                                            {
                                                isQuit = true;
                                                return null;
                                            }
                                            if (Convert.ToString(result1) == DialogResult.Ignore.ToString())
                                            {
                                                Journalcoll.IsAdjustment = dr["IsAdjustment"].ToString();
                                            }
                                            if (Convert.ToString(result1) == DialogResult.Abort.ToString())
                                            {
                                                isIgnoreAll = true;
                                                Journalcoll.IsAdjustment = dr["IsAdjustment"].ToString();
                                            }
                                        }
                                        else
                                            Journalcoll.IsAdjustment = dr["IsAdjustment"].ToString();
                                    }
                                }
                            }
                        }
                        // IsHomeCurrencyAdjustment uses the same rule.
                        if (dt.Columns.Contains("IsHomeCurrencyAdjustment"))
                        {
                            if (dr["IsHomeCurrencyAdjustment"].ToString() != "<None>" && dr["IsHomeCurrencyAdjustment"].ToString() != string.Empty)
                            {
                                Int32 i = 0;
                                if (int.TryParse(dr["IsHomeCurrencyAdjustment"].ToString(), out i))
                                    Journalcoll.IsHomeCurrencyAdjustment = Convert.ToString(Convert.ToInt32(dr["IsHomeCurrencyAdjustment"].ToString()) > 0 ? "true" : "false");
                                else
                                {
                                    string strMessageValidation = string.Empty;
                                    if (dr["IsHomeCurrencyAdjustment"].ToString().ToLower() == "true")
                                        Journalcoll.IsHomeCurrencyAdjustment = dr["IsHomeCurrencyAdjustment"].ToString().ToLower();
                                    else if (dr["IsHomeCurrencyAdjustment"].ToString().ToLower() == "false")
                                        Journalcoll.IsHomeCurrencyAdjustment = dr["IsHomeCurrencyAdjustment"].ToString().ToLower();
                                    else strMessageValidation = "invalid";
                                    if (strMessageValidation != string.Empty)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strMessage = "This IsHomeCurrencyAdjustment (" + dr["IsHomeCurrencyAdjustment"].ToString() + ") is invalid for this mapping."
                                                                    + "If you press cancel this record will not be added to QuickBooks."
                                                                    + "If Ignore it will proceed.";
                                            DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result1) == DialogResult.Cancel.ToString())
                                                continue;
                                            if (Convert.ToString(result1) == DialogResult.No.ToString())
                                            {
                                                isQuit = true;
                                                return null;
                                            }
                                            if (Convert.ToString(result1) == DialogResult.Ignore.ToString())
                                            {
                                                Journalcoll.IsHomeCurrencyAdjustment = dr["IsHomeCurrencyAdjustment"].ToString();
                                            }
                                            if (Convert.ToString(result1) == DialogResult.Abort.ToString())
                                            {
                                                isIgnoreAll = true;
                                                Journalcoll.IsHomeCurrencyAdjustment = dr["IsHomeCurrencyAdjustment"].ToString();
                                            }
                                        }
                                        else
                                            Journalcoll.IsHomeCurrencyAdjustment = dr["IsHomeCurrencyAdjustment"].ToString();
                                    }
                                }
                            }
                        }
                        // IsAmountsEnteredInHomeCurrency uses the same rule.
                        if (dt.Columns.Contains("IsAmountsEnteredInHomeCurrency"))
                        {

                            if (dr["IsAmountsEnteredInHomeCurrency"].ToString() != "<None>" && dr["IsAmountsEnteredInHomeCurrency"].ToString() != string.Empty)
                            {
                                Int32 i = 0;
                                if (int.TryParse(dr["IsAmountsEnteredInHomeCurrency"].ToString(), out i))
                                    Journalcoll.IsAmountsEnteredInHomeCurrency = Convert.ToString(Convert.ToInt32(dr["IsAmountsEnteredInHomeCurrency"].ToString()) > 0 ? "true" : "false");
                                else
                                {
                                    string strMessageValidation = string.Empty;
                                    if (dr["IsAmountsEnteredInHomeCurrency"].ToString().ToLower() == "true")
                                        Journalcoll.IsAmountsEnteredInHomeCurrency = dr["IsAmountsEnteredInHomeCurrency"].ToString().ToLower();
                                    else if (dr["IsAmountsEnteredInHomeCurrency"].ToString().ToLower() == "false")
                                        Journalcoll.IsAmountsEnteredInHomeCurrency = dr["IsAmountsEnteredInHomeCurrency"].ToString().ToLower();
                                    else strMessageValidation = "invalid";
                                    if (strMessageValidation != string.Empty)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strMessage = "This IsAmountsEnteredInHomeCurrency (" + dr["IsAmountsEnteredInHomeCurrency"].ToString() + ") is invalid for this mapping."
                                                                    + "If you press cancel this record will not be added to QuickBooks."
                                                                    + "If Ignore it will proceed.";
                                            DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result1) == DialogResult.Cancel.ToString())
                                                continue;
                                            if (Convert.ToString(result1) == DialogResult.No.ToString())
                                            {
                                                isQuit = true;
                                                return null;
                                            }
                                            if (Convert.ToString(result1) == DialogResult.Ignore.ToString())
                                            {
                                                Journalcoll.IsAmountsEnteredInHomeCurrency = dr["IsAmountsEnteredInHomeCurrency"].ToString();
                                            }
                                            if (Convert.ToString(result1) == DialogResult.Abort.ToString())
                                            {
                                                isIgnoreAll = true;
                                                Journalcoll.IsAmountsEnteredInHomeCurrency = dr["IsAmountsEnteredInHomeCurrency"].ToString();
                                            }
                                        }
                                        else
                                            Journalcoll.IsAmountsEnteredInHomeCurrency = dr["IsAmountsEnteredInHomeCurrency"].ToString();
                                    }
                                }
                            }
                        }
                        // Currency names are limited to 64 characters here too.
                        if (dt.Columns.Contains("CurrencyFullName"))
                        {
                            if (dr["CurrencyFullName"].ToString() != "<None>" && dr["CurrencyFullName"].ToString() != string.Empty)
                            {
                                if (dr["CurrencyFullName"].ToString().Length > 64)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMessage = "This Currency Ref Full name (" + dr["CurrencyFullName"].ToString() + ") is exceeded maximum length of QuickBooks."
                                                                        + "If you press cancel this record will not be added to QuickBooks."
                                                                        + "If Ignore it will proceed.";
                                        DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                        // Cancel skips the row and its entry.
                                        if (Convert.ToString(result1) == DialogResult.Cancel.ToString())
                                            continue;
                                        if (Convert.ToString(result1) == DialogResult.Ignore.ToString())
                                        {
                                            Journalcoll.CurrencyRef = new QuickBookEntities.CurrencyRef(dr["CurrencyFullName"].ToString());
                                            if (Journalcoll.CurrencyRef.FullName == null)
                                                Journalcoll.CurrencyRef = null;
                                            else
                                                Journalcoll.CurrencyRef = new QuickBookEntities.CurrencyRef(dr["CurrencyFullName"].ToString().Substring(0, 64));
                                        }
                                        if (Convert.ToString(result1) == DialogResult.No.ToString())
                                        {
                                            isQuit = true;
                                            return null;
                                        }
                                        if (Convert.ToString(result1) == DialogResult.Abort.ToString())
                                        {
                                            isIgnoreAll = true;
                                            Journalcoll.CurrencyRef = new QuickBookEntities.CurrencyRef(dr["CurrencyFullName"].ToString());
                                            if (Journalcoll.CurrencyRef.FullName == null)
                                                Journalcoll.CurrencyRef = null;
                                        }
                                    }
                                    else
                                    {
                                        Journalcoll.CurrencyRef = new QuickBookEntities.CurrencyRef(dr["CurrencyFullName"].ToString());
                                        if (Journalcoll.CurrencyRef.FullName == null)
                                            Journalcoll.CurrencyRef = null;
                                    }
                                }
                                else
                                {
                                    Journalcoll.CurrencyRef = new QuickBookEntities.CurrencyRef(dr["CurrencyFullName"].ToString());
                                    if (Journalcoll.CurrencyRef.FullName == null)
                                        Journalcoll.CurrencyRef = null;
                                }
                            }
                        }
                        // Exchange rates are parsed and formatted as in the RefNumber path.
                        if (dt.Columns.Contains("ExchangeRate"))
                        {
                            if (dr["ExchangeRate"].ToString() != string.Empty)
                            {
                                Decimal exchangeRate;
                                if (!Decimal.TryParse(dr["ExchangeRate"].ToString(), out exchangeRate))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMessage = "This ExchangeRate ( " + dr["ExchangeRate"].ToString() + " ) is not valid for quickbooks ." +
                                                                      "If you press cancel this record will not be added to QuickBooks." +
                                                                      "If Ignore it will proceed.";
                                        DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result1) == DialogResult.Cancel.ToString())
                                            continue;
                                        if (Convert.ToString(result1) == DialogResult.No.ToString())
                                        {
                                            isQuit = true;
                                            return null;
                                        }
                                        if (Convert.ToString(result1) == DialogResult.Ignore.ToString())
                                        {
                                            string strExchangeRate = dr["ExchangeRate"].ToString();
                                            Journalcoll.ExchangeRate = strExchangeRate;
                                        }
                                        if (Convert.ToString(result1) == DialogResult.Abort.ToString())
                                        {
                                            isIgnoreAll = true;
                                            Journalcoll.ExchangeRate = dr["ExchangeRate"].ToString();
                                        }
                                    }
                                    else
                                        Journalcoll.ExchangeRate = dr["ExchangeRate"].ToString();
                                }
                                else
                                    Journalcoll.ExchangeRate = string.Format("{0:00000000.000000}", Convert.ToDouble(dr["ExchangeRate"].ToString()));
                            }
                        }
                        // IsBillable uses the integer-or-word rule.
                        if (dt.Columns.Contains("IsBillable"))
                        {

                            if (dr["IsBillable"].ToString() != "<None>" && dr["IsBillable"].ToString() != string.Empty)
                            {
                                Int32 i = 0;
                                if (int.TryParse(dr["IsBillable"].ToString(), out i))
                                    Journalcoll.IsBillable = Convert.ToString(Convert.ToInt32(dr["IsBillable"].ToString()) > 0 ? "true" : "false");
                                else
                                {
                                    string strMessageValidation = string.Empty;
                                    if (dr["IsBillable"].ToString().ToLower() == "true")
                                        Journalcoll.IsBillable = dr["IsBillable"].ToString().ToLower();
                                    else if (dr["IsBillable"].ToString().ToLower() == "false")
                                        Journalcoll.IsBillable = dr["IsBillable"].ToString().ToLower();
                                    else strMessageValidation = "invalid";
                                    if (strMessageValidation != string.Empty)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strMessage = "This IsBillable (" + dr["IsBillable"].ToString() + ") is invalid for this mapping."
                                                                    + "If you press cancel this record will not be added to QuickBooks."
                                                                    + "If Ignore it will proceed.";
                                            DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result1) == DialogResult.Cancel.ToString())
                                                continue;
                                            if (Convert.ToString(result1) == DialogResult.No.ToString())
                                            {
                                                isQuit = true;
                                                return null;
                                            }
                                            if (Convert.ToString(result1) == DialogResult.Ignore.ToString())
                                            {
                                                Journalcoll.IsBillable = dr["IsBillable"].ToString();
                                            }
                                            if (Convert.ToString(result1) == DialogResult.Abort.ToString())
                                            {
                                                isIgnoreAll = true;
                                                Journalcoll.IsBillable = dr["IsBillable"].ToString();
                                            }
                                        }
                                        else
                                            Journalcoll.IsBillable = dr["IsBillable"].ToString();
                                    }

                                }
                            }

                        }
                        #endregion
                        #region Checking for Debit and Credit columns
                        // On this path entries are added only here, so a table without both Debit
                        // and Credit columns yields no entries.
                        if (dt.Columns.Contains("Debit") && dt.Columns.Contains("Credit"))
                        {
                            if (isQuit)
                                return null;
                            // A row with neither amount adds an entry with header fields only.
                            if (dr["Debit"].ToString() == string.Empty && dr["Credit"].ToString() == string.Empty)
                            {
                                journalCollections.Add(Journalcoll);
                            }
                            else if (dr["Debit"].ToString() != string.Empty && dr["Credit"].ToString() == string.Empty)
                            {
                                // isQuit is checked right after each helper, so a No answer inside
                                // it ends the import immediately.
                                JournalDebitLine ar = GetDebitLine(dr);
                                if (isQuit)
                                    return null;
                                // A null line without isQuit, from Cancel or ExcludeError, drops
                                // the row's entry, because the entry is added only together with
                                // its line.
                                if (ar != null)
                                {
                                    Journalcoll.JournalDebitLine.Add(ar);
                                    if (ar.ItemSalesTaxRef != null)
                                        Journalcoll.IsVarifyBalance = true;
                                    try
                                    {
                                        // Running debit total; amounts that do not convert are
                                        // skipped by the empty catch.
                                        Journalcoll.DrAmount = Journalcoll.DrAmount + Convert.ToDecimal(ar.Amount);
                                    }
                                    catch
                                    {
                                    }
                                    // The entry joins the collection with its debit line.
                                    journalCollections.Add(Journalcoll);
                                }
                            }
                            else if (dr["Debit"].ToString() == string.Empty && dr["Credit"].ToString() != string.Empty)
                            {
                                // Credit-only rows follow the same pattern as debit-only rows.
                                JournalCreditLine ar = GetCreditLine(dr);
                                if (isQuit)
                                    return null;
                                if (ar != null)
                                {
                                    Journalcoll.JournalCreditLine.Add(ar);
                                    if (ar.ItemSalesTaxRef != null)
                                        Journalcoll.IsVarifyBalance = true;
                                    try
                                    {
                                        // Running credit total; amounts that do not convert are
                                        // left out.
                                        Journalcoll.CrAmount = Journalcoll.CrAmount + Convert.ToDecimal(ar.Amount);
                                    }
                                    catch
                                    {

                                    }
                                    journalCollections.Add(Journalcoll);
                                }
                            }
                            else if (dr["Debit"].ToString() != string.Empty && dr["Credit"].ToString() != string.Empty)
                            {
                                // Each helper is followed by a quit check, so a No on the debit
                                // side stops the import before the credit prompt.
                                JournalDebitLine journalDebitLine = GetDebitLine(dr);
                                if (isQuit)
                                    return null;
                                // The credit side is built only after the debit side passed the
                                // quit check.
                                JournalCreditLine journalCreditLine = GetCreditLine(dr);
                                if (isQuit)
                                    return null;

                                if (journalDebitLine != null)
                                {
                                    Journalcoll.JournalDebitLine.Add(journalDebitLine);
                                    if (journalDebitLine.ItemSalesTaxRef != null)
                                        Journalcoll.IsVarifyBalance = true;
                                    try
                                    {
                                        Journalcoll.DrAmount = Journalcoll.DrAmount + Convert.ToDecimal(journalDebitLine.Amount);
                                    }
                                    catch
                                    {
                                    }
                                }
                                if (journalCreditLine != null)
                                {
                                    Journalcoll.JournalCreditLine.Add(journalCreditLine);
                                    if (journalCreditLine.ItemSalesTaxRef != null)
                                        Journalcoll.IsVarifyBalance = true;
                                    try
                                    {
                                        Journalcoll.CrAmount = Journalcoll.CrAmount + Convert.ToDecimal(journalCreditLine.Amount);
                                    }
                                    catch
                                    {
                                    }
                                }
                                // The entry is added even if one side or both sides were dropped.
                                journalCollections.Add(Journalcoll);
                            }
                        }
                        #endregion
                        #endregion
                    }
                }
                else
                    return null;
            }
            #region Clear old request files from the log directory
            // The log path comes from the LOGS app setting. After it is resolved, it is handed
            // back through the ref parameter.
            logDirectory = ConfigurationManager.AppSettings.Get("LOGS");
            // A value that begins with a directory separator is treated as relative to the
            // application's startup folder.
            if (logDirectory.StartsWith(Path.DirectorySeparatorChar.ToString()))
            {
                logDirectory = Application.StartupPath + logDirectory;
                try
                {
                    // A "Program Files" segment is replaced with the shared Documents folder,
                    // chosen by whether the OS name contains "XP". If this step throws, the
                    // exception is ignored and the path stays as built.
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        logDirectory = logDirectory.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    else
                        logDirectory = logDirectory.Replace("Program Files", "Users\\Public\\Documents");
                }
                catch { }
            }
            // The same replacement runs again before a missing folder is created. It changes
            // nothing once the segment is gone, so running it twice does no harm.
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
                // CreateDirectory also creates any missing parent folders.
                Directory.CreateDirectory(logDirectory);
            }
            // Directory.GetFiles lists only files directly in the folder, not those in subfolders.
            string[] filePaths = Directory.GetFiles(logDirectory);
            foreach(string filePath in filePaths)
            {
                // Cancellation is checked before each file and returns null, discarding the built
                // entries.
                if (!backgroundWorkerProcessLoader.CancellationPending)
                {
                    // The match is made on the whole path, so any file in the folder whose path
                    // includes TI_Request is deleted.
                    if (filePath.Contains("TI_Request"))
                        File.Delete(filePath);
                }
                else
                    return null;
            }
            #endregion
            // Reached only after every row and every log file were handled without cancellation or
            // a quit.
            return journalCollections;
        }
    }
}
