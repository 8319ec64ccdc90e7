/*
 * Builds an inline script block for the editing copy of a page. Each content row becomes an entry
 * in the JavaScript object _contents_hash, keyed by its match attribute and value, and the block
 * ends by setting _page_id.
 */
using System.Collections.Generic;
using System.Text;
using ElvoDor.Models.physical;

namespace SimpleCMS.Models.Helpers {
    public static class ContentRendererHelper {
        /// <summary>
        /// Creates the javascript object injected into the HTML to facilitate editing
        /// </summary>
        /// <param name="page_contents">The collection of Content objects which need to be injected</param>
        /// <returns></returns>
        public static string AddContentEditsToPage(int page_id, IEnumerable<Content> page_contents) {

            StringBuilder sb = new StringBuilder("<script type=\"text/javascript\">");

            foreach (Content row in page_contents) {
                sb.AppendLine();
                sb.Append("_contents_hash[\"");
                // A null AttributeToMatch falls back to "id". For example, criteria "main" gives
                // the key _contents_hash["id='main'"].
                sb.Append((row.AttributeToMatch ?? "id").Trim());
                sb.Append("='");

                sb.Append(row.ElementMatchCriteria);
                sb.Append("'\"] = {");

                sb.Append("\"ID\":\"");
                sb.Append(row.ID);
                sb.Append("\",  ");

                sb.Append("\"PageID\":\"");
                sb.Append(row.PageID);
                sb.Append("\",  ");

                sb.Append("\"ElementMatchCriteria\":\"");
                sb.Append(row.ElementMatchCriteria);
                sb.Append("\", ");

                sb.Append("\"AttributeToMatch\":\"");
                sb.Append(row.AttributeToMatch);
                sb.Append("\", ");

                sb.Append("\"Html\":\"");
                // Only Html and Title go through EscapeJS, because they hold free text that can
                // include quotes, line breaks or markup.
                sb.Append(row.Html.EscapeJS());
                sb.Append("\", ");

                sb.Append("\"Title\":\"");
                sb.Append(row.Title.EscapeJS());
                sb.Append("\" }");
            }
            sb.AppendLine();
            sb.Append("_page_id=");
            sb.Append(page_id);

            sb.Append("</script>");
            return sb.ToString();
        }
        public static string EscapeJS(this string str) {
            // Backslashes are doubled first, so the backslashes added for quotes are not doubled
            // again. Carriage returns are dropped, and "</" becomes "<\/" so that a "</script>" in
            // the content cannot close the inline script. For example, a"b becomes a\"b.
            return str.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "").Replace("</", "<\\/");
        }
    }
}
