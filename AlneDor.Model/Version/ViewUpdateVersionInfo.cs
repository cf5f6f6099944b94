using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 更新版本信息视图
    /// </summary>
    [Serializable]
    public class ViewUpdateVersionInfo : BaseModel
    {
        public string CustomerCode { get; set; }

        public int CustomerId { get; set; }

        public string IisFilePath { get; set; }

        public string IisServerLwIp { get; set; }

        public int UpVersionDbVersionNum { get; set; }

        public int UpVersionId { get; set; }

        public string VersionIisFilePath { get; set; }
    }
}
