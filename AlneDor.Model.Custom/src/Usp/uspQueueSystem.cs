using System;
using System.Collections.Generic;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 诊室排号信息
    /// </summary>
    [Serializable]
    public class uspQueueSystem : BaseModel
    {
        public string ContentRoomInfo { get; set; }
        public BsDiagRoom DiagRoomInfo { get; set; }
        public List<uspOuHosInfoEx> LstOuHosInfo { get; set; }
    }
}
