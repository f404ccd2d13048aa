/*
 * Holds the settings for one IIS web site as a property bag that WebSiteOperation reads when
 * creating or updating a site, and partly fills when reading a site back. Most properties store
 * and return values unchanged. A few getters check or clamp instead: SiteID and ServerComment
 * throw when empty, ServerBindings throws when null, and MaxConnections falls back to 0xFFFFFFFF
 * when out of range. The LogType setter narrows its input, and some fields only take effect when
 * another field holds a certain value, such as the ODBC fields with the ODBC log module.
 */
using System;
using System.Collections;
using System.DirectoryServices;
using IISOperate;

namespace IISOperate.Web
{
	/// <summary>
	/// 站点模型
	/// </summary>
	public class WebSiteInfo
	{
		/// <summary>
		/// Has no default, so reading SiteID before it is set throws. UpdateWebSite reads it first,
		/// so it must be set before that call.
		/// </summary>
		private string siteID;//	<站点标识>(必选)
        public string SiteID//	<站点标识>(必选)
		{
			get{ if(siteID == null || siteID == string.Empty) { throw new System.Exception("The siteID can't be null or empty!");} return siteID;}
			set{siteID = value;}
		}
		private string serverComment = string.Empty; //	<站点名称>(可选)(默认为空)
		public string ServerComment //	<站点名称>(可选)(默认为空)
		{
			// The empty default means this getter throws until a name is set, so CreateWebSite and
			// UpdateWebSite both need a non-empty name.
			get{if(serverComment == null || serverComment == string.Empty) { throw new System.Exception("The serverComment can't be null or empty!");} return serverComment;}
			set{serverComment = value;}
		}
		/// <summary>
		/// The default holds one entry with port 80 and empty IP and host parts. Only null throws
		/// in the getter, so an empty array passes and CreateWebSite then adds no bindings.
		/// </summary>
		private string[] serverBindings = {":80:"}; //	<站点响应标识串>(必选)(默认为":80:")
		public string[] ServerBindings //	<站点响应标识串>(必选)(默认为":80:")
		{
			get{if(serverBindings == null) { throw new System.Exception("The serverBindings can't be null or empty!");} return serverBindings;}
			set{serverBindings = value;}
		}
		private long maxConnections = 0xFFFFFFFF; //	<最大并发连接数>(可选)(默认值为0xffffffff)
		public long MaxConnections //	<最大并发连接数>(可选)(默认值为0xffffffff)
		{
			// Stored values outside 1..0xFFFFFFFF are never returned. Setting 0 or -5 reads back
			// as 4294967295, while 100 reads back as 100.
			get{if(maxConnections <= 0 || maxConnections > 0xFFFFFFFF) { return 0xFFFFFFFF;} else { return maxConnections;}}
			set{maxConnections = value;}
		}
		/// <summary>
		/// AppPoolId adds no checks to this field, and CreateWebSite writes it to the root
		/// directory's AppPoolId.
		/// </summary>
		public string appPoolId = string.Empty; //	<网站的应用程序池ID>(可选)(默认为空)
		public string AppPoolId 
		{
			get{return appPoolId;}
			set{appPoolId = value;}
		}
		private byte logType = 1; //	<日志类型>(可选)(0:关闭;1:标准格式;2:IIS日志格式;3:NCSA日志格式;4:ODBC日志格式)
		public byte LogType //	<日志类型>(可选)(0:关闭;1:标准格式;2:IIS日志格式;3:NCSA日志格式;4:ODBC日志格式)
		{
			get{return logType;}
			set{
				// Only 0 and 1 are kept; any other value, such as 3, is stored as 0. CreateWebSite
				// writes the log settings only when LogType is 1.
				if(value == 0 || value == 1)
				{
					logType = value;
				}
				else
				{
					logType = 0;
				}
			}
		}

		/// <summary>
		/// CreateWebSite compares this string with the W3C and ODBC identifiers listed here to
		/// decide whether to write LogFileDirectory and the four LogOdbc fields.
		/// </summary>
		private string logPluginClsid = "{FF160663-DE82-11CF-BC0A-00AA006111E0}"; //	<日志模块CLSID>(必选)（W3C 扩展日志文件格式{FF160663-DE82-11CF-BC0A-00AA006111E0}NCSA 公用日志文件格式 {FF160665-DE82-11CF-BC0A-00AA006111E0}ODBC 日志{FF16065B-DE82-11CF-BC0A-00AA006111E0}Microsoft IIS 日志文件格式 {FF160662-DE82-11CF-BC0A-00AA006111E0}）
		public string LogPluginClsid //	<日志模块CLSID>(必选)（W3C 扩展日志文件格式{FF160663-DE82-11CF-BC0A-00AA006111E0}NCSA 公用日志文件格式 {FF160665-DE82-11CF-BC0A-00AA006111E0}ODBC 日志{FF16065B-DE82-11CF-BC0A-00AA006111E0}Microsoft IIS 日志文件格式 {FF160662-DE82-11CF-BC0A-00AA006111E0}）
		{
			get{return logPluginClsid;}
			set{logPluginClsid = value;}
		}

		private string logFileDirectory = string.Empty; //	<日志文件路径>(可选)(默认为空)
		public string LogFileDirectory //	<日志文件路径>(可选)(默认为空)
		{
			get{return logFileDirectory;}
			set{logFileDirectory = value;}
		}

		private int logExtFileFlags = 1061151; //	<日志格式字段>(可选)(十进制数，不声明时默认为1061151)
		public int LogExtFileFlags //	<日志格式字段>(可选)(十进制数，不声明时默认为1061151)
		{
			get{return logExtFileFlags;}
			set{logExtFileFlags = value;}
		}

		private bool logFileLocaltimeRollover = true; //	<日志文件按本地时间创建>(可选)
		public bool LogFileLocaltimeRollover //	<日志文件按本地时间创建>(可选)
		{
			get{return logFileLocaltimeRollover;}
			set{logFileLocaltimeRollover = value;}
		}

		private byte logFilePeriod = 4; //	<日志文件时间范畴>(可选)(0:每小时创建一个新的日志文件 1:每天创建一个新的日志文件 2:每周创建一个新的日志文件 3:每月创建一个新的日志文件 4:按指定日志文件大小创建新的日志文件)
		public byte LogFilePeriod //	<日志文件时间范畴>(可选)(0:每小时创建一个新的日志文件 1:每天创建一个新的日志文件 2:每周创建一个新的日志文件 3:每月创建一个新的日志文件 4:按指定日志文件大小创建新的日志文件)
		{
			get{return logFilePeriod;}
			set{logFilePeriod = value;}
		}

		/// <summary>
		/// CreateWebSite writes this whenever LogType is 1, whatever LogFilePeriod holds.
		/// </summary>
		private int logFileTruncateSize = 20971520; //	<日志文件最大尺寸>(可选)(LogFilePeriod设定为4时有效，默认为20971520)
		public int LogFileTruncateSize //	<日志文件最大尺寸>(可选)(LogFilePeriod设定为4时有效，默认为20971520)
		{
			get{return logFileTruncateSize;}
			set{logFileTruncateSize = value;}
		}

		/// <summary>
		/// This field and the next three are written only when LogType is 1 and LogPluginClsid
		/// exactly equals the ODBC identifier.
		/// </summary>
		private string logOdbcDataSource = string.Empty; //	<计划将记录写入的数据源>(当<日志模块CLSID>设定为ODBC日志{FF16065B-DE82-11CF-BC0A-00AA006111E0}时必选)(默认为空)
		public string LogOdbcDataSource //	<计划将记录写入的数据源>(当<日志模块CLSID>设定为ODBC日志{FF16065B-DE82-11CF-BC0A-00AA006111E0}时必选)(默认为空)
		{
			get{return logOdbcDataSource;}
			set{logOdbcDataSource = value;}
		}

		private string logOdbcUserName = string.Empty; //	<用户名>(当<日志模块CLSID>设定为ODBC日志{FF16065B-DE82-11CF-BC0A-00AA006111E0}时必选)(默认为空)
		public string LogOdbcUserName //	<用户名>(当<日志模块CLSID>设定为ODBC日志{FF16065B-DE82-11CF-BC0A-00AA006111E0}时必选)(默认为空)
		{
			get{return logOdbcUserName;}
			set{logOdbcUserName = value;}
		}

		private string logOdbcPassword = string.Empty; //	<用户密码>(当<日志模块CLSID>设定为ODBC日志{FF16065B-DE82-11CF-BC0A-00AA006111E0}时必选)(默认为空)
		public string LogOdbcPassword //	<用户密码>(当<日志模块CLSID>设定为ODBC日志{FF16065B-DE82-11CF-BC0A-00AA006111E0}时必选)(默认为空)
		{
			get{return logOdbcPassword;}
			set{logOdbcPassword = value;}
		}
		string logOdbcTableName = string.Empty; //	<表名>(当<日志模块CLSID>设定为ODBC日志{FF16065B-DE82-11CF-BC0A-00AA006111E0}时必选)(默认为空)
		public string LogOdbcTableName //	<表名>(当<日志模块CLSID>设定为ODBC日志{FF16065B-DE82-11CF-BC0A-00AA006111E0}时必选)(默认为空)
		{
			get{return logOdbcTableName;}
			set{logOdbcTableName = value;}
		}

		/// <summary>
		/// No range check is made here, unlike MaxConnections, so CreateWebSite writes the value as
		/// it is.
		/// </summary>
		private long maxBandwidth = 0xFFFFFFFF; //	<最大网络带宽>(可选)(自定义设置,最大不能超出默认值0xffffffff)
		public long MaxBandwidth //	<最大网络带宽>(可选)(自定义设置,最大不能超出默认值0xffffffff)
		{
			get{return maxBandwidth;}
			set{maxBandwidth = value;}
		}

		private long maxBandwidthBlocked = 0xFFFFFFFF; //	<最大网络带宽超出限制后的值>(可选)(自定义设置,最大不能超出默认值0xffffffff)
		public long MaxBandwidthBlocked //	<最大网络带宽超出限制后的值>(可选)(自定义设置,最大不能超出默认值0xffffffff)
		{
			get{return maxBandwidthBlocked;}
			set{maxBandwidthBlocked = value;}
		}
		private bool serverAutoStart = true; //	<是否自动启动>(布尔值true或false)(可选)(默认为true)
		public bool ServerAutoStart //	<是否自动启动>(布尔值true或false)(可选)(默认为true)
		{
			get{return serverAutoStart;}
			set{serverAutoStart = value;}
		}

		private string path = @"C:\Inetpub\wwwroot"; //	<虚拟目录物理路径或UNC路径>(可选)(默认为c:\inetpub\wwwroot)
		public string Path //	<虚拟目录物理路径或UNC路径>(可选)(默认为c:\inetpub\wwwroot)
		{
			get{return path;}
			set{path = value;}
		}

		private string appFriendlyName = "默认应用程序"; //	<应用程序名称>(可选)
		public string AppFriendlyName //	<应用程序名称>(可选)
		{
			get{return appFriendlyName;}
			set{appFriendlyName = value;}
		}

		private bool accessScript = true; //	<是否允许脚本访问>(可选)(布尔值,默认为true)
		public bool AccessScript //	<是否允许脚本访问>(可选)(布尔值,默认为true)
		{
			get{return accessScript;}
			set{accessScript = value;}
		}

		private string defaultDoc = "index.htm,index.html,index.shtml,index.asp,index.aspx,index.php,default.htm,default.html,default.shtml,default.asp,default.aspx,default.php,"; //	<默认文档>(可选)
		public string DefaultDoc //	<默认文档>(可选)
		{
			get{return defaultDoc;}
			set{defaultDoc = value;}
		}

		/// <summary>
		/// Null by default. CreateWebSite writes ScriptMaps only when a list has been set, and then
		/// as an array of its items.
		/// </summary>
		private ArrayList scriptMaps; //	<应用程序映射>(可选)
		public ArrayList ScriptMaps //	<应用程序映射>(可选)
		{
			get
			{
				return scriptMaps;
			}
			set
			{
				scriptMaps = value;
			}
		}

		/// <summary>
		/// CreateWebSite writes AnonymousUserName and AnonymousUserPass only when this value is
		/// exactly 1.
		/// </summary>
		private byte authAnonymous = 1; //	<匿名访问>(可选,0:不允许匿名访问,1:允许匿名访问)
		public byte AuthAnonymous //	<匿名访问>(可选,0:不允许匿名访问,1:允许匿名访问)
		{
			get{return authAnonymous;}
			set{authAnonymous = value;}
		}

		private string anonymousUserName = string.Empty; //	<匿名用户名>(可选)
		public string AnonymousUserName //	<匿名用户名>(可选)
		{
			get{return anonymousUserName;}
			set{anonymousUserName = value;}
		}
		private string anonymousUserPass = string.Empty; //	<匿名用户密码>(可选)
		public string AnonymousUserPass //	<匿名用户密码>(可选)
		{
			get{return anonymousUserPass;}
			set{anonymousUserPass = value;}
		}
		private bool aspEnableParentPaths = true; //	<父路径>(可选,布尔值)
		public bool AspEnableParentPaths //	<父路径>(可选,布尔值)
		{
			get{return aspEnableParentPaths;}
			set{aspEnableParentPaths = value;}
		}
	}
}
