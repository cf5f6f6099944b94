using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 检验标本项目
    /// </summary>
    [Serializable]
    public class BsLabSourceItem : BaseModel
    {
        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 项目
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// 标本
        /// </summary>
        public int SourceId { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public double Totality { get; set; }

        /// <summary>
        /// 试管类型
        /// </summary>
        public int TubeTypeId { get; set; }
    }
}
