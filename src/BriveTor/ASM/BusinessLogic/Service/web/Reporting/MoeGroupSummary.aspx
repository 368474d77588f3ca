<%@ Page Language="C#" Inherits="BriveTor.ASM.Web.Reporting.BaseReport" %>
<%@ Import Namespace="System.Linq" %>
<%@ Import Namespace="BriveTor.ASM.Common.BusinessLogic" %>
<%@ Import Namespace="BriveTor.ASM.Common.Reporting" %>
<%@ Import Namespace="BriveTor.ASM.Common.WebFacades" %>
<%-- The OUs, AD groups or ConfigMgr collections the client selected (ReportHelper: moe_adsom_summary, moe_adgroup_summary,
     moe_sccmcollection_summary; 040 AdSccmReportForm selects them under the report type's name), through the web UI
     facades: each with its packages and applications, in HTML or CSV. --%>
<script runat="server">
    protected override string Report(CommonReportData crd)
    {
        string type = ReportHelper.ReportTypeFromUrl(Request.Url).ToString();
        var selected = MoeFacade.GetSelectedItems(BaseFacade.Token, type).ToList();
        return Show(MoeFacade.GetGroups2(BaseFacade.Token, type).Where(g => selected.Contains(g.UniqueName)), "Name", "Domain", "Type", "Packages", "Applications");
    }
</script>
