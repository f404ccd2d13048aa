namespace IISOperate.AppPool
{
	/// <summary>
	/// 用于表示一个 应用程序池 的结构体;
	/// 
	/// </summary>
	public class AppPoolInfo
	{
		// 用于表示 应用程序池 名的字段;
		private string poolName;

		// 用于表示 应用程序池 名属性;
		public string PoolName
		{
			get{return poolName;}

			set
			{
				// Null and empty names are both refused here, so a pool name read back is never
				// empty once it has been set.
				if (value == null)
				{
					throw new System.Exception("应用程序池名不能为空!");
				}
				else if (value == string.Empty) 
				{
					throw new System.Exception("应用程序池名不能为空!");
				}
				else
				{
					poolName = value;
				}
			}
		}
	}
}
