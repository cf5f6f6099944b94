// 代替外部库 OMCS 的聊天类型。
namespace OMCS.Contracts
{
    /// <summary>
    /// 聊天组的类型
    /// </summary>
    public enum ChatType
    {
        MultiChat,
        ChatGroupVideoText
    }
}
