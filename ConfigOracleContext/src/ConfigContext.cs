/*
 * Passes the provider and connection string unchanged to the base ORM context, and registers
 * ConfigMapping as this context's table mapping.
 */
using ELinq;
using Config;
namespace ConfigOracleContext
{
    public class ConfigContext : Orm.BaseDbContext
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ConfigContext(string Provider, string ConnectString) : base(Provider, ConnectString) { }
        /// <summary>
        /// 初始化模型
        /// </summary>        
        public override void RegisterMapping(ELinq.DbConfiguration DbConfiguration)
        {
            // ConfigMapping is the only mapping added here, so ConfigEntity is the one type this
            // override maps.
            DbConfiguration.AddClass(new ConfigMapping());
        }
    }
}
