// 程序中引用而此处尚无公开类型的命名空间：各放一个内部类，使 using 指令成立。

namespace AlneDor.Reports.Bottle
{
    /// <summary>
    /// 瓶签
    /// </summary>
    static class BottleNamespace
    {
    }
}

namespace AlneDor.Reports.Common
{
    /// <summary>
    /// 报表公共
    /// </summary>
    static class CommonNamespace
    {
    }
}

namespace AlneDor.Reports.Helper
{
    /// <summary>
    /// 报表帮助类
    /// </summary>
    static class HelperNamespace
    {
    }
}

namespace AlneDor.Reports.Model
{
    /// <summary>
    /// 报表数据模型
    /// </summary>
    static class ModelNamespace
    {
    }
}

namespace AlneDor.Reports.Print
{
    /// <summary>
    /// 打印
    /// </summary>
    static class PrintNamespace
    {
    }
}

namespace AlneDor.Reports.ReportManager
{
    /// <summary>
    /// 报表管理
    /// </summary>
    static class ReportManagerNamespace
    {
    }
}

namespace AlneDor.Reports.ReportUtil
{
    /// <summary>
    /// 报表工具
    /// </summary>
    static class ReportUtilNamespace
    {
    }
}

namespace AlneDor.Reports.Treatment
{
    /// <summary>
    /// 治疗报表
    /// </summary>
    static class TreatmentNamespace
    {
    }
}

namespace AlneDor.Reports.View
{
    /// <summary>
    /// 报表窗口
    /// </summary>
    static class ViewNamespace
    {
    }
}
