<%@ Page Language="C#" Inherits="BriveTor.ASM.Web.Reporting.BaseReport" %>
<%@ Import Namespace="System.Linq" %>
<%@ Import Namespace="BriveTor.ASM.Common.BusinessLogic" %>
<%@ Import Namespace="BriveTor.ASM.Common.WebFacades" %>
<%-- The computers the client selected (ReportHelper: moe_computer_summary; 040 AdSccmReportForm selects them as
     "Computer"), through the web UI facades: each with its packages and applications, in HTML or CSV. --%>
<script runat="server">
    protected override string Report(CommonReportData crd)
    {
        var selected = MoeFacade.GetSelectedItems(BaseFacade.Token, "Computer").ToList();
        return Show(MoeFacade.GetComputers(BaseFacade.Token, null, null).Where(c => selected.Contains(c.UniqueName)), "Name", "Domain", "DnsName", "Os", "Ou", "Packages", "Applications");
    }
</script>
