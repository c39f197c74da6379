/*
 * Holds one card as eleven strings, each read and written through its own property with no check,
 * trimming or conversion. The object keeps exactly what the caller stores, and every field is null
 * until set.
 */
namespace Streams
{
    /// <summary>
    /// One MYOB customer or supplier card as CustomerListController writes it to an RC stream line.
    /// </summary>
    public class MYOBCustomerList
    {
        #region Private Members
        /// <summary>
        /// An unset field stays null. When fields are joined with the + operator, as
        /// ItemListController builds its IT lines, a null adds nothing and yields an empty field
        /// between the pipes.
        /// </summary>
        private string m_Name;
        private string m_CustomerId;
        private string m_ContactName;
        private string m_Phone1;
        /// <summary>
        /// Only two street lines are kept, so an address with more lines has nowhere to go in this
        /// record.
        /// </summary>
        private string m_StreetLine1;
        private string m_StreetLine2;
        private string m_City;
        private string m_State;
        private string m_PostCode;
        private string m_Country;
        private string m_Email;
        #endregion

        #region Public Properties

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string CustomerId
        {
            get { return m_CustomerId; }
            set { m_CustomerId = value; }
        }

        public string ContactName
        {
            get { return m_ContactName; }
            set { m_ContactName = value; }
        }

        /// <summary>
        /// Phone1 is the only phone number this record holds.
        /// </summary>
        public string Phone1
        {
            get { return m_Phone1; }
            set { m_Phone1 = value; }
        }

        public string StreetLine1
        {
            get { return m_StreetLine1; }
            set { m_StreetLine1 = value; }
        }

        public string StreetLine2
        {
            get { return m_StreetLine2; }
            set { m_StreetLine2 = value; }
        }

        public string City
        {
            get { return m_City; }
            set { m_City = value; }
        }

        public string State
        {
            get { return m_State; }
            set { m_State = value; }
        }

        public string PostCode
        {
            get { return m_PostCode; }
            set { m_PostCode = value; }
        }

        public string Country
        {
            get { return m_Country; }
            set { m_Country = value; }
        }

        public string Email
        {
            get { return m_Email; }
            set { m_Email = value; }
        }
        #endregion
    }
}
