using System;

namespace IISOperate.Ftp
{
	/// <summary>
	/// Ftp站点属性类,用于表示Ftp站点的信息。
	/// </summary>
	public class FtpServerInfo
	{
		//Ftp站点名称
		private string ftpName = string.Empty;

		/// <summary>
		/// Ftp站点名称，属性
		/// </summary>
		public string FtpName
		{
			get{return ftpName;}

			set
			{
				// Null and empty site names are refused, and the value is later written to
				// ServerComment.
				if (value == null)
				{
					throw new Exception("站点名不能为空!");
				}
				else if (value == string.Empty) 
				{
					throw new Exception("站点名不能为空!");
				}
				else
				{
					ftpName = value;
				}
			}
		}

		/// <summary>
		/// Ftp站点标识
		/// </summary>
		private int ftpMark;

		/// <summary>
		/// Ftp站点标识，属性
		/// </summary>
		public int FtpMark
		{
			// A value of 0 makes CreateFtpSite pick the next free site id itself.
			get{return ftpMark;}

			set{ftpMark = value;}
		}

		/// <summary>
		/// Ftpd地址
		/// </summary>
		private string ftpAddress = string.Empty;

		/// <summary>
		/// Ftpd地址，属性
		/// </summary>
		public string FtpAddress
		{
			// The address is placed in front of the port in ServerBindings; left empty, the
			// binding is "" + ":" + port + ":".
			get{return ftpAddress;}

			set{ftpAddress = value;}
		}

		/// <summary>
		/// 端口
		/// </summary>
		private int ftpPort = 21;

		/// <summary>
		/// 端口，属性
		/// </summary>
		public int FtpPort
		{
			// The default is 21, so an unset port gives a binding like ":21:".
			get{return ftpPort;}

			set{ftpPort = value;}
		}

		/// <summary>
		/// Ftp常规根目录
		/// </summary>
		private string ftpRoot = string.Empty;
		
		/// <summary>
		/// Ftp常规根目录，属性
		/// </summary>
		public string FtpRoot
		{
			get{return ftpRoot;}

			set{ftpRoot = value;}
		}

		/// <summary>
		/// Ftp日志保存目录
		/// </summary>
		private string ftpLogPath = string.Empty;
		
		/// <summary>
		/// Ftp日志保存目录，属性
		/// </summary>
		public string FtpLogPath
		{
			get{return ftpLogPath;}

			set{ftpLogPath = value;}
		}

		/// <summary>
		/// Ftp站点连接超时
		/// </summary>
		private int ftpConnTimeOut = 60;
		
		/// <summary>
		/// Ftp站点连接超时，属性
		/// </summary>
		public int FtpConnTimeOut
		{
			// The timeout is copied unchanged into ConnectionTimeout.
			get{return ftpConnTimeOut;}

			set{ftpConnTimeOut = value;}
		}

		/// <summary>
		/// Ftp站点同时最大连接数
		/// </summary>
		private int ftpMaxConn = 200;

		/// <summary>
		/// Ftp站点同时最大连接数,属性
		/// </summary>
		public int FtpMaxConn
		{
			// The default of 200 is copied into MaxConnections.
			get{return ftpMaxConn;}

			set{ftpMaxConn = value;}
		}
	}
}
