// 程序中引用而此处没有公开类型的命名空间：各放一个内部类，使 using 指令成立。

namespace AlneDor.Config.Auxiliary
{
    /// <summary>
    /// 辅助
    /// </summary>
    static class AuxiliaryNamespace
    {
    }
}

namespace AlneDor.Config.Cache
{
    /// <summary>
    /// 缓存
    /// </summary>
    static class CacheNamespace
    {
    }
}

namespace AlneDor.Config.ClientConfigInfo
{
    /// <summary>
    /// 客户端配置
    /// </summary>
    static class ClientConfigInfoNamespace
    {
    }
}

namespace AlneDor.Config.Common.Events
{
    /// <summary>
    /// 公共事件
    /// </summary>
    static class EventsNamespace
    {
    }
}

namespace AlneDor.Config.Common.Helper
{
    /// <summary>
    /// 公共帮助类
    /// </summary>
    static class HelperNamespace
    {
    }
}

namespace AlneDor.Config.Common.Log
{
    /// <summary>
    /// 日志
    /// </summary>
    static class LogNamespace
    {
    }
}

namespace AlneDor.Config.Common.LogOption
{
    /// <summary>
    /// 日志选项
    /// </summary>
    static class LogOptionNamespace
    {
    }
}

namespace AlneDor.Config.Common.Utilities
{
    /// <summary>
    /// 公共工具
    /// </summary>
    static class UtilitiesNamespace
    {
    }
}

namespace AlneDor.Config.CommonServices
{
    /// <summary>
    /// 公共服务
    /// </summary>
    static class CommonServicesNamespace
    {
    }
}

namespace AlneDor.Config.Communication.Implement
{
    /// <summary>
    /// 通讯实现
    /// </summary>
    static class ImplementNamespace
    {
    }
}

namespace AlneDor.Config.Configuration
{
    /// <summary>
    /// 配置
    /// </summary>
    static class ConfigurationNamespace
    {
    }
}

namespace AlneDor.Config.Dialog
{
    /// <summary>
    /// 对话框
    /// </summary>
    static class DialogNamespace
    {
    }
}

namespace AlneDor.Config.Dialog.ListQueryDialog
{
    /// <summary>
    /// 列表查询对话框
    /// </summary>
    static class ListQueryDialogNamespace
    {
    }
}

namespace AlneDor.Config.Dialog.ListQueryDialog.Command
{
    /// <summary>
    /// 列表查询对话框命令
    /// </summary>
    static class CommandNamespace
    {
    }
}

namespace AlneDor.Config.Dialog.ListQueryDialog.ViewModel
{
    /// <summary>
    /// 列表查询对话框视图模型
    /// </summary>
    static class ViewModelNamespace
    {
    }
}

namespace AlneDor.Config.Dialog.QueryDialog
{
    /// <summary>
    /// 查询对话框
    /// </summary>
    static class QueryDialogNamespace
    {
    }
}

namespace AlneDor.Config.Driver
{
    /// <summary>
    /// 驱动
    /// </summary>
    static class DriverNamespace
    {
    }
}

namespace AlneDor.Config.DynamicCache
{
    /// <summary>
    /// 动态缓存
    /// </summary>
    static class DynamicCacheNamespace
    {
    }
}

namespace AlneDor.Config.EditManager
{
    /// <summary>
    /// 编辑管理
    /// </summary>
    static class EditManagerNamespace
    {
    }
}

namespace AlneDor.Config.Enum
{
    /// <summary>
    /// 枚举
    /// </summary>
    static class EnumNamespace
    {
    }
}

namespace AlneDor.Config.Extend
{
    /// <summary>
    /// 扩展
    /// </summary>
    static class ExtendNamespace
    {
    }
}

namespace AlneDor.Config.HisFramework
{
    /// <summary>
    /// 框架
    /// </summary>
    static class HisFrameworkNamespace
    {
    }
}

namespace AlneDor.Config.Interface
{
    /// <summary>
    /// 接口
    /// </summary>
    static class InterfaceNamespace
    {
    }
}

namespace AlneDor.Config.ModuleProxyService
{
    /// <summary>
    /// 模块代理服务
    /// </summary>
    static class ModuleProxyServiceNamespace
    {
    }
}

namespace AlneDor.Config.Parameter
{
    /// <summary>
    /// 参数
    /// </summary>
    static class ParameterNamespace
    {
    }
}

namespace AlneDor.Config.Parameter.Business
{
    /// <summary>
    /// 业务参数
    /// </summary>
    static class BusinessNamespace
    {
    }
}

namespace AlneDor.Config.Printer
{
    /// <summary>
    /// 打印
    /// </summary>
    static class PrinterNamespace
    {
    }
}

namespace AlneDor.Config.PrinterServices
{
    /// <summary>
    /// 打印服务
    /// </summary>
    static class PrinterServicesNamespace
    {
    }
}

namespace AlneDor.Config.Properties
{
    /// <summary>
    /// 属性
    /// </summary>
    static class PropertiesNamespace
    {
    }
}

namespace AlneDor.Config.RCService
{
    /// <summary>
    /// 远程服务
    /// </summary>
    static class RCServiceNamespace
    {
    }
}

namespace AlneDor.Config.ReportInterface
{
    /// <summary>
    /// 报表接口
    /// </summary>
    static class ReportInterfaceNamespace
    {
    }
}

namespace AlneDor.Config.Resources
{
    /// <summary>
    /// 资源
    /// </summary>
    static class ResourcesNamespace
    {
    }
}

namespace AlneDor.Config.Service.ConsultationService
{
    /// <summary>
    /// 会诊服务
    /// </summary>
    static class ConsultationServiceNamespace
    {
    }
}

namespace AlneDor.Config.Service.Invoke.Service
{
    /// <summary>
    /// 调用服务
    /// </summary>
    static class ServiceNamespace
    {
    }
}

namespace AlneDor.Config.Service.OuPatientSvr
{
    /// <summary>
    /// 门诊病人服务
    /// </summary>
    static class OuPatientSvrNamespace
    {
    }
}

namespace AlneDor.Config.Services
{
    /// <summary>
    /// 服务
    /// </summary>
    static class ServicesNamespace
    {
    }
}

namespace AlneDor.Config.Subscription
{
    /// <summary>
    /// 订阅
    /// </summary>
    static class SubscriptionNamespace
    {
    }
}

namespace AlneDor.Config.Utilities.ZXQRCodePicture
{
    /// <summary>
    /// 二维码图片
    /// </summary>
    static class ZXQRCodePictureNamespace
    {
    }
}

namespace AlneDor.Config.Utility
{
    /// <summary>
    /// 工具
    /// </summary>
    static class UtilityNamespace
    {
    }
}

namespace AlneDor.Config.Utils
{
    /// <summary>
    /// 工具
    /// </summary>
    static class UtilsNamespace
    {
    }
}

namespace AlneDor.Config.VM
{
    /// <summary>
    /// 视图模型
    /// </summary>
    static class VMNamespace
    {
    }
}

namespace AlneDor.Config.Views.SYS.Scheduling
{
    /// <summary>
    /// 排班视图
    /// </summary>
    static class SchedulingNamespace
    {
    }
}

namespace AlneDor.Config.WebInterface
{
    /// <summary>
    /// 网络接口
    /// </summary>
    static class WebInterfaceNamespace
    {
    }
}

namespace AlneDor.Config.WebReference.WS_ZXApi
{
    /// <summary>
    /// 网络服务引用
    /// </summary>
    static class WS_ZXApiNamespace
    {
    }
}
