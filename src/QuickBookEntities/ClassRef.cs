/*
 * Carries a list ID and full name that XmlSerializer writes under a root ClassRef element with no
 * namespace.
 */
using System.Xml.Serialization;

namespace QuickBookEntities
{

	[XmlRoot("ClassRef", Namespace = "", IsNullable = false)]
	public class ClassRef
	{
		#region Private Member

		private string m_ListID;
		private string m_FullName;

		#endregion
		#region Constructor

		public ClassRef()
		{} public ClassRef(string listID, string fullName)
		{
			// An empty string leaves the field null, so XmlSerializer omits that element instead
			// of writing an empty one; null input also stays null.
			if (listID != string.Empty)
			{
				m_ListID = listID;
			}
			if (fullName != string.Empty)
			{
				m_FullName = fullName;
			}
		}public ClassRef(string fullName)
		{
			if (fullName != string.Empty)
			{
				m_FullName = fullName;
			}
		}

		#endregion

		#region Public Properties

		public string ListID
		{
			get { return m_ListID; }
			set { m_ListID = value; }
		}
		public string FullName
		{
			get { return m_FullName; }
			set { m_FullName = value; }
		}
		#endregion
	}
}
