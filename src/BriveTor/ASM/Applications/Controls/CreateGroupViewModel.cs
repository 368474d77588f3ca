/*
 * View model over CreateGroupModel that adds a duplicate-name rule to the model's validation of
 * GroupName. It compares against a list the dialog supplies before binding.
 */
using BriveTor.ASM.Common.ViewModel;
using BriveTor.ASM.Common.WebServices;
using System.Collections.Generic;

namespace BriveTor.ASM.Applications.Controls
{
    internal class CreateGroupViewModel : ViewModelBase<CreateGroupModel>
    {
        List<string> existingGroupNames;
        public List<string> ExistingGroupNames
        {
            // A null value becomes an empty list, so no name is treated as taken.
            set { existingGroupNames = value ?? new List<string>(); }
        }

        public CreateGroupViewModel()
        {
            _model.AddValidationRule("GroupName", GroupWithSameNameExists);
        }

        public string GroupType
        {
            get { return _model.GroupType; }
            set
            {
                if (_model.GroupType != value)
                {
                    _model.GroupType = value;
                    OnPropertyChanged("GroupType");
                }
            }
        }

        public string GroupName
        {
            get { return _model.GroupName; }
            set
            {
                if (_model.GroupName != value)
                {
                    _model.GroupName = value;
                    OnPropertyChanged("GroupName");
                }
            }
        }

        /// <summary>
        /// Validation callback: returns an empty string when the name is valid, otherwise a message
        /// quoting the stored name. Names match after trimming and ignoring case, so " Sales"
        /// clashes with "sales".
        /// </summary>
        private string GroupWithSameNameExists(object instance, string memberName)
        {
            foreach (string name in existingGroupNames)
            {
                if (string.Equals(name.Trim(), GroupName.Trim(), System.StringComparison.InvariantCultureIgnoreCase))
                    return "You already have a " + GroupType + " named '" + name + "'. Please use a different name.";
            }
            return string.Empty;
        }
    }
}
