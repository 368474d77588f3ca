/*
 * Defines the button layouts a wizard host can show, as a flags enum whose primary members are
 * distinct powers of two from 1 up to 33554432, followed by alias names that reuse those values.
 * Because aliases share a value they are interchangeable at runtime: Remove, Repair, NEXT and
 * AllExceptFinish all equal BackNextCancel (2), so code reading a configuration cannot tell which
 * name was used.
 */
using System;
using System.Windows.Forms;

namespace BriveTor.ASM.Common.WizardFramework.Classes
{
    [FlagsAttribute]
    public enum ButtonConfiguration
    {
        NOBackNextCancel = 1,
        BackNextCancel = 2,
        BackFinishCancel = 4,
        BackNONextCancel = 8,
        BackClose = 16,
        Close = 32,
        Wait = 64,
        NOBackNoNextNoCancel = 128,
        Cancel = 256,
        BackVerbConfigureCancel = 512,
        BackVerbUpgradeCancel = 1024,
        BackVerbActivateCancel = 2048,
        BackVerbInspectCancel = 4096,
        BackVerbTransferCancel = 8192,
        BackVerbImportCancel = 16384,
        BackVerbExportCancel = 32768,
        FinishOnly = 65536,
        NOBackNoNext = 131072,
        BackNext = 262144,
        NOBackNext = 524288,
        BackNoNext = 1048576,
        BackVerbBuildCancel = 2097152,
        NOBackVerbAnalyzeClose = 4194304,
        BackCloseRequestReboot = 8388608,
        BackCloseRequestRebootNow = 16777216,
        CloseRequestReboot = 33554432,
        // the names the AD/ConfigMgr import wizard's pages use
        Next = NOBackNextCancel,
        NextOnly = NOBackNext,
        NextBackCancel = BackNextCancel,
        AllExceptFinish = BackNextCancel,
        AllExceptNext = BackFinishCancel,
        FinishOnandBack = BackFinishCancel,
        Finish = FinishOnly,
        OnlyOK = NOBackNext,
        OnlyCancel = Cancel,
        CancelOnly = Cancel,
        // the names the configuration wizard's (ZenraDex) pages use; its Cancel and help link are always there
        Exit = 0,
        Help = 0,
        Back = BackNONextCancel,
        NEXT = BackNextCancel,
        CANCEL = Cancel,
        NONE = NOBackNoNextNoCancel,
        All = BackNextCancel,
        Previous = BackNextCancel,
        NextAndPrevious = BackNextCancel,
        DeActivateAll = NOBackNoNextNoCancel,
        DeActivateAllButCancel = Cancel,
        Upgrade = BackVerbUpgradeCancel,
        Remove = BackNextCancel,
        DataRemove = BackNextCancel,
        Restore = BackNextCancel,
        Repair = BackNextCancel
    }

    /// <summary>
    /// These bits name single buttons and combine: Next | Cancel gives 5, with the Back bit (2)
    /// clear.
    /// </summary>
    [FlagsAttribute]
    public enum Buttons
    {
        Next = 1,
        Back = 2,
        Cancel = 4
    }
}
