// 代替 Oracle 数据提供程序 Oracle.DataAccess.Client：程序只以 using 引用该命名空间，不调用其中成员。
namespace Oracle.DataAccess.Client
{
    /// <summary>
    /// 命名空间占位
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
