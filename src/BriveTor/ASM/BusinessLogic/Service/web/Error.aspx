<%@ Page Language="C#" %>
<%-- Where the report pages (Reporting/*.aspx, BaseReport) send the client when the server fails to make a report: the
     server's error (message). --%>
<html>
<head><title>LanroNia report error</title></head>
<body>
  <h1>The report could not be made</h1>
  <p id="message"><%= Server.HtmlEncode(Request.QueryString["message"] ?? "") %></p>
</body>
</html>
