using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 体检通道
    /// </summary>
    [Serializable]
    public class TjChannel : BaseModel
    {
        public string TjitemCode { get; set; }
    }
}
