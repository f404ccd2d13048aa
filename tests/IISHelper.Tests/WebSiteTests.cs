using System;
using System.Data;
using System.DirectoryServices;
using IISOperate;
using IISOperate.Web;
using Xunit;

namespace IISHelper.Tests
{
	public class WebSiteTests : MetabaseTest
	{
		readonly WebSiteOperation web = new WebSiteOperation();

		static WebSiteInfo Site(string name)
		{
			WebSiteInfo info = new WebSiteInfo();
			info.ServerComment = name;
			info.Path = @"D:\sites\" + name;
			info.AppPoolId = "DefaultAppPool";
			return info;
		}

		static object[] Bindings(string siteID)
		{
			// Value gives a lone string when there is one binding, so it is wrapped here to
			// compare against arrays the same way.
			object value = new DirectoryEntry("IIS://localhost/W3SVC/" + siteID).Properties["ServerBindings"].Value;
			return value as object[] ?? new object[] { value };
		}

		[Fact]
		public void CreateWebSite_TakesTheNextId_WithItsBindingsRootPoolAndLogging()
		{
			WebSiteInfo logged = Site("shop");
			// The duplicate :8080: and the blank entry are expected to be dropped, which leaves
			// two bindings.
			logged.ServerBindings = new string[] { ":8080:", ":8080:", " ", "10.0.0.1:80:shop.example" };
			logged.LogFileDirectory = @"D:\logs";
			WebSiteInfo unlogged = Site("blog");
			unlogged.LogType = 0;

			Assert.Equal("2", web.CreateWebSite(logged));
			Assert.Equal("3", web.CreateWebSite(unlogged));

			Assert.Equal(new object[] { ":8080:", "10.0.0.1:80:shop.example" }, Bindings("2"));
			WebSiteInfo info = web.GetWebSiteInfo("2");
			Assert.Equal(@"D:\sites\shop", info.Path);
			Assert.Equal("DefaultAppPool", info.AppPoolId);
			DirectoryEntry root = new DirectoryEntry("IIS://localhost/W3SVC/2/root");
			// The key is looked up as root, but Metabase.PathOf uses the names as stored, so
			// AppRoot reads /LM/W3SVC/2/Root.
			Assert.Equal("/LM/W3SVC/2/Root", root.Properties["AppRoot"].Value);
			Assert.Equal(@"D:\logs", new DirectoryEntry("IIS://localhost/W3SVC/2").Properties["LogFileDirectory"].Value);
			// Null means neither site 3 nor any key above it holds LogType, so a LogType of 0
			// leaves the property unset.
			Assert.Null(new DirectoryEntry("IIS://localhost/W3SVC/3").Properties["LogType"].Value);
			// Metabase.Add stores each new IIsWebServer key at 4, and unlike an FTP site this one
			// is expected to stay stopped.
			Assert.Equal(4, web.GetWebSiteState("2"));
		}

		[Fact]
		public void UpdateWebSite_ChangesNameBindingsPathAndDefaultDoc_AndRefusesAMissingSite()
		{
			WebSiteInfo info = Site("renamed");
			info.SiteID = "1";
			info.ServerBindings = new string[] { ":80:", ":81:" };
			info.DefaultDoc = "home.htm";
			web.UpdateWebSite(info);

			DataRow row = web.GetWebSiteList_DataTable().Rows[0];
			Assert.Equal("renamed", row["SiteName"]);
			Assert.Equal(new object[] { ":80:", ":81:" }, Bindings("1"));
			Assert.Equal(@"D:\sites\renamed", web.GetWebSiteInfo("1").Path);
			Assert.Equal("home.htm", new DirectoryEntry("IIS://localhost/W3SVC/1/ROOT").Properties["DefaultDoc"].Value);

			info.SiteID = "9";
			Assert.Throws<Exception>(() => web.UpdateWebSite(info));
		}

		[Fact]
		public void WebSiteExists_BothForms()
		{
			Assert.True(web.WebSiteExists("1"));
			Assert.True(web.WebSiteExists("localhost", "1"));
			Assert.False(web.WebSiteExists("2"));
			// The stub's Bind throws an RPC COMException for any server other than localhost, and
			// this test expects that case to come out as false.
			Assert.False(web.WebSiteExists("elsewhere", "1"));
		}

		[Fact]
		public void ListStatesStopAndStart()
		{
			DataTable sites = web.GetWebSiteList_DataTable();
			Assert.Single(sites.Rows);
			Assert.Equal(new object[] { 1, "Default Web Site", 2 }, sites.Rows[0].ItemArray);
			Assert.Equal("STARTED", web.FormatWebSiteState(web.GetWebSiteState("1")));

			web.StopWebSite("1");
			Assert.Equal("STOPPED", web.FormatWebSiteState(web.GetWebSiteState("1")));
			web.StartWebSite("1");
			Assert.Equal(2, web.GetWebSiteState("1"));

			Assert.Equal("UnKnow", web.FormatWebSiteState(0));
			Assert.Throws<Exception>(() => web.StartWebSite("9"));
			Assert.Throws<Exception>(() => web.GetWebSiteState("9"));
		}

		[Fact]
		public void ServerBindings_AddRemoveUpdateAndExists()
		{
			web.AddServerBindings("1", ":81:");
			// Adding a binding that is already present leaves one copy.
			web.AddServerBindings("1", ":81:");
			Assert.Equal(new object[] { ":80:", ":81:" }, Bindings("1"));
			Assert.True(web.ServerBindingExists("1", ":81:"));

			web.RemoveServerBindings("1", ":81:");
			// Removing the only remaining binding is expected to leave it in place.
			web.RemoveServerBindings("1", ":80:");
			Assert.Equal(new object[] { ":80:" }, Bindings("1"));
			Assert.False(web.ServerBindingExists("1", ":81:"));

			web.UpdateServerBindings("1", ":88:");
			Assert.Equal(new object[] { ":88:" }, Bindings("1"));
			// The expected lists fit removing the first binding unless it is the last one, then
			// adding the second. So :88: stays while it is alone and :89: joins it; on the next
			// call :88: goes and :90: is added.
			web.UpdateServerBindings("1", ":88:", ":89:");
			Assert.Equal(new object[] { ":88:", ":89:" }, Bindings("1"));
			web.UpdateServerBindings("1", ":88:", ":90:");
			Assert.Equal(new object[] { ":89:", ":90:" }, Bindings("1"));

			CustomException e = Assert.Throws<CustomException>(() => web.ServerBindingExists("9", ":80:"));
			Assert.Equal(CustomExceptionType.WebSiteNotExists, e.customExceptionType);
			// A missing site gives a plain Exception here, but WebSiteNotExists from
			// ServerBindingExists.
			Assert.Throws<Exception>(() => web.AddServerBindings("9", ":80:"));
		}

		[Fact]
		public void AddFilter_AddsTheFilter_AndASecondOneAfterIt()
		{
			web.AddFilter("1", "ASP.NET", @"C:\WINDOWS\Microsoft.NET\Framework\v2.0.50727\aspnet_filter.dll");

			DirectoryEntry filter = new DirectoryEntry("IIS://localhost/W3SVC/1/Filters/ASP.NET");
			Assert.Equal("IIsFilter", filter.SchemaClassName);
			// Metabase.Get converts each value to the property's stored Type, so FilterEnabled
			// comes back as the bool true.
			Assert.Equal(true, filter.Properties["FilterEnabled"].Value);
			Assert.Equal("ASP.NET", new DirectoryEntry("IIS://localhost/W3SVC/1/Filters").Properties["FilterLoadOrder"].Value);

			web.AddFilter("1", "Other", @"C:\other.dll");
			Assert.Equal(@"C:\other.dll", new DirectoryEntry("IIS://localhost/W3SVC/1/Filters/Other").Properties["FilterPath"].Value);
			// FilterLoadOrder on the Filters key is one comma-separated string, and each new
			// filter is added to its end.
			Assert.Equal("ASP.NET,Other", new DirectoryEntry("IIS://localhost/W3SVC/1/Filters").Properties["FilterLoadOrder"].Value);
		}
	}
}
