// 程序中引用而此处没有公开类型的命名空间：各放一个内部类，使 using 指令成立。

namespace Common
{
    /// <summary>
    /// 公共
    /// </summary>
    static class CommonNamespace
    {
    }
}

namespace Model.YbModel
{
    /// <summary>
    /// 医保模型
    /// </summary>
    static class YbModelNamespace
    {
    }
}

namespace AlneDor.Model.Exceptions
{
    /// <summary>
    /// 异常
    /// </summary>
    static class ExceptionsNamespace
    {
    }
}

namespace AlneDor.Framework.App
{
    /// <summary>
    /// 应用
    /// </summary>
    static class AppNamespace
    {
    }
}
