/*
 * Hands out one lazily created shared instance, so every caller of GetInstance sees the same
 * isIgnoreAll flag.
 */
namespace BriveVel
{
    public partial class ImportCreditCardChargeClass 
    {
        static ImportCreditCardChargeClass m_ImportCreditCardChargeClass;
        public bool isIgnoreAll;


        public ImportCreditCardChargeClass()
        {
        }


        public static ImportCreditCardChargeClass GetInstance()
        {
            // Created on the first call only; later calls reuse the stored instance.
            if (m_ImportCreditCardChargeClass == null)
            {
                m_ImportCreditCardChargeClass = new ImportCreditCardChargeClass();
            }

            return m_ImportCreditCardChargeClass;
        }
    }
}
