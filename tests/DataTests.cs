/*
 * Tests the CRUD controllers against the database that the App fixture's startup configures. Each
 * test creates fresh websites with App.NewWebsite, signs in as their user with App.As, calls
 * controller actions directly, and reads back either the view models and JSON they return or the
 * rows through Repository. Each website gets a random user name, and the assertions filter by
 * WebsiteID, so rows left by other tests or earlier runs do not disturb the counts. The Collection
 * attribute puts these tests under the shared App fixture, so Application_Start has run before any
 * of them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web.Routing;
using BulletOnRailsNET.Models.FormBuilder;
using ClubDataRegister.Models.logical;
using ElvoDor.Controllers;
using ElvoDor.Models.logical;
using ElvoDor.Models.physical;
using ElvoDor.Models.View;
using SimpleCMS.Controllers;
using Suteki.Common.Repositories;
using Xunit;

namespace ElvoDor.Tests
{
    [Collection("App")]
    public class DataTests
    {
        /// <summary>
        /// Unwraps a form action's result by casting it to ViewResult and its model to
        /// CrudFormViewModel&lt;T&gt;. If the action returned another result or model type, the
        /// cast throws and the test fails there.
        /// </summary>
        static CrudFormViewModel<T> Form<T>(ActionResult result)
        {
            return (CrudFormViewModel<T>)((ViewResult)result).ViewData.Model;
        }

        /// <summary>
        /// RouteValueDictionary turns the public properties of the anonymous object in Data into
        /// key/value pairs. Its indexer yields null for a name that is not there.
        /// </summary>
        static object Field(JsonResult result, string name)
        {
            return new RouteValueDictionary(result.Data)[name];
        }

        [Fact]
        public void PagesAreListedCreatedEditedAndDeletedPerWebsite()
        {
            Website site, other_site;
            string user = App.NewWebsite(out site);
            string other_user = App.NewWebsite(out other_site);
            // A page on another website exists first, so the single entry expected in the list
            // further down shows that a list holds only the signed-in user's website pages.
            App.As(new PagesController(), other_user).Create(other_site.ID, new PageView { Title = "Elsewhere", Position = 1, WebsiteID = other_site.ID });
            var pages = App.As(new PagesController(), user);

            // Create answers with the form view model, which carries the status message, the
            // website's current page list and the website ID as ParentID.
            var created = Form<PageView>(pages.Create(site.ID, new PageView { Title = "Home", Position = 1, Url = "index.htm", WebsiteID = site.ID, InMenu = true }));
            Assert.Equal("Object Created", created.StatusMessage);
            PageView home = Assert.Single(created.List);
            Assert.Equal("Home", home.Title);
            Assert.Equal(site.ID, created.ParentID);

            // The page object taken from the list is changed and posted back to Edit under its own
            // ID.
            home.Title = "Welcome";
            // MVC binds id from the posted ID as well.
            var edited = Form<PageView>(pages.Edit(home.ID, home));
            Assert.Equal("Object Saved", edited.StatusMessage);
            Assert.Equal("Welcome", Assert.Single(edited.List).Title);

            // Another user asking for this site's pages must get an empty list rather than this
            // site's page.
            Assert.Empty(Form<PageView>(App.As(new PagesController(), other_user).List(site.ID)).List);

            var deleted = Form<PageView>(pages.Delete(site.ID, home.ID));
            Assert.Equal("Object Deleted", deleted.StatusMessage);
            Assert.Empty(deleted.List);
            // Deleting the same ID a second time must come back as an error status message, not an
            // exception.
            Assert.StartsWith("Error Deleting object: Object not found with ID " + home.ID, Form<PageView>(pages.Delete(site.ID, home.ID)).StatusMessage);
        }

        [Fact]
        public void MenuScaffoldRefusesBadValuesAndSavesGoodOnes()
        {
            Website site;
            string user = App.NewWebsite(out site);
            var menus = App.As(new ElvoDor.Controllers.MenuController(), user);
            var repository = new Repository<Menu>();

            // The text "deep" cannot be parsed into EndLevel, so the create is refused: the
            // message names the field in humanized form and no row exists for the site.
            var refused = Form<Menu>(menus.Create(new FormCollection { { "ElementMatchCriteria", "topmenu" }, { "WebsiteID", site.ID.ToString() }, { "EndLevel", "deep" } }));
            Assert.Contains("End Level", refused.StatusMessage);
            Assert.Empty(repository.GetAll().Where(m => m.WebsiteID == site.ID));

            // Blank StartLevel and AttributeToMatch must be stored as null, not as empty strings.
            // The second create posts no EndLevel at all, which leaves it null.
            Form<Menu>(menus.Create(new FormCollection { { "ElementMatchCriteria", "topmenu" }, { "WebsiteID", site.ID.ToString() }, { "EndLevel", "2" }, { "StartLevel", "" }, { "AttributeToMatch", "" } }));
            Assert.Equal("Object Created", Form<Menu>(menus.Create(new FormCollection { { "ElementMatchCriteria", "submenu" }, { "WebsiteID", site.ID.ToString() }, { "StartLevel", "1" } })).StatusMessage);
            // The assertions rely on ID order matching creation order, so saved[0] is the topmenu
            // row and saved[1] the submenu row.
            List<Menu> saved = repository.GetAll().Where(m => m.WebsiteID == site.ID).OrderBy(m => m.ID).ToList();
            Assert.Equal(new int?[] { 2, null }, saved.Select(m => m.EndLevel));
            Assert.Null(saved[0].StartLevel);
            Assert.Null(saved[0].AttributeToMatch);

            // Edit answers with JSON rather than a view. An ID of -1 matches no row and must give
            // an error status, not an exception.
            JsonResult edited = menus.Edit(saved[0].ID, new FormCollection { { "EndLevel", "3" } });
            Assert.Equal("Object Saved", Field(edited, "StatusMessage"));
            JsonResult not_found = menus.Edit(-1, new FormCollection { { "EndLevel", "3" } });
            Assert.StartsWith("Error Updating object", (string)Field(not_found, "StatusMessage"));

            // EditMultiple reads keys made of the field name, an underscore and the row ID; a row
            // with ID 17 gives "EndLevel_17".
            string first = "EndLevel_" + saved[0].ID, second = "EndLevel_" + saved[1].ID;
            // One value that cannot be parsed, here "six", is enough for the message to name End
            // Level.
            Assert.Contains("End Level", Form<Menu>(menus.EditMultiple(new FormCollection { { first, "6" }, { second, "six" } })).StatusMessage);
            Assert.Equal("Objects Saved", Form<Menu>(menus.EditMultiple(new FormCollection { { first, "4" }, { second, "5" } })).StatusMessage);
            Assert.Equal(new int?[] { 4, 5 }, new Repository<Menu>().GetAll().Where(m => m.WebsiteID == site.ID).OrderBy(m => m.ID).Select(m => m.EndLevel));
        }

        [Fact]
        public void ContentsTakeHtmlAndAreReadBackPerPage()
        {
            Website site;
            string user = App.NewWebsite(out site);
            var pages = new Repository<Page>();
            var page = new Page { Title = "Home", Position = 1, WebsiteID = site.ID };
            var other_page = new Page { Title = "Other", Position = 2, WebsiteID = site.ID };
            pages.InsertOnSubmit(page);
            pages.InsertOnSubmit(other_page);
            pages.SubmitChanges();
            var contents = App.As(new ContentsController(), user);

            // The Html field must be stored verbatim, markup included, as the read-back further
            // down checks.
            var created = Form<Content>(contents.Create(new FormCollection { { "Title", "Intro" }, { "Html", "<p>Hi <b>there</b></p>" }, { "ElementMatchCriteria", "intro" }, { "PageID", page.ID.ToString() } }));
            Assert.Equal("Object Created", created.StatusMessage);
            // This content belongs to the other page, so ContentsForPage has to filter by page for
            // the single-item assertion to hold.
            contents.Create(new FormCollection { { "Title", "Aside" }, { "Html", "<p>no</p>" }, { "ElementMatchCriteria", "aside" }, { "PageID", other_page.ID.ToString() } });
            Assert.Contains("Title is required", Form<Content>(contents.Create(new FormCollection { { "Html", "x" }, { "ElementMatchCriteria", "x" }, { "PageID", page.ID.ToString() } })).StatusMessage);

            // ContentsForPage returns JSON whose Data is an IEnumerable<ContentEdit>.
            // AttributeToMatch reads back as null because it was never posted.
            ContentEdit read = Assert.Single(((IEnumerable<ContentEdit>)((JsonResult)contents.ContentsForPage(page.ID)).Data).ToList());
            Assert.Equal("<p>Hi <b>there</b></p>", read.Html);
            Assert.Null(read.AttributeToMatch);
        }

        [Fact]
        public void GetPagesGivesTheUsersWebsiteTree()
        {
            Website site, empty_site;
            string user = App.NewWebsite(out site);
            string empty_user = App.NewWebsite(out empty_site);
            var pages = new Repository<Page>();
            var about = new Page { Title = "About", Position = 2, Folder = "about", WebsiteID = site.ID };
            // Team is inserted only after the first SubmitChanges, because about.ID is assigned by
            // that insert and Team needs it as its ParentPageID.
            pages.InsertOnSubmit(new Page { Title = "Home", Position = 1, WebsiteID = site.ID });
            pages.InsertOnSubmit(about);
            pages.SubmitChanges();
            pages.InsertOnSubmit(new Page { Title = "Team", Position = 1, ParentPageID = about.ID, WebsiteID = site.ID });
            pages.SubmitChanges();

            // TopLevelPages come in Position order (Home 1, About 2). ChildPages is keyed by the
            // parent's ID as a string.
            var tree = (ElvoDor.Controllers.WebsiteListViewModel)App.As(new WebsiteController(), user).GetPages().Data;
            Assert.Equal(new[] { "Home", "About" }, tree.TopLevelPages.Select(p => p.Title));
            Assert.Equal("Team", Assert.Single(tree.ChildPages[about.ID.ToString()]).Title);

            // A user whose website has no pages gets an empty list, not null.
            Assert.Empty(((ElvoDor.Controllers.WebsiteListViewModel)App.As(new WebsiteController(), empty_user).GetPages().Data).TopLevelPages);
        }

        [Fact]
        public void StartupRepositoriesAndPageEditReadWhatWasSaved()
        {
            Website site;
            App.NewWebsite(out site);
            var pages = new Repository<Page>();
            var page = new Page { Title = "News", Position = 1, Url = "news.htm", FullUrl = "blog/news.htm", WebsiteID = site.ID };
            pages.InsertOnSubmit(page);
            pages.SubmitChanges();

            // The factory that startup registered is cast to CmsRepositoryFactory; its
            // Repositories are keyed by entity type name.
            var factory = (CmsRepositoryFactory)RepositoryFactory.GetInstance();
            Assert.Equal("News", ((Repository<Page>)factory.Repositories["Page"]).GetById(page.ID).Title);
            Assert.Equal(site.ID, ((Repository<Website>)factory.Repositories["Website"]).GetById(site.ID).ID);
            // The lookup must return FullUrl, not Url.
            Assert.Equal("blog/news.htm", PageEdit.GetURLFromPageID(page.ID));
        }
    }
}
