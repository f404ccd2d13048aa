using System;
using System.Collections;
using System.DirectoryServices;
using System.Data;

namespace IISOperate.Web
{
	/// <summary>
	/// 站点操作类
	/// 站点:就是一个服务器资源集合。可以通过HTTP或者FTP协议为访问者提供丰富的服务。众所周知的最多的就是通过HTTP提供的站点服务。
	/// </summary>
	public class WebSiteOperation
	{
		/// <summary>
		/// Host part of every ADSI path in this class except NewWebSiteCanBeCreated. It is set once
		/// by a constructor, and the parameterless one uses localhost.
		/// </summary>
		private string serverName; //IIS服务器名
		
		#region 构造函数

		/// <summary>
		/// 不带参构造函数
		/// </summary>
		public WebSiteOperation()
		{
			this.serverName = "localhost"; //默认服务器
		}

		/// <summary>
		/// 带服务器名参数构造函数
		/// </summary>
		/// <param name="_serverName">IIS服务器名</param>
		public WebSiteOperation(string _serverName)
		{
			this.serverName = _serverName;
		}

		#endregion

		#region 创建新站点方法

		/// <summary>
		/// 创建新站点 
		/// </summary>
		/// <param name="webSiteInfo">站点参数类</param>
		/// <returns>返回新站点ID</returns>
		public string CreateWebSite(WebSiteInfo webSiteInfo)
		{
			try
			{
				DirectoryEntry services = new DirectoryEntry("IIS://" + serverName + "/w3svc");
				// The lowest free number is taken, so the ID of a deleted site is reused: with
				// sites 1 and 3, the new site gets 2.
				string newWebSiteID = GetNewWebSiteID();
				DirectoryEntry newWebSite = services.Children.Add(newWebSiteID, "IIsWebServer"); 
				// The empty site node is committed before any property is set, so from here on it
				// exists on the server even if a later step throws.
				newWebSite.CommitChanges();

				// The ServerComment getter throws when the name is empty, and the catch below
				// turns that into the failed-creation message.
				newWebSite.Properties["ServerComment"].Value = webSiteInfo.ServerComment; //站点名
				// Goes through the WebSiteInfo getter, so an unset or out-of-range count is
				// written as 0xFFFFFFFF.
				newWebSite.Properties["MaxConnections"][0] = webSiteInfo.MaxConnections; //最大连接数

				//日志设置
				if(webSiteInfo.LogType == 1)
				{
					newWebSite.Properties["LogType"][0] = webSiteInfo.LogType; //日志类型
					newWebSite.Properties["LogPluginClsid"][0] = webSiteInfo.LogPluginClsid; //日志模块CLSID

					// The W3C check trims the stored CLSID, while the ODBC check below compares it
					// as it is. Only the W3C branch therefore matches a value with surrounding
					// spaces.
					if(webSiteInfo.LogPluginClsid.Trim() == "{FF160663-DE82-11CF-BC0A-00AA006111E0}") //W3C 扩展日志文件格式
					{
						newWebSite.Properties["LogFileDirectory"].Value = webSiteInfo.LogFileDirectory; //日志文件路径
					}
					newWebSite.Properties["LogExtFileFlags"][0] = webSiteInfo.LogExtFileFlags; //日志格式字段
					newWebSite.Properties["LogFileLocaltimeRollover"].Value = webSiteInfo.LogFileLocaltimeRollover; //日志文件按本地时间创建
					newWebSite.Properties["LogFilePeriod"][0] = webSiteInfo.LogFilePeriod; //日志文件时间范畴
					newWebSite.Properties["LogFileTruncateSize"][0] = webSiteInfo.LogFileTruncateSize; //日志文件最大尺寸

					if(webSiteInfo.LogPluginClsid == "{FF16065B-DE82-11CF-BC0A-00AA006111E0}") //ODBC 日志
					{
						newWebSite.Properties["LogOdbcDataSource"][0] = webSiteInfo.LogOdbcDataSource; //计划将记录写入的数据源
						newWebSite.Properties["LogOdbcUserName"][0] = webSiteInfo.LogOdbcUserName; //用户名
						newWebSite.Properties["LogOdbcPassword"][0] = webSiteInfo.LogOdbcPassword; //用户密码
						newWebSite.Properties["LogOdbcTableName"][0] = webSiteInfo.LogOdbcTableName; //表名
					}
				}
				// Written whether or not logging is enabled, and so are the next two settings.
				newWebSite.Properties["MaxBandwidth"][0] = webSiteInfo.MaxBandwidth; //最大网络带宽
				newWebSite.Properties["ServerAutoStart"][0] = webSiteInfo.ServerAutoStart; //自动启动
				newWebSite.Properties["AspEnableParentPaths"][0] = webSiteInfo.AspEnableParentPaths; //父路径

				PropertyValueCollection newBindsCollection = newWebSite.Properties["ServerBindings"]; //添加站点访问标识
				// Entries already present, or blank after trimming, are skipped. For example,
				// {":80:", ":80:", " "} adds a single ":80:".
				for(int k = 0; k < webSiteInfo.ServerBindings.Length; k++) 
				{
					if(!newBindsCollection.Contains(webSiteInfo.ServerBindings[k]) && webSiteInfo.ServerBindings[k].Trim() != string.Empty)
					{
						newBindsCollection.Add(webSiteInfo.ServerBindings[k]);
					}
				}
				// Commits the site properties and bindings before the root directory is added.
				newWebSite.CommitChanges(); 

				DirectoryEntry newDir = newWebSite.Children.Add("root", "IIsWebVirtualDir");

				newDir.Invoke("AppCreate", new object[]{true});
				// For a new ID of 5 this gives /LM/W3SVC/5/Root.
				newDir.Properties["AppRoot"][0] = "/LM/W3SVC/" + newWebSiteID + "/Root" ; //应用程序根
				newDir.Properties["AccessFlags"][0] = 513; //访问策略
				newDir.Properties["Path"][0] = webSiteInfo.Path; // 虚拟目录指向的目录(网站主目录)
				newDir.Properties["AppFriendlyName"][0] = webSiteInfo.AppFriendlyName; //应用程序名称
				newDir.Properties["AppPoolId"][0] = webSiteInfo.AppPoolId; //应用程序池
				newDir.Properties["DefaultDoc"][0] = webSiteInfo.DefaultDoc; //默认文档
				//配置脚本映射
				if(webSiteInfo.ScriptMaps != null)
				{
					// ArrayList.ToArray gives an object[], so assigning it to Value replaces all
					// of the property's values with the list's items.
					newDir.Properties["ScriptMaps"].Value = webSiteInfo.ScriptMaps.ToArray();
				}
				newDir.Properties["AuthAnonymous"][0] = webSiteInfo.AuthAnonymous; //匿名访问
				if(webSiteInfo.AuthAnonymous == 1) //允许匿名访问
				{
					newDir.Properties["AnonymousUserName"][0] = webSiteInfo.AnonymousUserName; //匿名用户名
					newDir.Properties["AnonymousUserPass"][0] = webSiteInfo.AnonymousUserPass; // 匿名用户密码
				}
				newDir.Properties["AuthNTLM"][0] = 4;// NTLM
				newDir.CommitChanges(); 

				// The returned ID is the name of the new child under w3svc, for example "3".
				return newWebSiteID;
			}
			catch(Exception e)
			{
				throw new Exception("IISOperateBlock.WebSite.WebSiteOperation.CreateWebSite : 创建站点失败!失败原因:" + e.Message);
			}
		}
		#endregion


		#region 更新站点方法

		/// <summary>
		/// 更新Web站点配置
		/// </summary>
		/// <param name="webSiteInfo">Web站点配置类</param>
		public void UpdateWebSite(WebSiteInfo webSiteInfo)
		{
			try
			{
				// 如果该站点不存在则直接退出
				if(!WebSiteExists(webSiteInfo.SiteID))
				{
                    // Thrown inside the try, so the caller gets a plain Exception whose message
                    // ends with the CustomException text. An unset SiteID throws from its getter
                    // one line up and is wrapped the same way.
                    throw new CustomException(CustomExceptionType.WebSiteNotExists);
				}

				DirectoryEntry site = new DirectoryEntry("IIS://" + serverName + "/w3svc/" + webSiteInfo.SiteID);

				
				// ServerComment must be non-empty here, because its getter throws otherwise.
				site.Properties["ServerComment"].Value = webSiteInfo.ServerComment; // 站点名称

				//添加新的站点访问标识
				PropertyValueCollection newBindsCollection = site.Properties["ServerBindings"];
				// Bindings are only added, so existing ones missing from webSiteInfo stay. Unlike
				// CreateWebSite, blank entries are not filtered out.
				for(int k = 0; k < webSiteInfo.ServerBindings.Length; k++) 
				{
					if(!newBindsCollection.Contains(webSiteInfo.ServerBindings[k]))
					{
						newBindsCollection.Add(webSiteInfo.ServerBindings[k]);
					}
				}
				site.CommitChanges();
				// Only the root directory's Path and DefaultDoc are updated; the other WebSiteInfo
				// values are not written.
				DirectoryEntry vDir = site.Children.Find("root","IIsWebVirtualDir");
				vDir.Properties["Path"][0] = webSiteInfo.Path; // 虚拟目录指向的目录(网站主目录)
				vDir.Properties["DefaultDoc"][0] = webSiteInfo.DefaultDoc; // 添加自定义文档

				vDir.CommitChanges();
			}
			catch(Exception e)
			{
				throw new Exception("IISOperateBlock.WebSite.WebSiteOperation.UpdateWebSite : 更新Web站点信息失败!失败原因:" + e.Message);
			}
		}

		#endregion

		#region 判断待创建新站点是否已经存在

		/// <summary>
		/// 判断待创建新站点是否已经存在
		/// </summary>
		/// <param name="bindingStr"></param>
		/// <returns></returns>
		private bool NewWebSiteCanBeCreated(string bindingStr)
		{
			// Returns false when any IIsWebServer under localhost has a ServerBindings value whose
			// string form equals bindingStr. The comparison is exact and case-sensitive.
			bool canBeCreated = true;
			string rootPath = string.Format("IIS://{0}/w3svc", "localhost");
			DirectoryEntry rootEntry = new DirectoryEntry(rootPath);

			foreach (DirectoryEntry entry in rootEntry.Children)
			{
				if(entry.SchemaClassName == "IIsWebServer")
				{
					if(entry.Properties["ServerBindings"].Value != null)
					{
						if(entry.Properties["ServerBindings"].Value.ToString() == bindingStr)
						{
							canBeCreated = false; //站点存在
							break; //	跳出循环
						}
					}
				}
			}
			return canBeCreated;
		}
		#endregion
	
		#region 得到新站点的编号

		/// <summary>
		/// 得到新站点的编号
		/// </summary>
		/// <returns>返回新站点编号</returns>
		private string GetNewWebSiteID()
		{
			ArrayList siteIDArrayList = new ArrayList();
			DirectoryEntry ent = new DirectoryEntry("IIS://" + serverName + "/w3svc");
			foreach (DirectoryEntry entry in ent.Children)
			{
				if(entry.SchemaClassName == "IIsWebServer")
				{
					// Only IIsWebServer children count. Convert.ToInt32 throws on a name that is
					// not a number, and CreateWebSite's catch wraps that failure.
					siteIDArrayList.Add(Convert.ToInt32(entry.Name));
				}
			}
			siteIDArrayList.Sort();
			int returnID = 1;
			// Walks the sorted IDs and bumps returnID while it matches, so it stops at the first
			// gap. For 1, 2, 4 it goes from 1 to 2 to 3, skips 4 and returns 3; for 2, 3 it
			// returns 1.
			foreach(int i in siteIDArrayList)
			{
				if(returnID == i)
				{
					returnID ++;
				}
			}

			return returnID.ToString();
		}

		#endregion

		#region 判断站点是否存在

		/// <summary>
		/// 判断站点是否存在
		/// </summary>
		/// <param name="serverName">IIS服务器名</param>
		/// <param name="webSiteID">编号</param>
		/// <returns>true:有此站点 false:无</returns>
		public bool WebSiteExists(string serverName, string webSiteID)
		{
			try
			{
				bool isExist = false;
				// Uses the serverName parameter, which hides the field, so this overload can check
				// a server other than the one given at construction.
				DirectoryEntry de = new DirectoryEntry("IIS://" + serverName + "/w3svc");
				try
				{
					// Find throws when no child of that name and class exists. The empty catch
					// maps that, and any other exception from Find, to false.
					de.Children.Find(webSiteID, "IIsWebServer");
					isExist = true;
				}
				catch
				{
					isExist = false;
				}
				return isExist;
			}
			catch(Exception e)
			{
				throw new Exception("IISOperate.Web.WebSiteOperation.WebSiteExists : 判断站点是否存在失败!失败原因:" + e.Message);
			}
		}

		/// <summary>
		/// 判断站点是否存在
		/// </summary>
		/// <param name="webSiteID">编号</param>
		/// <returns>true:有此站点 false:无</returns>
		public bool WebSiteExists(string webSiteID)
		{
			try
			{
				bool isExist = false;
				// Same check against the field's server; most public methods call this overload
				// first.
				DirectoryEntry de = new DirectoryEntry("IIS://" + serverName + "/w3svc");
				try
				{
					de.Children.Find(webSiteID, "IIsWebServer");
					isExist = true;
				}
				catch
				{
					isExist = false;
				}
				return isExist;
			}
			catch(Exception e)
			{
				throw new Exception("IISOperateBlock.WebSite.WebSiteOperation.WebSiteExists : 判断站点是否存在失败!失败原因:" + e.Message);
			}
		}

		#endregion

		#region 增加、修改、删除Web站点访问标识

		/// <summary>
		/// 增加Web站点访问标识
		/// </summary>
		/// <param name="webSiteID">站点编号</param>
		/// <param name="serverBindings">要增加的站点访问标识(格式 IP地址 ：TCP端口号：主机头)</param>
		public void AddServerBindings(string webSiteID, string serverBindings)
		{
			try
			{
				//如果该站点不存在则直接退出
				if(!WebSiteExists(webSiteID))
				{
					throw new CustomException(CustomExceptionType.WebSiteNotExists);
				}

				DirectoryEntry site = new DirectoryEntry("IIS://" + serverName + "/w3svc/" + webSiteID);

				PropertyValueCollection newBindsCollection = site.Properties["ServerBindings"];
				//去除重复的站点访问标识
				if(!newBindsCollection.Contains(serverBindings))
				{
					newBindsCollection.Add(serverBindings);
				}
				site.CommitChanges();
			}
			catch(Exception e)
			{
				throw new Exception("IISOperateBlock.WebSite.WebSiteOperation.AddServerBindings : " + e.Message);
			}
	
		}

		/// <summary>
		/// 去除Web站点访问标识
		/// </summary>
		/// <param name="webSiteID">站点编号</param>
		/// <param name="serverBindings">要去除的Web站点访问标识</param>
		public void RemoveServerBindings(string webSiteID, string serverBindings)
		{
			try
			{
				//如果该站点不存在则直接退出
				if(!WebSiteExists(webSiteID))
				{
					throw new CustomException(CustomExceptionType.WebSiteNotExists);
				}

				DirectoryEntry site = new DirectoryEntry("IIS://" + serverName + "/w3svc/" + webSiteID);

				PropertyValueCollection newBindsCollection = site.Properties["ServerBindings"];
				//如果包含此站点访问标识，则去除。如果只有此一个站点访问标识，则不去除
				if(newBindsCollection.Contains(serverBindings))
				{
					// A binding is removed only when at least one other remains. Asking to remove
					// a site's last binding leaves it unchanged, so [":80:"] stays [":80:"].
					if(newBindsCollection.Count > 1)
					{
						newBindsCollection.Remove(serverBindings);
					}
				}
				site.CommitChanges();
			}
			catch(Exception e)
			{
				throw new Exception("IISOperateBlock.WebSite.WebSiteOperation.RemoveServerBindings : " + e.Message);
			}
		}

		/// <summary>
		/// 更新Web站点访问标识 
		/// 备注: 清除旧的所有的访问标识增加新的访问标识，更新时，先去除Web站点中所有的访问标识，然后增加站点访问标识。
		/// </summary>
		/// <param name="webSiteID">站点编号</param>
		/// <param name="serverBindings">新的Web站点访问标识</param>
		public void UpdateServerBindings(string webSiteID, string serverBindings)
		{
			try
			{
				//如果该站点不存在则直接退出
				if(!WebSiteExists(webSiteID))
				{
					throw new CustomException(CustomExceptionType.WebSiteNotExists);
				}

				DirectoryEntry site = new DirectoryEntry("IIS://" + serverName + "/w3svc/" + webSiteID);

				PropertyValueCollection newBindsCollection = site.Properties["ServerBindings"];
				// Clear followed by Add leaves exactly the one given binding, whatever the site
				// had before.
				newBindsCollection.Clear(); //去除Web站点中所有的访问标识
				newBindsCollection.Add(serverBindings); //更新站点访问标识
				site.CommitChanges();
			}
			catch(Exception e)
			{
				throw new Exception("IISOperateBlock.WebSite.WebSiteOperation.UpdateServerBindings : " + e.Message);
			}
		}

		/// <summary>
		/// 更新Web站点访问标识(用于修改单个Web访问标识)
		/// 备注: 旧的访问标识将被替换为新的访问标识, 如果Web站点中原有访问标识的个数为一个，则不去除
		/// </summary>
		/// <param name="webSiteID">站点编号</param>
		/// <param name="oldServerBindings">旧的Web站点访问标识</param>
		/// <param name="newServerBindings">新的Web站点访问标识</param>
		public void UpdateServerBindings(string webSiteID, string oldServerBindings, string newServerBindings)
		{
			try
			{
				//如果该站点不存在则直接退出
				if(!WebSiteExists(webSiteID))
				{
					throw new CustomException(CustomExceptionType.WebSiteNotExists);
				}

				DirectoryEntry site = new DirectoryEntry("IIS://" + serverName + "/w3svc/" + webSiteID);

				PropertyValueCollection newBindsCollection = site.Properties["ServerBindings"];
				if(newBindsCollection.Contains(oldServerBindings))
				{
					// The old binding is dropped only when another remains. With [":80:"], an old
					// value of ":80:" and a new value of ":8080:", the site ends with both,
					// [":80:", ":8080:"].
					if(newBindsCollection.Count > 1)
					{
						newBindsCollection.Remove(oldServerBindings); //去除站点访问标识
					}
				}
				if(!newBindsCollection.Contains(newServerBindings))
				{
                    newBindsCollection.Add(newServerBindings);//更新站点访问标识
				}
				site.CommitChanges();
			}
			catch(Exception e)
			{
				throw new Exception("IISOperateBlock.WebSite.WebSiteOperation.UpdateServerBindings : " + e.Message);
			}
		}
		#endregion

		#region  判断Web站点指定端口访问标识是否已经存在

		/// <summary>
		/// 判断Web站点访问标识是否已经存在
		/// </summary>
		/// <param name="webSiteID">站点编号</param>
		/// <param name="serverBinding">Web站点访问标识</param>
		/// <returns>(true:存在,false:不存在)</returns>
		public bool ServerBindingExists(string webSiteID, string serverBinding)
		{
			bool isExist = false;
			//如果该站点不存在则直接退出
			if(!WebSiteExists(webSiteID))
			{
				// There is no try/catch in this method, so a missing site reaches the caller as
				// the CustomException itself rather than wrapped.
				throw new CustomException(CustomExceptionType.WebSiteNotExists);
			}

			DirectoryEntry site = new DirectoryEntry("IIS://" + serverName + "/w3svc/" + webSiteID);

			PropertyValueCollection bindsCollection = site.Properties["ServerBindings"];
			// Exact match against the site's list of bindings.
			if(bindsCollection.Contains(serverBinding))
			{
				isExist = true;
			}

			return isExist;
		}

		#endregion

        #region 得到Web站点信息

		/// <summary>
		/// 得到Web站点信息
		/// 备注:在实际中可以只获取以下信息，当然可以加入其它描述，此处只取了根目录的部分信息
		/// </summary>
		/// <param name="webSiteID">站点编号</param>
		/// <returns>WebSiteInfo类</returns>
		public WebSiteInfo GetWebSiteInfo(string webSiteID)
		{
			try
			{
				//如果该站点不存在则直接退出
				if(!WebSiteExists(webSiteID))
				{
					throw new CustomException(CustomExceptionType.WebSiteNotExists);
				}
				DirectoryEntry site = new DirectoryEntry("IIS://" + serverName + "/w3svc/" + webSiteID);

				// Only Path, AnonymousUserName, AnonymousUserPass and AppPoolId are filled, and
				// the rest keep their WebSiteInfo defaults. SiteID stays unset and ServerComment
				// stays empty, so reading either one throws.
				WebSiteInfo webSiteInfo = new WebSiteInfo();

				DirectoryEntry dirRoot = site.Children.Find("root", "IIsWebVirtualDir");

				webSiteInfo.Path = dirRoot.Properties["Path"][0].ToString(); // 虚拟目录指向的目录(网站主目录)
				webSiteInfo.AnonymousUserName = dirRoot.Properties["AnonymousUserName"][0].ToString(); //匿名登陆用户名
				webSiteInfo.AnonymousUserPass = dirRoot.Properties["AnonymousUserPass"][0].ToString(); //匿名登陆密码
				webSiteInfo.AppPoolId = dirRoot.Properties["AppPoolId"][0].ToString(); //应用程序池
				return  webSiteInfo;
			}
			catch(Exception e)
			{
				throw new Exception("IISOperateBlock.WebSite.WebSiteOperation.GetWebSiteInfo : 获取站点信息失败!失败原因:" + e.Message);
			}
		}

		#endregion

		#region 获取Web站点状态

		/// <summary>
		/// 获取Web站点状态
		/// </summary>
		/// <param name="webSiteID">站点编号</param>
		/// <returns></returns>
		public int GetWebSiteState(string webSiteID)
		{
			try
			{
				DirectoryEntry webSite = new DirectoryEntry("IIS://" + serverName + "/w3svc/" + webSiteID);
				
				// No existence check is made here. The ServerState value is cast to int, and
				// FormatWebSiteState reads it against WebSiteStates, which numbers its states 1 to
				// 7.
				return (int)webSite.Invoke("Get", new object[] { "ServerState" }); 
			}
			catch(Exception e)
			{
				throw new Exception("IISOperateBlock.AppPool.GetWebSiteState : 得到站点状态失败!失败原因:" + e.Message);
			}
		}

		/// <summary>
		/// 格式化Web站点状态
		/// </summary>
		/// <param name="WebSiteState">Web站点状态</param>
		/// <returns>Web站点状态</returns>
		public string FormatWebSiteState(int WebSiteState)
		{
			try
			{
				string getState = string.Empty;
				// Maps 1 to 7 onto the WebSiteStates names, so 2 gives "STARTED". A value of 0, or
				// any number above 7, gives "UnKnow".
				switch (WebSiteState) 
				{ 
					case (int)WebSiteStates.STARTING: getState = "STARTING";break;//继续挂起(2) 
					case (int)WebSiteStates.STARTED: getState = "STARTED";break; //运行中(正常) 
					case (int)WebSiteStates.STOPPING: getState = "STOPPING";break;//暂停中 
					case (int)WebSiteStates.STOPPED: getState = "STOPPED";break; //已暂停（停止） 
					case (int)WebSiteStates.PAUSING: getState = "PAUSING";break; //正在启动中(挂起) 
					case (int)WebSiteStates.PAUSED: getState = "PAUSED";break; //已挂起(正在开启) 
					case (int)WebSiteStates.CONTINUING: getState = "CONTINUING";break;//正在继续挂起(3) 
					default: getState = "UnKnow";break; 
				} 
				return getState; 
			}
			catch(Exception e)
			{
				throw new Exception("IISOperateBlock.AppPool.GetWebSiteState : 格式化站点状态失败!失败原因:" + e.Message);
			}
		}
		#endregion

		#region 启动、暂停、停止Web站点

		/// <summary>
		/// 启动Web站点
		/// </summary>
		/// <param name="webSiteID">站点编号</param>
		public void StartWebSite(string webSiteID)
		{
			try
			{
				//如果该站点不存在则直接退出
				if(!WebSiteExists(webSiteID))
				{
					throw new CustomException(CustomExceptionType.WebSiteNotExists);
				}

				// Starting always stops the site first, so a running site is restarted.
				// StopWebSite runs the existence check again, and its wrapped failure is wrapped
				// again here, giving a message that carries both method prefixes.
				StopWebSite(webSiteID);

				DirectoryEntry site = new DirectoryEntry("IIS://" + serverName + "/W3SVC/" + webSiteID);
				site.Invoke("Start", null);
				site.CommitChanges();
			}
			catch(Exception e)
			{
				throw new Exception("IISOperateBlock.WebSite.WebSiteOperation.StartWebSite : " + e.Message);
			}
	
		}

		/// <summary>
		/// 停止Web站点
		/// </summary>
		/// <param name="webSiteID">站点编号</param>
		public void StopWebSite(string webSiteID)
		{
			try
			{
				//如果该站点不存在则直接退出
				if(!WebSiteExists(webSiteID))
				{
					throw new CustomException(CustomExceptionType.WebSiteNotExists);
				}

				DirectoryEntry site = new DirectoryEntry("IIS://" + serverName + "/W3SVC/" + webSiteID);
				site.Invoke("Stop", null);
				site.CommitChanges();
			}
			catch(Exception e)
			{
				throw new Exception("IISOperateBlock.WebSite.WebSiteOperation.StopWebSite : " + e.Message);
			}
				
		}

		#endregion

		#region 得到所有站点数据(统一DataTable格式)

		/// <summary>
		/// 得到所有站点数据(统一DataTable格式)
		/// </summary>
		/// <returns></returns>
		public DataTable GetWebSiteList_DataTable()
		{
			try
			{
				// The table always has SiteID, SiteName and SiteState columns, even when no site
				// is found.
				DataTable dt = new DataTable();

				DataColumn myDataColumn;
				myDataColumn = new DataColumn();
				myDataColumn.ColumnName = "SiteID";
				myDataColumn.DataType = System.Type.GetType("System.Int32");
				dt.Columns.Add(myDataColumn);

				myDataColumn = new DataColumn();
				myDataColumn.ColumnName = "SiteName";
				myDataColumn.DataType = System.Type.GetType("System.String");
				dt.Columns.Add(myDataColumn);

				myDataColumn = new DataColumn();
				myDataColumn.ColumnName = "SiteState";
				myDataColumn.DataType = System.Type.GetType("System.Int32");
				dt.Columns.Add(myDataColumn);
				DirectoryEntry root = new DirectoryEntry("IIS://" + serverName + "/w3svc");
                // The empty catch ends the loop quietly on any error, so a failure at one site
                // returns only the rows gathered before it.
                try
                {
                    foreach (DirectoryEntry child in root.Children)
                    {
                        if (child.SchemaClassName == "IIsWebServer")
                        {
                            DataRow dr = dt.NewRow();
                            // int.Parse throws on a non-numeric child name, which ends the loop
                            // through the empty catch.
                            dr["SiteID"] = int.Parse(child.Name);
                            dr["SiteName"] = child.Properties["ServerComment"][0].ToString();
                            // Each row needs a separate ADSI call through GetWebSiteState to get
                            // the site's state.
                            dr["SiteState"] = GetWebSiteState(child.Name);
                            dt.Rows.Add(dr);
                        }
                    } 
                }
                catch
                { 
                }
				return dt;
			}
			catch(Exception e)
			{
				throw new Exception("IISOperateBlock.WebSite.WebSiteOperation.GetWebSiteList_DataTable : 得到所有站点失败!失败原因:" + e.Message);
			}
		}
		#endregion

		#region 添加ASPX ISAPI过滤器

        /// <summary>
        /// 添加ASPX ISAPI过滤器
        /// </summary>
        /// <param name="webSiteID">站点编号</param>
        /// <param name="theFilterName">ISAPI过滤器名</param>
        /// <param name="theFilterPath">ISAPI过滤器路径</param>
		public void AddFilter(string webSiteID, string theFilterName, string theFilterPath) 
		{
			try
			{
				//如果该站点不存在则直接退出
				if(!WebSiteExists(webSiteID))
				{
					throw new CustomException(CustomExceptionType.WebSiteNotExists);
				}

				string path;
				DirectoryEntry Filters;
				DirectoryEntry newFilter;
				DirectoryEntry thisWebSite;

				path = "IIS://" + serverName + "/w3svc/" + webSiteID + "/Filters";
				thisWebSite = new DirectoryEntry("IIS://" + serverName + "/w3svc/" + webSiteID);
				// The site's "Filters" node is used where it exists and added otherwise, and the
				// filter name is appended to the comma-separated FilterLoadOrder.
				Filters = DirectoryEntry.Exists(path) ? new DirectoryEntry(path) : thisWebSite.Children.Add("Filters", "IIsFilters");
				// Convert.ToString turns a null value into an empty string, so a newly added
				// Filters node starts with an empty load order.
				string loadOrder = Convert.ToString(Filters.Properties["FilterLoadOrder"].Value);
				// An empty order with the filter ASPX gives "ASPX", while an existing order of "A"
				// gives "A,ASPX". The name is appended even if it is already listed.
				Filters.Properties["FilterLoadOrder"][0] = loadOrder == string.Empty ? theFilterName : loadOrder + "," + theFilterName;
				// Writes the node and its new load order before the filter entry is added under
				// it.
				Filters.CommitChanges();
				newFilter = Filters.Children.Add(theFilterName, "IIsFilter");
				newFilter.Properties["FilterDescription"][0] = theFilterName;
				
				newFilter.Properties["FilterEnableCache"][0] = true;
				newFilter.Properties["FilterPath"][0] = theFilterPath;
				newFilter.Properties["FilterEnabled"][0] = true;
				newFilter.CommitChanges();
				thisWebSite.CommitChanges();
			}
			catch(Exception e)
			{
				throw new Exception("IISOperateBlock.WebSite.WebSiteOperation.AddFilter : 添加ISAPI失败!失败原因:" + e.Message);
			}
	
		}

		#endregion
	}
}
