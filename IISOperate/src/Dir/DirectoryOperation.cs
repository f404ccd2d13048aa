/*
 * Wraps System.IO directory calls with existence checks. A folder that is already there, or one
 * that is missing, becomes a CustomException; any other IO failure is wrapped in an Exception
 * whose message names the method. The class holds no state, so its methods can be called in any
 * order.
 */
using System;
using System.IO;

namespace IISOperate.Dir
{
	/// <summary>
	/// 文件夹处理类
	/// </summary>
	public class DirectoryOperation
	{
		/// <summary>
		/// 建立用户的工作目录
		/// </summary>
		/// <param name="dirPath"></param>
		public void CreateUserHomeDirectory(string dirPath)
		{
			try
			{	
				if (Directory.Exists(dirPath))
				{
					throw new CustomException(CustomExceptionType.DirectoryExists);
				}

				Directory.CreateDirectory(dirPath);
				// The home folder gets two fixed subfolders, wwwroot and data, joined with a
				// backslash; if a later step fails, the folders already made stay in place.
				Directory.CreateDirectory(dirPath + @"\wwwroot");
				Directory.CreateDirectory(dirPath + @"\data");
			}
			catch(CustomException)
			{
				throw new CustomException(CustomExceptionType.DirectoryExists);
			}
			catch(System.Exception e)
			{
				throw new Exception("IISOperate.Dir.DirectoryOperation.CreateUserHomeDirectory : 创建文件夹失败!" + e.Message);
			}
		}

		/// <summary>
		/// 创建文件夹
		/// </summary>
		/// <param name="dirPath">文件夹的物理路径</param>
		public void CreateDirectory(string dirPath)
		{
			try
			{				
				if (Directory.Exists(dirPath))
				{
					throw new CustomException(CustomExceptionType.DirectoryExists);
				}
			
				// Directory.CreateDirectory also creates any missing parent folders along dirPath.
				Directory.CreateDirectory(dirPath);
			}
			catch(CustomException)
			{
				throw new CustomException(CustomExceptionType.DirectoryExists);
			}
			catch(System.Exception e)
			{
				throw new Exception("IISOperate.Dir.DirectoryOperation.CreateDirectory : 创建文件夹失败!" + e.Message);
			}
		}

		/// <summary>
		/// 删除文件夹
		/// </summary>
		/// <param name="dirPath"></param>
		/// <param name="recursive"></param>
		public void DeleteDirectory(string dirPath, bool recursive)
		{
			try
			{				
				if (!Directory.Exists(dirPath))
				{
					throw new CustomException(CustomExceptionType.DirectoryNotExists);
				}

				// With recursive false a non-empty folder is not removed, and the resulting
				// IOException is wrapped below.
				Directory.Delete(dirPath,recursive);
			}
			catch(CustomException)
			{
				throw new CustomException(CustomExceptionType.DirectoryNotExists);
			}
			catch(System.Exception e)
			{
				throw new Exception("IISOperate.Dir.DirectoryOperation.DeleteDirectory : 删除文件夹失败!" + e.Message);
			}
		}

		/// <summary>
		/// 判断文件夹是否存在
		/// </summary>
		/// <param name="dirPath"></param>
		/// <returns></returns>
		public bool DirectoryExists(string dirPath)
		{
			try
			{
				return Directory.Exists(dirPath);
			}
			catch(System.Exception e)
			{
				throw new Exception("IISOperate.Dir.DirectoryOperation.DirectoryExists : 判断文件夹是否存在失败!" + e.Message);
			}
		}
	}
}
