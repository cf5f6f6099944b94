using System;
using System.Collections.Generic;
using System.Linq;
using Obmetra.DataEngine7.DataMigration;
using Obmetra.DataEngine7.DataMigration.SqlServerPolicy;
using Obmetra.DataEngine7.Entity;
using Xunit;

namespace AlneDor.Tests.Migration
{
    /// <summary>
    /// 数据迁移引擎（027）：计划、数据源、目标源与运行日志存于本机 MariaDB 的 dataengine 库；
    /// 数据源与目标源是 SqlServer（本机没有，取数策略连不上服务器）
    /// </summary>
    [Collection("Migration")]
    public class DataEngineTests
    {
        readonly MigrationProject project = new MigrationProject();

        public DataEngineTests()
        {
            MigrationDb.Execute("Obmetra.DataEngine", new[] { "DM_MigrationPlan", "DM_MigrationPlanSub", "DM_Mapping", "DM_Provider",
                "DM_Operator", "DM_Policy", "DM_PolicySetting", "DM_LockContainer", "DM_PlanLogType", "DM_SqlProvider", "DM_SqlProviderField",
                "DM_SqlOperator", "DM_SqlFieldMapping", "DM_LogPlan", "DM_LogPlanSub", "DM_LogMessage" }.Select(t => "delete from " + t).ToArray());
            SaveSqlServerPlan();
        }

        [Fact]
        public void PlanRunIsLoggedAndAStepWhoseSourceFailsIsSkipped()
        {
            MigrationEngine engine = new MigrationEngine();
            engine.Run("PL1");

            string runId = engine.PlanContext.ContextId;
            LogPlanEntity run = project.GetPlanLog("PL1").Single();
            Assert.Equal(runId, run.RunId);
            Assert.Equal("PL1", run.PlanCode);
            Assert.NotNull(run.EndTime);
            Assert.Empty(run.SubLogs);
            List<string> messages = Messages(runId);
            Assert.Contains("开始编号为：PL1的计划", messages);
            Assert.Contains(messages, m => m.StartsWith("编号为SRC1的策略SqlProvidingPolicy执行失败："));
            Assert.Contains("结束编号为：PL1的计划", messages);
            Assert.Empty(project.getLockedPlan());
        }

        [Fact]
        public void LockedPlanIsRefusedUnlessALockedParamterMakesItsOwnLock()
        {
            Assert.True(LockManager.Lock("PL1", LockType.Plan));

            MigrationEngine refused = new MigrationEngine();
            refused.Run("PL1");
            Assert.Equal(new[] { "PL1计划已被锁" }, Messages(refused.PlanContext.ContextId));

            MigrationEngine perOrg = new MigrationEngine();
            perOrg.AddParamter("org", 5, true);
            perOrg.Run("PL1");
            Assert.Contains("结束编号为：PL1的计划", Messages(perOrg.PlanContext.ContextId));
            Assert.Equal(new[] { "PL1" }, project.getLockedPlan().Select(l => l.LockKey));
        }

        [Fact]
        public void PlanLogTypeSwitchesOffItsMessages()
        {
            project.addAndUpdatePlanLogType("PL1", LogType.Error, true);
            project.addAndUpdatePlanLogType("PL1", LogType.Error, false);
            Assert.False(project.GetPlanLogTypeList().Single().isWrite);

            MigrationEngine engine = new MigrationEngine();
            engine.Run("PL1");

            List<string> messages = Messages(engine.PlanContext.ContextId);
            Assert.DoesNotContain(messages, m => m.Contains("执行失败"));
            Assert.Contains("结束编号为：PL1的计划", messages);
        }

        [Fact]
        public void SourceAndTargetAreDeletedOnlyWhenNothingRefersToThem()
        {
            Exception inPlan = Assert.Throws<Exception>(() => project.DeleteOperator("DST1"));
            Assert.Equal("有计划包含了本目标源，无法删除", inPlan.Message);
            project.DeletePlan("PL1");
            Exception mapped = Assert.Throws<Exception>(() => project.DeleteProvider("SRC1"));
            Assert.Equal("有目标源引用到本数据源，无法删除", mapped.Message);

            project.DeleteOperator("DST1");
            project.DeleteProvider("SRC1");

            Assert.False(project.ProviderIsExist("SRC1"));
            Assert.False(project.OperatorIsExist("DST1"));
            Assert.Empty(project.GetMappings());
            foreach (string table in new[] { "DM_Policy", "DM_PolicySetting", "DM_SqlProvider", "DM_SqlProviderField", "DM_SqlOperator", "DM_SqlFieldMapping" })
                Assert.Empty(MigrationDb.Rows("Obmetra.DataEngine", "select * from " + table));
        }

        /// <summary>
        /// 计划 PL1：一步，SqlServer 数据源 SRC1（Patient）到 SqlServer 目标源 DST1（HIS_PATIENT）
        /// </summary>
        void SaveSqlServerPlan()
        {
            SqlProviderArgs source = new SqlProviderArgs { Code = "SRC1", Comment = "门诊病人", Type = MigrationType.SqlServer, DbKey = "DmSqlServer" };
            TableInfo patient = new TableInfo { Name = "Patient", Comment = "病人" };
            patient.Fields.Add(new SqlFieldInfo { FieldName = "ID", DataType = "int", Length = 4, PrimaryKey = true });
            patient.Fields.Add(new SqlFieldInfo { FieldName = "NAME", DataType = "varchar", Length = 50, CanNull = true });
            SqlTablePackInfo pack = new SqlTablePackInfo { Sql = "select ID, NAME from Patient" };
            pack.Tables.Add(patient);
            source.TablePacks.Add(pack);
            source.Policys.Add(new SqlProvidingPolicy());
            project.SaveProvider(source);

            TableOperatorArgs target = new TableOperatorArgs { Code = "DST1", Comment = "HIS病人", Type = MigrationType.SqlServer, DbKey = "DmSqlServer" };
            TableMappingInfo table = new TableMappingInfo { Name = "Patient", MappingTable = "HIS_PATIENT", MappingKey = "ID" };
            table.Fields.Add(new FieldMappingInfo { FieldName = "PID", MappingField = "ID", DataType = "int", Length = 4 });
            table.Fields.Add(new FieldMappingInfo { FieldName = "PNAME", MappingField = "NAME", DataType = "varchar", Length = 50, CanNull = true });
            target.Tables.Add(table);
            target.Policys.Add(new SqlSyncOperatingPolicy { IsStop = true });
            project.SaveOperator("SRC1", target);

            MigrationPlanEntity plan = new MigrationPlanEntity { PlanCode = "PL1", Comment = "病人同步" };
            plan.SubPlans.Add(new MigrationPlanSubEntity
            {
                KeyId = Guid.NewGuid().ToString(),
                PlanCode = "PL1",
                MappingCode = project.GetMappings().Single().MappingCode,
                PlanPosition = 1
            });
            project.SavePlan(plan);
        }

        static List<string> Messages(string runId)
        {
            return MigrationDb.Rows("Obmetra.DataEngine", "select Message from DM_LogMessage where RunId = @p0", runId)
                .Select(r => (string)r[0]).ToList();
        }
    }
}
