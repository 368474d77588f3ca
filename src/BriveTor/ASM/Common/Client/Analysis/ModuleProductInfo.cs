/*
 * A plain name and id pair describing a module's product.
 */
using BriveTor.ASM.Common.Extensions.Analysis;

namespace BriveTor.ASM.Common.Client.Analysis
{
    public class ModuleProductInfo : IModuleProductInfo
    {
        public string Name { get; set; }

        public string Id { get; set; }
    }
}
