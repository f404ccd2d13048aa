using System;
using System.Data;
using IISOperate;
using IISOperate.AppPool;
using Xunit;

namespace IISHelper.Tests
{
	public class AppPoolTests : MetabaseTest
	{
		readonly AppPoolOperation app = new AppPoolOperation();

		/// <summary>
		/// Only PoolName is filled in, and the rest of AppPoolInfo keeps its defaults.
		/// </summary>
		static AppPoolInfo Pool(string name)
		{
			AppPoolInfo info = new AppPoolInfo();
			info.PoolName = name;
			return info;
		}

		[Fact]
		public void AddAppPool_IsListedStopped_AndAnExistingNameGivesAppPoolExists()
		{
			app.AddAppPool(Pool("ShopPool"));

			Assert.True(app.AppPoolExists("ShopPool"));
			Assert.False(app.AppPoolExists("BlogPool"));
			Assert.Equal("DefaultAppPool,ShopPool", app.GetAppPoolList());
			DataTable pools = app.GetAppPoolList_DataTable();
			// Each row holds a name, then a state. The seed's DefaultAppPool is expected started
			// (2), and the new pool stopped (4), because Metabase.Add stores 4 on every new
			// IIsApplicationPool key.
			Assert.Equal(new object[] { "DefaultAppPool", 2 }, pools.Rows[0].ItemArray);
			Assert.Equal(new object[] { "ShopPool", 4 }, pools.Rows[1].ItemArray);

			CustomException e = Assert.Throws<CustomException>(() => app.AddAppPool(Pool("ShopPool")));
			Assert.Equal(CustomExceptionType.AppPoolExists, e.customExceptionType);
		}

		[Fact]
		public void ControlAppPool_BothForms_StartStopAndRecycle()
		{
			app.ControlAppPool("DefaultAppPool", AppControlType.Stop);
			Assert.Equal(4, app.GetAppPoolState("DefaultAppPool"));
			app.ControlAppPool("DefaultAppPool", AppControlType.Start);
			Assert.Equal(2, app.GetAppPoolState("DefaultAppPool"));

			app.ControlAppPool(Pool("DefaultAppPool"), AppControlType.Stop);
			Assert.Equal(4, app.GetAppPoolState("DefaultAppPool"));
			app.ControlAppPool(Pool("DefaultAppPool"), AppControlType.Start);
			// The stub's recycle only checks that the key is a pool and changes no state, so the
			// pool started just before still reads 2.
			app.ControlAppPool(Pool("DefaultAppPool"), AppControlType.Recycle);
			Assert.Equal(2, app.GetAppPoolState("DefaultAppPool"));

			CustomException e = Assert.Throws<CustomException>(() => app.ControlAppPool("BlogPool", AppControlType.Start));
			Assert.Equal(CustomExceptionType.AppPoolNotExists, e.customExceptionType);
			e = Assert.Throws<CustomException>(() => app.ControlAppPool(Pool("BlogPool"), AppControlType.Recycle));
			Assert.Equal(CustomExceptionType.AppPoolNotExists, e.customExceptionType);
			// Assert.Throws<Exception> demands exactly System.Exception and not a subclass such as
			// the stub's COMException, so it fixes the type GetAppPoolState throws for a missing
			// pool.
			Assert.Throws<Exception>(() => app.GetAppPoolState("BlogPool"));
		}

		[Fact]
		public void DeleteAppPool_RemovesIt_AndAMissingOneGivesAppPoolNotExists()
		{
			app.AddAppPool(Pool("ShopPool"));
			app.DeleteAppPool("ShopPool");
			Assert.False(app.AppPoolExists("ShopPool"));
			Assert.Equal("DefaultAppPool", app.GetAppPoolList());

			CustomException e = Assert.Throws<CustomException>(() => app.DeleteAppPool("ShopPool"));
			Assert.Equal(CustomExceptionType.AppPoolNotExists, e.customExceptionType);
		}
	}
}
