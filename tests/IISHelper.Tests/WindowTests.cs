/*
 * Drives the main IISHelper form through its private controls, which Field reads by reflection.
 * WebSiteOperation, FtpServerOperation and AppPoolOperation act directly on site 1, FTP site 1 and
 * DefaultAppPool, both to set up state and to verify what the form did. Options must run before a
 * check pass so that ReadAppConfig picks up the control values. Answer must be armed before any
 * click that opens a message box, because the click blocks until the box closes.
 */
using System;
using System.Data;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using IISOperate.AppPool;
using IISOperate.Ftp;
using IISOperate.Web;
using Xunit;

namespace IISHelper.Tests
{
	/// <summary>
	/// The window as Main builds it, under Xvfb.
	/// </summary>
	public class WindowTests : MetabaseTest
	{
		readonly global::IISHelper.IISHelper form = new global::IISHelper.IISHelper();
		readonly WebSiteOperation web = new WebSiteOperation();
		readonly FtpServerOperation ftp = new FtpServerOperation();
		readonly AppPoolOperation app = new AppPoolOperation();

		/// <summary>
		/// The form is disposed before the base cleanup runs.
		/// </summary>
		public override void Dispose()
		{
			form.Dispose();
			base.Dispose();
		}

		/// <summary>
		/// A renamed field makes GetField return null, and the call then fails with
		/// NullReferenceException.
		/// </summary>
		T Field<T>(string name)
		{
			return (T)typeof(global::IISHelper.IISHelper).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		/// <summary>
		/// Sets the options on the form's controls and reads them, as 开始执行 does.
		/// </summary>
		void Options(bool web, bool ftp, bool app, int reStartNum, bool reStartIIS)
		{
			Field<CheckBox>("ckbWebSite").Checked = web;
			Field<CheckBox>("ckbFtpSite").Checked = ftp;
			Field<CheckBox>("ckbAppPool").Checked = app;
			Field<NumericUpDown>("numReStart").Value = reStartNum;
			Field<NumericUpDown>("numReStartTime").Value = 0;
			Field<CheckBox>("ckbReStartIIS").Checked = reStartIIS;
			form.ReadAppConfig();
		}

		void StopAll()
		{
			web.StopWebSite("1");
			ftp.StopFtpSite("1");
			app.ControlAppPool("DefaultAppPool", AppControlType.Stop);
		}

		/// <summary>
		/// Answers the next message box as the user would.
		/// </summary>
		static void Answer(DialogResult answer)
		{
			// A WinForms timer ticks on the UI thread, so it still fires inside a message box's
			// modal loop. Each tick sets DialogResult on the first modal form, which closes it,
			// then disposes the timer so only one box is answered. With no box open, it keeps
			// ticking every 100 ms.
			System.Windows.Forms.Timer click = new System.Windows.Forms.Timer();
			click.Interval = 100;
			click.Tick += delegate
			{
				foreach (Form box in Application.OpenForms)
					if (box.Modal)
					{
						click.Dispose();
						box.DialogResult = answer;
						return;
					}
			};
			click.Start();
		}

		void ClickGuard(DialogResult answer)
		{
			Answer(answer);
			// PerformClick returns only after the armed timer has answered the box the click
			// opens.
			Field<Button>("btnCHKRun").PerformClick();
		}

		static bool Running(string service)
		{
			return new ServiceController(service).Status == ServiceControllerStatus.Running;
		}

		[Fact]
		public void CheckPass_StartsWhatHasStopped_OfTheCheckedKindsOnly()
		{
			StopAll();
			// Web and pool are checked but FTP is not, so the FTP site keeps the state StopAll
			// left it in.
			Options(true, false, true, 1, false);
			form.chkIISStates();
			Assert.Equal(2, web.GetWebSiteState("1"));
			Assert.Equal(2, app.GetAppPoolState("DefaultAppPool"));
			Assert.Equal(4, ftp.GetFtpSiteState("1"));

			Options(false, true, false, 1, false);
			form.chkIISStates();
			Assert.Equal(2, ftp.GetFtpSiteState("1"));
		}

		[Fact]
		public void CheckPass_RestartsIIS_WhenASiteStaysDown()
		{
			new ServiceController("W3SVC").Stop();
			// A restart count of 2 with IIS restart allowed lets the pass restart the stopped
			// W3SVC service; the result is checked through WaitFor rather than once.
			Options(true, false, false, 2, true);
			form.chkIISStates();
			Assert.True(WaitFor(() => Running("W3SVC") && web.GetWebSiteState("1") == 2));
		}

		[Fact]
		public void TimerTick_RunsThePassOnItsOwnThread_AndItsTextsReachTheStatusBar()
		{
			form.Show();
			StopAll();
			Options(true, true, true, 1, false);
			// With cross-thread checks on, any control touched directly from the pass thread
			// throws, so status text that arrives shows it went through the UI thread; the finally
			// block turns checks off again for later tests.
			Control.CheckForIllegalCrossThreadCalls = true;
			try
			{
				form.chkStart(null, EventArgs.Empty);
				Thread pass = Field<Thread>("chkRunning");
				Assert.NotEqual(Thread.CurrentThread, pass);
				// The 30-second bound fails the test instead of hanging if the pass never ends.
				Assert.True(pass.Join(30000));
			}
			finally
			{
				Control.CheckForIllegalCrossThreadCalls = false;
			}
			// Lets queued UI work run before the status bar is read.
			Application.DoEvents();
			Assert.Equal("Ftp站点：Default FTP Site，异常已经处理", Field<StatusBarPanel>("statusBarPanel").Text);
			Assert.Equal(2, web.GetWebSiteState("1"));
			Assert.Equal(2, ftp.GetFtpSiteState("1"));
			Assert.Equal(2, app.GetAppPoolState("DefaultAppPool"));
		}

		[Fact]
		public void Guard_StartsAtEitherEndOfTheCheckTime_AndNoOnClosingKeepsItRunning()
		{
			form.Show();
			NumericUpDown chkTime = Field<NumericUpDown>("numChkTime");
			// Five presses from the configured 3 reach the minimum, and the first Yes starts the
			// guard at 1 × 60000 ms.
			for (int i = 0; i < 5; i++)
				chkTime.DownButton();
			ClickGuard(DialogResult.Yes);
			Assert.Equal(60000, Field<System.Windows.Forms.Timer>("timerMain").Interval);
			// A second click answered Yes stops the guard.
			ClickGuard(DialogResult.Yes);
			Assert.False(Field<System.Windows.Forms.Timer>("timerMain").Enabled);

			chkTime.Value = chkTime.Maximum;
			ClickGuard(DialogResult.Yes);
			// The interval is minutes × 60000, checked at the maximum; the cast keeps the expected
			// product from overflowing int.
			Assert.Equal((long)chkTime.Maximum * 60000, Field<System.Windows.Forms.Timer>("timerMain").Interval);

			// Answering No to the close prompt keeps the window open and the guard running; the
			// final click stops it.
			Answer(DialogResult.No);
			form.Close();
			Assert.True(form.Visible);
			Assert.True(Field<System.Windows.Forms.Timer>("timerMain").Enabled);
			ClickGuard(DialogResult.Yes);
			Assert.True(Field<Button>("btnStartIIS").Enabled);
		}

		[Fact]
		public void IISButtons_StopStartAndRestart()
		{
			form.Show();
			Field<Button>("btnStopIIS").PerformClick();
			// Stop is asserted at once, while start and restart are awaited through WaitFor.
			Assert.False(Running("IISADMIN") || Running("W3SVC") || Running("MSFTPSVC"));

			Field<Button>("btnStartIIS").PerformClick();
			Assert.True(WaitFor(() => Running("IISADMIN") && Running("W3SVC") && Running("MSFTPSVC")));

			web.StopWebSite("1");
			Field<Button>("btnReStartIIS").PerformClick();
			Assert.True(WaitFor(() => web.GetWebSiteState("1") == 2));
		}

		[Fact]
		public void Open_FillsTheOptionsFromAppConfig_AndRefreshShowsANewSite()
		{
			form.Show();
			// Show loads these control values from the app config.
			Assert.Equal(3, Field<NumericUpDown>("numChkTime").Value);
			Assert.True(Field<CheckBox>("ckbReStartIIS").Checked);
			DataGrid grid = Field<DataGrid>("dgWeb");
			// At first the grid holds one row, site 1; after a rebind the new site is the second
			// row.
			Assert.Single((DataView)grid.DataSource);

			WebSiteInfo site = new WebSiteInfo();
			site.ServerComment = "shop";
			web.CreateWebSite(site);
			Field<Button>("btnReBind").PerformClick();
			Assert.Equal("shop", ((DataView)grid.DataSource)[1]["SiteName"]);
		}

		[Fact]
		public void TrayMenu_HidesAndShowsTheWindow()
		{
			form.Show();
			Menu.MenuItemCollection items = Field<ContextMenu>("menu_Notify").MenuItems;
			Assert.Equal(new string[] { "显示", "隐藏", "退出" }, new string[] { items[0].Text, items[1].Text, items[2].Text });

			// Menu items in order: show, hide, exit.
			items[1].PerformClick();
			Assert.False(form.Visible);
			items[0].PerformClick();
			Assert.True(form.Visible);
		}
	}
}
