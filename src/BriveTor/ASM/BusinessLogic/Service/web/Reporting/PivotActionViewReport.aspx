<%@ Page Language="C#" Inherits="BriveTor.ASM.Web.Reporting.BaseReport" %>
<%@ Import Namespace="BriveTor.ASM.BusinessLogic.Service" %>
<%@ Import Namespace="BriveTor.ASM.Common.BusinessLogic" %>
<%-- The actions by application (ReportHelper: pivot_action_view): the report extractor's pivot data set of the selected
     applications, in HTML or CSV. --%>
<script runat="server">
    protected override string Report(CommonReportData crd)
    {
        return Show(ReportExtractor.RetrieveEstateDataSet(crd.FormToken, crd.SelectedAppSIDs, crd.BaseURL, crd.URL, UserId.ToString(), false));
    }
</script>
