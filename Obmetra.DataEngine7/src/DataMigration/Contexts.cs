using System.Collections.Generic;
using Obmetra.FrameWork7.Services.Context;

namespace Obmetra.DataEngine7.DataMigration
{
    /// <summary>
    /// 数据源、目标源运行的上下文
    /// </summary>
    public abstract class MigrationContext : Context
    {
        protected MigrationContext()
        {
            Log = new Log();
            Paramters = new Dictionary<string, object>();
            Succeeded = true;
        }

        /// <summary>
        /// 日志
        /// </summary>
        public Log Log { get; private set; }

        /// <summary>
        /// 运行参数
        /// </summary>
        public IDictionary<string, object> Paramters { get; set; }

        /// <summary>
        /// 是否成功（策略失败时为 false）
        /// </summary>
        public bool Succeeded { get; set; }

        /// <summary>
        /// 数据
        /// </summary>
        public object Data { get; set; }

        /// <summary>
        /// 连接串
        /// </summary>
        public string ConStr { get; set; }

        /// <summary>
        /// 连接键
        /// </summary>
        public string dbKey { get; set; }
    }

    /// <summary>
    /// 计划上下文
    /// </summary>
    public class PlanContext : Context
    {
        public PlanContext(IMigrationEngine engine)
        {
            Engine = engine;
            Log = new Log();
        }

        /// <summary>
        /// 所属引擎
        /// </summary>
        public IMigrationEngine Engine { get; private set; }

        /// <summary>
        /// 日志
        /// </summary>
        public Log Log { get; private set; }

        /// <summary>
        /// 计划编号
        /// </summary>
        public string PlanId { get; set; }
    }

    /// <summary>
    /// 数据源上下文
    /// </summary>
    public class ProviderContext : MigrationContext
    {
        public ProviderContext(IDataProvider provider)
        {
            Provider = provider;
        }

        /// <summary>
        /// 所属数据源
        /// </summary>
        public IDataProvider Provider { get; private set; }

        /// <summary>
        /// 数据源编号
        /// </summary>
        public string ProviderCode { get; set; }

        /// <summary>
        /// 映射编号
        /// </summary>
        public string MappingCode { get; set; }
    }

    /// <summary>
    /// SqlServer数据源上下文
    /// </summary>
    public class SqlProviderContext : ProviderContext
    {
        public SqlProviderContext(IDataProvider provider) : base(provider)
        {
        }
    }

    /// <summary>
    /// Oracle数据源上下文
    /// </summary>
    public class OracleProviderContext : ProviderContext
    {
        public OracleProviderContext(IDataProvider provider) : base(provider)
        {
        }
    }

    /// <summary>
    /// 目标源上下文
    /// </summary>
    public class OperatorContext : MigrationContext
    {
        public OperatorContext(IDataOperator @operator)
        {
            Operator = @operator;
        }

        /// <summary>
        /// 所属目标源
        /// </summary>
        public IDataOperator Operator { get; private set; }

        /// <summary>
        /// 目标源编号
        /// </summary>
        public string OperatorCode { get; set; }

        /// <summary>
        /// 失败时是否停止计划的后续操作
        /// </summary>
        public bool IsStop { get; set; }
    }

    /// <summary>
    /// SqlServer目标源上下文
    /// </summary>
    public class SqlOperatorContext : OperatorContext
    {
        public SqlOperatorContext(IDataOperator @operator) : base(@operator)
        {
        }
    }

    /// <summary>
    /// Oracle目标源上下文
    /// </summary>
    public class OracleOperatorContext : OperatorContext
    {
        public OracleOperatorContext(IDataOperator @operator) : base(@operator)
        {
        }
    }
}
