using Obmetra.DataEngine7.Entity;

namespace Obmetra.DataEngine7.DataMigration.SqlServerMigration
{
    /// <summary>
    /// SqlServer单表目标源：把数据交给导数策略写入一个目标表
    /// </summary>
    public class SqlServerOperator : SingleTableOperator<SqlOperatorEntity, SqlFieldMappingEntity>, IDataOperator
    {
        public SqlServerOperator() : base(MigrationType.SqlServer)
        {
        }

        /// <summary>
        /// 初始化，读入目标源的策略
        /// </summary>
        public IDataOperator Initialize(string code)
        {
            Init(code, new SqlOperatorContext(this));
            return this;
        }
    }
}
