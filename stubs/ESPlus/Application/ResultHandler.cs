// 代替外部库 ESPlus 的发送结果回调。
namespace ESPlus.Application
{
    /// <summary>
    /// 消息发送结果
    /// </summary>
    public delegate void ResultHandler(bool succeed, object tag);
}
