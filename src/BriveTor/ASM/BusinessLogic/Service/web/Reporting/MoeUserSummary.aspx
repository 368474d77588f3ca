<%@ Page Language="C#" Inherits="BriveTor.ASM.Web.Reporting.BaseReport" %>
<%@ Import Namespace="System.Linq" %>
<%@ Import Namespace="BriveTor.ASM.Common.BusinessLogic" %>
<%@ Import Namespace="BriveTor.ASM.Common.WebFacades" %>
<%-- The users the client selected (ReportHelper: moe_user_summary; 040 AdSccmReportForm selects them as "User"), through
     the web UI facades: each with their packages and applications, in HTML or CSV. --%>
<script runat="server">
    protected override string Report(CommonReportData crd)
    {
        var selected = MoeFacade.GetSelectedItems(BaseFacade.Token, "User").ToList();
        return Show(MoeFacade.GetUsers(BaseFacade.Token, null, null).Where(u => selected.Contains(u.UniqueName)), "Name", "Domain", "Ou", "Packages", "Applications");
    }
</script>
