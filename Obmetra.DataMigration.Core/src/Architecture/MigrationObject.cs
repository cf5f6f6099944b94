using System;
using System.Collections.Generic;
using Obmetra.DataMigration.Core.Util;

namespace Obmetra.DataMigration.Core.Architecture
{
    /// <summary>
    /// 迁移项：把一个数据供应商的数据迁入一个数据接收者
    /// </summary>
    public class MigrationObject
    {
        /// <summary>
        /// 锁的有效时长（分钟），更早的锁视为已失效
        /// </summary>
        const int LockMinutes = 30;

        public MigrationObject()
        {
            Maps = new List<TableMapping>();
            Policies = new List<SqlScriptPolicy>();
        }

        /// <summary>
        /// 迁移项编码
        /// </summary>
        public string MigrObjCode { get; set; }

        /// <summary>
        /// 是否只迁移增量数据
        /// </summary>
        public bool IsOnlyNew { get; set; }

        /// <summary>
        /// 数据供应商
        /// </summary>
        public DataProvider Provider { get; set; }

        /// <summary>
        /// 数据接收者
        /// </summary>
        public DataReceiver Receiver { get; set; }

        /// <summary>
        /// 表映射
        /// </summary>
        public List<TableMapping> Maps { get; set; }

        /// <summary>
        /// 迁移前后执行的脚本
        /// </summary>
        public List<SqlScriptPolicy> Policies { get; set; }

        /// <summary>
        /// 所属迁移计划
        /// </summary>
        public MigrationPlan OwnerPlan { get; set; }

        /// <summary>
        /// 执行迁移：加锁，执行开始脚本，取数并入库，执行成功或失败脚本，解锁；失败时记日志后抛出
        /// </summary>
        /// <returns>结果说明</returns>
        public string Execute()
        {
            MigrationManage migrManage = new MigrationManage();
            LogManage logManage = new LogManage();
            if (!migrManage.CheckObject(MigrObjCode, LockMinutes))
            {
                string locked = "迁移项" + MigrObjCode + "正在执行";
                logManage.Save(NewLog(LogType.Warning, locked));
                return locked;
            }
            migrManage.LockMigrationObject(MigrObjCode);
            try
            {
                RunPolicies(ScriptState.Start);
                Receiver.PutData(Provider.GetData());
                RunPolicies(ScriptState.Succeed);
                string done = "迁移项" + MigrObjCode + "迁移成功";
                logManage.Save(NewLog(LogType.Message, done));
                return done;
            }
            catch (Exception ex)
            {
                logManage.Save(NewLog(LogType.Error, "迁移项" + MigrObjCode + "迁移失败:" + ex.Message));
                RunPolicies(ScriptState.Failure);
                throw;
            }
            finally
            {
                migrManage.UnLockMigrationObject(MigrObjCode);
            }
        }

        void RunPolicies(ScriptState state)
        {
            foreach (SqlScriptPolicy policy in Policies)
            {
                if (policy.State != state)
                    continue;
                policy.migrObj = this;
                policy.Run();
            }
        }

        LogInfo NewLog(LogType type, string message)
        {
            LogInfo log = new LogInfo();
            log.MigrObjCode = MigrObjCode;
            log.MigrPlanCode = OwnerPlan == null ? "" : OwnerPlan.migrPlanCode;
            log.LogType = type;
            log.Message = message;
            return log;
        }
    }
}
