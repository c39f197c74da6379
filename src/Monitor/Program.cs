using System.ServiceProcess;

namespace Monitor
{
    /// <summary>
    /// Starts the osCommerce and eBay order services over the program's own database.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            string connection = TransactionImporter.TransactionImporter.GetConnectionValueFromReg("MySQLConnectionString");
            ServiceBase[] services = new ServiceBase[] { new OSCommerce(connection), new eBay(connection) };
            // Mono's mono-service hosts one service a process, the first unless one is named, and
            // both names are left empty: the argument "eBay" puts the eBay service first.
            if (args.Length > 0 && args[0] == "eBay")
            {
                services = new ServiceBase[] { services[1], services[0] };
            }
            ServiceBase.Run(services);
        }
    }
}
