/*
 * Holds one name, through the Name property, in a private field.
 */
namespace BriveVel
{
    public class QBTaxCodeList
    {
        private string m_Name;

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
    }
}
