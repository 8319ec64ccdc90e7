/*
 * View model that carries a page's ID, parent ID, title, position, URL and folder. The Page
 * constructor copies five of these fields, and Folder keeps its default.
 */
using System.Web;
using ElvoDor.Models.physical;

namespace SimpleCMS.Controllers
{
    public class PageViewModel
    {
        public int ID { get; set; }
        public int? ParentPageID { get; set; }
        public string Title { get; set; }
        public int Position { get; set; }
        public string Url { get; set; }
        public string Folder { get; set; }
        public PageViewModel()
        { }
        public PageViewModel( Page page)
        {
            this.ID = page.ID;
            this.Title = page.Title;
            this.Position = page.Position;
            this.ParentPageID = page.ParentPageID;
            this.Url = page.Url;
        }
    }
}
