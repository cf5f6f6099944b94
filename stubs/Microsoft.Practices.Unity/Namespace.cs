// 代替外部库 Unity 容器的 Microsoft.Practices.Unity 命名空间：程序只以 using 引用，不调用其中成员。
namespace Microsoft.Practices.Unity
{
    /// <summary>
    /// 命名空间占位
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
