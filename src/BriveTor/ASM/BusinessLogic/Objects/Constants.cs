/*
 * Enumerations shared by the business objects: filter choices for application and group lists,
 * application lifecycle states, compatibility results, attribute data types, reported RAG states
 * and trust levels. System.ComponentModel supplies the Description attribute that gives each
 * AttributeDataType member a display label separate from its name.
 */
using System.ComponentModel;

namespace BriveTor.ASM.BusinessLogic.Objects
{

    /// <summary>
    /// Please keep this list in alphabetical order.
    /// </summary>
    public enum ApplicationFilterBy
    {
        None,
        Name,
        Manufacturer
    }

    /// <summary>
    /// Please keep this list in alphabetical order.
    /// </summary>
    public enum ApplicationGroupFilterBy
    {
        None,
        Name,
        Type
    }

    /// <summary>
    /// Members take implicit values starting at 0, so a new ApplicationState field defaults to
    /// Importing.
    /// </summary>
    public enum ApplicationState
    {
        Importing,
        Processing,
        Ready,
        Deleted,
        Stale,
        Analysed
    }

    public enum Compatibility
    {
        Unknown,
        Compatible,
        MinorIssues,
        Incompatible
    }

    public enum AttributeDataType
    {
        [Description("Number")]
        FLOAT,
        [Description("Test")]
        STRING,
        [Description("Yes or No")]
        BOOLEAN,
        [Description("List")]
        LIST,
        [Description("Date")]
        DATE,
        [Description("RAG")]
        RAG
    }

    public enum ReportedApplicationRag
    {
        Red,
        Amber,
        Green,
        Unanalyzed,
        Locked
    }

    public enum TrustLevel
    {
        Unknown,
        Low,
        Medium,
        High
    }
}
