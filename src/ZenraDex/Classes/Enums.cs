namespace ZenraDex.Classes
{
    /// <summary>
    /// SQL Schema restriction types
    /// </summary>
    public enum SQLSchemaRestriction
    {
        /// <summary>
        /// Values run 0 to 3 in this order, so reordering members changes any stored or cast
        /// number.
        /// </summary>
        Catalog = 0,
        Owner,
        Table,
        TableType
    }

    /// <summary>
    /// SQL Server authentication types
    /// </summary>
    public enum SQLAuthenticationType
    {
        WindowsAuthentication = 0,
        SQLServerAuthentication
    }

    /// <summary>
    /// Result of a system check
    /// </summary>
    public enum SystemCheckResult
    {
        Ok,
        Warning,
        Error,
        FailedToExecute,
        /// <summary>
        /// NotApplicable has the same value as Ok, so callers cannot tell the two apart, and a
        /// switch cannot carry both as separate cases.
        /// </summary>
        NotApplicable = Ok // a check that a client installation does not need
    }
}
