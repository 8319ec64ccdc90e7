<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><title>Board</title></head>
<body>
    <h1>Board</h1>
    <p>
        <a id="pages_link" href="#">Pages</a> |
        <a href="<%= Url.Action("List", "Menu") %>">Menus</a> |
        <a href="<%= Url.Action("List", "Contents") %>">Contents</a> |
        <a href="<%= Url.Action("List", "Website") %>">Websites</a> |
        <a href="<%= Url.Action("PublishWebsite", "Website") %>">Publish</a> |
        <a href="<%= Url.Action("LogOff", "Account") %>">Log off</a>
    </p>
    <h2>Your website's pages</h2>
    <div id="tree"></div>
    <script>
        var root = '<%= Url.Content("~/") %>';

        function post(url, done) {
            var request = new XMLHttpRequest();
            request.open('POST', url);
            request.onload = function () { done(JSON.parse(request.responseText)); };
            request.send();
        }

        function link(text, href, onclick) {
            var a = document.createElement('a');
            a.textContent = text;
            a.href = href;
            if (onclick) a.onclick = function () { onclick(); return false; };
            return a;
        }

        // The pages as a tree: top-level pages, and each page's children under its id.
        function list(pages, child_pages) {
            var ul = document.createElement('ul');
            pages.forEach(function (page) {
                var li = document.createElement('li');
                var contents = document.createElement('ul');
                li.appendChild(document.createTextNode(page.Title + ' (' + (page.Url || '') + ') '));
                li.appendChild(link('edit in place', root + 'Website/EditPage/' + page.ID));
                li.appendChild(document.createTextNode(' '));
                li.appendChild(link('contents', '#', function () {
                    post(root + 'Contents/ContentsForPage/' + page.ID, function (rows) {
                        contents.innerHTML = '';
                        rows.forEach(function (row) {
                            var item = document.createElement('li');
                            item.textContent = row.Title + ' (' + (row.AttributeToMatch || 'id') + '=' + row.ElementMatchCriteria + ', content ' + row.ID + ')';
                            contents.appendChild(item);
                        });
                        if (!rows.length) contents.innerHTML = '<li>no contents</li>';
                    });
                }));
                li.appendChild(contents);
                if (child_pages[page.ID]) li.appendChild(list(child_pages[page.ID], child_pages));
                ul.appendChild(li);
            });
            return ul;
        }

        post(root + 'Website/GetPages', function (data) {
            document.getElementById('pages_link').href = root + 'Pages/List/' + data.WebsiteID;
            document.getElementById('tree').appendChild(list(data.TopLevelPages, data.ChildPages));
        });
    </script>
</body>
</html>
