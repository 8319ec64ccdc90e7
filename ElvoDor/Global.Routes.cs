using System.Web.Mvc;
using System.Web.Routing;

namespace ElvoDor {

    public partial class MvcApplication {
        /// <summary>
        /// One default route; ElvoDor's controllers come first (both apps have a MenuController),
        /// other names fall back to SimpleCMS's. The root goes to the Board.
        /// </summary>
        public static void RegisterRoutes(RouteCollection routes) {
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

            routes.MapRoute(
                "Default",
                "{controller}/{action}/{id}",
                new { controller = "Website", action = "Board", id = UrlParameter.Optional },
                new[] { "ElvoDor.Controllers" }
            );
        }
    }
}
