// 代替外部库 ESPlus 的自定义消息发送通道。
namespace ESPlus.Application.CustomizeInfo.Passive
{
    /// <summary>
    /// 发送自定义消息和查询
    /// </summary>
    public interface ICustomizeOutter
    {
        /// <summary>
        /// 发给某个用户
        /// </summary>
        void Send(string targetUserID, int informationType, byte[] info);

        /// <summary>
        /// 发给服务器
        /// </summary>
        void Send(int informationType, byte[] info);

        /// <summary>
        /// 向服务器查询，返回应答内容
        /// </summary>
        byte[] Query(int informationType, byte[] info);
    }
}
