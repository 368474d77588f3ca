/*
 * Hosts an ActionAdminControl in a fixed-border form and sizes the form around it, with OK and
 * Cancel placed below. The constructor builds the control from the OK button, the incoming pack
 * and the context. OK has the control preserve its suggestions before disposing it and closing,
 * while Cancel only disposes and closes. Afterwards ActionInfoPack hands back the control's post
 * pack or its pre pack, depending on the result.
 */
using System;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Client;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.Common.WebServices;
using Infragistics.Win.UltraWinTree;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.WizardFramework;
using System.Drawing;
using Size = System.Drawing.Size;

namespace BriveTor.ASM.Administration
{
	// Class to carry action admin context information
public class ActionAdminContext
{
	public string module_identifier;
	public string report_identifier;
	public string group_identifier;
	public string rule_identifier;
	public string action_identifier;
	public string subaction_identifier;
	
	public ActionInfoPack resultant_action_info_pack;
}

	// Dialog class to provide user interface for the action suggestion mechanism.
	public class ActionAdminDialog : Form
	{
		private System.ComponentModel.IContainer components = null;
		private ActionAdminControl _action_admin_control = null;
		private Button btn_cancel;
		private Button btn_ok;

		#region "Constructors"

		public ActionAdminDialog(ActionInfoPack action_info_pack, string dialog_title, ActionAdminContext action_admin_context)
		{
			InitializeComponent();
			Text = dialog_title;
			SuspendLayout();

			// Prepare the control for the dialog
			_action_admin_control = new ActionAdminControl(btn_ok, action_info_pack, action_admin_context);
			// The control sits at the client origin, and its size drives the form size and button
			// positions computed below.
			_action_admin_control.Location = ClientRectangle.Location;
			Controls.Add(_action_admin_control);

			ResumeLayout(false);

			// Set dialog size and OK/Cancel button location

			int margin = 8;

			// The border and caption thickness is the designer size minus the client area. For
			// example, a 400x300 control with 8 px horizontal chrome, 30 px vertical chrome, 23 px
			// buttons and a margin of 8 gives a 408x369 form.
			int non_client_vertical = Size.Height - ClientRectangle.Height;
			int non_client_horizontal = Size.Width - ClientRectangle.Width;

			Size = new Size(_action_admin_control.Size.Width + non_client_horizontal, 
							_action_admin_control.Size.Height + non_client_vertical + btn_ok.Height + (2 * margin));

			// With a 400 px client width and 75 px buttons, OK lands at x = 400 - 2*(75+8) = 234
			// and Cancel at 400 - 83 = 317, both at y = 308.
			btn_ok.Location = new Point(ClientRectangle.Width - (2 * (btn_ok.Size.Width + margin)), 
										_action_admin_control.Size.Height + margin);

			btn_cancel.Location = new Point(ClientRectangle.Width - (btn_cancel.Size.Width + margin), 
										    _action_admin_control.Size.Height + margin);

			CenterToParent();

			DialogResult = DialogResult.None;
		}

		#endregion "Constructors"

		#region "Private Implementation"

		// On clicking the OK button
		public void btn_ok_Click(object sender, EventArgs e)
		{
			// The result is set first, then suggestions are preserved while the control still
			// exists, and only after that is the control disposed.
			DialogResult = DialogResult.OK;

			// Prepare for leaving, propagate user inputs to the app layer by
			// preserving the sticky and hard flags and synchonizing them with
            // when conditions tree

            _action_admin_control.PreserveSuggestions();

			_action_admin_control.Dispose();
			Close();
		}

		// On clicking the CANCEL button
		public void btn_cancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;

			// Release the control
			_action_admin_control.Dispose();
			Close();
		}

		#endregion "Private Implementation"

		public ActionInfoPack ActionInfoPack
		{
			get
			{
				// Any result other than OK, including None and Cancel, returns the pack as it was
				// before editing.
				if(DialogResult == DialogResult.OK)
					return _action_admin_control.PostActionInfoPack;
				else
					return _action_admin_control.PreActionInfoPack;
			}
		}

		/// <summary>
		/// Calls to this method are stripped from non-DEBUG builds. It writes each pre and post
		/// suggestion as action.subaction when module.group.rule, between marker lines.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		void DumpSuggestions()
		{
			String suggestions_file_path = @"c:\out\suggestions.txt";

			using(System.IO.TextWriter writer = System.IO.File.CreateText(suggestions_file_path))
			{
				writer.WriteLine("<pre dialog>");

				foreach(ActionSuggestion suggestion in _action_admin_control.PreActionInfoPack.Suggestions)
				{
					String formatStr = String.Format("[{0}].[{1}] when [{2}].[{3}].[{4}]",
													 suggestion.ActionIdentifier,
													 suggestion.SubActionIdentifier,
													 suggestion.RuleModuleIdentifier,
													 suggestion.RuleGroupIdentifier,
													 suggestion.RuleIdentifier);
					writer.WriteLine(formatStr);
				}

				writer.WriteLine("<post dialog>");

				foreach(ActionSuggestion suggestion in _action_admin_control.PostActionInfoPack.Suggestions)
				{
					String formatStr = String.Format("[{0}].[{1}] when [{2}].[{3}].[{4}]",
													 suggestion.ActionIdentifier,
													 suggestion.SubActionIdentifier,
													 suggestion.RuleModuleIdentifier,
													 suggestion.RuleGroupIdentifier,
													 suggestion.RuleIdentifier);
					writer.WriteLine(formatStr);
				}

				writer.WriteLine("<done dialog>");
				writer.Flush();
			}
		}

		#region "Designer"

		protected override void Dispose(bool disposing)
		{
			// Only the designer container is released here; the child controls are disposed
			// through base.Dispose.
			if (disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActionAdminDialog));
			btn_cancel = new Button();
			btn_ok = new Button();
			SuspendLayout();
			// 
			// btn_cancel
			// 
			btn_cancel.DialogResult = DialogResult.OK;
			resources.ApplyResources(btn_cancel, "btn_cancel");
			btn_cancel.Name = "btn_cancel";
			btn_cancel.UseVisualStyleBackColor = true;
			btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
			// 
			// btn_ok
			// 
			btn_ok.DialogResult = DialogResult.OK;
			resources.ApplyResources(btn_ok, "btn_ok");
			btn_ok.Name = "btn_ok";
			btn_ok.UseVisualStyleBackColor = true;
			btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
			// 
			// ActionAdminDialog
			// 
			AcceptButton = btn_ok;
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = System.Drawing.Color.White;
			CancelButton = btn_cancel;
			Controls.Add(btn_cancel);
			Controls.Add(btn_ok);
			FormBorderStyle = FormBorderStyle.Fixed3D;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "ActionAdminDialog";
			ShowIcon = false;
			ShowInTaskbar = false;
			ResumeLayout(false);
		}

		#endregion "Designer"
	}
}
