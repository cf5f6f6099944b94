using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 文件版本信息视图
    /// </summary>
    [Serializable]
    public class ViewFileVersionInfo : BaseModel
    {
        public string FileName { get; set; }

        public int FileVersionNum { get; set; }
    }
}
