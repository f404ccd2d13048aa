using System;
using System.Collections;
using System.DirectoryServices;
using System.Data;

namespace IISOperate.Ftp
{
	/// <summary>
	/// Ftp 站点操作类,包括：
	/// 新建、启动、停止。
	/// </summary>
	public class FtpServerOperation
	{
		//服务器的名称:默认为localhost
		private string serverName;
		
		/// <summary>
		/// 构造函数
		/// 将服务器的名称默认设置为localhost
		/// </summary>
		public FtpServerOperation()
		{
			// The site ID is not stored here; each call gets it as an argument, and only the
			// server name is shared.
			this.serverName = "localhost";
		}

		/// <summary>
		/// 指定新IIS服务器名称的构造函数
		/// </summary>
		/// <param name="_serverName">要IIS服务器的名字,或它的IP地址</param>
		public FtpServerOperation(string _serverName)
		{
			this.serverName = _serverName;
		}

		/// <summary>
		/// 新建Ftp站点
		/// </summary>
		/// <param name="siteInfo">Ftp站点属性</param>
		/// <returns>新建站点的标识</returns>
		public string CreateFtpSite(FtpServerInfo siteInfo)
		{
			//站点的调用路径
			DirectoryEntry FtpServer = new DirectoryEntry("IIS://" + serverName + "/MSFTPSVC");
			
			//站点的标识
			string siteID=siteInfo.FtpMark.ToString();

			//如果这里的站点标识为0,表明程序员不想使用这个函数单独新建一个Ftp站点
			if(siteID=="0")
			{
				// FtpMark is an int field that starts at 0, so a caller who never sets it gets an
				// automatically chosen ID. CreateFtpSite has no try block, so ADSI errors such as
				// an ID already in use reach the caller unwrapped.
				siteID=GetNewSiteID();
			}
			
			//添加一个站点
			DirectoryEntry newSite = FtpServer.Children.Add(siteID, "IIsFtpServer");
			//执行上面操作
			newSite.CommitChanges();
			
			//该站点的一些基本属性
			newSite.Properties["ServerComment"].Value = siteInfo.FtpName;
			// The binding string is address:port: with an empty host header; an empty FtpAddress
			// and the default port 21 give ":21:".
			newSite.Properties["ServerBindings"].Value = siteInfo.FtpAddress + ":" + siteInfo.FtpPort + ":";
			newSite.Properties["ConnectionTimeout"][0] = siteInfo.FtpConnTimeOut;
			//最大连接数
			newSite.Properties["MaxConnections"][0]= siteInfo.FtpMaxConn;
			//匿名访问
			newSite.Properties["AllowAnonymous"][0] = false;
			//日志记录:ntLogMethod，要启用日志记录，请将它设置为 0 (无) 或非 0。
			newSite.Properties["LogType"][0] = 1;
			//日志扩展文件安排:LogExtFileFlags
			newSite.Properties["LogExtFileFlags"][0] = 1061151;
			//日志保存位置:LogFileDirectory
			newSite.Properties["LogFileDirectory"][0] = siteInfo.FtpLogPath;
			//据 GMT，还是根据本地时间来滚动记录。:LogFileLocaltimeRollover 设置此项为true
			newSite.Properties["LogFileLocaltimeRollover"][0] =  true;
			//创建新日志文件的频度:LogFilePeriod[0=永不,1=每天,2=每月]
			newSite.Properties["LogFilePeriod"][0] = 4;
			//日志文件大小的最大限制设置为20M;
			newSite.Properties["LogFileTruncateSize"][0] = 20 * 1024 * 1024;

			//往这个站点下的操作
			newSite.CommitChanges();

			//创建一个站点的根目录
			DirectoryEntry newRoot = newSite.Children.Add("ROOT", "IIsFtpVirtualDir");
			// As with the site entry, the ROOT entry is committed once to create it, then its
			// properties are set and committed again.
			newRoot.CommitChanges();

			//该站点的物理路径:映射到 Root目录
			newRoot.Properties["Path"][0] = siteInfo.FtpRoot;
			//读取该站点下的所有文件
			newRoot.Properties["AccessRead"][0] = true;
			//向该站点写文件
			newRoot.Properties["AccessWrite"][0] = true;
			//记录日志
			newRoot.Properties["DontLog"][0] = false;
			//执行以上操作
			newRoot.CommitChanges();

			//提交Ftp服务的更改
			FtpServer.CommitChanges();

			//启动该站点
			newSite.Invoke("Start", null);
			
			//将该站点的标识返回
			return	siteID;
		}

		/// <summary>
		/// 得到新的Ftp站点的标识
		/// </summary>
		/// <returns>可以给新站点使用的标识</returns>
		private string GetNewSiteID()
		{
			ArrayList AL = new ArrayList();
			
			//站点的调用路径
			DirectoryEntry FtpServer = new DirectoryEntry("IIS://" + serverName + "/MSFTPSVC");
			
			foreach (DirectoryEntry child in FtpServer.Children) 
			{
				if (child.SchemaClassName == "IIsFtpServer")
				{
					// Site names are parsed as integers; an IIsFtpServer entry with a non-numeric
					// name makes Convert.ToInt32 throw, and nothing in this method catches that.
					AL.Add(Convert.ToInt32(child.Name));
				}
			}
			AL.Sort();

			int ID=1;
			// Sorting lets a single pass find the lowest gap. Used IDs {1,2,4} move ID from 1 to 2
			// to 3 and stop at 3; {2,3} leave it at 1; {1,2,3} give 4.
			foreach(int usedID in AL)
			{
				if(ID==usedID)
				{
					ID++;
				}
			}
			return ID.ToString();
		}

		/// <summary>
		/// 获得 Ftp 站点信息列表;
		/// </summary>
		/// <returns></returns>
		public DataTable GetFtpServerList_DataTable()
		{
			try
			{
				DataTable webSiteTable = new DataTable() ;
				DataColumn siteIDColumn ;     
				DataColumn siteNameColumn ;
				DataColumn siteStateColumn ;  

				siteIDColumn = new DataColumn();
				siteIDColumn.ColumnName = "FtpServerID" ;
				siteIDColumn.DataType = System.Type.GetType("System.Int32");
				webSiteTable.Columns.Add(siteIDColumn);

				siteNameColumn = new DataColumn();
				siteNameColumn.ColumnName = "FtpServerName" ;
				siteNameColumn.DataType = System.Type.GetType("System.String");
				webSiteTable.Columns.Add(siteNameColumn);

				siteStateColumn = new DataColumn();
				siteStateColumn.ColumnName = "FtpServerState" ;
				siteStateColumn.DataType = System.Type.GetType("System.Int32");
				webSiteTable.Columns.Add(siteStateColumn);

				DirectoryEntry ftpserver = new DirectoryEntry("IIS://" + serverName + "/MSFTPSVC");
            
				// Any failure while reading a site, for example a missing ServerComment, ends the
				// loop silently, and the rows gathered so far are returned.
				try
				{
					foreach (DirectoryEntry child in ftpserver.Children) 
					{
						if (child.SchemaClassName == "IIsFtpServer")
						{
							DataRow dataRow = webSiteTable.NewRow();        
							dataRow["FtpServerID"] = int.Parse(child.Name) ;
							dataRow["FtpServerName"] =child.Properties["ServerComment"][0].ToString() ;
							// The state comes from GetFtpSiteState, which binds once more for each
							// site.
							dataRow["FtpServerState"] =GetFtpSiteState(child.Name) ;
							webSiteTable.Rows.Add (dataRow) ; 
						}
					}
				}
				catch
				{
				}

				return webSiteTable;
			}
			catch (Exception ex)
			{
				throw  new Exception("IISOperateBlock.FtpServer.FtpServerOperation.GetFtpServerList_DataTable : 得到所有站点失败!失败原因:"+ex.Message);
			}	
		}
		
		/// <summary>
		/// 判断 Ftp 站点是否存在;
		/// </summary>
		/// <param name="webSiteID"></param>
		/// <returns></returns>
		public bool FtpSiteExists(string webSiteID)
		{
			try
			{
				bool b = false;
				DirectoryEntry FtpServer = new DirectoryEntry("IIS://" + serverName + "/MSFTPSVC");
            
				try
				{
					// Find throws when no IIsFtpServer with that ID exists, and any such failure
					// is read as false.
					FtpServer.Children.Find(webSiteID, "IIsFtpServer");
					b = true;
				}
				catch
				{
					b = false;
				}
				return b; 
			}
			catch (Exception ex)
			{
				throw  new Exception("IISOperateBlock.WebSite.WebSiteOperation.WebSiteExists : 判断站点是否存在失败!失败原因:"+ex.Message);
			}
		}

		/// <summary>
		/// 获得 Ftp 站点状态(1：运行；2：停止；3：暂停)
		/// </summary>
		/// <param name="webSiteID"></param>
		/// <returns></returns>
		public int GetFtpSiteState(string webSiteID)
		{
			try
			{
				using(DirectoryEntry FtpSite = new DirectoryEntry("IIS://" + serverName + "/MSFTPSVC/" + webSiteID))
				{
					// The site is bound by its path, and ServerState is read through ADSI Get and
					// cast to int.
					return (int)FtpSite.Invoke("Get", new Object[] { "ServerState" });
				}
			}
			catch (Exception ex)
			{
				throw  new Exception("IISOperateBlock.AppPool.GetWebSiteState : 得到站点状态失败!失败原因:"+ex.Message);
			}	
		}

		/// <summary>
		/// 启动 Ftp 站点 
		/// </summary>
		/// <param name="SiteID"></param>
		public void StartFtpSite(string SiteID)
		{
			try
			{
				if (!FtpSiteExists(SiteID))
				{
					throw new CustomException(CustomExceptionType.WebSiteNotExists);
				}

				DirectoryEntry FtpSite;

				// Starting always stops the site first, so a running site is restarted;
				// StopFtpSite repeats the existence check.
				StopFtpSite(SiteID);

				FtpSite = new DirectoryEntry("IIS://" + serverName + "/MSFTPSVC/" + SiteID);
				FtpSite.Invoke("Start", null);
				FtpSite.CommitChanges();
			}
			catch (Exception ex)
			{
				// This handler also catches the CustomException thrown above, so callers see a
				// plain Exception carrying its message.
				throw  new Exception("IISOperateBlock.Ftp.FtpSiteOperation.StartFtpSite : " + ex.Message);
			}			
		}

		/// <summary>
		/// 停止 Ftp 站点
		/// </summary>
		/// <param name="SiteID"></param>
		public void StopFtpSite(string SiteID)
		{
			try
			{
				if (!FtpSiteExists(SiteID))
				{
					throw new CustomException(CustomExceptionType.WebSiteNotExists);
				}

				DirectoryEntry FtpSite = new DirectoryEntry("IIS://" + serverName + "/MSFTPSVC/" + SiteID);
				FtpSite.Invoke("Stop", null);
				FtpSite.CommitChanges();
			}
			catch (Exception ex)
			{
				throw  new Exception("IISOperateBlock.Ftp.FtpSiteOperation.StopFtpSite : " + ex.Message);
			}		
		}
	}
}
