<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><title>Log on</title></head>
<body>
    <h1>Log on</h1>
    <%= Html.ValidationSummary() %>
    <form method="post" action="<%= Url.Action("LogOn", "Account") %>">
        <input type="hidden" name="returnUrl" value="<%= Html.Encode(Request.QueryString["ReturnUrl"]) %>" />
        <p><label for="userName">User name</label> <input type="text" name="userName" id="userName" /></p>
        <p><label for="password">Password</label> <input type="password" name="password" id="password" /></p>
        <p><input type="checkbox" name="rememberMe" id="rememberMe" value="true" /><input type="hidden" name="rememberMe" value="false" /> <label for="rememberMe">Remember me</label></p>
        <p><input type="submit" value="Log on" /></p>
    </form>
</body>
</html>
