using EDI.Constant;

namespace BriveVel
{
    public partial class ImportInvoiceClass
    {
        #region InvoiceImportVar

        private static ImportInvoiceClass m_ImportInvoiceClass;

        /// <summary>
        /// Public field with no reset here; it stays set between calls on the shared instance until
        /// assigned again.
        /// </summary>
        public bool isIgnoreAll;

        public ImportInvoiceClass()
        {

        }

        #endregion

        #region Globals

        /// <summary>
        /// Returns the shared instance, creating it on first call; the null check has no lock, so
        /// concurrent first calls may each create one.
        /// </summary>
        public static ImportInvoiceClass GetInstance()
        {
            if (m_ImportInvoiceClass == null)
            {
                m_ImportInvoiceClass = new ImportInvoiceClass();
            }

            return m_ImportInvoiceClass;
        }

        #endregion
    }
}
