// 代替外部库 ESPlus 的自定义消息处理接口（由程序实现）。
namespace ESPlus.Application.CustomizeInfo
{
    /// <summary>
    /// 处理收到的自定义消息和查询
    /// </summary>
    public interface ICustomizeHandler
    {
        void HandleInformation(string sourceUserID, int informationType, byte[] info);

        byte[] HandleQuery(string sourceUserID, int informationType, byte[] info);
    }
}
