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

            Match text_rep_version = new Regex(".*preview/([0-9]+)/(.+)", RegexOptions.IgnoreCase).Match(original_url);

            if (text_rep_version.Success)
            {
                if (text_rep_version.Groups != null && text_rep_version.Groups.Count > 2)
                {
                    id = text_rep_version.Groups[1].Value;
                    path = text_rep_version.Groups[2].Value;
                    int levels = path.Split('/').Length;

                    if (levels > GeneConfiguration.GetInstance().MaxLevels)
                    {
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
                return true;
            }
        }
    }
}
