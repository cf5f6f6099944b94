// 代替外部库 ESBasic：程序只以 using 引用 ESBasic.Collections，不调用其中成员。
namespace ESBasic.Collections
{
    /// <summary>
    /// 命名空间占位
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
