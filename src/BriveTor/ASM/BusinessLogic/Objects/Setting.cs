/*
 * A name and value pair held in public fields.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class Setting
    {
        public String Name;
        public String Value;

        public Setting(String name, String value)
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// Keeps parameterless construction available, which the two-argument constructor would
        /// otherwise remove.
        /// </summary>
        public Setting()
        {
        }
    };
}
