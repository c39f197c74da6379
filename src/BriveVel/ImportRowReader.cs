using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Streams;

namespace BriveVel
{
    /// <summary>
    /// Reads the mapped cells of an import sheet, row by row, for the Import*Data workers of
    /// invoices, sales orders, sales receipts, credit memos, checks, purchase orders, estimates
    /// and the MYOB sales, and checks them as the other import workers do. A value that is too
    /// long, or is not a date, number or true/false value, is put to the user: Cancel leaves the
    /// row out (isCancel), No ends the import (isQuit), Ignore keeps the value (cut to its length
    /// for QuickBooks) and Abort keeps it and asks no more for the rest of the import
    /// (isIgnoreAll). After a Cancel or No the row's other cells read as null, with no prompt.
    /// For QuickBooks it also adds the customers, vendors and items that a row names and the
    /// company file lacks.
    /// </summary>
    public class ImportRowReader
    {
        #region Private Members

        private static readonly string[] m_AddressFields = { "Addr1", "Addr2", "Addr3", "Addr4", "Addr5", "City", "State", "PostalCode", "Country", "Note" };
        private static readonly int[] m_AddressLengths = { 41, 41, 41, 41, 41, 31, 21, 13, 31, 41 };

        /// <summary>
        /// The columns of an MYOB item sale (invoice, order or quote), with the length MYOB holds
        /// each to; a number is marked 0 and a date -1.
        /// </summary>
        private static readonly string[] m_MYOBSaleColumns = { "CoLastName", "FirstName", "AddressLine1", "AddressLine2", "AddressLine3", "AddressLine4",
            "Phone1", "Phone2", "Phone3", "Fax", "Email", "Inclusive", "InvoiceNumber", "SaleDate", "CustomersNumber", "ShipVia", "ItemNumber",
            "DeliveryStatus", "Quantity", "Description", "ExTaxPrice", "IncTaxPrice", "Discount", "ExTaxTotal", "IncTaxTotal", "Comment", "Memo",
            "SalespersonLastName", "SalespersonFirstName", "ShippingDate", "TaxCode", "NonGSTLCTAmount", "GSTAmount", "LCTAmount",
            "FreightExTaxAmount", "FreightIncTaxAmount", "FreightTaxCode", "FreightNonGSTLCTAmount", "FreightGSTAmount", "FreightLCTAmount",
            "CurrencyCode", "ExchangeRate", "PaymentIsDue", "DiscountDays", "BalanceDueDays", "PercentDiscount", "PercentMonthlyCharge",
            "AmountPaid", "PaymentMethod", "PaymentNotes", "CardNumber", "ExpiryDate", "AuthorisationCode", "DrawerBSB", "DrawerAccountNumber",
            "DrawerAccountName", "DrawerChequeNumber", "Category", "Location", "CardID", "RecordID" };
        private static readonly int[] m_MYOBSaleLengths = { 50, 20, 255, 255, 255, 255,
            21, 21, 21, 21, 255, 1, 8, -1, 20, 20, 30,
            1, 0, 255, 0, 0, 0, 0, 0, 255, 255,
            50, 20, -1, 3, 0, 0, 0,
            0, 0, 3, 0, 0, 0,
            3, 0, 0, 0, 0, 0, 0,
            0, 20, 255, 25, 5, 255, 7, 9,
            32, 25, 15, 10, 15, 10 };

        private DataRow m_Row;
        private string m_Software;
        private string m_QBFileName;
        private DefaultAccountSettings m_DefaultSettings;
        private BackgroundWorker m_Worker;

        #endregion

        #region Public Members

        /// <summary>Abort was answered once: every later value of the import is kept as read.</summary>
        public bool isIgnoreAll;
        /// <summary>Cancel was answered for the current row: the row is left out.</summary>
        public bool isCancel;
        /// <summary>No was answered: the import ends and returns nothing.</summary>
        public bool isQuit;

        #endregion

        #region Constructor

        /// <summary>
        /// software is "QuickBooks" or "MYOB", as the prompts name it. QBFileName and
        /// defaultSettings serve the tax rate look-ups and the items added to QuickBooks.
        /// </summary>
        public ImportRowReader(string software, string QBFileName, DefaultAccountSettings defaultSettings)
        {
            m_Software = software;
            m_QBFileName = QBFileName;
            m_DefaultSettings = defaultSettings;
            TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            m_Worker = objTransactionImporter.backgroundWorkerProcessLoader;
        }

        #endregion

        #region Rows

        /// <summary>
        /// True, once the message the import workers give is logged and shown, when there are no
        /// default settings: the tax and item settings the rows are read with.
        /// </summary>
        public static bool IsSettingsMissing(DefaultAccountSettings defaultSettings)
        {
            if (defaultSettings != null)
            {
                return false;
            }
            CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return true;
        }

        /// <summary>True when the user has cancelled the import from the main window.</summary>
        public bool IsCancelled
        {
            get { return m_Worker.CancellationPending; }
        }

        /// <summary>
        /// Makes dr the row that is read, as the n-th of count, and shows the progress the
        /// workers show. Returns false for a row whose every cell is empty (DBNull): it is passed
        /// over.
        /// </summary>
        public bool ReadRow(DataRow dr, int n, int count)
        {
            System.Threading.Thread.Sleep(100);
            m_Worker.ReportProgress(0);
            CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + n + " of " + count + "...";
            SetRow(dr);
            foreach (DataColumn column in dr.Table.Columns)
            {
                if (!dr.IsNull(column))
                {
                    return true;
                }
            }
            return dr.Table.Columns.Count == 0;
        }

        /// <summary>Makes dr the row that is read, with no prompt answered for it yet.</summary>
        public void SetRow(DataRow dr)
        {
            m_Row = dr;
            isCancel = false;
        }

        #endregion

        #region Cells

        /// <summary>True when the column is mapped and the row's cell holds a value ("&lt;None&gt;" is none).</summary>
        public bool Has(string column)
        {
            return m_Row.Table.Columns.Contains(column) && m_Row[column].ToString() != string.Empty && m_Row[column].ToString() != "<None>";
        }

        /// <summary>
        /// The cell's text, unchecked. Null when the column is not mapped or the row is left out;
        /// an empty or "&lt;None&gt;" cell is null for QuickBooks and empty for MYOB, whose
        /// import tables take an empty value for a mapped column.
        /// </summary>
        public string Value(string column)
        {
            if (isCancel || isQuit || !m_Row.Table.Columns.Contains(column))
            {
                return null;
            }
            if (!Has(column))
            {
                return m_Software == "MYOB" ? string.Empty : null;
            }
            return m_Row[column].ToString();
        }

        /// <summary>The cell's text, held to maxLength characters.</summary>
        public string Text(string column, int maxLength)
        {
            string value = Value(column);
            if (value == null || value.Length <= maxLength)
            {
                return value;
            }
            DialogResult result = Ask("This " + column + " (" + value + ") is exceeded maximum length of " + m_Software + ".");
            if (result == DialogResult.Ignore && m_Software != "MYOB")
            {
                return value.Substring(0, maxLength);
            }
            return Kept(result, value);
        }

        /// <summary>
        /// The cell as a date written in format. It is read in the current culture, else in the
        /// patterns given (the first to fit wins); a value none reads is put to the user and kept
        /// as typed.
        /// </summary>
        public string Date(string column, string format, params string[] patterns)
        {
            string value = Value(column);
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            DateTime date;
            if (DateTime.TryParse(value, out date))
            {
                return date.ToString(format);
            }
            foreach (string pattern in patterns)
            {
                if (!string.IsNullOrEmpty(pattern) && DateTime.TryParseExact(value, pattern, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                {
                    return date.ToString(format);
                }
            }
            return Kept(Ask("This " + column + " (" + value + ") is not valid for this mapping."), value);
        }

        /// <summary>The cell's text when it is a number; other text is put to the user and kept as typed.</summary>
        public string Number(string column)
        {
            string value = Value(column);
            decimal number;
            if (string.IsNullOrEmpty(value) || decimal.TryParse(value, out number))
            {
                return value;
            }
            return Kept(Ask("This " + column + " ( " + value + " ) is not valid for " + m_Software + "."), value);
        }

        /// <summary>
        /// The cell as true or false: a whole number above zero is true, zero or less false, and
        /// "true" or "false" stand as they are, in lower case.
        /// </summary>
        public string Flag(string column)
        {
            string value = Value(column);
            int number;
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            if (int.TryParse(value, out number))
            {
                return number > 0 ? "true" : "false";
            }
            if (value.ToLower() == "true" || value.ToLower() == "false")
            {
                return value.ToLower();
            }
            string kept = Kept(Ask("This " + column + " (" + value + ") is invalid for this mapping."), value);
            return kept == null ? null : kept.ToLower();
        }

        /// <summary>The cell as a BillableStatus name, matched without regard to case; other text as typed.</summary>
        public string BillableStatus(string column)
        {
            string value = Value(column);
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            try
            {
                return Convert.ToString((EDI.Constant.BillableStatus)Enum.Parse(typeof(EDI.Constant.BillableStatus), value, true));
            }
            catch
            {
                return value;
            }
        }

        /// <summary>
        /// An address of type T from the columns prefix + Addr1..Addr5, City, State, PostalCode,
        /// Country and Note, each held to its QuickBooks length; null when none holds a value.
        /// </summary>
        public T Address<T>(string prefix) where T : class, new()
        {
            T address = null;
            for (int i = 0; i < m_AddressFields.Length; i++)
            {
                string value = Text(prefix + m_AddressFields[i], m_AddressLengths[i]);
                if (value != null)
                {
                    if (address == null)
                    {
                        address = new T();
                    }
                    typeof(T).GetProperty(m_AddressFields[i]).SetValue(address, value, null);
                }
            }
            return address;
        }

        /// <summary>
        /// Sets each property of sale (an MYOB invoice, order or quote, or a further item line of
        /// one) that is named as an MYOB item sale column to the row's cell, checked for its
        /// length, or as a number, or as a date read in the regional pattern dateFormat (or
        /// dd/MM/yy) and written in it (dd/MM/yyyy when there is none).
        /// </summary>
        public void ReadMYOBSale(object sale, string dateFormat)
        {
            for (int i = 0; i < m_MYOBSaleColumns.Length; i++)
            {
                string column = m_MYOBSaleColumns[i];
                string value;
                if (m_MYOBSaleLengths[i] < 0)
                {
                    value = Date(column, string.IsNullOrEmpty(dateFormat) ? "dd/MM/yyyy" : dateFormat, dateFormat, "dd/MM/yy");
                }
                else if (m_MYOBSaleLengths[i] == 0)
                {
                    value = Number(column);
                }
                else
                {
                    value = Text(column, m_MYOBSaleLengths[i]);
                }
                // The sale classes spell the PaymentIsDue property PaymentlsDue.
                System.Reflection.PropertyInfo property = sale.GetType().GetProperty(column == "PaymentIsDue" ? "PaymentlsDue" : column);
                if (value != null && property != null)
                {
                    property.SetValue(sale, value, null);
                }
            }
        }

        #endregion

        #region Amounts

        /// <summary>
        /// The tax rate of the tax code in the column when gross-to-net is set: the code's sales
        /// (isSale) or purchase tax item, and that item's rate. Empty otherwise.
        /// </summary>
        public string TaxRate(string column, bool isSale)
        {
            if (m_DefaultSettings.GrossToNet != "1" || !Has(column))
            {
                return string.Empty;
            }
            string code = m_Row[column].ToString();
            string taxItem = isSale ? QBCommonUtilities.GetItemSaleTaxFullName(m_QBFileName, code) : QBCommonUtilities.GetItemPurchaseTaxFullName(m_QBFileName, code);
            return QBCommonUtilities.GetTaxRateFromSalesTaxCode(m_QBFileName, taxItem);
        }

        /// <summary>
        /// A money cell as QuickBooks takes it ("000100.00"). With gross-to-net set, a tax rate and
        /// a tax-included transaction, the value is taken net of tax (in the AU, UK and CA
        /// editions); a unit price (isPrice) then keeps five decimals. Text that is not a number
        /// is kept as typed once the user lets it through.
        /// </summary>
        public string Amount(string column, string taxRate, string isTaxIncluded, bool isPrice)
        {
            string value = Number(column);
            decimal amount;
            if (value == null || !decimal.TryParse(value, out amount))
            {
                return value;
            }
            if (m_DefaultSettings.GrossToNet == "1" && !string.IsNullOrEmpty(taxRate)
                && (isTaxIncluded == QBConstants.IsTaxIncluded_TRUE || isTaxIncluded == QBConstants.IsTaxIncluded_1))
            {
                string country = CommonUtilities.GetInstance().CountryVersion;
                if (country == "AU" || country == "UK" || country == "CA")
                {
                    amount = amount / (1 + (Convert.ToDecimal(taxRate) / 100));
                }
                return isPrice ? Convert.ToString(Math.Round(amount, 5)) : String.Format("{0:000000.00}", amount);
            }
            return String.Format("{0:000000.00}", Convert.ToDouble(value));
        }

        /// <summary>An exchange rate cell as QuickBooks takes it ("00000001.500000").</summary>
        public string ExchangeRate(string column)
        {
            string value = Number(column);
            decimal number;
            if (value == null || !decimal.TryParse(value, out number))
            {
                return value;
            }
            return String.Format("{0:00000000.000000}", Convert.ToDouble(value));
        }

        /// <summary>
        /// The amounts the row gives for Freight, Insurance and Discount, in that order (null
        /// where none).
        /// </summary>
        public string[] Charges()
        {
            return new string[] { Amount("Freight", string.Empty, null, false), Amount("Insurance", string.Empty, null, false), Amount("Discount", string.Empty, null, false) };
        }

        /// <summary>
        /// Adds to lines a line of type T (a *LineAdd with ItemRef and Amount) for each charge
        /// amount, of the item the default settings name for freight, insurance or discount.
        /// </summary>
        public void AddChargeLines<T>(System.Collections.ObjectModel.Collection<T> lines, string[] charges) where T : class, new()
        {
            string[] items = { m_DefaultSettings.Frieght, m_DefaultSettings.Insurance, m_DefaultSettings.Discount };
            for (int i = 0; i < items.Length; i++)
            {
                if (!string.IsNullOrEmpty(items[i]) && charges[i] != null)
                {
                    T line = new T();
                    typeof(T).GetProperty("ItemRef").SetValue(line, new QuickBookEntities.ItemRef(items[i]), null);
                    typeof(T).GetProperty("Amount").SetValue(line, charges[i], null);
                    lines.Add(line);
                }
            }
        }

        #endregion

        #region Prompts

        /// <summary>
        /// Puts a value to the user with the Cancel, Quit, Ignore and Ignore All choices and notes
        /// the answer; after an Ignore All it answers Abort itself.
        /// </summary>
        private DialogResult Ask(string message)
        {
            if (isIgnoreAll)
            {
                return DialogResult.Abort;
            }
            DialogResult result = CommonUtilities.ShowMessage(message + "If you press cancel this record will not be added to " + m_Software + ".If Ignore it will proceed.", MessageBoxIcon.Warning);
            if (result == DialogResult.Cancel)
            {
                isCancel = true;
            }
            else if (result == DialogResult.No)
            {
                isQuit = true;
            }
            else if (result == DialogResult.Abort)
            {
                isIgnoreAll = true;
            }
            return result;
        }

        private static string Kept(DialogResult result, string value)
        {
            return result == DialogResult.Ignore || result == DialogResult.Abort ? value : null;
        }

        #endregion

        #region QuickBooks Lists

        /// <summary>
        /// Adds the customer named in the column, level by level ("A:B" adds A, then B under A),
        /// for each level the company file lacks. A new customer takes the row's bill and ship
        /// address when those columns are mapped.
        /// </summary>
        public void AddCustomer(string column)
        {
            if (!Has(column))
            {
                return;
            }
            string[] levels = m_Row[column].ToString().Split(':');
            for (int i = 0; i < levels.Length; i++)
            {
                if (levels[i] == string.Empty || !IsMissing("Customer", LevelName(levels, i, i > 0)))
                {
                    continue;
                }
                XmlDocument doc = new XmlDocument();
                XmlElement customerAdd = NewRequest(doc, "CustomerAdd");
                customerAdd.AppendChild(doc.CreateElement("Name")).InnerText = levels[i];
                AppendParent(doc, customerAdd, levels, i);
                AppendAddress(doc, customerAdd, "BillAddress", "Bill");
                AppendAddress(doc, customerAdd, "ShipAddress", "Ship");
                SendAdd(doc, "CustomerAdd", false);
            }
        }

        /// <summary>Adds the vendor named in the column when the company file lacks it.</summary>
        public void AddVendor(string column)
        {
            if (Has(column) && IsMissing("Vendor", m_Row[column].ToString()))
            {
                XmlDocument doc = new XmlDocument();
                XmlElement vendorAdd = NewRequest(doc, "VendorAdd");
                vendorAdd.AppendChild(doc.CreateElement("Name")).InnerText = m_Row[column].ToString();
                SendAdd(doc, "VendorAdd", true);
            }
        }

        /// <summary>
        /// Adds the item named in the column, level by level, for each level the company file
        /// lacks, as the item type the default settings name (non-inventory part, service or
        /// inventory part) with their tax code and accounts, the row's description and price.
        /// </summary>
        public void AddItem(string column, string description, string price)
        {
            if (!Has(column))
            {
                return;
            }
            string type = m_DefaultSettings.Type;
            string addName;
            if (type == CommonUtilities.GetInstance().ItemNonInventoryType)
            {
                addName = "ItemNonInventoryAdd";
            }
            else if (type == CommonUtilities.GetInstance().ItemServiceType)
            {
                addName = "ItemServiceAdd";
            }
            else if (type == CommonUtilities.GetInstance().ItemInventoryType)
            {
                addName = "ItemInventoryAdd";
            }
            else
            {
                return;
            }
            string[] levels = m_Row[column].ToString().Split(':');
            for (int i = 0; i < levels.Length; i++)
            {
                if (levels[i] == string.Empty || !IsMissing("Item", LevelName(levels, i, i > 0)))
                {
                    continue;
                }
                XmlDocument doc = new XmlDocument();
                XmlElement itemAdd = NewRequest(doc, addName);
                itemAdd.AppendChild(doc.CreateElement("Name")).InnerText = levels[i];
                AppendParent(doc, itemAdd, levels, i);
                if (!string.IsNullOrEmpty(m_DefaultSettings.TaxCode) && m_DefaultSettings.TaxCode.Length <= QBLengthConstants.TAXCODE3)
                {
                    AppendRef(doc, itemAdd, "SalesTaxCodeRef", m_DefaultSettings.TaxCode);
                }
                if (addName == "ItemInventoryAdd")
                {
                    if (!string.IsNullOrEmpty(description))
                    {
                        itemAdd.AppendChild(doc.CreateElement("SalesDesc")).InnerText = description;
                    }
                    if (!string.IsNullOrEmpty(price))
                    {
                        itemAdd.AppendChild(doc.CreateElement("SalesPrice")).InnerText = price;
                    }
                    AppendRef(doc, itemAdd, "IncomeAccountRef", m_DefaultSettings.IncomeAccount);
                    AppendRef(doc, itemAdd, "COGSAccountRef", m_DefaultSettings.COGSAccount);
                    AppendRef(doc, itemAdd, "AssetAccountRef", m_DefaultSettings.AssetAccount);
                }
                else
                {
                    XmlElement salesOrPurchase = doc.CreateElement("SalesOrPurchase");
                    if (!string.IsNullOrEmpty(description))
                    {
                        salesOrPurchase.AppendChild(doc.CreateElement("Desc")).InnerText = description;
                    }
                    if (!string.IsNullOrEmpty(price))
                    {
                        salesOrPurchase.AppendChild(doc.CreateElement("Price")).InnerText = price;
                    }
                    AppendRef(doc, salesOrPurchase, "AccountRef", m_DefaultSettings.IncomeAccount);
                    if (salesOrPurchase.HasChildNodes)
                    {
                        itemAdd.AppendChild(salesOrPurchase);
                    }
                }
                SendAdd(doc, addName, true);
            }
        }

        /// <summary>
        /// The full name of level i: the first level as written, a deeper one as its trimmed
        /// levels joined by colons with a trailing colon ("A:B:").
        /// </summary>
        private static string LevelName(string[] levels, int i, bool isPath)
        {
            if (!isPath)
            {
                return levels[i];
            }
            string name = string.Empty;
            for (int k = 0; k <= i; k++)
            {
                if (levels[k].Trim() != string.Empty)
                {
                    name = name + levels[k].Trim() + ":";
                }
            }
            return name;
        }

        private static void AppendParent(XmlDocument doc, XmlElement add, string[] levels, int i)
        {
            if (i > 0)
            {
                string parent = LevelName(levels, i - 1, true);
                if (parent != string.Empty)
                {
                    AppendRef(doc, add, "ParentRef", parent);
                }
            }
        }

        private static void AppendRef(XmlDocument doc, XmlElement parent, string refName, string fullName)
        {
            if (!string.IsNullOrEmpty(fullName))
            {
                parent.AppendChild(doc.CreateElement(refName)).AppendChild(doc.CreateElement("FullName")).InnerText = fullName;
            }
        }

        /// <summary>The bill or ship address of a new customer, when any of its columns is mapped.</summary>
        private void AppendAddress(XmlDocument doc, XmlElement add, string addressName, string prefix)
        {
            XmlElement address = null;
            foreach (string field in m_AddressFields)
            {
                if (m_Row.Table.Columns.Contains(prefix + field))
                {
                    if (address == null)
                    {
                        address = (XmlElement)add.AppendChild(doc.CreateElement(addressName));
                    }
                    if (Has(prefix + field))
                    {
                        address.AppendChild(doc.CreateElement(field)).InnerText = m_Row[prefix + field].ToString();
                    }
                }
            }
        }

        /// <summary>The request document of one *Rq of the supported qbXML version; returns its body element.</summary>
        private static XmlElement NewRequest(XmlDocument doc, string bodyName)
        {
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", null, null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXMLMsgsRq = (XmlElement)doc.AppendChild(doc.CreateElement("QBXML")).AppendChild(doc.CreateElement("QBXMLMsgsRq"));
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement request = (XmlElement)qbXMLMsgsRq.AppendChild(doc.CreateElement(bodyName.EndsWith("Add") ? bodyName + "Rq" : bodyName));
            request.SetAttribute("requestID", "1");
            return bodyName.EndsWith("Add") ? (XmlElement)request.AppendChild(doc.CreateElement(bodyName)) : request;
        }

        /// <summary>Sends the request; the answer's status severity of the response rsName, or empty when nothing came back.</summary>
        private static string Send(XmlDocument doc, string rsName, ref string statusMessage)
        {
            string response = string.Empty;
            string severity = string.Empty;
            try
            {
                response = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
                if (response != string.Empty)
                {
                    XmlDocument responseDoc = new XmlDocument();
                    responseDoc.XmlResolver = null;
                    responseDoc.LoadXml(response);
                    foreach (XmlNode node in responseDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + rsName))
                    {
                        severity = node.Attributes["statusSeverity"].Value;
                        statusMessage = node.Attributes["statusMessage"].Value;
                    }
                }
            }
            catch (Exception excep)
            {
                CommonUtilities.WriteErrorLog(excep.Message);
                CommonUtilities.WriteErrorLog(excep.StackTrace);
            }
            return severity;
        }

        /// <summary>True when the query for the full name answers with a warning or an error: the company file lacks it.</summary>
        private static bool IsMissing(string type, string fullName)
        {
            XmlDocument doc = new XmlDocument();
            NewRequest(doc, type + "QueryRq").AppendChild(doc.CreateElement("FullName")).InnerText = fullName;
            string statusMessage = string.Empty;
            string severity = Send(doc, type + "QueryRs", ref statusMessage);
            return severity == CommonUtilities.GetInstance().SeverityWarn || severity == CommonUtilities.GetInstance().SeverityError;
        }

        /// <summary>Sends an add; an error (and a warning, with isWarnShown) is shown and logged.</summary>
        private static void SendAdd(XmlDocument doc, string addName, bool isWarnShown)
        {
            string statusMessage = string.Empty;
            string severity = Send(doc, addName + "Rs", ref statusMessage);
            if (severity == CommonUtilities.GetInstance().SeverityError || (isWarnShown && severity == CommonUtilities.GetInstance().SeverityWarn))
            {
                if (addName == "CustomerAdd")
                {
                    statusMessage = "New Customer could not be created into QuickBooks \n " + statusMessage + "\n";
                }
                ErrorSummary ErrSummary = new ErrorSummary(statusMessage);
                ErrSummary.ShowDialog();
                CommonUtilities.WriteErrorLog(statusMessage);
            }
        }

        #endregion

        #region Logs

        /// <summary>
        /// The log folder (CommonUtilities.GetLogDirectory) with the request files of earlier
        /// imports (TI_Request*) deleted.
        /// </summary>
        public static string ClearRequestLogs()
        {
            string logDirectory = CommonUtilities.GetLogDirectory();
            foreach (string filepath in Directory.GetFiles(logDirectory))
            {
                if (filepath.Contains("TI_Request"))
                {
                    File.Delete(filepath);
                }
            }
            return logDirectory;
        }

        #endregion
    }
}
