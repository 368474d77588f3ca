/*
 * Wraps a list of ModuleInfo entries, kept as the same list the caller passed.
 */
using System.Collections.Generic;

namespace BriveTor.ASM.Common.Extensions.Analysis
{
   public class DependenciesData
   {
      public List<ModuleInfo> Modules { get; private set; }

      public DependenciesData(List<ModuleInfo> modules)
      {
         Modules = modules;
      }
   }
}
