using System.Windows.Forms;
using DataAccessLayer;
using Telerik.WinControls.UI;
using Microsoft.Office.Interop.Excel;
using TransactionImporter;
namespace BriveVel
{
   public partial class ImportSalesOrderClass
    {
       
        public static ImportSalesOrderClass m_ImportSalesOrderClass;
       /// <summary>
       /// Starts false, so import errors are reported until the user chooses to ignore them all.
       /// </summary>
       public bool isIgnoreAll= false;
        public ImportSalesOrderClass()
        {
        }

       

        /// <summary>
        /// Lazily creates the one shared instance on first call and returns the same one
        /// afterwards; the null check is unsynchronized, so concurrent first calls could each
        /// create one.
        /// </summary>
        public static ImportSalesOrderClass GetInstance()
        {
            if (m_ImportSalesOrderClass == null)
            {
                //Create Instance
                m_ImportSalesOrderClass = new ImportSalesOrderClass();
            }
            return m_ImportSalesOrderClass;
           
        }
    }
}
