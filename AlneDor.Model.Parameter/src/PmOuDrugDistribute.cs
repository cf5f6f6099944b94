using System;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 门诊发药分配参数
    /// </summary>
    [Serializable]
    public class PmOuDrugDistribute
    {
        public int ID { get; set; }

        public int ItemId { get; set; }

        public int ExecDeptId { get; set; }

        public int InvoId { get; set; }
    }
}
