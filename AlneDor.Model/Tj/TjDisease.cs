using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 体检疾病
    /// </summary>
    [Serializable]
    public class TjDisease : BaseModel
    {
        public string Flag { get; set; }

        public int MzRegId { get; set; }

        public int PatID { get; set; }

        public int SID { get; set; }

        public int TjLocationID { get; set; }
    }
}
