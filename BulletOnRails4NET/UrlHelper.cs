using System.Linq;
using HtmlAgilityPack;
using BulletOnRails4NET.Controllers;

namespace BulletOnRails4NET
{
	/// <summary>
	/// Link rewriting for the rendered website: a template's relative links point from the website
	/// root, so a page rendered in the folder base_url ("news/archive/") needs one "../" per folder.
	/// </summary>
	public static class UrlHelper
	{
		/// <summary>
		/// Turns "~/" into the site root, so the code injected into rendered pages reaches the app.
		/// </summary>
		public static string AddPathToRoot(string html)
		{
			return html.Replace("~/", PathResolver.GetSiteRoot());
		}

		/// <summary>
		/// Loads the template and points its relative page links (a href) back to the website root.
		/// </summary>
		public static HtmlDocument ConvertLinks(string base_url, string html_template_file)
		{
			HtmlDocument doc = new HtmlDocument();
			doc.Load(html_template_file);
			PrefixLinks(doc.DocumentNode.SelectNodes("//a[@href]"), "href", base_url);
			return doc;
		}

		/// <summary>
		/// Points the relative resource links (src, link href) of a head or body back to the website
		/// root. Anchors are left alone: the menus build theirs relative to the page already.
		/// </summary>
		public static string AddLinkToBase(string base_url, string html)
		{
			HtmlDocument doc = new HtmlDocument();
			doc.LoadHtml(html);
			PrefixLinks(doc.DocumentNode.SelectNodes("//*[@src]"), "src", base_url);
			PrefixLinks(doc.DocumentNode.SelectNodes("//link[@href]"), "href", base_url);
			return doc.DocumentNode.OuterHtml;
		}

		static void PrefixLinks(HtmlNodeCollection nodes, string attribute, string base_url)
		{
			if (nodes == null)
				return;
			string prefix = string.Concat(Enumerable.Repeat("../", base_url.Count(c => c == '/')));
			foreach (HtmlNode node in nodes)
			{
				string link = node.GetAttributeValue(attribute, "");
				if (link != "" && !link.StartsWith("/") && !link.StartsWith("#") && !link.Contains(":"))
					node.SetAttributeValue(attribute, prefix + link);
			}
		}
	}
}
