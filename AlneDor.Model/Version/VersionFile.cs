using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 版本文件
    /// </summary>
    [Serializable]
    public class VersionFile : BaseModel
    {
        public string DownLoadLocation { get; set; }

        public bool IsZip { get; set; }

        public int UpVersionId { get; set; }

        public byte[] FileContent { get; set; }
    }
}
