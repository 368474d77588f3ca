/*
 * Lets the user pick one loaded OS image and tick which other images come before or after it,
 * keeping each tick as a pre-to-post image-id pair in one shared list. Initialise loads the images
 * and the stored pairs, drops pairs whose ids are no longer loaded, and ticks the matching tree
 * nodes. Changing the combo rebuilds both trees from the version order of the images. Check
 * handlers add or remove pairs as nodes are ticked. The save button stores the list through the
 * facade, then regenerates the relationship tables on a background worker behind a modal wait
 * form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Controls;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Import.OS;

namespace BriveTor.ASM.Import
{
  public partial class DepDeltaMapping : UserControl
  {
    BasicWaitForm _waitform;

    /// <summary>
    /// Holds both directions: a predecessor tick stores (ticked image, current image) and a
    /// successor tick stores (current image, ticked image); AddMapping keeps the pairs unique.
    /// </summary>
    List<DeprecatedMappingItem> _deprecatedmappingitems = new List<DeprecatedMappingItem>();
    /// <summary>
    /// Loaded images in the same order as the combo items, so the combo's SelectedIndex indexes
    /// straight into this array.
    /// </summary>
    OSImageItem[] _imagelist;
    /// <summary>
    /// Image picked in the combo; null until the first selection, and the selection passes return
    /// early while it is unset.
    /// </summary>
    OSImageItem _currentselectedimage;
    /// <summary>
    /// Runs table regeneration off the UI thread; its completion handler closes the wait form.
    /// </summary>
    BackgroundWorker _deprecatedworker = new BackgroundWorker();

    public DepDeltaMapping()
    {
      InitializeComponent();
      _deprecatedworker.DoWork += new DoWorkEventHandler(_deprecatedworker_DoWork);
      _deprecatedworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_deprecatedworker_RunWorkerCompleted);
    }

    /// <summary>
    /// Setting the combo's first index inside PopulateImageSelection raises SelectedIndexChanged,
    /// which builds the trees and ticks them against whatever list is held at that moment. The
    /// stored pairs are therefore loaded afterwards, and the ticks are applied again once those
    /// pairs are validated.
    /// </summary>
    public void Initialise()
    {
      PopulateImageSelection();
      _deprecatedmappingitems = new List<DeprecatedMappingItem>();
      DeprecatedMappingItem[] existingmappings = PlatformFacade.GetDeprecatedOSMappings();

      _deprecatedmappingitems.AddRange(existingmappings);
      ValidateExistingMappings();

      PopulatePredecessorSelections();
      PopulateSuccessorSelections();
    }


    private void ExpandNodes(TreeView treeview)
    {
      foreach (TreeNode tn in treeview.Nodes) tn.Expand();
    }

    /// <summary>
    /// Deletes pairs whose pre and post ids both match, scanning the shared list by index;
    /// unticking passes the ids in the same order that ticking used.
    /// </summary>
    private void RemoveMapping(Int32 preimageid, Int32 postimageid)
    {
      for(Int32 i=0;i<_deprecatedmappingitems.Count;i++)
      {
        DeprecatedMappingItem checkitem = _deprecatedmappingitems[i];
        if (checkitem.PreImageId == preimageid && checkitem.PostImageId == postimageid)
        {
          _deprecatedmappingitems.RemoveAt(i);
        }
      }
    }
    
    private Boolean DoesMappingExist(Int32 preimageid, Int32 postimageid)
    {
      foreach (DeprecatedMappingItem checkitem in _deprecatedmappingitems)
      {
        if (checkitem.PreImageId == preimageid && checkitem.PostImageId == postimageid) return true;
      }
      return false;
    }

    /// <summary>
    /// Skips the add when the pair is already held. This matters because ticking nodes in code also
    /// raises AfterCheck, which calls back into this method.
    /// </summary>
    private void AddMapping(Int32 preimageid, Int32 postimageid)
    {
      if (!DoesMappingExist(preimageid, postimageid))
      {
        DeprecatedMappingItem mapitem = new DeprecatedMappingItem();
        mapitem.PreImageId = preimageid;
        mapitem.PostImageId = postimageid;
        _deprecatedmappingitems.Add(mapitem);
      }
    }

    private void PopulateImageSelection()
    {
      _imagelist = PlatformFacade.GetLoadedImages();
      cmbImage.Items.Clear();
      foreach (OSImageItem image in _imagelist)
      {
        cmbImage.Items.Add(image.ImageName);
      }
      if (cmbImage.Items.Count > 0) cmbImage.SelectedIndex = 0;
    }

    /// <summary>
    /// True only when both ids belong to an image in the current image list; if either is missing,
    /// or the list is empty, the result is false.
    /// </summary>
    private Boolean ValidatePrePostImageID(Int32 preimageid, Int32 postimageid)
    {
      Boolean foundpre = false;
      Boolean foundpost = false;
      foreach (OSImageItem image in _imagelist)
      {
        if (image.Imageid == preimageid) foundpre = true;
        if (image.Imageid == postimageid) foundpost = true;
      }
      if (foundpre && foundpost) return true;
      return false;
    }

    private void ValidateExistingMappings()
    {
      List<DeprecatedMappingItem> checkmappings = new List<DeprecatedMappingItem>();
      // Iterates a copy because RemoveMapping alters the shared list while the loop runs.
      checkmappings = _deprecatedmappingitems.GetRange(0, _deprecatedmappingitems.Count);
      foreach (DeprecatedMappingItem existimage in checkmappings)
      {
        if (!ValidatePrePostImageID(existimage.PreImageId, existimage.PostImageId))
        {
          // stored values are no longer valid so remove it from selection
          RemoveMapping(existimage.PreImageId, existimage.PostImageId);
        }
      }
      
    }


    /// <summary>
    /// Clears one tree and refills it with family nodes named by product name. Each family node
    /// holds the images of that family that fall on the requested side of the current image's
    /// version, and families left empty are not added.
    /// </summary>
    private void PopulatePrePostTreeView( OSVersionType vertype)
    {
      // get the predecessor or successor list of images
      List<OSImageItem> preimageset = GetPrePostOSImages(_currentselectedimage, vertype);
      List<String> preosfamilies = GetUniqueOSFamilies(preimageset);
      
      if (vertype == OSVersionType.Predecessor) tvPredecessors.Nodes.Clear();
      if (vertype == OSVersionType.Successor) tvSuccessor.Nodes.Clear();

      foreach (String familyname in preosfamilies)
      {
          // build the OS family node
          TreeNode panodegroup = new TreeNode(familyname);
          List<OSImageItem> predofamilyimages = GetImagesByOSFamily(familyname);
          foreach (OSImageItem predoimage in predofamilyimages)
          {
            // The version filter includes the current image itself, so it is excluded here; other
            // images with an equal version pass and appear in both trees.
            if (predoimage.Imageid != _currentselectedimage.Imageid && preimageset.Contains(predoimage))
            {
              // build the child nodes within each family
              TreeNode predonode = new TreeNode(predoimage.ImageName);
              predonode.Tag = predoimage;
              panodegroup.Nodes.Add(predonode);
            }
          }
          // add family node to treeview
          if (panodegroup.Nodes.Count > 0)
          {
            if (vertype == OSVersionType.Predecessor) tvPredecessors.Nodes.Add(panodegroup);
            if (vertype == OSVersionType.Successor) tvSuccessor.Nodes.Add(panodegroup);
          }

      }

    }

    /// <summary>
    /// Ticks each predecessor child whose image id is the pre id of a pair ending at the current
    /// image; only the second tree level is visited, because family nodes carry no Tag.
    /// </summary>
    private void PopulatePredecessorSelections()
    {
       if (_currentselectedimage == null) return;
       Int32 currentimgid = _currentselectedimage.Imageid;
       foreach (TreeNode tn in tvPredecessors.Nodes)
       {
         foreach (TreeNode tnch in tn.Nodes)
         {
           if (tnch.Tag.GetType()==typeof(OSImageItem))
           {
             OSImageItem iim = (OSImageItem) tnch.Tag;
             Int32 prevosid = iim.Imageid;
             if (DoesMappingExist(prevosid,currentimgid)) tnch.Checked = true;
           }
         }
       }
    }

    /// <summary>
    /// Mirror of the predecessor pass: a child is ticked when a pair runs from the current image to
    /// it.
    /// </summary>
    private void PopulateSuccessorSelections()
    {
      if (_currentselectedimage == null) return;
      Int32 currentimgid = _currentselectedimage.Imageid;
      foreach (TreeNode tn in tvSuccessor.Nodes)
      {
        foreach (TreeNode tnch in tn.Nodes)
        {
          if (tnch.Tag.GetType() == typeof(OSImageItem))
          {
            OSImageItem iim = (OSImageItem)tnch.Tag;
            Int32 succssorosid = iim.Imageid;
            if (DoesMappingExist(currentimgid, succssorosid)) tnch.Checked = true;
          }
        }
      }
    }

    /// <summary>
    /// Ignores the event before the image list is loaded and while the combo has no selection, as
    /// happens after Items.Clear.
    /// </summary>
    private void cmbImage_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (_imagelist == null) return;
      if (cmbImage.SelectedIndex == -1) return;
      
      OSImageItem osid = _imagelist[cmbImage.SelectedIndex];
      _currentselectedimage = osid;

      lblInfoCSDVersion.Text = osid.OSCSDVersion;
      lblInfoImageDescription.Text = osid.ImageDescription;
      lblInfoOSProductName.Text = osid.OSProductName;
      lblInfoMajor.Text = osid.OSMajorVersion.ToString();
      lblInfoMinor.Text = osid.OSMinorVersion.ToString();

      // The trees must be rebuilt before the selection passes, which only tick nodes already
      // present.
      PopulatePrePostTreeView(OSVersionType.Predecessor);
      PopulatePrePostTreeView(OSVersionType.Successor);
      PopulatePredecessorSelections();
      PopulateSuccessorSelections();
      ExpandNodes(tvPredecessors);
      ExpandNodes(tvSuccessor);

    }

    private Int32 CombineVersion(Int32 major, Int32 minor)
    {
      Int32 combined = (major * 1000) + (minor * 100); // silly way of getting over XP2002==W2003 etc
      return combined;
    }

    /// <summary>
    /// Compares combined version numbers. With the current image at 5.1 (combined 5100), an image
    /// at 5.0 (5000) goes to predecessors, one at 6.0 (6000) goes to successors, and another at 5.1
    /// goes to both.
    /// </summary>
    private List<OSImageItem> GetPrePostOSImages(OSImageItem image, OSVersionType vertype)
    {
      List<OSImageItem> returnimagelist = new List<OSImageItem>();
      // get all the images less than the selected image
      Int32 majorminor = CombineVersion(image.OSMajorVersion, image.OSMinorVersion);
      foreach (OSImageItem compareimage in _imagelist)
      {
        Int32 comparemajorminor = CombineVersion(compareimage.OSMajorVersion, compareimage.OSMinorVersion);
        if (vertype == OSVersionType.Predecessor)
        {
          if (comparemajorminor <= majorminor) returnimagelist.Add(compareimage);
        }
        if (vertype == OSVersionType.Successor)
        {
          if (comparemajorminor >= majorminor) returnimagelist.Add(compareimage);
        }
      }
      return returnimagelist;
    }

    /// <summary>
    /// Matches ignoring case and surrounding spaces, so " abc " and "ABC" count as the same family.
    /// </summary>
    private Boolean DoesStringExistInList(List<String> stringlist, String stringvalue)
    {
      foreach (String test in stringlist)
        if (test.ToUpper().Trim() == stringvalue.ToUpper().Trim()) return true;
      return false;
    }

    private List<String> GetUniqueOSFamilies(List<OSImageItem> imagelist)
    {
      List<String> returnuniquefamilies = new List<string>();
      foreach (OSImageItem iim in imagelist)
      {
        String osfamilyname = iim.OSProductName;
        if (!DoesStringExistInList(returnuniquefamilies,osfamilyname)) returnuniquefamilies.Add(osfamilyname);
      }
      return returnuniquefamilies;
    }

    /// <summary>
    /// Searches the whole image list rather than the version-filtered set, so the caller re-checks
    /// each result against that set.
    /// </summary>
    private List<OSImageItem> GetImagesByOSFamily(String osfamilyname)
    {
      List<OSImageItem> returnsubset = new List<OSImageItem>();
      foreach (OSImageItem iim in _imagelist)
      {
        if (iim.OSProductName.ToUpper().Trim() == osfamilyname.ToUpper().Trim()) returnsubset.Add(iim);
      }
      return returnsubset;
    }

    /// <summary>
    /// Family nodes have no Tag and are ignored; for an image node, the pair runs from the ticked
    /// image to the current image.
    /// </summary>
    private void tvPredecessors_AfterCheck(object sender, TreeViewEventArgs e)
    {
      if (e.Node.Tag == null) return;
      if (e.Node.Tag.GetType() != typeof(OSImageItem)) return;
      OSImageItem preosimage = (OSImageItem)e.Node.Tag;
      Int32 preosid = preosimage.Imageid;
      Int32 postosid = _currentselectedimage.Imageid;

      if (e.Node.Checked) AddMapping(preosid, postosid);
      else RemoveMapping(preosid, postosid);
    }

    /// <summary>
    /// Same as the predecessor handler with the direction reversed: the current image comes first
    /// and the ticked image second.
    /// </summary>
    private void tvSuccessor_AfterCheck(object sender, TreeViewEventArgs e)
    {
      if (e.Node.Tag == null) return;
      if (e.Node.Tag.GetType() != typeof(OSImageItem)) return;
      OSImageItem postosimage = (OSImageItem)e.Node.Tag;
      Int32 preosid = _currentselectedimage.Imageid;
      Int32 postosid = postosimage.Imageid;

      if (e.Node.Checked) AddMapping(preosid, postosid);
      else RemoveMapping(preosid, postosid);
    }

    /// <summary>
    /// Errors thrown by GenerateDeprecatedTables in DoWork arrive here as e.Error. Closing the wait
    /// form ends the modal ShowDialog call in the click handler before any message is shown.
    /// </summary>
    private void _deprecatedworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      if (_waitform != null)
      {
        _waitform.Close();
        if (e.Error != null)
        {
          ThemedMessageBox tb = new ThemedMessageBox("Error", ("GenerateDeprecatedTables failed due to error:"), e.Error.Message);
          tb.ShowDialog(this);
        }
        else MessageBox.Show("OS Image relationships have been updated.", "OS Image Relationships Updated", MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
    }
    /// <summary>
    /// Runs on a worker thread, so it touches no controls.
    /// </summary>
    void _deprecatedworker_DoWork(object sender, DoWorkEventArgs e)
    {
      PlatformFacade.GenerateDeprecatedTables();
    }

    private void btnSaveandGenerate_Click(object sender, EventArgs e)
    {
      try
      {
        // The pairs are saved synchronously on the UI thread; if this throws, control goes to the
        // catch below and no regeneration starts.
        PlatformFacade.UpdateDeprecatedOSMappings(_deprecatedmappingitems, true);
        _waitform = new BasicWaitForm("Regenerating OS Image relationships...");
        if (!_deprecatedworker.IsBusy)
        {
          _deprecatedworker.RunWorkerAsync();
          // ShowDialog blocks this handler until the completion handler closes the form; the
          // worker is started first so it is already running while the dialog is up.
          _waitform.ShowDialog();
        }
      }
      catch (Exception ex)
      {
        // Frame 0 is this handler, so the message names btnSaveandGenerate_Click.
        String currentmethod = (new System.Diagnostics.StackFrame(0)).GetMethod().Name;
        ThemedMessageBox tb = new ThemedMessageBox("Error", (currentmethod + " failed due to error:"), ex.Message);
        tb.ShowDialog(this);
      }
    }
  }
}
