/*
 * Holds one non-inventory item as plain mutable values, and each property only stores or returns
 * its backing field. Unlike a service item, it carries a manufacturer part number but has no
 * purchase tax code or sales price percentage. Its custom fields are two arrays that callers must
 * keep aligned by index, because neither setter adjusts the other.
 */
namespace Streams
{
    /// <summary>
    /// One non-inventory item read from an ItemNonInventoryRet, with its custom fields (DataExtRet) as parallel name and value arrays.
    /// Every array starts with 200 empty slots, which the collections fill by line index or
    /// replace with arrays of their own size; an unused slot stays null.
    /// </summary>
    public class QBNonInventoryItemList
    {
        #region Private Members
        /// <summary>
        /// Every scalar field starts as null and stays null until assigned, so readers must treat
        /// null as never set.
        /// </summary>
        private string m_Name;
        private string m_ListID;
        private string m_TimeCreated;
        private string m_TimeModified;
        private string m_FullName;
        private string m_ParentRefFullName;
        private string m_Sublevel;
        /// <summary>
        /// Kept as plain text with no format check, so any spacing or letter case given is
        /// preserved.
        /// </summary>
        private string m_ManufacturerPartNumber;
        private string m_UnitOfMeasureSetRefFullName;
        private string m_SalesTaxCodeRefFullName;
        private string m_Desc;
        /// <summary>
        /// Price and cost fields keep whatever text is assigned; no parsing, rounding or currency
        /// handling happens here.
        /// </summary>
        private string m_Price;
        private string m_AccountRefFullName;
        private string m_SalesDesc;
        private string m_SalesPrice;
        private string m_IncomeAccountRefFullName;
        private string m_PurchaseDesc;
        private string m_PurchaseCost;
        private string m_ExpenseAccountRefFullName;
        private string m_PrefVendorRefFullName;
        /// <summary>
        /// A fresh 200-slot array is created for each instance, so two items never share
        /// custom-field storage unless a setter assigns the same array to both.
        /// </summary>
        private string[] m_DataExtName = new string[200];
        private string[] m_DataExtValue = new string[200];
        #endregion

        #region Public Properties

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string ListID
        {
            get { return m_ListID; }
            set { m_ListID = value; }
        }

        public string TimeCreated
        {
            get { return m_TimeCreated; }
            set { m_TimeCreated = value; }
        }

        public string TimeModified
        {
            get { return m_TimeModified; }
            set { m_TimeModified = value; }
        }

        public string FullName
        {
            get { return m_FullName; }
            set { m_FullName = value; }
        }

        public string ParentRefFullName
        {
            get { return m_ParentRefFullName; }
            set { m_ParentRefFullName = value; }
        }

        public string Sublevel
        {
            get { return m_Sublevel; }
            set { m_Sublevel = value; }
        }

        public string ManufacturerPartNumber
        {
            get { return m_ManufacturerPartNumber; }
            set { m_ManufacturerPartNumber = value; }
        }

        public string UnitOfMeasureSetRefFullName
        {
            get { return m_UnitOfMeasureSetRefFullName; }
            set { m_UnitOfMeasureSetRefFullName = value; }
        }

        public string SalesTaxCodeRefFullName
        {
            get { return m_SalesTaxCodeRefFullName; }
            set { m_SalesTaxCodeRefFullName = value; }
        }

        public string Desc
        {
            get { return m_Desc; }
            set { m_Desc = value; }
        }

        public string Price
        {
            get { return m_Price; }
            set { m_Price = value; }
        }

        public string AccountRefFullName
        {
            get { return m_AccountRefFullName; }
            set { m_AccountRefFullName = value; }
        }

        public string SalesDesc
        {
            get { return m_SalesDesc; }
            set { m_SalesDesc = value; }
        }

        public string SalesPrice
        {
            get { return m_SalesPrice; }
            set { m_SalesPrice = value; }
        }

        public string IncomeAccountRefFullName
        {
            get { return m_IncomeAccountRefFullName; }
            set { m_IncomeAccountRefFullName = value; }
        }

        public string PurchaseDesc
        {
            get { return m_PurchaseDesc; }
            set { m_PurchaseDesc = value; }
        }

        public string PurchaseCost
        {
            get { return m_PurchaseCost; }
            set { m_PurchaseCost = value; }
        }

        public string ExpenseAccountRefFullName
        {
            get { return m_ExpenseAccountRefFullName; }
            set { m_ExpenseAccountRefFullName = value; }
        }

        public string PrefVendorRefFullName
        {
            get { return m_PrefVendorRefFullName; }
            set { m_PrefVendorRefFullName = value; }
        }

        /// <summary>
        /// The getter hands out the stored array itself, and the setter replaces it wholesale. For
        /// example, assigning a 5-entry array leaves DataExtName.Length at 5 while DataExtValue may
        /// still have 200 slots.
        /// </summary>
        public string[] DataExtName
        {
            get { return m_DataExtName; }
            set { m_DataExtName = value; }
        }

        /// <summary>
        /// Replace this together with DataExtName to keep value i paired with name i; loops over
        /// both should stop at the shorter length to avoid IndexOutOfRangeException.
        /// </summary>
        public string[] DataExtValue
        {
            get { return m_DataExtValue; }
            set { m_DataExtValue = value; }
        }
        #endregion
    }
}
