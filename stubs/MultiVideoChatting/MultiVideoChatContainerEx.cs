// 代替外部库 MultiVideoChatting 的多人视频面板（WinForms）：这里没有多媒体服务器，面板里只有自己，不显示视频。
using System.Collections.Generic;
using System.Windows.Forms;
using ESBasic;
using OMCS.Passive;
using OMCS.Passive.MultiChat;

namespace MultiVideoChatting
{
    /// <summary>
    /// 多人视频聊天面板
    /// </summary>
    public class MultiVideoChatContainerEx : UserControl
    {
        public MultiVideoChatContainerEx()
        {
            OnlineUserQueue = new Dictionary<IChatUnit, UserDetailInfo>();
        }

        /// <summary>
        /// 在线成员及其资料
        /// </summary>
        public Dictionary<IChatUnit, UserDetailInfo> OnlineUserQueue { get; private set; }

        public int OnlineCount
        {
            get { return OnlineUserQueue.Count; }
        }

        /// <summary>
        /// 有人进入
        /// </summary>
        public event CbGeneric<IChatUnit> OtherPersonJoin;

        /// <summary>
        /// 有人退出（成员ID）
        /// </summary>
        public event CbGeneric<string> OtherPersonExit;

        /// <summary>
        /// 进入群组的视频聊天：组里只有自己
        /// </summary>
        public void Initialize(IMultimediaManager multimediaManager, string groupID, UserDetailInfo myDetailInfo, bool isAutoConnect)
        {
            IChatGroup group = multimediaManager.ChatGroupEntrance.Join(OMCS.Contracts.ChatType.MultiChat, groupID);
            OnlineUserQueue[group.MyChatUnit] = myDetailInfo;
        }

        /// <summary>
        /// 按成员资料排列视频面板
        /// </summary>
        public void SetUserVideoPanel()
        {
        }

        public void Close()
        {
            OnlineUserQueue.Clear();
        }
    }

    /// <summary>
    /// 成员资料
    /// </summary>
    public class UserDetailInfo
    {
        /// <summary>
        /// 用户工号
        /// </summary>
        public int UserID { get; set; }

        /// <summary>
        /// 聊天成员ID
        /// </summary>
        public string MemberID { get; set; }

        public string Name { get; set; }

        public System.DateTime BirthDate { get; set; }

        public int DepartID { get; set; }

        public string Department { get; set; }

        public string Introduce { get; set; }

        public bool IsTeacher { get; set; }

        public string JobTitile { get; set; }

        public string Mobile { get; set; }

        public byte[] Photo { get; set; }

        public string Sex { get; set; }
    }
}
