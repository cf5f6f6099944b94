// 代替外部库 Telemedicine：程序只以 using 引用 Telemedicine.Core，不调用其中成员。
namespace Telemedicine.Core
{
    /// <summary>
    /// 命名空间占位
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
