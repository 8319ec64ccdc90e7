/*
 * Scaffolded, login-only controller for Website rows, with extra actions that work on the
 * signed-in user's own site. GetUserWebsite finds the user row by identity name and hands its
 * WebsiteID to GetWebsite. GetWebsite turns the database row into a logical Website holding server
 * paths. EditPage and PublishWebsite both render the site from the database first. EditPage then
 * redirects to the editing copy of a page, and PublishWebsite also copies the preview output to
 * the production folder.
 */
using System.Linq;
using ElvoDor.Models.physical;
using System.Web.Mvc;
using BulletOnRails4NET.Controllers;
using SimpleCMS.Models.logical;
using ElvoDor.Models.logical;

namespace SimpleCMS.Controllers
{
    /// <summary>
    /// This class controls all function relating to editing the Website table in the database.
    /// </summary>
    [Authorize]
	public class WebsiteController : ScaffoldController<ElvoDor.Models.physical.Website>
	{
        public ActionResult Board()
        {
            return View();
        }

        public JsonResult GetPages()
        {
            // The website ID comes from GenePublicController for the current User, and the
            // resulting list model is sent back as JSON.
            return Json(new ElvoDor.Controllers.WebsiteListViewModel(new ElvoDor.Controllers.GenePublicController().GetUserWebsiteID(User)));
        }

        private SimpleCMS.Models.logical.Website GetWebsite(int website_id)
        {
            var rep = new Suteki.Common.Repositories.Repository<ElvoDor.Models.physical.Website>();
            var website_db_row = rep.GetById(website_id);
            // Every folder is built from the site root and the row ID, and the template paths from
            // the row's TemplateFolder and TemplateMainFile. For example, ID 7 gives preview/7/
            // and editing/7/ under the root, mapped to physical paths.
            SimpleCMS.Models.logical.Website website = new SimpleCMS.Models.logical.Website
                    {
                        PreviewBasePath = HttpContext.Server.MapPath(PathResolver.GetSiteRoot() + "preview/" + website_db_row.ID + "/"),
                        EditingBasePath = HttpContext.Server.MapPath(PathResolver.GetSiteRoot() + "editing/" + website_db_row.ID + "/"),
                        InjectCodeFilePath = HttpContext.Server.MapPath(PathResolver.GetSiteRoot() + "templates/EditCodeToInject.htm"),
                        WebsiteTemplatePath = HttpContext.Server.MapPath(PathResolver.GetSiteRoot() + "templates/" + website_db_row.TemplateFolder + "/" + website_db_row.TemplateMainFile),
                        WebsiteTemplateFolder = HttpContext.Server.MapPath(PathResolver.GetSiteRoot() + "templates/" + website_db_row.TemplateFolder + "/"),
                        WebsiteID = website_db_row.ID,
                        WebsiteProductionPath = website_db_row.ProductionFilePath
                    };
            
            return website;
        }

        /// <summary>
        /// Redirectsto the Html editing view of a given page
        /// </summary>
        public ActionResult EditPage(int id)
        {
            // Rendering comes before the redirect so that the editing folder is regenerated from
            // the current contents, menus and pages.
            var website = GetUserWebsite();
            website.RenderWebsite();
            return Redirect(PathResolver.GetSiteRoot() + "editing/" + website.WebsiteID + "/" + PageEdit.GetURLFromPageID(id));
        }

        /// <summary>
        /// Gets the website wonned by the user
        /// </summary>
        /// <returns>The website owned by the user</returns>
        private SimpleCMS.Models.logical.Website GetUserWebsite()
        {
            var db = new Suteki.Common.Repositories.Repository<Usr>();

            // SingleOrDefault throws if two users share the name and yields null if none match.
            Usr user = db.GetAll().Where(u => u.Username == User.Identity.Name).SingleOrDefault();

            return GetWebsite(user.WebsiteID);
        }
        
        public ActionResult PublishWebsite()
        {
            var website = GetUserWebsite();
            // Publishing renders the site again before copying the preview folder, so the view
            // receives the website with its paths filled.
            website.PublishWebsite();
            return View(website);
        }
	}
}
