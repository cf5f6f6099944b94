using System;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 文件信息
    /// </summary>
    [Serializable]
    public class FileInfoEx
    {
        /// <summary>
        /// Can删除
        /// </summary>
        public bool CanDelete { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreationTime { get; set; }

        /// <summary>
        /// Directory名称
        /// </summary>
        public string DirectoryName { get; set; }

        /// <summary>
        /// 是否下载Loaded
        /// </summary>
        public bool IsDownLoaded { get; set; }

        /// <summary>
        /// 最后书写时间
        /// </summary>
        public DateTime LastWriteTime { get; set; }

        /// <summary>
        /// 长度
        /// </summary>
        public long Length { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
    }
}
