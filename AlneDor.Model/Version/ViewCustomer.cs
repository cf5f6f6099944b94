using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 客户视图
    /// </summary>
    [Serializable]
    public class ViewCustomer : BaseModel
    {
        public string Code { get; set; }

        public int CurrentVersionNum { get; set; }

        public string CustomerGuid { get; set; }

        public int DbVersionNum { get; set; }

        public string IisUrl { get; set; }

        public bool IsUpdate { get; set; }

        public string Name { get; set; }

        public int VersionId { get; set; }

        public string VersionName { get; set; }
    }
}
