/*
 * Pairs a wizard page with an optional wizard step and gives the pair value equality keyed on the
 * page's Name and the step, so two pairs built from different page objects with the same name and
 * step compare equal and hash alike.
 */
using System;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework.Classes;

namespace ZenraDex.Classes
{
    class ConfigWizardOptionPage : IEquatable<ConfigWizardOptionPage>
    {
        public WizardPageBase Page { get; private set; }
        public CONFIG_WIZARD_OPTION? Option { get; private set; }

        public ConfigWizardOptionPage(WizardPageBase page, CONFIG_WIZARD_OPTION? option)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }
            Page = page;
            Option = option;
        }

        public bool Equals(ConfigWizardOptionPage other)
        {
            if (other == null)
            {
                return false;
            }

            if ((Page.Name == other.Page.Name) && (Option == other.Option))
            {
                return true;
            }

            return false;
        }

        public override bool Equals(object obj)
        {
            ConfigWizardOptionPage other = obj as ConfigWizardOptionPage;
            if (other == null) {
                return false;
            }

            return Equals(other);
        }

        /// <summary>
        /// Combines the same two fields Equals compares; a null Option hashes to 0, and overflow in
        /// the multiply wraps in the default unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 31 + Page.Name.GetHashCode();
            hash = hash * 31 + Option.GetHashCode();

            return hash;
        }
    }
}
