/*
 * Declares a contract that accepts a sequence of self-provisioning import tasks.
 */
using System.Collections.Generic;
using static BriveTor.ASM.Import.Controls.SelfProvisioning;

namespace BriveTor.ASM.Import.Controls
{
    interface ISelfProvImport
    {
        void AddImportTasks(IEnumerable<ImportTask> tasks);
    }
}
