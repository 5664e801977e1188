/*
 * Entry point that hands one Service1 instance to the Windows service control manager and blocks
 * until the service stops.
 */
using System.ServiceProcess;

namespace FastMovieItemServers
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] 
		{ 
			   new Service1() 
		};
            ServiceBase.Run(ServicesToRun);
        }
    }
}
