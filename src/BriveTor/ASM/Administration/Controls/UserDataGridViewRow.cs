using System;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Administration.Controls
{
    /// <summary>
    /// A row of the user management grid: shows one user and tells whether it is new or edited
    /// </summary>
    internal class UserDataGridViewRow : DataGridViewRow
    {
        /// <summary>
        /// Cell positions in the user grid. Init, the properties and UpdateUser all read and write
        /// the cells by these indexes.
        /// </summary>
        private const int COLINDEX_SELECTED = 0;
        private const int COLINDEX_ACTIVEDIRECTORY = 1;
        private const int COLINDEX_LOGIN = 2;
        private const int COLINDEX_FORENAME = 3;
        private const int COLINDEX_SURNAME = 4;
        private const int COLINDEX_PASSWORDACTION = 5;
        private const int COLINDEX_PASSWORD = 6;
        private const int COLINDEX_ROLE = 8;

        public delegate void UserStateChangedHandler(object sender, EventArgs e);

        /// <summary>
        /// Raised when the row becomes (or stops being) new or edited
        /// </summary>
        public event UserStateChangedHandler OnUserStateChange;

        private bool _isNewUser;
        private bool _isEditedUser;

        public User User { get; set; }

        /// <summary>
        /// Setting either flag always raises OnUserStateChange, even when the value stays the same.
        /// </summary>
        public bool IsNewUser
        {
            get { return _isNewUser; }
            set
            {
                _isNewUser = value;
                UserStateChanged();
            }
        }

        public bool IsEditedUser
        {
            get { return _isEditedUser; }
            set
            {
                _isEditedUser = value;
                UserStateChanged();
            }
        }

        public bool IsSelected
        {
            get { return Convert.ToBoolean(this.Cells[COLINDEX_SELECTED].Value); }
        }

        public bool IsActiveDirectoryUser
        {
            get { return Convert.ToBoolean(this.Cells[COLINDEX_ACTIVEDIRECTORY].Value); }
        }

        public string LoginName
        {
            get { return Convert.ToString(this.Cells[COLINDEX_LOGIN].Value); }
        }

        public string PasswordAction
        {
            // Password action and password are kept only in their cells. UpdateUser does not copy
            // them into User.
            get { return Convert.ToString(this.Cells[COLINDEX_PASSWORDACTION].Value); }
            set { this.Cells[COLINDEX_PASSWORDACTION].Value = value; }
        }

        public string Password
        {
            get { return Convert.ToString(this.Cells[COLINDEX_PASSWORD].Value); }
            set { this.Cells[COLINDEX_PASSWORD].Value = value; }
        }

        /// <summary>
        /// The role chosen in the roles column (the column's value is the role's id, its tag the role)
        /// </summary>
        public Role AssignedRole
        {
            get { return this.Cells[COLINDEX_ROLE].Tag as Role; }
            set
            {
                // The tag keeps the whole Role while the cell value holds only its id. A null role
                // clears both.
                this.Cells[COLINDEX_ROLE].Tag = value;
                this.Cells[COLINDEX_ROLE].Value = value != null ? (object)value.Id : null;
            }
        }

        public void Init(DataGridView grid, User user, bool selected, bool isNewUser, bool isActiveDirectoryUser,
            object passwordAction, Role role)
        {
            // CreateCells must come before any cell is written. user must not be null, as its
            // fields are read straight away.
            CreateCells(grid);
            User = user;
            this.Cells[COLINDEX_SELECTED].Value = selected;
            this.Cells[COLINDEX_ACTIVEDIRECTORY].Value = isActiveDirectoryUser;
            this.Cells[COLINDEX_LOGIN].Value = user.LoginName;
            this.Cells[COLINDEX_FORENAME].Value = user.FirstName;
            this.Cells[COLINDEX_SURNAME].Value = user.Surname;
            this.Cells[COLINDEX_PASSWORDACTION].Value = passwordAction;
            AssignedRole = role;
            // IsNewUser is set last, so OnUserStateChange is raised only once the cells hold the
            // user's values.
            IsNewUser = isNewUser;
        }

        /// <summary>
        /// Copies the row's cells into its user
        /// </summary>
        public void UpdateUser()
        {
            // User must already be set, as Init does, or this throws NullReferenceException. The
            // password cells are not copied.
            User.LoginName = LoginName;
            User.FirstName = Convert.ToString(this.Cells[COLINDEX_FORENAME].Value);
            User.Surname = Convert.ToString(this.Cells[COLINDEX_SURNAME].Value);
            User.ActiveDirectorySynchronised = IsActiveDirectoryUser;
            User.AssignedRole = ToUserRole(AssignedRole);
        }

        /// <summary>
        /// The ASMUser service's copy of a role of the ASMRole service
        /// </summary>
        public static Role1 ToUserRole(Role role)
        {
            // A null role gives null. Otherwise a new Role1 is made with the same five fields, so
            // later changes to it do not touch the Role.
            return role == null ? null : new Role1 { Id = role.Id, Identifier = role.Identifier, Name = role.Name, Description = role.Description, System = role.System };
        }

        private void UserStateChanged()
        {
            if (OnUserStateChange != null)
            {
                OnUserStateChange(this, EventArgs.Empty);
            }
        }
    }
}
