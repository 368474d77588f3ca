using BriveTor.ASM.Common.WebServices;
namespace BriveTor.ASM.Applications
{
    /// <summary>
    /// The tree of suites (groups of applications installed together) of the Suites view
    /// </summary>
    internal class SuiteGroupView : BaseCollectionControl
    {
        /// <summary>
        /// Fixes the collection type to Suite, so this tree lists suites only.
        /// </summary>
        public SuiteGroupView()
            : base(ApplicationGroupType.Suite) {
        }
    }
}
