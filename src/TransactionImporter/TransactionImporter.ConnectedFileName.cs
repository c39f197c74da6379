/*
 * Adds a private static, initially empty file-name string to TransactionImporter.
 */
namespace TransactionImporter
{
    using System.Windows.Forms;
    public partial class TransactionImporter : Form
    {
        private static string QB_Connected_FileName = string.Empty;
    }
}
