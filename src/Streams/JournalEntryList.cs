/*
 * Holds one journal entry's header values and its D-line and C-line data as public read-write
 * properties, with no logic of its own. Each property reads and writes a field inherited from
 * BaseJournalEntry, so the base class owns the storage and this type only exposes it. Header flags
 * and the date are kept as text, the exchange rate is a nullable decimal, and each line property
 * is an array. Nothing is validated, converted or copied on the way in or out, so callers get back
 * exactly what was last assigned, null included.
 */
using System;
using System.Windows.Forms;

using BriveVel;



namespace Streams
{
    /// <summary>
    /// Represents a JournalEntryList
    /// </summary>
    public class JournalEntryList:BaseJournalEntry
    {
        #region Public Properties
        /// <summary>
        /// The getter returns whatever was last assigned, including null or an empty string. The
        /// setter does no trimming or format check.
        /// </summary>
        public string TxnID
        {
            get
            {
                return m_TxnId;
            }
            set
            {
                m_TxnId = value;
            }

        }
         public string TxnNumber
        {
            get
            {
                return m_TxnNumber;
            }
            set
            {
                m_TxnNumber = value;
            }

        }
         /// <summary>
         /// The date is stored as a string, so no parsing or culture handling happens here. A
         /// caller that needs a DateTime must convert the text itself and deal with a value that
         /// does not parse.
         /// </summary>
         public string TxnDate
         {
             get
             {
                 return m_TxnDate;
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
         /// IsAdjustment and the two flags after it are strings, not bools. Any text, including
         /// empty or null, is kept exactly as given, and any mapping to true or false is left to
         /// the code that reads it.
         /// </summary>
         public string IsAdjustment
         {
             get
             {
                 return m_IsAdjustment;
             }
             set
             {
                 m_IsAdjustment = value;
             }
         }
         public string IsHomeCurrencyAdjustment
         {
             get
             {
                 return m_IsHomeCurrencyAdjustment;
             }
             set
             {
                 m_IsHomeCurrencyAdjustment = value;
             }
         }
         /// <summary>
         /// The backing field is spelled m_IsAmountEnteredinHomeCurrency with a lowercase "in". C#
         /// names are case-sensitive, so that exact spelling must be kept when editing this
         /// accessor.
         /// </summary>
         public string IsAmountEnteredInHomeCurrency
         {
             get
             {
                 return m_IsAmountEnteredinHomeCurrency;
             }
             set
             {
                 m_IsAmountEnteredinHomeCurrency = value;
             }
         }
         public string CurrencyFullName
         {
             get
             {
                 return m_CurrencyFullName;
             }
             set
             {
                 m_CurrencyFullName = value;
             }
         }
         /// <summary>
         /// Being nullable, null here means no rate was supplied, which is distinct from a rate of
         /// 0.
         /// </summary>
         public Nullable<decimal> ExchangeRate
         {
             get
             {
                 return m_ExchangeRate;
             }
             set
             {
                 m_ExchangeRate = value;
             }
         }
         /// <summary>
         /// The getter hands back the stored array reference, not a copy. Writing to an element of
         /// the returned array changes this object's data, while assigning a new array replaces the
         /// old one entirely.
         /// </summary>
         public string[] DLineTxnLineId
         {
             get
             {
                 return m_DLineTxnLineId;
             }
             set
             {
                 m_DLineTxnLineId = value;
             }
         }
         public string[] DLineAccountFullName
         {
             get
             {
                 return m_DLineAccountFullName;
             }
             set
             {
                 m_DLineAccountFullName = value;
             }
         }
         /// <summary>
         /// Each element is itself nullable, so one line can hold null while the others hold
         /// amounts. The length of this array is not compared with the other D-line arrays, so
         /// keeping them in step is up to the caller.
         /// </summary>
         public Nullable<decimal>[] DLineAmount
         {
             get
             {
                 return m_DLineAmount;
             }
             set
             {
                 m_DLineAmount = value;
             }
         }
         public string[] DLineMemo
         {
             get
             {
                 return m_DLineMemo;
             }
             set
             {
                 m_DLineMemo = value;
             }
         }
         public string[] DLineEntityFullName
         {
             get
             {
                 return m_DLineEntityFullName;
             }
             set
             {
                 m_DLineEntityFullName = value;
             }
         }
         public string[] DLineClassFullName
         {
             get
             {
                 return m_DLineClassFullName;
             }
             set
             {
                 m_DLineClassFullName = value;
             }
         }
         public string[] DLineBillableStatus
         {
             get
             {
                 return m_DLineBillableStatus;
             }
             set
             {
                 m_DLineBillableStatus = value;
             }
         }
         public string[] DLineItemSalesTaxRefFullName
         {
             get
             {
                 return m_DLineItemSalesTaxRefFullName;
             }
             set
             {
                 m_DLineItemSalesTaxRefFullName = value;
             }
         }
         /// <summary>
         /// The C-line group mirrors the D-line properties one for one, with the same reference
         /// behaviour for the arrays it returns. Its backing field is spelled m_CLineTxnlineId,
         /// with a lowercase "l" in "line".
         /// </summary>
         public string[] CLineTxnLineId
         {
             get
             {
                 return m_CLineTxnlineId;
             }
             set
             {
                 m_CLineTxnlineId = value;
             }
         }
         /// <summary>
         /// This backing field is spelled m_ClineAccountFullName, with a lowercase "l" after the
         /// "C". These exact inherited spellings must be matched.
         /// </summary>
         public string[] CLineAccountFullName
         {
             get
             {
                 return m_ClineAccountFullName;
             }
             set
             {
                 m_ClineAccountFullName = value;
             }
         }
         /// <summary>
         /// Like DLineAmount, each element may be null independently of the others.
         /// </summary>
         public Nullable<decimal>[] CLineAmount
         {
             get
             {
                 return m_CLineAmount;
             }
             set
             {
                 m_CLineAmount = value;
             }
         }
         public string[] CLineMemo
         {
             get
             {
                 return m_CLineMemo;
             }
             set
             {
                 m_CLineMemo = value;
             }
         }
         public string[] CLineEntityFullName
         {
             get
             {
                 return m_CLineEntityFullName;
             }
             set
             {
                 m_CLineEntityFullName = value;
             }
         }
         public string[] CLineClassFullName
         {
             get
             {
                 return m_CLineClassFullName;
             }
             set
             {
                 m_CLineClassFullName = value;
             }
         }
         public string[] CLineBillableStatus
         {
             get
             {
                 return m_CLineBillableStatus;
             }
             set
             {
                 m_CLineBillableStatus = value;
             }
         }
         /// <summary>
         /// This is the last C-line array. Like the others, it can be set to null, and the getter
         /// then returns null.
         /// </summary>
         public string[] CLineItemSalesTaxRefFullName
         {
             get
             {
                 return m_CLineItemSalesTaxRefFullName;
             }
             set
             {
                 m_CLineItemSalesTaxRefFullName = value;
             }
         }
        #endregion
    }
}
