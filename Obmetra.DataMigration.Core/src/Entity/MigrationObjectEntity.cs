using System.Collections.Generic;
using Obmetra.DataMigration.Core.Util;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataMigration.Core.Entity
{
    /// <summary>
    /// 迁移项（DM_MigrationObject）；供应商、接收者、表映射与脚本策略在首次读取时从库中取出
    /// </summary>
    [Entity("DM_MigrationObject")]
    public class MigrationObjectEntity
    {
        private DataBaseProviderEntity _provider;
        private DataBaseReceiverEntity _receiver;
        private List<TableMappingEntity> _maps;
        private List<SqlScriptPolicyEntity> _policies;

        /// <summary>
        /// 编码
        /// </summary>
        [Field("MigrObjCode", IsPrimaryKey = true)]
        public string MigrObjCode { get; set; }

        /// <summary>
        /// 是否只迁移增量数据
        /// </summary>
        [Field("IsOnlyNew")]
        public bool IsOnlyNew { get; set; }

        /// <summary>
        /// 供应商标识
        /// </summary>
        [Field("ProviderId")]
        public string ProviderId { get; set; }

        /// <summary>
        /// 接收者标识
        /// </summary>
        [Field("ReceiverId")]
        public string ReceiverId { get; set; }

        /// <summary>
        /// 数据供应商
        /// </summary>
        public DataBaseProviderEntity Provider
        {
            get { return MigrationCommon.LazyGet(ref _provider, a => a.Id == this.ProviderId); }
            set { _provider = value; }
        }

        /// <summary>
        /// 数据接收者
        /// </summary>
        public DataBaseReceiverEntity Receiver
        {
            get { return MigrationCommon.LazyGet(ref _receiver, a => a.Id == this.ReceiverId); }
            set { _receiver = value; }
        }

        /// <summary>
        /// 表映射
        /// </summary>
        public List<TableMappingEntity> Maps
        {
            get { return MigrationCommon.LazyList(ref _maps, a => a.MigrObjCode == this.MigrObjCode); }
            set { _maps = value; }
        }

        /// <summary>
        /// 脚本策略
        /// </summary>
        public List<SqlScriptPolicyEntity> Policies
        {
            get { return MigrationCommon.LazyList(ref _policies, a => a.MigrObjCode == this.MigrObjCode); }
            set { _policies = value; }
        }
    }

    /// <summary>
    /// 迁移计划与迁移项的绑定（DM_MigrationMapping）
    /// </summary>
    [Entity("DM_MigrationMapping")]
    public class MigrationMappingEntity
    {
        /// <summary>
        /// 迁移计划编码
        /// </summary>
        [Field("MigrPlanCode", IsPrimaryKey = true)]
        public string MigrPlanCode { get; set; }

        /// <summary>
        /// 迁移项编码
        /// </summary>
        [Field("MigrObjCode", IsPrimaryKey = true)]
        public string MigrObjCode { get; set; }
    }

    /// <summary>
    /// 迁移项的锁（DM_Locker）
    /// </summary>
    [Entity("DM_Locker")]
    public class LockerEntity
    {
        /// <summary>
        /// 迁移项编码
        /// </summary>
        [Field("MigrationCode", IsPrimaryKey = true)]
        public string MigrationCode { get; set; }

        /// <summary>
        /// 加锁时间
        /// </summary>
        [Field("LockTime")]
        public System.DateTime LockTime { get; set; }
    }

    /// <summary>
    /// 迁移项的脚本策略（DM_SqlScriptPolicy）
    /// </summary>
    [Entity("DM_SqlScriptPolicy")]
    public class SqlScriptPolicyEntity
    {
        [Field("Id", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Field("MigrObjCode")]
        public string MigrObjCode { get; set; }

        /// <summary>
        /// 执行端
        /// </summary>
        [Field("Point")]
        public Architecture.ScriptPoint Point { get; set; }

        /// <summary>
        /// 执行时机
        /// </summary>
        [Field("State")]
        public Architecture.ScriptState State { get; set; }

        [Field("Script")]
        public string Script { get; set; }
    }

    /// <summary>
    /// 迁移日志（DM_Log）
    /// </summary>
    [Entity("DM_Log")]
    public class LogEntity
    {
        [Field("Id", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Field("MigrObjCode")]
        public string MigrObjCode { get; set; }

        [Field("MigrPlanCode")]
        public string MigrPlanCode { get; set; }

        [Field("LogType")]
        public Architecture.LogType LogType { get; set; }

        [Field("Message")]
        public string Message { get; set; }

        [Field("LogTime")]
        public System.DateTime LogTime { get; set; }
    }
}
