/*
 * One name and value for a solution, with its own id, a setting id and the owning solution's id.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    public class SolutionSetting
    {
        public int Id { get; set; }
        public String Name { get; set; }
        public String Value { get; set; }

        public Int32 SettingId { get; set; }
        public Int32 SolutionId { get; set; }
    }
}
