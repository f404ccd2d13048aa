namespace IISOperate.AppPool
{
	/// <summary>
	/// 应用程序池状态
	/// 枚举类型代表应用程序池的可能状态。
	/// </summary>
	public enum  AppPoolStates
	{
		/// <summary>
		/// 应用程序池正在启动
		/// </summary>
		STARTING = 1,

		/// <summary>
		/// 应用程序池已启动
		/// </summary>
		STARTED,

		/// <summary>
		/// 应用程序池正在终止。
		/// </summary>
		STOPPING,

		/// <summary>
		/// 应用程序池已终止。
		/// </summary>
		STOPPED
	}
	/// <summary>
	/// 操作应用程序池的可能类型   枚举类型代表操作应用程序池的可能类型。
	/// 要传递的数字
	///		用于控制应用程序池的数值
	/// </summary>
	public enum AppControlType
	{
		/// <summary>
		/// 启动应用程序池  
		/// </summary>
		Start = 0,

		/// <summary>
		/// 停止应用程序池  
		/// </summary>
		Stop = 1,
		/// <summary>
		/// 回收应用程序池  
		/// </summary>
		Recycle =2
	}
}
