// 服务端代码引用而此处尚无公开类型的命名空间：各放一个内部类，使 using 指令成立。

namespace AlneDor.Framework.Mapping
{
    /// <summary>
    /// 实体映射（映射由 Orm 与 ELinq 完成）
    /// </summary>
    static class MappingNamespace
    {
    }
}

namespace AlneDor.Framework.Common.Interfaces
{
    /// <summary>
    /// 通用接口
    /// </summary>
    static class InterfacesNamespace
    {
    }
}

namespace AlneDor.Framework.Common.Log
{
    /// <summary>
    /// 日志
    /// </summary>
    static class LogNamespace
    {
    }
}

namespace AlneDor.Framework.Common.Services
{
    /// <summary>
    /// 通用服务
    /// </summary>
    static class ServicesNamespace
    {
    }
}

namespace AlneDor.Framework.Common.Extensions
{
    /// <summary>
    /// 扩展方法
    /// </summary>
    static class ExtensionsNamespace
    {
    }
}

namespace AlneDor.Framework.Utilities
{
    /// <summary>
    /// 工具
    /// </summary>
    static class UtilitiesNamespace
    {
    }
}

namespace AlneDor.Model.COMMON
{
    /// <summary>
    /// 通用模型
    /// </summary>
    static class CommonNamespace
    {
    }
}
