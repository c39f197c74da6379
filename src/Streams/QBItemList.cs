/*
 * Carries one item as text fields plus parallel custom-field arrays, with properties that read and
 * write their backing fields directly. QBItemListCollection.AddItems creates one per
 * ItemInventoryRet and copies each child element's text to the matching property. For reference
 * elements it stores only the text of their FullName child. Any property whose element is absent
 * from the response stays null.
 */
namespace Streams
{
    /// <summary>
    /// One item of any type read from an Item*Ret, with its custom fields (DataExtRet) as parallel name and value arrays.
    /// Every array starts with 200 empty slots, which the collections fill by line index or
    /// replace with arrays of their own size; an unused slot stays null.
    /// </summary>
    public class QBItemList
    {
        #region Private Members
        private string m_FullName;
        private string m_SalesDesc;
        /// <summary>
        /// Kept as the element text, so the price is not parsed and keeps the decimal format it was
        /// read in.
        /// </summary>
        private string m_SalesPrice;
        private string m_PurchaseDesc;
        /// <summary>
        /// Like the other *RefFullName fields, null when the reference element has no FullName
        /// child, because AddItems passes its null refFullName straight through.
        /// </summary>
        private string m_UnitOfMeasureSetRefFullName;
        /// <summary>
        /// AddItems writes slot n, where n counts every DataExtRet of the item so far, including
        /// those whose DataExtName is missing or empty; those slots stay null. For example, custom
        /// fields named "A", "", "B" give "A" at 0, null at 1 and "B" at 2.
        /// </summary>
        private string[] m_DataExtName = new string[200];
        /// <summary>
        /// Written only when the name at the same slot was stored and a DataExtValue element
        /// exists, so a named field can still have a null value.
        /// </summary>
        private string[] m_DataExtValue = new string[200];
        private string m_ListId;
        private string m_Name;
        private string m_TimeCreated;
        private string m_TimeModified;
        /// <summary>
        /// Filled from the text of the Sublevel element itself, not from a FullName child.
        /// </summary>
        private string m_SublevelFullName;
        private string m_ManufacturerPartNumber;
        /// <summary>
        /// Quantities and costs are strings: a QuantityOnHand of "12" stays "12", and an element
        /// absent from the response leaves null, not zero.
        /// </summary>
        private string m_PurchaseCost;
        private string m_ReorderPoint;
        private string m_QuantityOnHand;
        private string m_AverageCost;
        private string m_QuantityOnOrder;
        private string m_QuantityOnSalesOrder;
        private string m_ParentRefFullName;
        private string m_SalesTaxCodeRefFullName;
        private string m_IncomeAccountRefFullName;
        private string m_COGSAccountRefFullName;
        private string m_PrefVendorRefFullName;
        private string m_AssetAccountRefFullName;
        /// <summary>
        /// Active flag as the element text; null if the response had no IsActive element.
        /// </summary>
        private string m_IsActive;
        #endregion

        #region Public Properties

        public string FullName
        {
            get { return m_FullName; }
            set { m_FullName = value; }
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

        public string PurchaseDesc
        {
            get { return m_PurchaseDesc; }
            set { m_PurchaseDesc = value; }
        }

        public string UnitOfMeasureSetRefFullName
        {
            get { return m_UnitOfMeasureSetRefFullName; }
            set { m_UnitOfMeasureSetRefFullName = value; }
        }

        public string[] DataExtName
        {
            get { return m_DataExtName; }
            set { m_DataExtName = value; }
        }

        public string[] DataExtValue
        {
            get { return m_DataExtValue; }
            set { m_DataExtValue = value; }
        }

        public string ListId
        {
            get { return m_ListId; }
            set { m_ListId = value; }
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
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

        public string SublevelFullName
        {
            get { return m_SublevelFullName; }
            set { m_SublevelFullName = value; }
        }

        public string ManufacturerPartNumber
        {
            get { return m_ManufacturerPartNumber; }
            set { m_ManufacturerPartNumber = value; }
        }

        public string PurchaseCost
        {
            get { return m_PurchaseCost; }
            set { m_PurchaseCost = value; }
        }

        public string ReorderPoint
        {
            get { return m_ReorderPoint; }
            set { m_ReorderPoint = value; }
        }

        public string QuantityOnHand
        {
            get { return m_QuantityOnHand; }
            set { m_QuantityOnHand = value; }
        }

        public string AverageCost
        {
            get { return m_AverageCost; }
            set { m_AverageCost = value; }
        }

        public string QuantityOnOrder
        {
            get { return m_QuantityOnOrder; }
            set { m_QuantityOnOrder = value; }
        }

        public string QuantityOnSalesOrder
        {
            get { return m_QuantityOnSalesOrder; }
            set { m_QuantityOnSalesOrder = value; }
        }

        public string ParentRefFullName
        {
            get { return m_ParentRefFullName; }
            set { m_ParentRefFullName = value; }
        }

        public string SalesTaxCodeRefFullName
        {
            get { return m_SalesTaxCodeRefFullName; }
            set { m_SalesTaxCodeRefFullName = value; }
        }

        public string IncomeAccountRefFullName
        {
            get { return m_IncomeAccountRefFullName; }
            set { m_IncomeAccountRefFullName = value; }
        }

        public string COGSAccountRefFullName
        {
            get { return m_COGSAccountRefFullName; }
            set { m_COGSAccountRefFullName = value; }
        }

        public string PrefVendorRefFullName
        {
            get { return m_PrefVendorRefFullName; }
            set { m_PrefVendorRefFullName = value; }
        }

        public string AssetAccountRefFullName
        {
            get { return m_AssetAccountRefFullName; }
            set { m_AssetAccountRefFullName = value; }
        }

        public string IsActive
        {
            get { return m_IsActive; }
            set { m_IsActive = value; }
        }
        #endregion
    }
}
