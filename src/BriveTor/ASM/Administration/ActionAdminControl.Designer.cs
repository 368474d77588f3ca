namespace BriveTor.ASM.Administration
{
    partial class ActionAdminControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            ultra_tree.InitializeDataNode                                    -= ultra_tree_InitializeDataNode;
            ultra_tree.ColumnSetGenerated                                    -= ultra_tree_ColumnSetGenerated;
            ultra_tree.BeforeCellEnterEditMode                               -= ultra_tree_BeforeCellEnterEditMode;
            ultra_tree.CellValueChanged                                      -= ultra_tree_CellValueChanged;
            ultra_tree.DataSource = null;
            ultra_tree.Nodes.Clear();
            ultra_tree.Dispose();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActionAdminControl));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.combo_subactions = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.label3 = new System.Windows.Forms.Label();
            this.panel_module_group_control = new System.Windows.Forms.Panel();
            this.ultra_tree = new Infragistics.Win.UltraWinTree.UltraTree();
            this.edit_action_description = new System.Windows.Forms.TextBox();
            this.edit_subaction_description = new System.Windows.Forms.TextBox();
            this.btn_action_add = new System.Windows.Forms.Button();
            this.btn_action_edit = new System.Windows.Forms.Button();
            this.btn_action_delete = new System.Windows.Forms.Button();
            this.btn_subaction_add = new System.Windows.Forms.Button();
            this.btn_subaction_edit = new System.Windows.Forms.Button();
            this.btn_subaction_delete = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.edit_action_complexity = new System.Windows.Forms.TextBox();
            this.combo_actions = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.picture_action_rag = new System.Windows.Forms.PictureBox();
            this.edit_subaction_cost = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.combo_subactions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultra_tree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.combo_actions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture_action_rag)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // combo_subactions
            // 
            this.combo_subactions.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(this.combo_subactions, "combo_subactions");
            this.combo_subactions.Name = "combo_subactions";
            this.combo_subactions.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
            this.combo_subactions.SelectionChangeCommitted += new System.EventHandler(this.combo_subactions_SelectionChangeCommitted);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // panel_module_group_control
            // 
            resources.ApplyResources(this.panel_module_group_control, "panel_module_group_control");
            this.panel_module_group_control.Name = "panel_module_group_control";
            // 
            // ultra_tree
            // 
            resources.ApplyResources(this.ultra_tree, "ultra_tree");
            this.ultra_tree.Name = "ultra_tree";
            // 
            // edit_action_description
            // 
            resources.ApplyResources(this.edit_action_description, "edit_action_description");
            this.edit_action_description.Name = "edit_action_description";
            this.edit_action_description.ReadOnly = true;
            // 
            // edit_subaction_description
            // 
            resources.ApplyResources(this.edit_subaction_description, "edit_subaction_description");
            this.edit_subaction_description.Name = "edit_subaction_description";
            this.edit_subaction_description.ReadOnly = true;
            // 
            // btn_action_add
            // 
            resources.ApplyResources(this.btn_action_add, "btn_action_add");
            this.btn_action_add.Name = "btn_action_add";
            this.btn_action_add.UseVisualStyleBackColor = true;
            this.btn_action_add.Click += new System.EventHandler(this.btn_action_add_Click);
            // 
            // btn_action_edit
            // 
            resources.ApplyResources(this.btn_action_edit, "btn_action_edit");
            this.btn_action_edit.Name = "btn_action_edit";
            this.btn_action_edit.UseVisualStyleBackColor = true;
            this.btn_action_edit.Click += new System.EventHandler(this.btn_action_edit_Click);
            // 
            // btn_action_delete
            // 
            resources.ApplyResources(this.btn_action_delete, "btn_action_delete");
            this.btn_action_delete.Name = "btn_action_delete";
            this.btn_action_delete.UseVisualStyleBackColor = true;
            this.btn_action_delete.Click += new System.EventHandler(this.btn_action_delete_Click);
            // 
            // btn_subaction_add
            // 
            resources.ApplyResources(this.btn_subaction_add, "btn_subaction_add");
            this.btn_subaction_add.Name = "btn_subaction_add";
            this.btn_subaction_add.UseVisualStyleBackColor = true;
            this.btn_subaction_add.Click += new System.EventHandler(this.btn_subaction_add_Click);
            // 
            // btn_subaction_edit
            // 
            resources.ApplyResources(this.btn_subaction_edit, "btn_subaction_edit");
            this.btn_subaction_edit.Name = "btn_subaction_edit";
            this.btn_subaction_edit.UseVisualStyleBackColor = true;
            this.btn_subaction_edit.Click += new System.EventHandler(this.btn_subaction_edit_Click);
            // 
            // btn_subaction_delete
            // 
            resources.ApplyResources(this.btn_subaction_delete, "btn_subaction_delete");
            this.btn_subaction_delete.Name = "btn_subaction_delete";
            this.btn_subaction_delete.UseVisualStyleBackColor = true;
            this.btn_subaction_delete.Click += new System.EventHandler(this.btn_subaction_delete_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // edit_action_complexity
            // 
            resources.ApplyResources(this.edit_action_complexity, "edit_action_complexity");
            this.edit_action_complexity.Name = "edit_action_complexity";
            this.edit_action_complexity.ReadOnly = true;
            // 
            // combo_actions
            // 
            this.combo_actions.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(this.combo_actions, "combo_actions");
            this.combo_actions.Name = "combo_actions";
            this.combo_actions.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
            this.combo_actions.SelectionChangeCommitted += new System.EventHandler(this.combo_actions_SelectionChangeCommitted);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // picture_action_rag
            // 
            resources.ApplyResources(this.picture_action_rag, "picture_action_rag");
            this.picture_action_rag.Name = "picture_action_rag";
            this.picture_action_rag.TabStop = false;
            // 
            // edit_subaction_cost
            // 
            resources.ApplyResources(this.edit_subaction_cost, "edit_subaction_cost");
            this.edit_subaction_cost.Name = "edit_subaction_cost";
            this.edit_subaction_cost.ReadOnly = true;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // ActionAdminControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.picture_action_rag);
            this.Controls.Add(this.combo_actions);
            this.Controls.Add(this.edit_action_complexity);
            this.Controls.Add(this.btn_subaction_delete);
            this.Controls.Add(this.btn_subaction_edit);
            this.Controls.Add(this.btn_action_delete);
            this.Controls.Add(this.btn_subaction_add);
            this.Controls.Add(this.btn_action_edit);
            this.Controls.Add(this.btn_action_add);
            this.Controls.Add(this.edit_subaction_cost);
            this.Controls.Add(this.edit_subaction_description);
            this.Controls.Add(this.edit_action_description);
            this.Controls.Add(this.ultra_tree);
            this.Controls.Add(this.panel_module_group_control);
            this.Controls.Add(this.combo_subactions);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Name = "ActionAdminControl";
            this.Load += new System.EventHandler(this.ActionAdminControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.combo_subactions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultra_tree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.combo_actions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture_action_rag)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label                   label1;
        private System.Windows.Forms.Label                   label2;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor         combo_subactions;
        private System.Windows.Forms.Label                   label3;
        private System.Windows.Forms.Panel                   panel_module_group_control;
        private Infragistics.Win.UltraWinTree.UltraTree           ultra_tree;
        private System.Windows.Forms.TextBox                 edit_action_description;
        private System.Windows.Forms.TextBox                 edit_subaction_description;
        private System.Windows.Forms.Button                  btn_action_add;
        private System.Windows.Forms.Button                  btn_action_edit;
        private System.Windows.Forms.Button                  btn_action_delete;
        private System.Windows.Forms.Button                  btn_subaction_add;
        private System.Windows.Forms.Button                  btn_subaction_edit;
        private System.Windows.Forms.Button                  btn_subaction_delete;
        private System.Windows.Forms.Label                   label4;
        private System.Windows.Forms.TextBox                 edit_action_complexity;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor         combo_actions;
        private System.Windows.Forms.Label                   label5;
        private System.Windows.Forms.Label                   label6;
        private System.Windows.Forms.PictureBox              picture_action_rag;
        private System.Windows.Forms.TextBox                 edit_subaction_cost;
        private System.Windows.Forms.Label                   label7;



    }
}
