using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 升级版本
    /// </summary>
    [Serializable]
    public class UpVersion : BaseModel
    {
        public int DbVersionNum { get; set; }
        public string Memo { get; set; }
        public DateTime OperTime { get; set; }
        public int VersionId { get; set; }
        public string VersionIisFilePath { get; set; }
        public int VersionNum { get; set; }
    }
}
