<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<SimpleCMS.Models.logical.Website>" %>
<!DOCTYPE html>
<html>
<head><title>Publish</title></head>
<body>
    <p><a href="<%= Url.Action("Board", "Website") %>">Board</a></p>
    <h1>Website <%= Model.WebsiteID %></h1>
    <p>Rendered into <%= Html.Encode(Model.PreviewBasePath) %> (preview) and <%= Html.Encode(Model.EditingBasePath) %> (editing).</p>
    <% if (string.IsNullOrWhiteSpace(Model.WebsiteProductionPath)) { %>
    <p>The website has no production path: it was rendered only.</p>
    <% } else { %>
    <p>Published to <%= Html.Encode(Model.WebsiteProductionPath) %>.</p>
    <% } %>
</body>
</html>
