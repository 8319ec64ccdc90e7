/*
 * Loads every page of one website from the database into flat view models and groups them by
 * parent page, so a view can walk the page tree from the top-level pages down. The
 * WebsiteListViewModel constructor does all the work: it queries the pages, then files each one
 * into a list keyed by its parent's ID as a string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web.Security;
using ElvoDor.Models.physical;

namespace ElvoDor.Controllers
{
    public class PageViewModel
    {
        public int ID { get; set; }

        public int? ParentPageID { get; set; }

        public string Title { get; set; }

        public int Position { get; set; }

        public string Url { get; set; }

        public string Folder { get; set; }

        public bool InMenu { get; set; }

        public string Keywords { get; set; }

        public string Description { get; set; }
    }

    public class WebsiteListViewModel
    {
        /// <summary>
        /// Keys are parent page IDs as strings, and pages with no parent sit under "-1"; each list
        /// keeps the order of the query.
        /// </summary>
        public Dictionary<string, List<PageViewModel>> ChildPages { get; set; }
        public List<PageViewModel> TopLevelPages { get; set; }
        public int WebsiteID { get; set; }

        public WebsiteListViewModel(int website_id)
        {
            using (var db = new CMSDBDataContext())
            {
                WebsiteID = website_id;

                ChildPages = new Dictionary<string, List<PageViewModel>>();

                // Sorting by ParentPageID and then Position fills each list in position order;
                // pages at positions 2 and 1 under parent 5 end up as [1, 2] in ChildPages["5"].
                var pages = from page_rows in db.Pages
                            where page_rows.WebsiteID == website_id
                            orderby page_rows.ParentPageID, page_rows.Position
                            select new PageViewModel()
                            {
                                ID = page_rows.ID,
                                Title = page_rows.Title,
                                Position = page_rows.Position,
                                ParentPageID = page_rows.ParentPageID,
                                Url = page_rows.Url,
                                Folder = page_rows.Folder,
                                InMenu = page_rows.InMenu,
                                Keywords = page_rows.Keywords,
                                Description = page_rows.Description
                            };

                // ToList runs the query while the data context is still open inside the using
                // block.
                var page_list = pages.ToList();

                var current_key = "0";

                foreach (var page in page_list)
                {
                    // A null ParentPageID becomes -1, so parentless pages share the key "-1".
                    current_key = page.ParentPageID.GetValueOrDefault(-1).ToString();

                    if (!ChildPages.Keys.Contains(current_key))
                    {
                        ChildPages.Add(current_key, new List<PageViewModel>());
                    }

                    ChildPages[current_key].Add(page);
                }

                // With no top-level pages, or no pages at all, TopLevelPages is an empty list
                // rather than null, so views can loop over it.
                if (ChildPages.ContainsKey("-1"))
                {
                    // This is the same list object as ChildPages["-1"], not a copy.
                    TopLevelPages = ChildPages["-1"];
                }
                else
                {
                    TopLevelPages = new List<PageViewModel>();
                }
            }
        }
    }
}
