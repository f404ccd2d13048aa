/*
 * Tests for VirtualDirOperation against the metabase ROOT of web site 1. Each test first adds
 * "shop" from the Dir baseline, then runs one operation. Results are checked through the
 * operation's own getters and, through Entry, against raw metabase properties that VirtualDirInfo
 * does not expose. The three script-map constants double as expected list contents, and ArrayList
 * equality compares element by element in order.
 */
using System;
using System.Collections;
using System.DirectoryServices;
using IISOperate;
using IISOperate.Web;
using Xunit;

namespace IISHelper.Tests
{
	public class WebVirtualDirTests : MetabaseTest
	{
		/// <summary>
		/// Each map is one comma-separated string of extension, handler DLL path, a number and
		/// allowed verbs, compared whole, so any edit must be mirrored in the expectations.
		/// </summary>
		const string Asp = @".asp,C:\WINDOWS\system32\inetsrv\asp.dll,5,GET,HEAD,POST";
		const string Net11 = @".aspx,C:\WINDOWS\Microsoft.NET\Framework\v1.1.4322\aspnet_isapi.dll,1,GET,HEAD,POST";
		const string Net20 = @".aspx,C:\WINDOWS\Microsoft.NET\Framework\v2.0.50727\aspnet_isapi.dll,1,GET,HEAD,POST";

		/// <summary>
		/// xUnit builds a new class instance per test, so this operation object is never shared
		/// between tests.
		/// </summary>
		readonly VirtualDirOperation vir = new VirtualDirOperation();

		/// <summary>
		/// Returns a fresh object on every call, so a test can change fields without affecting
		/// later calls.
		/// </summary>
		static VirtualDirInfo Dir(string name, string path)
		{
			VirtualDirInfo info = new VirtualDirInfo();
			info.AppFriendlyName = name;
			info.Path = path;
			info.DefaultDoc = "index.htm";
			info.ScriptMaps = new ArrayList(new string[] { Asp });
			info.AppPoolName = "DefaultAppPool";
			info.AnonymousUserName = "IUSR_SHOP";
			return info;
		}

		/// <summary>
		/// Binds straight to the directory's metabase path so tests can read properties such as
		/// AppRoot, AppPoolId or HttpErrors directly.
		/// </summary>
		static DirectoryEntry Entry(string name)
		{
			return new DirectoryEntry("IIS://localhost/W3SVC/1/ROOT/" + name);
		}

		[Fact]
		public void AddVirtualDir_IsListedAndRead_AndAddingTheSameNameReplacesIt()
		{
			vir.AddVirtualDir(Dir("shop", @"D:\shop"));
			Assert.True(vir.VirtualDirExists("shop"));
			Assert.False(vir.VirtualDirExists("blog"));
			Assert.Equal(new ArrayList { "shop" }, vir.GetVirDirList());

			VirtualDirInfo info = vir.GetVirtualDirInfo("shop");
			Assert.Equal(@"D:\shop", info.Path);
			Assert.Equal("index.htm", info.DefaultDoc);
			Assert.Equal(new ArrayList { Asp }, info.ScriptMaps);
			// Dir never sets AuthAnonymous, so the value is 0 here; the re-add below sets 1 to
			// show that the second add overwrites it.
			Assert.Equal(0, info.AuthAnonymous);
			Assert.Equal("IUSR_SHOP", info.AnonymousUserName);
			// Dir sets no script timeout, so 90 is a default that the add writes or the read
			// reports.
			Assert.Equal(90, info.AspScriptTimeout);
			Assert.Equal("/LM/W3SVC/1/ROOT/shop", Entry("shop").Properties["AppRoot"].Value);

			VirtualDirInfo again = Dir("shop", @"D:\shop2");
			again.AuthAnonymous = 1;
			vir.AddVirtualDir(again);
			Assert.Equal(@"D:\shop2", vir.GetVirtualDirInfo("shop").Path);
			Assert.Equal(1, vir.GetVirtualDirInfo("shop").AuthAnonymous);
			// The second add replaced the entry instead of adding a duplicate.
			Assert.Single(vir.GetVirDirList());
		}

		[Fact]
		public void UpdateVirtualDir_AllThreeForms_AndAMissingDirectory()
		{
			vir.AddVirtualDir(Dir("shop", @"D:\shop"));

			VirtualDirInfo info = Dir("shop", @"D:\shop-new");
			info.AppPoolName = "ShopPool";
			info.EnableDirBrowsing = true;
			// The object form also creates the missing pool ShopPool, and AppFriendlyName then
			// reads back as the pool name, not "shop".
			vir.UpdateVirtualDir(info);
			Assert.Equal("ShopPool", Entry("shop").Properties["AppPoolId"].Value);
			Assert.True(new IISOperate.AppPool.AppPoolOperation().AppPoolExists("ShopPool"));
			Assert.Equal("ShopPool", vir.GetVirtualDirInfo("shop").AppFriendlyName);
			Assert.True(vir.GetVirtualDirInfo("shop").EnableDirBrowsing);

			// This form replaces path, default doc and maps; the Asp map is gone afterwards rather
			// than kept.
			vir.UpdateVirtualDir("shop", @"D:\other", "default.aspx", new ArrayList { Net20 });
			VirtualDirInfo read = vir.GetVirtualDirInfo("shop");
			Assert.Equal(@"D:\other", read.Path);
			Assert.Equal("default.aspx", read.DefaultDoc);
			Assert.Equal(new ArrayList { Net20 }, read.ScriptMaps);

			vir.UpdateVirtualDir("shop", false);
			Assert.Equal(false, Entry("shop").Properties["AccessScript"].Value);

			// Both the boolean and the object forms reject a name that was never added.
			CustomException e = Assert.Throws<CustomException>(() => vir.UpdateVirtualDir("blog", true));
			Assert.Equal(CustomExceptionType.VirtualDirNotExists, e.customExceptionType);
			Assert.Throws<CustomException>(() => vir.UpdateVirtualDir(Dir("blog", @"D:\blog")));
		}

		[Fact]
		public void DeleteVirtualDir_RemovesIt_AndAMissingOneGivesVirtualDirNotExists()
		{
			vir.AddVirtualDir(Dir("shop", @"D:\shop"));
			vir.DeleteVirtualDir("shop");
			Assert.False(vir.VirtualDirExists("shop"));

			CustomException e = Assert.Throws<CustomException>(() => vir.DeleteVirtualDir("shop"));
			Assert.Equal(CustomExceptionType.VirtualDirNotExists, e.customExceptionType);
		}

		[Fact]
		public void ErrorPageOf404_ReadAndUpdatedAloneOrWithTheDefaultDoc()
		{
			vir.AddVirtualDir(Dir("shop", @"D:\shop"));
			VirtualDirInfo read = vir.GetVirtualDirDefaultDocAndErrorPageOf404("shop");
			Assert.Equal("index.htm", read.DefaultDoc);
			// Dir sets no error page, yet the default 404 entry is read back.
			Assert.Equal(@"404,*,FILE,C:\WINDOWS\help\iisHelp\common\404b.htm", read.ErrorPageOf404);

			VirtualDirInfo info = Dir("shop", @"D:\shop");
			info.ErrorPageOf404 = @"404,*,URL,/missing.aspx";
			vir.UpdateVirtualDir404ErrorPage(info);
			Assert.Equal(@"404,*,URL,/missing.aspx", vir.GetVirtualDirDefaultDocAndErrorPageOf404("shop").ErrorPageOf404);
			// After a 404-only update, entry 0 of the directory's HttpErrors is still the 400
			// page, so the other codes survive the update.
			Assert.Equal(@"400,*,FILE,C:\WINDOWS\help\iisHelp\common\400.htm", Entry("shop").Properties["HttpErrors"][0]);

			info.DefaultDoc = "main.htm";
			info.ErrorPageOf404 = @"404,*,FILE,D:\shop\404.htm";
			vir.UpdateVirtualDirDefaultDocAnd404ErrorPage(info);
			read = vir.GetVirtualDirDefaultDocAndErrorPageOf404("shop");
			Assert.Equal("main.htm", read.DefaultDoc);
			Assert.Equal(@"404,*,FILE,D:\shop\404.htm", read.ErrorPageOf404);
			// The server-level list at W3SVC still holds the default 404 at the checked index, so
			// the change stayed on the directory.
			Assert.Equal(@"404,*,FILE,C:\WINDOWS\help\iisHelp\common\404b.htm", new DirectoryEntry("IIS://localhost/W3SVC").Properties["HttpErrors"][26]);
		}

		[Fact]
		public void UpdateAnonyUser_ChangesUserAndPassword()
		{
			vir.AddVirtualDir(Dir("shop", @"D:\shop"));
			VirtualDirInfo info = Dir("shop", @"D:\shop");
			info.AnonymousUserName = "IUSR_NEW";
			info.AnonymousUserPass = "secret";
			vir.UpdateAnonyUser(info);

			VirtualDirInfo read = vir.GetVirtualDirInfo("shop");
			Assert.Equal("IUSR_NEW", read.AnonymousUserName);
			Assert.Equal("secret", read.AnonymousUserPass);
		}

		[Fact]
		public void AddScripts_AppendsToTheMaps()
		{
			vir.AddVirtualDir(Dir("shop", @"D:\shop"));
			// New maps are appended after the existing Asp map, in the order given.
			vir.AddScripts(new ArrayList { Net11, Net20 }, "shop");
			Assert.Equal(new ArrayList { Asp, Net11, Net20 }, vir.GetVirtualDirInfo("shop").ScriptMaps);
		}

		[Fact]
		public void AddScripts_ForDotNetVersion_DropsTheOtherVersionsMaps_AndPutsTheDirInThePool()
		{
			VirtualDirInfo info = Dir("shop", @"D:\shop");
			info.ScriptMaps = new ArrayList { Asp, Net20 };
			vir.AddVirtualDir(info);

			// Ver1 drops the 2.0 map, keeps Asp, appends the 1.1 map and moves the directory into
			// Net11Pool, creating the pool.
			vir.AddScripts_ForDotNetVer1(new ArrayList { Net11 }, "shop", "Net11Pool");
			Assert.Equal(new ArrayList { Asp, Net11 }, vir.GetVirtualDirInfo("shop").ScriptMaps);
			Assert.Equal("Net11Pool", Entry("shop").Properties["AppPoolId"].Value);
			Assert.True(new IISOperate.AppPool.AppPoolOperation().AppPoolExists("Net11Pool"));

			// Ver2 does the reverse, and AppFriendlyName follows the new pool name.
			vir.AddScripts_ForDotNetVer2(new ArrayList { Net20 }, "shop", "Net20Pool");
			Assert.Equal(new ArrayList { Asp, Net20 }, vir.GetVirtualDirInfo("shop").ScriptMaps);
			Assert.Equal("Net20Pool", Entry("shop").Properties["AppPoolId"].Value);
			Assert.Equal("Net20Pool", vir.GetVirtualDirInfo("shop").AppFriendlyName);
		}

		[Fact]
		public void UpdateHttpRedirect_SetsTheRedirect_AndABlankUrlClearsIt()
		{
			vir.AddVirtualDir(Dir("shop", @"D:\shop"));
			vir.UpdateHttpRedirect("shop", "http://shop.example/");
			Assert.Equal("http://shop.example/,EXACT_DESTINATION", Entry("shop").Properties["HttpRedirect"].Value);

			// A whitespace-only URL counts as blank and removes HttpRedirect entirely, so Value is
			// null.
			vir.UpdateHttpRedirect("shop", " ");
			Assert.Null(Entry("shop").Properties["HttpRedirect"].Value);
		}
	}
}
