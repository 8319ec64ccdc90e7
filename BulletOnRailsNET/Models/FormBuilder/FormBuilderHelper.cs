/*
 * Builds HTML for generic CRUD screens by reflecting over a model's properties. BuildForm reads an
 * optional MetadataType attribute, calls BuildField for each property, and gathers tooltip setup
 * calls into a script function. BuildField takes its input type from PropertyBinderRegister and
 * its validation attributes, display name and description from data-annotation attributes, looked
 * up on the metadata class when it has a property of the same name. The table helpers and the
 * JS-object helpers turn property values into HTML cells or quoted JavaScript literals.
 */
using BulletOnRails4NET;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;

namespace BulletOnRailsNET.Models.FormBuilder
{
    public class FormBuilderHelper
    {

        /// <summary>
        /// Upper limit for the size attribute, so a long StringLength does not make a very wide
        /// input box.
        /// </summary>
        private const int MAX_FIELD_SIZE = 150;
        private const int CHAR_SIZE = 1;
        /// <summary>
        /// Builds the entire form for editing
        /// </summary>
        /// <param name="curr_model"></param>
        /// <param name="props_for_form"></param>
        /// <returns></returns>
        public static string BuildForm(object curr_model, IEnumerable<System.Reflection.PropertyInfo> props_for_form)
        {
            List<string> js_calls = new List<string>();

            StringBuilder output = new System.Text.StringBuilder();

            Type metadata_type = null;

            // Only the first MetadataType attribute is used, and inherited attributes count; with
            // none, metadata_type stays null and fields read attributes from the model's own
            // properties.
            object[] metadata_attribs = curr_model.GetType().GetCustomAttributes(typeof(MetadataTypeAttribute), true);
            if (metadata_attribs.Length > 0)
            {
                MetadataTypeAttribute metadata_att = (MetadataTypeAttribute)metadata_attribs[0];
                metadata_type = metadata_att.MetadataClassType;
            }

            foreach (PropertyInfo prop in props_for_form)
            {
                // Each BuildField call may add tooltip calls to js_calls, which are written out
                // below after every field.
                output.AppendLine(BuildField(curr_model, prop, js_calls, metadata_type));
            }

            // The script only defines UseFormExtensions; it is not called here, so the page must
            // call it (for example, once jQuery is loaded) for the tooltips to work.
            output.AppendLine("<script> \n function UseFormExtensions() {");
            output.AppendLine(string.Join("\n", js_calls.ToArray()));
            output.AppendLine("} </script>");
            return output.ToString();
        }


        /// <summary>
        /// Turns an enumerable of objects into a JSON array
        /// </summary>
        /// <param name="models"></param>
        /// <param name="props_for_table"></param>
        /// <returns></returns>
        public static string ToJSObjectArray(IEnumerable<object> models, IEnumerable<System.Reflection.PropertyInfo> props_for_table)
        {
            StringBuilder output = new StringBuilder();
            output.AppendLine("[");
            List<string> js_props = new List<string>();
            // Each model becomes one object literal through ToJSObject; with an empty sequence the
            // result is just the brackets around an empty line.
            foreach (object curr_model in models)
            {
                js_props.Add(ToJSObject(curr_model, props_for_table));
            }

            output.AppendLine(string.Join(",", js_props.ToArray()));
            output.AppendLine("]");

            return output.ToString();
        }

        /// <summary>
        /// Turns an object into a JSON object
        /// </summary>
        /// <param name="curr_model"></param>
        /// <param name="props_for_table"></param>
        /// <returns></returns>
        public static string ToJSObject(object curr_model, IEnumerable<System.Reflection.PropertyInfo> props_for_table)
        {
            StringBuilder output = new System.Text.StringBuilder();
            output.AppendLine("{");
            List<string> js_props = new List<string>();
            foreach (PropertyInfo prop in props_for_table)
            {
                object val = prop.GetValue(curr_model, null);
                if (val == null) val = "";
                // Every value is written as a double-quoted string whatever its type, and a null
                // becomes an empty string. The .replace appended in the output puts back any
                // "script>" that EscapeJS swapped for the placeholder.
                js_props.Add(prop.Name + " : \"" + EscapeJS(val.ToString()) + "\".replace(/GENENOSCRIPT/g,'script>')");
            }

            output.AppendLine(string.Join(",", js_props.ToArray()));
            output.AppendLine("}");

            return output.ToString();
        }

        public static string EscapeJS(string str)
        {
            // The order of the replacements matters. Backslashes are doubled first so that the
            // backslashes added later are not doubled again. "script>" becomes the placeholder
            // before "</" is changed. For example, "</script>" becomes "</GENENOSCRIPT" and then
            // "<\/GENENOSCRIPT", which the browser reads back as "</GENENOSCRIPT" and the emitted
            // .replace turns into "</script>". Carriage returns are dropped.
            return str.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "").Replace("script>", "GENENOSCRIPT").Replace("</", "<\\/");
        }

        /// <summary>
        /// Builds the table header
        /// </summary>
        /// <param name="props_for_table"></param>
        /// <returns></returns>
        public static string BuildTableHeader(IEnumerable<System.Reflection.PropertyInfo> props_for_table, Type metadata_type)
        {
            string display_name;
            StringBuilder output = new StringBuilder();
            foreach (PropertyInfo prop in props_for_table)
            {
                output.Append("<th>");

                PropertyInfo final_prop = prop;
                // A metadata class without a property of this name falls back to the model
                // property, so the header is still produced.
                if (metadata_type != null)
                {
                    final_prop = metadata_type.GetProperty(prop.Name);
                    if (final_prop == null) final_prop = prop;
                }

                // The humanized property name is the default label, and a non-empty
                // DisplayAttribute Name on the chosen property replaces it.
                display_name = StringUtils.HumanizeString(final_prop.Name);

                //check annotations for display name
                object[] display_attribs = final_prop.GetCustomAttributes(typeof(DisplayAttribute), true);

                if (display_attribs.Length > 0)
                {
                    DisplayAttribute display_att = (DisplayAttribute)display_attribs[0];
                    if (!string.IsNullOrEmpty(display_att.Name))
                    {
                        display_name = display_att.Name;
                    }
                }

                output.Append(display_name);
                output.Append("</th>");
            }
            return output.ToString();
        }

        /// <summary>
        /// Gets the table cells
        /// </summary>
        /// <param name="curr_model"></param>
        /// <param name="props_for_table"></param>
        /// <returns></returns>
        public static string BuildTableCells(object curr_model, IEnumerable<System.Reflection.PropertyInfo> props_for_table, Type metadata_type)
        {
            // Unlike the header, cells ignore metadata_type, because values always come from the
            // model property itself; nulls become empty cells and every value is HTML-encoded.
            StringBuilder output = new StringBuilder();
            foreach (PropertyInfo prop in props_for_table)
            {
                output.Append("<td>");
                object val = prop.GetValue(curr_model, null);
                if (val == null) val = "";

                output.Append(HttpUtility.HtmlEncode(val.ToString()));
                output.Append("</td>");
            }
            return output.ToString();
        }

        /// <summary>
        /// Generates the label html
        /// </summary>
        /// <param name="field_name"></param>
        /// <param name="display_name"></param>
        /// <returns></returns>
        public static string BuildLabel(string field_name, string display_name)
        {
            // field_name and display_name are inserted without encoding, and the label's for
            // attribute matches the id that BuildField gives the input.
            string output = "<div class=\"editor-label\">";
            output += "<label for=\"" + field_name + "\">" + display_name + "</label>";
            output += "</div>";
            return output;
        }

        /// <summary>
        /// Generates the HTML for each field to be edited
        /// </summary>
        /// <param name="curr_model"></param>
        /// <param name="prop"></param>
        /// <param name="js_calls"></param>
        /// <returns></returns>
        public static string BuildField(object curr_model, System.Reflection.PropertyInfo prop, List<string> js_calls, Type metadata_type)
        {
            string display_name = StringUtils.HumanizeString(prop.Name);

            // A null result means no registered type matched this type or its base types, so the
            // field falls back to a plain text input.
            string input_type = PropertyBinderRegister.GetInstance().GetHTMLInputType(prop.PropertyType);
            if (input_type == null)
            {
                input_type = "text";
            }

            // The value is read before prop may be switched to the metadata property below, so it
            // always comes from the model instance.
            object curr_val = prop.GetValue(curr_model, null);

            string val = curr_val == null ? "" : curr_val.ToString();
          
            //the value is attribute encoded
            string output = "<input type=\"" + input_type + "\" value=\"" + HttpUtility.HtmlAttributeEncode(val) + "\" name=\"" + prop.Name + "\" id=\"" + prop.Name + "\"";

            bool checkbox = false;
            // Default width for the size attribute when no StringLength attribute is found.
            int max_length = 10;
            // A checkbox markup is rebuilt with a fixed value of true and a checked attribute
            // taken from the current value. The cast requires a bool value, which holds because
            // only typeof(bool) maps to "checkbox".
            if (input_type == "checkbox") //do special stuff for checkboxes
            {
                checkbox = true;
                
                //add in required information
                val = (bool)curr_val ? "checked=\"checked\"" : "";
                output = "<input type=\"" + input_type + "\" value=\"true\" name=\"" + prop.Name + "\" id=\"" + prop.Name + "\" " + val;
            }
      
            //first check to see if this is mapped to a metadata class
            if (metadata_type != null)
            {
                // From here on prop may be the metadata class property, so every attribute lookup
                // below reads annotations from the metadata class while the name stays the same.
                PropertyInfo meta_prop = metadata_type.GetProperty(prop.Name);
                if (meta_prop == null) meta_prop = prop;
                else prop = meta_prop;
            }

            //next check if this is a string with max length specified
            object[] stringlength_attribs = prop.GetCustomAttributes(typeof(StringLengthAttribute), true);

            if (stringlength_attribs.Length > 0)
            {
                StringLengthAttribute strlen_att = (StringLengthAttribute)stringlength_attribs[0];
                output += " maxlength=\"" + strlen_att.MaximumLength + "\"";
                // Worked example: StringLength(200) gives maxlength="200" but size="150";
                // StringLength(40) gives both as 40.
                int new_max_length = strlen_att.MaximumLength;

                //reset to the maximum size
                max_length = new_max_length > MAX_FIELD_SIZE ? MAX_FIELD_SIZE : new_max_length;
            }

            //now check if this is required
            if (!checkbox)
            {
                object[] required_attribs = prop.GetCustomAttributes(typeof(RequiredAttribute), true);
                if (required_attribs.Length > 0)
                {
                    output += " required=\"required\"";
                }
            }

            //if description, add title so it shows
            object[] description_attribs = prop.GetCustomAttributes(typeof(DisplayAttribute), true);

            if (description_attribs.Length > 0)
            {
                DisplayAttribute display_att = (DisplayAttribute)description_attribs[0];
                if (!string.IsNullOrEmpty(display_att.Description))
                {
                    // The description becomes a title attribute, and a matching tooltip call keyed
                    // by the element id is queued for UseFormExtensions.
                    output += " title=\"" + display_att.Description + "\"";
                    js_calls.Add("$(\"#" + prop.Name + "\").tooltip();");
                }
                if (!string.IsNullOrEmpty(display_att.Name))
                {
                    display_name = display_att.Name;
                }
            }

            //now check ranges
            object[] range_attribs = prop.GetCustomAttributes(typeof(RangeAttribute), true);

            if (range_attribs.Length > 0)
            {
                RangeAttribute range_att = (RangeAttribute)range_attribs[0];
                output += " min=\"" + range_att.Minimum + "\" max=\"" + range_att.Maximum + "\" ";
            }


            //now check patterns
            object[] pattern_attribs = prop.GetCustomAttributes(typeof(RegularExpressionAttribute), true);

            if (pattern_attribs.Length > 0)
            {
                RegularExpressionAttribute pattern_att = (RegularExpressionAttribute)pattern_attribs[0];
                output += " pattern=\"" + pattern_att.Pattern + "\" ";
            }

            //now check readonly
            object[] editable_attribs = prop.GetCustomAttributes(typeof(EditableAttribute), true);

            if (editable_attribs.Length > 0)
            {
                EditableAttribute edit_att = (EditableAttribute)editable_attribs[0];
                if (!edit_att.AllowEdit) output += " disabled=\"disabled\" ";
            }

            //now check for datatype stuff
            object[] annotation_attribs = prop.GetCustomAttributes(typeof(DataTypeAttribute), true);
            bool use_textarea = false;
            if (annotation_attribs.Length > 0)
            {
                DataTypeAttribute annotation_att = (DataTypeAttribute)annotation_attribs[0];
                // Multiline text changes the element by string replacement: the type="text"
                // attribute is removed and "<input" becomes a 5-row textarea, so it works only on
                // the markup built above.
                if (annotation_att.DataType == DataType.MultilineText)
                {
                    output = output.Replace("type=\"text\"", "");
                    output = output.Replace("<input", "<textarea cols=\"20\" rows=\"5\" ");

                    use_textarea = true;
                }
                else
                {
                    //if its HTML5, then use HTML5 types
                    string input_type_ext = "";
                    if (annotation_att.DataType == DataType.EmailAddress)
                    {
                        input_type_ext = "email";
                    }
                    else if (annotation_att.DataType == DataType.Url)
                    {
                        input_type_ext = "url";
                    }
                    else if (annotation_att.DataType == DataType.PhoneNumber)
                    {
                        input_type_ext = "tel";
                    }

                    // This replacement only affects markup that still contains type="text", so
                    // inputs whose registered type is number, date or checkbox keep their type.
                    output = output.Replace("type=\"text\"", "type=\"" + input_type_ext + "\"");
                }

            }

            //set the sizes
            if (!checkbox)
            {
                output += " size=\"" + max_length + "\"";
            }


            if (use_textarea)
            {
                // Textarea content goes between the tags, HTML-encoded, while input elements are
                // closed as self-closing tags.
                output += " >" + HttpUtility.HtmlEncode(val) + "</textarea>";
            }
            else
            {
                output += " />";
            }


            //add in the type for booleans so they can be reset
            if (checkbox)
            {
                output += "<input type=\"hidden\" value=\"false\" name=\"" + prop.Name + "\" />";
            }

            return BuildLabel(prop.Name, display_name) + "<div class=\"editor-field\">" + output + "</div>";
        }
    }
}
