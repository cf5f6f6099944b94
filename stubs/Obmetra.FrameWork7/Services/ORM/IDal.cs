// 代替外部框架 Obmetra.FrameWork7 的数据访问层：按条件取、计数、增、删，交给 linq2db。
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using LinqToDB;

namespace Obmetra.FrameWork7.Services.ORM
{
    /// <summary>
    /// 实体的数据访问层；cache 参数（是否用缓存）在此不起作用，每次都读库。
    /// </summary>
    public interface IDal<T> where T : class
    {
        /// <summary>
        /// 取第一条符合条件的实体，没有时为 null
        /// </summary>
        T Get(Expression<Func<T, bool>> where, bool cache = true);

        /// <summary>
        /// 取第一条符合条件的实体的一个值
        /// </summary>
        TResult Get<TResult>(Expression<Func<T, TResult>> select, Expression<Func<T, bool>> where);

        /// <summary>
        /// 取全部符合条件的实体
        /// </summary>
        IList<T> GetList(Expression<Func<T, bool>> where, bool cache = true);

        /// <summary>
        /// 符合条件的行数
        /// </summary>
        int Count(Expression<Func<T, bool>> where, bool cache = true);

        /// <summary>
        /// 新增一个实体
        /// </summary>
        void Add(T entity, bool cache = true);

        /// <summary>
        /// 新增多个实体
        /// </summary>
        void Add(IEnumerable<T> entities, bool cache = true);

        /// <summary>
        /// 按主键更新一个实体
        /// </summary>
        void Update(T entity);

        /// <summary>
        /// 按主键删除一个实体
        /// </summary>
        void Delete(T entity);

        /// <summary>
        /// 按主键删除多个实体
        /// </summary>
        void Delete(IEnumerable<T> entities);

        /// <summary>
        /// 删除符合条件的行
        /// </summary>
        void Delete(Expression<Func<T, bool>> where);
    }

    /// <summary>
    /// 数据访问层：用所属访问入口当时的连接（事务中为事务连接）
    /// </summary>
    class Dal<T> : IDal<T> where T : class
    {
        readonly DbProvider provider;

        public Dal(DbProvider provider)
        {
            this.provider = provider;
        }

        public T Get(Expression<Func<T, bool>> where, bool cache = true)
        {
            return provider.Run(db => db.GetTable<T>().Where(where).FirstOrDefault());
        }

        public TResult Get<TResult>(Expression<Func<T, TResult>> select, Expression<Func<T, bool>> where)
        {
            return provider.Run(db => db.GetTable<T>().Where(where).Select(select).FirstOrDefault());
        }

        public IList<T> GetList(Expression<Func<T, bool>> where, bool cache = true)
        {
            return provider.Run(db => db.GetTable<T>().Where(where).ToList());
        }

        public int Count(Expression<Func<T, bool>> where, bool cache = true)
        {
            return provider.Run(db => db.GetTable<T>().Count(where));
        }

        public void Add(T entity, bool cache = true)
        {
            provider.Run(db => db.Insert(entity));
        }

        public void Add(IEnumerable<T> entities, bool cache = true)
        {
            provider.Run(db => entities.Sum(entity => db.Insert(entity)));
        }

        public void Update(T entity)
        {
            provider.Run(db => db.Update(entity));
        }

        public void Delete(T entity)
        {
            provider.Run(db => db.Delete(entity));
        }

        public void Delete(IEnumerable<T> entities)
        {
            provider.Run(db => entities.Sum(entity => db.Delete(entity)));
        }

        public void Delete(Expression<Func<T, bool>> where)
        {
            provider.Run(db => db.GetTable<T>().Where(where).Delete());
        }
    }
}
