// 代替外部库 ESFramework：通道忙时发送消息的处理方式。
namespace ESFramework
{
    /// <summary>
    /// 通道忙时的动作
    /// </summary>
    public enum ActionTypeOnChannelIsBusy
    {
        /// <summary>
        /// 继续发送
        /// </summary>
        Continue
    }
}
