/*
 * A modal dialog that asks where a selection should go: into an existing middleware group picked
 * from a combo box, or into a new group whose name is typed in. The caller must set
 * AvailableMiddlewareGroups before the form loads, since Load reads its Count. The caller may also
 * set NewMiddlewareGroup to show and prefill the new-group controls. After closing, OK comes with
 * SelectedMiddlewareGroup taken from the combo box, and Yes comes with a NewMiddlewareGroup name
 * not already in the list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Common.Properties;
using BriveTor.ASM.Common.WebServices;
using ApplicationGroup = BriveTor.ASM.Common.WebServices.ApplicationGroup;
using Size = System.Drawing.Size;

namespace BriveTor.ASM.Applications.Controls
{
    public partial class AddApplicationtoMiddlewareAcknowledgeDialog : Form
    {
        private ApplicationGroup _selectedGroup;
        private string _newMiddlewareGroup = "";
        private List<ApplicationGroup> _middlewareGroups;
        /// <summary>
        /// Overwritten in the constructor; the NewMiddlewareGroup setter positions controls
        /// relative to it.
        /// </summary>
        private int _baseYLocation = 50;
        private Size _size = new Size();

        public AddApplicationtoMiddlewareAcknowledgeDialog()
        {
            InitializeComponent();
            // With label1 at Y 54 from the designer, this gives 49.
            _baseYLocation = label1.Location.Y-5;
        }

        public List<ApplicationGroup> AvailableMiddlewareGroups
        {
            set { _middlewareGroups = value; }
        }

        public ApplicationGroup SelectedMiddlewareGroup
        {
            get { return _selectedGroup; }
        }

        /// <summary>
        /// An empty or null value hides the new-group controls and moves label1 up to Y 34 and the
        /// combo box to Y 32. A non-empty value shows the controls, copies the text into the box
        /// and restores Y 54 and Y 51, the designer positions.
        /// </summary>
        public string NewMiddlewareGroup
        {
            get { return _newMiddlewareGroup; }
            set
            {
                _newMiddlewareGroup = value;
                if (string.IsNullOrEmpty(_newMiddlewareGroup))
                {
                    themeButtonNewGroup.Visible = false;
                    lblAction.Visible = false;
                    tbNewMiddlewareGroup.Visible = false;
                    lbOr.Visible = false;
                    label1.Location = new Point(label1.Location.X, _baseYLocation - 15);
                    cbMiddleWareComponent.Location = new Point(cbMiddleWareComponent.Location.X, _baseYLocation - 17);
                    return;
                }

                lblAction.Visible = true;
                tbNewMiddlewareGroup.Visible = true;
                themeButtonNewGroup.Visible = true;
                lbOr.Visible = true;
                tbNewMiddlewareGroup.Text = _newMiddlewareGroup;
                label1.Location = new Point(label1.Location.X, _baseYLocation + 5);
                cbMiddleWareComponent.Location = new Point(cbMiddleWareComponent.Location.X, _baseYLocation + 2);
            }
        }

        /// <summary>
        /// Load selects the first group whenever the list is non-empty, so the existing-group
        /// branch is the usual one. The new-name branch runs only when the combo box has no
        /// selection.
        /// </summary>
        private void themeButtonAdd_Click(object sender, EventArgs e)
        {
            if (cbMiddleWareComponent.SelectedItem != null)
            {
                string selectedText = cbMiddleWareComponent.SelectedItem.ToString();
                foreach (ApplicationGroup group in _middlewareGroups)
                {
                    // String.Compare here is case-sensitive, so "Web" and "web" are different
                    // names. If no name matches, _selectedGroup keeps its earlier value.
                    if (String.Compare(group.Name, selectedText) == 0)
                    {
                        _selectedGroup = group;
                        break;
                    }
                }
            }
            else
            {
                _selectedGroup = null;
                _newMiddlewareGroup = tbNewMiddlewareGroup.Text;
                bool existingGroup = false;
                foreach (ApplicationGroup group in _middlewareGroups)
                {
                    if (String.Compare(group.Name, _newMiddlewareGroup) == 0)
                    {
                        existingGroup = true;
                        break;
                    }
                }
                if (!existingGroup)
                {
                    // Replaces the OK result the button set before this handler ran, so the caller
                    // can tell a new name from an existing group.
                    DialogResult = DialogResult.Yes;
                }
                else
                {
                    MessageBox.Show("Change group name", "Duplicate Group exists", MessageBoxButtons.OK);
                    // None keeps the modal dialog open so the user can change the name.
                    DialogResult = DialogResult.None;
                    return;
                }
               
            }
            Close();
        }

        private void themeButtonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void AddApplicationtoMiddlewareAcknowledgeDialog_Load(object sender, EventArgs e)
        {
            pnlMiddlware.Visible = true;
            
            cbDependancyGroup.SelectedIndex = 0;
            Size size = Size;

            // An empty list leaves the combo box without items, so SelectedItem stays null and
            // Save takes the new-name path.
            if (_middlewareGroups.Count > 0)
            {
                foreach (ApplicationGroup group in _middlewareGroups)
                {
                    cbMiddleWareComponent.Items.Add(group.Name);
                }
                cbMiddleWareComponent.SelectedIndex = 0;
            }
            cbMiddleWareComponent.Visible = true;
            label1.Visible = true;
            pnlMiddlware.Visible = true;
            // The height is fixed at 183 whatever the number of groups.
            size.Height = 183;
            Size = size;
        }

        private void themeButtonNewGroup_Click(object sender, EventArgs e)
        {
            _selectedGroup = null;
            _newMiddlewareGroup = tbNewMiddlewareGroup.Text;
            bool existingGroup = false;
            foreach (ApplicationGroup group in _middlewareGroups)
            {
                if (String.Compare(group.Name, _newMiddlewareGroup) == 0)
                {
                    existingGroup = true;
                    break;
                }
            }
            if (!existingGroup)
            {
                // Setting a result on a modal form closes it, so this button needs no Close call.
                // On a duplicate only the message appears and the dialog stays open.
                DialogResult = DialogResult.Yes;
            }
            else
            {
                MessageBox.Show("Change group name", "Duplicate Group exists", MessageBoxButtons.OK);
            }
        } 

        private void cbDependancyGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbDependancyGroup.SelectedIndex == 1)
            {
                pnlMiddlware.Visible = true;
                _size = Size;   
                Size =  new System.Drawing.Size(560, 183);    
            }
        }


    }
}
