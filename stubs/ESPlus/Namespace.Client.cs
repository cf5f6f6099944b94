// 代替外部库 ESPlus：程序只以 using 引用 ESPlus.Client，不调用其中成员。
namespace ESPlus.Client
{
    /// <summary>
    /// 命名空间占位
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
