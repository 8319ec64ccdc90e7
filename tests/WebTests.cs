/*
 * Drives a running instance over HTTP at WebRoot from App.config, signing in with the sample
 * account. Each client keeps its own cookies, so a log-on carries over to its later requests.
 * Redirects are not followed, so 302 answers can be asserted directly.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Net.Http;
using Xunit;

namespace ElvoDor.Tests
{
    /// <summary>
    /// Through the app as start.sh serves it, with the sample account.
    /// </summary>
    [Collection("App")]
    public class WebTests
    {
        /// <summary>
        /// WebRoot needs a trailing slash, because routes are appended to it by concatenation.
        /// </summary>
        static readonly string web_root = ConfigurationManager.AppSettings["WebRoot"];

        static HttpResponseMessage LogOn(HttpClient client, string password)
        {
            // These are the log-on form's field names; the user name is fixed and only the
            // password varies.
            var fields = new Dictionary<string, string> { { "userName", "editor" }, { "password", password }, { "rememberMe", "false" }, { "returnUrl", "" } };
            return client.PostAsync(web_root + "Account/LogOn", new FormUrlEncodedContent(fields)).Result;
        }

        static HttpClient NewClient()
        {
            return new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false });
        }

        [Fact]
        public void LogOnTakesTheRightPasswordOnly()
        {
            HttpClient client = NewClient();
            HttpResponseMessage refused = LogOn(client, "wrong");
            // A wrong password shows the form again with 200 and a message, and the site root
            // still redirects.
            Assert.Equal(HttpStatusCode.OK, refused.StatusCode);
            Assert.Contains("incorrect", refused.Content.ReadAsStringAsync().Result);
            Assert.Equal(HttpStatusCode.Found, client.GetAsync(web_root).Result.StatusCode);

            // A correct log-on answers with a redirect, after which the root serves the Board
            // page.
            Assert.Equal(HttpStatusCode.Found, LogOn(client, "editor1").StatusCode);
            HttpResponseMessage board = client.GetAsync(web_root).Result;
            Assert.Equal(HttpStatusCode.OK, board.StatusCode);
            Assert.Contains("<title>Board</title>", board.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void PreviewHandlerServesRenderedPagesAndRefusesDeepPaths()
        {
            HttpClient client = NewClient();
            LogOn(client, "editor1");
            HttpResponseMessage edit = client.GetAsync(web_root + "Website/EditPage/3").Result;
            // EditPage must redirect to the page's editing copy under website 1's folder.
            Assert.EndsWith("/editing/1/about/team.htm", edit.Headers.Location.ToString());

            string preview = client.GetStringAsync(web_root + "preview/1/about/team.htm").Result;
            Assert.Contains("<a class=\"sel\"", preview);
            Assert.Contains("href=\"../style.css\"", preview);
            Assert.DoesNotContain("_contents_hash", preview);
            // A path nested deeper than the preview handler accepts gets a refusal message instead
            // of a page.
            Assert.Contains("You are not allowed", client.GetStringAsync(web_root + "preview/1/a/b/c/d.htm").Result);
        }
    }
}
