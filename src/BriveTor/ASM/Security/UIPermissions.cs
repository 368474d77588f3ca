/*
 * Decides which UI controls and grid columns to show, using XML rules from the application
 * resources and the facilities granted to the user's role. Each rule names a control by context
 * type, control type and instance name, and lists facility sets. The rule's control is visible if
 * any one of its sets matches: an "all" set needs every listed facility, an "any" set needs at
 * least one. The PermissionHelper singleton builds its name-to-visibility map once in its
 * constructor. It reads the role's facilities first, then deserializes the rules and evaluates
 * each against those facilities. After that, ControlShowPermission and CanShowControl only look
 * names up in the map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using BriveTor.ASM.Profiles;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.Security
{
    /// <summary>
    /// Root object deserialized from the UIPermissions resource; its list holds one rule per
    /// control.
    /// </summary>
    public class UIPermissions
    {
        private List<UIPermission> _permissions;

        public List<UIPermission> UIControlsPermissions
        {
            get
            {
                return _permissions;
            }
            set
            {
                _permissions = value;
            }
        }

        public UIPermissions()
        {
            UIControlsPermissions = new List<UIPermission>();
        }
    }

    /// <summary>
    /// One visibility rule. Its three names join into the lookup key, and its facility sets decide
    /// the rule's result.
    /// </summary>
    [Serializable]
    public class UIPermission
    {
        private String _controlTypeFullName;
        private String _controlInstanceName;
        private String _contextFullName;
        private List<FacilitySet> _facilitySets;


        public String ControlTypeFullName
        {
            get
            {
                return _controlTypeFullName;
            }
            set
            {
                _controlTypeFullName = value;
            }
        }

        public String ControlInstanceName
        {
            get
            {
                return _controlInstanceName;
            }
            set
            {
                _controlInstanceName = value;
            }
        }

        public String ContextFullName
        {
            get
            {
                return _contextFullName;
            }
            set
            {
                _contextFullName = value;
            }
        }


        /// <summary>
        /// The rule grants visibility when any of these sets matches; an empty list leaves the
        /// control hidden.
        /// </summary>
        [XmlArrayItem(typeof(FacilitySet))]
        public List<FacilitySet> Facilities
        {
            get
            {
                return _facilitySets;
            }
            set
            {
                _facilitySets = value;
            }
        }

        public UIPermission()
        {
            this.ContextFullName = String.Empty;
            this.ControlInstanceName = String.Empty;
            this.ControlTypeFullName = String.Empty;
            this.Facilities = new List<FacilitySet>();
        }
    }
    /// <summary>
    /// A group of facility names, together with whether the user needs all of them or any of them.
    /// </summary>
    public class FacilitySet
    {

        /// <summary>
        /// Unspecified is the default. A set whose XML omits the required-by-user attribute
        /// therefore never matches.
        /// </summary>
        private LogicalOpEnum _logicalOperator = LogicalOpEnum.Unspecified;
        private List<String> _facilities;

        
        [XmlAttribute(AttributeName="required-by-user")]
        public LogicalOpEnum LogicalOperator
        {
            get
            {
                return _logicalOperator;
            }
            set
            {
                _logicalOperator = value;
            }
        }

        /// <summary>
        /// Each name is written as its own FacilityName element, with no wrapping list element.
        /// </summary>
        [XmlElement(ElementName = "FacilityName")]
        public List<String> Facilities
        {
            get
            {
                return _facilities;
            }
            set
            {
                _facilities = value;
            }
        }

        public FacilitySet()
        {
            Facilities = new List<string>();
        }

        /// <summary>
        /// Only And and Or map to the XML values "all" and "any"; MatchFacilities treats
        /// Unspecified as no match.
        /// </summary>
        public enum LogicalOpEnum
        {
            [XmlEnum(Name = "all")]
            And,
            [XmlEnum(Name = "any")]
            Or,
            Unspecified
        }

    }

    internal class PermissionHelper
    {
        /// <summary>
        /// Volatile together with the second null check inside the lock makes sure the constructor
        /// runs once, even when several threads ask for the instance at the same moment.
        /// </summary>
        private static volatile PermissionHelper _instance = null;
        private static Object _synch = new Object();

        public static PermissionHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_synch)
                    {
                        if (_instance == null)
                            _instance = new PermissionHelper();                
                    }
                }
                return _instance;
            }
        }

        private UIPermissions _uiPermissions;
        private UIPermissions UIPermissions
        {
            get
            {
                return _uiPermissions;
            }
            set
            {
                _uiPermissions = value;
            }
        }

        private List<Facility> _facilities;
        private List<Facility> UserFacilities
        {
            get
            {
                return _facilities;
            }
            set
            {
                _facilities = value;
            }
        }

        /// <summary>
        /// Maps each rule's key to its visibility. It is computed once at construction, so facility
        /// changes made later are not reflected.
        /// </summary>
        public IDictionary<String, bool> ControlsVisibility { get; set; }

        /// <summary>
        /// The role's facilities must be loaded before InitialiseControlsVisibility runs, because
        /// every rule is evaluated against them.
        /// </summary>
        private PermissionHelper()
        {
            XmlSerializer Deserializer = new XmlSerializer(typeof(UIPermissions));
            Facility[] facilities = RoleFacade.GetRoleFacilities(UserProfile.Instance.UserInfo.AssignedRole.Id);
            // A null result becomes an empty list, so the evaluation loop still runs and every
            // rule comes out hidden.
            UserFacilities = (facilities != null) ? new List<Facility>(facilities) : new List<Facility>();
            
            try
            {
                using (TextReader reader = new StringReader(Properties.Resources.UIPermissions))
                {
                    UIPermissions = (UIPermissions)Deserializer.Deserialize(reader);
                }
            }
            catch (System.IO.IOException ioe)
            {
                Logger.Exception("I was unable to read the xml file containing control permissions.", ioe);
            }
            catch (Exception ex)
            {
                Logger.Exception("I was unable deserialize control permissions.", ex);
            }
            
            this.InitialiseControlsVisibility(UIPermissions.UIControlsPermissions);
        }

        private void InitialiseControlsVisibility(List<UIPermission> ctrlsPermissions)
        {
            // A rule that repeats an earlier key makes Add throw, because dictionary keys must be
            // unique.
            ControlsVisibility = new Dictionary<string, bool>();
            if (ControlsVisibility != null && ctrlsPermissions != null && ctrlsPermissions.Count > 0)
            {
                foreach (UIPermission ctrlPermission in ctrlsPermissions)
                {
                    ControlsVisibility.Add(GetName(ctrlPermission), GetVisibility(ctrlPermission.Facilities));
                }
            }
        }

        /// <summary>
        /// Has the EventHandler signature, so it can be attached to an event of a control or
        /// column. It sets Visible from the map, and any other sender type is only logged.
        /// </summary>
        public void ControlShowPermission(object sender, EventArgs arg)
        {
            if (sender is Control)
            {
                Control ctrl = (Control)sender;
                ctrl.Visible = GetPermission(ctrl);
            }
            else if (sender is DataGridViewColumn)
            {
                DataGridViewColumn column = (DataGridViewColumn)sender;
                column.Visible = GetPermission(column);
            }
            else
                Logger.Warning("PermissionHelper.ControlShowPermission() does not support the type of param sender", sender);
        }

        /// <summary>
        /// A null or empty set list gives false, so a rule without facilities keeps its control
        /// hidden.
        /// </summary>
        private bool GetVisibility(List<FacilitySet> facilitiesSets)
        {
            if (facilitiesSets != null && facilitiesSets.Count > 0)
            {
                if (facilitiesSets.Any(facilitySet => MatchFacilities(facilitySet.Facilities, this.UserFacilities, facilitySet.LogicalOperator)))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// For example, if the user holds only "A", the set {A, B} matches under Or, since one
        /// member is enough. Under And it fails, since B is missing. An empty And set returns true,
        /// while an empty Or set returns false.
        /// </summary>
        private bool MatchFacilities(List<String> ctrlFacilities, List<Facility> usrFacilities, FacilitySet.LogicalOpEnum logicalOperator)
        {
            switch (logicalOperator)
            {
                case FacilitySet.LogicalOpEnum.Or:
                    foreach (String facility in ctrlFacilities)
                        if (ContainsFacility(usrFacilities, facility))
                            return true;
                    break;
                case FacilitySet.LogicalOpEnum.And:
                    foreach (String facility in ctrlFacilities)
                        if (!ContainsFacility(usrFacilities, facility))
                            return false;
                    return true;
                // An Unspecified operator ends up at the final return false.
                default:        // just default to false if the logical operator was not defined.
                    break;
            }

            return false;
        }

        private bool ContainsFacility(List<Facility> facilities, String facilityName)
        {
            foreach (Facility facility in facilities)
            {
                // Uses an exact, case-sensitive string comparison against each facility's Name.
                if (facilityName.Equals(facility.Name))
                    return true;
            }
            return false;
        }

        bool GetPermission(Control ctrl)
        {
            // Looks the key up by the control's Name alone. A name that is not in the map leaves
            // the control hidden.
            return (ControlsVisibility.Keys.Contains(ctrl.Name)) ? ControlsVisibility[ctrl.Name] : false;
        }

        /// <summary>
        /// The three parts are formatted with Type.ToString rather than FullName, which the public
        /// GetName uses. A missing key gives false.
        /// </summary>
        public bool CanShowControl(Type nspace, Type controltype, string ctrlname)
        {
            string key = string.Format("{0}.{1}.{2}", nspace.ToString(), controltype.ToString(), ctrlname);
            String str = ControlsVisibility.Keys.FirstOrDefault<string>(o => o == key);
            if (str == null)
                return false;
            return ControlsVisibility[key];
        }

        bool GetPermission(DataGridViewColumn ctrl)
        {
            return (ControlsVisibility.Keys.Contains(ctrl.Name)) ? ControlsVisibility[ctrl.Name] : false;
        }

        private String GetName(UIPermission permission)
        {
            // Joins the three parts with dots. For example, context "App.Main", type
            // "System.Windows.Forms.Button" and instance "ok" give
            // "App.Main.System.Windows.Forms.Button.ok".
            return permission.ContextFullName + "." + permission.ControlTypeFullName + "." + permission.ControlInstanceName;
        }

        /// <summary>
        /// Null arguments become empty strings. For example, (null, typeof(Button), "ok") gives
        /// ".System.Windows.Forms.Button.ok".
        /// </summary>
        public String GetName(Type relevantParentType, Type ctrlToValidateType, String ctrlInstanceName)
        {
            return String.Format("{0}.{1}.{2}",
                                    relevantParentType != null ? relevantParentType.FullName : String.Empty,
                                    ctrlToValidateType != null ? ctrlToValidateType.FullName : String.Empty,
                                    ctrlInstanceName != null ? ctrlInstanceName : String.Empty);
        }
    }
}
