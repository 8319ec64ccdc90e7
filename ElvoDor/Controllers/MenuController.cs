/*
 * Exposes Menu records through the generic scaffold controller base, and every action needs an
 * authenticated user.
 */
using System.Web;
using System.Web.Mvc;
using Spring.Context.Support;
using ElvoDor.Models.physical;

namespace ElvoDor.Controllers
{
    [Authorize]
    public class MenuController : BulletOnRails4NET.Controllers.ScaffoldController<ElvoDor.Models.physical.Menu>
    {  
        public MenuController() : base()
        {            
        }
    }
}
