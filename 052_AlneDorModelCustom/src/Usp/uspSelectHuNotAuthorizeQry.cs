using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 未审核单据查询结果
    /// </summary>
    [Serializable]
    public class uspSelectHuNotAuthorizeQry : BaseModel
    {
        public string Type { get; set; }

        /// <summary>
        /// 业务类型
        /// </summary>
        public int LsActType { get; set; }
    }
}
