namespace AlneDor.Config
{
    /// <summary>
    /// 本模块窗口的功能（值为窗口功能表的功能ID），视图模型按它判断权限
    /// </summary>
    public enum FuctionAccess
    {
        View = 1,
        Modify = 2,
        Authority = 3,
        AccessInvoiceDtl = 4,
        更换药房 = 5,
        收费价格修改 = 6,
        查看他人就诊 = 7
    }

    /// <summary>
    /// 窗口的操作功能ID
    /// </summary>
    public enum OperFunction
    {
        查看 = 1,
        保存 = 2
    }

    /// <summary>
    /// 窗口ID与窗口功能ID常量
    /// </summary>
    public static class WindowOperFunction
    {
        /// <summary>
        /// 项目组包窗口
        /// </summary>
        public const int 项目组包窗口 = 41;

        /// <summary>
        /// 保存功能
        /// </summary>
        public const int Save = (int)OperFunction.保存;
    }

    /// <summary>
    /// 窗口ID
    /// </summary>
    public enum WindowsIDDefineclass
    {
        回收站 = 42
    }

    /// <summary>
    /// 常量定义
    /// </summary>
    public static class EnumConstantDefine
    {
        /// <summary>
        /// 即时通讯自定义消息类型
        /// </summary>
        public enum EnumChatEngineMsgType
        {
            /// <summary>
            /// 邀请会诊：主窗口按 Telemedicine.ECustomizeType.Consultation（2）接收
            /// </summary>
            TelemedicineInvitation = 2
        }
    }
}
