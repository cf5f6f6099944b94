using System;
using System.Collections.Generic;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Toolkit;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 病人文件（报告、病历文件）列表项
    /// </summary>
    public class FileTempate : ObservableObject
    {
        private string _name = "";
        /// <summary>
        /// 文件名
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreationTime { get; set; }

        /// <summary>
        /// 最后修改时间
        /// </summary>
        public DateTime LastWriteTime { get; set; }

        private string _fileSize = "0KB";
        /// <summary>
        /// 文件大小
        /// </summary>
        public string FileSize
        {
            get { return _fileSize; }
            set { SetProperty(ref _fileSize, value); }
        }

        private int _status;
        /// <summary>
        /// 文件状态 0 未下载，1 已下载
        /// </summary>
        public int Status
        {
            get { return _status; }
            set { SetProperty(ref _status, value); }
        }

        /// <summary>
        /// 本地是否已有此文件
        /// </summary>
        public bool Exist
        {
            get { return Status == 1; }
        }

        /// <summary>
        /// 是否用户本地文件
        /// </summary>
        public bool IsLocalFile { get; set; }

        /// <summary>
        /// 文件链接
        /// </summary>
        public string FileLink { get; set; }

        /// <summary>
        /// 文件所在目录
        /// </summary>
        public string FilePath { get; set; }

        private List<CommandInfo> _commandList;
        /// <summary>
        /// 右键菜单命令
        /// </summary>
        public List<CommandInfo> CommandList
        {
            get { return _commandList; }
            set { SetProperty(ref _commandList, value); }
        }
    }
}
