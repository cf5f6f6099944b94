using System;
using Obmetra.DataMigration.Core.Architecture;
using Obmetra.DataMigration.Core.Entity;

namespace Obmetra.DataMigration.Core.Util
{
    /// <summary>
    /// 迁移日志管理
    /// </summary>
    public class LogManage
    {
        /// <summary>
        /// 保存一条日志，记下当时的时间
        /// </summary>
        public void Save(LogInfo log)
        {
            LogEntity entity = new LogEntity();
            entity.Id = Guid.NewGuid().ToString();
            entity.MigrObjCode = log.MigrObjCode;
            entity.MigrPlanCode = log.MigrPlanCode;
            entity.LogType = log.LogType;
            entity.Message = log.Message;
            entity.LogTime = DateTime.Now;
            MigrationCommon.GetDal<LogEntity>().Add(entity, false);
        }
    }
}
