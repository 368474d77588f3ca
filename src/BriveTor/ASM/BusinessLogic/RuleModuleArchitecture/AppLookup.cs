namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture
{
    using System.Collections.Generic;
    using BriveTor.ASM.Common.BusinessLogic;
    using BriveTor.ASM.DataLayer.EntityLayer;

    /// <summary>
    /// A smaller cache of app ids looked by the Sticky for faster retrivel
    /// </summary>
    public class AppLookup : SortedDictionary<int, asm_application>
    {
        /// <summary>
        /// A missing key returns null instead of throwing. This applies only through an
        /// AppLookup-typed reference; the base indexer still throws.
        /// </summary>
        public new asm_application this[int key]
        {
            get
            {
                if (!this.ContainsKey(key))
                {
                    return null;
                }

                return base[key];
            }
        }

        #region CTORs
        /// <summary>
        /// Initializes a new instance of the <see cref="AppLookup"/> class.
        /// </summary>
        public AppLookup()
        {
        }
        #endregion
    }
}
