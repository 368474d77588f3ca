/*
 * Runs a file search inside a dialog. The user picks a folder, a file-name stem and extensions,
 * and btnSearch_Click turns these into wildcard patterns that it hands, with the FoundFiles list,
 * to a BackgroundWorker. The worker walks the folder through GetFiles, optionally into subfolders,
 * and reports each file and subfolder to bwtFindFiles_ProgressChanged for the status label. When
 * the search ends, DialogResult is set to OK so the caller can read FoundFiles, the group
 * selection and Range. Block paging lives in the static _range pair, a half-open index window
 * rebuilt from the two numeric boxes, so a later dialog instance starts from the previous window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Security.Permissions;
using BriveTor.ASM.Applications.Controls;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Properties;
using System.Linq;

namespace BriveTor.ASM.Import.Controls
{
    internal partial class SearchForApplicationsDialog : Form
    {
        /// <summary>
        /// Vertical shift in pixels for the directory row in MoveControls; the other two groups
        /// there use literal offsets.
        /// </summary>
        const int VDISPLACEMENT = 40;       
        /// <summary>
        /// Running count of filtered entries seen across all patterns and subfolders, compared with
        /// _range to decide which entries fall in the current block; it is zeroed only in the
        /// constructor.
        /// </summary>
        int currentFileIndex = 0;
        #region properties

        public bool IncludeMSTFiles
        {
            get { return chkSearchMST.Checked; }
            set { this.chkSearchMST.Checked = value; }
        }
        /// <summary>
        /// Filled in place by the background search: the same list instance goes to the worker
        /// through ThreadData, so callers read results here after the dialog returns.
        /// </summary>
        public List<FileSystemInfo> FoundFiles { get; set; }
        public bool HasSelectedGroup
        {
            get
            {
                return this.groupSelectionControl1.HasSelectedGroup;
            }
        }

        public List<Int32> SelectedGroupIds
        {
            get
            {
                return groupSelectionControl1.SelectedGroupIDs;
            }
        }
        public String SelectedGroupText
        {
            get
            {
                return groupSelectionControl1.SelectedText;
            }
        }
        #endregion

        #region Constructor
        public SearchForApplicationsDialog()
        {
            this.FoldersOnly = false; //to be set in calling class
            InitializeComponent();           
            
            this.Icon = Images.brivetor;
            this.FoundFiles = new List<FileSystemInfo>();
            this.chkRecursive.Checked = true;
            this.cbExtension.SelectedIndex = 0;
            // set up the background task to search for the files.
            this.bwtFindFiles.WorkerReportsProgress = true;
            this.bwtFindFiles.WorkerSupportsCancellation = true;
            this.bwtFindFiles.ProgressChanged += new ProgressChangedEventHandler(bwtFindFiles_ProgressChanged);
            this.bwtFindFiles.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwtFindFiles_RunWorkerCompleted);
            this.bwtFindFiles.DoWork += new DoWorkEventHandler(bwtFindFiles_DoWork);
            // _range is static and survives between dialog instances; on first use it becomes (0,
            // -1), and a -1 end means no block limit.
            if (_range == null)
                _range = new Common.Tuples.Generic.Pair<int, int>(0, -1);
            // Either end at -1 turns paging off; unchecking the box fires
            // chkBlockSize_CheckedChanged, which sets both ends to -1 and disables the numeric
            // boxes.
            if (_range.first == -1 || _range.second == -1)
                chkBlockSize.Checked = false;
            else
            {
                // Derives the block from the stored window, e.g. range (2000, 3000) gives size
                // 1000 and block number 2000 / 1000 + 1 = 3. Each Value assignment can fire its
                // ValueChanged handler and rerun build_range, so the block number is set last to
                // leave _range matching both boxes.
                int b_sz = _range.second - _range.first;
                this.numBlockSize.Value = b_sz;
                this.numBlockNumber.Value = (_range.first / b_sz) + 1;
                // Advancing the block number moves the window one block forward through
                // build_range, e.g. from (2000, 3000) to (3000, 4000).
                if (_increment_block) numBlockNumber.Value++;
            }

            this.AcceptButton = this.btnSearch;
            this.CancelButton = this.btnClose;

            this.groupSelectionControl1.Enabled = true;
            this.groupSelectionControl1.PopulateAllGroups(false, true);
            currentFileIndex = 0;
        }
        #endregion
        public void MoveControls()
        {
            // Shifts three groups of controls upward by fixed amounts while keeping each control's
            // size and horizontal position; calling it again shifts them again.
            Control[] ControlsToMove = { this.lblDirectory, this.tbDirectory, this.btnDirectory, chkRecursive };
            foreach (Control c in ControlsToMove)
            {
                // Move up 40 pixels
                c.SetBounds(c.Location.X, c.Location.Y - VDISPLACEMENT, c.Size.Width, c.Size.Height);
            }
            Control[] ControlsToMove2 = { this.lblGroup, this.groupSelectionControl1 };
            foreach (Control c in ControlsToMove2)
            {
                // Move up 80 pixels
                c.SetBounds(c.Location.X, c.Location.Y - 80, c.Size.Width, c.Size.Height);
            }
            Control[] ControlsToMove3 = { this.lblProductMapping, this.cboProductMapping,this.lblProductMappingValue };
            foreach (Control c in ControlsToMove3)
            {
                // Move up 90 pixels
                c.SetBounds(c.Location.X, c.Location.Y - 90, c.Size.Width, c.Size.Height);
            }
        }
 

        #region notifyNoFiles...
       public void NotifyNoFiles(string file)
        {
            string str = String.Format("No files for {0} found", file);
            ThemedMessageBox tmb = new ThemedMessageBox("Message", "Search", str);
            tmb.ShowDialog();          
        }

        #endregion
        
        #region browse, finet

        private void btnDirectory_Click(object sender, EventArgs e)
        {
            // Uses a file dialog as a folder picker: the placeholder file name plus
            // CheckFileExists = false let the user confirm a folder without choosing a real file,
            // and the last path segment is then cut off.
            OpenFileDialog ofd = new OpenFileDialog();

            ofd.FileName = "Folder Selection...."; // trying for a directory picker
            ofd.CheckFileExists = false;
            ofd.CheckPathExists = true;
            ofd.Multiselect = false;
            ofd.InitialDirectory = this.tbDirectory.Text;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                this.tbDirectory.Text = ofd.FileNames[0];
                this.tbDirectory.Text = this.tbDirectory.Text.Substring(0, this.tbDirectory.Text.LastIndexOf('\\'));   //get rid of the fle
                // A different folder starts paging from the first block; setting the value to 1
                // can trigger numBlockNumber_ValueChanged and rebuild _range.
                if (string.CompareOrdinal(this.tbDirectory.Text, ofd.InitialDirectory) != 0)
                    numBlockNumber.Value = 1;

            }
          
        }


        #endregion

        #region BackGround Worker

        /// <summary>
        /// Bundles the search inputs into the single argument RunWorkerAsync accepts; found_files
        /// is the dialog's FoundFiles list, filled in place.
        /// </summary>
        internal class ThreadData
        {
            public DirectoryInfo di;
            public List<string> patterns;
            public bool recursive;
            public List<FileSystemInfo> found_files;
            public bool non_msi;
            public bool msi;
        }
        /// <summary>
        /// Runs on the worker thread; Result is set to true whether or not GetFiles threw.
        /// </summary>
        private void bwtFindFiles_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                ThreadData td = (ThreadData)e.Argument;
                GetFiles(td.found_files, td.di, td.patterns, td.recursive, td.non_msi, td.msi);
                
            }
            catch (Exception ex)
            {
               MessageBox.Show(ex.InnerException.ToString());
            }
          
 
            e.Result = true;

        }

        /// <summary>
        /// Back on the UI thread: re-enables searching, reports an empty result using the typed
        /// file name, and sets DialogResult to OK, which ends a modal ShowDialog.
        /// </summary>
        private void bwtFindFiles_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            this.btnSearch.Enabled = true;
            if (this.FoundFiles.Count <= 0)
            {
                NotifyNoFiles(this.cbFilname.Text);
            }

            this.lblMessage.Text = Resources.SearchForApplicationsDialog_bwtFindFiles_RunWorkerCompleted_Searching_Completed____;
            this.DialogResult = DialogResult.OK;
        }

        private void bwtFindFiles_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            string fn = (string)e.UserState;
            if (fn.Length > 0)
            {
                // Keeps only the last 38 characters, e.g. a 50-character path becomes "..."
                // followed by its final 38 characters. The progress value is a kind code from
                // GetFiles: 1 for a file, 2 for a directory.
                bool truncated = fn.Length > 38;
                fn = fn.Substring(fn.Length-Math.Min(38, fn.Length));
                
                string msg = "";
                if (e.ProgressPercentage == 1)
                {
                    msg = "File: ";
                }
                else if (e.ProgressPercentage == 2)
                {
                    msg = "Dir: ";
                }
                if (truncated)
                    msg += "...";
                msg += fn;
               
                lblMessage.Text = Resources.Found + msg;
            }
 
        }
      /// <summary>
      /// Static, so the block window persists across dialog instances; first is inclusive, second
      /// exclusive, and -1 in either end means no limit.
      /// </summary>
      static Common.Tuples.Generic.Pair<int, int> _range;
      static bool _increment_block;
      public Common.Tuples.Generic.Pair<int, int> Range
      {
          get { return _range; }
      }
      /// <summary>
      /// When true, directories pass the entry filter and non-directories are then dropped, so only
      /// folders are returned.
      /// </summary>
      public bool FoldersOnly { get; set; }

      /// <summary>
      /// Depth-first walk: each pattern is matched in this folder, then every subfolder is searched
      /// with the same patterns. Entries are numbered in currentFileIndex in enumeration order, so
      /// block numbering depends on pattern order and directory order. Errors for a folder or
      /// pattern are swallowed and the walk moves on.
      /// </summary>
      private void GetFiles(List<FileSystemInfo> foundfiles, DirectoryInfo di, IEnumerable<string> patterns, bool recursive, bool include_nonMSI, bool include_MSI)
      {

          foreach (string pattern in patterns)
          {
              if (_finished)
                  break;
              try
              {
                  FileSystemInfo[] fi = di.GetFileSystemInfos(pattern);

                  foreach (var f in fi)
                  {
                      // Only entries passing this filter advance currentFileIndex; with
                      // FoldersOnly false, directories matched by a pattern are neither counted
                      // nor returned.
                      if (FoldersOnly || (f.Attributes & FileAttributes.Directory) == 0)
                      {
                          // With range (1000, 2000), indexes 1000 to 1999 are examined, and index
                          // 2000 sets _finished, which stops the remaining patterns and the
                          // recursion.
                          if (_range.first == -1 || _range.second == -1 ||
                             (currentFileIndex >= _range.first && currentFileIndex < _range.second)
                              )
                          {
                              // Report progress, just to let them know we are alive.
                              bwtFindFiles.ReportProgress(1, f.FullName);

                              // Extensions compare case-insensitively, so ".MSI" counts as MSI;
                              // every other extension follows the non-MSI checkbox. Entries not
                              // selected here still took an index.
                              bool select_this_file = f.Extension.Equals(".msi", StringComparison.InvariantCultureIgnoreCase) ? include_MSI : include_nonMSI;
                              // add only folders if that's what was requested
                              if (FoldersOnly && (f.Attributes & FileAttributes.Directory) == 0)
                                  select_this_file = false;
                              if (select_this_file)
                                  foundfiles.Add(f);
                          }
                          else if (currentFileIndex >= _range.second)
                          {
                              _finished = true; // in this block we have all the files we need.
                              break;
                          }
                          currentFileIndex++;
                      }
                  }
              }
              catch
              {
              }
          }
          // Subfolders are visited only after all patterns of this folder, and not at all once a
          // block boundary has been reached.
          if (recursive && !_finished)
          {
              try
              {
                  foreach (var SubDir in di.GetDirectories())
                  {
                      if (SubDir.FullName != "")
                      {
                          bwtFindFiles.ReportProgress(2, SubDir.FullName);
                      }
                      GetFiles(foundfiles, SubDir, patterns, recursive, include_nonMSI, include_MSI);
                  }
              }
              catch
              {
              }
          }
      }
        #endregion
        #region public methods
      /// <summary>
      /// Forces a plain search: non-MSI only, extension "*" (so the pattern becomes the file name
      /// plus ".*"), no group selection and no MST search, with those controls hidden. Unchecking
      /// paging fires chkBlockSize_CheckedChanged when it was checked, setting _range to (-1, -1).
      /// </summary>
      public void SetSimpleSearchMode()
      {
          this.chkNonMsi.Checked = true;
          this.chkMSI.Checked = false;

          this.chkNonMsi.Visible = false;
          this.chkMSI.Visible = false;

          this.cbExtension.Visible = false;
          this.cbExtension.Text = "*";

          this.chkBlockSize.Visible = false;
          this.chkBlockSize.Checked = false;

          this.lblBlockNumber.Visible = false;
          this.numBlockNumber.Visible = false;

          this.numBlockSize.Visible = false;

          this.lblGroup.Visible = false;
          this.groupSelectionControl1.Visible = false;
          this.groupSelectionControl1.Enabled = false;

          chkSearchMST.Visible = false;
          chkSearchMST.Checked = false;
      }
        #endregion

        #region btnOK_Click ,btnCancle_Click
        private void btnSearch_Click(object sender, EventArgs e)
        {

            // Keeps the form open while the worker runs; bwtFindFiles_RunWorkerCompleted sets OK
            // when the search ends.
            this.DialogResult = DialogResult.None;
            try
            {
                DirectoryInfo di = new DirectoryInfo(this.tbDirectory.Text);
                if (di.Exists)
                {
                    if (!string.IsNullOrEmpty(this.cbFilname.Text))
                    {
                        List<string> patterns = new List<string>();

                        if (this.cbFilname.Text == "")
                            this.cbFilname.Text = "*";  //just in case, default to * if it's empty

                        // Pattern examples with file name "setup": MSI checked adds "setup.msi";
                        // extension "exe; msp" adds "setup.exe" and "setup.msp"; extension "exe"
                        // adds "setup.exe"; an empty extension adds just "setup".
                        if (this.chkMSI.Checked)
                            patterns.Add(this.cbFilname.Text + ".msi");
                        if (this.chkNonMsi.Checked)
                        {
                            // A separator counts only after position 0, so text beginning with ';'
                            // or a space is taken as a single extension.
                            if (cbExtension.Text.IndexOf(';') > 0 || cbExtension.Text.IndexOf(' ') > 0) //if ";" exist make pattern an array
                            {
                                char[] delimc = new[] { ';', ' ' };
                                var parts = cbExtension.Text.Split(delimc, StringSplitOptions.RemoveEmptyEntries);
                                foreach (string x in parts)
                                {

                                    var bpart = x;
                                    // A part that already contains a dot, such as ".exe" or
                                    // "*.txt", is used as is.
                                    if (x.IndexOf('.') < 0)
                                        bpart = '.' + x;
                                    patterns.Add(this.cbFilname.Text + bpart);
                                }
                            }
                            else
                            {
                                string msg = cbExtension.Text;
                                if (msg.Length > 0 && cbExtension.Text.IndexOf('.') < 0)
                                    msg = '.' + cbExtension.Text;
                                patterns.Add(this.cbFilname.Text + msg);

                            }
                        }

                        // Stays disabled until RunWorkerCompleted, so a second search cannot start
                        // while the worker is busy.
                        this.btnSearch.Enabled = false;
                        var td = new ThreadData()
                        {
                            di = di,
                            patterns = patterns,
                            recursive = this.chkRecursive.Checked,
                            found_files = this.FoundFiles,
                            non_msi = this.chkNonMsi.Checked,
                            msi = this.chkMSI.Checked,
                        };
                        // Execute the search within the background worker.
                        lblMessage.Text = Resources.SearchForApplicationsDialog_btnSearch_Click_Starting_search__________;

                        this.bwtFindFiles.RunWorkerAsync(td);
                    }

                }
                else
                {
                    ThemedMessageBox tmb = new ThemedMessageBox(Resources.Error, Resources.Search_Error, Resources.SearchForApplicationsDialog_btnSearch_Click_Directory_Path_is_not_valid__please_re_enter_or_browse_to_directory);
                    tmb.ShowDialog();
                }
            }
            catch (System.IO.DirectoryNotFoundException)
            {
                ThemedMessageBox tmb = new ThemedMessageBox(Resources.Error, Resources.Search_Error, Resources.SearchForApplicationsDialog_btnSearch_Click_Directory_Path_is_not_valid__please_re_enter_or_browse_to_directory);
                tmb.ShowDialog();
            }
            catch (Exception ex)
            {
                ThemedMessageBox tmb = new ThemedMessageBox(Resources.Error, Resources.Search_Error, ex.Message);
                tmb.ShowDialog();
            }
        }
        /// <summary>
        /// Set by GetFiles when the block's upper bound is reached; once true, further patterns and
        /// subfolders are skipped.
        /// </summary>
        bool _finished;
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // _increment_block is static, so clearing it also affects the constructor of the next
            // dialog instance.
            _increment_block = false;
            this.Close();
        }
 
        #endregion

        private void SearchForApplicationsDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Requests cancellation of the background search by setting the worker's
            // CancellationPending flag.
            this.bwtFindFiles.CancelAsync();
        }

        #region Search NumbericUpDown controls
        private void numBlockSize_ValueChanged(object sender, EventArgs e)
        {
            build_range();
        }
        private void numBlockNumber_ValueChanged(object sender, EventArgs e)
        {
            build_range();
        }
        /// <summary>
        /// Turns the block size and the 1-based block number into the half-open window, e.g. size
        /// 100 and block 3 give (200, 300); any -1 ends are overwritten.
        /// </summary>
        private void build_range()
        {
            int d = (int)numBlockSize.Value;
            int blockNo = ((int)numBlockNumber.Value) - 1;
            _range.first = d * blockNo;
            _range.second = _range.first + d;
        }

 
        private void chkBlockSize_CheckedChanged(object sender, EventArgs e)
        {
            bool b =  chkBlockSize.Checked;
          
            numBlockSize.Enabled = b;
            numBlockNumber.Enabled = b;
            // Off stores (-1, -1), so every entry is in range; on seeds the window and then
            // rebuilds it from the current boxes.
            if (!b)
            {
                _range.first = -1;
                _range.second = -1;
            }
            else
            {
                _range.first = 0;
                _range.second = -1;
                build_range();
            }
        }
        #endregion
        public string cboProductMappingValue
        {
            // Returns the bound value of the selected item, or the typed text when nothing is
            // selected.
            get { return (cboProductMapping.SelectedIndex != -1) ? ((string)cboProductMapping.SelectedValue) : (cboProductMapping.Text); }
        }
 
        private void chkNonMsi_CheckedChanged(object sender, EventArgs e)
        {
            // The extension box feeds only the non-MSI patterns, so it is editable only while that
            // box is checked.
            cbExtension.Enabled = chkNonMsi.Checked;
        }

        private void bOptions_Click(object sender, EventArgs e)
        {
            // Toggles between a collapsed height of 250 pixels and an expanded height of 420 that
            // shows the option tabs; any height other than exactly 250 counts as expanded and
            // collapses.
            if (this.Size.Height.Equals(250))
            {
                this.Size = new System.Drawing.Size(this.Size.Width, 420);
                this.bOptions.Image = Images.options_collapse;
                this.tabControl1.Show();
            }
            else
            {
                this.Size = new System.Drawing.Size(this.Size.Width, 250);
                this.bOptions.Image = Images.options_expand;
                this.tabControl1.Hide();
            }
        }


    }
}
