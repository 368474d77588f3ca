using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BriveTor.ASM.Common.Extensions.Analysis;

namespace BriveTor.ASM.Common.Extensions
{
    public class PluginManager
    {
        /// <summary>
        /// Returns one new instance per concrete ISolutionTemplate type in the dlls directly under
        /// path; subfolders are not searched. A missing path throws, because the lookup is outside
        /// the try.
        /// </summary>
        public static IEnumerable<ISolutionTemplate> GetPlugins(string path)
        {
            // create a list
            var list = new List<ISolutionTemplate>();

            // go through each and every file in 'path'
            foreach (var file in Directory.GetFiles(path, "*.dll"))
            {
                try
                {
                    //Load assembly
                    Assembly assembly = Assembly.LoadFile(file);

                    //Find all non-abstract types that are assignable to the ISolutionTemplate interface
                    var templates = from type in assembly.GetTypes() where typeof(ISolutionTemplate).IsAssignableFrom(type) && (type.IsAbstract == false) select (ISolutionTemplate)Activator.CreateInstance(type);
                    // The query is lazy, so types are constructed here, inside the try. A throwing
                    // constructor stops this dll partway, and templates already added from it
                    // stay.
                    foreach (ISolutionTemplate template in templates)
                    {
                        list.Add(template);
                    }
                }
                catch {
                    // do nothing with the exception, in case the dll does not work well (not a valid dll, corrupt...)
                }
            }
            return list;
        }

        /// <summary>
        /// Same result as GetPlugins.
        /// </summary>
        public static IEnumerable<ISolutionTemplate> GetSolutions(string path)
        {
            return GetPlugins(path);
        }
    }
}

namespace BriveTor.ASM.Common.Extensions.Analysis
{
    public interface IModuleProductInfo
    {
        string Name { get; set; }
        string Id { get; set; }
    }

    public interface IAnalysisModuleTargetInfo
    {
        int ModuleId { get; set; }

        List<int> ApplicationIds { get; set; }

        string AnalysisInfoText { get; set; }

        IModuleProductInfo Product { get; set; }

        bool IsSelected { get; set; }
    }
}
