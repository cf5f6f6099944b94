using System;
using System.Data;
using System.Linq;
using System.Linq.Expressions;

namespace AlneDor.Framework.Services
{
    /// <summary>
    /// 持久化服务：一个数据库连接键对应一个实例
    /// </summary>
    public interface IDataPersist
    {
        IQueryable<T> GetQueryable<T>() where T : class;

        /// <summary>
        /// 取第一条符合条件的记录，没有时为 null
        /// </summary>
        T GetSingle<T>(Expression<Func<T, bool>> predicate) where T : class;

        /// <summary>
        /// 按数据过滤器取第一条符合条件的记录
        /// </summary>
        T GetSingle<T>(DataFilter filter, Expression<Func<T, bool>> predicate) where T : class;

        /// <summary>
        /// 新增，返回新主键
        /// </summary>
        object Save(object entity);

        /// <summary>
        /// 新增，返回新主键
        /// </summary>
        object Add(object entity);

        /// <summary>
        /// 修改，返回修改的行数（主键已不在表里时为 0）
        /// </summary>
        int Update(object entity);

        /// <summary>
        /// 主键为 0 时新增，否则修改
        /// </summary>
        void SaveOrUpdate(object entity);

        void Delete(object entity);

        int ExecuteSql(string sql);

        int ExecuteStoreProcedure(string procedure);

        /// <summary>
        /// 每次取得一个新的 SQL 执行器（参数各自独立）
        /// </summary>
        ISqlHelper SqlHelper { get; }

        /// <summary>
        /// 在一个事务中执行；同一线程同一连接键的内层调用并入外层事务
        /// </summary>
        void WorkUnitAct(Action action);

        void WorkUnitAct(Action action, IsolationLevel isolationLevel);
    }
}
