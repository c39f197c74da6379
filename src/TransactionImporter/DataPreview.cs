/*
 * Declares an empty window form with no controls or behavior.
 */
using System.Windows.Forms;
using BriveVel;


namespace TransactionImporter
{
    public class DataPreview : Form
    {
        public DataPreview()
        {
        }
    }
}
