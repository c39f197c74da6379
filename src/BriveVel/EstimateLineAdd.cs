/*
 * Describes one estimate line as plain properties for XML serialization. EstimateQBEntry
 * serializes a list of these into its add and modify requests. Quantity, rate and amount are
 * strings, so they are written exactly as given, with no number formatting.
 */
using System.Xml.Serialization;
using QuickBookEntities;

namespace BriveVel
{
    /// <summary>
    /// Summary description for EstimateLineAdd.
    /// </summary>
    [XmlRootAttribute("EstimateLineAdd", Namespace="", IsNullable=false)]

	public class EstimateLineAdd
	{
		#region Private Members

		/// <summary>
		/// A field left null produces no element, so QuickBooks receives only the values that were
		/// set.
		/// </summary>
		private ItemRef				m_ItemRef;
		private string				m_Description;
		private string				m_Quantity;
		private string				m_UnitOfMeasure;
		private string				m_Rate;
		private ClassRef			m_ClassRef;
		private string				m_Amount;
		private InventorySiteRef	m_InventorySiteRef;
		private SalesTaxCodeRef		m_SalesTaxCodeRef;
		private string				m_MarkupRet;
		private string				m_MarkupRatePercent;
		
		
		#endregion

		#region Constructors

		public EstimateLineAdd()
		{
		}

		#endregion

		#region Public Properties
		
		public ItemRef ItemRef
		{
			get {return m_ItemRef ;}
			set {m_ItemRef =value;}
		}

		/// <summary>
		/// The element name comes from the property, so the description is written as Desc, not
		/// Description.
		/// </summary>
		public string Desc
		{
			get {return m_Description;}
			set {m_Description =value;}
		}

		public string Quantity
		{
			get {return m_Quantity;}
			set {m_Quantity =value;}
		}

		public string UnitOfMeasure
		{
			get {return m_UnitOfMeasure;}
			set {m_UnitOfMeasure =value;}
		}

		public string Rate
		{
			get {return m_Rate;}
			set {m_Rate =value;}
		}

		public ClassRef ClassRef
		{
			get {return m_ClassRef ;}
			set {m_ClassRef =value;}
		}

		public string Amount
		{
			get {return m_Amount;}
			set {m_Amount =value;}
		}

		public InventorySiteRef InventorySiteRef
		{
			get {return m_InventorySiteRef ;}
			set {m_InventorySiteRef =value;}
		}

		public SalesTaxCodeRef SalesTaxCodeRef
		{
			get {return m_SalesTaxCodeRef;}
			set {m_SalesTaxCodeRef =value;}
		}

		/// <summary>
		/// Serialized as MarkupRate, although the backing field is m_MarkupRet.
		/// </summary>
		public string MarkupRate
		{
			get {return m_MarkupRet;}
			set {m_MarkupRet =value;}
		}

		public string MarkupRatePercent
		{
			get {return m_MarkupRatePercent;}
			set {m_MarkupRatePercent =value;}
		}

		
		#endregion




	}
}
