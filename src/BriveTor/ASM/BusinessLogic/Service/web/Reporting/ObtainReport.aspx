<%@ Page Language="C#" Inherits="BriveTor.ASM.Web.Reporting.BaseReport" %>
<%-- An application's detail (ReportHelper: app_detail) or remediation by action (action_detail), of FRMKEY_APP_SID: the report the server's report extractor makes for the page's FRMKEY_* values. --%>
