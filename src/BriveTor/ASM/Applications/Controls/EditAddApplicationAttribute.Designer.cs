namespace BriveTor.ASM.Applications.Controls
{
    partial class EditAddApplicationAttribute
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
            this.label1 = new System.Windows.Forms.Label();
            this.attrTypeComboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.attrModuleComboBox = new System.Windows.Forms.ComboBox();
            this.table = new System.Windows.Forms.TableLayoutPanel();
            this.lblAttrdatatype = new System.Windows.Forms.Label();
            this.actionBtn = new System.Windows.Forms.Button();
            this.heading = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.table.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Right;
            this.label1.Location = new System.Drawing.Point(24, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 25);
            this.label1.TabIndex = 1;
            this.label1.Text = "Attribute type:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // attrTypeComboBox
            // 
            this.attrTypeComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.attrTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.attrTypeComboBox.FormattingEnabled = true;
            this.attrTypeComboBox.Location = new System.Drawing.Point(102, 3);
            this.attrTypeComboBox.Name = "attrTypeComboBox";
            this.attrTypeComboBox.Size = new System.Drawing.Size(192, 21);
            this.attrTypeComboBox.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Right;
            this.label2.Location = new System.Drawing.Point(40, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 28);
            this.label2.TabIndex = 3;
            this.label2.Text = "Data type:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Dock = System.Windows.Forms.DockStyle.Right;
            this.label3.Location = new System.Drawing.Point(59, 100);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 32);
            this.label3.TabIndex = 5;
            this.label3.Text = "Value:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Dock = System.Windows.Forms.DockStyle.Right;
            this.label4.Location = new System.Drawing.Point(7, 53);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(89, 47);
            this.label4.TabIndex = 6;
            this.label4.Text = "Show in report(s):";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // attrModuleComboBox
            // 
            this.attrModuleComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.attrModuleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.attrModuleComboBox.FormattingEnabled = true;
            this.attrModuleComboBox.Location = new System.Drawing.Point(102, 66);
            this.attrModuleComboBox.Name = "attrModuleComboBox";
            this.attrModuleComboBox.Size = new System.Drawing.Size(192, 21);
            this.attrModuleComboBox.TabIndex = 7;
            // 
            // table
            // 
            this.table.ColumnCount = 2;
            this.table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.53474F));
            this.table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 66.46526F));
            this.table.Controls.Add(this.label1, 0, 0);
            this.table.Controls.Add(this.label3, 0, 3);
            this.table.Controls.Add(this.attrModuleComboBox, 1, 2);
            this.table.Controls.Add(this.attrTypeComboBox, 1, 0);
            this.table.Controls.Add(this.label4, 0, 2);
            this.table.Controls.Add(this.label2, 0, 1);
            this.table.Controls.Add(this.lblAttrdatatype, 1, 1);
            this.table.Location = new System.Drawing.Point(114, 145);
            this.table.Name = "table";
            this.table.RowCount = 4;
            this.table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 46.51163F));
            this.table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 53.48837F));
            this.table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 47F));
            this.table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.table.Size = new System.Drawing.Size(297, 132);
            this.table.TabIndex = 8;
            // 
            // lblAttrdatatype
            // 
            this.lblAttrdatatype.AutoSize = true;
            this.lblAttrdatatype.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblAttrdatatype.Location = new System.Drawing.Point(102, 25);
            this.lblAttrdatatype.Name = "lblAttrdatatype";
            this.lblAttrdatatype.Size = new System.Drawing.Size(57, 28);
            this.lblAttrdatatype.TabIndex = 8;
            this.lblAttrdatatype.Text = "Data Type";
            this.lblAttrdatatype.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // actionBtn
            // 
            this.actionBtn.Location = new System.Drawing.Point(366, 331);
            this.actionBtn.Name = "actionBtn";
            this.actionBtn.Size = new System.Drawing.Size(75, 23);
            this.actionBtn.TabIndex = 9;
            this.actionBtn.Text = "Action";
            this.actionBtn.UseVisualStyleBackColor = true;
            this.actionBtn.Click += new System.EventHandler(this.actionBtn_Click);
            // 
            // heading
            // 
            this.heading.AutoSize = true;
            this.heading.Location = new System.Drawing.Point(31, 85);
            this.heading.Name = "heading";
            this.heading.Size = new System.Drawing.Size(95, 13);
            this.heading.TabIndex = 10;
            this.heading.Text = "{0} Attribute for {1}";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(447, 331);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // EditAddApplicationAttribute
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(534, 366);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.heading);
            this.Controls.Add(this.actionBtn);
            this.Controls.Add(this.table);
            this.Name = "EditAddApplicationAttribute";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "{0} Application Attribute";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EditAddApplicationAttribute_FormClosing);
            this.Controls.SetChildIndex(this.table, 0);
            this.Controls.SetChildIndex(this.actionBtn, 0);
            this.Controls.SetChildIndex(this.heading, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.table.ResumeLayout(false);
            this.table.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox attrTypeComboBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox attrModuleComboBox;
        private System.Windows.Forms.TableLayoutPanel table;
        private System.Windows.Forms.Button actionBtn;
        private System.Windows.Forms.Label heading;
        private System.Windows.Forms.Label lblAttrdatatype;
        private System.Windows.Forms.Button btnCancel;

    }
}
