/*
 * Lists every fingerprint in a grid and lets the user delete the ones they tick. Activated reloads
 * the grid from FingerprintFacade, storing each Fingerprint in its row's Tag. Highlighted rows and
 * ticked checkboxes are tracked separately: the ISelection methods and the header checkbox change
 * the highlight and raise SelectionChanged through PostSelectionUpdate, the Mark methods tick the
 * highlighted rows, and deletion reads only the ticks.
 */
using System;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Common;
using BriveTor.ASM.Security;



namespace BriveTor.ASM.GUI.Fingerprints
{
    internal partial class FingerprintForm : BaseForm, ISelection, ICheckable
    {
	/// <summary>
	/// Constructor
	/// </summary>
	public FingerprintForm() : base(UIHelper.HelpMapping.FingerprintForm)
	{
	    InitializeComponent();

	    // initialize security
	    btnDelete.Name = PermissionHelper.Instance.GetName(GetType(), btnDelete.GetType(), "btnDelete");
	    btnDelete.Paint += PermissionHelper.Instance.ControlShowPermission;

	    SelectDataGridViewColumnHeader header = (SelectDataGridViewColumnHeader)colSelect.HeaderCell;
	    header.OnSelectAllStateChanged += SelectAll_StateChanged;

	    SelectionChanged += FingerprintForm_SelectionChanged;
	}

	/// <summary>
	/// The array holds grid row indexes, as built in PostSelectionUpdate; only its length matters
	/// here.
	/// </summary>
	private void FingerprintForm_SelectionChanged(int[] ids)
	{
	    btnDelete.Enabled = ids.Length > 0;
	}

	/// <summary>
	/// Get data when activated
	/// </summary>
	public override void Activated()
	{
	    base.Activated();

	    InitFingerprintList();

	    // Rows are loaded unselected, so delete stays off until a selection update or grid click
	    // turns it on.
	    btnDelete.Enabled = false;
	}

	private void InitFingerprintList()
	{
	    // Disable the drawing of the DataGridView rows.
	    selectFingerprints.Hide();

	    selectFingerprints.Rows.Clear();

	    SelectDataGridViewColumnHeader header = (SelectDataGridViewColumnHeader)colSelect.HeaderCell;
	    // Untick the header box, since every reloaded row starts unticked.
	    header.SelectAll.Checked = false;

	    Fingerprint[] fingerprints = FingerprintFacade.GetAllFingerprints();

	    foreach (Fingerprint fingerprint in fingerprints)
	    {
		var row = new DataGridViewRow();

		row.CreateCells(selectFingerprints);
					
		// Keeps the whole Fingerprint on the row so delete can read its Id without a lookup.
		row.Tag = fingerprint;
		row.HeaderCell = new BriveTor.ASM.Controls.DataGridViewRowHeaderNumberCell(); ;

		row.Cells[colProductName.Index].Value = fingerprint.AliasProductName;
		row.Cells[colManufacturer.Index].Value = fingerprint.AliasManufacturer;
		row.Cells[colVersion.Index].Value = BriveTor.ASM.Common.Version.ToString(fingerprint.AliasVersionNumber);
		row.Cells[colFiles.Index].Value = fingerprint.Files;
		row.Cells[colRegistryKeys.Index].Value = fingerprint.RegKeys;
		// Every checkbox starts as false, which lets the delete handler cast its value to bool.
		row.Cells[colSelect.Index].Value = false;
		row.Selected = false;

		selectFingerprints.Rows.Add(row);
	    }

	    // Enable the drawing of the DataGridView rows.
	    selectFingerprints.Show();
	}

	#region ISelection Members

	/// <summary>
	/// Select all fingerprints
	/// </summary>
	public void SelectAll()
	{
	    selectFingerprints.SelectAll(0, true);
	    PostSelectionUpdate();
	}

	/// <summary>
	/// Update the selection state of the Select All header checkbox and notify interested parties
	/// </summary>
	private void PostSelectionUpdate()
	{
	    SelectDataGridViewColumnHeader header = (SelectDataGridViewColumnHeader)colSelect.HeaderCell;
	    // The header box is ticked only when every row is highlighted; with an empty grid both
	    // counts are 0, so it shows as ticked.
	    header.SelectAll.Checked = selectFingerprints.SelectedRows.Count == selectFingerprints.RowCount;
	    // Repaints the header so the new check state is drawn.
	    selectFingerprints.InvalidateCell(header);

	    var indexes = new System.Collections.Generic.List<int>();
	    foreach (DataGridViewRow row in selectFingerprints.SelectedRows)
	    {
		indexes.Add(row.Index);
	    }


	    // Sends row indexes, not fingerprint Ids, in grid order of SelectedRows.
	    if (SelectionChanged != null)
		SelectionChanged(indexes.ToArray());
	}

	/// <summary>
	/// De-select all fingerprints
	/// </summary>
	public void DeselectAll()
	{
	    selectFingerprints.SelectAll(0, false);
	    PostSelectionUpdate();
	}

	/// <summary>
	/// Invert the selection
	/// </summary>
	public void InvertSelection()
	{
	    selectFingerprints.InvertSelection(0);
	    PostSelectionUpdate();
	}

	#endregion

	private void btnDelete_Click(object sender, EventArgs e)
	{
	    var fingerprintIds = new System.Collections.Generic.List<int>();
	    foreach (DataGridViewRow row in selectFingerprints.Rows)
	    {
		// Cell 0 is the checkbox column, because colSelect is the first column added to the grid;
		// rows whose first cell isn't a checkbox are skipped.
		var check = row.Cells[0] as DataGridViewCheckBoxCell;

		if (check == null)
		    continue;

		if ((bool)check.Value)
		    fingerprintIds.Add(((Fingerprint)row.Tag).Id);
	    }

	    if (fingerprintIds.Count > 0) // any checkboxes checked?
	    {
		// Picks the singular or plural confirmation text from the number of ticked fingerprints,
		// e.g. 3 ticked gives the plural text.
		string message = fingerprintIds.Count > 1 ? Properties.Resources.FingerprintDeleteConfirmPlural : Properties.Resources.FingerprintDeleteConfirm;
		// The resource text holds literal backslash-r-backslash-n sequences; this turns them into
		// real line breaks for the message box.
		message = message.Replace("\\r\\n", "\r\n");


		if (MessageBox.Show(message, Properties.Resources.FingerprintForm_btnDelete_Click_Confirm_Deletion, MessageBoxButtons.OKCancel) == DialogResult.OK)
		    FingerprintFacade.DeleteFingerprints(fingerprintIds.ToArray());
	    }

	    // Runs whether the user confirmed, cancelled or ticked nothing, so the form's view is
	    // always switched to again afterwards.
	    TopParent.SwitchView(typeof(FingerprintForm), true);
	}


	private void SelectAll_StateChanged(object sender, DataGridViewColumnEventArgs args)
	{
	    SelectDataGridViewColumnHeader header = (SelectDataGridViewColumnHeader)colSelect.HeaderCell;

	    // Ticking the header highlights every row; any other check state clears the highlight.
	    if (header.SelectAll.CheckState == CheckState.Checked)
	    {
		foreach (DataGridViewRow row in selectFingerprints.Rows)
		{
		    row.Selected = true;
		}
	    }
	    else
	    {
		selectFingerprints.ClearSelection();
	    }

	    PostSelectionUpdate();
	}

	private void selectFingerprints_Click(object sender, EventArgs e)
	{
	    // A plain click on the grid bypasses PostSelectionUpdate, so the button state is refreshed
	    // here directly.
	    btnDelete.Enabled = selectFingerprints.SelectedRows.Count > 0;
	}

	/// <summary>
	/// Tick the checkbox of every selected row
	/// </summary>
	public void MarkSelection()
	{
	    foreach (DataGridViewRow row in selectFingerprints.SelectedRows)
	    {
		row.Cells[colSelect.Index].Value = true;
	    }
	}

	/// <summary>
	/// Untick the checkbox of every selected row
	/// </summary>
	public void UnmarkSelection()
	{
	    foreach (DataGridViewRow row in selectFingerprints.SelectedRows)
	    {
		row.Cells[colSelect.Index].Value = false;
	    }
	}

	/// <summary>
	/// Toggle the checkbox of every selected row
	/// </summary>
	public void InvertMarked(bool fullSwitch)
	{
	    foreach (DataGridViewRow row in selectFingerprints.SelectedRows)
	    {
		// Flips each highlighted row's tick, e.g. a ticked row becomes unticked; the cast relies
		// on every value having been set to a bool.
		row.Cells[colSelect.Index].Value = !(bool)row.Cells[colSelect.Index].Value;
	    }
	}

	/// <summary>
	/// Delete the ticked fingerprints
	/// </summary>
	public void DeleteMarked()
	{
	    // Goes through the button's click handler, so the same confirmation and reload apply.
	    btnDelete.PerformClick();
	}

	public event SelectionChangedHandler SelectionChanged;
    }
}
