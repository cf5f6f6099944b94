/*
 * Database context for log entries: it passes the provider and connection string to its base class
 * and registers one class mapping.
 */
using ELinq;
using Orm;
using ELinq.Mapping.Fluent;
using Logger;

namespace LogOracleContext
{
    public class LogContext : BaseDbContext
    {
        public LogContext(string Provider, string ConnectString)
            : base(Provider, ConnectString)
        {
        }
        public override void RegisterMapping(DbConfiguration DbConfiguration)
        {
            // Only the log entity mapping is registered here.
            DbConfiguration.AddClass(new LogMaping());
        }
    }
}
