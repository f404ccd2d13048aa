using System;
using System.Collections;
using System.DirectoryServices;

namespace IISOperate.Web
{
    /// <summary>
    /// 运作IIS的虚拟目录有关的类
    /// </summary>
    public class VirtualDirOperation
    {
        #region ==成员字段==
        //服务器名称
        private string serverName = string.Empty;
        //网站ID
        private string webSiteID = "1";
        #endregion

        #region  ==构造函数==
        /// <summary>
        /// 构造函数
        /// </summary>
        public VirtualDirOperation()
        {
            this.serverName = "localhost";
            this.webSiteID = "1";
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="webSiteID">网站ID</param>
        public VirtualDirOperation(string webSiteID)
        {
            this.serverName = "localhost";
            this.webSiteID = webSiteID;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="serverName">计算机名</param>
        /// <param name="webSiteID">网站id</param>
        public VirtualDirOperation(string serverName, string webSiteID)
        {
            // Neither value is checked; a wrong server name or site ID only shows up later, when
            // an operation first touches Children or Properties of the root entry and the bind
            // fails.
            this.serverName = serverName;
            this.webSiteID = webSiteID;
        }
        #endregion

        #region ==公开方法==
        /// <summary>
        /// 新建虚拟目录
        /// </summary>
        /// <param name="virInfo">VirtualDirInfo</param>
        public void AddVirtualDir(VirtualDirInfo virInfo)
        {
            try
            {
                // The virtual directory is named by virInfo.AppFriendlyName under this root, so a
                // name of "shop" becomes the child ROOT/shop of the site.
                DirectoryEntry entRoot = new DirectoryEntry("IIS://" + this.serverName + "/w3svc/" + this.webSiteID + "/ROOT");
                DirectoryEntry dirVir;
                // First attempt; any exception thrown while adding, setting or committing sends
                // control to the catch below, which deletes the named directory and builds it
                // again.
                try
                {
                    // Add returns a new child entry of class IIsWebVirtualDir; the property values
                    // set below are held on that entry until CommitChanges writes them.
                    dirVir = entRoot.Children.Add(virInfo.AppFriendlyName, "IIsWebVirtualDir");
                    dirVir.Invoke("AppCreate", new object[] { true });//创建应用程序，True in Separate memory space(isolated process)
                    // The [0] indexer writes the first value of each single-valued metabase
                    // property.
                    dirVir.Properties["AppFriendlyName"][0] = virInfo.AppFriendlyName;//应用程序名称
                    //修改应用程序池   
                    dirVir.Properties["AppPoolId"][0] = virInfo.AppPoolName;
                    dirVir.Properties["Path"][0] = virInfo.Path;//本地路径
                    dirVir.Properties["DefaultDoc"][0] = virInfo.DefaultDoc;//默认启动文档
                    // ScriptMaps holds many values, so the whole list is replaced by assigning
                    // Value an array; an ArrayList of two mapping strings becomes a two-element
                    // object array. A null ScriptMaps throws here and leads into the retry branch.
                    dirVir.Properties["ScriptMaps"].Value = virInfo.ScriptMaps.ToArray();//应用程序
                    dirVir.Properties["AccessScript"][0] = virInfo.AccessScript;
                    dirVir.Properties["AspEnableParentPaths"][0] = virInfo.AspEnableParentPaths;//启用父路径
                    dirVir.Properties["AspScriptTimeout"][0] = virInfo.AspScriptTimeout;
                    dirVir.Properties["AuthAnonymous"][0] = virInfo.AuthAnonymous;
                    dirVir.Properties["AnonymousUserName"][0] = virInfo.AnonymousUserName;
                    dirVir.Properties["AnonymousUserPass"][0] = virInfo.AnonymousUserPass;
                    dirVir.Properties["AspAllowSessionState"][0] = virInfo.AspAllowSessionState;
                    dirVir.Properties["EnableDirBrowsing"][0] = virInfo.EnableDirBrowsing;
                    dirVir.Properties["EnableDefaultDoc"][0] = virInfo.EnableDefaultDoc;
                    // AuthNTLM gets a fixed value instead of one from virInfo, in both attempts.
                    dirVir.Properties["AuthNTLM"][0] = 4;
                    // The child entry is committed first so the new directory and its properties
                    // are stored; the root commit follows.
                    dirVir.CommitChanges();
                    entRoot.CommitChanges();

                }
                catch
                {
                    //新建失败则删除原有虚拟目录后重新建立
                    try
                    {
                        // DeleteVirtualDir throws CustomException when no directory of this name
                        // is stored, and the catch below turns that into a plain Exception, so the
                        // retry only goes on when the name was already present.
                        DeleteVirtualDir(virInfo.AppFriendlyName);

                        //添加虚拟目录

                        dirVir = entRoot.Children.Add(virInfo.AppFriendlyName, "IIsWebVirtualDir");
                        dirVir.Invoke("AppCreate", new object[] { true });//创建应用程序，True in Separate memory space(isolated process)
                        dirVir.Properties["AppFriendlyName"][0] = virInfo.AppFriendlyName;//应用程序名称
                        dirVir.Properties["AppPoolId"][0] = virInfo.AppPoolName;
                        dirVir.Properties["Path"][0] = virInfo.Path;//本地路径
                        dirVir.Properties["DefaultDoc"][0] = virInfo.DefaultDoc;//默认启动文档
                        dirVir.Properties["ScriptMaps"].Value = virInfo.ScriptMaps.ToArray();//应用程序
                        dirVir.Properties["AccessScript"][0] = virInfo.AccessScript;
                        dirVir.Properties["AspEnableParentPaths"][0] = virInfo.AspEnableParentPaths;//启用父路径
                        dirVir.Properties["AspScriptTimeout"][0] = virInfo.AspScriptTimeout;
                        dirVir.Properties["AuthAnonymous"][0] = virInfo.AuthAnonymous;
                        dirVir.Properties["AnonymousUserName"][0] = virInfo.AnonymousUserName;
                        dirVir.Properties["AnonymousUserPass"][0] = virInfo.AnonymousUserPass;
                        dirVir.Properties["AspAllowSessionState"][0] = virInfo.AspAllowSessionState;
                        dirVir.Properties["EnableDirBrowsing"][0] = virInfo.EnableDirBrowsing;
                        dirVir.Properties["EnableDefaultDoc"][0] = virInfo.EnableDefaultDoc;
                        dirVir.Properties["AuthNTLM"][0] = 4;
                        dirVir.CommitChanges();
                        entRoot.CommitChanges();

                    }
                    catch (Exception err)
                    {
                        // Failure of the retry is reported with only the inner exception's message
                        // in the text.
                        throw new Exception("IISOperate.Web.VirtualDirOperation.AddVirtualDir:新建虚拟目录失败！失败原因：" + err.Message);
                    }
                }
            }
            catch(CustomException)
            {
                // Any CustomException reaching this level is reported to the caller as
                // VirtualDirExists.
                throw new CustomException(CustomExceptionType.VirtualDirExists);
            }
            catch(Exception err)
            {
                throw new Exception("IISOperate.Web.VirtualDirOperation.AddVirtualDir:新建虚拟目录失败！失败原因：" + err.Message);
            }
        }

        /// <summary>
        /// 更新虚拟目录
        /// 只更新那些在指定虚拟目录里需要更新的属性。
        /// 参考MSDN：子项目属性
        /// http://support.microsoft.com/default.aspx?scid=%2Fdefault.aspx%3Fscid%3Dkb%3Bzh-cn%3B824308%26product%3Diis_7.0
        /// </summary>
        /// <param name="virInfo">VirtualDirInfo 覆盖了原来的值！所以在准备Info时，务必先读取－修改后，再写入。</param>
        public void UpdateVirtualDir(VirtualDirInfo virInfo)
        {
            try
            {
                DirectoryEntry entRoot = new DirectoryEntry("IIS://" + this.serverName + "/w3svc/" + this.webSiteID + "/ROOT");
                // VirtualDirExists opens and disposes its own root entry, so the existence test
                // runs before Find on this one; the CustomException thrown here is caught below
                // and raised again as VirtualDirNotExists.
                if (this.VirtualDirExists(virInfo.AppFriendlyName) == false) //如果虚拟目录不存那么就报错
                {
                    throw new CustomException(CustomExceptionType.VirtualDirNotExists);
                }
                // Find looks up the child by both name and schema class, so a plain directory
                // entry of the same name is not matched.
                DirectoryEntry dirVir = entRoot.Children.Find(virInfo.AppFriendlyName, "IIsWebVirtualDir");
                // AppCreate3 takes the process mode, the application pool id and a flag that
                // creates the pool if it does not exist; here the mode is 0 and the pool is
                // created on demand.
                //彻底删除锁定 删除本目录,默认应用程序
                //还有，只要修改AppPool属性（包括下面的代码，不然将会报失败），就会有个Lock属性
                dirVir.Invoke("AppCreate3", new object[] { 0, virInfo.AppPoolName, true });//创建应用程序池
                // Sets AppFriendlyName through the ADSI Put method, using virInfo.AppPoolName as
                // the value; it is saved by the CommitChanges at the end together with the
                // property writes.
                dirVir.Invoke("put", new object[] { "AppFriendlyName", virInfo.AppPoolName });
                //只写需要更新的那部分指定虚拟目录的属性
                dirVir.Properties["Path"][0] = virInfo.Path;//本地路径
                // Unlike AddVirtualDir, this overload does not write AccessScript or AuthNTLM, and
                // the directory's name comes from virInfo.AppFriendlyName only as the lookup key.
                dirVir.Properties["DefaultDoc"][0] = virInfo.DefaultDoc;//默认启动文档
                // A null ScriptMaps throws NullReferenceException here, which the method reports
                // as the wrapped Exception, and nothing has been committed at that point.
                dirVir.Properties["ScriptMaps"].Value = virInfo.ScriptMaps.ToArray();//应用程序
                dirVir.Properties["AspEnableParentPaths"][0] = virInfo.AspEnableParentPaths;//启用父路径
                dirVir.Properties["AspScriptTimeout"][0] = virInfo.AspScriptTimeout;
                dirVir.Properties["AuthAnonymous"][0] = virInfo.AuthAnonymous;
                dirVir.Properties["AnonymousUserName"][0] = virInfo.AnonymousUserName;
                dirVir.Properties["AnonymousUserPass"][0] = virInfo.AnonymousUserPass;
                dirVir.Properties["AspAllowSessionState"][0] = virInfo.AspAllowSessionState;
                dirVir.Properties["EnableDirBrowsing"][0] = virInfo.EnableDirBrowsing;
                dirVir.Properties["EnableDefaultDoc"][0] = virInfo.EnableDefaultDoc;
                // One commit stores the pool change made through AppCreate3 together with every
                // property set above.
                dirVir.CommitChanges();
            }
            catch (CustomException)
            {
                throw new CustomException(CustomExceptionType.VirtualDirNotExists);
            }
            catch (Exception err)
            {
                throw new Exception("IISOperate.Web.VirtualDirOperation.UpdateVirtualDir:更新虚拟目录失败！失败原因：" + err.Message);
            }
        }

        /// <summary>
        /// 更新虚拟目录(通用)
        /// </summary>
        /// <param name="virDirName">虚拟目录名称</param>
        /// <param name="path">本地路径</param>
        /// <param name="defaultDoc">默认启动文档(1,2,3...)</param>
        /// <param name="scriptMaps">映射</param>
        public void UpdateVirtualDir(string virDirName,string path,string defaultDoc,ArrayList scriptMaps)
        {
            try
            {
                DirectoryEntry entRoot = new 
                    DirectoryEntry("IIS://" + this.serverName + "/w3svc/" + this.webSiteID + "/ROOT");
                // Same guard as the other overloads: a missing name throws CustomException, which
                // the catch maps back to VirtualDirNotExists.
                if(this.VirtualDirExists(virDirName) == false) //如果应用程序不存那么就报错
                {
                    throw new CustomException(CustomExceptionType.VirtualDirNotExists);
                }
                DirectoryEntry dirVir = entRoot.Children.Find(virDirName,"IIsWebVirtualDir");
                // Only Path, DefaultDoc and ScriptMaps change; every other stored property of the
                // directory keeps its value.
                dirVir.Properties["Path"][0] = path;//本地路径
                // DefaultDoc is one comma-separated string, as the parameter note describes,
                // stored as a single value.
                dirVir.Properties["DefaultDoc"][0] = defaultDoc;//默认启动文档
                // The caller's list replaces the stored mappings entirely rather than adding to
                // them; AddScripts is the variant that merges.
                dirVir.Properties["ScriptMaps"].Value = scriptMaps.ToArray();//应用程序
                dirVir.CommitChanges();
            }
            catch(CustomException)
            {
                throw new CustomException(CustomExceptionType.VirtualDirNotExists);
            }
            catch(Exception err)
            {
                throw new Exception("IISOperate.Web.VirtualDirOperation.UpdateVirtualDir:更新虚拟目录失败！失败原因：" + err.Message);
            }
        }

        /// <summary>
        /// 更新脚本资源的权限
        /// </summary>
        /// <param name="virDirName">虚拟目录名称</param>
        /// <param name="accessScript">
        /// true：脚本类型
        /// false：二进制类型
        /// </param>
        public void UpdateVirtualDir(string virDirName,bool accessScript)
        {
            try
            {
                DirectoryEntry entRoot = new DirectoryEntry("IIS://" + this.serverName + "/w3svc/" + this.webSiteID + "/ROOT");
                if(this.VirtualDirExists(virDirName) == false) //如果应用程序不存那么就报错
                {
                    throw new CustomException(CustomExceptionType.VirtualDirNotExists);
                }
                DirectoryEntry dirVir = entRoot.Children.Find(virDirName,"IIsWebVirtualDir");
                // Writes only the AccessScript flag; true and false select the two modes described
                // in the method's parameter note.
                dirVir.Properties["AccessScript"][0] = accessScript;
                dirVir.CommitChanges();
            }
            catch(CustomException)
            {
                throw new CustomException(CustomExceptionType.VirtualDirNotExists);
            }
            catch(Exception err)
            {
                throw new Exception("IISOperate.Web.VirtualDirOperation.UpdateVirtualDir:更新虚拟目录失败！失败原因：" + err.Message);
            }
        }

        /// <summary>
        /// 得到虚拟目录详细信息
        /// </summary> 
        /// <param name="virtualDirName">虚拟目录名称</param>
        /// <returns>VirtualDirInfo</returns>
        public VirtualDirInfo GetVirtualDirInfo(string virtualDirName)
        {		
            try
            {
                DirectoryEntry getEntRoot = new DirectoryEntry("IIS://" + this.serverName + "/w3svc/" + this.webSiteID + "/ROOT");
                if(this.VirtualDirExists(virtualDirName) == false) 
                {
                    throw new CustomException(CustomExceptionType.VirtualDirNotExists);
                }
                else
                {    
                    // A fresh VirtualDirInfo is filled only with the fields read below;
                    // AccessScript, AppPoolName and ErrorPageOf404 are not set by this method.
                    VirtualDirInfo virInfo = new VirtualDirInfo();
                    DirectoryEntry dirVir = getEntRoot.Children.Find(virtualDirName, "IIsWebVirtualDir");
                    // Each [0] read needs the property to hold a value on this entry; if it holds
                    // none, the read throws and the method reports the wrapped Exception.
                    virInfo.AppFriendlyName = dirVir.Properties["AppFriendlyName"][0].ToString();//应用程序名称
                    virInfo.Path = dirVir.Properties["Path"][0].ToString();//本地路径
                    virInfo.DefaultDoc = dirVir.Properties["DefaultDoc"][0].ToString();//默认启动文档
                    ArrayList arlScriptMaps = new ArrayList();
                    // Enumerating the property yields each stored mapping, so a directory with
                    // three mappings gives a three-item ArrayList of strings.
                    foreach(object objScriptMaps in dirVir.Properties["ScriptMaps"])
                        arlScriptMaps.Add(objScriptMaps.ToString());//应用程序
                    virInfo.ScriptMaps = arlScriptMaps;
                    // The casts unbox the stored value, so a value that is not a boxed bool or int
                    // throws InvalidCastException, which is reported as the wrapped Exception.
                    virInfo.AspEnableParentPaths = (Boolean)dirVir.Properties["AspEnableParentPaths"][0];//启用父路径
                    virInfo.AspScriptTimeout = (int)dirVir.Properties["AspScriptTimeout"][0];
                    // AuthAnonymous is read back as text and mapped to an int: the string "False"
                    // gives 0 and any other text, such as "True", gives 1.
                    virInfo.AuthAnonymous = dirVir.Properties["AuthAnonymous"][0].ToString()=="False"?0:1;
                    virInfo.AnonymousUserName = dirVir.Properties["AnonymousUserName"][0].ToString();
                    virInfo.AnonymousUserPass = dirVir.Properties["AnonymousUserPass"][0].ToString();
                    virInfo.AspAllowSessionState = (Boolean)dirVir.Properties["AspAllowSessionState"][0];
                    virInfo.EnableDirBrowsing = (Boolean)dirVir.Properties["EnableDirBrowsing"][0];
                    virInfo.EnableDefaultDoc = (Boolean)dirVir.Properties["EnableDefaultDoc"][0];
                    return virInfo;
                }
            }
            catch(CustomException)
            {
                throw new CustomException(CustomExceptionType.VirtualDirNotExists);
            }
            catch (Exception err)
            {
                throw new Exception("IISOperate.Web.VirtualDirOperation.GetVirtualDirInfo:得到虚拟目录详细信息失败！失败原因：" + err.Message);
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
                DirectoryEntry entRoot = new DirectoryEntry("IIS://" + this.serverName + "/w3svc/" + this.webSiteID + "/ROOT");
                // Arguments for the ADSI Delete method on the container, in the order it takes
                // them: the child's schema class, then its name.
                object[] oDelPara = { "IIsWebVirtualDir", virtualDirName };
                if(this.VirtualDirExists(virtualDirName) == false) //如果虚拟目录不存在则报错
                {
                    throw new CustomException(CustomExceptionType.VirtualDirNotExists);
                }
                else
                {
                    // Delete is invoked on the parent root entry, not on the child, and the root's
                    // CommitChanges then applies the removal.
                    entRoot.Invoke("Delete", oDelPara);
                    entRoot.CommitChanges();
                }
            }
            catch(CustomException)
            {
                throw new CustomException(CustomExceptionType.VirtualDirNotExists);
            }
            catch(Exception err)
            {
                throw new Exception("IISOperate.Web.VirtualDirOperation.DeleteVirtualDir:删除虚拟目录失败！失败原因：" + err.Message);
            }
        }

        #endregion
         
        #region ==私有方法==

        /// <summary>
        /// 禁用虚拟目录
        /// </summary>
        /// <param name="virtualDirName">虚拟目录名称</param> 
        private void UnPassVirtualDir(string virtualDirName)
        {
            try
            {
                DirectoryEntry entRoot = new DirectoryEntry("IIS://" + this.serverName + "/w3svc/" + this.webSiteID + "/ROOT");
                if(this.VirtualDirExists(virtualDirName) == false) //如果虚拟目录不存在则报错
                {
                    throw new CustomException(CustomExceptionType.VirtualDirNotExists);
                }
                else
                {
                    DirectoryEntry dir = entRoot.Children.Find(virtualDirName,"IIsWebVirtualDir");
                    // AppDisable is invoked on the directory entry with no arguments, and the
                    // commit that follows is made on the root entry.
                    dir.Invoke("AppDisable",new object[]{});
                    entRoot.CommitChanges();
                }
            }
            catch(CustomException)
            {
                throw new CustomException(CustomExceptionType.VirtualDirNotExists);
            }
            catch(Exception err)
            {
                throw new Exception("IISOperate.Web.VirtualDirOperation.UnPassVirtualDir:禁用虚拟目录失败！失败原因：" + err.Message);
            }
        }

        /// <summary>
        /// 启用虚拟目录
        /// </summary>
        /// <param name="virtualDirName">虚拟目录名称</param> 
        private void PassVirtualDir(string virtualDirName)
        {
            try
            {
                DirectoryEntry entRoot = new DirectoryEntry("IIS://" + this.serverName + "/w3svc/" + this.webSiteID + "/ROOT");
                if(this.VirtualDirExists(virtualDirName) == false) //如果虚拟目录不存在则报错
                {
                    throw new CustomException(CustomExceptionType.VirtualDirNotExists);
                }
                else
                {
                    DirectoryEntry dir = entRoot.Children.Find(virtualDirName,"IIsWebVirtualDir");
                    // Mirror of UnPassVirtualDir: AppEnable on the directory entry, then a commit
                    // on the root.
                    dir.Invoke("AppEnable",new object[]{});
                    entRoot.CommitChanges();
                }
            }
            catch(CustomException)
            {
                throw new CustomException(CustomExceptionType.VirtualDirNotExists);
            }
            catch(Exception err)
            {
                throw new Exception("IISOperate.Web.VirtualDirOperation.PassVirtualDir:启用虚拟目失败！失败原因：" + err.Message);		
            }
        }

        /// <summary>
        /// 得到虚拟目录的脚本列表
        /// </summary>
        /// <param name="virtualDirName">虚拟目录名称</param> 
        /// <returns>虚拟目录的脚本列表</returns>
        private ArrayList GetScriptMaps(string virtualDirName)
        {
            try
            {
                // The list is created before the existence check but is only filled when the
                // directory is found; otherwise the CustomException leaves before the return.
                ArrayList arlScriptMaps = new ArrayList();//应用程序
                DirectoryEntry entRoot = new DirectoryEntry("IIS://" + this.serverName + "/w3svc/" + this.webSiteID + "/ROOT");
                if(this.VirtualDirExists(virtualDirName) == false) //如果虚拟目录不存在则报错
                {
                    throw new CustomException(CustomExceptionType.VirtualDirNotExists);
                }
                else
                {
                    DirectoryEntry dir = entRoot.Children.Find(virtualDirName,"IIsWebVirtualDir");
                    // Each stored mapping is added as a string, in stored order.
                    foreach(object s in dir.Properties["ScriptMaps"])
                        arlScriptMaps.Add(s.ToString());
                }
                return arlScriptMaps;
            }
            catch(CustomException)
            {
                throw new CustomException(CustomExceptionType.VirtualDirNotExists);
            }
            catch(Exception err)
            {
                throw new Exception("IISOperate.Web.VirtualDirOperation.GetScriptMaps:得到虚拟目录的所有可执行脚本列表失败！失败原因：" + err.Message);
            }
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 验证虚拟目录是否已经存在
        /// </summary>
        /// <param name="virtualDirName">虚拟目的名称</param>
        /// <returns>true表示存在，false表示不存在</returns>
        public bool VirtualDirExists(string virtualDirName)
        {
            bool Exists = false;
            // The root entry is created outside the try so that its Dispose below runs whether
            // Find succeeds or throws.
            DirectoryEntry entRoot = new DirectoryEntry("IIS://" + this.serverName + "/w3svc/" + this.webSiteID + "/ROOT");
            try
            {
                // Find throws when no child of this name and class exists; the catch turns that
                // and any other exception, such as a failed bind to the server or an unknown site
                // ID, into false.
                DirectoryEntry dirSite = entRoot.Children.Find(virtualDirName,"IIsWebVirtualDir");
                // The found entry serves only as proof of existence and is disposed at once.
                dirSite.Dispose();
                Exists=true;
            }
            catch
            {			
                Exists = false;
            }
            entRoot.Dispose();
            return Exists;
        }

        /// <summary>
        /// 得到虚拟目录列表
        /// </summary>
        /// <returns>虚拟目录列表</returns>
        public ArrayList GetVirDirList()
        {
            ArrayList al = new ArrayList();
            DirectoryEntry entRoot = new DirectoryEntry("IIS://" + this.serverName + "/w3svc/" + this.webSiteID + "/ROOT");
            // Children holds only the direct children of ROOT, so nested virtual directories are
            // not listed; this method has no try block, so a failed bind reaches the caller
            // unwrapped.
            foreach(DirectoryEntry dir in entRoot.Children)
            {	
                // Only entries whose schema class is IIsWebVirtualDir are kept, by name; other
                // kinds of child entry are skipped.
                if(dir.SchemaClassName == "IIsWebVirtualDir")
                    al.Add(dir.Name);		
                // Each child is disposed after its name is read, and the list keeps only the
                // strings.
                dir.Dispose();
            }
            entRoot.Dispose();
            return al;
        }

        /// <summary>
        /// 更新虚拟目录的自定义的404错误页
        /// </summary>
        /// <param name="virInfo">VirtualDirInfo</param>
        public void UpdateVirtualDir404ErrorPage(VirtualDirInfo virInfo)
        {
            try
            {
                DirectoryEntry entRoot = new DirectoryEntry("IIS://" + this.serverName + "/w3svc/" + this.webSiteID + "/ROOT");
                if(this.VirtualDirExists(virInfo.AppFriendlyName) == false) //如果应用程序不存那么就报错
                {
                    throw new CustomException(CustomExceptionType.VirtualDirNotExists);
                }
                DirectoryEntry dirVir = entRoot.Children.Find(virInfo.AppFriendlyName,"IIsWebVirtualDir");
                // HttpErrors holds many values and this writes the value at index 26 in place; the
                // collection must already hold at least 27 values, or the indexer throws and the
                // method reports the wrapped Exception.
                dirVir.Properties["HttpErrors"][26] = virInfo.ErrorPageOf404;
                dirVir.CommitChanges();
            }
            catch(CustomException)
            {
                throw new CustomException(CustomExceptionType.VirtualDirNotExists);
            }
            catch(Exception err)
            {
                throw new Exception("IISOperate.Web.VirtualDirOperation.UpdateVirtualDir404ErrorPage:更新404错误页失败！失败原因：" + err.Message);
            }
        }

        /// <summary>
        /// 得到指定虚拟目录的默认文档及404错误页 
        /// </summary>
        /// <param name="virtualDirName">虚拟目录名称</param> 
        /// <returns>VirtualDirInfo类实例</returns>
        public VirtualDirInfo GetVirtualDirDefaultDocAndErrorPageOf404(string virtualDirName)
        {		
            try
            {
                DirectoryEntry entRoot = new DirectoryEntry("IIS://" + this.serverName + "/w3svc/" + this.webSiteID + "/ROOT");
                if(this.VirtualDirExists(virtualDirName) == false) 
                {
                    throw new CustomException(CustomExceptionType.VirtualDirNotExists);
                }

                DirectoryEntry dirVir = entRoot.Children.Find(virtualDirName, "IIsWebVirtualDir");
                VirtualDirInfo virInfo = new VirtualDirInfo();
                // Only DefaultDoc and ErrorPageOf404 are filled in the returned VirtualDirInfo.
                virInfo.DefaultDoc = dirVir.Properties["DefaultDoc"][0].ToString();//默认启动文档；
                // Reads the same HttpErrors slot that the two update methods write, so all three
                // must keep using index 26 to stay in step.
                virInfo.ErrorPageOf404 = dirVir.Properties["HttpErrors"][26].ToString();
                return virInfo;
            }
            catch(CustomException)
            {
                throw new CustomException(CustomExceptionType.VirtualDirNotExists);
            }
            catch (Exception err)
            {
                throw new Exception("IISOperate.Web.VirtualDirOperation.GetVirtualDirDefaultDocAndErrorPageOf404:得到虚拟目录默认文档及404错误页失败！失败原因：" + err.Message);
            }
        }

        /// <summary>
        /// 更新指定虚拟目录的默认文档及404错误页
        /// </summary>
        /// <param name="virInfo">VirtualDirInfo</param>
        public void UpdateVirtualDirDefaultDocAnd404ErrorPage(VirtualDirInfo virInfo)
        {
            try
            {
                DirectoryEntry entRoot = new DirectoryEntry("IIS://" + this.serverName + "/w3svc/" + this.webSiteID + "/ROOT");
                if(this.VirtualDirExists(virInfo.AppFriendlyName) == false) //如果应用程序不存那么就报错
                {
                    throw new CustomException(CustomExceptionType.VirtualDirNotExists);
                }
                DirectoryEntry dirVir = entRoot.Children.Find(virInfo.AppFriendlyName,"IIsWebVirtualDir");
                dirVir.Properties["DefaultDoc"][0] = virInfo.DefaultDoc;//默认启动文档
                // DefaultDoc and the HttpErrors slot are stored by the single commit that follows.
                dirVir.Properties["HttpErrors"][26] = virInfo.ErrorPageOf404;
                dirVir.CommitChanges();
            }
            catch(CustomException)
            {
                throw new CustomException(CustomExceptionType.VirtualDirNotExists);
            }
            catch(Exception err)
            {
                throw new Exception("IISOperate.Web.VirtualDirOperation.UpdateVirtualDirDefaultDocAnd404ErrorPage:更新默认文档和404错误页失败！失败原因：" + err.Message);
            }
        }

        /// <summary>
        /// 更改指定虚拟目录的匿名访问用户及密码
        /// </summary>
        /// <param name="virDirInfo">虚拟目录的匿名访问信息</param>
        public void UpdateAnonyUser(VirtualDirInfo virDirInfo)
        {
            try
            {
                DirectoryEntry entRoot = new DirectoryEntry("IIS://" + this.serverName + "/w3svc/" + this.webSiteID + "/ROOT");
                if(this.VirtualDirExists(virDirInfo.AppFriendlyName) == false) //如果应用程序不存那么就报错
                {
                    throw new CustomException(CustomExceptionType.VirtualDirNotExists);
                }
                DirectoryEntry dirVir = entRoot.Children.Find(virDirInfo.AppFriendlyName,"IIsWebVirtualDir");
                // Only the anonymous user name and password change; AuthAnonymous itself is left
                // as stored.
                dirVir.Properties["AnonymousUserName"][0] = virDirInfo.AnonymousUserName;
                dirVir.Properties["AnonymousUserPass"][0] = virDirInfo.AnonymousUserPass;
                dirVir.CommitChanges();				
            }
            catch(CustomException)
            {
                throw new CustomException(CustomExceptionType.VirtualDirNotExists);
            }
            catch(Exception err)
            {
                throw new Exception("IISOperate.Web.VirtualDirOperation.UpdateAnonyUser:更改指定虚拟目录的匿名访问用户及密码失败！失败原因：" + err.Message);
            }
        }

        /// <summary>
        /// 添加脚本解析
        /// </summary>
        /// <param name="scriptMaps"></param>
        /// <param name="virtualDirName"></param>
        public void AddScripts(ArrayList scriptMaps, string virtualDirName)
        {			
            try
            {
                DirectoryEntry entRoot = new DirectoryEntry("IIS://" + this.serverName + "/w3svc/" + this.webSiteID + "/ROOT");

                if(this.VirtualDirExists(virtualDirName) == false) //如果虚拟目录不存在则报错
                {
                    throw new CustomException(CustomExceptionType.VirtualDirNotExists);
                }
                else
                {
                    DirectoryEntry dir = entRoot.Children.Find(virtualDirName,"IIsWebVirtualDir");
                    ArrayList arlScriptMaps=new ArrayList();
                    // str starts empty, and the empty catch keeps it empty when ScriptMaps has no
                    // stored value (Value is then null and ToString throws), which skips the merge
                    // of existing entries.
                    string str=string.Empty;
                    try
                    {
                        str=dir.Properties["ScriptMaps"].Value.ToString();
                    }
                    catch
                    {
                    }
                    if(str!=String.Empty)
                    {
                        // PropertyValueCollection.Value is a single object when one value is
                        // stored and an object array when several are, so both shapes are
                        // flattened into arlScriptMaps.
                        Type t= dir.Properties["ScriptMaps"].Value.GetType(); 
                        // The type is tested by comparing its name as text: "System.String" means
                        // exactly one stored mapping.
                        if(t.ToString()=="System.String")
                            arlScriptMaps.Add(dir.Properties["ScriptMaps"].Value.ToString());
                        else 
                        {
                            System.Array scripts=(System.Array)dir.Properties["ScriptMaps"].Value;
                            if(scripts!=null)
                            {
                                for(int i=0;i<scripts.Length;i++)
                                {
                                    // Existing entries are copied as the stored objects, while the
                                    // new entries below are added as strings.
                                    arlScriptMaps.Add(scripts.GetValue(i));
                                }
                            }
                        }
                    }
                    // New entries are appended after the existing ones with no duplicate check, so
                    // a mapping already present is stored twice.
                    for(int i=0;i<scriptMaps.Count;i++)
                    {
                        arlScriptMaps.Add(scriptMaps[i].ToString());
                    }
                    // The merged list replaces the stored one; three stored mappings plus two new
                    // ones write an array of five.
                    dir.Properties["ScriptMaps"].Value = arlScriptMaps.ToArray();//应用程序
                    dir.CommitChanges();
                }
            }
            catch(CustomException)
            {
                throw new CustomException(CustomExceptionType.VirtualDirNotExists);
            }
            catch (Exception err)
            {
                throw new Exception("IISOperate.Web.VirtualDirOperation.AddScripts:添加脚本解析失败！失败原因：" + err.Message);
            }
        }

        /// <summary>
        /// 添加脚本解析语言
        /// </summary>
        /// <param name="scriptMaps"></param>
        /// <param name="virtualDirName"></param>
        /// <param name="appPoolName"></param>
        public void AddScripts_ForDotNetVer1(ArrayList scriptMaps, string virtualDirName, string appPoolName)
        {
            try
            {
                DirectoryEntry entRoot = new DirectoryEntry("IIS://" + this.serverName + "/w3svc/" + this.webSiteID + "/ROOT");
                if (this.VirtualDirExists(virtualDirName) == false) //如果虚拟目录不存在则报错
                {
                    throw new CustomException(CustomExceptionType.VirtualDirNotExists);
                }
                else
                {
                    DirectoryEntry dir = entRoot.Children.Find(virtualDirName, "IIsWebVirtualDir");
                    ArrayList arlScriptMaps = new ArrayList();
                    //先读取是原来的脚本映射，并剔除.net2.0的脚本映射
                    string str=string.Empty;
                    try
                    {
                        // Same probe as in AddScripts: an empty or missing ScriptMaps leaves str
                        // empty and only the caller's mappings are written.
                        str = dir.Properties["ScriptMaps"].Value.ToString();
                    }
                    catch
                    {
                    }
                    if (str != String.Empty)
                    {
                        Type t = dir.Properties["ScriptMaps"].Value.GetType();
                        if (t.ToString() == "System.String")
                            arlScriptMaps.Add(dir.Properties["ScriptMaps"].Value.ToString());
                        else
                        {
                            System.Array scripts = (System.Array)dir.Properties["ScriptMaps"].Value;
                            if (scripts != null)
                            {
                                for (int i = 0; i < scripts.Length; i++)
                                {
                                    string sr = scripts.GetValue(i).ToString();
                                    // Existing entries whose text contains the \v2.0.50727\ path
                                    // segment are dropped before the new ones are appended; three
                                    // stored entries with one such match plus two new give four.
                                    // The single-string branch above adds its one entry without
                                    // this filter.
                                    if (sr.IndexOf(@"\v2.0.50727\") == -1)
                                        arlScriptMaps.Add(sr);
                                }
                            }
                        }
                    }

                    //加入需要的脚本映射
                    for (int i = 0; i < scriptMaps.Count; i++)
                    {
                        arlScriptMaps.Add(scriptMaps[i].ToString());
                    }
                    dir.Properties["ScriptMaps"].Value = arlScriptMaps.ToArray();//应用程序

                    //彻底删除锁定 删除本目录,默认应用程序
                    //还有，只要修改AppPool属性（包括下面的代码，不然将会报失败），就会有个Lock属性
                    dir.Invoke("AppCreate3", new object[] { 0, appPoolName, true });//创建应用程序池
                    // As in UpdateVirtualDir, Put sets AppFriendlyName to the pool name; the
                    // single CommitChanges below stores it together with the new ScriptMaps.
                    dir.Invoke("put", new object[] { "AppFriendlyName", appPoolName });
                    dir.CommitChanges();
                }
            }
            catch (CustomException)
            {
                throw new CustomException(CustomExceptionType.VirtualDirNotExists);
            }
            catch (Exception err)
            {
                throw new Exception("IISOperate.Web.VirtualDirOperation.AddScripts_ForDotNetVer1:添加脚本解析失败！失败原因：" + err.Message);
            }
        }

        /// <summary>
        /// 添加脚本解析语言
        /// </summary>
        /// <param name="scriptMaps"></param>
        /// <param name="virtualDirName"></param>
        public void AddScripts_ForDotNetVer2(ArrayList scriptMaps, string virtualDirName, string appPoolName)
        {
            try
            {
                DirectoryEntry entRoot = new DirectoryEntry("IIS://" + this.serverName + "/w3svc/" + this.webSiteID + "/ROOT");
                if (this.VirtualDirExists(virtualDirName) == false) //如果虚拟目录不存在则报错
                {
                    throw new CustomException(CustomExceptionType.VirtualDirNotExists);
                }
                else
                {
                    DirectoryEntry dir = entRoot.Children.Find(virtualDirName, "IIsWebVirtualDir");
                    ArrayList arlScriptMaps = new ArrayList();
                    ////先读取是原来的脚本映射，并剔除.net1.1的脚本映射
                    string str=string.Empty;
                    try
                    {
                        str = dir.Properties["ScriptMaps"].Value.ToString();
                    }
                    catch
                    {
                    }
                    if (str != String.Empty)
                    {
                        Type t = dir.Properties["ScriptMaps"].Value.GetType();
                        if (t.ToString() == "System.String")
                            arlScriptMaps.Add(dir.Properties["ScriptMaps"].Value.ToString());
                        else
                        {
                            System.Array scripts = (System.Array)dir.Properties["ScriptMaps"].Value;
                            if (scripts != null)
                            {
                                for (int i = 0; i < scripts.Length; i++)
                                {
                                    string sr = scripts.GetValue(i).ToString();
                                    // Same filtering as AddScripts_ForDotNetVer1 but with the
                                    // \v1.1.4322\ path segment: stored entries containing it are
                                    // dropped, all others are kept ahead of the new mappings.
                                    if (sr.IndexOf(@"\v1.1.4322\") == -1)
                                        arlScriptMaps.Add(sr);
                                }
                            }
                        }
                    }

                    //加入需要的脚本映射
                    for (int i = 0; i < scriptMaps.Count; i++)
                    {
                        arlScriptMaps.Add(scriptMaps[i].ToString());
                    }
                    dir.Properties["ScriptMaps"].Value = arlScriptMaps.ToArray();//应用程序

                    //彻底删除锁定 删除本目录,默认应用程序
                    //还有，只要修改AppPool属性（包括下面的代码，不然将会报失败），就会有个Lock属性
                    dir.Invoke("AppCreate3", new object[] { 0, appPoolName, true });//创建应用程序池
                    // Put sets AppFriendlyName to appPoolName, and the commit below saves it
                    // together with the merged ScriptMaps.
                    dir.Invoke("put", new object[] { "AppFriendlyName", appPoolName });
                    dir.CommitChanges();
                }
            }
            catch (CustomException)
            {
                throw new CustomException(CustomExceptionType.VirtualDirNotExists);
            }
            catch (Exception err)
            {
                throw new Exception("IISOperate.Web.VirtualDirOperation.AddScripts_ForDotNetVer2:添加脚本解析失败！失败原因：" + err.Message);
            }
        }

        /// <summary>
        /// 更新页面重定向
        /// </summary>
        /// <param name="virtualDirName">虚拟目录名称</param>
        /// <param name="httpRedirectUrl">指向的http://url</param>
        public void UpdateHttpRedirect(string virtualDirName,string httpRedirectUrl)
        {
            try
            {
                DirectoryEntry entRoot = new 
                    DirectoryEntry("IIS://" + this.serverName + "/w3svc/" + this.webSiteID + "/ROOT");
                if(this.VirtualDirExists(virtualDirName) == false) //不存在则报错
                {
                    throw new CustomException(CustomExceptionType.VirtualDirNotExists);
                }
                DirectoryEntry dirVir = entRoot.Children.Find(virtualDirName,"IIsWebVirtualDir");
                // Trim is used only for the test, so a non-blank URL is stored untrimmed; a URL u
                // is written as "u,EXACT_DESTINATION". A null httpRedirectUrl throws here and is
                // reported as the wrapped Exception.
                if(httpRedirectUrl.Trim()!=String.Empty)
                {
                    dirVir.Properties["HttpRedirect"][0]=httpRedirectUrl+",EXACT_DESTINATION";
                }
                else
                {
                    // A blank or whitespace-only URL clears every value of HttpRedirect on this
                    // entry instead of writing an empty string.
                    dirVir.Properties["HttpRedirect"].Clear();
                }
                dirVir.CommitChanges();
            }
            catch(CustomException)
            {
                throw new CustomException(CustomExceptionType.VirtualDirNotExists);
            }
            catch(Exception err)
            {
                throw new Exception("IISOperate.Web.VirtualDirOperation.UpdateHttpRedirect:更新虚拟目录的指向失败！失败原因：" + err.Message);
            }
        }

        #endregion
    }
}
