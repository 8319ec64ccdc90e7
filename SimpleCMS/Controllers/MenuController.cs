using ElvoDor.Models.physical;
using System.Web.Mvc;
using BulletOnRails4NET.Controllers;

namespace SimpleCMS.Controllers
{
    /// <summary>
    /// This class controls all function relating to editing the Menu table in the database.
    /// </summary>
    [Authorize]
    public class MenuController : ScaffoldController<Menu>
    {

    }
}
