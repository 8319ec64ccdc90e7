// Stand-in for Suteki.Common.Repositories (Suteki.Common is not served by NuGet): the repository
// factory and the generic LINQ to SQL repository that the program calls, written from its callers.
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;

namespace Suteki.Common.Repositories
{
    public interface IRepository
    {
        void SubmitChanges();
    }

    /// <summary>
    /// The program's factory is set once at start; each repository asks it for a data context.
    /// </summary>
    public abstract class RepositoryFactory
    {
        private static RepositoryFactory _instance;

        public Dictionary<string, IRepository> Repositories { get; set; }

        public abstract DataContext GetNewDataContext();

        public static void SetInstance(RepositoryFactory factory)
        {
            _instance = factory;
        }

        public static RepositoryFactory GetInstance()
        {
            return _instance;
        }
    }

    /// <summary>
    /// The rows of T on a data context of its own, from the factory.
    /// </summary>
    public class Repository<T> : IRepository where T : class
    {
        private readonly DataContext _data_context;

        public Repository()
        {
            _data_context = RepositoryFactory.GetInstance().GetNewDataContext();
        }

        public IQueryable<T> GetAll()
        {
            return _data_context.GetTable<T>();
        }

        /// <summary>
        /// The row whose mapped primary key is id, or null.
        /// </summary>
        public T GetById(int id)
        {
            var key_member = _data_context.Mapping.GetMetaType(typeof(T)).IdentityMembers.Single().Member;
            ParameterExpression row = Expression.Parameter(typeof(T), "row");
            var key_is_id = Expression.Lambda<Func<T, bool>>(Expression.Equal(Expression.MakeMemberAccess(row, key_member), Expression.Constant(id)), row);
            return GetAll().SingleOrDefault(key_is_id);
        }

        public void InsertOnSubmit(T entity)
        {
            _data_context.GetTable<T>().InsertOnSubmit(entity);
        }

        public void DeleteOnSubmit(T entity)
        {
            _data_context.GetTable<T>().DeleteOnSubmit(entity);
        }

        public void SubmitChanges()
        {
            _data_context.SubmitChanges();
        }
    }
}
