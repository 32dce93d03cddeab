/*
 * Fetches a system notice on a background worker. Once the startup dialog step reaches the
 * progress step, it shows the notice modally over the main window and then shows the main window.
 * DoWork stores the result in a static field. CompletedWork waits for the step with a timer when
 * needed. showDia displays the notice and advances FormFactory.s_nDialogStep.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Timers;
using System.Windows.Forms;

using jallaza.project.jyq.Tools;
using jallaza.project.jyq.Bussiness;
using jallaza.project.jyq.Models;

namespace jallaza.project.jyq.JyqControls
{
	public class FormSysNotice : Form
	{
		private IContainer components;
		private CLabelLineSpace label1;
		private CLabel cLabel1;

		public FormSysNotice()
		{
			InitializeComponent();

			this.BackColor = Color.FromArgb(255, 255, 255);
			cLabel1.BackColor = Color.FromArgb(229, 229, 229);

			this.cLabel1.Click += cLabel1_Click;
		}

		private string m_strUrl;
		
		public void setData(string strText, string strUrl)
		{
			this.label1.Text = strText;
			if(strUrl != null && (strUrl.StartsWith("http://", StringComparison.Ordinal) || strUrl.StartsWith("https://", StringComparison.Ordinal)))
			{
				m_strUrl = strUrl;
			}
		}
		
		private void cLabel1_Click(object sender, EventArgs arg)
		{
			if (!string.IsNullOrEmpty(m_strUrl))
			{
				System.Diagnostics.Process.Start(m_strUrl);
			}

			this.DialogResult = DialogResult.OK;
		}
		
		private static BackgroundWorker m_BackgroundWorker;
		
		public static void start()
		{
			m_BackgroundWorker = new BackgroundWorker();
			m_BackgroundWorker.WorkerReportsProgress = true;
			m_BackgroundWorker.WorkerSupportsCancellation = true;

			m_BackgroundWorker.DoWork += DoWork;
			m_BackgroundWorker.RunWorkerCompleted += CompletedWork;

			m_BackgroundWorker.RunWorkerAsync();
		}
		
		/// <summary>
		/// Written on the worker thread in DoWork and read in showDia after the worker completes.
		/// </summary>
		private static CRetData<CRetSysNotice> s_cRetSysNotice;

		#region >> BackgroundWorker
		private static void DoWork(object sender, DoWorkEventArgs e)
		{
			s_cRetSysNotice = CServFun.getSysNotice();
		}
		private static void CompletedWork(object sender, RunWorkerCompletedEventArgs e)
		{
			if(FormFactory.s_nDialogStep < (ulong)EDialog.EDialog_progress)
			{
				// The timer polls every 600 ms. It shows the notice only when the step equals the
				// progress step, and then it disposes itself.
				System.Windows.Forms.Timer myTimer = new System.Windows.Forms.Timer();

				myTimer.Tick += (object sender1, EventArgs e1) => {
					if(FormFactory.s_nDialogStep == (ulong)EDialog.EDialog_progress)
					{
						myTimer.Dispose();
						showDia();
					}
				};

				myTimer.Interval = 600;
				myTimer.Start(); 
			}
			else
			{
				showDia();
			}
			
			m_BackgroundWorker.Dispose();
			m_BackgroundWorker = null;
		}
		
		
		private static void showDia()
		{
			// A null or failed result, or an empty notice, skips the dialog. The step update and
			// the main window show below still run.
			if(s_cRetSysNotice != null && s_cRetSysNotice.isSucc() && !string.IsNullOrEmpty(s_cRetSysNotice.data.notice))
			{
				MainForm mainForm = FormFactory.getMainForm();
				
				FormSysNotice form = new FormSysNotice();
				form.setData(s_cRetSysNotice.data.notice, s_cRetSysNotice.data.noticeUrl);

				// The point is computed inside the panel and then converted to screen coordinates.
				// For example, a 600x400 panel and a 280x260 form give ((600 - 280 + 10) / 2, (400
				// - 260 + 50) / 2) = (165, 95).
				form.Location = mainForm.panelCenter.PointToScreen(new Point((mainForm.panelCenter.Width - form.Width + 10) / 2, (mainForm.panelCenter.Height - form.Height + 50) / 2));
				form.StartPosition = FormStartPosition.Manual;
				form.FormBorderStyle = FormBorderStyle.None;

				form.ShowInTaskbar = false;
				form.ShowDialog(FormFactory.getMainForm());
				form.Dispose();
			}

			FormFactory.s_nDialogStep = 2;
			FormFactory.getMainForm().Show();
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.label1 = new CLabelLineSpace();
			this.cLabel1 = new CLabel();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new Point(26, 50);
			this.label1.Name = "label1";
			this.label1.Size = new Size(229, 104);
			this.label1.TabIndex = 0;
			this.label1.Text = "label1";
			// 
			// cLabel1
			// 
			this.cLabel1.Cursor = Cursors.Hand;
			this.cLabel1.Location = new Point(92, 181);
			this.cLabel1.Name = "cLabel1";
			this.cLabel1.Size = new Size(117, 32);
			this.cLabel1.TabIndex = 1;
			this.cLabel1.Text = "确定";
			// 
			// FormSysNotice
			// 
			this.AutoScaleDimensions = new SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new Size(284, 261);
			this.Controls.Add(this.cLabel1);
			this.Controls.Add(this.label1);
			this.Name = "FormSysNotice";
			this.Text = "FormSysNotice";
			this.ResumeLayout(false);
		}
	}
}
