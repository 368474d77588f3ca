<%@ Page Language="C#" %>
<%-- Where the report pages (Reporting/*.aspx, BaseReport) send the client when the report extractor has no report for
     the request (its report exceptions, e.g. no data for the selected applications): what it said (message). The
     client's report viewer keeps this page out of its report history. --%>
<html>
<head><title>LanroNia report</title></head>
<body>
  <p id="message"><%= Server.HtmlEncode(Request.QueryString["message"] ?? "") %></p>
</body>
</html>
