// 代替外部库 OMCS：程序只以 using 引用 OMCS.Passive.Audio，不调用其中成员。
namespace OMCS.Passive.Audio
{
    /// <summary>
    /// 命名空间占位
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
