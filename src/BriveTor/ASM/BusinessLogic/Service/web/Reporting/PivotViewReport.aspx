<%@ Page Language="C#" Inherits="BriveTor.ASM.Web.Reporting.BaseReport" %>
<%-- The issues by rule (ReportHelper: err_summary): the report the server's report extractor makes for the page's FRMKEY_* values. --%>
