// 代替外部框架 Obmetra.FrameWork7 的数据库访问接口：查询、数据访问层与事务。
using System;

namespace Obmetra.FrameWork7.Services.ORM
{
    /// <summary>
    /// 一个数据库的访问入口
    /// </summary>
    public interface IDbProvider : IDisposable
    {
        /// <summary>
        /// 实体查询
        /// </summary>
        IQuery<T> GetQuery<T>() where T : class;

        /// <summary>
        /// 实体的数据访问层
        /// </summary>
        IDal<T> GetDal<T>() where T : class;

        /// <summary>
        /// 开始事务
        /// </summary>
        void Begin();

        /// <summary>
        /// 提交事务
        /// </summary>
        void Commit();

        /// <summary>
        /// 回滚事务
        /// </summary>
        void Rollback();
    }

    /// <summary>
    /// 可直接执行 SQL 的数据库访问入口
    /// </summary>
    public interface IDbProviderExtend
    {
        /// <summary>
        /// SQL 执行助手（事务中用事务的连接）
        /// </summary>
        Helper.Database.DbHelper GetDbHelper();
    }
}
