/*
 * Builds a small website in the database plus template files in a temp folder, renders it through
 * the logical Website, and reads the files written. The tests expect RenderWebsite to write a
 * preview and an editing copy of each page at its folder path and to fill the template elements
 * named by content and menu rows. They also expect it to rewrite relative links for each page's
 * depth and to add the inject code only to the editing copy. PublishWebsite is expected to copy
 * the preview to WebsiteProductionPath once that is set.
 */
using System;
using System.IO;
using ElvoDor.Models.physical;
using Suteki.Common.Repositories;
using Xunit;

namespace ElvoDor.Tests
{
    [Collection("App")]
    public class RenderTests
    {
        /// <summary>
        /// A website of its own with Home, About (folder about) and About's child Team, contents
        /// for Team matched by id and by class, a menu two levels deep, and a small template.
        /// </summary>
        static SimpleCMS.Models.logical.Website NewRenderedSite(out Page home, out Page team)
        {
            Website site;
            App.NewWebsite(out site);
            var pages = new Repository<Page>();
            // Home and About are top-level pages shown in the menu.
            home = new Page { Title = "Home", Position = 1, Url = "index.htm", WebsiteID = site.ID, InMenu = true };
            var about = new Page { Title = "About", Position = 2, Url = "about.htm", Folder = "about", WebsiteID = site.ID, InMenu = true };
            pages.InsertOnSubmit(home);
            pages.InsertOnSubmit(about);
            pages.SubmitChanges();
            // Team is inserted after the first SubmitChanges, because about.ID is only assigned by
            // that insert.
            team = new Page { Title = "Team", Position = 1, Url = "team.htm", ParentPageID = about.ID, WebsiteID = site.ID };
            pages.InsertOnSubmit(team);
            pages.SubmitChanges();
            var contents = new Repository<Content>();
            // Without AttributeToMatch, "main" matches an element by id; with "class", "note"
            // matches by class attribute.
            contents.InsertOnSubmit(new Content { Title = "Team text", Html = "<p>We are four.</p>", ElementMatchCriteria = "main", PageID = team.ID });
            contents.InsertOnSubmit(new Content { Title = "Note", Html = "<em>note</em>", ElementMatchCriteria = "note", AttributeToMatch = "class", PageID = team.ID });
            contents.SubmitChanges();
            var menus = new Repository<Menu>();
            // EndLevel 2 lets the menu reach Team under About.
            menus.InsertOnSubmit(new Menu { ElementMatchCriteria = "menu", EndLevel = 2, WebsiteID = site.ID });
            menus.SubmitChanges();

            // The trailing slash matters because every path below is joined by plain string
            // concatenation.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) + "/";
            Directory.CreateDirectory(folder + "template");
            File.WriteAllText(folder + "template/index.htm", "<html><head><link href=\"style.css\" rel=\"stylesheet\"></head>"
                + "<body><div id=\"menu\"></div><div id=\"main\"></div><p class=\"note\"></p><a href=\"index.htm\">home</a></body></html>");
            File.WriteAllText(folder + "template/style.css", "body { }");
            // The "~/" link in the inject code must come out root-relative in the editing pages.
            File.WriteAllText(folder + "inject.htm", "<script>var _contents_hash = {}; var _page_id = 0;</script><a href=\"~/Website/Board\">board</a>");
            return new SimpleCMS.Models.logical.Website
            {
                PreviewBasePath = folder + "preview/",
                EditingBasePath = folder + "editing/",
                WebsiteTemplateFolder = folder + "template/",
                WebsiteTemplatePath = folder + "template/index.htm",
                InjectCodeFilePath = folder + "inject.htm",
                WebsiteID = site.ID
            };
        }

        [Fact]
        public void RenderWebsiteWritesEveryLevelWithContentsMenusAndEditingCode()
        {
            Page home, team;
            var website = NewRenderedSite(out home, out team);
            website.RenderWebsite();

            string preview = website.PreviewBasePath, editing = website.EditingBasePath;
            // Team is written under About's folder "about", and the template's style.css is copied
            // alongside the pages.
            foreach (string file in new[] { "index.htm", "about.htm", "about/team.htm", "style.css" })
                Assert.True(File.Exists(preview + file) && File.Exists(editing + file), file);

            string team_page = File.ReadAllText(preview + "about/team.htm");
            Assert.Contains("<div id=\"main\"><p>We are four.</p></div>", team_page);
            Assert.Contains("<p class=\"note\"><em>note</em></p>", team_page);
            // Team sits one level deep, so its relative links must start with "../".
            Assert.Contains("href=\"../style.css\"", team_page);
            Assert.Contains("<a href=\"../index.htm\">home</a>", team_page);
            // The pattern allows whitespace around menu hrefs.
            Assert.Matches("<a href=\"\\s*../about.htm\\s*\"", team_page);

            string home_page = File.ReadAllText(preview + "index.htm");
            // On the home page, the menu marks the current page's link with class "sel" and links
            // Team by its path.
            Assert.Matches("<a class=\"sel\" href=\"\\s*index.htm\\s*\"", home_page);
            Assert.Matches("<a href=\"\\s*about/team.htm\\s*\"", home_page);
            Assert.DoesNotContain("_page_id", home_page);

            string team_editing = File.ReadAllText(editing + "about/team.htm");
            Assert.Contains("<a href=\"/Website/Board\">board</a>", team_editing);
            // The editing copy keys _contents_hash by selector, for example "id='main'" or
            // "class='note'", and sets _page_id to the page's ID.
            Assert.Contains("_contents_hash[\"id='main'\"]", team_editing);
            Assert.Contains("_contents_hash[\"class='note'\"]", team_editing);
            Assert.Contains("_page_id=" + team.ID, team_editing);
            // Rendering stores each page's path in its FullUrl.
            Assert.Equal("about/team.htm", new Repository<Page>().GetById(team.ID).FullUrl);
        }

        [Fact]
        public void RenderWebsiteSkipsRowsWhoseElementTheTemplateLacksAndAWebsiteWithoutPages()
        {
            Page home, team;
            var website = NewRenderedSite(out home, out team);
            var contents = new Repository<Content>();
            // These contents and menus name elements the template lacks, and the render must still
            // succeed.
            contents.InsertOnSubmit(new Content { Title = "Side", Html = "<p>side</p>", ElementMatchCriteria = "side", PageID = team.ID });
            contents.InsertOnSubmit(new Content { Title = "Aside", Html = "<p>aside</p>", ElementMatchCriteria = "aside", AttributeToMatch = "class", PageID = team.ID });
            contents.SubmitChanges();
            var menus = new Repository<Menu>();
            menus.InsertOnSubmit(new Menu { ElementMatchCriteria = "leftmenu", EndLevel = 1, WebsiteID = website.WebsiteID });
            menus.InsertOnSubmit(new Menu { ElementMatchCriteria = "submenu", AttributeToMatch = "class", StartLevel = 1, WebsiteID = website.WebsiteID });
            menus.SubmitChanges();
            website.RenderWebsite();
            Assert.Contains("<div id=\"main\"><p>We are four.</p></div>", File.ReadAllText(website.PreviewBasePath + "about/team.htm"));

            Website empty;
            App.NewWebsite(out empty);
            // The same output folders are reused for a website without pages. The about.htm
            // written by the render just before must be gone, while the template's style.css is
            // still copied.
            website.WebsiteID = empty.ID;
            website.RenderWebsite();
            Assert.True(File.Exists(website.PreviewBasePath + "style.css"));
            Assert.False(File.Exists(website.PreviewBasePath + "about.htm"));
        }

        [Fact]
        public void PublishWebsiteCopiesThePreviewOnlyWhenThereIsAProductionPath()
        {
            Page home, team;
            var website = NewRenderedSite(out home, out team);
            // The production folder sits beside preview inside the test's temp folder.
            string production = website.PreviewBasePath.Replace("preview/", "production/");

            // No RenderWebsite call comes first here, so the preview file found afterwards shows
            // that PublishWebsite renders by itself. Without a production path, nothing is copied.
            website.PublishWebsite();
            Assert.True(File.Exists(website.PreviewBasePath + "about/team.htm"));
            Assert.False(Directory.Exists(production));

            website.WebsiteProductionPath = production;
            website.PublishWebsite();
            Assert.Equal(File.ReadAllText(website.PreviewBasePath + "about/team.htm"), File.ReadAllText(production + "about/team.htm"));
            Assert.True(File.Exists(production + "style.css"));
        }
    }
}
