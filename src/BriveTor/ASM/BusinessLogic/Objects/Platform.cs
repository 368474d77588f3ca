using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    /// <summary>
    /// Each value reads false, DateTime.MinValue or null until set, so an unset
    /// SubscriptionAdvantageDate is MinValue and a missing PlatinumEntitlements array is null
    /// rather than empty.
    /// </summary>
    [Serializable]
    public class Platform
    {
        /// <summary>
        /// Indicates that the user's license is a trial license.
        /// </summary>
        public bool TrialLicense { get; set; }

        /// <summary>
        /// Indicates that the user has an Enterprise license.
        /// </summary>
        public bool EnterpriseLicensed { get; set; }

        /// <summary>
        /// Indicates the end date of Subscription Advantage.
        /// </summary>
        public DateTime SubscriptionAdvantageDate { get; set; }

        /// <summary>
        /// Platinum-only entitlement features that this user has access to. Valid values are:
        ///    Applications (always included)
        ///    Profiles (always included in private cloud)
        ///    ApplicationGroups (always included in private cloud)
        ///    Methods
        ///    Technologies
        ///    Collections
        ///    AdHoc
        ///    Sources
        ///    Migration Get Ready
        /// </summary>
        public String[] PlatinumEntitlements { get; set; }
    }
}
