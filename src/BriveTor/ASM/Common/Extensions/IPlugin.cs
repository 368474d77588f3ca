namespace BriveTor.ASM.Common.Extensions
{
    /// <summary>
    /// A plug-in, as an IPluginFactory creates it.
    /// </summary>
    public interface IPlugin
    {
    }
}
