<%@ Page Language="C#" Inherits="BriveTor.ASM.Web.Reporting.BaseReport" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="System.Linq" %>
<%@ Import Namespace="BriveTor.ASM.BusinessLogic.Objects" %>
<%@ Import Namespace="BriveTor.ASM.BusinessLogic.Service" %>
<%@ Import Namespace="BriveTor.ASM.Common.BusinessLogic" %>
<%@ Import Namespace="BriveTor.ASM.Common.Extensions" %>
<%-- The forward path (ReportHelper: forward_path): the active forward path script's outcome, RAG, cost and description
     for each application of the selection (FRMKEY_SELECTION), in HTML or CSV. --%>
<script runat="server">
    protected override string Report(CommonReportData crd)
    {
        int? selection = (crd.URL["FRMKEY_SELECTION"] ?? "").ToNullableInt();
        ForwardPathResult result = ReportAdmin.GetForwardPathResultForApplicationList(crd.FormToken,
            ReportExtractor.ObtainForwardPathApplicationDetails(crd.FormToken, selection).ToList(),
            ReportAdmin.GetForwardPathActiveScriptProperties(crd.FormToken), null, null, selection);

        var table = new DataTable("Forward path");
        foreach (string column in new[] { "Application", "Outcome", "RAG", "Cost", "Description" })
            table.Columns.Add(column);
        foreach (var application in result.Applications)
            table.Rows.Add(string.Join(" ", application.Key.Where(f => f.FieldType == ForwardPathGenericObject.ForwardPathFieldType.ApplicationInfo).Select(f => f.FieldValue)),
                application.Value.Outcome, application.Value.Rag, application.Value.Cost, application.Value.Description);
        return Show(table);
    }
</script>
