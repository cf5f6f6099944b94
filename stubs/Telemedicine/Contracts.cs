// 代替外部库 Telemedicine 的聊天与文件共享消息内容。
using System;
using System.Collections.Generic;

namespace Telemedicine
{
    /// <summary>
    /// 自定义消息类型
    /// </summary>
    public enum ECustomizeType
    {
        /// <summary>
        /// 邀请会诊
        /// </summary>
        Consultation = 2
    }

    /// <summary>
    /// 文字聊天内容（HTML）及其中的图片
    /// </summary>
    [Serializable]
    public class TextChatContract
    {
        /// <summary>
        /// 发送人姓名
        /// </summary>
        public string OwnerName { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// 图片地址
        /// </summary>
        public string[] ImageURL { get; set; }

        /// <summary>
        /// 图片内容，与 ImageURL 一一对应
        /// </summary>
        public List<byte[]> LocalEmotionArray { get; set; }
    }

    /// <summary>
    /// 会诊群组邀请
    /// </summary>
    public class GroupContract
    {
        public GroupContract()
        {
        }

        public GroupContract(string groupID)
        {
            GroupID = groupID;
        }

        /// <summary>
        /// 邀请人
        /// </summary>
        public string CurrentID { get; set; }

        public string GroupID { get; set; }

        public string PatientID { get; set; }

        /// <summary>
        /// 被邀请人
        /// </summary>
        public string FriendID { get; set; }
    }

    /// <summary>
    /// 共享目录中的全部文件
    /// </summary>
    public class AllFileNamesContract
    {
        public List<FileInfoEx> AllFileList { get; set; }
    }

    /// <summary>
    /// 下载请求
    /// </summary>
    public class DownloadContract
    {
        public DownloadContract()
        {
        }

        public DownloadContract(string fileName)
        {
            FileName = fileName;
        }

        /// <summary>
        /// 服务器上的文件（目录\文件名）
        /// </summary>
        public string FileName { get; set; }
    }

    /// <summary>
    /// 共享文件信息
    /// </summary>
    public class FileInfoEx
    {
        public string Name { get; set; }

        public string DirectoryName { get; set; }

        public DateTime CreationTime { get; set; }

        /// <summary>
        /// 本地已有
        /// </summary>
        public bool IsDownLoaded { get; set; }

        public bool CanDelete { get; set; }
    }
}
