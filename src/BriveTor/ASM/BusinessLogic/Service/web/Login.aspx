<%@ Page Language="C#" EnableSessionState="True" %>
<%@ Import Namespace="BriveTor.ASM.Common" %>
<%@ Import Namespace="BriveTor.ASM.Common.WebFacades" %>
<%@ Import Namespace="BriveTor.ASM.Common.WebServices" %>
<%-- The web UI's example page: logs in to one of the site's databases through the web UI facades (053
     UserFacade.LoginUser, which calls this site's ASMAuthoriser.asmx) and shows what the server answered. --%>
<script runat="server">
    string result = "";

    void Page_Load(object sender, EventArgs e)
    {
        if (Request.HttpMethod != "POST")
            return;
        try
        {
            LoginResult login = UserFacade.LoginUser(Request.Form["user"], PasswordHelper.Encrypt(Request.Form["password"] ?? ""), Request.Form["database"], true);
            Session["CurrentToken"] = login.Token;
            Session["currentuser"] = login.AuthenticatedUser;
            result = "Logged in as " + (login.AuthenticatedUser != null ? login.AuthenticatedUser.LoginName : Request.Form["user"]) + " (" + login.Token + ")";
        }
        catch (Exception ex)
        {
            result = "Login failed: " + ex.Message;
        }
    }
</script>
<html>
<head><title>LanroNia log in</title></head>
<body>
  <form method="post" action="Login.aspx">
    <p>User <input name="user" value="<%= Server.HtmlEncode(Request.Form["user"] ?? "") %>" /></p>
    <p>Password <input name="password" type="password" /></p>
    <p>Database <input name="database" value="<%= Server.HtmlEncode(Request.Form["database"] ?? "") %>" /></p>
    <p><input type="submit" value="Log in" /></p>
  </form>
  <p id="result"><%= Server.HtmlEncode(result) %></p>
</body>
</html>
