// 程序中引用而此处尚无公开类型的命名空间：各放一个内部类，使 using 指令成立。

namespace AlneDor.Utilities.Cache
{
    /// <summary>
    /// 缓存
    /// </summary>
    static class CacheNamespace
    {
    }
}

namespace AlneDor.Utilities.CommonClass
{
    /// <summary>
    /// 公共类
    /// </summary>
    static class CommonClassNamespace
    {
    }
}

namespace AlneDor.Utilities.CommonHelper
{
    /// <summary>
    /// 公共帮助类
    /// </summary>
    static class CommonHelperNamespace
    {
    }
}

namespace AlneDor.Utilities.Constant
{
    /// <summary>
    /// 常量
    /// </summary>
    static class ConstantNamespace
    {
    }
}

namespace AlneDor.Utilities.ConvertHelper
{
    /// <summary>
    /// 类型转换
    /// </summary>
    static class ConvertHelperNamespace
    {
    }
}

namespace AlneDor.Utilities.Converters
{
    /// <summary>
    /// 界面值转换器
    /// </summary>
    static class ConvertersNamespace
    {
    }
}

namespace AlneDor.Utilities.Data
{
    /// <summary>
    /// 数据
    /// </summary>
    static class DataNamespace
    {
    }
}

namespace AlneDor.Utilities.DataValidate
{
    /// <summary>
    /// 数据校验
    /// </summary>
    static class DataValidateNamespace
    {
    }
}

namespace AlneDor.Utilities.Dictionary.Common
{
    /// <summary>
    /// 公共字典
    /// </summary>
    static class CommonDictionaryNamespace
    {
    }
}

namespace AlneDor.Utilities.Dictionary.HuRmSystem
{
    /// <summary>
    /// 药库字典
    /// </summary>
    static class HuRmSystemDictionaryNamespace
    {
    }
}

namespace AlneDor.Utilities.Extension
{
    /// <summary>
    /// 扩展方法
    /// </summary>
    static class ExtensionNamespace
    {
    }
}

namespace AlneDor.Utilities.Extensions
{
    /// <summary>
    /// 扩展方法
    /// </summary>
    static class ExtensionsNamespace
    {
    }
}

namespace AlneDor.Utilities.Helper
{
    /// <summary>
    /// 帮助类
    /// </summary>
    static class HelperNamespace
    {
    }
}

namespace AlneDor.Utilities.Helpers
{
    /// <summary>
    /// 帮助类
    /// </summary>
    static class HelpersNamespace
    {
    }
}

namespace AlneDor.Utilities.Isolator
{
    /// <summary>
    /// 隔离
    /// </summary>
    static class IsolatorNamespace
    {
    }
}

namespace AlneDor.Utilities.OuSystem
{
    /// <summary>
    /// 门诊
    /// </summary>
    static class OuSystemNamespace
    {
    }
}

namespace AlneDor.Utilities.Report
{
    /// <summary>
    /// 报表
    /// </summary>
    static class ReportNamespace
    {
    }
}

namespace AlneDor.Utilities.SysExceptionLogInfo
{
    /// <summary>
    /// 系统异常日志
    /// </summary>
    static class SysExceptionLogInfoNamespace
    {
    }
}

namespace AlneDor.Utilities.Tools
{
    /// <summary>
    /// 工具
    /// </summary>
    static class ToolsNamespace
    {
    }
}

namespace AlneDor.Utilities.UserControls
{
    /// <summary>
    /// 用户控件
    /// </summary>
    static class UserControlsNamespace
    {
    }
}

namespace AlneDor.Utilities.UserControls.Others
{
    /// <summary>
    /// 其它用户控件
    /// </summary>
    static class OthersNamespace
    {
    }
}

namespace AlneDor.Utilities.Web
{
    /// <summary>
    /// 网络
    /// </summary>
    static class WebNamespace
    {
    }
}

namespace AlneDor.Utilities.WebHelper
{
    /// <summary>
    /// 网络帮助类
    /// </summary>
    static class WebHelperNamespace
    {
    }
}

namespace AlneDor.Utilities.WebInterface
{
    /// <summary>
    /// 网络接口
    /// </summary>
    static class WebInterfaceNamespace
    {
    }
}

namespace AlneDor.Utilities.XmlConfig
{
    /// <summary>
    /// XML 配置
    /// </summary>
    static class XmlConfigNamespace
    {
    }
}

namespace AlneDor.Utilities.XmlTool
{
    /// <summary>
    /// XML 工具
    /// </summary>
    static class XmlToolNamespace
    {
    }
}
