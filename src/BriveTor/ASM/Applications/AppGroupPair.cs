/*
 * Holds one group identifier paired with one application identifier, with no validation.
 */
namespace BriveTor.ASM.Applications
{
    public class AppGroupPair
    {
        public int GroupId { get; set; }
        public int AppId { get; set; }
    }
}
