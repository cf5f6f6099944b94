// 程序中引用而此处没有公开类型的命名空间：各放一个内部类，使 using 指令成立。

namespace AlneDor.WebInterface.Alircm.Alermservice
{
    /// <summary>
    /// 告警服务
    /// </summary>
    static class AlermserviceNamespace
    {
    }
}

namespace AlneDor.WebInterface.Alircm.SMS
{
    /// <summary>
    /// 短信
    /// </summary>
    static class SMSNamespace
    {
    }
}

namespace AlneDor.WebInterface.BaseInterface.Model.Input
{
    /// <summary>
    /// 接口输入模型
    /// </summary>
    static class InputNamespace
    {
    }
}

namespace AlneDor.WebInterface.Common
{
    /// <summary>
    /// 公共
    /// </summary>
    static class CommonNamespace
    {
    }
}

namespace AlneDor.WebInterface.Config
{
    /// <summary>
    /// 配置
    /// </summary>
    static class ConfigNamespace
    {
    }
}

namespace AlneDor.WebInterface.Efficiency
{
    /// <summary>
    /// 效率
    /// </summary>
    static class EfficiencyNamespace
    {
    }
}

namespace AlneDor.WebInterface.EfwExtension
{
    /// <summary>
    /// 框架扩展
    /// </summary>
    static class EfwExtensionNamespace
    {
    }
}

namespace AlneDor.WebInterface.Entity.DoctorServer
{
    /// <summary>
    /// 医生服务实体
    /// </summary>
    static class DoctorServerNamespace
    {
    }
}

namespace AlneDor.WebInterface.Entity.VoiceCard
{
    /// <summary>
    /// 语音卡实体
    /// </summary>
    static class VoiceCardNamespace
    {
    }
}

namespace AlneDor.WebInterface.Model
{
    /// <summary>
    /// 模型
    /// </summary>
    static class ModelNamespace
    {
    }
}

namespace AlneDor.WebInterface.Models.Common
{
    /// <summary>
    /// 公共模型
    /// </summary>
    static class CommonNamespace
    {
    }
}

namespace AlneDor.WebInterface.Models.Interface
{
    /// <summary>
    /// 接口模型
    /// </summary>
    static class InterfaceNamespace
    {
    }
}

namespace AlneDor.WebInterface.Models.Interface.MedicareInterface
{
    /// <summary>
    /// 医保接口模型
    /// </summary>
    static class MedicareInterfaceNamespace
    {
    }
}

namespace AlneDor.WebInterface.Service
{
    /// <summary>
    /// 服务
    /// </summary>
    static class ServiceNamespace
    {
    }
}

namespace AlneDor.WebInterface.Transmit
{
    /// <summary>
    /// 传输
    /// </summary>
    static class TransmitNamespace
    {
    }
}

namespace AlneDor.WebInterface.Transmit.Out
{
    /// <summary>
    /// 传出
    /// </summary>
    static class OutNamespace
    {
    }
}

namespace AlneDor.WebInterface.ViewModel
{
    /// <summary>
    /// 视图模型
    /// </summary>
    static class ViewModelNamespace
    {
    }
}

namespace AlneDor.WebInterface.WebApi
{
    /// <summary>
    /// 网站接口
    /// </summary>
    static class WebApiNamespace
    {
    }
}

namespace AlneDor.WebInterface.WebApi.EmrDoc
{
    /// <summary>
    /// 病历文档
    /// </summary>
    static class EmrDocNamespace
    {
    }
}

namespace AlneDor.WebInterface.WeiXin.Wechat
{
    /// <summary>
    /// 微信
    /// </summary>
    static class WechatNamespace
    {
    }
}
