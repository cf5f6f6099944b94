// 代替外部库 Oraycn.MCapture：程序只以 using 引用 Oraycn.MCapture.UI.WPF，不调用其中成员。
namespace Oraycn.MCapture.UI.WPF
{
    /// <summary>
    /// 命名空间占位
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
