/*
 * Supplies the CMS data layer with a new CMSDBDataContext on each GetNewDataContext call and,
 * through InitializeGenericRepositories, a lookup of generic repositories keyed by entity type
 * name.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using Suteki.Common.Repositories;
using System.Data.Linq;
using ClubDataRegister.Models.logical;
using ElvoDor.Models.physical;


namespace ClubDataRegister.Models.logical
{
    public class CmsRepositoryFactory : RepositoryFactory
    {

        public CmsRepositoryFactory() {}

        public void InitializeClubDataRepository()
        {

        }


        public void InitializeDataContext()
        {
            
        }

        public override DataContext GetNewDataContext()
        {
            return new ElvoDor.Models.physical.CMSDBDataContext();
        }

        public void InitializeGenericRepositories()
        {
            // Each call replaces the whole dictionary, so calling it again never trips
            // Dictionary.Add's duplicate-key exception; keys are simple type names such as "Page",
            // five entries in all.
            Repositories = new Dictionary<string, IRepository>();
            
            Repositories.Add(typeof (Page).Name, new Repository<Page>());
            Repositories.Add(typeof (Content).Name, new Repository<Content>());
            Repositories.Add(typeof(Website).Name, new Repository<Website>());
            Repositories.Add(typeof(Menu).Name, new Repository<Menu>());
            Repositories.Add(typeof(Usr).Name, new Repository<Usr>());

        }

    }

}
