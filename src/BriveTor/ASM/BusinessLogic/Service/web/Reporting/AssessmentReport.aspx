<%@ Page Language="C#" Inherits="BriveTor.ASM.Web.Reporting.BaseReport" %>
<%-- The assessment by application (ReportHelper: app_group_summary; in CSV app_group_summary_csv): the report the server's report extractor makes for the page's FRMKEY_* values. --%>
