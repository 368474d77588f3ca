namespace BriveTor.ASM.Export
{
    partial class ReportExportChooseLevelsFormat
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportExportChooseLevelsFormat));
            this.lblWelcome = new System.Windows.Forms.Label();
            this.chkOverview = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkRemActions = new System.Windows.Forms.CheckBox();
            this.chkRemIssues = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.chkApplicationAction = new System.Windows.Forms.CheckBox();
            this.chkApplicationIssues = new System.Windows.Forms.CheckBox();
            this.chkEstateview = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chkFormatPDF = new System.Windows.Forms.CheckBox();
            this.chkFormatExcel = new System.Windows.Forms.CheckBox();
            this.chkFormatMHT = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblWelcome
            // 
            resources.ApplyResources(this.lblWelcome, "lblWelcome");
            this.lblWelcome.Name = "lblWelcome";
            // 
            // chkOverview
            // 
            resources.ApplyResources(this.chkOverview, "chkOverview");
            this.chkOverview.Name = "chkOverview";
            this.chkOverview.UseVisualStyleBackColor = true;
            this.chkOverview.CheckedChanged += new System.EventHandler(this.chkOverview_CheckedChanged);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.chkRemActions);
            this.groupBox1.Controls.Add(this.chkRemIssues);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.chkApplicationAction);
            this.groupBox1.Controls.Add(this.chkApplicationIssues);
            this.groupBox1.Controls.Add(this.chkOverview);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
            // 
            // chkRemActions
            // 
            resources.ApplyResources(this.chkRemActions, "chkRemActions");
            this.chkRemActions.Name = "chkRemActions";
            this.chkRemActions.UseVisualStyleBackColor = true;
            this.chkRemActions.CheckedChanged += new System.EventHandler(this.chkRemActions_CheckedChanged);
            // 
            // chkRemIssues
            // 
            resources.ApplyResources(this.chkRemIssues, "chkRemIssues");
            this.chkRemIssues.Name = "chkRemIssues";
            this.chkRemIssues.UseVisualStyleBackColor = true;
            this.chkRemIssues.CheckedChanged += new System.EventHandler(this.chkRemIssues_CheckedChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // chkApplicationAction
            // 
            resources.ApplyResources(this.chkApplicationAction, "chkApplicationAction");
            this.chkApplicationAction.Name = "chkApplicationAction";
            this.chkApplicationAction.UseVisualStyleBackColor = true;
            this.chkApplicationAction.CheckedChanged += new System.EventHandler(this.chkApplicationAction_CheckedChanged);
            // 
            // chkApplicationIssues
            // 
            resources.ApplyResources(this.chkApplicationIssues, "chkApplicationIssues");
            this.chkApplicationIssues.Name = "chkApplicationIssues";
            this.chkApplicationIssues.UseVisualStyleBackColor = true;
            this.chkApplicationIssues.CheckedChanged += new System.EventHandler(this.chkApplicationIssues_CheckedChanged);
            // 
            // chkEstateview
            // 
            resources.ApplyResources(this.chkEstateview, "chkEstateview");
            this.chkEstateview.Name = "chkEstateview";
            this.chkEstateview.UseVisualStyleBackColor = true;
            this.chkEstateview.CheckedChanged += new System.EventHandler(this.chkEstateview_CheckedChanged);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.chkFormatPDF);
            this.groupBox2.Controls.Add(this.chkFormatExcel);
            this.groupBox2.Controls.Add(this.chkFormatMHT);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // chkFormatPDF
            // 
            resources.ApplyResources(this.chkFormatPDF, "chkFormatPDF");
            this.chkFormatPDF.Name = "chkFormatPDF";
            this.chkFormatPDF.UseVisualStyleBackColor = true;
            this.chkFormatPDF.CheckedChanged += new System.EventHandler(this.chkFormatPDF_CheckedChanged);
            // 
            // chkFormatExcel
            // 
            resources.ApplyResources(this.chkFormatExcel, "chkFormatExcel");
            this.chkFormatExcel.Name = "chkFormatExcel";
            this.chkFormatExcel.UseVisualStyleBackColor = true;
            this.chkFormatExcel.CheckedChanged += new System.EventHandler(this.chkFormatExcel_CheckedChanged);
            // 
            // chkFormatMHT
            // 
            resources.ApplyResources(this.chkFormatMHT, "chkFormatMHT");
            this.chkFormatMHT.Name = "chkFormatMHT";
            this.chkFormatMHT.UseVisualStyleBackColor = true;
            this.chkFormatMHT.CheckedChanged += new System.EventHandler(this.chkFormatMHT_CheckedChanged);
            // 
            // ReportExportChooseLevelsFormat
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lblWelcome);
            this.Controls.Add(this.chkEstateview);
            this.Name = "ReportExportChooseLevelsFormat";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
