/*
 * Sets up the application at startup: registers routes, initializes the repository factory and its
 * data sources, and registers it as the global instance before the generic repositories are
 * initialized. It then loads a "gene_conf" object from a Spring XML context into
 * GeneConfiguration.
 */
using System.Web.Mvc;
using System.Web.Routing;
using ClubDataRegister.Models.logical;
using ElvoDor.Models.logical.configuration;
using Spring.Context;
using Spring.Context.Support;
using Spring.Objects.Factory;
using Suteki.Common.Repositories;

namespace ElvoDor {

    public partial class MvcApplication : System.Web.HttpApplication {
        protected void Application_Start() {
            RegisterRoutes(RouteTable.Routes);

            //prepare the rep factory
            CmsRepositoryFactory repFactory = new CmsRepositoryFactory();
            repFactory.InitializeClubDataRepository(); //allows for alternative datasources
            repFactory.InitializeDataContext(); //allows for multiple contexts
            
            //prepare the repositories
            RepositoryFactory.SetInstance(repFactory);
            repFactory.InitializeGenericRepositories();

            //prepare configuration object
            IApplicationContext ctx = new XmlApplicationContext("~/configuration/configuration.XML");
            // The cast requires the "gene_conf" object defined in configuration.XML to be a
            // GeneConfiguration.
            GeneConfiguration.SetInstance((GeneConfiguration)ctx.GetObject("gene_conf"));
        }
    }
}
