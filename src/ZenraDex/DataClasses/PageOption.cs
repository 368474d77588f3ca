namespace ZenraDex.DataClasses
{
    using BriveTor.ASM.Common;

    /// <summary>
    /// The option chosen on a page of choice, kept under the page's name so that the page
    /// shows it again when the user comes back to it.
    /// </summary>
    public sealed class PageOption
    {
        /// <summary>
        /// Holds the wizard option chosen on the named page.
        /// </summary>
        private string _pageName;
        private CONFIG_WIZARD_OPTION _option;

        /// <summary>
        /// The page's name is the key for the option stored here, so the same page finds its own
        /// choice again.
        /// </summary>
        public string PageName
        {
            get { return this._pageName; }
            set { this._pageName = value; }
        }

        public CONFIG_WIZARD_OPTION Option
        {
            get { return this._option; }
            set { this._option = value; }
        }
    }
}
