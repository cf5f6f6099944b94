/*
 * Thin data-access wrapper over an IDataPersist resolved from ServiceTaker by a key. Queries apply
 * the given expression to the store's queryable and then list the matches or take the first one.
 * Writes and unit-of-work actions are passed straight to the store. An empty key leaves the store
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using AlneDor.Framework.Model;
using AlneDor.Framework.Services;


namespace AlneDor.BillCodeService
{
    public class DBService 
    {
        protected IDataPersist _db = null;

        public DBService(string dbkey)
        {
            if(!string.IsNullOrEmpty(dbkey))
              _db = ServiceTaker.GetService<IDataPersist>(dbkey);
        }

        public IDataPersist DataRepository { get { return _db; } }




        /// <summary>
        /// ToList runs the query at once, so the caller gets a materialized list.
        /// </summary>
        public IList<T> GetList<T>(Expression<Func<T, bool>> exp) where T : class ,new()
        {
            var queryable = _db.GetQueryable<T>();

            return queryable.Where(exp).ToList();
        }

        public T Get<T>(Expression<Func<T, bool>> exp) where T : class, new()
        {
            var queryable = _db.GetQueryable<T>();

            return queryable.Where(exp).FirstOrDefault();
        }


        public void Add(object entity)
        { 
           _db.Add(entity);
        }

        public void Update(object entity)
        {
            _db.Update(entity);
        }

        public void WorkUnitAct(Action action)
        {
            _db.WorkUnitAct(action);
        }


    }

    


}
