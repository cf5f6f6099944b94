using System;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using AlneDor.Config;
using ESPlus.Rapid;
using MultiVideoChatting;
using OMCS.Passive;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 远程会诊的多人视频面板：进入会诊组的视频聊天，计算服务时间
    /// </summary>
    public class MultiVideoChat : UserControl
    {
        private MultiVideoChatContainerEx _container = new MultiVideoChatContainerEx();
        private DateTime? _beginTime;

        public MultiVideoChat()
        {
            this.Content = new WindowsFormsHost() { Child = _container };
        }

        /// <summary>
        /// 收到附件后刷新附件列表
        /// </summary>
        public Action Refresh { get; set; }

        /// <summary>
        /// 附件保存目录
        /// </summary>
        public string AttachedPath { get; private set; }

        /// <summary>
        /// 服务时间：从对方进入会诊起算
        /// </summary>
        public TimeSpan ServiceTimeSpan
        {
            get { return _beginTime.HasValue ? DateTime.Now - _beginTime.Value : TimeSpan.Zero; }
        }

        /// <summary>
        /// 进入会诊组的视频聊天
        /// </summary>
        public void Initialize(IMultimediaManager multimediaManager, IRapidPassiveEngine rapidPassiveEngine, string groupID, string attachedPath)
        {
            AttachedPath = attachedPath;
            UserDetailInfo myDetailInfo = new UserDetailInfo()
            {
                UserID = UserProfiles.UserID,
                MemberID = UserProfiles.ThirdUserCode.Trim() == string.Empty ? UserProfiles.UserCode : UserProfiles.ThirdUserCode.Trim(),
                Name = UserProfiles.UserName
            };
            _container.Initialize(multimediaManager, groupID, myDetailInfo, true);
        }

        /// <summary>
        /// 开始计算服务时间（只在第一次调用时起算）
        /// </summary>
        public void EnableCalTimer()
        {
            if (!_beginTime.HasValue)
                _beginTime = DateTime.Now;
        }

        /// <summary>
        /// 退出视频聊天
        /// </summary>
        public void Close()
        {
            _container.Close();
        }
    }
}
