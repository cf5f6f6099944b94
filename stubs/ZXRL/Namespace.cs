// 代替外部库 ZXRL：程序只以 using 引用该命名空间，不调用其中成员。
namespace ZXRL
{
    /// <summary>
    /// 命名空间占位
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
