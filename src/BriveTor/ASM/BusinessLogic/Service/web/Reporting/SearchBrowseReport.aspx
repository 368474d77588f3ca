<%@ Page Language="C#" Inherits="BriveTor.ASM.Web.Reporting.BaseReport" %>
<%@ Import Namespace="BriveTor.ASM.BusinessLogic.Service" %>
<%@ Import Namespace="BriveTor.ASM.Common.BusinessLogic" %>
<%-- Search and browse (ReportHelper: search_browse): the report extractor's pages of the applications, an application's
     MSI tables (FRMKEY_ACTION BrowseTables, FRMKEY_APP_ID), a table's rows (BrowseData, FRMKEY_TABLE) or the files found
     for FRMKEY_SEARCH_FOR (FRMKEY_BINARIES). --%>
<script runat="server">
    protected override string Report(CommonReportData crd)
    {
        return ReportExtractor.RetrieveSearchandBrowseSearch(crd, crd.URL["FRMKEY_SEARCH_FOR"], crd.URL["FRMKEY_BINARIES"]);
    }
</script>
