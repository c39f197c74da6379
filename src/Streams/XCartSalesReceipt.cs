/*
 * Holds the data of one sales receipt so that XmlSerializer can write it as XML elements. The date
 * properties hide values that are unset or not dates. The two collections are written inside
 * wrapper elements whose names end in REM.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using QuickBookEntities;

namespace Streams
{
  public class XCartSalesReceipt
  {
    #region Member Variables

    string m_TxnDate;
    string m_RefNumber;
    /// <summary>
    /// Has no public property, so XmlSerializer never writes it.
    /// </summary>
    CustomerRef m_CustomerRef;
    Collection<ShipAddress> m_ShipAddress = new Collection<ShipAddress>();
    string m_ShipDate;
    PaymentMethodRef m_PaymentMethodRef;
    ShipMethodRef m_ShipMethodRef;
    string m_Memo;
    string m_Other;
    Collection<BriveVel.SalesReceiptLineAdd> m_SalesReceiptLineAdd = new Collection<BriveVel.SalesReceiptLineAdd>();

    #endregion

    #region Public Properties

    [XmlElement(DataType = "string")]
    public string TxnDate
    {
      get
      {
        // Convert.ToDateTime(null) gives DateTime.MinValue, so an unset date returns null. Text
        // that is not a date throws and also returns null. In both cases XmlSerializer leaves the
        // element out.
        try
        {
          if (Convert.ToDateTime(m_TxnDate) <= DateTime.MinValue)
          {
            return null;
          }
          // A valid date is returned as the original text, not reformatted.
          return Convert.ToString(m_TxnDate);
        }
        catch
        {
          return null;
        }
      }
      set
      {
        m_TxnDate = value;
      }
    }

    public string RefNumber
    {
      get
      {
        return m_RefNumber;
      }
      set
      {
        m_RefNumber = value;
      }
    }

    /// <summary>
    /// Items are written inside a ShipAddressREM element rather than a ShipAddress element.
    /// </summary>
    [XmlArray("ShipAddressREM")]
    public Collection<ShipAddress> ShipAddress
    {
      get
      {
        return m_ShipAddress;
      }
      set
      {
        m_ShipAddress = value;
      }
    }

    public PaymentMethodRef PaymentMethodRef
    {
      get
      {
        return m_PaymentMethodRef;
      }
      set
      {
        m_PaymentMethodRef = value;
      }
    }
    public ShipMethodRef ShipMethodRef
    {
      get
      {
        return m_ShipMethodRef;
      }
      set
      {
        m_ShipMethodRef = value;
      }
    }

    [XmlElement(DataType = "string")]
    public string ShipDate
    {
      get
      {
        try
        {
          if (Convert.ToDateTime(m_ShipDate) <= DateTime.MinValue)
          {
            return null;
          }
          return Convert.ToString(m_ShipDate);
        }
        catch
        {
          return null;
        }
      }
      set
      {
        m_ShipDate = value;
      }
    }

    public string Memo
    {
      get
      {
        return m_Memo;
      }
      set
      {
        m_Memo = value;
      }
    }
    [XmlArray("SalesReceiptLineAddREM")]
    public Collection<BriveVel.SalesReceiptLineAdd> SalesReceiptLineAdd
    {
      get
      {
        return m_SalesReceiptLineAdd;
      }
      set
      {
        m_SalesReceiptLineAdd = value;
      }
    }
    #endregion
    #region Constructor
    /// <summary>
    /// Creates empty reference objects so that they are never null when the receipt is filled in or
    /// serialized.
    /// </summary>
    public XCartSalesReceipt()
    {
      m_CustomerRef = new CustomerRef();
      m_ShipAddress = new Collection<ShipAddress>();
      m_ShipMethodRef = new ShipMethodRef();
      m_PaymentMethodRef = new PaymentMethodRef();
      m_SalesReceiptLineAdd = new Collection<BriveVel.SalesReceiptLineAdd>();
    }
    #endregion
  }
}
