/*
 * Lazily creates and hands out one shared instance of this partial class, which carries a public
 * isIgnoreAll flag starting false.
 */
using System;

namespace BriveVel
{
    public partial class ImportBillClass
    {
        private static ImportBillClass m_ImportBillClass;
        public Boolean isIgnoreAll = false;
        public ImportBillClass()
        { }
        public static ImportBillClass GetInstance()
        {
            // The first call creates the instance and later calls return that same object.
            if (m_ImportBillClass == null)
            {
                m_ImportBillClass = new ImportBillClass();
            }
            return m_ImportBillClass;
        }
    }
}
