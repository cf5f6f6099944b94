using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 属性备注
    /// </summary>
    [Serializable]
    public class PropertyNote : BaseModel
    {
        public string PropName { get; set; }

        public string PropValue { get; set; }
    }
}
