/*
 * Lets the user choose where capture output is stored. The first option streams results through a
 * path used inside the VM. The second uses a network share reached by both this machine and the
 * VM. Activate loads the saved choice from the host's Config once, and ConfigChanged switches
 * which controls are enabled and clears any earlier validation. Next will not advance until
 * RunTest passes: RunTest runs Test inside a TaskForm dialog, which writes a test file through the
 * host's RemoteAdmin and checks that the file appears locally. Only after that does Next write the
 * selection back to Config.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using BriveTor.LanroNia.VMManagement;
using BriveTor.ASM.Common.Controls;
using static BriveTor.ASM.Common.Controls.TaskForm;

namespace TaskManager.Tasks.VMConfigWizard
{
	internal class ResultsFilesPage : UserControl, IWizardPage
	{
		private VMConfigWizard	_host;
		/// <summary>
		/// Set to true only when the TaskForm test dialog returns OK; any edit routed through
		/// ConfigChanged, or a re-activation, clears it, so Next tests again.
		/// </summary>
		private bool	_validated;
		/// <summary>
		/// Guards the one-time load from Config, so returning to this page keeps the user's unsaved
		/// edits instead of reloading them.
		/// </summary>
		private bool	_activated;

		private Config Config
		{
			get
			{
				return _host.Config;
			}
		}

		/// <summary>
		/// A snapshot of the page's choice, passed to Test as e.Argument so Test reads plain values
		/// instead of controls.
		/// </summary>
		private class TestParams
		{
			public string	output_folder;
			public bool		use_vm_output_folder;
			public string	vm_output_folder;
		}

		/// <summary>
		/// Indexed by TestTask, because Test reports progress with (int)TestTask, so these entries
		/// must stay in enum order. RunTest copies this array and may replace entry 1.
		/// </summary>
		private static string[] TestTaskLabels = new string[] {
			"Checking result files folder is accessible from BriveTor...",
			"Checking result files folder is accessible from the VM...",
		};
		private enum TestTask
		{
			BriveTorAccess,
			VMAccess,
		}

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtVMLocalOutputPath;
		private System.Windows.Forms.ToolTip tooltip;
		private System.Windows.Forms.Label lblTestResult;
		private System.Windows.Forms.PictureBox imgTestResult;
		private System.Windows.Forms.Button btnTest;
		private System.Windows.Forms.Button btnVMLocalBrowse;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.RadioButton radVMLocalOutput;
		private System.Windows.Forms.RadioButton radSharedOutput;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button btnSharedBrowse;
		private System.Windows.Forms.TextBox txtSharedOutputPath;

		public ResultsFilesPage( VMConfigWizard host )
		{
			_host = host;

			InitializeComponent();
		}

		#region IWizardPage implementation
		public bool Activate( bool forward )
		{
			_validated = false;
			lblTestResult.Text = null;
			imgTestResult.Image = null;

			if (!_activated)
			{
				// The saved output_directory goes only into the textbox for the saved mode; the
				// other textbox keeps whatever it held.
				radVMLocalOutput.Checked = Config.use_vm_output_directory;
				radSharedOutput.Checked = !radVMLocalOutput.Checked;

				if (Config.use_vm_output_directory)
				{
					txtVMLocalOutputPath.Text = Config.output_directory;
				}
				else
				{
					txtSharedOutputPath.Text = Config.output_directory;
				}
			}
			_activated = true;
			
			// Called with nulls to apply the enabled states and NextEnabled for the values just
			// loaded; it also resets _validated.
			ConfigChanged( null, null );

			return true;
		}

		public bool Next()
		{
			// Runs the test implicitly. If the path is empty, the UNC warning is cancelled, or the
			// dialog does not return OK, _validated stays false and the wizard stays on this page.
			if (!_validated)
			{
				RunTest();
			}
			if (!_validated)
			{
				return false;
			}

			Config.use_vm_output_directory	= radVMLocalOutput.Checked;
			if (radVMLocalOutput.Checked)
			{
				Config.output_directory			= txtVMLocalOutputPath.Text;
			}
			else
			{
				Config.output_directory			= txtSharedOutputPath.Text;
			}

			return true;
		}
		
		public bool Previous()
		{
			// Nothing is written to Config here, so a selection made on this page is kept only in
			// the controls when going back.
			Cleanup();
			return true;
		}
		
		public void Cleanup()
		{
		}
		#endregion
	
		#region IWizardPageEx implementation
		public int HelpContext
		{
			get
			{
				return 16263;
			}
		}
		public string Title
		{
			get
			{ 
				return "Capture output location";
			}
		}
		
		public string SubTitle
		{
			get
			{ 
				return "Where do you want to store the output?";
			}
		}

		#endregion
	
		#region Tests
		/// <summary>
		/// currentTask tracks the running step so the catch blocks mark the right label Aborted or
		/// Failed. errorMsg is updated before each risky call, so the wrapping exception describes
		/// the step that failed.
		/// </summary>
		private void Test( IFunctionArgs e )
		{
			TestTask	currentTask = TestTask.BriveTorAccess;
			string		errorMsg = "Task failed";
			DirectoryInfo	localAccessTestFolder = null;

			
			try
			{
				if (e.CancelRequested)
				{
					throw new Cancel();
				}
				TestParams testParams = (TestParams)e.Argument;

				errorMsg = "Failed to access the result files folder from BriveTor.\r\n" +
							"Please confirm the folder is accessible using the specified path from the machine running BriveTor.";
				// Before creating the folder, the \\?\UNC\ prefix is rewritten to \\; for example,
				// \\?\UNC\srv\share becomes \\srv\share. The test then works in a new GUID-named
				// subfolder.
				currentTask = TestTask.BriveTorAccess;
				e.SetTaskStatus( (int)currentTask, Status.InProgress );

				// create the result files folder as accessible from the BriveTor server.
				string inner_output_path = testParams.output_folder.Replace(
					@"\\?\UNC\",
					@"\\" );

				// create the test folder in the guid folder
				localAccessTestFolder = Directory.CreateDirectory( Path.Combine( inner_output_path, Guid.NewGuid().ToString() ) );

				e.SetTaskStatus( (int)currentTask, Status.Success );
				if (e.CancelRequested)
				{
					throw new Cancel();
				}

				currentTask = TestTask.VMAccess;
				e.SetTaskStatus( (int)currentTask, Status.InProgress );

				string	test_file = "remote_admin_test";
				// In both modes the test file must finally appear here, seen from this machine;
				// this is checked after the branch.
				string	localAccessTest = Path.Combine( localAccessTestFolder.FullName, test_file );

				if (testParams.use_vm_output_folder)
				{
					errorMsg = "Failed to write to a test file on the VM";

					// In VM-local mode the file is written inside the VM under vm_output_directory
					// plus vm-local-test. With an empty setting that gives
					// c:\BriveTor\vm-local-test\remote_admin_test. GetFolder is then called with
					// the local GUID folder and that VM folder.
					string vm_test_folder = testParams.vm_output_folder;
					if (string.IsNullOrEmpty(vm_test_folder))
					{
						vm_test_folder = @"c:\BriveTor";
					}
					vm_test_folder = Path.Combine(vm_test_folder, @"vm-local-test" );

					_host.RemoteAdmin.WriteFile( Path.Combine( vm_test_folder, test_file ), System.Text.Encoding.Unicode.GetBytes("test"), true );
					errorMsg = "Failed to retrieve the test file from the VM";
					_host.RemoteAdmin.GetFolder( localAccessTestFolder.FullName, vm_test_folder );
				}
				else
				{
					errorMsg = "Failed to access the result files folder from the VM.\r\n" +
						"Please confirm the folder is accessible using the specified path from within the VM.";

					// In shared mode RemoteAdmin writes to the path exactly as built on this
					// machine, so the same string must also resolve from inside the VM.
					_host.RemoteAdmin.WriteFile( localAccessTest, System.Text.Encoding.Unicode.GetBytes("test"), true );
				}

				// A missing file raises an exception, which the general catch wraps with the
				// current errorMsg.
				if (!File.Exists(localAccessTest))
				{
					throw new Exception( "The test file was not able to be created" );
				}

				e.SetTaskStatus( (int)currentTask, Status.Success );
			}
			catch( Cancel )
			{
				// Cancel is rethrown as is, not wrapped with errorMsg like other failures.
				e.SetTaskStatus( (int)currentTask, Status.Aborted );

				throw;
			}
			catch( Exception ex )
			{
				e.SetTaskStatus( (int)currentTask, Status.Failed );

				throw new Exception( errorMsg, ex );
			}
			finally
			{
				// Runs on success, failure and cancel alike, deleting the GUID folder and its
				// contents. Delete errors are swallowed so they cannot replace the test's own
				// result or exception.
				if (localAccessTestFolder != null)
				{
					try
					{
						localAccessTestFolder.Delete( true );
					}
					catch
					{ }
				}
				localAccessTestFolder = null;
			}
		}


		/// <summary>
		/// Checks the inputs, builds a TestParams from the active mode, and shows the TaskForm that
		/// runs Test; only an OK result marks the page validated.
		/// </summary>
		private void RunTest()
		{
			_validated = false;
			lblTestResult.Text = null;
			imgTestResult.Image = null;

			// Copied so that replacing entry 1 for VM-local mode leaves the static array unchanged
			// for later runs.
			string[] labels = new string[TestTaskLabels.Length];
			TestTaskLabels.CopyTo( labels, 0 );

			TestParams	parms = new TestParams();
			parms.use_vm_output_folder = radVMLocalOutput.Checked;
			// Taken from Config rather than from this page; Test falls back to c:\BriveTor when it
			// is empty.
			parms.vm_output_folder = Config.vm_output_directory;
			if (radVMLocalOutput.Checked)
			{
				parms.output_folder = txtVMLocalOutputPath.Text;
				labels[1] = "Retrieving files from the VM...";
			}
			else
			{
				parms.output_folder = txtSharedOutputPath.Text;
			}

			if (string.IsNullOrEmpty(parms.output_folder))
			{
				MessageBox.Show( this,
								 "Please specify a result files folder",
								 "BriveTor VM Configuration",
								 MessageBoxButtons.OK,
								 MessageBoxIcon.Stop );

				return;
			}

			// Warns only when no VM output directory is configured and the path lacks a leading
			// \\. For example, D:\Out prompts the user; OK continues and Cancel stops the test.
			if (string.IsNullOrEmpty(parms.vm_output_folder) &&
				!parms.output_folder.StartsWith(@"\\") &&
				MessageBox.Show( this,
							"The result files path is not a network path in UNC form starting with \\\\. This path may not be accessible from within the VM.",
							"Result files path not UNC",
							MessageBoxButtons.OKCancel,
							MessageBoxIcon.Warning ) == DialogResult.Cancel)
			{
				return;
			}

			using (TaskForm t = new TaskForm( "Testing access to the results files", labels, new TaskForm.Function( Test ), parms ))
			{
				t.OnShowHelp += new TaskForm.ShowHelp( _host.ShowHelp );
				// Any result other than OK leaves _validated false and the result label empty.
				if (t.ShowDialog( this ) == DialogResult.OK)
				{
					_validated = true;
					lblTestResult.Text = "Success";
					lblTestResult.ForeColor = Color.DarkGreen;
				}
			}
		}
		#endregion

		#region Event Handlers
		#region Top-level controls' Event Handlers

		private void btnTest_Click(object sender, EventArgs e)
		{
			RunTest();
		}

		#endregion

		/// <summary>
		/// Wired to both textboxes and both radio buttons, so every edit invalidates an earlier
		/// test. The Test button and the wizard's Next button are enabled only when the active
		/// mode's textbox is non-empty.
		/// </summary>
		private void ConfigChanged( object sender, System.EventArgs e)
		{
			_validated = false;

			bool can_test = false;
			if (radVMLocalOutput.Checked)
			{
				btnVMLocalBrowse.Enabled = true;
				txtVMLocalOutputPath.Enabled = true;
				btnSharedBrowse.Enabled = false;
				txtSharedOutputPath.Enabled = false;

				can_test = !string.IsNullOrEmpty( txtVMLocalOutputPath.Text );
			}
			else
			{
				btnVMLocalBrowse.Enabled = false;
				txtVMLocalOutputPath.Enabled = false;
				btnSharedBrowse.Enabled = true;
				txtSharedOutputPath.Enabled = true;

				can_test = !string.IsNullOrEmpty( txtSharedOutputPath.Text );
			}
			lblTestResult.Text = string.Empty;
			btnTest.Enabled = _host.NextEnabled = can_test;
		}


		/// <summary>
		/// Accepts the drag only when the first dropped item is an existing directory; any further
		/// items are ignored.
		/// </summary>
		private void OutputPath_DragEnter(object sender, DragEventArgs e)
		{
			string[] data = e.Data.GetData( DataFormats.FileDrop ) as string[];
			if (data != null)
			{
				if (Directory.Exists( data[0] ))
				{
					e.Effect = DragDropEffects.Move;
					return;
				}
			}

			e.Effect = DragDropEffects.None;
		}

		/// <summary>
		/// Shared by both textboxes, so the target is taken from sender. Setting Text fires
		/// ConfigChanged, which clears validation.
		/// </summary>
		private void OutputPath_DragDrop(object sender, DragEventArgs e)
		{
			TextBox t = sender as TextBox;
			if (t == null)
			{
				return;
			}
			string[] data = e.Data.GetData( DataFormats.FileDrop ) as string[];
			if (data != null)
			{
				if (Directory.Exists( data[0] ))
				{
					t.Text = data[0];
				}
			}
		}
		#endregion

		private void btnVMLocalBrowse_Click(object sender, EventArgs e)
		{
			try
			{
				// The dialog opens at the textbox's current path; any exception is reported in a
				// message box instead of propagating.
				FolderBrowserDialog f = new FolderBrowserDialog();
				f.SelectedPath	= txtVMLocalOutputPath.Text;
				f.Description	= "Select the result files location.";
				if (f.ShowDialog( this ) == DialogResult.OK)
				{
					txtVMLocalOutputPath.Text = f.SelectedPath;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show( this,
								 "Failed to select result files location.\r\n" + ex.Message,
								 "BriveTor VM Configuration",
								 MessageBoxButtons.OK,
								 MessageBoxIcon.Stop );
			}
		}

		/// <summary>
		/// Same as the VM-local browse, but fills the shared-path textbox.
		/// </summary>
		private void btnSharedBrowse_Click(object sender, EventArgs e)
		{
			try
			{
				FolderBrowserDialog f = new FolderBrowserDialog();
				f.SelectedPath	= txtSharedOutputPath.Text;
				f.Description	= "Select the result files network location.";
				if (f.ShowDialog( this ) == DialogResult.OK)
				{
					txtSharedOutputPath.Text = f.SelectedPath;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show( this,
								"Failed to select result files network location.\r\n" + ex.Message,
								"BriveTor VM Configuration",
								MessageBoxButtons.OK,
								MessageBoxIcon.Stop );
			}
		}

		#region Component Designer generated code
		/// <summary>
		/// components owns the tooltip, so disposing it releases the tooltip too.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Both radio buttons sit in the same parent, so checking one unchecks the other, and each
		/// change raises CheckedChanged into ConfigChanged.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label1 = new System.Windows.Forms.Label();
			this.txtVMLocalOutputPath = new System.Windows.Forms.TextBox();
			this.tooltip = new System.Windows.Forms.ToolTip(this.components);
			this.btnTest = new System.Windows.Forms.Button();
			this.btnVMLocalBrowse = new System.Windows.Forms.Button();
			this.btnSharedBrowse = new System.Windows.Forms.Button();
			this.txtSharedOutputPath = new System.Windows.Forms.TextBox();
			this.lblTestResult = new System.Windows.Forms.Label();
			this.imgTestResult = new System.Windows.Forms.PictureBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.radVMLocalOutput = new System.Windows.Forms.RadioButton();
			this.radSharedOutput = new System.Windows.Forms.RadioButton();
			this.label4 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.imgTestResult)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(17, 168);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(394, 13);
			this.label1.TabIndex = 9;
			this.label1.Text = "Example:  \\\\networkshare\\BriveTor Output or \\\\192.168.13.128\\BriveTor Output";
			// 
			// txtVMLocalOutputPath
			// 
			this.txtVMLocalOutputPath.AllowDrop = true;
			this.txtVMLocalOutputPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtVMLocalOutputPath.Location = new System.Drawing.Point(20, 43);
			this.txtVMLocalOutputPath.Name = "txtVMLocalOutputPath";
			this.txtVMLocalOutputPath.Size = new System.Drawing.Size(348, 20);
			this.txtVMLocalOutputPath.TabIndex = 2;
			this.tooltip.SetToolTip(this.txtVMLocalOutputPath, "Specify the output path. This can be either a UNC network path or a path local to" +
					" this machine.");
			this.txtVMLocalOutputPath.TextChanged += new System.EventHandler(this.ConfigChanged);
			this.txtVMLocalOutputPath.DragDrop += new System.Windows.Forms.DragEventHandler(this.OutputPath_DragDrop);
			this.txtVMLocalOutputPath.DragEnter += new System.Windows.Forms.DragEventHandler(this.OutputPath_DragEnter);
			// 
			// btnTest
			// 
			this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnTest.AutoSize = true;
			this.btnTest.Location = new System.Drawing.Point(375, 196);
			this.btnTest.Name = "btnTest";
			this.btnTest.Size = new System.Drawing.Size(75, 23);
			this.btnTest.TabIndex = 11;
			this.btnTest.Text = "&Test";
			this.tooltip.SetToolTip(this.btnTest, "Confirm the result files folder is accessible");
			this.btnTest.UseVisualStyleBackColor = true;
			this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
			// 
			// btnVMLocalBrowse
			// 
			this.btnVMLocalBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnVMLocalBrowse.Image = global::TaskManager.Tasks.Images.browse;
			this.btnVMLocalBrowse.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnVMLocalBrowse.Location = new System.Drawing.Point(375, 41);
			this.btnVMLocalBrowse.Name = "btnVMLocalBrowse";
			this.btnVMLocalBrowse.Size = new System.Drawing.Size(75, 23);
			this.btnVMLocalBrowse.TabIndex = 3;
			this.btnVMLocalBrowse.Text = "Browse...";
			this.btnVMLocalBrowse.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.tooltip.SetToolTip(this.btnVMLocalBrowse, "Browse for network path");
			this.btnVMLocalBrowse.UseVisualStyleBackColor = true;
			this.btnVMLocalBrowse.Click += new System.EventHandler(this.btnVMLocalBrowse_Click);
			// 
			// btnSharedBrowse
			// 
			this.btnSharedBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSharedBrowse.Image = global::TaskManager.Tasks.Images.browse;
			this.btnSharedBrowse.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnSharedBrowse.Location = new System.Drawing.Point(375, 141);
			this.btnSharedBrowse.Name = "btnSharedBrowse";
			this.btnSharedBrowse.Size = new System.Drawing.Size(75, 23);
			this.btnSharedBrowse.TabIndex = 8;
			this.btnSharedBrowse.Text = "Browse...";
			this.btnSharedBrowse.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.tooltip.SetToolTip(this.btnSharedBrowse, "Browse for network path");
			this.btnSharedBrowse.UseVisualStyleBackColor = true;
			this.btnSharedBrowse.Click += new System.EventHandler(this.btnSharedBrowse_Click);
			// 
			// txtSharedOutputPath
			// 
			this.txtSharedOutputPath.AllowDrop = true;
			this.txtSharedOutputPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtSharedOutputPath.Location = new System.Drawing.Point(20, 143);
			this.txtSharedOutputPath.Name = "txtSharedOutputPath";
			this.txtSharedOutputPath.Size = new System.Drawing.Size(348, 20);
			this.txtSharedOutputPath.TabIndex = 7;
			this.tooltip.SetToolTip(this.txtSharedOutputPath, "Specify the network output path. This must be a UNC \\\\server\\share based path acce" +
					"ssible to both the BriveTor machine, as well as the OS inside the VM.");
			this.txtSharedOutputPath.TextChanged += new System.EventHandler(this.ConfigChanged);
			this.txtSharedOutputPath.DragDrop += new System.Windows.Forms.DragEventHandler(this.OutputPath_DragDrop);
			this.txtSharedOutputPath.DragEnter += new System.Windows.Forms.DragEventHandler(this.OutputPath_DragEnter);
			// 
			// lblTestResult
			// 
			this.lblTestResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblTestResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTestResult.Location = new System.Drawing.Point(0, 199);
			this.lblTestResult.Name = "lblTestResult";
			this.lblTestResult.Size = new System.Drawing.Size(345, 16);
			this.lblTestResult.TabIndex = 10;
			this.lblTestResult.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// imgTestResult
			// 
			this.imgTestResult.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.imgTestResult.Location = new System.Drawing.Point(353, 199);
			this.imgTestResult.Name = "imgTestResult";
			this.imgTestResult.Size = new System.Drawing.Size(16, 16);
			this.imgTestResult.TabIndex = 47;
			this.imgTestResult.TabStop = false;
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(17, 125);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(372, 13);
			this.label2.TabIndex = 6;
			this.label2.Text = "Network share (must be accessible to both BriveTor and the virtual machine):";
			// 
			// label3
			// 
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(17, 68);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(319, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "Example:  \\\\networkshare\\BriveTor Output or C:\\BriveTor Output";
			// 
			// radVMLocalOutput
			// 
			this.radVMLocalOutput.AutoSize = true;
			this.radVMLocalOutput.Location = new System.Drawing.Point(1, 0);
			this.radVMLocalOutput.Name = "radVMLocalOutput";
			this.radVMLocalOutput.Size = new System.Drawing.Size(129, 17);
			this.radVMLocalOutput.TabIndex = 0;
			this.radVMLocalOutput.TabStop = true;
			this.radVMLocalOutput.Text = "&Stream results (simple)";
			this.radVMLocalOutput.UseVisualStyleBackColor = true;
			this.radVMLocalOutput.CheckedChanged += new System.EventHandler(this.ConfigChanged);
			// 
			// radSharedOutput
			// 
			this.radSharedOutput.AutoSize = true;
			this.radSharedOutput.Location = new System.Drawing.Point(1, 100);
			this.radSharedOutput.Name = "radSharedOutput";
			this.radSharedOutput.Size = new System.Drawing.Size(199, 17);
			this.radSharedOutput.TabIndex = 5;
			this.radSharedOutput.TabStop = true;
			this.radSharedOutput.Text = "&Copy results to network share (faster)";
			this.radSharedOutput.UseVisualStyleBackColor = true;
			this.radSharedOutput.CheckedChanged += new System.EventHandler(this.ConfigChanged);
			// 
			// label4
			// 
			this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(17, 25);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(235, 13);
			this.label4.TabIndex = 1;
			this.label4.Text = "Store results in (must be accessible to BriveTor):";
			// 
			// ResultsFilesPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.btnSharedBrowse);
			this.Controls.Add(this.txtSharedOutputPath);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.radSharedOutput);
			this.Controls.Add(this.radVMLocalOutput);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.btnVMLocalBrowse);
			this.Controls.Add(this.lblTestResult);
			this.Controls.Add(this.imgTestResult);
			this.Controls.Add(this.btnTest);
			this.Controls.Add(this.txtVMLocalOutputPath);
			this.Controls.Add(this.label1);
			this.Name = "ResultsFilesPage";
			this.Size = new System.Drawing.Size(450, 298);
			((System.ComponentModel.ISupportInitialize)(this.imgTestResult)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}
}
