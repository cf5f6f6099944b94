using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 版本文件内容视图
    /// </summary>
    [Serializable]
    public class ViewVersionFileConent : BaseModel
    {
        public string DownLoadLocation { get; set; }

        public int FileVersionNum { get; set; }

        public bool IsZip { get; set; }

        public byte[] FileContent { get; set; }
    }
}
