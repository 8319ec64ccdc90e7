using System.Linq;
using ElvoDor.Models.physical;
using System.Web.Mvc;
using BulletOnRails4NET.Controllers;
using SimpleCMS.Models.logical;
using ElvoDor.Models.logical;

namespace SimpleCMS.Controllers
{
    /// <summary>
    /// This class controls all function relating to editing the Contents (which is the actual website content) table in the database.
    /// </summary>
    [Authorize]
    public class ContentsController : ScaffoldController<Content>
    {
        #region Overriden methods
        /// <summary>
        /// This function puts overrides the standard Create function. Allows special chars like html all thru.
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        [ValidateInput(false), AcceptVerbs("post")]
        public override ActionResult Create(FormCollection formValues)
        {
            return base.Create(formValues);
        }

        /// <summary>
        /// This function overrides the standard Edit function. It allows special chars like html all through
        /// </summary>
        /// <param name="id"></param>
        /// <param name="formValues"></param>
        /// <returns></returns>
        [ValidateInput(false), AcceptVerbs("post")]
        public override JsonResult Edit(int id, FormCollection formValues)
        {
            return base.Edit(id, formValues);
        }

        [ValidateInput(false), AcceptVerbs("post")]
        public override ActionResult EditMultiple(FormCollection formValues)
        {
            return base.EditMultiple(formValues);
        }
        #endregion

        public ActionResult ContentsForPage(int id)
        {

            return Json(new Suteki.Common.Repositories.Repository<Content>()
                .GetAll()
                .Where(data_rows => data_rows.PageID == id)
                .Select(data_rows => new ContentEdit(data_rows)));
        }

    }
}
