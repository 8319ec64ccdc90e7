/*
 * Serves the requested physical file as HTML. For URLs matching preview/<digits>/<rest>, it counts
 * the slash-separated segments of the rest and refuses with an encoded message when they exceed
 * the configured MaxLevels.
 */
using System;
using System.Web;
using HtmlAgilityPack;
using System.Text.RegularExpressions;
using ElvoDor.Models.physical;
using ElvoDor.Models.logical.configuration;

namespace ElvoDor.Models
{
    public class HtmlHttpHandler : IHttpHandler
    {
        public void ProcessRequest(HttpContext context)
        {
            string id = "";
            string path = "";

            string original_url = context.Request.Url.LocalPath;

            // The greedy leading pattern picks the last "preview/<n>/" in the path, so
            // "/x/preview/12/a/b/c.html" gives id "12", path "a/b/c.html" and three levels.
            Match preview_match = new Regex(".*preview/([0-9]+)/(.+)", RegexOptions.IgnoreCase).Match(original_url);

            if (preview_match.Success)
            {
                if (preview_match.Groups != null && preview_match.Groups.Count > 2)
                {
                    id = preview_match.Groups[1].Value;
                    path = preview_match.Groups[2].Value;
                    int levels = path.Split('/').Length;

                    if (levels > GeneConfiguration.GetInstance().MaxLevels)
                    {
                        // URL parts are HTML-encoded before echoing, so path text cannot inject
                        // markup into the reply.
                        context.Response.Write("<H1>You are not allowed. Info: " + HttpUtility.HtmlEncode(id) + " " + HttpUtility.HtmlEncode(path) + "</H1>");
                        return;
                    }
                }
            }

            // An allowed path gets the rendered page.
            context.Response.ContentType = "text/html";
            context.Response.WriteFile(context.Request.PhysicalPath);
        }

        public bool IsReusable
        {
            get
            {
                // The handler keeps no per-request fields, so ASP.NET may reuse one instance.
                return true;
            }
        }
    }
}
