// 代替外部库 RisCaptureServer：程序只以 using 引用该命名空间，不调用其中成员。
namespace RisCaptureServer
{
    /// <summary>
    /// 命名空间占位
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
