using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Administration
{
    /// <summary>
    /// Administration - Roles: adds, renames and deletes the user roles and sets the facilities (permissions) of each
    /// </summary>
    public partial class RoleManagementForm : BaseForm
    {
        /// <summary>
        /// Facilities offered to every role. It is never null: LoadRoles substitutes an empty array
        /// when the facade returns null.
        /// </summary>
        private Facility[] _facilities = new Facility[0];
        /// <summary>
        /// Roles added or renamed since the last load. An Id of zero or less marks a role not yet
        /// created on the server.
        /// </summary>
        private readonly HashSet<Role> _editedRoles = new HashSet<Role>();
        /// <summary>
        /// Checked facility ids per role, filled the first time a role is shown. Keyed by the Role
        /// instance, so ticks survive switching between rows until the next load.
        /// </summary>
        private readonly Dictionary<Role, HashSet<int>> _roleFacilities = new Dictionary<Role, HashSet<int>>();
        /// <summary>
        /// True while ShowFacilities refills the list, so ItemCheck ignores the checks it sets
        /// itself.
        /// </summary>
        private bool _loadingFacilities;

        public RoleManagementForm() : base(UIHelper.HelpMapping.RoleManagementForm)
        {
            InitializeComponent();
        }

        public override void Activated()
        {
            base.Activated();
            LoadRoles();
        }

        /// <summary>
        /// Reads the roles and all the facilities a role can be given
        /// </summary>
        private void LoadRoles()
        {
            // Every load discards unsaved edits. Refresh and a finished save both come through
            // here.
            _editedRoles.Clear();
            _roleFacilities.Clear();
            _facilities = RoleFacade.GetAllFacilities() ?? new Facility[0];

            gridRoles.Rows.Clear();
            foreach (Role role in RoleFacade.GetAllRoles() ?? new Role[0])
                AddRoleRow(role);

            ShowFacilities();
        }

        private void AddRoleRow(Role role)
        {
            int index = gridRoles.Rows.Add(role.Name, role.Description);
            gridRoles.Rows[index].Tag = role;
            // System roles cannot be renamed. ShowFacilities also locks their permissions.
            gridRoles.Rows[index].ReadOnly = role.System;
        }

        private Role SelectedRole
        {
            get { return gridRoles.CurrentRow == null ? null : gridRoles.CurrentRow.Tag as Role; }
        }

        /// <summary>
        /// Checks the facilities of the selected role
        /// </summary>
        private void ShowFacilities()
        {
            // Set before clearing the list, because adding checked items raises ItemCheck.
            _loadingFacilities = true;
            lstFacilities.Items.Clear();
            Role role = SelectedRole;
            if (role != null)
            {
                HashSet<int> checkedIds;
                if (!_roleFacilities.TryGetValue(role, out checkedIds))
                {
                    // A role not yet created has no server facilities, so it starts with an empty
                    // set.
                    checkedIds = new HashSet<int>(role.Id > 0 ? RoleFacade.GetFacilitiesIds(RoleFacade.GetRoleFacilities(role.Id)) : new int[0]);
                    _roleFacilities[role] = checkedIds;
                }
                foreach (Facility facility in _facilities)
                    lstFacilities.Items.Add(facility, checkedIds.Contains(facility.Id));
            }
            // The checks stay visible for system roles, but they cannot be changed.
            lstFacilities.Enabled = role != null && !role.System;
            _loadingFacilities = false;
        }

        private void gridRoles_SelectionChanged(object sender, EventArgs e)
        {
            ShowFacilities();
        }

        private void gridRoles_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // The cast holds because AddRoleRow tags every row and users cannot add rows.
            var role = (Role)gridRoles.Rows[e.RowIndex].Tag;
            role.Name = Convert.ToString(gridRoles.Rows[e.RowIndex].Cells[colName.Index].Value);
            role.Description = Convert.ToString(gridRoles.Rows[e.RowIndex].Cells[colDescription.Index].Value);
            _editedRoles.Add(role);
        }

        private void lstFacilities_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the state changes, so e.NewValue holds the result.
            // ShowFacilities has already created the set for the selected role.
            if (_loadingFacilities || SelectedRole == null)
                return;
            var facility = (Facility)lstFacilities.Items[e.Index];
            if (e.NewValue == CheckState.Checked)
                _roleFacilities[SelectedRole].Add(facility.Id);
            else
                _roleFacilities[SelectedRole].Remove(facility.Id);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            var role = new Role { Name = "New Role", Description = string.Empty };
            AddRoleRow(role);
            _editedRoles.Add(role);
            // Moving the current cell selects the new row, and SelectionChanged then gives it an
            // empty facility set.
            gridRoles.CurrentCell = gridRoles.Rows[gridRoles.Rows.Count - 1].Cells[colName.Index];
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            Role role = SelectedRole;
            if (role == null)
                return;
            if (role.System)
            {
                MessageBox.Show(this, "The system role " + role.Name + " cannot be deleted.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (MessageBox.Show(this, "Delete the role " + role.Name + "?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            // An unsaved role is removed only locally. A failed server delete keeps the row.
            if (role.Id > 0 && !RoleFacade.DeleteRoles(new[] { role.Id }))
                return;
            _editedRoles.Remove(role);
            _roleFacilities.Remove(role);
            gridRoles.Rows.Remove(gridRoles.CurrentRow);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Commits a pending cell edit so CellEndEdit records it before the roles are split.
            gridRoles.EndEdit();

            Role[] newRoles = _editedRoles.Where(role => role.Id <= 0).ToArray();
            Role[] changedRoles = _editedRoles.Where(role => role.Id > 0).ToArray();

            // A failed update stops the save before creating roles. Nothing reloads, so the edits
            // stay on screen.
            if (changedRoles.Length > 0 && !RoleFacade.UpdateRoles(changedRoles))
                return;
            if (newRoles.Length > 0)
            {
                Role[] created = RoleFacade.CreateNewRoles(newRoles);
                if (created == null)
                    return;
                // Assumes created[i] answers newRoles[i]. The ticks move to the created role so
                // its Id passes the filter below.
                for (int i = 0; i < newRoles.Length && i < created.Length; i++)
                {
                    HashSet<int> checkedIds;
                    if (_roleFacilities.TryGetValue(newRoles[i], out checkedIds))
                    {
                        _roleFacilities.Remove(newRoles[i]);
                        _roleFacilities[created[i]] = checkedIds;
                    }
                }
            }

            int[] allIds = RoleFacade.GetFacilitiesIds(_facilities);
            // Every role whose permissions were shown is rewritten, changed or not. System roles
            // and roles still without an Id are skipped.
            foreach (KeyValuePair<Role, HashSet<int>> pair in _roleFacilities.Where(pair => pair.Key.Id > 0 && !pair.Key.System))
            {
                int[] checkedIds = pair.Value.ToArray();
                RoleFacade.UpdateRoleFacilities(pair.Key.Id, checkedIds, RoleFacade.FindFacilities(allIds, checkedIds, false));
            }

            // Reloading afterwards picks up server ids and state and clears all local tracking.
            RoleFacade.InvalidateRoles();
            LoadRoles();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            LoadRoles();
        }
    }
}
