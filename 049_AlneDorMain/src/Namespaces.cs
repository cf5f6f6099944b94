// 程序中引用而此处没有公开类型的命名空间：各放一个内部类，使 using 指令成立。

namespace AlneDor.Main.DoctorPatientCommunicationService
{
    /// <summary>
    /// 医患沟通服务
    /// </summary>
    static class DoctorPatientCommunicationServiceNamespace
    {
    }
}

namespace AlneDor.UI.Controls
{
    /// <summary>
    /// 界面控件
    /// </summary>
    static class ControlsNamespace
    {
    }
}

namespace AlneDor.Client.Base.Service.OrganizationManage
{
    /// <summary>
    /// 组织管理
    /// </summary>
    static class OrganizationManageNamespace
    {
    }
}
