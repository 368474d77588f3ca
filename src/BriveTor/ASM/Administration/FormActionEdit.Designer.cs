using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;

namespace BriveTor.ASM.Administration
{
    public partial class ActionEditDialog : Form
    {
        private System.ComponentModel.IContainer components = null;

        private Label label_name;
        private Label label_description;
        private TextBox edit_name;
        private TextBox edit_description;
        private Button btn_ok;
        private Button btn_cancel;
        private UltraComboEditor combo_action_complexity;
        private Label label_action_complexity;
        private Label label_action_rag;
        private ComboBox combo_action_rag;
        Image[] _rag_icons = new Image[] { Images.rag_0, Images.rag_5, Images.rag_10 };
        private Label lblCost;
        private NumericUpDown numCost;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ActionEditDialog));
            label_name = new Label();
            label_description = new Label();
            edit_name = new TextBox();
            edit_description = new TextBox();
            btn_ok = new Button();
            btn_cancel = new Button();
            combo_action_complexity = new UltraComboEditor();
            label_action_complexity = new Label();
            label_action_rag = new Label();
            combo_action_rag = new ComboBox();
            lblCost = new Label();
            numCost = new NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.combo_action_complexity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCost)).BeginInit();
            SuspendLayout();
            // 
            // label_name
            // 
            resources.ApplyResources(label_name, "label_name");
            label_name.Name = "label_name";
            // 
            // label_description
            // 
            resources.ApplyResources(label_description, "label_description");
            label_description.Name = "label_description";
            // 
            // edit_name
            // 
            resources.ApplyResources(edit_name, "edit_name");
            edit_name.Name = "edit_name";
            edit_name.TextChanged += new System.EventHandler(this.edit_name_TextChanged);
            // 
            // edit_description
            // 
            resources.ApplyResources(edit_description, "edit_description");
            edit_description.Name = "edit_description";
            edit_description.TextChanged += new System.EventHandler(this.edit_description_TextChanged);
            // 
            // btn_ok
            // 
            resources.ApplyResources(btn_ok, "btn_ok");
            btn_ok.Name = "btn_ok";
            btn_ok.UseVisualStyleBackColor = true;
            btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // btn_cancel
            // 
            resources.ApplyResources(btn_cancel, "btn_cancel");
            btn_cancel.Name = "btn_cancel";
            btn_cancel.UseVisualStyleBackColor = true;
            btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // combo_action_complexity
            // 
            combo_action_complexity.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(combo_action_complexity, "combo_action_complexity");
            combo_action_complexity.Name = "combo_action_complexity";
            // 
            // label_action_complexity
            // 
            resources.ApplyResources(label_action_complexity, "label_action_complexity");
            label_action_complexity.Name = "label_action_complexity";
            // 
            // label_action_rag
            // 
            resources.ApplyResources(label_action_rag, "label_action_rag");
            label_action_rag.Name = "label_action_rag";
            // 
            // combo_action_rag
            // 
            combo_action_rag.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(combo_action_rag, "combo_action_rag");
            combo_action_rag.Name = "combo_action_rag";
            // 
            // lblCost
            // 
            resources.ApplyResources(lblCost, "lblCost");
            lblCost.Name = "lblCost";
            // 
            // numCost
            // 
            resources.ApplyResources(numCost, "numCost");
            numCost.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            numCost.Name = "numCost";
            // 
            // ActionEditDialog
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.Color.White;
            ControlBox = false;
            Controls.Add(numCost);
            Controls.Add(combo_action_rag);
            Controls.Add(combo_action_complexity);
            Controls.Add(btn_cancel);
            Controls.Add(btn_ok);
            Controls.Add(edit_description);
            Controls.Add(edit_name);
            Controls.Add(label_action_rag);
            Controls.Add(lblCost);
            Controls.Add(label_action_complexity);
            Controls.Add(label_description);
            Controls.Add(label_name);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ActionEditDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            Load += new System.EventHandler(this.ActionEditDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.combo_action_complexity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCost)).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
    }
}
