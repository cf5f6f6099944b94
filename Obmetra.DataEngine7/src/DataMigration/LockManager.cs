using System;
using Obmetra.DataEngine7.Entity;

namespace Obmetra.DataEngine7.DataMigration
{
    /// <summary>
    /// 锁管理：锁为 DM_LockContainer 中的一行（锁键与类型唯一）
    /// </summary>
    public static class LockManager
    {
        /// <summary>
        /// 加锁；已被锁时返回 false
        /// </summary>
        public static bool Lock(string key, LockType type)
        {
            if (MigrationCommon.GetDal<LockContainerEntity>().Count(where => where.LockKey == key && where.Type == type, false) > 0)
                return false;
            MigrationCommon.GetDal<LockContainerEntity>().Add(new LockContainerEntity
            {
                KeyId = Guid.NewGuid().ToString(),
                LockKey = key,
                Type = type,
                LockTime = DateTime.Now
            }, false);
            return true;
        }

        /// <summary>
        /// 解锁
        /// </summary>
        public static void UnLock(string key, LockType type)
        {
            MigrationCommon.GetDal<LockContainerEntity>().Delete(where => where.LockKey == key && where.Type == type);
        }
    }
}
