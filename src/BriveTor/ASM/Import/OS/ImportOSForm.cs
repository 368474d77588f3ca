/*
 * Lists the loaded OS images in a read-only grid and lets the user delete, rename, import from an
 * installer wizard, download snapshots, or edit one image's relationships in a
 * DepDeltaConfigControl that shares the content panel with the grid. PopulateOSImages reloads the
 * cached image array from PlatformFacade into the data source. Grid events keep the selected image
 * id in step with the active row and disable delete and rename for system images. Saving
 * relationships collects the module ids affected before and after the save, and GetAnalysisContext
 * hands them to analysis unless the import wizard supplied its own target. SwitchToAnalysis then
 * sets AnalysisRequested and moves the parent to AnalysisForm.
 */
namespace BriveTor.ASM.Import.OS
{
    using BriveTor.ASM.Analysis;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.Controls;
    using static BriveTor.ASM.Common.UIHelper;
    using BriveTor.ASM.Common.WebServices;
    using BriveTor.ASM.Import.Controls;
    using BriveTor.ASM.Facades;
    using BriveTor.ASM.Properties;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinDataSource;
    using Infragistics.Win.UltraWinGrid;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Implements IAnalysisContext so the analysis view can ask this form which modules or target
    /// to analyse after a switch.
    /// </summary>
    public class ImportOSForm : BaseForm, IAnalysisContext
    {
        /// <summary>
        /// Cached copy of the last PlatformFacade fetch; GetImageItem, IsLastImage and the rename
        /// dialog all read it, so it is refreshed by PopulateOSImages after every server-side
        /// change.
        /// </summary>
        private OSImageItem[] _imagelist;
        public bool _imagesGridinitialised;
        /// <summary>
        /// Id of the selected image, used by delete, rename and relationships; reset to the first
        /// image on each reload and updated by cell click and row activation.
        /// </summary>
        private int _currentimageid;
        private Infragistics.Win.UltraWinGrid.UltraGrid gridImages;
        private IContainer components;
        private UltraDataSource imagesDataSource;
        private Panel panelInfo;
        private Label lblHelpDetail;
        private Label lblGettingStarted;
        private GALNORIOToolStrip galnorioToolStrip1;
        private ToolStripButton tsbSnapshot;
        private ToolStripButton tsbFromMSI;
        private ToolStripButton tsbRelationships;
        private ToolStripButton tsbDelete;
        private ToolStripButton tsRenameButton;
        private Panel panelInfo2;
        private Label label2;
        private Label label1;
        private PictureBox pictureBox1;
        private Panel panelInfo1;
        private ImportOSWizard importWizard;
        private ToolStripButton btnSave;
        protected ToolStripButton btnPrevious;
        private AnalysisTargetInfo analysisInfo;
        private ToolStripButton btnAnalyse;
        private Panel panelContent;
        private DepDeltaConfigControl depDeltaConfigControl;
        /// <summary>
        /// Union of module ids touched by the last saved relationship edit; null until
        /// btnSave_Click has run once.
        /// </summary>
        private List<int> osImageAffectedModulesIds;

        /// <summary>
        /// PopulateOSImages must run after InitializeComponent because it writes to the data source
        /// and toolbar buttons created there.
        /// </summary>
        public ImportOSForm()
            : base(HelpMapping.OSImageList)
        {
            // Setup Controls
            this.InitializeComponent();
            this.pictureBox1.Image = Images.ico_analyse_24x24;
            this.PopulateOSImages();
        }

        public AnalysisTargetInfo GetAnalysisContext()
        {
            // A wizard-supplied target wins; otherwise a fresh target is built from the saved
            // module ids, which can still be null if nothing has been saved.
            return analysisInfo ?? new AnalysisTargetInfo()
            {
                Modules = osImageAffectedModulesIds
            };
        }

        public bool AnalysisRequested { get; set; }

        /// <summary>
        /// Columns must exist before rows are added, so grid setup runs first on the initial call
        /// only.
        /// </summary>
        private void PopulateOSImages()
        {
            this._imagelist = PlatformFacade.GetLoadedImages();
            
            if (!_imagesGridinitialised)
            {
                InitialiseImagesGrid();
            }

            // Clearing first keeps reloads after delete, rename or import from duplicating rows.
            imagesDataSource.Rows.Clear();

            foreach (OSImageItem imageitem in _imagelist)
            {
                UltraDataRow dataRow = imagesDataSource.Rows.Add();
                dataRow["ImageID"] = imageitem.Imageid;
                dataRow["Image"] = imageitem.ImageName;
                dataRow["Description"] = imageitem.ImageDescription;
                dataRow["Operating System"] = imageitem.OSProductName;
                dataRow["Build"] = imageitem.OSBuildNumber.ToString();
                // Built from two fields, e.g. major 6 and minor 1 give "6.1".
                dataRow["Version"] = imageitem.OSMajorVersion + "." + imageitem.OSMinorVersion;
            }

            // Select the first item
            if (_imagelist.Length > 0)
            {
                // The grid's active row is not changed here, so the id simply points at the first
                // image; with an empty list the id and button states keep their previous values.
                this._currentimageid = _imagelist[0].Imageid;
                tsbDelete.Enabled = !_imagelist[0].IsSystem;
                tsRenameButton.Enabled = !_imagelist[0].IsSystem;
            }
        }

        /// <summary>
        /// The flag makes columns and event handlers be added once; the column keys must match
        /// those used in PopulateOSImages and gridImages_InitializeLayout.
        /// </summary>
        private void InitialiseImagesGrid()
        {
            if (!this._imagesGridinitialised)
            {
                this.imagesDataSource.Band.Columns.Add("ImageID");
                this.imagesDataSource.Band.Columns.Add("Image");
                this.imagesDataSource.Band.Columns.Add("Description");
                this.imagesDataSource.Band.Columns.Add("Operating System");
                this.imagesDataSource.Band.Columns.Add("Build");
                this.imagesDataSource.Band.Columns.Add("Version");

                this.gridImages.ClickCell += gridImages_ClickCell;
                this.gridImages.AfterRowActivate += gridImages_AfterRowActivate;
                // Subscribing again on a later call would make each handler fire twice, which the
                // flag prevents.
                this.gridImages.DoubleClickCell += gridImages_DoubleClickCell;

                _imagesGridinitialised = true;
            }
        }

        /// <summary>
        /// Linear search of the cached array by id; returns null when the id is not in the current
        /// list.
        /// </summary>
        private OSImageItem GetImageItem(int image_id)
        {
            foreach (OSImageItem i in this._imagelist)
            {
                if (i.Imageid == image_id)
                {
                    return i;
                }
            }
            return null;
        }

        #region events

        /// <summary>
        /// Double clicking in the grid opens the relationship configuration for the clicked image
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridImages_DoubleClickCell(object sender, DoubleClickCellEventArgs e)
        {
            // Cell values are read back as text and parsed, since the id went into the data source
            // as a plain value.
            int image_id = int.Parse(e.Cell.Row.Cells["ImageID"].Value.ToString());
            OSImageItem item = GetImageItem(image_id);

            Cursor = Cursors.AppStarting;
            if (item != null)
            {
                // Mappings are loaded before the image is set, the same sequence used by
                // tsbRelationships_Click.
                this.depDeltaConfigControl.LoadMappings();
                this.depDeltaConfigControl.SetCurrentImage(item);
                Cursor = Cursors.Default;
                this.ShowDepDeltaConfig(true);
            }
        }

        private void gridImages_ClickCell(object sender, ClickCellEventArgs e)
        {
            this._currentimageid = int.Parse(e.Cell.Row.Cells["ImageID"].Value.ToString());
            tsbDelete.Enabled = !GetImageItem(_currentimageid).IsSystem;
            tsRenameButton.Enabled = !GetImageItem(_currentimageid).IsSystem;
        }

        private void gridImages_AfterRowActivate(object sender, EventArgs e)
        {
            // Row activation also follows keyboard moves; IsDataRow skips group-by rows from the
            // OutlookGroupBy view, which carry no ImageID cell.
            UltraGridRow row = this.gridImages.ActiveRow;
            if (row != null && row.IsDataRow)
            {
                this._currentimageid = int.Parse(row.Cells["ImageID"].Value.ToString());
                tsbDelete.Enabled = !GetImageItem(_currentimageid).IsSystem;
                tsRenameButton.Enabled = !GetImageItem(_currentimageid).IsSystem;
            }
        }

        private void gridImages_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Overrides the designer's EditAndSelectText so a click selects the whole row.
            this.gridImages.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
            // Only ImageID is checked for existence; the other four columns are assumed present.
            if (this.gridImages.Rows.Band.Columns.Exists("ImageID"))
            {
                this.gridImages.Rows.Band.Columns["ImageID"].Hidden = true;
            }

            this.gridImages.Rows.Band.Columns["Image"].Width = 300;
            this.gridImages.Rows.Band.Columns["Description"].Width = 300;
            this.gridImages.Rows.Band.Columns["Operating System"].Width = 240;
            this.gridImages.Rows.Band.Columns["Version"].Width = 60;
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            ControlPaint.DrawBorder3D(e.Graphics, this.panelInfo.ClientRectangle, Border3DStyle.Etched);
        }

        private void tsbDelete_Click(object sender, EventArgs e)
        {
            try
            {
                OSImageItem item = GetImageItem(_currentimageid);

                // The second argument tells the dialog whether this is the only cached image with
                // that product name.
                var dialog = new DeleteImageDialog(item, IsLastImage(item.OSProductName));
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    DeleteImage();
                }
            }
            catch (ServiceCallForm.CancelledException)
            {
                // Do nothing
            }
            catch (Exception ex)
            {
                ThemedMessageBox mb = new ThemedMessageBox("Error", "Unable to Delete the selected image due to the following exception: ", ex.Message);
                mb.ShowDialog(this);
            }
        }

        /// <summary>
        /// This method determines if the image being deleted is the last remaining image for a particular OS
        /// </summary>
        /// <param name="productName">The operating system product name</param>
        /// <returns>true if the image is the last remaining image for a particular OS; false otherwise</returns>
        private bool IsLastImage(String productName)
        {
            // Counts exact product-name matches in the cache, e.g. two of three images named alike
            // give 2 and so false; zero matches also give false.
            int count = 0;
            foreach (var image in _imagelist)
            {
                if (image.OSProductName == productName)
                {
                    count++;
                }
            }
            return count == 1;
        }

        private void DeleteImage()
        {
            // The list is reloaded right after deletion so the cache and grid match the server
            // before the profile is regenerated.
            PlatformFacade.DeleteLoadedImage(this._currentimageid);
            this.PopulateOSImages();

            // To ensure issue details are updated to take into account this image deletion, regenerate the default Image Configuration Profile
            RegenerateDefaultImageConfigurationProfile();
        }

        private void RegenerateDefaultImageConfigurationProfile()
        {
            // Every returned profile named exactly "default" (case-sensitive) is reset; if none
            // exists nothing is updated.
            ImageConfigurationProfile[] profiles = PlatformFacade.GetImageConfigurationProfiles(true);
            foreach (ImageConfigurationProfile profile in profiles)
            {
                if (profile.Name.Equals("default"))
                {
                    PlatformFacade.UpdateProfileWithDefaults(profile);
                }
            }
        }

        private void tsbRelationships_Click(object sender, EventArgs e)
        {
            OSImageItem item = GetImageItem(this._currentimageid);

            Cursor = Cursors.AppStarting;
            if (item != null)
            {
                this.depDeltaConfigControl.LoadMappings();
                this.depDeltaConfigControl.SetCurrentImage(item);
                Cursor = Cursors.Default;
                this.ShowDepDeltaConfig(true);
            }
        }

        /// <summary>
        /// Swaps the grid and the relationship editor by z-order; panelInfo shrinks by 30 on show
        /// and grows by 30 on hide, so calls must alternate true and false or the height drifts.
        /// </summary>
        private void ShowDepDeltaConfig(bool show)
        {
            if (show)
            {
                this.depDeltaConfigControl.BringToFront();
                this.panelInfo2.BringToFront();
                panelInfo.Height -= 30;
            }
            else
            {
                this.depDeltaConfigControl.SendToBack();
                this.panelInfo2.SendToBack();
                panelInfo.Height += 30;
            }
            tsbSnapshot.Visible = !show;
            tsbFromMSI.Visible = !show;
            tsbRelationships.Visible = !show;
            tsbDelete.Visible = !show;
            tsRenameButton.Visible = !show;
            btnPrevious.Visible = show;
            btnAnalyse.Visible = show;
            btnSave.Visible = show;
            // Disabled on every toggle so only a save that affects modules can enable it.
            btnAnalyse.Enabled = false;
        }

        private void tsbFromMSI_Click(object sender, EventArgs e)
        {
            // A new wizard is created each time and fills the form while the main controls are
            // hidden; Back and Finish share one handler that removes it and reloads the list.
            importWizard = new ImportOSWizard();
            importWizard.Dock = DockStyle.Fill;
            importWizard.Back += new EventHandler(OnImportWizardFinish);
            importWizard.Finish += new EventHandler(OnImportWizardFinish);
            importWizard.AnalysisRequest += new EventHandler<AnalysisTargetInfoEventArgs>(OnImportWizardAnalysisRequest);
            this.Controls.Add(importWizard);

            ShowMainControls(false);
        }

        private void OnImportWizardFinish(object s, EventArgs e)
        {
            Controls.Remove(importWizard);
            importWizard = null;
            ShowMainControls(true);
            PopulateOSImages();
        }

        private void OnImportWizardAnalysisRequest(object s, AnalysisTargetInfoEventArgs e)
        {
            // Stored so GetAnalysisContext returns the wizard's target instead of the saved module
            // list.
            analysisInfo = e.Info;
            SwitchToAnalysis();
        }

        private void ShowMainControls(bool show)
        {
            galnorioToolStrip1.Visible = show;
            panelContent.Visible = show;
            panelInfo.Visible = show;
        }

        private void tsbSnapshot_Click(object sender, EventArgs e)
        {
            DownloadSnapshotManagerDialog dsm = new DownloadSnapshotManagerDialog();
            dsm.ShowDialog();
        }

        private void tsRenameButton_Click(object sender, EventArgs e)
        {
            try
            {
                OSImageItem item = GetImageItem( this._currentimageid );
                RenameImageWindow rename = new RenameImageWindow();
                // The dialog receives the full cached list alongside the chosen item.
                rename.ImageList = this._imagelist;
                rename.ImageItem = item;
                rename.ImageName = item.ImageName;
                rename.ImageDescription = item.ImageDescription;
                
                if ( rename.ShowDialog() == DialogResult.OK)
                {
                    // The server is called only when the name or description actually changed.
                    if (rename.ImageName != item.ImageName || rename.ImageDescription != item.ImageDescription)
                    {
                        // RenameImage catches and reports its own failures, so server errors there
                        // do not reach the catch below.
                        RenameImage( rename.ImageName, rename.ImageDescription, rename.ImageItem );
                        this.PopulateOSImages();
                    }
                }
            }
            catch (Exception ex)
            {
                ThemedMessageBox mb = new ThemedMessageBox("Error", "Unable to rename the selected image due to the following exception: ", ex.Message);
                mb.ShowDialog(this);
            }
        }

        private void RenameImage(string newImageName, string newImageDescription, OSImageItem imageItem)
        {
            try
            {
                PlatformFacade.RenameLoadedImage(imageItem.Imageid, newImageName, newImageDescription);
                this.PopulateOSImages();
            }
            catch (Exception ex)
            {
                ThemedMessageBox mb = new ThemedMessageBox("Error", "Unable to rename the selected image due to the following exception: ", ex.Message);
                mb.ShowDialog(this);
            }
        }

        private void btnPrevious_Click(object sender, EventArgs e)
        {
            ShowDepDeltaConfig(false);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Cleared so a wizard target from earlier cannot override the module list produced by
            // this save.
            analysisInfo = null;
            // Modules affected by the mappings as they stood before saving are captured first,
            // then those of the new mappings after Save.
            var oldAffectedIds = OSImageHelper.GetModulesAffectedByRelationships(depDeltaConfigControl.OldMappings);
            
            // Save the mapping
            depDeltaConfigControl.Save();

            var newAffectedIds = OSImageHelper.GetModulesAffectedByRelationships(depDeltaConfigControl.NewMappings);

            // Union removes duplicates, e.g. old {3, 5} and new {5, 8} give {3, 5, 8}.
            osImageAffectedModulesIds = oldAffectedIds.Select(m => m.ModuleID)
                                        .Union(newAffectedIds.Select(m => m.ModuleID))
                                        .ToList();
                                                        
            // With no affected modules Analyse stays disabled and the user is told why.
            btnAnalyse.Enabled = osImageAffectedModulesIds.Any();

            if (!osImageAffectedModulesIds.Any())
            {
                StandardMessageBox.Info(Resources.OSImportMessageNoAffectedModules, Resources.OSImportCaptionNoAffectedModules);
            }
        }

        private void btnAnalyse_Click(object sender, EventArgs e)
        {
            // The view switch is requested first, then the edit view is hidden so panelInfo
            // regains its 30 pixels.
            SwitchToAnalysis();
            ShowDepDeltaConfig(false);            
        }

        private void SwitchToAnalysis()
        {
            // Marks that this form started the analysis, then asks the top-level parent to show
            // AnalysisForm.
            AnalysisRequested = true;
            TopParent.SwitchView(typeof(AnalysisForm), false); 
        }
        #endregion
       
        #region Dispose methods

        /// <summary>
        /// The components container owns imagesDataSource, which was created with it, so disposing
        /// it releases the data source.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Designer layout; gridImages and depDeltaConfigControl share panelContent and are shown
        /// by z-order, and the grid's click action is later overridden in
        /// gridImages_InitializeLayout.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportOSForm));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            this.imagesDataSource = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.gridImages = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.panelInfo = new System.Windows.Forms.Panel();
            this.panelInfo1 = new System.Windows.Forms.Panel();
            this.lblHelpDetail = new System.Windows.Forms.Label();
            this.lblGettingStarted = new System.Windows.Forms.Label();
            this.panelInfo2 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.galnorioToolStrip1 = new BriveTor.ASM.Common.Controls.GALNORIOToolStrip();
            this.tsbSnapshot = new System.Windows.Forms.ToolStripButton();
            this.tsbFromMSI = new System.Windows.Forms.ToolStripButton();
            this.tsbRelationships = new System.Windows.Forms.ToolStripButton();
            this.tsbDelete = new System.Windows.Forms.ToolStripButton();
            this.tsRenameButton = new System.Windows.Forms.ToolStripButton();
            this.btnPrevious = new System.Windows.Forms.ToolStripButton();
            this.btnAnalyse = new System.Windows.Forms.ToolStripButton();
            this.btnSave = new System.Windows.Forms.ToolStripButton();
            this.panelContent = new System.Windows.Forms.Panel();
            this.depDeltaConfigControl = new BriveTor.ASM.Import.OS.DepDeltaConfigControl();
            ((System.ComponentModel.ISupportInitialize)(this.imagesDataSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridImages)).BeginInit();
            this.panelInfo.SuspendLayout();
            this.panelInfo1.SuspendLayout();
            this.panelInfo2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.galnorioToolStrip1.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // imagesDataSource
            // 
            this.imagesDataSource.ReadOnly = true;
            // 
            // gridImages
            // 
            resources.ApplyResources(this.gridImages, "gridImages");
            this.gridImages.DataSource = this.imagesDataSource;
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            resources.ApplyResources(appearance1, "appearance1");
            this.gridImages.DisplayLayout.Appearance = appearance1;
            this.gridImages.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridImages.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance2, "appearance2");
            this.gridImages.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            resources.ApplyResources(appearance3, "appearance3");
            this.gridImages.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.gridImages.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            resources.ApplyResources(appearance4, "appearance4");
            this.gridImages.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.gridImages.DisplayLayout.MaxColScrollRegions = 1;
            this.gridImages.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(appearance5, "appearance5");
            this.gridImages.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            resources.ApplyResources(appearance6, "appearance6");
            this.gridImages.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.gridImages.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.gridImages.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.gridImages.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance7, "appearance7");
            this.gridImages.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance8, "appearance8");
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.gridImages.DisplayLayout.Override.CellAppearance = appearance8;
            this.gridImages.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.gridImages.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance9, "appearance9");
            this.gridImages.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            this.gridImages.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.gridImages.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance10.BackColor = System.Drawing.SystemColors.Window;
            appearance10.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance10, "appearance10");
            this.gridImages.DisplayLayout.Override.RowAppearance = appearance10;
            this.gridImages.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance11.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(appearance11, "appearance11");
            this.gridImages.DisplayLayout.Override.TemplateAddRowAppearance = appearance11;
            this.gridImages.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridImages.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.gridImages.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.gridImages.Name = "gridImages";
            this.gridImages.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.gridImages_InitializeLayout);
            // 
            // panelInfo
            // 
            resources.ApplyResources(this.panelInfo, "panelInfo");
            this.panelInfo.BackColor = System.Drawing.Color.White;
            this.panelInfo.Controls.Add(this.panelInfo1);
            this.panelInfo.Controls.Add(this.panelInfo2);
            this.panelInfo.Name = "panelInfo";
            this.panelInfo.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // panelInfo1
            // 
            resources.ApplyResources(this.panelInfo1, "panelInfo1");
            this.panelInfo1.Controls.Add(this.lblHelpDetail);
            this.panelInfo1.Controls.Add(this.lblGettingStarted);
            this.panelInfo1.Name = "panelInfo1";
            // 
            // lblHelpDetail
            // 
            resources.ApplyResources(this.lblHelpDetail, "lblHelpDetail");
            this.lblHelpDetail.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblHelpDetail.Name = "lblHelpDetail";
            // 
            // lblGettingStarted
            // 
            resources.ApplyResources(this.lblGettingStarted, "lblGettingStarted");
            this.lblGettingStarted.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblGettingStarted.Name = "lblGettingStarted";
            // 
            // panelInfo2
            // 
            resources.ApplyResources(this.panelInfo2, "panelInfo2");
            this.panelInfo2.BackColor = System.Drawing.Color.White;
            this.panelInfo2.Controls.Add(this.label2);
            this.panelInfo2.Controls.Add(this.label1);
            this.panelInfo2.Controls.Add(this.pictureBox1);
            this.panelInfo2.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.panelInfo2.Name = "panelInfo2";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.DimGray;
            this.label1.Name = "label1";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = global::BriveTor.ASM.Images.ico_analyse_24x24;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // galnorioToolStrip1
            // 
            resources.ApplyResources(this.galnorioToolStrip1, "galnorioToolStrip1");
            this.galnorioToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbSnapshot,
            this.tsbFromMSI,
            this.tsbRelationships,
            this.tsbDelete,
            this.tsRenameButton,
            this.btnPrevious,
            this.btnAnalyse,
            this.btnSave});
            this.galnorioToolStrip1.Name = "galnorioToolStrip1";
            // 
            // tsbSnapshot
            // 
            resources.ApplyResources(this.tsbSnapshot, "tsbSnapshot");
            this.tsbSnapshot.Image = global::BriveTor.ASM.Images.downloadicon;
            this.tsbSnapshot.Name = "tsbSnapshot";
            this.tsbSnapshot.Click += new System.EventHandler(this.tsbSnapshot_Click);
            // 
            // tsbFromMSI
            // 
            resources.ApplyResources(this.tsbFromMSI, "tsbFromMSI");
            this.tsbFromMSI.Image = global::BriveTor.ASM.Images.msi_install_icon24;
            this.tsbFromMSI.Name = "tsbFromMSI";
            this.tsbFromMSI.Click += new System.EventHandler(this.tsbFromMSI_Click);
            // 
            // tsbRelationships
            // 
            resources.ApplyResources(this.tsbRelationships, "tsbRelationships");
            this.tsbRelationships.Image = global::BriveTor.ASM.Images.ico_analyse_24x24;
            this.tsbRelationships.Name = "tsbRelationships";
            this.tsbRelationships.Click += new System.EventHandler(this.tsbRelationships_Click);
            // 
            // tsbDelete
            // 
            resources.ApplyResources(this.tsbDelete, "tsbDelete");
            this.tsbDelete.Image = global::BriveTor.ASM.Images.delete;
            this.tsbDelete.Name = "tsbDelete";
            this.tsbDelete.Click += new System.EventHandler(this.tsbDelete_Click);
            // 
            // tsRenameButton
            // 
            resources.ApplyResources(this.tsRenameButton, "tsRenameButton");
            this.tsRenameButton.Image = global::BriveTor.ASM.Images.edit;
            this.tsRenameButton.Name = "tsRenameButton";
            this.tsRenameButton.Click += new System.EventHandler(this.tsRenameButton_Click);
            // 
            // btnPrevious
            // 
            resources.ApplyResources(this.btnPrevious, "btnPrevious");
            this.btnPrevious.Image = global::BriveTor.ASM.Images.back;
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            // 
            // btnAnalyse
            // 
            resources.ApplyResources(this.btnAnalyse, "btnAnalyse");
            this.btnAnalyse.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnAnalyse.Image = global::BriveTor.ASM.Images.next;
            this.btnAnalyse.Name = "btnAnalyse";
            this.btnAnalyse.Click += new System.EventHandler(this.btnAnalyse_Click);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnSave.Image = global::BriveTor.ASM.Images.Save;
            this.btnSave.Name = "btnSave";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // panelContent
            // 
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.Controls.Add(this.gridImages);
            this.panelContent.Controls.Add(this.depDeltaConfigControl);
            this.panelContent.Name = "panelContent";
            // 
            // depDeltaConfigControl
            // 
            resources.ApplyResources(this.depDeltaConfigControl, "depDeltaConfigControl");
            this.depDeltaConfigControl.BackColor = System.Drawing.Color.White;
            this.depDeltaConfigControl.Name = "depDeltaConfigControl";
            // 
            // ImportOSForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelInfo);
            this.Controls.Add(this.galnorioToolStrip1);
            this.Name = "ImportOSForm";
            ((System.ComponentModel.ISupportInitialize)(this.imagesDataSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridImages)).EndInit();
            this.panelInfo.ResumeLayout(false);
            this.panelInfo1.ResumeLayout(false);
            this.panelInfo1.PerformLayout();
            this.panelInfo2.ResumeLayout(false);
            this.panelInfo2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.galnorioToolStrip1.ResumeLayout(false);
            this.galnorioToolStrip1.PerformLayout();
            this.panelContent.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
