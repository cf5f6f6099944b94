// 代替外部库 Oraycn.MCapture：程序只以 using 引用 Oraycn.MCapture.Processor，不调用其中成员。
namespace Oraycn.MCapture.Processor
{
    /// <summary>
    /// 命名空间占位
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
