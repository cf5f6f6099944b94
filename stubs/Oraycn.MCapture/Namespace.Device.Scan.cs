// 代替外部库 Oraycn 的设备扫描：程序只以 using 引用 Oraycn.Device.Scan，不调用其中成员。
namespace Oraycn.Device.Scan
{
    /// <summary>
    /// 命名空间占位
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
