/*
 * Serializable reference to a template by full name. An empty string given to the constructor
 * leaves FullName null, which XmlSerializer omits from the XML.
 */
using System.Xml.Serialization;
namespace QuickBookEntities
{
    [XmlRootAttribute("TemplateRef", Namespace = "", IsNullable = false)]
    
    
    public class TemplateRef
    {
        private string m_FullName;
        public TemplateRef() { }
        public TemplateRef(string  fullName)
        {
            if (fullName != string.Empty)
            {
                m_FullName = fullName;
            }
        }
        public string FullName
        {
            get { return m_FullName; }
            set { m_FullName = value; }
        }
    }
}
