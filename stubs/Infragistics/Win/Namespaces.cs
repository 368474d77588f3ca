// Stand-in for Infragistics.Win (NetAdvantage WinForms): namespaces that LanroNia's files name in
// their using directives but take no type from. Each holds one internal marker so the name resolves.
namespace Infragistics.Win.AppStyling
{
    /// <summary>
    /// This is an empty marker that only lets the using directives resolve. The library's
    /// namespaces hold its real types, and none of those exist in this stub.
    /// </summary>
    internal static class NamespaceMarker { }
}

namespace Infragistics.Win.Layout
{
    internal static class NamespaceMarker { }
}

namespace Infragistics.Win.UltraWinToolbars
{
    internal static class NamespaceMarker { }
}
