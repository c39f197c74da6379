using System.Windows.Forms;
using EDI.Constant;
using Excel = Microsoft.Office.Interop.Excel;
using System.Data.SqlClient;
using EDI.DAL;
namespace BriveVel
{
    public partial class ImportSalesReceiptClass
    {

        static ImportSalesReceiptClass m_ImportSalesReceiptClass;
        /// <summary>
        /// Per-instance flag, so it persists only through the shared instance.
        /// </summary>
        public bool isIgnoreAll = false;
        public ImportSalesReceiptClass()
        {
        }

        /// <summary>
        /// Lazily creates one shared instance on first call and returns it afterwards; the check is
        /// unsynchronized, so concurrent first calls may create separate instances.
        /// </summary>
        public static ImportSalesReceiptClass GetInstance()
        {
            if (m_ImportSalesReceiptClass == null)
            {
                m_ImportSalesReceiptClass = new ImportSalesReceiptClass();
            }
            return m_ImportSalesReceiptClass;
        }
    }
}
