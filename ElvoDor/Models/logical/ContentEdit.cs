using Suteki.Common.Repositories;
using ElvoDor.Models.physical;


namespace ElvoDor.Models.logical
{
    /// <summary>
    /// Editable copy of a Content row: one HTML fragment of a page, found by an element match rule.
    /// </summary>
    public class ContentEdit
    {
        #region Private Member variables
        private int _id;
        private int _pageid;
        private string _elementmatchcriteria;
        private string _attributetomatch;
        private string _html;
        private string _title;
        #endregion
        #region Properties
      
        /// <summary>
        /// This is the primary key of the ContentTable
        /// </summary>
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// This property is the ID of the page for this content element.  This is the primary Key for the Page table.
        /// </summary>
        public int PageID
        {
            get { return _pageid; }
            set { _pageid = value; }
        }
        /// <summary>
        /// This is the element that is uniquely identified on the web page.  Makes sure that this is unique
        /// </summary>
        public string ElementMatchCriteria
        {
            // The match criteria should be unique within the page so the content lands on exactly
            // one element. This class does not check that.
            get { return _elementmatchcriteria; }
            set { _elementmatchcriteria = value; }
        }
        /// <summary>
        /// This is only used in special cases when the Unique attribute is not the ID
        /// </summary>
        public string AttributeToMatch
        {
            // Blank when the element is matched by its id; filled only when a different attribute
            // identifies it.
            get { return _attributetomatch; }
            set { _attributetomatch = value; }
        }
        /// <summary>
        /// This is the actual HTML content that is rendered and editied.
        /// </summary>
        public string Html
        {
            get { return _html; }
            set { _html = value; }
        }
        /// <summary>
        /// This is the title of the Content - NOT the page title but the content title.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }
        #endregion
        #region Constructors
        //Overload constructor that takes in the Linq database object so we can convert it back again and again.
        public ContentEdit(ElvoDor.Models.physical.Content db_content_obj)
        {
            // Copies each column by hand, so a column added to Content must also be added here. A
            // null argument throws.
            this.ID = db_content_obj.ID;
            this.PageID = db_content_obj.PageID;
            this.ElementMatchCriteria = db_content_obj.ElementMatchCriteria;
            this.AttributeToMatch = db_content_obj.AttributeToMatch;
            this.Html = db_content_obj.Html;
            this.Title = db_content_obj.Title;
        }
        #endregion constructors

        
    }
}
