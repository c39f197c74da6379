/*
 * Carries only a full name, serialized as a root CustomerTypeRef element with no namespace.
 */
using System.Xml.Serialization;

namespace QuickBookEntities
{
	[XmlRoot("CustomerTypeRef", Namespace = "", IsNullable = false)]
	public class CustomerTypeRef
	{
		#region Private Member

		private string m_FullName;

		#endregion
		#region Constructor

		public CustomerTypeRef()
		{} public CustomerTypeRef(string fullName)
		{
			// An empty name leaves the field null, so it is left out when serialized.
			if (fullName != string.Empty)
			{
				m_FullName = fullName;
			}
		}

		#endregion

		#region Public Properties
		public string FullName
		{
			get { return m_FullName; }
			set { m_FullName = value; }
		}
		#endregion
	}
}
