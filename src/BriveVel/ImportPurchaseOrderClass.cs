using System.Windows.Forms;
using EDI.Constant;
using BriveVel;

namespace BriveVel
{
    public partial class ImportPurchaseOrderClass
    {
        public static ImportPurchaseOrderClass m_ImportPurchaseOrderClass;

        /// <summary>
        /// Defaults to false on each new instance.
        /// </summary>
        public bool isIgnoreAll;

        public ImportPurchaseOrderClass() {}

        /// <summary>
        /// Lazily creates one shared instance on first call; the null check is not locked, so
        /// concurrent first calls could each create a separate instance.
        /// </summary>
        public static ImportPurchaseOrderClass GetInstance()
        {
            if (m_ImportPurchaseOrderClass == null)
            {
                m_ImportPurchaseOrderClass = new ImportPurchaseOrderClass();
            }
            return m_ImportPurchaseOrderClass;
        }
    }
}
