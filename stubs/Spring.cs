// Stand-in for Spring.NET's XML application context (Spring.Core is not served by NuGet): reads
// <objects><object id type><property name value/></object></objects> from a file, creates the
// object named by its type and sets its properties. Only what the program calls.
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Spring.Context;
using Spring.Objects.Factory;

namespace Spring.Objects.Factory
{
    public interface IObjectFactory
    {
        object GetObject(string name);
    }
}

namespace Spring.Context
{
    public interface IApplicationContext : IObjectFactory
    {
    }
}

namespace Spring.Context.Support
{
    public class XmlApplicationContext : IApplicationContext
    {
        private readonly XDocument _objects;

        /// <summary>
        /// "~/" is the application's folder: the web root in a web host.
        /// </summary>
        public XmlApplicationContext(string location)
        {
            if (location.StartsWith("~/"))
                location = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, location.Substring(2));
            _objects = XDocument.Load(location);
        }

        public object GetObject(string name)
        {
            XElement definition = _objects.Root.Elements().Single(e => e.Name.LocalName == "object" && (string)e.Attribute("id") == name);
            object created = Activator.CreateInstance(Type.GetType((string)definition.Attribute("type"), true));
            foreach (XElement property in definition.Elements().Where(e => e.Name.LocalName == "property"))
            {
                PropertyInfo prop = created.GetType().GetProperty((string)property.Attribute("name"));
                prop.SetValue(created, TypeDescriptor.GetConverter(prop.PropertyType).ConvertFromInvariantString((string)property.Attribute("value")), null);
            }
            return created;
        }
    }
}
