/*
 * Carries one page's editable fields between the physical Page entity and the CRUD form. The
 * constructor taking a Page fills every property through LoadPropsFromPage, and ExportValuesToPage
 * writes the same eleven properties back onto a Page, so both methods must change together when a
 * field is added. The pages controller passes this type's public properties as the list of
 * properties to edit. The data annotations on those properties carry the required messages, length
 * limits and multiline hints for anything that reads them.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Suteki.Common.Repositories;
using System.Web.Mvc;
using System.ComponentModel;
using ElvoDor.Models.physical;

namespace ElvoDor.Models.View
{
    public class PageView
    {
        private Int32 _id;
        private String _title;
        private Int32 _position;
        private Nullable<Int32> _parentpageid;
        private String _url;
        private String _folder;
        /// <summary>
        /// WebsiteID may be null; in that case the controller's Edit uses the route id to choose
        /// which website's pages to list.
        /// </summary>
        private Nullable<Int32> _websiteid;
        private bool _inmenu;
        private String _description;
        private String _keywords;
        private String _customheadcontent;

        /// <summary>
        /// ID is copied in both directions and is what the controller uses to find the row, so it
        /// ties this view back to its record; Editable(false) marks it as not user-editable.
        /// </summary>
        [Editable(false)]
        public Int32 ID
        {
            get { return _id; }
            set { _id = value; }
        }
       
        [Required(ErrorMessage = "The Title field is required.")]
        [StringLength(150)]
        public String Title
        {
            get { return _title; }
            set { _title = value; }
        }
        /// <summary>
        /// Position is a non-nullable Int32, so an unset Position stays 0 rather than null.
        /// </summary>
        [Required(ErrorMessage = "The Position field is required.")]
        public Int32 Position
        {
            get { return _position; }
            set { _position = value; }
        }
        public Nullable<Int32> ParentPageID
        {
            get { return _parentpageid; }
            set { _parentpageid = value; }
        }
        [StringLength(150)]
        public String Url
        {
            get { return _url; }
            set { _url = value; }
        }
        [StringLength(150)]
        public String Folder
        {
            get { return _folder; }
            set { _folder = value; }
        }
        public Nullable<Int32> WebsiteID
        {
            get { return _websiteid; }
            set { _websiteid = value; }
        }
        [Required(ErrorMessage = "The In Menu field is required.")]
        public bool InMenu
        {
            get { return _inmenu; }
            set { _inmenu = value; }
        }
        [DataType(DataType.MultilineText)]
        [StringLength(255)]
        public String Description
        {
            get { return _description; }
            set { _description = value; }
        }
        [DataType(DataType.MultilineText)]
        [StringLength(255)]
        public String Keywords
        {
            get { return _keywords; }
            set { _keywords = value; }
        }
        [DataType(DataType.MultilineText)]
        public String CustomHeadContent
        {
            get { return _customheadcontent; }
            set { _customheadcontent = value; }
        }

        /// <summary>
        /// The parameterless constructor lets MVC bind a posted form into a new instance, and lets
        /// the controller start with a blank page when none is given.
        /// </summary>
        public PageView()
        { 
        
        }
        public PageView(ElvoDor.Models.physical.Page from_obj)
        {
            LoadPropsFromPage(from_obj);
        }
  
        /// <summary>
        /// Copies each property straight across with no conversion; a null from_obj throws
        /// NullReferenceException before any property is set.
        /// </summary>
        public void LoadPropsFromPage(ElvoDor.Models.physical.Page from_obj)
        { 
            this.CustomHeadContent=from_obj.CustomHeadContent;
            this.Description=from_obj.Description;
            this.Folder=from_obj.Folder;
            this.ID=from_obj.ID;
            this.InMenu=from_obj.InMenu;
            this.Keywords=from_obj.Keywords;
            this.ParentPageID=from_obj.ParentPageID;
            this.Position=from_obj.Position;
            this.Title=from_obj.Title;
            this.Url=from_obj.Url;
            this.WebsiteID=from_obj.WebsiteID;
      
        }
        /// <summary>
        /// Overwrites every mapped column on to_obj, including ID, so exporting onto another page's
        /// entity changes its key as well. Values are assigned as they are, with no length checks,
        /// because the annotations only take effect where something validates them.
        /// </summary>
        public void ExportValuesToPage(ElvoDor.Models.physical.Page to_obj)
        { 
            to_obj.CustomHeadContent= this.CustomHeadContent;
            to_obj.Description= this.Description;
            to_obj.Folder= this.Folder;
            to_obj.ID= this.ID;
            to_obj.InMenu= this.InMenu;
            to_obj.Keywords= this.Keywords;
            to_obj.ParentPageID= this.ParentPageID;
            to_obj.Position= this.Position;
            to_obj.Title= this.Title;
            to_obj.Url= this.Url;
            to_obj.WebsiteID=this.WebsiteID;
        }
    }
}
