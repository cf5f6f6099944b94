using System.Linq;

namespace AlneDor.Framework.Services
{
    /// <summary>
    /// 持久化服务：一个数据库连接键对应一个实例
    /// </summary>
    public interface IDataPersist
    {
        IQueryable<T> GetQueryable<T>() where T : class;
    }
}
