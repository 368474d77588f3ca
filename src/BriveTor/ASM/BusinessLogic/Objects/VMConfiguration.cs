/*
 * Named virtual machine configuration held as an XML string; ID is nullable.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class VMConfiguration
    {
        public int? ID { get; set; }

        public string Name { get; set; }

        public string ConfigXml { get; set; }

    }
}
