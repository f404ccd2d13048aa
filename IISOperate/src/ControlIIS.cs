using System.Diagnostics;
using System.DirectoryServices;
using System.ServiceProcess;

namespace IISOperate
{
	/// <summary>
	/// 操作IIS
	/// </summary>
	public class ControlIIS
	{
		public ControlIIS()
		{
		}
		#region 操作IIS
		/// <summary>
		/// 停止ControlIIS
		/// </summary>
		public void Stop()
		{
			// Stopping iisadmin is requested without waiting; dependent services such as W3SVC are
			// not started again by this class until Start or ReStart.
			ServiceController myController = new ServiceController("iisadmin");
			if(myController.Status == ServiceControllerStatus.Running)
			{
				myController.Stop();
			}
		}

		/// <summary>
		/// 启动ControlIIS
		/// </summary>
		public void Start()
		{
			ServiceController myController = new ServiceController("iisadmin");
			if(myController.Status == ServiceControllerStatus.Paused ||
				myController.Status==ServiceControllerStatus.Stopped ||
				myController.Status==ServiceControllerStatus.PausePending ||
				myController.Status==ServiceControllerStatus.StartPending)
			{
				// Start returns without waiting, so the sc.exe calls may run before iisadmin is
				// up; each launches a separate process whose result is not checked. Start is for a
				// stopped service only: a paused one is continued, and a pending one left to finish.
				if(myController.Status==ServiceControllerStatus.Stopped)
					myController.Start();
				else if(myController.Status==ServiceControllerStatus.Paused)
					myController.Continue();
                //启动FTP
                System.Diagnostics.Process.Start("sc.exe", " start MSFtpsvc"); 
                //启动WEB
                System.Diagnostics.Process.Start("sc.exe", " start W3SVC");
			}
		}

		/// <summary>
		/// 重启ControlIIS
		/// </summary>
		public void ReStart()
		{
            //重新启动IIS 
            System.Diagnostics.Process.Start("iisreset");
            // iisreset is launched without waiting, so these starts may run while the reset is
            // still in progress.
            System.Diagnostics.Process.Start("sc.exe", " start MSFtpsvc");
            System.Diagnostics.Process.Start("sc.exe", " start W3SVC");
		}
		#endregion
	}
}
