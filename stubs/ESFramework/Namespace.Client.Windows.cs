// 代替外部库 ESFramework：程序只以 using 引用 ESFramework.Client.Windows，不调用其中成员。
namespace ESFramework.Client.Windows
{
    /// <summary>
    /// 命名空间占位
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
