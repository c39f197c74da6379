/*
 * Two XML-serializable reference types, TermsRef and PreferredPaymentMethodRef, share the same
 * code: each wraps one FullName string and serializes as a root element of its own name with no
 * namespace.
 */
using System.Xml.Serialization;

namespace QuickBookEntities
{
    [XmlRootAttribute("TermsRef", Namespace = "", IsNullable = false)]
    public class TermsRef
    {
        public TermsRef()
        {
        }

        public TermsRef(string fullName)
        {
            // An empty string leaves m_FullName null rather than empty, so the serializer writes
            // no FullName element for it. A null argument is stored as null.
            if (fullName != string.Empty)
            {
                m_FullName = fullName;
            }
        }
        private string m_FullName;
        public string FullName
        {
            get { return m_FullName; }
            set { m_FullName = value; }
        }
    }

    [XmlRootAttribute("PreferredPaymentMethodRef", Namespace = "", IsNullable = false)]
    public class PreferredPaymentMethodRef
    {
        public PreferredPaymentMethodRef()
        {
        }

        public PreferredPaymentMethodRef(string fullName)
        {
            // Same empty-string rule as in TermsRef.
            if (fullName != string.Empty)
            {
                m_FullName = fullName;
            }
        }
        private string m_FullName;
        public string FullName
        {
            get { return m_FullName; }
            set { m_FullName = value; }
        }
    }
}
