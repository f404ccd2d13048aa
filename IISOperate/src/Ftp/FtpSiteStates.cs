namespace IISOperate.Ftp
{
	/// <summary>
	///FTP站点状态
	///枚举类型代表FTP站点的可能状态。
	/// </summary>
	public enum FtpSiteStates
	{
		/// <summary>
		/// FTP站点正在启动
		/// </summary>
		STARTING = 1,

		/// <summary>
		/// FTP站点已启动
		/// </summary>
		STARTED,

		/// <summary>
		/// FTP站点正在终止。
		/// </summary>
		STOPPING,

		/// <summary>
		/// FTP站点已终止。
		/// </summary>
		STOPPED,

		/// <summary>
		/// FTP站点已挂起。
		/// </summary>
		PAUSING,

		/// <summary>
		/// FTP站点挂起执行。
		/// </summary>
		PAUSED,

		/// <summary>
		/// FTP站点等待挂起
		/// </summary>
		CONTINUING
	}
}
