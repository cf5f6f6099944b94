using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 出入库日志查询结果
    /// </summary>
    [Serializable]
    public class uspHuStoreLogQry : BaseModel
    {
        public DateTime HappenTime { get; set; }
    }
}
