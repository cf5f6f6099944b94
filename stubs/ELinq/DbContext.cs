// 代替外部库 ELinq 的 DbContext：由 linq2db 的 DataContext 完成查询与存取。
using System.Linq;
using LinqToDB;

namespace ELinq
{
    /// <summary>
    /// 数据上下文：每次查询时打开连接，用后关闭。
    /// </summary>
    public class DbContext : DataContext
    {
        public DbContext(DbConfiguration configuration) : base(configuration.Options)
        {
            Configuration = configuration;
        }

        public DbConfiguration Configuration { get; private set; }

        public IQueryable<T> Set<T>() where T : class
        {
            return this.GetTable<T>();
        }
    }
}
