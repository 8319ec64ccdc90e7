/*
 * Builds an inline script block that fills a client-side _contents_hash with one object per page
 * content and then sets _page_id. Each key joins the match attribute and its value, so the client
 * can find a content by element attribute. Html and Title pass through EscapeJS so they fit inside
 * double-quoted JavaScript strings. EscapeJS also masks every "script>" so the markup cannot end
 * the block early, and the emitted replace call restores those tokens in the browser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ElvoDor.Models.physical;
using System.Text;

namespace ElvoDor.Models.Helpers
{
    public static class ContentRendererHelper
    {
        public static string AddContentEditsToPage(int page_id, IEnumerable<Content> page_contents)
        {
            StringBuilder jsscript = new StringBuilder("<script type=\"text/javascript\">");
            foreach (Content content in page_contents)
            {
                jsscript.AppendLine();
                jsscript.Append("_contents_hash[\"");
                // A null AttributeToMatch falls back to "id", so the criteria "header" gives the
                // key id='header'; only the attribute is trimmed, not the criteria.
                jsscript.Append((content.AttributeToMatch ?? "id").Trim());
                jsscript.Append("='");
                jsscript.Append(content.ElementMatchCriteria);
                jsscript.Append("'\"] = {");

                jsscript.Append("\"ID\":\"");
                jsscript.Append(content.ID);                    
                jsscript.Append("\",  ");

                jsscript.Append("\"PageID\":\"");
                jsscript.Append(content.PageID);
                jsscript.Append("\",  ");
                
                jsscript.Append("\"ElementMatchCriteria\":\"");
                jsscript.Append(content.ElementMatchCriteria);
                jsscript.Append("\", ");

                jsscript.Append("\"AttributeToMatch\":\"");
                jsscript.Append(content.AttributeToMatch);
                jsscript.Append("\", ");

                jsscript.Append("\"Html\":\"");                
                jsscript.Append(content.Html.EscapeJS()); 
                // The browser-side replace turns each GENESCPT mask from EscapeJS back into
                // "script>" once the string is evaluated.
                jsscript.Append("\".replace( /GENESCPT/gm,\"script>\") , ");

                jsscript.Append("\"Title\":\"");
                jsscript.Append(content.Title.EscapeJS());                
                jsscript.Append("\" }");
            }

            jsscript.AppendLine();
            jsscript.Append("_page_id=");
            jsscript.Append(page_id);            

            jsscript.Append("</script>");            
            return jsscript.ToString();
        }

        /// <summary>
        /// Backslashes are doubled first so the escapes added later are not doubled again; a null
        /// str throws.
        /// </summary>
        public static string EscapeJS(this string str) {
            return str.Replace("\\", "\\\\")
                .Replace("\"", "\\\"")
                .Replace("\n", "\\n")
                .Replace("\r", "")
                .Replace("script>", "GENESCPT")
                .Replace("</", "<\\/");
        }

    }
}
