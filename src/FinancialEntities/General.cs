/*
 * Base class for financial entities whose generic connect, disconnect, save and logging hooks do
 * nothing by default.
 */
using System.Collections.ObjectModel;

namespace FinancialEntities
{
    public class General
    {
        private string m_FinancialEntityName;

        public string FinancialEntity
        {
            set { m_FinancialEntityName = value; }
        }

        public General()
        {
        }

        protected virtual void Connect<T>(T obj)
        {
        }

        protected virtual void DisConnect<T>(T obj)
        {
        }

        protected virtual bool Save<T>(Collection<T> coll)
        {
            // A subclass that doesn't override Save reports success for any collection, including
            // null.
            return true;
        }

        protected static void WriteErrorLog(string message)
        {
        }
    }
}
