using System;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 文件系统项
    /// </summary>
    [Serializable]
    public class FileSystemTempate
    {
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreationTime { get; set; }

        /// <summary>
        /// 文件路径
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// 是否Folder
        /// </summary>
        public bool IsFolder { get; set; }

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
