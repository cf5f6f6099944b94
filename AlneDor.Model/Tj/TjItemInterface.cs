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

        public string TjItemCode { get; set; }
    }
}
