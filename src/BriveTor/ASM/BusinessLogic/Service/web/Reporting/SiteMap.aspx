<%@ Page Language="C#" Inherits="BriveTor.ASM.Web.Reporting.BaseReport" %>
<%@ Import Namespace="System.Linq" %>
<%@ Import Namespace="BriveTor.ASM.BusinessLogic.Service" %>
<%@ Import Namespace="BriveTor.ASM.Common.BusinessLogic" %>
<%-- A web application's site map (ReportHelper: site_map), of FRMKEY_APP_SID: the report extractor's site map data set,
     in HTML or CSV. --%>
<script runat="server">
    protected override string Report(CommonReportData crd)
    {
        return Show(ReportExtractor.RetrieveSiteMapDataSet(crd.FormToken, crd.AppSIDs.First(), crd.BaseURL, crd.URL, UserId.ToString()));
    }
</script>
