namespace BriveTor.ASM.Integration.Authz
{
    /// <summary>
    /// The flags of AuthzInitializeContextFromSid: NoTokenGroups is AUTHZ_SKIP_TOKEN_GROUPS (the groups are added afterwards)
    /// </summary>
    public enum ContextFlags : uint
    {
        None = 0,
        /// <summary>
        /// Passed to native code unconverted, so it must keep this value.
        /// </summary>
        NoTokenGroups = 0x2,
    }
}
