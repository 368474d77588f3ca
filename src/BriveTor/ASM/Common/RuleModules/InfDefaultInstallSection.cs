namespace BriveTor.ASM.Common.RuleModules
{
    // the sections of an INF file's default installation that the driver rules look for (InfManager.SectionExists)
    public enum InfDefaultInstallSection
    {
        /// <summary>
        /// SectionExists lowercases its argument, so this name's casing does not matter.
        /// </summary>
        DestinationDirs
    }
}
