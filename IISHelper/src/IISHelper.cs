/*
 * Lists IIS web sites, FTP sites and application pools in three read-only grids, offers buttons to
 * stop, start and restart IIS, and can run as a guard that restarts whatever has stopped.
 * chkRunStart switches the guard: it copies the option controls into appConfig and starts a
 * Windows Forms timer whose ticks call chkStart on the window's thread. Each tick refreshes the
 * grids and, if no earlier pass is still running, runs chkIISStates on a new thread, which checks
 * pools, then web sites, then FTP sites as the flags allow, retries the stopped ones and may
 * restart IIS. appConfig and the site and pool operation objects are used from both threads, and
 * the check thread reports its progress through SetStateText. A tray icon and its menu show, hide
 * or exit the window, and minimizing the window hides it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Threading;

using IISOperate;
using IISOperate.Web;
using IISOperate.AppPool;
using IISOperate.Ftp;

namespace IISHelper
{
	/// <summary>
	/// IIS守护程序主窗体。
	/// </summary>
	public class IISHelper : System.Windows.Forms.Form
	{
		/// <summary>
		/// This thread runs one pass of chkIISStates at a time, and is replaced only after it has
		/// stopped or been aborted.
		/// </summary>
		private Thread chkRunning;
		/// <summary>
		/// Holds the guard settings. SetAppConfig copies it into the controls on load,
		/// ReadAppConfig overwrites it from the controls on every click of the run button, and
		/// chkIISStates reads its flags and retry values.
		/// </summary>
		private AppConfig appConfig  = new AppConfig();

		/// <summary>
		/// These objects are used by ReadSiteStates on the window's thread and by chkIISStates on
		/// the check thread, so both threads query IIS through the same instances.
		/// </summary>
		AppPoolOperation  app = new AppPoolOperation();
		WebSiteOperation  web = new WebSiteOperation();
		FtpServerOperation ftp = new FtpServerOperation();
		IISOperate.Ftp.VirtualDirOperation ftpVir = new IISOperate.Ftp.VirtualDirOperation();

		private System.Windows.Forms.DataGrid dgWeb;
		private System.Windows.Forms.Label lblIISStates;
		private System.Windows.Forms.GroupBox gbOpr;
		private System.Windows.Forms.Button btnReBind;
		private System.Windows.Forms.Button btnCHKRun;
		private System.Windows.Forms.Button btnReStartIIS;
		private System.Windows.Forms.Button btnStartIIS;
		private System.Windows.Forms.Button btnStopIIS;
		private System.Windows.Forms.DataGrid dgFtp;
		private System.Windows.Forms.DataGrid dgApp;
		private System.Windows.Forms.GroupBox gbAction;
		private System.Windows.Forms.Label lblIISReStartNum;
		private System.Windows.Forms.NumericUpDown numReStart;
		private System.Windows.Forms.CheckBox ckbAppPool;
		private System.Windows.Forms.CheckBox ckbFtpSite;
		private System.Windows.Forms.Label lblIISReStartNumDesc;
		private System.Windows.Forms.Label lblIISReStartTimeDesc;
		private System.Windows.Forms.Label lblIISReStartTime;
		private System.Windows.Forms.Label lblIISChkTimeDesc;
		private System.Windows.Forms.Label lblIISChkTime;
		private System.Windows.Forms.NumericUpDown numReStartTime;
		private System.Windows.Forms.NumericUpDown numChkTime;
		private System.Windows.Forms.CheckBox ckbWebSite;
		private System.Windows.Forms.CheckBox ckbReStartIIS;
		/// <summary>
		/// The single status panel is the only progress display. Each new text replaces the last
		/// one, so only the latest step of a check is visible.
		/// </summary>
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.StatusBarPanel statusBarPanel;
		/// <summary>
		/// The designer's timer is never started, so Enabled is false at first and the first click
		/// of the run button starts the guard. Its Enabled flag is what chkRunStart tests to choose
		/// between starting and stopping.
		/// </summary>
		private System.Windows.Forms.Timer timerMain;
		private System.Windows.Forms.ContextMenu menu_Notify;
		private System.Windows.Forms.NotifyIcon notifyIcon;
		private System.Windows.Forms.MenuItem menuItem_Show;
		private System.Windows.Forms.MenuItem menuItem_Hide;
		private System.Windows.Forms.MenuItem menuItem_Exit;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Only the controls are built here. The settings and site lists are filled in later, by
		/// the Load handler.
		/// </summary>
		public IISHelper()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns the designer-created timer and the tray icon, so disposing it also
			// removes the icon from the notification area.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(IISHelper));
			this.dgWeb = new System.Windows.Forms.DataGrid();
			this.lblIISStates = new System.Windows.Forms.Label();
			this.gbOpr = new System.Windows.Forms.GroupBox();
			this.btnReBind = new System.Windows.Forms.Button();
			this.btnCHKRun = new System.Windows.Forms.Button();
			this.btnReStartIIS = new System.Windows.Forms.Button();
			this.btnStartIIS = new System.Windows.Forms.Button();
			this.btnStopIIS = new System.Windows.Forms.Button();
			this.dgFtp = new System.Windows.Forms.DataGrid();
			this.dgApp = new System.Windows.Forms.DataGrid();
			this.gbAction = new System.Windows.Forms.GroupBox();
			this.lblIISReStartNum = new System.Windows.Forms.Label();
			this.numReStart = new System.Windows.Forms.NumericUpDown();
			this.ckbAppPool = new System.Windows.Forms.CheckBox();
			this.ckbFtpSite = new System.Windows.Forms.CheckBox();
			this.lblIISReStartNumDesc = new System.Windows.Forms.Label();
			this.lblIISReStartTimeDesc = new System.Windows.Forms.Label();
			this.lblIISReStartTime = new System.Windows.Forms.Label();
			this.lblIISChkTimeDesc = new System.Windows.Forms.Label();
			this.lblIISChkTime = new System.Windows.Forms.Label();
			this.numReStartTime = new System.Windows.Forms.NumericUpDown();
			this.numChkTime = new System.Windows.Forms.NumericUpDown();
			this.ckbWebSite = new System.Windows.Forms.CheckBox();
			this.ckbReStartIIS = new System.Windows.Forms.CheckBox();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.statusBarPanel = new System.Windows.Forms.StatusBarPanel();
			this.timerMain = new System.Windows.Forms.Timer(this.components);
			this.menu_Notify = new System.Windows.Forms.ContextMenu();
			this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.menuItem_Show = new System.Windows.Forms.MenuItem();
			this.menuItem_Hide = new System.Windows.Forms.MenuItem();
			this.menuItem_Exit = new System.Windows.Forms.MenuItem();
			((System.ComponentModel.ISupportInitialize)(this.dgWeb)).BeginInit();
			this.gbOpr.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgFtp)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgApp)).BeginInit();
			this.gbAction.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numReStart)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numReStartTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numChkTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel)).BeginInit();
			this.SuspendLayout();
			// 
			// dgWeb
			// 
			this.dgWeb.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.dgWeb.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgWeb.CaptionText = "Web站点列表";
			this.dgWeb.DataMember = "";
			this.dgWeb.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgWeb.Location = new System.Drawing.Point(16, 8);
			this.dgWeb.Name = "dgWeb";
			this.dgWeb.PreferredColumnWidth = 83;
			this.dgWeb.ReadOnly = true;
			this.dgWeb.RowHeadersVisible = false;
			this.dgWeb.Size = new System.Drawing.Size(272, 152);
			this.dgWeb.TabIndex = 24;
			// 
			// lblIISStates
			// 
			this.lblIISStates.Location = new System.Drawing.Point(24, 168);
			this.lblIISStates.Name = "lblIISStates";
			this.lblIISStates.Size = new System.Drawing.Size(602, 15);
			this.lblIISStates.TabIndex = 27;
			this.lblIISStates.Text = "状态说明：Starting=1 , Started=2 , Stopping=3 , Stopped=4 , Pausing=5 , Paused=6 ," +
				" Continuing=7 ";
			// 
			// gbOpr
			// 
			this.gbOpr.Controls.Add(this.btnReBind);
			this.gbOpr.Controls.Add(this.btnCHKRun);
			this.gbOpr.Controls.Add(this.btnReStartIIS);
			this.gbOpr.Controls.Add(this.btnStartIIS);
			this.gbOpr.Controls.Add(this.btnStopIIS);
			this.gbOpr.Location = new System.Drawing.Point(16, 320);
			this.gbOpr.Name = "gbOpr";
			this.gbOpr.Size = new System.Drawing.Size(720, 67);
			this.gbOpr.TabIndex = 26;
			this.gbOpr.TabStop = false;
			this.gbOpr.Text = "操 作";
			// 
			// btnReBind
			// 
			this.btnReBind.Location = new System.Drawing.Point(323, 28);
			this.btnReBind.Name = "btnReBind";
			this.btnReBind.TabIndex = 15;
			this.btnReBind.Text = "刷新";
			this.btnReBind.Click += new System.EventHandler(this.btnReBind_Click);
			// 
			// btnCHKRun
			// 
			this.btnCHKRun.Location = new System.Drawing.Point(507, 28);
			this.btnCHKRun.Name = "btnCHKRun";
			this.btnCHKRun.Size = new System.Drawing.Size(183, 24);
			this.btnCHKRun.TabIndex = 14;
			this.btnCHKRun.Text = "开始执行";
			this.btnCHKRun.Click += new System.EventHandler(this.chkRunStart);
			// 
			// btnReStartIIS
			// 
			this.btnReStartIIS.Location = new System.Drawing.Point(120, 28);
			this.btnReStartIIS.Name = "btnReStartIIS";
			this.btnReStartIIS.TabIndex = 10;
			this.btnReStartIIS.Text = "重启IIS";
			this.btnReStartIIS.Click += new System.EventHandler(this.btnReStartIIS_Click);
			// 
			// btnStartIIS
			// 
			this.btnStartIIS.Location = new System.Drawing.Point(220, 28);
			this.btnStartIIS.Name = "btnStartIIS";
			this.btnStartIIS.TabIndex = 9;
			this.btnStartIIS.Text = "启动IIS";
			this.btnStartIIS.Click += new System.EventHandler(this.btnStartIIS_Click);
			// 
			// btnStopIIS
			// 
			this.btnStopIIS.Location = new System.Drawing.Point(19, 28);
			this.btnStopIIS.Name = "btnStopIIS";
			this.btnStopIIS.TabIndex = 8;
			this.btnStopIIS.Text = "停止IIS";
			this.btnStopIIS.Click += new System.EventHandler(this.btnStopIIS_Click);
			// 
			// dgFtp
			// 
			this.dgFtp.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.dgFtp.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgFtp.CaptionText = "Ftp站点列表";
			this.dgFtp.DataMember = "";
			this.dgFtp.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgFtp.Location = new System.Drawing.Point(296, 8);
			this.dgFtp.Name = "dgFtp";
			this.dgFtp.PreferredColumnWidth = 83;
			this.dgFtp.ReadOnly = true;
			this.dgFtp.RowHeadersVisible = false;
			this.dgFtp.Size = new System.Drawing.Size(255, 153);
			this.dgFtp.TabIndex = 23;
			// 
			// dgApp
			// 
			this.dgApp.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.dgApp.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgApp.CaptionText = "应用程序池列表";
			this.dgApp.DataMember = "";
			this.dgApp.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgApp.Location = new System.Drawing.Point(560, 8);
			this.dgApp.Name = "dgApp";
			this.dgApp.PreferredColumnWidth = 78;
			this.dgApp.ReadOnly = true;
			this.dgApp.RowHeadersVisible = false;
			this.dgApp.Size = new System.Drawing.Size(175, 151);
			this.dgApp.TabIndex = 22;
			// 
			// gbAction
			// 
			this.gbAction.Controls.Add(this.lblIISReStartNum);
			this.gbAction.Controls.Add(this.numReStart);
			this.gbAction.Controls.Add(this.ckbAppPool);
			this.gbAction.Controls.Add(this.ckbFtpSite);
			this.gbAction.Controls.Add(this.lblIISReStartNumDesc);
			this.gbAction.Controls.Add(this.lblIISReStartTimeDesc);
			this.gbAction.Controls.Add(this.lblIISReStartTime);
			this.gbAction.Controls.Add(this.lblIISChkTimeDesc);
			this.gbAction.Controls.Add(this.lblIISChkTime);
			this.gbAction.Controls.Add(this.numReStartTime);
			this.gbAction.Controls.Add(this.numChkTime);
			this.gbAction.Controls.Add(this.ckbWebSite);
			this.gbAction.Controls.Add(this.ckbReStartIIS);
			this.gbAction.Location = new System.Drawing.Point(16, 192);
			this.gbAction.Name = "gbAction";
			this.gbAction.Size = new System.Drawing.Size(720, 118);
			this.gbAction.TabIndex = 25;
			this.gbAction.TabStop = false;
			this.gbAction.Text = "选 项";
			// 
			// lblIISReStartNum
			// 
			this.lblIISReStartNum.Location = new System.Drawing.Point(11, 54);
			this.lblIISReStartNum.Name = "lblIISReStartNum";
			this.lblIISReStartNum.Size = new System.Drawing.Size(68, 20);
			this.lblIISReStartNum.TabIndex = 31;
			this.lblIISReStartNum.Text = "重启次数：";
			this.lblIISReStartNum.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// numReStart
			// 
			this.numReStart.Location = new System.Drawing.Point(84, 54);
			this.numReStart.Name = "numReStart";
			this.numReStart.Size = new System.Drawing.Size(60, 21);
			this.numReStart.TabIndex = 30;
			this.numReStart.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.numReStart.Value = new System.Decimal(new int[] {
																	 1,
																	 0,
																	 0,
																	 0});
			// 
			// ckbAppPool
			// 
			this.ckbAppPool.Location = new System.Drawing.Point(639, 18);
			this.ckbAppPool.Name = "ckbAppPool";
			this.ckbAppPool.Size = new System.Drawing.Size(70, 24);
			this.ckbAppPool.TabIndex = 29;
			this.ckbAppPool.Text = " 检测池";
			// 
			// ckbFtpSite
			// 
			this.ckbFtpSite.Location = new System.Drawing.Point(474, 18);
			this.ckbFtpSite.Name = "ckbFtpSite";
			this.ckbFtpSite.Size = new System.Drawing.Size(75, 24);
			this.ckbFtpSite.TabIndex = 28;
			this.ckbFtpSite.Text = " 检测FTP";
			// 
			// lblIISReStartNumDesc
			// 
			this.lblIISReStartNumDesc.Location = new System.Drawing.Point(154, 53);
			this.lblIISReStartNumDesc.Name = "lblIISReStartNumDesc";
			this.lblIISReStartNumDesc.Size = new System.Drawing.Size(255, 20);
			this.lblIISReStartNumDesc.TabIndex = 25;
			this.lblIISReStartNumDesc.Text = "次，当站点或池停止时，进行重启操作的次数";
			this.lblIISReStartNumDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblIISReStartTimeDesc
			// 
			this.lblIISReStartTimeDesc.Location = new System.Drawing.Point(154, 88);
			this.lblIISReStartTimeDesc.Name = "lblIISReStartTimeDesc";
			this.lblIISReStartTimeDesc.Size = new System.Drawing.Size(315, 23);
			this.lblIISReStartTimeDesc.TabIndex = 24;
			this.lblIISReStartTimeDesc.Text = "秒，当第一次启动站点或池失败后每隔多长时间再次重启";
			this.lblIISReStartTimeDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblIISReStartTime
			// 
			this.lblIISReStartTime.Location = new System.Drawing.Point(9, 88);
			this.lblIISReStartTime.Name = "lblIISReStartTime";
			this.lblIISReStartTime.Size = new System.Drawing.Size(70, 23);
			this.lblIISReStartTime.TabIndex = 23;
			this.lblIISReStartTime.Text = "重启间隔：";
			this.lblIISReStartTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblIISChkTimeDesc
			// 
			this.lblIISChkTimeDesc.Location = new System.Drawing.Point(154, 18);
			this.lblIISChkTimeDesc.Name = "lblIISChkTimeDesc";
			this.lblIISChkTimeDesc.Size = new System.Drawing.Size(295, 23);
			this.lblIISChkTimeDesc.TabIndex = 22;
			this.lblIISChkTimeDesc.Text = "分，每过多长时间检测一次IIS各站点和池的运行状态";
			this.lblIISChkTimeDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblIISChkTime
			// 
			this.lblIISChkTime.Location = new System.Drawing.Point(9, 18);
			this.lblIISChkTime.Name = "lblIISChkTime";
			this.lblIISChkTime.Size = new System.Drawing.Size(70, 23);
			this.lblIISChkTime.TabIndex = 21;
			this.lblIISChkTime.Text = "检测时间：";
			this.lblIISChkTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// numReStartTime
			// 
			this.numReStartTime.Location = new System.Drawing.Point(84, 88);
			this.numReStartTime.Maximum = new System.Decimal(new int[] {
																		   100000000,
																		   0,
																		   0,
																		   0});
			this.numReStartTime.Name = "numReStartTime";
			this.numReStartTime.Size = new System.Drawing.Size(60, 21);
			this.numReStartTime.TabIndex = 20;
			this.numReStartTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.numReStartTime.Value = new System.Decimal(new int[] {
																		 15,
																		 0,
																		 0,
																		 0});
			// 
			// numChkTime
			// 
			this.numChkTime.Location = new System.Drawing.Point(84, 18);
			this.numChkTime.Maximum = new System.Decimal(new int[] {
																	   35791,
																	   0,
																	   0,
																	   0});
			this.numChkTime.Minimum = new System.Decimal(new int[] {
																	   1,
																	   0,
																	   0,
																	   0});
			this.numChkTime.Name = "numChkTime";
			this.numChkTime.Size = new System.Drawing.Size(60, 21);
			this.numChkTime.TabIndex = 19;
			this.numChkTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.numChkTime.Value = new System.Decimal(new int[] {
																	 3,
																	 0,
																	 0,
																	 0});
			// 
			// ckbWebSite
			// 
			this.ckbWebSite.Location = new System.Drawing.Point(559, 18);
			this.ckbWebSite.Name = "ckbWebSite";
			this.ckbWebSite.Size = new System.Drawing.Size(75, 24);
			this.ckbWebSite.TabIndex = 26;
			this.ckbWebSite.Text = " 检测WEB";
			// 
			// ckbReStartIIS
			// 
			this.ckbReStartIIS.Location = new System.Drawing.Point(474, 53);
			this.ckbReStartIIS.Name = "ckbReStartIIS";
			this.ckbReStartIIS.Size = new System.Drawing.Size(235, 24);
			this.ckbReStartIIS.TabIndex = 27;
			this.ckbReStartIIS.Text = " 重启IIS服务,在重启次数使用完毕后";
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 391);
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						  this.statusBarPanel});
			this.statusBar.ShowPanels = true;
			this.statusBar.Size = new System.Drawing.Size(760, 22);
			this.statusBar.TabIndex = 28;
			// 
			// statusBarPanel
			// 
			this.statusBarPanel.Text = "蓝桥IIS守护程序 [ http://iis-guard.example ] ";
			this.statusBarPanel.Width = 760;
			// 
			// menu_Notify
			// 
			this.menu_Notify.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuItem_Show,
																						this.menuItem_Hide,
																						this.menuItem_Exit});
			// 
			// notifyIcon
			// 
			this.notifyIcon.ContextMenu = this.menu_Notify;
			this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
			this.notifyIcon.Text = "蓝桥IIS守护程序 [ http://iis-guard.example ]";
			this.notifyIcon.Visible = true;
			this.notifyIcon.DoubleClick += new System.EventHandler(this.notifyIcon_DoubleClick);
			// 
			// menuItem_Show
			// 
			this.menuItem_Show.Index = 0;
			this.menuItem_Show.Text = "显示";
			this.menuItem_Show.Click += new System.EventHandler(this.menuItem_Show_Click);
			// 
			// menuItem_Hide
			// 
			this.menuItem_Hide.Index = 1;
			this.menuItem_Hide.Text = "隐藏";
			this.menuItem_Hide.Click += new System.EventHandler(this.menuItem_Hide_Click);
			// 
			// menuItem_Exit
			// 
			this.menuItem_Exit.Index = 2;
			this.menuItem_Exit.Text = "退出";
			this.menuItem_Exit.Click += new System.EventHandler(this.menuItem_Exit_Click);
			// 
			// IISHelper
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(760, 413);
			this.Controls.Add(this.statusBar);
			this.Controls.Add(this.dgWeb);
			this.Controls.Add(this.lblIISStates);
			this.Controls.Add(this.gbOpr);
			this.Controls.Add(this.dgFtp);
			this.Controls.Add(this.dgApp);
			this.Controls.Add(this.gbAction);
			this.Name = "IISHelper";
			this.Text = "蓝桥IIS守护程序 [ http://iis-guard.example ] IISHelper";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.IISHelper_Closing);
			this.SizeChanged += new System.EventHandler(this.IISHelper_SizeChanged);
			this.Load += new System.EventHandler(this.IISHelper_Load);
			((System.ComponentModel.ISupportInitialize)(this.dgWeb)).EndInit();
			this.gbOpr.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgFtp)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgApp)).EndInit();
			this.gbAction.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numReStart)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numReStartTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numChkTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 应用程序的主入口点。
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Runs the message loop on this STA thread until the main form closes or
			// Application.Exit is called.
			Application.Run(new IISHelper());
		}

		/// <summary>
		/// The form is filled from the stored settings before the first listing, so the options
		/// show their saved values.
		/// </summary>
		private void IISHelper_Load(object sender, System.EventArgs e)
		{
			this.SetAppConfig(this.appConfig);
			ReadSiteStates();
		}

		#region Notify 相关 菜单
		private void IISHelper_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Every close of the form passes through here, and only a Yes answer lets the window
			// close.
			DialogResult result=MessageBox.Show("确认关闭程序吗？","确认退出并关闭当前程序吗？",MessageBoxButtons.YesNo,MessageBoxIcon.Question); 
			if(result==DialogResult.Yes)
			{
				if(this.chkRunning!=null)
				{
					// On a confirmed close, the running check is aborted so it does not keep
					// restarting services after the window is gone.
					this.chkRunning.Abort();
				}
				
			}
			else
			{
				// Declining the close keeps the window open and the guard running.
				e.Cancel=true; 
			}
		}

		private void ExitMainForm()
		{
			// Called from the tray menu, which stays reachable while the window is hidden.
			Application.Exit();
		}

		private void HideMainForm() 
		{ 
			// Hiding keeps the process and the tray icon alive. The window then comes back only
			// through the tray menu or a double-click on the icon.
			this.Hide(); 
		}

		private void ShowMainForm() 
		{ 
			// WindowState is set after Show so that a form hidden while minimized comes back at
			// normal size.
			this.Show(); 
			this.WindowState = System.Windows.Forms.FormWindowState.Normal ; 
			this.Activate(); 
		}



		private void menuItem_Show_Click(object sender, System.EventArgs e)
		{
			this.ShowMainForm();
		}
		private void menuItem_Hide_Click(object sender, System.EventArgs e)
		{
			this.HideMainForm();
		}
		private void menuItem_Exit_Click(object sender, System.EventArgs e)
		{
			this.ExitMainForm();
		}
		private void notifyIcon_DoubleClick(object sender, System.EventArgs e)
		{
			// Double-clicking the tray icon toggles the window: a normal window is minimized and
			// hidden, and a minimized one is shown again.
			if(this.WindowState==FormWindowState.Normal)
			{
				this.WindowState=FormWindowState.Minimized;
				this.HideMainForm();
			}
			else if(this.WindowState==FormWindowState.Minimized)
			{
				this.ShowMainForm();
			}
		}
		private void IISHelper_SizeChanged(object sender, System.EventArgs e)
		{
			// Minimizing hides the window, so it is reached only through the tray icon.
			if(this.WindowState==FormWindowState.Minimized)
			{
				this.HideMainForm();
			}

		}
		#endregion 

		#region 控制IIS启动停止
		/// <summary>
		/// Button handlers call this on the window's thread, while chkIISStates calls it from the
		/// check thread. BeginInvoke queues the update and returns at once, so the check thread
		/// does not wait for the window.
		/// </summary>
		public void SetStateText(string str)
		{
			// The check thread's texts are handed on to the window's own thread.
			if(this.InvokeRequired)
				this.BeginInvoke(new MethodInvoker(delegate { this.statusBarPanel.Text = str; }));
			else
				this.statusBarPanel.Text = str;
		}

		/// <summary>
		/// ControlIIS runs on the window's thread, so the window does not respond until Stop
		/// returns. chkRunStart disables these three buttons while the guard is on.
		/// </summary>
		private void btnStopIIS_Click(object sender, System.EventArgs e)
		{
			SetStateText( "正在停止IIS...");
			ControlIIS cIIS = new ControlIIS();
			cIIS.Stop();

			SetStateText( "IIS已经停止!");
		}
		private void btnReStartIIS_Click(object sender, System.EventArgs e)
		{
			// Like the stop button, this blocks the window until the restart has finished.
			SetStateText( "正在重新启动IIS...");
			ControlIIS cIIS = new ControlIIS();
			cIIS.ReStart();

			SetStateText( "IIS已经重新启动!");
		}
		private void btnStartIIS_Click(object sender, System.EventArgs e)
		{
			SetStateText( "正在启动IIS...");
			ControlIIS cIIS = new ControlIIS();
			cIIS.Start();

			SetStateText( "IIS已经启动!");
		}
		#endregion

		#region  IIS守护相关方法

		/// <summary>
		/// 设置页面上显示的值
		/// </summary>
		/// <param name="appConfig"></param>
		public void SetAppConfig(AppConfig appConfig)
		{
			// NumericUpDown.Value throws if the saved value lies outside the control's Minimum and
			// Maximum.
			this.numChkTime.Value = appConfig.ChkTime;
			// A flag value of 1 means on. Any other value clears the check box.
			if( appConfig.ChkWeb == 1)
				this.ckbWebSite.Checked = true;
			else
				this.ckbWebSite.Checked = false;

			if( appConfig.ChkFtp == 1)
				this.ckbFtpSite.Checked = true;
			else
				this.ckbFtpSite.Checked = false;

			if( appConfig.ChkApp == 1)
				this.ckbAppPool.Checked = true;
			else
				this.ckbAppPool.Checked = false;

			// numReStart keeps the NumericUpDown defaults of 0 to 100, so a stored ReStartNum of
			// 101 or more throws here. numReStartTime accepts 0 to 100000000.
			this.numReStart.Value = appConfig.ReStartNum;
			this.numReStartTime.Value = appConfig.ReStartTime;

			if( appConfig.IsReStartIIS == 1)
				this.ckbReStartIIS.Checked = true;
			else
				this.ckbReStartIIS.Checked = false;
		}

		/// <summary>
		/// 读取页面上的值
		/// </summary>
		public void ReadAppConfig()
		{
			// The settings are copied from the form before the timer starts. The check thread
			// reads appConfig, not the controls, so later edits take effect only on the next
			// start.
			this.appConfig.ChkTime =  Convert.ToInt32(  this.numChkTime.Value );

			// Check boxes become 1 or 0 flags. chkIISStates tests each flag only against 1.
			if( this.ckbWebSite.Checked)
				appConfig.ChkWeb = 1;
			else
				appConfig.ChkWeb = 0;

			if( this.ckbFtpSite.Checked)
				appConfig.ChkFtp = 1;
			else
				appConfig.ChkFtp = 0;

			if( this.ckbAppPool.Checked)
				appConfig.ChkApp = 1;
			else
				appConfig.ChkApp = 0;

			// The controls have no decimal places, so the conversion takes whole numbers. A
			// ReStartNum of 0 makes the check try no starts at all.
			this.appConfig.ReStartNum = Convert.ToInt32(  this.numReStart.Value );
			// A ReStartTime of 0 makes each wait between attempts end at once, so retries follow
			// one another with no pause.
			this.appConfig.ReStartTime = Convert.ToInt32(  this.numReStartTime.Value );

			if( this.ckbReStartIIS.Checked)
				appConfig.IsReStartIIS = 1;
			else
				appConfig.IsReStartIIS = 0;
		}

		/// <summary>
		/// 读取Site信息
		/// </summary>
		public void ReadSiteStates()
		{
			// All three queries run on the window's thread. This method is called on load, by the
			// refresh button and on every timer tick.
			DataTable dtWebSite = this.web.GetWebSiteList_DataTable();
			DataTable dtFtpSite = this.ftp.GetFtpServerList_DataTable();
			DataTable dtAppSite = this.app.GetAppPoolList_DataTable();

			// When a list comes back empty, its grid keeps showing the last data that was bound.
			if( dtWebSite.Rows.Count > 0)
				this.dgWeb.DataSource = dtWebSite.DefaultView;
			if( dtFtpSite.Rows.Count > 0)
				this.dgFtp.DataSource = dtFtpSite.DefaultView;
			if( dtAppSite.Rows.Count > 0)
				this.dgApp.DataSource = dtAppSite.DefaultView;
		}

		
		/// <summary>
		/// 开始执行
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void chkRunStart(Object sender,System.EventArgs e)
		{
			//获取页面上的值
			this.ReadAppConfig();

			//启动服务
			if( !this.timerMain.Enabled)
			{
				// appConfig has already been overwritten by ReadAppConfig above, whatever the
				// answer to this dialog.
				DialogResult result=MessageBox.Show("确认立刻执行吗？","确认要立刻执行该操作吗？",MessageBoxButtons.YesNo,MessageBoxIcon.Question); 
				if(result==DialogResult.Yes)
				{
					// If the previous check thread is still running, nothing starts and the timer
					// stays off until that thread has stopped or been aborted.
					if( this.chkRunning != null)
					{
						//线程状态为已停止时
						if( this.chkRunning.ThreadState == System.Threading.ThreadState.Stopped
							|| chkRunning.ThreadState == System.Threading.ThreadState.Aborted)
						{
							// A new timer is built on every start because stopping disposes the
							// old one.
							this.timerMain = new System.Windows.Forms.Timer();
							// Converts minutes to milliseconds, so a check time of 3 gives 3 *
							// 1000 * 60 = 180000 ms. numChkTime runs from 1 to 35791 minutes, so
							// the interval stays within what the Windows Forms Timer takes.
							this.timerMain.Interval = appConfig.ChkTime * 1000 * 60;
							// A Windows Forms timer fires its first Tick only after a full
							// interval, so with a check time of 3 the first check runs 180000 ms
							// after the start, not at once.
							this.timerMain.Tick += new EventHandler(chkStart);
							this.timerMain.Start();
							this.btnCHKRun.Text = "停止执行 ( 已经启动...)";
							this.statusBarPanel.Text = "IIS守护，正在运行.....";
							// The manual IIS buttons stay disabled while the guard is on, and the
							// stop branch below enables them again.
							this.btnReStartIIS.Enabled = false;
							this.btnStartIIS.Enabled = false;
							this.btnStopIIS.Enabled = false;
						}
					}
					else
					{
						// No check thread has ever run in this case, so the timer can start at
						// once.
						this.timerMain = new System.Windows.Forms.Timer();
						this.timerMain.Interval = appConfig.ChkTime * 1000 * 60;
						this.timerMain.Tick += new EventHandler(chkStart);
						this.timerMain.Start();
						this.btnCHKRun.Text = "停止执行 ( 已经启动...)";
						this.statusBarPanel.Text = "正在运行.....";
						this.btnReStartIIS.Enabled = false;
						this.btnStartIIS.Enabled = false;
						this.btnStopIIS.Enabled = false;
					}
				}
			}
			else if( this.timerMain.Enabled)
			{
				DialogResult result=MessageBox.Show("确认立刻停止执行吗？","确认要立刻停止执行吗？",MessageBoxButtons.YesNo,MessageBoxIcon.Question); 
				if(result==DialogResult.Yes)
				{
					// The check thread is aborted only in these states. A thread that has already
					// finished is left alone.
					if( this.chkRunning != null)
					{
						//线程状态为Running 或者 WaitSleepJoin 或者 Suspended 或者 SuspendRequested
						if(this.chkRunning.ThreadState == System.Threading.ThreadState.Running 
							|| chkRunning.ThreadState == System.Threading.ThreadState.WaitSleepJoin 
							|| chkRunning.ThreadState == System.Threading.ThreadState.Suspended 
							|| chkRunning.ThreadState == System.Threading.ThreadState.SuspendRequested)
						{
							// Aborting raises ThreadAbortException in the check thread, which ends
							// the pass wherever it is, including in the middle of a wait between
							// restart attempts.
							this.chkEnd();
						}
					}
					// Stopping the timer prevents further ticks, so no new check thread starts
					// after this click.
					this.timerMain.Stop();
					this.timerMain.Dispose();
					this.btnCHKRun.Text = "开始执行";
					// The status panel is cleared here rather than restored to its designer text.
					this.statusBarPanel.Text = "";
					this.btnReStartIIS.Enabled = true;
					this.btnStartIIS.Enabled = true;
					this.btnStopIIS.Enabled = true;
				}
			}
		}

		/// <summary>
		/// 触发事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="eArgs"></param>
		public void chkStart(Object sender, EventArgs eArgs)
		{
			//刷新站点列表
			this.ReadSiteStates();

			// A new check thread is started only when none exists or the last one has finished. A
			// tick that arrives while a check is still running only refreshes the lists.
			if( chkRunning ==null || chkRunning.ThreadState == System.Threading.ThreadState.Aborted
				||chkRunning.ThreadState == System.Threading.ThreadState.Stopped)
			{
				// A fresh thread is built for each pass because a finished Thread cannot be
				// started again. IsBackground is left false, so a pass that is still running keeps
				// the process alive until it ends or is aborted.
				this.chkRunning = new System.Threading.Thread( new System.Threading.ThreadStart(this.chkIISStates));
				this.chkRunning.Start();
			}
		}
		
		/// <summary>
		/// 停止检测线程
		/// </summary>
		public void chkEnd()
		{
			// Callers must first check that chkRunning is not null. chkRunStart does this before
			// calling.
			this.chkRunning.Abort();
		}

		/// <summary>
		/// 检测运行状态
		/// </summary>

		public void chkIISStates()
		{
			#region 检测应用程序池状态
			// The sections run in a fixed order: pools, then web sites, then FTP sites. Each
			// section reads its flag from appConfig only when the pass reaches it.
			if( this.appConfig.ChkApp == 1)
			{
				//取得池列表
				DataTable dtApp = app.GetAppPoolList_DataTable();

				//循环池名称
				int appChkIdx = 0;
				// Each pool gets its own start time, so the wait for one pool never counts time
				// spent on another.
				for( int appIdx = 0 ; appIdx < dtApp.Rows.Count ; appIdx ++)
				{
					//记录开始时间
					DateTime dtValueStart = System.DateTime.Now;

					//如果状态为Stopping或者为Stopped时
					if( (int)dtApp.Rows[appIdx]["AppPoolState"] == (int)AppPoolStates.STOPPED || (int)dtApp.Rows[appIdx]["AppPoolState"] == (int)AppPoolStates.STOPPING)
					{
						// The pool's state comes from the list read at the start of this section,
						// not from a new query.
						this.SetStateText("池："+ dtApp.Rows[appIdx]["AppPoolName"].ToString() +"，出现异常...");
						//循环进行处理
						for( appChkIdx = 0 ; appChkIdx < this.appConfig.ReStartNum ; appChkIdx ++)
						{
							// The shown attempt number is 1-based, so a ReStartNum of 3 shows
							// attempts 1, 2 and 3.
							this.SetStateText("池："+ dtApp.Rows[appIdx]["AppPoolName"].ToString() +"，处理异常，第 " +(appChkIdx+1) + " 次");

							if( appChkIdx>0)
							{
								// This loop waits until ReStartTime seconds have passed since
								// dtValueStart. The first attempt runs at once, and each failed
								// attempt resets dtValueStart. With ReStartNum 3 and ReStartTime
								// 15, attempts run at about 0, 15 and 30 seconds.
								while(true)
								{
									DateTime dtValueEnd = System.DateTime.Now;
									//判断第一次执行失败后距离启动时间间隔是否满足设置的时间
									if( (dtValueEnd - dtValueStart).TotalSeconds >= this.appConfig.ReStartTime)
									{
										break;
									}
								}
							}
                            // Pools are started by their name, while web and FTP sites are started
                            // by their ID.
                            app.ControlAppPool(dtApp.Rows[appIdx]["AppPoolName"].ToString(), AppControlType.Start);
							// The state is read right after the start call. A site still in a
							// fault state counts as a failed attempt, and the interval restarts
							// from now.
							int nState = app.GetAppPoolState(dtApp.Rows[appIdx]["AppPoolName"].ToString());
							if( nState == (int)AppPoolStates.STOPPED || nState == (int)AppPoolStates.STOPPING )
							{
								dtValueStart = System.DateTime.Now;
							}
							else
							{
								// A successful start ends the retries for this pool. The state
								// check after the loop still runs, and the next pool follows.
								this.SetStateText("池："+ dtApp.Rows[appIdx]["AppPoolName"].ToString() +"，异常已经处理");
								break;
							}
						}

						// The state is read again after the retries. With ReStartNum 0 no start is
						// tried, and a faulty pool goes straight to the IIS restart decision.
						int state = app.GetAppPoolState(dtApp.Rows[appIdx]["AppPoolName"].ToString());
						if( state == (int)AppPoolStates.STOPPED || state == (int)AppPoolStates.STOPPING )
						{
							//判断重新启动IIS
							if( appConfig.IsReStartIIS == 1)
							{
								this.SetStateText("池："+ dtApp.Rows[appIdx]["AppPoolName"].ToString() +"，未处理成功，正在重启IIS...");
								// The restart goes through the same ControlIIS call as the restart
								// button.
								ControlIIS cIIS = new ControlIIS();
								cIIS.ReStart();
								// Returning here ends the whole check after IIS restarts, so the
								// web and FTP sections are not run in this pass.
								return;
							}
						}
					}
				}
			}
			#endregion

			#region 检测 Web站点状态
			if( this.appConfig.ChkWeb == 1)
			{
				// A fresh list is read here, so a site that a pool restart brought back up is not
				// treated as stopped.
				DataTable dtWeb = this.web.GetWebSiteList_DataTable();

				int webChkIdx = 0 ;
				// Sites are handled one after another, so the retries for one site hold up the
				// next. With ReStartNum 3 and ReStartTime 15, a site that never comes back keeps
				// the pass here for about 30 seconds, plus the time the start calls take.
				for( int webIdx = 0 ; webIdx < dtWeb.Rows.Count ; webIdx ++)
				{
					//记录开始时间
					DateTime dtValueStart = System.DateTime.Now;
					// For web sites, 5 (Pausing) and 6 (Paused) count as faults too, as well as 3
					// and 4.
					if( (int)dtWeb.Rows[webIdx]["SiteState"] == (int)WebSiteStates.PAUSED ||(int)dtWeb.Rows[webIdx]["SiteState"] == (int)WebSiteStates.PAUSING ||(int)dtWeb.Rows[webIdx]["SiteState"] == (int)WebSiteStates.STOPPED ||(int)dtWeb.Rows[webIdx]["SiteState"] == (int)WebSiteStates.STOPPING)
					{
						this.SetStateText("Web站点："+dtWeb.Rows[webIdx]["SiteName"].ToString()+"，出现异常...");

						//循环进行处理
						for( webChkIdx = 0 ; webChkIdx < this.appConfig.ReStartNum ; webChkIdx ++)
						{
							this.SetStateText("Web站点："+dtWeb.Rows[webIdx]["SiteName"].ToString() +"，处理异常，第 " +(webChkIdx+1) + " 次");

							if( webChkIdx>0)
							{
								// The same wait as for pools: ReStartTime seconds after the last
								// failed start of this site.
								while(true)
								{
									DateTime dtValueEnd = System.DateTime.Now;
									//判断第一次执行失败后距离启动时间间隔是否满足设置的时间
									if( (dtValueEnd - dtValueStart).TotalSeconds >= this.appConfig.ReStartTime)
									{
										break;
									}
								}
							}
							// The site is started by its SiteID. SiteName is used only in the
							// status texts.
							this.web.StartWebSite(dtWeb.Rows[webIdx]["SiteID"].ToString());
							int nState = this.web.GetWebSiteState(dtWeb.Rows[webIdx]["SiteID"].ToString());
							// The state is queried again by ID right after the start request, so a
							// site that is still starting or paused counts as a failed attempt.
							if( nState == (int)WebSiteStates.PAUSED ||nState == (int)WebSiteStates.PAUSING ||nState == (int)WebSiteStates.STOPPED ||nState == (int)WebSiteStates.STOPPING )
							{
								dtValueStart = System.DateTime.Now;
							}
							else
							{
								this.SetStateText("Web站点："+dtWeb.Rows[webIdx]["SiteName"].ToString()+"，异常已处理");
								break;
							}
						}
						
						int state = this.web.GetWebSiteState(dtWeb.Rows[webIdx]["SiteID"].ToString());
						if( state == (int)WebSiteStates.PAUSED ||state == (int)WebSiteStates.PAUSING ||state == (int)WebSiteStates.STOPPED ||state == (int)WebSiteStates.STOPPING )
						{
							//判断重新启动IIS
							if( appConfig.IsReStartIIS == 1)
							{
								this.SetStateText("Web站点："+ dtWeb.Rows[webIdx]["SiteName"].ToString() +"，未处理成功，正在重启IIS..");
								ControlIIS cIIS = new ControlIIS();
								cIIS.ReStart();
								// This also ends the pass, so FTP sites are not checked after an
								// IIS restart.
								return;
							}
						}
					}
				}
			}
			#endregion

			#region 检测 FTP 站点状态
			if( this.appConfig.ChkFtp == 1)
			{
				// FTP sites are listed anew for this section, as the pools and web sites were.
				DataTable dtFTP = this.ftp.GetFtpServerList_DataTable();

				int ftpChkIdx = 0;
				for( int ftpIdx = 0 ; ftpIdx < dtFTP.Rows.Count ; ftpIdx ++)
				{
					//记录开始时间
					DateTime dtValueStart = System.DateTime.Now;
					// The FTP sites use the same fault states as web sites: 3, 4, 5 and 6.
					if( (int)dtFTP.Rows[ftpIdx]["FtpServerState"] == (int)FtpSiteStates.PAUSED 
						|| (int)dtFTP.Rows[ftpIdx]["FtpServerState"] == (int)FtpSiteStates.PAUSING 
						|| (int)dtFTP.Rows[ftpIdx]["FtpServerState"] == (int)FtpSiteStates.STOPPED 
						|| (int)dtFTP.Rows[ftpIdx]["FtpServerState"] == (int)FtpSiteStates.STOPPING)
					{
						this.SetStateText("Ftp站点："+dtFTP.Rows[ftpIdx]["FtpServerName"].ToString()+"，出现异常...");

						//循环进行处理
						for( ftpChkIdx = 0 ; ftpChkIdx < this.appConfig.ReStartNum ; ftpChkIdx ++)
						{
							// As in the other sections, the texts show the FTP site's name while
							// the start and state calls use its FtpServerID.
							this.SetStateText("Ftp站点："+dtFTP.Rows[ftpIdx]["FtpServerName"].ToString() +"，处理异常，第 " +(ftpChkIdx+1) + " 次");

							if( ftpChkIdx>0)
							{
								// The same wait as for pools and web sites, measured from the last
								// failed start of this FTP site.
								while(true)
								{
									DateTime dtValueEnd = System.DateTime.Now;
									//判断第一次执行失败后距离启动时间间隔是否满足设置的时间
									if( (dtValueEnd - dtValueStart).TotalSeconds >= this.appConfig.ReStartTime)
									{
										break;
									}
								}
							}


							//开始处理异常
							this.ftp.StartFtpSite(dtFTP.Rows[ftpIdx]["FtpServerID"].ToString());
							// As for web sites, a site that is paused or still stopping right
							// after the start request counts as a failed attempt, and the wait for
							// the next attempt starts from now.
							int nState = this.ftp.GetFtpSiteState(dtFTP.Rows[ftpIdx]["FtpServerID"].ToString());
							if( nState == (int)FtpSiteStates.PAUSED ||nState == (int)FtpSiteStates.PAUSING ||nState == (int)FtpSiteStates.STOPPED ||nState == (int)FtpSiteStates.STOPPING )
							{
								dtValueStart = System.DateTime.Now;
							}
							else
							{
								this.SetStateText("Ftp站点："+dtFTP.Rows[ftpIdx]["FtpServerName"].ToString()+"，异常已经处理");
								break;
							}
						}

						int state = this.ftp.GetFtpSiteState(dtFTP.Rows[ftpIdx]["FtpServerID"].ToString());
						if(
							state == (int)FtpSiteStates.PAUSED ||state == (int)FtpSiteStates.PAUSING||state == (int)FtpSiteStates.STOPPED||state == (int)FtpSiteStates.STOPPING )
						{
							//判断重新启动IIS
							if( appConfig.IsReStartIIS == 1)
							{
								this.SetStateText("Ftp站点："+ dtFTP.Rows[ftpIdx]["FtpServerName"].ToString() +"，未处理成功，正在重启IIS...");
								ControlIIS cIIS = new ControlIIS();
								cIIS.ReStart();
								// This leaves only the FTP loop. Since FTP is the last section,
								// the effect is the same as returning.
								break;
							}
						}			
					}
				}
			}
			#endregion

		}
		#endregion

		/// <summary>
		/// This refreshes the grids with the same queries that each timer tick runs, and it works
		/// whether or not the guard is on.
		/// </summary>
		private void btnReBind_Click(object sender, System.EventArgs e)
		{
			this.SetStateText( "正在刷新IIS列表...");
			this.ReadSiteStates();

			this.SetStateText( "IIS列表已经刷新!");
		}
	}

}
