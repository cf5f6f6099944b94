using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 牙科病例内容类型
    /// </summary>
    [Serializable]
    public class ToothCaseContentType : BaseModel
    {
        public string Name { get; set; }
    }
}
