// 代替外部框架 NLite：程序只以 using 引用这些命名空间，不调用其中成员。

namespace NLite
{
    /// <summary>
    /// 命名空间占位（框架）
    /// </summary>
    internal static class NLiteNamespace
    {
    }
}

namespace NLite.Data
{
    /// <summary>
    /// 命名空间占位（数据访问）
    /// </summary>
    internal static class DataNamespace
    {
    }
}

namespace NLite.Data.Common
{
    /// <summary>
    /// 命名空间占位（数据访问公共）
    /// </summary>
    internal static class CommonNamespace
    {
    }
}

namespace NLite.Data.DbSecurity
{
    /// <summary>
    /// 命名空间占位（数据库安全）
    /// </summary>
    internal static class DbSecurityNamespace
    {
    }
}

namespace NLite.Data.Mapping
{
    /// <summary>
    /// 命名空间占位（映射）
    /// </summary>
    internal static class MappingNamespace
    {
    }
}

namespace NLite.Logging
{
    /// <summary>
    /// 命名空间占位（日志）
    /// </summary>
    internal static class LoggingNamespace
    {
    }
}
