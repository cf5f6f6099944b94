// 代替外部图表库 DynamicDataDisplay：程序只以 using 引用 Microsoft.Research.DynamicDataDisplay.Charts，不调用其中成员。
namespace Microsoft.Research.DynamicDataDisplay.Charts
{
    /// <summary>
    /// 命名空间占位
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
