/*
 * Typed collection of QuickBooks objects that adds nothing to Collection beyond an empty
 * constructor.
 */
using BriveVel;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Collections.ObjectModel;
namespace FinancialEntities
{
    public class SalesReceiptAddCollection : Collection<QuickBooks>
    {
        public SalesReceiptAddCollection()
        { }
    }
}
