using Obmetra.DataEngine7.Entity;

namespace Obmetra.DataEngine7.DataMigration.OracleMigration
{
    /// <summary>
    /// Oracle单表目标源：把数据交给导数策略写入一个目标表
    /// </summary>
    public class OracleOperator : SingleTableOperator<OracleOperatorEntity, OracleFieldMappingEntity>, IDataOperator
    {
        public OracleOperator() : base(MigrationType.Oracle)
        {
        }

        /// <summary>
        /// 初始化，读入目标源的策略
        /// </summary>
        public IDataOperator Initialize(string code)
        {
            Init(code, new OracleOperatorContext(this));
            return this;
        }
    }
}
