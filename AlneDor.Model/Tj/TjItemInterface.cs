using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 体检项目接口
    /// </summary>
    [Serializable]
    public class TjItemInterface : BaseModel
    {
        public string ItemInterface { get; set; }

        /// <summary>
        /// 体检方案
        /// </summary>
        public int Plan { get; set; }

        public string TjItemCode { get; set; }
    }
}
