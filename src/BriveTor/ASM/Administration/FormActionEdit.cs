/*
 * Lets the user add, edit or delete an action or a sub-action, the latter shown as "Action
 * Detail". Actions get a complexity list and a RAG picker, and sub-actions get a cost. The
 * constructor fills the complexity list from the pack and adds the RAG values. Load then fills the
 * title and labels from placeholder templates and sets which controls are visible for the entity
 * and operation. OK stays enabled only while both name and description are non-empty, and this is
 * rechecked on every text change.
 */
using System;
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework;
using Infragistics.Win;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Extensions;
using System.Drawing;

namespace BriveTor.ASM.Administration
{
	public partial class ActionEditDialog : Form
	{
		public enum Entity { Unknown, Action, SubAction };
		public enum Operation { Unknown, Add, Edit, Delete };

		/// <summary>
		/// These are static, so the templates of the first dialog ever loaded, still holding
		/// %OPERATION% and %ENTITY%, are reused by every later dialog.
		/// </summary>
		static private string _entity_title = null;
		static private string _entity_name = null;
		static private string _entity_description = null;

		private Entity _entity;
		private Operation _operation;
        private ValueListItem _not_defined_item;

		public ActionEditDialog(Operation 		   operation, 
                                Entity			   entity,
		                        ActionInfoPack	   _action_info_pack)
		{
			InitializeComponent();
            CenterToParent();

            _operation = operation;
            _entity = entity;

            // Each complexity becomes an item tagged with its object. The item whose identifier is
            // UNDEF is preselected; if there is none, the selection stays null.
            combo_action_complexity.Items.Clear();
            foreach (ActionComplexity action_complexity in _action_info_pack.ActionComplexities)
            {
                ValueListItem action_complexity_item = new ValueListItem(action_complexity.Name); 
                action_complexity_item.Tag = action_complexity;
                combo_action_complexity.Items.Add(action_complexity_item);

                if (action_complexity.Identifier == "UNDEF")
                {
                    _not_defined_item = action_complexity_item; 
                }
            }

            combo_action_complexity.SelectedItem = _not_defined_item;

            // The values 0, 5 and 10 are added in the same order as _rag_icons, so DrawItem maps
            // an item index straight to its icon.
            combo_action_rag.Items.Add(0);
            combo_action_rag.Items.Add(5);
            combo_action_rag.Items.Add(10);
            combo_action_rag.DrawMode = DrawMode.OwnerDrawFixed;
            combo_action_rag.DrawItem += new DrawItemEventHandler(combo_action_rag_DrawItem);
		}

        private void ActionEditDialog_Load(object sender, EventArgs e)
        {
            string entity_text = (_entity == Entity.Action) ? "Action" : "Action Detail";
            
            _entity_title       = _entity_title       ?? this.Text;
            _entity_name        = _entity_name        ?? label_name.Text;
            _entity_description = _entity_description ?? label_description.Text;

            // For example, Edit on a SubAction turns a title like "%OPERATION% %ENTITY%" into
            // "Edit Action Detail".
            this.Text = _entity_title.Replace("%OPERATION%", _operation.ToString());
            this.Text = this.Text.Replace("%ENTITY%", entity_text);

            label_name.Text        = _entity_name.Replace("%ENTITY%", entity_text);
            label_description.Text = _entity_description.Replace("%ENTITY%", entity_text);

            edit_name.ReadOnly = 
            edit_description.ReadOnly = (_operation == Operation.Delete);

            // Delete reuses the complexity label as a confirmation question and relabels the
            // buttons Yes and No, while the combo stays hidden.
            if(_operation == Operation.Delete)
            {
                label_action_complexity.Text = String.Format("Are you sure you want to delete this {0} ?", entity_text);
                label_action_complexity.Visible = true;

                btn_ok.Text = "Yes";
                btn_cancel.Text = "No";
            }

            // OK is disabled here and re-evaluated by UpdateDialog at the end. In Delete mode the
            // fields are read-only, so OK is enabled only if the name and description were already
            // filled in through the properties.
            btn_ok.Enabled = false;

            AcceptButton = btn_ok;
            CancelButton = btn_cancel;

            label_action_complexity.Visible = (_entity == Entity.Action || _operation == Operation.Delete);
            combo_action_complexity.Visible = (_entity == Entity.Action && _operation != Operation.Delete);

            lblCost.Visible = (_entity == Entity.SubAction);
            numCost.Visible = (_entity == Entity.SubAction);

            label_action_rag.Visible = (_entity == Entity.Action);
            combo_action_rag.Visible = (_entity == Entity.Action);

            UpdateDialog();
        }

        private void combo_action_rag_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index > -1)
            {
                Rectangle r = e.Bounds;
                // The icon is a square whose side equals the row height, drawn at the left edge
                // (16x16 for a 16 px row). Index -1 draws only the background and focus.
                Rectangle imageRect = new Rectangle(r.X, e.Bounds.Y, r.Height, e.Bounds.Height);
                e.Graphics.DrawImage(_rag_icons[e.Index], imageRect);
            }
            e.DrawFocusRectangle();
        }

		public String EntityName
		{
			get
			{
				return edit_name.Text;
			}
			set
			{
				edit_name.Text = value;
				UpdateDialog();
			}
		}

		public String EntityDescription
		{
			get
			{
				return edit_description.Text;
			}
			set
			{
				edit_description.Text = value;
				UpdateDialog();
			}
		}

        public String ActionComplexityIdentifier
        {
            get
            {
                return ((ActionComplexity)combo_action_complexity.SelectedItem.Tag).Identifier;
            }
            set
            {
                // Every item is checked, so the last match wins, and an unknown identifier keeps
                // the previous selection.
                foreach (ValueListItem ai in combo_action_complexity.Items)
                {
                    if(((ActionComplexity)ai.Tag).Identifier == value)
                    {
                        combo_action_complexity.SelectedItem = ai;
                    }
                }
                // OK is set from the selection alone here, without the name and description check,
                // until the next text change.
                btn_ok.Enabled = (combo_action_complexity.SelectedItem == null) ? false : true;
            }
        }


        public int ActionRAG
        {
            get
            {
                // The cast requires a selected item. Items are boxed ints, so a value other than
                // 0, 5 or 10 matches none.
                return (int) combo_action_rag.SelectedItem;
            }
            set
            {
                combo_action_rag.SelectedItem = value;
            }
        }

        public UInt32 Cost
        {
            get
            {
                // NumericUpDown throws when a value set outside Minimum and Maximum (100000 from
                // the designer).
                return Convert.ToUInt32(this.numCost.Value);
            }
            set 
            {
                this.numCost.Value = value;
            }
        }

		#region "EventHandlers"

		private void btn_ok_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void btn_cancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void edit_name_TextChanged(object sender, EventArgs e)
		{
			UpdateDialog();
		}

		private void edit_description_TextChanged(object sender, EventArgs e)
		{
			UpdateDialog();
		}

		#endregion "EventHandlers"

		#region "Helpers"

		private void UpdateDialog()
		{
			// Whitespace alone counts as filled.
			btn_ok.Enabled = (!string.IsNullOrEmpty(edit_name.Text) && !string.IsNullOrEmpty(edit_description.Text));
		}

		#endregion "Helpers"
	}
}
