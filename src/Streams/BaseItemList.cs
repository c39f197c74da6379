namespace Streams
{
    /// <summary>
    /// Fields behind MyobItemList: one item as the ISS item file lays it out.
    /// </summary>
    public class BaseItemList
    {
        #region Protected Members
        protected string m_itemnumber;
        protected string m_itemname;
        protected string m_supplieritemnumber;
        protected string m_basesellingprice;
        protected string m_sellunitmeasure;
        protected string m_customfield1;
        #endregion

        public BaseItemList()
        {
        }
    }
}
