using Obmetra.FrameWork7.Helper.Database;
using Obmetra.FrameWork7.Services;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataMigration.Core.DatabaseAccess
{
    /// <summary>
    /// 数据迁移的数据库访问适配器：按数据库区域与连接键连到供应商或接收者的数据库
    /// </summary>
    public class DmDbProvider
    {
        private IDbProvider dbProvider;

        /// <summary>
        /// 连到指定数据库；连接名为连接键，有区域时为“区域.连接键”
        /// </summary>
        /// <param name="dbAreaId">数据库区域</param>
        /// <param name="dbKey">连接键</param>
        /// <returns></returns>
        public DmDbProvider Init(string dbAreaId, string dbKey)
        {
            string name = string.IsNullOrWhiteSpace(dbAreaId) ? dbKey : dbAreaId + "." + dbKey;
            dbProvider = DbProviderManager.GetDbProvider(name);
            return this;
        }

        /// <summary>
        /// SQL 执行助手
        /// </summary>
        public DbHelper GetDbHelper()
        {
            return ((IDbProviderExtend)dbProvider).GetDbHelper();
        }

        /// <summary>
        /// 开始事务
        /// </summary>
        public void Begin()
        {
            dbProvider.Begin();
        }

        /// <summary>
        /// 提交事务
        /// </summary>
        public void Commit()
        {
            dbProvider.Commit();
        }

        /// <summary>
        /// 回滚事务
        /// </summary>
        public void Rollback()
        {
            dbProvider.Rollback();
        }
    }
}
