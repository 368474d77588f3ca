namespace BriveTor.ASM.Dashboard
{
	partial class Dashboard
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Dashboard));
			this.pTop = new System.Windows.Forms.Panel();
			this.linkImportWeb = new System.Windows.Forms.LinkLabel();
			this.linkImportDesktop = new System.Windows.Forms.LinkLabel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.linkApplications = new System.Windows.Forms.LinkLabel();
			this.lTitle = new System.Windows.Forms.Label();
			this.lApplications = new System.Windows.Forms.Label();
			this.lWebApps = new System.Windows.Forms.Label();
			this.lApps = new System.Windows.Forms.Label();
			this.pEval = new System.Windows.Forms.Panel();
			this.lEvalTitle = new System.Windows.Forms.Label();
			this.pLeft = new System.Windows.Forms.Panel();
			this.queueOverview1 = new QueueOverview();
			this.reportRAGS1 = new ReportRAGS();
			this.pRight = new System.Windows.Forms.Panel();
			this.taskErrorPopup1 = new TaskErrorPopup();
			this.overviewBars1 = new OverviewBars();
			tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			System.Windows.Forms.Label _lEvalDesc = new System.Windows.Forms.Label();
			System.Windows.Forms.Panel pWrapper = new System.Windows.Forms.Panel();
			tableLayoutPanel1.SuspendLayout();
			this.pTop.SuspendLayout();
			this.panel1.SuspendLayout();
			this.pEval.SuspendLayout();
			this.pLeft.SuspendLayout();
			this.pRight.SuspendLayout();
			pWrapper.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
			tableLayoutPanel1.Controls.Add(this.pTop, 0, 0);
			tableLayoutPanel1.Controls.Add(this.pLeft, 0, 1);
			tableLayoutPanel1.Controls.Add(this.pRight, 1, 1);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.SetColumnSpan(this.pTop, 2);
			// 
			// pTop
			// 
			this.pTop.Controls.Add(this.linkImportWeb);
			this.pTop.Controls.Add(this.linkImportDesktop);
			this.pTop.Controls.Add(this.panel1);
			this.pTop.Controls.Add(this.lWebApps);
			this.pTop.Controls.Add(this.lApps);
			this.pTop.Controls.Add(this.pEval);
			resources.ApplyResources(this.pTop, "pTop");
			this.pTop.Name = "pTop";
			// 
			// linkImportWeb
			// 
			resources.ApplyResources(this.linkImportWeb, "linkImportWeb");
			this.linkImportWeb.Name = "linkImportWeb";
			this.linkImportWeb.TabStop = true;
			this.linkImportWeb.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkImportWeb_LinkClicked);
			// 
			// linkImportDesktop
			// 
			resources.ApplyResources(this.linkImportDesktop, "linkImportDesktop");
			this.linkImportDesktop.Name = "linkImportDesktop";
			this.linkImportDesktop.TabStop = true;
			this.linkImportDesktop.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkImportDesktop_LinkClicked);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.linkApplications);
			this.panel1.Controls.Add(this.lTitle);
			this.panel1.Controls.Add(this.lApplications);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
			// 
			// linkApplications
			// 
			resources.ApplyResources(this.linkApplications, "linkApplications");
			this.linkApplications.Name = "linkApplications";
			this.linkApplications.TabStop = true;
			this.linkApplications.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkApplications_LinkClicked);
			// 
			// lTitle
			// 
			resources.ApplyResources(this.lTitle, "lTitle");
			this.lTitle.Name = "lTitle";
			// 
			// lApplications
			// 
			resources.ApplyResources(this.lApplications, "lApplications");
			this.lApplications.Name = "lApplications";
			// 
			// lWebApps
			// 
			resources.ApplyResources(this.lWebApps, "lWebApps");
			this.lWebApps.Name = "lWebApps";
			// 
			// lApps
			// 
			resources.ApplyResources(this.lApps, "lApps");
			this.lApps.Name = "lApps";
			// 
			// pEval
			// 
			this.pEval.Controls.Add(this.lEvalTitle);
			this.pEval.Controls.Add(_lEvalDesc);
			resources.ApplyResources(this.pEval, "pEval");
			this.pEval.Name = "pEval";
			// 
			// lEvalTitle
			// 
			resources.ApplyResources(this.lEvalTitle, "lEvalTitle");
			this.lEvalTitle.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.lEvalTitle.Name = "lEvalTitle";
			// 
			// _lEvalDesc
			// 
			resources.ApplyResources(_lEvalDesc, "_lEvalDesc");
			_lEvalDesc.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			_lEvalDesc.Name = "_lEvalDesc";
			// 
			// pLeft
			// 
			resources.ApplyResources(this.pLeft, "pLeft");
			this.pLeft.Controls.Add(this.queueOverview1);
			this.pLeft.Controls.Add(this.reportRAGS1);
			this.pLeft.Name = "pLeft";
			// 
			// queueOverview1
			// 
			resources.ApplyResources(this.queueOverview1, "queueOverview1");
			this.queueOverview1.Name = "queueOverview1";
			this.queueOverview1.SubTitle = null;
			this.queueOverview1.Title = "Process Queue Overview";
			// 
			// reportRAGS1
			// 
			resources.ApplyResources(this.reportRAGS1, "reportRAGS1");
			this.reportRAGS1.Name = "reportRAGS1";
			this.reportRAGS1.SubTitle = null;
			this.reportRAGS1.Title = "Report summary";
			// 
			// pRight
			// 
			resources.ApplyResources(this.pRight, "pRight");
			this.pRight.Controls.Add(this.taskErrorPopup1);
			this.pRight.Controls.Add(this.overviewBars1);
			this.pRight.Name = "pRight";
			// 
			// taskErrorPopup1
			// 
			resources.ApplyResources(this.taskErrorPopup1, "taskErrorPopup1");
			this.taskErrorPopup1.Name = "taskErrorPopup1";
			this.taskErrorPopup1.SubTitle = null;
			this.taskErrorPopup1.Title = "Failed tasks";
			// 
			// overviewBars1
			// 
			resources.ApplyResources(this.overviewBars1, "overviewBars1");
			this.overviewBars1.Name = "overviewBars1";
			this.overviewBars1.SubTitle = null;
			this.overviewBars1.Title = "Module license summary";
			// 
			// pWrapper
			// 
			resources.ApplyResources(pWrapper, "pWrapper");
			pWrapper.Controls.Add(tableLayoutPanel1);
			pWrapper.Name = "pWrapper";
			// 
			// Dashboard
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(pWrapper);
			this.Name = "Dashboard";
			this.Load += new System.EventHandler(this.Dashboard_Load);
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			this.pTop.ResumeLayout(false);
			this.pTop.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.pEval.ResumeLayout(false);
			this.pLeft.ResumeLayout(false);
			this.pLeft.PerformLayout();
			this.pRight.ResumeLayout(false);
			this.pRight.PerformLayout();
			pWrapper.ResumeLayout(false);
			pWrapper.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private OverviewBars overviewBars1;
		private QueueOverview queueOverview1;
		private ReportRAGS reportRAGS1;
		private System.Windows.Forms.Panel pLeft;
		private System.Windows.Forms.Panel pRight;
		private System.Windows.Forms.Label lTitle;
		private System.Windows.Forms.Label lApps;
		private System.Windows.Forms.Label lWebApps;
		private System.Windows.Forms.Panel pTop;
		private System.Windows.Forms.Panel pEval;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.LinkLabel linkApplications;
		private System.Windows.Forms.LinkLabel linkImportWeb;
		private System.Windows.Forms.LinkLabel linkImportDesktop;
		private System.Windows.Forms.Label lEvalTitle;
		private System.Windows.Forms.Label lApplications;
		private TaskErrorPopup taskErrorPopup1;
	}
}
