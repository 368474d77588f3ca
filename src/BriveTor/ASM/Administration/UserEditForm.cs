using System;
using System.Linq;
using BriveTor.ASM.Common.WebServices;
using System.Windows.Forms;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Administration
{
    /// <summary>
    /// Class that represents add user / edit user dialog box
    /// </summary>
    public partial class UserEditForm : Form
    {
        /// <summary>
        /// Parent form for this instance
        /// </summary>
        private readonly UserManagementForm _parent;
        /// <summary>
        /// User for editing
        /// </summary>
        private readonly User _user;

        /// <summary>
        /// Default constructor is not supposed to be used
        /// </summary>
        private UserEditForm()
        {
            // Leaves _user null, so only the public constructor gives a working dialog.
            InitializeComponent();
        }

        /// <summary>
        /// Parametrized instance constructor
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="user"></param>
        public UserEditForm(UserManagementForm parent, User user)
        {
            InitializeComponent();
            _parent = parent;
            _user = user;
        }

        /// <summary>
        /// Save button click event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bSave_Click(object sender, EventArgs e)
        {
            // ShowDialog then returns OK, and the caller reads User afterwards.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Gets user represented by this form instance
        /// </summary>
        public User User
        {
            // Each read writes the text boxes into the User passed to the constructor and returns
            // that same object.
            get
            {

                _user.Initials = tbInitials.Text;
                _user.DisplayName = tbDisplayName.Text;
                _user.WorkPhone = tbOfficeTelephone.Text;
                _user.Description = tbDescription.Text;
                _user.Office = tbOffice.Text;
                _user.Email = tbEmail.Text;
                _user.POBox = tbPOBox.Text;
                _user.Street = tbAddressLines.Text;
                _user.City = tbTown.Text;
                _user.Zip = tbPostcode.Text;
                _user.State = tbState.Text;
                // With nothing selected (-1) the country is left unchanged. Index 0 is the blank
                // item added by InitCountries and clears the country.
                if (cbCountries.SelectedIndex >= 0)
                {
                    _user.CountryId = cbCountries.SelectedIndex > 0 ? (int?)cbCountries.SelectedValue : null;
                }
                _user.HomePhone = tbHomePhone.Text;
                _user.PagerNumber = tbPager.Text;
                _user.MobileNumber = tbMobile.Text;
                _user.FaxNumber = tbFax.Text;
                _user.IPPhone = tbIPPhone.Text;
                _user.Title = tbUserTitle.Text;
                _user.Department = tbDepartment.Text;
                _user.Company = tbCompany.Text;
                _user.Manager = tbManager.Text;

                return _user;
            }
        }

        /// <summary>
        /// Initializes countries combo-box
        /// </summary>
        private void InitCountries()
        {
            // Inserts a blank item with Id -1 at index 0; Load maps a null country to it.
            var items = UserFacade.GetAllCountries().ToList();

            // add empty item in front
            items.Insert(0, new Country() {Id = -1, Name = ""});
            cbCountries.DataSource = items;
            cbCountries.ValueMember = "Id";
            cbCountries.DisplayMember = "Name";
        }

        /// <summary>
        /// Form load event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserEditForm_Load(object sender, EventArgs e)
        {
            // The combo must be filled before SelectedValue is set below, or no item could match.
            InitCountries();

            tbInitials.Text = _user.Initials;
            tbDisplayName.Text = _user.DisplayName;
            tbOfficeTelephone.Text = _user.WorkPhone;
            tbDescription.Text = _user.Description;
            tbOffice.Text = _user.Office;
            tbEmail.Text = _user.Email;
            tbPOBox.Text = _user.POBox;
            tbAddressLines.Text = _user.Street;
            tbTown.Text = _user.City;
            tbPostcode.Text = _user.Zip;
            tbState.Text = _user.State;
            // A null country selects the blank -1 item.
            cbCountries.SelectedValue = _user.CountryId ?? -1;
            tbHomePhone.Text = _user.HomePhone;
            tbPager.Text = _user.PagerNumber;
            tbMobile.Text = _user.MobileNumber;
            tbFax.Text = _user.FaxNumber;
            tbIPPhone.Text = _user.IPPhone;
            tbUserTitle.Text = _user.Title;
            tbDepartment.Text = _user.Department;
            tbCompany.Text = _user.Company;
            tbManager.Text = _user.Manager;
        }
    }
}
