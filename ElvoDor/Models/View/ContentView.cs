/*
 * Form model for editing a Content. The constructor copies the six Content fields in, the data
 * annotations validate posted values, and ExportValuesToContent writes them back onto a Content.
 * This gives a round trip from entity to form to entity.
 */
using System.Web;
using System.Web.Mvc;

using System.ComponentModel.DataAnnotations;

using ElvoDor.Models.physical;

namespace ElvoDor.Models.View
{
    public class ContentView
    {
        [Required(ErrorMessage="The ID field is required.")]
        public int ID { get; set; }

        [Required(ErrorMessage="The Title field is required.")]
        [StringLength(150)]
        public string Title { get; set; }

        [Required(ErrorMessage="The Html field is required.")]
        [DataType(DataType.MultilineText)]
        public string Html { get; set; }

        [Required(ErrorMessage="The Element Match Criteria field is required.")]
        [StringLength(150)]
        public string ElementMatchCriteria { get; set; }

        [Required(ErrorMessage="The Element Match Criteria field is required.")]
        [StringLength(40)]
        public string AttributeToMatch { get; set; }

        [Required(ErrorMessage="The Page ID field is required.")]
        public int PageID { get; set; }


        /// <summary>
        /// from_obj must be non-null, since every field is read from it.
        /// </summary>
        public ContentView(ElvoDor.Models.physical.Content from_obj)
        {
            this.AttributeToMatch = from_obj.AttributeToMatch;
            this.ElementMatchCriteria = from_obj.ElementMatchCriteria;
            this.Html = from_obj.Html;
            this.ID = from_obj.ID;
            this.PageID = from_obj.PageID;
            this.Title = from_obj.Title;
        }

        /// <summary>
        /// The MVC model binder needs this parameterless constructor to build the object from
        /// posted form values.
        /// </summary>
        public ContentView() { }

        /// <summary>
        /// Every field is overwritten, including ID, so the target takes its identity from the
        /// posted ID rather than keeping its own.
        /// </summary>
        public void ExportValuesToContent(ElvoDor.Models.physical.Content to_obj)
        {
            to_obj.AttributeToMatch = this.AttributeToMatch;
            to_obj.ElementMatchCriteria = this.ElementMatchCriteria;
            to_obj.Html = this.Html;
            to_obj.ID = this.ID;
            to_obj.PageID = this.PageID;
            to_obj.Title = this.Title;
        }
    }
}
