using System.ServiceProcess;

namespace MessageMonitoringService
{
    /// <summary>
    /// Starts the message monitoring service.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            ServiceBase.Run(new ServiceClass());
        }
    }
}
