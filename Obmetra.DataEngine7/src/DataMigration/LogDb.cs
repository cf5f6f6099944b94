using Obmetra.FrameWork7.Services;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataEngine7.DataMigration
{
    /// <summary>
    /// 迁移日志库的访问
    /// </summary>
    public static class LogDb
    {
        /// <summary>
        /// 迁移日志库的连接键
        /// </summary>
        public const string DbKey = "Obmetra.DataEngine.Log";

        /// <summary>
        /// 日志库的访问入口
        /// </summary>
        public static IDbProvider GetLogDbProvider()
        {
            return DbProviderManager.GetDbProvider(DbKey);
        }

        /// <summary>
        /// 日志库中实体的数据访问层
        /// </summary>
        public static IDal<T> GetLogDal<T>() where T : class
        {
            return GetLogDbProvider().GetDal<T>();
        }
    }
}
