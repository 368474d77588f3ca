/*
 * Modal dialog for naming a new group or editing an existing one's name and description; Create
 * and Update both close it with DialogResult.Yes. Callers set the type name, mode, navigation
 * group and extra names before showing it, because on load Initialize reads them to build a
 * CreateGroupViewModel holding the taken names. The name box is then bound two-way to that view
 * model, and the visible button's Enabled state follows the view model's Error text, while the
 * ErrorProvider shows the message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common.ViewModel;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using System.ComponentModel.DataAnnotations;

namespace BriveTor.ASM.Applications.Controls
{
    internal partial class CreateGroupDialog : Form
    {
        #region -Properties
        public string GroupName
        {
            get { return tbGroupName.Text; }
            set { tbGroupName.Text = value; }
        }

        public string GroupDescription
        {
            get { return tbGroupDescription.Text; }
            set { tbGroupDescription.Text = value; }
        }

        private bool _createmode = true;

        /// <summary>
        /// Shows only one of the Create or Update buttons, makes it the Enter-key target and
        /// retitles the form from the current type name; for example, type "Folder" with false
        /// gives "Folder Properties". Set GroupTypeName first, because its setter resets the title
        /// to "Create ...".
        /// </summary>
        public bool CreateMode
        {
            get { return _createmode; }
            set 
            { 
                _createmode = value;
                themeButtonUpdate.Visible = !_createmode;
                themeButtonCreate.Visible = _createmode;
                AcceptButton = _createmode ? themeButtonCreate : themeButtonUpdate;
                Text = _createmode ? "Create " + _groupTypeName : _groupTypeName + " Properties";
            }
        }

        public ApplicationGroup NavigationGroup
        {
            get { return groupNavigationBar1.SelectedGroup; }
            set { groupNavigationBar1.SelectedGroup = value; }
        }

        private string _groupTypeName = "Group";

        public string GroupTypeName
        {
            get { return _groupTypeName; }
            set 
            { 
                _groupTypeName = value;
                Text = "Create " + value;
                lblGroupName.Text = value + " Name";
                lblGroupDescription.Text = value + " Description";
            }
        }

        /// <summary>
        /// Null when no navigation group is selected; otherwise that group's Id, which scopes the
        /// sibling-name lookup.
        /// </summary>
        public int? ParentGroupId
        {
            get
            {
                return NavigationGroup == null ? null : (int?)NavigationGroup.Id;
            }
        }

        /// <summary>
        /// When false, Initialize binds nothing, and only the non-empty check in
        /// tbGroupName_TextChanged controls the buttons.
        /// </summary>
        public bool CheckGroupName { get; set; }
        public List<String> AdditionalGroups { get; set; }
        public ApplicationGroupType GroupType { get; set; }
        #endregion -Properties

        public List<AttributeInfo> toUse = new List<AttributeInfo>();
        private List<AttributeInfo> _selected = new List<AttributeInfo>();
        private List<AttributeInfo> attributes = new List<AttributeInfo>();

        #region -Constructor
        public CreateGroupDialog()
        {
            CheckGroupName = true; 
            InitializeComponent();
        }
        #endregion -Constructor

        #region -Protected Methods
        protected override void OnLoad(EventArgs e)
        {
            Initialize();
            base.OnLoad(e);
        }
        #endregion - Protected Methods

        #region -Private Methods
        private void Initialize()
        {
            if (CheckGroupName)
            {
                // get current group viewmodel and bind it
                CreateGroupViewModel groupvm = new CreateGroupViewModel() { GroupName = GroupName, GroupType = _groupTypeName };
                // Caller-supplied AdditionalGroups are appended so those names also count as
                // taken.
                List<string> groupnames = GetExistingGroupNames();
                if (AdditionalGroups != null)
                    groupnames.AddRange(AdditionalGroups);
                groupvm.ExistingGroupNames = groupnames;
                bindingSource.DataSource = groupvm;

                errorProvider.DataSource = bindingSource;

                // OnPropertyChanged pushes every keystroke to the view model, so validation and
                // the button state update while typing.
                tbGroupName.DataBindings.Add("Text", bindingSource, "GroupName", true, DataSourceUpdateMode.OnPropertyChanged);
                // The view model's Error text drives the button: StringToBoolean turns an empty
                // message into true, so the button is enabled only when there is no error. Only
                // the button for the current mode is bound, so set CreateMode before load.
                Binding binding = new Binding("Enabled", bindingSource, "Error");
                binding.Format += new ConvertEventHandler(StringToBoolean);
                if (CreateMode)
                    themeButtonCreate.DataBindings.Add(binding);
                else
                    themeButtonUpdate.DataBindings.Add(binding);
            }
        }

        void StringToBoolean(object sender, ConvertEventArgs args)
        {
            args.Value = string.IsNullOrEmpty(args.Value.ToString());
        }
        private List<string> GetExistingGroupNames()
        {
            // get all child groups and extract their names
            List<string> existingGroupNames = BriveTor.ASM.Facades.ApplicationFacade.GetAllChildGroups(GroupType, ParentGroupId).Select(g => g.Name).ToList();
            // Removes the dialog's own current name, ignoring case, so an edited group does not
            // clash with itself: siblings ["Sales","HR"] with GroupName "sales" yield ["HR"].
            if (!string.IsNullOrEmpty(GroupName) && existingGroupNames.Contains(GroupName, StringComparer.OrdinalIgnoreCase))
                return existingGroupNames.Where(n => !n.Equals(GroupName, StringComparison.OrdinalIgnoreCase)).ToList();
            return existingGroupNames;
        }


        private void themeButtonCreate_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void themeButtonUpdate_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void tbGroupName_TextChanged(object sender, EventArgs e)
        {
            // Enables both buttons whenever the box holds any text, in either mode.
            themeButtonCreate.Enabled = themeButtonUpdate.Enabled = !string.IsNullOrEmpty(tbGroupName.Text);
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            // Draws an etched line along the panel's top edge to separate the button strip from
            // the fields.
            ControlPaint.DrawBorder3D(e.Graphics, panel1.ClientRectangle, Border3DStyle.Etched, Border3DSide.Top);
        }
        #endregion -Private Methods
    }
}
