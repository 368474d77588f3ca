<%@ Page Language="C#" %>
<%@ Import Namespace="BriveTor.ASM.Common" %>
<%-- The client's help (040 ASMParent.RequestHelp, ProductEssentials' links): the help topic of the context number the
     client sends (context, a UIHelper.HelpMapping). --%>
<script runat="server">
    string Topic()
    {
        int context;
        int.TryParse(Request.QueryString["context"], out context);
        return Enum.IsDefined(typeof(UIHelper.HelpMapping), context) && context != 0 ? ((UIHelper.HelpMapping)context).ToString() : null;
    }
</script>
<html>
<head><title>LanroNia help</title></head>
<body>
  <h1>LanroNia help</h1>
  <p id="topic"><%= Server.HtmlEncode(Topic() ?? "No help is available for this page") %></p>
</body>
</html>
