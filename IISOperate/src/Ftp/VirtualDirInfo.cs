using System;

namespace IISOperate.Ftp
{
	/// <summary>
	/// 用于表示 虚拟目录 的结构体;
	/// 
	/// </summary>
	public class VirtualDirInfo
	{
		/// <summary>
		/// 用于表示 虚拟目录 名的字段;
		/// </summary>
		private string virtualDirName = string.Empty;

		/// <summary>
		/// 用于表示 虚拟目录 名属性;
		/// </summary>
		public string VirtualDirName
		{
			get{return virtualDirName;}

			set
			{
				// Null and empty names are refused, since the name is used as the metabase child
				// key.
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
					virtualDirName = value;
				}
			}
		}

		/// <summary>
		/// ID字段;
		/// </summary>
		private string serverID = string.Empty;

		/// <summary>
		/// ID属性；
		/// </summary>
		public string ServerID
		{
			get{return serverID;}
			set
			{
				// Null and empty ids are refused; AddVirtualDir uses a non-empty id in place of
				// the operation's site id.
				if (value == null)
				{
					throw new Exception("站点标识不能为空!");
				}
				else if (value == string.Empty) 
				{
					throw new Exception("站点标识不能为空!");
				}
				else
				{
					serverID = value;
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
					throw new Exception("虚拟目录指向的物理路径不能为空!");
				}
				else if (value == string.Empty) 
				{
					throw new Exception("虚拟目录指向的物理路径不能为空!");
				}
				else
				{
					path = value;
				}
			}
		}

		/// <summary>
		/// 写属性字段;
		/// </summary>
		private string accessWrite = "False";

		/// <summary>
		/// 写属性；
		/// 默认值 = False
		/// </summary>
		public string AccessWrite
		{
			get{return accessWrite;}

			set
			{
				// Null and empty values become "False", so the string stored is always non-empty.
				if (value == null)
				{
					accessWrite = "False";
				}
				else if (value == string.Empty) 
				{
					accessWrite = "False";
				}
				else
				{
					accessWrite = value;
				}
			}
		}

		/// <summary>
		/// 用于表示 读属性;
		/// </summary>
		private string accessRead = "False";

		/// <summary>
		/// 读属性属性;
		/// 默认值 = False
		/// </summary>
		public string AccessRead
		{
			get{return accessRead;}

			set
			{
				// Null and empty values become "False", the same as AccessWrite.
				if (value == null)
				{
					accessRead = "False";
				}
				else if (value == string.Empty) 
				{
					accessRead = "False";
				}
				else
				{
					accessRead = value;
				}
			}
		}
	}
}
