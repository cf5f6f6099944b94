using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 体检套餐明细
    /// </summary>
    [Serializable]
    public class TjPackageDtl : BaseModel
    {
        public string TjItemCode { get; set; }

        public int TjPackageID { get; set; }
    }
}
