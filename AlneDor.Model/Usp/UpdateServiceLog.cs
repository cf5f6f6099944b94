using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 服务端升级日志
    /// </summary>
    [Serializable]
    public class UpdateServiceLog : BaseModel
    {
        public int CustomId { get; set; }
        public bool IsUpdateSuccess { get; set; }
        public string Memo { get; set; }
        public int SqlScriptId { get; set; }
        public DateTime UpdateTime { get; set; }
        public int UpdateVersionNum { get; set; }
        public int UpVersionId { get; set; }
    }
}
