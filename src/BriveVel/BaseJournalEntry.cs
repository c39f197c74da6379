/*
 * Declares a journal-entry holder whose only member is a no-argument constructor plus protected
 * fields for subclasses to fill: single header values stored as strings, apart from a nullable
 * decimal exchange rate, and two sets of per-line arrays. Each array is created with 200 slots, so
 * each set can hold at most 200 lines.
 */
namespace BriveVel
{
	
	
	/// <summary>
	/// Wrapper class for the Journal Entries
	/// Contains the fields for the Credit lines and for the Debit lines
	/// </summary>
	
	
	public class BaseJournalEntry
	{		
		public BaseJournalEntry()
		{		
		}
		
		protected string m_TxnId;
		protected string m_TxnNumber;
		protected string m_TxnDate;
		protected string m_RefNumber;
		protected string m_IsAdjustment;
		protected string m_IsHomeCurrencyAdjustment;
		protected string m_IsAmountEnteredinHomeCurrency;
		protected string m_CurrencyFullName;
		protected decimal? m_ExchangeRate;

		/// <summary>
		/// The DLine arrays are parallel: index i in each one describes the same line, and unused
		/// slots stay null.
		/// </summary>
		protected string[] m_DLineTxnLineId = new string[200];
		protected string[] m_DLineAccountFullName = new string[200];
		protected decimal?[] m_DLineAmount = new decimal?[200];
		protected string[] m_DLineMemo = new string[200];
		protected string[] m_DLineEntityFullName = new string[200];
		protected string[] m_DLineClassFullName = new string[200];
		protected string[] m_DLineBillableStatus = new string[200];
		protected string[] m_DLineItemSalesTaxRefFullName = new string[200];

		/// <summary>
		/// The CLine arrays follow the same parallel-index rule and 200-slot limit as the DLine
		/// set.
		/// </summary>
		protected string[] m_CLineTxnlineId = new string[200];
		protected string[] m_ClineAccountFullName = new string[200];
		protected decimal?[] m_CLineAmount = new decimal?[200];
		protected string[] m_CLineMemo = new string[200];
		protected string[] m_CLineEntityFullName = new string[200];
		protected string[] m_CLineClassFullName = new string[200];
		protected string[] m_CLineBillableStatus = new string[200];
		protected string[] m_CLineItemSalesTaxRefFullName = new string[200];
    }
}
