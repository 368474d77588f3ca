<%@ Page Language="C#" Inherits="BriveTor.ASM.Web.Reporting.BaseReport" %>
<%-- The estate view (ReportHelper: quick_start): the report the server's report extractor makes for the page's FRMKEY_* values. --%>
