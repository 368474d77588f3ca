namespace BriveTor.ASM.BusinessLogic
{
    /// <summary>
    /// The type whose monitor lets one ICE validation results load run at a time.
    /// </summary>
    internal class ICELoadMonitorType
    {
    }
}
