/*
 * Serializable reference to an account by full name. The string constructor leaves FullName null
 * when given an empty string, and XmlSerializer then leaves the element out.
 */
using System.Xml.Serialization;
namespace QuickBookEntities
{
    [XmlRootAttribute("PrefillAccountRef", Namespace = "", IsNullable = false)]
    public class PrefillAccountRef
    {
        private string m_FullName;
        public PrefillAccountRef() { }
        public PrefillAccountRef(string  fullName)
        {
            if (fullName != string.Empty)
            {
                m_FullName = fullName;
            }
        }
        public string FullName{
            get { return m_FullName; }
            set { m_FullName = value; }
        
        }
    }
}
