namespace BriveTor.ASM.Import
{
  partial class DepDeltaMapping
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
      this.tvPredecessors = new System.Windows.Forms.TreeView();
      this.tvSuccessor = new System.Windows.Forms.TreeView();
      this.grpImagedetails = new System.Windows.Forms.GroupBox();
      this.lblInfoImageDescription = new System.Windows.Forms.Label();
      this.lblInfoMinor = new System.Windows.Forms.Label();
      this.lblInfoMajor = new System.Windows.Forms.Label();
      this.lblInfoCSDVersion = new System.Windows.Forms.Label();
      this.lblInfoOSProductName = new System.Windows.Forms.Label();
      this.label20 = new System.Windows.Forms.Label();
      this.label19 = new System.Windows.Forms.Label();
      this.label18 = new System.Windows.Forms.Label();
      this.label17 = new System.Windows.Forms.Label();
      this.label16 = new System.Windows.Forms.Label();
      this.cmbImage = new System.Windows.Forms.ComboBox();
      this.lblImage = new System.Windows.Forms.Label();
      this.lblPrelabel = new System.Windows.Forms.Label();
      this.lblPostLabel = new System.Windows.Forms.Label();
      this.btnSaveandGenerate = new System.Windows.Forms.Button();
      this.grpImagedetails.SuspendLayout();
      this.SuspendLayout();
      // 
      // tvPredecessors
      // 
      this.tvPredecessors.CheckBoxes = true;
      this.tvPredecessors.Location = new System.Drawing.Point(3, 75);
      this.tvPredecessors.Name = "tvPredecessors";
      this.tvPredecessors.Size = new System.Drawing.Size(190, 307);
      this.tvPredecessors.TabIndex = 0;
      this.tvPredecessors.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvPredecessors_AfterCheck);
      // 
      // tvSuccessor
      // 
      this.tvSuccessor.CheckBoxes = true;
      this.tvSuccessor.Location = new System.Drawing.Point(439, 75);
      this.tvSuccessor.Name = "tvSuccessor";
      this.tvSuccessor.Size = new System.Drawing.Size(190, 307);
      this.tvSuccessor.TabIndex = 1;
      this.tvSuccessor.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvSuccessor_AfterCheck);
      // 
      // grpImagedetails
      // 
      this.grpImagedetails.Controls.Add(this.lblInfoImageDescription);
      this.grpImagedetails.Controls.Add(this.lblInfoMinor);
      this.grpImagedetails.Controls.Add(this.lblInfoMajor);
      this.grpImagedetails.Controls.Add(this.lblInfoCSDVersion);
      this.grpImagedetails.Controls.Add(this.lblInfoOSProductName);
      this.grpImagedetails.Controls.Add(this.label20);
      this.grpImagedetails.Controls.Add(this.label19);
      this.grpImagedetails.Controls.Add(this.label18);
      this.grpImagedetails.Controls.Add(this.label17);
      this.grpImagedetails.Controls.Add(this.label16);
      this.grpImagedetails.Location = new System.Drawing.Point(199, 60);
      this.grpImagedetails.Name = "grpImagedetails";
      this.grpImagedetails.Size = new System.Drawing.Size(234, 259);
      this.grpImagedetails.TabIndex = 15;
      this.grpImagedetails.TabStop = false;
      this.grpImagedetails.Text = "Image Details";
      // 
      // lblInfoImageDescription
      // 
      this.lblInfoImageDescription.Location = new System.Drawing.Point(13, 159);
      this.lblInfoImageDescription.Name = "lblInfoImageDescription";
      this.lblInfoImageDescription.Size = new System.Drawing.Size(179, 86);
      this.lblInfoImageDescription.TabIndex = 9;
      this.lblInfoImageDescription.Text = "<Description>";
      // 
      // lblInfoMinor
      // 
      this.lblInfoMinor.Location = new System.Drawing.Point(88, 96);
      this.lblInfoMinor.Name = "lblInfoMinor";
      this.lblInfoMinor.Size = new System.Drawing.Size(56, 15);
      this.lblInfoMinor.TabIndex = 8;
      this.lblInfoMinor.Text = "<Minor>";
      // 
      // lblInfoMajor
      // 
      this.lblInfoMajor.Location = new System.Drawing.Point(90, 76);
      this.lblInfoMajor.Name = "lblInfoMajor";
      this.lblInfoMajor.Size = new System.Drawing.Size(56, 15);
      this.lblInfoMajor.TabIndex = 7;
      this.lblInfoMajor.Text = "<Major>";
      // 
      // lblInfoCSDVersion
      // 
      this.lblInfoCSDVersion.Location = new System.Drawing.Point(116, 50);
      this.lblInfoCSDVersion.Name = "lblInfoCSDVersion";
      this.lblInfoCSDVersion.Size = new System.Drawing.Size(112, 13);
      this.lblInfoCSDVersion.TabIndex = 6;
      this.lblInfoCSDVersion.Text = "<CSDVersion>";
      // 
      // lblInfoOSProductName
      // 
      this.lblInfoOSProductName.Location = new System.Drawing.Point(116, 24);
      this.lblInfoOSProductName.Name = "lblInfoOSProductName";
      this.lblInfoOSProductName.Size = new System.Drawing.Size(112, 13);
      this.lblInfoOSProductName.TabIndex = 5;
      this.lblInfoOSProductName.Text = "<OperatingSystem>";
      // 
      // label20
      // 
      this.label20.AutoSize = true;
      this.label20.Location = new System.Drawing.Point(10, 131);
      this.label20.Name = "label20";
      this.label20.Size = new System.Drawing.Size(92, 13);
      this.label20.TabIndex = 4;
      this.label20.Text = "Image Description";
      // 
      // label19
      // 
      this.label19.AutoSize = true;
      this.label19.Location = new System.Drawing.Point(10, 96);
      this.label19.Name = "label19";
      this.label19.Size = new System.Drawing.Size(74, 13);
      this.label19.TabIndex = 3;
      this.label19.Text = "Minor Version:";
      // 
      // label18
      // 
      this.label18.AutoSize = true;
      this.label18.Location = new System.Drawing.Point(10, 76);
      this.label18.Name = "label18";
      this.label18.Size = new System.Drawing.Size(74, 13);
      this.label18.TabIndex = 2;
      this.label18.Text = "Major Version:";
      // 
      // label17
      // 
      this.label17.AutoSize = true;
      this.label17.Location = new System.Drawing.Point(10, 50);
      this.label17.Name = "label17";
      this.label17.Size = new System.Drawing.Size(70, 13);
      this.label17.TabIndex = 1;
      this.label17.Text = "CSD Version:";
      // 
      // label16
      // 
      this.label16.AutoSize = true;
      this.label16.Location = new System.Drawing.Point(10, 24);
      this.label16.Name = "label16";
      this.label16.Size = new System.Drawing.Size(93, 13);
      this.label16.TabIndex = 0;
      this.label16.Text = "Operating System:";
      // 
      // cmbImage
      // 
      this.cmbImage.FormattingEnabled = true;
      this.cmbImage.Location = new System.Drawing.Point(201, 23);
      this.cmbImage.Name = "cmbImage";
      this.cmbImage.Size = new System.Drawing.Size(226, 21);
      this.cmbImage.TabIndex = 16;
      this.cmbImage.SelectedIndexChanged += new System.EventHandler(this.cmbImage_SelectedIndexChanged);
      // 
      // lblImage
      // 
      this.lblImage.AutoSize = true;
      this.lblImage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblImage.Location = new System.Drawing.Point(199, 7);
      this.lblImage.Name = "lblImage";
      this.lblImage.Size = new System.Drawing.Size(144, 13);
      this.lblImage.TabIndex = 17;
      this.lblImage.Text = "Operating System Image";
      // 
      // lblPrelabel
      // 
      this.lblPrelabel.AutoSize = true;
      this.lblPrelabel.Location = new System.Drawing.Point(3, 60);
      this.lblPrelabel.Name = "lblPrelabel";
      this.lblPrelabel.Size = new System.Drawing.Size(116, 13);
      this.lblPrelabel.TabIndex = 18;
      this.lblPrelabel.Text = "Predecessor OS Image";
      // 
      // lblPostLabel
      // 
      this.lblPostLabel.AutoSize = true;
      this.lblPostLabel.Location = new System.Drawing.Point(439, 59);
      this.lblPostLabel.Name = "lblPostLabel";
      this.lblPostLabel.Size = new System.Drawing.Size(107, 13);
      this.lblPostLabel.TabIndex = 19;
      this.lblPostLabel.Text = "Successor OS Image";
      // 
      // btnSaveandGenerate
      // 
      this.btnSaveandGenerate.Location = new System.Drawing.Point(471, 389);
      this.btnSaveandGenerate.Name = "btnSaveandGenerate";
      this.btnSaveandGenerate.Size = new System.Drawing.Size(158, 36);
      this.btnSaveandGenerate.TabIndex = 20;
      this.btnSaveandGenerate.Text = "Save and Regenerate OS Image relationships";
      this.btnSaveandGenerate.UseVisualStyleBackColor = true;
      this.btnSaveandGenerate.Click += new System.EventHandler(this.btnSaveandGenerate_Click);
      // 
      // DepDeltaMapping
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.btnSaveandGenerate);
      this.Controls.Add(this.lblPostLabel);
      this.Controls.Add(this.lblPrelabel);
      this.Controls.Add(this.lblImage);
      this.Controls.Add(this.cmbImage);
      this.Controls.Add(this.grpImagedetails);
      this.Controls.Add(this.tvSuccessor);
      this.Controls.Add(this.tvPredecessors);
      this.Name = "DepDeltaMapping";
      this.Size = new System.Drawing.Size(632, 434);
      this.grpImagedetails.ResumeLayout(false);
      this.grpImagedetails.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.TreeView tvPredecessors;
    private System.Windows.Forms.TreeView tvSuccessor;
    private System.Windows.Forms.GroupBox grpImagedetails;
    private System.Windows.Forms.Label lblInfoImageDescription;
    private System.Windows.Forms.Label lblInfoMinor;
    private System.Windows.Forms.Label lblInfoMajor;
    private System.Windows.Forms.Label lblInfoCSDVersion;
    private System.Windows.Forms.Label lblInfoOSProductName;
    private System.Windows.Forms.Label label20;
    private System.Windows.Forms.Label label19;
    private System.Windows.Forms.Label label18;
    private System.Windows.Forms.Label label17;
    private System.Windows.Forms.Label label16;
    private System.Windows.Forms.ComboBox cmbImage;
    private System.Windows.Forms.Label lblImage;
    private System.Windows.Forms.Label lblPrelabel;
    private System.Windows.Forms.Label lblPostLabel;
    private System.Windows.Forms.Button btnSaveandGenerate;
  }
}
