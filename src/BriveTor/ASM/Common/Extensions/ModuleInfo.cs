/*
 * Pairs a module identifier with its rule names. The rules are exposed through a read-only wrapper
 * over the caller's list rather than a copy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BriveTor.ASM.Common.Extensions
{
   public class ModuleInfo
   {
      public ReadOnlyCollection<String> Rules { get; private set; }
      public String ModuleIdentifier { get; private set; }

      public ModuleInfo(String identifier, IList<String> rules)
      {
         ModuleIdentifier = identifier;
         Rules = new ReadOnlyCollection<string>(rules);
      }
   }
}
