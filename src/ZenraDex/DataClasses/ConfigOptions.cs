namespace ZenraDex.DataClasses
{
    using BriveTor.ASM.Common;

    /// <summary>
    /// What the user chose to configure: the option of the last page that offered a choice,
    /// and the context (the scenario) that the pages of choice set.
    /// </summary>
    public sealed class ConfigOptions
    {
        /// <summary>
        /// Both start as NONE. With Option still NONE, CheckConfigurationIntegrity does nothing.
        /// </summary>
        private CONFIG_WIZARD_OPTION _option = CONFIG_WIZARD_OPTION.NONE;
        private CONFIG_WIZARD_OPTION _context = CONFIG_WIZARD_OPTION.NONE;

        public CONFIG_WIZARD_OPTION Option
        {
            get { return this._option; }
            set { this._option = value; }
        }

        /// <summary>
        /// GetSummary chooses its text by Context; of Option it only checks for DB_UPGRADE_LICENSE.
        /// </summary>
        public CONFIG_WIZARD_OPTION Context
        {
            get { return this._context; }
            set { this._context = value; }
        }
    }
}
