namespace BriveTor.ASM.GUI.Fingerprints
{
    partial class FingerprintForm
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

	#region Windows Form Designer generated code

	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
	    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FingerprintForm));
	    System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
	    System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
	    System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
	    this.galnorioToolStrip1 = new BriveTor.ASM.Common.Controls.GALNORIOToolStrip();
	    this.btnDelete = new System.Windows.Forms.ToolStripButton();
	    this.selectFingerprints = new BriveTor.ASM.Controls.SelectDataGridView();
	    this.colSelect = new BriveTor.ASM.Common.Controls.SelectDataGridViewColumn();
	    this.colProductName = new System.Windows.Forms.DataGridViewTextBoxColumn();
	    this.colManufacturer = new System.Windows.Forms.DataGridViewTextBoxColumn();
	    this.colVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
	    this.colFiles = new System.Windows.Forms.DataGridViewTextBoxColumn();
	    this.colRegistryKeys = new System.Windows.Forms.DataGridViewTextBoxColumn();
	    this.galnorioToolStrip1.SuspendLayout();
	    ((System.ComponentModel.ISupportInitialize)(this.selectFingerprints)).BeginInit();
	    this.SuspendLayout();
	    // 
	    // galnorioToolStrip1
	    // 
	    this.galnorioToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
	    this.btnDelete});
	    resources.ApplyResources(this.galnorioToolStrip1, "galnorioToolStrip1");
	    this.galnorioToolStrip1.Name = "galnorioToolStrip1";
	    // 
	    // btnDelete
	    // 
	    this.btnDelete.Image = Images.delete;
	    resources.ApplyResources(this.btnDelete, "btnDelete");
	    this.btnDelete.Name = "btnDelete";
	    this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
	    // 
	    // selectFingerprints
	    // 
	    this.selectFingerprints.AllowUserToAddRows = false;
	    this.selectFingerprints.AllowUserToDeleteRows = false;
	    this.selectFingerprints.AllowUserToOrderColumns = true;
	    this.selectFingerprints.AllowUserToResizeRows = false;
	    dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
	    this.selectFingerprints.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
	    this.selectFingerprints.BackgroundColor = System.Drawing.SystemColors.Window;
	    this.selectFingerprints.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
	    dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
	    dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.ButtonFace;
	    dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
	    dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
	    dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
	    this.selectFingerprints.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
	    resources.ApplyResources(this.selectFingerprints, "selectFingerprints");
	    this.selectFingerprints.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
	    this.selectFingerprints.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
	    this.colSelect,
	    this.colProductName,
	    this.colManufacturer,
	    this.colVersion,
	    this.colFiles,
	    this.colRegistryKeys});
	    this.selectFingerprints.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
	    this.selectFingerprints.MultiSelect = false;
	    this.selectFingerprints.Name = "selectFingerprints";
	    dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
	    dataGridViewCellStyle3.BackColor = System.Drawing.Color.White;
	    dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	    dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(226)))), ((int)(((byte)(226)))));
	    dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.White;
	    dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.White;
	    dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
	    this.selectFingerprints.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
	    this.selectFingerprints.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
	    this.selectFingerprints.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
	    this.selectFingerprints.ShowCellErrors = false;
	    this.selectFingerprints.ShowCellToolTips = false;
	    this.selectFingerprints.ShowEditingIcon = false;
	    this.selectFingerprints.ShowRowErrors = false;
	    this.selectFingerprints.Click += new System.EventHandler(this.selectFingerprints_Click);
	    // 
	    // colSelect
	    // 
	    this.colSelect.DefaultHeaderCellType = typeof(BriveTor.ASM.Common.Controls.SelectDataGridViewColumnHeader);
	    resources.ApplyResources(this.colSelect, "colSelect");
	    this.colSelect.Name = "colSelect";
	    // 
	    // colProductName
	    // 
	    this.colProductName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
	    this.colProductName.FillWeight = 40F;
	    resources.ApplyResources(this.colProductName, "colProductName");
	    this.colProductName.Name = "colProductName";
	    // 
	    // colManufacturer
	    // 
	    this.colManufacturer.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
	    this.colManufacturer.FillWeight = 60F;
	    resources.ApplyResources(this.colManufacturer, "colManufacturer");
	    this.colManufacturer.Name = "colManufacturer";
	    // 
	    // colVersion
	    // 
	    resources.ApplyResources(this.colVersion, "colVersion");
	    this.colVersion.Name = "colVersion";
	    // 
	    // colFiles
	    // 
	    resources.ApplyResources(this.colFiles, "colFiles");
	    this.colFiles.Name = "colFiles";
	    // 
	    // colRegistryKeys
	    // 
	    resources.ApplyResources(this.colRegistryKeys, "colRegistryKeys");
	    this.colRegistryKeys.Name = "colRegistryKeys";
	    // 
	    // FingerprintForm
	    // 
	    resources.ApplyResources(this, "$this");
	    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	    this.Controls.Add(this.selectFingerprints);
	    this.Controls.Add(this.galnorioToolStrip1);
	    this.Name = "FingerprintForm";
	    this.galnorioToolStrip1.ResumeLayout(false);
	    this.galnorioToolStrip1.PerformLayout();
	    ((System.ComponentModel.ISupportInitialize)(this.selectFingerprints)).EndInit();
	    this.ResumeLayout(false);
	    this.PerformLayout();

	}

	#endregion

	private BriveTor.ASM.Controls.SelectDataGridView selectFingerprints;
	private BriveTor.ASM.Common.Controls.GALNORIOToolStrip galnorioToolStrip1;
	private System.Windows.Forms.ToolStripButton btnDelete;
	private BriveTor.ASM.Common.Controls.SelectDataGridViewColumn colSelect;
	private System.Windows.Forms.DataGridViewTextBoxColumn colProductName;
	private System.Windows.Forms.DataGridViewTextBoxColumn colManufacturer;
	private System.Windows.Forms.DataGridViewTextBoxColumn colVersion;
	private System.Windows.Forms.DataGridViewTextBoxColumn colFiles;
	private System.Windows.Forms.DataGridViewTextBoxColumn colRegistryKeys;
    }
}
