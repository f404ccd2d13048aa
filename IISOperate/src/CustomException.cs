#region

using System;
using System.DirectoryServices;
#endregion

namespace IISOperate
{
	/// <summary>
	/// 自定义异常类型
	/// </summary>
	public enum CustomExceptionType
	{
		VirtualDirExists, //虚拟目录已经存在
		VirtualDirNotExists, //	虚拟目录不存在
		DirectoryExists, //目录已经存在
		DirectoryNotExists, //	目录不存在
		AppPoolExists, // 应用程序池已经存在
		AppPoolNotExists, //应用程序池不存在
		ServerBindingExists, //具有相同IP:端口:主机头的站点已经存在
		WebSiteNotExists, //Web站点不存在
	};

	/// <summary>
	/// 自定义异常类
	/// </summary>
	public class CustomException : System.ApplicationException
	{
		/// <summary>
		/// Message is computed from this field, not from the message passed to the constructors.
		/// </summary>
		public CustomExceptionType customExceptionType;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="customExceptionType">自定义异常类型</param>
		public CustomException(CustomExceptionType customExceptionType) : base()
		{
			this.customExceptionType = customExceptionType;
			Init(customExceptionType);
		}
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="customExceptionType">自定义异常类型</param>
		/// <param name="message"></param>
		public CustomException(CustomExceptionType customExceptionType, string message) : base(message)
		{
			this.customExceptionType = customExceptionType;
			Init(customExceptionType);
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="customExceptionType">自定义异常类型</param>
		/// <param name="message"></param>
		/// <param name="inner"></param>
		public CustomException(CustomExceptionType customExceptionType, string message, System.Exception inner) : base(message, inner)
		{
			this.customExceptionType = customExceptionType;
			Init(customExceptionType);
		}

		/// <summary>
		/// Overrides Message for every constructor, so the message argument is never returned.
		/// </summary>
		public override string Message 
		{
			get
			{
				string returnStr = string.Empty;
				switch(customExceptionType)
				{
					case CustomExceptionType.VirtualDirNotExists:
						returnStr = "该虚拟目录不存在!";
						break;
					case CustomExceptionType.VirtualDirExists:
						returnStr = "该虚拟目录已经存在!";
						break;
					case CustomExceptionType.DirectoryExists:
						returnStr = "该文件夹已经存在!";
						break;
					case CustomExceptionType.DirectoryNotExists:
						returnStr = "该文件夹不存在!";
						break;
					case CustomExceptionType.AppPoolExists:
						returnStr = "该应用程序池已经存在!";
						break;
					case CustomExceptionType.AppPoolNotExists:
						returnStr = "该应用程序池不存在!";
						break;
					case CustomExceptionType.ServerBindingExists:
						returnStr = "具有相同IP:端口:主机头的站点已经存在";
						break;
					case CustomExceptionType.WebSiteNotExists:
						returnStr = "该Web站点不存在!";
						break;
				}

				return returnStr;
			}
		}
		private void Init(CustomExceptionType customExceptionType)
		{
		}
	}
}
