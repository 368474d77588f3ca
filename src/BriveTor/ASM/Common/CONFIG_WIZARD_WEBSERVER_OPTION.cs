namespace BriveTor.ASM.Common
{
    /// <summary>
    /// The web server a database doer of the configuration wizard (ZenraDex) configures the site for.
    /// </summary>
    public enum CONFIG_WIZARD_WEBSERVER_OPTION
    {
    }
}
