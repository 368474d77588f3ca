using System.Collections.Generic;
using SelfProvisioning;

namespace BriveTor.ASM.Import.Controls
{
    interface ISelfProvImport
    {
        void AddImportTasks(IEnumerable<ImportTask> tasks);
    }
}
