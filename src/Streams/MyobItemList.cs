using System;
using System.Collections.Generic;

namespace Streams
{
    /// <summary>
    /// This class will serve as the MyobItemList object. It will have properties to hold all the Item field names as per ISS file.
    /// </summary>
   public class MyobItemList:BaseItemList
    {
        /// <summary>
        /// Property for ItemNumber
        /// </summary>
        public string ItemNumber
        {
            // The setter throws NullReferenceException on null. Values over 25 characters keep
            // their first 25 and are not trimmed. Shorter values are trimmed, so "  A1 " becomes
            // "A1".
            get { return m_itemnumber; }
            set 
            {
                if (value.Length > 25)
                    m_itemnumber = value.Remove(25, value.Length - 25);
                else
                    m_itemnumber = value.ToString().Trim();
            }
        }

        /// <summary>
        /// Property for ItemName
        /// </summary>
        public string ItemName
        {
            // The setter throws on null. Names over 60 characters keep only their first 60.
            // Anything of 60 or fewer is stored unchanged.
            get { return m_itemname; }
            set 
            {
                if (value.Length == 60)
                    m_itemname = value;
                else if (value.Length > 60)
                    m_itemname = value.Remove(60, value.Length - 60);
                else
                    m_itemname = value;
            }
        }

        /// <summary>
        /// Property for SupplierItemNumber
        /// </summary>
        public string SupplierItemNumber
        {
            // Uses the same 60-character cut as ItemName, and null also throws.
            get { return m_supplieritemnumber; }
            set 
            {
                if (value.Length == 60)
                    m_supplieritemnumber = value;
                else if (value.Length > 60)
                    m_supplieritemnumber = value.Remove(60, value.Length - 60);
                else
                    m_supplieritemnumber = value;
            }
        }

        /// <summary>
        /// Property for BaseSellingPrice
        /// </summary>
        public string BaseSellingPrice
        {
            get { return m_basesellingprice; }
            set { m_basesellingprice = value; }
        }

        /// <summary>
        /// Property for SellUnitMeasure
        /// </summary>
        public string SellUnitMeasure
        {
            // Units over 20 characters keep their first 20. For example, a 25-character unit loses
            // its last 5. Null throws.
            get { return m_sellunitmeasure; }
            set 
            {
                if (value.Length == 20)
                    m_sellunitmeasure = value;
                else if (value.Length > 20)
                    m_sellunitmeasure = value.Remove(20, value.Length - 20);
                else
                    m_sellunitmeasure = value;
            }
        }

        /// <summary>
        /// Property for CustomField1
        /// </summary>
        public string CustomField1
        {
            get { return m_customfield1; }
            set { m_customfield1 = value; }
        }
    }
}
