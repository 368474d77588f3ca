/*
 * Edits a copy of an execution profile: its name, its manual flag, an ordered list of commands and
 * the profile's own replaceables. Most controls bind to proxy properties on the form, and these
 * read and write whichever command the list box has selected. When the selection, the command type
 * or the list order changes, the handlers re-read every binding by hand so the controls show the
 * new command. OK copies the replaceables grid back into the profile, checks that every
 * replaceable a command uses is defined, and runs any OnValidate handler before closing; the
 * caller reads the result from Profile.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WMIWrapper;
using BriveTor.ASM.Common.Controls;
using System.ComponentModel.Design;
using DataGridViewAutoSizeColumnMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode;
using DataGridViewButtonColumn = System.Windows.Forms.DataGridViewButtonColumn;
using Path = System.IO.Path;

namespace TaskManager.Tasks
{
	public partial class ExecutionProfileEditor : Form
	{
		List<string> _wait_types;
		List<string> _command_types;
		List<Control> _command_controls = new List<Control>();
		List<Control> _command_line_controls = new List<Control>();
		List<Control> _write_file_controls = new List<Control>();
		/// <summary>
		/// Sentinel returned by CurrentCommand when nothing is selected. CommandSelected compares
		/// against this exact instance, so it must never be added to the profile.
		/// </summary>
		VMExecutionProfile.Command _default_command = new VMExecutionProfile.Command();
		/// <summary>
		/// True while the constructor runs and while lbCommands_SelectedIndexChanged re-reads
		/// bindings. While set, cboCommandType_SelectedIndexChanged only updates labels and does
		/// not replace the command's elements.
		/// </summary>
		bool _command_loading;
		Dictionary<string, string> _global_replaceables;
		VMExecutionProfile _profile;
		
		/// <summary>
		/// Returning false from a handler keeps the dialog open when OK is pressed.
		/// </summary>
		public delegate bool Validator(VMExecutionProfile profile);
		public event Validator OnValidate;
		
		List<VMExecutionProfile.SerializableProfileReplaceable> Replaceables { get; set; }

		#region Replaceables Tab
        
		
		/// <summary>
		/// Copies the profile's replaceables into the grid control, in the order the list holds
		/// them.
		/// </summary>
		void BindReplaceables()
		{
			foreach (var r in Replaceables)
				galnorioReplaceables1.Replaceables.Add(r.Key, r.Value);
		}
		
		#endregion
        

		/// <summary>
		/// Works on a clone, so Cancel leaves the caller's profile untouched. The global
		/// replaceables are used only by CheckReplaceables and may be null.
		/// </summary>
		public ExecutionProfileEditor(VMExecutionProfile profile, Dictionary<string, string> global_replaceables)
		{
			_global_replaceables = global_replaceables;
			                   
            // The item at index i maps to the wait enum value i in WaitTypeString, so this order
            // must follow the enum.
            _wait_types = new List<string>();
			_wait_types.Add("Continue without waiting");
			_wait_types.Add("Wait for Process");
			_wait_types.Add("Wait for Process Tree (Job Object)");
			
			// Index 0 is a command line and index 1 writes a file. cboCommandType.SelectedIndex is
			// compared against these positions throughout the form.
			_command_types = new List<string>();
			_command_types.Add("Command Line");
			_command_types.Add("Write Unicode File");
			
			InitializeComponent();
			_command_loading = true;
			
			_profile = (VMExecutionProfile)profile.Clone();
			Replaceables = new List<VMExecutionProfile.SerializableProfileReplaceable>(_profile.SerializedProfileReplaceables);
			
			textBox1.DataBindings.Add("Text", _profile, TaskManager.Properties.Resources.Name, false, DataSourceUpdateMode.OnPropertyChanged);
			chkManual.DataBindings.Add("Checked", _profile, "Manual", false, DataSourceUpdateMode.OnPropertyChanged);
			lbCommands.DataSource = _profile.Commands;
            lbCommands.DisplayMember = TaskManager.Properties.Resources.Name;
			// Selects the first command so the bound controls show it straight away.
			if (lbCommands.Items.Count != 0)
				lbCommands.SelectedIndex = 0;
			
            
			// The command-level bindings target properties of this form rather than a command, so
			// they keep working when the selection changes as long as they are re-read.
			txtCommandName.DataBindings.Add("Text", this, "CommandName", false, DataSourceUpdateMode.OnPropertyChanged);
			cboWaitType.DataSource = _wait_types;
			cboWaitType.DataBindings.Add("SelectedItem", this, "WaitTypeString", false, DataSourceUpdateMode.OnPropertyChanged);
			cboShowWindow.DataSource = Enum.GetValues(typeof(BriveTor.ASM.Common.WMIWrapper.ShowWindowFlags));
			cboShowWindow.DataBindings.Add("SelectedItem", this, "ShowWindowFlags", false, DataSourceUpdateMode.OnPropertyChanged);
			chkFailExitCode.DataBindings.Add("Checked", this, "FailOnUnexpectedExitCode", false, DataSourceUpdateMode.OnPropertyChanged);
			chkCaptureOutput.DataBindings.Add("Checked", this, "CaptureOutput", false, DataSourceUpdateMode.OnPropertyChanged);
			chkExpandWriteFileReplaceables.DataBindings.Add("Checked", this, "CurrentCommandExpandWriteFileReplaceables", false, DataSourceUpdateMode.OnPropertyChanged);
			numExitCode.DataBindings.Add("Value", this, "ExpectedExitCode", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

			chkShowPage.DataBindings.Add("Checked", this, "ShowPage");
			chkAllowEdit.DataBindings.Add("Checked", this, "AllowWizardEdit");
            // This binding is added before DataSource is set. CommandTypeString has an empty
            // setter, so a user's choice reaches the command only through
            // cboCommandType_SelectedIndexChanged.
            cboCommandType.DataBindings.Add("SelectedItem", this, "CommandTypeString", false, DataSourceUpdateMode.OnPropertyChanged);
            
            cboCommandType.DataSource = _command_types;
			txtElementValue.DataBindings.Add("Text", this, "txtElementValueString", false, DataSourceUpdateMode.OnPropertyChanged);
			
			// Never is used because the label only displays the sample command built from
			// placeholders.
			lblSampleCommand.DataBindings.Add("Text", this, "CurrentSampleCommand", false, DataSourceUpdateMode.Never);
            
			_command_controls.Add(txtCommandName);
			_command_controls.Add(cboWaitType);
			_command_controls.Add(cboShowWindow);
			_command_controls.Add(chkFailExitCode);
			_command_controls.Add(chkCaptureOutput);
			_command_controls.Add(chkExpandWriteFileReplaceables);
			_command_controls.Add(numExitCode);
            _command_controls.Add(lblSampleCommand);
			_command_controls.Add(chkShowPage);
			_command_controls.Add(chkAllowEdit);
			_command_controls.Add(txtGuiText);
			_command_controls.Add(cboTextType);
			_command_controls.Add(cboCommandType);
			_command_controls.Add(btnEditScriptElement);
			_command_controls.Add(txtElementValue);
			
			// chkAllowEdit is enabled only while the current command shows as a page. Every other
			// command control is enabled whenever a command is selected.
			foreach (var c in _command_controls)
			{
				if (c == chkAllowEdit)
					c.DataBindings.Add("Enabled", this, "CurrentCommandShowsPage");
				else
					c.DataBindings.Add("Enabled", this, "CommandSelected");
			}
			
			
			_command_line_controls.Add(chkCaptureOutput);
			_command_line_controls.Add(cboShowWindow);
			_command_line_controls.Add(label4);
			_command_line_controls.Add(label5);
			_command_line_controls.Add(numExitCode);
			_command_line_controls.Add(label3);
			_command_line_controls.Add(cboWaitType);
			_command_line_controls.Add(chkFailExitCode);
			_command_line_controls.Add(lblSampleCommand);
			
			// Every control on the User Interface tab joins this group, so that tab's contents are
			// hidden for write-file commands.
			foreach (var c in tabInterface.Controls)
				_command_line_controls.Add(c as Control);
			
			foreach (var c in _command_line_controls)
			    c.DataBindings.Add("Visible", this, "CurrentCommandIsCommandLine", false, DataSourceUpdateMode.Never);
			
			_write_file_controls.Add(chkExpandWriteFileReplaceables);
			foreach (var c in _write_file_controls)
                c.DataBindings.Add("Visible", this, "CurrentCommandIsWriteFile", false, DataSourceUpdateMode.Never);

            
            BindReplaceables();			
		}

		/// <summary>
		/// Switches on the combo's index, not on the command's element names. Index 0 is the first
		/// element's Value (the command line). Index 1 is the second element's ScriptFilePath (the
		/// target file path).
		/// </summary>
		public string txtElementValueString
		{
			get
			{
				if (!CommandSelected)
                    return string.Empty;
				switch (cboCommandType.SelectedIndex)
                {
		            case 0:
		            	return CurrentCommand.Elements[0].Value;
		            case 1:
		            	return CurrentCommand.Elements[1].ScriptFilePath;
		            default:
		            	return string.Empty;
		        }
			}
			set
			{
				if (!CommandSelected)
                    return;
				switch (cboCommandType.SelectedIndex)
                {
		            case 0:
		            	CurrentCommand.Elements[0].Value = value;
		            	break;
		            case 1:
		            	CurrentCommand.Elements[1].ScriptFilePath = value;
		            	break;
		        }
			}
		}
		
		public string WaitTypeString
		{
			get { return _wait_types[(int)CurrentCommand.WaitType]; }
			// IndexOf turns the display text back into its position, which is cast straight to the
			// enum.
			set { CurrentCommand.WaitType = (VMExecutionProfile.Command.WaitTypeEnum)_wait_types.IndexOf(value); }
		}
		
		public string CommandTypeString
		{
			get {
                if (!CommandSelected)
                    return "";
				// The first element's Name decides the type. Any other name throws, so every
				// command shown here must be one of the two canonical forms.
				if (CurrentCommand.Elements[0].Name == "CanonicalisedCommand")
					return _command_types[0];
				else if (CurrentCommand.Elements[0].Name == "WriteFileCommand")
					return _command_types[1];
				else
					throw new ApplicationException("Non-canonical profile. Command: "+CurrentCommand.Name);
			}
			set {}
		}
		
		public bool CommandSelected
		{
			// Reference comparison with the sentinel, so this is false exactly when the list box
			// has no selected item.
			get { return CurrentCommand != _default_command; }
		}

		public VMExecutionProfile.Command CurrentCommand
		{
			get
			{
				if (lbCommands.SelectedItem != null)
					return (VMExecutionProfile.Command)lbCommands.SelectedItem;
				else
					return _default_command;
			}
		}
		
		public BriveTor.ASM.Common.WMIWrapper.ShowWindowFlags ShowWindowFlags
		{
			get { return CurrentCommand.ShowWindowFlags; }
			set { CurrentCommand.ShowWindowFlags = value; }
		}
		
		public bool FailOnUnexpectedExitCode
		{
			get { return CurrentCommand.FailOnUnexpectedExitCode; }
			set { CurrentCommand.FailOnUnexpectedExitCode = value; }
		}
		
		public bool CaptureOutput
		{
			get { return CurrentCommand.CaptureOutput; }
			set { CurrentCommand.CaptureOutput = value; }
		}
		
		public int ExpectedExitCode
		{
			get { return CurrentCommand.ExpectedExitCode; }
			set { CurrentCommand.ExpectedExitCode = value; }
		}
		
		public bool ShowPage
		{
			get { return CurrentCommand.ShowPage; }
			set { CurrentCommand.ShowPage = value; }
		}
		
		public bool AllowWizardEdit
		{
			get { return CurrentCommand.AllowWizardEdit; }
			set { CurrentCommand.AllowWizardEdit = value; }
		}
		
		public bool CurrentCommandShowsPage
		{
			get { return CommandSelected && CurrentCommand.ShowPage; }
		}

		public bool CurrentCommandExpandWriteFileReplaceables
		{
			// Checks the type before touching Elements[1], which is read here only for write-file
			// commands.
			get { return CommandSelected && (CommandTypeString == _command_types[1] )&& CurrentCommand.Elements[1].ScriptContentsExpandReplaceables; }
			// Writes are ignored unless the current command is a write-file command.
			set { if (CurrentCommandIsWriteFile) CurrentCommand.Elements[1].ScriptContentsExpandReplaceables = value; }
		}
        
		public bool CurrentCommandIsCommandLine
		{
			get { return CommandSelected && CurrentCommand.Elements[0].Name == "CanonicalisedCommand"; }
		}
        
		public bool CurrentCommandIsWriteFile
		{
			get { return CommandSelected && CurrentCommand.Elements[0].Name == "WriteFileCommand"; }
		}
		
		public string CommandName
		{
			get { return CurrentCommand.Name; }
			// Renames the selected command, then refreshes the currency manager so the list box
			// redraws the new name. The same object is then selected again so the selection stays
			// on the renamed command.
			set
            {
                object prev_command = lbCommands.SelectedItem;
                if (prev_command != null)
                {
                	((VMExecutionProfile.Command)lbCommands.SelectedItem).Name = value;
                    ((CurrencyManager)lbCommands.BindingContext[_profile.Commands]).Refresh();
                    lbCommands.SelectedItem = prev_command;
                }
            }
		}
		
		public string CurrentSampleCommand
        {
            // Builds the command line with literal brace tokens in place of the input file, the
            // output folder and the output file name, as a preview.
            get { return CurrentCommand.BuildCommandLine("{input_file}", "{output_folder}", "{output_filename}"); }
        }
		
		public VMExecutionProfile Profile
		{
			get { return _profile; }
		}
		
		/// <summary>
		/// Called by the list box and directly by the add, remove and move handlers. It saves and
		/// restores the loading flag, so a call made during construction still leaves the flag set.
		/// </summary>
		void lbCommands_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			var prev_refresh = _command_loading;
			_command_loading = true;
			
			foreach (var c in _command_controls)
			{
				// Pulls each bound value from the newly current command; without this the controls
				// keep showing the previous command's values.
				foreach (Binding b in c.DataBindings)
					b.ReadValue();

				if (c == cboTextType)
				{
                    // Defaults to the first text type so the rich text box always has a target.
                    if (cboTextType.SelectedIndex == -1)
                        cboTextType.SelectedIndex = 0;
					cboTextType_SelectedIndexChanged(null, null); //cboTextType lags behind selection change, source references and databindings
				}
			}
			
			_command_loading = prev_refresh;
		}

		/// <summary>
		/// The grid's contents are written into the profile first, so the replaceable check and the
		/// validator both see the current grid.
		/// </summary>
		void btnOK_Click(object sender, System.EventArgs e)
		{
			_profile.SerializedProfileReplaceables = galnorioReplaceables1.Replaceables.Select(v => new VMExecutionProfile.SerializableProfileReplaceable(v.Key, v.Value)).ToArray();
            
			// On failure the Replaceables tab is shown and the dialog stays open.
			if (!CheckReplaceables())
			{
				tabsProfile.SelectedTab = tabReplaceables;
				return;
			}
			
			if (OnValidate != null && OnValidate(_profile) == false)
				return;
			
			DialogResult = DialogResult.OK;
			Close();
		}
		
		/// <summary>
		/// Starts from the replaceable names the commands use and removes each one defined in the
		/// profile, in the global set or among the default replaceables. Anything left is missing.
		/// Profile names containing a colon are reported first and stop the check.
		/// </summary>
		bool CheckReplaceables()
		{
			var used_reps = _profile.ReplaceablesUsed();
			var bad_reps = new List<string>();
			
			foreach (var p in _profile.ProfileReplaceables.Keys)
			{
				if (used_reps.IndexOf(p) != -1)
					used_reps.Remove(p);
				
				if (p.Contains(":"))
					bad_reps.Add(p);
			}
			
			if (bad_reps.Count > 0)
			{
				string msg = "Replaceable names containing a colon are reserved for use by LanroNia\r\nPlease rename the following replaceables:\r\n";
				bad_reps.ForEach( rep => msg+=rep+"\r\n");
				MessageBox.Show(this, msg, "Use of reserved replaceable names", MessageBoxButtons.OK);
				return false;
			}
			
			if (_global_replaceables!=null)
                foreach (var p in _global_replaceables.Keys)
                {
                    if (used_reps.IndexOf(p) != -1)
                        used_reps.Remove(p);

                    if (p.Contains(":"))
                        bad_reps.Add(p);
                }
           
            foreach (var r in ExecutionProfileReplaceable.DefaultReplaceables)
            {
            	if (used_reps.IndexOf(r.Key) != -1)
            		used_reps.Remove(r.Key);
            }
                      
			// Each missing name is added to the grid with an empty value and false is returned.
			// The user must then fill in the values and press OK again.
			if (used_reps.Count > 0)
			{
				string rep_list = string.Join("\r\n\t- ", used_reps.ToArray());
				string message = string.Format("The following replaceables are used in commands but are not defined in the global or profile replaceables list.\r\n\r\n\t{0}\r\n\r\nThey have been added to the replaceables list, please ensure they have a valid value.", rep_list);
				MessageBox.Show(message, "Missing execution profile replaceables", MessageBoxButtons.OK);
				foreach (var r in used_reps)
				{
					galnorioReplaceables1.Replaceables.Add(r, string.Empty);
				    galnorioReplaceables1.BindReplaceables();
				}

				return false;
			}
			
            return true;
		}

		void btnCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
		
		/// <summary>
		/// Inserts after the selected command, or at the end when nothing is selected. For example,
		/// with index 2 selected the new command goes in at 3 and becomes the selection.
		/// </summary>
		void btnAddCommand_Click(object sender, System.EventArgs e)
		{
			var sel_cmd = lbCommands.SelectedIndex;
			if (sel_cmd == -1)
				sel_cmd = lbCommands.Items.Count;
			else
				sel_cmd++;

			_profile.Commands.Insert(sel_cmd, VMExecutionProfile.CanonicalBuildCommand("New Command", "", "",VMExecutionProfile.Command.WaitTypeEnum.WaitForProcess, ShowWindowFlags.SW_SHOW, false, 0));
			((CurrencyManager)lbCommands.BindingContext[_profile.Commands]).Refresh();
			lbCommands.SelectedIndex = sel_cmd;
			// Called directly so the bound controls re-read from the new command, even if the
			// index change does not raise the event.
			lbCommands_SelectedIndexChanged(lbCommands, null);
		}
		
		void btnRemoveCommand_Click(object sender, System.EventArgs e)
		{
			var sel_cmd = lbCommands.SelectedIndex;
			if (sel_cmd == -1) return;
			
			_profile.Commands.Remove((VMExecutionProfile.Command)lbCommands.SelectedItem);
			((CurrencyManager)lbCommands.BindingContext[_profile.Commands]).Refresh();
			// Selects the command before the removed one, or index 0 when the first was removed.
			// For example, removing index 3 selects 2, and removing the last remaining command
			// clears the selection.
			lbCommands.SelectedIndex = (lbCommands.Items.Count == 0) ? -1 : (Math.Max(0, sel_cmd-1));
			lbCommands_SelectedIndexChanged(lbCommands, null);
		}
		
		void btnUpCommand_Click(object sender, System.EventArgs e)
		{
			var cmd = (VMExecutionProfile.Command)lbCommands.SelectedItem;
			if (cmd == null) return;
			int ci = lbCommands.SelectedIndex;
			
			// The first command cannot move up.
			if (ci == 0) return;
			
			// Remove then Insert at ci-1 swaps the command with its predecessor. For example,
			// moving C in [A,B,C] gives [A,C,B].
			_profile.Commands.Remove(cmd);
			_profile.Commands.Insert(ci-1, cmd);
			((CurrencyManager)lbCommands.BindingContext[_profile.Commands]).Refresh();
			lbCommands.SelectedIndex = ci-1;
			lbCommands_SelectedIndexChanged(lbCommands, null);
		}
		
		void btnDownCommand_Click(object sender, System.EventArgs e)
		{
			var cmd = (VMExecutionProfile.Command)lbCommands.SelectedItem;
			if (cmd == null) return;
			int ci = lbCommands.SelectedIndex;
			
			// The last command cannot move down.
			if (ci == lbCommands.Items.Count-1) return;

			// After Remove, inserting at ci+1 places the command after its old successor. For
			// example, moving A in [A,B,C] gives [B,A] and then [B,A,C].
			_profile.Commands.Remove(cmd);
            _profile.Commands.Insert(ci + 1, cmd);
			((CurrencyManager)lbCommands.BindingContext[_profile.Commands]).Refresh();
            lbCommands.SelectedIndex = ci + 1;
			lbCommands_SelectedIndexChanged(lbCommands, null);
		}
		
		void btnEditScriptElement_Click(object sender, System.EventArgs e)
		{
			if (!CommandSelected)
                return;
			
			// The second element holds the write-file script. Path and value are copied back only
			// when the editor returns OK.
			var ser = new ScriptElementEditor(CurrentCommand.Elements[1]);
			if (ser.ShowDialog(this) == DialogResult.OK)
			{
				CurrentCommand.Elements[1].ScriptFilePath = ser.ScriptElement.ScriptFilePath;
				CurrentCommand.Elements[1].Value = ser.ScriptElement.Value;
			}
		}
		
		/// <summary>
		/// Binds the rich text box straight to the current command object, so the binding must be
		/// rebuilt whenever the selection changes; lbCommands_SelectedIndexChanged does this. Clear
		/// also removes the Enabled binding, which is added again at the end.
		/// </summary>
		void cboTextType_SelectedIndexChanged(object sender, EventArgs e)
		{
			txtGuiText.DataBindings.Clear();
			switch (cboTextType.SelectedIndex)
			{
				case 0:
					 txtGuiText.DataBindings.Add("Text", CurrentCommand, "HeaderText");
					break;
				case 1:
					 txtGuiText.DataBindings.Add("Text", CurrentCommand, "Description");
					break;
				case 2:
					txtGuiText.DataBindings.Add("Text", CurrentCommand, "ExecutingText");
					break;
			}

			txtGuiText.DataBindings.Add("Enabled", this, "CommandSelected");
		}
		
		void chkShowPage_CheckedChanged(object sender, EventArgs e)
		{
			// Updates chkAllowEdit at once on a click rather than waiting for its bound Enabled
			// value to be re-read.
			chkAllowEdit.Enabled = chkShowPage.Checked;
		}
		
		void cboCommandType_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!CommandSelected)
                return;
			// Once loading has finished, picking a type replaces the command's elements with those
			// of a freshly built canonical command of that type. Picking the type it already has
			// still resets them.
			if (cboCommandType.SelectedIndex == 0)
            {
                if (!_command_loading)
                {
                    //Switching from write file to command
                    var cmd = VMExecutionProfile.CanonicalBuildCommand("", "", "", VMExecutionProfile.Command.WaitTypeEnum.WaitForProcess, ShowWindowFlags.SW_SHOW, true, 0);
                    // A command-line command keeps a clone of just the first element of a fresh
                    // canonical command.
                    CurrentCommand.Elements.Clear();
                    CurrentCommand.Elements.Add((VMExecutionProfile.Command.CommandElement)cmd.Elements[0].Clone());
                }
				lblCommand.Text = "Command";
				btnEditScriptElement.Visible = false;
                lblSampleCommand.Visible = true;
            }
            else if (cboCommandType.SelectedIndex == 1)
            {
				if (!_command_loading)
                {
					//Switching from command to write file
					CurrentCommand.Elements.Clear();
					// A write-file command takes clones of all elements of a fresh write-file
					// command, set up with the UTF-16 code page.
					var cmd = VMExecutionProfile.CanonicalBuildWriteFileCommand("", "<set target file path>", "", System.Text.Encoding.Unicode.CodePage, false);
					foreach (var ce in cmd.Elements)
					{
						CurrentCommand.Elements.Add((VMExecutionProfile.Command.CommandElement)ce.Clone());
					}
					
					// Resets the page, edit, output capture and exit-code flags on the command
					// when it becomes a write-file command.
					CurrentCommand.AllowWizardEdit = false;
					CurrentCommand.CaptureOutput = false;
					CurrentCommand.FailOnUnexpectedExitCode = false;
					CurrentCommand.ShowPage = false;
				}

				lblCommand.Text = TaskManager.Properties.Resources.Target_File_Path;
				btnEditScriptElement.Visible = true;
                lblSampleCommand.Visible = false;
            }

			// Re-reads every binding so visibility, enabled state and values follow the new type.
			foreach (var ctrl in _command_line_controls)
			    foreach (Binding bin in ctrl.DataBindings)
			        bin.ReadValue();

			foreach (var ctrl in _write_file_controls)
			    foreach (Binding bin in ctrl.DataBindings)
			        bin.ReadValue();

			foreach (var ctrl in _command_controls)
			    foreach (Binding bin in ctrl.DataBindings)
			        bin.ReadValue();

			foreach (Control ctrl in tabInterface.Controls)
			    foreach (Binding bin in ctrl.DataBindings)
			        bin.ReadValue();
		}
		
		void ExecutionProfileEditor_Load(object sender, EventArgs e)
		{
			// From here on, user changes to the command type rewrite the command's elements.
			_command_loading = false;
		}
	}
}
