using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using HtmlAgilityPack;
using Suteki.Common.Repositories;
using ElvoDor.Models.physical;
using ElvoDor.Models.logical;
using ElvoDor.Models.View;




using System.Web.UI.WebControls;


using System.ComponentModel.DataAnnotations;
using System.Web.UI;
using BulletOnRailsNET.Models.FormBuilder;

namespace ElvoDor.Controllers
{
    /// <summary>
    /// This is the service controller.  It allows the user to perform all the CRUD functions on the Page model
    /// </summary>
    [Authorize]
    public class PagesController : GenePublicController
    {

        //
        // GET: /Pages/List
        // This is the list page action.  Its most used by CRUD tools - but it could really be anything
        // use to load the entire page.
         [AcceptVerbs(HttpVerbs.Get)]
         public ActionResult List(Int32 id)
        {
       
            // A plain listing has no current page, so an empty PageView is used, along with an
            // empty status message. Here the route id is the website id.
            return CreateCrudViewResult(null, "",id);
        }


        //
        // This class will also overload the action result by automatically creating
        // all the models needed for each action. The calling code can specify a message
        // to return back to the loader
        // NOTE: When used in CRUD tools - ALL of these properties must be populated
        private ViewResult CreateCrudViewResult(PageView curr_page, string message,Int32 websiteid)
        {
            // The the crud model to return to the calling controller
            if(curr_page == null)
                curr_page = new PageView();
            
            // The shared CRUDForm view renders this model generically, so every property set below
            // has to be populated for the form to work.
            var crud_form_view = new CrudFormViewModel<PageView>();

            // Create a reference to the repository
			ElvoDor.Models.physical.CMSDBDataContext repository = new ElvoDor.Models.physical.CMSDBDataContext();

            // This is the repository list (the list that drives the select element)
            // Grab the pages of the website for the current user.
            crud_form_view.List = repository.GetPagesForWebsite(websiteid, User.Identity.Name).Select(m => new PageView(m)).ToList();
            
            // After a save, the submitted values are echoed back into the form, not values
            // reloaded from the database.
            crud_form_view.CurrentModel = curr_page;
             crud_form_view.MetadataType = null;
           // The form takes its fields from PageView's public properties via reflection, so a
           // property added there shows up as a field automatically.
           crud_form_view.PropertiesToCrud = typeof(PageView).GetProperties();
            // The message ends up inside script, so it must be escaped. Exception text can contain
            // quotes and newlines.
            crud_form_view.StatusMessage = EscapeJS(message);
            // The website id is carried in ParentID so the form's next post goes back to the same
            // site.
            crud_form_view.ParentID = websiteid;


            return View("CRUDForm", crud_form_view);
        }


        /// <summary>
        /// Input validation is turned off so that markup in fields such as CustomHeadContent is
        /// accepted on post.
        /// </summary>
        [ValidateInput(false)]
        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult Edit(Int32 id,ElvoDor.Models.View.PageView page_updated)
        {
            // Create a reference to the repository
            Suteki.Common.Repositories.Repository<ElvoDor.Models.physical.Page> repository = new Suteki.Common.Repositories.Repository<ElvoDor.Models.physical.Page>();
            //Instance of database object to edit
            ElvoDor.Models.physical.Page db_page = repository.GetById(page_updated.ID);
            try
            {
                ElvoDor.Models.physical.CMSDBDataContext db_obj = new ElvoDor.Models.physical.CMSDBDataContext();
                // The update runs through a data-context call that also receives the user name, so
                // the change is recorded against the signed-in editor. The form's ID chooses the
                // row to update.
                db_obj.PageUpdate(page_updated.ID, page_updated.Title, page_updated.Position, page_updated.ParentPageID, page_updated.Url, page_updated.Folder, page_updated.WebsiteID, page_updated.InMenu, page_updated.Description, page_updated.Keywords, page_updated.CustomHeadContent, User.Identity.Name);
                // The posted ID is bound to id as well, so the list is the edited page's website.
                return CreateCrudViewResult(page_updated, "Object Saved", page_updated.WebsiteID ?? id);
            }
            catch (Exception e)
            {
                // Any failure is shown in the form as a status message carrying the full exception
                // text. Nothing is thrown to the caller.
                return CreateCrudViewResult(page_updated, "Error Updating object: " + e.ToString(), page_updated.WebsiteID ?? id);
            }
        }

        //
        // POST: /Pages/Create

        [AcceptVerbs(HttpVerbs.Post)]
        [ValidateInput(false)]
        public ActionResult Create(Int32 id, ElvoDor.Models.View.PageView page_created)
        {
             try
            {
                ElvoDor.Models.physical.CMSDBDataContext db_obj = new ElvoDor.Models.physical.CMSDBDataContext();
                // There is no ID on insert; the stored call assigns it. The user name is passed so
                // the creation is attributed to the editor.
                db_obj.PageInsert(page_created.Title, page_created.Position, page_created.ParentPageID, page_created.Url, page_created.Folder, page_created.WebsiteID, page_created.InMenu, page_created.Description, page_created.Keywords, page_created.CustomHeadContent, User.Identity.Name);
                return CreateCrudViewResult(page_created, "Object Created",id);
            }
            catch (Exception e)
            {
                return CreateCrudViewResult(page_created, "Error Creating object: " + e.ToString(),id);
            }
        }

      
      
        //
        // POST: /Pages/Delete/<id>

        [AcceptVerbs(HttpVerbs.Post)]     
        public ActionResult Delete(Int32 id,Int32 DeleteID)
        {
            // Create a reference to the repository
            Suteki.Common.Repositories.Repository<ElvoDor.Models.physical.Page> repository = new Suteki.Common.Repositories.Repository<ElvoDor.Models.physical.Page>();
            //Instance of database object to be deleted
            ElvoDor.Models.physical.Page return_page = repository.GetById(DeleteID);
            //if we didnt find the object raise error
            try
            {
                // A missing page is reported in the form and PageDelete is skipped.
                if (return_page == null)
                {

                    return CreateCrudViewResult(null, "Error Deleting object: Object not found with ID " + DeleteID, id);
                }
                else
                {
                    //The user Identity.name will be filled for later versioning.
                    ElvoDor.Models.physical.CMSDBDataContext db_obj = new ElvoDor.Models.physical.CMSDBDataContext();
                    // The user name is passed along with the delete so the removal can be
                    // attributed.
                    db_obj.PageDelete(DeleteID, User.Identity.Name);
                    return CreateCrudViewResult(null, "Object Deleted",id);
                }
            }
            catch (Exception e)
            {
                return CreateCrudViewResult(null, "Error Deleting object: " + e.ToString(),id);
            }
     
        }
       
    }
}
