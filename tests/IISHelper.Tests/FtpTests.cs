using System;
using System.Collections;
using System.Data;
using System.DirectoryServices;
using IISOperate;
using IISOperate.Ftp;
using Xunit;

namespace IISHelper.Tests
{
	public class FtpTests : MetabaseTest
	{
		readonly FtpServerOperation ftp = new FtpServerOperation();

		static FtpServerInfo Site(string name, int mark)
		{
			FtpServerInfo info = new FtpServerInfo();
			info.FtpName = name;
			info.FtpMark = mark;
			info.FtpRoot = @"D:\ftp\" + name;
			return info;
		}

		[Fact]
		public void CreateFtpSite_TakesTheLowestFreeIdForMarkZero_AndStartsTheSite()
		{
			// A nonzero mark is used as the id, and mark 0 takes the lowest free one. With ids 1
			// and 5 taken, it gives 2 and then 3.
			Assert.Equal("5", ftp.CreateFtpSite(Site("five", 5)));
			Assert.Equal("2", ftp.CreateFtpSite(Site("two", 0)));
			Assert.Equal("3", ftp.CreateFtpSite(Site("three", 0)));

			DataTable sites = ftp.GetFtpServerList_DataTable();
			Assert.Equal(4, sites.Rows.Count);
			// Rows are expected in key order (1, 5, 2, 3), the order in which Metabase.Add appends
			// keys, so row 1 is site 5. Add stores a new IIsFtpServer key at 4, so the 2 here
			// shows that creating the site starts it.
			Assert.Equal(new object[] { 5, "five", 2 }, sites.Rows[1].ItemArray);
			Assert.True(ftp.FtpSiteExists("2"));
			Assert.False(ftp.FtpSiteExists("4"));
			// The folder given as FtpRoot ends up as Path on the site's ROOT key.
			Assert.Equal(@"D:\ftp\two", new DirectoryEntry("IIS://localhost/MSFTPSVC/2/ROOT").Properties["Path"].Value);
		}

		[Fact]
		public void StopAndStartFtpSite()
		{
			ftp.StopFtpSite("1");
			Assert.Equal(4, ftp.GetFtpSiteState("1"));
			ftp.StartFtpSite("1");
			Assert.Equal(2, ftp.GetFtpSiteState("1"));
			Assert.Throws<Exception>(() => ftp.StartFtpSite("9"));
			Assert.Throws<Exception>(() => ftp.GetFtpSiteState("9"));
		}

		[Fact]
		public void VirtualDir_AddReadUpdateListAndDelete()
		{
			VirtualDirOperation vir = new VirtualDirOperation();
			VirtualDirInfo info = new VirtualDirInfo();
			info.VirtualDirName = "upload";
			info.Path = @"D:\ftp\upload";
			// The access flags travel as the strings True and False and are read back in that same
			// form.
			info.AccessRead = "False";
			info.AccessWrite = "True";
			vir.AddVirtualDir(info);

			Assert.True(vir.VirtualDirExists("upload"));
			Assert.Equal(new ArrayList { "upload" }, vir.GetVirDirList());
			VirtualDirInfo read = vir.GetVirtualDirInfo("upload");
			Assert.Equal(@"D:\ftp\upload", read.Path);
			Assert.Equal("False", read.AccessRead);
			Assert.Equal("True", read.AccessWrite);

			info.Path = @"D:\ftp\in";
			info.AccessRead = "True";
			info.AccessWrite = "False";
			vir.UpdateVirtualDir(info);
			read = vir.GetVirtualDirInfo("upload");
			Assert.Equal(@"D:\ftp\in", read.Path);
			Assert.Equal("True", read.AccessRead);
			Assert.Equal("False", read.AccessWrite);

			vir.DeleteVirtualDir("upload");
			Assert.False(vir.VirtualDirExists("upload"));
			CustomException e = Assert.Throws<CustomException>(() => vir.DeleteVirtualDir("upload"));
			Assert.Equal(CustomExceptionType.VirtualDirNotExists, e.customExceptionType);
			// Reading a deleted directory is refused with a CustomException as well, not only
			// deleting it a second time.
			Assert.Throws<CustomException>(() => vir.GetVirtualDirInfo("upload"));
		}
	}
}
