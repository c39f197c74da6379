using System;
using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// The sale of a fixed asset item, in the qbXML element order.
    /// </summary>
    [XmlRootAttribute("FixedAssetSalesInfo", Namespace = "", IsNullable = false)]
    public class FixedAssetSalesInfo
    {
        #region Private Members
        private string m_SalesDesc;
        private string m_SalesDate;
        private string m_SalesPrice;
        private string m_SalesExpense;
        #endregion

        #region Constructors
        public FixedAssetSalesInfo()
        {
        }
        #endregion

        #region Public Properties
        public string SalesDesc
        {
            get { return m_SalesDesc; }
            set { m_SalesDesc = value; }
        }

        /// <summary>
        /// A date that does not parse, or parses to DateTime.MinValue, reads back as null, so the
        /// element is left out of the request.
        /// </summary>
        [XmlElement(DataType = "string")]
        public string SalesDate
        {
            get
            {
                try
                {
                    if (Convert.ToDateTime(m_SalesDate) <= DateTime.MinValue)
                        return null;
                    return m_SalesDate;
                }
                catch
                {
                    return null;
                }
            }
            set { m_SalesDate = value; }
        }

        public string SalesPrice
        {
            get { return m_SalesPrice; }
            set { m_SalesPrice = value; }
        }

        public string SalesExpense
        {
            get { return m_SalesExpense; }
            set { m_SalesExpense = value; }
        }
        #endregion
    }
}
