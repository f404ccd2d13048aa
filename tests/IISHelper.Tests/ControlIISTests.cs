using System.ServiceProcess;
using IISOperate;
using IISOperate.AppPool;
using IISOperate.Ftp;
using IISOperate.Web;
using Xunit;

namespace IISHelper.Tests
{
	public class ControlIISTests : MetabaseTest
	{
		readonly ControlIIS iis = new ControlIIS();

		static bool Running(string service)
		{
			return new ServiceController(service).Status == ServiceControllerStatus.Running;
		}

		static bool SitesReport(int state)
		{
			return new WebSiteOperation().GetWebSiteState("1") == state
				&& new FtpServerOperation().GetFtpSiteState("1") == state
				&& new AppPoolOperation().GetAppPoolState("DefaultAppPool") == state;
		}

		[Fact]
		public void Stop_StopsIISAdminAndTheServicesOnIt_ThenStartBringsThemBack()
		{
			iis.Stop();
			Assert.False(Running("IISADMIN") || Running("W3SVC") || Running("MSFTPSVC"));
			Assert.True(SitesReport(4));

			iis.Start();
			Assert.True(WaitFor(() => Running("IISADMIN") && Running("W3SVC") && Running("MSFTPSVC")));
			Assert.True(SitesReport(2));
		}

		[Fact]
		public void ReStart_BringsStoppedServicesAndSitesBack()
		{
			iis.Stop();
			new WebSiteOperation().StopWebSite("1");

			// The stub stores a stopped state for site 1 even while W3SVC is down, so
			// SitesReport(2) needs that stored state set back, not only the services running.
			iis.ReStart();
			Assert.True(WaitFor(() => Running("IISADMIN") && Running("W3SVC") && Running("MSFTPSVC") && SitesReport(2)));
		}
	}
}
