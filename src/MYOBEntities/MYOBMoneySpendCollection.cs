/*
 * Keeps spend-money entries in a typed list and looks one up by cheque number.
 */
namespace MYOBEntities
{
    public class MYOBMoneySpendCollection : System.Collections.ObjectModel.Collection<MYOBMoneySpendEntry>
    {
        public MYOBMoneySpendEntry FindMYOBMoneySpendEntry(string ChequeNumber)
        {
            // Linear scan: the first case-sensitive match wins, and no match gives null.
            foreach (MYOBMoneySpendEntry myobSpendMoneyEntry in this)
            {
                if (myobSpendMoneyEntry.ChequeNumber == ChequeNumber)
                {
                    return myobSpendMoneyEntry;
                }
            }
            return null;
        }
    }
}
