/*
 * Tests DirectoryOperation on real temporary folders and Helper's code generator; none of these
 * tests needs a metabase. The assembly-wide attribute turns off parallel runs because MetabaseTest
 * points the process-wide IIS_METABASE variable at each test's own copy, and tests running side by
 * side would overwrite it.
 */
using System;
using System.IO;
using IISOperate;
using IISOperate.Dir;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IISHelper.Tests
{
	public class DirectoryTests
	{
		[Fact]
		public void CreateUserHomeDirectory_MakesWwwrootAndData_AndRefusesAnExistingFolder()
		{
			// A new GUID under the temp folder gives each run its own home folder, and the finally
			// block removes it even when an assertion fails.
			string home = Path.Combine(Path.GetTempPath(), "iishome-" + Guid.NewGuid().ToString("N"));
			DirectoryOperation dir = new DirectoryOperation();
			try
			{
				dir.CreateUserHomeDirectory(home);
				Assert.True(Directory.Exists(Path.Combine(home, "wwwroot")));
				Assert.True(Directory.Exists(Path.Combine(home, "data")));

				CustomException e = Assert.Throws<CustomException>(() => dir.CreateUserHomeDirectory(home));
				Assert.Equal(CustomExceptionType.DirectoryExists, e.customExceptionType);
			}
			finally
			{
				Directory.Delete(home, true);
			}
		}

		[Fact]
		public void DeleteDirectory_OfAMissingFolder_GivesDirectoryNotExists()
		{
			string missing = Path.Combine(Path.GetTempPath(), "iismissing-" + Guid.NewGuid().ToString("N"));
			CustomException e = Assert.Throws<CustomException>(() => new DirectoryOperation().DeleteDirectory(missing, true));
			Assert.Equal(CustomExceptionType.DirectoryNotExists, e.customExceptionType);
		}

		[Fact]
		public void GetRandomNum_GivesEightCharactersFromItsAlphabet()
		{
			string code = new IISOperate.Helper.Helper().GetRandomNum();
			Assert.Equal(8, code.Length);
			Assert.Matches("^[0-9a-hjkmnp-z]{8}$", code);
		}
	}
}
