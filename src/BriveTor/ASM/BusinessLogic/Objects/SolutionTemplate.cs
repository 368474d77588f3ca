/*
 * A named template with a description, an enable flag and a list of solutions that is null until
 * assigned.
 */
using System;
using System.Collections.Generic;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    public class SolutionTemplate : DefaultEntityBase
    {
        public String Description { get; set; }
        public Boolean Enable { get; set; }

        public List<Solution> Solutions { get; set; }
    }
}
