namespace IISOperate.Web
{
	/// <summary>
	/// Web站点状态
	/// 枚举类型代表Web站点的可能状态
	/// </summary>
	public enum  WebSiteStates
	{
		/// <summary>
		/// Web站点正在启动
		/// </summary>
		STARTING = 1,

		/// <summary>
		/// Web站点已启动
		/// </summary>
		STARTED,

		/// <summary>
		/// Web站点正在终止。
		/// </summary>
		STOPPING,

		/// <summary>
		/// Web站点已终止。
		/// </summary>
		STOPPED,

		/// <summary>
		/// Web站点已挂起。
		/// </summary>
		PAUSING,

		/// <summary>
		/// Web站点挂起执行。
		/// </summary>
		PAUSED,

		/// <summary>
		/// Web站点等待挂起
		/// </summary>
		CONTINUING
	}

}
