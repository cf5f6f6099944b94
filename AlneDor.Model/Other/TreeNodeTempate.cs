using System;
using System.Collections.Generic;

namespace AlneDor.Model
{
    /// <summary>
    /// 模板树节点
    /// </summary>
    [Serializable]
    public class TreeNodeTempate : BaseModel
    {
        public string Name { get; set; }

        public int NodeLv { get; set; }

        /// <summary>
        /// 子节点
        /// </summary>
        public List<TreeNodeTempate> Children { get; set; } = new List<TreeNodeTempate>();
    }
}
