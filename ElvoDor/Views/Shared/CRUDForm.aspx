<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<dynamic>" %>
<%@ Import Namespace="BulletOnRailsNET.Models.FormBuilder" %>
<%@ Import Namespace="System.Reflection" %>
<%-- The CRUD form of PagesController (CrudFormViewModel<PageView>) and of the scaffold (CrudFormViewModel<T>). --%>
<!DOCTYPE html>
<html>
<head>
    <title><%= ViewContext.RouteData.Values["controller"] %></title>
    <style>table { border-collapse: collapse; } td, th { border: 1px solid #999; padding: 2px 6px; } #rows tr:hover { background: #eef; cursor: pointer; }</style>
</head>
<body>
    <p><a href="<%= Url.Action("Board", "Website") %>">Board</a></p>
    <h1><%= ViewContext.RouteData.Values["controller"] %></h1>
    <p id="status"></p>
    <table id="rows">
        <tr><%= FormBuilderHelper.BuildTableHeader(Model.PropertiesToCrud, Model.MetadataType) %></tr>
        <% int index = 0; foreach (object row in Model.List) { %>
        <tr onclick="choose(<%= index++ %>)"><%= FormBuilderHelper.BuildTableCells(row, Model.PropertiesToCrud, Model.MetadataType) %></tr>
        <% } %>
    </table>
    <h2>Chosen row</h2>
    <form id="crud">
        <input type="hidden" name="DeleteID" id="DeleteID" />
        <%= FormBuilderHelper.BuildForm(Model.CurrentModel, Model.PropertiesToCrud) %>
        <button type="button" onclick="send('Create')">Create</button>
        <button type="button" onclick="send('Edit')">Save</button>
        <button type="button" onclick="send('Delete')">Delete</button>
    </form>
    <% if (Model.CurrentModel is BulletOnRails4NET.Models.CrudModel) { %>
    <h2>All rows</h2>
    <form id="multiple" method="post" action="<%= Url.Action("EditMultiple") %>">
        <table>
            <tr><%= FormBuilderHelper.BuildTableHeader(Model.PropertiesToCrud, Model.MetadataType) %></tr>
            <% foreach (BulletOnRails4NET.Models.CrudModel row in Model.List) { %>
            <tr><% foreach (PropertyInfo prop in Model.PropertiesToCrud) { %><td><input name="<%= prop.Name %>_<%= row.GetId() %>" value="<%= Html.Encode(prop.GetValue(row, null)) %>" /></td><% } %></tr>
            <% } %>
        </table>
        <input type="submit" value="Save all" />
    </form>
    <% } %>
    <script>
        var rows = <%= FormBuilderHelper.ToJSObjectArray(Model.List, Model.PropertiesToCrud) %>;
        var parent_id = <%= Model.ParentID %>;
        var base_url = '<%= Url.Action("List") %>'.replace(/List.*$/, '');
        document.getElementById('status').textContent = '<%= Model.StatusMessage %>';

        function choose(index) {
            var row = rows[index];
            for (var name in row) {
                var field = document.getElementById(name);
                if (!field) continue;
                if (field.type == 'checkbox') field.checked = row[name] == 'True';
                else field.value = row[name];
            }
        }

        // The Pages actions take the website as id; the scaffold's Edit takes the row's id.
        // Pages answer with this view again, the scaffold's Edit with JSON.
        function send(action) {
            var form = document.getElementById('crud');
            var row_id = form.elements['ID'] ? form.elements['ID'].value : '';
            document.getElementById('DeleteID').value = row_id;
            var id = parent_id || (action == 'Edit' ? row_id : 0);
            // A field that can't be edited (the page's ID) is posted for Edit only: MVC would bind
            // the action's id from it before the route's.
            if (action == 'Edit') for (var i = 0; i < form.elements.length; i++) form.elements[i].disabled = false;
            var request = new XMLHttpRequest();
            request.open('POST', base_url + action + '/' + id);
            request.onload = function () {
                if ((request.getResponseHeader('Content-Type') || '').indexOf('json') >= 0) {
                    var answer = JSON.parse(request.responseText);
                    document.getElementById('status').textContent = answer.StatusMessage;
                } else {
                    document.open();
                    document.write(request.responseText);
                    document.close();
                }
            };
            request.send(new FormData(form));
        }
    </script>
</body>
</html>
