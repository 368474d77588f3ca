namespace BriveTor.ASM.Applications
{
    /// <summary>
    /// Whether a node of the group tree was checked, kept across the tree's reloads
    /// </summary>
    internal class NodeCheckedState
    {
        /// <summary>
        /// Public and mutable, so a stored state can be updated in place.
        /// </summary>
        public bool nodechecked;

        public NodeCheckedState(bool nodechecked)
        {
            this.nodechecked = nodechecked;
        }
    }
}
