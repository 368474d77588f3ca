namespace BriveTor.ASM.Applications
{
    /// <summary>
    /// Whether a group's node in the group tree was expanded, kept across the tree's reloads
    /// </summary>
    internal class ExpandedState
    {
        /// <summary>
        /// The fields are mutable; GroupForm updates expanded in place when a group's state is
        /// remembered again.
        /// </summary>
        public int groupid;
        public bool expanded;

        public ExpandedState(int groupid, bool expanded)
        {
            this.groupid = groupid;
            this.expanded = expanded;
        }
    }
}
