/*
 * Finds the signed-in user's website and turns its database row into a SimpleCMS logical Website
 * that holds server file paths for preview, editing, the inject-code template and the site
 * template. GetUserWebsite passes the result of GetUserWebsiteID to GetWebsite. GetUserWebsiteID
 * maps the principal's name to a WebsiteID through the Usr rows. GetWebsite reads that Website row
 * and maps each path with Server.MapPath.
 */
using System;
using System.Web;
using System.Web.Mvc;
using HtmlAgilityPack;
using ElvoDor.Models.physical;
using ElvoDor.Models.logical;
using System.Security.Principal;
using Suteki.Common.Repositories;
using BulletOnRails4NET.Controllers;
using System.Linq;

namespace ElvoDor.Controllers
{
	public class GenePublicController : Controller
	{
		
		/// <summary>
		/// Backslash-escapes backslashes, quotes and line feeds and drops carriage returns, so the text
		/// fits inside a quoted JavaScript string. Example: a'b followed by CR LF becomes a\'b\n. A null
		/// argument throws.
		/// </summary>
		public static string EscapeJS(string str)
		{
		    return str.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "");
		}
		
		

        public SimpleCMS.Models.logical.Website GetUserWebsite() {
            return GetWebsite(GetUserWebsiteID(User));
        }
        public int GetUserWebsiteID(IPrincipal webuser)
        {
            var uRepo = new Repository<Usr>();
            // SingleOrDefault throws when two Usr rows share the name and yields null when none
            // match; in that case reading WebsiteID on the next line throws
            // NullReferenceException.
            Usr u = uRepo.GetAll().Where(r => r.Username == webuser.Identity.Name).SingleOrDefault();
            return u.WebsiteID;
        }

        public SimpleCMS.Models.logical.Website GetWebsite(int website_id)
        {
            var websiteRepo = new Repository<ElvoDor.Models.physical.Website>();
            ElvoDor.Models.physical.Website w = websiteRepo.GetById(website_id);
            SimpleCMS.Models.logical.Website webs = new SimpleCMS.Models.logical.Website();
            // Each path is the site root plus a fixed folder: if PathResolver.GetSiteRoot returns
            // "/" and the website ID is 7, this maps "/preview/7/" to its physical folder.
            webs.PreviewBasePath = HttpContext.Server.MapPath(PathResolver.GetSiteRoot() + "preview/" + w.ID + "/");
            webs.EditingBasePath = HttpContext.Server.MapPath(PathResolver.GetSiteRoot() + "editing/" + w.ID + "/");
            webs.InjectCodeFilePath = HttpContext.Server.MapPath(PathResolver.GetSiteRoot() + "templates/EditCodeToInject.htm");
            webs.WebsiteTemplatePath = HttpContext.Server.MapPath(PathResolver.GetSiteRoot() + "templates/" + w.TemplateFolder + "/" + w.TemplateMainFile);
            webs.WebsiteTemplateFolder = HttpContext.Server.MapPath(PathResolver.GetSiteRoot() + "templates/" + w.TemplateFolder + "/");
            webs.WebsiteID = w.ID;
            webs.WebsiteProductionPath = w.ProductionFilePath;

            return webs;
        }

	}
}
