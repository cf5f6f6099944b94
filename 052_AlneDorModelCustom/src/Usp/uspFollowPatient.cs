using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 回访病人
    /// </summary>
    [Serializable]
    public class uspFollowPatient : BaseModel
    {
        public int MzRegID { get; set; }
    }
}
