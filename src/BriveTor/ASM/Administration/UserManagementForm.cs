#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.DirectoryServices;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using BriveTor.ASM.Administration.Controls;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.Interfaces;
using static BriveTor.ASM.Common.UIHelper;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Controls;
using BriveTor.ASM.Profiles;
using BriveTor.ASM.Properties;
using HelpMapping = BriveTor.ASM.Common.UIHelper.HelpMapping;
using BriveTor.ASM.Security;
using BriveTor.ASM.Facades;
using CheckBox=System.Windows.Forms.CheckBox;

#endregion

namespace BriveTor.ASM.Administration
{
    public partial class UserManagementForm : BaseForm, ISelection
    {
        #region Class Constants..

        /// <summary>
        /// Positions in colPasswordAction.Items. Index 0 goes to AD users, who get no password.
        /// </summary>
        private const int INDEX_PSWDNOSELECTION = 0;
        /// <summary>
        /// Index 1 is the default for new non-AD users.
        /// </summary>
        private const int INDEX_PSWDADMINPROVIDED = 1;
        /// <summary>
        /// Index 2 goes with a freshly generated password.
        /// </summary>
        private const int INDEX_PSWDGENERATE = 2;
        /// <summary>
        /// Length of generated passwords.
        /// </summary>
        private const int LENGTH_NEWPASSWORD = 8;

        #endregion

        #region Class Members..

        private UserEditForm _editForm;
        /// <summary>
        /// Cryptographic generator used only by GeneratePassword.
        /// </summary>
        private readonly RNGCryptoServiceProvider RandomPassword = new RNGCryptoServiceProvider();

        #endregion

        #region Properties..

        private bool LoadingDetails { get; set; }

        /// <summary>
        /// Back colour of rows that match the server.
        /// </summary>
        private Color ExistingUserRowBackColor
        {
            get { return Color.White; }
        }

        /// <summary>
        /// Back colour of existing users with unsaved edits.
        /// </summary>
        private Color EditedExistingUserRowBackColor
        {
            get { return Color.GhostWhite; }
        }

        /// <summary>
        /// Gets or sets the system roles.
        /// </summary>
        /// <value>
        /// The roles.
        /// </value>
        private Role[] Roles { get; set; }

        /// <summary>
        /// Gets or sets the existing users.
        /// </summary>
        /// <value>
        /// The existing users.
        /// </value>
        internal User[] ExistingUsers { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="UserManagementForm"/> class.
        /// </summary>
        public UserManagementForm() : base(HelpMapping.UserManagementForm)
        {
            InitializeComponent();

            // Subscribed before the columns are re-added, so the handler sees colSave join the
            // grid and applies its permission.
            gridUsers.ColumnAdded += gridUsers_ColumnAdded;
            gridUsers.Columns.Clear();
            gridUsers.Columns.AddRange(colRowSelected, colActiveDirectoryAccount,
                                            colLogin, colForename, colSurname,
                                            colPasswordAction, colPassword, colCopyPassword,
                                            colRoles,colDetails, colSave);

            gridUsers.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // The permission names are set before the Paint handlers are attached below.
            btnDeleteUsers.Name = PermissionHelper.Instance.GetName(GetType(), btnDeleteUsers.GetType(), "btnDeleteUsers");
            btnSaveUsers.Name = PermissionHelper.Instance.GetName(GetType(), btnSaveUsers.GetType(), "btnSaveUsers");
            btnAddUser.Name = PermissionHelper.Instance.GetName(GetType(), btnAddUser.GetType(), "btnAddUser");
            btnRefresh.Name = PermissionHelper.Instance.GetName(GetType(), btnRefresh.GetType(), "btnRefresh");
            btnImport.Name = PermissionHelper.Instance.GetName(GetType(), btnImport.GetType(), "btnImport");

            btnDeleteUsers.Paint += PermissionHelper.Instance.ControlShowPermission;
            btnSaveUsers.Paint += PermissionHelper.Instance.ControlShowPermission;
            btnAddUser.Paint += PermissionHelper.Instance.ControlShowPermission;
            btnRefresh.Paint += PermissionHelper.Instance.ControlShowPermission;
            btnImport.Paint += PermissionHelper.Instance.ControlShowPermission;
        }

        #endregion

        void gridUsers_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            // colSave.Index is meaningful only once the column belongs to the grid.
            if (e.Column.Index == colSave.Index)
            {
                colSave.Name = PermissionHelper.Instance.GetName(GetType(), colSave.GetType(), "colSave");
                PermissionHelper.Instance.ControlShowPermission(colSave, e);
            }
        }

        #region Class Methods

        #region Initialisation

        /// <summary>
        /// Initially makes a call to Webservice and setup local lists.
        /// </summary>
        private void Initialise()
        {
            // Roles must load first, because adding user rows looks up each user's role in
            // colRoles.Items.
            InitRoles();
            InitExistingUsers();
        }

        /// <summary>
        /// Gets all existing users and populate
        /// the datagridview.
        /// </summary>
        private void InitExistingUsers()
        {
            // Clearing first keeps a repeated load from duplicating rows.
            ExistingUsers = UserFacade.GetAllUsers();
            gridUsers.Rows.Clear();
            AddToUserDataGridView(ExistingUsers, false);
        }

        /// <summary>
        /// Initilialises the datagridview for roles.
        /// </summary>
        private void InitRoles()
        {
            Roles = RoleFacade.GetAllRoles();

            // With no roles the column stays empty. Adding or importing a user then fails, since
            // both take colRoles.Items[0].
            colRoles.Items.Clear();

            if (Roles != null && Roles.Length > 0)
            {
                foreach (Role item in Roles)
                {
                    colRoles.Items.Add(item);
                }

                colRoles.DisplayMember = "Name";
                // The combo cell's value is then the role Id.
                colRoles.ValueMember = "Id";
            }
        }

        #endregion

        #region Booleans.

        /// <summary>
        /// These checks read CurrentCell and need it to be non-null.
        /// </summary>
        private bool IsRolesColumn()
        {
            return gridUsers.CurrentCell.OwningColumn.Index == colRoles.Index;
        }

        private bool IsPasswordActionsColumn()
        {
            return gridUsers.CurrentCell.OwningColumn.Index == colPasswordAction.Index;
        }

        private bool IsPasswordColumn()
        {
            return gridUsers.CurrentCell.OwningColumn.Index == colPassword.Index;
        }

        #endregion

        #region GridView ops.

        /// <summary>
        /// Adds to user data grid view.
        /// </summary>
        /// <param name="users">The users.</param>
        /// <param name="newUser">if set to <c>true</c> [new user].</param>
        private void AddToUserDataGridView(User[] users, bool newUser)
        {
            if (users != null && users.Length > 0)
            {
                foreach (User user in users)
                {
                    // New non-AD users start on action 1. Existing users and AD imports start on
                    // action 0.
                    var index = (newUser && !user.ActiveDirectorySynchronised) ? 1 : 0;
                    var newRow = new UserDataGridViewRow();
                    newRow.OnUserStateChange += new UserDataGridViewRow.UserStateChangedHandler(newRow_OnUserStateChange);
                    newRow.Init(gridUsers, user, newUser, newUser, user.ActiveDirectorySynchronised, colPasswordAction.Items[index], GetRoleItemForUser(user.AssignedRole));
                    var rowIndex = gridUsers.Rows.Add(newRow);

                    // The login can be edited only until the user is saved.
                    if (!newUser)
                        gridUsers.Rows[rowIndex].Cells[colLogin.Index].ReadOnly = true;

                    else
                        gridUsers.Rows[rowIndex].DefaultCellStyle.BackColor = BriveTorColours.ControlLight;
                }
            }
        }

        void newRow_OnUserStateChange(object sender, EventArgs e)
        {
            var row = (UserDataGridViewRow)sender;

            // The save button shows only on rows with unsaved changes.
            if (!row.IsNewUser && !row.IsEditedUser)
            {
                ((DataGridViewImageButtonCell)row.Cells[colSave.Index]).VisibleButton = false;
            }
            else
            {
                ((DataGridViewImageButtonCell)row.Cells[colSave.Index]).VisibleButton = true;
            }
        }

        /// <summary>
        /// Opens and sets the properties for the User.
        /// </summary>
        private void OpenProperties()
        {
            // Does nothing unless exactly one row is selected.
            if (gridUsers.SelectedRows.Count != 1)
                return;

            var user = ((UserDataGridViewRow)gridUsers.SelectedRows[0]).User;

            if (user != null)
            {
                // Display user dialog.
                _editForm = new UserEditForm(this, user);

                // Cancel leaves the row untouched.
                if (_editForm.ShowDialog() == DialogResult.OK)
                {
                    UserDataGridViewRow selectedUserRow = (UserDataGridViewRow)gridUsers.SelectedRows[0];
                    User updatedUser = _editForm.User;
                    selectedUserRow.User.Initials = updatedUser.Initials;
                    selectedUserRow.User.DisplayName = updatedUser.DisplayName;
                    selectedUserRow.User.WorkPhone = updatedUser.WorkPhone;
                    selectedUserRow.User.Description = updatedUser.Description;
                    selectedUserRow.User.Office = updatedUser.Office;
                    selectedUserRow.User.Email = updatedUser.Email;
                    selectedUserRow.User.POBox = updatedUser.POBox;
                    selectedUserRow.User.Street = updatedUser.Street;
                    selectedUserRow.User.City = updatedUser.City;
                    selectedUserRow.User.Zip = updatedUser.Zip;
                    selectedUserRow.User.State = updatedUser.State;
                    selectedUserRow.User.CountryId = updatedUser.CountryId;
                    selectedUserRow.User.HomePhone = updatedUser.HomePhone;
                    selectedUserRow.User.PagerNumber = updatedUser.PagerNumber;
                    selectedUserRow.User.MobileNumber = updatedUser.MobileNumber;
                    selectedUserRow.User.FaxNumber = updatedUser.FaxNumber;
                    selectedUserRow.User.IPPhone = updatedUser.IPPhone;
                    selectedUserRow.User.Title = updatedUser.Title;
                    selectedUserRow.User.Department = updatedUser.Department;
                    selectedUserRow.User.Company = updatedUser.Company;
                    selectedUserRow.User.Manager = updatedUser.Manager;

                    // New rows keep their new-row state and colour. Only existing users become
                    // edited.
                    if (!selectedUserRow.IsNewUser)
                    {
                        selectedUserRow.IsEditedUser = true;
                        selectedUserRow.DefaultCellStyle.BackColor = EditedExistingUserRowBackColor;
                    }
                }
            }
        }

        /// <summary>
        /// Determines if we are showing AD users or normal users.
        /// </summary>
        /// <param name="show">if set to <c>true</c> [show].</param>
        private void ShowADUsersDataGridView(bool show)
        {
            if (gridUsers != null && gridUsers.Rows.Count > 0)
            {
                // Every row is cast to UserDataGridViewRow. A true value shows AD users only,
                // false shows the others only.
                foreach (UserDataGridViewRow row in gridUsers.Rows)
                {
                    if (row.IsActiveDirectoryUser)
                    {
                        row.Visible = show;
                    }
                    else
                    {
                        row.Visible = !show;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the role item for user.
        /// </summary>
        /// <param name="userRole">The user role.</param>
        /// <returns></returns>
        private Role GetRoleItemForUser(Role1 userRole)
        {
            // A null role falls back to the first role. An Id not in the list gives null.
            if (userRole != null)
            {
                foreach (object roleItem in colRoles.Items)
                {
                    if (((Role)roleItem).Id == userRole.Id)
                        return (Role)roleItem;
                }
            }
            else
                return (Role)colRoles.Items[0];

            return null;
        }

        /// <summary>
        /// Gets the country id.
        /// </summary>
        /// <param name="countryName">Name of the country.</param>
        /// <returns></returns>
        private int? GetCountryId(string countryName)
        {
            // Fetches the country list on each call, which import does once per user. Matching is
            // exact and case-sensitive. No match gives null.
            var countries = UserFacade.GetAllCountries();

            if (countries != null && countries.Length > 0)
            {
                foreach (var country in countries)
                {
                    if (country.Name.Equals(countryName))
                        return country.Id;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the country item.
        /// </summary>
        /// <param name="countryId">The country id.</param>
        /// <returns></returns>
        public Country GetCountryItem(int? countryId)
        {
            return new Country();
        }

        /// <summary>
        /// Generates a random password for user.
        /// </summary>
        /// <param name="passwordLength">Length of the password.</param>
        /// <returns></returns>
        private string GeneratePassword(int passwordLength)
        {
            var chars = new char[passwordLength];
            const string allowedChars = "abcdefghijklmnopqrstuvwxyz123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            var buffer = new byte[4];

            // Each character takes four random bytes as a UInt32 modulo the 61 allowed characters.
            // For example, 100 % 61 = 39 gives 'E'.
            for (int i = 0; i < passwordLength; i++)
            {
                RandomPassword.GetBytes(buffer);
                chars[i] = allowedChars[(int)(BitConverter.ToUInt32(buffer, 0) % (uint)allowedChars.Length)];
            }

            return new string(chars);
        }

        /// <summary>
        /// Deletes the user rows.
        /// </summary>
        /// <param name="rows">The rows.</param>
        private void DeleteUserRows(List<DataGridViewRow> rows)
        {
            // A null or empty list is a no-op.
            if (rows != null && rows.Count > 0)
            {
                foreach (DataGridViewRow user in rows)
                {
                    gridUsers.Rows.Remove(user);
                }
            }
        }

        /// <summary>
        /// Determines whether [is valid new user] [the specified row].
        /// </summary>
        /// <param name="row">The row.</param>
        /// <returns>
        /// 	<c>true</c> if [is valid new user] [the specified row]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsValidNewUser(UserDataGridViewRow row)
        {
            // A new user needs a login and a role. It also needs either an AD link or a non-empty
            // password with a non-empty action.
            return !string.IsNullOrEmpty(row.LoginName) &&
                   ((row.IsActiveDirectoryUser ||
                     (!string.IsNullOrEmpty(row.Password)
                      && !row.PasswordAction.Equals(string.Empty))) && row.AssignedRole != null);
        }

        /// <summary>
        /// Determines whether [is valid edited user] [the specified row].
        /// </summary>
        /// <param name="row">The row.</param>
        /// <returns>
        /// 	<c>true</c> if [is valid edited user] [the specified row]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsValidEditedUser(UserDataGridViewRow row)
        {
            // An existing user needs only a login and a role. The password may stay empty.
            return !string.IsNullOrEmpty(row.LoginName) &&
                   (row.AssignedRole != null);
        }

        private string GetEditedUserValidPassword(UserDataGridViewRow row)
        {
            // Compares display text, so it must match the colPasswordAction item text. Other
            // actions or an empty password give null.
            if(row.PasswordAction.ToString() ==  "Manual Entry" || row.PasswordAction.ToString() == "Generate Password")
            {
                if(!string.IsNullOrEmpty(row.Password))
                    return row.Password;    
            }

            return null;

        }

        #endregion

        #region ISelection Members

        /// <summary>
        /// Selects all.
        /// </summary>
        public void SelectAll()
        {
            gridUsers.SelectAll(0, true);
        }

        /// <summary>
        /// Deselects all.
        /// </summary>
        public void DeselectAll()
        {
            gridUsers.SelectAll(0, false);
        }

        /// <summary>
        /// Inverts the selection.
        /// </summary>
        public void InvertSelection()
        {
            gridUsers.InvertSelection(0);
        }

        #endregion

        #endregion

        #region Event Handlers

        /// <summary>
        /// Handles the Load event of the UserManagementForm control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void UserManagementForm_Load(object sender, EventArgs e)
        {
            // Also runs on every Activated, reloading roles and users.
            Initialise();

            var usersView = UserProfile.Instance.GuiPreferences.CurrentUsersViewFilter;

            if (usersView == UserPreferences.UsersViewFilter.ViewActiveDirectoryUsers)
                rbADUsers.Checked = true;
            else if (usersView == UserPreferences.UsersViewFilter.ViewAllUsers)
                rbAllUsers.Checked = true;
            else if (usersView == UserPreferences.UsersViewFilter.ViewNonActiveDirectoryUsers)
                rbNonADUsers.Checked = true;
        }

        /// <summary>
        /// Handles the Click event of the btnImport control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnImport_Click(object sender, EventArgs e)
        {
            var form = new ActiveDirectoryImport();
            if (form.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    string domainName;
                    // The domain name becomes the login prefix: domain\samAccountName.
                    var users = form.GetUsers(out domainName);
                    var userList = new List<User>();

                    foreach (var entry in users)
                    {
                        var userName = Convert.ToString(entry.Properties["samAccountName"].Value);
                        // Directory entries without samAccountName are skipped.
                        if (!string.IsNullOrEmpty(userName))
                        {
                            userName = string.Format(@"{0}\{1}", domainName, userName);
                            // Id 0 marks the user as unsaved. The empty password is replaced on
                            // save by one derived from the login. Phone numbers lose their spaces.
                            var user = new User
                                           {
                                               Id = 0,
                                               LoginName = userName,
                                               FirstName = Convert.ToString(entry.Properties["givenName"].Value),
                                               Surname = Convert.ToString(entry.Properties["sn"].Value),
                                               AssignedRole = UserDataGridViewRow.ToUserRole((Role) colRoles.Items[0]),
                                               Password = string.Empty,
                                               ActiveDirectoryDomain = Convert.ToString(entry.Path),
                                               ActiveDirectorySynchronised = true,
                                               Initials = Convert.ToString(entry.Properties["initials"].Value),
                                               DisplayName = Convert.ToString(entry.Properties["displayName"].Value),
                                               WorkPhone = Convert.ToString(entry.Properties["telephoneNumber"].Value),
                                               Description = Convert.ToString(entry.Properties["description"].Value),
                                               Office = Convert.ToString(entry.Properties["division"].Value),
                                               Email = Convert.ToString(entry.Properties["mail"].Value),
                                               POBox = Convert.ToString(entry.Properties["postOfficeBox"].Value),
                                               Street = Convert.ToString(entry.Properties["street"].Value),
                                               City = Convert.ToString(entry.Properties["l"].Value),
                                               Zip = Convert.ToString(entry.Properties["postalCode"].Value),
                                               State = Convert.ToString(entry.Properties["st"].Value),
                                               CountryId = GetCountryId(Convert.ToString(entry.Properties["co"].Value)),
                                               HomePhone =
                                                   Convert.ToString(entry.Properties["homePhone"].Value).Replace(" ",
                                                                                                                 ""),
                                               PagerNumber =
                                                   Convert.ToString(entry.Properties["pager"].Value).Replace(" ", ""),
                                               MobileNumber =
                                                   Convert.ToString(entry.Properties["mobile"].Value).Replace(" ", ""),
                                               FaxNumber =
                                                   Convert.ToString(entry.Properties["facsimileTelephoneNumber"].Value
                                                       ).Replace(" ", ""),
                                               IPPhone =
                                                   Convert.ToString(entry.Properties["ipPhone"].Value).Replace(" ", ""),
                                               Title = Convert.ToString(entry.Properties["title"].Value),
                                               Department = Convert.ToString(entry.Properties["department"].Value),
                                               Company = Convert.ToString(entry.Properties["company"].Value),
                                               Manager = Convert.ToString(entry.Properties["manager"].Value)
                                           };
                            userList.Add(user);
                        }
                    }

                    // Rows are added only after every entry is read. A failure part way through
                    // adds none.
                    AddToUserDataGridView(userList.ToArray(), true);
                }
                catch (SystemException ex)
                {
                    // Any SystemException abandons the whole import.
                    MessageBox.Show(string.Format("Unable to import users from AD: {0}", ex.Message));
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the btnAddUser control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnAddUser_Click(object sender, EventArgs e)
        {
            var newRow = new UserDataGridViewRow();
            newRow.OnUserStateChange += new UserDataGridViewRow.UserStateChangedHandler(newRow_OnUserStateChange);
            // New users start with action 1, no AD link and the first role.
            newRow.Init(gridUsers, new User(), true, false, false, colPasswordAction.Items[1],
                        GetRoleItemForUser(null));

            gridUsers.Rows.Add(newRow);
            // The row must be in the grid before its cell can become current.
            gridUsers.CurrentCell = newRow.Cells[colLogin.Index];

            newRow.Cells[colLogin.Index].ReadOnly = false;
            newRow.DefaultCellStyle.BackColor = BriveTorColours.ControlLight;
            newRow.Selected = true;
            newRow.IsNewUser = true;

            // The details dialog opens only if the new row is the only selected row.
            gridUsers.BeginEdit(true);
            OpenProperties();
        }

        /// <summary>
        /// Handles the Click event of the btnSaveAllUsers control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnSaveAllUsers_Click(object sender, EventArgs e)
        {
            // Passed by reference to SaveUser so we know whether any user could not be saved.
            var invalidUser = false;

            // Clear the cell so we get its value updated,
            gridUsers.CurrentCell = null;

            // Iterate through rows to see what needs to be saved.  
            foreach (UserDataGridViewRow row in gridUsers.Rows)
            {
                // Only rows flagged IsSelected are saved. Other rows keep their pending changes.
                if (row.IsSelected)
                    SaveUser(ref invalidUser, row);
            }                     

            if (invalidUser)
            {
                var warningMsg = new ThemedMessageBox("Warning", "Saving Users Action", "Some users could not be saved. Please ensure the Login Name, PasswordAction, and Password and Role are supplied.  I.e. not empty.");
                warningMsg.ShowDialog();
            }


        }

        private void SaveUser(ref bool invalidUser, UserDataGridViewRow row)
        {
            // Creates new users or updates edited users via the web services.

            row.UpdateUser();

            if (row.IsNewUser)
            {
                if (IsValidNewUser(row))
                {
                    if (row.IsActiveDirectoryUser)
                    {
                        // An AD user's stored value comes from the login name, not a typed
                        // password.
                        row.User.Password = PasswordHelper.EncryptIntegrated(row.User.LoginName);
                    }
                    else
                    {
                        // Null when no usable password exists. Otherwise the encrypted form
                        // replaces the plain one in User.
                        row.User.Password = GetEditedUserValidPassword(row);
                        if (row.User.Password != null)
                        {
                            row.User.Password = PasswordHelper.Encrypt(row.User.Password);
                        }
                    }

                    // The server receives placeholder text instead of an empty email.
                    if (string.IsNullOrEmpty(row.User.Email))
                    {
                        row.User.Email = "No email provided.";
                    }

                    // Returns a single item array,    
                    var users = UserFacade.CreateNewUser(row.User);

                    // An empty or null result leaves the row new so it can be saved again. No
                    // warning is raised.
                    if (users != null && users.Length > 0)
                    {
                        // The row takes the server's copy, with its Id, and its role is looked up
                        // again against the combo items.
                        row.User = users[0];
                        row.AssignedRole = GetRoleItemForUser(row.User.AssignedRole);
                        row.Cells[colLogin.Index].ReadOnly = true;
                        row.DefaultCellStyle.BackColor = ExistingUserRowBackColor;
                        row.IsNewUser = false;
                    }
                }
                else
                {
                    invalidUser = true;
                }
            }
            else if (row.IsEditedUser)
            {
                if (IsValidEditedUser(row))
                {
                    if (row.IsActiveDirectoryUser)
                    {
                        row.User.Password = PasswordHelper.EncryptIntegrated(row.User.LoginName);
                    }
                    else
                    {
                        row.User.Password = GetEditedUserValidPassword(row);
                        if (row.User.Password != null)
                        {
                            row.User.Password = PasswordHelper.Encrypt(row.User.Password);
                        }
                    }

                   
                    // On failure the row stays edited and keeps its colour.
                    if (UserFacade.UpdateUser(row.User))
                    {
                        row.DefaultCellStyle.BackColor = ExistingUserRowBackColor;
                        row.IsEditedUser = false;
                    }
                }
                else
                {
                    invalidUser = true;
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the btnDeleteUsers control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnDeleteUsers_Click(object sender, EventArgs e)
        {
            var selectedIdsToDelete = new List<int>();
            var selectedRows = new List<DataGridViewRow>();
            var selectedUserIndexs = new List<int>();

            // Iterate through rows to see what needs to be deleted.  
            foreach (UserDataGridViewRow row in gridUsers.Rows)
            {
                bool validToDelete = true;
                if (row.IsSelected)
                {
                    // Unsaved rows add no Id; they are only removed from the grid.
                    if (row.User != null && !row.IsNewUser)
                    {
                        // The signed-in user is never deleted, and the row stays.
                        if(row.User.Id == UserProfile.Instance.UserInfo.Id)
                        {
                            // Cannot delete current user.
                            validToDelete = false;
                            MessageBox.Show(string.Format(Resources.You_cannot_delete_the_current_user, row.User.LoginName));
                        }
                        else
                        {
                            // Ignores New Users that are still to be saved.
                            selectedIdsToDelete.Add(row.User.Id);
                        }
                    }

                    if (validToDelete)
                    {
                        selectedRows.Add(row);
                        selectedUserIndexs.Add(row.Index);
                    }

                }
            }

            if (selectedRows.Count > 0)
            {
                var result = MessageBox.Show(Resources.UserManagementFormDeleteUsersDialogText,
                                             Resources.UserManagementFormDeleteUsersDialogTitle,
                                             MessageBoxButtons.YesNo);

                if (result == DialogResult.Yes)
                {
                    // Delete from server then remove locally
                    if (UserFacade.DeleteUsers(selectedIdsToDelete.ToArray()))
                        DeleteUserRows(selectedRows);
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the btnEditUser control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnEditUser_Click(object sender, EventArgs e)
        {
            if(gridUsers.CurrentCell != null)
                OpenProperties();
        }

        /// <summary>
        /// Handles the CellClick event of the gridUsers control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellEventArgs"/> instance containing the event data.</param>
        private void gridUsers_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // -1 is the column header row.
            if (e.RowIndex != -1)
            {
                if (e.ColumnIndex == colDetails.Index)
                {
                    LoadingDetails = true;
                    OpenProperties();
                    LoadingDetails = false;
                }
                else if (e.ColumnIndex == colSave.Index)
                {
                    LoadingDetails = true;
                    var invalid = false;
                    var row = gridUsers.Rows[e.RowIndex] as UserDataGridViewRow;
                    // Saving one row shows the same warning as Save All.
                    SaveUser(ref invalid, row);
                    if (invalid)
                    {
                        var msg =
                            new ThemedMessageBox("Warning", "Saving Users Action",
                                                 "Some users could not be saved. Please ensure the Login Name, PasswordAction, and Password and Role are supplied.  I.e. not empty.");
                        msg.ShowDialog();
                    }
                    LoadingDetails = false;
                }
                else if(e.ColumnIndex == colCopyPassword.Index)
                {
                    // copy to clipboard,
                    Clipboard.SetData(DataFormats.StringFormat, ((UserDataGridViewRow) gridUsers.Rows[e.RowIndex]).Password);
                }
            }
        }

        /// <summary>
        /// Handles the CellValueChanged event of the gridUsers control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellEventArgs"/> instance containing the event data.</param>
        private void gridUsers_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex != -1)
            {
                var row = (UserDataGridViewRow) gridUsers.Rows[e.RowIndex];

                // Password action changes are handled by
                // cbPasswordAction_SelectionChangeCommitted. Details changes are ignored here.
                if (e.ColumnIndex != colPasswordAction.Index
                    && e.ColumnIndex != colDetails.Index)
                {
                    if (e.ColumnIndex == colPassword.Index)
                    {
                        // Typing a password switches the action to the text
                        // GetEditedUserValidPassword accepts.
                        row.PasswordAction = "Manual Entry";
                    }
                    else if (e.ColumnIndex == colActiveDirectoryAccount.Index)
                    {
                        // Linking to AD clears the password and selects action 0. Unlinking
                        // generates a password with action 2.
                        if (row.IsActiveDirectoryUser)
                        {
                            row.Password = string.Empty;
                            row.PasswordAction = colPasswordAction.Items[0] as string;
                        }
                        else
                        {
                            row.Password = GeneratePassword(LENGTH_NEWPASSWORD);
                            row.PasswordAction = colPasswordAction.Items[2] as string;
                        }
                    }

                    // Any other change marks an existing user as edited.
                    if (!row.IsNewUser)
                    {
                        row.IsEditedUser = true;
                        row.DefaultCellStyle.BackColor = EditedExistingUserRowBackColor;
                    }

                    row.UpdateUser();
                }
            }
        }

        /// <summary>
        /// Handles the CellBeginEdit event of the gridUsers control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellCancelEventArgs"/> instance containing the event data.</param>
        private void gridUsers_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Header row edits are ignored.
            if (e.RowIndex < 0)
                return;

            var row = gridUsers.Rows[e.RowIndex] as UserDataGridViewRow;

            // Prevents AD USERS from having any password refs whats so ever ;)
            if (row != null && (row.IsActiveDirectoryUser))
            {
                // Reads CurrentCell, which is the cell being edited.
                if (IsPasswordColumn() || IsPasswordActionsColumn())
                {
                    e.Cancel = true;
                    MessageBox.Show(Resources.You_cannot_set_the_password_for_AD_Linked_users,
                        Resources.Password_Change, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// A check box cell raises CellValueChanged only after a commit. Committing on dirty
        /// applies an AD toggle at once.
        /// </summary>
        private void gridUsers_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // For commiting the changes in the check box when the value changes,
            if (gridUsers.CurrentCell.ColumnIndex == colActiveDirectoryAccount.Index)
            {
                gridUsers.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void gridUsers_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The grid reuses editing controls, so each handler is removed before it is added.
            // This avoids double subscription.
            if (e.Control is DataGridViewComboBoxEditingControl)
            {
                if (IsPasswordActionsColumn())
                {
                                       var comboBox = e.Control as DataGridViewComboBoxEditingControl;
                if (comboBox != null)
                {
                    comboBox.SelectionChangeCommitted -= cbPasswordAction_SelectionChangeCommitted;
                }
                    comboBox.SelectionChangeCommitted += cbPasswordAction_SelectionChangeCommitted;
                }
                else if (IsRolesColumn())
                {
                    var cb = e.Control as DataGridViewComboBoxEditingControl;
                    cb.SelectionChangeCommitted -= cbRoles_SelectionChangeCommitted;
                    cb.SelectionChangeCommitted += cbRoles_SelectionChangeCommitted;
                }
            }
        }

        /// <summary>
        /// Clears or generates the password when the
        /// password action selection changes.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cbPasswordAction_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // The handler stays on the reused control, so the column is checked again.
            if (IsPasswordActionsColumn())
            {
                var cb = (DataGridViewComboBoxEditingControl) sender;
                cb.SuspendLayout();

                var index = cb.SelectedIndex;

                var row = gridUsers.CurrentRow as UserDataGridViewRow;

                // Index 0 leaves the password unchanged.
                if (index == INDEX_PSWDADMINPROVIDED)
                {
                    row.Password = string.Empty;
                }
                else if (index == INDEX_PSWDGENERATE)
                {
                    row.Password = GeneratePassword(LENGTH_NEWPASSWORD);
                }
                cb.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Handles the SelectionChangeCommitted event of the cbRoles control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cbRoles_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (IsRolesColumn())
            {
                var cb = (DataGridViewComboBoxEditingControl) sender;
                var item = cb.SelectedItem;

                if (item != null)
                {
                    // Keeps the chosen Role object in the roles cell's Tag.
                    gridUsers.Rows[gridUsers.CurrentCell.RowIndex].Cells[colRoles.Index].Tag = item;
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the rbADUsers control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void rbADUsers_Click(object sender, EventArgs e)
        {
            // Checked shows only AD users.
            ShowADUsersDataGridView(((RadioButton) sender).Checked);
            UserProfile.Instance.GuiPreferences.CurrentUsersViewFilter =
                UserPreferences.UsersViewFilter.ViewActiveDirectoryUsers;
        }

        /// <summary>
        /// Handles the Click event of the rbNonADUsers control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void rbNonADUsers_Click(object sender, EventArgs e)
        {
            // The inverted flag makes a checked button show only non-AD users.
            ShowADUsersDataGridView(!((RadioButton) sender).Checked);
            UserProfile.Instance.GuiPreferences.CurrentUsersViewFilter =
                UserPreferences.UsersViewFilter.ViewNonActiveDirectoryUsers;
        }

        /// <summary>
        /// Handles the Click event of the rbAllUsers control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void rbAllUsers_Click(object sender, EventArgs e)
        {
            if (gridUsers != null && gridUsers.Rows.Count > 0)
            {
                foreach (DataGridViewRow row in gridUsers.Rows)
                {
                    row.Visible = true;
                }
            }

            UserProfile.Instance.GuiPreferences.CurrentUsersViewFilter = UserPreferences.UsersViewFilter.ViewAllUsers;
        }

        /// <summary>
        /// Handles the Click event of the btnRefresh control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // An empty grid is not refreshed, and the prompt shows only when rows exist.
            if(gridUsers.Rows.Count > 0)
            {
                var themedMessageBox = new ThemedMessageBox("Warning", "Updating Users", "Any unsaved users will be lost, continue with refreshing user list?");

                var dialogResult = themedMessageBox.ShowDialog();

                if(dialogResult == DialogResult.OK)
                {
                    gridUsers.Rows.Clear();
                    InitExistingUsers();
                }
            }
        }

        public override void Activated()
        {
            base.Activated();
            // Every activation reloads from the server and drops unsaved rows without asking.
            Initialise();
        }

        /// <summary>
        /// Handles the CellDoubleClick event of the gridUsers control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellEventArgs"/> instance containing the event data.</param>
        private void gridUsers_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Acts on the selected row, not on the clicked cell.
            OpenProperties();
        }

        #endregion
    }
}
