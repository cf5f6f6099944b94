using System.Collections.Generic;
using Obmetra.DataEngine7.DataMigration;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataEngine7.Entity
{
    /// <summary>
    /// 迁移计划（DM_MigrationPlan）；子计划由读取方另取后赋给 SubPlans
    /// </summary>
    [Entity("DM_MigrationPlan")]
    public class MigrationPlanEntity
    {
        private IList<MigrationPlanSubEntity> _subPlans = new List<MigrationPlanSubEntity>();

        /// <summary>
        /// 计划编号
        /// </summary>
        [Field("PlanCode", IsPrimaryKey = true)]
        public string PlanCode { get; set; }

        /// <summary>
        /// 说明
        /// </summary>
        [Field("Comment")]
        public string Comment { get; set; }

        /// <summary>
        /// 子计划（按 PlanPosition 顺序执行的迁移映射）
        /// </summary>
        public IList<MigrationPlanSubEntity> SubPlans
        {
            get { return _subPlans; }
            set { _subPlans = value; }
        }
    }

    /// <summary>
    /// 子计划（DM_MigrationPlanSub）：计划中的一步，执行一个迁移映射
    /// </summary>
    [Entity("DM_MigrationPlanSub")]
    public class MigrationPlanSubEntity
    {
        [Field("KeyId", IsPrimaryKey = true)]
        public string KeyId { get; set; }

        [Field("PlanCode")]
        public string PlanCode { get; set; }

        [Field("MappingCode")]
        public string MappingCode { get; set; }

        /// <summary>
        /// 执行顺序
        /// </summary>
        [Field("PlanPosition")]
        public int PlanPosition { get; set; }
    }

    /// <summary>
    /// 迁移映射（DM_Mapping）：一个数据源到一个目标源
    /// </summary>
    [Entity("DM_Mapping")]
    public class MappingEntity
    {
        [Field("MappingCode", IsPrimaryKey = true)]
        public string MappingCode { get; set; }

        [Field("Comment")]
        public string Comment { get; set; }

        [Field("ProviderCode")]
        public string ProviderCode { get; set; }

        [Field("OperatorCode")]
        public string OperatorCode { get; set; }
    }

    /// <summary>
    /// 目标源（DM_Operator）
    /// </summary>
    [Entity("DM_Operator")]
    public class OperatorEntity
    {
        [Field("Code", IsPrimaryKey = true)]
        public string Code { get; set; }

        [Field("Comment")]
        public string Comment { get; set; }

        [Field("Type")]
        public MigrationType Type { get; set; }
    }

    /// <summary>
    /// 策略（DM_Policy）：ClassType 为策略类的程序集限定名
    /// </summary>
    [Entity("DM_Policy")]
    public class PolicyEntity
    {
        [Field("KeyId", IsPrimaryKey = true)]
        public string KeyId { get; set; }

        /// <summary>
        /// 数据源或目标源编号
        /// </summary>
        [Field("Code")]
        public string Code { get; set; }

        [Field("ClassType")]
        public string ClassType { get; set; }

        [Field("Module")]
        public MigrationModule Module { get; set; }
    }
}
