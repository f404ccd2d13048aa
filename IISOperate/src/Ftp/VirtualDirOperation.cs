using System;
using System.Collections;
using System.DirectoryServices;

namespace IISOperate.Ftp
{
	/// <summary>
	/// 大平台--Ftp虚拟目录,包括：
	/// 新建、更新、删除。
	/// </summary>
	public class VirtualDirOperation
	{
		//服务器的名称:默认为localhost
		private string serverName=string.Empty;
		
		//Ftp站点的标识:默认为1
		private string webSiteID="1";
		
		/// <summary>
		/// 构造函数
		/// 将服务器的名称和站点标识均默认
		/// </summary>
		public VirtualDirOperation()
		{
			serverName="localhost";
			webSiteID="1";
		}
		
		/// <summary>
		/// 构造函数
		/// 将服务器的名称默认设置为localhost
		/// </summary>
		/// <param name="webSiteID">要创建虚拟目录ftp站点的标识</param>
		public VirtualDirOperation(string webSiteID)
		{
			// Only the site ID is supplied, so paths go to the local server.
			serverName="localhost";
			this.webSiteID = webSiteID;
		}
		
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="serverName">要IIS服务器的名字,或它的IP地址</param>
		/// <param name="webSiteID">要创建虚拟目录ftp站点的标识</param>
		public VirtualDirOperation(string serverName,string webSiteID)
		{
			this.serverName = serverName;
			this.webSiteID = webSiteID;
		}

		/// <summary>
		/// 新建一个虚拟目录
		/// </summary>
		/// <param name="virInfo">虚拟目录的结构体,用来表示一个虚拟目录</param>
		public void AddVirtualDir(VirtualDirInfo virInfo)
		{
			try
			{
				// ServerID's setter rejects null and empty, so Length is above zero only when a
				// caller set it; the new webSiteID then persists for this instance.
				if (virInfo.ServerID.Length>0)
				{
					this.webSiteID = virInfo.ServerID;
				}
				//虚拟目录所在的调用路径
                DirectoryEntry rootFtp = new DirectoryEntry("IIS://" + serverName + "/MSFTPSVC/" + webSiteID + "/ROOT");
				//成功的进入虚拟目录的站点下
				DirectoryEntry vdir = rootFtp.Children.Add(virInfo.VirtualDirName, "IIsFtpVirtualDir");
				//虚拟目录的物理路径
				vdir.Properties["Path"][0] =  virInfo.Path;
				// AccessFlags is given the string "513", and AccessRead and AccessWrite are then set
				// on their own after it.
				vdir.Properties["AccessFlags"][0] = "513";
				// AccessRead and AccessWrite receive VirtualDirInfo's string values, which are
				// "False" unless a caller set something else.
				vdir.Properties["AccessRead"][0] =  virInfo.AccessRead;
				vdir.Properties["AccessWrite"][0] =  virInfo.AccessWrite;
				// No existence check comes before Children.Add, so a duplicate name fails in ADSI
				// and is reported through the generic wrapper below.
				vdir.CommitChanges();
				rootFtp.CommitChanges();	
			}
			catch(CustomException)
			{
				throw new CustomException(CustomExceptionType.VirtualDirExists);
			}
			catch(Exception error)
			{
				throw new Exception("IISOperate.Ftp.VirtualDirOperation.AddVirtualDir:新建虚拟目录失败！" +
					"失败原因：" + error.Message);
			}	
		}

		/// <summary>
		/// 更新一个虚拟目录
		/// </summary>
		/// <param name="virInfo">虚拟目录的结构体,用来表示一个虚拟目录</param>
		public void UpdateVirtualDir(VirtualDirInfo virInfo)
		{
			try
			{
				//虚拟目录所在的调用路径
				DirectoryEntry rootFtp = new DirectoryEntry("IIS://" + serverName + "/MSFTPSVC/" + webSiteID + "/ROOT");

				// Uses the instance's webSiteID, which an earlier AddVirtualDir on this instance
				// may have changed.
				if (!VirtualDirExists(virInfo.VirtualDirName))
				{
					throw new CustomException(CustomExceptionType.VirtualDirNotExists);
				}

				DirectoryEntry vdir = rootFtp.Children.Find(virInfo.VirtualDirName,"IIsFtpVirtualDir");
				//虚拟目录的物理路径
				vdir.Properties["Path"][0] =   virInfo.Path;
				vdir.Properties["AccessFlags"][0] = "513";
				vdir.Properties["AccessRead"][0] =  virInfo.AccessRead;
				vdir.Properties["AccessWrite"][0] =  virInfo.AccessWrite;
				// Only the child entry is committed here; ROOT itself is not changed.
				vdir.CommitChanges();			
			}
			catch(CustomException)
			{
				throw new CustomException(CustomExceptionType.VirtualDirNotExists);
			}
			catch(Exception error)
			{
				throw new Exception("IISOperate.Ftp.VirtualDirOperation.UpdateVirtualDir:更新虚拟目录失败！" +
					"失败原因：" + error.Message);
			}	
		}

		/// <summary>
		/// 获得一个虚拟目录的一些详细信息
		/// </summary>
		/// <param name="virtualDirName">虚拟目录名称</param>
		/// <returns>返回一个结构体,包含了虚拟目录的属性</returns>
		public VirtualDirInfo GetVirtualDirInfo(string virtualDirName)
		{
			try
			{
				//存放站点的调用路径
                DirectoryEntry rootFtp = new DirectoryEntry("IIS://" + serverName + "/MSFTPSVC/" + webSiteID + "/ROOT");
				
				if (!VirtualDirExists(virtualDirName))
				{
					throw new CustomException(CustomExceptionType.VirtualDirNotExists);
				}

				// Path and the access values are filled through VirtualDirInfo's setters, so an
				// empty Path read from IIS makes the setter throw, and that surfaces as the
				// generic failure below. ServerID stays empty.
				VirtualDirInfo virInfo =new VirtualDirInfo();

				DirectoryEntry vdir = rootFtp.Children.Find(virtualDirName,"IIsFtpVirtualDir");
				virInfo.VirtualDirName = virtualDirName;
				virInfo.Path =vdir.Properties["Path"][0].ToString() ;
				virInfo.AccessRead =vdir.Properties["AccessRead"][0].ToString();
				virInfo.AccessWrite =vdir.Properties["AccessWrite"][0].ToString();
				return virInfo;
			}
			catch(CustomException)
			{
				throw new CustomException(CustomExceptionType.VirtualDirNotExists);
			}
			catch(Exception error)
			{
				throw new Exception("IISOperate.Ftp.VirtualDirOperation.GetVirtualDirInfo:得到虚拟目录详细信息失败！" +
					"失败原因：" + error.Message);
			}
		}

		/// <summary>
		/// 删除虚拟目录
		/// </summary>
		/// <param name="virtualDirName">虚拟目录名称</param>
		public void DeleteVirtualDir(string virtualDirName)
		{
			try
			{
				//存放站点的调用路径
                DirectoryEntry rootFtp = new DirectoryEntry("IIS://" + serverName + "/MSFTPSVC/" + webSiteID + "/ROOT");
				
				object[] virtualDir = new object[2];
				virtualDir[0] = "IIsFtpVirtualDir";
				virtualDir[1] = virtualDirName;

				if (!VirtualDirExists(virtualDirName))
				{
					throw new CustomException(CustomExceptionType.VirtualDirNotExists);
				}

				// Deletion calls the ADSI Delete method on ROOT with the class and name packed
				// above, then commits ROOT.
				rootFtp.Invoke("Delete",virtualDir);
				rootFtp.CommitChanges();
			}
			catch(CustomException)
			{
				throw new CustomException(CustomExceptionType.VirtualDirNotExists);
			}
			catch(Exception error)
			{
				throw new Exception("IISOperate.Ftp.VirtualDirOperation.DeleteVirtualDir:删除虚拟目录失败！" +
					"失败原因：" + error.Message);
			}
		}

		/// <summary>
		/// 判断该Ftp虚拟目录是否存在
		/// </summary>
		/// <param name="virtualDirName">虚拟目录名称</param>
		/// <returns>存在返回True，不存在返回False</returns>
		public bool VirtualDirExists(string virtualDirName)
		{
			
			bool flag = false;

			//存放站点的调用路径
            DirectoryEntry rootFtp = new DirectoryEntry("IIS://" + serverName + "/MSFTPSVC/" + webSiteID + "/ROOT");
           
			try
			{
				// Find throws when the name is absent, and any failure here, including a bad site
				// ID or server, reads as false.
				DirectoryEntry vdir = rootFtp.Children.Find(virtualDirName,"IIsFtpVirtualDir");
				vdir.Dispose();
				flag = true;
			}
			catch
			{
				flag = false;
			}
			rootFtp.Dispose();
			return flag;
		}

		/// <summary>
		/// 获得Ftp虚拟目录列表
		/// </summary>
		/// <returns></returns>
		public ArrayList GetVirDirList()
		{
			ArrayList AL = new ArrayList();
			
			//存放站点的调用路径
            DirectoryEntry rootFtp = new DirectoryEntry("IIS://" + serverName + "/MSFTPSVC/" + webSiteID + "/ROOT");
            
			foreach (DirectoryEntry child in rootFtp.Children) 
			{
				if (child.SchemaClassName == "IIsFtpVirtualDir")
				{
					AL.Add(child.Name);
				}
				// Every child is disposed after its name is read, whether or not it is kept.
				child.Dispose();
			}
			rootFtp.Dispose();
			return AL;
		}
	}
}
