using System.Linq;
using BriveTor.ASM.Common.RuleModules.spt;
using BriveTor.ASM.Common.RuleModules.webapps;

namespace BriveTor.ASM.Common.RuleModules
{
    public struct FileDataContent
    {
        public string Content;
        public FileDataType DataType;
    }
    /// <summary>
    /// Interface which enforces:
    /// - the ability to retrieve zones from a file
    /// </summary>
    public interface INeedZones
    {
        string Zones { get; set; }
    }
}
