using System;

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
    }
}
