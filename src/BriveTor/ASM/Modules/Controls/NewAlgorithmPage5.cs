/*
 * Wizard page for choosing the action, and its detail sub-action, attached to an algorithm. The
 * constructor fetches the module's action info pack once; Load binds its actions to cmbAction, and
 * each change of action refills cmbActionDetail with that action's sub-actions. If an existing
 * rule identifier was set before Load, its recorded action and sub-action are reselected; before
 * that, the action with identifier NOREM is selected if it is present. cmbAction is owner-drawn
 * from _actions, with a small RAG image beside each name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using Action = BriveTor.ASM.Common.WebServices.Action;

namespace BriveTor.ASM.Modules.Controls
{
    public partial class NewAlgorithmPage5 : UserControl
    {
        /// <summary>
        /// Actions feeds both combo boxes; Chosen maps rule identifiers to their saved action and
        /// sub-action.
        /// </summary>
        ActionInfoPack _actioninfopack;
        /// <summary>
        /// Bound to cmbAction and indexed by cmbAction_DrawItem, so its order must match the combo
        /// items.
        /// </summary>
        List<Action> _actions = new List<Action>();
        List<SubAction> _subactions = new List<SubAction>();
        string _moduleidentifier;
        string _existingruleidentifier;

        /// <summary>
        /// Filled by ExistingRuleIdentifier; they stay null when no choice matches, and Load then
        /// keeps its default.
        /// </summary>
        string _existingactionidentifier;
        string _existingsubactionidentifier;


        public NewAlgorithmPage5(string module_identifier)
        {
            InitializeComponent();
            _moduleidentifier = module_identifier;
            _actioninfopack = ModuleFacade.GetActionInfoPack(null,_moduleidentifier, true);
        }

        public string ExistingRuleIdentifier
        {
            get {
                return _existingruleidentifier; 
            }
                // Must be set before the page loads, because Load reads the identifiers found
                // here; when several choices match the rule, the last one wins.
                set {
                    _existingruleidentifier = value;

                    foreach (ActionChoice ac in _actioninfopack.Chosen)
                    {
                        if (ac.RuleIdentifier == _existingruleidentifier)
                        {
                            _existingactionidentifier = ac.ActionIdentifier;
                            _existingsubactionidentifier = ac.SubActionIdentifier;
                        }
                    }
                }
        }

        public string SelectedActionIdentifier
        {
            get
            {
                return this.GetSelectedActionIdentifier();
            }
            set
            {
                this.SetSelectedActionIdentifier(value);
            }

        }

        public string SelectedSubActionIdentifier
        {
            get
            {
                return this.GetSelectedSubActionIdentifier();
            }
            set
            {
                this.SetSelectedSubActionIdentifier(value);
            }
        }

        private string GetSelectedActionIdentifier()
        {
            // The exact type check means an empty string is returned whenever nothing is selected.
            if (this.cmbAction.SelectedItem != null && this.cmbAction.SelectedItem.GetType() == typeof(Action))
            {
                return ((Action)this.cmbAction.SelectedItem).Identifier;
            }
            else
            {
                return "";
            }
        }

        public void SetSelectedActionIdentifier(string actionidentifier)
        {
            // A missing identifier leaves the current selection unchanged, and with duplicates the
            // last match is selected.
            foreach (Action act in this.cmbAction.Items)
            {
                if (act.Identifier == actionidentifier)
                {
                    this.cmbAction.SelectedItem = act;
                }
            }
        }

        public string GetSelectedSubActionIdentifier()
        {
            if (this.cmbActionDetail.SelectedItem != null && this.cmbActionDetail.SelectedItem.GetType() == typeof(SubAction))
            {
                return ((SubAction)this.cmbActionDetail.SelectedItem).Identifier;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Works only once cmbActionDetail has been filled for the currently selected action.
        /// </summary>
        public void SetSelectedSubActionIdentifier(string subactionidentifier)
        {
            foreach (SubAction subact in this.cmbActionDetail.Items)
            {
                if (subact.Identifier == subactionidentifier)
                {
                    this.cmbActionDetail.SelectedItem = subact;
                }
            }
        }

        

        private void PopulateActions()
        {
            cmbAction.Items.Clear();
            _actions.Clear();
            foreach (Action a in _actioninfopack.Actions)
            {
                _actions.Add(a);
            }
            // Binding the list selects its first item and raises SelectedIndexChanged, which fills
            // the detail list.
            cmbAction.DataSource = _actions;
        }

        private void PopulateActionDetail(Action action)
        {
            // The data source is cleared first because Items cannot be changed while the combo box
            // is bound.
            cmbActionDetail.DataSource = null;
            cmbActionDetail.Items.Clear();
            _subactions.Clear();
            // Only the sub-actions of the action with the same identifier are collected; if there
            // are none, the detail list is empty.
            foreach (Action act in _actioninfopack.Actions)
            {
                if (act.Identifier == action.Identifier)
                {
                    foreach (SubAction ad in act.SubActions)
                    {
                        _subactions.Add(ad);
                    }
                }
            }
            cmbActionDetail.DataSource = _subactions;
            cmbActionDetail.DisplayMember = "Name";
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cmbAction.SelectedItem != null && this.cmbAction.SelectedItem.GetType() == typeof(Action))
            {
                PopulateActionDetail((Action)this.cmbAction.SelectedItem);
            }
        }

        private void cmbAction_DrawItem(object sender, DrawItemEventArgs e)
        {
            // An index of -1 means there is no item to draw.
            if (e.Index == -1) return;

            Rectangle r1 = e.Bounds;
            e.Graphics.FillRectangle(SystemBrushes.MenuHighlight, r1);

            // The text starts at x 17 to leave room for the 15-pixel icon drawn at the left edge.
            e.Graphics.DrawString(_actions[e.Index].Name,
                                cmbAction.Font,
                                Brushes.White,
            17, r1.Y);
            // RAG values -1, 0, 5 and 10 each map to an image; any other value gets no icon.
            if (_actions[e.Index].RAG == -1)
                e.Graphics.DrawImage(ImageHelper.ResizeImage(Images.rag_99, 15, 15), new Point(e.Bounds.X, e.Bounds.Y));

            if (_actions[e.Index].RAG == 0)
                e.Graphics.DrawImage(ImageHelper.ResizeImage(Images.rag_0, 15, 15), new Point(e.Bounds.X, e.Bounds.Y));

            if (_actions[e.Index].RAG == 5)
                e.Graphics.DrawImage(ImageHelper.ResizeImage(Images.rag_5, 15, 15), new Point(e.Bounds.X, e.Bounds.Y));

            if (_actions[e.Index].RAG == 10)
                e.Graphics.DrawImage(ImageHelper.ResizeImage(Images.rag_10, 15, 15), new Point(e.Bounds.X, e.Bounds.Y));

            // Items without focus are painted again on white with black text, covering the
            // highlighted drawing, so only the focused item shows the highlight.
            if ((e.State & DrawItemState.Focus) == 0)
            {
                e.Graphics.FillRectangle(Brushes.White, r1);

                e.Graphics.DrawString(_actions[e.Index].Name,
                          cmbAction.Font,
                          Brushes.Black,
          17, r1.Y);
                if (_actions[e.Index].RAG == -1)
                    e.Graphics.DrawImage(ImageHelper.ResizeImage(Images.rag_99, 15, 15), new Point(e.Bounds.X, e.Bounds.Y));

                if (_actions[e.Index].RAG == 0)
                    e.Graphics.DrawImage(ImageHelper.ResizeImage(Images.rag_0, 15, 15), new Point(e.Bounds.X, e.Bounds.Y));

                if (_actions[e.Index].RAG == 5)
                    e.Graphics.DrawImage(ImageHelper.ResizeImage(Images.rag_5, 15, 15), new Point(e.Bounds.X, e.Bounds.Y));

                if (_actions[e.Index].RAG == 10)
                    e.Graphics.DrawImage(ImageHelper.ResizeImage(Images.rag_10, 15, 15), new Point(e.Bounds.X, e.Bounds.Y));
            }


        }

        private void NewAlgorithmPage5_Load(object sender, EventArgs e)
        {
            PopulateActions();
            // This default must follow PopulateActions, because it searches the items that call
            // bound.
            this.SetSelectedActionIdentifier("NOREM");
            // The action is restored before the sub-action because setting the action refills the
            // detail list in which the sub-action is looked up.
            if (this._existingactionidentifier != null)
            {
                this.SelectedActionIdentifier = this._existingactionidentifier;
            }

            if (this._existingsubactionidentifier != null)
            {
                this.SelectedSubActionIdentifier = this._existingsubactionidentifier;
            }
        }
    }
}
