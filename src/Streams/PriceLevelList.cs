/*
 * Exposes the fields of one price level, which are declared in BasePriceLevelList, through public
 * properties that read and write those fields directly with no checks. Getters hand back the
 * stored arrays themselves, so a caller that changes an element changes this price level. Slot i
 * of CustomPrice, CustomPricePercent, ItemRef and LineID is read together as one price line.
 */
namespace Streams
{
    /// <summary>
    /// One price level read from a PriceLevelRet; the per-item prices are parallel arrays held by BasePriceLevelList.
    /// </summary>
    public class PriceLevelList : BasePriceLevelList
    {
        #region Public Properties

        /// <summary>
        /// Elements are decimal?, so a slot can be null where no price was stored. The other values
        /// on this class are kept as text.
        /// </summary>
        public decimal?[] CustomPrice
        {
            get { return m_CustomPrice; }
            set { m_CustomPrice = value; }
        }

        public string[] CustomPricePercent
        {
            get { return m_CustomPricePer; }
            set { m_CustomPricePer = value; }
        }

        /// <summary>
        /// Holds each item reference by its full name, not by a ListID, since it maps to
        /// m_ItemRefFullName.
        /// </summary>
        public string[] ItemRef
        {
            get { return m_ItemRefFullName; }
            set { m_ItemRefFullName = value; }
        }

        public string[] LineID
        {
            get { return m_LineID; }
            set { m_LineID = value; }
        }

        /// <summary>
        /// ListID, TimeCreated, TimeModified and EditSequence are kept as raw strings, with no
        /// parsing to dates or numbers.
        /// </summary>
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

        public string EditSequence
        {
            get { return m_EditSequence; }
            set { m_EditSequence = value; }
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string IsActive
        {
            get { return m_IsActive; }
            set { m_IsActive = value; }
        }

        public string PriceLevelType
        {
            get { return m_PriceLevelType; }
            set { m_PriceLevelType = value; }
        }

        public string PriceLevelFixedPercentage
        {
            get { return m_PriceLevelFixedPercentage; }
            set { m_PriceLevelFixedPercentage = value; }
        }

        /// <summary>
        /// Like ItemRef, the currency reference is stored by full name only.
        /// </summary>
        public string CurrencyRef
        {
            get { return m_CurrencyRefFullName; }
            set { m_CurrencyRefFullName = value; }
        }
        #endregion
    }
}
