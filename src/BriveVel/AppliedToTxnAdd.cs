/*
 * Plain data classes for XML serialization: AppliedToTxnAdd holds one transaction's payment and
 * discount values plus a list of SetCredit entries, each pairing a credit transaction ID with an
 * applied amount. No logic runs here; XmlSerializer reads and writes the public properties
 * directly.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using BriveVel;

namespace BriveVel
{
	#region AppliedToTxnAdd
	[XmlRoot("AppliedToTxnAdd",Namespace="",IsNullable=false)]
	public class AppliedToTxnAdd
	{
		#region Member Veriables

		private String m_TxnID;
		/// <summary>
		/// Amounts are strings, so the serializer writes them exactly as assigned, with no numeric
		/// check or formatting.
		/// </summary>
		private String m_PaymentAmount;
        private String m_DiscountAmount;
        private QuickBookEntities.DiscountAccountRef m_DiscountAccountRef;
        /// <summary>
        /// Created here so callers can Add credits at once; the setter can still replace the
        /// collection, even with null.
        /// </summary>
        private Collection<SetCredit> m_SetCredit=new Collection<SetCredit>();

		#endregion

		#region Constructors

		public AppliedToTxnAdd()
        {
           
		}
		#endregion

		#region Public Properties

		public String TxnID
		{
			get{ return m_TxnID;}
			set{ m_TxnID=value;}
		}
		
		public String PaymentAmount
		{
			get{ return m_PaymentAmount;}
			set{ m_PaymentAmount=value;}
		}

        /// <summary>
        /// Credits are written inside a wrapper element named SetCreditREM, one child element per
        /// item.
        /// </summary>
        [XmlArray("SetCreditREM")]
        public Collection<SetCredit> SetCredit
        {
            get { return m_SetCredit; }
            set { m_SetCredit = value; }
        }
        public String DiscountAmount
        {
            get { return m_DiscountAmount; }
            set { m_DiscountAmount = value; }
        }
        public QuickBookEntities.DiscountAccountRef DiscountAccountRef
        {
            get { return m_DiscountAccountRef; }
            set { m_DiscountAccountRef = value; }
        }
		#endregion
	}
	#endregion

	#region SetCredit
	/// <summary>
	/// This root name only matters when SetCredit is serialized on its own; inside AppliedToTxnAdd
	/// the array attribute decides the layout.
	/// </summary>
	[XmlRoot("SetCredit",Namespace="",IsNullable=false)]
	public class SetCredit
	{
		#region Member Veriables
		private String m_CreditTxnID;
		private String m_AppliedAmount;
		#endregion

		#region Constructors

		public SetCredit()
		{
		}
		#endregion

		#region Public Properties
		public String CreditTxnID
		{
			get{ return m_CreditTxnID;}
			set{ m_CreditTxnID=value;}
		}
		
		public String AppliedAmount
		{
			get{ return m_AppliedAmount;}
			set{ m_AppliedAmount=value;}
		}
		#endregion
	}
	#endregion
}
