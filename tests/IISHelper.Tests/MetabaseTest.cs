using System;
using System.IO;
using System.Threading;

namespace IISHelper.Tests
{
	/// <summary>
	/// Each test runs on a fresh copy of the seed metabase, named by IIS_METABASE.
	/// </summary>
	public abstract class MetabaseTest : IDisposable
	{
		protected readonly string metabase = Path.Combine(Path.GetTempPath(), "metabase-" + Guid.NewGuid().ToString("N") + ".xml");

		protected MetabaseTest()
		{
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "metabase.seed.xml"), metabase);
			Environment.SetEnvironmentVariable("IIS_METABASE", metabase);
		}

		public virtual void Dispose()
		{
			File.Delete(metabase);
		}

		/// <summary>
		/// Waits for what iisreset and sc.exe, started without waiting, bring about.
		/// </summary>
		protected static bool WaitFor(Func<bool> condition)
		{
			for (int i = 0; i < 300 && !condition(); i++)
				Thread.Sleep(100);
			return condition();
		}
	}
}
