/*
 * Holds one purchase order line as strings and references that XmlSerializer writes out as a
 * PurchaseOrderLineAdd element; PurchaseOrderQBEntry keeps these lines in its line collection and
 * serializes them into its add or modify request. Every member is a plain get/set pair except
 * ServiceDate, whose getter hides values that do not parse as a date.
 */
using System;

namespace BriveVel
{
    /// <summary>
    /// Inside the order's line collection each instance becomes a PurchaseOrderLineAdd element, and
    /// null members are left out. A line with every field null therefore becomes an empty
    /// PurchaseOrderLineAdd element, which the order's export code strips from the request text.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("PurchaseOrderLineAdd", Namespace = "", IsNullable = false)]
    public class PurchaseOrderLineAdd
    {
        private QuickBookEntities.ItemRef m_ItemRef;
        private string m_ManufacturerPartNumber;
        private string m_Desc;
        /// <summary>
        /// Quantity, Rate and Amount are kept as text and written exactly as set, with no numeric
        /// check in this class.
        /// </summary>
        private string m_Quantity;
        private string m_UnitOfMeasure;
        private string m_Rate;
        private QuickBookEntities.ClassRef m_ClassRef;
        private string m_Amount;
        private QuickBookEntities.CustomerRef m_CustomerRef;
        private string m_ServiceDate;
        private QuickBookEntities.SalesTaxCodeRef m_SalesTaxCodeRef;
        private QuickBookEntities.OverrideItemAccountRef m_OverrideItemAccountRef;
        private string m_Other1;
        private string m_Other2;
        private QuickBookEntities.DataExt m_DataExt;
        public PurchaseOrderLineAdd()
        { }
        public QuickBookEntities.ItemRef ItemRef
        {
            get { return m_ItemRef; }
            set { m_ItemRef = value; }
        }
        public string ManufacturerPartNumber
        {
            get { return m_ManufacturerPartNumber; }
            set { m_ManufacturerPartNumber = value; }
        }
        public string Desc
        {
            get { return m_Desc; }
            set { m_Desc = value; }
        }
        public string Quantity
        {
            get { return m_Quantity; }
            set { m_Quantity = value; }
        }
        public string UnitOfMeasure
        {
            get { return m_UnitOfMeasure; }
            set { m_UnitOfMeasure = value; }
        }
        public string Rate
        {
            get { return m_Rate; }
            set { m_Rate = value; }
        }
        public QuickBookEntities.ClassRef ClassRef
        {
            get { return m_ClassRef; }
            set { m_ClassRef = value; }
        }
        public string Amount
        {
            get { return m_Amount; }
            set { m_Amount = value; }
        }
        public QuickBookEntities.CustomerRef CustomerRef
        {
            get { return m_CustomerRef; }
            set { m_CustomerRef = value; }
        }
        /// <summary>
        /// The getter returns the stored text unchanged only when Convert.ToDateTime reads it as a
        /// value after DateTime.MinValue. A null field, which Convert maps to MinValue, or text
        /// that fails to parse returns null instead. XmlSerializer then omits the ServiceDate
        /// element rather than sending an unreadable date.
        /// </summary>
        [System.Xml.Serialization.XmlElement(DataType = "string")]
        public string ServiceDate
        {
            get
            {
                try
                {
                    if (Convert.ToDateTime(m_ServiceDate) <= DateTime.MinValue)
                        return null;
                    else
                        return Convert.ToString(m_ServiceDate);
                }
                catch
                {
                    return null;
                }
            }
            set { m_ServiceDate = value; }
        }
        public QuickBookEntities.SalesTaxCodeRef SalesTaxCodeRef
        {
            get { return m_SalesTaxCodeRef; }
            set { m_SalesTaxCodeRef = value; }
        }
        public QuickBookEntities.OverrideItemAccountRef OverrideItemAccountRef
        {
            get { return m_OverrideItemAccountRef; }
            set { m_OverrideItemAccountRef = value; }
        }
        public string Other1
        {
            get { return m_Other1; }
            set { m_Other1 = value; }
        }
        public string Other2
        {
            get { return m_Other2; }
            set { m_Other2 = value; }
        }
        public QuickBookEntities.DataExt DataExt
        {
            get { return m_DataExt; }
            set { m_DataExt = value; }
        }
    }
}
