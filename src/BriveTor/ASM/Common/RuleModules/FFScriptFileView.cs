using BriveTor.ASM.Common.RuleModules.spt;

namespace BriveTor.ASM.Common.RuleModules
{
    /// <summary>
    /// The captured files the Firefox rules scan.
    /// </summary>
    public class FFScriptFileView : ScriptFileView<CaptureFile>
    {
    }
}
