// 代替外部库 ESBasic：程序只以 using 引用 ESBasic.Threading，不调用其中成员。
namespace ESBasic.Threading
{
    /// <summary>
    /// 命名空间占位
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
