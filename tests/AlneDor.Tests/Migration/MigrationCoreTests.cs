using System;
using System.Collections.Generic;
using System.Linq;
using Obmetra.DataMigration.Core.Architecture;
using Obmetra.DataMigration.Core.Provider;
using Obmetra.DataMigration.Core.Receiver;
using Obmetra.DataMigration.Core.Util;
using Xunit;

namespace AlneDor.Tests.Migration
{
    /// <summary>
    /// 数据迁移核心（028）：迁移计划把本机 MariaDB 的 dm_source 库迁入 dm_target 库，
    /// 经 Oracle 供应商与接收者（其 PL/SQL 语句在 MariaDB 的 ORACLE 模式下执行）；计划与日志在 datamigration 库
    /// </summary>
    [Collection("Migration")]
    public class MigrationCoreTests
    {
        public MigrationCoreTests()
        {
            MigrationDb.Execute("Obmetra.DataMigration", new[] { "DM_MigrationPlan", "DM_MigrationMapping", "DM_MigrationObject", "DM_Locker",
                "DM_DataBaseProvider", "DM_DataBaseReceiver", "DM_TablesRelation", "DM_AssistantTable", "DM_DataBaseTable", "DM_Field",
                "DM_TableMapping", "DM_FieldMapping", "DM_SqlScriptPolicy", "DM_Log" }.Select(t => "delete from " + t).ToArray());
            MigrationDb.Execute("DmSource",
                "drop table if exists Patient", "drop table if exists PatientTel", "truncate table XT_ChangeRecord",
                "create table Patient (ID int primary key, NAME varchar(50) not null, BIRTH datetime null)",
                "create table PatientTel (ID int primary key, PATIENTID int not null, TEL varchar(30) null)",
                "insert into Patient values (1, '张三', '1980-02-03'), (2, '李四', null)",
                "insert into PatientTel values (11, 1, '13800000001'), (12, 1, '13800000002'), (21, 2, '13900000001')");
            MigrationDb.Execute("DmTarget",
                "drop table if exists HIS_PATIENT", "drop table if exists HIS_TEL", "delete from XT_VersionRecord",
                "create table HIS_PATIENT (PID int primary key, PNAME varchar(50) not null, BIRTHDAY datetime null, ORIGIN varchar(10) not null)",
                "create table HIS_TEL (TID int primary key, PID int not null, PHONE varchar(30) null)");
        }

        [Fact]
        public void PlanCopiesMainRowsAndReplacesTheirChildren()
        {
            MigrationDb.Execute("DmTarget",
                "insert into HIS_PATIENT values (1, '旧名', null, 'OLD')",
                "insert into HIS_TEL values (99, 1, '01000000000')");
            MigrationObject withScripts = NewMigration("OBJ1", false);
            // 开始时在供应端、成功时在接收端各执行一段脚本；失败时的脚本不执行
            withScripts.Policies.Add(new SqlScriptPolicy { Point = ScriptPoint.Provider, State = ScriptState.Start, Script = "insert into PatientTel values (13, 2, '13900000002')" });
            withScripts.Policies.Add(new SqlScriptPolicy { Point = ScriptPoint.Receiver, State = ScriptState.Succeed, Script = "update HIS_PATIENT set ORIGIN = 'DONE' where PID = 2" });
            withScripts.Policies.Add(new SqlScriptPolicy { Point = ScriptPoint.Receiver, State = ScriptState.Failure, Script = "delete from HIS_TEL" });
            Save("PLAN1", withScripts);

            string result = new MigrationEngine().Run("PLAN1");

            Assert.Equal("迁移项OBJ1迁移成功", result);
            List<object[]> patients = MigrationDb.Rows("DmTarget", "select PID, PNAME, BIRTHDAY, ORIGIN from HIS_PATIENT order by PID");
            Assert.Equal(2, patients.Count);
            Assert.Equal(new object[] { 1, "张三", new DateTime(1980, 2, 3), "OLD" }, patients[0]);
            Assert.Equal(new object[] { 2, "李四", DBNull.Value, "DONE" }, patients[1]);
            Assert.Equal(new[] { "11:1", "12:1", "13:2", "21:2" },
                MigrationDb.Rows("DmTarget", "select TID, PID from HIS_TEL order by TID").Select(r => r[0] + ":" + r[1]));
            Assert.Empty(MigrationDb.Rows("DmTarget", "select * from XT_VersionRecord"));
            Assert.Empty(MigrationDb.Rows("Obmetra.DataMigration", "select * from DM_Locker"));
            Assert.Equal(new object[] { "OBJ1", "PLAN1", (int)LogType.Message, "迁移项OBJ1迁移成功" },
                MigrationDb.Rows("Obmetra.DataMigration", "select MigrObjCode, MigrPlanCode, LogType, Message from DM_Log").Single());
        }

        [Fact]
        public void IncrementalItemAppliesOnlyChangesAfterTheReceivedVersion()
        {
            MigrationDb.Execute("DmSource",
                "insert into XT_ChangeRecord (TABLENAME, KEYVALUE, STATUS) values ('Patient', '1', 0), ('Patient', '2', 0), ('Patient', '3', 2), ('Patient', '2', 1), ('PatientTel', '1', 2)");
            MigrationDb.Execute("DmTarget",
                "insert into XT_VersionRecord (KEYVALUE, SOURCE, VERSION, LOCKED) values ('OBJ2', 'OBJ2', 1, 0), ('OBJ0', 'OBJ0', 3, 0)",
                "insert into HIS_PATIENT values (1, '已接收', null, 'OLD'), (3, '已删除', null, 'OLD')",
                "insert into HIS_TEL values (31, 3, '01000000003')");
            Save("PLAN2", NewMigration("OBJ2", true));

            Assert.Equal("迁移项OBJ2迁移成功", new MigrationEngine().Run("PLAN2"));

            Assert.Equal(new[] { "1:已接收", "2:李四" },
                MigrationDb.Rows("DmTarget", "select PID, PNAME from HIS_PATIENT order by PID").Select(r => r[0] + ":" + r[1]));
            Assert.Equal(new[] { "21:2" }, MigrationDb.Rows("DmTarget", "select TID, PID from HIS_TEL").Select(r => r[0] + ":" + r[1]));
            Assert.Equal(5L, MigrationDb.Rows("DmTarget", "select VERSION from XT_VersionRecord where KEYVALUE = 'OBJ2'").Single()[0]);
            // 另一迁移项的版本既不被读来取数，也不被改写
            Assert.Equal(3L, MigrationDb.Rows("DmTarget", "select VERSION from XT_VersionRecord where KEYVALUE = 'OBJ0'").Single()[0]);
        }

        [Fact]
        public void RowThatCannotBeWrittenIsLoggedWithItsStatementAndTheOthersGoIn()
        {
            MigrationDb.Execute("DmTarget", "alter table HIS_PATIENT modify BIRTHDAY datetime not null");
            Save("PLAN5", NewMigration("OBJ5", false));

            Assert.Equal("迁移项OBJ5迁移成功", new MigrationEngine().Run("PLAN5"));

            Assert.Equal(new object[] { 1 }, MigrationDb.Rows("DmTarget", "select PID from HIS_PATIENT").Single());
            Assert.Equal(new[] { "11:1", "12:1" }, MigrationDb.Rows("DmTarget", "select TID, PID from HIS_TEL order by TID").Select(r => r[0] + ":" + r[1]));
            string error = (string)MigrationDb.Rows("Obmetra.DataMigration", "select Message from DM_Log where LogType = 3").Single()[0];
            Assert.StartsWith("处理一行数据失败:", error);
            Assert.Matches("补偿语句： BEGIN  UPDATE \"HIS_PATIENT\" SET .* INSERT INTO \"HIS_PATIENT\" \\(.*\\)  VALUES  \\(.*'李四'.*\\);  END IF;  END;$", error);
        }

        [Fact]
        public void LastRowThatCannotBeConvertedLeavesNoTransactionForTheNextRun()
        {
            MigrationDb.Execute("DmSource", "alter table Patient modify BIRTH varchar(20) null", "insert into Patient values (3, '王五', 'abc')");
            Save("PLAN7", NewMigration("OBJ7", false));

            // 第 3 行的 BIRTH 转不成日期，在其语句执行前失败；它之前的行照存，下次迁移的行也都提交
            Assert.Equal("迁移项OBJ7迁移成功", new MigrationEngine().Run("PLAN7"));
            Assert.Equal(new[] { 1, 2 }, MigrationDb.Rows("DmTarget", "select PID from HIS_PATIENT order by PID").Select(r => (int)r[0]));
            MigrationDb.Execute("DmSource", "update Patient set BIRTH = null where ID = 3");
            Assert.Equal("迁移项OBJ7迁移成功", new MigrationEngine().Run("PLAN7"));
            Assert.Equal(new[] { 1, 2, 3 }, MigrationDb.Rows("DmTarget", "select PID from HIS_PATIENT order by PID").Select(r => (int)r[0]));
        }

        [Fact]
        public void RowWhoseChildCannotBeWrittenIsUndoneAndTheNextRunIsStored()
        {
            MigrationDb.Execute("DmSource", "alter table PatientTel modify ID varchar(10) not null", "insert into PatientTel values ('2x', 2, '13900000002')");
            Save("PLAN8", NewMigration("OBJ8", false));

            // 第 2 行的主表与第一个电话已写入，第二个电话的 ID 转不成数：这一行整个撤回，下次迁移的行照常提交
            Assert.Equal("迁移项OBJ8迁移成功", new MigrationEngine().Run("PLAN8"));
            Assert.Equal(new[] { 1 }, MigrationDb.Rows("DmTarget", "select PID from HIS_PATIENT order by PID").Select(r => (int)r[0]));
            MigrationDb.Execute("DmSource", "update PatientTel set ID = '22' where ID = '2x'");
            Assert.Equal("迁移项OBJ8迁移成功", new MigrationEngine().Run("PLAN8"));
            Assert.Equal(new[] { 1, 2 }, MigrationDb.Rows("DmTarget", "select PID from HIS_PATIENT order by PID").Select(r => (int)r[0]));
            Assert.Equal(new[] { "11:1", "12:1", "21:2", "22:2" },
                MigrationDb.Rows("DmTarget", "select TID, PID from HIS_TEL order by TID").Select(r => r[0] + ":" + r[1]));
        }

        [Fact]
        public void FailingItemIsLoggedAndThePlanResultPointsToTheLog()
        {
            MigrationObject failing = NewMigration("OBJ_B", false);
            SqlServerProvider sqlServer = new SqlServerProvider { DBKey = "DmSqlServer", Relation = failing.Provider.Relation, Tables = failing.Provider.Tables };
            failing.Provider = sqlServer;
            failing.Policies.Add(new SqlScriptPolicy { Point = ScriptPoint.Receiver, State = ScriptState.Failure, Script = "update HIS_PATIENT set ORIGIN = 'FAIL'" });
            Save("PLAN3", NewMigration("OBJ_A", false), failing);
            // 计划还绑着一个已不存在的迁移项（排在最前）：报不存在，其后的照跑
            MigrationDb.Execute("Obmetra.DataMigration", "insert into DM_MigrationMapping (MigrPlanCode, MigrObjCode) values ('PLAN3', 'OBJ_0')");

            string result = new MigrationEngine().Run("PLAN3");

            Assert.Contains("迁移项OBJ_0不存在", result);
            Assert.Contains("迁移项OBJ_A迁移成功", result);
            Assert.Contains("迁移项OBJ_B执行失败:", result);
            Assert.Equal(new[] { "FAIL", "FAIL" }, MigrationDb.Rows("DmTarget", "select ORIGIN from HIS_PATIENT").Select(r => (string)r[0]));
            object[] error = MigrationDb.Rows("Obmetra.DataMigration", "select MigrPlanCode, Message from DM_Log where MigrObjCode = 'OBJ_B'").Single();
            Assert.Equal("PLAN3", error[0]);
            Assert.StartsWith("迁移项OBJ_B迁移失败:", (string)error[1]);
            Assert.Empty(MigrationDb.Rows("Obmetra.DataMigration", "select * from DM_Locker"));
        }

        [Fact]
        public void LockedItemWaitsUntilItsLockIsStale()
        {
            Save("PLAN4", NewMigration("OBJ4", false));
            new MigrationManage().LockMigrationObject("OBJ4");

            Assert.Equal("迁移项OBJ4正在执行", new MigrationEngine().Run("PLAN4"));
            Assert.Empty(MigrationDb.Rows("DmTarget", "select * from HIS_PATIENT"));
            Assert.Equal(new object[] { "PLAN4", (int)LogType.Warning, "迁移项OBJ4正在执行" },
                MigrationDb.Rows("Obmetra.DataMigration", "select MigrPlanCode, LogType, Message from DM_Log where MigrObjCode = 'OBJ4'").Single());

            MigrationDb.Execute("Obmetra.DataMigration", "update DM_Locker set LockTime = now() - interval 31 minute");
            Assert.Equal("迁移项OBJ4迁移成功", new MigrationEngine().Run("PLAN4"));
            Assert.Equal(2, MigrationDb.Rows("DmTarget", "select * from HIS_PATIENT").Count);
        }

        [Fact]
        public void ModifiedItemReplacesItsDefinitionAndDeletedItemLeavesNothing()
        {
            Save("PLAN6", NewMigration("OBJ6", false));
            MigrationManage manage = new MigrationManage();
            MigrationObject changed = NewMigration("OBJ6", true);
            changed.Maps.RemoveAt(1);

            manage.ModifyMigration(manage.GetMigration("OBJ6"), changed);

            MigrationObject stored = manage.GetMigration("OBJ6");
            Assert.True(stored.IsOnlyNew);
            Assert.Equal("HIS_PATIENT", stored.Maps.Single().ReceiverTable.Name);
            Assert.IsType<OracleReceiver>(stored.Receiver);
            Assert.Single(MigrationDb.Rows("Obmetra.DataMigration", "select * from DM_DataBaseProvider"));
            Assert.Equal(4, MigrationDb.Rows("Obmetra.DataMigration", "select * from DM_DataBaseTable").Count);

            manage.DeleteMigration("OBJ6");

            Assert.Null(manage.GetMigration("OBJ6"));
            Assert.False(manage.HadBindToPlan("OBJ6"));
            foreach (string table in new[] { "DM_MigrationObject", "DM_MigrationMapping", "DM_DataBaseProvider", "DM_DataBaseReceiver", "DM_TablesRelation",
                "DM_AssistantTable", "DM_DataBaseTable", "DM_Field", "DM_TableMapping", "DM_FieldMapping" })
                Assert.Empty(MigrationDb.Rows("Obmetra.DataMigration", "select * from " + table));
        }

        [Fact]
        public void UnknownPlanThrows()
        {
            Exception ex = Assert.Throws<Exception>(() => new MigrationEngine().Run("NOPLAN"));
            Assert.Equal("迁移项NOPLAN不存在", ex.Message);
        }

        static void Save(string planCode, params MigrationObject[] migrations)
        {
            MigrationManage manage = new MigrationManage();
            foreach (MigrationObject migration in migrations)
                manage.SaveMigration(migration);
            MigrationPlan plan = new MigrationPlan { migrPlanCode = planCode, planComment = "测试计划" };
            plan.Objects.AddRange(migrations);
            manage.SaveMigrationPlan(plan);
        }

        /// <summary>
        /// Patient（主表）与 PatientTel（辅助表，外键 PATIENTID）迁入 HIS_PATIENT 与 HIS_TEL；ORIGIN 无供应字段，默认 SRC
        /// </summary>
        static MigrationObject NewMigration(string code, bool onlyNew)
        {
            TableInfo patient = Table("Patient", Field("ID", "NUMBER", false, true), Field("NAME", "VARCHAR2", false), Field("BIRTH", "DATE", true));
            TableInfo tel = Table("PatientTel", Field("ID", "NUMBER", false, true), Field("PATIENTID", "NUMBER", false), Field("TEL", "VARCHAR2", true));
            TableInfo hisPatient = Table("HIS_PATIENT", Field("PID", "NUMBER", false, true), Field("PNAME", "VARCHAR2", false),
                Field("BIRTHDAY", "DATE", true), Field("ORIGIN", "VARCHAR2", false));
            TableInfo hisTel = Table("HIS_TEL", Field("TID", "NUMBER", false, true), Field("PID", "NUMBER", false), Field("PHONE", "VARCHAR2", true));

            OracleProvider provider = new OracleProvider { DBKey = "DmSource" };
            provider.Relation.mainTableName = "Patient";
            provider.Relation.relationPrimaryKey = "ID";
            provider.Relation.assistantTables.Add(new AssistantTable { tableName = "PatientTel", foreignKey = "PATIENTID" });
            provider.Tables.AddRange(new[] { patient, tel });
            OracleReceiver receiver = new OracleReceiver { DBKey = "DmTarget" };
            receiver.Tables.AddRange(new[] { hisPatient, hisTel });

            MigrationObject migration = new MigrationObject { MigrObjCode = code, IsOnlyNew = onlyNew, Provider = provider, Receiver = receiver };
            TableMapping main = new TableMapping { ProviderTable = patient, ReceiverTable = hisPatient };
            main.FieldMappings.Add(Map(patient, "ID", hisPatient, "PID"));
            main.FieldMappings.Add(Map(patient, "NAME", hisPatient, "PNAME"));
            main.FieldMappings.Add(Map(patient, "BIRTH", hisPatient, "BIRTHDAY"));
            main.FieldMappings.Add(new FieldMapping { ReceiverField = hisPatient.Fields[3], HasDefault = true, DefaultValue = "SRC" });
            TableMapping child = new TableMapping { ProviderTable = tel, ReceiverTable = hisTel };
            child.FieldMappings.Add(Map(tel, "ID", hisTel, "TID"));
            child.FieldMappings.Add(Map(tel, "PATIENTID", hisTel, "PID"));
            child.FieldMappings.Add(Map(tel, "TEL", hisTel, "PHONE"));
            migration.Maps.Add(main);
            migration.Maps.Add(child);
            return migration;
        }

        static TableInfo Table(string name, params FieldInfo[] fields)
        {
            TableInfo table = new TableInfo { Name = name };
            table.Fields.AddRange(fields);
            return table;
        }

        static FieldInfo Field(string name, string type, bool canNull, bool key = false)
        {
            return new FieldInfo { FieldName = name, DataType = type, CanNull = canNull, IsPrimaryKey = key };
        }

        static FieldMapping Map(TableInfo from, string fromField, TableInfo to, string toField)
        {
            return new FieldMapping
            {
                ProviderField = from.Fields.First(f => f.FieldName == fromField),
                ReceiverField = to.Fields.First(f => f.FieldName == toField)
            };
        }
    }
}
