/*
 * Describes one invoice line for XML serialization, under the root element InvoiceLineAdd with no
 * namespace. Each member is a plain property over a private field, holding references to item,
 * class, site, tax code, account, linked transaction and extension data, plus text values.
 * Quantities, rates and amounts stay strings, so nothing here formats or checks numbers. The only
 * logic is in ServiceDate, which hides a date that is unset or cannot be parsed.
 */
namespace BriveVel
{
    using System;
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlRootAttribute("InvoiceLineAdd", Namespace = "", IsNullable = false)]

    public class InvoiceLineAdd
    {
        #region Private Members

        private QuickBookEntities.ItemRef m_ItemRef;
        private String m_Desc;
        private String m_Quantity;
        private String m_UnitOfMeasure;
        private String m_Rate;
        private QuickBookEntities.ClassRef m_ClassRef;
        private String m_Amount;
        private QuickBookEntities.InventorySiteRef m_InventorySiteRef;
        private String m_ServiceDate;
        private QuickBookEntities.SalesTaxCodeRef m_SalesTaxCodeRef;
        /// <summary>
        /// This backing field's name differs from its property, OverrideItemAccountRef. The XML
        /// element name comes from the property name, so renaming this field does not change the
        /// output.
        /// </summary>
        private QuickBookEntities.OverrideItemAccountRef m_OverrideAccountRef;
        private String m_Other1;
        private String m_Other2;
        private QuickBookEntities.LinkToTxn m_LinkToTxn;
        private QuickBookEntities.DataExt m_DataExt;

        #endregion

        #region public properties

        public QuickBookEntities.ItemRef ItemRef
        {
            get
            {
                return this.m_ItemRef;
            }
            set
            {
                this.m_ItemRef = value;
            }
        }

        public String Desc
        {
            get
            {
                return this.m_Desc;
            }
            set
            {
                this.m_Desc = value;
            }
        }

        /// <summary>
        /// Quantity, Rate and Amount are strings and are written exactly as assigned, so callers
        /// must pass them already formatted, for example "2" and "10.00".
        /// </summary>
        public String Quantity
        {
            get
            {
                return this.m_Quantity;
            }
            set
            {
                this.m_Quantity = value;
            }
        }

        public String UnitOfMeasure
        {
            get
            {
                return this.m_UnitOfMeasure;
            }
            set
            {
                this.m_UnitOfMeasure = value;
            }
        }

        public String Rate
        {
            get
            {
                return this.m_Rate;
            }
            set
            {
                this.m_Rate = value;
            }
        }

        public QuickBookEntities.ClassRef ClassRef
        {
            get
            {
                return this.m_ClassRef;
            }
            set
            {
                this.m_ClassRef = value;
            }
        }

        public String Amount
        {
            get
            {
                return this.m_Amount;
            }
            set
            {
                this.m_Amount = value;
            }
        }

        public QuickBookEntities.InventorySiteRef InventorySiteRef
        {
            get
            {
                return this.m_InventorySiteRef;
            }
            set
            {
                this.m_InventorySiteRef = value;
            }
        }

        /// <summary>
        /// DataType string makes the serializer write the stored text as it stands rather than as
        /// an XML date value.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "string")]
        public String ServiceDate
        {
            get
            {
                try
                {
                    // Convert.ToDateTime returns DateTime.MinValue for a null field, so an unset
                    // date gives null and the element is left out. Text that parses to the minimum
                    // date is treated the same way.
                    if (Convert.ToDateTime(m_ServiceDate) <= DateTime.MinValue)
                    {
                        return null;
                    }
                    // A valid date is returned as the stored text, not reformatted, so its
                    // original format is kept.
                    return Convert.ToString(m_ServiceDate);

                }
                catch
                {
                    // Text that cannot be parsed under the current culture throws and ends here,
                    // so a bad date is dropped silently instead of breaking serialization.
                    return null;
                }

            }
            set
            {
                // The setter stores any text without checking it; the check happens only when the
                // getter is read.
                this.m_ServiceDate = value;
            }
        }

        public QuickBookEntities.SalesTaxCodeRef SalesTaxCodeRef
        {
            get
            {
                return this.m_SalesTaxCodeRef;
            }
            set
            {
                this.m_SalesTaxCodeRef = value;
            }
        }

        public QuickBookEntities.OverrideItemAccountRef OverrideItemAccountRef
        {
            get
            {
                return this.m_OverrideAccountRef;
            }
            set
            {
                this.m_OverrideAccountRef = value;
            }
        }

        public String Other1
        {
            get
            {
                return this.m_Other1;
            }
            set
            {
                this.m_Other1 = value;
            }
        }

        public String Other2
        {
            get
            {
                return this.m_Other2;
            }
            set
            {
                this.m_Other2 = value;
            }
        }

        /// <summary>
        /// When LinkToTxn is null, as with the other reference properties, the serializer writes no
        /// element for it.
        /// </summary>
        public QuickBookEntities.LinkToTxn LinkToTxn
        {
            get
            {
                return this.m_LinkToTxn;
            }
            set
            {
                this.m_LinkToTxn = value;
            }
        }

        public QuickBookEntities.DataExt DataExt
        {
            get
            {
                return this.m_DataExt;
            }
            set
            {
                this.m_DataExt = value;
            }
        }
        #endregion
    }
}
