/*
 * Reads every page row from the database, turns each into a PageViewModel, and groups the pages
 * into ChildPages by parent ID, stored as a string key. The query sorts by parent and then by
 * Position, so each group's list keeps its pages in Position order. TopLevelPages then reuses the
 * group for pages that have no parent.
 */
namespace SimpleCMS.Controllers
{
    using System.Collections.Generic;
    using System.Linq;
    using ElvoDor.Models.physical;

    public class WebsiteListViewModel
    {
        public Dictionary<string, List<PageViewModel>> ChildPages { get; set; }
        public List<PageViewModel> TopLevelPages { get; set; }

        public WebsiteListViewModel()
        {
            CMSDBDataContext dbcontext = new CMSDBDataContext();

            this.ChildPages = new Dictionary<string, List<PageViewModel>>();

            var page_list = dbcontext.Pages.OrderBy(page_rows => page_rows.ParentPageID).ThenBy(page_rows => page_rows.Position)
                .Select(page_rows => new PageViewModel
                {
                    ID = page_rows.ID,
                    Title = page_rows.Title,
                    Position = page_rows.Position,
                    ParentPageID = page_rows.ParentPageID,
                    Url = page_rows.Url,
                    Folder = page_rows.Folder

                })
                .ToList();

            string current_parent_id = "0";

            foreach (var page in page_list)
            {
                // A null parent becomes -1, so root pages go under key "-1"; a ParentPageID of 7
                // gives key "7".
                int parent_page_id = page.ParentPageID ?? (-1);
                current_parent_id = parent_page_id.ToString();

                // The first page seen for a parent creates that parent's list, and later pages
                // with the same parent are appended to it.
                if (!this.ChildPages.Keys.Contains(current_parent_id))
                {
                    this.ChildPages.Add(current_parent_id, new List<PageViewModel>());
                }

                this.ChildPages[current_parent_id].Add(page);
            }

            // Top-level pages come from the "-1" group; when no page lacks a parent, including an
            // empty table, there is no such group and the list is empty.
            this.TopLevelPages = this.ChildPages.Keys.Contains("-1") ? this.ChildPages["-1"] : new List<PageViewModel>();
        }
    }
}
