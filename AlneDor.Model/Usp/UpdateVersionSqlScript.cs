using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 升级版本的数据库脚本
    /// </summary>
    [Serializable]
    public class UpdateVersionSqlScript : BaseModel
    {
        public string SQLScript { get; set; }
        public int UpdateOrderBy { get; set; }
        public int UpVersionId { get; set; }
    }
}
