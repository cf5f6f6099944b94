// 代替外部库 Oraycn.MFile：程序只以 using 引用 Oraycn.MFile.UI.WPF，不调用其中成员。
namespace Oraycn.MFile.UI.WPF
{
    /// <summary>
    /// 命名空间占位
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
