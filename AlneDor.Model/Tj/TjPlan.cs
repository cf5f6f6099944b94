using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 体检计划
    /// </summary>
    [Serializable]
    public class TjPlan : BaseModel
    {
        public int Code { get; set; }

        public string Name { get; set; }
    }
}
