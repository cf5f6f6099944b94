using System;
using System.Collections.Generic;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 病历模板树节点
    /// </summary>
    [Serializable]
    public class uspTemplateNodes : BaseModel
    {
        public List<uspTemplateNodes> Children { get; set; } = new List<uspTemplateNodes>();
        public string GroupMainName { get; set; }
        public string GroupSubID { get; set; }
        public string GroupSubName { get; set; }
        public new string ID { get; set; }
        public bool IsTemplate { get; set; }
        public string Name { get; set; }
        public string ParentId { get; set; }
    }
}
