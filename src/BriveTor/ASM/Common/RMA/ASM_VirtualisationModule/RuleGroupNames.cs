namespace BriveTor.ASM.Common.RMA.ASM_VirtualisationModule
{
    /// <summary>
    /// Defines the unique rule Group Ids for the Virtualisation ASM Ruleset
    /// </summary>
    public class RuleGroupNames
    {
        // Module group names (unique)
        public const string VCMN = "VCMN";
        /// <summary>
        /// Every value equals its constant name. Keep new values distinct, since the summary
        /// requires unique group ids.
        /// </summary>
        public const string VMHL = "VMHL";
        public const string VPLGN = "VPLGN";
        public const string VOS = "VOS";
        public const string VINTLNK = "VINTLNK";
        public const string VRUNTIM = "VRUNTIM";
        public const string VLIMIT = "VLIMIT";
        public const string VDCOM = "VDCOM";
        public const string VSISSUE = "VSISSUE";
        public const string VDSC = "VDSC";
    }
}
