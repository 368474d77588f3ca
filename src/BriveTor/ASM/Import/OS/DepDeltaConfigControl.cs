/*
 * Lets the user choose which loaded OS images a selected image moves to or comes from, and keeps a
 * working list of pre/post image id pairs. LoadMappings has to run first: it fetches the images
 * and the stored pairs, then drops any pair whose two ids are not both among the loaded images.
 * SetCurrentImage fills the tree with older or newer images of the same server/non-server kind and
 * ticks the pairs that already exist. Ticking or unticking a node adds or removes a pair, while
 * NewMappings and OldMappings record the net change since the load. Save sends the whole working
 * list back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;


namespace BriveTor.ASM.Import.OS
{
    public class DepDeltaConfigControl : UserControl
    {
        /// <summary>
        /// Image the tree is built around. PopulateTreeView, GetImagesByOSFamily and
        /// PreSelectImageNodes dereference it, so SetCurrentImage must be called before them.
        /// </summary>
        private OSImageItem _currentselectedimage;
        /// <summary>
        /// Filled only by LoadMappings. GetPrePostOSImages and ValidatePrePostImageID iterate it,
        /// so LoadMappings must precede SetCurrentImage.
        /// </summary>
        private OSImageItem[] _imagelist;
        /// <summary>
        /// Working set of pairs; Save sends this entire list, not just the changes.
        /// </summary>
        private List<DeprecatedMappingItem> _deprecatedmappingitems = new List<DeprecatedMappingItem>();

        private System.ComponentModel.IContainer components;
        private Panel panelLeft;
        private Panel panelRight;
        private Panel panelRightTop;
        private OSImageTreeView tvOSSelection;
        private Label lblSelectionHeader;
        private Label lblImageName;
        private RadioButton rbPriorOS;
        private RadioButton rbTargetOS;
        private Label label4;
        private Label lblCurrentSelection;
        private Label lblHeader;

        /// <summary>
        /// Pairs added since LoadMappings. Both lists stay null until LoadMappings runs, so
        /// MappingsAffected can only be read after it.
        /// </summary>
        public List<DeprecatedMappingItem> NewMappings { get; private set; }
        /// <summary>
        /// Pairs present at load that were removed since, including pairs LoadMappings itself drops
        /// because an image id is no longer loaded.
        /// </summary>
        public List<DeprecatedMappingItem> OldMappings { get; private set; }

        public List<DeprecatedMappingItem> Mappings
        {
            get
            {
                return _deprecatedmappingitems;
            }
        }

        /// <summary>
        /// True when the session has any net addition or removal. A pair removed and then re-added
        /// counts as neither.
        /// </summary>
        public bool MappingsAffected
        {
            get
            {
                return NewMappings.Any() || OldMappings.Any();
            }
        }


        public DepDeltaConfigControl()
        {
            InitializeComponent();
        }

        public void LoadMappings()
        {
            // The lists are reset before ValidateExistingMappings because RemoveMapping writes to
            // OldMappings.
            NewMappings = new List<DeprecatedMappingItem>();
            OldMappings = new List<DeprecatedMappingItem>();
            _imagelist = PlatformFacade.GetLoadedImages();
            _deprecatedmappingitems = new List<DeprecatedMappingItem>();
            DeprecatedMappingItem[] deparr = PlatformFacade.GetDeprecatedOSMappings();
            this._deprecatedmappingitems.AddRange(deparr);
            ValidateExistingMappings();
        }

        /// <summary>
        /// Folds a version into one comparable number. For example, 6.1 gives 6100, 6.3 gives 6300
        /// and 10.0 gives 10000.
        /// </summary>
        private int CombineVersion(int major, int minor)
        {
            return (major * 1000) + (minor * 100);
        }

        /// <summary>
        /// Ticks the radio button for the current image's role and lists images of the opposite
        /// role. Setting Checked can raise CheckedChanged, which calls this method again; that
        /// nested call finds the button already ticked, so the recursion stops after one level.
        /// </summary>
        private void SetVersionType(OSVersionType vertype)
        {
            if (vertype == OSVersionType.Predecessor)
            {
                rbPriorOS.Checked = true;
                PopulateTreeView(OSVersionType.Successor);
                lblSelectionHeader.Text = "Select the operating system image you are moving to";
            }
            if (vertype == OSVersionType.Successor)
            {
                rbTargetOS.Checked = true;
                PopulateTreeView(OSVersionType.Predecessor);
                lblSelectionHeader.Text = "Select the operating system image you are coming from";
            }
        }


        public void SetCurrentImage(OSImageItem imageitem)
        {
            _currentselectedimage = imageitem;
            lblCurrentSelection.Text = imageitem.OSProductName;
            lblImageName.Text = imageitem.ImageName;
            SetVersionType(OSVersionType.Successor);
            PreSelectImageNodes();
        }

        /// <summary>
        /// Keeps images of the same server/non-server kind whose combined version is strictly lower
        /// (Predecessor) or strictly higher (Successor). Equal versions, including the image
        /// itself, are never returned. For example, with a current image of 6.1 (6100) and
        /// Successor, an item of 6.2 (6200) is kept. With a current image of 6.2 and an item of
        /// 6.3, both fall in the 6.2/6.3 group, so the item is skipped.
        /// </summary>
        private List<OSImageItem> GetPrePostOSImages(OSImageItem image, OSVersionType vertype)
        {
            List<OSImageItem> returnitems = new List<OSImageItem>();
            int currentversion = CombineVersion(image.OSMajorVersion, image.OSMinorVersion);
            bool isserverimage = OSImageHelper.IsServerOsImage(image);
            foreach (OSImageItem item in _imagelist)
            {
                int itemversion = CombineVersion(item.OSMajorVersion, item.OSMinorVersion);
                // True when the item and the image are both server images or both not.
                bool itemserverversion = OSImageHelper.IsServerOsImage(item) == isserverimage;

                if (vertype == OSVersionType.Predecessor)
                {
                    if (itemversion < currentversion)
                    {
                        if (itemserverversion)
                        {
                            if (isWin8Or2012(image) && isWin8Or2012(item))
                            {
                                continue;
                            }
                            returnitems.Add(item);
                        }
                    }
                }
                if (vertype == OSVersionType.Successor)
                {
                    if (itemversion > currentversion)
                    {
                        if (itemserverversion)
                        {
                            if (isWin8Or2012(image) && isWin8Or2012(item))
                            {
                                continue;
                            }
                            returnitems.Add(item);
                        }
                    }
                }
            }
            return returnitems;
        }

        private bool isWin8Or2012(OSImageItem image)
        {
            return image.OSMajorVersion == 6 && (image.OSMinorVersion == 2 || image.OSMinorVersion == 3);
        }

        /// <summary>
        /// A removed pair that was added this session is simply dropped from NewMappings, so it
        /// leaves no trace. Otherwise it was loaded, and it is recorded in OldMappings.
        /// </summary>
        private void RemoveMapping(int preimageid, int postimageid)
        {
            for (int loop = 0; loop < _deprecatedmappingitems.Count; loop++)
            {
                DeprecatedMappingItem item = _deprecatedmappingitems[loop];
                if (item.PreImageId == preimageid && item.PostImageId == postimageid)
                {
                    _deprecatedmappingitems.RemoveAt(loop);
                    if (!NewMappings.Contains(item))
                    {
                        OldMappings.Add(item);
                    }
                    else
                    {
                        NewMappings.Remove(item);
                    }
                }
            }
        }

        private bool DoesMappingExist(int preimageid, int postimageid)
        {
            foreach (DeprecatedMappingItem item in _deprecatedmappingitems)
            {
                if (item.PreImageId == preimageid && item.PostImageId == postimageid)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Re-adding a pair removed earlier cancels that removal instead of counting as new. For
        /// example, a loaded pair that is unticked goes into OldMappings; when it is ticked again
        /// it leaves OldMappings, a fresh item joins the working list but not NewMappings, and
        /// MappingsAffected returns to false.
        /// </summary>
        private void AddMapping(int preimageid, int postimageid)
        {
            DeprecatedMappingItem existingItem = OldMappings.FirstOrDefault(m => m.PreImageId == preimageid && m.PostImageId == postimageid);
            if (existingItem != null)
            {
                OldMappings.Remove(existingItem);
            }

            // The existence check stops duplicate pairs when nodes are ticked programmatically for
            // pairs already in the list.
            if (!DoesMappingExist(preimageid, postimageid))
            {
                DeprecatedMappingItem addItem = new DeprecatedMappingItem();
                addItem.PreImageId = preimageid;
                addItem.PostImageId = postimageid;
                if (existingItem == null)
                {
                    NewMappings.Add(addItem);
                }
                _deprecatedmappingitems.Add(addItem);
            }
        }

        /// <summary>
        /// True only when both ids belong to currently loaded images.
        /// </summary>
        private Boolean ValidatePrePostImageID(int preimageid, int postimageid)
        {
            bool preimgid = false;
            bool postimgid = false;
            foreach (OSImageItem item in this._imagelist)
            {
                if (item.Imageid == preimageid)
                {
                    preimgid = true;
                }
                if (item.Imageid == postimageid)
                {
                    postimgid = true;
                }
            }
            if (preimgid && postimgid)
            {
                return true;
            }
            return false;
        }

        private void ValidateExistingMappings()
        {
            List<DeprecatedMappingItem> itemstoremove = new List<DeprecatedMappingItem>();
            // Iterates a copy because RemoveMapping removes from _deprecatedmappingitems, and
            // changing a list inside its own foreach throws InvalidOperationException.
            itemstoremove = _deprecatedmappingitems.GetRange(0, _deprecatedmappingitems.Count);
            foreach (DeprecatedMappingItem item in itemstoremove)
            {
                if (!ValidatePrePostImageID(item.PreImageId, item.PostImageId))
                {
                    RemoveMapping(item.PreImageId, item.PostImageId);
                }
            }
        }

        /// <summary>
        /// Comparison ignores case and surrounding whitespace, so " Windows 7" and "WINDOWS 7"
        /// match.
        /// </summary>
        private bool DoesStringExistInList(List<string> stringlist, string stringvalue)
        {
            foreach (string item in stringlist)
            {
                if (item.ToUpper().Trim() == stringvalue.ToUpper().Trim())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Keeps the first spelling seen for each product name, in input order.
        /// </summary>
        private List<string> GetUniqueOSFamilies(List<OSImageItem> imagelist)
        {
            List<string> returnlist = new List<string>();
            foreach (OSImageItem image in imagelist)
            {
                string osname = image.OSProductName;
                if (!DoesStringExistInList(returnlist, osname))
                {
                    returnlist.Add(osname);
                }
            }
            return returnlist;
        }

        private List<OSImageItem> GetImagesByOSFamily(string osfamilyname)
        {
            List<OSImageItem> returnImages = new List<OSImageItem>();
            foreach (OSImageItem image in _imagelist)
            {
                // Uses the same case- and trim-insensitive match, and excludes the current image.
                if (image.OSProductName.ToUpper().Trim() == osfamilyname.ToUpper().Trim() && image.Imageid != _currentselectedimage.Imageid)
                {
                    returnImages.Add(image);
                }
            }
            return returnImages;
        }

        private void PopulateTreeView(OSVersionType vertype)
        {
            List<OSImageItem> imglist = GetPrePostOSImages(_currentselectedimage, vertype);
            List<string> osfamilylist = GetUniqueOSFamilies(imglist);
            // Cleared first because this runs again on every radio switch.
            tvOSSelection.Nodes.Clear();
            foreach (string osfamilyname in osfamilylist)
            {
                // Children come from every loaded image with that product name, not only the
                // version-filtered list. The filter therefore decides which families appear, not
                // which images appear under them.
                List<OSImageItem> imagelist = GetImagesByOSFamily(osfamilyname);
                tvOSSelection.AddFamilyWithImages(osfamilyname, imagelist);
            }
            tvOSSelection.ExpandAll();
        }

        private void PreSelectImageNodes()
        {
            int currentselismgid = _currentselectedimage.Imageid;
            // The tree has two levels only: family nodes whose children are image nodes.
            foreach (TreeNode node in tvOSSelection.Nodes)
            {
                foreach (TreeNode itemnode in node.Nodes)
                {
                    if (itemnode.Tag.GetType() == typeof(OSImageItem))
                    {
                        int preimageid = 0, postimageid = 0;
                        // With rbPriorOS ticked the current image is the pre side of each pair;
                        // with rbTargetOS ticked it is the post side.
                        if (rbPriorOS.Checked)
                        {
                            preimageid = currentselismgid;
                            postimageid = ((OSImageItem)itemnode.Tag).Imageid;
                        }
                        if (rbTargetOS.Checked)
                        {
                            postimageid = currentselismgid;
                            preimageid = ((OSImageItem)itemnode.Tag).Imageid;
                        }
                        if (DoesMappingExist(preimageid, postimageid))
                        { 
                            // Ticking a node raises AfterCheck, which calls AddMapping. The pair
                            // already exists, so nothing new is added.
                            itemnode.Checked = true; 
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the tree has no image nodes at all, so an empty tree raises no
        /// warning. Returns false only when image nodes exist and none of them is ticked.
        /// </summary>
        public bool IsAnyOSImageSelected()
        {
            int checkedImageCount = 0;
            int totalImageCount = 0;
            foreach (TreeNode node in tvOSSelection.Nodes)
            {
                foreach (TreeNode itemnode in node.Nodes)
                {
                    totalImageCount++;
                    if (itemnode.Checked)
                    {
                        checkedImageCount++;
                    }
                }
            }
            if (totalImageCount > 0)
            {
                if (checkedImageCount > 0)
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Ticks only the first child of the first family that has children. That raises AfterCheck
        /// and so adds the matching pair.
        /// </summary>
        private void SelectFirstOSImage()
        {
            foreach (TreeNode node in tvOSSelection.Nodes)
            {
                foreach (TreeNode itemnode in node.Nodes)
                {
                    itemnode.Checked = true;
                    return;
                }
            }
        }

        #region Events

        /// <summary>
        /// Switching buttons raises CheckedChanged on both buttons. Each handler acts only for the
        /// button that became ticked, so the tree is rebuilt once per switch.
        /// </summary>
        private void rbTargetOS_CheckedChanged(object sender, EventArgs e)
        {
            if (rbTargetOS.Checked)
            {
                SetVersionType(OSVersionType.Successor);
                PreSelectImageNodes();
            }
        }

        private void rbPriorOS_CheckedChanged(object sender, EventArgs e)
        {
            if (rbPriorOS.Checked)
            {
                SetVersionType(OSVersionType.Predecessor);
                PreSelectImageNodes();
            }
        }

        private void tvOSSelection_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Family nodes carry no OSImageItem tag, so they change no pair but still lead to the
            // warning check below.
            if (e.Node.Tag != null)
            {
                if (e.Node.Tag.GetType() == typeof(OSImageItem))
                {
                    int preimageid = 0, postimageid = 0;
                    if (rbPriorOS.Checked)
                    {
                        preimageid = _currentselectedimage.Imageid;
                        postimageid = ((OSImageItem)e.Node.Tag).Imageid;
                    }
                    if (rbTargetOS.Checked)
                    {
                        postimageid = _currentselectedimage.Imageid;
                        preimageid = ((OSImageItem)e.Node.Tag).Imageid;
                    }
                    if (e.Node.Checked)
                    {
                        AddMapping(preimageid, postimageid);
                    }
                    else
                    {
                        RemoveMapping(preimageid, postimageid);
                    }
                }
            }
            // Runs after every check change, programmatic ones included.
            EnsureAnyOSSelected();
        }

        private void EnsureAnyOSSelected()
        {
            if (!IsAnyOSImageSelected())
            {
                MessageBox.Show("It is recommended that you select at least one Operating System image.", "No Image Selected", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion

        /// <summary>
        /// Sends the full working list and then calls GenerateDeprecatedTables. Any exception is
        /// shown in a themed box titled with this method's name, read from StackFrame(0), and is
        /// not rethrown.
        /// </summary>
        public void Save()
        { 
            try
            {
                PlatformFacade.UpdateDeprecatedOSMappings(_deprecatedmappingitems, true);
                PlatformFacade.GenerateDeprecatedTables();
            }
            catch (Exception ex)
            {
                string methodname = new StackFrame(0).GetMethod().Name;
                ThemedMessageBox msgbox = new ThemedMessageBox("Error", methodname + " failed due to error:", ex.Message);
                msgbox.ShowDialog(this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DepDeltaConfigControl));
            this.panelLeft = new System.Windows.Forms.Panel();
            this.lblImageName = new System.Windows.Forms.Label();
            this.rbPriorOS = new System.Windows.Forms.RadioButton();
            this.rbTargetOS = new System.Windows.Forms.RadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this.lblCurrentSelection = new System.Windows.Forms.Label();
            this.lblHeader = new System.Windows.Forms.Label();
            this.panelRight = new System.Windows.Forms.Panel();
            this.tvOSSelection = new OSImageTreeView();
            this.panelRightTop = new System.Windows.Forms.Panel();
            this.lblSelectionHeader = new System.Windows.Forms.Label();
            this.panelLeft.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.panelRightTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            resources.ApplyResources(this.panelLeft, "panelLeft");
            this.panelLeft.Controls.Add(this.lblImageName);
            this.panelLeft.Controls.Add(this.rbPriorOS);
            this.panelLeft.Controls.Add(this.rbTargetOS);
            this.panelLeft.Controls.Add(this.label4);
            this.panelLeft.Controls.Add(this.lblCurrentSelection);
            this.panelLeft.Controls.Add(this.lblHeader);
            this.panelLeft.Name = "panelLeft";
            // 
            // lblImageName
            // 
            resources.ApplyResources(this.lblImageName, "lblImageName");
            this.lblImageName.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblImageName.Name = "lblImageName";
            // 
            // rbPriorOS
            // 
            resources.ApplyResources(this.rbPriorOS, "rbPriorOS");
            this.rbPriorOS.Name = "rbPriorOS";
            this.rbPriorOS.TabStop = true;
            this.rbPriorOS.UseVisualStyleBackColor = true;
            this.rbPriorOS.CheckedChanged += new System.EventHandler(this.rbPriorOS_CheckedChanged);
            // 
            // rbTargetOS
            // 
            resources.ApplyResources(this.rbTargetOS, "rbTargetOS");
            this.rbTargetOS.Name = "rbTargetOS";
            this.rbTargetOS.TabStop = true;
            this.rbTargetOS.UseVisualStyleBackColor = true;
            this.rbTargetOS.CheckedChanged += new System.EventHandler(this.rbTargetOS_CheckedChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // lblCurrentSelection
            // 
            resources.ApplyResources(this.lblCurrentSelection, "lblCurrentSelection");
            this.lblCurrentSelection.Name = "lblCurrentSelection";
            // 
            // lblHeader
            // 
            resources.ApplyResources(this.lblHeader, "lblHeader");
            this.lblHeader.Name = "lblHeader";
            // 
            // panelRight
            // 
            resources.ApplyResources(this.panelRight, "panelRight");
            this.panelRight.Controls.Add(this.tvOSSelection);
            this.panelRight.Controls.Add(this.panelRightTop);
            this.panelRight.Name = "panelRight";
            // 
            // tvOSSelection
            // 
            resources.ApplyResources(this.tvOSSelection, "tvOSSelection");
            this.tvOSSelection.CheckBoxes = true;
            this.tvOSSelection.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.tvOSSelection.Name = "tvOSSelection";
            this.tvOSSelection.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvOSSelection_AfterCheck);
            // 
            // panelRightTop
            // 
            resources.ApplyResources(this.panelRightTop, "panelRightTop");
            this.panelRightTop.Controls.Add(this.lblSelectionHeader);
            this.panelRightTop.Name = "panelRightTop";
            // 
            // lblSelectionHeader
            // 
            resources.ApplyResources(this.lblSelectionHeader, "lblSelectionHeader");
            this.lblSelectionHeader.Name = "lblSelectionHeader";
            // 
            // DepDeltaConfigControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.panelLeft);
            this.Name = "DepDeltaConfigControl";
            this.panelLeft.ResumeLayout(false);
            this.panelLeft.PerformLayout();
            this.panelRight.ResumeLayout(false);
            this.panelRightTop.ResumeLayout(false);
            this.panelRightTop.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
