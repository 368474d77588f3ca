/*
 * Stores three enum-valued view settings as enum names in the inherited Preferences map, and
 * reserves four more keys for view toggles. Each enum getter writes a default name when its entry
 * is missing, null or empty, then parses the stored name back into the enum. Each setter writes
 * the name. Because the constructor registers all seven keys as null, a fresh instance reads
 * WIZARD_MODE, ViewAllModules and ViewAllUsers on first access.
 */
using System;

namespace BriveTor.ASM.Profiles
{
	internal class UserPreferences : BaseProfile
	{
		public enum DisplayMode { WIZARD_MODE, ADVANCED_MODE };
		internal static readonly string CFGKEY_CURRENTDISPLAYMODE = "BriveTor.ASM.Profiles.UserPreferences.CurrentImportDisplayMode";
		public DisplayMode CurrentImportDisplayMode
		{
			get
			{
				// Missing, null and empty all count as unset. The default is written back, so a
				// plain read also stores WIZARD_MODE in Preferences.
				if (!Preferences.ContainsKey(CFGKEY_CURRENTDISPLAYMODE)
					|| Preferences[CFGKEY_CURRENTDISPLAYMODE] == null
					|| Preferences[CFGKEY_CURRENTDISPLAYMODE] == String.Empty)
				{
					Preferences[CFGKEY_CURRENTDISPLAYMODE] = Enum.GetName(typeof(DisplayMode), DisplayMode.WIZARD_MODE);
				}

				// Enum.Parse matches names case-sensitively, so a stored "wizard_mode" throws. It
				// also accepts numeric strings, so a stored "1" reads as ADVANCED_MODE.
				return (DisplayMode)Enum.Parse(typeof(DisplayMode), Preferences[CFGKEY_CURRENTDISPLAYMODE]);
			}

			set
			{
				// Enum.GetName returns null for a value outside the enum, such as (DisplayMode)5.
				// That null is stored, and the next read resets it to WIZARD_MODE.
				Preferences[CFGKEY_CURRENTDISPLAYMODE] = Enum.GetName(typeof(DisplayMode), value);
			}
		}

        public enum ModulesViewFilter { ViewAllModules, ViewPurchasedEnabled, ViewPurchasedDisabled, ViewNotPurchased };
		internal static readonly string CFGKEY_MODULESVIEWFILTER = "BriveTor.ASM.Profiles.UserPreferences.ModulesViewFilter";
		public ModulesViewFilter CurrentModulesViewFilter
		{
			get
			{
				if (!Preferences.ContainsKey(CFGKEY_MODULESVIEWFILTER)
					|| Preferences[CFGKEY_MODULESVIEWFILTER] == null
					|| Preferences[CFGKEY_MODULESVIEWFILTER] == String.Empty)
				{
					Preferences[CFGKEY_MODULESVIEWFILTER] = Enum.GetName(typeof(ModulesViewFilter), ModulesViewFilter.ViewAllModules);
				}

				// As with the display mode, a name not declared in ModulesViewFilter makes
				// Enum.Parse throw instead of falling back to ViewAllModules.
				return (ModulesViewFilter)Enum.Parse(typeof(ModulesViewFilter), Preferences[CFGKEY_MODULESVIEWFILTER]);
			}

			set
			{
				Preferences[CFGKEY_MODULESVIEWFILTER] = Enum.GetName(typeof(ModulesViewFilter), value);
			}
		}

        public enum UsersViewFilter { ViewAllUsers, ViewActiveDirectoryUsers, ViewNonActiveDirectoryUsers };
        internal static readonly string CFGKEY_USERSVIEWFILTER = "BriveTor.ASM.Profiles.UserPreferences.UsersViewFilter";
        public UsersViewFilter CurrentUsersViewFilter
        {
            get
            {
                if (!Preferences.ContainsKey(CFGKEY_USERSVIEWFILTER)
                    || Preferences[CFGKEY_USERSVIEWFILTER] == null
                    || Preferences[CFGKEY_USERSVIEWFILTER] == String.Empty)
                {
                    Preferences[CFGKEY_USERSVIEWFILTER] = Enum.GetName(typeof(UsersViewFilter), UsersViewFilter.ViewAllUsers);
                }

                // Only empty or null entries get the ViewAllUsers default. Any other text must
                // name a UsersViewFilter member or parse as a number.
                return (UsersViewFilter)Enum.Parse(typeof(UsersViewFilter), Preferences[CFGKEY_USERSVIEWFILTER]);
            }

            set
            {
                Preferences[CFGKEY_USERSVIEWFILTER] = Enum.GetName(typeof(UsersViewFilter), value);
            }
        }

		/// <summary>
		/// These four keys have no typed accessor here; the constructor only registers them.
		/// </summary>
		internal static readonly string CFGKEY_VIEWINFOBAR = "BriveTor.ASM.Profiles.UserPreferences.ViewInforBar";
		internal static readonly string CFGKEY_VIEWRIBBON = "BriveTor.ASM.Profiles.UserPreferences.ViewRibbon";
		internal static readonly string CFGKEY_VIEWSIDEMENU = "BriveTor.ASM.Profiles.UserPreferences.ViewSideMenu";
		internal static readonly string CFGKEY_VIEWSTATUSBAR = "BriveTor.ASM.Profiles.UserPreferences.ViewStatusBar";

		/// <summary>
		/// Entries start as null rather than absent, so every key exists from construction, and the
		/// getters treat null as unset.
		/// </summary>
		public UserPreferences()
		{
			Preferences.Add(CFGKEY_CURRENTDISPLAYMODE, null);
			Preferences.Add(CFGKEY_MODULESVIEWFILTER, null);
			Preferences.Add(CFGKEY_USERSVIEWFILTER, null);
			Preferences.Add(CFGKEY_VIEWINFOBAR, null);
			Preferences.Add(CFGKEY_VIEWRIBBON, null);
			Preferences.Add(CFGKEY_VIEWSIDEMENU, null);
			Preferences.Add(CFGKEY_VIEWSTATUSBAR, null);
		}
	}
}
