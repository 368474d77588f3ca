namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports
{
    /// <summary>
    /// Values are persisted by number through MapBOLTypeToDBTypeID, so every alias equal to Int64,
    /// Double included, is stored as a 64-bit integer. Aliases share values, so ToString may return
    /// any of the aliased names.
    /// </summary>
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
        // the names the Interoperability, XenApp, AppStream and Virtualisation modules give the 64-bit numbers of their
        // microcells (an application's version_number, a file's size) and their strings
        AsmVersion = Int64, BigInteger = Int64, DATETOLONG = Int64, Double = Int64, FloatingPoint = Int64, HISTOGRAM = Int64,
        HexType = Int64, INT64 = Int64, INTEGER = Int64, Int = Int64, Int64ValueType = Int64, Integer = Int64,
        IntegerType = Int64, IsVersionValue = Int64, LONG = Int64, Long = Int64, LongInt = Int64, Long_Type = Int64,
        NUMBER = Int64, NUMERIC = Int64, NUMERIC_FLOAT = Int64, NUMERIC_INTEGER = Int64, Number = Int64, Numeric = Int64,
        NumericType = Int64, NumericValue = Int64, SIZE = Int64, VALUETYPE_NUMBER = Int64, VERSION_NUMBER = Int64,
        long_type = Int64, CompatibleAPI = Int64, SoftwarevPatch = Int64,
        STRING = String,
        // as the desktop modules (Vista, XP, Windows 7) name them
        Int64Type = Int64, LongLong = Int64, LongValueType = Int64, NUMERIC_TYPE = Int64, StringTreatedAsNumerical = Int64, VALUE_TYPE_LONG = Int64,
        ValueInteger = Int64, VersionType = Version, Microsoft = Version
    };
}
