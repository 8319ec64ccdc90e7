using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Data.SqlClient;
using System.Data;
using Suteki.Common.Repositories;
using HtmlAgilityPack;
using System.IO;
using ElvoDor.Models.physical;
using physical = ElvoDor.Models.physical;
using ElvoDor.Models.Helpers;
using BulletOnRails4NET;
using SystemsAdmin;



namespace SimpleCMS.Models.logical
{
    public class Website
    {
        public string PreviewBasePath { get; set; }
        public string EditingBasePath { get; set; }
        public string WebsiteTemplatePath { get; set; }
        public string WebsiteTemplateFolder { get; set; }
        public string WebsiteProductionPath { get; set; }

        public string InjectCodeFilePath { get; set; }
        public string HtmlToInjectForEditing { get; set; }

        Dictionary<int, List<Page>> _child_pages;
        Repository<Page> _pages_db;
        public int WebsiteID { get; set; }
        List<physical.Menu> _website_menus;

        /// <summary>
        /// Renders the entire website 
        /// </summary>
        public void RenderWebsite()
        {
            _pages_db = new Repository<Page>();
            // Load all the pages of this website hierarchically
            // order them first by ParnetID and then by position
            var pages = _pages_db.GetAll().Where(page_rows => page_rows.WebsiteID == this.WebsiteID).OrderBy(page_rows => page_rows.ParentPageID).ThenBy(page_rows => page_rows.Position);
            PopulateChildHierarchy(pages);
            // Copy all the stuff from template folder to the dest folder
            PrepareFolder(this.WebsiteTemplateFolder,this.PreviewBasePath);
            // Copy all the stuff from template folder to the dest folder
            PrepareFolder(this.WebsiteTemplateFolder, this.EditingBasePath);
            LoadWebsiteMenus(this.WebsiteID);
            // A website without pages yet has no top-level group: only the template is copied
            var top_level_pages = _child_pages.Keys.Contains(-1) ? _child_pages[-1] : new List<Page>();

            //////////////////// Render the Pages
            StreamReader file = File.OpenText(this.InjectCodeFilePath);
            this.HtmlToInjectForEditing = file.ReadToEnd();
            this.HtmlToInjectForEditing = UrlHelper.AddPathToRoot(this.HtmlToInjectForEditing);
            file.Close();
            foreach (Page page in top_level_pages)
            {
                RenderPage(page, this.WebsiteTemplatePath, "", 1);
            }
            _pages_db.SubmitChanges();

            
        }

        /// <summary>
        /// Clear the dest folder and create it
        /// and then copy all the stuff from the assets folder
        /// </summary>
        void PrepareFolder(string template_folder,string output_folder)
        {
            if (Directory.Exists(output_folder))
            {
                Directory.Delete(output_folder, true);
            }
            Directory.CreateDirectory(output_folder);
            DirectoryInfo srcFolder = new DirectoryInfo(template_folder);
            srcFolder.CopyTo(output_folder, true);

        }
        /// <summary>
        /// Arranges the pages into a hierarchy so that child pages can be accessed via parent page
        /// </summary>
        void PopulateChildHierarchy(IEnumerable<Page> pages)
        {
            _child_pages = new Dictionary<int, List<Page>>();
            int parent_page_id;
            foreach (Page page in pages){
                
                parent_page_id = page.ParentPageID ?? -1; 
                if(!_child_pages.Keys.Contains(parent_page_id)){
                    _child_pages.Add(parent_page_id,new List<Page>());
                }
                _child_pages[parent_page_id].Add(page);

            }
        }

        /// <summary>
        /// writes a single page to disk. Recursively calls its child pages
        /// </summary>
        /// <param name="page">Page being rendered</param>
        /// <param name="html_template_file">Path to the template file with complete path which is used by this page </param>
        /// <param name="base_url">Prepath that needs to be added to links</param>
        /// <param name="current_page_level">The level of the page being rendered</param>
        public void RenderPage(Page page, string html_template_file, string base_url,int current_page_level)
        {
            HtmlDocument doc = UrlHelper.ConvertLinks(base_url,html_template_file);

            var content_rows = page.Contents;


            foreach (Content row in content_rows) {
                
                //////////////////// Populate content ids
                if (row.AttributeToMatch != null)
                {
                    HtmlNodeCollection content_nodes = doc.DocumentNode.SelectNodes("//*[@" + row.AttributeToMatch.ToLower() + "='" + row.ElementMatchCriteria + "']");
                    // The template may lack the element: then there is nothing to fill
                    if (content_nodes == null)
                        continue;
                    foreach (var content_node in content_nodes)
                    {
                        content_node.InnerHtml = row.Html;
                    }
                }
                else {
                    HtmlNode content_node = doc.GetElementbyId(row.ElementMatchCriteria);
                    if (content_node == null)
                        continue;
                    content_node.InnerHtml = row.Html;
                }
            }

            foreach (var menu_row in _website_menus)
            {
                //////////////////// Populate menu ids
                if (menu_row.AttributeToMatch != null)
                {
                    HtmlNodeCollection content_nodes = doc.DocumentNode.SelectNodes("//*[@" + menu_row.AttributeToMatch.ToLower() + "='" + menu_row.ElementMatchCriteria + "']");
                    if (content_nodes == null)
                        continue;
                    foreach (var content_node in content_nodes)
                    {
                        if (menu_row.StartLevel != null)
                            content_node.InnerHtml = BuildHtmlMenu(page.ParentPage, page.ID, menu_row.EndLevel, current_page_level, "");
                        else
                            content_node.InnerHtml = BuildHtmlMenu(null, page.ID, menu_row.EndLevel, current_page_level, "");
                    }
                }
                else {
                    HtmlNode content_node = doc.GetElementbyId(menu_row.ElementMatchCriteria);
                    if (content_node == null)
                        continue;
                    if (menu_row.StartLevel != null)
                        content_node.InnerHtml = BuildHtmlMenu(page.ParentPage, page.ID, menu_row.EndLevel, current_page_level, "");
                    else
                        content_node.InnerHtml = BuildHtmlMenu(null, page.ID, menu_row.EndLevel, current_page_level, "");
                }
            }
            string dest_url = PreviewBasePath + base_url + page.Url;
            string dest_folder_path = PreviewBasePath + base_url;
            if (!Directory.Exists(dest_folder_path))
            {
                Directory.CreateDirectory(dest_folder_path);
            }
            /////// Store the full url of the page
            page.FullUrl = base_url + page.Url;
            /////// Attach base url to all the links in the head and the body
            HtmlNode head_node = doc.DocumentNode.SelectSingleNode("//head");
            head_node.InnerHtml = UrlHelper.AddLinkToBase(base_url, head_node.InnerHtml);
            HtmlNode body_node = doc.DocumentNode.SelectSingleNode("//body");
            body_node.InnerHtml = UrlHelper.AddLinkToBase(base_url, body_node.InnerHtml);
            doc.Save(dest_url);

            dest_url = EditingBasePath + base_url + page.Url;
            dest_folder_path = EditingBasePath + base_url;
            if (!Directory.Exists(dest_folder_path))
            {
                Directory.CreateDirectory(dest_folder_path);
            }
            /////// Add editing code into the page for editing mode
            body_node.InnerHtml =body_node.InnerHtml
                + this.HtmlToInjectForEditing
                + ContentRendererHelper.AddContentEditsToPage(page.ID, content_rows);

            doc.Save(dest_url);

            //////// Read all the child pages and then call recursively
            string page_url = base_url + page.Folder + "/";
            if (_child_pages.Keys.Contains(page.ID))
            {
                List<Page> child_pages = _child_pages[page.ID];
                foreach (Page cp in child_pages)
                {
                    RenderPage(cp, this.WebsiteTemplatePath, page_url,current_page_level + 1);
                }
            }
        }
        /// <summary>
        /// Load the menu settings for the website
        /// </summary>
        /// <param name="website_id"></param>
        public void LoadWebsiteMenus(int website_id)
        {
            Repository<physical.Menu> menu_db = new Repository<physical.Menu>();
            _website_menus = menu_db.GetAll().Where(menu_rows => menu_rows.WebsiteID == website_id).ToList();
        }
        /// <summary>
        /// Builds the menu for a given page
        /// Please pases the current menu level for top level pages
        /// </summary>
        /// <param name="base_page">The base page for which this menu is built,The values are passed onlt from the method. For the intial call please use NULL</param>
        /// <param name="curr_page_id">Id of the page   </param>
        /// <param name="max_level">Maximum level of recursion</param>
        /// <param name="curr_menu_level">Menu level Page specified by curr_page_id</param>
        /// <param name="url_prefix">Prefix that needs to be used for making up the links for the top level pages</param>
        /// <returns>The HTML digest of the menu</returns>
        public string BuildHtmlMenu(Page base_page,int curr_page_id,int? max_level,int curr_menu_level,string url_prefix)
        {
             
            List<Page> child_pages=new List<Page>();
            // If it is the top most page then it will not have the parent so  we read all the top level pages of the website
            if (base_page == null)
            {
                CMSDBDataContext db=new CMSDBDataContext();
                child_pages = db.Pages.Where(pages_row => pages_row.ParentPageID == null && pages_row.WebsiteID == this.WebsiteID).OrderBy(pages_row => pages_row.Position).ToList();
                for (int i = 1; i < curr_menu_level; i++)
				{
					url_prefix+="../";	
				}

            }
            else { 
                /////// Read all the child pages and then call recursively
                child_pages=base_page.Pages.ToList();
            }
            StringBuilder sb = new StringBuilder();
            bool menu_list_created = false;
            foreach (Page cp in child_pages)
            {
                // if it is the first iteration then make this one a list
                if (menu_list_created == false)
                {
                    sb.AppendLine("<ul>");
                    menu_list_created = true;
                }
                // Add the menu item
                // If it is the current page being edited then add this class
                if (curr_page_id == cp.ID)
                {
                    sb.AppendLine("<li><A class=\"sel\" href=\"");
                }
                else
                {
                    sb.AppendLine("<li><A href=\"");
                }
                sb.AppendLine(url_prefix + cp.Url);                
                sb.AppendLine("\" ><SPAN></SPAN>");
                sb.AppendLine(cp.Title);
                sb.AppendLine("</A>");

                /////// Read all the child pages and then call recursively
                if (max_level != null && max_level > curr_menu_level)
                {
                    string more_prefix_for_child = url_prefix;
                    if (cp.Folder != null)
                        more_prefix_for_child += cp.Folder + "/";
                        

                    sb.AppendLine(BuildHtmlMenu(cp, curr_page_id, max_level, curr_menu_level + 1, more_prefix_for_child));
                    
                }
                sb.AppendLine("</LI>");
            }
            if (menu_list_created)
            {
                sb.AppendLine("</ul>");
                menu_list_created = false;
            }
            return sb.ToString();
        }
        /// <summary>
        /// Publishes a new websiite
        /// </summary>
        public void PublishWebsite()
        {
            this.RenderWebsite();
            if (StringUtils.IsBlank(WebsiteProductionPath)) 
            {       
                return; 
            }
            if (!Directory.Exists(WebsiteProductionPath))
            {
                Directory.CreateDirectory(WebsiteProductionPath);
            }
            var srcFolder = new DirectoryInfo(PreviewBasePath);
            srcFolder.CopyTo(WebsiteProductionPath, true);
        }
    }
}
