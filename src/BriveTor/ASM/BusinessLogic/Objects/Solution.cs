/*
 * A named solution entity with an enable flag and a description. It names its template by both id
 * and name, and holds a settings list that is null until assigned.
 */
using System;
using System.Collections.Generic;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    public class Solution : DefaultEntityBase
    {
        public Boolean Enable { get; set; }
        public String Description { get; set; }

        public Int32 TemplateId { get; set; }
        public String TemplateName { get; set; }

        public List<SolutionSetting> Settings { get; set; }
    } 
}
