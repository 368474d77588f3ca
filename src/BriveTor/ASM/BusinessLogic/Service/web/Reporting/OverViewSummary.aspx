<%@ Page Language="C#" Inherits="BriveTor.ASM.Web.Reporting.BaseReport" %>
<%@ Import Namespace="BriveTor.ASM.BusinessLogic.Service" %>
<%@ Import Namespace="BriveTor.ASM.Common.BusinessLogic" %>
<%-- The overview of the selected applications across the licensed modules (ReportHelper: overview_summary): the
     report extractor's overview data set, in HTML or CSV. --%>
<script runat="server">
    protected override string Report(CommonReportData crd)
    {
        return Show(ReportExtractor.RetrieveOverViewDataSet(crd.FormToken, crd.SelectedAppSIDs, UserId.ToString()));
    }
</script>
