using System;
using System.Collections;

namespace IISOperate.Web
{
	/// <summary>
	/// 用于表示 虚拟目录 的结构体;
	/// 
	/// </summary>
	[Serializable]
	public class VirtualDirInfo
	{

		/// <summary>
		/// 用于表示 虚拟目录 名的字段;
		/// </summary>
		private string appFriendlyName = string.Empty;

		/// <summary>
		/// 用于表示 虚拟目录 名属性;
		/// </summary>
		public string AppFriendlyName
		{
			get{return appFriendlyName;}

			set
			{
				// Null and empty names are refused.
				if (value == null)
				{
					throw new Exception("虚拟目录名不能为空!");
				}
				else if (value == string.Empty) 
				{
					throw new Exception("虚拟目录名不能为空!");
				}
				else
				{
					appFriendlyName = value;
				}
			}
		}

		/// <summary>
		/// 用于表示 虚拟目录 指向的物理路径的字段;
		/// </summary>
		private string path = string.Empty;

		/// <summary>
		/// 用于表示 虚拟目录 指向的物理路径的属性
		/// </summary>
		public string Path
		{
			get{return path;}

			set
			{
				if (value == null)
				{
					throw new Exception("虚拟目录物理路径不能为空!");
				}
				else if (value == string.Empty) 
				{
					throw new Exception("虚拟目录物理路径不能为空!");
				}
				else
				{
					path = value;
				}
			}
		}

		/// <summary>
		/// 用于表示 默认文档 字段;
		/// </summary>
		private string defaultDoc = string.Empty;

		/// <summary>
		/// 用于表示 默认文档 属性;
		/// </summary>
		public string DefaultDoc
		{
			get{return defaultDoc;}

			set
			{
				// Null becomes empty, while the empty string itself is accepted.
				if (value == null)
				{
					defaultDoc = string.Empty;
				}
				else
				{
					defaultDoc = value;
				}
			}
		}

		/// <summary>
		/// 用于表示 应用程序映射 字段;
		/// </summary>
		private ArrayList scriptMaps = null;

		/// <summary>
		/// 用于表示 应用程序映射 属性;
		/// </summary>
		public ArrayList ScriptMaps
		{
			// The list is stored and returned by reference, and it stays null until assigned.
			get{return scriptMaps;}
			set{scriptMaps = value;}
		}

		/// <summary>
		/// 用于表示 启用父路径 的字段;
		/// </summary>
		private bool aspEnableParentPaths = true;

		/// <summary>
		/// 用于表示 启用父路径 的属性;
		/// </summary>
		public bool AspEnableParentPaths
		{
			get{return aspEnableParentPaths;}

			set{aspEnableParentPaths = value;}
		}

		/// <summary>
		/// 用于表示 执行(包括脚本) 的字段;
		/// </summary>
		private bool accessScript = true;

		/// <summary>
		/// 用于表示 执行(包括脚本) 的属性
		/// </summary>
		public bool AccessScript
		{
			get{return accessScript;}

			set{accessScript= value;}
		}

		/// <summary>
		/// 用于表示 ASP 脚本超时 字段;
		/// </summary>
		private int aspScriptTimeout = 90;

		/// <summary>
		/// 用于表示 ASP 脚本超时 属性;
		/// </summary>
		public int AspScriptTimeout
		{
			// The default of 90 is used as-is, with no range check.
			get{return aspScriptTimeout;}

			set{aspScriptTimeout = value;}
		}

		/// <summary>
		/// 用于表示 启用匿名访问 的字段;
		/// </summary>
		private int authAnonymous = 0;

		/// <summary>
		/// 用于表示 启用匿名访问 的属性;
		/// </summary>
		public int AuthAnonymous
		{
			// This is an int rather than a bool, and its default is 0.
			get{return authAnonymous;}

			set{authAnonymous = value;}
		}

		/// <summary>
		/// 用于表示 匿名访问用户名 的字段;
		/// </summary>
		private string anonymousUserName = string.Empty;

		/// <summary>
		/// 用于表示 匿名访问用户名 的属性;
		/// </summary>
		public string AnonymousUserName
		{
			get{return anonymousUserName;}

			set{anonymousUserName = value;}
		}

		/// <summary>
		/// 用于表示 匿名访问用户密码 的字段;
		/// </summary>
		private string anonymousUserPass = string.Empty;

		/// <summary>
		/// 用于表示 匿名访问用户密码 的属性;
		/// </summary>
		public string AnonymousUserPass
		{
			// The password is kept as plain text in this object, which is marked Serializable.
			get{return anonymousUserPass;}

			set{anonymousUserPass = value;}
		}

		/// <summary>
		/// 用于表示 允许会话状态 的字段;
		/// </summary>
		private bool aspAllowSessionState = false;

		/// <summary>
		/// 用于表示 允许会话状态 的属性;
		/// </summary>
		public bool AspAllowSessionState
		{
			get{return aspAllowSessionState;}

			set{aspAllowSessionState = value;}
		}

		/// <summary>
		/// 用于表示 启用目录浏览 的字段;
		/// </summary>
		private bool enableDirBrowsing = false;

		/// <summary>
		/// 用于表示 启用目录浏览 的属性;
		/// </summary>
		public bool EnableDirBrowsing
		{
			get{return enableDirBrowsing;}

			set{enableDirBrowsing = value;}
		}

		/// <summary>
		/// 用于表示 启用默认文档 的字段;
		/// </summary>
		private bool enableDefaultDoc = true;

		/// <summary>
		/// 用于表示 启用默认文档 的属性;
		/// </summary>
		public bool EnableDefaultDoc
		{
			get{return enableDefaultDoc;}

			set{enableDefaultDoc = value;}
		}

		/// <summary>
		/// 用于表示 所属应用程序池 的字段;
		/// </summary>
		private string appPoolName = string.Empty;

		/// <summary>
		/// 用于表示 所属应用程序池 的属性;
		/// </summary>
		public string AppPoolName
		{
			get{return appPoolName;}

			set
			{
				// Null and empty names fall back to DefaultAppPool, so a set value is never empty.
				if (value == null)
				{
					appPoolName = "DefaultAppPool";
				}
				else if (value == string.Empty) 
				{
					appPoolName = "DefaultAppPool";
				}
				else
				{
					appPoolName = value;
				}
			}
		}
		
		/// <summary>
		/// 用于表示 404错误页处理字段;
		/// </summary>
		private string errorPageOf404 = string.Empty;

		/// <summary>
		/// 用于表示 404错误页处理属性;
		/// 处理404错误的文件
		/// </summary>
		public string ErrorPageOf404
		{
			get{return errorPageOf404;}
			set
			{
				// Null and empty fall back to a full IIS error-map entry. Its format is code,
				// sub-code, type, then path, matching "404,*,FILE,path".
				if (value == null)
				{
					errorPageOf404 = @"404,*,FILE,C:\WINDOWS\help\iisHelp\common\404b.htm";
				}
				else if (value == string.Empty) 
				{
					errorPageOf404 = @"404,*,FILE,C:\WINDOWS\help\iisHelp\common\404b.htm";
				}
				else
				{
					errorPageOf404 = value;
				}
			}
		}
	}
}
