// 门诊服务引用而此处尚无公开类型的命名空间：各放一个内部类，使 using 指令成立。

namespace AlneDor.Model.Custom.OuSystem
{
    /// <summary>
    /// 门诊查询结果
    /// </summary>
    static class OuSystemNamespace
    {
    }
}

namespace AlneDor.Model.Constant
{
    /// <summary>
    /// 常量
    /// </summary>
    static class ConstantNamespace
    {
    }
}
