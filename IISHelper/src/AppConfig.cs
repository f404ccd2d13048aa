/*
 * Reads seven integer settings from the application's appSettings section into private fields,
 * once, when the object is constructed. Callers then read or overwrite them through get/set
 * properties that only store and return the field. An instance keeps the values read at
 * construction and does not re-read the configuration afterward.
 */
using System;
using System.Configuration;

namespace IISHelper
{
    /// <summary>
    /// Settings are read only in the constructor. Setters do no range checks, so zero or negative
    /// values are stored unchanged.
    /// </summary>
    public class AppConfig
    {
        //获取检测时间选项
        private int _ChkTime;
        //最大重启次数
        private int _ReStartNum;
        //重启服务间隔时间
        private int _ReStartTime;
        //选择检测Web服务
        private int _ChkWeb;
        //选择检测Ftp服务
        private int _ChkFtp;
        //选择检测应用程序池
        private int _ChkApp;
        //Ping操作是否重启服务器IIS
        private int _IsReStartIIS;

        /// <summary>
        /// 初始化
        /// </summary>
        public AppConfig()
        {
            // Convert.ToInt32 turns a missing key (null) into 0, so an absent "ChkTime" yields 0
            // and "30" yields 30. A non-numeric value such as "abc" throws FormatException, which
            // escapes the constructor, and no instance is created.
            this.ChkTime = Convert.ToInt32(ConfigurationSettings.AppSettings["ChkTime"]);
            this.ReStartNum = Convert.ToInt32(ConfigurationSettings.AppSettings["ReStartNum"]);
            this.ReStartTime = Convert.ToInt32(ConfigurationSettings.AppSettings["ReStartTime"]);
            this.ChkWeb = Convert.ToInt32(ConfigurationSettings.AppSettings["ChkWeb"]);
            this.ChkFtp = Convert.ToInt32(ConfigurationSettings.AppSettings["ChkFtp"]);
            this.ChkApp = Convert.ToInt32(ConfigurationSettings.AppSettings["ChkApp"]);
            // The Chk* and IsReStartIIS options are kept as ints, not bools; what each number
            // means is decided wherever they are read.
            this.IsReStartIIS = Convert.ToInt32(ConfigurationSettings.AppSettings["IsReStartIIS"]);
        }

        /// <summary>
        /// 获取检测时间选项
        /// </summary>
        public int ChkTime
        {
            get { return _ChkTime; }
            set { _ChkTime = value; }
        }

        /// <summary>
        /// 最大重启次数
        /// </summary>
        public int ReStartNum
        {
            get { return _ReStartNum; }
            set { _ReStartNum = value; }
        }

        /// <summary>
        /// 重启服务间隔时间
        /// </summary>
        public int ReStartTime
        {
            get { return _ReStartTime; }
            set { _ReStartTime = value; }
        }

        /// <summary>
        /// 选择检测Web服务
        /// </summary>
        public int ChkWeb
        {
            get { return _ChkWeb; }
            set { _ChkWeb = value; }
        }

        /// <summary>
        /// 选择检测FTP服务
        /// </summary>
        public int ChkFtp
        {
            get { return _ChkFtp; }
            set { _ChkFtp = value; }
        }

        /// <summary>
        /// 选择检测应用程序池
        /// </summary>
        public int ChkApp
        {
            get { return _ChkApp; }
            set { _ChkApp = value; }
        }

        /// <summary>
        /// Ping操作是否重启服务器IIS
        /// </summary>
        public int IsReStartIIS
        {
            get { return _IsReStartIIS; }
            set { _IsReStartIIS = value; }
        }
    }
}
