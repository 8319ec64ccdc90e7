/*
 * Maps .NET types to HTML5 input type names for the form builder, with a single shared instance
 * that is created lazily. The constructor registers numeric and date types, both plain and
 * nullable, plus bool. A lookup walks up the base-type chain until it finds a registered type or
 * runs out of base types.
 */
using System;
using System.Collections.Generic;

namespace BulletOnRailsNET.Models.FormBuilder
{
    /// <summary>
    /// A registry that contains the mapping of .NET types to input controls
    /// </summary>
    public class PropertyBinderRegister
    {
        private static PropertyBinderRegister _main_instance = null;

        private Dictionary<Type, string> _available_editors;
        /// <summary>
        /// Returns the dictionary itself, so entries that callers add or remove change later
        /// lookups.
        /// </summary>
        public Dictionary<Type, string> AvailableBinders { get { return _available_editors; } }

        public PropertyBinderRegister()
        {
            _available_editors = new Dictionary<Type, string>();

            //prepare the HTML5 editors for different types
            _available_editors.Add(typeof(Nullable<short>), "number");
            _available_editors.Add(typeof(Nullable<int>), "number");
            _available_editors.Add(typeof(Nullable<float>), "number");
            _available_editors.Add(typeof(Nullable<double>), "number");
            _available_editors.Add(typeof(Nullable<decimal>), "number");
            _available_editors.Add(typeof(Nullable<DateTime>), "date");
            _available_editors.Add(typeof(bool), "checkbox");
            _available_editors.Add(typeof(int), "number");
            _available_editors.Add(typeof(short), "number");
            _available_editors.Add(typeof(float), "number");
            _available_editors.Add(typeof(double), "number");
            _available_editors.Add(typeof(decimal), "number");
            _available_editors.Add(typeof(DateTime), "date");
        }

        /// <summary>
        /// If null, assumes if not in list then just dump to a string generically
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetHTMLInputType(Type type)
        {
            if (type == null) return null;

            if (AvailableBinders.ContainsKey(type))
            {
                return AvailableBinders[type];
            }
            else
            {
                // Example: a string property has no entry, so the lookup tries Object and then
                // null, and returns null. BuildField treats that null as "text".
                return GetHTMLInputType(type.BaseType);
            }
        }


        /// <summary>
        /// The first call creates the shared instance. Later calls return that same object.
        /// </summary>
        public static PropertyBinderRegister GetInstance()
        {
            if(_main_instance == null) _main_instance = new PropertyBinderRegister();
            return _main_instance;
        }
    }
}
