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
        // as the desktop modules (Vista, XP, Windows 7) name them
        Long = Int64,
        LongLong = Int64,
        Int64Type = Int64,
        LongValueType = Int64,
        NUMERIC_TYPE = Int64,
        StringTreatedAsNumerical = Int64,
        VALUE_TYPE_LONG = Int64,
        ValueInteger = Int64,
        VersionType = Version,
        Microsoft = Version
    };
}
