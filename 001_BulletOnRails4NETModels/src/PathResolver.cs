using System.Web;

namespace BulletOnRails4NET.Controllers
{
	public static class PathResolver
	{
		/// <summary>
		/// The application's virtual root, ending in "/" ("/" outside a web host).
		/// </summary>
		public static string GetSiteRoot()
		{
			return VirtualPathUtility.AppendTrailingSlash(HttpRuntime.AppDomainAppVirtualPath ?? "/");
		}
	}
}
