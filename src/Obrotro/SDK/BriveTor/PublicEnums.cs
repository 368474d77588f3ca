/*
 * Status and report enums serialized through XmlEnum names. RunningState and ReportType names
 * equal their ordinals. ReportRag names match its numeric values, so Red is "10" here but "0" in
 * Rag.
 */
using System.Xml.Serialization;

namespace Obrotro.SDK.BriveTor
{
    public enum RunningState
    {
        [XmlEnum("0")]
        Queued,
        [XmlEnum("1")]
        Paused,
        [XmlEnum("2")]
        Running,
        [XmlEnum("3")]
        Canceled,
        [XmlEnum("4")]
        Failed,
        [XmlEnum("5")]
        Completed
    }

    public enum ReportType
    {
        [XmlEnum("0")]
        EstateView,
        [XmlEnum("1")]
        IssueView,
        [XmlEnum("2")]
        ActionView,
        [XmlEnum("3")]
        ApplicationActions,
        [XmlEnum("4")]
        ApplicationIssues
    }

    public enum ReportRag
    {
        [XmlEnum("-1")]
        Unanalyzed = -1,
        [XmlEnum("0")]
        Green = 0,
        [XmlEnum("5")]
        Amber = 5,
        [XmlEnum("10")]
        Red = 10,
        [XmlEnum("99")]
        Locked = 99
    }

    public enum ReportExportFormat
    {
        [XmlEnum("0")]
        MimeHtml
    }

    /// <summary>
    /// Has no XML names and its own scale, for example Red is 11600 here but 10 in ReportRag.
    /// </summary>
    internal enum AttributeRag
    {
        Red = 11600,
        Amber = 6000,
        Green = 400,
        Unknown = 150
    }
}
