using System;
using System.Data;
using System.DirectoryServices;

namespace IISOperate.AppPool
{
	/// <summary>
	/// 应用程序池操作类
	/// 实现新建、修改、删除、启动、停止、应用程序池
	/// </summary>
	public class AppPoolOperation
	{
		//服务器的名称:默认为localhost
		private string serverName = string.Empty;

		//网站的标识:默认为1
		private string webSiteID= "1";
		
		/// <summary>
		/// 默认构造函数:serverName:("localhost")、webSiteID:("1")
		/// </summary>
		public AppPoolOperation()
		{
			serverName = "localhost";
			webSiteID = "1";
		}
		
		/// <summary>
		/// AppPoolOperation的重载构造函数
		/// </summary>
		/// <param name="serverName">服务器的名称</param>
		/// <param name="webSiteID">网站的标识</param>
		public AppPoolOperation(string serverName,string webSiteID)
		{
			// serverName is pasted unchecked into every ADSI path, so it may be a host name or an
			// address.
			this.serverName = serverName;
			this.webSiteID = webSiteID;
		}

		/// <summary>
		/// 新建应用程序池
		/// </summary>
		/// <param name="poolInfo">应用程序池结构体,用于表示一个应用程序池</param>
		public void AddAppPool(AppPoolInfo poolInfo)
		{
			try
			{
				//应用程序池所在的调用路径
				DirectoryEntry appPool = new DirectoryEntry("IIS://" + serverName + "/w3svc/AppPools");
				
				//成功的进入应用程序池
				if (AppPoolExists(poolInfo.PoolName))
				{
					// Checked before Children.Add so that a duplicate name is reported as
					// AppPoolExists rather than as an ADSI error from Add.
					throw new CustomException(CustomExceptionType.AppPoolExists);
				}
				
				//建立应用程序池
				DirectoryEntry newpool = appPool.Children.Add(poolInfo.PoolName, "IIsApplicationPool");
				newpool.Properties["AppPoolIdentityType"][0] = 2; 
				// Both the new pool and its parent container are committed, since DirectoryEntry
				// holds property changes in its cache until CommitChanges runs.
				newpool.CommitChanges();	
				appPool.CommitChanges();	
			}
			catch(CustomException)
			{
				// Inside the try only the exists check throws CustomException, so it comes back
				// out as AppPoolExists; every other failure falls to the next handler and is
				// wrapped with its inner message.
				throw new CustomException(CustomExceptionType.AppPoolExists);
			}
			catch(Exception error)
			{
				throw new Exception("IISOperate.Web.AppPoolOperation.AddAppPool:新建应用程序池失败！" +
					"失败原因：" + error.Message);
			}			
		}

		/// <summary>
		/// 控制应用程序池(启动、停止、回收)
		/// </summary>
		/// <param name="poolInfo">应用程序池结构体，用于表示一个应用程序池</param>
		public void ControlAppPool(AppPoolInfo poolInfo,AppControlType appControlType)
		{
			try
			{
				//应用程序池所在的调用路径
				DirectoryEntry newpools = new DirectoryEntry("IIS://" + serverName + "/w3svc/AppPools");
				

				//成功的进入应用程序池
				if (!AppPoolExists(poolInfo.PoolName))
				{
					throw new CustomException(CustomExceptionType.AppPoolNotExists);
				}
				
				DirectoryEntry newpool = newpools.Children.Find(poolInfo.PoolName, "IIsApplicationPool");
				
				// The enum value's name, taken through ToString, becomes the ADSI method invoked
				// on the pool, so each member name must match a method the pool entry supports.
				newpool.Invoke(appControlType.ToString(),null);
				newpool.CommitChanges();
				newpools.CommitChanges();
			}
			catch(CustomException)
			{
				// Only the not-exists check throws CustomException here, so it is rethrown as
				// AppPoolNotExists; ADSI failures from Find or Invoke go to the wrapper below.
				throw new CustomException(CustomExceptionType.AppPoolNotExists);
			}
			catch(Exception error)
			{
				throw new Exception("IISOperate.Web.AppPoolOperation.ControlAppPool:操作应用程序池失败！" +
					"失败原因：" + error.Message);
			}
		}

		/// <summary>
		/// 控制应用程序池(启动、停止、回收)
		/// </summary>
		/// <param name="appName">应用程序池的名称</param>
		public void ControlAppPool(string appName,AppControlType appControlType)
		{
			try
			{
				//应用程序池所在的调用路径
				DirectoryEntry newpools = new DirectoryEntry("IIS://" + serverName + "/w3svc/AppPools");
				

				//成功的进入应用程序池
				if (!AppPoolExists(appName))
				{
					throw new CustomException(CustomExceptionType.AppPoolNotExists);
				}
				
				DirectoryEntry newpool = newpools.Children.Find(appName, "IIsApplicationPool");
				
				// Same steps as the AppPoolInfo overload, but the name is used as given, without
				// the non-empty check that AppPoolInfo's setter applies.
				newpool.Invoke(appControlType.ToString(),null);
				newpool.CommitChanges();
				newpools.CommitChanges();
			}
			catch(CustomException)
			{
				throw new CustomException(CustomExceptionType.AppPoolNotExists);
			}
			catch(Exception error)
			{
				throw new Exception("IISOperate.Web.AppPoolOperation.ControlAppPool:操作应用程序池失败！" +
					"失败原因：" + error.Message);
			}
		}

		/// <summary>
		/// 删除应用程序池
		/// </summary>
		/// <param name="appPoolName">应用程序池的名称</param>
		public void DeleteAppPool(string appPoolName)
		{
			try
			{
				//应用程序池所在的调用路径
				DirectoryEntry appPool = new DirectoryEntry("IIS://" + serverName +"/w3svc/AppPools");

				if (!AppPoolExists(appPoolName))
				{
					throw new CustomException(CustomExceptionType.AppPoolNotExists);
				}

				appPool.Children.Find(appPoolName,"IIsApplicationPool");
			
				//删除该应用程序池
				object[] apppool = new object[2];
				apppool[0] = "IIsApplicationPool";
				apppool[1] = appPoolName;			
				// Deletion is an ADSI Delete call on the container, passing the child's class and
				// name in the array built above, rather than a removal through Children.
				appPool.Invoke("Delete",apppool);
			}
			catch(CustomException)
			{
				throw new CustomException(CustomExceptionType.AppPoolNotExists);
			}
			catch(Exception error)
			{
				throw new Exception("IISOperate.Web.AppPoolOperation.DeleteAppPool:删除应用程序池失败！" +
					"失败原因：" + error.Message);
			}
		}

		/// <summary>
		/// 判断应用程序池是否存在
		/// </summary>
		/// <param name="appPoolName">应用程序池的名称</param>
		/// <returns></returns>
		public bool AppPoolExists(string appPoolName)
		{
			bool flag = false;
			DirectoryEntry appPool = new DirectoryEntry("IIS://" + serverName + "/w3svc/AppPools");
			
			try
			{
				// Find throws when no IIsApplicationPool of that name exists; the catch below
				// turns that, and any other failure such as an unreachable server, into false.
				DirectoryEntry AppPoolEntry = appPool.Children.Find(appPoolName,"IIsApplicationPool");
				AppPoolEntry.Dispose();
				flag = true;
			}
			catch
			{
				flag = false;
			}
			appPool.Dispose();
			return flag;
		}

		/// <summary>
		/// 获得应用程序池列表
		/// </summary>
		/// <returns></returns>
		public DataTable GetAppPoolList_DataTable()
		{
			try
			{
				DataTable AppPoolTable = new DataTable() ;
				DataColumn AppPoolColumn ;     

				AppPoolColumn = new DataColumn();
				AppPoolColumn.ColumnName = "AppPoolName" ;
				// The table has two columns, AppPoolName as a string and AppPoolState as Int32,
				// with one row for each pool.
				AppPoolColumn.DataType = System.Type.GetType("System.String");
				AppPoolTable.Columns.Add(AppPoolColumn);

				AppPoolColumn = new DataColumn();
				AppPoolColumn.ColumnName = "AppPoolState" ;
				AppPoolColumn.DataType = System.Type.GetType("System.Int32");
				AppPoolTable.Columns.Add(AppPoolColumn);

				DirectoryEntry AppPools = new DirectoryEntry("IIS://" + serverName + "/W3SVC/AppPools");
				foreach (DirectoryEntry child in AppPools.Children) 
				{
					if (child.SchemaClassName == "IIsApplicationPool")
					{
						DataRow dataRow = AppPoolTable.NewRow();        
						dataRow["AppPoolName"] = child.Name ;
						// Each pool costs one extra ADSI bind through GetAppPoolState; if any
						// state read fails, the whole call throws and no partial table is
						// returned.
						dataRow["AppPoolState"] = GetAppPoolState(child.Name);
						AppPoolTable.Rows.Add (dataRow) ; 
					}
				}
				return AppPoolTable;
			}
			catch (Exception ex)
			{
				throw  new Exception("IISOperateBlock.AppPool.GetAppPoolList_DataTable : 得到所有池失败!失败原因:"+ex.Message);
			}		
		}

		/// <summary>
		/// 获得应用程序池列表
		/// </summary>
		/// <returns></returns>
		public string GetAppPoolList()
		{
			try
			{
				string AppPoolList=string.Empty;
				DirectoryEntry AppPools = new DirectoryEntry("IIS://" + serverName + "/W3SVC/AppPools");
				foreach (DirectoryEntry child in AppPools.Children) 
				{
					if (child.SchemaClassName == "IIsApplicationPool")
					{
						AppPoolList +=child.Name + ",";
					}
				}
				if (AppPoolList.Length > 0)
				{
					// Names are joined with commas and the trailing comma is dropped, so pools A
					// and B give "A,B," and then "A,B"; with no pools the result is an empty
					// string.
					AppPoolList = AppPoolList.Remove(AppPoolList.Length - 1, 1);
				}
				return AppPoolList;
			}
			catch (Exception ex)
			{
				throw  new Exception("IISOperateBlock.AppPool.GetAppPoolList : 得到所有池失败!失败原因:"+ex.Message);
			}	
		}

		/// <summary>
		/// 获得应用程序池状态(1:启动,2:停止,4:回收)
		/// </summary>
		/// <param name="AppPoolName"></param>
		/// <returns></returns>
		public int GetAppPoolState(string AppPoolName)
		{
			try
			{
				using(DirectoryEntry AppPools = new DirectoryEntry("IIS://" + serverName + "/W3SVC/AppPools/" + AppPoolName))
				{
					// The pool is bound directly by its path and AppPoolState is read through ADSI
					// Get; if the pool is missing or the value is not an int, the failure is
					// wrapped below.
					return (int)AppPools.Invoke("Get", new Object[] { "AppPoolState" });
				}
			}
			catch (Exception ex)
			{
				throw  new Exception("IISOperateBlock.AppPool.GetAppPoolState : 得到所有池失败!失败原因:"+ex.Message);
			}	
		}
	}
}
