using CDEBase;
using System.Windows.Forms;
using CDE.DataAccessLayer;
using CDE.BuisnessAccessLayer;
using BriveVel.QBIntegrationBlock;
using System.Data.OleDb;
using DDUEngineNETWrapper;
using ImportManagerBlock;
using CDE.TransactionImporterBlock;


namespace BriveVel
{
    public partial class ImportChequeClass
    {
        static private ImportChequeClass m_ImportChequeClass;


        /// <summary>
        /// Shared by every caller of GetInstance.
        /// </summary>
        public bool isIgnoreAll;

        public ImportChequeClass()
        {
          
        }

        /// <summary>
        /// Lazily creates the shared instance on first call; the null check is unsynchronized, so
        /// concurrent first calls may each construct one.
        /// </summary>
        public static ImportChequeClass GetInstance()
        {
            if (m_ImportChequeClass == null)
            {
                m_ImportChequeClass = new ImportChequeClass();
            }

            return m_ImportChequeClass;
        }
      
    }
}
