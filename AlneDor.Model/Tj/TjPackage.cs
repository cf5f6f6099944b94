using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 体检套餐
    /// </summary>
    [Serializable]
    public class TjPackage : BaseModel
    {
        public string Code { get; set; }

        public string Comments { get; set; }

        public bool IsActive { get; set; }

        public int ModiOperId { get; set; }

        public string ModiOperName { get; set; }

        public DateTime ModiTime { get; set; }

        public string Name { get; set; }

        public string PyCode { get; set; }

        public string Sex { get; set; }

        public int SuitableSex { get; set; }

        public string WbCode { get; set; }

        public string ZdyCode { get; set; }

        public double PackagePrice { get; set; }

        public double VIPAmount { get; set; }

        public int UseRange { get; set; }

        public int OrderBy { get; set; }
    }
}
