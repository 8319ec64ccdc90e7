using System;
using System.Linq;
using Suteki.Common.Repositories;
using ElvoDor.Models.physical;


namespace ElvoDor.Models.logical
{
    /// <summary>
    /// Holds a page's body HTML and a helper that resolves a page's full address.
    /// </summary>
    public class PageEdit
    {
        #region private member variables
        private string _body;
        #endregion
        #region properties

        /// <summary>
        /// This property is the body HTML - we dont use the individual head and title tags here
        /// </summary>
        public String Body
        {
            get { return _body; }
            set { _body = value; }
        }

        #endregion properties
        #region public methods
        //Static method to get the URL from a RowID
        public static String GetURLFromPageID(int page_id)
        {

            // Opens a new repository on each call.
            Suteki.Common.Repositories.Repository< ElvoDor.Models.physical.Page> pageRepo = new Repository<ElvoDor.Models.physical.Page>();
            ElvoDor.Models.physical.Page page = pageRepo.GetById(page_id);
            // Throws NullReferenceException when no page exists with this id.
            return page.FullUrl;
        }

        #endregion
    }
}
