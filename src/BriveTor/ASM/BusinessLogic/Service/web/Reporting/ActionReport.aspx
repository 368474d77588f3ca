<%@ Page Language="C#" Inherits="BriveTor.ASM.Web.Reporting.BaseReport" %>
<%-- The assessment by action (ReportHelper: action_summary; in CSV action_summary_csv): the report the server's report extractor makes for the page's FRMKEY_* values. --%>
