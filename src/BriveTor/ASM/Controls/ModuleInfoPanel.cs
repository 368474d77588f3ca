/*
 * Summarises the rule modules of one product. The constructor keeps only the supplied modules
 * whose ProductName equals groupIdentifier. It stacks a RuleModuleInfoPanel for each one below the
 * description area and grows both itself and pnlModuleInfo by each sub-panel's height.
 * GetReportRAGCount counts each module's RAG entries, after HomogeniseJournalRags has reduced the
 * raw values to rag_enum keys, and the constructor adds those counts to this panel's standard and
 * customised totals. rmip_HeightChange shifts the sub-panels lying below one that resizes.
 * SetLicensePeriod is called separately to fill in the licence dates and the progress bar.
 */
namespace BriveTor.ASM.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using BriveTor.ASM.Common.WebServices;
    using BriveTor.ASM.Controls.SideMenu;
    using BriveTor.ASM.Profiles;
    using BriveTor.ASM.Utilities;
    using Size = System.Drawing.Size;
	
    /// <summary>
    /// This control displays aggregate module group information.
    /// </summary>
    public class ModuleInfoPanel : UserControl
    {
        /// <summary>
        /// The member values match the remainders that HomogeniseJournalRags passes through
        /// unchanged, so casting a remainder of 0, 5, 10 or -1 lands on a member.
        /// </summary>
        private enum rag_enum
        {
            unknown = -1,
            green = 0,
            amber = 5,
            red = 10
        }

        public struct RuleModuleRagInfo
        {
            public RuleModule Module           { get; set; }
            public ReportAppRAGS[] RagData     { get; set; }
            /// <summary>
            /// The setter is internal, so only code in this assembly can mark a module as
            /// customised.
            /// </summary>
            public bool Customised { get; internal set; }
        }

        #region Constructors

        internal ModuleInfoPanel(string groupIdentifier, IEnumerable<RuleModuleRagInfo> moduleInfo)
        {
            this.Total = 0;
            this.CustomisedRed = 0;
            this.CustomisedAmber = 0;
            this.CustomisedGreen = 0;
            this.StandardRed = 0;
            this.StandardAmber = 0;
            this.StandardGreen = 0;

            this.InitializeComponent();
            // Adds the single row whose cell [0, 0] SetLicensePeriod reads; without it that
            // indexer would fail.
            this.dataGridViewModuleExpiryProgress.Rows.Add();

            // Starts at -1 so the first matching module gets slot 0, and skipped modules leave no
            // gaps in the stacking.
            int y = -1;
            foreach (var rmi in moduleInfo)
            {
                RuleModule rm = rmi.Module;
                if (rm.ProductName != groupIdentifier)
                    continue;

                y++;
                var rmip = new RuleModuleInfoPanel {Parent = pnlModuleInfo};
                // For example, with sub-panels 40 px high, the second match (y = 1) sits at 96 +
                // 40 + 5 = 141, and the first sits at 101, inside the 106 px designer height of
                // pnlModuleInfo.
                rmip.Location = new Point(9, 96 + y * rmip.Height + 5);
                rmip.Name = rm.Identifier;
                rmip.RuleModuleName = rm.Name;
                // The icon is set again on every matching module, so the Licensed flag of the last
                // match decides which image shows.
                if (rm.Licensed)
                    picBoxModuleIcon.BackgroundImage = Images.reports_icon48_refelect_rem;
                else
                    picBoxModuleIcon.BackgroundImage = Images.reports_icon48_refelect_qui;
                rmip.RuleModuleImage = Imaging.GetImageFromBytes(rm.Icon);
                // Likewise the last match with a non-empty description wins.
                if (rm.Description != "") lnkModuleDesc.Text = rm.Description;
                // Dictionary.Add throws ArgumentException if two matching modules share an
                // Identifier.
                modules.Add(rm.Identifier, rmip);
                rmip.HeightChange += rmip_HeightChange;
                Size = new Size(Size.Width, Size.Height + rmip.Size.Height);
                pnlModuleInfo.Size = new Size(pnlModuleInfo.Width, pnlModuleInfo.Height + rmip.Size.Height);

                #region Set RAGs for Rule Module

                int standard_green; int standard_amber; int standard_red;
                int customisedGreen; int customisedAmber; int customisedRed; int total;
                bool customised = rmi.Customised;
                GetReportRAGCount(rmi, out standard_green, out standard_amber, out standard_red, 
                    out customisedGreen, out customisedAmber, out customisedRed, out total);

                this.Total += total;

                this.StandardGreen += standard_green;
                this.StandardAmber += standard_amber;
                this.StandardRed += standard_red;
                this.CustomisedGreen += customisedGreen;
                this.CustomisedAmber += customisedAmber;
                this.CustomisedRed += customisedRed;
                
                // The arguments go in red, amber, green order, the reverse of GetReportRAGCount's
                // out parameters.
                rmip.Update(standard_red, standard_amber, standard_green, customisedRed, customisedAmber, customisedGreen, total,customised);

                #endregion
            }
        }

        #endregion

        #region API

        /// <summary>
        /// Sets the header text.
        /// </summary>
        public string Title
        {
            set
            {
                this.mpItemModuleInfoMarquee.Text = value;
            }
        }

        public int StandardGreen { get; private set; }
        public int StandardAmber { get; private set; }
        public int StandardRed { get; private set; }

        /// <summary>
        /// The customised totals are accumulated but readable only inside this class.
        /// </summary>
        private int CustomisedGreen { get; set; }
        private int CustomisedAmber { get; set; }
        private int CustomisedRed { get; set; }

        public int Total { get; private set; }

        public void SetLicensePeriod(DateTime expiry, DateTime start)
        {
            // The "/" in the format is the culture's date separator.
            this.lblLickEnd.Text = string.Format("{0:yyyy/MM/dd}", expiry);
            this.lblLickStart.Text = string.Format("{0:yyyy/MM/dd}", start);
            TimeSpan totalduration = expiry.Subtract(start);
            // Elapsed time runs from start to the current UTC time. For example, a 100-day licence
            // with 25 days elapsed gives a progress value of 25. The result is not clamped, so it
            // is negative before start and above 100 after expiry.
            TimeSpan uptolatest = DateTime.Now.ToUniversalTime().Subtract(start);
            var cell = (ProgressCellModule)this.dataGridViewModuleExpiryProgress[0, 0];
            cell.ProgressValue =(int)( (float)uptolatest.Ticks / (float)totalduration.Ticks * 100);
            cell.ProgressValue2 = cell.ProgressValue;
        }

        #endregion

        /// <summary>
        /// Keyed by RuleModule.Identifier; rmip_HeightChange walks its values to reposition the
        /// panels.
        /// </summary>
        private readonly Dictionary<string, RuleModuleInfoPanel> modules = new Dictionary<string, RuleModuleInfoPanel>(10);

        #region Utility

        /// <summary>
        /// The raw value is reduced modulo 100, and the remainders 30, 20 and 40 are remapped. For
        /// example, 130 gives red and 105 gives amber (5). Because C# keeps the sign, -1 stays -1
        /// and gives unknown. Any other remainder becomes a value that is not among
        /// GetReportRAGCount's preset keys, so its ++ would throw KeyNotFoundException.
        /// </summary>
        private static rag_enum HomogeniseJournalRags(int journal_rag)
        {
            int mod = journal_rag % 100;
            switch(mod)
            {
                case 30: return rag_enum.red;
                case 20: return rag_enum.amber;
                case 40: return rag_enum.green;
                default: return (rag_enum)mod;
            }
        }

        private static void GetReportRAGCount(RuleModuleRagInfo rm_info, out int standard_green, out int standardAmber, out int standard_red, out int customisedGreen, out int customisedAmber, out int customisedRed, out int total)
        {
            // Side effect on shared session state: each call overwrites the current report
            // identifier, so after construction it holds the last matching module's identifier.
            UserProfile.Instance.SessionData.CurrentReportIdentifier = rm_info.Module.Identifier;

            var std_rag_stats = new Dictionary<rag_enum, int>();
            var cust_rag_stats = new Dictionary<rag_enum, int>();

            // All four keys start at 0 so that the ++ below can read an existing entry.
            std_rag_stats[rag_enum.unknown] = std_rag_stats[rag_enum.green] = std_rag_stats[rag_enum.amber] = std_rag_stats[rag_enum.red] = 0;
            cust_rag_stats[rag_enum.unknown] = cust_rag_stats[rag_enum.green] = cust_rag_stats[rag_enum.amber] = cust_rag_stats[rag_enum.red] = 0;
            var app_rags = rm_info.RagData;
            foreach (var app_rag in app_rags)
            {
                // A journal RAG takes precedence and counts the same value in both tallies.
                // Otherwise the standard and customised values are counted separately, and an
                // entry whose standard value is -1 is counted in neither.
                if (app_rag.journal_rag != null)
                {
                    std_rag_stats[HomogeniseJournalRags(app_rag.journal_rag.Value)]++;
                    cust_rag_stats[HomogeniseJournalRags(app_rag.journal_rag.Value)]++;
                }
                else if (app_rag.standard != -1)
                {
                    std_rag_stats[HomogeniseJournalRags(app_rag.standard)]++;
                    cust_rag_stats[HomogeniseJournalRags(app_rag.customised)]++;
                }
            }
            standard_green = std_rag_stats[rag_enum.green];
            standardAmber = std_rag_stats[rag_enum.amber];
            standard_red = std_rag_stats[rag_enum.red];

            customisedGreen = cust_rag_stats[rag_enum.green];
            customisedAmber = cust_rag_stats[rag_enum.amber];
            customisedRed = cust_rag_stats[rag_enum.red];
            // Counts every entry, including skipped and unknown ones, so total can exceed green +
            // amber + red.
            total = app_rags.Length;
        }

        /// <summary>
        /// Grows, or shrinks for a negative delta, both this control and pnlModuleInfo. It moves
        /// only the panels whose Y is strictly greater than e.YLocal, which leaves the resized
        /// panel where it is.
        /// </summary>
        private void rmip_HeightChange(object sender, RuleModuleInfoPanel.HeightChangeArgs e)
        {
            Height += e.HeightDelta;
            pnlModuleInfo.Height += e.HeightDelta;
            foreach (RuleModuleInfoPanel rmip in modules.Values)
            {
                Point p = rmip.Location;
                if (p.Y > e.YLocal)
                {
                    rmip.Location = new Point(rmip.Location.X, rmip.Location.Y + e.HeightDelta);
                }
            }
            pnlModuleInfo.Invalidate();
        }

        /// <summary>
        /// Draws a 1 px border inset by one pixel so that its right and bottom edges fall inside
        /// the panel.
        /// </summary>
        private void borderPanel_Paint(object sender, PaintEventArgs e)
        {
            var panel = sender as Panel;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;   
            Brush borderBrush = new SolidBrush(Color.FromArgb(131, 165, 187));
            var borderPen = new Pen(borderBrush);
            e.Graphics.DrawRectangle(borderPen, new Rectangle(0, 0, panel.Width -1 , panel.Height -1));
            borderPen.Dispose();
        }

        #region Framework Overrides & Event Processing
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #endregion

        #region Windows designer generated code - Maintenance of this code can cause your control to become corrupt and unusable

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel pnlModuleInfo;
        private System.Windows.Forms.DataGridView dataGridViewModuleExpiryProgress;
        private System.Windows.Forms.LinkLabel lnkModuleDesc;
        private System.Windows.Forms.PictureBox picBoxModuleIcon;
        private System.Windows.Forms.Label lblLickEnd;
        private System.Windows.Forms.Label lblLickStart;
        private System.Windows.Forms.Label lblModuleSpecificExpiry;
        private ParentButton mpItemModuleInfoMarquee;
        private ImageList imageListRoleButtons;
        private DataGridViewProgressColumnModule dataGridViewProgressColumn1;
        private DataGridViewProgressColumnModule dataGridViewProgressColumnModule1;
        
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModuleInfoPanel));
            this.pnlModuleInfo = new System.Windows.Forms.Panel();
            this.dataGridViewModuleExpiryProgress = new System.Windows.Forms.DataGridView();
            this.dataGridViewProgressColumn1 = new BriveTor.ASM.Controls.DataGridViewProgressColumnModule();
            this.lnkModuleDesc = new System.Windows.Forms.LinkLabel();
            this.picBoxModuleIcon = new System.Windows.Forms.PictureBox();
            this.lblLickEnd = new System.Windows.Forms.Label();
            this.lblLickStart = new System.Windows.Forms.Label();
            this.lblModuleSpecificExpiry = new System.Windows.Forms.Label();
            this.mpItemModuleInfoMarquee = new BriveTor.ASM.Controls.SideMenu.ParentButton("Module Information");
            this.imageListRoleButtons = new System.Windows.Forms.ImageList(this.components);
            this.dataGridViewProgressColumnModule1 = new BriveTor.ASM.Controls.DataGridViewProgressColumnModule();
            this.pnlModuleInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewModuleExpiryProgress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxModuleIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlModuleInfo
            // 
            this.pnlModuleInfo.BackColor = System.Drawing.Color.White;
            this.pnlModuleInfo.Controls.Add(this.dataGridViewModuleExpiryProgress);
            this.pnlModuleInfo.Controls.Add(this.lnkModuleDesc);
            this.pnlModuleInfo.Controls.Add(this.picBoxModuleIcon);
            this.pnlModuleInfo.Controls.Add(this.lblLickEnd);
            this.pnlModuleInfo.Controls.Add(this.lblLickStart);
            this.pnlModuleInfo.Controls.Add(this.lblModuleSpecificExpiry);
            this.pnlModuleInfo.Location = new System.Drawing.Point(0, 30);
            this.pnlModuleInfo.Margin = new System.Windows.Forms.Padding(0);
            this.pnlModuleInfo.Name = "pnlModuleInfo";
            this.pnlModuleInfo.Size = new System.Drawing.Size(561, 106);
            this.pnlModuleInfo.TabIndex = 17;
            this.pnlModuleInfo.Paint += new System.Windows.Forms.PaintEventHandler(this.borderPanel_Paint);
            // 
            // dataGridViewModuleExpiryProgress
            // 
            this.dataGridViewModuleExpiryProgress.AllowUserToAddRows = false;
            this.dataGridViewModuleExpiryProgress.AllowUserToDeleteRows = false;
            this.dataGridViewModuleExpiryProgress.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewModuleExpiryProgress.ColumnHeadersVisible = false;
            this.dataGridViewModuleExpiryProgress.Columns.AddRange(
                new System.Windows.Forms.DataGridViewColumn[]
                    {
                        this.dataGridViewProgressColumn1
                    });
            this.dataGridViewModuleExpiryProgress.Location = new System.Drawing.Point(70, 66);
            this.dataGridViewModuleExpiryProgress.Name = "dataGridViewModuleExpiryProgress";
            this.dataGridViewModuleExpiryProgress.ReadOnly = true;
            this.dataGridViewModuleExpiryProgress.RowHeadersVisible = false;
            this.dataGridViewModuleExpiryProgress.Size = new System.Drawing.Size(304, 14);
            this.dataGridViewModuleExpiryProgress.TabIndex = 24;
            // 
            // dataGridViewProgressColumn1
            // 
            this.dataGridViewProgressColumn1.Frozen = true;
            this.dataGridViewProgressColumn1.HeaderText = "Progress Bar";
            this.dataGridViewProgressColumn1.Name = "dataGridViewProgressColumn1";
            this.dataGridViewProgressColumn1.ReadOnly = true;
            this.dataGridViewProgressColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewProgressColumn1.Width = 329;
            // 
            // lnkModuleDesc
            // 
            this.lnkModuleDesc.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkModuleDesc.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lnkModuleDesc.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lnkModuleDesc.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lnkModuleDesc.LinkColor = System.Drawing.Color.Black;
            this.lnkModuleDesc.Location = new System.Drawing.Point(67, 11);
            this.lnkModuleDesc.Name = "lnkModuleDesc";
            this.lnkModuleDesc.Size = new System.Drawing.Size(435, 52);
            this.lnkModuleDesc.TabIndex = 12;
            this.lnkModuleDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // picBoxModuleIcon
            // 
            this.picBoxModuleIcon.BackgroundImage = global::BriveTor.ASM.Images.ico_mod_compat;
            this.picBoxModuleIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.picBoxModuleIcon.Location = new System.Drawing.Point(9, 8);
            this.picBoxModuleIcon.Name = "picBoxModuleIcon";
            this.picBoxModuleIcon.Size = new System.Drawing.Size(48, 65);
            this.picBoxModuleIcon.TabIndex = 21;
            this.picBoxModuleIcon.TabStop = false;
            // 
            // lblLickEnd
            // 
            this.lblLickEnd.AutoSize = true;
            this.lblLickEnd.Font = new System.Drawing.Font("Segoe UI", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLickEnd.Location = new System.Drawing.Point(317, 83);
            this.lblLickEnd.Name = "lblLickEnd";
            this.lblLickEnd.Size = new System.Drawing.Size(46, 12);
            this.lblLickEnd.TabIndex = 18;
            this.lblLickEnd.Text = "Loading...";
            // 
            // lblLickStart
            // 
            this.lblLickStart.AutoSize = true;
            this.lblLickStart.Font = new System.Drawing.Font("Segoe UI", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLickStart.Location = new System.Drawing.Point(68, 83);
            this.lblLickStart.Name = "lblLickStart";
            this.lblLickStart.Size = new System.Drawing.Size(46, 12);
            this.lblLickStart.TabIndex = 18;
            this.lblLickStart.Text = "Loading...";
            // 
            // lblModuleSpecificExpiry
            // 
            this.lblModuleSpecificExpiry.AutoSize = true;
            this.lblModuleSpecificExpiry.Location = new System.Drawing.Point(405, 67);
            this.lblModuleSpecificExpiry.Name = "lblModuleSpecificExpiry";
            this.lblModuleSpecificExpiry.Size = new System.Drawing.Size(103, 13);
            this.lblModuleSpecificExpiry.TabIndex = 18;
            this.lblModuleSpecificExpiry.Text = "Module Subscription";
            // 
            // mpItemModuleInfoMarquee
            // 
            this.mpItemModuleInfoMarquee.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mpItemModuleInfoMarquee.ForeColor = System.Drawing.SystemColors.Desktop;
            this.mpItemModuleInfoMarquee.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mpItemModuleInfoMarquee.Location = new System.Drawing.Point(0, 0);
            this.mpItemModuleInfoMarquee.Margin = new System.Windows.Forms.Padding(0);
            this.mpItemModuleInfoMarquee.Name = "mpItemModuleInfoMarquee";
            this.mpItemModuleInfoMarquee.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.mpItemModuleInfoMarquee.Size = new System.Drawing.Size(561, 30);
            this.mpItemModuleInfoMarquee.TabIndex = 16;
            this.mpItemModuleInfoMarquee.TabStop = true;
            this.mpItemModuleInfoMarquee.Text = "   Loading Module Information ...";
            // 
            // imageListRoleButtons
            // 
            this.imageListRoleButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListRoleButtons.ImageStream")));
            this.imageListRoleButtons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListRoleButtons.Images.SetKeyName(0, "rollup_24_down.gif");
            this.imageListRoleButtons.Images.SetKeyName(1, "rollup_24_up.gif");
            // 
            // dataGridViewProgressColumnModule1
            // 
            this.dataGridViewProgressColumnModule1.Frozen = true;
            this.dataGridViewProgressColumnModule1.HeaderText = "Progress Bar";
            this.dataGridViewProgressColumnModule1.Name = "dataGridViewProgressColumnModule1";
            this.dataGridViewProgressColumnModule1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewProgressColumnModule1.Width = 329;
            // 
            // ModuleInfoPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.pnlModuleInfo);
            this.Controls.Add(this.mpItemModuleInfoMarquee);
            this.Name = "ModuleInfoPanel";
            this.Size = new System.Drawing.Size(561, 146);
            this.pnlModuleInfo.ResumeLayout(false);
            this.pnlModuleInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewModuleExpiryProgress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxModuleIcon)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
