/*
 * Installer found by installation tools through RunInstaller(true). The designer part registers
 * the service to run as LocalSystem with automatic start. Once that is done, OnAfterInstall turns
 * on the service's DesktopInteract flag through WMI and starts the service if it is not already
 * running.
 */
using System.Collections;
using System.Configuration.Install;
using System.ServiceProcess;
using System.Management;

namespace FastMovieItemServers
{
    [System.ComponentModel.RunInstaller(true)]
    public partial class ProjectInstaller : System.Configuration.Install.Installer
    {
        public ProjectInstaller()
        {
            InitializeComponent();
        }

        protected override void OnAfterInstall(IDictionary savedState)
        {
            // 设置服务允许和桌面交互；
            SetServiceDesktopInsteract("FastMovieItem Server");

            base.OnAfterInstall(savedState);
        }

        /// <summary>
        /// Calls the WMI Win32_Service.Change method with only DesktopInteract set, then starts the
        /// service by its hard-coded name. Any failure, including in the start, is swallowed so the
        /// installation still completes.
        /// </summary>
        private void SetServiceDesktopInsteract(string serviceName)
        {
            try
            {
                // 设置服务允许和桌面交互；

                ManagementObject mo = new ManagementObject("Win32_Service.Name='" + serviceName + "'");

                ManagementBaseObject inParam = mo.GetMethodParameters("Change");
                inParam["DesktopInteract"] = true;

                ManagementBaseObject outParam = mo.InvokeMethod("Change", inParam, null);

                ServiceController ctl = new ServiceController("FastMovieItem Server");

                if (ctl.Status != ServiceControllerStatus.Running)
                {
                    // 如果服务没启动，启动服务；
                    ctl.Start();
                }
            }
            catch
            {
            }

        }
    }
}
