/*
 * Serves the default page by rewriting the path to the application root, running the request
 * through the MVC handler, and then restoring the original path.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.Routing;

namespace ElvoDor {

    public class _Default : Page {

        public void Page_Load(object sender, EventArgs e) {
            string path = Request.Path;
            HttpContext.Current.RewritePath(Request.ApplicationPath, false);
            IHttpHandler httpHandler = new System.Web.Mvc.MvcHttpHandler();
            httpHandler.ProcessRequest(HttpContext.Current);
            HttpContext.Current.RewritePath(path, false);
        }

    }
}
