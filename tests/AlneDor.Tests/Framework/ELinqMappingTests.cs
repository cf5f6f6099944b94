using System;
using System.Configuration;
using System.Linq;
using AlneDor.Framework.Services;
using Logger;
using Orm;
using Xunit;

namespace AlneDor.Tests.Framework
{
    /// <summary>
    /// ELinq 流式映射（026 LogContext：表 ORM.LORVIRA_LOG，列名按映射）经连接信息取得的持久化服务存取
    /// </summary>
    public class ELinqMappingTests
    {
        [Fact]
        public void LogEntityIsWrittenAndReadThroughItsClassMap()
        {
            var info = new DbProviderInfo
            {
                DbContextName = "Log",
                ConnectionString = ConfigurationManager.ConnectionStrings["AlneDor"].ConnectionString,
                ProviderName = "MySqlConnector",
                ContextType = "LogOracleContext.LogContext, LogOracleContext"
            };
            IDataPersist persist = ServiceTaker.GetService<IDataPersist>(info);
            string id = Guid.NewGuid().ToString("N");

            persist.Add(new LogEntity { LogID = id, Level = "Info", Message = "日志", Time = new DateTime(2024, 1, 2, 3, 4, 5) });

            LogEntity read = persist.GetQueryable<LogEntity>().First(l => l.LogID == id);
            Assert.Equal("日志", read.Message);
            Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5), read.Time);
            ISqlHelper helper = persist.SqlHelper;
            helper.AddParameter(":id", id);
            Assert.Equal(1, Convert.ToInt32(helper.ExecuteDataTable("select count(*) from ORM.LORVIRA_LOG where LOG_ID = :id", helper.Parameters).Rows[0][0]));
        }
    }
}
