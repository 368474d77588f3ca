/*
 * Struct of three optional axis ids; a default instance has all three null.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public struct ReportDataLocation
    {
        public int? axis_one_id;
        public int? axis_two_id;
        public int? axis_three_id;
    }

}
