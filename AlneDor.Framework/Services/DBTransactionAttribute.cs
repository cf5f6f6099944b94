using System;

namespace AlneDor.Framework.Services
{
    /// <summary>
    /// 标记服务类的方法在数据库事务中执行
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class DBTransactionAttribute : Attribute
    {
    }
}
