namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports
{
    public enum ValueTypeEnum
    { 
        Unknown = 0, 
        Int32 = 1, 
        Int64 = 2, 
        String = 3, 
        DateTime = 4, 
        Version = 5,
        XML = 6,
        LongType = Int64,
        NUMERIC = Int64,
        CompatibleAPI = Int64,
        SoftwarevPatch = Int64
    };
}
