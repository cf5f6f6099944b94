using System;
using System.Collections.Generic;

namespace AlneDor.Model
{
    /// <summary>
    /// 检查检验清单
    /// </summary>
    [Serializable]
    public class BsCheckTestList : BaseModel
    {
        /// <summary>
        /// 组类型
        /// </summary>
        public string GroupType { get; set; }

        /// <summary>
        /// illname
        /// </summary>
        public string illname { get; set; }

        /// <summary>
        /// 项目描述
        /// </summary>
        public string ItemDesc { get; set; }

        /// <summary>
        /// 项目
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// 项目
        /// </summary>
        public List<BsItem> LstItem { get; set; }
    }
}
