namespace BriveTor.ASM.Common.Extensions.Controls {
   partial class SolutionsForm {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing) {
         if (disposing && (components != null)) {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code

      /// <summary>
      /// Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SolutionsForm));
            this.btnClose = new System.Windows.Forms.Button();
            this.lbSolutions = new System.Windows.Forms.Label();
            this.lbTemplates = new System.Windows.Forms.Label();
            this.lvTemplates = new BriveTor.ASM.Common.Extensions.Controls.SolutionTemplateListView();
            this.lvSolutions = new BriveTor.ASM.Common.Extensions.Controls.SolutionListView();
            this.pictProgress = new System.Windows.Forms.PictureBox();
            this.lblProgress = new System.Windows.Forms.Label();
            this.workerSolutions = new System.ComponentModel.BackgroundWorker();
            this.pictTemplateProgress = new System.Windows.Forms.PictureBox();
            this.lblTemplateProgress = new System.Windows.Forms.Label();
            this.workerTemplates = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.pictProgress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictTemplateProgress)).BeginInit();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lbSolutions
            // 
            resources.ApplyResources(this.lbSolutions, "lbSolutions");
            this.lbSolutions.Name = "lbSolutions";
            // 
            // lbTemplates
            // 
            resources.ApplyResources(this.lbTemplates, "lbTemplates");
            this.lbTemplates.Name = "lbTemplates";
            // 
            // lvTemplates
            // 
            resources.ApplyResources(this.lvTemplates, "lvTemplates");
            this.lvTemplates.Name = "lvTemplates";
            this.lvTemplates.OwnerDraw = true;
            this.lvTemplates.ShowItemToolTips = true;
            this.lvTemplates.UseCompatibleStateImageBehavior = false;
            this.lvTemplates.View = System.Windows.Forms.View.Details;
            // 
            // lvSolutions
            // 
            resources.ApplyResources(this.lvSolutions, "lvSolutions");
            this.lvSolutions.Name = "lvSolutions";
            this.lvSolutions.OwnerDraw = true;
            this.lvSolutions.UseCompatibleStateImageBehavior = false;
            this.lvSolutions.View = System.Windows.Forms.View.Details;
            // 
            // pictProgress
            // 
            resources.ApplyResources(this.pictProgress, "pictProgress");
            this.pictProgress.Name = "pictProgress";
            this.pictProgress.TabStop = false;
            // 
            // lblProgress
            // 
            resources.ApplyResources(this.lblProgress, "lblProgress");
            this.lblProgress.Name = "lblProgress";
            // 
            // workerSolutions
            // 
            this.workerSolutions.WorkerReportsProgress = true;
            this.workerSolutions.WorkerSupportsCancellation = true;
            this.workerSolutions.DoWork += new System.ComponentModel.DoWorkEventHandler(this.workerSolutions_DoWork);
            this.workerSolutions.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.workerSolutions_ProgressChanged);
            this.workerSolutions.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.workerSolutions_RunWorkerCompleted);
            // 
            // pictTemplateProgress
            // 
            resources.ApplyResources(this.pictTemplateProgress, "pictTemplateProgress");
            this.pictTemplateProgress.Name = "pictTemplateProgress";
            this.pictTemplateProgress.TabStop = false;
            // 
            // lblTemplateProgress
            // 
            resources.ApplyResources(this.lblTemplateProgress, "lblTemplateProgress");
            this.lblTemplateProgress.Name = "lblTemplateProgress";
            // 
            // workerTemplates
            // 
            this.workerTemplates.WorkerSupportsCancellation = true;
            this.workerTemplates.DoWork += new System.ComponentModel.DoWorkEventHandler(this.workerTemplates_DoWork);
            this.workerTemplates.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.workerTemplates_RunWorkerCompleted);
            // 
            // SolutionsForm
            // 
            this.AcceptButton = this.btnClose;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblTemplateProgress);
            this.Controls.Add(this.pictTemplateProgress);
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.pictProgress);
            this.Controls.Add(this.lbTemplates);
            this.Controls.Add(this.lvTemplates);
            this.Controls.Add(this.lvSolutions);
            this.Controls.Add(this.lbSolutions);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SolutionsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SolutionsForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictProgress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictTemplateProgress)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

      }

      #endregion

      private System.Windows.Forms.Button btnClose;
      private System.Windows.Forms.Label lbSolutions;
      private SolutionListView lvSolutions;
      private SolutionTemplateListView lvTemplates;
      private System.Windows.Forms.Label lbTemplates;
      private System.Windows.Forms.PictureBox pictProgress;
      private System.Windows.Forms.Label lblProgress;
      private System.ComponentModel.BackgroundWorker workerSolutions;
      private System.Windows.Forms.PictureBox pictTemplateProgress;
      private System.Windows.Forms.Label lblTemplateProgress;
      private System.ComponentModel.BackgroundWorker workerTemplates;

   }
}
