using Obmetra.FrameWork7.Services;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataMigration.Core.Util
{
    /// <summary>
    /// 数据迁移公共方法：迁移配置库（计划、迁移项、锁、日志）的访问
    /// </summary>
    public static class MigrationCommon
    {
        /// <summary>
        /// 迁移配置库的连接键
        /// </summary>
        public const string DbKey = "Obmetra.DataMigration";

        /// <summary>
        /// 迁移配置库的访问入口
        /// </summary>
        public static IDbProvider GetDbProvider()
        {
            return DbProviderManager.GetDbProvider(DbKey);
        }

        /// <summary>
        /// 迁移配置库中实体的数据访问层
        /// </summary>
        public static IDal<T> GetDal<T>() where T : class
        {
            return GetDbProvider().GetDal<T>();
        }
    }
}
