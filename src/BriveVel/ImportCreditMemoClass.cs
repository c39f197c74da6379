using System;
using System.Data.OleDb;
using System.Windows.Forms;
using DataAccessLayer;
using EDI.Constant;

namespace BriveVel
{
    public partial class ImportCreditMemoClass
    {
        private static ImportCreditMemoClass m_ImportCreditMemoClass;

        /// <summary>
        /// Stays set across imports because the instance is shared.
        /// </summary>
        public bool isIgnoreAll;

        // constructor of ImportCreditMemoClass class
        public ImportCreditMemoClass()
        {
        }

        // create ImportCreditMemoClass Object
        public static ImportCreditMemoClass GetInstance()
        {
            // Lazily creates one shared instance; the check is not locked, so concurrent first
            // calls could each construct one.
            if (m_ImportCreditMemoClass == null)
            {
                m_ImportCreditMemoClass = new ImportCreditMemoClass();
            }

            return m_ImportCreditMemoClass;
        }
    }
}
