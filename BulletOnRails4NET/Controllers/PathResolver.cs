using System.Web;

namespace BulletOnRails4NET.Controllers
{
	public static class PathResolver
	{
		/// <summary>
		/// The application's virtual root, ending in "/" ("/" outside a request).
		/// </summary>
		public static string GetSiteRoot()
		{
			return HttpContext.Current == null ? "/" : VirtualPathUtility.AppendTrailingSlash(HttpContext.Current.Request.ApplicationPath);
		}
	}
}
