// 代替外部库 OMCS 的多人聊天组。
namespace OMCS.Passive.MultiChat
{
    /// <summary>
    /// 聊天组中的一个成员
    /// </summary>
    public interface IChatUnit
    {
        string MemberID { get; }
    }

    /// <summary>
    /// 聊天组
    /// </summary>
    public interface IChatGroup
    {
        /// <summary>
        /// 自己在组中的成员
        /// </summary>
        IChatUnit MyChatUnit { get; }
    }

    /// <summary>
    /// 加入、退出聊天组
    /// </summary>
    public interface IChatGroupEntrance
    {
        IChatGroup Join(OMCS.Contracts.ChatType chatType, string groupID);

        void Exit(OMCS.Contracts.ChatType chatType, string groupID);
    }

    internal class ChatUnit : IChatUnit
    {
        public ChatUnit(string memberID)
        {
            MemberID = memberID;
        }

        public string MemberID { get; private set; }
    }

    internal class ChatGroup : IChatGroup
    {
        public ChatGroup(string groupID, IChatUnit myChatUnit)
        {
            GroupID = groupID;
            MyChatUnit = myChatUnit;
        }

        public string GroupID { get; private set; }

        public IChatUnit MyChatUnit { get; private set; }
    }
}
