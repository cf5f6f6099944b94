using System;
using Obmetra.FrameWork7.Services;
using Obmetra.FrameWork7.Services.Config;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataEngine7.DataMigration
{
    /// <summary>
    /// 数据迁移公共方法：迁移配置库的访问、连接串、短信通知
    /// </summary>
    public static class MigrationCommon
    {
        /// <summary>
        /// 迁移配置库的连接键
        /// </summary>
        public const string DbKey = "Obmetra.DataEngine";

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

        /// <summary>
        /// 连接键对应的连接串，没有时为 null
        /// </summary>
        public static string GetConnString(string dbKey)
        {
            return DbProviderManager.GetConnectionString(dbKey);
        }

        /// <summary>
        /// 短信通知数据迁移联系人（PhoneSetting）；没有设置号码时不发，发送失败不影响迁移
        /// </summary>
        public static void SendMessage(string msg)
        {
            PhoneSetting setting = ConfigService.Get<PhoneSetting>();
            if (string.IsNullOrWhiteSpace(setting.Number))
                return;
            try
            {
                ShortMessage.Send(setting.Number, msg);
            }
            catch (Exception)
            {
            }
        }
    }
}
