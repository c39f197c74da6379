/*
 * Holds a sales order's header fields, ship addresses and line items in a form XmlSerializer can
 * write, with no sending logic of its own. The date getters drop invalid dates so those elements
 * are omitted. The constructor gives every collection and the customer reference a non-null
 * starting value.
 */
using System;
using Interop.QBXMLRP2;
using System.Xml;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using QuickBookEntities;
using FinancialEntities;
using BriveVel;
namespace Streams
{
        /// <summary>
        /// With no XmlRoot attribute, the root element takes the class name. The REM-named arrays
        /// wrap their items the same way as in BillEntry.
        /// </summary>
        public class SalesOrder
        {
            private string m_TxnDate;
            private string m_RefNumber;
            private CustomerRef m_CustomerRef;
            private string m_ShipDate;
            private string m_Memo;
            private string m_Other;
            public CustomerRef CustomerRef
            {
                get { return m_CustomerRef; }
                set { m_CustomerRef = value; }
            }

            [XmlElement(DataType = "string")]
            public string TxnDate
            {
                get
                {
                    try
                    {
                        // A null, unparsable or minimum date yields null, so the element is left
                        // out. A valid date is returned as the original text.
                        if (Convert.ToDateTime(m_TxnDate) <= DateTime.MinValue)
                            return null;
                        return Convert.ToString(m_TxnDate);
                    }
                    catch
                    { return null; }
                }
                set { m_TxnDate = value; }
            }

            public string RefNumber
            {
                get { return m_RefNumber; }
                set { m_RefNumber = value; }
            }

            [XmlArray("ShipAddressREM")]
            public Collection<ShipAddress> ShipAddress
            {
                get { return m_ShipAddress; }
                set { m_ShipAddress = value; }
            }

            [XmlElement(DataType = "string")]
            public string ShipDate
            {
                get
                {
                    try
                    {
                        // Same rule as TxnDate.
                        if (Convert.ToDateTime(m_ShipDate) <= DateTime.MinValue)
                            return null;
                        return Convert.ToString(m_ShipDate);
                    }
                    catch
                    { return null; }
                }
                set { m_ShipDate = value; }
            }

            public string Memo
            {
                get { return m_Memo; }
                set { m_Memo = value; }
            }

            public string Other
            {
                get { return m_Other; }
                set { m_Other = value; }
            }

            [XmlArray("SalesOrderLineAddREM")]
            public Collection<SalesOrderLineAdd> SalesOrderLineAdd
            {
                get { return m_SalesOrderLineAdd; }
                set { m_SalesOrderLineAdd = value; }
            }
           /// <summary>
           /// These initializers run before the constructor body, which then replaces both
           /// collections with new empty ones.
           /// </summary>
           private Collection<ShipAddress> m_ShipAddress = new Collection<ShipAddress>();
           private Collection<SalesOrderLineAdd> m_SalesOrderLineAdd = new Collection<SalesOrderLineAdd>();

            public SalesOrder()
            {
                m_ShipAddress = new Collection<ShipAddress>();
                // CustomerRef starts as an empty object rather than null, so it is serialized
                // unless a caller sets it to null.
                m_CustomerRef = new CustomerRef();
                m_SalesOrderLineAdd = new Collection<SalesOrderLineAdd>();
            }
        }
    }
