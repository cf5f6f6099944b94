using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 牙科病历类型
    /// </summary>
    [Serializable]
    public class ToothCaseHistoryType : BaseModel
    {
        public string Name { get; set; }

        public int ParentId { get; set; }

        public string PyCode { get; set; }

        public string WbCode { get; set; }
    }
}
