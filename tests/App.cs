using System;
using System.Reflection;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Util;
using ElvoDor.Models.physical;
using Suteki.Common.Repositories;
using Xunit;

namespace ElvoDor.Tests
{
    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<App>
    {
    }

    /// <summary>
    /// The app as it starts (Application_Start, once before every test), and controllers whose
    /// user is a Usrs row.
    /// </summary>
    public class App
    {
        public App()
        {
            // Outside a web host, Mono's HttpUtility would look its encoder up in the web
            // configuration, which then hides the tests' App.config; this is the default one.
            HttpEncoder.Current = new HttpEncoder();
            typeof(MvcApplication).GetMethod("Application_Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new MvcApplication(), null);
        }

        public class SignedIn : HttpContextBase
        {
            public override IPrincipal User { get; set; }
        }

        public static T As<T>(T controller, string username) where T : Controller
        {
            var context = new SignedIn { User = new GenericPrincipal(new GenericIdentity(username), new string[0]) };
            controller.ControllerContext = new ControllerContext(context, new RouteData(), controller);
            return controller;
        }

        /// <summary>
        /// A website of its own, with a user; returns the user's name.
        /// </summary>
        public static string NewWebsite(out Website website)
        {
            website = new Website { TemplateFolder = "sample", TemplateMainFile = "index.htm" };
            var websites = new Repository<Website>();
            websites.InsertOnSubmit(website);
            websites.SubmitChanges();
            var user = new Usr { Username = "user" + Guid.NewGuid().ToString("N").Substring(0, 12), WebsiteID = website.ID };
            var users = new Repository<Usr>();
            users.InsertOnSubmit(user);
            users.SubmitChanges();
            return user.Username;
        }
    }
}
