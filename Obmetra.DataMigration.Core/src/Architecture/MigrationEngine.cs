/*
 * Entry point that runs a migration plan by code and resets migration objects at start-up. Run
 * asks a new MigrationManage for the plan, throws when no plan matches the code, and returns the
 * trimmed result text of MigrationPlan.Execute.
 */
using System;
using System.Collections.Generic;
using Obmetra.DataMigration.Core.Util;
using Obmetra.FrameWork7.Helper;
namespace Obmetra.DataMigration.Core.Architecture
{
    /// <summary>
    /// 数据迁移引擎
    /// </summary>
    public class MigrationEngine : IMigrationEngine
    {
        /// <summary>
        /// 执行指定的迁移计划
        /// </summary>
        /// <returns></returns>
        public string Run(string planCode)
        {
            MigrationManage migrManage = new MigrationManage();
            MigrationPlan migrPlan = migrManage.GetMigrationPlan(planCode);

            if (migrPlan == null )
            {
                throw new Exception("迁移项" + planCode + "不存在");
            }
            return migrPlan.Execute().Trim();
        }
        /// <summary>
        /// 数据迁移引擎初始化
        /// </summary>
        public void Initial()
        {
            MigrationManage migrManage = new MigrationManage();
            List<MigrationObject> migrObjList = migrManage.GetAllMigrations();
            // Every object returned by GetAllMigrations is passed to UnLockMigrationObject by its
            // code.
            foreach (MigrationObject migrObj in migrObjList)
            {
                migrManage.UnLockMigrationObject(migrObj.MigrObjCode);
            }
        }
    }
}
