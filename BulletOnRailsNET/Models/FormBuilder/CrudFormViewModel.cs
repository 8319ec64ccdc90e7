using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Web;

namespace BulletOnRailsNET.Models.FormBuilder
{
    /// <summary>
    /// For CRUD-based views, built so generic forms can be built
    /// </summary>
    /// <typeparam name="CrudClass"></typeparam>
    public class CrudFormViewModel<CrudClass>
    {
        //store the list to use
        public IEnumerable<CrudClass> List { get; set; }

        //store the current model for creation or editing
        public CrudClass CurrentModel { get; set; }

        //store the properties to crud
        public IEnumerable<PropertyInfo> PropertiesToCrud { get; set; }

        //metadata type from annotation
        public Type MetadataType { get; set; }

        //status message
        public string StatusMessage { get; set; }

        //the parent ID (for renaming purposes)
        public int ParentID { get; set; }
    }
}
