namespace BriveTor.ASM.Import
{
  partial class DepDeltaMappingWindow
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
      this.depDeltaMapping1 = new DepDeltaMapping();
      this.SuspendLayout();
      // 
      // depDeltaMapping1
      // 
      this.depDeltaMapping1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.depDeltaMapping1.Location = new System.Drawing.Point(12, 12);
      this.depDeltaMapping1.Name = "depDeltaMapping1";
      this.depDeltaMapping1.Size = new System.Drawing.Size(630, 427);
      this.depDeltaMapping1.TabIndex = 0;
      // 
      // DepDeltaMappingWindow
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(654, 451);
      this.Controls.Add(this.depDeltaMapping1);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DepDeltaMappingWindow";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Text = "Choose your operating system mappings";
      this.ResumeLayout(false);

    }

    #endregion

    private DepDeltaMapping depDeltaMapping1;

  }
}
