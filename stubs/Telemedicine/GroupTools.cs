// 代替外部库 Telemedicine 的群组工具：通过消息引擎建群、入群、退群；这里没有消息服务器，请求无人处理。
using ESPlus.Rapid;

namespace Telemedicine
{
    /// <summary>
    /// 聊天群组的建立、加入和退出
    /// </summary>
    public class GroupTools
    {
        private readonly IRapidPassiveEngine _engine;

        public GroupTools(IRapidPassiveEngine engine)
        {
            _engine = engine;
        }

        public void CreateGroup(string groupID, string groupName)
        {
        }

        public void JoinGroup(string groupID)
        {
        }

        public void QuitGroup(string groupID)
        {
        }
    }
}
