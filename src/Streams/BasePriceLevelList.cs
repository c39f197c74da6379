/*
 * Holds the price level fields for derived classes, as protected text fields plus fixed-size
 * arrays for per-line values.
 */
namespace Streams
{
    public class BasePriceLevelList
    {
        protected string m_ListID;
        protected string m_TimeCreated;
        protected string m_TimeModified;
        protected string m_EditSequence;
        protected string m_Name;
        protected string m_IsActive;
        protected string m_PriceLevelType;
        protected string m_PriceLevelFixedPercentage;
        protected string m_CurrencyRefFullName;
        /// <summary>
        /// These arrays are preallocated: 200 line IDs and 300 item entries. Writing past those
        /// indexes throws IndexOutOfRangeException.
        /// </summary>
        protected string[] m_LineID = new string[200];
        protected string[] m_ItemRefFullName = new string[300];
        protected decimal? [] m_CustomPrice = new decimal?[300];
        protected string[] m_CustomPricePer = new string[300];
    }
}
