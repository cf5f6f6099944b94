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
            // 第二个数据源 SRC2 的一步排在第 1 位（其键排在后面），SRC1 的一步改到第 2 位
            SaveSourceAndTarget("SRC2", "DST2");
            MigrationPlanEntity twoSteps = new MigrationPlanEntity { PlanCode = "PL1", Comment = "病人同步" };
            twoSteps.SubPlans.Add(new MigrationPlanSubEntity { KeyId = "b", PlanCode = "PL1", PlanPosition = 1,
                MappingCode = project.GetMappings().Single(m => m.ProviderCode == "SRC2").MappingCode });
            twoSteps.SubPlans.Add(new MigrationPlanSubEntity { KeyId = "a", PlanCode = "PL1", PlanPosition = 2,
                MappingCode = project.GetMappings().Single(m => m.ProviderCode == "SRC1").MappingCode });
            project.UpdatePlan(project.GetPlan("PL1"), twoSteps);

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
            // 一步取数失败后计划接着跑下一步，各步按 PlanPosition 的次序
            List<string> failed = MigrationDb.Rows("Obmetra.DataEngine", "select Message from DM_LogMessage where RunId = @p0 and Message like '%执行失败%' order by OpTime", runId)
                .Select(r => ((string)r[0]).Substring(0, 7)).ToList();
            Assert.Equal(new[] { "编号为SRC2", "编号为SRC1" }, failed);

            MigrationEngine unknown = new MigrationEngine();
            unknown.Run("NOPLAN");
            Assert.Equal(new[] { "NOPLAN计划编号不存在" }, Messages(unknown.PlanContext.ContextId));
            Assert.Empty(project.getLockedPlan());
        }

        [Fact]
        public void LockedPlanIsRefusedUnlessALockedParamterMakesItsOwnLock()
        {
            Assert.True(LockManager.Lock("PL1", LockType.Plan));

            MigrationEngine refused = new MigrationEngine();
            refused.Run("PL1");
            Assert.Equal(new[] { "PL1计划已被锁" }, Messages(refused.PlanContext.ContextId));

            MigrationEngine RunForOrg(int org)
            {
                MigrationEngine engine = new MigrationEngine();
                engine.AddParamter("org", org, true);
                engine.Run("PL1");
                return engine;
            }
            MigrationEngine perOrg = RunForOrg(5);
            Assert.Contains("结束编号为：PL1的计划", Messages(perOrg.PlanContext.ContextId));
            Assert.Equal(new[] { "PL1" }, project.getLockedPlan().Select(l => l.LockKey));

            // 一个机构的运行锁着时，同一机构再跑被拒，另一机构照跑
            Assert.True(LockManager.Lock("PL1org5", LockType.Plan));
            MigrationEngine sameOrg = RunForOrg(5);
            Assert.Equal(new[] { "PL1计划已被锁" }, Messages(sameOrg.PlanContext.ContextId));
            MigrationEngine otherOrg = RunForOrg(6);
            Assert.Contains("结束编号为：PL1的计划", Messages(otherOrg.PlanContext.ContextId));
        }

        [Fact]
        public void PlanLogTypeSwitchesOffItsMessages()
        {
            project.addAndUpdatePlanLogType("PL1", LogType.Error, true);
            project.addAndUpdatePlanLogType("PL1", LogType.Error, false);
            Assert.False(project.GetPlanLogTypeList().Single().isWrite);
            // 另一类型的设置不动错误类型的设置
            project.addAndUpdatePlanLogType("PL1", LogType.Message, true);
            Assert.Equal(2, project.GetPlanLogTypeList().Count);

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
            SaveSourceAndTarget("SRC1", "DST1");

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

        /// <summary>
        /// SqlServer 数据源（Patient）与其 SqlServer 目标源（HIS_PATIENT），目标源失败时停止后续操作
        /// </summary>
        void SaveSourceAndTarget(string sourceCode, string targetCode)
        {
            SqlProviderArgs source = new SqlProviderArgs { Code = sourceCode, Comment = "门诊病人", Type = MigrationType.SqlServer, DbKey = "DmSqlServer" };
            TableInfo patient = new TableInfo { Name = "Patient", Comment = "病人" };
            patient.Fields.Add(new SqlFieldInfo { FieldName = "ID", DataType = "int", Length = 4, PrimaryKey = true });
            patient.Fields.Add(new SqlFieldInfo { FieldName = "NAME", DataType = "varchar", Length = 50, CanNull = true });
            SqlTablePackInfo pack = new SqlTablePackInfo { Sql = "select ID, NAME from Patient" };
            pack.Tables.Add(patient);
            source.TablePacks.Add(pack);
            source.Policys.Add(new SqlProvidingPolicy());
            project.SaveProvider(source);

            TableOperatorArgs target = new TableOperatorArgs { Code = targetCode, Comment = "HIS病人", Type = MigrationType.SqlServer, DbKey = "DmSqlServer" };
            TableMappingInfo table = new TableMappingInfo { Name = "Patient", MappingTable = "HIS_PATIENT", MappingKey = "ID" };
            table.Fields.Add(new FieldMappingInfo { FieldName = "PID", MappingField = "ID", DataType = "int", Length = 4 });
            table.Fields.Add(new FieldMappingInfo { FieldName = "PNAME", MappingField = "NAME", DataType = "varchar", Length = 50, CanNull = true });
            target.Tables.Add(table);
            target.Policys.Add(new SqlSyncOperatingPolicy { IsStop = true });
            project.SaveOperator(sourceCode, target);
        }

        static List<string> Messages(string runId)
        {
            return MigrationDb.Rows("Obmetra.DataEngine", "select Message from DM_LogMessage where RunId = @p0", runId)
                .Select(r => (string)r[0]).ToList();
        }
    }
}
