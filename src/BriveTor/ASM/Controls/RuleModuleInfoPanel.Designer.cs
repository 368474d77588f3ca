namespace BriveTor.ASM.Controls
{
    partial class RuleModuleInfoPanel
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RuleModuleInfoPanel));
            this.lnkModuleInfoSummaryRed = new System.Windows.Forms.LinkLabel();
            this.lnkModuleInfoSummaryGreen = new System.Windows.Forms.LinkLabel();
            this.lnkModuleInfoSummaryAmber = new System.Windows.Forms.LinkLabel();
            this.lblStdGreenApps = new System.Windows.Forms.Label();
            this.lblStdAmberApps = new System.Windows.Forms.Label();
            this.pnlModuleInfoReportSummary = new System.Windows.Forms.Panel();
            this.lblCustomised = new System.Windows.Forms.Label();
            this.lblStandard = new System.Windows.Forms.Label();
            this.chartCustPnl = new System.Windows.Forms.PictureBox();
            this.chartStdPnl = new System.Windows.Forms.PictureBox();
            this.lblCustGreenPercent = new System.Windows.Forms.Label();
            this.lblStdGreenPercent = new System.Windows.Forms.Label();
            this.lblCustUnknownPercent = new System.Windows.Forms.Label();
            this.lblStdUnknownPercent = new System.Windows.Forms.Label();
            this.lblCustAmberPercent = new System.Windows.Forms.Label();
            this.lblStdAmberPercent = new System.Windows.Forms.Label();
            this.lblCustRedPercent = new System.Windows.Forms.Label();
            this.lblStdRedPercent = new System.Windows.Forms.Label();
            this.lnkModuleInfoSummaryUnknown = new System.Windows.Forms.LinkLabel();
            this.lblCustGreenApps = new System.Windows.Forms.Label();
            this.lblCustUnknownApps = new System.Windows.Forms.Label();
            this.lblStdUnknownApps = new System.Windows.Forms.Label();
            this.lblCustAmberApps = new System.Windows.Forms.Label();
            this.lblCustRedApps = new System.Windows.Forms.Label();
            this.lblStdRedApps = new System.Windows.Forms.Label();
            this.lnkModuleInfoSummaryHeader = new System.Windows.Forms.LinkLabel();
            this.panelModuleInfoDivider = new System.Windows.Forms.Panel();
            this.btnGrowModuleInfoSummary = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.lnkLblReport = new System.Windows.Forms.LinkLabel();
            this.pnlModuleInfoReportSummary.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartCustPnl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartStdPnl)).BeginInit();
            this.SuspendLayout();
            // 
            // lnkModuleInfoSummaryRed
            // 
            this.lnkModuleInfoSummaryRed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkModuleInfoSummaryRed.Image = Images.rag_10;
            this.lnkModuleInfoSummaryRed.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lnkModuleInfoSummaryRed.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lnkModuleInfoSummaryRed.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.lnkModuleInfoSummaryRed.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lnkModuleInfoSummaryRed.LinkColor = System.Drawing.Color.Black;
            this.lnkModuleInfoSummaryRed.Location = new System.Drawing.Point(6, 32);
            this.lnkModuleInfoSummaryRed.Name = "lnkModuleInfoSummaryRed";
            this.lnkModuleInfoSummaryRed.Padding = new System.Windows.Forms.Padding(32, 0, 0, 0);
            this.lnkModuleInfoSummaryRed.Size = new System.Drawing.Size(210, 24);
            this.lnkModuleInfoSummaryRed.TabIndex = 26;
            this.lnkModuleInfoSummaryRed.Text = "Apps with severe compatiblity issues";
            this.lnkModuleInfoSummaryRed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lnkModuleInfoSummaryGreen
            // 
            this.lnkModuleInfoSummaryGreen.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkModuleInfoSummaryGreen.Image = Images.rag_0;
            this.lnkModuleInfoSummaryGreen.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lnkModuleInfoSummaryGreen.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lnkModuleInfoSummaryGreen.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.lnkModuleInfoSummaryGreen.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lnkModuleInfoSummaryGreen.LinkColor = System.Drawing.Color.Black;
            this.lnkModuleInfoSummaryGreen.Location = new System.Drawing.Point(6, 92);
            this.lnkModuleInfoSummaryGreen.Name = "lnkModuleInfoSummaryGreen";
            this.lnkModuleInfoSummaryGreen.Padding = new System.Windows.Forms.Padding(32, 0, 0, 0);
            this.lnkModuleInfoSummaryGreen.Size = new System.Drawing.Size(212, 24);
            this.lnkModuleInfoSummaryGreen.TabIndex = 28;
            this.lnkModuleInfoSummaryGreen.Text = "Apps with no severe issues";
            this.lnkModuleInfoSummaryGreen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lnkModuleInfoSummaryAmber
            // 
            this.lnkModuleInfoSummaryAmber.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkModuleInfoSummaryAmber.Image = Images.rag_5;
            this.lnkModuleInfoSummaryAmber.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lnkModuleInfoSummaryAmber.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lnkModuleInfoSummaryAmber.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.lnkModuleInfoSummaryAmber.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lnkModuleInfoSummaryAmber.LinkColor = System.Drawing.Color.Black;
            this.lnkModuleInfoSummaryAmber.Location = new System.Drawing.Point(6, 62);
            this.lnkModuleInfoSummaryAmber.Name = "lnkModuleInfoSummaryAmber";
            this.lnkModuleInfoSummaryAmber.Padding = new System.Windows.Forms.Padding(32, 0, 0, 0);
            this.lnkModuleInfoSummaryAmber.Size = new System.Drawing.Size(212, 24);
            this.lnkModuleInfoSummaryAmber.TabIndex = 27;
            this.lnkModuleInfoSummaryAmber.Text = "Apps requiring further investigation";
            this.lnkModuleInfoSummaryAmber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblStdGreenApps
            // 
            this.lblStdGreenApps.Location = new System.Drawing.Point(256, 95);
            this.lblStdGreenApps.Name = "lblStdGreenApps";
            this.lblStdGreenApps.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblStdGreenApps.Size = new System.Drawing.Size(36, 18);
            this.lblStdGreenApps.TabIndex = 21;
            this.lblStdGreenApps.Text = "8888";
            this.lblStdGreenApps.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblStdAmberApps
            // 
            this.lblStdAmberApps.Location = new System.Drawing.Point(256, 65);
            this.lblStdAmberApps.Name = "lblStdAmberApps";
            this.lblStdAmberApps.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblStdAmberApps.Size = new System.Drawing.Size(36, 18);
            this.lblStdAmberApps.TabIndex = 22;
            this.lblStdAmberApps.Text = "8888";
            this.lblStdAmberApps.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pnlModuleInfoReportSummary
            // 
            this.pnlModuleInfoReportSummary.Controls.Add(this.chartCustPnl);
            this.pnlModuleInfoReportSummary.Controls.Add(this.chartStdPnl);
            this.pnlModuleInfoReportSummary.Controls.Add(this.lblCustomised);
            this.pnlModuleInfoReportSummary.Controls.Add(this.lblStandard);
            this.pnlModuleInfoReportSummary.Controls.Add(this.lblCustGreenPercent);
            this.pnlModuleInfoReportSummary.Controls.Add(this.lblStdGreenPercent);
            this.pnlModuleInfoReportSummary.Controls.Add(this.lblCustUnknownPercent);
            this.pnlModuleInfoReportSummary.Controls.Add(this.lblStdUnknownPercent);
            this.pnlModuleInfoReportSummary.Controls.Add(this.lblCustAmberPercent);
            this.pnlModuleInfoReportSummary.Controls.Add(this.lblStdAmberPercent);
            this.pnlModuleInfoReportSummary.Controls.Add(this.lblCustRedPercent);
            this.pnlModuleInfoReportSummary.Controls.Add(this.lblStdRedPercent);
            this.pnlModuleInfoReportSummary.Controls.Add(this.lnkModuleInfoSummaryRed);
            this.pnlModuleInfoReportSummary.Controls.Add(this.lnkModuleInfoSummaryGreen);
            this.pnlModuleInfoReportSummary.Controls.Add(this.lnkModuleInfoSummaryAmber);
            this.pnlModuleInfoReportSummary.Controls.Add(this.lnkModuleInfoSummaryUnknown);
            this.pnlModuleInfoReportSummary.Controls.Add(this.lblCustGreenApps);
            this.pnlModuleInfoReportSummary.Controls.Add(this.lblStdGreenApps);
            this.pnlModuleInfoReportSummary.Controls.Add(this.lblCustUnknownApps);
            this.pnlModuleInfoReportSummary.Controls.Add(this.lblStdUnknownApps);
            this.pnlModuleInfoReportSummary.Controls.Add(this.lblCustAmberApps);
            this.pnlModuleInfoReportSummary.Controls.Add(this.lblStdAmberApps);
            this.pnlModuleInfoReportSummary.Controls.Add(this.lblCustRedApps);
            this.pnlModuleInfoReportSummary.Controls.Add(this.lblStdRedApps);
            this.pnlModuleInfoReportSummary.Location = new System.Drawing.Point(0, 32);
            this.pnlModuleInfoReportSummary.Name = "pnlModuleInfoReportSummary";
            this.pnlModuleInfoReportSummary.Size = new System.Drawing.Size(544, 158);
            this.pnlModuleInfoReportSummary.TabIndex = 29;
            // 
            // lblCustomised
            // 
            this.lblCustomised.AutoSize = true;
            this.lblCustomised.Location = new System.Drawing.Point(417, 8);
            this.lblCustomised.Name = "lblCustomised";
            this.lblCustomised.Size = new System.Drawing.Size(61, 13);
            this.lblCustomised.TabIndex = 34;
            this.lblCustomised.Text = "Customised";
            // 
            // lblStandard
            // 
            this.lblStandard.AutoSize = true;
            this.lblStandard.Location = new System.Drawing.Point(260, 8);
            this.lblStandard.Name = "lblStandard";
            this.lblStandard.Size = new System.Drawing.Size(50, 13);
            this.lblStandard.TabIndex = 34;
            this.lblStandard.Text = "Standard";
            // 
            // chartCustPnl
            // 
            this.chartCustPnl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.chartCustPnl.ErrorImage = Images.chartUnavailableTxt;
            this.chartCustPnl.InitialImage = Images.chartLoadingTxt;
            this.chartCustPnl.Location = new System.Drawing.Point(460, 32);
            this.chartCustPnl.Name = "chartCustPnl";
            this.chartCustPnl.Size = new System.Drawing.Size(80, 120);
            this.chartCustPnl.TabIndex = 33;
            this.chartCustPnl.TabStop = false;
            // 
            // chartStdPnl
            // 
            this.chartStdPnl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.chartStdPnl.ErrorImage = Images.chartUnavailableTxt;
            this.chartStdPnl.InitialImage = Images.chartLoadingTxt;
            this.chartStdPnl.Location = new System.Drawing.Point(294, 32);
            this.chartStdPnl.Name = "chartStdPnl";
            this.chartStdPnl.Size = new System.Drawing.Size(88, 120);
            this.chartStdPnl.TabIndex = 33;
            this.chartStdPnl.TabStop = false;
            // 
            // lblCustGreenPercent
            // 
            this.lblCustGreenPercent.Location = new System.Drawing.Point(376, 95);
            this.lblCustGreenPercent.Name = "lblCustGreenPercent";
            this.lblCustGreenPercent.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCustGreenPercent.Size = new System.Drawing.Size(40, 18);
            this.lblCustGreenPercent.TabIndex = 31;
            this.lblCustGreenPercent.Text = "100%";
            this.lblCustGreenPercent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblStdGreenPercent
            // 
            this.lblStdGreenPercent.Location = new System.Drawing.Point(215, 95);
            this.lblStdGreenPercent.Name = "lblStdGreenPercent";
            this.lblStdGreenPercent.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblStdGreenPercent.Size = new System.Drawing.Size(40, 18);
            this.lblStdGreenPercent.TabIndex = 31;
            this.lblStdGreenPercent.Text = "100%";
            this.lblStdGreenPercent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCustUnknownPercent
            // 
            this.lblCustUnknownPercent.Location = new System.Drawing.Point(376, 125);
            this.lblCustUnknownPercent.Name = "lblCustUnknownPercent";
            this.lblCustUnknownPercent.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCustUnknownPercent.Size = new System.Drawing.Size(40, 18);
            this.lblCustUnknownPercent.TabIndex = 30;
            this.lblCustUnknownPercent.Text = "100%";
            this.lblCustUnknownPercent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblStdUnknownPercent
            // 
            this.lblStdUnknownPercent.Location = new System.Drawing.Point(215, 125);
            this.lblStdUnknownPercent.Name = "lblStdUnknownPercent";
            this.lblStdUnknownPercent.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblStdUnknownPercent.Size = new System.Drawing.Size(40, 18);
            this.lblStdUnknownPercent.TabIndex = 30;
            this.lblStdUnknownPercent.Text = "100%";
            this.lblStdUnknownPercent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCustAmberPercent
            // 
            this.lblCustAmberPercent.Location = new System.Drawing.Point(376, 65);
            this.lblCustAmberPercent.Name = "lblCustAmberPercent";
            this.lblCustAmberPercent.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCustAmberPercent.Size = new System.Drawing.Size(40, 18);
            this.lblCustAmberPercent.TabIndex = 32;
            this.lblCustAmberPercent.Text = "100%";
            this.lblCustAmberPercent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblStdAmberPercent
            // 
            this.lblStdAmberPercent.Location = new System.Drawing.Point(215, 65);
            this.lblStdAmberPercent.Name = "lblStdAmberPercent";
            this.lblStdAmberPercent.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblStdAmberPercent.Size = new System.Drawing.Size(40, 18);
            this.lblStdAmberPercent.TabIndex = 32;
            this.lblStdAmberPercent.Text = "100%";
            this.lblStdAmberPercent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCustRedPercent
            // 
            this.lblCustRedPercent.Location = new System.Drawing.Point(376, 35);
            this.lblCustRedPercent.Name = "lblCustRedPercent";
            this.lblCustRedPercent.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCustRedPercent.Size = new System.Drawing.Size(40, 18);
            this.lblCustRedPercent.TabIndex = 29;
            this.lblCustRedPercent.Text = "100%";
            this.lblCustRedPercent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblStdRedPercent
            // 
            this.lblStdRedPercent.Location = new System.Drawing.Point(215, 35);
            this.lblStdRedPercent.Name = "lblStdRedPercent";
            this.lblStdRedPercent.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblStdRedPercent.Size = new System.Drawing.Size(40, 18);
            this.lblStdRedPercent.TabIndex = 29;
            this.lblStdRedPercent.Text = "100%";
            this.lblStdRedPercent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lnkModuleInfoSummaryUnknown
            // 
            this.lnkModuleInfoSummaryUnknown.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkModuleInfoSummaryUnknown.Image = Images.rag_99;
            this.lnkModuleInfoSummaryUnknown.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lnkModuleInfoSummaryUnknown.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lnkModuleInfoSummaryUnknown.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.lnkModuleInfoSummaryUnknown.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lnkModuleInfoSummaryUnknown.LinkColor = System.Drawing.Color.Black;
            this.lnkModuleInfoSummaryUnknown.Location = new System.Drawing.Point(6, 122);
            this.lnkModuleInfoSummaryUnknown.Name = "lnkModuleInfoSummaryUnknown";
            this.lnkModuleInfoSummaryUnknown.Padding = new System.Windows.Forms.Padding(32, 0, 0, 0);
            this.lnkModuleInfoSummaryUnknown.Size = new System.Drawing.Size(212, 24);
            this.lnkModuleInfoSummaryUnknown.TabIndex = 19;
            this.lnkModuleInfoSummaryUnknown.Text = "Apps not yet analysed";
            this.lnkModuleInfoSummaryUnknown.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCustGreenApps
            // 
            this.lblCustGreenApps.Location = new System.Drawing.Point(416, 95);
            this.lblCustGreenApps.Name = "lblCustGreenApps";
            this.lblCustGreenApps.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCustGreenApps.Size = new System.Drawing.Size(42, 18);
            this.lblCustGreenApps.TabIndex = 21;
            this.lblCustGreenApps.Text = "8888";
            this.lblCustGreenApps.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCustUnknownApps
            // 
            this.lblCustUnknownApps.Location = new System.Drawing.Point(416, 125);
            this.lblCustUnknownApps.Name = "lblCustUnknownApps";
            this.lblCustUnknownApps.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCustUnknownApps.Size = new System.Drawing.Size(42, 18);
            this.lblCustUnknownApps.TabIndex = 6;
            this.lblCustUnknownApps.Text = "8888";
            this.lblCustUnknownApps.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblStdUnknownApps
            // 
            this.lblStdUnknownApps.Location = new System.Drawing.Point(256, 125);
            this.lblStdUnknownApps.Name = "lblStdUnknownApps";
            this.lblStdUnknownApps.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblStdUnknownApps.Size = new System.Drawing.Size(36, 18);
            this.lblStdUnknownApps.TabIndex = 6;
            this.lblStdUnknownApps.Text = "8888";
            this.lblStdUnknownApps.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCustAmberApps
            // 
            this.lblCustAmberApps.Location = new System.Drawing.Point(416, 65);
            this.lblCustAmberApps.Name = "lblCustAmberApps";
            this.lblCustAmberApps.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCustAmberApps.Size = new System.Drawing.Size(42, 18);
            this.lblCustAmberApps.TabIndex = 22;
            this.lblCustAmberApps.Text = "8888";
            this.lblCustAmberApps.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCustRedApps
            // 
            this.lblCustRedApps.Location = new System.Drawing.Point(416, 35);
            this.lblCustRedApps.Name = "lblCustRedApps";
            this.lblCustRedApps.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCustRedApps.Size = new System.Drawing.Size(42, 18);
            this.lblCustRedApps.TabIndex = 6;
            this.lblCustRedApps.Text = "8888";
            this.lblCustRedApps.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblStdRedApps
            // 
            this.lblStdRedApps.Location = new System.Drawing.Point(256, 35);
            this.lblStdRedApps.Name = "lblStdRedApps";
            this.lblStdRedApps.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblStdRedApps.Size = new System.Drawing.Size(36, 18);
            this.lblStdRedApps.TabIndex = 6;
            this.lblStdRedApps.Text = "8888";
            this.lblStdRedApps.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lnkModuleInfoSummaryHeader
            // 
            this.lnkModuleInfoSummaryHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkModuleInfoSummaryHeader.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lnkModuleInfoSummaryHeader.Image = Images.ico_reports;
            this.lnkModuleInfoSummaryHeader.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lnkModuleInfoSummaryHeader.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lnkModuleInfoSummaryHeader.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.lnkModuleInfoSummaryHeader.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lnkModuleInfoSummaryHeader.LinkColor = System.Drawing.Color.RoyalBlue;
            this.lnkModuleInfoSummaryHeader.Location = new System.Drawing.Point(0, 0);
            this.lnkModuleInfoSummaryHeader.Name = "lnkModuleInfoSummaryHeader";
            this.lnkModuleInfoSummaryHeader.Padding = new System.Windows.Forms.Padding(32, 0, 0, 0);
            this.lnkModuleInfoSummaryHeader.Size = new System.Drawing.Size(206, 24);
            this.lnkModuleInfoSummaryHeader.TabIndex = 25;
            this.lnkModuleInfoSummaryHeader.Text = "Loading Report Info ...";
            this.lnkModuleInfoSummaryHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelModuleInfoDivider
            // 
            this.panelModuleInfoDivider.Location = new System.Drawing.Point(36, 26);
            this.panelModuleInfoDivider.Name = "panelModuleInfoDivider";
            this.panelModuleInfoDivider.Size = new System.Drawing.Size(457, 1);
            this.panelModuleInfoDivider.TabIndex = 24;
            this.panelModuleInfoDivider.Paint += new System.Windows.Forms.PaintEventHandler(this.borderPanel_Paint);
            // 
            // btnGrowModuleInfoSummary
            // 
            this.btnGrowModuleInfoSummary.BackColor = System.Drawing.Color.Transparent;
            this.btnGrowModuleInfoSummary.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnGrowModuleInfoSummary.FlatAppearance.BorderSize = 0;
            this.btnGrowModuleInfoSummary.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnGrowModuleInfoSummary.ImageKey = "rollup_16_up.gif";
            this.btnGrowModuleInfoSummary.ImageList = this.imageList1;
            this.btnGrowModuleInfoSummary.Location = new System.Drawing.Point(486, 11);
            this.btnGrowModuleInfoSummary.Margin = new System.Windows.Forms.Padding(0);
            this.btnGrowModuleInfoSummary.Name = "btnGrowModuleInfoSummary";
            this.btnGrowModuleInfoSummary.Size = new System.Drawing.Size(16, 16);
            this.btnGrowModuleInfoSummary.TabIndex = 23;
            this.btnGrowModuleInfoSummary.TabStop = false;
            this.btnGrowModuleInfoSummary.UseVisualStyleBackColor = false;
            this.btnGrowModuleInfoSummary.Click += new System.EventHandler(this.btnGrowModuleInfoSummary_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "rollup_16_up.gif");
            this.imageList1.Images.SetKeyName(1, "rollup_16_down.gif");
            // 
            // lnkLblReport
            // 
            this.lnkLblReport.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkLblReport.Image = Images.ico_reports;
            this.lnkLblReport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lnkLblReport.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lnkLblReport.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lnkLblReport.LinkColor = System.Drawing.Color.RoyalBlue;
            this.lnkLblReport.Location = new System.Drawing.Point(277, -1);
            this.lnkLblReport.Name = "lnkLblReport";
            this.lnkLblReport.Padding = new System.Windows.Forms.Padding(32, 0, 0, 0);
            this.lnkLblReport.Size = new System.Drawing.Size(206, 24);
            this.lnkLblReport.TabIndex = 25;
            this.lnkLblReport.TabStop = true;
            this.lnkLblReport.Text = "Loading Report Link ...";
            this.lnkLblReport.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // RuleModuleInfoPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pnlModuleInfoReportSummary);
            this.Controls.Add(this.lnkLblReport);
            this.Controls.Add(this.lnkModuleInfoSummaryHeader);
            this.Controls.Add(this.panelModuleInfoDivider);
            this.Controls.Add(this.btnGrowModuleInfoSummary);
            this.Name = "RuleModuleInfoPanel";
            this.Size = new System.Drawing.Size(543, 193);
            this.pnlModuleInfoReportSummary.ResumeLayout(false);
            this.pnlModuleInfoReportSummary.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartCustPnl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartStdPnl)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.LinkLabel lnkModuleInfoSummaryRed;
        private System.Windows.Forms.LinkLabel lnkModuleInfoSummaryGreen;
        private System.Windows.Forms.LinkLabel lnkModuleInfoSummaryAmber;
        private System.Windows.Forms.Label lblStdGreenApps;
        private System.Windows.Forms.Label lblStdAmberApps;
        private System.Windows.Forms.Panel pnlModuleInfoReportSummary;
        private System.Windows.Forms.LinkLabel lnkModuleInfoSummaryUnknown;
        private System.Windows.Forms.Label lblStdUnknownApps;
        private System.Windows.Forms.Label lblStdRedApps;
        private System.Windows.Forms.LinkLabel lnkModuleInfoSummaryHeader;
        private System.Windows.Forms.Panel panelModuleInfoDivider;
        private System.Windows.Forms.Button btnGrowModuleInfoSummary;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.LinkLabel lnkLblReport;
        private System.Windows.Forms.Label lblStdGreenPercent;
        private System.Windows.Forms.Label lblStdUnknownPercent;
        private System.Windows.Forms.Label lblStdAmberPercent;
        private System.Windows.Forms.Label lblStdRedPercent;
        private System.Windows.Forms.PictureBox chartStdPnl;
        private System.Windows.Forms.Label lblCustGreenApps;
        private System.Windows.Forms.Label lblCustUnknownApps;
        private System.Windows.Forms.Label lblCustAmberApps;
        private System.Windows.Forms.Label lblCustRedApps;
        private System.Windows.Forms.Label lblCustGreenPercent;
        private System.Windows.Forms.Label lblCustUnknownPercent;
        private System.Windows.Forms.Label lblCustAmberPercent;
        private System.Windows.Forms.Label lblCustRedPercent;
        private System.Windows.Forms.Label lblCustomised;
        private System.Windows.Forms.Label lblStandard;
        private System.Windows.Forms.PictureBox chartCustPnl;
    }
}
