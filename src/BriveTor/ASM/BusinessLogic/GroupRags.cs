namespace BriveTor.ASM.BusinessLogic
{
    /// <summary>
    /// DTO class use to hold group's ID, Rags data and a reference of the the group's name.
    /// </summary>
    public class GroupRags
    {
        public string GroupId { get; set; }

        public Rags Rags { get; set; }

        public string GroupDescription { get; set; }

        public string GroupName { get; set; }

        public int tPortfolio { get; set; }

        /// <summary>
        /// Every member starts non-null, with Rags holding seven zero counts, so callers can read
        /// values without null checks.
        /// </summary>
        public GroupRags()
        {
            this.GroupId = string.Empty;
            this.Rags = new Rags();
            this.GroupDescription = string.Empty;
            this.GroupName = string.Empty;
            this.tPortfolio = 0;
        }
    }
}
